/*
 * Serves the customer archive: a filtered list of non-cancelled customers, stepping to the next or
 * previous record in that list, one customer's fields as a prefixed Hashtable, and the
 * negotiations the customer takes part in. Paging runs the full list query again and searches it
 * for the current ID. Its order therefore always follows the list's ID-descending sort and the
 * same condition string.
 */
using System;
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.CustomerService
{
    /// <summary>
    /// 客户档案：客户(申请人、买受人、使用人)的查询、详细信息与其洽谈(含作为买受人或使用人的合同)
    /// </summary>
    public class CustomerManage
    {
        private static ParameterList Id(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return p;
        }

        /// <summary>客户列表，条件为 a_字段_类型_运算符_值§</summary>
        public DataTable GetCustomerList(string condition)
        {
            // The condition is expanded by PublicFrame.FormatCondition and placed after the
            // cancellation filter and before the ordering; dates are cut to yyyy-MM-dd.
            return BusinessBase.GetTable(@"Select a.ID,a.CustomerName,a.CustomerType,convert(varchar(10),a.Birthday,120) As Birthday,a.Gender,a.MailAddress,a.MobilePhone,a.Email,
convert(varchar(10),a.OperatorDate,120) As OperatorDate,a.Summary From Lmgl_Tenement_CustomerInfo a Where IsNull(a.IsCanceled,0)=0" + PublicFrame.FormatCondition(condition) + " Order By a.ID Desc", null);
        }

        /// <summary>同一查询中当前客户的前一个或后一个客户 "ID,类型"；已到头时为空</summary>
        public string GetNextPrevPageNum(string condition, bool isPrev, string curId)
        {
            DataTable dt = GetCustomerList(condition);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["ID"].ToString() != curId)
                    continue;
                // Because the list is ID descending, "previous" (i-1) is the higher ID. For
                // example, IDs 9, 7, 4 with current 7 give 9 as previous and 4 as next, and an
                // unknown curId falls through to an empty string.
                int k = isPrev ? i - 1 : i + 1;
                return k < 0 || k >= dt.Rows.Count ? string.Empty : dt.Rows[k]["ID"] + "," + dt.Rows[k]["CustomerType"];
            }
            return string.Empty;
        }

        /// <summary>客户字段以 c 开头，使用人(type 含使用人位)的字段以 cu 开头</summary>
        public Hashtable GetCustomerDetail(int id, string type)
        {
            Hashtable ht = new Hashtable();
            DataTable dt = BusinessBase.GetTable("Select * From Lmgl_Tenement_CustomerInfo Where ID=@ID", Id(id));
            if (dt.Rows.Count == 0)
                return ht;
            foreach (DataColumn c in dt.Columns)
                ht["c" + c.ColumnName] = Text(dt.Rows[0][c]);
            // Only the third character of type is tested; for example, "001" loads the user
            // record, while null, "1" or "10" skip it. Only the first user row is copied.
            if ((type ?? "").Length > 2 && type[2] == '1')
            {
                DataTable u = BusinessBase.GetTable("Select * From Lmgl_Tenement_CustomerUserInfo Where CustomerID=@ID", Id(id));
                if (u.Rows.Count > 0)
                    foreach (DataColumn c in u.Columns)
                        ht["cu" + c.ColumnName] = Text(u.Rows[0][c]);
            }
            return ht;
        }

        private static string Text(object v)
        {
            // DateTime values become yyyy-MM-dd strings; every other value goes through
            // CNullToStr.
            return v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : PublicFuction.CNullToStr(v);
        }

        /// <summary>客户作为申请人、买受人或使用人的洽谈：ID, BusinessID, CustomerName, BusinessDate, OpName</summary>
        public DataTable GetCustomerNegotiation(int id)
        {
            // The three OR branches match the customer as applicant, as buyer on a non-cancelled
            // contract, or as a listed user. The IN subqueries filter rows without joining, so a
            // negotiation matched by several branches isn't repeated by them.
            return BusinessBase.GetTable(@"Select n.ID,n.BusinessID,c.CustomerName,convert(varchar(10),n.BusinessDate,120) As BusinessDate,u.UserName As OpName
From Lmgl_Charge_Negotiation n Left Join Lmgl_Tenement_CustomerInfo c On c.ID=n.CustomerID Left Join System_Users u On u.UserID=n.OpUserID
Where n.CustomerID=@ID Or n.ID In (Select NegotiationID From Lmgl_Charge_TombBuy Where CustomerID=@ID And IsCanceled=0)
Or n.ID In (Select NegotiationID From Lmgl_Charge_NegotiationCustomerUser Where CustomerUserID=@ID) Order By n.ID Desc", Id(id));
        }
    }
}
