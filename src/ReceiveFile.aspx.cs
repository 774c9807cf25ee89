/*
 * Stores one uploaded block per request: the request body is saved under the guid, store path,
 * file name and block index, then recorded for the session user. The reply is "Success" or
 * "Error:" followed by the exception message.
 */
using System;

public class FileUpload_ReceiveFile : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		BPM.Client.BPMConnection _cn = new BPM.Client.BPMConnection();
		try
		{
			try
			{
				Guid _sName = new Guid(Request.QueryString["guid"]);
				string _oriFileName = Request.QueryString["filename"];
				string _storePath = Request.QueryString["storepath"];
				int _blockIndex = int.Parse(Request.QueryString["blockindex"]);
				if (Session["UserID"] == null || Session["UserName"] == null)
					throw new InvalidOperationException("Session expired.");
				_cn.WebOpen(this);
				_cn.UploadFile(_sName, _storePath, _oriFileName, _blockIndex, Request.InputStream);

                //上传成功之后，插入集团流程挂接文件
                Newsee.Interface.HandleMinoFenOA _oabll = new Newsee.Interface.HandleMinoFenOA();
                // This runs after every block, not only the last one.
                _oabll.DoUpLoadFile(_sName.ToString(), _storePath, _oriFileName, Session["UserID"].ToString(), Session["UserName"].ToString());

				Response.Clear();
				Response.Write("Success");
			}
			catch (Exception e1)
			{
				Response.Clear();
				Response.Write("Error:");
				Response.Write(e1.Message);
			}
		}
		finally
		{
			_cn.Close();
		}
	}
}
