/*
 * Backs the page that adds or edits one node of the house tree. On first load it reads HouseId,
 * Flag, ResKind and PrecinctId from the query string. It loads the node given by HouseId to expose
 * that node's full HouseName and AncestorID, and sets the ResTip label from ResKind. The page
 * script then calls the AjaxPro methods, which exchange pipe-delimited strings: GetHouseInfo sends
 * a node's fields out, while AddHouse and ModifyHouse parse fields back into a HouseEntity for the
 * shared HouseInfo instance.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Microsoft.JScript;
using LmglClass.House;
using LmglClass.Tomb;

namespace webroot.MausoleumManagement.Tomb
{
    /// <summary>
    /// 添加墓区信息
    /// </summary>
    public class AddHouseInfo : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm ajaxForm;
        protected System.Web.UI.HtmlControls.HtmlInputText sHouseName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden2;
        protected System.Web.UI.HtmlControls.HtmlInputText sParentName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidParentId;
        protected System.Web.UI.HtmlControls.HtmlInputText sResId;
        protected System.Web.UI.HtmlControls.HtmlInputText sResName;
        protected System.Web.UI.HtmlControls.HtmlInputText sOrderId;

        /// <summary>
        /// Static, so one HouseInfo instance serves every request and thread.
        /// </summary>
        private static readonly HouseInfo houseInfo = new HouseInfo();
        //隐藏区域
        protected string PageTStyle = string.Empty;
        //墓区ID
        protected string HouseId = string.Empty;
        protected string Flag = string.Empty;
        //树节点类型
        protected string ResKind = string.Empty;
        //树节点类型名称
        protected string ResTip = string.Empty;
        //墓区全称
        protected string HouseName = string.Empty;
        protected string PrecinctId = string.Empty;
        //祖先节点
        protected string AncestorID = string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //注册ajax
            AjaxPro.Utility.RegisterTypeForAjax(typeof(AddHouseInfo));
            //代表隐藏区域
            PageTStyle = Request.QueryString["PageTHidden"] != null ? " style=\"display:none; \" " : "";

            HouseId = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["HouseId"]);
            Flag = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["Flag"]);
            ResKind = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["ResKind"]);
            PrecinctId = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["PrecinctId"]);
            // On first load, HouseId and ResKind must be integer strings: both go through
            // int.Parse, which throws on empty or non-numeric text.
            if (!IsPostBack)
            {
                //记录初始化节点状态
                HouseEntity houseEntity = this.RecordCheckInfo(HouseId);
                // With no matching row the entity is null, and HouseName and AncestorID stay
                // empty.
                if (houseEntity != null)
                {
                    HouseName = houseEntity.HouseName;
                    AncestorID = houseEntity.AncestorID;
                }
                //绑定节点类型名称
                InitResTip(int.Parse(ResKind));
            }
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetResKind(string id)
        {
            // int.Parse throws on a non-numeric id; the kind is returned in its string form.
            return houseInfo.GetResKind(int.Parse(id)).ToString();
        }

        /// <summary>
        /// 墓区信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetHouseInfo(string id)
        {
            StringBuilder sret = new StringBuilder();
            HouseEntity houseInfoEntity = houseInfo.GetHouseInfo(int.Parse(id));
            if (houseInfoEntity != null) 
            {
                // Fields go out as ID|ResName|HouseName|ResID|OrderID|ResComment; a pipe inside
                // any field would shift the positions the caller reads.
                sret.AppendFormat("{0}|{1}|{2}|{3}|{4}|{5}",
                    houseInfoEntity.ID,
                    houseInfoEntity.ResName,
                    houseInfoEntity.HouseName,
                    houseInfoEntity.ResID,
                    houseInfoEntity.OrderID,
                    houseInfoEntity.ResComment);
            }
            else 
            {
                // For a missing node, the reply is this message with no pipes instead of six
                // fields.
                sret.Append("获取墓区信息出错!");
            }
            // Percent-encoded with escape, so the caller unescapes before splitting.
            return GlobalObject.escape(sret.ToString());
        }

        /// <summary>
        /// 添加墓区
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string AddHouse(string addString)
        {
            string displayText = addString;
            string[] DisplayTexts = displayText.Split('|');
            HouseEntity houseEntity = new HouseEntity();

            // Expects at least seven fields in the order
            // ResKind|ResName|ParentID|PrecinctID|ResID|OrderID|ResComment, such as
            // "3|A|12|1|A01|5|x". Fewer fields throw IndexOutOfRangeException, and the three
            // numeric fields must parse as integers.
            houseEntity.ResKind = DisplayTexts[0];
            houseEntity.ResName = DisplayTexts[1];
            houseEntity.ParentID = int.Parse(DisplayTexts[2]);
            houseEntity.PrecinctID = int.Parse(DisplayTexts[3]);
            houseEntity.ResID = DisplayTexts[4];
            houseEntity.OrderID = int.Parse(DisplayTexts[5]);
            houseEntity.ResComment = DisplayTexts[6];

            // The boolean from AddHouseInfo becomes the text "success" or "false".
            return houseInfo.AddHouseInfo(houseEntity) ? "success" : "false" ;
        }

        /// <summary>
        /// 编辑墓区
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string ModifyHouse(string modifyString)
        {
            string displayText = modifyString;
            string[] DisplayTexts = displayText.Split('|');
            HouseEntity houseEntity = new HouseEntity();

            // The field order here is ID|ResID|ResName|OrderID|ResComment, with ResID before
            // ResName, unlike GetHouseInfo's reply.
            houseEntity.ID = int.Parse(DisplayTexts[0]);
            houseEntity.ResID = DisplayTexts[1];
            houseEntity.ResName = DisplayTexts[2];
            houseEntity.OrderID = int.Parse(DisplayTexts[3]);
            houseEntity.ResComment = DisplayTexts[4];

            return houseInfo.ModifyHouseInfo(houseEntity) ? "success" : "false";

        }
        /// <summary>
        /// 初始化墓区节点类型名称
        /// </summary>
        /// <param name="resKind"></param>
        /// <returns></returns>
        private string InitResTip(int resKind)
        {
            // Kind 5 and any unknown kind get an empty label; the result is also stored in ResTip
            // for the page.
            switch (resKind)
            {
                case 1:
                    ResTip = "陵园";
                    break;
                case 2:
                    ResTip = "苑的";
                    break;
                case 3:
                    ResTip = "区的";
                    break;
                case 4:
                    ResTip = "排的";
                    break;
                case 6:
                    ResTip = "葬的";
                    break;
                case 7:
                    ResTip = "块的";
                    break;
                default:
                    ResTip = "";
                    break;
            }
            return ResTip;
        }
        /// <summary>
        /// 初始化墓区字段信息
        /// </summary>
        /// <param name="tombID">墓区</param>
        private HouseEntity RecordCheckInfo(String tombID)
        {
            LmglClass.Tomb.RoomPattern roomPattern = new LmglClass.Tomb.RoomPattern();
            // Parses tombID as an integer, so empty or non-numeric input throws here.
            DataTable tomblistData = roomPattern.GetHouseInfo(int.Parse(tombID));
            HouseEntity houseEntity=null;
            if (tomblistData != null && tomblistData.Rows.Count > 0)
            {
                // Only the first returned row is used; the ID, OrderID, ParentID, PrecinctID and
                // Level columns must hold integer text or int.Parse throws.
                houseEntity = new HouseEntity();
                houseEntity.ID = int.Parse(tomblistData.Rows[0]["ID"].ToString());
                houseEntity.ResKind = tomblistData.Rows[0]["ResKind"].ToString();
                houseEntity.ResID = tomblistData.Rows[0]["ResID"].ToString();
                houseEntity.ResName = tomblistData.Rows[0]["ResName"].ToString();
                houseEntity.OrderID = int.Parse(tomblistData.Rows[0]["OrderID"].ToString());
                houseEntity.ResComment = tomblistData.Rows[0]["ResComment"].ToString();
                houseEntity.ResIcon = tomblistData.Rows[0]["ResComment"].ToString();
                houseEntity.ParentID = int.Parse(tomblistData.Rows[0]["ParentID"].ToString());
                houseEntity.AncestorID = tomblistData.Rows[0]["AncestorID"].ToString();
                houseEntity.OrderStr = tomblistData.Rows[0]["OrderStr"].ToString();
                houseEntity.HouseName = tomblistData.Rows[0]["HouseName"].ToString();
                houseEntity.PrecinctID = int.Parse(tomblistData.Rows[0]["PrecinctID"].ToString());
                houseEntity.DepartmentID = tomblistData.Rows[0]["DepartmentID"].ToString();
                houseEntity.Level =int.Parse( tomblistData.Rows[0]["Level"].ToString());
                houseEntity.PinYin = tomblistData.Rows[0]["PinYin"].ToString();
                houseEntity.PY = tomblistData.Rows[0]["PY"].ToString();
            }
            // Null when the lookup returns no table or no rows.
            return houseEntity;
        }
    }
}
