/*
 * Imports a batch of tomb areas and tombs from one delimited string. A new top-level area named by
 * the caller is created first. Each '※' block is then a row of '§' items, and each item is split
 * by '∝' into a kind, a name and further fields. An item either labels its row, creates a nested
 * area under the area created just before it, or adds a tomb to the current area. The result
 * counts rows finished without error and carries one message per row. It runs as an AjaxPro call
 * or on a plain request carrying an action value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using TombManagementLib;
using COSystemLib;
using COSystemLib.Base;

using System.Xml.XPath;
using System.Text;
using AjaxPro;

namespace WebRoot.MausoleumManagement.Tomb
{
    public class BatchCreateTomb : BasePage
    {
        protected HtmlForm form1;
        protected HiddenField hdnData;
        protected HiddenField hdnTombKind;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(BatchCreateTomb));
            // Any non-empty action value runs the whole import from request values on a normal
            // page request, and the returned summary is discarded.
            if (!string.IsNullOrEmpty(Request["action"]))
            {
                DoSave(Request["TombAreaName"], Request["TombAreaID"], Request["importData"]);
            }

            if (!IsPostBack)
            {
                string tmp = this.hdnData.Value;
            }
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string DoSave(string tombAreaName, string tombAreaID, string saveString)
        {
            StringBuilder strMsg = new StringBuilder();
            int iTrueValue = 0;

            // A null or empty saveString creates nothing and returns "0#".
            if (!string.IsNullOrEmpty(saveString))
            {
                TombArea tomb = new TombArea();
                TombManagementLib.Tomb t = new TombManagementLib.Tomb();

                long iParentID = 0;

                try
                {
                    // The root area is created with kind 1 under parent 0. If that fails, only the
                    // error text is returned, without the "count#" prefix the client otherwise
                    // gets.
                    iParentID = tomb.Add(tombAreaName, 0, "", 1, 0, Convert.ToInt32(Session["UserID"]), true, "");
                }
                catch (Exception ex)
                {
                    strMsg.Append("导入墓区出错,原因:" + ex.Message + "\n");
                    return strMsg.ToString();
                }

                string str = saveString;
                // Empty blocks are skipped, so a trailing '※' produces no row.
                string[] sortArea = str.Split(new char[] { '※' });
                for (int i = 0; i < sortArea.Length; i++)
                {
                    if (!string.IsNullOrEmpty(sortArea[i]))
                    {
                        string[] arraySaveTomb = sortArea[i].Split(new char[] { '§' });
                        // Messages are prefixed with sign, which stays "-1" until a kind-99 item
                        // names the row, so that item should come first in each block.
                        string sign = "-1";
                        // Every row starts at the root area; each area created in the row becomes
                        // the parent for the items after it.
                        long iSavaID = iParentID;
                        bool bStat = false;
                        for (int j = 0; j < arraySaveTomb.Length; j++)
                        {
                            string[] strTomb = arraySaveTomb[j].Split(new char[] { '∝' });
                            string strName = "";
                            int iResKind = 0;
                            iResKind = Convert.ToInt32(strTomb[0]);
                            strName = strTomb[1];

                            // A kind-99 item only labels the row; name "3" gives the prefix "第3行".
                            if (iResKind == 99)
                            {
                                sign = "第" + strName + "行";
                            }
                            else if (iResKind == 5 && strTomb.Length == 14)
                            {
                                string roomPatternId = strTomb[2];
                                string roomComment = strTomb[3];
                                string roomAddress = strTomb[4];
                                string graveNum = strTomb[5];
                                string saleArea = strTomb[6];
                                string tombPrice = strTomb[7];
                                string status = strTomb[8];
                                string belongFloor = strTomb[9];
                                string showInWhere = strTomb[10];
                                string orderValue = strTomb[11];
                                string salePrice = strTomb[12];
                                string roomTag = strTomb[13];

                                try
                                {
                                    // On this path the pattern id is 0, and orderValue, salePrice
                                    // and roomTag go through int.Parse and decimal.Parse, which
                                    // throw on empty or non-numeric text. The other path uses the
                                    // PublicFuction converters for those fields.
                                    if (orderValue.Equals("1"))//orderValue为1的时候表示是骨灰铁柜，他没有墓型ID
                                    {
                                        t.Add(strName, roomComment, iSavaID, Convert.ToInt32(Session["UserID"]), 0, roomAddress,
                                        graveNum, PublicFuction.CNullToDec(saleArea), status, PublicFuction.CNullToDec(tombPrice),
                                        belongFloor, PublicFuction.CNullToDec(showInWhere), int.Parse(orderValue), decimal.Parse(salePrice), decimal.Parse(roomTag));
                                    }
                                    else
                                    {
                                        t.Add(strName, roomComment, iSavaID, Convert.ToInt32(Session["UserID"]), Convert.ToInt32(roomPatternId), roomAddress,
                                        graveNum, PublicFuction.CNullToDec(saleArea), status, PublicFuction.CNullToDec(tombPrice),
                                        belongFloor, PublicFuction.CNullToDec(showInWhere), PublicFuction.CNullToInt(orderValue), PublicFuction.CNullToDec(salePrice), PublicFuction.CNullToDec(roomTag));
                                    }

                                }
                                catch (Exception ex)
                                {
                                    strMsg.Append(sign + "导入出错,原因:" + ex.Message + "\n");

                                    // A failure stops the rest of this row and keeps it out of the
                                    // success count; items already created earlier in the row
                                    // remain.
                                    bStat = true;
                                    break;
                                }

                            }
                            else
                            {

                                // A HOUSE-kind item resets the parent id passed to Add to 0, so it
                                // does not nest under the current area.
                                if (iResKind == (int)TombManagementLib.Global.TombKind.HOUSE)
                                {
                                    iSavaID = 0;
                                }

                                try
                                {
                                    // An empty name creates nothing and leaves iSavaID unchanged,
                                    // except that a HOUSE-kind item has already reset it to 0.
                                    if (!string.IsNullOrEmpty(strName))
                                        iSavaID = tomb.Add(strName, 0, "", iResKind, iSavaID, Convert.ToInt32(Session["UserID"]), true, "");
                                }
                                catch (Exception ex)
                                {
                                    strMsg.Append(sign + "导入出错,原因:" + ex.Message + "\n");

                                    bStat = true;
                                    break;
                                }

                            }
                        }

                        if (!bStat)
                        {
                            strMsg.Append(sign + "导入成功\n");
                            iTrueValue++;
                        }
                    }
                }



            }

            // For three rows where only the second fails, the result is
            // "2#第1行导入成功\n第2行导入出错,原因:...\n第3行导入成功\n".
            return iTrueValue + "#" + strMsg.ToString();
        }
    }
}
