/*
 * Builds the print data for a workflow form. It loads the task's FormData XML and takes the field
 * values named by the print bookmarks, or every field two levels down when none are named. For
 * each comment bookmark it takes the last finished step of that name, with its comment, handler
 * name and finish date. Append joins everything into one string.
 */
using System;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Xml;
using COSystemLib;
using COSystemLib.Base;

namespace NewSeeBPM
{
    /// <summary>
    /// 工作流表单的打印数据：任务表单数据(BPM_Task.FormData)中的字段与各步骤(BPM_TaskStep)的处理意见
    /// </summary>
    public class FormProcess
    {
        /// <summary>
        /// 打印书签(表单字段名，逗号分隔；空为全部字段)取表单中的值，意见书签(步骤名，逗号分隔)取该步骤最后一次的处理意见、处理人与时间；
        /// 返回 "书签###值$$$书签###值..."
        /// </summary>
        public string ReadDataInfo(string printBookmark, string commentBookmark, int taskID, Page page)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TaskID", SqlDbType.Int, 0, taskID);
            DataTable task = BusinessBase.GetTable("Select FormData From BPM_Task Where TaskID=@TaskID", p);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // A missing task, a NULL value and an empty string all load as an empty <FormData/>
            // root, so every later field lookup gives an empty value instead of failing.
            doc.LoadXml(task.Rows.Count == 0 || task.Rows[0][0] is DBNull || task.Rows[0][0].ToString().Length == 0 ? "<FormData/>" : task.Rows[0][0].ToString());
            StringBuilder sb = new StringBuilder();
            string[] names = Split(printBookmark);
            if (names.Length == 0)
            {
                foreach (XmlNode field in doc.DocumentElement.SelectNodes("*/*"))
                    Append(sb, field.Name, field.InnerText);
            }
            foreach (string name in names)
            {
                // A named field is searched under every child of the root and the first match
                // wins. A missing field is still written, with an empty value, so every requested
                // bookmark appears in the result.
                XmlNode field = doc.DocumentElement.SelectSingleNode("*/" + name);
                Append(sb, name, field == null ? "" : field.InnerText);
            }
            foreach (string step in Split(commentBookmark))
            {
                ParameterList sp = new ParameterList();
                sp.addParameter("@TaskID", SqlDbType.Int, 0, taskID);
                sp.addParameter("@NodeName", SqlDbType.NVarChar, 0, step);
                DataTable dt = BusinessBase.GetTable(@"Select Top 1 s.Comments,s.FinishAt,u.UserName From BPM_TaskStep s Left Join System_Users u On u.Account=s.HandlerAccount
Where s.TaskID=@TaskID And s.NodeName=@NodeName And s.Finished=1 Order By s.StepID Desc", sp);
                // The value is the comment, a CRLF, the handler's user name, a space and the
                // finish date as yyyy-MM-dd. A step with no finished row gives an empty value, and
                // a NULL finish time leaves the date out.
                string value = dt.Rows.Count == 0 ? "" : dt.Rows[0]["Comments"] + "\r\n" + dt.Rows[0]["UserName"] + " "
                    + (dt.Rows[0]["FinishAt"] is DBNull ? "" : ((DateTime)dt.Rows[0]["FinishAt"]).ToString("yyyy-MM-dd"));
                Append(sb, step, value);
            }
            return sb.ToString();
        }

        private static string[] Split(string value)
        {
            // Commas and semicolons both separate names, and empty entries are dropped, so null or
            // "" gives an empty array. Names are not trimmed here; Append trims them when it
            // writes them.
            return (value ?? "").Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static void Append(StringBuilder sb, string name, string value)
        {
            // "$$$" goes only between pairs. Example: fields A=1 and B=2 give A###1$$$B###2.
            if (sb.Length > 0)
                sb.Append("$$$");
            sb.Append(name.Trim()).Append("###").Append(value);
        }
    }
}
