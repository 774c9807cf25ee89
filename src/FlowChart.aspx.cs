/*
 * Renders a workflow trace diagram as VML markup inside the _dp container. Page_Load first
 * authenticates the caller, either by a decrypted session parameter or by forms authentication,
 * and then opens a BPMConnection. With a tid query value it loads the task's nodes, links, steps
 * and the task itself. Otherwise it loads only the node and link layout of the process named by
 * pn, so no step data exists. It then registers a client array of per-node tooltip tables, sizes
 * the container from the node extents, and writes one VML group with node elements first and link
 * elements after. The static _picInfos table drives both icon placement and tooltip layout, and
 * the shared _gs Graphics measures text under a lock.
 */
using System;
using System.Text;
using System.Drawing;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing.Imaging;

using BPM;
using BPM.Client;
using BPM.Client.TaskTrace;   //强类型引用，方便调用




public partial class Common_FlowChart : System.Web.UI.Page
{
    #region 图片信息列表
    //描述如何绘制
    private class PicInfo
    {
        /// <summary>
        /// Key of the collection: GetKey returns it, so lookups by node.TypeName match against this
        /// value.
        /// </summary>
        internal string _nodeTypeName;             //类型名
        /// <summary>
        /// Chooses the seven-column tooltip table (owner, handler, action, memo) over the
        /// three-column one in CreateTopTipContext.
        /// </summary>
        internal bool   _humanStep;                //是否是人工步骤
        /// <summary>
        /// Emitted under ../Images/ as the v:image source in CreateNodeElement.
        /// </summary>
        internal string _imageFileName;            //名字，硬编码，只需用文件名，无需带路径
        /// <summary>
        /// Used to centre the icon in GetRealXY and also written as the width and height of the
        /// v:image.
        /// </summary>
        internal int    _imageWidth, _imageHeight; //实际的图片大小
        /// <summary>
        /// Added after centring; every registered entry uses 0,0.
        /// </summary>
        internal int    _imageOffsetX, _imageOffsetY;   //置于哪个原点

        internal PicInfo(string nodeTypeName, bool humanStep, string imageFileName, int imageWidth, int imageHeight, int imageOffsetX, int imageOffsetY)
        {
            this._nodeTypeName = nodeTypeName;
            this._humanStep    = humanStep;
            this._imageFileName    = imageFileName;
            this._imageWidth   = imageWidth;
            this._imageHeight  = imageHeight;
            this._imageOffsetX = imageOffsetX;
            this._imageOffsetY = imageOffsetY;
        }

        //根据中心坐标返回 Left 和 Top 坐标
        internal void GetRealXY(Point centerPoint, out int x, out int y)
        {
            // For centre (100,80) with a 32x32 image and zero offsets, this gives left 84 and top
            // 64. For a 31-wide image the integer division yields 15, so left becomes 85.
            x = centerPoint.X - (this._imageWidth / 2) + this._imageOffsetX;
            y = centerPoint.Y - (this._imageHeight / 2) + this._imageOffsetY;
        }
    }

