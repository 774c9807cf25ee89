namespace WebRoot.OfficeManagement.HumanResource.HumanInfo {
    
    
    public partial class UserMuster {
    }
}
