/*
 * Emits the client-side script that fills the first level of the housing resource tree. Page_Load
 * picks a query by operator type and reads the top-level CRM_HouseInfo rows (ParentID 0). For each
 * row it adds a JavaScript statement to jsHolder that creates a lazily loaded tree item whose
 * children come from QueryChildren.aspx.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.Houset
{
	/// <summary>
	/// Summary description for HouseTree.
	/// </summary>
    public class HouseTree : BasePage
	{
		#region 声明
        /// <summary>
        /// 控件：jsHolder
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder jsHolder; 
        /// <summary>
        /// 声明：小区个数
        /// </summary>
        protected int PrecinctsCount = 0; //resource count

        /// <summary>
        /// 获取ImgPath路径折分
        /// </summary>
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";
		#endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            
            
            WebRoot.MemberCS.MemberTools mTools = new WebRoot.MemberCS.MemberTools(Session);
            string hiQuery = string.Empty ;           
            // A super operator sees every top-level node. Any other operator sees only top-level
            // nodes tied to a CRM_OperatorHouse row for their UserID, where the granted node is
            // that node itself, lies beneath it, or sits above it on the pipe-delimited ancestor
            // path.
            if (mTools.IsSuperOperator())
            {
                hiQuery = "select ID, ResName,ResKind,AncestorID,ResIcon from CRM_HouseInfo where ParentID = 0 order by OrderID,ID";
            }
            else
            {
                // DISTINCT collapses duplicates when several grants match one node. OrderID is
                // selected because SQL Server requires ORDER BY columns to appear in a DISTINCT
                // select list. Apostrophes in the UserID are doubled so the value stays inside its
                // string literal.
                hiQuery = " select distinct a.ID,a.ResName,a.ResKind,a.AncestorID,a.ResIcon,a.OrderID " +
                    " from CRM_HouseInfo a " +
                    " inner join CRM_OperatorHouse b " +
                    " on b.AncestorID like '%|'+convert(varchar(20),a.id)+'|%' " +
                    " or (a.id=b.HouseID) " +
                    " or a.AncestorID like +'%|'+convert(varchar(20),b.HouseID)+'|%' " +
                    " where b.OperatorCode = '" + PublicFuction.CNullToStr(Session["UserID"].ToString()).Replace("'", "''")
                    + "' and a.ParentID=0 order by a.OrderID,a.ID ";                   
            }
            DataTable result = new DataTable();
            DataSource.Query(hiQuery, null, result);
            // An empty result leaves PrecinctsCount at 0, and no script is emitted.
            if (result != null && result.Rows.Count > 0)
            {
                //返回记录条数
                PrecinctsCount = result.Rows.Count;

                //动态发布脚本事件
                for (int i = 0; i < PrecinctsCount; i++)
                {
                    // 获取小区信息
                    //获取资源ID
                    string houseId = result.Rows[i]["ID"].ToString();
                    //获取资源名称
                    string houseName = HttpUtility.JavaScriptStringEncode(result.Rows[i]["ResName"].ToString());
                    //获取资源图片
                    string houseIcon = HttpUtility.JavaScriptStringEncode(ImgPathPrefix + result.Rows[i]["ResIcon"].ToString());

                    // Name and icon path are JavaScript-encoded because they sit inside
                    // double-quoted script strings. The node ID serves both as the ParentID
                    // parameter of the children URL and as the argument to listInfo.
                    jsHolder.Controls.Add(new LiteralControl(
                        "tree.add(new WebFXLoadTreeItem(\"" + houseId + "\",\"" + houseName + "\", \"../HouseSet/QueryChildren.aspx?ParentID="
                        + houseId + "\", \"javascript:listInfo(" + houseId + ")\", \"\", \"" + houseIcon + "\", \"" + houseIcon + "\"));"));
                }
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
	}

}
