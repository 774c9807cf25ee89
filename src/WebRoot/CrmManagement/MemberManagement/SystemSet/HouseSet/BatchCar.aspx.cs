/*
 * Serves a form for one node of the house tree and an AjaxPro Save method that generates car area
 * and car position rows beneath it. Page_Load loads the parent, its ancestry and the dropdown
 * choices, swallowing any error. Save builds the children's AncestorID and a help-input prefix
 * from the ResIDs of the parent's ancestors. It then either inserts kind-11 areas first and kind-9
 * positions under each, or inserts kind-9 positions directly under the parent. Each position gets
 * a CRM_HouseInfo row from InsertHouseInfo followed by a CRM_RoomInfo row keyed on the returned
 * ID.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using WyglClass.House;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet
{
    public class BatchCar : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ParentObjectLabel;
        protected System.Web.UI.HtmlControls.HtmlSelect sRoomDetailID;
        protected System.Web.UI.HtmlControls.HtmlSelect sHouseType;

        /// <summary>
        /// Set from the query string in Page_Load, and overwritten by Save with each new area ID
        /// while positions are inserted under that area.
        /// </summary>
        protected string ParentID = string.Empty;
        protected string ResKind = string.Empty;
        protected string RoomStatus = string.Empty;
        protected string ParentResIDs = string.Empty;
        protected string ImgPath = "../../../../images/CrmManagement/MemberManagement/house/blank.png";
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";
        /// <summary>
        /// Filled by HouseInfo.GetAncestorID for the requested parent before the parent row is
        /// read.
        /// </summary>
        protected string GettedAncestorID = string.Empty;

        private void Page_Load(object sender, System.EventArgs e)
        {
            string ID = string.Empty;
            // Registers this class with AjaxPro so the client script can call the Save method
            // marked with AjaxMethod.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(BatchCar));
            try
            {
                ParentID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
                GettedAncestorID = new HouseInfo().GetAncestorID(ParentID);
                string strsql = "select a.ID,a.ResKind,a.ResID,a.ResName,a.ParentID,a.HouseName,isnull(b.RoomStatus,'0000000000') RoomStatus from CRM_HouseInfo a \n left join CRM_RoomInfo b on a.ID=b.HouseID \n where a.ID = " + SqlNumber(ParentID);
                DataTable dtPrecinct = new DataTable();
                COSystemLib.DataSource.Query(strsql, null, dtPrecinct);
                if (dtPrecinct != null && dtPrecinct.Rows.Count > 0)
                {
                    ID = dtPrecinct.Rows[0]["ID"].ToString();
                    ResKind = dtPrecinct.Rows[0]["ResKind"].ToString();
                    ParentResIDs = dtPrecinct.Rows[0]["ResID"].ToString();
                    ParentObjectLabel.InnerText = dtPrecinct.Rows[0]["HouseName"].ToString();
                    RoomStatus = dtPrecinct.Rows[0]["RoomStatus"].ToString();
                    ImgPath = ImgPathPrefix + HouseInfo.GetIcon(ResKind, RoomStatus);
                }
                // Runs even when no parent row matched, so the dropdowns are filled either way;
                // any exception in this block is swallowed and the page renders with whatever was
                // set so far.
                FillSelect(ID);
            }
            catch
            {
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Builds the same two lists as the room page, except that house types come from parameter
        /// type '1025'.
        /// </summary>
        private void FillSelect(string PrecinctID)
        {
            string strsql = "select * from System_ParamValue where ParamTypeID in ('1025') order by ParamValueID";
            DataTable dtHouseType = new DataTable();
            COSystemLib.DataSource.Query(strsql, null, dtHouseType);
            if (dtHouseType != null && dtHouseType.Rows.Count > 0)
            {
                for (int i = 0; i < dtHouseType.Rows.Count; i++)
                {
                    string sValue = dtHouseType.Rows[i]["ParamValue"].ToString();
                    string sText = dtHouseType.Rows[i]["ParamValueName"].ToString();
                    sHouseType.Items.Add(new ListItem(sText, sValue));
                }
            }

            strsql = "select ID, RoomDetailName from CRM_RoomDetail";
            dtHouseType = new DataTable();
            COSystemLib.DataSource.Query(strsql, null, dtHouseType);
            if (dtHouseType != null && dtHouseType.Rows.Count > 0)
            {
                for (int i = 0; i < dtHouseType.Rows.Count; i++)
                {
                    string sValue = dtHouseType.Rows[i]["ID"].ToString();
                    string sText = dtHouseType.Rows[i]["RoomDetailName"].ToString();
                    sRoomDetailID.Items.Add(new ListItem(sText, sValue));
                }
            }


        }

        /// <summary>
        /// Returns the string "true" when every insert finishes and "false" when sParentID is not
        /// an integer or any step throws, including int.Parse on the begin and count values.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string Save(string sParentID, 
                                string sResKind,
                                string ParentResIDs,
                                string CarAreaBegin,
                                string CarAreaCount,
                                string CarAreaPrefix,
                                string CarAreaPostfix,
                                string CarPositionBegin,
                                string CarPositionCount,
                                string CarPositionPrefix,
                                string CarPositionPostfix,
                                string RoomDetailID,
                                string HouseType
                                 )
        {
            try
            {
                long parentKey;
                // sParentID is written unquoted into the SQL below, so a value that is not an
                // integer is rejected here.
                if (!long.TryParse(sParentID, out parentKey))
                {
                    return "false";
                }

                string pResKind = string.Empty;
                string pResID = string.Empty;
                string pResName = string.Empty;
                string pResIcon = string.Empty;
                string sAncestorID = string.Empty;
                string sParentResIDs = string.Empty;

                //计算出新房间的AncestorID
                string strsql = "select AncestorID from CRM_HouseInfo where ID = " + sParentID;
                DataTable dtsql = new DataTable();
                COSystemLib.DataSource.Query(strsql, null, dtsql);
                if (dtsql != null && dtsql.Rows.Count > 0)
                {
                    // The new children's AncestorID extends the parent's: parent AncestorID
                    // "|0|12|" with ID 57 gives "|0|12|57|"; if the parent row is missing it stays
                    // empty.
                    sAncestorID = dtsql.Rows[0][0].ToString() + sParentID + "|";
                }

                //计算收费面积面积
                string ChargeArea = new HouseInfo().GetChargeArea(RoomDetailID);

                /*
                 * 获取输入父容器编号的资源父编号，插入房间时辅助输入码需要加父编号。
                */

                strsql = " select a.* from CRM_HouseInfo a \n left join CRM_HouseInfo b on b.AncestorID like '%|'+convert(varchar(20),a.ID)+'|%' \n where b.ID=" + sParentID + " order by a.ID \n";
                // The self-join above selects every row whose ID appears between pipes in the
                // parent's AncestorID, that is, the parent's ancestors, ordered by ID.
                dtsql = new DataTable();
                COSystemLib.DataSource.Query(strsql, null, dtsql);
                if (dtsql != null && dtsql.Rows.Count > 0)
                {
                    // Each ancestor's ResID is followed by "-", and the client-supplied
                    // ParentResIDs closes the chain: ancestors "A" and "3" with ParentResIDs "05"
                    // give "A-3-05".
                    for (int i = 0; i < dtsql.Rows.Count; i++)
                    {
                        //先取出资源父编号，最后处理完上级的编号后再加入本级编号
                         sParentResIDs = sParentResIDs + dtsql.Rows[i]["ResID"].ToString() + "-";
                    }
                }
                sParentResIDs += ParentResIDs;


                ArrayList CarAreaList = new ArrayList();


                //数据格式化
                int iCarPositionBegin = int.Parse(CarPositionBegin);
                int iCarPositionCount = int.Parse(CarPositionCount);


                // Kind "10" builds two levels: with CarAreaBegin 1 and CarAreaCount 2, areas with
                // ResID 1 and 2 are inserted first, then CarPositionCount positions under each,
                // numbered from CarPositionBegin in every area.
                if (sResKind == "10") //车场车位需生成两级结构
                {
                    int iCarAreaBegin = int.Parse(CarAreaBegin);
                    int iCarAreaCount = int.Parse(CarAreaCount);
                   

                    for (int i = iCarAreaBegin; i < iCarAreaBegin + iCarAreaCount; i++)
                    {
                        pResKind = "11";
                        pResID = i.ToString();
                        pResName = CarAreaPrefix + i.ToString() + CarAreaPostfix;
                        pResIcon = HouseInfo.GetIcon(pResKind,"0000000000");
                        // Every area gets OrderID "0"; the returned "newID/AncestorID/ResID"
                        // string is kept until all areas exist.
                        string strreturn = InsertHouseInfo(pResKind, pResID, pResName, sParentID, sAncestorID, pResIcon, "0"); //这里没童工顺序了
                        CarAreaList.Add(strreturn);
                    }

                    if (CarAreaList.Count > 0)
                    {
                        foreach (string stritem in CarAreaList)
                        {
                            string[] arr = stritem.Split('/');
                            ParentID = arr[0]; //临时性的。
                            // An area's positions take the area's AncestorID plus its ID, and
                            // their help-input chain gains the area's ResID: "A-3-05" under area
                            // "2" becomes "A-3-05-2".
                            sAncestorID = arr[1] + ParentID + "|";
                            string newResIDs = sParentResIDs + "-" + arr[2];
                            
                            InsertRoomInfo(iCarPositionBegin, iCarPositionCount, CarPositionPrefix, CarPositionPostfix
                                                        , RoomDetailID, HouseType, newResIDs
                                                        , ChargeArea, ParentID, sAncestorID);
                        }
                    }
                }
                else
                {
                    // Without areas, the positions hang directly under the parent and share its
                    // ancestry and help-input chain.
                    InsertRoomInfo(iCarPositionBegin, iCarPositionCount, CarPositionPrefix, CarPositionPostfix
                                                        , RoomDetailID, HouseType, sParentResIDs
                                                        , ChargeArea, sParentID, sAncestorID);
                }

                // 返回结果
                return "true";
            }
            catch (Exception)
            {
                // 返回结果
                return "false";
            }
        }


        /// <summary>
        /// Inserts one CRM_HouseInfo row and returns "newID/AncestorID/ResID". The new ID is the
        /// identity of that insert.
        /// </summary>
        private string InsertHouseInfo(string pResKind,
                                        string pResID,
                                        string pResName,
                                        string pParentID,
                                        string pAncestorID,
                                        string pResIcon,
                                        string pOrderID)
        {
            string strsql = string.Empty;
            // HouseName comes from HouseInfo.GetHouseName for the kind, parent and name;
            // DepartMentID is written as an empty string.
            string pHouseName = new HouseInfo().GetHouseName(pResKind, pParentID, pResName);

            // OrderStr is the parent's OrderStr plus the five-digit padded order and "|"; with the
            // "0" every caller here passes, parent "|00001|" gives "|00001|00000|", and a parent
            // without OrderStr gives "|00000|".
            strsql = "declare @OrderStr varchar(100) \n"
                     + " select @OrderStr=OrderStr from CRM_HouseInfo where ID=" + pParentID + " \n"
                     + " select @OrderStr=isnull(@OrderStr+right('0000'+'" + pOrderID + "',5)+'|','|'+right('0000'+'" + pOrderID + "',5)+'|') \n"
                     + "insert into CRM_HouseInfo(ResKind,ResID,ResName,ParentID,AncestorID,ResIcon,OrderID,OrderStr,HouseName,DepartMentID)"
                     + "values('" + pResKind + "','" + SqlText(pResID) + "','" + SqlText(pResName) + "'," + pParentID + ",'" + SqlText(pAncestorID) + "','" + SqlText(pResIcon) + "','" + pOrderID + "',@OrderStr,'" + SqlText(pHouseName) + "','')"
                     + " select SCOPE_IDENTITY()";

            DataTable dtHouseInfo = new DataTable();
            // Query reads the result of the batch's final select, so Rows[0][0] holds the new ID.
            COSystemLib.DataSource.Query(strsql, null, dtHouseInfo);

            return dtHouseInfo.Rows[0][0].ToString() + "/" + pAncestorID + "/" + pResID;
        }

        /// <summary>
        /// Inserts one kind-9 row per number from iCarPositionBegin to iCarPositionBegin +
        /// iCarPositionCount - 1, each followed by its CRM_RoomInfo row; a count of zero inserts
        /// nothing.
        /// </summary>
        private void InsertRoomInfo(int iCarPositionBegin, int iCarPositionCount, 
            string CarPositionPrefix, string CarPositionPostfix
            , string RoomDetailID, string HouseType, string HelpInputPrefix
            , string ChargeArea, string ParentID, string AncestorID)
        {
            // The pad width is the digit count of the last number, Begin+Count-1. For Begin 1 and
            // Count 120, the width is 3, giving "001" through "120". Seven zeros are prepended
            // before the right-hand cut, so the width can be at most 8 digits.
            int NamePositionLength = (iCarPositionBegin + iCarPositionCount - 1).ToString().Length;

            for (int i = iCarPositionBegin; i < iCarPositionBegin + iCarPositionCount; i++)
            {
                string pResKind = "9";
                string pResID = ("0000000" + i.ToString()).Substring(("0000000" + i.ToString()).Length - NamePositionLength, NamePositionLength);
                // Names use the padded number, so prefix "P" with ResID "007" and an empty postfix
                // gives "P007".
                string pResName = CarPositionPrefix + pResID + CarPositionPostfix;
                string pResIcon = HouseInfo.GetIcon(pResKind, "0000000000");
                string strreturn = InsertHouseInfo(pResKind, pResID, pResName, ParentID, AncestorID, pResIcon, "0");

                string[] arr = strreturn.Split('/');
                //计算最后的HelpInput并组成SQL
                string htemp = HelpInputPrefix + "-" + pResID;
                // HelpInput is the chain plus "-" and the padded number, e.g. "A-3-05-2" and "007"
                // give "A-3-05-2-007"; every position gets BelongFloor '0' and the same detail,
                // type and charge area, and arr[0] is the new house ID.
                string strsql = "insert into CRM_RoomInfo (HouseID,BelongFloor,RoomDetailID,HouseType,HelpInput,ChargeArea) values ("
                            + arr[0] + ",'0','" + SqlText(RoomDetailID) + "','" + SqlText(HouseType) + "','" + SqlText(htemp) + "','" + SqlText(ChargeArea) + "')";


                COSystemLib.DataSource.Execute(strsql, null);
            }
        }

        /// <summary>
        /// Doubles single quotes for a quoted SQL literal; null becomes empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// A 64-bit integer passes through unchanged; anything else yields NULL, which makes the
        /// parent lookup in Page_Load match nothing.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }

    }
}
