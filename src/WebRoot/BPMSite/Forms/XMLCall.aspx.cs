/*
 * Serves the AJAX calls of the BPM tomb forms. The request names an operation in its CallFunc
 * field, Page_Load hands it to XMLCallFunc, and the matching private handler reads its own request
 * fields, queries the database and writes one text answer. Nine handlers send rows through
 * PublicFunction.Data2Json, or a fixed literal with a sentinel value when nothing matches.
 * CreateOrderId sends a plain number, GetRoomPatternList an HTML fragment and GetBPMFileInfo a
 * '##'-joined pair. Every handler clears the response, writes its text and ends the response, so
 * nothing else the page would render is sent. The class has no fields, so handlers share no state.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Data.SqlClient;
using COSystemLib;
using COSystemLib.Base;
using Newsee.Interface;

namespace WebRoot.BPMSite.Forms
{
    /// <summary>
    /// Page that acts only as a dispatcher for the operations named in XMLCallFunc.
    /// </summary>
    public class XMLCall : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on every request, including postbacks, and goes straight to dispatch.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            XMLCallFunc();
        }

        /// <summary>
        /// AJAX调用
        /// </summary>
        private void XMLCallFunc()
        {
            string CallFunc = "";
            // A missing CallFunc becomes an empty string, which matches no case. The same holds
            // for an unknown name, so no handler writes or ends the response.
            CallFunc = Request["CallFunc"] != null ? Request["CallFunc"].ToString() : "";
            switch (CallFunc)
            {
                case "SetContractInfo":         // 根据单位意向ID，设置认购信息（填充表单）
                    SetContractInfo();
                    break;
                case "SetConstructionTombInfo":   // 根据基础信息设置建冢申请表中一些必要的字段
                    SetConstructionTombInfo();
                    break;
                case "SetContractInfoForChangeTomb":   // 根据认购信息表，设置变更陵位表中的一些基础信息
                    SetContractInfoForChangeTomb();
                    break;            
                case "GetRoomPatternName":      // 一个陵穴对应多个价格时所选的户型名称
                    GetRoomPatternName();
                    break;
                case "GetRoomPatternList":      // 一个陵穴对应多个价格时的户型列表
                    GetRoomPatternList();
                    break;
                case "GetBPMFileInfo":          // 获取上传附件的基本信息
                    GetBPMFileInfo();
                    break;
                case "JudgeRoomStatus":         // 判断陵穴状态
                    JudgeRoomStatus();
                    break;
                case "JudgeContractStatus":     // 判断认购书状态
                    JudgeContractStatus();
                    break;
                case "JudgeContractStatusForQuit":  // 判断认购书状态 退冢
                    JudgeContractStatusForQuit();
                    break;
                case "CreateOrderId":           // 生成申报单的ID
                    CreateOrderId();
                    break;
                case "SearchProposerList":    // 搜索申报人
                    SearchProposerList();
                    break;
                case "SearchBuryInfo":    // 搜索葬礼信息
                    SearchBuryInfo();
                    break;
            }
        }

        /// <summary>
        /// 生成申报单的流水号
        /// </summary>
        private void CreateOrderId()
        {
            string strOrderNo = string.Empty;
            string strJSON = string.Empty;
            DataTable dtOrderNo = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // The batch returns one value: '001' when the table has no rows, otherwise the next
            // number after the latest row's suffix.
            strSql.Append(" declare @orderNo varchar(3) ");
            strSql.Append(" set @orderNo = '001' ");
            strSql.Append(" if not exists(select top 1 OrderId from Lmgl_BPM_TombConstruction order by ID desc) ");
            strSql.Append(" select @orderNo ");
            strSql.Append(" else ");
            strSql.Append(" begin ");
            // Otherwise the number is taken from that latest OrderId and cut to its last three
            // characters. It is then increased by one and padded to three digits.
            strSql.Append(" select top 1 @orderNo = right(OrderId,3) from Lmgl_BPM_TombConstruction order by ID desc ");
            // Worked example: a latest OrderId ending in '041' gives cast to 41, plus one is 42,
            // '00'+'42' is '0042', and right(...,3) keeps '042'.
            strSql.Append(" select @orderNo = right('00' + cast(cast(@orderNo as int) + 1 as varchar(3)),3) ");
            strSql.Append(" select @orderNo ");
            strSql.Append(" end ");

            // No parameters are passed because the batch reads only table data.
            DataSource.Query(strSql.ToString(), null, dtOrderNo);
            // If no row comes back, strOrderNo stays empty and the answer is the month prefix
            // alone.
            if (dtOrderNo != null && dtOrderNo.Rows.Count > 0)
            {
                strOrderNo = dtOrderNo.Rows[0][0].ToString();
            }

            // The result is six digits of year and month from the server date, followed by the
            // three-digit number. The number comes from the latest row whatever its month, so it
            // does not restart when the month changes.
            strOrderNo = DateTime.Today.ToString("yyyyMM") + strOrderNo;
            Response.Clear();
            Response.Write(strOrderNo);
            Response.End();
        }     
        
        /// <summary>
        /// 根据基础信息设置建冢申请表中一些必要的字段
        /// </summary>
        private void SetConstructionTombInfo()
        {
            // The default "0" is used only when the field is absent. An empty or non-numeric value
            // makes int.Parse throw before the procedure runs.
            string TombBuyID = Request["TombBuyID"] != null ? Request["TombBuyID"].ToString() : "0"; 
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();

            ParameterList objParams = new ParameterList();
            objParams.addParameter("@TombBuyID", SqlDbType.Int, 0, int.Parse(TombBuyID));

            // Only the first row of the procedure's result is sent, as a single JSON object.
            DataSource.RunProc("CustomerService_TombConstruction_SelectInfo", objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                //单行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                // When the procedure returns no rows, the client gets TombBuyID '-1' instead of
                // data.
                strJSON.Append("({TombBuyID:'-1'})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 搜索葬礼信息
        /// </summary>
        private void SearchBuryInfo()
        {
            // As in SetConstructionTombInfo, the value must parse as an int or the handler throws.
            string TombBuyID = Request["TombBuyID"] != null ? Request["TombBuyID"].ToString() : "0";
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();

            ParameterList objParams = new ParameterList();
            objParams.addParameter("@TombBuyID", SqlDbType.Int, 0, int.Parse(TombBuyID));

            DataSource.RunProc("EngineeringManagement_Bury_SelectInfo", objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                // The rows are copied into an array so the multi-row Data2Json overload is used
                // and every row is sent, not just the first.
                DataRow[] rows = new DataRow[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    rows[i] = dt.Rows[i];
                }
                //多行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(rows));
            }
            else
            {
                // Same '-1' fallback as the single-row handlers, so the client cannot tell these
                // apart by shape alone when nothing matched.
                strJSON.Append("({TombBuyID:'-1'})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 搜索申报人
        /// </summary>
        private void SearchProposerList()
        {
            string ProposerName = Request["ProposerName"] != null ? Request["ProposerName"].ToString() : "";

            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT a.ID,a.HouseID,a.PrecinctID,a.ContractID,a.ContractDate,b.BusinessID,e.HouseName,a.EmptorPhone,\r\n");
            strSql.Append("a.CustomerID,a.Emptor,c.ID AS CId,c.CustomerName,d.ID AS PId,isnull(d.CustomerName,'') AS ProposerName\r\n");
            strSql.Append("FROM Lmgl_Charge_TombBuy a\r\n");
            strSql.Append("LEFT JOIN Lmgl_Charge_Negotiation b ON a.NegotiationID = b.ID\r\n");
            // A negotiation with several customer users yields one row per user. The same purchase
            // can therefore appear several times, once for each proposer.
            strSql.Append("LEFT JOIN Lmgl_Charge_NegotiationCustomerUser f ON f.NegotiationID = b.id\r\n");
            strSql.Append("LEFT JOIN Lmgl_Tenement_CustomerInfo c ON c.ID = b.CustomerID\r\n");
            strSql.Append("LEFT JOIN Lmgl_Tenement_CustomerInfo d ON d.ID = f.CustomerUserID\r\n");
            strSql.Append("LEFT JOIN CRM_HouseInfo e ON e.ID = a.HouseID\r\n");
            // The condition on d.CustomerName drops rows where the left join to d found no
            // proposer, so only purchases with a matching proposer are listed. An empty
            // ProposerName becomes '%%' and matches every such row.
            strSql.Append("WHERE a.IsCanceled = 0 and d.CustomerName LIKE '%' + @ProposerName + '%'");

            ParameterList objParams = new ParameterList();
            // The parameter size is the text length plus one, so an empty name still gets a size
            // of 1.
            objParams.addParameter("@ProposerName", SqlDbType.NVarChar, ProposerName.Length + 1, ProposerName);

            DataSource.Query(strSql.ToString(), objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Same copy into an array as in SearchBuryInfo, so all matching purchases are
                // serialized.
                DataRow[] rows = new DataRow[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    rows[i] = dt.Rows[i];
                }
                //多行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(rows));
            }
            else
            {
                strJSON.Append("({TombBuyID:'-1'})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 根据单位意向ID，设置认购信息（填充表单）
        /// </summary>
        private void SetContractInfo()
        {
            // TombBuyID is sent as VarChar and compared with a.ID in SQL. IsFirst defaults to "1",
            // which turns on the stricter filter below.
            string TombBuyID = Request["TombBuyID"] != null ? Request["TombBuyID"].ToString() : "0"; 
            string IsFirst = Request["IsFirst"] != null ? Request["IsFirst"].ToString() : "1"; 
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();
            string strSql = "select a.ID as TombBuyID,a.PrecinctID,a.HouseID,a.CustomerID,a.ContractID, \r\n" +
                        "convert(varchar(10),ContractDate,120) as ContractDate,a.TombPrice,a.PaidChargeSum,a.PaidEarnestSum, \r\n" +
                        "b.HouseName,c.CustomerName \r\n" +
                        "from Lmgl_Charge_TombBuy a \r\n" +
                        "left join Crm_HouseInfo b on b.ID = a.HouseID \r\n" +
                        "left join Lmgl_Tenement_CustomerInfo c on c.ID = a.CustomerID \r\n" +
                        "where a.ID = @TombBuyID \r\n";

            // Only the exact value "1" adds the filter. Any other value looks up the purchase by
            // ID alone, whatever its status or payments.
            if (IsFirst == "1")
            {
                // With the filter, a purchase is returned only if it is not quit, not canceled,
                // not an obligate record, and has some paid charge or paid earnest money.
                strSql += " and a.QuitStatus = 0 and a.IsCanceled = 0 and a.IsObligate = 0 and (a.PaidChargeSum > 0 or a.PaidEarnestSum > 0) \r\n";
            }
            ParameterList objParams = new ParameterList();
            // The parameter size follows the text length, so an empty TombBuyID gives a size of 1
            // and an empty string is compared with the ID.
            objParams.addParameter("@TombBuyID", SqlDbType.VarChar, TombBuyID.Length + 1, TombBuyID);

            DataSource.Query(strSql, objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                //单行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                strJSON.Append("({TombBuyID:'-1'})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        ///  根据认购信息表，设置变更陵位表中的一些基础信息
        /// </summary>
        private void SetContractInfoForChangeTomb()
        {
            string TombBuyID = Request["TombBuyID"] != null ? Request["TombBuyID"].ToString() : "0"; 
            string IsFirst = Request["IsFirst"] != null ? Request["IsFirst"].ToString() : "1"; 
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();
            // Returns the pricing and discount fields of the purchase together with the room
            // pattern chosen in the matching live Lmgl_Charge_Choose row. RoomPatternID is null
            // when no such row exists.
            string strSql = "select a.ID as TombBuyID,a.PrecinctID,a.HouseID,a.CustomerID,a.ContractID, \r\n" +
                            "convert(varchar(10),ContractDate,120) as ContractDate,a.TombPrice,a.DiscountRate,a.DiscountRateMoney, \r\n" +
                            "a.DiscountTrade,a.Discount,a.ChargeStandardSum,a.MaintenanceSum,a.ChargeSum,a.ActualChargeSum,a.EarnestSum, \r\n" +
                            "b.HouseName,c.CustomerName,d.RoomPatternID \r\n" +
                            "from Lmgl_Charge_TombBuy a \r\n" +
                            "left join Crm_HouseInfo b on b.ID = a.HouseID \r\n" +
                            "left join Lmgl_Tenement_CustomerInfo c on c.ID = a.CustomerID \r\n" +
                            "left join Lmgl_Charge_Choose d on d.HouseID = a.HouseID and d.NegotiationID = a.NegotiationID and d.IsCanceled = 0 \r\n" +
                            "where a.ID = @TombBuyID \r\n";

            // The filter here differs from SetContractInfo: it excludes quit status 1 and change
            // status 1 rather than requiring zero, and it does not look at payments.
            if (IsFirst == "1")
            {
                strSql += " and a.QuitStatus != 1 and a.IsCanceled = 0 and a.IsObligate = 0 and a.ChangeStatus != 1 \r\n";
            }

            ParameterList objParams = new ParameterList();
            objParams.addParameter("@TombBuyID", SqlDbType.VarChar, TombBuyID.Length + 1, TombBuyID);

            DataSource.Query(strSql, objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                //单行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                strJSON.Append("({TombBuyID:'-1'})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 一个陵穴对应多个价格 选户型
        /// </summary>
        private void GetRoomPatternName()
        {
            // Both IDs default to "0" when absent and are passed as VarChar, sized to their text
            // length plus one.
            string HouseID = Request["HouseID"] != null ? Request["HouseID"].ToString() : "0"; 
            string RoomPatternID = Request["RoomPatternID"] != null ? Request["RoomPatternID"].ToString() : "0";
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();

            // Looks up the price and details of one pattern for one house. GraveNumName comes from
            // the System_ParamValue row of the parameter type fixed in the join, and is null when
            // none matches.
            string strSql = "select a.RoomPatternID,a.TombPrice,b.RoomPatternName,\r\n" +
                "b.Remark as RoomPatternRemark,b.BelongHouseName,c.ParamValueName as GraveNumName \r\n" +
                "from CRM_RoomRoomPatternPrce a \r\n" +
                "left join CRM_RoomPattern b on b.ID = a.RoomPatternID  \r\n" +
                "left join System_ParamValue c on c.ParamValue = b.GraveNum and c.ParamTypeID = '20051005'   \r\n" +
                " where a.HouseID = @HouseID  and a.RoomPatternID = @RoomPatternID ";

            ParameterList objParams = new ParameterList();
            objParams.addParameter("@HouseID", SqlDbType.VarChar, HouseID.Length + 1, HouseID);
            objParams.addParameter("@RoomPatternID", SqlDbType.VarChar, RoomPatternID.Length + 1, RoomPatternID);

            DataSource.Query(strSql, objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                //单行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                // The fallback uses RoomPatternID rather than TombBuyID as its sentinel key.
                strJSON.Append("({RoomPatternID:'-1'})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 一个陵穴对应多个价格 选户型
        /// </summary>
        private void GetRoomPatternList()
        {
            // SeletedPatternID is spelled as the client sends it. It is compared as text with each
            // pattern ID to decide which radio button starts checked.
            string HouseID = Request["HouseID"] != null ? Request["HouseID"].ToString() : "0";
            string SeletedPatternID = Request["SeletedPatternID"] != null ? Request["SeletedPatternID"].ToString() : "0";
            StringBuilder strJSON = new StringBuilder();
            DataTable dtPattern = new DataTable();

            // The returned table must have the columns RoomPatternID, RoomPatternName,
            // GraveNumName, TombPrice and Remark, which the loop reads by name.
            dtPattern = new LmglClass.House.HouseInfo().GetRoomPattern(HouseID);

            // With no patterns the builder stays empty, and the client receives an empty response
            // rather than a fallback literal.
            if (dtPattern.Rows.Count > 0)
            {
                string PatternName = string.Empty;
                for (int i = 0; i < dtPattern.Rows.Count; i++)
                {
                    // The label text is the pattern name followed by the grave-number name in
                    // brackets. It is HTML-encoded as a whole.
                    PatternName = HttpUtility.HtmlEncode(dtPattern.Rows[i]["RoomPatternName"].ToString() + "(" + dtPattern.Rows[i]["GraveNumName"].ToString() + ")");
                    string strPatternID = dtPattern.Rows[i]["RoomPatternID"].ToString();
                    // The ID is attribute-encoded once and reused in the element id, the value and
                    // the price label id, so the client can find the price label for each radio
                    // button.
                    string strPatternIDAttr = HttpUtility.HtmlAttributeEncode(strPatternID);
                    string checkedRadio = "";
                    if (SeletedPatternID == strPatternID)
                    { 
                        checkedRadio="checked";
                    }
                    strJSON.Append("<input id=\"rdoRoomPattern" + strPatternIDAttr + "\" " + checkedRadio + "");
                    strJSON.Append(" type=\"radio\" name=\"rdoRoomPattern\" value=\"" + strPatternIDAttr + "\" ");
                    // The ID sits in a JavaScript string literal inside an HTML attribute. It is
                    // therefore JavaScript-escaped first and then attribute-encoded, in that
                    // order.
                    strJSON.Append(" onclick=\"setPriceForRoomPattern('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(strPatternID)) + "');\" />");
                    strJSON.Append("<label>" + PatternName+"，价格：</label>");
                    strJSON.Append("<label id=\"lblRoomPatternPrice_" + strPatternIDAttr + "\" style=\"color:red;\">" + HttpUtility.HtmlEncode(dtPattern.Rows[i]["TombPrice"].ToString()) + "</label> 元");
                    strJSON.Append("<label>，" + HttpUtility.HtmlEncode(dtPattern.Rows[i]["Remark"].ToString()) + "</label>");
                    // A line break goes between entries only, never after the last one.
                    if (i != dtPattern.Rows.Count - 1)
                    {
                        strJSON.Append("<br>");
                    }
                }                  
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 获取上传附件的基本信息
        /// </summary>
        private void GetBPMFileInfo()
        {
            // Missing fields become empty strings and are matched as such, so a request without
            // them finds no file row.
            string TaskID = Request["TaskID"] != null ? Request["TaskID"].ToString() : ""; 
            string filename = Request["filename"] != null ? Request["filename"].ToString() : ""; 
            string storepath = Request["storepath"] != null ? Request["storepath"].ToString() : ""; 
            // Uses the BPM connection string rather than DataSource, and manages its own
            // SqlConnection.
            string connectionString = GetConnectionString();
            SqlConnection objConn = new SqlConnection(connectionString);
            DataTable dtFile = new DataTable();

            string strFileUserName = string.Empty;
            string strFileDate = string.Empty;
            StringBuilder strJSON = new StringBuilder();
            try
            {
                objConn.Open();
                string strSql = @"select * from BPM_SysFiles  
 where TaskID = @TaskID and storepath = @storepath and filename = @filename 
";

                SqlCommand objCmd = new SqlCommand(strSql, objConn);
                objCmd.Parameters.AddWithValue("@TaskID", TaskID);
                objCmd.Parameters.AddWithValue("@storepath", storepath);
                objCmd.Parameters.AddWithValue("@filename", filename);
                SqlDataAdapter objAdapter = new SqlDataAdapter(objCmd);
                // Every column of the matching rows is loaded, but only username and operatedate
                // of the first row are used.
                objAdapter.Fill(dtFile);

                if (dtFile.Rows.Count > 0)
                {
                    strFileUserName = dtFile.Rows[0]["username"].ToString();
                    // The date is sent as year-month-day hours:minutes in 24-hour form. A null or
                    // non-date operatedate throws here and ends up in the catch below.
                    strFileDate = Convert.ToDateTime(dtFile.Rows[0]["operatedate"]).ToString("yyyy-MM-dd HH:mm");
                }
            }
            catch
            {
            }
            finally
            {
                // Closing in finally releases the connection whether or not the query succeeded.
                objConn.Close();
            }

            // The answer is "user##date". When no file matches, both parts are empty and the
            // client receives "##".
            strJSON.Append(strFileUserName);
            strJSON.Append("##");
            strJSON.Append(strFileDate);
            Response.Clear();
            Response.Write(strJSON);
            Response.End();
        }

        /// <summary>
        /// 获取连接字符串
        /// </summary>
        /// <returns></returns>
        private string GetConnectionString()
        {
            string connectionString = HandleMinoFenOA.BPMConnectionString;
            return connectionString;
        }

        /// <summary>
        /// 判断陵穴状态
        /// </summary>
        private void JudgeRoomStatus()
        {
            string HouseID = Request["HouseID"] != null ? Request["HouseID"].ToString() : "0"; 
            string ChangeTombID = Request["ChangeTombID"] != null ? Request["ChangeTombID"].ToString() : "0"; 
            // An explicitly empty ChangeTombID is turned into "0", so the parameter always holds
            // some text. An absent one already defaults to "0".
            if (ChangeTombID == "")
            {
                ChangeTombID = "0";
            }
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();

            // If the given change-tomb record already targets this house, the batch selects
            // nothing. The answer then falls through to the fixed status below, so a house already
            // tied to this change record is not reported as occupied.
            string strSql = "if not exists (select 1 from Lmgl_BPM_ChangeTomb where ID = @ChangeTombID and NewHouseID = @HouseID)\r\n" +
                "begin \r\n" +
                "     select dbo.Get_RoomStatusName(RoomStatus) RoomStatusName from CRM_RoomInfo \r\n" +
                "     where HouseID = @HouseID  \r\n" +
                "end  \r\n";

            ParameterList objParams = new ParameterList();
            // Both values go in as VarChar and SQL compares them with the table columns.
            objParams.addParameter("@HouseID", SqlDbType.VarChar, HouseID.Length + 1, HouseID);
            objParams.addParameter("@ChangeTombID", SqlDbType.VarChar, ChangeTombID.Length + 1, ChangeTombID);

            DataSource.Query(strSql, objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                //单行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                // No row, either because of the early exit above or because CRM_RoomInfo has no
                // row for the house, is reported with the fixed status name '可售'.
                strJSON.Append("({RoomStatusName:'可售'})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 判断认购书状态
        /// </summary>
        private void JudgeContractStatus()
        {
            string TombBuyID = Request["TombBuyID"] != null ? Request["TombBuyID"].ToString() : "0"; 
            string ChangeTombID = Request["ChangeTombID"] != null ? Request["ChangeTombID"].ToString() : "0"; 
            // Same empty-to-"0" rule as in JudgeRoomStatus.
            if (ChangeTombID == "")
            {
                ChangeTombID = "0";
            }
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();

            // When the change record already belongs to this purchase nothing is selected.
            // Otherwise a row comes back only if the purchase has ChangeStatus 1, and that row
            // carries its ChangeTombID.
            string strSql = "if not exists (select 1 from Lmgl_BPM_ChangeTomb where ID = @ChangeTombID and TombBuyID = @TombBuyID)\r\n" +
                "begin \r\n" +
                "     select ChangeTombID from Lmgl_Charge_TombBuy \r\n" +
                "     where ID = @TombBuyID and ChangeStatus = 1  \r\n" +
                "end  \r\n";

            ParameterList objParams = new ParameterList();
            objParams.addParameter("@TombBuyID", SqlDbType.VarChar, TombBuyID.Length + 1, TombBuyID);
            objParams.addParameter("@ChangeTombID", SqlDbType.VarChar, ChangeTombID.Length + 1, ChangeTombID);

            DataSource.Query(strSql, objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                //单行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                // Unlike the '-1' text sentinels elsewhere, the fallback here is the number 0. It
                // covers both the early exit and a purchase that is not under change.
                strJSON.Append("({ChangeTombID:0})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

        /// <summary>
        /// 判断认购书状态 退冢
        /// </summary>
        private void JudgeContractStatusForQuit()
        {
            string TombBuyID = Request["TombBuyID"] != null ? Request["TombBuyID"].ToString() : "0"; 
            string QuitTombID = Request["QuitTombID"] != null ? Request["QuitTombID"].ToString() : "0"; 
            // Same empty-to-"0" rule, applied to the quit record ID.
            if (QuitTombID == "")
            {
                QuitTombID = "0";
            }
            StringBuilder strJSON = new StringBuilder();
            DataTable dt = new DataTable();

            // There is no status condition here. Whenever the quit record does not match this
            // purchase, the purchase's QuitTombID is returned, even if that column is null,
            // provided the purchase exists.
            string strSql = "if not exists (select 1 from Lmgl_BPM_QuitTomb where ID = @QuitTombID and TombBuyID = @TombBuyID)\r\n" +
                "begin \r\n" +
                "     select QuitTombID from Lmgl_Charge_TombBuy \r\n" +
                "     where ID = @TombBuyID  \r\n" +
                "end  \r\n";

            ParameterList objParams = new ParameterList();
            objParams.addParameter("@TombBuyID", SqlDbType.VarChar, TombBuyID.Length + 1, TombBuyID);
            objParams.addParameter("@QuitTombID", SqlDbType.VarChar, QuitTombID.Length + 1, QuitTombID);

            DataSource.Query(strSql, objParams, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                //单行用json显示
                strJSON.Append(COSystemLib.Base.PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                // The numeric 0 fallback is sent when the quit record matches, or when no purchase
                // has this ID.
                strJSON.Append("({QuitTombID:0})");
            }
            Response.Clear();
            Response.Write(strJSON.ToString());
            Response.End();
        }

    }
}
