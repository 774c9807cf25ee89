/*
 * Shows which houses an operator holds as a lazily loaded tree and saves the operator's selection,
 * with four pages passing the operator's ID along in the query string. HousePopedomSet emits
 * start-up script that fills in the user's ID and name and points a frame at HouseTreeForGrant.
 * HouseTreeForGrant writes one script line per root house. Each tree node fetches its children as
 * XML from QueryHouseChildren, and every node's text carries a granted flag, the name and an
 * underscore-separated ID path. SaveOperatorHouseRelation replaces all of the operator's
 * CRM_OperatorHouse rows with the posted selection and answers by calling success() or fail() in
 * script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using System.Data.SqlClient;
using System.Text;
using WyglClass.House;
using WebRoot;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
	/// <summary>
	/// HousePopedomSet 的摘要说明。
	/// </summary>
	public class HousePopedomSet : BasePage
	{
        /// <summary>
        /// Receives the start-up script, which runs in window.onload and expects elements named
        /// userID, userName and TreeFrame and a startLoad function on the page.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;
		
		protected void Page_Load(object sender, EventArgs e)
		{
			// The script is built only on the first request and only when a UserID is given;
			// otherwise the page renders without it.
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["UserID"] != null)
				{
                    SystemUsers userAdo = new SystemUsers();
                    // fieldByName reads from the record that findByUser loads, so the lookup must
                    // come first; the name is used only for display.
                    userAdo.findByUser(Request.QueryString["UserID"]);
					string realName = userAdo.fieldByName ( "UserName" ). ToString ( );
					// Both values pass through JavaScriptStringEncode so quotes or line breaks
					// stay inside the JS string literals; the tree frame then loads with the same
					// UserID read back from the field.
					string userListScript = @"window.onload=function(e){
userID.value =""" + HttpUtility.JavaScriptStringEncode(Request.QueryString["UserID"]) + @""";
	userName.innerText = """ + HttpUtility.JavaScriptStringEncode(realName) + @""";
	startLoad();
	TreeFrame.location = ""HouseTreeForGrant.aspx?UserID="" + userID.value;
}";
					
					jsHolder.Controls.Add(new LiteralControl(userListScript));
				}
			}
		}
	}
    public class HouseTreeForGrant : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;
        /// <summary>
        /// Set to 2 when CRM_HouseInfo has no rows at all, in which case no tree items are written;
        /// it stays 0 otherwise, including when an exception is caught.
        /// </summary>
        protected int ErrorFlag = 0;
        private void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string UserID = PublicFuction.CNullToStr(Request.QueryString["UserID"]);
                // When the first permission row has a non-empty ManageDepartmentsID, the root
                // houses are later limited to those departments; with no row the list stays empty
                // and every root house is offered.
                DataTable tab = new SystemUserPermission().findByUser(UserID, "");
                string DepartmentsID = "";
                if (tab != null && tab.Rows.Count > 0)
                {
                    DepartmentsID = tab.Rows[0]["ManageDepartmentsID"].ToString();
                }
                string strQuery = string.Empty;
                DataTable querytable = new DataTable();
                //检测是否已经有事业部数据
                strQuery = "select count(*) from CRM_HouseInfo";
                querytable = new DataTable();
                DataSource.Query(strQuery, null, querytable);
                // The count runs before the tree query so that an empty house table ends the
                // request early with ErrorFlag 2.
                if (int.Parse(querytable.Rows[0][0].ToString()) == 0)
                {
                    ErrorFlag = 2;
                    return;
                }

                ParameterList paramList = new ParameterList();
                paramList.addParameter("@UserID", SqlDbType.VarChar, 255, UserID);
                // Only root houses (ParentID 0) load here, and deeper levels come from
                // QueryHouseChildren on demand. The left join to this operator's CRM_OperatorHouse
                // rows makes Flag that row's ID when the house is granted and 0 when it is not.
                strQuery = @"select a.ID, a.ResName, a.ResKind, a.AncestorID, isnull(b.ID,0) Flag
from CRM_HouseInfo a
left join CRM_OperatorHouse b on a.ID = b.HouseID and b.OperatorCode = @UserID
left join System_Department d on a.DepartmentID=d.ID and d.TypeID='2' 
 where a.ParentID=0 ";

                // With a department list, a house whose department does not join with TypeID '2'
                // has a null d.DepartmentID and drops out of the result.
                if (DepartmentsID.Length > 0)
                    strQuery += @" and d.DepartmentID in (" + DepartmentsID + ")";
                strQuery += "  order by  a.orderstr ";
                querytable = new DataTable();
                DataSource.Query(strQuery, paramList, querytable);
                if (querytable != null && querytable.Rows.Count > 0)
                {
                    for (int i = 0; i < querytable.Rows.Count; i++)
                    {
                        string id = querytable.Rows[i]["ID"].ToString();
                        string resName = querytable.Rows[i]["ResName"].ToString();
                        string resKind = querytable.Rows[i]["ResKind"].ToString();
                        string AncestorID = querytable.Rows[i]["AncestorID"].ToString();
                        string flag = querytable.Rows[i]["Flag"].ToString();
                        string imageType=string.Empty ;
                        // Root houses have no room status here, so the icon is chosen with the
                        // same default status string QueryHouseChildren uses for houses without a
                        // CRM_RoomInfo row.
                        imageType = HouseInfo.GetIcon(resKind, "0000000000") ;
                        // If AncestorID is |1|5| and ID is 9, this gives |1|5|9|, and the
                        // replacement turns it into _1_5_9_, so '|' stays free as the field
                        // separator in the node text.
                        string ancestor = AncestorID + id + "|";
                        ancestor = ancestor.Replace("|", "_");
                        // The node text packs three '|'-separated fields, grant flag, name and
                        // path, e.g. 12|Tower|_1_5_9_.
                        resName = flag + "|" + resName + "|" + ancestor;
                        // Each root becomes a lazy WebFXLoadTreeItem whose source is
                        // QueryHouseChildren for this user and ID. Query values are URL-encoded
                        // and then JS-encoded for the literal, and the open and closed icons are
                        // the same image.
                        jsHolder.Controls.Add(new LiteralControl("tree.add(new WebFXLoadTreeItem(\"" + HttpUtility.JavaScriptStringEncode(resName) + "\", \"QueryHouseChildren.aspx?UserID=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(UserID)) + "&ParentID=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(id)) + "\", \"javascript:void(0)\", \"\", ImgPathPrefix + \"house/" + HttpUtility.JavaScriptStringEncode(imageType) + "\", ImgPathPrefix + \"house/" + HttpUtility.JavaScriptStringEncode(imageType) + "\"));"));
                    }
                }
            }
            catch (Exception error)
            {
                // Any failure, including a count query that returns no row, is shown as a popup
                // with the exception message; items already added stay in jsHolder.
                PublicFuction.PopMsg("构造房产权限失败！原因：" + error.Message);
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Page_Load is private and runs only because InitializeComponent attaches it to Load here.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
    }

    public class QueryHouseChildren : System.Web.UI.Page
    {
        /// <summary>
        /// Child nodes carry full icon paths built with this prefix, while root nodes get their
        /// prefix from ImgPathPrefix in client script.
        /// </summary>
        private string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";

        private void Page_Load(object sender, EventArgs e)
		{
            string parentID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
			string UserID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["UserID"]);
			// Without a ParentID nothing is written, so the response holds no XML.
			if (parentID.Length > 0)
			{
                // The XML is written straight into the response stream in UTF-8: a root tree
                // element holding one tree element per child, the form the lazy tree items load.
                XmlTextWriter output = new XmlTextWriter(Response.OutputStream,System.Text.Encoding.UTF8);
                output.WriteStartDocument();
				output.WriteStartElement("tree");
                ParameterList paramList = new ParameterList();
                paramList.addParameter("@UserID", SqlDbType.VarChar, 255, UserID);
                paramList.addParameter("@ParentID", SqlDbType.BigInt, 0, parentID);
                // Uses the same flag join as the root query. isnull makes RoomStatus fall back to
                // the default string when a house has no CRM_RoomInfo row, so GetIcon always
                // receives a status.
                string strQuery = @"select a.ID, a.ResName, a.ResKind, a.AncestorID, isnull(b.ID,0) Flag,isnull(c.RoomStatus,'0000000000') RoomStatus 
from CRM_HouseInfo a 
left join CRM_OperatorHouse b on a.ID = b.HouseID and b.OperatorCode = @UserID
left join CRM_RoomInfo c on a.ID=c.HouseID 
where a.ParentID = @ParentID";

                DataTable querytable = new DataTable();
                DataSource.Query(strQuery, paramList, querytable);
                if (querytable != null && querytable.Rows.Count > 0)
				{
					for (int i = 0; i < querytable.Rows.Count; i++)
					{
						string id = querytable.Rows[i]["ID"].ToString();
						string resName = querytable.Rows[i]["ResName"].ToString();
						string resKind = querytable.Rows[i]["ResKind"].ToString();
						string AncestorID = querytable.Rows[i]["AncestorID"].ToString();
						string flag = querytable.Rows[i]["Flag"].ToString();
						string roomStatus = querytable.Rows[i]["RoomStatus"].ToString();
						string imageType=string.Empty ;
						imageType =ImgPathPrefix+ HouseInfo.GetIcon(resKind,roomStatus) ;
						string ancestor = AncestorID + id + "|";
						ancestor = ancestor.Replace("|", "_");
						output.WriteStartElement("tree");
						// The attributes mirror the root items. The text has the same
						// flag|name|path form, and src points back to this page with the child's
						// ID, so each level loads the next one when it is expanded.
						output.WriteAttributeString("text", flag + "|" + resName + "|" + ancestor);
						output.WriteAttributeString("src", "QueryHouseChildren.aspx?UserID=" + UserID + "&ParentID=" + id);
						output.WriteAttributeString("action", "javascript:void(0)");
						output.WriteAttributeString("icon",imageType);
						output.WriteAttributeString("openIcon",imageType);
						output.WriteEndElement();
					}
				}
				output.WriteEndElement();
				output.WriteEndDocument();
                // Close flushes the buffered XML into the response stream.
                output.Close();
			}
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}


    /// <summary>
	/// SaveOperatorHouseRelation 的摘要说明。
	/// </summary>
	public class SaveOperatorHouseRelation : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsHolder;
		/// <summary>
		/// Uses UserID from the query string and a posted arr field, and reports the outcome
		/// through the script placed in jsHolder.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            string UserID = Request.QueryString["UserID"];
			string houesArr = Request.Form["arr"];
			string error = string.Empty;
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@UserID", SqlDbType.VarChar, 255, UserID);
            // All of the operator's existing grants are removed first, so the posted list replaces
            // them; an empty arr leaves the operator with none.
            string delstring = "delete from CRM_OperatorHouse where OperatorCode = @UserID";
            ReturnCode ret = DataSource.Execute(delstring,paramList);
			// The inserts run only when Code is positive; otherwise the delete's Summary becomes
			// the error.
			if (ret.Code > 0)
			{
				if (houesArr.Length > 0)
				{
					// Items in arr are separated by '/', and each item is an underscore path of
					// IDs that ends in the house ID.
					string[] houesArrResult = houesArr.Split('/');
					for (int i = 0; i < houesArrResult.Length; i++)
					{
						string item = houesArrResult[i];
						string[] itemResult = item.Split('_');
						// For the item 1_5_9, the house ID is 9 and the loop below builds the
						// ancestor |1|5|.
						string getItem = itemResult[itemResult.Length - 1];
						string ancestor = "|";
						if (itemResult.Length == 1)
						{
							// An item without an underscore is stored with ancestor |0|, the same
							// form as a root house.
							ancestor = "|0|";
						}
						else
						{
							for (int j = 0; j < itemResult.Length - 1; j++)
							{
								ancestor += itemResult[j] + "|";
							}
						}

						ParameterList insertParams = new ParameterList();
						insertParams.addParameter("@UserID", SqlDbType.VarChar, 255, UserID);
						insertParams.addParameter("@HouseID", SqlDbType.VarChar, 255, getItem);
						insertParams.addParameter("@AncestorID", SqlDbType.VarChar, 4000, ancestor);
						delstring ="insert into CRM_OperatorHouse (OperatorCode, HouseID, AncestorID) values (@UserID,@HouseID,@AncestorID)";
                        // Each insert is a separate call; the first one that fails stops the loop,
                        // and its Summary is reported, while the delete and any earlier inserts
                        // remain applied.
                        ret = DataSource.Execute(delstring, insertParams);
                        if (ret.Code > 0)
						{
							continue;
						}
						else
						{
							error = ret.Summary;
							break;
						}
					}
				}
			}
			else
			{
				error = ret.Summary;
			}
			// The page's client code must define success and fail, which receive the outcome; the
			// error text is JS-encoded into the call.
			if (error.Length == 0)
			{
				jsHolder.Controls.Add(new LiteralControl(@"success(); 
"));
			}
			else
			{
				jsHolder.Controls.Add(new LiteralControl(@"fail(""" + HttpUtility.JavaScriptStringEncode(error) + @"""); 
"));
			}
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
	}



}
