/*
 * Master page for submit confirmation messages. MsgCaption and MsgText read and write the title
 * and message labels directly, so content pages change what is shown by setting them through the
 * master.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Template_SubmitCfm : System.Web.UI.MasterPage 
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    //页面标题
    public String MsgCaption
    {
        get
        {
            return this._labTitle.Text;
        }
        set
        {
            this._labTitle.Text = value;
        }
    }

    //显示的页面信息
    public String MsgText
    {
        get
        {
            return this._labMsg.Text;
        }
        set
        {
            this._labMsg.Text = value;
        }
    }
}
