/*
 * Acts as the server end of a binary message protocol carried by DBstep.iMsgServer2000. The whole
 * request body is loaded into one message object, its OPTION field picks a handler, and that same
 * object, now holding status, errors and any file, is written back as the response. Downloads turn
 * an encrypted record id into a stored path; when only an .enf/.key pair exists, they decrypt to a
 * temporary file that is removed after loading. Uploads arrive as BEGIN, SAVEFILE and END
 * commands. BEGIN reports a resume point, SAVEFILE writes chunks to a per-user staging file, and
 * END encrypts or moves that file to a timestamped name and records it through SystemFile.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using COSystemLib.Ado;
using COSystemLib.Tools;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// FileUploadServer 的摘要说明。
	/// </summary>
	public class FileUploadServer : BasePage
	{
		public static System.Collections.Hashtable FilePoint=new Hashtable();	
		protected void Page_Load(object sender, System.EventArgs e)
		{
			DBstep.iMsgServer2000 MsgObj=new DBstep.iMsgServer2000();
			// The full request body is read in one call, sized by ContentLength.
			MsgObj.MsgVariant(Request.BinaryRead(Request.ContentLength));
			// A packet is accepted only if its DBSTEP field echoes the literal DBSTEP. Otherwise
			// its text and file parts are cleared and an error is returned.
			if (MsgObj.GetMsgByName("DBSTEP").Equals("DBSTEP"))		        
            {
                string Opt = MsgObj.GetMsgByName("OPTION");
				switch(Opt)
				{
					case "WEBGETFILE":
						WebGetFile(ref MsgObj);
						break;
					case "WEBPUTFILE":
						WebPutFile(ref MsgObj);
						break;
					case "MSGSEND":
						MSGSEND(ref MsgObj);
						break;
					default:
						// An unknown option sets both a STATUS text and an error that name the
						// option received.
						MsgObj.SetMsgByName("STATUS","Option错误："+MsgObj.GetMsgByName("OPTION"));
						MsgObj.MsgError("Option错误："+MsgObj.GetMsgByName("OPTION"));
						break;
				}
			}			
			else
			{
				MsgObj.MsgError("客户端发送数据包错误！");
				MsgObj.MsgTextClear();
				MsgObj.MsgFileClear();
			}
			// Every path ends here, so the reply is always the message object, whether a handler
			// filled it or only an error was set.
			Response.BinaryWrite(MsgObj.MsgVariant());
		}
		#region 下载服务器文件
		private void WebGetFile(ref DBstep.iMsgServer2000 FileObj)
		{
			string fileName=FileObj.GetMsgByName("FILENAME");
			string fName=string.Empty;
            bool isOpen = false;
            bool isDecrypted = false;
			// FILENAME carries an encrypted record id, not a path. If the decrypted value is not
			// positive, the lookup is skipped and fName stays empty, so the existence checks below
			// fail.
			long ID=PublicFuction.CNullToInt64(PublicFuction.Decrypt(fileName));
			if(ID>0)
			{
				System.Data.DataTable dt=new SystemFile().getFile(ID);
				if(dt.Rows.Count>0)
				{
					string url=dt.Rows[0]["URL"].ToString();
					string savePath=dt.Rows[0]["SavePath"].ToString();
					// An empty URL gives an empty path. Otherwise the path is SavePath+URL when
					// SavePath is set, or else URL mapped under the site root; for example,
					// SavePath 'X\' and URL 'a.doc' give 'X\a.doc'.
					fName=!url.Equals(string.Empty)?!savePath.Equals(string.Empty)?savePath+url:Server.MapPath("~\\"+url):"";
					fileName=dt.Rows[0]["FileName"].ToString();
				}
			}

            #region 文件的加密处理，2009081101
            //在应用程序加密传输范围，获取物理当前路径，验证应用程序文件是否存在，先验证文件是否存在。
            //设定执行状态，如果不存在，直接过

            //验证文件是否存在
            if(System.IO.File.Exists(fName))
                isOpen = true;

            //如果没验证通过，就验证加密文件是否存在
            if(!isOpen && System.IO.File.Exists(fName+".enf") && System.IO.File.Exists(fName+".key"))
            {
                //开始执行解密代码
                FileUoload f=new FileUoload();
                // The decrypted copy gets a unique GUID suffix next to the original, so two
                // downloads of the same file write to different temporary files.
                string plainFile=fName+"."+Guid.NewGuid().ToString("N");
                f.DecryptFile(fName+".enf",fName+".key",plainFile);
                fName=plainFile;
                isDecrypted = true;
                isOpen = true;
            }
            if(!isOpen)
            {
                FileObj.SetMsgByName("STATUS","文件不存在或者文件已经遭到破坏！");
                // A missing file is reported only through STATUS, and the error slot is cleared.
                FileObj.MsgErrorClear();
            }
            else
            {
            #endregion 文件的加密处理，2009081101

			    // MsgFileLoad attaches the file contents to the message that Page_Load sends back.
			    if(FileObj.MsgFileLoad(fName))
			    {
				    FileObj.SetMsgByName("STATUS","打开成功！");
				    FileObj.MsgErrorClear();
			    }
			    else
			    {
				    FileObj.MsgError("打开失败！");
			    }
			    // Only the temporary decrypted copy is deleted; a plain original is left in place.
			    if(isDecrypted && System.IO.File.Exists(fName))
				    System.IO.File.Delete(fName);
            }
		}
		#endregion
		#region 上传服务器文件
		private void WebPutFile(ref DBstep.iMsgServer2000 FileObj)
		{
			string Command;
			string FileName;
			Command=FileObj.GetMsgByName("COMMAND");
			FileName=FileObj.GetMsgByName("FILENAME");
			if(Command.Equals("BEGIN")){
				// BEGIN asks SystemFile for the stored resume point of this name and size. Any
				// value below -1 is clamped to -1 before it is sent back as FILEPOINT.
				int fp=new SystemFile().GetFilePoint(FileName,FileObj.GetMsgByName("FILESIZE"));
				//设置文件上传断点续传必须让文件可覆盖，以免造成文件失真 2009080802
				fp=fp<-1?-1:fp;
				FileObj.SetMsgByName("FILEPOINT",fp.ToString());

			     FileObj.MsgErrorClear();		
			}
			else if(Command.Equals("SAVEFILE"))
			{
				// INDEX is the chunk position sent by the client, and a non-numeric value makes
				// Convert.ToInt32 throw.
				int fIndex=System.Convert.ToInt32(FileObj.GetMsgByName("INDEX").ToString());
				string fSize=FileObj.GetMsgByName("FILESIZE");
				// A positive size saves the chunk at INDEX and records that index as the new
				// resume point. A zero size only creates an empty staging file if none exists yet.
				if(PublicFuction.CNullToInt64(fSize)>0)
				{
					if(FileObj.SaveFromStream(UploadFilePath(Session["UserID"].ToString()+fSize+FileName),fIndex))
					{
						new SystemFile().SetFilePoint(fIndex,FileName,fSize);
						FileObj.MsgErrorClear();
					}
					else
					{
						FileObj.MsgError("保存断点文件失败！");
					}
				}else
				{
					if(!System.IO.File.Exists(UploadFilePath(Session["UserID"].ToString()+fSize+FileName)))
					{
						System.IO.StreamWriter fs=System.IO.File.CreateText(UploadFilePath(Session["UserID"].ToString()+fSize+FileName));
						fs.Close();
					}
				}
			}
			else if(Command.Equals("END"))
			{
				SaveFile(FileObj);
				FileObj.MsgErrorClear();
			}

			// File payloads are always cleared before the reply, so uploaded chunk data is not
			// sent back.
			FileObj.MsgFileClear();
		}
		#endregion
		#region 保存文件
		private void SaveFile(DBstep.iMsgServer2000 FileObj)
		{
			string fileName=FileObj.GetMsgByName("FILENAME");
			// The stored name is a yyyyMMddHHmmssfff timestamp followed by the client's bare file
			// name, so the same name uploaded in different milliseconds does not collide.
			string serverFileName=System.DateTime.Now.ToString("yyyyMMddHHmmssfff")+Path.GetFileName(fileName);
			string srcFile=UploadFilePath(Session["UserID"].ToString()+FileObj.GetMsgByName("FILESIZE")+fileName);
			string destFile=UploadFilePath(serverFileName);
			//文件小于100M进行加密处理 2009080802
			if(PublicFuction.CStrToInt(FileObj.GetMsgByName("FILESIZE"))<102400000){
				FileUoload  f= new FileUoload ();
				f.EncryptFile(srcFile,destFile+".enf",destFile+".key");
				//文件加密后删除要上传的文件
				System.IO.File.Delete(srcFile);
			}else{
				System.IO.File.Move(srcFile,destFile);//移动
			}

			SystemFile systemFile=new SystemFile();
			// serverFileName carries no .enf suffix, matching the download code, which looks for
			// the plain name first and then name+.enf and name+.key.
			systemFile.SaveFile(fileName,serverFileName,FileObj.GetMsgByName("FILESIZE"));
		}
		#endregion save文件结束

		/// <summary>
		/// Only the last path segment of name is kept and placed under FileUoload.ServerPath, so
		/// '71024a.doc' stays whole while 'x\y.doc' becomes 'y.doc'.
		/// </summary>
		private string UploadFilePath(string name)
		{
			return FileUoload.ServerPath+Path.GetFileName(name);
		}

		private void MSGSEND(ref DBstep.iMsgServer2000 FileObj)
		{
			// GETSERVERTIME returns the client's STRING followed by the server's current time.
			// RUNSERVERFUNCTION returns A times B, so A=6 and B=7 give RESULT 42, and non-numeric
			// input throws. Any other FUNCTION leaves the message unchanged.
			string Fun=FileObj.GetMsgByName("FUNCTION");
			if(Fun.Equals("GETSERVERTIME"))
			{
				string Str=FileObj.GetMsgByName("STRING");
				DateTime ServerTime = System.DateTime.Now;
				FileObj.SetMsgByName("SERVERTIME",Str+ServerTime);
				FileObj.MsgErrorClear();
			}
			if(Fun.Equals("RUNSERVERFUNCTION"))
			{
				string a=FileObj.GetMsgByName("A");
				string b=FileObj.GetMsgByName("B");
				int result=System.Convert.ToInt32(a)*System.Convert.ToInt32(b);
				FileObj.SetMsgByName("RESULT",result.ToString());
				FileObj.MsgErrorClear();
			}
		}
	}
}
