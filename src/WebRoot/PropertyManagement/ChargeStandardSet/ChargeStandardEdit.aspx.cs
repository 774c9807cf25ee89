/*
 * Code-behind for a page that creates or edits a charge standard for a precinct. On the first
 * request, Page_Load either fills the form from a stored record (when an ID is supplied) or
 * prepares a blank form tied to the precinct passed in. AjaxPro exposes GetPrecinct and Save to
 * client script. Save takes a serialized form string, checks the permission for adding or
 * modifying, and writes the record through ChargeStandard.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using COSystemLib;
using COSystemLib.Base;
using LmglClass.Property;
namespace WebRoot.PropertyManagement.ChargeStandardSet
{
    public partial class ChargeStandardEdit : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, postbacks included, so the Ajax proxies stay
            // available to the page script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ChargeStandardEdit));  //ajax method
            if (!IsPostBack)
            {
                string id = Request["ID"];
                string precinctID = Request["PrecinctID"];

                // A non-empty ID selects edit mode; otherwise the form is set up for a new record.
                if (!string.IsNullOrEmpty(id))
                {
                    setData(PublicFuction.CNullToInt64(id));
                    // The validity row is shown only when editing, because Add takes no
                    // IsExecuting value.
                    trValid.Visible = true;
                }
                else
                {
                    BindData bindData = new BindData("20150510", this.ddlPriceUnit, 1);
                    BindData bindData2 = new BindData("20150505", this.ddlChargeItem, 1);
                    if (string.IsNullOrEmpty(precinctID))
                    {
                        // With no precinct chosen, the name box holds a prompt and hdnPrecinctID
                        // keeps its default value.
                        this.txtPrecinctName.Text = "请在左侧选择所属陵园";
                    }
                    else
                    {
                        hdnPrecinctID.Value = precinctID;
                        TombManagementLib.TombArea tombArea = new TombManagementLib.TombArea();
                        ReturnCode rtn = tombArea.findById(precinctID);
                        // If the lookup returns no rows, the precinct name box is left unchanged.
                        if (tombArea.Datatable.Rows.Count > 0)
                        {
                            txtPrecinctName.Text = PublicFuction.CNullToStr(tombArea.Datatable.Rows[0]["resname"]);
                        }
                    }
                    trValid.Visible = false;
                }

            }
        }
        /// <summary>
        /// Edit页面初始化的时候set数据
        /// </summary>
        /// <param name="id"></param>
        public void setData(long id)
        {
            // The ID is stored before the lookup, so it stays in the hidden field even if no
            // record is found.
            hdnID.Value = id.ToString();

            ChargeStandard chargeStandard = new ChargeStandard();
            ChargeStandardBO bo = chargeStandard.QueryByID(id);
            // A returned Id of zero or less leaves the form fields unfilled.
            if (bo.Id > 0)
            {
                hdnPrecinctID.Value = bo.PrecinctID.ToString();
                txtPrecinctName.Text = bo.PrecinctName;
                txtChargeID.Text = bo.ChargeID;
                txtChargeName.Text = bo.ChargeName;
                txtPrice.Text = bo.Price.ToString();
                txtRemark.Text = bo.Remark;
                txtSpecification.Text = bo.Specification;

                // The stored PriceUnit and ChargeItemID are passed as the fourth argument, unlike
                // the two-argument binding used for new records.
                BindData bindData2 = new BindData("20150510", this.ddlPriceUnit, 1, bo.PriceUnit.ToString());
                BindData bindData = new BindData("20150505", this.ddlChargeItem, 1, bo.ChargeItemID.ToString());
                // An IsExecuting value of 1 selects the first option. Any other value, such as 0,
                // selects the second.
                if (bo.IsExecuting == 1)
                    this.rblIsValid.SelectedIndex = 0;
                else
                    this.rblIsValid.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// 通过陵园ID取得陵园对象
        /// </summary>
        /// <param name="id">陵园编号</param>
        /// <returns>陵园对象json</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetPrecinct(long id)
        {
            TombManagementLib.TombArea tombArea = new TombManagementLib.TombArea();
            ReturnCode rtn = tombArea.findById(id.ToString());
            // The caller gets the first row as JSON or, when there are no rows, only the return
            // code as a plain string, so it must tell the two apart.
            if (tombArea.Datatable.Rows.Count > 0)
                return PublicFunction.Data2Json(tombArea.Datatable.Rows[0]);
            else
                return rtn.Code.ToString();
        }
        /// <summary>
        /// 保存陵园收费标准
        /// </summary>
        /// <param name="saveString"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Save(string saveString)
        {
            ChargeStandard chargeStandard = new ChargeStandard();
            System.Collections.Hashtable ht = PublicFunction.Str2HashTable(saveString);
            ReturnCode rtn = new ReturnCode();
            AuthorizationNoMsg auth = new AuthorizationNoMsg("202020");
            // The presence of "ID" decides both the permission and the operation. With an ID,
            // auth.Modify must be true. Without one, auth.Add must be true. Otherwise the method
            // returns code -1 before anything is written.
            if (!(ht["ID"] != null ? auth.Modify : auth.Add))
                return PublicFunction.Code2Json(new ReturnCode(-1, "没有权限！"));
            if (ht["ID"] != null)
            {
                // Any key missing from the parsed string makes its ToString call fail, so the
                // client must send every field.
                long id = Convert.ToInt64(ht["ID"]);
                rtn = chargeStandard.Update(
                    id,
                    Convert.ToInt32(ht["PrecinctID"]),
                    ht["ChargeID"].ToString(),
                    ht["ChargeName"].ToString(),
                    ht["ChargeItemID"].ToString(),
                    ht["Specification"].ToString(),
                    Convert.ToInt32(ht["PriceUnit"]),
                    PublicFuction.CNullToDec(ht["Price"]),
                    Convert.ToInt32(ht["IsExecuting"]),
                    ht["Remark"].ToString(),
                    Convert.ToInt64(Session["UserID"])
                );
            }
            else
            {
                rtn = chargeStandard.Add(
                    Convert.ToInt32(ht["PrecinctID"]),
                    ht["ChargeID"].ToString(),
                    ht["ChargeName"].ToString(),
                    ht["ChargeItemID"].ToString(),
                    ht["Specification"].ToString(),
                    Convert.ToInt32(ht["PriceUnit"]),
                    PublicFuction.CNullToDec(ht["Price"]),
                    ht["Remark"].ToString(),
                    Convert.ToInt64(Session["UserID"])
                );
            }
            // Both branches return the ReturnCode from Update or Add, converted to JSON for the
            // script.
            return PublicFunction.Code2Json(rtn);
        }
    }
}
