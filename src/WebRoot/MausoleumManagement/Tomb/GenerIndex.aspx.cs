/*
 * Shows a house lookup page with menu and toolbar controls and fills in the house name when a
 * HouseID query value is given. An AjaxPro method returns house-and-customer data as escaped
 * JSON-style text, looking up by house id first and by customer id when that finds nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using Newsee.Web.Control;
using System.Data;
using AjaxPro;
using Microsoft.JScript;
using System.Xml.XPath;


using WyglClass.House;
using WyglClass.Tenement;

namespace WebRoot.MausoleumManagement.Tomb
{
    public class GenerIndex : BasePage
    {
        protected PlaceHolder HeadBox;
        protected HtmlInputText HouseID;
        protected HtmlInputHidden hidHouseID;
        protected HtmlInputHidden hidCustomerID;
        protected HtmlInputHidden hidCustomerName;
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(GenerIndex));
            // A present HouseID is normalised through CNullToInt64 and back to text; a missing one
            // leaves the hidden field empty, which skips the lookup.
            hidHouseID.Value = Request.QueryString["HouseID"] != null ? PublicFuction.CNullToInt64(Request.QueryString["HouseID"]).ToString() : "";
            if (!hidHouseID.Value.Equals(string.Empty))
            {
                DataTable dt = new WyglClass.House.HouseInfo().getHouseInfo(hidHouseID.Value);
                // The name box is filled only when exactly one house row matches.
                if (dt.Rows.Count == 1)
                {
                    HouseID.Value = dt.Rows[0]["HouseName"].ToString();
                }
            }
            // The menu and toolbar are rebuilt and added on every request, postbacks included.
            NewseeMenu newMenu = new NewseeMenu();
            newMenu.ID = "MenuBox";
            newMenu.BindHtmlMenu();
            HeadBox.Controls.Add(newMenu);
            NewseeToolBar newToolBar = new NewseeToolBar();
            newToolBar.ID = "ToolBox";
            newToolBar.BindHtmlToolBar();
            HeadBox.Controls.Add(newToolBar);
        }

        /// <summary>
        /// 通过ID得到信息
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetHouseInfo(long HouseID, long CustomerID)
        {
            DataTable dt;
            if (HouseID > 0)
            {
                dt = new WyglClass.House.HouseInfo().QueryHouseCustomer(HouseID);
                // The first matching row is turned into JSON text by Data2Json and escaped, so the
                // client must unescape it.
                if (dt.Rows.Count > 0) return Microsoft.JScript.GlobalObject.escape(PublicFunction.Data2Json(dt.Rows[0]));
            }
            if (CustomerID > 0)
            {
                // The fallback reads the customer's HouseID and calls this method again with
                // customer id 0, which ends the recursion after one level. For example,
                // GetHouseInfo(0, 42) finds HouseID 7 and returns GetHouseInfo(7, 0).
                dt = new CustomerInfo().FindCustomer(CustomerID.ToString());
                if (dt.Rows.Count > 0)
                {
                    HouseID = PublicFuction.CNullToInt64(dt.Rows[0]["HouseID"]);
                    if (HouseID > 0) return GetHouseInfo(HouseID, 0);
                }
            }
            // The not-found value "({ID:-1})" is returned unescaped, unlike the found results.
            return "({ID:-1})";
        }
    }
}
