/*
 * Serves stored attachments and a few file actions through one page. Without an Action query
 * value, it finds a path in one of three ways: from an encrypted ID in the query, from a FileID
 * plus name owned by the session user, or from a raw FileName. It then streams the file as an
 * attachment, first decrypting an .enf/.key pair to the plain path and deleting that plain copy
 * afterwards. With Action, it deletes records by id or name, removes a file and its search index
 * entry while writing script into Js to reload the parent's file list, or hands a download to
 * BPMUpDownFile.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;
using COSystemLib.Business;
using COSystemLib.Tools;
using System.IO;
using Microsoft.JScript;
using ObteLixBPM;

using COSystemLib;

using AdministrationLib.Document;
using NWLucene;

namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// downLoad 的摘要说明。
	/// </summary>
	public class downLoad : BasePage
	{
		#region Page_Load
		protected void Page_Load(object sender, System.EventArgs e)
		{
			#region Action
			if(Request.QueryString["Action"] !=null)
			{
				goAction();
			}
			else
			{
				#region 直接用url取文件名，由之前代码产生，和Action=Down使用的条件一样
				// The raw FileName and textname are only fallbacks; the database lookups below
				// replace them and set isFromDb.
				string fName=Request.QueryString["FileName"];
				string textName=Request.QueryString["textname"];
				bool isFromDb=false;
				// The encrypted id is everything after the first four characters of the raw query,
				// so ID must be the first parameter. For example, '?ID=abc' becomes 'abc' after
				// Remove(0,4).
				if(Request.QueryString["ID"]!=null && Request.Url.Query.Length>4)
				{
					long SID=PublicFuction.CNullToInt64(PublicFuction.Decrypt(Request.Url.Query.Remove(0,4)));
					if(SID>0)
					{
						SystemFile systemFile=new SystemFile();
						DataTable dtTmp=systemFile.getFile(SID);
						if(dtTmp.Rows.Count>0)
						{
							string url=dtTmp.Rows[0]["URL"].ToString();
							string savePath=dtTmp.Rows[0]["SavePath"].ToString();
							fName=!url.Equals(string.Empty)?!savePath.Equals(string.Empty)?savePath+url:Server.MapPath("~\\"+url):"";
							textName=dtTmp.Rows[0]["FileName"].ToString();
							isFromDb=true;
						}
					}
				}
				#endregion
				#region old
				if(Request["FileID"]!=null)
				{
					//文件查询条件增加用户ID，安全代码
					fName=Microsoft.JScript.GlobalObject.unescape(fName);
					long FileID=PublicFuction.CNullToInt64(Request["FileID"]);
					COSystemLib.Ado.SystemFile SysFile=new COSystemLib.Ado.SystemFile();
					// Filtering on the session user id means a record is found here only for its
					// creator, and the unescaped FileName must also match the stored name.
					DataTable dt_file=SysFile.Query(" And FileID="+FileID+" And CreateUserID="+HttpContext.Current.Session["UserID"].ToString()+" And FileName='"+PublicFuction.CStrToSqlStr(fName)+"'");
					if(dt_file.Rows.Count>0)
					{
						string url=dt_file.Rows[0]["URL"].ToString();
						string savePath=dt_file.Rows[0]["SavePath"].ToString();
						fName=!url.Equals(string.Empty)?!savePath.Equals(string.Empty)?savePath+url:Server.MapPath("~\\"+url):"";
						textName=dt_file.Rows[0]["FileName"].ToString();
						isFromDb=true;
					}
				}
				#endregion
				// A path that does not come from a database row must, after its separators are
				// normalized, fall inside the application's upload folder. Paths taken from the
				// database skip this check.
				string uploadDir=Path.GetFullPath(Request.PhysicalApplicationPath+"upload")+Path.DirectorySeparatorChar;
				if(fName!=null && fName!="" && (isFromDb || Path.GetFullPath(fName.Replace('\\',Path.DirectorySeparatorChar)).StartsWith(uploadDir)))
				{
					try
					{
						#region 文件的加密处理，2009081101
						//在应用程序加密传输范围，获取物理当前路径，验证应用程序文件是否存在，先验证文件是否存在。
						//设定执行状态，如果不存在，直接过
						bool isOkPath = false;
						// isOpen marks a plain file that was produced here by decryption and must
						// be deleted in the finally block.
						bool isOpen = false;

						//验证文件是否存在
						if(System.IO.File.Exists(fName))
							isOkPath = true;

						//如果没验证通过，就验证加密文件是否存在
						if(!isOkPath && System.IO.File.Exists(fName+".enf") && System.IO.File.Exists(fName+".key"))
						{
							//开始执行解密代码
							FileUoload f=new FileUoload();
							// Decryption writes straight to the stored plain name, and the finally
							// block removes that file after streaming.
							f.DecryptFile(fName+".enf",fName+".key",fName);
							isOkPath = true;
							isOpen = true;
						}
						if(!isOkPath)
						{
							//找不到您要下载的文件,停止执行下面代码
							PublicFuction.PopMsg("您要打开的文件遭破坏或不存在！");
							// The method shows PopMsg and returns before any download headers are
							// written.
							return;
						}
						#endregion 文件的加密处理，2009081101

						FileStream fs = null;
						try
						{
							fs = new FileStream(fName,FileMode.Open);
							long fnLenth=fs.Length;
							Context.Response.AddHeader("Connection","Keep-Alive");
							Context.Response.ContentType="application/octet-stream";
							// The download name is the stored FileName, or the textname query
							// value when no record was found, URL-encoded as UTF-8.
							Context.Response.AddHeader("Content-Disposition","attachment;filename="+HttpUtility.UrlEncode(textName,System.Text.Encoding.UTF8));
							Context.Response.AddHeader("Content-Length",fnLenth.ToString());
							if(fnLenth>0)
							{
								// The whole file is read into one array sized from its length, and
								// the int cast limits this to lengths that fit in an int.
								byte [] b=new byte[fnLenth];
								fs.Read(b,0,(int)fnLenth);
								Context.Response.BinaryWrite(b);
							}
						}
						finally
						{
							if(fs!=null)
								fs.Close();

							#region 如果是解密的，操作后要删除，恢复物理文件加密文件状态，2009081101
							// Only decrypted copies are deleted, so an originally plain file stays
							// on disk.
							if(isOpen)
								System.IO.File.Delete(fName);
							#endregion
						}
					}
					catch(Exception err)
					{
						// Any exception from opening, decrypting or streaming is shown through
						// PopMsg with its message.
						PublicFuction.PopMsg(err.Message);
					}
				}
				else
				{
					PublicFuction.PopMsg("找不到您要下载的文件！");
				}
			}
			#endregion
		}
		#endregion Page_Load 结束
		#region Action
		private void goAction()
		{
			// Action is lowercased, so matching ignores case. Unknown values fall through with no
			// action.
			string action=Request.QueryString["Action"]!=null?Request.QueryString["Action"].ToString().ToLower():string.Empty;
			switch(action)
			{
				case "del":
					Del();
					break;
				case "delfile":
					DelFile();
					break;
				case "delfilename":
					DelFileName();
					break;
				case "downloadwebservicesfile":
					DownloadWebServicesFile();
					break;
			}
		}

		/// <summary>
		/// 接收来自webservices的共同调用，下载文件
		/// 
		/// 录音文件,下载时注意加上参数，isWuye=true,如果为否，默认为false
		/// </summary>
		private void DownloadWebServicesFile() {
            string fileName = Request.QueryString["FileName"] != null ? Request.QueryString["FileName"].ToString() : string.Empty;//解密前的文件名称，all.zip.fwef23gg
			string userPath = Request.QueryString["UserPath"]!=null ? Request.QueryString["UserPath"].ToString() : string.Empty;
			#region 录音特殊参数
			// Only the exact value true marks a recording. A recording request with an empty or
			// non-.wav name writes an apology, and the download below still runs whenever the name
			// is non-empty.
			string isWuye = Request.QueryString["isWuye"]!=null ? Request.QueryString["isWuye"].ToString() : string.Empty;
			bool isRecord = false;
			if (!string.IsNullOrEmpty(isWuye)
				&& "true".Equals(isWuye)){
				isRecord = true;
				if (string.IsNullOrEmpty(fileName) || !fileName.EndsWith(".wav")) {
					Response.Write("抱歉,录音文件不存在!文件名:"+HttpUtility.HtmlEncode(fileName));
				}
			}
			#endregion
			if (!string.IsNullOrEmpty(fileName)) {
				// BPMUpDownFile does the actual lookup and streaming, given the name, the user
				// path and the recording flag.
				BPMUpDownFile.DownloadFile(fileName,userPath,isRecord);
			}else {
				Response.Write("抱歉,录音文件不存在!文件名:"+fileName);
			}
		}

        /// <summary>
        /// 根据ID删除文件
        /// </summary>
        private void DelFile()
        {
            // FileID is read from any request collection, and an empty value skips deletion.
            string id = Request["FileID"] != null ? Request["FileID"] : string.Empty;
            if (!string.IsNullOrEmpty(id))
            {
                new SystemFile().Del(PublicFuction.CNullToInt64(id));
            }
        }
        /// <summary>
        /// 文件名中的名字编码脚本错误，有“&”回报错
        /// </summary>
        private void DelFileName()
    {
        // The name is unescaped before deletion, and FileID defaults to 0 when absent.
        string fileName = Request["FileName"] != null ? Microsoft.JScript.GlobalObject.unescape(Request["FileName"].ToString()) : string.Empty;
        if(!string.IsNullOrEmpty(fileName))
        {
            long fileId=Request["FileID"] != null ? PublicFuction.CNullToInt64(Request["FileID"]): 0;
            new SystemFile().Del(fileName,fileId);
        }
    }
		/// <summary>
		/// 根据ID删除文件
		/// </summary>
		private void Del()
		{
			// ID is the System_File record id. A value of zero or less, or no matching row, does
			// nothing.
			long ID=PublicFuction.CNullToInt64(Request.QueryString["ID"]);
			if(ID>0)
			{
				SystemFile systemFile=new SystemFile();
				DataTable dt=systemFile.getFile(ID);
				if(dt.Rows.Count>0)
				{
					//先从索引里面移除
					DelIndex(ID.ToString());

					// FileID is read before the row is deleted, because the document counter and
					// the list rebuild below still need it.
					long fileID=PublicFuction.CNullToInt64(dt.Rows[0]["FileID"]);
					
					systemFile.del(ID);
					//编辑中附件删除的话，需要将编辑中附件数量减一
					AdministrationLib.Document.Document doc=new Document();
					doc.SetFileNum(fileID);
					//写入编辑状态
					string files=string.Empty;
					// With a document id, the list is rebuilt from that document. Otherwise it
					// comes from the comma-separated ids in Session UploadFileID, so '3,5' gives '
					// And ID IN(3,5)'. Double quotes are backslash-escaped to fit the JavaScript
					// string literal.
					if(fileID>0)
						files=systemFile.GetEditList(fileID).Replace("\"","\\\"");
					else if(Session["UploadFileID"]!=null  && !Session["UploadFileID"].ToString().Equals(string.Empty))
					{
						string fileSql=" And ID IN("+Session["UploadFileID"].ToString()+")";
						files=systemFile.GetUploadList(fileSql).Replace("\"","\\\"");
					}
					// Js holds a script that passes the escaped list to parent._File.Reload when
					// the parent has that object, and shows an alert otherwise.
					Js="<script  type=\"text/javascript\">\nvar iHTML=\""+Microsoft.JScript.GlobalObject.escape(files)+"\";\nif(typeof(parent._File)==\"object\")parent._File.Reload(iHTML);else alert(\"删除成功\");\n</script>";
				}
			}
		}
		#endregion Action 结束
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
		
		/// <summary>
		/// Stays empty unless Del finds and deletes a record.
		/// </summary>
		public string Js=string.Empty;
		#region 删除索引
		private bool DelIndex(string ID)
		{
			// The index and history folders, index and index2, are resolved two levels above this
			// page.
			string IndexPath = Server.MapPath("../../index") + @"\";
			string HistoryPath = Server.MapPath("../../index2") + @"\";
			NWLucene.LuceneDotNet LucObj = new NWLucene.LuceneDotNet(IndexPath, HistoryPath);
			string strSql="";
			DataTable dt=new DataTable();
            bool isSuccess = true;

            #region 文件的加密处理，2009081101
            //1、找到当前文件的保留目录。
            strSql=" select * from System_File where ID ="+ID;
            dt.Clear();
            // Fills dt with every System_File row that has this ID, and the arrays below are sized
            // to however many rows come back.
            DataSource.Query(strSql,null,dt);
            string[] fPaths=new string[dt.Rows.Count];
            for(int i=0;i<dt.Rows.Count;i++)
            {
                string url=dt.Rows[i]["URL"].ToString();
				string savePath=dt.Rows[i]["SavePath"].ToString();
				fPaths[i]=!url.Equals(string.Empty)?!savePath.Equals(string.Empty)?savePath+url:Server.MapPath("~\\"+url):"";
            }

            //将数据库的路径，验证和解密代码重新写一次
            bool[] isOpen=new bool[fPaths.Length];
            // Each path is decrypted if needed before DelIndexFile runs. A failure for one file is
            // swallowed and the loop moves on.
            for(int i=0;i<fPaths.Length;i++)
            {
                isOpen[i]=false;
                if(fPaths[i]!=null && fPaths[i]!="")
                {
                    try
                    {
                    	//在应用程序加密传输范围，获取物理当前路径，验证应用程序文件是否存在，先验证文件是否存在。
		                //设定执行状态，如果不存在，直接过
		                bool isOkPath = false;

		                //验证文件是否存在
		                if(System.IO.File.Exists(fPaths[i]))
		                    isOkPath = true;

		                //如果没验证通过，就验证加密文件是否存在
		                if(!isOkPath && System.IO.File.Exists(fPaths[i]+".enf") && System.IO.File.Exists(fPaths[i]+".key"))
		                {
		                    //开始执行解密代码
		                    FileUoload f=new FileUoload();
		                    f.DecryptFile(fPaths[i]+".enf",fPaths[i]+".key",fPaths[i]);
		                    isOkPath = true;
		                    isOpen[i] = true;
		                }
                        
						
                        LucObj.DelIndexFile(new FileInfo(fPaths[i]), "ID");
                    }
				    catch(Exception)
				    {
				    }
                }
            }
            #endregion 文件的加密处理，2009081101

            #region 如果是解密的，操作后要删除，恢复物理文件加密文件状态，2009081101
            // Cleanup runs after all index removals and deletes only the copies this method
            // decrypted.
            for(int i=0;i<fPaths.Length;i++)
            {
                if(isOpen[i])
		        {
		            System.IO.File.Delete(fPaths[i]);
		        }
            }
            #endregion 如果是解密的，操作后要删除，恢复物理文件加密文件状态，2009081101

		    return isSuccess;//删除附件结束
		}
		#endregion 删除索引结束
	}
}
