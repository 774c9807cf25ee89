/*
 * Lets the user pick bill detail ranges. First load fills the b_sBillType_e select from
 * System_paramValue rows. The AjaxPro Query method passes nine filters to
 * BillBuy.GetBillInfoDetail and returns the matches as one escaped, delimited string.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WyglClass.StoreHouse;
using WyglClass.Charge;
using System.Text;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public partial class BillSelectMore : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(BillSelectMore));//ajax            
            if (!Page.IsPostBack)
            {
                // The columns are aliased Value and Label to match the field names passed to
                // BindDataForHtml.
                string sql = "select ParamValue Value, ParamValueName Label" +
                            " from System_paramValue where ParamTypeID = '30350005'";

                new COSystemLib.BindData().BindDataForHtml(b_sBillType_e, "Label", "Value", sql);
            }
        }
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Query(string BillID, string b_sBillType_e, 
            string BeginBillNum, string EndBillNum, string BeginDate, string EndDate,
            string BeginBillDetailName, string EndBillDetailName, string BillCode)
        {
            DataTable dt = new BillBuy().GetBillInfoDetail(BillID, b_sBillType_e, BeginBillNum, EndBillNum, BeginDate, EndDate, BeginBillDetailName, EndBillDetailName,BillCode);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each record is written as ID∝label§, where ∝ separates the id from the text and
                // § ends the record; ID 5, name N, CNPrefix A, FromNum 1 and ToNum 50 give
                // 5∝N[从A1到A50]§.
                sb.Append(dt.Rows[i]["ID"].ToString() + "∝" + dt.Rows[i]["BillDetailName"].ToString() + "[从" + dt.Rows[i]["CNPrefix"].ToString() + dt.Rows[i]["FromNum"].ToString() + "到" + dt.Rows[i]["CNPrefix"].ToString() + dt.Rows[i]["ToNum"].ToString() + "]§");
            }
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());
        }
    }
}
