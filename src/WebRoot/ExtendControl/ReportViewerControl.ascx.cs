/*
 * User control that wraps a ReportViewer for remote server reports or local .rdlc reports. For
 * remote reports, a page calls SetRemoteMode, then SetServerReportPath and
 * SetServerReportParameters. For local reports, it sets ReportPath, then SetReportData binds
 * dsUserInfo, dsCompanyInfo and dsMetaData, and SetReportParameters fills parameters.
 * SetNoDataMessage and SetExceptionMessage swap in a tip report and pass the text as TipMessage.
 * The report server URL is read once per session from System_ParamValue and cached in Session.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Reporting.WebForms;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.ExtendControl
{
    public class ReportViewerControl : System.Web.UI.UserControl
    {
        protected Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;

        /// <summary>
        /// Set in Page_Load: "" when the application sits at the site root, otherwise
        /// Request.ApplicationPath such as "/crm", so appending a path that starts with "/" never
        /// doubles the slash.
        /// </summary>
        protected string RootPath = string.Empty; //根目录

        string NoDataMessage = "无符合查询统计条件的数据记录！";
        protected void Page_Load(object sender, EventArgs e)
        {
            RootPath = Request.ApplicationPath == "/" ? "" : Request.ApplicationPath;
        }

        /// <summary>
        /// 获取报表服务器URL地址
        /// </summary>
        /// <returns></returns>
        private string GetReportServerUrl()
        {
            // The as cast yields null when nothing is cached yet, so the first call in each
            // session queries the database.
            string url = Session["ReportServerUrl"] as string;

            if (string.IsNullOrEmpty(url))
            {
                // Reads the first column of the first row for this fixed ParamTypeID and
                // ParamValueID.
                string sql = " select  ParamValue from System_ParamValue where ParamTypeID = '90104020' and ParamValueID = 1";
                DataTable dt = new DataTable();
                ReturnCode rc = DataSource.Query(sql, null, dt);
                // A negative Code means the query failed, and its Summary becomes the exception
                // message.
                if (rc.Code < 0)
                {
                    throw new Exception(rc.Summary);
                }
                if (dt.Rows.Count > 0)
                {
                    url = dt.Rows[0][0].ToString();
                    // The URL is cached only after a row is found, so a missing setting throws on
                    // every call.
                    Session["ReportServerUrl"] = url;

                }
                else
                {
                    throw new Exception("报表服务器URL未配置！");
                }
            }

            return url;
        }
        /// <summary>
        /// 设置为远程报表定义模式
        /// </summary>
        public void SetRemoteMode()
        {
            Viewer.ProcessingMode = ProcessingMode.Remote;
            // new Uri throws if the stored value is not an absolute URI.
            Viewer.ServerReport.ReportServerUrl = new Uri(this.GetReportServerUrl());
        }
        //设置服务器报表路径
        public void SetServerReportPath(string ReportPath)
        {
            Viewer.ServerReport.ReportPath = ReportPath;
        }
        /// <summary>
        /// 设置服务器报表参数
        /// </summary>
        /// <param name="ht"></param>
        public void SetServerReportParameters(Hashtable ht)
        {
            ArrayList aParams = new ArrayList();

            string key, value;
            ReportParameter param;

            foreach (DictionaryEntry entry in ht)
            {
                key = entry.Key.ToString();
                value = entry.Value.ToString();
                // Each value is converted with ToString, so a null value throws before any
                // parameter is set.
                param = new ReportParameter(key, value);
                aParams.Add(param);
            }
            // ToArray with a type argument builds the typed ReportParameter array that
            // SetParameters needs.
            Viewer.ServerReport.SetParameters((ReportParameter[])aParams.ToArray(typeof(ReportParameter)));

        }
        #region 本地报表模式处理

        /// <summary>
        /// 获取报表控件
        /// </summary>
        public ReportViewer Viewer
        {
            get
            {
                return this.ReportViewer1;
            }
        }

        /// <summary>
        /// 获取本地报表对象
        /// </summary>
        public LocalReport Report
        {
            get
            {
                return this.Viewer.LocalReport;
            }
        }
        /// <summary>
        /// 设置报表路径
        /// </summary>
        public string ReportPath
        {
            set
            {
                // Write-only setter that passes the path straight to the local report.
                this.Report.ReportPath = value;
            }
        }
        /// <summary>
        /// 设置本地报表参数
        /// </summary>
        /// <param name="ht"></param>
        public void SetReportParameters(Hashtable ht)
        {
            ArrayList aParams = new ArrayList();

            String key, value;
            ReportParameter param;

            foreach (DictionaryEntry entry in ht)
            {
                key = entry.Key.ToString();
                value = entry.Value.ToString();
                param = new ReportParameter(key, value);
                aParams.Add(param);
            }
            // Same conversion as SetServerReportParameters, but applied to the local report.
            this.Report.SetParameters((ReportParameter[])aParams.ToArray(typeof(ReportParameter)));
        }
        /// <summary>
        /// 添加报表数据源
        /// </summary>
        /// <param name="DataSourceName"></param>
        /// <param name="DataTableObject"></param>
        public void AddDataSource(string DataSourceName, DataTable DataTableObject)
        {
            // An existing data source with the same name has its table replaced rather than
            // gaining a duplicate, so binding again is allowed.
            if (this.Report.DataSources[DataSourceName] != null)
                this.Report.DataSources[DataSourceName].Value = DataTableObject;
            else
                this.Report.DataSources.Add(new ReportDataSource(DataSourceName, DataTableObject));
        }
        /// <summary>
        /// 返回当前用户信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserInfo()
        {
            string Sql = @"select A.UserName,A.UserID,A.DepartmentID,D.DepartmentName from System_Users A 
Left Join System_Department D On A.DepartmentID=D.DepartmentID where A.UserID = @UserID";
            ParameterList parameters = new ParameterList();
            // Session["UserID"] must be set, because ToString on a missing entry throws.
            parameters.addParameter("@UserID", SqlDbType.VarChar, 50, Session["UserID"].ToString());

            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.Query(Sql, parameters, dt);
            if (rc.Code < 0)
            {
                throw new Exception(rc.Summary);
            }
            return dt;
        }

        /// <summary>
        /// 用户信息绑定 dsUserInfo
        /// 报表DataSource：用户姓名 UserName，ID UserID
        /// </summary>
        public void SetUserInfo(string DataSourceName)
        {
            // An empty name falls back to the default; a null name would throw on Length.
            if (DataSourceName.Length == 0)
            {
                DataSourceName = "dsUserInfo";
            }
            AddDataSource(DataSourceName, GetUserInfo());
        }

        /// <summary>
        /// 获取公司信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetCompanyInfo()
        {
            string Sql = @"select top 1 CompanyName from System_Company";

            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.Query(Sql, null, dt);
            if (rc.Code < 0)
            {
                throw new Exception(rc.Summary);
            }
            return dt;
        }

        /// <summary>
        /// 公司信息绑定 dsCompanyInfo
        /// 报表DataSource：公司名称 CompanyName
        /// </summary>
        /// <param name="DataSourceName"></param>
        public void SetCompanyInfo(string DataSourceName)
        {
            if (DataSourceName.Length == 0)
            {
                DataSourceName = "dsCompanyInfo";
            }
            AddDataSource(DataSourceName, GetCompanyInfo());
        }

        /// <summary>
        /// 绑定报表所属数据源 dsMetaData
        /// </summary>
        /// <param name="metaData"></param>
        public void SetReportData(DataTable metaData)
        {
            // SetReportData always binds user and company info under their default names alongside
            // the caller's table.
            this.SetUserInfo(string.Empty);     //绑定用户信息
            this.SetCompanyInfo(string.Empty);  //绑定公司名称
            this.AddDataSource("dsMetaData", metaData);
        }

        /// <summary>
        /// 设置报表提示信息
        /// </summary>
        /// <param name="tipMessage"></param>
        public void SetTipMessage(string tipMessage)
        {
            Hashtable ht = new Hashtable();
            ht.Add("TipMessage", tipMessage);
            this.SetReportParameters(ht);
        }

        /// <summary>
        /// 设置无数据记录提示
        /// </summary>
        public void SetNoDataMessage()
        {
            // The tip report path is set first so that TipMessage is applied to that report's
            // definition.
            this.ReportPath = "ExtendControl/TipReport.rdlc";
            this.SetTipMessage(this.NoDataMessage);
        }

        /// <summary>
        /// 设置异常信息提示
        /// </summary>
        /// <param name="tipMessage"></param>
        public void SetExceptionMessage(string tipMessage)
        {
            this.ReportPath = "ExtendControl/TipReport.rdlc";
            this.SetTipMessage(tipMessage);
        }
        #endregion
    }
}
