/*
 * Fills a form with one assessment record and its item rows. On first load, the record id, user id
 * and user name move from the query string into view state. setData then loads the record through
 * AssessOf and fills the text boxes, the department and post lists and the user's name. It also
 * binds the item rows from AssessOfListSet to a repeater. The back button returns to the list with
 * the same user id.
 */
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI;
    using COSystemLib;
    using COSystemLib.Ado;
    using COSystemLib.Base;


    public class UserAssessView : BasePage
    {
        private Hr.Assess.AssessOfListSet bs = new Hr.Assess.AssessOfListSet();
        private COSystemLib.Ado.SystemUsers su = new SystemUsers();
        private Hr.Assess.AssessOf bf = new Hr.Assess.AssessOf();
        protected Button btnBack;
        protected Label Label4;
        protected System.Web.UI.WebControls.TextBox AssessOfName;
        protected Label Label5;
        protected System.Web.UI.WebControls.TextBox BeginDate;
        protected Label Label1;
        protected System.Web.UI.WebControls.TextBox EndDate;
        protected Label Label3;
        protected System.Web.UI.WebControls.TextBox Remark;
        protected Label Label2;
        protected System.Web.UI.WebControls.TextBox UserID;
        protected Label Label7;
        protected DropDownList DepartmentID;
        protected Label Label11;
        protected DropDownList PostID;
        protected Label Label9;
        protected System.Web.UI.WebControls.TextBox AssessUserID;
        protected Label Label10;
        protected System.Web.UI.WebControls.TextBox AssessDate;
        protected Repeater MyRepeater;

        private void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The id goes through CStrToInt and back to a string, so only an integer form is
                // kept and used in lookups.
                this.ViewState["ID"] = PublicFuction.CStrToInt(Request.QueryString["id"].ToString()).ToString();
                this.ViewState["userId"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
                this.ViewState["userName"] = PublicFuction.CNullToStr(Request.QueryString["userName"]);
                setData();
            }
        }

        protected override void setData()
        {
            // Loads the record into bf; every fieldByName call below reads from it, so this must
            // come first.
            bf.findAssessOf(this.ViewState["ID"].ToString());
            this.AssessOfName.Text = bf.fieldByName("AssessOfName").ToString();
            Remark.Text = bf.fieldByName("Remark").ToString();
            BeginDate.Text = PublicFuction.CStrToDate(bf.fieldByName("BeginDate").ToString()).ToShortDateString();
            EndDate.Text = PublicFuction.CStrToDate(bf.fieldByName("EndDate").ToString()).ToShortDateString();
            AssessDate.Text = PublicFuction.CStrToDate(bf.fieldByName("AssessDate").ToString()).ToShortDateString();
            // An empty or "0" department id is passed as null, otherwise the stored id is passed
            // as the selection; the session user id goes along in both cases.
            if (bf.fieldByName("DepartmentID").ToString().Equals("") || bf.fieldByName("DepartmentID").ToString().Equals("0"))
            {
                new COSystemLib.Business.Department().DepSelect(DepartmentID, null, Session["UserID"].ToString());
            }
            else
            {
                new COSystemLib.Business.Department().DepSelect(DepartmentID, bf.fieldByName("DepartmentID").ToString(), Session["UserID"].ToString());
            }
            new COSystemLib.BindData("30", PostID, 1, bf.fieldByName("PostID").ToString());
            // Looks up the record's UserID so the box shows that user's name rather than the raw
            // id.
            su.findByUser(bf.fieldByName("UserID").ToString());
            UserID.Text = su.fieldByName("UserName").ToString();
            // AssessUserID shows the user name passed in the query string, not a value from the
            // record.
            AssessUserID.Text = this.ViewState["userName"].ToString();

            // Item rows are selected by both the record's AssessID and its own id.
            BindDataGrid(bf.fieldByName("AssessID").ToString(), this.ViewState["ID"].ToString());
        }

        private void BindDataGrid(string AssessID, string ID)
        {
            System.Data.DataTable dt = bs.selectAssessEdit(AssessID, ID);
            MyRepeater.DataSource = dt;
            MyRepeater.DataBind();
        }

        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            this.Server.Transfer("UserAssessList.aspx?userid=" + this.ViewState["userId"].ToString());
        }
    }
}
