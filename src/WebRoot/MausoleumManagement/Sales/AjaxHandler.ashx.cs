/*
 * Answers plain-text AJAX requests by using reflection to call the method named by the Method
 * request value. Only a public, parameterless, void instance method declared on this class can be
 * called. ProcessRequest sets no-cache headers and stores the request and response in fields
 * before the call, because the called methods read and write only through those fields. Each
 * called method writes XML option elements wrapped in complete and ends the response. IsReusable
 * is false, so every request gets a fresh instance and the fields are never shared.
 */
using System;
using System.Linq;
using System.Web;
using System.Collections.Specialized;
using System.Data;
using LmglClass.Coupons;
using COSystemLib;
using COSystemLib.Base;

namespace webroot.MausoleumManagement.Sales
{
    /// <summary>
    /// AjaxHandler 的摘要说明
    /// </summary>
    public class AjaxHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Assigned in ProcessRequest for each request; null until then.
        /// </summary>
        private System.Web.HttpRequest Request;
        private System.Web.HttpResponse Response;
        public void ProcessRequest(HttpContext context)
        {
            // 设置不缓存  
            context.Response.Buffer = true;
            // An expiry one day in the past, together with the no-cache headers, stops browsers
            // and proxies from serving an earlier answer.
            context.Response.ExpiresAbsolute = System.DateTime.Now.AddDays(-1);
            context.Response.AddHeader("pragma", "no-cache");
            context.Response.AddHeader("cache-control", "");
            context.Response.CacheControl = "no-cache";
            context.Response.ContentType = "text/plain";
            this.Request = context.Request;
            this.Response = context.Response;
            // 取得样本  
            String MethodName = Request["Method"].ToString();
            // DeclaredOnly and the empty parameter list exclude inherited members such as
            // ToString, and ProcessRequest itself, since it takes an argument.
            System.Reflection.MethodInfo Method = this.GetType().GetMethod(MethodName,
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly,
                null, Type.EmptyTypes, null);
            // Property accessors such as get_IsReusable are special names and are rejected, as are
            // non-void methods. An unknown name simply returns an empty response.
            if (Method == null || Method.IsSpecialName || Method.ReturnType != typeof(void))
            {
                return;
            }

            Method.Invoke(this, null);

        }

        /// <summary>  
        /// AJAX回调  填充combox
        /// </summary>  
        public void GetCouponsCombo()
        {
            // The raw query is parsed again as UTF-8, so mask is decoded from the URL with that
            // encoding.
            NameValueCollection nvc = System.Web.HttpUtility.ParseQueryString(Request.Url.Query, System.Text.Encoding.UTF8);
             
             string mask = nvc["mask"];
            CouponsBll _Coupons = new CouponsBll();
            DataTable _dt = _Coupons.GetCanUseCoupons(mask);

            System.Text.StringBuilder sb = new System.Text.StringBuilder("<?xml version=\"1.0\" ?>", 128);
            sb.Append("<complete>");
            if (_dt != null && _dt.Rows.Count > 0)
            {
                for (int i = 0; i < _dt.Rows.Count; i++)
                {
                    // Each coupon number serves as both the option value and its text; no rows
                    // give an empty complete element.
                    sb.AppendFormat("<option value=\"{0}\">{0}</option>", _dt.Rows[i]["CouponsNo"].ToString());
                }
            }
            sb.Append("</complete>");
            Response.Write(sb.ToString());
            // Ends the request so nothing follows the closing complete tag.
            Response.End();
        }

        public void GetMultiDept()
        {
            // Departments are ordered by ID, so the options always come out in the same order.
            string sql = "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc";
            DataTable dt = new DataTable();
            COSystemLib.DataSource.Query(sql, null, dt);
            System.Text.StringBuilder sb = new System.Text.StringBuilder("<?xml version=\"1.0\" ?>", 128);
            sb.Append("<complete>");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The option value is DepartmentID and the visible text is DepartmentName.
                    sb.AppendFormat("<option value=\"{0}\">{1}</option>", dt.Rows[i]["DepartmentID"].ToString(), dt.Rows[i]["DepartmentName"].ToString());
                }
            }
            sb.Append("</complete>");
            Response.Write(sb.ToString());
            Response.End();
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
