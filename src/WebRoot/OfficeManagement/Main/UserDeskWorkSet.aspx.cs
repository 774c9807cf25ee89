/*
 * Builds a checkbox menu tree and a menu drop-down, and exposes a script-callable save. On the
 * first request that is neither a postback nor a tree callback, Page_Load reads the query options,
 * builds the whole tree through LoadMultiParentNodes, AddSubItem and GetPropertySettedNode,
 * optionally stores it as XML in Session["TreeState"], and fills the drop-down. Later node
 * expansions arrive as tree callbacks, which Tree_NodeExpand handles by appending children through
 * AddChildNodes and, when persistence is on, copying them into the stored XML. Save is called from
 * client script through AjaxPro.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using Telerik.WebControls;
using System.Data.SqlClient;
using AjaxPro;

namespace WebRoot.OfficeManagement.Main
{
    public partial class UserDeskWorkSet : BasePage
    {
        private string QueryLevel = string.Empty;
        /// <summary>
        /// Set again on every request from the query string, so callbacks see the same setting only
        /// if the URL keeps IsStatePersistent=1.
        /// </summary>
        private bool IsStatePersistent = false;
        /// <summary>
        /// Protected so the markup can read it; stays empty unless a non-empty Leaf value is
        /// passed.
        /// </summary>
        protected string SelectedAncestorID = string.Empty;
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;
        protected Telerik.WebControls.RadTreeView Tree;
        protected System.Web.UI.HtmlControls.HtmlSelect MenuID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, so the client proxy for Save exists on postbacks
            // and callbacks too.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserDeskWorkSet));
            this.Tree.CheckBoxes = true;
            if (COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["IsStatePersistent"])
                .Equals("1")) IsStatePersistent = true;
            // Tree callbacks go through Page_Load as well; without this check each expansion would
            // rebuild the whole tree and the drop-down.
            if (!this.Page.IsPostBack && !this.Tree.IsCallBack)
            {
                string Leaf = (Request.QueryString["Leaf"] != null) ? Request.QueryString["Leaf"].ToString() : "";
                if (Leaf.Length > 0)
                    SelectedAncestorID = new WyglClass.House.HouseInfo().GetAncestorID(Leaf);
                QueryLevel = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["QueryLevel"]);
                if (QueryLevel.Length == 0)
                    QueryLevel = "0";
                this.LoadMultiParentNodes();
                // Taken after the tree is built, so Tree_NodeExpand has a snapshot to load.
                if (IsStatePersistent) Session["TreeState"] = Tree.GetXml();
                BandSelect();
            }
           

        }

        private void BandSelect() {
            COSystemLib.Ado.SystemUserDeskWork sud = new COSystemLib.Ado.SystemUserDeskWork();
            DataTable tb= sud.query();
            for (int i = 0; i < tb.Rows.Count; i++)
            {
                // Each row becomes one option, with MenuName shown and MenuID as the value.
                MenuID.Items.Add(new System.Web.UI.WebControls.ListItem(tb.Rows[i]["MenuName"].ToString(), tb.Rows[i]["MenuID"].ToString()));
            }
           
        }
        #region 第一次加载(LoadMultiParentNodes,AddSubItem,GetPropertySettedNode) 
        /// <summary>
        /// 1:第一次加载需要加载的节点
        /// 加载根目录下所有的节点信息，有子目录的加载界面要带个三角形
        /// 加上一个expand事件，动态加载子目录情况
        /// </summary>
        private void LoadMultiParentNodes()
        {
            DataTable favoriteMenu = new WebRoot.MainUI.MainUIUtil().getMenuByUser(null);

            this.AddSubItem(null, favoriteMenu);
        }
        /// <summary>
        /// 2:每节点添加树节点
        /// </summary>
        private void AddSubItem(RadTreeNode parentNode, DataTable dt)
        {
            string fatherMenuID = "";
            if (null != parentNode)
            {
                fatherMenuID = parentNode.Value;
            }
            // A null parent filters on an empty FatherMenuID, so the top-level rows are the ones
            // with an empty father ID.
            DataRow[] treeNodeRows = dt.Select("FatherMenuID = '" + fatherMenuID + "'");
            foreach (DataRow row in treeNodeRows)
            {
                RadTreeNode childNode = this.GetPropertySettedNode(row);

                // IsLeaf must parse as an integer or this throws; "0" marks a branch whose subtree
                // is built now by recursion over the same table.
                if (int.Parse(row["IsLeaf"].ToString()) < 1)
                {
                    childNode.ExpandMode = ExpandMode.ServerSideCallBack;
                    AddSubItem(childNode, dt);
                }

                if (null != parentNode)
                {
                    // A child is attached only after its own subtree has been filled.
                    parentNode.Nodes.Add(childNode);
                }
                else
                {
                    Tree.Nodes.Add(childNode);
                }
            }
        }
        /// <summary>
        /// 3：节点添加属性
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private RadTreeNode GetPropertySettedNode(DataRow row)
        {
            RadTreeNode childNode = new RadTreeNode();
            childNode.Text = row["MenuName"].ToString();
            childNode.Value = row["MenuID"].ToString();
            string isLeaf = row["IsLeaf"].ToString();
            childNode.Attributes.Add("IsLeaf", isLeaf);
          
            // Only the exact text "1" makes a node checkable; "0" gives a non-checkable branch.
            if (!isLeaf.Equals("1"))
            {
                childNode.Checkable = false;

            }
            else
            {
                childNode.Checkable = true;
            }
            return childNode;
        }
        #endregion

        #region 节点向下扩充属性
        /// <summary>
        /// 事件方法：向下动态扩展节点下属节点
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void Tree_NodeExpand(object o, Telerik.WebControls.RadTreeNodeEventArgs e)
        {
            AddChildNodes(e.NodeClicked);
            if (IsStatePersistent)
            {
                // Relies on the snapshot that Page_Load stored during the first load of this
                // session.
                string savedTreeState = (string)Session["TreeState"];
                RadTreeView savedTree = new RadTreeView();
                savedTree.LoadXmlString(savedTreeState);
                RadTreeNode node = savedTree.FindNodeByValue(e.NodeClicked.Value);
                AddChildNodes(node);
                // Switching to client-side expansion means the restored tree opens this node from
                // its stored children without another callback.
                node.ExpandMode = ExpandMode.ClientSide;
                node.Expanded = true;
                Session["TreeState"] = savedTree.GetXml();
            }
        }

        /// <summary>
        /// 下载子节点的添加
        /// </summary>
        /// <param name="node"></param>
        private void AddChildNodes(RadTreeNode node)
        {
            WebRoot.MainUI.MainUIUtil menuUtil = new WebRoot.MainUI.MainUIUtil();
            DataTable favoriteMenu = menuUtil.getMenuByUser(node.Value);
            RadTreeNode childNode;
            // Unlike AddSubItem, every returned row is added without any filtering on
            // FatherMenuID.
            foreach (DataRow row in favoriteMenu.Rows)
            {
                childNode = GetPropertySettedNode(row);

                if (int.Parse(row["IsLeaf"].ToString()) < 1)
                {
                    childNode.ExpandMode = ExpandMode.ServerSideCallBack;
                }

                node.Nodes.Add(childNode);
            }
        }
        #endregion
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Save(string MenuID) {
            return new COSystemLib.Ado.SystemUserDeskWork().Save(MenuID,"1").ToString();
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before the base OnInit so that the NodeExpand handler is
            // wired before any tree events are raised.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Tree.NodeExpand += new Telerik.WebControls.RadTreeView.RadTreeViewEventHandler(this.Tree_NodeExpand);
        }
        #endregion
    }
}
