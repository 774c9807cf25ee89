/*
 * Lists the houses of the owner given in the owner query string as checkboxes in litHouse, or
 * shows a notice when there are none. It runs on every request, including postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using WyglClass.House;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class HouseForRentByOwner : BasePage
    {
        protected HtmlForm paramForm;
        protected Literal litHouse;

        /// <summary>
        /// Created with the page instance and used only by BindHouse.
        /// </summary>
        HouseInfo bllHouse = new HouseInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            BindHouse();
        }

        private void BindHouse()
        {
            // Nothing is written to litHouse when the owner value is missing or empty.
            if (!string.IsNullOrEmpty(Request.QueryString["owner"]))
            {
                DataTable dt = bllHouse.QueryHouses(Request.QueryString["owner"]);
                if (dt.Rows.Count == 0)
                {
                    this.litHouse.Text = "该业主没有可租房产！";
                }
                foreach (DataRow dr in dt.Rows)
                {
                    // Each checkbox uses HouseID as its element id and carries HouseName in a
                    // custom houseName attribute. The label points at that id, and the client
                    // handler CheckedOnlyOne runs on every click.
                    this.litHouse.Text += "<input type='checkBox' onclick='CheckedOnlyOne(this)' name ='ckbHouse' houseName='" + dr["HouseName"].ToString() + "' id='" + dr["HouseID"].ToString() + "' />";
                    this.litHouse.Text += "<label for='" + dr["HouseID"].ToString() + "'>" + dr["HouseName"].ToString() + "</label><br/>";
                }
            }
        }
        
    }
}
