/*
 * Builds the report-center index page as raw HTML. On the first request it checks read rights for
 * the menu ID taken from the query string. It then loads the menu rows that the session user's
 * roles allow under that ID and flattens them depth-first into dirList. Each top-level entry
 * becomes a titled block, each child entry a link div inside it, all added to the jsPc
 * placeholder.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib;

namespace WebRoot.ReportCenter
{
    public partial class ReportCenterIndex1 : BasePage
    {
        /// <summary>
        /// Filled by loadDir in depth-first order. Its first element is always the tree's empty
        /// root, whose MenuName is null, so Page_Load skips that element.
        /// </summary>
        private ArrayList dirList = new ArrayList();

        /// <summary>
        /// Replaced on every load by the MenuID query value, falling back to 2030 only when the
        /// value is absent. It drives both the permission check and the menu filter in loadDir.
        /// </summary>
        private String MenuID = "2030";
        protected void Page_Load(object sender, EventArgs e)
        {
            MenuID = Request.QueryString["MenuID"] != null ? Request.QueryString["MenuID"].ToString() : "2030";
            Authorization Auth = new Authorization(MenuID);
            // Without read rights only a popup appears and nothing is written. The markup is built
            // only when IsPostBack is false, so after a postback the placeholder is empty.
            if (!Auth.Read)
            {
                PublicFuction.PopMsg("您没有权限浏览此页面！");
            }
            else if (!IsPostBack)
            {
                try
                {
                    loadDir();
                    int max = dirList.Count;


                    int i = max % 3;
                    int perLineCount = (max / 3);

                    int index = 0;
                    int x = perLineCount + (i > 0 ? 1 : 0);//一行放多少个

                    int level = 0;
                    foreach (TmpMenuItem d in dirList)
                    {
                        if (d.MenuName == null)
                        {
                            continue;
                        }

                        // Layer 0 entries open a new section headed by their name. For every item
                        // except the first one processed, the previous section's ListArea and
                        // ReportDivArea divs are closed first; the skipped root does not count
                        // because level is incremented only after the null check.
                        if (d.Layer == 0)
                        {
                            if (level != 0)
                            {
                                jsPc.Controls.Add(new LiteralControl("</div>\r\n"));
                                jsPc.Controls.Add(new LiteralControl("</div>\r\n"));
                            }

                            jsPc.Controls.Add(new LiteralControl("<div Class=\"ReportDivArea\" >\n<div class=\"LabTopM\" style=\"99.99%\" >" + d.MenuName + "</div>\r\n<div class=\"ListArea\">"));
                        }
                        else
                        {
                            jsPc.Controls.Add(new LiteralControl("<div class=\"List\">\r\n<Li>"));
                            // Three link forms are possible. URLs starting with a slash go through
                            // the page script function linkReport. Under menu IDs starting with
                            // 6040, a URL beginning with javascript in any letter case is put in
                            // onClick with a no-op href. Anything else becomes a plain href.
                            if (d.Url.StartsWith("/"))
                            {
                                jsPc.Controls.Add(new LiteralControl("<a href='javascript:linkReport(\"" + d.Url + "\")' class=Class>"));
                            }
                            else
                            {
                                if (MenuID.StartsWith("6040") && d.Url.ToUpper().StartsWith("JAVASCRIPT"))
                                {
                                    jsPc.Controls.Add(new LiteralControl("<a href='JavaScript:void(0)' onClick='" + d.Url + "' class=Class>"));
                                }
                                else
                                {
                                    jsPc.Controls.Add(new LiteralControl("<a href='" + d.Url + "' class=Class>"));
                                }

                            }

                            jsPc.Controls.Add(new LiteralControl(d.MenuName));
                            jsPc.Controls.Add(new LiteralControl("</a>"));

                            jsPc.Controls.Add(new LiteralControl("</div>\r\n"));
                        }
                        index = ((index + 1) % (x));

                        if (index == 0)
                        {
                            if (dirList.IndexOf(d) < dirList.Count - 1)
                            {
                                TmpMenuItem dd = (TmpMenuItem)dirList[dirList.IndexOf(d) + 1];
                                if (dd != null && dd.Layer > 0)
                                {
                                    index--;
                                }
                            }
                        }
                        level++;
                    }
                    // Closes the two divs of the last section, which the loop leaves open.
                    jsPc.Controls.Add(new LiteralControl("</div>\r\n"));
                    jsPc.Controls.Add(new LiteralControl("</div>\r\n"));
                }
                catch (Exception err)
                {
                    // Quotes, brackets, commas, colons and line breaks are removed from the
                    // exception message before PopMsg shows it.
                    String MsgText = err.Message.Replace("'", "").Replace("\"", "").Replace("(", "").Replace(")", "").Replace(",", "").Replace("\r", "").Replace("\n", "").Replace(":", "");
                    PublicFuction.PopMsg(MsgText);
                }
            }
        }
        /// <summary>
        /// Selects menu rows whose MenuId contains the current MenuID text and whose stored layer
        /// exceeds 2, limited to menus granted to any role of the session user. Layer is returned
        /// minus 3, so the first shown level is 0. TmpMenuTree builds the tree from these rows,
        /// then dirList is cleared and refilled starting at the root.
        /// </summary>
        private void loadDir()
        {
            // Single quotes in MenuID and UserID are doubled before being placed in the SQL text.
            // A missing UserID in session makes ToString throw, which the catch in Page_Load
            // reports.
            String Sql = @" select a.Id,a.MenuId,a.MenuName,a.FatherMenuId,a.Url,a.Layer-3 as Layer,a.Isleaf,a.IconInDex,a.OrderId,a.HotKey from system_menu a
where a.menuid like '%" + MenuID.ToString().Replace("'", "''") + @"%' and a.layer > 2 
 And a.MenuID IN( 
      Select MenuID From System_RoleRight Where RoleID IN (
            Select RoleID From System_RoleUser Where UserID='" + System.Web.HttpContext.Current.Session["UserID"].ToString().Replace("'", "''") + @"' 
          )
      )
order by a.menuId";

            TmpMenuTree temp = new TmpMenuTree(Sql);

            dirList.Clear();
            // TmpMenuTree attaches a row only if its parent was already read, so the ORDER BY
            // menuId decides which rows end up in the list.
            temp.getItem(temp.Root, dirList);
        }
    }
}
