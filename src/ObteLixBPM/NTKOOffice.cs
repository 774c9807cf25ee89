using System.Web;

namespace ObteLixBPM
{
    /// <summary>
    /// 工作流表单中用 Office 控件编辑的文档的存放处：网站下的 upload\NTKO(按年、年月分目录)
    /// </summary>
    public static class NTKOOffice
    {
        /// <summary>
        /// 相对网站根的目录
        /// </summary>
        public static string ServerRelativePath
        {
            get { return @"upload\NTKO"; }
        }

        /// <summary>
        /// 服务器上的目录
        /// </summary>
        public static string ServerPath
        {
            get { return HttpRuntime.AppDomainAppPath + ServerRelativePath; }
        }
    }
}
