/*
 * Edits a role's extra permissions through AjaxPro methods called from the browser. These cover
 * the charge items linked to the role, the values of the special permission types, and an
 * art-picture permission value. Each read method returns JSON or a plain string. Each write method
 * checks Modify on permission code 90104015 first, and each signals a refusal differently: a
 * "-1#message" string, a silent return, or -1. On first load only, a repeater is filled with
 * parameter values from the coupons logic.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Ado;
using AjaxPro;
using System.Text;
using Microsoft.JScript;
using LmglClass.House;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.SystemManager.system 
{
    public partial class RoleSpecial : BasePage
    {
        protected HtmlForm form1;
        protected HtmlInputButton btnSave;
        WyglClass.Charge.ChargeItem bllChargeItem = new WyglClass.Charge.ChargeItem();
        /// <summary>
        /// Shared by the charge-item read and save methods for the lifetime of the page instance.
        /// </summary>
        COSystemLib.Ado.SystemRoleChargeItem bllRoleChargeItem = new COSystemLib.Ado.SystemRoleChargeItem();

        protected Repeater rptArtPic;


        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(RoleSpecial));
            if (!IsPostBack)
            {
                // Binding only on the first request leaves postbacks to restore the repeater from
                // view state.
                BindData();
            }
        }

        private void BindData()
        {
            rptArtPic.DataSource = new LmglClass.Coupons.CouponsBll().GetParamValue(20150850);
            rptArtPic.DataBind();
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetChargeItemChecked(long roleId)
        {
            // Page size 9999 at page 0 is used to fetch the role's rows in one call; roleId is a
            // long, so the filter text can only hold a number.
            DataTable dt = bllRoleChargeItem.GetByQuery(9999, 0, " and a.roleId=" + roleId, "");
            return PublicFunction.Data2Json(dt);
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string SaveChargeItemChecked(long roleId, string chargeItemIds)
        {
            if (!new AuthorizationNoMsg("90104015").Modify)
                return "-1#没有修改权限！";
            COSystemLib.Base.ReturnCode rc = bllRoleChargeItem.Insert(roleId, chargeItemIds);
            // The reply has the form "code#summary", the same shape as the refusal above, so the
            // client can split on '#'.
            return rc.Code + "#" + rc.Summary;
        }

        /// <summary>
        /// 根据角色id获取特殊权限的值
        /// </summary>
        /// <param name="RoleID"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetRoleSpecialTypeInfo(string RoleID)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt = new DataTable();
            // The left join keeps every type name except TypeID 30, with TypeValue as an empty
            // string where the role has no stored value, ordered by OrderID.
            string sql = @"select a.*,isnull(b.TypeValue,'') as TypeValue  
from System_RoleSpecialTypeName a 
left join System_RoleSpecialValue b on b.TypeID = a.TypeID and b.RoleID = @RoleID 
where a.TypeID != 30" + @"order by a.OrderID  
";
            ParameterList pl = new ParameterList();
            // The parameter size is the id's length plus one, so the full value fits in the
            // VarChar.
            pl.addParameter("@RoleID", System.Data.SqlDbType.VarChar, RoleID.Length + 1, RoleID);
            DataSource.Query(sql, pl, dt);
            // When nothing is found the reply is an empty string rather than an empty JSON array.
            if (dt != null && dt.Rows.Count > 0)
            {
                sb.Append(PublicFunction.Data2Json(dt));
            }
            else
            {
                sb.Append("");
            }

            return sb.ToString();
        }

        /// <summary>
        /// 保存角色的特殊权限值
        /// </summary>
        /// <param name="roleId">角色Id</param>
        /// <param name="typeValueInfo">值</param>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public void SaveRoleSpecialTypeValue(long roleId, string typeValueInfo)
        {
            // Without permission the method returns without saving, and the caller gets no
            // indication.
            if (!new AuthorizationNoMsg("90104015").Modify)
                return;
            DataTable dt = new DataTable();
            try
            {
                ParameterList pl = new ParameterList();
                // The long roleId passes through CNullToInt before being bound as BigInt.
                pl.addParameter("@RoleID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt(roleId)); 
                // All values travel in one string of at most 4000 characters, and the stored
                // procedure receives it whole.
                pl.addParameter("@TypeValueInfo", SqlDbType.VarChar, 4000, PublicFuction.CNullToStr(typeValueInfo));

                string procName = "System_RoleSpecialValueAdd";
                DataSource.RunProc(procName, pl, dt);
            }
            catch (Exception e)
            {
                // The exception is rethrown unchanged, so database errors still reach the Ajax
                // caller.
                throw;
            }
        }


        /// <summary>
        /// 保存值
        /// </summary>
        /// <param name="values">值</param>
        /// <param name="roleId">角色Id</param>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public int SaveArtPicValue(string values, long roleId)
        {
            // A return of -1 means permission was refused; otherwise the code from
            // AddArtPicPermission is returned.
            if (!new AuthorizationNoMsg("90104015").Modify)
                return -1;
            HouseInfo bll = new HouseInfo();
            COSystemLib.Base.ReturnCode rc = bll.AddArtPicPermission(values, roleId);
            return rc.Code;
        }

        /// <summary>
        /// 获取表里存的值
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetArtPicValue(long roleId)
        {
            string retValue = string.Empty;
            HouseInfo bll = new HouseInfo();
            DataTable dt = bll.GetArtPicPermission(roleId);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row's TypeValue is read; no rows gives an empty string.
                retValue = dt.Rows[0]["TypeValue"].ToString();
            }
            return retValue;
        }
    }
}
