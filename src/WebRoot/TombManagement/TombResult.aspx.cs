/*
 * Shows the action links for one tomb-area node chosen by TombID and deletes nodes through an
 * AjaxPro call. Without TombID, the hidden fields are set to "0" and the links keep their markup
 * state. With an ID, RecordCheckInfo loads the house record for precinctId and resKind, and
 * GetTombAreaByID loads the node. InitData then fills the name, the kind and the link states only
 * when exactly one row comes back. Delete calls TombArea.Delete with the session user and returns
 * the result code as text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;
using COSystemLib.Base;
using Microsoft.JScript;
using TombManagementLib;
using LmglClass.Tomb;

namespace WebRoot.TombManagement
{
    public class TombResult : BasePage
    {
        protected HtmlForm form1;
        protected HiddenField hdnTombID;
        protected HiddenField hdnTombKind;
        protected Literal litTombName;
        protected HtmlAnchor LinkSelf;
        protected HtmlAnchor LinkDel;
        protected HtmlAnchor LinkCopy;
        protected HtmlAnchor LinkViewSelf;
        protected HtmlAnchor LinkBatchTomb;
        protected HtmlAnchor LinkRoomDetail;
        protected HtmlAnchor LinkUpdateTomb;
        protected HtmlAnchor LinkRoomDesign;
        protected HtmlAnchor LinkMuQu;
        protected HtmlAnchor LinkQu;
        protected HtmlAnchor LinkYuan;
        protected HtmlAnchor LinkZang;
        protected HtmlAnchor LinkKuai;
        protected HtmlAnchor LinkPai;
        protected HtmlAnchor LinkMuWei;

        /// <summary>
        /// These fields are read by the markup. They stay empty when TombID is missing or
        /// RecordCheckInfo finds no record.
        /// </summary>
        protected string precinctId=string.Empty;
        protected string houseId = string.Empty;
        protected string resKind = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(TombResult));
            if (!IsPostBack)
            {
                if (string.IsNullOrEmpty(Request["TombID"]))
                {
                    hdnTombID.Value = "0";
                    hdnTombKind.Value = "0";
                }
                else
                {
                    // TombID must be an integer text, because both RecordCheckInfo and
                    // Convert.ToInt32 throw on anything else.
                    string iHouseID = Request["TombID"];
                    this.houseId = iHouseID;

                    HouseEntity houseEntity = RecordCheckInfo(iHouseID);
                    if (houseEntity != null)
                    {
                        precinctId = houseEntity.PrecinctID.ToString();
                        resKind = houseEntity.ResKind;
                    }

                    hdnTombID.Value = iHouseID;

                    TombArea ent = new TombArea();
                    DataTable dt = ent.GetTombAreaByID(System.Convert.ToInt32(iHouseID));

                    // If zero or several rows come back, the links keep their markup state and
                    // hdnTombKind keeps its markup value.
                    if (dt.Rows.Count == 1)
                    {
                        InitData(dt.Rows[0]);
                    }
                }
            }
        }


        /// <summary>
        /// Maps the first row of GetHouseInfo into a HouseEntity, or returns null when there is no
        /// row. ID, OrderID, ParentID, PrecinctID and Level go through Int32.Parse, so a null or
        /// non-numeric value in any of them throws.
        /// </summary>
        private HouseEntity RecordCheckInfo(string tombID)
        {
            RoomPattern roomPattern = new RoomPattern();
            DataTable dt = roomPattern.GetHouseInfo(Int32.Parse(tombID));

            HouseEntity entity = null;

            if (dt != null && dt.Rows.Count > 0)
            {
                entity = new HouseEntity();
                entity.ID = Int32.Parse(dt.Rows[0]["ID"].ToString());
                entity.ResKind = dt.Rows[0]["ResKind"].ToString();
                entity.ResID = dt.Rows[0]["ResID"].ToString();
                entity.ResName = dt.Rows[0]["ResName"].ToString();
                entity.OrderID = Int32.Parse(dt.Rows[0]["OrderID"].ToString());
                entity.ResComment = dt.Rows[0]["ResComment"].ToString();
                entity.ResIcon = dt.Rows[0]["ResComment"].ToString();
                entity.ParentID = Int32.Parse(dt.Rows[0]["ParentID"].ToString());
                entity.AncestorID = dt.Rows[0]["AncestorID"].ToString();
                entity.OrderStr = dt.Rows[0]["OrderStr"].ToString();
                entity.HouseName = dt.Rows[0]["HouseName"].ToString();
                entity.PrecinctID = Int32.Parse(dt.Rows[0]["PrecinctID"].ToString());
                entity.DepartmentID = dt.Rows[0]["DepartmentID"].ToString();
                entity.Level = Int32.Parse(dt.Rows[0]["Level"].ToString());
                entity.PinYin = dt.Rows[0]["PinYin"].ToString();
                entity.PY = dt.Rows[0]["PY"].ToString();
            }

            return entity;
        }

        private void InitData(DataRow dr)
        {
            hdnTombKind.Value = PublicFuction.CNullToStr(dr["ResKind"]);
            litTombName.Text = PublicFuction.CNullToStr(dr["HouseName"]);

            // All links are enabled first. A ResKind of 5 then disables six of them, and every
            // other kind keeps all of them enabled.
            LinkSelf.Disabled = false;
            LinkDel.Disabled = false;
            LinkCopy.Disabled = false;
            LinkViewSelf.Disabled = false;
            LinkBatchTomb.Disabled = false;
            LinkUpdateTomb.Disabled = false;

            LinkMuQu.Disabled = false;
            LinkQu.Disabled = false;
            LinkYuan.Disabled = false;
            LinkZang.Disabled = false;
            LinkKuai.Disabled = false;
            LinkPai.Disabled = false;
            LinkMuWei.Disabled = false;
            LinkRoomDetail.Disabled = false;
            LinkRoomDesign.Disabled = false;


            int type = PublicFuction.CNullToInt(dr["ResKind"]);
            if (type == 5)
            {
                LinkQu.Disabled = true;
                LinkYuan.Disabled = true;
                LinkZang.Disabled = true;
                LinkKuai.Disabled = true;
                LinkPai.Disabled = true;
                LinkMuWei.Disabled = true;
            }
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Delete(int tombID)
        {
            TombArea tombArea = new TombArea();
            // Session["UserID"] goes through Convert.ToInt32, which returns 0 when the session has
            // no value.
            ReturnCode rc = tombArea.Delete(tombID, System.Convert.ToInt32(Session["UserID"]));

            // The client gets only rc.Code, converted to text.
            return rc.Code.ToString();
        }
    }
}
