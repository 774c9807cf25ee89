/*
 * Renders the property structure as a WebFXTree script block. A HouseInfo built from the session
 * user and the AncestorID query value supplies a root, whose children addTree walks recursively.
 * Each call appends JavaScript to the shared jsText builder. The finished script goes into the
 * jsPc placeholder, and any exception along the way is reported through PopMsg instead of a tree.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Business;
using WyglClass.House;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    /// <summary>
    /// RoomSelectMore 的摘要说明。
    /// </summary>
    public class RoomSelectMore :System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;

        private void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                string AncestorID = Request.QueryString["AncestorID"];
                // Session UserID is required; a missing entry throws and lands in the catch below.
                HouseInfo house = new HouseInfo(Session["UserID"].ToString(), AncestorID);
                jsText.Append("<script language=javascript> ");
                // item0 is the root variable. Since addTree attaches each node to the variable
                // named item plus its ParentID, top-level items reach item0 only when their
                // ParentID is 0.
                jsText.Append("var item0 = new WebFXTree(\"房产结构\",\"javascript:checkAll()\",\"\",\"../../../images/CrmManagement/MemberManagement/home.gif\",\"../../../images/CrmManagement/MemberManagement/home.gif\"); ");
                jsText.Append("item0.setBehavior('classic'); ");

                for (int i = 0; i < house.Root.Childs.Length; i++)
                {
                    addTree(house.Root.Childs[i]);
                }
                jsText.Append("document.write(item0); ");
                jsText.Append("</script>");

                jsPc.Controls.Add(new System.Web.UI.LiteralControl(jsText.ToString()));
            }
            catch (Exception ex)
            {
                PublicFuction.PopMsg("构建房产树失败！原因：" + ex.Message);
            }
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {

            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Collects the script across the recursive addTree calls. Each page instance starts with
        /// an empty builder.
        /// </summary>
        private System.Text.StringBuilder jsText = new System.Text.StringBuilder();
        private void addTree(HouseItem item)
        {
            // A node with ID 0 is skipped together with its whole subtree.
            if (item == null || item.ID == 0 || item.ID.Equals(""))
                return;
            string treeIndex = System.Convert.ToString(item.OrderID);
            string itcode = item.ID == 0 ? "" : "ID_" + item.ID;
            // The node's value packs ID, ParentID and ResKind. For example, ID 12 under parent 3
            // with ResKind 2 gives ID_12_3_2.
            string parentcode = item.ID != 0 ? ("ID_" + item.ID + "_" + item.ParentID + "_" + item.ResKind) : "";

            // Each node becomes a script variable named item plus its ID and is added to its
            // parent's variable. The preorder recursion emits a parent before its children, so the
            // parent variable already exists when add runs.
            jsText.Append("var item" + item.ID + " = new WebFXTreeItem('" + item.ResName + "','" + parentcode + "','','','');");
            jsText.Append("item" + item.ParentID + ".add(item" + item.ID + ");");
            for (int i = 0; i < item.Childs.Length; i++)
            {
                addTree(item.Childs[i]);
            }
        }
    }
}
