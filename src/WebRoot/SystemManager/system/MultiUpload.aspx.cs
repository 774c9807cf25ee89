/*
 * Lets a user attach up to four uploaded files to a record's file group and list or delete the
 * files already attached to it. On first load the record ID from the query string is looked up,
 * its fileID is kept in ViewState, and BindAffix draws the existing attachments. On postback with
 * menu=submit, uploadFile saves each posted file under the upload folder and fills arrUploadFile,
 * and Page_Load then writes one SystemFile row per saved file. With menu=modify the attachment
 * table is rebuilt on postback so that its dynamically created delete buttons exist again and
 * their btnRemove click handler can be raised.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// MultiUpload 的摘要说明。
	/// </summary>
	public class MultiUpload : System.Web.UI.Page
	{
		
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.HtmlControls.HtmlInputFile File2;
		protected System.Web.UI.HtmlControls.HtmlInputFile File3;
		protected System.Web.UI.WebControls.Label titleLab;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Panel affixLab;
		protected System.Web.UI.WebControls.Panel affix;
		protected System.Web.UI.HtmlControls.HtmlInputFile File4;
		/// <summary>
		/// Page fields start fresh on every request, so menu and fileID are re-read from the query
		/// string or ViewState on each load.
		/// </summary>
		private string menu="";
		private string fileID="";
		private string strID="";

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				if(Request.QueryString["menu"]!=null)
				{
					menu = Request.QueryString["menu"];
				}
				strID=Request.QueryString["ID"];
				// Stored so the ID is still available on postbacks, when the query string may not
				// carry it.
				ViewState["ID"] = strID;
				if(strID!=null)
				{
					affixLab.Visible=true;
					affix.Visible=true;
					COSystemLib.Ado.SystemPublish Publish=new COSystemLib.Ado.SystemPublish();
					Publish.findById(strID);
					
					if(Publish.Datatable != null)
						BindData(Publish.Datatable);
				}
				
			}
			else{
				
				if(Request.QueryString["menu"]!=null)
					menu = Request.QueryString["menu"].ToString();
				if(Request.QueryString["fileID"]!=null)
					fileID = Request.QueryString["fileID"].ToString();
				else
					fileID = this.ViewState["fileID"].ToString();
				string url = Request.QueryString["url"];
				if(menu!=null && menu=="submit" && fileID!=null &&fileID!="")
				{
					bool saved = uploadFile();
					COSystemLib.Ado.SystemFile SF=new COSystemLib.Ado.SystemFile();
					// arrUploadFile is filled by uploadFile with the same index as Request.Files,
					// so slot i belongs to posted file i; empty or failed slots are skipped.
					for(int i=0;i<this.arrUploadFile.Length;i++)
					{
						if(arrUploadFile[i]!=null && arrUploadFile[i]!="")
						{
							string UrlName=Request.Files[i].FileName;
							// Keeps only the part after the last backslash, e.g. "C:\a\b.txt"
							// gives n=4 and Substring(5, 5) = "b.txt"; with no backslash n is -1
							// and the whole name is kept.
							int n = UrlName.LastIndexOf("\\",UrlName.Length-1);
							string filename=UrlName.Substring(n+1,UrlName.Length-n-1);
							SF.add(fileID,filename,arrUploadFile[i]);
						}
					}
					if(saved)
						Response.Write("<script>alert('保存成功！');parent.location='"+HttpUtility.JavaScriptStringEncode(url)+"'</script>");
					else
						Response.Write("<script>alert('保存失败！');</script>");
				}
				if(menu!=null && menu=="modify")
				{
					affixLab.Visible=true;
					affix.Visible=true;
					// Recreating the delete buttons with the same IDs during Load lets ASP.NET
					// raise their Click events later in this postback.
					BindAffix();
				}
			}
			
		}
		private void BindData(DataTable dt)
		{
			// Takes fileID from the first row, so the lookup must return at least one row.
			this.fileID = dt.Rows[0]["fileID"].ToString();
			ViewState["fileID"] = fileID;
			BindAffix();
			
		}
		/// <summary>
		/// 上传附件
		/// </summary>
		private bool uploadFile(){
			HttpFileCollection uploadFiles = Request.Files;
			// Counts inputs that were either empty or saved; the method returns true only when
			// this equals the number of posted files.
			int FileOK=0;
			for (int i = 0; i<uploadFiles.Count; i++)
			{
				HttpPostedFile userPostedFile = uploadFiles[i];
				 
				int filelen = userPostedFile.ContentLength;
				if (filelen == 0)
				{
					// An empty input counts as success, so leaving some of the four inputs blank
					// does not make the save fail.
					FileOK++;
					continue;
				}
				
				
				try{	
					//保存文件名
					fileExt[0] = System.IO.Path.GetFileName(File1.PostedFile.FileName).ToString().ToLower();
					fileExt[1] = System.IO.Path.GetFileName(File2.PostedFile.FileName).ToString().ToLower();
					fileExt[2] = System.IO.Path.GetFileName(File3.PostedFile.FileName).ToString().ToLower();
					fileExt[3] = System.IO.Path.GetFileName(File4.PostedFile.FileName).ToString().ToLower();
					// Despite its name, fileExt holds the whole lowercased file name, so the
					// stored name is the timestamp, the input index and the original name, e.g.
					// "<timestamp>2report.pdf" for the third input.
					string FileName=DateTime.Now.ToString("yyyyMMddhhmmss") + i.ToString()+fileExt[i].ToString();
					
					//存储的绝对地址
					string serverFolder = Request.PhysicalApplicationPath + "\\upload";
					if(!Directory.Exists(serverFolder))
						Directory.CreateDirectory(serverFolder);
					//服务端绝对地址+文件名
					string fileUrl = serverFolder + "\\" + FileName;
				   	// The path relative to the application root is what ends up in the url column
				   	// and is later joined back onto PhysicalApplicationPath.
				   	arrUploadFile[i]="upload\\" + FileName;

					userPostedFile.SaveAs(fileUrl);
					FileOK++;
				}
				
				catch(Exception ee){
					// A failed save clears the slot so Page_Load writes no database row for it,
					// and FileOK is not incremented, so the method returns false.
					arrUploadFile[i]=null;
					Console.WriteLine(ee.ToString() ); 
				} 
			}	 
			if (FileOK == uploadFiles.Count)
				return true;
			else
				return false;
		}
		/// <summary>
		/// 加载附件的超链接
		/// </summary>
		private void BindAffix(){
			long fileNo;
			// Parsing to long first means only a numeric value is placed into the "fileID=" filter
			// string.
			if(fileID!=null && fileID !="" && long.TryParse(fileID, out fileNo))
			{
				Table mytb = new Table();
				mytb.BorderWidth=0;
				mytb.HorizontalAlign = HorizontalAlign.Left;
				affix.Controls.Add(mytb);
				COSystemLib.Ado.SystemFile SFO=new COSystemLib.Ado.SystemFile();
				SFO.find("fileID=" + fileNo.ToString(System.Globalization.CultureInfo.InvariantCulture) );
				DataTable dt = SFO.Datatable ;
				if(dt != null)
				{
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						// fileInfos is filled again on every bind in this request, and btnRemove
						// reads it by the same index i.
						fileInfos[i]=new FileInfo();
						fileInfos[i].ID=dt.Rows[i]["ID"].ToString();
						fileInfos[i].URL=dt.Rows[i]["url"].ToString();
						//文件
						HyperLink mylk = new HyperLink();
						// The download link passes the full server path of the stored file
						// together with the name to show.
						mylk.NavigateUrl = "downLoad.aspx?FileName="+Request.PhysicalApplicationPath+dt.Rows[i]["url"].ToString()+"&textname="+dt.Rows[i]["fileName"].ToString();
						mylk.Text =  dt.Rows[i]["fileName"].ToString();
						mylk.ForeColor = System.Drawing.Color.Blue;
						//删除按钮
						Button btn=new Button();
						btn.Text="删除";
						btn.Click += new System.EventHandler(this.btnRemove);
						// The button ID is the row index and the row ID is "tr" plus that index;
						// btnRemove depends on this pair to find the row and the fileInfos entry.
						btn.ID=i.ToString();
						//添加单元格
						TableCell ocell1=new TableCell();
						ocell1.Controls.Add(mylk);
						//添加单元格
						TableCell ocell2=new TableCell();
						ocell2.Controls.Add(btn);
						//添加行
						TableRow otr=new TableRow();
						otr.ID="tr"+i.ToString();
						otr.Controls.Add(ocell1);
						otr.Controls.Add(ocell2);
						//添加表格行
						mytb.Rows.Add(otr);
					}
				}
			}
		}
		/// <summary>
		/// 删除附件
		/// </summary>
		private void btnRemove(object sender,EventArgs e){
			Button btnRemove=(Button)sender;
			
			//遍历正文中的所有控件并找到表格
			for(int i=0; i<affix.Controls.Count; i++)
			{
				// Finds the attachment table by comparing type names among the panel's children.
				if(affix.Controls[i].GetType().ToString()=="System.Web.UI.WebControls.Table")
				{
					Table mytb = (Table)affix.Controls[i];
					//遍历表格的所有行
					foreach(TableRow otr in mytb.Rows)
					{
						if(otr.ID == "tr"+btnRemove.ID)
						{
							try{
								// The button ID is the numeric row index set in BindAffix.
								int index=int.Parse(btnRemove.ID);
								//移除表格行
								mytb.Rows.Remove(otr);
								//删除数据库
								COSystemLib.Ado.SystemFile sf =new COSystemLib.Ado.SystemFile();
								sf.delete(Int64.Parse(fileInfos[index].ID));
								//删除文件
								File.Delete(Request.PhysicalApplicationPath+fileInfos[index].URL);
							}
							catch(Exception exp){
								// Errors from parsing or deleting are written to the console and
								// swallowed, so the page gives no error message.
								Console.WriteLine(exp.ToString() ); 
							}
							// Stops after the first matching row, since the rows collection has
							// just been changed.
							break;
						}
					}
				}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Entries are addressed by the same index as the delete buttons; the array is sized for 20
		/// rows.
		/// </summary>
		FileInfo[] fileInfos = new FileInfo[20];
		//记录文件在服务器上的路径
		string[] arrUploadFile = new string[4];
		//定义数组用以记录文件名
		private string[] fileExt = new string[4];
		/// <summary>
		/// Keeps the database ID and stored relative path of one listed attachment, so btnRemove
		/// can delete both the row and the file.
		/// </summary>
		private class FileInfo
		{
			public string ID="";
			public string URL="";
			public FileInfo(){}
		}
}
}
