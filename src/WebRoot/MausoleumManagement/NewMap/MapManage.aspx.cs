/*
 * Supports the map editing page. Client script stores a map definition with SaveMapData and reads
 * it back for one house with GetMapData, both through SalesNewMap. Page_Load only registers the
 * class for AjaxPro.
 */
using System;
using System.Data;
using System.Xml.XPath;
using LmglClass.Sales;
using LmglClass;
using Microsoft.JScript;
using COSystemLib.Base;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace webroot.MausoleumManagement.NewMap
{
    public partial class MapManage : WebRoot.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(MapManage));
            if (!IsPostBack)
            {

            }
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public int SaveMapData(string data)
        {
            SalesNewMap _idc = new SalesNewMap();

            // Returns SalesNewMap's integer result unchanged.
            return _idc.SaveMapData(data);
 
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetMapData(string houseName)
        {
            string _result = string.Empty;
            SalesNewMap _map = new SalesNewMap();

            DataTable _return = _map.GetMapData(houseName);

            if (_return != null && _return.Rows.Count > 0)
            {
                // Only the MapData column of the first row is returned, as raw text, and further
                // rows are ignored. Index.GetMapData instead serialises every row to JSON.
                _result = _return.Rows[0]["MapData"].ToString();
            }
            return _result;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Test(string houseName)
        {
            string _result = string.Empty;
            SalesNewMap _map = new SalesNewMap();

            DataTable _return = _map.GetMapData(houseName);

            if (_return != null && _return.Rows.Count > 0)
            {
                // Runs the same lookup as GetMapData but returns all rows and columns as JSON, or
                // an empty string when nothing matches.
                _result = PublicFunction.Data2Json(_return);
            }
            return _result;
        }
    }
}
