/*
 * Handles a form submission whose body is an XForm document. Its Header carries the method, step,
 * attachment and draft values, and its FormData carries Title, Level and RecordID. The body, minus
 * BPM_DynamicStepInfo nodes for draft saves, is posted through BPMProcess.Post. The outcome
 * becomes IsFinished and IsSaved flags that drive attachment handling, either the HandleMinoFenOA
 * branch or WorkContact, and then DoCustomBusiness. Success writes a Result of Type success built
 * from the PostResult; a BPMException writes a Result of Type exception.
 */
using System;
using System.Text;
using System.Linq;
using System.Web;
using System.Xml;
using System.IO;
using BPM.Client;
using BPM;
using COSystemLib.Tools;
using Obtelix.Interface;
using ObteLixBPM.Process;
using System.Web.UI;

public partial class Post : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        XmlDocument xmlInput = new XmlDocument();
        xmlInput.XmlResolver = null;
        xmlInput.Load(Request.InputStream);
        // Missing header values come back as empty strings, so later code compares against ""
        // rather than null; the PID header is stored as stepid.
        string stepid = GetNodeValueFromXmlByPath(xmlInput, "XForm/Header/PID");
        string Method = GetNodeValueFromXmlByPath(xmlInput, "XForm/Header/Method");
        string uploadFlag = GetNodeValueFromXmlByPath(xmlInput, "XForm/Header/UploadFileGuid");
        string deleteAttachList = GetNodeValueFromXmlByPath(xmlInput, "XForm/Header/DeleteAttachList");
        string draftGuid = GetNodeValueFromXmlByPath(xmlInput, "XForm/Header/DraftGuid");
        XmlNode formDataNode = xmlInput.SelectSingleNode("XForm/FormData");
        string Title = GetNodeValueFromParentNode("Title", formDataNode);
        int Level = 0;
        // Level falls back to 3 when missing, unparsable or 0, while RecordID simply stays 0 in
        // those cases.
        int.TryParse(GetNodeValueFromParentNode("Level", formDataNode), out Level);
        if (Level == 0)
        {
            Level = 3;
        }

        int RecordID = 0;
        int.TryParse(GetNodeValueFromParentNode("RecordID", formDataNode), out RecordID);


        StringBuilder sb = new StringBuilder();

        Response.ContentType = "text/xml";
        sb.AppendLine("<?xml version='1.0'?>");
        BPM.Client.BPMConnection cn = new BPM.Client.BPMConnection();
        try
        {
            cn.WebOpen(this);

            // RebuildXmlDocStream edits the already parsed xmlInput, so it has to run after the
            // Load above.
            Stream inputStream = RebuildXmlDocStream(xmlInput, Method);
            PostResult done = BPMProcess.Post(cn, inputStream);
            inputStream.Close();
            string TaskID = string.Empty;
            string IsFinished = string.Empty;
            string IsSaved = string.Empty;
            TaskID = done.TaskID.ToString();
            // PostResultType is matched by its lowercased name: taskfinishedapproved gives
            // IsFinished 1, saved gives IsSaved 1, and any other result leaves both at 0.
            if (done.PostResultType.ToString().ToLower() == "taskfinishedapproved")
            {
                IsFinished = "1";
                IsSaved = "0";
            }
            else if (done.PostResultType.ToString().ToLower() == "saved")
            {
                IsFinished = "0";
                IsSaved = "1";
            }
            else
            {
                IsFinished = "0";
                IsSaved = "0";
            }
            #region 附件处理
            // Attachment upload and deletion come after the post because they take the TaskID and
            // SN that only the PostResult supplies.
            HandleMinoFenOA Handle = new HandleMinoFenOA();
            //上传附件
            Handle.DoUpDateFile(uploadFlag, TaskID, stepid, draftGuid, done.SN);
            //删除附件
            Handle.DoDeleteFile(deleteAttachList, TaskID, stepid);
            #endregion
            // IsConnectToOA returning "1" selects the HandleMinoFenOA route; if TestConnection
            // then fails, an exception Result is written and the response is ended.
            if (HandleMinoFenOA.IsConnectToOA() == "1")
            {
                SolvoZaOAProcess a_SolvoZaOAProcess = new SolvoZaOAProcess();
                if (!a_SolvoZaOAProcess.TestConnection())
                {
                    BulidErrorContent("链接OA失败！", sb);
                    Response.Write(sb.ToString());
                    Response.End();
                }
                else
                {
                    DoOtherProcess(TaskID, stepid, Method, IsFinished, Title, Level, RecordID, IsSaved);
                }
            }
            else
            {
                //发送工作联系相关人员
                WorkContact m_WorkContact = new WorkContact(Convert.ToInt32(TaskID));
                // WorkContact is built from TaskID, and Convert.ToInt32 throws if TaskID is not
                // numeric.
                m_WorkContact.DoWorkContactSign(TaskID, stepid, Method, IsFinished, xmlInput, IsSaved);
            }


            // A non-empty string from DoCustomBusiness is raised as a BPMException, so it reaches
            // the client as an exception Result instead of the success content.
            string error = DoCustomBusiness(TaskID, stepid, Method, IsFinished, xmlInput, cn, IsSaved);
            if (!string.IsNullOrEmpty(error))
            {
                throw new BPMException(error);
            }

            BuildResponseContent(done, sb);
        }
        catch (BPMException ex)
        {
            BulidErrorContent(ex.Message, sb);
        }
        finally
        {
            cn.Close();
        }
        Response.Write(sb.ToString());
    }

    private void BulidErrorContent(string message, StringBuilder sb)
    {
        // sb already holds the XML declaration, so this Result becomes the document root; the
        // message is HTML-encoded first.
        sb.AppendLine("<Result Type=\"exception\">");
        string msg = message;
        msg = Server.HtmlEncode(msg);
        sb.AppendLine(string.Format("<Message>{0}</Message>", msg));
        sb.AppendLine("</Result>");
    }
    private void BuildResponseContent(PostResult postResult, StringBuilder sb)
    {
        sb.AppendLine("<Result Type=\"success\">");
        sb.Append("<PostResult>").Append(postResult.PostResultType.ToString()).Append("</PostResult>").AppendLine();
        sb.Append("<SN>").Append(postResult.SN).Append("</SN>").AppendLine();
        sb.Append("<Key>").Append(postResult.Key).Append("</Key>").AppendLine();
        sb.Append("<CustomMessage>").Append(postResult.CustomMessage).Append("</CustomMessage>").AppendLine();
        sb.AppendLine("<Accounts>");
        // Accounts gets one Account element per entry in PostResult.Accounts, and an empty
        // collection gives an empty Accounts element.
        foreach (string account in postResult.Accounts)
        {
            sb.Append("<Account>").Append(account).Append("</Account>").AppendLine();
        }
        sb.AppendLine("</Accounts>");
        sb.AppendLine("</Result>");
    }

    /// <summary>
    /// 处理从一个节点下开始,依次获取每个子节点对应值的方法,直到获取到非空值节点即返回获取到的值
    /// </summary>
    /// <param name="nodeName">想获取值的节点名称</param>
    /// <param name="parentNode">父节点对象</param>
    /// <returns>获取到的非空值,如果依次所有节点值都为Empty,则返回空串</returns>
    private string GetNodeValueFromParentNode(string nodeName, XmlNode parentNode)
    {
        // Each direct child of parentNode is searched for a child named nodeName, and the first
        // non-empty text wins. For example, if FormData holds tables T1 and T2, T1/Title is empty
        // and T2/Title is Report, the result is Report. A null parent or no match returns an empty
        // string.
        string nodeValue = "";

        if (parentNode != null)
        {
            foreach (XmlNode subNode in parentNode.ChildNodes)
            {
                XmlNode valueNode = subNode.SelectSingleNode(nodeName);
                if (valueNode != null)
                {
                    string value = valueNode.InnerText;
                    if (value.Length > 0)
                    {
                        nodeValue = value;
                        break;

                    }
                }
            }
        }
        return nodeValue;
    }

    private string GetNodeValueFromXmlByPath(XmlDocument doc, string nodePath)
    {
        XmlNode tempXmlNode = doc.SelectSingleNode(nodePath);
        if (tempXmlNode != null)
        {
            return tempXmlNode.InnerText;
        }
        else
        {
            return "";
        }
    }
    private Stream RebuildXmlDocStream(XmlDocument doc, string method)
    {
        bool modified = false;
        // Method is compared case-sensitively here, unlike DoOtherProcess, which lowercases it.
        if ("SaveAsDraft".Equals(method) || "SaveDraft".Equals(method))
        {
            XmlNode formDataNode = doc.SelectSingleNode("XForm/FormData");
            // Children are walked backwards so that removing one does not shift the indices still
            // to be visited.
            for (int i = formDataNode.ChildNodes.Count - 1; i >= 0; i--)
            {
                XmlNode node = formDataNode.ChildNodes[i];
                if ("BPM_DynamicStepInfo".Equals(node.Name))
                {
                    node.ParentNode.RemoveChild(node);
                    modified = true;
                }
            }
        }
        // The document is saved to a new stream only when a node was removed; otherwise the
        // original request stream is passed on.
        if (modified)
        {
            Stream inputStream = new MemoryStream();
            doc.Save(inputStream);
            return inputStream;
        }
        else
        {
            return Request.InputStream;
        }
    }

    /// <summary>
    /// 如果该企业需要执行某些自定义的业务，需要添加CustomBPMHandlerFactory的子类，需要在此方法里创建子类对象
    /// </summary>
    private string DoCustomBusiness(string TaskID, string StepID, string Method, string IsFinished, XmlDocument doc, BPMConnection cn, string isSaved)
    {
        // When the Header has no ProcessName, the step given by StepID is opened to read it, and
        // Convert.ToInt32 throws if StepID is not numeric.
        string procName = GetNodeValueFromXmlByPath(doc, "XForm/Header/ProcessName");
        // 判断是否在提交过程中找到流程名称，没有的话就强制查询
        if ("".Equals(procName))
        {
            BPM.Client.BPMProcStep step = new BPMProcStep();
            step.Open(cn, Convert.ToInt32(StepID));
            procName = step.ProcessName;
        }
        if (!string.IsNullOrEmpty(procName))
        {
            int tID = 0;
            //如果是发起流程，taskID传"-1"
            if (int.TryParse(TaskID, out tID) && tID != 0)
            {
                COSystemLib.BPMWorkFlow.CustomBPMHandler customHandler = ObteLixBPM.CustomBPMHandlerFactory.Create(procName, tID);
                if (customHandler != null)
                {
                    return customHandler.DoCustomBusiness(TaskID, StepID, Method, IsFinished, doc, isSaved);
                }
            }
        }
        else
        {
            // An empty process name returns this error text, which Page_Load then raises as a
            // BPMException.
            return "未知流程!";
        }
        return string.Empty;
    }
    /// <summary>
    /// 处理自己的业务流程
    /// </summary>
    /// <param name="TaskID"> 任务Id</param>
    /// <param name="StepID"> 步骤Id</param>
    /// <param name="Method"> 触发动作</param>
    /// <param name="IsFinished"> 流程是否结束标志0未,1完成</param>
    /// <param name="Title"> 流程标题</param>
    /// <param name="Level"> 流程优先级</param>
    /// <param name="RecordID">主记录ID</param>
    private void DoOtherProcess(string TaskID, string StepID, string Method,
        string IsFinished, string Title, int Level, int RecordID, string IsSaved)
    {
        // Save requests only call DoOtherSave, and only when the post reported saved and a step ID
        // exists; every other method consults JudgeSendToThird first.
        HandleMinoFenOA Handle = new HandleMinoFenOA();
        //如果是保存是否要保存提交至业务系统
        if (Method.ToLower() == "save")
        {
            if (IsSaved == "1" && StepID != "")
            {
                Handle.DoOtherSave(StepID);
            }
        }
        else
        {
            int sendToThird = 0;
            bool result = Handle.JudgeSendToThird(StepID, TaskID, ref sendToThird);
            if (result)
            {
                // The route depends on StepID and TaskID. An empty StepID with TaskID other than
                // -1 starts a process. A StepID with TaskID -1 is a middle step while IsFinished
                // is 0 and ends the process when it is 1. Any other combination does nothing.
                if (StepID == "" && TaskID != "-1")
                {
                    //发起流程
                    Handle.DoStartProcess(TaskID, StepID, Title, Level, RecordID, sendToThird);
                }
                else if (StepID != "" && TaskID == "-1" && IsFinished == "0")
                {
                    //中间流转步骤
                    Handle.DoMiddleProcess(TaskID, StepID, sendToThird);
                }
                else if (StepID != "" && TaskID == "-1" && IsFinished == "1")
                {
                    //流程结束
                    Handle.DoEndProcess(TaskID, StepID, RecordID, sendToThird);
                }
            }
        }
    }
}
