/*
 * Returns, as plain response text, the file version of XFormAgent.cab in the same physical folder
 * as this page. If the version is empty or reading it throws, it returns a message starting with
 * "Error:" instead. Response.End after either branch ends the request so nothing else is appended.
 */
using System;
using System.Web;
using System.IO;
using System.Diagnostics;

public partial class ClientSupport_GetAgentVersion : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string fileName = Path.Combine(Path.GetDirectoryName(Request.PhysicalPath), "XFormAgent.cab");
            FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(fileName);
            Response.Clear();
            Response.BufferOutput = true;
            if (!string.IsNullOrEmpty(fvInfo.FileVersion))
                Response.Write(fvInfo.FileVersion);
            else
                Response.Write("Error:" + fileName + " can't be read!");
        }
        catch (Exception ex)
        {
            Response.Clear();
            Response.BufferOutput = true;
            Response.Write("Error:" + ex.Message);
        }
        Response.End();
    }
}
