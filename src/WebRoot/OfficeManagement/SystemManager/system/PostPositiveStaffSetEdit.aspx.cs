/*
 * Edits the per-post setting stored through HumanResourceLib.Config.PostPositiveStaffSet, keyed by
 * the PostID query-string value. On the first request BandData loads the post's row, fills the
 * radio buttons and text boxes, and writes onIsIF/onIsDay calls into jsHolder so the client script
 * starts in the stored state. The post's APostID is kept in ViewState across postbacks, and so is
 * the setting's ID when one already exists. On save, getData converts the form back into pageData,
 * and btnSave_Click calls update when an ID is held or add when none is, then returns to
 * PostPositiveStaffSet.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib.Base;

using HumanResourceLib.Config;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// PostPositiveStaffSetEdit 的摘要说明。
	/// </summary>
	public class PostPositiveStaffSetEdit : BasePage
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Label contactLab;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label installDateLab;
		protected System.Web.UI.WebControls.Label upgradeDateLab;
		protected System.Web.UI.HtmlControls.HtmlInputButton BtnBack;
		protected System.Web.UI.WebControls.Label PostName;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_1;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_2;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_3;
		protected System.Web.UI.WebControls.TextBox PositiveValue;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsIF_1;
		protected System.Web.UI.WebControls.TextBox IFDay;

		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox Remark;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsDaySet_1;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton OfDay_1;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton OfDay_2;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton OfDay_3;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsDaySet_0;
		protected System.Web.UI.WebControls.TextBox OfDay_V;

		protected System.Web.UI.WebControls.PlaceHolder jsHolder;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsIF_0;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			COSystemLib.Base.Authorization authorization = new COSystemLib.Base.Authorization("90104025");
			// Users without Add rights get no save button, so for them the page only displays the
			// setting.
			if (!authorization.Add)
			{
				this.btnSave.Visible = false;
			} 

			// Binding runs only on the first request, because rebinding on a postback would
			// overwrite the user's edits before btnSave_Click reads them.
			if (!IsPostBack)
			{
				BandData();
			}
		}

		#region 绑定
		/// <summary>
		/// Loads one post and its setting and fills the form. The PostID value is converted to an
		/// integer before it goes into the where filter, and a missing PostID sends the user back
		/// to the list page.
		/// </summary>
		private void BandData()
		{
			string where = "";
			try
			{
				if (Request.QueryString["PostID"] != null)
				{ 
					where = " And A.ParamValueID="+COSystemLib.Base.PublicFuction.CNullToInt(Request.QueryString["PostID"]) + " ";
				}
				else
				{
					COSystemLib.Base.PublicFuction.PopMsg("传入的参数有误！");
					Server.Transfer("PostPositiveStaffSet.aspx");
				}
			}
			catch{}

			//获取信息绑定
			HumanResourceLib.Config.PostPositiveStaffSet bll = new HumanResourceLib.Config.PostPositiveStaffSet();
			DataTable dt = bll.queryAll(where);

			if (dt.Rows.Count < 1)
			{
				COSystemLib.Base.PublicFuction.PopMsg("找不到此编号的岗位！");
				Server.Transfer("PostPositiveStaffSet.aspx");
			}
			PostName.Text = HttpUtility.HtmlEncode(dt.Rows[0]["PostName"].ToString());
			// The post id saved for later comes from the returned APostID column, not from the raw
			// query string, so a save always uses the id the query matched.
			this.ViewState["PostID"] = dt.Rows[0]["APostID"].ToString();

			// An empty ID column means the post has no saved setting yet. In that case ViewState
			// gets no ID, which makes btnSave_Click call add instead of update.
			if (!dt.Rows[0]["ID"].ToString().Equals(""))
			{
				this.ViewState["ID"] = dt.Rows[0]["ID"].ToString();
				switch (dt.Rows[0]["TypeID"].ToString())
				{
					case "1":
						this.TypeID_1.Checked = true;
						this.TypeID_2.Checked = false;
						this.TypeID_3.Checked = false;
						break;
					case "2":
						this.TypeID_1.Checked = false;
						this.TypeID_2.Checked = true;
						this.TypeID_3.Checked = false;
						break;
					case "3":
						this.TypeID_1.Checked = false;
						this.TypeID_2.Checked = false;
						this.TypeID_3.Checked = true;
						break;
					// Any TypeID other than 1 or 2 selects option 3, which matches the fallback to
					// "3" in getData.
					default:
						this.TypeID_1.Checked = false;
						this.TypeID_2.Checked = false;
						this.TypeID_3.Checked = true;
						break;
				}
				this.PositiveValue.Text = dt.Rows[0]["PositiveValue"].ToString();

				if (dt.Rows[0]["IsIF"].ToString().Equals("1"))
				{
					this.IsIF_0.Checked = false;
					this.IsIF_1.Checked = true;
					this.IFDay.Text = dt.Rows[0]["IFDay"].ToString();
					// Each LiteralControl is rendered inside jsHolder, so the page's script calls
					// onIsIF with the stored flag when it loads.
					this.jsHolder.Controls.Add(new LiteralControl("onIsIF(1);"));
				}
				else
				{
					this.IsIF_0.Checked = true;
					this.IsIF_1.Checked = false;
					this.jsHolder.Controls.Add(new LiteralControl("onIsIF(0);"));
				}

				if (dt.Rows[0]["IsDaySet"].ToString().Equals("1"))
				{
					this.IsDaySet_0.Checked = false;
					this.IsDaySet_1.Checked = true;
					// OfDay 0 selects OfDay_1 and OfDay 99 selects OfDay_2. Any other value
					// selects OfDay_3 and is shown in OfDay_V; for example, 15 checks OfDay_3 and
					// puts 15 in the box. getData reverses exactly this mapping.
					switch (dt.Rows[0]["OfDay"].ToString())
					{
						case "0":
							this.OfDay_1.Checked = true;
							break;
						case "99":
							this.OfDay_2.Checked = true;
							break;
						default:
							this.OfDay_3.Checked = true;
							this.OfDay_V.Text = dt.Rows[0]["OfDay"].ToString();
							break;
					}
					this.jsHolder.Controls.Add(new LiteralControl("onIsDay(1);"));
				}
				else
				{
					this.IsDaySet_0.Checked = true;
					this.IsDaySet_1.Checked = false;
					this.jsHolder.Controls.Add(new LiteralControl("onIsDay(0);"));
				}
				this.Remark.Text = dt.Rows[0]["Remark"].ToString();
			}
			else
			{
				// For a post with no setting, both client sections start in state 0.
				this.jsHolder.Controls.Add(new LiteralControl("onIsIF(0);"));
				this.jsHolder.Controls.Add(new LiteralControl("onIsDay(0);"));
			}
		}
		#endregion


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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.BtnBack.ServerClick += new System.EventHandler(this.BtnBack_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void BtnBack_ServerClick(object sender, System.EventArgs e)
		{
			Server.Transfer("PostPositiveStaffSet.aspx");
		}


		/// <summary>
		/// Writes the form into pageData with the same codes BandData reads. When IsIF is off,
		/// IFDay is stored as "0". When IsDaySet is off, no OfDay entry is added at all.
		/// </summary>
		protected override void getData()
		{
			pageData.add("PostID",this.ViewState["PostID"].ToString());
			if (this.TypeID_1.Checked)
			{
				pageData.add("TypeID","1");
			}
			else if (this.TypeID_2.Checked)
			{
				pageData.add("TypeID","2");
			}
			else if (this.TypeID_3.Checked)
			{
				pageData.add("TypeID","3");
			}
			else
			{
				pageData.add("TypeID","3");
			}
			pageData.add("PositiveValue",this.PositiveValue.Text);

			if (this.IsIF_1.Checked)
			{
				pageData.add("IsIF","1");
				pageData.add("IFDay",this.IFDay.Text);
			}
			else
			{
				pageData.add("IsIF","0");
				pageData.add("IFDay","0");
			}
			
			if (this.IsDaySet_1.Checked)
			{
				pageData.add("IsDaySet","1");
				if (this.OfDay_1.Checked)
				{
					pageData.add("OfDay","0");
				}
				else if (this.OfDay_2.Checked)
				{
					pageData.add("OfDay","99");
				}
				else
				{
					// Neither fixed choice is checked here, so the free value typed in OfDay_V is
					// stored as OfDay.
					pageData.add("OfDay",this.OfDay_V.Text);
				}
			}
			else
			{
				pageData.add("IsDaySet","0");
			}

			pageData.add("Remark",this.Remark.Text);
		}

		/// <summary>
		/// getData must run first, because both update and add take every value from pageData.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			getData();
			// An ID kept from BandData means a setting row already exists, so it is updated in
			// place; otherwise a new row is added for the post.
			if (this.ViewState["ID"] != null && !this.ViewState["ID"].Equals(""))
			{
				HumanResourceLib.Config.PostPositiveStaffSet bll = new HumanResourceLib.Config.PostPositiveStaffSet();
				
				bll.update(pageData.getValue("PostID"),pageData.getValue("TypeID"),pageData.getValue("PositiveValue"),
					pageData.getValue("IsIF"),pageData.getValue("IFDay"),pageData.getValue("IsDaySet"),pageData.getValue("OfDay"),
					pageData.getValue("Remark"),this.ViewState["ID"].ToString());
				
				COSystemLib.Base.PublicFuction.PopMsg("更新成功！");
				Server.Transfer("PostPositiveStaffSet.aspx");
			}
			else
			{
				HumanResourceLib.Config.PostPositiveStaffSet bll = new HumanResourceLib.Config.PostPositiveStaffSet();
				
				bll.add(pageData.getValue("PostID"),pageData.getValue("TypeID"),pageData.getValue("PositiveValue"),
					pageData.getValue("IsIF"),pageData.getValue("IFDay"),pageData.getValue("IsDaySet"),pageData.getValue("OfDay"),
					pageData.getValue("Remark"));
				
				COSystemLib.Base.PublicFuction.PopMsg("设置成功！");
				Server.Transfer("PostPositiveStaffSet.aspx");
			}
		}
	}
}
