/*
 * Backs a page that edits one tomb pattern and its picture attachments. On every request Page_Load
 * copies the query-string values into protected fields, and on the first load it also builds the
 * grave-count checkboxes. AjaxPro methods let the client load a pattern as a pipe-separated
 * string, delete an attachment, and add a pattern from a pipe-separated string. All of them work
 * through one static RoomPattern instance shared by every request. Their results pass through the
 * JavaScript escape function for the client to unescape.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Xml;
using System.Data.SqlClient;
using AjaxPro;
using System.Web;
using System.Web.Security;
using System.Data.OleDb;

using COSystemLib.Base;


using COSystemLib.Ado;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using LmglClass.Tomb;
using WebRoot;

namespace WebRoot.MausoleumManagement.Tomb
{
    public class RoomDetailInfo : BasePage
    {
        protected string OP_FLAG = string.Empty;
        protected string RowID = string.Empty;
        protected string houseName = string.Empty;
        protected string precinctId = string.Empty;
        protected string graveNumHtml = string.Empty;
        private static readonly RoomPattern roomPattern = new RoomPattern();
        private void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(RoomDetailInfo));
            // Read on every request, postback or not, so the markup always sees the current query
            // values.
            OP_FLAG = PublicFuction.CNullToStr(Request.QueryString["OP_FLAG"]);
            RowID = PublicFuction.CNullToStr(Request.QueryString["RowId"]);
            houseName = PublicFuction.CNullToStr(Request.QueryString["HouseName"]);
            precinctId = PublicFuction.CNullToStr(Request.QueryString["PrecinctID"]);
            if (!IsPostBack)
            {
                InitGraveInfo();
            }
        }

        private void InitRoomDetail(int id)
        {
            DataTable dt = roomPattern.GetRoomPatternById(id);
        }

        private void InitGraveInfo()
        {
            // Both checkbox id and value come from ParamValue (value 3 gives id ck_3), so the
            // labels and the click handler rely on those values being unique; with no rows a
            // placeholder message is shown instead.
            DataTable dt = roomPattern.GetGraveNum("20051005");
            StringBuilder sb = new StringBuilder();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.AppendFormat("<input runat='server' type='checkbox' id='ck_{0}' onclick='checkOne(this)' name='graveNum' value='{0}'/><label for='ck_{0}' style='cursor:pointer'>{1}</label>"
                     , dt.Rows[i]["ParamValue"].ToString(), dt.Rows[i]["ParamValueName"]);
                }
                graveNumHtml = sb.ToString();
            }
            else
            {
                graveNumHtml = "没有穴数信息!";
            }
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetRoomPattern(int id)
        {
            StringBuilder sbInfo = new StringBuilder();
            StringBuilder sbInfoText = new StringBuilder();
            StringBuilder sbInfoText2 = new StringBuilder();
            // The reply has four pipe-joined parts: the eight pattern fields from the first row
            // (or "false" when there are no rows), the attachment links, the front-picture link,
            // and changeIndex.
            DataTable dt = roomPattern.GetRoomPatternById(id);
            string changeIndex = "0";
            if (dt.Rows.Count > 0 && dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        // Only the first row supplies the pattern fields; later rows are read only
                        // for their attachments.
                        sbInfo.AppendFormat("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", dt.Rows[i]["PatternID"], dt.Rows[i]["RoomPatternName"], dt.Rows[i]["SaleArea"],
                dt.Rows[i]["GraveNum"], dt.Rows[i]["PriceRange"], dt.Rows[i]["Remark"], dt.Rows[i]["BelongHouseName"], dt.Rows[i]["HouseColor"]);
                    }
                    //1按钮
                    if (!dt.Rows[i].IsNull("fId"))
                    {
                        // Each row with an fId adds a link that opens the picture and a delete
                        // link passing the file id, type '1' and the 1-based row number used in
                        // the span id f1_n; each row without one adds the placeholder text, so
                        // several placeholders can appear.
                        sbInfoText.AppendFormat("<span id='f1_{3}'><span id='afilePic' style=' color:Blue; cursor:pointer;' onclick=\"openPic('{0}')\">{1}</span>&nbsp;&nbsp;<span style=\" cursor:pointer \" onclick=\"deleteFile('{2}','1',{3})\">删除</span></span><br />",
                        GetURL("../../" + dt.Rows[i]["URL"].ToString()), dt.Rows[i]["FileName"],
                        dt.Rows[i]["fId"], i + 1
                        );
                    }
                    else
                    {
                        sbInfoText.Append("没有墓型图...");
                    }
                    // The front picture is taken from the first row only, and changeIndex becomes
                    // "1" only when that row has a FrontId.
                    if(i==0)
                    {
                    //2按钮
                    if (!dt.Rows[i].IsNull("FrontId"))
                    {
                        changeIndex = "1";
                        sbInfoText2.AppendFormat("<span id='f2_{3}'><span id='afrontPic' style=' color:Blue;cursor:pointer;' onclick=\"openPic('{0}')\">{1}</span>&nbsp;&nbsp;<span style=\" cursor:pointer \" onclick=\"deleteFile('{2}','2',{3})\">删除</span></span><br />",
                            GetURL("../../" + dt.Rows[i]["FrontURL"].ToString()), dt.Rows[i]["FrontFileName"],
                            dt.Rows[i]["FrontId"], i + 1
                            );
                    }
                    else
                    {
                        sbInfoText2.Append("没有正面图...");
                    }
                    }
                }
            }
            else
            {
                sbInfo.Append("false");
            }
            return Microsoft.JScript.GlobalObject.escape(sbInfo.ToString() + "|" + sbInfoText + "|" + sbInfoText2 + "|" + changeIndex);
        }

        private string ParseXML(string xml)
        {
            string strReturn = string.Empty;
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver set, LoadXml does not fetch external DTDs or entities referenced by
            // the input.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(xml);
            strReturn += xmldoc.GetElementsByTagName("ID").ToString() + "|";
            strReturn += xmldoc.GetElementsByTagName("FileName").ToString() + "|";
            strReturn += xmldoc.GetElementsByTagName("URL").ToString();
            return strReturn;
        }

        private string GetURL(string url)
        {
            string returnStr = string.Empty;
            // UrlEncode writes spaces as '+', which is then replaced by %20; "a b.jpg" becomes
            // "a%20b.jpg".
            returnStr = HttpUtility.UrlEncode(url, Encoding.UTF8);
            returnStr = returnStr.Replace("+", "%20");
            return returnStr;
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string DeleteFile(string id)
        {
            // id must be an integer string or int.Parse throws; the reply is "success" or "false".
            return Microsoft.JScript.GlobalObject.escape(roomPattern.DeleteFile(int.Parse(id)) ? "success" : "false");
        }

        /// <summary>
        /// 上传附件
        /// </summary>
        private long uploadFile()
        {
            SystemFile systemFile = new SystemFile();
            // Returns whatever id SystemFile.getFileId yields; AddRoomPattern treats any value
            // above zero as a real file.
            long iRes = systemFile.getFileId();
            return iRes;
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string AddRoomPattern(string addString,int flag)
        {
            // UserID must be present in the session; a missing value throws before the input is
            // parsed.
            int userID = int.Parse(Session["UserID"].ToString());
            // Fields are positional: 0 pattern id, 1 name, 2 belonging house name, 3 sale area, 4
            // grave count, 5 price range, 6 remark, 7 precinct id, 8 house id, 9 colour. Fewer
            // than ten parts throws, and parts 7 and 8 must be integers.
            string[] arrAddString = addString.Split('|');
            RoomPatternEntity rpEntity = new RoomPatternEntity();
            rpEntity.PrecinctID = int.Parse(arrAddString[7]);
            rpEntity.PatternID = arrAddString[0];
            rpEntity.RoomPatternName = arrAddString[1];
            rpEntity.BelongHouseName = arrAddString[2];
            rpEntity.SaleArea = arrAddString[3];
            rpEntity.GraveNum = arrAddString[4];
            rpEntity.PriceRange = arrAddString[5];
            rpEntity.Remark = arrAddString[6];
            rpEntity.HouseId = int.Parse(arrAddString[8]);
            rpEntity.HouseColor = arrAddString[9];
            long tempId = uploadFile();
            if (tempId > 0)
            {
                // The long id is narrowed to int; any id of zero or below is stored as 0.
                rpEntity.FileID = (int)tempId;
            }
            else
            {
                rpEntity.FileID = 0;
            }
            return Microsoft.JScript.GlobalObject.escape(roomPattern.AddRoomPattern(rpEntity, userID, flag));
        }


        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string ModifyPattern(string modifyString)
        {
            return "";
        }

        /// <summary>
        /// Attaches Page_Load to the Load event before the base class initialises.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }
    }
}
