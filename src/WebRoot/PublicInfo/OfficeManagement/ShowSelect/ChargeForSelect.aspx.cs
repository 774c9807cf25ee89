/*
 * Builds the charge-item tree for a house-charge picker. BindData reads optional filters from the
 * query string and assembles one SQL batch. The batch selects the distinct charge items that have
 * charge standards on houses the session user can reach through CRM_OperatorHouse. Each item is
 * written into jsHolder as a tree.add script call whose node lazily loads its children from
 * QueryChargeChildren.aspx. ReturnInfo is a separate AjaxPro callback; the registration in
 * Page_Load exposes it to the client.
 */
using AjaxPro;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WyglClass.House;
using WyglClass;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    /// <summary>
    /// 收费项目树型菜单
    /// </summary>
    public class ChargeForSelect : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;
        protected string ImgPathPrefix = "../../../images/crm/Complaints/images/MemberManagement/house/";
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Registration runs on every request, postbacks included, so the client proxy for
            // ReturnInfo is always present when the page renders.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.publicInfo.OfficeManagement.ShowSelect.ChargeForSelect));
            // BindData is called on postbacks too, so the tree script is rebuilt each time the
            // page renders.
            this.BindData();
        }


        void BindData()
        {
            string HouseID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
            string MeterID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["MeterID"]);
            string ChargeType = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["ChargeType"]);
            string NotChargeType = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["NotChargeType"]);
            string NotCopeMeterChargeType = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["NotCopeMeterChargeType"]);
            string strSql = "";


            if (HouseID.Length > 0)
            {
                strSql = strSql + "DECLARE @HouseString VARCHAR(200)\r\nSELECT @HouseString = [AncestorID] + CONVERT(VARCHAR(20),ID) + '|' FROM [CRM_HouseInfo] WHERE ID = " + COSystemLib.Base.PublicFuction.CStrToInt64(HouseID).ToString() + "\r\n";
            }

            // The OperatorHouse join matches when the operator's house lies under the standard's
            // house or the standard's house is that house or lies under it, by LIKE on
            // pipe-delimited paths. Session["UserID"] must be set, or ToString throws.
            strSql = strSql + "select distinct a.ChargeItemID, b.ChargeItemName\r\nfrom Wygl_Charge_ChargeStandard a\r\nleft join Wygl_Charge_ChargeItem b on b.ID = a.ChargeItemID\r\nleft join CRM_HouseInfo c on c.ID = a.HouseID\r\nleft join CRM_OperatorHouse x on x.AncestorID like '%|' + convert(varchar(20),c.ID) + '|%' or c.AncestorID + convert(varchar(20),c.ID) + '|'  like + '%|' + convert(varchar(20),x.HouseID) + '|%'\r\nwhere x.OperatorCode = "
                + Session["UserID"].ToString();

            if (MeterID.Length > 0)
            {
                // Limits items to the meter type of the given house meter row.
                strSql = strSql + " and b.MeterTypeID in (select MeterTypeID from Wygl_Charge_HouseMeter where ID = " + COSystemLib.Base.PublicFuction.CStrToInt64(MeterID).ToString() + ")";
            }

            if (HouseID.Length > 0)
            {
                strSql += " AND @HouseString LIKE '%' + c.AncestorID + convert(varchar(10),c.ID) + '|' + '%'";
            }

            if (ChargeType.Length > 0)
            {
                // Quotes are doubled before inlining the text value.
                strSql = strSql + " and b.ChargeItemTypeID = '" + ChargeType.Replace("'", "''") + "'";
            }

            if (NotChargeType.Length > 0)
            {
                strSql = strSql + " and b.ChargeItemTypeID <> '" + NotChargeType.Replace("'", "''") + "'";
            }

            if (NotCopeMeterChargeType.Length > 0)
            {
                // Both exclusions are ANDed, so supplying NotChargeType and NotCopeMeterChargeType
                // drops both types.
                strSql = strSql + " and b.ChargeItemTypeID <> '" + NotCopeMeterChargeType.Replace("'", "''") + "'";
            }

            System.Data.DataTable dt = new System.Data.DataTable();
            COSystemLib.DataSource.Query(strSql, null, dt);

            foreach (DataRow br in dt.Rows)
            {
                string ID = br["ChargeItemID"].ToString();
                string Name = br["ChargeItemName"].ToString();
                string StrCustomerID = string.Empty;
                // Encoded once for the double-quoted label literal.
                string jsName = HttpUtility.JavaScriptStringEncode(Name);
                // Encoded a second time because the name sits in a single-quoted argument inside
                // the javascript: URL, which is itself a JS string literal, so it passes through
                // two rounds of unescaping.
                string jsArgName = HttpUtility.JavaScriptStringEncode(jsName);
                // Clicking a node calls listInfo(ID, name, 0), and ParentID tells the child page
                // which item to expand. The two trailing arguments are always empty strings.
                jsHolder.Controls.Add(new LiteralControl("tree.add(new WebFXLoadTreeItem(\"" + jsName + "\", \"QueryChargeChildren.aspx?ParentID=" + ID + "\", \"javascript:listInfo(" + ID + ",'" + jsArgName + "',0)\", \"\", \"" + StrCustomerID + "\", \"" + StrCustomerID + "\"));"));
            }


        }
        #region Web 窗体设计器生成的代码

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches Page_Load to Load. Without it, no tree script would be
        /// emitted.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
        #endregion

        /// <summary>
        /// Callable from the client. ResID is parsed to Int64, HouseInfo.findinfo builds the text
        /// from it and the ancestor path, and the result is escaped with JScript escape so the
        /// client can unescape it.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string ReturnInfo(string ResID, string AncestorID)
        {
            HouseInfo house = new HouseInfo();
            string Msgstr = house.findinfo(COSystemLib.Base.PublicFuction.CStrToInt64(ResID), AncestorID);
            Msgstr = Microsoft.JScript.GlobalObject.escape(Msgstr);
            return Msgstr;
        }
    }
}
