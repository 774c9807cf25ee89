/*
 * Answers operator-permission questions for the member centre using the session passed in. The
 * super-operator check delegates to PublicFrame, and the granted-houses method builds a SQL
 * fragment that callers append to queries aliasing houses as x.
 */
using System.Data;
using System.Web.SessionState;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.MemberCS
{
    /// <summary>
    /// 会员中心的操作员权限：超级操作员(同 PublicFrame 的)不受会所、房产授权限制
    /// </summary>
    public partial class MemberTools
    {
        /// <summary>
        /// The session comes from the constructor and is read for UserID in each call.
        /// </summary>
        private HttpSessionState Session;

        public MemberTools(HttpSessionState Session)
        {
            this.Session = Session;
        }

        public bool IsSuperOperator()
        {
            return new PublicFrame(Session).IsSuperOperator();
        }

        /// <summary>
        /// 授给当前操作员的房产(CRM_OperatorHouse)及其下级的条件，对 x.HouseID；没有授权时为空串
        /// </summary>
        public string GetGrantedRoomsQueryCondition()
        {
            long userId = PublicFuction.CNullToInt64(Session["UserID"]);
            DataTable dt = new DataTable();
            // This only tests whether any grant row exists; without one, the empty string lets
            // callers append no restriction.
            DataSource.Query("Select Top 1 HouseID From CRM_OperatorHouse Where OperatorCode='" + userId + "'", null, dt);
            if (dt.Rows.Count == 0)
                return string.Empty;
            // Matches a granted house itself, or any house whose AncestorID chain contains "|id|"
            // of a granted house, which means its descendants.
            return "x.HouseID in (Select h.ID From CRM_HouseInfo h Join CRM_OperatorHouse o On o.OperatorCode='" + userId
                + "' And (h.ID=o.HouseID Or h.AncestorID Like '%|'+Convert(varchar(20),o.HouseID)+'|%'))";
        }
    }
}
