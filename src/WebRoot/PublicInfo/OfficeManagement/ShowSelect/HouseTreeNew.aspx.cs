/*
 * Builds a house tree in a Telerik RadTreeView for a selection page. The first request loads the
 * starting levels through one stored procedure and links the rows into nodes by ParentID. Later
 * expands fetch a single node's children through a second procedure by server callback.
 * Query-string options set the resource-kind filter, checkboxes, and whether the tree is mirrored
 * as XML in Session, which each expand then updates to match what the user opened. An AjaxPro
 * method gives client script a house's kind and room status.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LmglClass.House;
using COSystemLib;
using COSystemLib.Base;
using Telerik.WebControls;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class HouseTreeNew : BasePage
    {
        protected HtmlForm form1;
        protected RadTreeView Tree;

        /// <summary>
        /// Starting level sent to the level procedure; after loading, it holds that procedure's
        /// return code instead.
        /// </summary>
        private string QueryLevel = string.Empty;
        private bool IsStatePersistent = false;
        private bool IsCheckBox = false;
        /// <summary>
        /// Comma-wrapped list of resource kinds that get a default room status; the surrounding
        /// commas make the lookup match whole values only.
        /// </summary>
        private string LeafResKind = ",5,";

        protected string SelectedAncestorID = string.Empty;
        /// <summary>
        /// Resource-kind filter sent to both procedures: 15 when Action is Moon, otherwise 0.
        /// </summary>
        private int Action = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Action and IsStatePersistent are read on every request, callbacks included, so
            // Tree_NodeExpand sees the same settings as the first load.
            string sAction = Request.QueryString["Action"];
            if (sAction != null)
            {
                switch (sAction)
                {
                    case "Moon":
                        Action = 15;
                        break;
                    default:
                        break;
                }
            }
            if (PublicFuction.CNullToStr(Request.QueryString["IsStatePersistent"]).Equals("1"))
            {
                IsStatePersistent = true;
            }
            // Initial build only; node-expand callbacks skip this block and are served by
            // Tree_NodeExpand.
            if (!Page.IsPostBack && !Tree.IsCallBack)
            {
                AjaxPro.Utility.RegisterTypeForAjax(typeof(HouseTreeNew));

                string sLeaf = PublicFuction.CNullToStr(Request.QueryString["Leaf"]);
                if (sLeaf.Length > 0)
                {
                    SelectedAncestorID = new WyglClass.House.HouseInfo().GetAncestorID(sLeaf);
                }

                QueryLevel = PublicFuction.CNullToStr(Request.QueryString["QueryLevel"]);
                // A missing or non-numeric level falls back to 0, so QueryLevel=abc loads level 0.
                if (QueryLevel.Length == 0 || !Util.IsNumeric(QueryLevel))
                {
                    QueryLevel = "0";
                }

                if (PublicFuction.CNullToStr(Request.QueryString["IsCheckBox"]).Equals("1"))
                {
                    IsCheckBox = true;
                }
                // Must come before LoadMultiParentNodes, because GetPropertySettedNode reads
                // Tree.CheckBoxes to decide which nodes can be checked.
                if (IsCheckBox)
                {
                    Tree.CheckBoxes = true;
                }

                LoadMultiParentNodes();

                // The snapshot is taken after the build, so it holds the full initial tree that
                // Tree_NodeExpand later updates.
                if (IsStatePersistent)
                {
                    Session["TreeState"] = Tree.GetXml();
                }
            }
        }

        private void LoadMultiParentNodes()
        {
            ParameterList paras = new ParameterList();
            paras.addParameter("@Level", System.Data.SqlDbType.Int, 0, QueryLevel);
            paras.addParameter("@ResKind", System.Data.SqlDbType.Int, 0, Action);
            // Requires UserID in Session; calling ToString on a missing entry throws.
            paras.addParameter("@UserID", System.Data.SqlDbType.BigInt, 0, Session["UserID"].ToString());
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.RunProc("House_GetHouseByLevel", paras, dt);
            // A negative code marks failure and is raised with the procedure's summary text.
            if (rc.Code < 0)
            {
                throw new Exception(rc.Summary);
            }
            QueryLevel = rc.Code.ToString();
            AddSubItem(null, dt);
        }

        /// <summary>
        /// Links rows of one flat table into nodes. Each call takes the rows whose ParentID equals
        /// the parent's Value, or 0 for roots, and nests their descendants before attaching the
        /// node.
        /// </summary>
        private void AddSubItem(RadTreeNode parentNode, DataTable dt)
        {
            string sValue = "0";
            if (parentNode != null)
            {
                sValue = parentNode.Value;
            }
            DataRow[] dr = dt.Select("ParentID = " + sValue);
            foreach (DataRow row in dr)
            {
                RadTreeNode newNode = GetPropertySettedNode(row);
                if (int.Parse(row["HasChildren"].ToString()) > 0)
                {
                    string sText = row["Value"].ToString();

                    DataRow[] rows = dt.Select("ParentID = " + sText);
                    // A row that has children in the database but none in this result loads them
                    // later by server callback. For example, a row with HasChildren 3 whose Value
                    // is no row's ParentID.
                    if (rows.Length == 0) newNode.ExpandMode = ExpandMode.ServerSideCallBack;

                    AddSubItem(newNode, dt);
                }

                if (parentNode != null)
                {
                    parentNode.Nodes.Add(newNode);
                }
                else
                {
                    Tree.Nodes.Add(newNode);
                }
            }
        }

        /// <summary>
        /// Turns one result row into a node carrying Label, Value and a ResKind attribute, and adds
        /// an icon and owner tooltip when a room status is known.
        /// </summary>
        private RadTreeNode GetPropertySettedNode(DataRow row)
        {
            RadTreeNode node = new RadTreeNode();
            node.Text = row["Label"].ToString();
            node.Value = row["Value"].ToString();
            string sResKind = row["ResKind"].ToString();
            ((WebControl)node).Attributes.Add("ResKind", sResKind);
            // With checkboxes on, only ResKind 1 nodes can be checked.
            if (!sResKind.Equals("1") && Tree.CheckBoxes)
            {
                node.Checkable = false;
            }
            string sRoomStatus = row["RoomStatus"].ToString().Trim();
            // ResKind 5 with a blank status becomes ",5,", which is found in LeafResKind, so it
            // gets the default status; ResKind 15 becomes ",15,", is not found, and keeps no icon.
            if (sRoomStatus.Length == 0 && LeafResKind.IndexOf("," + sResKind + ",") != -1)
            {
                sRoomStatus = "0000000000";
            }
            if (sRoomStatus.Length > 0)
            {
                node.ImageUrl = HouseInfo.GetIcon(sResKind, sRoomStatus);
                string sToolTip = string.Empty;
                string sOwner = row["Owner"].ToString();
                if (sOwner.Length > 0)
                {
                    sToolTip += sOwner;
                }
                node.ToolTip = sToolTip;
            }
            return node;
        }

        /// <summary>
        /// Loads one level under node on demand. Unlike AddSubItem it does not recurse; it marks
        /// children with HasChildren above 0 for their own callback.
        /// </summary>
        private void AddChildNodes(RadTreeNode node)
        {
            ParameterList paras = new ParameterList();
            paras.addParameter("@ParentID", System.Data.SqlDbType.BigInt, 0, node.Value);
            paras.addParameter("@ResKind", System.Data.SqlDbType.Int, 0, Action);
            paras.addParameter("@UserID", System.Data.SqlDbType.BigInt, 0, Session["UserID"].ToString());
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.RunProc("House_GetChildHouse", paras, dt);
            if (rc.Code < 0)
            {
                throw new Exception(rc.Summary);
            }

            foreach (DataRow row in dt.Rows)
            {
                RadTreeNode newNode = GetPropertySettedNode(row);
                // HasChildren is cast directly here, so this procedure must return that column as
                // an int.
                if ((int)row["HasChildren"] > 0)
                {
                    newNode.ExpandMode = ExpandMode.ServerSideCallBack;
                }
                node.Nodes.Add(newNode);
            }
        }

        /// <summary>
        /// Handles a callback expand: fills the clicked node and, when state is persistent, repeats
        /// the change on the Session copy.
        /// </summary>
        private void Tree_NodeExpand(object o, RadTreeNodeEventArgs e)
        {
            AddChildNodes(e.NodeClicked);

            if (IsStatePersistent)
            {
                // The Session copy is a separate tree, so the same children are fetched again for
                // the node with the same Value. That node is then marked expanded in client-side
                // mode, so a tree rebuilt from this XML shows it open without another callback.
                string sXml = (string)Session["TreeState"];
                RadTreeView tree = new RadTreeView();
                tree.LoadXmlString(sXml);
                RadTreeNode node = tree.FindNodeByValue(e.NodeClicked.Value);
                AddChildNodes(node);
                node.ExpandMode = ExpandMode.ClientSide;
                node.Expanded = true;
                Session["TreeState"] = tree.GetXml();
            }
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetResKindAndRoomStatus(string HouseID)
        {
            string s = string.Empty;
            long houseNumber;
            // Non-numeric ids return an empty string without a query; the parsed number, not the
            // raw text, goes into the SQL.
            if (!long.TryParse(HouseID, out houseNumber))
            {
                return s;
            }
            string strsql = "select a.ResKind, isnull(b.RoomStatus,'0000000000') RoomStatus\r\n" +
                            "from CRM_HouseInfo a\r\n" +
                            "left join CRM_RoomInfo b on b.HouseID = a.ID\r\n" +
                            "where a.ID = " + houseNumber;
            DataTable dt = new DataTable();
            DataSource.Query(strsql, null, dt);
            if (dt.Rows.Count > 0)
            {
                // Returns "ResKind|RoomStatus" from the first row. The left join with isnull
                // supplies a default status when no room row exists, and a missing house returns
                // an empty string.
                s = dt.Rows[0]["ResKind"].ToString() + "|" + dt.Rows[0]["RoomStatus"].ToString();
            }
            return s;
        }

        override protected void OnInit(EventArgs e)
        {
            // Wires NodeExpand on every request so that callback expands reach Tree_NodeExpand.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Tree.NodeExpand += new Telerik.WebControls.RadTreeView.RadTreeViewEventHandler(this.Tree_NodeExpand);
        }
    }
}
