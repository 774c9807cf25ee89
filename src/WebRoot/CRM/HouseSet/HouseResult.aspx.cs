/*
 * Builds the action panel for one node of the housing resource tree. It reads the HouseID query
 * parameter, looks up that node's kind, parent, ancestor path and name in CRM_HouseInfo, and
 * enables or disables the anchor links for the operations allowed on that kind. Permission flags
 * come from an AuthorizationNoMsg for code 301505, with a fallback to code 302705 when the first
 * grants no read right. Each link's Disabled state is taken from one of those flags or forced on.
 * HouseID, ParentID, ResKind, AncestorID and ImgPath are protected fields filled during Page_Load,
 * where the page markup can reach them, and Action separately hides markup when the Action query
 * parameter is 15.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.CRM.HouseSet
{
    /// <summary>
    /// Summary description for HouseResult.
    /// </summary>
    public class HouseResult : BasePage
    {
        #region 不能删除的控件
        /// <summary>
        /// Shows the current node's HouseName. The anchors that follow are switched on or off per
        /// resource kind in Page_Load, and any anchor that a branch does not touch keeps the
        /// Disabled state set in the page markup.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl ParentDisplayLabel;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkRoomDetail;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkPrecinct;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkBlocking;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkBuilding;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkFloor;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkRoom;
        protected System.Web.UI.HtmlControls.HtmlAnchor ViewSelf;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkSelf;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkCopy;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkDel;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkBatchRoom;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkSplitRoom;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkUniteRoom;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkVilla;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkRowRoom;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkBoxRoom;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkCarBarn;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkCarArea;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkCarPosition;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkBatchCar;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkUpdateRoom;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkBikePosition;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkMoon;
        #endregion

        #region 声明的变量
        /// <summary>
        /// 资源ID，由传参HouseID数据得到
        /// </summary>
        protected string HouseID = string.Empty;
        /// <summary>
        /// 定义变量：父级别
        /// </summary>
        protected string ParentID = string.Empty;
        /// <summary>
        /// 定义变量：资源类型 1小区 2组团 3楼(座)栋 4单元一元梯 10车棚 11车棚区间
        /// </summary>
        protected string ResKind = string.Empty;

        /// <summary>
        /// Holds the ancestor path with this node appended, built in Page_Load as the stored
        /// AncestorID + HouseID + "|". It stays empty at the root or when no row matches.
        /// </summary>
        protected string AncestorID = string.Empty;
        /// <summary>
        /// 获取ImgPath路径折分
        /// </summary>
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";
        /// <summary>
        /// 图片地址
        /// </summary>
        protected string ImgPath = "../../../../images/CrmManagement/MemberManagement/house/blank.png";

        #endregion

        #region Page_Load: 处理参数，初始化部分控件
        /// <summary>
        /// Runs on every request, postbacks included, because it never checks IsPostBack. The whole
        /// result depends on the query string and the permission lookup.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);

            // A missing or empty HouseID means the tree root, which is represented as "0".
            if (HouseID.Length == 0) 
            {
                HouseID = "0";
            }
            long houseIdValue;
            // Any value that does not parse as a long, such as "abc" or "12x", is also treated as
            // the root. This way only numeric text is concatenated into the lookup query further
            // down.
            if (!long.TryParse(HouseID, out houseIdValue))
            {
                HouseID = "0";
            }

            // Permissions are read under code 301505 first. If that grants no Read right, the
            // object is replaced, so all four flags come from code 302705, not just Read.
            AuthorizationNoMsg aNoMsg = new AuthorizationNoMsg("301505");
            //修改权限判断
            if (!aNoMsg.Read)
            {
                aNoMsg = new AuthorizationNoMsg("302705");
            }
            // The Add flag gates copying, room detail and every link that creates child resources.
            // Modify gates editing the node itself and LinkUpdateRoom, Read gates viewing it, and
            // Delete gates deleting it.
            bool canScanPrecinct = aNoMsg.Add;
            bool canDeletePrecinct = aNoMsg.Delete;
            bool canReadPrecinct = aNoMsg.Read;
            bool canModifyPrecinct = aNoMsg.Modify;

            #region 如果是根点的话,除了新建小区,其他的控件均为不可用
            // At the root, only the top-level precinct link and the room-detail link depend on the
            // Add flag. The self, view, copy, delete and batch-room links are forced off because
            // there is no node to act on.
            if (HouseID.Equals("0"))
            {
                ImgPath = ImgPathPrefix + "blank.png";
                LinkSelf.Disabled = true;
                ViewSelf.Disabled = true;
                LinkCopy.Disabled = true;
                LinkDel.Disabled = true;
                LinkBatchRoom.Disabled = true;
                LinkRoomDetail.Disabled = !canScanPrecinct;
                LinkPrecinct.Disabled = !canScanPrecinct;
            }
            #endregion
            else
            {
                // For an existing node, the precinct link first follows the Add flag. The final
                // else further down then forces it off for unrecognised kinds.
                LinkPrecinct.Disabled = !canScanPrecinct;
                string query = "select ResKind, ParentID, AncestorID, HouseName from CRM_HouseInfo where ID = " + HouseID;
                DataTable res = new DataTable();
                DataSource.Query(query, null, res);
                // If the ID matches no row, ParentID, ResKind and AncestorID stay empty, ImgPath
                // keeps blank.png, and LinkPrecinct is the only link that has been set.
                if ((res != null) && (res.Rows.Count > 0))
                {
                    ParentID = res.Rows[0]["ParentID"].ToString();
                    ResKind = res.Rows[0]["ResKind"].ToString();
                    // For example, a stored AncestorID of "|1|5|" with HouseID "12" gives
                    // "|1|5|12|".
                    AncestorID = res.Rows[0]["AncestorID"].ToString() + HouseID + "|";
                    //资源标题
                    ParentDisplayLabel.InnerText = res.Rows[0]["HouseName"].ToString();

                    #region 对几种资源进行判断 1小区 2组团 3楼(座)栋 5住宅 6车位 7自行车位 8摩托车位 9店面 10车棚 11车棚区间 13架空层
                    // Each branch sets the icon and the same four self-action links (edit, view,
                    // copy, delete), then enables only the child-creation links that fit beneath
                    // that kind. Kinds are compared as exact strings, so a value such as "01"
                    // falls through to the final else.
                    if (ResKind.Equals("1"))
                    {
                        //小区
                        ImgPath = ImgPathPrefix + "precinct.gif";
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        //房间信息
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        LinkBatchRoom.Disabled = !canScanPrecinct;
                        //构建方式
                        LinkBlocking.Disabled = !canScanPrecinct;
                        LinkBuilding.Disabled = !canScanPrecinct;
                        LinkVilla.Disabled = !canScanPrecinct;
                        LinkCarBarn.Disabled = !canScanPrecinct;
                        LinkUpdateRoom.Disabled = !canModifyPrecinct;
                        LinkMoon.Disabled = !canScanPrecinct;
                    }
                    else if (ResKind.Equals("2"))
                    {
                        //组团
                        ImgPath = ImgPathPrefix + "blocking.gif";
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        //房间信息
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        LinkBatchRoom.Disabled = !canScanPrecinct;
                        //构建方式
                        LinkBuilding.Disabled = !canScanPrecinct;
                        LinkVilla.Disabled = !canScanPrecinct;
                        LinkCarBarn.Disabled = !canScanPrecinct;
                        LinkUpdateRoom.Disabled = !canModifyPrecinct;
                        LinkMoon.Disabled = !canScanPrecinct;
                    }
                    else if (ResKind.Equals("3"))
                    {
                        //楼(座)栋
                        ImgPath = ImgPathPrefix + "building.gif";
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        //房间信息
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        LinkBatchRoom.Disabled = !canScanPrecinct;
                        //楼(座)栋
                        LinkFloor.Disabled = !canScanPrecinct;
                        LinkRowRoom.Disabled = !canScanPrecinct;
                        LinkRoom.Disabled = !canScanPrecinct;
                        LinkCarBarn.Disabled = !canScanPrecinct;
                        LinkUpdateRoom.Disabled = !canModifyPrecinct;
                        LinkMoon.Disabled = !canScanPrecinct;
                    }
                    else if (ResKind.Equals("4"))
                    {
                        //单元
                        ImgPath = ImgPathPrefix + "floor.gif";
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        //房间信息
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        LinkBatchRoom.Disabled = !canScanPrecinct;
                        //楼(座)栋
                        LinkRoom.Disabled = !canScanPrecinct;
                        LinkBoxRoom.Disabled = !canScanPrecinct;
                        LinkUpdateRoom.Disabled = !canModifyPrecinct;
                        LinkMoon.Disabled = !canScanPrecinct;
                    }
                    else if (ResKind.Equals("5") || ResKind.Equals("6") || ResKind.Equals("7") || ResKind.Equals("8") || ResKind.Equals("9") || ResKind.Equals("13"))
                    {
                        //房间/车位/自行车位/摩托车位/店面
                        ImgPath = ImgPathPrefix + "room.gif";
                        // Kinds 5 to 9 and 13 share the room icon and offer splitting and uniting
                        // instead of creating children.
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        LinkSplitRoom.Disabled = !canScanPrecinct;
                        LinkUniteRoom.Disabled = !canScanPrecinct;
                       
                    }
                    else if (ResKind.Equals("10"))
                    {
                        //楼(座)栋
                        ImgPath = ImgPathPrefix + "building.gif";
                        // Kind 10 reuses the building icon but offers car-area, car-position,
                        // batch-car and bike-position links instead of floor and room links.
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        //房间信息                      
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        //车位类型
                        LinkCarArea.Disabled = !canScanPrecinct;
                        LinkCarPosition.Disabled = !canScanPrecinct;
                        LinkBatchCar.Disabled = !canScanPrecinct;
                        LinkUpdateRoom.Disabled = !canModifyPrecinct;
                        LinkBikePosition.Disabled = !canScanPrecinct;
                    }
                    else if (ResKind.Equals("11"))
                    {
                        //单元
                        ImgPath = ImgPathPrefix + "floor.gif";
                        // Kind 11 reuses the floor icon and offers the same parking links as kind
                        // 10, except the car-area link.
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        //房间信息
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        //车位类型
                        LinkCarPosition.Disabled = !canScanPrecinct;
                        LinkBatchCar.Disabled = !canScanPrecinct;
                        LinkUpdateRoom.Disabled = !canModifyPrecinct;
                        LinkBikePosition.Disabled = !canScanPrecinct;
                    }
                    else if (ResKind.Equals("15"))
                    {
                        // Kind 15 uses the moon icon and, like the room kinds, offers split and
                        // unite rather than child creation.
                        ImgPath = ImgPathPrefix + "moon.gif";
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;

                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        LinkSplitRoom.Disabled = !canScanPrecinct;
                        LinkUniteRoom.Disabled = !canScanPrecinct;                      
                    }
                    #endregion
                    else
                    {
                        // An unrecognised kind keeps the self actions and room detail, but most
                        // creation links are forced off regardless of permissions.
                        // LinkBikePosition and LinkMoon are not set here, so they keep their
                        // markup state.
                        ImgPath = ImgPathPrefix + "other.gif";
                        LinkSelf.Disabled = !canModifyPrecinct;
                        ViewSelf.Disabled = !canReadPrecinct;
                        LinkCopy.Disabled = !canScanPrecinct;
                        LinkDel.Disabled = !canDeletePrecinct;
                        LinkBatchRoom.Disabled = true;
                        LinkRoomDetail.Disabled = !canScanPrecinct;
                        LinkPrecinct.Disabled = true;
                        LinkBlocking.Disabled = true;
                        LinkBuilding.Disabled = true;
                        LinkFloor.Disabled = true;
                        LinkRoom.Disabled = true;
                        LinkCarArea.Disabled = true;
                        LinkBatchCar.Disabled = true;
                        LinkUpdateRoom.Disabled = true;
                        LinkSplitRoom.Disabled = true;
                        LinkUniteRoom.Disabled = true;
                        LinkVilla.Disabled = true;
                        LinkRowRoom.Disabled = true;
                        LinkBoxRoom.Disabled = true;
                        LinkCarBarn.Disabled = true;
                        LinkCarPosition.Disabled = true;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns an inline style attribute that hides an element when the Action query parameter
        /// is exactly "15", and an empty string otherwise. In the normal case it can therefore be
        /// written straight into a tag with no effect.
        /// </summary>
        public string Action
        {
            get
            {
                if (Request.QueryString["Action"] != null && Request.QueryString["Action"].ToString().Equals("15"))
                {
                    return " style=\"display:none;\" ";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event before the base initialisation
        /// runs. The handler has to be attached before Load is raised, or Page_Load would never be
        /// called.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }


}
