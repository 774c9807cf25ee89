/*
 * A process (and optionally step) picker built on an ASP.NET TreeView that loads on demand. The
 * first request fills the root with folders and processes, and later folder expansions arrive as
 * client callbacks that load that folder's children. Folder nodes are recognised by their text
 * ending with a non-breaking space entity, and a folder's path is its ValuePath. Process and step
 * nodes carry checkboxes and a hidden span holding the process name, or process;step for a step.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using BPM;
using BPM.Client;

public class FormSupport_SelProcessOrStep : WebRoot.BasePage
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Button _bs;
    protected Button _bc;
    protected TreeView _treeView;

    /// <summary>
    /// While this is false, process nodes cannot be expanded and no step nodes are created.
    /// </summary>
    private bool _processAndStep = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }

        Page.ClientScript.RegisterClientScriptInclude("MyScript", ResolveClientUrl("../Scripts/Main.js"));

        BPMConnection cn = new BPMConnection();

        // A tree that already holds nodes, as on a postback where they are restored, is not loaded
        // again.
        if (_treeView.Nodes.Count != 0)
            return;

        try
        {
            cn.WebOpen(Page);
            LoadChildNode(cn, null);
        }
        finally
        {
            cn.Close();
        }
    }

    protected void _treeView_TreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
        // Children are fetched only during a callback and only for a node that has none yet, so
        // expanding a node again does not duplicate its children.
        if (Page.IsCallback)
        {
            if (e.Node.ChildNodes.Count == 0)
            {
                BPMConnection cn = new BPMConnection();
                try
                {
                    cn.WebOpen(Page);
                    LoadChildNode(cn, e.Node);
                }
                finally
                {
                    cn.Close();
                }
            }
        }
    }

    protected void LoadChildNode(BPMConnection cn, TreeNode node)
    {
        string folder = null;
        TreeNodeCollection childs;
        bool isFolder;
        if (node == null)
        {
            isFolder = true;
            folder = null;
            childs = _treeView.Nodes;
        }
        else
        {
            // Folder text is "&nbsp;name&nbsp;", while process text ends in a span tag, so the
            // trailing entity marks a folder. ValuePath joins ancestor values with the tree's path
            // separator; for example, folder B inside folder A gives "A/B" with the default '/'.
            if (node.Text.EndsWith("&nbsp;"))
            {
                isFolder = true;
                folder = node.ValuePath;
            }
            else
            {
                isFolder = false;
            }
            childs = node.ChildNodes;
        }

        // A folder, or the root where folder is null, lists its subfolders first and then its
        // processes, both filtered by view-list permission.
        if (isFolder)
        {
            BPMObjectNameCollection folders = cn.GetFolders(StoreZoneType.Business, folder, BPMPermision.ViewList);
            BPM.Client.BPMProcessCollection pInfos = cn.GetProcessList(folder, BPMPermision.ViewList);
            foreach (string f in folders)
            {
                TreeNode fn = CreateFolderNode(f);
                childs.Add(fn);
            }
            foreach (BPM.Client.BPMProcess pInfo in pInfos)
            {
                TreeNode pn = CreateProcessNode(pInfo);
                childs.Add(pn);
            }
        }
        else
        {
            if (ProcessAndStep)
            {
                // For a process node, node.Value is the process name, and its runtime activity
                // step names become checkable step nodes.
                BPMObjectNameCollection steps = BPM.Client.BPMProcess.GetRuntimeActivityStepNames(cn, node.Value, NodePermision.View);
                foreach (string s in steps)
                {
                    TreeNode sn = CreateStepNode(node.Value, s);
                    childs.Add(sn);
                }
            }
        }
    }

    private TreeNode CreateFolderNode(string folderName)
    {
        // The value is the bare folder name; the entities on both sides pad the display text and
        // mark the node as a folder for LoadChildNode.
        TreeNode node = new TreeNode("&nbsp;" + folderName + "&nbsp;", folderName);
        node.ImageToolTip = "Folder";
        node.SelectAction = TreeNodeSelectAction.Expand;
        node.PopulateOnDemand = true;
        node.ImageUrl = "../Images/com_flowfolder.gif";
        return node;
    }

    private TreeNode CreateProcessNode(BPM.Client.BPMProcess processInfo)
    {
        // The name is repeated in a hidden span's value attribute, so the visible text ends with
        // the span rather than the folder marker.
        string t = string.Format("&nbsp;{0}<span style=\"display:none\" value=\"{0}\"></span>", processInfo.Name);
        TreeNode node = new TreeNode(t, processInfo.Name);
        node.ImageToolTip = "Process";
        if (ProcessAndStep)
        {
            node.SelectAction = TreeNodeSelectAction.Expand;
            node.PopulateOnDemand = true;
        }
        else
        {
            node.SelectAction = TreeNodeSelectAction.None;
            node.PopulateOnDemand = false;
        }
        node.ShowCheckBox = true;
        node.ImageUrl = "../Images/com_process.gif";
        return node;
    }

    private TreeNode CreateStepNode(string processName, string stepName)
    {
        // For process "P" and step "S", the hidden value reads "P;S" while the node value is just
        // "S".
        string t = string.Format("&nbsp;{0}<span style=\"display:none\" value=\"{1};{0}\"></span>", stepName, processName);
        TreeNode node = new TreeNode(t, stepName);
        node.ImageToolTip = "Step";
        node.SelectAction = TreeNodeSelectAction.None;
        node.PopulateOnDemand = false;
        node.ShowCheckBox = true;
        node.ImageUrl = "../Images/com_people.gif";
        return node;
    }

    private bool ProcessAndStep
    {
        get { return _processAndStep; }
    }
}
