/*
 * Sets up a two-list precinct picker. ListBox1 is filled from the Wygl_Res_Precinct table through
 * BindData. Precincts already chosen arrive as slash-separated PrecinctName and PrecinctID query
 * values and are moved from ListBox1 into ListBox2. Page_Load sets both fields on the first
 * request and only then calls setData, which relies on them.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib.Business;


namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class ShowPrecinctSelect : BasePage
    {
        protected System.Web.UI.WebControls.ListBox ListBox1;
        protected System.Web.UI.WebControls.ListBox ListBox2;
        protected System.Web.UI.HtmlControls.HtmlForm House_Block_Index;
        //小区
        private string PrecinctName = string.Empty;
        //小区ID
        private string PrecinctID = string.Empty;


        //控件初始化,加载事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Both query values must be present; a missing one throws on ToString.
                PrecinctName = Request.QueryString["PrecinctName"].ToString();
                PrecinctID = Request.QueryString["PrecinctID"].ToString();

                //属性初始化调用
                this.setData();
            }
        }


        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {

            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
        /// <summary>
        ///  初始化数据绑定
        /// </summary>
        protected override void setData()
        {
            new BindData(null, ListBox1, "Wygl_Res_Precinct", "PrecinctName", "PrecinctID", null, "");
            // The literal text undefined counts as empty, so a caller that passes an unset script
            // variable gets no preselection.
            if (PrecinctName == "undefined")
            {
                PrecinctName = string.Empty;
            }
            if (PrecinctID == "undefined")
            {
                PrecinctID = string.Empty;
            }


            if (PrecinctName != string.Empty)
            {
                string[] precincyName = new string[0];
                precincyName = PrecinctName.Split('/');
                string[] precincyID = new string[0];
                precincyID = PrecinctID.Split('/');
                // Empty ids are dropped and the rest are packed from the front, so names pair with
                // ids by position among the non-empty ids. For example, ids 1//2 with names A/B
                // give A=1 and B=2.
                string[] newPrecincyID = new string[precincyName.Length];

                int j = 0;
                for (int i = 0; i < precincyID.Length; i++)
                {
                    if (precincyID[i].Length > 0)
                    {
                        newPrecincyID[j] = precincyID[i];
                        j++;
                    }
                }

                for (int i = 0; i < precincyName.Length; i++)
                {
                    ListItem li = new ListItem();
                    li.Text = precincyName[i];
                    li.Value = newPrecincyID[i];
                    // Remove matches on both text and value, so an item leaves ListBox1 only when
                    // both equal a bound row. It is added to ListBox2 either way.
                    ListBox1.Items.Remove(li);
                    ListBox2.Items.Add(li);
                }

            }
        }

    }
}
