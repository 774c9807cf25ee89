/*
 * Builds a user picker with a lazily loaded department tree, a recent-choices list and two AJAX
 * endpoints. Page_Load does its work only on the first request. It queries the top-level
 * departments, writes a WebFXTree script into jsText and places that script in the jsPc
 * placeholder. It then calls initsetDate, which fills History. The browser calls GetUser and
 * SaveChoiceHistory through AjaxPro, and both return strings passed through GlobalObject.escape.
 * The markup reads the protected fields Action and History.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using AjaxPro;
using Microsoft.JScript;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// 人员查询界面
	/// </summary>
	public partial class UserSelectMoreGreen : BasePage
	{
        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">event</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // This sits outside the IsPostBack check, so the AjaxPro client proxy for GetUser and
            // SaveChoiceHistory is registered on postbacks as well as on the first load.
            Utility.RegisterTypeForAjax(typeof(UserSelectMoreGreen));					//注册AJAX
			if (!this.Page.IsPostBack) 
			{
				// Action is URL-encoded into every child-loading URL below, so each
				// QueryDepartmentChildren.aspx request receives the same value.
				Action	= Request["Action"];										//取页面专用于回传部门IP的参数
                string imgPath = IPATH + "/images/icon/s.gif";							//树展开节点的图标地址
				// Keeps departments with Status 1 whose FatherDepartmentID is null, empty or '0',
				// which are the roots of the tree.
				string sqlCondition	=" And A.Status IN(1) And IsNull(A.FatherDepartmentID,'') IN('','0') \n";

				//--获取查询用户权限范围所有一级部门SQL语句-----
				SystemDepartment clsDB				= new SystemDepartment();
				DataTable	dtbRoot					= clsDB.TeeeQuery(sqlCondition);
				string rootName						= "公司部门";

				jsText.Append("<script language=javascript> ");
				jsText.Append("var tree = new WebFXTree('"+ rootName +"','','','"+ imgPath +"','"+ imgPath +"'); ");

				for(int k=0;k<dtbRoot.Rows.Count;k++)
				{
					DataRow	drTemp				= dtbRoot.Rows[k];
					// Only a HasChild value of exactly "1" produces the JavaScript literal ""; any
					// other value, including empty, produces false. The result is passed as the
					// fourth WebFXLoadTreeItem argument.
					string	tapering			= drTemp["HasChild"].ToString().Equals("1") ? "\"\"" : "false";

					// The name is HTML-encoded first and JavaScript-string-encoded second, because
					// it sits in a double-quoted script literal whose value document.write later
					// renders as HTML. Each node loads its children from
					// QueryDepartmentChildren.aspx with ShowUser=1 and that department as
					// ParentID, and a click calls listInfo with the department ID.
					jsText.Append("tree.add(new WebFXLoadTreeItem(\""+ HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(drTemp["DepartmentName"].ToString())) +"\", \"QueryDepartmentChildren.aspx?Action="+ HttpUtility.UrlEncode(Action) +"&ShowUser=1&ParentID=" + drTemp["DepartmentID"].ToString() + "\", \"javascript:listInfo('"+ drTemp["DepartmentID"].ToString() +"')\", "+ tapering +", \""+ imgPath +"\", \""+ imgPath +"\"));");
				}
				// document.write emits the tree at the point where the script runs, so the
				// position of jsPc in the markup decides where the tree appears.
				jsText.Append("document.write(tree); ");
				jsText.Append("</script>");

				// A LiteralControl outputs the text unchanged, so the script tags reach the
				// browser as markup.
				jsPc.Controls.Add(new LiteralControl(jsText.ToString()));
				initsetDate();
			}
		}
		/// <summary>
		/// 初始化设置最近选择历史
		/// </summary>
		private void initsetDate()
		{
			COSystemLib.Ado.SystemUsers clsDB = new  COSystemLib.Ado.SystemUsers();
			DataTable dt = clsDB.QueryChoiceHistory();
			StringBuilder sbdata = new StringBuilder();

			// At most 20 history rows are rendered; an empty table leaves History as an empty
			// string.
			for (int i= 0 ; i<dt.Rows.Count && i<20 ;i ++)
			{
				// Each div carries the user's fields as HTML-encoded attributes. DepartID joins ID
				// and name with a hyphen, so DepartmentID 5 and DepartmentName Finance give
				// "5-Finance". The visible text reads "AncestorName->UserName".
				sbdata.Append("<div UserID=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["UserID"].ToString()) + //存储userid
					"\" Account=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["Account"].ToString())+   //账号
					"\" UserName=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString())+//用户名
					"\" AncestorName=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["AncestorName"].ToString())+//部门名称存储在HTML中  
					"\"DepartID=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["DepartmentID"]+"-"+dt.Rows[i]["DepartmentName"])+  //由ID"-"NAME构建
					"\" >"+HttpUtility.HtmlEncode(dt.Rows[i]["AncestorName"].ToString())+"->"+HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString())+"</div>");  //element中的标签
			}
			History =  sbdata.ToString();
		}
		//--人员列表（AJAX方法）----
		[AjaxMethod(HttpSessionStateRequirement.Read)]
		public string GetUser(int PageSize,string Condition)
		{
			// The search text is passed through CStrToSqlStr. It is then matched as a prefix of
			// PYName or as a substring of UserName, so "zh" finds PYName values that start with zh
			// and UserName values that contain zh.
			Condition	= " And (\nA.PYName like '"+ PublicFuction.CStrToSqlStr(Condition) +"%' \n OR "
						+ "A.UserName like '%"+ PublicFuction.CStrToSqlStr(Condition) +"%' \n) \n";
			//在职过滤
			Condition	+= " And IsNull(A.UserStatus,1)=1 \n";
			COSystemLib.Ado.SystemUsers clsDB = new  COSystemLib.Ado.SystemUsers();
			DataTable dt = clsDB.Query(Condition);
			StringBuilder sbData = new StringBuilder();

			// PageSize caps the number of rows returned; zero or a negative value yields an empty
			// string.
			for (int i = 0; i < dt.Rows.Count && i < PageSize; i++)
			{
				sbData.Append("<div UserID=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["UserID"].ToString()) + 
					"\" Account=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["Account"].ToString()) + 
					"\" UserName=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()) + 
					"\" AncestorName=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["AncestorName"].ToString())+  
					"\"DepartID=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["DepartmentID"]+"-"+dt.Rows[i]["DepartmentName"])+
					"\">"+HttpUtility.HtmlEncode(dt.Rows[i]["AncestorName"].ToString())+"->"+HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString())+"</div>");
			}
			// The HTML is percent-encoded in the JScript escape form before it goes back to the
			// AjaxPro caller.
			return GlobalObject.escape(sbData);
		}
		//--保存选择记录历史-----
		[AjaxMethod(HttpSessionStateRequirement.Read)]
		public string SaveChoiceHistory(string Accounts)
		{
			COSystemLib.Ado.SystemUsers clsDB = new  COSystemLib.Ado.SystemUsers();
			Hashtable myHashTable = new Hashtable();
			// The comma-separated Accounts string is reformatted by FormatStrIN before being bound
			// as @Accounts.
			myHashTable.Add("@Accounts",PublicFuction.FormatStrIN(Accounts));
			// The ChoiceHistory result is turned into JSON by Code2Json and escaped the same way
			// as GetUser's output.
			string strtemp =PublicFunction.Code2Json(clsDB.ChoiceHistory(myHashTable));
			return  GlobalObject.escape(strtemp);
		}
        /// <summary>
        /// 员工姓名
        /// </summary>
        protected string username = string.Empty;

        /// <summary>
        /// 员工Account 
        /// </summary>
        protected string uservalue = string.Empty;

        /// <summary>
        /// 员工ID
        /// </summary>
		protected string userid = string.Empty;

        /// <summary>
        /// 脚本语句
        /// </summary>
		protected StringBuilder jsText = new StringBuilder();

        /// <summary>
        /// 返回参数
        /// </summary>
		protected string Action	= string.Empty;

        /// <summary>
        /// 最近访问
        /// </summary>
        protected string History	= string.Empty;
	}
}
