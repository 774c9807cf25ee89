/*
 * Renders one user's calendar entries for a single day. load reads the day and action code from
 * the query string and fetches the session user's entries through CalendarDaily. It then builds a
 * numbered link list, plus the previous and next dates, into public fields that the markup reads.
 */
namespace WebRoot.OfficeManagement.Main
{
    using COSystemLib.Base;
    using ProjectManagerLib;
    using System;
    using System.Data;
    using System.Web.UI;

    public class Calendar : BasePage
    {
        public string Action = string.Empty;
        public string Date = string.Empty;
        public string LastDate = string.Empty;
        public string NextDate = string.Empty;

        public string outHtml = string.Empty;

        public string sDate = string.Empty;

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Page_Load is attached here, from OnInit, rather than by automatic event binding.
        /// </summary>
        private void InitializeComponent()
        {
            base.Load += Page_Load;
        }

        private void load()
        {
            DateTime time = DateTime.Now;
            // A parse failure is swallowed: time stays today, while Date and Action keep their
            // empty defaults.
            try
            {
                DateTime time2;
                if (Request.QueryString["Date"] == null ||
                    Request.QueryString["Date"].ToString().Equals(string.Empty))
                {
                    time2 = DateTime.Now;
                }
                else
                {
                    time2 = PublicFuction.CNullToDate(Request.QueryString["Date"]);
                }
                time = time2;
                // Action defaults to "01" when the A parameter is absent.
                Action = (Request.QueryString["A"] != null) ? Request.QueryString["A"].ToString() : "01";
                Date = time.ToString("yyyy-MM-dd");
            }
            catch
            {
            }
            sDate = time.ToString("MM-dd");
            // LastDate and NextDate are the neighbouring days, used for back and forward
            // navigation.
            LastDate = time.AddDays(-1.0).ToString("yyyy-MM-dd");
            NextDate = time.AddDays(1.0).ToString("yyyy-MM-dd");
            DataTable dataSource = new CalendarDaily().findByDay(time, PublicFuction.CNullToInt64(getSession("UserID")), Action);
            for (int i = 0; i < dataSource.Rows.Count; i++)
            {
                // Each topic is HTML-encoded, and each entry's ID is passed to doOpen.
                outHtml = outHtml + (i + 1) + "、<a href=\"javascript:doOpen(" +
                          dataSource.Rows[i]["ID"] + ")\" class=\"Class\">" + Server.HtmlEncode(Convert.ToString(dataSource.Rows[i]["Topic"])) +
                          "</a><br>";
            }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                load();
            }
        }
    }
}
