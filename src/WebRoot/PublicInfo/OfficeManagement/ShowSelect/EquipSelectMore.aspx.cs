/*
 * Serves an equipment selection dialog. On the first request it builds a client-side WebFX tree of
 * equipment categories from EquipClass and pre-fills the selected list from the username and
 * uservalue query strings. The tree script is accumulated in the jsText field by the recursive
 * addTree and written into jsPc once. GridList is an AjaxPro method that turns a search condition
 * and house ids into an equipment query. It returns the rows as an escaped XML-like table string.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using WyglClass.Equip;
using COSystemLib.Base;
using Microsoft.JScript;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class EquipSelectMore : BasePage
    {
        protected PlaceHolder jsPc;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Label Label2;
        protected ListBox lstAllUser;
        protected ListBox lstSUser;
        protected TextBox tmpValue;
        protected TextBox frmName;
        protected LinkButton LinkButtonHidden;
        protected HtmlInputHidden CustomerID;
        protected HtmlInputText CustomerName;

        /// <summary>
        /// The root category variable is item0. Categories with ParentID 0 therefore attach to it,
        /// and deeper nodes attach to item plus their ParentID.
        /// </summary>
        protected string jsText = string.Empty;
        /// <summary>
        /// Set from the query string on the first request only. GridList takes its own HouseID
        /// argument rather than reading this field.
        /// </summary>
        protected string HouseID = string.Empty;
        private void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(EquipSelectMore));
            if (!this.Page.IsPostBack)
            {
                HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
                System.Data.DataTable dt = new EquipClass().queryAll();
                Tree tree = new Tree(dt);
                jsText += "<script language=javascript> ";
                jsText += "var item0 = new WebFXTree('设备分类'); ";
                jsText += "item0.setBehavior('classic'); ";
                for (int i = 0; i < tree.Root.Childs.Length; i++)
                {
                    addTree(tree.Root.Childs[i]);
                }
                jsText += "document.write(item0); ";
                jsText += "</script>";
                jsPc.Controls.Add(new LiteralControl(jsText));
                initsetDate();
            }
        }

        private void initsetDate()
        {
            string strUserName = PublicFuction.CNullToStr(Request.QueryString["username"]);
            string strUserValue = PublicFuction.CNullToStr(Request.QueryString["uservalue"]);
            // The literal text undefined is treated as empty in both values.
            if (strUserName == "undefined")
            {
                strUserName = "";
            }
            if (strUserValue == "undefined")
            {
                strUserValue = "";
            }
            // Names pair with values by position after empty values are dropped. Example: username
            // A,B and uservalue 1,,2 compact the values to 1,2, so A gets 1 and B gets 2.
            if (!strUserName.Equals(""))
            {
                string[] strNameArr=new string[0] ;
                string[] strValArr=new string[0] ;
                string[] strNameValArr;
                int num = 0;
                strNameArr = strUserName.Split(',');
                strValArr = strUserValue.Split(',');
                strNameValArr = new string[strNameArr.Length];
                for (int i = 0; i < strValArr.Length; i++)
                {
                    if (strValArr[i].Length > 0)
                    {
                        strNameValArr[num] = strValArr[i];
                        num++;
                    }
                }
                for (int j = 0; j < strNameArr.Length; j++)
                {
                    ListItem li = new ListItem();
                    li.Text = strNameArr[j];
                    li.Value = strNameValArr[j];
                    lstSUser.Items.Add(li); 
                }
            }
        }
          private void addTree(WyglClass.Equip.Item item)
        {
            // Items with an ID below 1 are skipped along with their whole subtree.
            if (item == null || item.ID<1) return;
            string sOrderID = PublicFuction.CNullToStr(item.OrderID);
            string sID = item.ID.ToString();
            string assemblyNo = item.ParentID.ToString();
            string strUnit = "";
            strUnit = item.Remark.Replace("\r\n", "");
                // The node arguments are the name, the ID, the order id, the ID again, an empty
                // value, and a click action that passes the node's own variable to itemAction.
                jsText += "var item" + sID + " = new WebFXTreeItem('" +item.Name +
                "','" +sID+ "','"+sOrderID+"','"+item.ID+"',''" +
                            ",'javascript:itemAction(item" + sID + ")');";
                // This works because a parent is always emitted before its children, so the
                // variable for item plus ParentID already exists.
                jsText += "item" + assemblyNo + ".add(item" + sID + ");";
                for (int i = 0; i < item.Childs.Length; i++)
                {
                    addTree(item.Childs[i]);
                }
        }
          [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
          public string GridList(string Condition, string HouseID)
          {
              // The condition may take the form text@categoryId. Example: pump@12 formats pump as
              // the condition and adds a category filter for 12. Without exactly one @, the whole
              // string is formatted and para stays 0, so no category filter is added.
              if (Condition != null && !Condition.Equals(""))
              {
                  string para = "0";
                  if (Condition.Split('@').Length == 2)
                  {
                      string[] sList = Condition.Split('@');
                      Condition = PublicFrame.FormatCondition(sList[0]);
                      para = sList[1];
                  }
                  else
                  {
                      Condition = PublicFrame.FormatCondition(Condition);
                  }
                  long paraNumber;
                  // The category filter is added only when para converts to a positive number and
                  // also parses as a long. The pattern matches against the ancestor path plus the
                  // row's own id, so it covers the category and its descendants. Example:
                  // ancestorid |1|5| and id 12 give |1|5|12|, which matches %|12|%.
                  if (para != null && PublicFuction.CStrToInt(para) > 0 && long.TryParse(para.Trim(), out paraNumber))//查询机电
                  {                      
                      Condition = Condition + " And (B.ancestorid + convert(varchar(20),B.id ) + '|'  like  '%|" + paraNumber.ToString() + "|%' ) \n";
                  }
                  
              }
              else
              {
                  Condition = "";
              }
              // The house filter is added only when HouseID passes the positive check and every
              // comma-separated part parses as a whole number. One bad part makes ToIdList return
              // null, and the filter is dropped entirely.
              if (HouseID != null && HouseID.Length > 0 && PublicFuction.CStrToInt(HouseID) > 0)
              {
                  string houseIds = ToIdList(HouseID);
                  if (houseIds != null)
                  {
                      Condition = Condition + " And A.HouseID in (" + houseIds + ")";
                  }
              }
              System.Text.StringBuilder sb = new System.Text.StringBuilder();
              DataTable dt = new Equip().QueryEquip(Condition);
              sb.Append("<TABLE>");
              // PageSize and CurrentPage are always 0, and Count is the full row count. In the
              // output, EquipName carries a trailing space and EquipID is wrapped in newlines
              // inside their CDATA blocks, so the reader has to trim them.
              sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
              sb.Append("<PageSize>0</PageSize>");
              sb.Append("<CurrentPage>0</CurrentPage>");
              for (int i = 0; i < dt.Rows.Count; i++)
              {
                  sb.Append("<Item>");
                  sb.Append("<ID >");
                  sb.Append(dt.Rows[i]["ID"].ToString());
                  sb.Append("</ID>");
                  sb.Append("<EquipName><![CDATA[");
                  sb.Append(dt.Rows[i]["EquipName"].ToString());
                  sb.Append(" ]]></EquipName>");
                  sb.Append("<EquipID><![CDATA[\n");
                  sb.Append(dt.Rows[i]["EquipID"].ToString());
                  sb.Append("\n]]></EquipID>");
                  sb.Append("</Item>");
              }
              sb.Append("</TABLE>");
              // The whole table string is run through JScript escape before it is returned.
              return GlobalObject.escape(sb.ToString());
          }

          /// <summary>
          /// Rewrites each part in canonical number form, for example " 7, 08" becomes 7,8, or
          /// returns null if any part is not an integer.
          /// </summary>
          private static string ToIdList(string ids)
          {
              string[] parts = ids.Split(',');
              for (int i = 0; i < parts.Length; i++)
              {
                  long n;
                  if (!long.TryParse(parts[i].Trim(), out n)) return null;
                  parts[i] = n.ToString();
              }
              return string.Join(",", parts);
          }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