    /// <summary>
    /// Callers treat a null from TryGetItem as an unregistered node type. That makes them fall back
    /// to a plain oval or a text-only tooltip.
    /// </summary>
    private class PicInfoCollection : BPMList<PicInfo>
    {
        protected override string GetKey(PicInfo value)
        {
            return value._nodeTypeName;
        }
    }
    #endregion
    /// <summary>
    /// Filled once by the static constructor and only read afterwards, so every request shares the
    /// same table.
    /// </summary>
    private static PicInfoCollection _picInfos;
    /// <summary>
    /// StartNode, ActivityNode and DecisionNode are the only types flagged as human steps.
    /// NotifyNode is one pixel narrower and SnapshotNode one pixel shorter, which moves their
    /// computed left or top one pixel further via integer halving.
    /// </summary>
    static Common_FlowChart()
    {
        _picInfos = new PicInfoCollection();
        _picInfos.Add(new PicInfo("ActivityNode",     true,  "Node_ActivityNode.png",     32, 32, 0, 0));
        _picInfos.Add(new PicInfo("CodePluginNode",   false, "Node_CodePluginNode.png",   32, 32, 0, 0));
        _picInfos.Add(new PicInfo("ConditionNode",    false, "Node_ConditionNode.png",    32, 32, 0, 0));
        _picInfos.Add(new PicInfo("DBAdapterNode",    false, "Node_DBAdapterNode.png",    32, 32, 0, 0));
        _picInfos.Add(new PicInfo("DecisionNode",     true,  "Node_DecisionNode.png",     32, 32, 0, 0));
        _picInfos.Add(new PicInfo("DotNetPluginNode", false, "Node_DotNetPluginNode.png", 32, 32, 0, 0));
        _picInfos.Add(new PicInfo("EndNode",          false, "Node_EndNode.png",          32, 32, 0, 0));
        _picInfos.Add(new PicInfo("FileAdapterNode",  false, "Node_FileAdapterNode.png",  32, 32, 0, 0));
        _picInfos.Add(new PicInfo("FileTriggerNode",  false, "Node_FileTriggerNode.png",  32, 32, 0, 0));
        _picInfos.Add(new PicInfo("InNode",           false, "Node_InNode.png",           32, 32, 0, 0));
        _picInfos.Add(new PicInfo("JoinNode",         false, "Node_JoinNode.png",         32, 32, 0, 0));
        _picInfos.Add(new PicInfo("NotifyNode",       false, "Node_NotifyNode.png",       31, 32, 0, 0));
        _picInfos.Add(new PicInfo("OutNode",          false, "Node_OutNode.png",          32, 32, 0, 0));
        _picInfos.Add(new PicInfo("SnapshotNode",     false, "Node_SnapshotNode.png",     32, 31, 0, 0));
        _picInfos.Add(new PicInfo("SplitNode",        false, "Node_SplitNode.png",        32, 32, 0, 0));
        _picInfos.Add(new PicInfo("SQLPluginNode",    false, "Node_SQLPluginNode.png",    32, 32, 0, 0));
        _picInfos.Add(new PicInfo("StartNode",        true,  "Node_StartNode.png",        32, 32, 0, 0));
        _picInfos.Add(new PicInfo("TimeTriggerNode",  false, "Node_TimeTriggerNode.png",  32, 32, 0, 0));
        _picInfos.Add(new PicInfo("XMLAdapterNode",   false, "Node_XMLAdapterNode.png",   32, 32, 0, 0));
    }
    
    
    
    //为了获得文字的高度
    private static Bitmap   _bmp = new Bitmap(10, 10);
    /// <summary>
    /// Static and shared by all requests, so CreateTextElement takes a lock on it before measuring.
    /// The 10x10 bitmap exists only to give it a drawing surface.
    /// </summary>
    private static Graphics _gs = Graphics.FromImage(_bmp);


    /// <summary>
    /// Runs the whole render on every request. With the session parameter, a failed WebLogin pops a
    /// message and returns before any connection is opened or any diagram markup is produced.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        #region  单点登录
        string encodeinfo = string.Empty;
        string strdecode = string.Empty;
        if (!string.IsNullOrEmpty(Request["session"]))
        {
            encodeinfo = Request["session"].ToString();
            Newsee.Interface.OADes des = new Newsee.Interface.OADes();
            strdecode = des.DecryStrHex(encodeinfo);
            Forms_Read m_ReadForm = new Forms_Read();
            bool Islogin = m_ReadForm.WebLogin(strdecode, "");
            if (Islogin == false)
            {
                COSystemLib.Base.PublicFuction.PopMsg("不合法的登录账号，请重新登录！");
                return;
            }
        }
        else
        if (!AspxHelper.IsAuthenticated) { FormsAuthentication.RedirectToLoginPage(); Response.End(); }
        #endregion 单点登录
        //删除视图状态
        this.Page.EnableViewState = false;

        //连接到服务器
        BPMConnection conn = new BPMConnection();

        //连接参数
        NodeItemCollection nodes = new NodeItemCollection();         //节点
        // Pre-filled because the pn branch passes these by ref. The tid branch passes them as out
        // and replaces them.
        LinkItemCollection links = new LinkItemCollection();         //连接
        // Stays empty on the pn branch. Every node then finds no step instances, so no tooltips,
        // highlight boxes or status texts appear.
        BPMStepCollection  steps = new BPMStepCollection();          //步骤
        BPMTask task = null;
        // -1 means no task id and selects the by-process-name branch.
        int taskID = -1;


