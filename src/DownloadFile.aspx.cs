/*
 * Passes a stored file to BPMUpDownFile.DownFile only when a tid query value is present; otherwise
 * the response is left untouched.
 */
using System;

public class FileUpload_DownloadFile : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{

		try
		{
			string _metadata = Request.QueryString["md"];
			string _filename = Request.QueryString["file"];
			string _storePath = Request.QueryString["storepath"];
			if (_storePath == null)
                _storePath = string.Empty;

            // If tid is present but file is missing, Replace throws and the exception propagates.
            if (!string.IsNullOrEmpty(Request.QueryString["tid"]))
            {
                _filename = _filename.Replace("%ub7", "·");
                NewSeeBPM.BPMUpDownFile.DownFile(Request.QueryString["tid"].ToString(), _filename, _storePath);
            }
		}
		finally
		{ }
	}
}
