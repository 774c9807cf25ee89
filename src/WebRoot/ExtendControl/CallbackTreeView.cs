/*
 * Sets a flow-folder node's text to its value padded with a non-breaking space on each side, only
 * during a callback, and only then passes the node to the base TreeView's populate handling.
 */
using System.Web.UI.WebControls;

namespace WebRoot.ExtendControl
{
    /// <summary>
    /// Mono 的 TreeView 在按需展开的回调里只按值、图标与链接重建节点，没有节点文字；
    /// 流程目录节点(图标 com_flowfolder.gif)在交给页面展开之前取回页面给它的文字(前后各一个空格的目录名)
    /// </summary>
    public class CallbackTreeView : TreeView
    {
        protected override void OnTreeNodePopulate(TreeNodeEventArgs e)
        {
            if (Page.IsCallback && e.Node.ImageUrl.EndsWith("com_flowfolder.gif"))
                e.Node.Text = "&nbsp;" + e.Node.Value + "&nbsp;";
            base.OnTreeNodePopulate(e);
        }
    }
}
