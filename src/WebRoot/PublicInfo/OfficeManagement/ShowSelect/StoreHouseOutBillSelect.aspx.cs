/*
 * On the first request, fills the StoreHouseOutBill drop-down with the bills that
 * StoreHouseBill.Query returns under a fixed BusinessFlag filter, one item per row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib.Business;

using WyglClass.StoreHouse;


namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class StoreHouseOutBillSelect : BasePage
    {
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox tmpValue;
        protected System.Web.UI.WebControls.TextBox frmName;
        protected System.Web.UI.WebControls.LinkButton LinkButtonHidden;
        protected System.Web.UI.WebControls.TextBox CheckUserName;
       
        protected System.Web.UI.WebControls.DropDownList StoreHouseOutBill;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnOK;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                InitForm();
            }
        }

        private void InitForm()
        {
            // The text is appended to the query's conditions, so it begins with AND.
            string sqlWhere = " AND a.BusinessFlag='9005'";
            DataTable dt = new StoreHouseBill().Query(sqlWhere);
            // A null or empty result leaves the list empty.
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow r in dt.Rows)
                {                   
                    // Each item shows the BillNo, and its value is the InOutOpDate formatted as
                    // yyyy-MM-dd rather than an id. Two bills from the same day share a value, and
                    // a date DateTime.Parse cannot read throws.
                    ListItem item = new ListItem(r["BillNo"].ToString(), DateTime.Parse(r["InOutOpDate"].ToString()).ToString("yyyy-MM-dd"));
                 
                    StoreHouseOutBill.Items.Add(item);
                }
            }
        }
    
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
