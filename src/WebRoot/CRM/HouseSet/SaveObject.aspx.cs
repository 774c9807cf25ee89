/*
 * Saves one node of the house tree posted by a form and answers with a script call placed in
 * jsHolder. Save updates an existing CRM_HouseInfo row or inserts one under its parent, then hands
 * the id to SaveRoom for room kinds or to SavePrecinct for kind "1". All SQL goes through Query
 * and Execute, which pass name/value pairs as VarChar parameters. Any exception, including a
 * failed Execute, ends in ExecuteError.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using COSystemLib;
using COSystemLib.Base;
using WyglClass.House;

namespace WebRoot.CRM.HouseSet
{
    /// <summary>
    /// 保存 NewObject 的表单：HouseID 有值为修改，否则在 ParentID 下新建 ResKind 类的节点；
    /// 房间类另存房间属性，小区另存档案(P_ 各项)与管理员的授权；回答 ExecuteSuccess(编号) 或 ExecuteError(原因)
    /// </summary>
    public class SaveObject : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;

        private void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string id = Save();
                jsHolder.Controls.Add(new LiteralControl("ExecuteSuccess('" + id + "');"));
            }
            catch (Exception ex)
            {
                // Quotes, CR and LF are removed so the message can neither end the single-quoted
                // script string nor break it across lines.
                jsHolder.Controls.Add(new LiteralControl("ExecuteError('" + ex.Message.Replace("'", "").Replace("\r", "").Replace("\n", "") + "');"));
            }
        }

        private string Save()
        {
            HouseInfo house = new HouseInfo();
            // For an edit only HouseID counts; ParentID and ResKind are then reread from the
            // stored row.
            string id = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
            string parentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
            string kind = PublicFuction.CNullToStr(Request.QueryString["ResKind"]);
            string name = Form("sResName");
            if (id.Length > 0)
            {
                // If no row has this ID, Rows[0] throws and the page answers with ExecuteError.
                DataTable old = Query("select ParentID, ResKind, HouseName from CRM_HouseInfo where ID=@ID", "@ID", id);
                parentID = PublicFuction.CNullToStr(old.Rows[0]["ParentID"]);
                kind = PublicFuction.CNullToStr(old.Rows[0]["ResKind"]);
                string houseName = house.GetHouseName(kind, parentID, name);
                // The second statement renames every descendant (AncestorID contains |ID|) by
                // swapping the old name's prefix: old "A栋", new "B栋", child "A栋101" gives "B栋101".
                // DepartmentID changes only for kind '1'.
                Execute(@"update CRM_HouseInfo set ResID=@ResID, ResName=@ResName, OrderID=@OrderID, ResComment=@ResComment, HouseName=@HouseName,
DepartmentID=case when @Kind='1' then @DepartmentID else DepartmentID end where ID=@ID
update CRM_HouseInfo set HouseName=@HouseName+substring(HouseName,len(@OldName)+1,1000) where AncestorID like '%|'+@ID+'|%'",
                    "@ResID", Form("sResID"), "@ResName", name, "@OrderID", PublicFuction.CStrToInt(Form("iOrderID")).ToString(), "@ResComment", Form("sResComment"),
                    "@HouseName", houseName, "@Kind", kind, "@DepartmentID", PublicFuction.CStrToInt64(Form("sDepartMentID")).ToString(), "@ID", id,
                    "@OldName", PublicFuction.CNullToStr(old.Rows[0]["HouseName"]));
            }
            else
            {
                // A top node gets "|0|"; otherwise the parent's id and a bar are appended to
                // GetAncestorID's result, so "|0|5|" for parent 12 gives "|0|5|12|".
                string ancestorID = parentID == "0" || parentID.Length == 0 ? "|0|" : house.GetAncestorID(parentID) + parentID + "|";
                string orderID = PublicFuction.CStrToInt(Form("iOrderID")).ToString();
                // OrderStr extends the parent's value ("|" when the parent has none) by OrderID
                // padded to five digits: parent "|00001|" with OrderID 3 gives "|00001|00003|".
                // SCOPE_IDENTITY returns the new row's id.
                id = PublicFuction.CNullToStr(Query(@"declare @OrderStr varchar(100)
select @OrderStr=OrderStr from CRM_HouseInfo where ID=@ParentID
select @OrderStr=isnull(@OrderStr,'|')+right('0000'+@OrderID,5)+'|'
insert into CRM_HouseInfo (ResKind, ResID, ResName, ParentID, AncestorID, ResIcon, OrderID, ResComment, OrderStr, HouseName, DepartmentID)
values (@Kind, @ResID, @ResName, @ParentID, @AncestorID, @ResIcon, @OrderID, @ResComment, @OrderStr, @HouseName, @DepartmentID)
select SCOPE_IDENTITY()",
                    "@Kind", kind, "@ResID", Form("sResID"), "@ResName", name, "@ParentID", PublicFuction.CStrToInt64(parentID).ToString(), "@AncestorID", ancestorID,
                    "@ResIcon", HouseInfo.GetIcon(kind, "0000000000"), "@OrderID", orderID, "@ResComment", Form("sResComment"),
                    "@HouseName", house.GetHouseName(kind, parentID, name), "@DepartmentID", PublicFuction.CStrToInt64(Form("sDepartMentID")).ToString()).Rows[0][0]);
                // A new precinct also gets a CRM_OperatorHouse row for operator code '1'.
                if (kind == "1")
                    Execute("insert into CRM_OperatorHouse (OperatorCode, HouseID, AncestorID) values ('1', @ID, '|0|')", "@ID", id);
            }
            // Kinds match whole items, so "13" is a room kind but "1" is not and goes to the
            // precinct branch.
            if ("5,6,7,8,9,13,o".Split(',').Contains(kind))
                SaveRoom(id);
            else if (kind == "1")
                SavePrecinct(id);
            return id;
        }

        private void SaveRoom(string id)
        {
            // IsFitmentOver wins over IsFitment: "2", then "1", else "0".
            string fitment = Form("IsFitmentOver").Length > 0 ? "2" : Form("IsFitment").Length > 0 ? "1" : "0";
            // Sales, empty, fitment, moved in, rent and stop, then four zeros; IsSales, IsFitment
            // and IsMoveIn set give "1011000000".
            string status = Flag("IsSales") + Flag("IsEmpty") + fitment + Flag("IsMoveIn") + Flag("IsRent") + Flag("IsStop") + "0000";
            Execute("if not exists (select 1 from CRM_RoomInfo where HouseID=@ID) insert into CRM_RoomInfo (HouseID) values (@ID)", "@ID", id);
            // Runs while CRM_RoomInfo still holds the previous values.
            new CRM_RoomInfoChangeDetail().Record(id, PublicFuction.CStrToDec(Form("sChargeArea")), PublicFuction.CStrToDec(Form("sFloorSpace")), PublicFuction.CStrToDec(Form("sChargeAreaSecond")));
            Execute(@"update CRM_RoomInfo set BelongFloor=@BelongFloor, RoomDetailID=@RoomDetailID, ChargeArea=@ChargeArea, ChargeAreaSecond=@ChargeAreaSecond,
FloorSpace=@FloorSpace, HouseType=@HouseType, HouseKind=@HouseKind, HelpInput=@HelpInput, DoupBeginDate=@DoupBeginDate, DoupEndDate=@DoupEndDate,
RoomStatus=@RoomStatus where HouseID=@ID",
                "@ID", id, "@BelongFloor", Form("sBelongFloor"), "@RoomDetailID", Nullable(Form("sRoomDetailID")), "@ChargeArea", Number("sChargeArea"),
                "@ChargeAreaSecond", Number("sChargeAreaSecond"), "@FloorSpace", Number("sFloorSpace"), "@HouseType", Form("sHouseType"),
                "@HouseKind", Form("sHouseKind"), "@HelpInput", Form("sHelpInput"), "@DoupBeginDate", Nullable(Form("sDoupBeginDate")),
                "@DoupEndDate", Nullable(Form("sDoupEndDate")), "@RoomStatus", status);
        }

        private void SavePrecinct(string id)
        {
            Execute("if not exists (select 1 from Wygl_Res_Precinct where HouseID=@ID) insert into Wygl_Res_Precinct (HouseID) values (@ID)", "@ID", id);
            // Where 1=0 returns no rows, only the table's columns, which limit the names a P_
            // field may write.
            DataTable columns = Query("select * from Wygl_Res_Precinct where 1=0", "@x", "");
            foreach (string key in Request.Form.AllKeys)
            {
                if (key == null || !key.StartsWith("P_"))
                    continue;
                // "P_Area" writes column Area; only P_PrecinctPropertyType maps to a different
                // name.
                string column = key == "P_PrecinctPropertyType" ? "PropertyType" : key.Substring(2);
                if (!columns.Columns.Contains(column))
                    continue;
                string value = Form(key);
                if (column == "CostInfo")
                    value = value.Replace("\r\n", "@");
                // The column name comes from the schema, not the request; lookups ignore case, so
                // ColumnName gives the table's own spelling.
                Execute("update Wygl_Res_Precinct set " + columns.Columns[column].ColumnName + "=@V where HouseID=@ID", "@V", Nullable(value), "@ID", id);
            }
        }

        private string Form(string name)
        {
            // Every read is trimmed, so a field holding only spaces counts as empty for Flag and
            // Nullable.
            return PublicFuction.CNullToStr(Request.Form[name]).Trim();
        }

        private string Flag(string name)
        {
            return Form(name).Length > 0 ? "1" : "0";
        }

        private string Number(string name)
        {
            // The invariant culture keeps '.' as the decimal point in the VarChar parameter.
            return PublicFuction.CStrToDec(Form(name)).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static object Nullable(string value)
        {
            // Empty text becomes DBNull, so optional ids and dates are stored as NULL.
            return value.Length > 0 ? (object)value : DBNull.Value;
        }

        private static DataTable Query(string sql, params object[] nameValues)
        {
            DataTable dt = new DataTable();
            DataSource.Query(sql, Params(nameValues), dt);
            return dt;
        }

        private static void Execute(string sql, params object[] nameValues)
        {
            ReturnCode rc = DataSource.Execute(sql, Params(nameValues));
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
        }

        private static ParameterList Params(object[] nameValues)
        {
            ParameterList p = new ParameterList();
            // Arguments alternate name and value.
            for (int i = 0; i < nameValues.Length; i += 2)
                p.addParameter((string)nameValues[i], SqlDbType.VarChar, 0, nameValues[i + 1]);
            return p;
        }

        override protected void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(this.Page_Load);
            base.OnInit(e);
        }
    }
}
