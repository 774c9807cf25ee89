public partial class FormSupport_SelUser
{
    protected global::System.Web.UI.WebControls.Button _bs;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl memberlist;

    protected global::OrgTreeView OrgTreeView1;
}
