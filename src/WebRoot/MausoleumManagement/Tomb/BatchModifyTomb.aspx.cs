/*
 * Registers AjaxPro methods that let a batch-modify page look up a house's name and its
 * lower-level room data by id. Both methods go through one static HouseInfo instance shared by all
 * requests, and page load does nothing beyond registration.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LmglClass.Tomb;
using COSystemLib.Base;
using AjaxPro;

namespace webroot.MausoleumManagement.Tomb
{
    public class BatchModifyTomb : WebRoot.BasePage
    {
        protected HtmlForm form1;

        private static readonly LmglClass.House.HouseInfo houseInfo = new LmglClass.House.HouseInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(BatchModifyTomb)); 
           

            if (!IsPostBack)
            {
                

                

            }
        }

        /// <summary>
        /// Returns only the HouseName of the entity that GetHouseInfo builds for the id.
        /// </summary>
        [AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetHouseName(int houseId)
        {
            string houseName = string.Empty;
            LmglClass.Tomb.HouseEntity houseEntity = houseInfo.GetHouseInfo(houseId);
     
            return houseEntity.HouseName;
        }

        [AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetRoomInfo(int houseId)
        {
            string resultString = string.Empty;

            // The string from GetLowerRoomInfo is passed to the client unchanged; its format is
            // set by HouseInfo.
            resultString = houseInfo.GetLowerRoomInfo(houseId);

            return resultString;
        }
    }
}
