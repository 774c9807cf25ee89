/*
 * Lets the user pick purchase application bills. First load fills ddlBuyClass from
 * bllSysParam.getValues, and the AjaxPro Query method returns matching bills as a JavaScript array
 * literal. Query always limits results to rows whose IsCheck, ApproveResult and CanApplyIn are all
 * 1, then appends the client's formatted condition.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WyglClass.StoreHouse;
using COSystemLib.Ado;
using System.Text;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public partial class ApplyBillSelectMone : BasePage
    {
        ApplyBuyBill bllApply = new ApplyBuyBill();
        SystemParamType bllSysParam = new SystemParamType();
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ApplyBillSelectMone));//ajax
            if (!IsPostBack)
            {
                Bind();
            }
        }
        /// <summary>
        /// 绑定事件
        /// </summary>
        private void Bind()
        {
            SystemParamValue spv = bllSysParam.getValues("90100655");
            foreach (DataRow dr in spv.Data.Tables[0].Rows)
            {
                ddlBuyClass.Items.Add(new ListItem(dr["ParamValueName"].ToString(), dr["ParamValue"].ToString()));
            }
            // The placeholder is inserted at index 0 after the loop, so it sits above the loaded
            // values with the value 0.
            ddlBuyClass.Items.Insert(0, new ListItem("--请选择--", "0"));
        }

        #region 查询 [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Query(string Condition)
        {
            // The fixed filter comes first and the client's condition is appended after it.
            string where = " AND A.IsCheck=1 AND A.ApproveResult=1 And A.CanApplyIn=1 ";
            where += COSystemLib.PublicFrame.FormatCondition(Condition);
            DataTable dt = bllApply.QueryForInHouse(where);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[");
            int i = 0;
            string  CategoryName;
            foreach (DataRow dr in dt.Rows)
            {
                // A BuyType of "1" labels the bill [日常] and any other value [急购]; the department
                // name follows in brackets.
                CategoryName =( (dr["BuyType"].ToString()=="1" ? "[日常]" : "[急购]") + "["+dr["DepartmentName"].ToString() + "]");
                // i only marks whether an element has been written, so every later element is
                // prefixed with a comma; ID 7, BillNo B1, BuyType 2 and department D give
                // [7,'B1[急购][D]'].
                if (i == 0)
                {
                    sb.AppendLine("[" + dr["ID"].ToString() + ",'" +  dr["BillNo"].ToString()
                        + CategoryName + "']");
                    i++;
                }
                else
                {
                    sb.AppendLine(",[" + dr["ID"].ToString() + ",'"+ dr["BillNo"].ToString()
                        + CategoryName + "']");
                }
            }
            // With no rows the result is just the opening and closing brackets; this text is
            // returned without JScript escaping.
            sb.AppendLine("]");
            return sb.ToString();
        }
        #endregion
    }
}
