/*
 * Lists, for the current user, up to seven purchase records that are awaiting payment and due soon
 * or overdue. drawTable builds a T-SQL batch in the same shape as the expiry reminder: it reads
 * the day window for WakeType 18, narrows results by the user's view right on menu 201520, and
 * runs the final select through exec. Each row links to the client function ViewTombBuy and shows
 * the due date.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Serialization;
using AjaxPro;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement {
    /// <summary>
    /// 业务消息提醒-待收款
    /// </summary>
    public class ReminderPayment : BasePage {
        protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
        protected System.Web.UI.HtmlControls.HtmlForm From1;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        protected void Page_Load(object sender, EventArgs e) {
            // Rows are built only on the first request.
            if (!IsPostBack) {
                drawTable();
            }
        }
        //页面的table
        private void drawTable() {

            #region 待收款
            // BeforeDays for WakeType 18 is the warning window in days. ViewRight is the minimum
            // across the user's roles, or 0 if the user has none.
            string querybulid = "declare @BeforeDays int \r\n" +
            "select @BeforeDays = BeforeDays from system_wakeSetup where WakeType = 18 \r\n" +
          "declare @ViewRight tinyint \r\n" +
          "select @ViewRight = isnull(min(ViewRight),0) from System_RoleRight where MenuID = '201520' \r\n" +
                                   "and RoleID in (select RoleID from System_RoleUser where UserID = @UserID) \r\n" +
          "declare @Condition varchar(8000) \r\n" +
          "select @Condition = ' ' \r\n";
          // ViewRight 2 limits results to the user's own records and 1 to operators who share any
          // of the user's departments; other values add no condition.
          querybulid = querybulid + "declare @sql varchar(8000) \r\n" +
          "select @sql = '' \r\n" +
          "if (@ViewRight = 2) --查看本人的权限 \r\n" +
          "begin \r\n" +
          "  select @Condition = @Condition + ' and a.OpUserID = " ;
                querybulid = querybulid + "'+convert(varchar(20),@UserID)+' ' \r\n" + 
        "end \r\n"+
          "else if(@ViewRight = 1) --查看本部门的权限 \r\n" +
          "begin \r\n " +
          "select @Condition = @Condition + ' and a.OpUserID in  \r\n" +
                          "\t\t\t\t\t\t(select UserID from system_users where DepartmentID in  \r\n" +
                          "\t\t\t\t\t\t\t(select DepartmentID from system_users where UserID = ";
        querybulid = querybulid + "'+convert(varchar(20),@UserID)+' \r\n" +
                            "\t\t\t\t\t\t\tunion select DepartmentID from system_userdepartment where UserID = ";
        querybulid = querybulid + "'+convert(varchar(20),@UserID)+' \r\n" +
                                                              "\t\t\t\t\t\t\t) \r\n" +
                              "\t\t\t\t\t\t)'\r\n";
         // A record qualifies when it is not cancelled, not reserved, has IsSubmitCheck 2 and has
         // IsPaid below 2. DATEDIFF counts days: with BeforeDays 3, a due date 2 days ahead gives
         // 2 and is listed, and overdue dates give negative values and are listed as well.
         querybulid = querybulid + "end \r\n" +
         "set @sql = 'select top 7 a.ID,b.HouseName,c.CustomerName,a.ContractID,convert(varchar(10),a.ShouldChargeDate,120) as ShouldChargeDate \r\n" +
                    "from Lmgl_Charge_TombBuy a \r\n" +
                    "left join Crm_HouseInfo b on b.ID = a.HouseID \r\n" +
                    "left join Lmgl_Tenement_CustomerInfo c on c.ID = a.CustomerID \r\n" +
                    "where a.IsCanceled = 0 and a.IsObligate = 0  \r\n" +
                    "and a.IsSubmitCheck = 2 and a.IsPaid < 2 \r\n" +
                    "and DATEDIFF(d,getdate(),a.ShouldChargeDate) <= '+convert(varchar(10),@BeforeDays)+'  \r\n" +
          "'+@Condition \r\n";
                  // Top 7 is applied in CheckDate order, so the listed rows are the
                  // earliest-checked matches, not necessarily the ones due soonest.
                  querybulid = querybulid + "set @sql = @sql + 'order by a.CheckDate asc' \r\n" +
          "exec(@sql)\r\n";

            DataTable dt = new DataTable();
            try {
                ParameterList PList = new ParameterList();
                // The session UserID is bound as a BigInt. Exceptions are swallowed, so the page
                // then renders with no rows.
                PList.addParameter("@UserID", System.Data.SqlDbType.BigInt, 0, PublicFuction.CNullToStr(HttpContext.Current.Session["UserID"]));
                COSystemLib.DataSource.Query(querybulid, PList, dt);
            } catch (Exception err) {;
            }
            StringBuilder htmlstr = new StringBuilder();
            if (dt != null) {
                string BottomToolTip = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++) {
                    BottomToolTip = "";
                    // The tooltip joins the contract ID, house name and customer name, all
                    // HTML-encoded, for example "C001,A-101,<customer>".
                    BottomToolTip = BottomToolTip + HttpUtility.HtmlEncode(dt.Rows[i]["ContractID"].ToString() + "," + dt.Rows[i]["HouseName"].ToString() + "," + dt.Rows[i]["CustomerName"].ToString());
                    htmlstr.Append("<tr>");
                    htmlstr.Append("     <td class=\"TDL\">");
                    htmlstr.Append("     <a class='Class' href='javascript:' onclick='ViewTombBuy(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");
                    htmlstr.Append("</td>");
                    // The due date is shown as the yyyy-mm-dd string the query produced.
                    htmlstr.Append("<td class=\"TDR\">" + dt.Rows[i]["ShouldChargeDate"].ToString() + "</td>");
                    htmlstr.Append("</tr>");
                }
            }
          jsPc.Controls.Add(new LiteralControl(htmlstr.ToString()));
            #endregion
        }

        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent() {
        }
    }
}
