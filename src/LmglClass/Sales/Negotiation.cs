/*
 * Registers, edits and marks as lost the sales negotiations, creating the customer record on the
 * way when needed. Client strings become Hashtables through Str2HashTable, and SalesData turns
 * their values into trimmed strings, longs, dates and SQL parameters. NegotiationAdd inserts the
 * customer if there is none, then the negotiation at Status 1, and then derives the readable codes
 * from the new identity values. SalesData is also shared by Choose and SaleControl, for single-row
 * reads and for room status moves that only happen from an expected status.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    /// <summary>
    /// 意向洽谈：Status 1 洽谈、2 选购、3 预留、4 预定、5 购买(参数 20150520)；流失时 IsCanceled 为 1
    /// 客户端串为 "键∝值§键∝值"，查询条件见 PublicFrame.FormatCondition
    /// </summary>
    public partial class Negotiation
    {
        /// <summary>
        /// Status and customer source names come from system parameters 20150520 and 20150515. The
        /// text ends with a space so "Where" can be appended.
        /// </summary>
        private const string SelectSql = @"Select a.*,c.CustomerName,c.IDType,c.IDNumber,c.Gender,c.MobilePhone,c.Phone,c.Address,
s.ParamValueName as StatusName,cs.ParamValueName as CustomerSourceName,bu.UserName as BusinessUserName,ou.UserName as OpUserName
From Lmgl_Charge_Negotiation a
Left Join Lmgl_Tenement_CustomerInfo c On c.ID=a.CustomerID
Left Join System_ParamValue s On s.ParamTypeID=20150520 And s.ParamValue=convert(varchar(10),a.Status)
Left Join System_ParamValue cs On cs.ParamTypeID=20150515 And cs.ParamValue=a.CustomerSource
Left Join System_Users bu On bu.UserID=a.BusinessUserID
Left Join System_Users ou On ou.UserID=a.OpUserID ";

        /// <summary>
        /// Each name is both a Hashtable key and a customer column, and becomes a varchar parameter
        /// "@" + name through SalesData.Params.
        /// </summary>
        private const string CustomerFields = "CustomerName,IDType,IDNumber,Gender,MobilePhone,Phone,Address";

        public DataTable NegotiationSearch(string condition)
        {
            return BusinessBase.GetTable(SelectSql + "Where 1=1" + PublicFrame.FormatCondition(condition) + " Order By a.ID Desc", null);
        }

        public Hashtable NegotiationGetOne(string ID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, SalesData.Long(ID));
            return SalesData.Row(BusinessBase.GetTable(SelectSql + "Where a.ID=@ID", p));
        }

        /// <summary>
        /// 登记洽谈；CustomerID 为空时按所填资料登记新客户(申请人)。Summary 为新洽谈的 ID
        /// </summary>
        public ReturnCode NegotiationAdd(string insert_string)
        {
            Hashtable ht = PublicFunction.Str2HashTable(insert_string);
            long customerId = SalesData.Long(ht["CustomerID"]);
            // CustomerID is 0 when it is missing, blank or not a number, and then a new customer
            // is created.
            if (customerId == 0)
            {
                if (SalesData.Str(ht["CustomerName"]) == "")
                    return new ReturnCode(-1, "请输入客户姓名");
                ParameterList pc = SalesData.Params(ht, CustomerFields);
                // The new customer gets CustomerType '11000' and is not cancelled. Its identity
                // comes from SCOPE_IDENTITY in the same batch.
                customerId = SalesData.Long(BusinessBase.GetTable(@"Insert Into Lmgl_Tenement_CustomerInfo(CustomerName,IDType,IDNumber,Gender,MobilePhone,Phone,Address,CustomerType,IsCanceled)
Values(@CustomerName,@IDType,@IDNumber,@Gender,@MobilePhone,@Phone,@Address,'11000',0)
Select SCOPE_IDENTITY() as ID", pc).Rows[0]["ID"]);
                // The customer code is built from the identity: ID 57 becomes 'KH57'.
                BusinessBase.Exec("Update Lmgl_Tenement_CustomerInfo Set CustomerID='KH'+convert(varchar(20),ID) Where ID=" + customerId, null);
            }
            // A missing BusinessDate defaults to today, inside NegotiationParams.
            ParameterList p = NegotiationParams(ht);
            p.addParameter("@CustomerID", SqlDbType.BigInt, 0, customerId);
            long id = SalesData.Long(BusinessBase.GetTable(@"Insert Into Lmgl_Charge_Negotiation(CustomerID,BusinessDate,NegotiationContent,CustomerSource,DepartmentID,PrecinctID,BusinessUserID,OpUserID,OpDate,Status,IsCanceled)
Values(@CustomerID,@BusinessDate,@NegotiationContent,@CustomerSource,@DepartmentID,@PrecinctID,@BusinessUserID,@OpUserID,getdate(),1,0)
Select SCOPE_IDENTITY() as ID", p).Rows[0]["ID"]);
            // The six rightmost characters are kept: ID 42 gives 'QT000042', while ID 1234567
            // gives 'QT234567'.
            BusinessBase.Exec("Update Lmgl_Charge_Negotiation Set BusinessID='QT'+right('000000'+convert(varchar(20),ID),6) Where ID=" + id, null);
            // Code 1 carries the new negotiation ID in its message.
            return new ReturnCode(1, id.ToString());
        }

        public ReturnCode NegotiationModify(string modify_string)
        {
            Hashtable ht = PublicFunction.Str2HashTable(modify_string);
            ParameterList p = NegotiationParams(ht);
            ParameterList pc = SalesData.Params(ht, CustomerFields);
            p.addParameter("@ID", SqlDbType.BigInt, 0, SalesData.Long(ht["ID"]));
            // The customer to update is found through the negotiation. For an unknown ID there is
            // no row, so Rows[0] throws before either update runs.
            pc.addParameter("@ID", SqlDbType.BigInt, 0, SalesData.Long(BusinessBase.GetTable("Select CustomerID From Lmgl_Charge_Negotiation Where ID=@ID", SalesData.Id(ht["ID"])).Rows[0]["CustomerID"]));
            // Status, OpUserID and IsCanceled are not changed by an edit, even though @OpUserID is
            // in the parameter list.
            BusinessBase.Exec(@"Update Lmgl_Charge_Negotiation Set BusinessDate=@BusinessDate,NegotiationContent=@NegotiationContent,CustomerSource=@CustomerSource,
DepartmentID=@DepartmentID,PrecinctID=@PrecinctID,BusinessUserID=@BusinessUserID Where ID=@ID", p);
            BusinessBase.Exec(@"Update Lmgl_Tenement_CustomerInfo Set CustomerName=@CustomerName,IDType=@IDType,IDNumber=@IDNumber,Gender=@Gender,
MobilePhone=@MobilePhone,Phone=@Phone,Address=@Address Where ID=@ID", pc);
            return new ReturnCode(1, "保存成功");
        }

        /// <summary>
        /// 流失：只有尚在洽谈(Status 1)的有效洽谈可流失
        /// </summary>
        public ReturnCode NegotiationDelete(string ID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, SalesData.Long(ID));
            // Once the negotiation has moved on to choice or beyond (Status 2 or higher), or is
            // already lost, it returns 0.
            if (BusinessBase.GetTable("Select ID From Lmgl_Charge_Negotiation Where ID=@ID And Status=1 And IsCanceled=0", p).Rows.Count == 0)
                return new ReturnCode(0, "该洽谈已不能流失");
            // Losing only sets IsCanceled; Status keeps its value.
            BusinessBase.Exec("Update Lmgl_Charge_Negotiation Set IsCanceled=1 Where ID=@ID", p);
            return new ReturnCode(1, "已流失");
        }

        public ReturnCode AddLoseReason(string id, string description)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, SalesData.Long(id));
            p.addParameter("@LoseReason", SqlDbType.VarChar, 1000, description ?? "");
            // The reason is saved on its own, with no status check. A null description is stored
            // as "". The Exec result is returned as it is.
            return BusinessBase.Exec("Update Lmgl_Charge_Negotiation Set LoseReason=@LoseReason Where ID=@ID", p);
        }

        /// <summary>
        /// 当前用户能否查看经办人 OpUserID 的洽谈：本人经办的，或有该菜单修改权的，为 "1"
        /// </summary>
        public string JudgeUserViewRight(string MenuID, string OpUserID)
        {
            // This needs a live HttpContext. The session UserID is compared as an exact string, so
            // "7" and " 7" do not match.
            if (PublicFuction.CNullToStr(HttpContext.Current.Session["UserID"]) == OpUserID)
                return "1";
            // Otherwise the Modify right on the given menu decides.
            return new AuthorizationNoMsg(MenuID).Modify ? "1" : "0";
        }

        public DataTable GetCustomerSource(string typeId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, SalesData.Long(typeId));
            // Values are ordered by OrderID, then ParamValueID.
            return BusinessBase.GetTable("Select ParamValue,ParamValueName From System_ParamValue Where ParamTypeID=@ParamTypeID Order By OrderID,ParamValueID", p);
        }

        private static ParameterList NegotiationParams(Hashtable ht)
        {
            // Both text fields become trimmed varchar(2000) parameters; a missing key gives "".
            ParameterList p = SalesData.Params(ht, "NegotiationContent,CustomerSource");
            p.addParameter("@BusinessDate", SqlDbType.DateTime, 0, SalesData.Date(ht["BusinessDate"]) ?? DateTime.Today);
            // A missing or non-numeric ID is passed as 0, not NULL.
            foreach (string k in new[] { "DepartmentID", "PrecinctID", "BusinessUserID", "OpUserID" })
                p.addParameter("@" + k, SqlDbType.BigInt, 0, SalesData.Long(ht[k]));
            return p;
        }
    }

    /// <summary>
    /// 销售各类共用的取值
    /// </summary>
    internal static class SalesData
    {
        public static string Str(object o)
        {
            // Trimming lets " 5 " parse as a number or a date in the methods below.
            return PublicFuction.CNullToStr(o).Trim();
        }

        public static long Long(object o)
        {
            long l;
            decimal d;
            string s = Str(o);
            // "12" gives 12; "12.7" fails long parsing and is truncated from decimal to 12; "" or
            // "abc" give 0. A number beyond the long range parses as a decimal and then throws
            // OverflowException on the cast.
            return long.TryParse(s, out l) ? l : decimal.TryParse(s, out d) ? (long)d : 0;
        }

        public static object Date(object o)
        {
            DateTime d;
            // The result is a boxed DateTime, or null when the text is blank or unparseable, so
            // callers can pass it straight to a parameter or apply ??. Parsing follows the current
            // culture.
            return DateTime.TryParse(Str(o), out d) ? (object)d : null;
        }

        public static ParameterList Params(Hashtable ht, string textFields)
        {
            ParameterList p = new ParameterList();
            // A missing key gives an empty string, not NULL.
            foreach (string k in textFields.Split(','))
                p.addParameter("@" + k, SqlDbType.VarChar, 2000, Str(ht[k]));
            return p;
        }

        public static ParameterList Id(object id)
        {
            ParameterList p = new ParameterList();
            // An ID that cannot be parsed binds as 0, which matches no identity row.
            p.addParameter("@ID", SqlDbType.BigInt, 0, Long(id));
            return p;
        }

        /// <summary>
        /// 首行各列(日期为 yyyy-MM-dd HH:mm，零点的为 yyyy-MM-dd)
        /// </summary>
        public static Hashtable Row(DataTable dt)
        {
            Hashtable ht = new Hashtable();
            if (dt.Rows.Count == 0)
                return ht;
            foreach (DataColumn c in dt.Columns)
            {
                object v = dt.Rows[0][c];
                // A value at exactly midnight shows only the date; any other time adds hours and
                // minutes. Other values become strings.
                if (v is DateTime)
                    ht[c.ColumnName] = ((DateTime)v).ToString(((DateTime)v).TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm");
                else
                    ht[c.ColumnName] = PublicFuction.CNullToStr(v);
            }
            return ht;
        }

        /// <summary>
        /// 墓位当前状态码
        /// </summary>
        public static string RoomStatus(long houseId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
            DataTable dt = BusinessBase.GetTable("Select RoomStatus From CRM_RoomInfo Where HouseID=@HouseID", p);
            // An unknown house gives "", which never equals a status code.
            return dt.Rows.Count > 0 ? Str(dt.Rows[0]["RoomStatus"]) : "";
        }

        public static void SetRoomStatus(long houseId, string from, string to)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
            p.addParameter("@From", SqlDbType.VarChar, 10, from);
            p.addParameter("@To", SqlDbType.VarChar, 10, to);
            // This is a compare-and-set: the room changes only if its current status equals from.
            // Otherwise nothing happens, and the caller is not told.
            BusinessBase.Exec("Update CRM_RoomInfo Set RoomStatus=@To Where HouseID=@HouseID And RoomStatus=@From", p);
        }
    }
}
