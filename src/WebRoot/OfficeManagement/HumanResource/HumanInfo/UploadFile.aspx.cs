using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	public class UploadFile : BasePage
	{
		public string sc=string.Empty;	//document初始化，window.resize事件绑定调用的js函数
		private COSystemLib.Ado.SystemUsers su=new COSystemLib.Ado.SystemUsers();
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
		protected System.Web.UI.HtmlControls.HtmlTable PicShow;
		protected System.Web.UI.WebControls.Button btnDel;
		protected System.Web.UI.HtmlControls.HtmlTableCell TdShow;
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.HtmlControls.HtmlInputFile fileImage;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

		/// <summary>
		/// 页面初始化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				//初始化
				this.ViewState["UserID"] = (Request.QueryString["UserID"] != null ? Request.QueryString["UserID"].ToString() : string.Empty);
				//上传文件类型（照片，身份证，合同等）
				this.ViewState["FileType"] = (Request.QueryString["FileType"] != null ? Request.QueryString["FileType"].ToString() : string.Empty);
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

		protected void btnSave_Click(object sender, System.EventArgs e)
		{
			//文件名=员工编号+当前时间
			string extensionName=System.IO.Path.GetExtension(fileImage.PostedFile.FileName).ToString().ToLower();	//后缀名
			// With FileType A, UserID 7 and an upload named Me.JPG, the stored name is A_7_ plus
			// the 14-digit timestamp plus me.jpg, the lowercased original appended with no
			// separator.
			string fileName = this.ViewState["FileType"].ToString() + "_"+this.ViewState["UserID"].ToString()+"_"+DateTime.Now.ToString("yyyyMMddHHmmss");
			try
			{
				//大小
				if(fileImage.PostedFile.ContentLength!=0)
				{
					// An empty upload skips all of this with no message.
					HttpPostedFile HPF=fileImage.PostedFile;
					
					string path="upload\\user\\";
					//文件名　
					string FileName=fileName + System.IO.Path.GetFileName(HPF.FileName).ToLower().ToString();

					//逻辑绝对路径
					string RealPath=path+FileName;

					//物理绝对路径
					string baseDir=System.IO.Path.GetFullPath(Server.MapPath("..\\..\\..\\"+path)).TrimEnd(System.IO.Path.DirectorySeparatorChar);
					// Both paths pass through GetFullPath, and the save proceeds only when the
					// file's folder equals the upload folder, ignoring case, so a name that would
					// land elsewhere is refused.
					string savePath=System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir,FileName));
					if(!string.Equals(System.IO.Path.GetDirectoryName(savePath),baseDir,StringComparison.OrdinalIgnoreCase))
					{
						throw new ArgumentException("FileName");
					}
					// The file is written before the record is added, so a later failure leaves it
					// on disk while the catch reports failure.
					fileImage.PostedFile.SaveAs(savePath);


					//插入数据库
					COSystemLib.Ado.SystemFile s00=new COSystemLib.Ado.SystemFile();
					// ff is stored as FileID, while f from Add is the ID sent back to the window.
					long ff=  s00.getFileId();
					System.Collections.Hashtable ht=new System.Collections.Hashtable();
					ht.Add("FileID",ff.ToString());
					ht.Add("FileName",System.IO.Path.GetFileName(HPF.FileName));
					ht.Add("URL",path + FileName);
					ht.Add("DateTime",DateTime.Now.ToString());
					ht.Add("FileSize",HPF.ContentLength.ToString());
					
				
					long f=0;
					// The return value joins f, its encrypted form, the escaped original name and
					// the escaped relative path with § separators.
					new COSystemLib.Ado.SystemFile().Add(ht, out f);
					//返回上级页面,并绑定值
					PublicFunction.StrToScript("alert(\"系统提示：上传成功!\");\nwindow.returnValue=\""+f+"§"+PublicFuction.Encrypt(f.ToString())+"§"+Microsoft.JScript.GlobalObject.escape(System.IO.Path.GetFileName(HPF.FileName))+"§"+Microsoft.JScript.GlobalObject.escape(path+FileName)+"\";\nwindow.close();");
				}
			}
			catch
			{
				// Every exception, including the folder check, ends here with only an alert.
				Response.Write("<script language=javascript>alert('系统警告：上传文件失败!');</script>");
			}
		}
	}
}
