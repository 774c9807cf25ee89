/*
 * Builds a JavaScript object literal describing the private folders the user holds Post permission
 * on, with unquoted keys, so it is not strict JSON. Each folder becomes an entry whose subfolders
 * go in a win array at the top level or an acc array below it. The processes it can start go in a
 * box array. root opens a connection and calls GetRoot, which recurses through Expand, and both of
 * them call GetBar for a folder's processes. All three take ids from the shared Index counter in
 * the order entries are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using BPM;
using BPM.Client;

namespace WebRoot.BPMSite.WorkFlow
{
    public class PostRequestAll : BasePage
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
        public string root //根节点
        {
            get
            { 
                // Closed in finally even when a folder or process query throws.
                BPMConnection cn = new BPMConnection(); // 连接BPM服务器
                StringBuilder tt = new StringBuilder();
                try
                {
                    cn.WebOpen(this.Page);
                    tt.Append(GetRoot(cn, null)); // 获取根节点
                }
                finally
                {
                    cn.Close();
                }
                return tt.ToString();
            }
        }

        /// <summary>
        /// This counter is never reset, so reading root twice on one page continues the numbering
        /// where the first read stopped.
        /// </summary>
        long Index = 0;
     
        /// <summary>
        /// A null path queries the first level. Child paths are built as parent + backslash + name,
        /// so top-level children start with a backslash; for example, "Finance" becomes "\Finance".
        /// </summary>
        public StringBuilder GetRoot(BPMConnection cn, string path)
        {
            BPMObjectNameCollection collection = cn.GetFolders(StoreZoneType.Private, path, BPMPermision.Post);
            StringBuilder win = new StringBuilder();
            win.Append("{win:[");
            bool bel = false;
            foreach (string folderName in collection)
            {
                win.Append("{id:" + Index + " ,name:\"" + COSystemLib.Base.PublicFunction.Str2Html(folderName) + "\","); // 根节点信息
                win.Append(Expand(cn, path + "\\" + folderName));//展开子目录
                win.Append("},");
                Index++;
                bel = true;
            }

            // Removes the trailing comma after the last folder; with no folders the array stays
            // "[]".
            win = bel ? win.Remove(win.Length - 1, 1) : win;  // 移除最后的逗号
            win.Append("],");

            win.Append(GetBar(cn, path));
            win.Append("}");

            return win;
        }

        private StringBuilder Expand(BPMConnection cn, string path)
        {
            // Runs the same folder query as GetRoot, but writes acc instead of win and adds no
            // outer braces, because the caller wraps the result.
            BPMObjectNameCollection collection = cn.GetFolders(StoreZoneType.Private, path, BPMPermision.Post);

            StringBuilder win = new StringBuilder();

            win.Append("acc:[");
            bool bel = false;
            foreach (string folderName in collection)
            {
                win.Append("{id:" + Index + ",name:\"" + COSystemLib.Base.PublicFunction.Str2Html(folderName) + "\",");

                win.Append(Expand(cn, path + "\\" + folderName)); win.Append("},");

                Index++;
                bel = true;
            }
            win = bel ? win.Remove(win.Length - 1, 1) : win;
            win.Append("],");
            win.Append(GetBar(cn, path));
            return win;
        }
        /// <summary>
        /// 获取子节点
        /// </summary>
        private StringBuilder GetBar(BPMConnection cn, string path)
        {
            // Removes the leading backslash added when paths are joined, so "\Finance\HR" becomes
            // "Finance\HR" before the process query; null and empty paths pass through unchanged.
            if (path != null && path.Length >= 1)
                path = path.Substring(1);
            BPMProcessCollection col = cn.GetProcessList(path, BPMPermision.Post);
            StringBuilder box = new StringBuilder();
            box.Append("box:[");
            bool bel = false;
            foreach (BPMProcess pro in col) //col为path下面所有的指定权限为发起的工作流
            {
                // Process names go through Str2Html, like folder names, before being placed inside
                // double quotes.
                box.Append("{id:" + Index + ",name:\"" + COSystemLib.Base.PublicFunction.Str2Html(pro.Name) + "\"},"); // 向box添加对应信息
                Index++;
                bel = true;
            }

            box = bel ? box.Remove(box.Length - 1, 1) : box; // 移除最后的逗号
            box.Append("]");
            return box;
        }
    }
}
