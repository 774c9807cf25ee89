/*
 * Serves a contract review list page. On first load it builds a toolbar definition from the user's
 * menu permissions, and it fills two placeholders with status and payment-status checkboxes read
 * from System_ParamValue. Client script then calls the Ajax methods. Query fetches all matching
 * purchase records through TombBuy, slices one page in memory and returns an escaped XML-like
 * table whose rows carry display columns and action links. The remaining methods pass one record
 * ID to a TombBuy operation and return its result code and summary joined by a pipe.
 */
using System;
using System.Web;
using AjaxPro;

namespace WebRoot.MausoleumManagement.Sales
{
    /// <summary>
	/// 合同审核列表
	/// </summary>
    public partial class ContractCheckList : BasePage
	{
		/// <summary>
		/// Menu key handed to Authorization to decide which toolbar buttons this user gets.
		/// </summary>
		private string MenuID="201610";
        /// <summary>
        /// Public so the page markup can emit it; it holds a JavaScript array literal of [id,
        /// index, caption] toolbar entries and stays empty until InitAuthorization runs.
        /// </summary>
        public string Toolbar_Top=string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
		{
			// Registers this class with AjaxPro so client script can call the AjaxMethod members
			// below; this runs on every request, postbacks included.
			AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractCheckList));

			if(!IsPostBack)
			{
				// Toolbar and checkbox markup are built only on the first request, not on
				// postbacks.
				InitAuthorization();
			}
		}

		/// <summary>
		/// 初始化页面权限
		/// </summary>
		private void InitAuthorization()
		{
            COSystemLib.Base.Authorization authorization= new COSystemLib.Base.Authorization(MenuID);
            // The search entry ends with a comma because the reset entry always follows it; with
            // Read rights the result is [ ["button_search", 1, "查询"],["button_clear", 2, "重置"]],
            // and without them only the reset entry remains.
            Toolbar_Top="[ ";

            if (authorization.Read)
                Toolbar_Top+="[\"button_search\", 1, \"查询\"],";
            Toolbar_Top+="[\"button_clear\", 2, \"重置\"]";
            Toolbar_Top+= "]";

			//绑定搜索控件----选中状态
			System.Data.DataTable dtStatus=new System.Data.DataTable();
			// Options for the record status filter, in OrderID order; each row yields one
			// checkbox.
			string strSql="SELECT ParamValue,ParamValueName FROM System_ParamValue ";
			strSql+=" WHERE ParamTypeID='20150520'";
			strSql+=" Order By OrderID ";
			try
			{
				new COSystemLib.Base.Database().ExecuteDataset(strSql,null,dtStatus);
				if(dtStatus!=null && dtStatus.Rows.Count>0)
				{
					for(int i=0;i<dtStatus.Rows.Count;i++)
					{
						// Every checkbox shares the name Status so the selected values post
						// together, and the id sStatus_<value> ties each box to its label.
						string sHTMLControl="<input type='checkbox' id='sStatus_"+dtStatus.Rows[i]["ParamValue"].ToString()+"' value='"+dtStatus.Rows[i]["ParamValue"].ToString()+"' name='Status'";

						
						
						sHTMLControl=sHTMLControl+">"+"<label for='sStatus_"+dtStatus.Rows[i]["ParamValue"].ToString()+"'>"+dtStatus.Rows[i]["ParamValueName"].ToString()+"</label>\r\n";
						holder.Controls.Add(new System.Web.UI.LiteralControl(sHTMLControl));


					}
				}
				else
				{
					// When there are no rows, or when the query below throws, the placeholder gets
					// an empty literal so the page still renders.
					holder.Controls.Add(new System.Web.UI.LiteralControl(""));
				}
			}
			catch(System.Exception ex)
			{
				holder.Controls.Add(new System.Web.UI.LiteralControl(""));
			}
               //绑定搜索控件----付款状态
			
			dtStatus.Clear();
			strSql="SELECT ParamValue,ParamValueName FROM System_ParamValue ";
			strSql+=" WHERE ParamTypeID='20150525'";
			strSql+=" Order By OrderID ";
			try
			{
				new COSystemLib.Base.Database().ExecuteDataset(strSql,null,dtStatus);
				if(dtStatus!=null && dtStatus.Rows.Count>0)
				{
					string defaults = "";
					for(int i=0;i<dtStatus.Rows.Count;i++)
					{
						defaults = "";
						
						// Same pattern as the status boxes, with ids sPaidStatus_<value> and the
						// shared name PaidStatus.
						string sHTMLControl="<input type='checkbox' id='sPaidStatus_"+dtStatus.Rows[i]["ParamValue"].ToString()+"' "+defaults+" value='"+dtStatus.Rows[i]["ParamValue"].ToString()+"' name='PaidStatus'>"+"<label for='sPaidStatus_"+dtStatus.Rows[i]["ParamValue"].ToString()+"'>"+dtStatus.Rows[i]["ParamValueName"].ToString()+"</label>\r\n";
						holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(sHTMLControl));


					}
				}
				else
				{
					holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(""));
				}
			}
			catch(System.Exception ex)
			{
				holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(""));
			}
		}

		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="PageSize"></param>
		/// <param name="CurrentPage"></param>
		/// <param name="Condition"></param>
		/// <returns></returns>
		[AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
		public string Query(int PageSize,int CurrentPage, string Condition)
		{
            System.Text.StringBuilder stbHtml=new System.Text.StringBuilder();
			// A non-positive page size falls back to 20 rows.
			PageSize=PageSize>0?PageSize:20;
			// The incoming page number is treated as one-based and turned into a zero-based index
			// that is never below 0.
			CurrentPage--;
			CurrentPage=CurrentPage<0?0:CurrentPage;

            LmglClass.Sales.TombBuy tombBuy=new LmglClass.Sales.TombBuy();
			// The whole matching set is fetched and paged here in memory, so Count below is the
			// total number of hits.
			System.Data.DataTable dt=tombBuy.TombBuySearch(Condition,0);

            // A page past the end is clamped to the last partial page. With 35 rows, PageSize 20
            // and page index 2, 40 > 35, so iStart = 35 - 35 % 20 = 20 and iEnd = 35, which shows
            // rows 20 to 34.
            int iStart=CurrentPage*PageSize>dt.Rows.Count?dt.Rows.Count-dt.Rows.Count%PageSize:CurrentPage*PageSize;
            int iEnd=iStart+PageSize>dt.Rows.Count?dt.Rows.Count:iStart+PageSize;
			
            stbHtml.Append("<TABLE>");
			// Header elements give the client the total count, the page size used and the
			// zero-based page index it asked for, ahead of one Item per row.
			stbHtml.Append("<Count>"+dt.Rows.Count.ToString()+"</Count>");
			stbHtml.Append("<PageSize>"+PageSize.ToString()+"</PageSize>");
            stbHtml.Append("<CurrentPage>"+CurrentPage.ToString()+"</CurrentPage>");
			for(int i=iStart;i<iEnd;i++)
			{
				stbHtml.Append("<Item>");
				stbHtml.Append("<ID CLASS=\"Col0\" CID=\""+dt.Rows[i]["ID"].ToString()+"\">");
				// CDATA keeps the checkbox markup literal inside the XML-like envelope; its value
				// is the record ID that the client passes to the actions.
				stbHtml.Append("<![CDATA[\n<input type=checkbox value='"+dt.Rows[i]["ID"].ToString()+"' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
				stbHtml.Append("</ID>");

                stbHtml.Append("<BusinessID CLASS=\"ColC\">");
				stbHtml.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('"+dt.Rows[i]["NegotiationID"]+"')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
				stbHtml.Append(dt.Rows[i]["BusinessID"].ToString());
                stbHtml.Append("</a>\n]]>");
				stbHtml.Append("</BusinessID>");

                stbHtml.Append("<CustomerName CLASS=\"ColC\">");
                stbHtml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"]));
                stbHtml.Append("</CustomerName>");
                stbHtml.Append("<BusinessDate CLASS=\"ColC\">");
                // An empty or null date renders as an empty cell, and any other date is formatted
                // yyyy-MM-dd; ContractDate and ShouldChargeDate follow the same rule.
                stbHtml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"])==""?"":COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                stbHtml.Append("</BusinessDate>");
                stbHtml.Append("<StatusName CLASS=\"ColC\">");
                stbHtml.Append(dt.Rows[i]["StatusName"].ToString());
                stbHtml.Append("</StatusName>");
                stbHtml.Append("<PaidStatusName  CLASS=\"ColC\">");
                stbHtml.Append(dt.Rows[i]["PaidStatusName"].ToString());
                stbHtml.Append("</PaidStatusName>");
                stbHtml.Append("<ContractID >");
                stbHtml.Append(dt.Rows[i]["ContractID"].ToString());
                stbHtml.Append("</ContractID>");
                

                stbHtml.Append("<ContractDate CLASS=\"ColC\">");
                stbHtml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["ContractDate"])==""?"":COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                stbHtml.Append("</ContractDate>");

                stbHtml.Append("<ShouldChargeDate CLASS=\"ColC\">");
                stbHtml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["ShouldChargeDate"])==""?"":COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["ShouldChargeDate"]).ToString("yyyy-MM-dd"));
                stbHtml.Append("</ShouldChargeDate>");

                stbHtml.Append("<HouseName >");
                stbHtml.Append(dt.Rows[i]["HouseName"].ToString());
                stbHtml.Append("</HouseName>");

                // The room status text comes from HouseInfo unless the row is not fully paid.
                string sRoomStatus = LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString());

                // Any IsPaid value other than "2" replaces the looked-up name with the fixed
                // reservation label.
                if (dt.Rows[i]["IsPaid"].ToString() != "2")
                {
                    sRoomStatus = "预定";
                }

                stbHtml.Append("<RoomStatus CLASS=\"ColC\">");
                stbHtml.Append(sRoomStatus);
                stbHtml.Append("</RoomStatus>");
                stbHtml.Append("<ActualChargeSum CLASS=\"ColR\">");
                stbHtml.Append(dt.Rows[i]["ActualChargeSum"].ToString());
                stbHtml.Append("</ActualChargeSum>");
                stbHtml.Append("<EarnestSum CLASS=\"ColR\">");
                stbHtml.Append(dt.Rows[i]["EarnestSum"].ToString());
                stbHtml.Append("</EarnestSum>");
                  //<th class="ColC">审核状态</th>
                if (dt.Rows[i]["IsSubmitCheck"].ToString() == "2")
                {
                    stbHtml.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    stbHtml.Append("已审核");
                    stbHtml.Append("</IsSubmitCheck>");
                }
                else if (dt.Rows[i]["IsSubmitCheck"].ToString() == "1")
                {
                    stbHtml.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    stbHtml.Append("已提交");
                    stbHtml.Append("</IsSubmitCheck>");
                }
                else
                {
                    stbHtml.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    stbHtml.Append("待提交");
                    stbHtml.Append("</IsSubmitCheck>");
                }
                 //<th class="ColC ">录入时间</th>
                stbHtml.Append("<OpDate CLASS=\"ColC\">");
                // Unlike the other dates, OpDate is tested with ToString directly, so a DBNull
                // gives an empty string and an empty cell.
                stbHtml.Append(dt.Rows[i]["OpDate"].ToString() ==""?"":COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                stbHtml.Append("</OpDate>");
                 //<th class="ColC">录入人</th>
                stbHtml.Append("<OpUserName CLASS=\"ColC\">");
                stbHtml.Append(dt.Rows[i]["OpUserName"].ToString());
                stbHtml.Append("</OpUserName>");

                //<th class="ColC">审核人</th>
                stbHtml.Append("<CheckedUserName CLASS=\"ColC\">");
                stbHtml.Append(dt.Rows[i]["CheckedUserName"].ToString());
                stbHtml.Append("</CheckedUserName>");
                
                //操作
				stbHtml.Append("<Action >");
				stbHtml.Append("<![CDATA[\n");

                // Rows with IsObligate "1" open through doPreBuyView and all others through
                // doView. Both get a review link only when IsSubmitCheck is "1" and PaidStatus is
                // "1"; otherwise they get a view link.
                if (dt.Rows[i]["IsObligate"].ToString() == "1" )
                {


                     //预留状态的，分已审核和未审核

                    if (dt.Rows[i]["IsSubmitCheck"].ToString() == "1" && dt.Rows[i]["PaidStatus"].ToString()=="1")
                    {
                        stbHtml.Append("<a href=\"javascript:doPreBuyView('" + dt.Rows[i]["ID"].ToString() + "');\" >审核</a>");
                    }
                    else
                    {
                        stbHtml.Append("<a href=\"javascript:doPreBuyView('" + dt.Rows[i]["ID"].ToString() + "');\" >查看</a>");
                    }
                }
                else
                {
                    if (dt.Rows[i]["IsSubmitCheck"].ToString() == "1" && dt.Rows[i]["PaidStatus"].ToString()=="1")
                    {
                        stbHtml.Append("<a href=\"javascript:doView('"+dt.Rows[i]["ID"].ToString()+"');\" >审核</a>");
                    }
                    else
                    {
                        stbHtml.Append("<a href=\"javascript:doView('"+dt.Rows[i]["ID"].ToString()+"');\" >查看</a>");
                    }

                }

                // The reverse-review link is appended only when IsSubmitCheck and PaidStatus are
                // both "2".
                if (dt.Rows[i]["IsSubmitCheck"].ToString() == "2" && dt.Rows[i]["PaidStatus"].ToString() == "2")
                {
                    stbHtml.Append(" | <a href=\"javascript:doUnCheck('" + dt.Rows[i]["ID"].ToString() + "');\" >反审核</a>");
                }
                stbHtml.Append("\n]]>");
				stbHtml.Append("</Action>");

                stbHtml.Append("</Item>");
			}
			stbHtml.Append("</TABLE>");

			// The finished markup is escaped with the JScript escape function, so the caller must
			// unescape it before parsing.
			return Microsoft.JScript.GlobalObject.escape(stbHtml.ToString());
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		[AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
		public string Delete(string ID)
		{
			// The initial "0" is always replaced; the reply is the ReturnCode's Code and Summary
			// joined by a pipe, which the client splits apart.
			string actionResult="0";
			COSystemLib.Base.ReturnCode rc=new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.TombBuy tombBuy = new LmglClass.Sales.TombBuy();
            rc = tombBuy.TombBuyDelete(ID);
			actionResult=rc.Code.ToString()+"|"+rc.Summary.ToString();
			return actionResult;
		}

		/// <summary>
		/// 审核
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		[AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
		public string Check(string ID)
		{
			// Same pipe-separated reply as Delete, here for the TombBuyCheck result.
			string actionResult="0";
			COSystemLib.Base.ReturnCode rc=new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.TombBuy tombBuy = new LmglClass.Sales.TombBuy();
            rc = tombBuy.TombBuyCheck(ID);
			actionResult=rc.Code.ToString()+"|"+rc.Summary.ToString();
			return actionResult;
		}

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string UnCheck(string ID)
        {
            // Same pipe-separated reply, for reversing a review through TombBuyUnCheck.
            string actionResult = "0";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.TombBuy tombBuy = new LmglClass.Sales.TombBuy();
            rc = tombBuy.TombBuyUnCheck(ID);
            actionResult = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return actionResult;
        }


        /// <summary>
        /// 未提交审核提交
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string UnSubmitCheck(string ID)
        {
            // Same pipe-separated reply, wrapping TombBuyUnSubmitCheck.
            string actionResult = "0";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.TombBuy tombBuy = new LmglClass.Sales.TombBuy();
            rc = tombBuy.TombBuyUnSubmitCheck(ID);
            actionResult = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return actionResult;
        }
        
	}
}
