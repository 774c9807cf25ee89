/*
 * Builds a menu of report links for the folder selected in an outside tree view, and does nothing
 * while the TreeView property is unset. Page_Load drops the first character of the selected node's
 * value path and asks the BPM server for the reports under that path that the user may view. It
 * then adds one menu item for each report whose default view is Default or Column, opening the
 * matching report page in the "_reportBody" frame.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Resources;

using BPM;
using BPM.WebControls;
using BPM.Client;

public partial class Controls_ReportView : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.Menu _menuReport;

    protected System.Web.UI.WebControls.TreeView _treeView = null;
    public TreeView TreeView
    {
        set
        {
            _treeView = value;
        }

        get
        {
            return _treeView;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (_treeView == null) return;

        string path = string.Empty;
        if (_treeView.SelectedNode != null)
        {
            path = _treeView.SelectedNode.ValuePath;
            // Drops only the first character, so a value path of "/Finance" becomes "Finance";
            // with no selection the path stays empty.
            if (path != null && path.Length >= 1) path = path.Substring(1);
        }

        BPMConnection conn = new BPMConnection();
        ReportCollection rptlist = null;
        try
        {
            // The connection closes in finally even when opening or listing throws; the exception
            // still propagates and the menu is left as it was.
            conn.WebOpen(this.Page);
            rptlist = conn.GetReportList(path, BPMPermision.View);
        }
        finally
        {
            conn.Close();
        }

        // The menu is cleared and rebuilt from the new report list on every load.
        _menuReport.Items.Clear();

        foreach (Report rpt in rptlist)
        {
            string viewUrl = null;
            ReportView rptView = rpt.DefaultView;
            // A report whose default view type matches neither case leaves viewUrl null and gets
            // no menu item.
            switch (rptView.ViewType)
            {
                case ReportViewType.Default:
                    viewUrl = "DefaultView.aspx";
                    break;
                case ReportViewType.Column:
                    viewUrl = "ColumnView.aspx";
                    break;
            }

            if (viewUrl != null)
            {
                MenuItem item = new MenuItem();
                // The rpt parameter is the path, "/" and the report name, UTF-8 URL-encoded; at
                // the empty root path this gives "/" + name.
                item.NavigateUrl = string.Format("../Reports/{0}?rpt={1}",viewUrl,
                    HttpUtility.UrlEncode(path + "/" + rpt.Name, System.Text.Encoding.UTF8));
                item.Target = "_reportBody";
                // The name is HTML-encoded because Text is emitted as markup next to the icon.
                item.Text = "<div><img src=\"../Images/op_recede.gif\"  align=\"middle\" style=\"border-width:0px;\"/>" + HttpUtility.HtmlEncode(rpt.Name) + "</div>";
                _menuReport.Items.Add(item);
            }
        }
    }
}
