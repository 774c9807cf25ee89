namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class DeptChangeAdd
    {
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.DropDownList ChangeTypeID;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.DropDownList nowDepartmentID;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.DropDownList nowPost;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.DropDownList nowBusiness;
        protected System.Web.UI.WebControls.Label perLevelLab;
        protected System.Web.UI.WebControls.DropDownList nowSalaryLevel;
        protected System.Web.UI.WebControls.Label ChangeReasonLab;
        protected System.Web.UI.WebControls.TextBox ChangeReason;
        protected System.Web.UI.WebControls.DropDownList ChangeKindID;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkChangeKindID;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox ForceDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.HtmlControls.HtmlInputText txtNewDepartmentName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidNewDepartmentID;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList newPost;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.DropDownList newBusiness;
        protected System.Web.UI.WebControls.Label nowLevelLab;
        protected System.Web.UI.WebControls.DropDownList newSaleryLevel;
    }
}
