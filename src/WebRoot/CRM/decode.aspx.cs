/*
 * Decodes text typed into TextBox1 with MemberTools.Decode when Button1 is clicked and shows the
 * result in PlaceHolder1 after a "密码" label. OnInit wires both handlers, and each page load first
 * constructs an Authorization.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebRoot;
using COSystemLib.Base;
using WebRoot.MemberCS;

namespace WebRoot.CRM
{
    public class decode1 : BasePage
    {
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;

        private void Page_Load(object sender, EventArgs e)
        {
            // The new object is discarded, so any effect comes only from its constructor.
            new Authorization("301520");
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load and Button1_Click here, before the Load and Click
        /// events can be raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Button1.Click += new System.EventHandler( this.Button1_Click );
            this.Load += new System.EventHandler( this.Page_Load );

        }
        #endregion

        private void Button1_Click( object sender, System.EventArgs e )
        {
            string sPass = MemberTools.Decode( this.TextBox1.Text );
            // HtmlEncode makes the decoded value display as literal text instead of markup.
            PlaceHolder1.Controls.Add( new LiteralControl( "密码: " + HttpUtility.HtmlEncode( sPass ) ) );
        }

    }
}