        if (!string.IsNullOrEmpty(Request.QueryString["tid"]))
            taskID = int.Parse(Request.QueryString["tid"]);

        // The finally closes the connection even when a load throws. task is non-null only if
        // every call in the tid branch completed.
        try
        {
            //这里委托权限取当前管理员账号
            conn.WebOpen();

            //如果不是按工单号查，包括按流程名和步骤号两种查法
            if (taskID != -1)
            {
                //按工单号查
                //取节点和连接
                BPMProcess.GetTaskTraceInfo(conn, taskID, out nodes, out links);  
                //取步骤列表
                steps = BPMTask.GetAllSteps(conn, taskID);

                // Outside this block, task serves only as a flag and as the TaskID source for the
                // title and the TaskState.aspx back link.
                task = new BPMTask();
                //为了取状态
                task.Open(conn, taskID);

            }
            else
            {
                //按流程名查
                BPMProcess.GetTaskTraceInfo(conn, Request.QueryString["pn"], ref nodes, ref links);
            }
        }
        finally
        {
            conn.Close();
        }
        
        //设置标题
        if (task != null)
            Title = string.Format(Resources.BPMResource.Trace_Caption, task.TaskID);
        else
            Title = Request.QueryString["pn"];

        #region 代入绘节点需要的提示信息

        // Collects comma-separated ["nodeName","tooltipHtml"] pairs that become the client array
        // arrNodeToolTip.
        StringBuilder js = new StringBuilder();
        foreach (NodeItem node in nodes)
        {
            //取该节点的所有实例
            BPMStepCollection perNodeSteps = GetAllInstanceOf(steps, node.Name);
            // Only nodes with at least one matching step get an entry. An empty steps collection
            // therefore yields an empty array.
            if (perNodeSteps.Count == 0)
            {
                //not executed, don't show tooltip
                continue;
            }

            if (js.Length != 0)
                js.AppendLine(",");

            // Both values go into double-quoted JavaScript strings as they are. The tooltip markup
            // uses single-quoted attributes so it fits inside them.
            js.AppendFormat(
                "[\"{0}\",\"{1}\"]", 
                node.Name,
                CreateTopTipContext(node, perNodeSteps));
        }
        // A JavaScript string literal cannot span lines, so breaks become spaces. "\r\n" is
        // replaced first so a CRLF becomes one space rather than leaving a stray carriage return.
        js = js.Replace("\r\n", " ");
        js = js.Replace("\n", " ");

        string jsn;
        if (js.Length == 0)
        {
            // The client script receives null rather than an empty array when no node has run.
            jsn = "var arrNodeToolTip = null;";
        }
        else
        {
            jsn = string.Format("var arrNodeToolTip = new Array({0});",
                js.ToString());
        }
        
        // Registered under the key NodeToolTipArray. The final true wraps the text in script tags.
        this.Page.ClientScript.RegisterStartupScript(
            this.GetType(),
            "NodeToolTipArray",
            jsn,
            true
            );

        // The back link is only meaningful for a task view; the process-name view hides it.
        if (task != null)
            this._lnkBack.NavigateUrl = string.Format("TaskState.aspx?tid={0}", taskID);
        else
        {
            this._lnkBack.Visible = false;
        }
        #endregion
        //
        //计算边界，画出节点方框
        //
        //计算边界
        Rectangle boundRect = GetBoundRectangle(nodes);
        // The container takes the padded bounds so the absolutely positioned group fits inside it.
        this._dp.Style.Add(HtmlTextWriterStyle.Width, string.Format("{0}px", boundRect.Width));
        this._dp.Style.Add(HtmlTextWriterStyle.Height, string.Format("{0}px", boundRect.Height));
        //生成组元素
        StringBuilder sb = new StringBuilder();
        // coordsize equals the pixel size, so VML coordinates inside the group map one-to-one to
        // pixels.
        sb.AppendFormat(
            "<v:group id='_mg' style='background-color:white;border:#3333ff 0px solid;z-index:0;position:absolute;width:{0}px;height:{1}px;' coordorigin='0,0' coordsize='{0},{1}'>",
            boundRect.Width,
            boundRect.Height
            );
        sb.AppendLine();
        // White backdrop covering the whole group at z-index 1, under the node and link elements.
        sb.AppendFormat(
            "<v:rect style='z-index:1;left:0px;top:0px;width:100%;height:100%;' strokecolor='white' fillcolor='white'></v:rect>"
            );
       
