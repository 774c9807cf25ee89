/*
 * Shows a read-only view of one meeting, picked by the meetingid query value. On the first
 * request, Page_Load stores that id in ViewState. setData then loads the record through mt, copies
 * its fields into labels, text boxes and two bound drop-down lists, and calls BindAffix to render
 * download links for the record's attachments. draws then appends HTML table rows for the
 * meeting's public schedule items and its note items into the jsPc and ksPc placeholders. Nothing
 * is rebuilt on postback.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;


namespace WebRoot.OfficeManagement.Main
{
	public class MeetingNews : BasePage
	{
		protected System.Web.UI.WebControls.Label titleLab, Label1;
		protected System.Web.UI.WebControls.TextBox title;
		protected System.Web.UI.WebControls.Label flowIDLab;
		protected System.Web.UI.WebControls.DropDownList flowID;
		protected System.Web.UI.WebControls.Label personsLab;
		protected System.Web.UI.WebControls.TextBox persons;
        protected System.Web.UI.WebControls.Label roomIDLab;
		protected System.Web.UI.WebControls.DropDownList roomID;
        protected System.Web.UI.WebControls.Label recordPersonsLab;
		protected System.Web.UI.WebControls.TextBox recordPersons;
		protected System.Web.UI.WebControls.Label aDateLab;
		protected System.Web.UI.WebControls.TextBox aDate;
		protected System.Web.UI.WebControls.Label otherPersonLab;
		protected System.Web.UI.WebControls.TextBox otherPerson;
		protected System.Web.UI.WebControls.Label bDateLab;
		protected System.Web.UI.WebControls.TextBox bDate;
		protected System.Web.UI.WebControls.Label summaryLab;
		protected System.Web.UI.WebControls.TextBox summary;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Panel Panel1;

        protected Panel Panel2;
        protected PlaceHolder jsPc;
        protected Panel infoPanel1;
        protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox note;
        protected System.Web.UI.WebControls.Label Label6;
        protected PlaceHolder ksPc;
        protected System.Web.UI.WebControls.Panel affixLab;
        protected System.Web.UI.WebControls.Panel affix;
        protected System.Web.UI.WebControls.Label Label9;
        /// <summary>
        /// The three meeting objects are created per request. setData calls findbyMeetingId before
        /// any fieldByName read on mt, so every later read comes from that one meeting record.
        /// </summary>
        MeetingManagerLib.Meeting mt = new MeetingManagerLib.Meeting();
		MeetingManagerLib.MeetingSchedule ms = new MeetingManagerLib.MeetingSchedule();
        MeetingManagerLib.MeetingNote mn = new MeetingManagerLib.MeetingNote();

        COSystemLib.Ado.SystemPublish sp = new COSystemLib.Ado.SystemPublish();
        /// <summary>
        /// Filled from ViewState in BindAffix. An empty value means no attachment table is added.
        /// </summary>
        string fileID = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {
                // The id is kept in ViewState so setData, draws and BindAffix all work from the
                // same meeting id.
                this.ViewState["businessId"] = Request.QueryString["meetingid"].ToString();
                setData();
                // draws runs after setData but fills different placeholders, so it does not depend
                // on the fields setData sets.
                draws();
            }
		}
		/// <summary>
		/// Fills the form from the meeting record. The flowID and fileID entries it stores in
		/// ViewState outlive this request and are read again on postback.
		/// </summary>
		protected override void setData()
		{
            mt.findbyMeetingId(this.ViewState["businessId"].ToString());
            // The last argument passes the meeting's stored FlowID, and on the next line its
            // RoomID, so each list is tied to the current record.
            new COSystemLib.BindData("4",flowID,"WF_Flow","FlowName","FlowID","FlowCatalog",mt.fieldByName("FlowID").ToString());
            new COSystemLib.BindData(null,roomID,"System_MeetingRoom","RoomName","RoomID",null,mt.fieldByName("RoomID").ToString());

			this.ViewState["flowID"]=mt.fieldByName("flowID").ToString();
            

            title.Text = mt.fieldByName("title").ToString();

            // A Label renders its Text as raw markup, so the title is HTML-encoded here. The
            // TextBox above encodes its own value.
            titleLab.Text = HttpUtility.HtmlEncode(mt.fieldByName("title").ToString());

            persons.Text = mt.fieldByName("persons").ToString();
			recordPersons.Text = mt.fieldByName("recordPersons").ToString();
			otherPerson.Text = mt.fieldByName("otherPerson").ToString();
			aDate.Text = mt.fieldByName("BeginDate").ToString();
            bDate.Text = mt.fieldByName("EndDate").ToString();
            summary.Text = mt.fieldByName("summary").ToString();
            // The note box shows the MeetingStatus column.
            note.Text = mt.fieldByName("MeetingStatus").ToString();
            // fileID goes through ViewState because BindAffix, called next, reads it from there.
            this.ViewState["fileID"] = mt.fieldByName("fileID").ToString();
            BindAffix();
        }
        /// <summary>
        /// Emits only tr and td markup as LiteralControls, so the enclosing table tags must come
        /// from the page markup.
        /// </summary>
        private void draws()
        {
            DataTable dt = new DataTable();

            dt = ms.findBymid(this.ViewState["businessId"].ToString());
            // A null or empty result adds no schedule rows.
            if(dt!=null&&dt.Rows.Count>0)
            {
                for(int i=0;i<dt.Rows.Count;i++)
                {
                // Only rows whose IsPublic text is exactly "1" are shown. Skipped rows still
                // advance i, so the stripe colour follows the source row index rather than the
                // displayed position.
                if (dt.Rows[i]["IsPublic"].ToString().Equals("1"))
                {
                    string bgcolor = "#efefef";
                    // Even indexes get white and odd ones grey. For example, rows 0, 1 and 2 give
                    // #ffffff, #efefef and #ffffff.
                    if (i % 2 == 0)
                    {
                        bgcolor = "#ffffff";
                    }
                    jsPc.Controls.Add(new LiteralControl("<tr height='20'>"));
                    jsPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + HttpUtility.HtmlEncode(dt.Rows[i]["Topic"].ToString()) + "</td>"));
                    jsPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + HttpUtility.HtmlEncode(dt.Rows[i]["Persons"].ToString()) + "</td>"));
                    jsPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + HttpUtility.HtmlEncode(dt.Rows[i]["Project"].ToString()) + "</td>"));
                    jsPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + HttpUtility.HtmlEncode(dt.Rows[i]["Customer"].ToString()) + "</td>"));
                    // The last column is the fixed text 是, since only public rows reach this
                    // point.
                    jsPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp是</td>"));
                    jsPc.Controls.Add(new LiteralControl("</tr>"));
                }
                }
            }
            // Note rows have no IsPublic filter, so every returned row is shown.
            DataTable dts = mn.findBymid(this.ViewState["businessId"].ToString());
            if (dts != null && dts.Rows.Count > 0)
            {
                for (int i = 0; i < dts.Rows.Count; i++)
                {
                    string bgcolor = "#efefef";
                    if (i % 2 == 0)
                    {
                        bgcolor = "#ffffff";
                    }
                    ksPc.Controls.Add(new LiteralControl("<tr height='20'>"));
                    ksPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + HttpUtility.HtmlEncode(dts.Rows[i]["Topic"].ToString()) + "</td>"));
                    ksPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + HttpUtility.HtmlEncode(dts.Rows[i]["ExecPerson"].ToString()) + "</td>"));
                    ksPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + HttpUtility.HtmlEncode(dts.Rows[i]["DuePerson"].ToString()) + "</td>"));
                    // Only the text before the first space of the date's string form is kept,
                    // which drops the time part.
                    ksPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + dts.Rows[i]["BeginDate"].ToString().Substring(0,dts.Rows[i]["BeginDate"].ToString().IndexOf(" ")) + "</td>"));
                    ksPc.Controls.Add(new LiteralControl("<td bgcolor='" + bgcolor + "' align=left>&nbsp" + dts.Rows[i]["EndDate"].ToString().Substring(0,dts.Rows[i]["EndDate"].ToString().IndexOf(" "))+ "</td>"));
                    ksPc.Controls.Add(new LiteralControl("</tr>"));
                }
            }
        }
        /// <summary>
        /// Renders one hyperlink row per file record that matches fileID into the affix panel.
        /// </summary>
        private void BindAffix()
        {
            fileID = this.ViewState["fileID"].ToString();
            if (fileID != null && fileID != "")
            {
                Table table = new Table();
                table.BorderWidth = 0;
                table.HorizontalAlign = HorizontalAlign.Left;
                // The table is added to affix before its rows are filled. The rows still render
                // because the panel holds this same Table instance.
                affix.Controls.Add(table);

                COSystemLib.Ado.SystemFile sf = new COSystemLib.Ado.SystemFile();
                // fileID is converted to Int64 and back to text before going into the filter, so
                // the filter value is always a number.
                sf.find("fileID=" + COSystemLib.Base.PublicFuction.CNullToInt64(fileID).ToString());
                DataTable dt = sf.Datatable;
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each record is also copied into fileInfos at the same index as its data
                        // row.
                        fileInfos[i] = new FileInfo();
                        fileInfos[i].ID = dt.Rows[i]["ID"].ToString();
                        fileInfos[i].URL = dt.Rows[i]["url"].ToString();
                        HyperLink hl = new HyperLink();
                        // The link passes the physical application path joined with the stored url
                        // as FileName, and the stored file name as textname, to the shared
                        // download page.
                        hl.NavigateUrl = @"../../SystemManager/system/downLoad.aspx?FileName=" + Request.PhysicalApplicationPath + dt.Rows[i]["url"].ToString() + "&textname=" + dt.Rows[i]["fileName"].ToString();
                        // HyperLink text renders as markup, so the file name is encoded for
                        // display.
                        hl.Text = HttpUtility.HtmlEncode(dt.Rows[i]["fileName"].ToString());
                        hl.ForeColor = Color.Blue;
                        TableCell cell = new TableCell();
                        cell.Controls.Add(hl);

                        TableRow row = new TableRow();
                        // Row ids follow the file index: tr0, tr1, and so on.
                        row.ID = "tr" + i.ToString();
                        row.Controls.Add(cell);

                        table.Rows.Add(row);
                    }
                }
            }
        }
        /// <summary>
        /// 附件文件对象
        /// </summary>
        class FileInfo
        {
            /// <summary>
            /// ID and URL hold the ID and url columns of one file record.
            /// </summary>
            public string ID = "";
            public string URL = "";
        }
        /// <summary>
        /// Written only in BindAffix, by data row index. It has 20 slots.
        /// </summary>
        FileInfo[] fileInfos = new FileInfo[20];

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
