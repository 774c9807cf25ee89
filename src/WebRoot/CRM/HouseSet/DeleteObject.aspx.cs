/*
 * Deletes the house node named by the HouseID query value and writes a script call into jsHolder.
 * The call is ExecuteSuccess with the node's ancestor path, or ExecuteError with the reason.
 */
using System;
using System.Web.UI;
using COSystemLib.Base;
using WyglClass.House;

namespace WebRoot.CRM.HouseSet
{
    public partial class DeleteObject
    {
        /// <summary>
        /// 删除 HouseID 节点，回答 ExecuteSuccess(上级路径) 或 ExecuteError(原因)
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            string houseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
            HouseInfo house = new HouseInfo();
            // The ancestor path is read before the delete, while the node still exists.
            string ancestorID = house.GetAncestorID(houseID);
            ReturnCode rc = house.Delete(houseID);
            if (rc.Code < 0)
                jsHolder.Controls.Add(new LiteralControl("ExecuteError('" + rc.Summary.Replace("'", "") + "');"));
            else
                jsHolder.Controls.Add(new LiteralControl("ExecuteSuccess('" + ancestorID + "');"));
        }
    }
}