        //输出所有图元
        //首先生成节点元素
        foreach (NodeItem item in nodes)
        {
            // Nodes use z-index 1 with text at 2. Links use 2 with labels at 3, so link lines and
            // labels draw above node icons.
            sb.AppendLine(CreateNodeElement(item, 0x1, steps));
        }

        //其次生成连接元素
        foreach (LinkItem item in links)
        {
            sb.AppendLine(CreateLinkElement(item, 0x2));
        }

        sb.AppendFormat("</v:group>");

        // Replaces the container content with the finished group markup.
        this._dp.InnerHtml = sb.ToString();
    }

    //
    //创建节点元素
    //
    private string CreateNodeElement(NodeItem node, int z_order, BPMStepCollection steps)
    {
        // Builds one node: an icon, or a blue oval for unregistered types. An unfinished latest
        // step adds a highlight box. The display name goes below, then a status text when the node
        // has any step.
        StringBuilder sb = new StringBuilder();
        //首先取节点类型名
        string typeText = node.TypeName;

        //首先看类型是否存在
        PicInfo pi = _picInfos.TryGetItem(typeText);

        //取该节点对应的步骤
        BPMProcStep lastStep = TryGetLastStep(steps, node.Name);

        //存在则画图，不存在则画一个圆
        if (pi == null)
        {
            // Unregistered types use the node's raw X, Y, CX and CY instead of centre-based
            // placement, and get no tooltip hooks.
            sb.AppendFormat(
                "<v:oval style='z-index:{0};position: absolute;left:{1}px;top:{2}px;width:{3}px;height:{4}px' fillcolor='blue'></v:oval>",
                z_order,
                node.X,
                node.Y,
                node.CX,
                node.CY
                );
        }
        else
        {
            int realX, realY;

            //获得实际坐标
            pi.GetRealXY(node.CenterPoint, out realX, out realY);


            //如果是正在执行的步骤，则增加一个方框
            if (lastStep != null && (!lastStep.Finished))
            {
                // A 1x1 rectangle at the centre inflated by 19 becomes 39x39 at centre minus 19.
                // The offset then moves it to centre minus 21 and minus 20; centre (100,80) gives
                // left 79, top 60, size 39x39.
                Rectangle insRect = new Rectangle(node.CenterPoint, new Size(1, 1));
                insRect.Inflate(19, 19);
                insRect.Offset(-2, -1);

                sb.AppendFormat(
                "<v:rect style='z-index:{0};position: absolute;left:{1}px;top:{2}px;width:{3}px;height:{4}px;' strokecolor='green' strokeweight='3px' fillcolor='#ffffcc'></v:rect>",
                z_order,
                insRect.Left,
                insRect.Top,
                insRect.Width,
                insRect.Height
                );
            }

            // onmouseover passes node.Name, the same key used in arrNodeToolTip, so the client can
            // pair the icon with its tooltip.
            sb.AppendFormat(
                    "<v:image src='../Images/{0}' style='z-index:{1};position: absolute;left:{2}px;top:{3}px;width:{4}px;height:{5}px;cursor:hand' onmouseover='ShowNodeTip(\"{6}\")' onmouseout='HideTip()'></v:image>",
                    pi._imageFileName,
                    z_order,
                    realX,
                    realY,
                    pi._imageWidth,
                    pi._imageHeight,
                    node.Name
                    );
        }

        //生成节点文本
        Point textPoint = node.CenterPoint;
        
        // The label starts 25 px below centre when the highlight box (reaching centre+19) is
        // drawn, and 23 px otherwise.
        if (lastStep != null && (!lastStep.Finished))
            textPoint.Offset(0, 25);
        else
            textPoint.Offset(0, 23);

        // centerTopPoint is true, so the text hangs below textPoint, centred horizontally.
        sb.Append(CreateTextElement(textPoint, node.DisplayName, node.Font, z_order+1, node.ForeColor, true));

        //执行结果
        if (lastStep != null)
        {
            // Fixed 13 px below the name's top, not measured from the name's actual height.
            textPoint.Offset(0, 13);
            
            string stepStr;

            // Finished steps show in red. Human steps list the handler (Com_None when
            // auto-processed), the finish time and the selected action. Automatic steps show only
            // the finish time.
            if (lastStep.Finished)
            {
                if (lastStep.IsHumanStep)
                    stepStr = string.Format("{0}<br/>{1}<br/>{2}",
                        lastStep.AutoProcess ? Resources.BPMResource.Com_None : AspxHelper.GetUserFriendlyName(lastStep.HandlerAccount, lastStep.HandlerFullName),
                        AspxHelper.DateToStringL(lastStep.FinishAt),
                        AspxHelper.GetSelActionDisplayString(lastStep));
                else
                    stepStr = AspxHelper.DateToStringL(lastStep.FinishAt);

                sb.Append(CreateTextElement(textPoint, stepStr, node.Font, z_order + 1, Color.Red, true));
            }
            else
            {
                // Unfinished steps show in green. Human steps list the recipient, the receive time
                // and the running status. Automatic steps list the receive time and the waiting
                // status.
                if (lastStep.IsHumanStep)
                    stepStr = string.Format("{0}<br/>{1}<br/>{2}",
                        AspxHelper.GetUserFriendlyName(lastStep.RecipientAccount, lastStep.RecipientFullName),
                        AspxHelper.DateToStringL(lastStep.ReceiveAt),
                        Resources.BPMResource.HumanStep_StatusRunning);
                else
                    stepStr = string.Format("{0}<br/>{1}",
                    
                    AspxHelper.DateToStringL(lastStep.ReceiveAt),
                    Resources.BPMResource.AutoStep_StatusWaiting);

                sb.Append(CreateTextElement(textPoint, stepStr, node.Font, z_order + 1, Color.Green, true));
            
            }
        }

        return sb.ToString();
    }



    //
    //创建文字元素
    //
    private string CreateTextElement(Point centerPoint, string text, Font font, int z_order, Color color, bool centerTopPoint)
    {
        // Measures the text with the shared Graphics and returns one absolutely positioned VML
        // TextBox. centerTopPoint true hangs the box below centerPoint; false centres it on the
        // point both ways.
        StringBuilder sb = new StringBuilder();
        // <br/> becomes a newline only for measuring, so each line counts toward width and height.
        string textToDisplay = text;
        if (!string.IsNullOrEmpty(textToDisplay))
            textToDisplay = textToDisplay.Replace("<br/>", "\n");
        
        //量一下文本的大小
        Size textSize;
        // GDI+ Graphics instances must not be used from several threads at once, and _gs is
        // static.
        lock (_gs)
            textSize = _gs.MeasureString(textToDisplay, font).ToSize();
        Rectangle textRect = new Rectangle(centerPoint, textSize);
        // For text measured at 60x14 and point (100,103), top-centre placement gives left 70, top
        // 103. Centred placement gives left 70, top 96. Both then shift 3 px right to left 73.
        if (centerTopPoint)
            textRect.Offset(-textSize.Width / 2, 0);
        else
            textRect.Offset(-textSize.Width / 2, -textSize.Height / 2);


        textRect.Offset(3, 0);

        // The text is HTML-encoded and then the encoded <br/> is restored, so line breaks render
        // while other markup shows literally. Null or empty text passes through unencoded.
        sb.AppendFormat(
            "<v:TextBox style='z-index:{0};background-color:white;position:absolute;left:{1}px;top:{2}px;color:{6};font-name:Tohama;font-size:{4}pt;text-align:center; cursor:inherit'>{5}</v:TextBox>",
            z_order,            //0
            textRect.Left,      //1
            textRect.Top,       //2
            font.Name,          //3
            font.SizeInPoints,  //4
            string.IsNullOrEmpty(text) ? text : Server.HtmlEncode(text).Replace("&lt;br/&gt;", "<br/>"),               //5
            ColorTranslator.ToHtml(color)    //6
            );

        return sb.ToString();
    }

    //
    //创建连接元素
    //
    private string CreateLinkElement(LinkItem link, int z_order)
    {
        //注意坐标的调整，传送过来的坐标一定是以(0,0)为原点的，无需调整
        StringBuilder sb = new StringBuilder();;
        // Draws a link as a polyline. Each OffsetSet entry is a relative step from the previous
        // vertex and emits one v:line, and the last one gets an arrowhead. An empty OffsetSet
        // emits nothing.
        Point fromPoint = link.FromPoint;
        fromPoint.Offset(-18, -17);  //和节点图片一起移动

        for (int i = 0; i < link.OffsetSet.Count; i++)
        {
            Point point = link.OffsetSet[i];
            Point toPoint = fromPoint;
            // For example, from (82,63) with offset (0,50), the segment ends at (82,113).
            toPoint.Offset(point);

            //添加线段
            sb.AppendFormat(
                "<v:line style='z-index:{0};' from='{1},{2}' to='{3},{4}' strokecolor='{5}' strokeweight='{6}px'>",
                z_order,
                fromPoint.X,
                fromPoint.Y,
                toPoint.X,
                toPoint.Y,
                ColorTranslator.ToHtml(link.LineColor),
                link.LineWidth
                );

            //是最后一条线要画箭头
            if (i == link.OffsetSet.Count - 1)
                sb.Append("<v:stroke endarrow='classic'></v:stroke>");

            sb.Append(
                "</v:line>"
                );
            
            // Point.Empty marks that no label belongs on this segment.
            Point textPoint = Point.Empty;


            // With -1, the label sits at the midpoint of segment Count/2; with 3 segments that is
            // segment 1. Otherwise dock indices number points along the line: 0 is the start, 2i+1
            // the midpoint of segment i, and 2i+2 its end. Index 3 is therefore the midpoint of
            // segment 1.
            if (link.DockPointIndex == -1)
            {
                //未定义
                if (i == link.OffsetSet.Count / 2)
                    textPoint = new Point((fromPoint.X + toPoint.X) / 2, (fromPoint.Y + toPoint.Y) / 2);
            }
            else
            {
                //定义了文字位置了
                if (link.DockPointIndex == 0 && i == 0)
                {
                    textPoint = fromPoint;
                }
                else
                    if (link.DockPointIndex == i * 2 + 1)
                        textPoint = new Point((fromPoint.X + toPoint.X) / 2, (fromPoint.Y + toPoint.Y) / 2);
                    else
                        if (link.DockPointIndex == i * 2 + 2)
                            textPoint = toPoint;
            }


            //如果文字位置已经定义，则绘制文字
            if (textPoint != Point.Empty)
                sb.Append(CreateTextElement(textPoint, link.DisplayString, link.Font, z_order + 1, link.LineColor, false));


            // The next segment starts where this one ended.
            fromPoint = toPoint;
       }

        return sb.ToString();
    }

    //节点是否是某个实例
    private bool IsInstanceOf(BPMProcStep step, string nodeName)
    {
        // Compares case-insensitively, first on the full NodeName and then on the part before the
        // first backslash. So "Approve\2" matches node "Approve".
        string node = step.NodeName;
        
        //如果名称匹配则返回
        if (string.Compare(node, nodeName, true) == 0)
        {
            return true;
        }

        //否则将后面的实例号去掉重新判断
        int pos = node.IndexOf('\\');
        // Without a backslash there is no second comparison, and the result is false.
        if (pos != -1)
        { 
            node = node.Substring(0, pos);
            
            //如果名称匹配则返回
            if (string.Compare(node, nodeName, true) == 0)
                return true;
        }

        return false;
    }

    //筛选节点
    private BPMStepCollection GetAllInstanceOf(BPMStepCollection steps, string nodeName)
    {
        // Keeps the input order, and the tooltip's index column counts positions within this
        // filtered list.
        BPMStepCollection result = new BPMStepCollection();
        foreach (BPMProcStep step in steps)
        {
            if (IsInstanceOf(step, nodeName))
                result.Add(step);
        }

        return result;
    }

    //返回筛选结果中的最后一个
    private BPMProcStep TryGetLastStep(BPMStepCollection steps, string nodeName)
    {
        // Scans backwards so the result is the last matching step in collection order. The null
        // result for no match is what CreateNodeElement treats as "not executed".
        for (int i = steps.Count - 1; i >= 0; i--)
        {
            if (IsInstanceOf(steps[i], nodeName))
                return steps[i];
        }

        return null;
    }

    //计算节点所占用的外围矩形
    private Rectangle GetBoundRectangle(NodeItemCollection nodes)
    {
        // Only node centres count, starting from 0,0. The padding adds 600 px to width and 100 to
        // height, so a maximum centre of (420,300) gives 1020x400, and an empty collection gives
        // 600x100.
        int maxX = 0;
        int maxY = 0;
        
        foreach (NodeItem node in nodes)
        {
            if (node.CenterPoint.X > maxX)
                maxX = node.CenterPoint.X;
            
            if (node.CenterPoint.Y > maxY)
                maxY = node.CenterPoint.Y;
        }

        return new Rectangle(0, 0, maxX + 600, maxY + 100);
    }



    //生成上方提示
    private string CreateTopTipContext(NodeItem node, BPMStepCollection steps)
    {
        // Builds the HTML table shown on hover, with one row per step instance of the node. Its
        // layout depends on whether the node type is flagged as a human step.
        StringBuilder sb = new StringBuilder();
        //首先取节点类型名
        string typeText = node.TypeName;

        //首先看类型是否存在
        PicInfo pi = _picInfos.TryGetItem(typeText);

        // Unregistered types get this plain text instead of a table.
        if (pi == null)
            return "Unknow node type";

        sb.Append("<table class='NodeTipTable' cellspacing='1' cellpadding='1'>");

        if (pi._humanStep)
        {
            sb.AppendFormat("<tr class='head'><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td><td>{5}</td><td>{6}</td></tr>",
                Resources.BPMResource.TaskTrace_Index,
                Resources.BPMResource.TaskTrace_StepID,
                Resources.BPMResource.TaskTrace_Date,
                Resources.BPMResource.TaskTrace_Owner,                  //原始委托人
                Resources.BPMResource.TaskTrace_HandleBy,               //处理人
                Resources.BPMResource.TaskTrace_Process,
                Resources.BPMResource.TaskTrace_Memo
                );

            // Index is the 1-based position within this node's instances, not within the whole
            // task.
            for (int i = 0; i < steps.Count; i++)
            {
                BPMProcStep step = steps[i];

                // Finished rows use the finish time, and auto-processed steps show Com_None for
                // owner and handler. Unfinished rows get class processing, the receive time, the
                // recipient as handler, the running status and an empty memo.
                if (step.Finished)
                {
                    sb.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td><td>{5}</td><td>{6}</td></tr>",
                    (i + 1).ToString(),
                    step.StepID.ToString(),
                    AspxHelper.DateToStringL(step.FinishAt),
                    step.AutoProcess ? Resources.BPMResource.Com_None : Server.HtmlEncode(AspxHelper.GetUserFriendlyName(step.OwnerAccount, step.OwnerFullName)),
                    step.AutoProcess ? Resources.BPMResource.Com_None : Server.HtmlEncode(AspxHelper.GetUserFriendlyName(step.HandlerAccount, step.HandlerFullName)),
                    Server.HtmlEncode(AspxHelper.GetSelActionDisplayString(step)),
                    Server.HtmlEncode(step.Comments)
                    );
                }
                else
                {
                    sb.AppendFormat("<tr class='processing'><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td><td>{5}</td><td></td></tr>",
                        (i + 1).ToString(),
                        step.StepID.ToString(),
                        AspxHelper.DateToStringL(step.ReceiveAt),
                        Server.HtmlEncode(AspxHelper.GetUserFriendlyName(step.OwnerAccount, step.OwnerFullName)),
                        Server.HtmlEncode(AspxHelper.GetUserFriendlyName(step.RecipientAccount, step.RecipientFullName)),
                        Resources.BPMResource.HumanStep_StatusRunning
                        );
                }
            }
        }
        else
        {
            sb.AppendFormat("<tr class='head'><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                Resources.BPMResource.TaskTrace_Index,
                Resources.BPMResource.TaskTrace_StepID,
                Resources.BPMResource.TaskTrace_Date
                );    
            
            // Non-human nodes list only index, step id and a finish or receive time.
            for(int i = 0; i < steps.Count; i++)
            {
                BPMProcStep step = steps[i];

                if (step.Finished)
                {
                    sb.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                        (i+1).ToString(),
                        step.StepID.ToString(),
                        AspxHelper.DateToStringL(step.FinishAt)
                        );
                }
                else
                {
                    sb.AppendFormat("<tr class='processing'><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                        (i + 1).ToString(),
                        step.StepID.ToString(),
                        AspxHelper.DateToStringL(step.ReceiveAt)
                        );
                }
            }
        }

        sb.Append("</table>");

        return sb.ToString();
    }
}
