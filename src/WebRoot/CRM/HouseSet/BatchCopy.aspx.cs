/*
 * Copies one node of the CRM_HouseInfo tree, with its whole subtree, to a new node beside it under
 * the same parent, then writes a client script call reporting the outcome. Page_Load reads the
 * source row into the page fields, inserts the renamed root through InsertHouseInfo, copies the
 * root's room or precinct rows, and hands each child to copyTreeItem, which recurses depth first.
 * InsertHouseInfo reads SourceResName and DestResName from the page fields, so those must be set
 * before any insert. Any exception thrown inside Page_Load's try ends up as an ExecuteError call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using WyglClass.House;

namespace WebRoot.CRM.HouseSet
{
    public class BatchCopy : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;
        /// <summary>
        /// Used only in InsertHouseInfo, where every whole "-&gt;"-separated segment of a copied
        /// HouseName equal to this name is replaced by DestResName.
        /// </summary>
        protected string SourceID = string.Empty; //复制的来源ID
        protected string SourceResName = string.Empty; //复制的来源Name  拿来做替换
        protected string ResKind = string.Empty;
        protected string ResIcon = string.Empty;
        protected string OrderID = string.Empty;
        protected string ResComment = string.Empty;
        protected string HouseName = string.Empty;
        protected string DepartmentID = string.Empty;
        /// <summary>
        /// Default when no source row is found; the query itself also substitutes the same ten-zero
        /// string when the source has no CRM_RoomInfo row.
        /// </summary>
        protected string RoomStatus = "0000000000";

        protected string SourceResID = string.Empty;
        protected string ParentID = string.Empty;
        protected string AncestorID = string.Empty;

        protected string DestResID = string.Empty; //复制的目标ID
        protected string DestResName = string.Empty;
        /// <summary>
        /// ID of the newly inserted root copy, kept so the final query can build the path the
        /// client uses to locate it.
        /// </summary>
        protected string FirstItemID = string.Empty;
        private void Page_Load(object sender, System.EventArgs e)
        {
            string strsql = string.Empty;
            string strreturn = string.Empty;

            try
            {
                SourceID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["SourceID"]);

                // The left join keeps the source row even without a room record; SqlNumber turns a
                // non-numeric SourceID into NULL, so the query then returns no rows and the fields
                // keep their empty defaults.
                strsql = "select a.*,isnull(b.RoomStatus,'0000000000') RoomStatus from CRM_HouseInfo a left join CRM_RoomInfo b on a.ID=b.HouseID where a.ID = " + SqlNumber(SourceID);
                DataTable dt = new DataTable();
                COSystemLib.DataSource.Query(strsql, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    ResKind = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["ResKind"]);
                    SourceResID = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["ResID"]);
                    SourceResName = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["ResName"]);
                    ParentID = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["ParentID"]);
                    AncestorID = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["AncestorID"]);
                    RoomStatus = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["RoomStatus"]);
                    // Only the root copy gets a freshly computed icon; copied descendants keep the
                    // ResIcon stored on their source rows.
                    ResIcon = HouseInfo.GetIcon(ResKind, RoomStatus);
                    OrderID = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["OrderID"]);
                    ResComment = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["ResComment"]);
                    HouseName = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["HouseName"]);
                    DepartmentID = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["DepartmentID"]);
                }

                DestResID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["DestResID"]);
                DestResName = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["DestResName"]);

                // The root copy takes the destination ResID and ResName from the query string but
                // keeps the source's parent, AncestorID, order and department, so it lands as a
                // sibling of the source; the result has the form "newID/AncestorID".
                strreturn = InsertHouseInfo(ResKind, DestResID, DestResName, ParentID, AncestorID, ResIcon, OrderID, ResComment, HouseName, DepartmentID);

                string[] arr = strreturn.Split('/');
                string pItemID = arr[0];
                //准备第一个子结点和第一个父结点的编号
                FirstItemID = pItemID.Clone() as string;

                // Room records are copied only for kinds 5, 6, 7, 8, 9 and 13, and precinct
                // attributes only for kind 1; copyTreeItem repeats the room-kind test for
                // descendants but never copies precinct attributes.
                if (ResKind.Equals("5") || ResKind.Equals("6") || ResKind.Equals("7") || ResKind.Equals("8") || ResKind.Equals("9") || ResKind.Equals("13"))
                {
                    InsertRoomInfo(SourceID, pItemID);
                }
                else if (ResKind.Equals("1")) //小区还要增加空间的权限
                {
                    InsertPrecinctInfo(SourceID, pItemID);
                }
               
                //***********处理它的子结点部份了***********************************
                DataTable dtItem = queryChildren(SourceID);
                // Children are looked up under the source ID, while arr[1], the new root's
                // AncestorID (equal to the source's), is passed as the ancestry their copies
                // extend.
                if (dtItem != null && dtItem.Rows.Count > 0)
                {
                    for (int i = 0; i < dtItem.Rows.Count; i++)
                    {
                        string itemId = dtItem.Rows[i]["ID"].ToString();
                        copyTreeItem(itemId, pItemID, arr[1]);
                    }
                }

                //现在返回一个结点的ID用来定位
                strsql = "select substring(AncestorID,4,len(AncestorID)-2) + convert(varchar(20),ID) AncestorID from CRM_HouseInfo\r\n"
                    + "where ID = " + SqlNumber(FirstItemID);
                // The query above drops the leading "|0|" from the copy's AncestorID and appends
                // its ID: substring from position 4 of "|0|12|" (length 6) yields "12|", giving
                // "12|57" for new ID 57, while a root-level "|0|" gives just "57".
                dt = new DataTable();
                COSystemLib.DataSource.Query(strsql, null, dt);
                string pAncestorID = string.Empty;
                if (dt.Rows.Count > 0)
                {
                    pAncestorID = dt.Rows[0][0].ToString();
                }

                // The path is passed to ExecuteSuccess inside a single-quoted script literal.
                jsHolder.Controls.Add(new LiteralControl("ExecuteSuccess('" + pAncestorID + "')"));
            }
            catch (Exception ex)
            {
                // Quote characters are removed so the message cannot close the single-quoted
                // literal it is written into.
                strreturn = ex.Message.Replace("'","").Replace("\"","");
                jsHolder.Controls.Add(new LiteralControl("ExecuteError('" + strreturn + "')"));
            }
        }

        /// <summary>
        /// Copies one descendant under its new parent and then recurses into that descendant's
        /// original children, so the subtree is rebuilt depth first in the order queryChildren
        /// returns rows. ItemId is the source row, ParentId the new parent's ID, and
        /// ParentAncestorId the new parent's own AncestorID.
        /// </summary>
        private void copyTreeItem(string ItemId, string ParentId, string ParentAncestorId)
        {
            DataTable dtItemInfo = queryItemInfo(ItemId);
            // If queryItemInfo returns no row, Rows[0] throws and the copy stops through
            // Page_Load's catch.
            string pResKind = dtItemInfo.Rows[0]["ResKind"].ToString();
            string pResID = dtItemInfo.Rows[0]["ResID"].ToString();
            string pResName = dtItemInfo.Rows[0]["ResName"].ToString();
            string pResIcon = dtItemInfo.Rows[0]["ResIcon"].ToString();
            string pOrderID = dtItemInfo.Rows[0]["OrderID"].ToString();
            string pResComment = dtItemInfo.Rows[0]["ResComment"].ToString();
            string pHouseName = dtItemInfo.Rows[0]["HouseName"].ToString();
            string pDepartMentID = dtItemInfo.Rows[0]["DepartmentID"].ToString();
            // Dropping the trailing "|" before appending avoids a doubled separator: parent
            // AncestorID "|0|12|" with new parent ID 57 becomes "|0|12" + "|57|" = "|0|12|57|".
            ParentAncestorId = ParentAncestorId.Substring(0, ParentAncestorId.Length - 1);
            string sAncestorId = ParentAncestorId + "|" + ParentId + "|";

            // Descendants keep their own ResID and ResName; only their HouseName gets the
            // root-name substitution inside InsertHouseInfo.
            string strreturn = InsertHouseInfo(pResKind, pResID, pResName
                , ParentId, sAncestorId, pResIcon, pOrderID, pResComment, pHouseName, pDepartMentID);

            string[] arr = strreturn.Split('/');
            if (pResKind.Equals("5") || pResKind.Equals("6") || pResKind.Equals("7") || pResKind.Equals("8") || pResKind.Equals("9") || pResKind.Equals("13"))
            {
                InsertRoomInfo(ItemId, arr[0]);
            }

            //然后看下级
            DataTable dtItem = queryChildren(ItemId);

            if (dtItem == null || dtItem.Rows == null || dtItem.Rows.Count == 0)
            {
                //无子结点
            }
            else
            {
                for (int i = 0; i < dtItem.Rows.Count; i++)
                {
                    string sItemId = dtItem.Rows[i]["ID"].ToString();
                    // arr[1] is this copy's AncestorID, which the recursive call extends with
                    // arr[0] for the grandchildren.
                    copyTreeItem(sItemId, arr[0], arr[1]);
                }
            }
        }
        private DataTable queryItemInfo(string ItemId)
        {
            DataTable dt = new DataTable();

            string strsql = "select * from CRM_HouseInfo where ID = " + SqlNumber(ItemId);
            COSystemLib.DataSource.Query(strsql, null, dt);

            return dt;
        }
        /// <summary>
        /// Returns direct children only, selected by ParentID; a non-numeric ID becomes NULL and
        /// matches nothing, so the caller sees an empty table.
        /// </summary>
        private DataTable queryChildren(string ItemId)
        {
            DataTable dt = new DataTable();

            //这里要得到父节点编号
            string strsql = "select * from CRM_HouseInfo where ParentID = " + SqlNumber(ItemId);
            COSystemLib.DataSource.Query(strsql, null, dt);
            
            return dt;
        }

        /// <summary>
        /// Shared by the root copy and every descendant; any failure is rethrown as a new Exception
        /// that carries only the original message up to Page_Load.
        /// </summary>
        private string InsertHouseInfo(string pResKind,
                                        string pResID,
                                        string pResName,
                                        string pParentID,
                                        string pAncestorID,
                                        string pResIcon,
                                        string pOrderID,
                                        string pResComment,
                                        string pHouseName,
                                        string pDepartMentID)
        {
            try
            {
                // Wrapping in "->" limits the replacement to whole path segments: "A->B->C" with
                // source name "B" and destination "X" becomes "->A->X->C->", and cutting two
                // characters from each end gives "A->X->C".
                pHouseName = ("->" + pHouseName + "->").Replace("->" + SourceResName + "->", "->" + DestResName + "->");
                pHouseName = pHouseName.Substring(2, pHouseName.Length - 4);

                // The new row's OrderStr is the parent's OrderStr plus the order number padded to
                // five digits and a "|": parent "|00001|" with OrderID "12" gives "|00001|00012|";
                // when the parent has no OrderStr it starts fresh as "|00012|".
                string strsql = "declare @OrderStr varchar(100) \n"
                     + " select @OrderStr=OrderStr from CRM_HouseInfo where ID=" + pParentID + " \n"
                     + " select @OrderStr=isnull(@OrderStr+right('0000'+'" + SqlText(pOrderID) + "',5)+'|','|'+right('0000'+'" + SqlText(pOrderID) + "',5)+'|') \n"
                     + "insert into CRM_HouseInfo (ResKind, ResID, ResName, ParentID, AncestorID,ResIcon,OrderID,ResComment,OrderStr,HouseName,DepartMentID) values ('" + SqlText(pResKind) + "','" + SqlText(pResID) + "','" + SqlText(pResName) + "'," + pParentID + ",'" + SqlText(pAncestorID) + "','" + SqlText(pResIcon) + "','" + SqlText(pOrderID) + "','" + SqlText(pResComment) + "',@OrderStr,'" + SqlText(pHouseName) + "','" + SqlText(pDepartMentID) + "')";

                ReturnCode rc = DataSource.Execute(strsql, null);

                // A negative code from Execute is reported as a clash of the new number and name
                // with existing ones, and stops the whole copy.
                if (rc.Code < 0)
                {
                    throw new Exception("对象编号和名称和原有的冲突！");
                }

                System.Data.DataTable dtHouseInfo = new System.Data.DataTable();
                strsql = "select Max(ID) from CRM_HouseInfo where ParentID = " + pParentID + " and ResID = '" + SqlText(pResID) + "' and ResName = '" + SqlText(pResName) + "' and AncestorID = '" + SqlText(pAncestorID) + "'";
                COSystemLib.DataSource.Query(strsql, null, dtHouseInfo);

                // The new ID is read as the newest row with this parent, number, name and
                // ancestry. The value returned has the form "newID/AncestorID".
                return dtHouseInfo.Rows[0][0].ToString() + "/" + pAncestorID;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Duplicates every CRM_RoomInfo row of the source for the new house ID, keeping floor,
        /// detail, type, owner type and charge area but resetting RoomStatus to the ten-zero
        /// default; a source without room rows inserts nothing.
        /// </summary>
        private void InsertRoomInfo(string pSourceID, string pHouseID)
        {
            string strsql = "insert into CRM_RoomInfo(HouseID,BelongFloor,RoomDetailID,HouseType,OwnerType,RoomStatus, ChargeArea) \n"
                    + "select " + pHouseID + ",BelongFloor,RoomDetailID,HouseType,OwnerType,'0000000000', ChargeArea from CRM_RoomInfo where HouseID=" + SqlNumber(pSourceID);

            DataSource.Execute(strsql, null);
        }

        /// <summary>
        /// Copies the source's Wygl_Res_Precinct attribute rows to the new house and adds a
        /// CRM_OperatorHouse row for operator code '1' with AncestorID "|0|", both in one batch.
        /// </summary>
        private void InsertPrecinctInfo(string pSourceID, string pHouseID)
        {
            //复制小区的属性表
            string strsql = "insert into Wygl_Res_Precinct(HouseID,Address,ZipCode,LandArea,BuildingArea,GreenArea, GreenRate,SumPopulation,SumLocal,SumOutlander,RectorID,Developer,Builder) \n"
                + "select " + pHouseID + ",Address,ZipCode,LandArea,BuildingArea,GreenArea, GreenRate,SumPopulation,SumLocal,SumOutlander,RectorID,Developer,Builder from Wygl_Res_Precinct where HouseID=" + SqlNumber(pSourceID) + "\n";
            strsql += "insert into CRM_OperatorHouse (OperatorCode, HouseID, AncestorID) values ('1', " + pHouseID + ", '|0|')\n"; //添加小区后默认将小区赋予自己的权限
            DataSource.Execute(strsql, null);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit between quotes in a SQL literal; null becomes
        /// empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// A value that parses as a 64-bit integer comes back as that number, e.g. "42" stays "42",
        /// while anything else, such as "4a", becomes the literal NULL, so an "ID = NULL"
        /// comparison selects no rows.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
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
    }
}
