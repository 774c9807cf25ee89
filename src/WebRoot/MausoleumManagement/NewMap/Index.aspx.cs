/*
 * Backs the sales map page through AjaxPro methods that client script calls. GetMapData returns
 * one house's map rows as JSON. AddChoose passes location data to Choose. GetLeged builds legend
 * HTML from a parameter list. Page_Load registers the class for AjaxPro and copies the session
 * user into fields for the markup.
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
using System.Text;


namespace webroot.MausoleumManagement.NewMap
{
    public partial class Index : WebRoot.BasePage
    {
        protected String UserID = String.Empty;
        protected String UserName = String.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Index));
             // Requires UserID and UserName in session; a missing value makes ToString throw on
             // null.
             UserID = System.Web.HttpContext.Current.Session["UserID"].ToString();
             UserName = System.Web.HttpContext.Current.Session["UserName"].ToString();
            if (!IsPostBack)
            {
 
            }
        }


         [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
         public string GetMapData(string houseName)
         {
             string _result = string.Empty;
             SalesNewMap _map = new SalesNewMap();

             // The house name is URL-decoded before the lookup, whereas MapManage.GetMapData
             // passes its argument through unchanged.
             DataTable _return = _map.GetMapData(System.Web.HttpUtility.UrlDecode(houseName));

             // A null table or zero rows returns an empty string, so the caller receives no JSON
             // at all.
             if (_return != null && _return.Rows.Count > 0)
             {
                 _result = PublicFunction.Data2Json(_return);
             
             }
             return _result;
 
         }
        /// <summary>
        /// 新增定位数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns>ErrorCode</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public int AddChoose(string data, string curMapHouseName)
        {
            int result = 0;
            Choose bll = new Choose();

            // Returns the integer from Choose.AddChoose unchanged.
            result = bll.AddChoose(data);

            return result;
 
        }
        /// <summary>
        /// 返回图例
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetLeged()
        {
            // The legend entries are the rows of one fixed parameter type passed to GetParams.
            DataTable dt = new SalesNewMap().GetParams(20050510);

            StringBuilder sb = new StringBuilder();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each row becomes a colour swatch whose CSS background is ParamValue,
                    // followed by a label showing ParamValueName. Rows are emitted in table order,
                    // and no rows give an empty string.
                    sb.AppendFormat("<span class=\"Leged\" style=\"background-color:{0}\"></span><span class=\"LegedText\"><a href=\"#\" >{1}</a></span>",dt.Rows[i]["ParamValue"].ToString(),dt.Rows[i]["ParamValueName"].ToString());

                }
            }
            return sb.ToString();
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public void Test(string data, string curMapHouseName)
        {
 
        }
    }
}
