/*
 * Customer picker. Page_Load registers the class with AjaxPro and records the CustomerType query
 * value. The client calls queryajax to search customers and gets back an escaped, delimited
 * string. It then calls showHouse for a chosen customer and gets an escaped HTML table of the
 * houses rented and bought. queryajax uses Query, which limits results to the current user's
 * managed departments; showHouse uses FindRoomList, which picks a stored procedure by whether the
 * session user is admin. Both callbacks need read access to the session and return an empty string
 * on any error.
 */
using AjaxPro;
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using WyglClass;
using WyglClass.House;
using WyglClass.Tenement;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    /// <summary>
    /// 客户选择
    /// </summary>
    public class CustomerSelect : BasePage
    {
        protected System.Web.UI.WebControls.ListBox lstAllUser;

        //客户类型
        protected string RequestCustomerType = string.Empty;

        private void Page_Load(object sender, System.EventArgs e)
        {

            // Runs on every request so the queryajax and showHouse proxies are always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CustomerSelect));
            RequestCustomerType = PublicFuction.CNullToStr(Request.QueryString["CustomerType"]);
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Read-only session access is what makes Session["UserID"] available inside this callback.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string queryajax(string CustomerID, String CustomerName, String CustomerKind, String CustomerType)
        {
            try
            {
                StringBuilder sbCustomer = new StringBuilder();
                DataTable dt = new DataTable();
                // A missing UserID throws here, and the catch turns it into an empty result.
                dt = this.Query(CustomerID, CustomerName, CustomerKind, CustomerType, Session["UserID"].ToString());
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Fields are separated by § and records by ζ, with no trailing separator,
                        // e.g. two rows give "5§C01§Alpha ζ 6§C02§Beta" without the spaces.
                        sbCustomer.Append(dt.Rows[i]["ID"].ToString() + "§");
                        sbCustomer.Append(dt.Rows[i]["CustomerID"].ToString() + "§");
                        sbCustomer.Append(dt.Rows[i]["CustomerName"].ToString());
                        if (i != dt.Rows.Count - 1)
                            sbCustomer.Append("ζ");
                    }
                }
                // '#' becomes a space before escaping. An empty string means either no match or an
                // error; the caller cannot tell them apart.
                return Microsoft.JScript.GlobalObject.escape(sbCustomer.Replace("#", " ").ToString());
            }
            catch
            {
                return string.Empty;
            }

        }
        /// <summary>
        /// 根据客户ID获得房屋
        /// </summary>
        /// <param name="CustomerID">客户ID</param>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string showHouse(string CustomerID)
        {
            StringBuilder sbtatol = new StringBuilder();
            StringBuilder sbTable = new StringBuilder();
            StringBuilder sbTable1 = new StringBuilder();
            try
            {
                sbTable.Append("<table  CellSpacing=1 CellPadding=1 border=0 width='99%' id='HouseList'>");
                sbTable1.Append("<table  CellSpacing=1 CellPadding=1 border=0 width='99%' id='HouseList'>");
                // The customer key goes in as @ID, and the other two filters are blank.
                DataTable listDT = this.FindRoomList(CustomerID, "", "");
                for (int i = 0; i < listDT.Rows.Count; i++)
                {
                    // Rows whose relation is the current-owner value go to the purchase table, the
                    // current-tenant value goes to the rental table, and any other relation is
                    // dropped.
                    if (listDT.Rows[i]["Relation"].ToString() == "当前业主")
                    {
                        // RoomID is attribute-encoded for the onclick call and HouseName is
                        // HTML-encoded as cell text.
                        sbTable.Append("<tr><td width='100%' onclick=\"House.Select(" + HttpUtility.HtmlAttributeEncode(listDT.Rows[i]["RoomID"].ToString()) + ")\">" + HttpUtility.HtmlEncode(listDT.Rows[i]["HouseName"].ToString()) + "</td></tr>");
                    }
                    else if (listDT.Rows[i]["Relation"].ToString() == "当前租户")
                    {
                        sbTable1.Append("<tr><td width='100%' onclick=\"House.Select(" + HttpUtility.HtmlAttributeEncode(listDT.Rows[i]["RoomID"].ToString()) + ")\">" + HttpUtility.HtmlEncode(listDT.Rows[i]["HouseName"].ToString()) + "</td></tr>");
                    }
                }

                sbTable.Append("</table>");
                sbTable1.Append("</table>");

                // The rental header ("租 房") and its rows come before the purchase header ("购 房")
                // and its rows. Both inner tables carry id HouseList.
                sbtatol.Append("<table  CellSpacing=1 CellPadding=1 border=0 width='95%' class='Grid' id='PreList'>");
                //出租房屋
                sbtatol.Append("<tr class='Head'>");
                sbtatol.Append("<td style='text-align:center;width:100%'>" + "租 房" + "</td>");
                sbtatol.Append("</tr>");

                sbtatol.Append("<tr>");
                sbtatol.Append("<td style='text-align:center;width:100%'>" + sbTable1.ToString() + "</td>");
                sbtatol.Append("</tr>");

                //购买房屋
                sbtatol.Append("<tr class='Head'>");
                sbtatol.Append("<td style='text-align:center;width:100%'>" + "购 房" + "</td>");
                sbtatol.Append("</tr>");

                sbtatol.Append("<tr>");
                sbtatol.Append("<td style='text-align:center;width:100%'>" + sbTable.ToString() + "</td>");
                sbtatol.Append("</tr>");

                sbtatol.Append("</table>");
                return Microsoft.JScript.GlobalObject.escape(sbtatol.ToString());

            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// 查询客户信息
        /// </summary>
        /// <param name="CustomerID">客户编号</param>
        /// <param name="CustomerName">客户名称</param>
        /// <param name="CustomerKind">客户性质</param>
        /// <param name="CustomerType">客户类型</param>
        /// <param name="UserID">当前用户ID</param>
        public DataTable Query(string CustomerID, String CustomerName, String CustomerKind, String CustomerType, string UserID)
        {
            try
            {
                // "where 1=1" lets every optional filter start with "and". "top 10" has no ORDER
                // BY, so which ten rows return is not fixed.
                string strsql = "  select top 10 a.ID,a.CustomerID,a.CustomerName from Wygl_Tenement_CustomerInfo  a \n left join System_Department b on a.DepartmentID=b.ID \n where 1=1 ";
                if (CustomerID != "")
                    strsql = strsql + " and a.CustomerID like '%" + CustomerID.Replace("'", "''") + "%'";
                if (CustomerName != "")
                    strsql = strsql + " and a.CustomerName like '%" + CustomerName.Replace("'", "''") + "%'";
                if (CustomerKind != "")
                    strsql = strsql + " and a.CustomerKind in ('" + CustomerKind.Replace("'", "''").Replace(",", "','") + "')";

                if (CustomerType!="")
                    {
                    // Each digit 1 to 5 found in CustomerType requires that character position of
                    // a.CustomerType to be '1', and the conditions are ANDed, e.g. "13" requires
                    // positions 1 and 3.
                    if (CustomerType.IndexOf("1") >= 0)
                    {
                        strsql += " and substring(a.CustomerType,1,1)='1' ";
                    }
                    if (CustomerType.IndexOf("2") >= 0)
                    {
                        strsql += " and substring(a.CustomerType,2,1)='1' ";
                    }
                    if (CustomerType.IndexOf("3") >= 0)
                    {
                        strsql += " and substring(a.CustomerType,3,1)='1' ";
                    }
                    if (CustomerType.IndexOf("4") >= 0)
                    {
                        strsql += " and substring(a.CustomerType,4,1)='1' ";
                    }
                    if (CustomerType.IndexOf("5") >= 0)
                    {
                        strsql += " and substring(a.CustomerType,5,1)='1' ";
                    }
                }

                // User "1" skips the department restriction entirely.
                if (UserID != "1")
                {
                    //查询权限 
                    string ManagerDepartList = new CustomerInfo().getManagerDepart(UserID).Trim();
                    // "0" produces "b.DepartmentID in (0)". A non-empty list allows those
                    // departments or customers with DepartmentID -1. An empty list adds no
                    // restriction.
                    if (!ManagerDepartList.Equals("0"))
                    {
                        if (!string.IsNullOrEmpty(ManagerDepartList))
                        {
                            strsql = strsql + " and (b.DepartmentID in (" + ManagerDepartList + ") or a.DepartmentID=-1) ";
                        }
                    }
                    else
                    {
                        strsql = strsql + " and b.DepartmentID in (" + ManagerDepartList + ") ";
                    }

                }

                DataTable dt = new DataTable();
                ReturnCode RetC = DataSource.Query(strsql, null, dt);
                if (RetC.Code < 0)
                    throw (new Exception("查询客户信息失败！原因：" + RetC.Message));
                return dt;
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }

        }
        /// <summary>
        /// 查询客户下房屋
        /// </summary>
        private DataTable FindRoomList(string ID, string CustomerID, string CustomerName)
        {
            DataTable result = new DataTable();
            ReturnCode rs = new ReturnCode();
            try
            {
                ParameterList paramList = new ParameterList();

                paramList.addParameter("@ID", SqlDbType.VarChar, 20, ID);
                paramList.addParameter("@CustomerID", SqlDbType.VarChar, 36, CustomerID);
                paramList.addParameter("@CustomerName", SqlDbType.VarChar, 100, CustomerName);
                // Users other than "admin" run the procedure with their numeric @UserID. "admin"
                // runs the Admin variant without it.
                if (PublicFuction.CNullToStr(Session["UserName"]) != "admin")
                {
                    paramList.addParameter("@UserID", SqlDbType.Int, 0, PublicFuction.CNullToInt(Session["UserID"]));
                    DataSource.RunProc("House_House_CustomerView", paramList, result);
                }
                else
                {
                    DataSource.RunProc("House_House_CustomerViewAdmin", paramList, result);
                }
                paramList.clareParameters();

                if (result == null)
                {
                    throw (new Exception(rs.Summary));
                }

                return result;

            }
            catch (Exception ex)
            {
                // showHouse catches this and returns an empty string.
                throw (new Exception(ex.Message));
            }
        }
    }
}
