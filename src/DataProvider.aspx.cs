/*
 * Serves form data to the client from a request body that is an XML Param document. Its Method
 * element picks how a FlowDataSet is loaded through an open BPMConnection: table or procedure
 * data, process, read, post, snapshot, draft, application form data, or attachment names. The
 * chosen set is then serialized by hand into a text/xml Result document. WriteSchema and
 * WriteColumn describe each table's columns, while WriteData, WriteRow and FormatValue emit its
 * rows. BPMException failures become a Result of Type exception carrying the encoded message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using BPM.Client;
using BPM;
using BPM.Data;
using BPM.Client.Data.Common;


	/// <summary>
	/// 此页面用于处理表单加载数据
	/// </summary>
	public partial class DataProvider :System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			string Method = null;
			XmlDocument xmlInput = new XmlDocument();
			// XmlResolver is null, so the parser does not fetch external entities or DTDs
			// referenced by the body.
			xmlInput.XmlResolver = null;
			xmlInput.Load(Request.InputStream);
			// A body without a Param root leaves rootNode null and the next line throws, outside
			// the try below.
			XmlNode rootNode = xmlInput.SelectSingleNode("Param");

			XmlNode methodNode = rootNode.SelectSingleNode("Method");
			// Method stays null when absent; String.Compare against null matches no branch, so ds
			// stays null and the FormDataInvalid exception below is thrown.
			if (methodNode != null)
				Method = methodNode.InnerText;

			BPM.Client.BPMConnection cn = new BPMConnection();
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			Response.Clear();
			Response.ContentType = "text/xml";
			Response.ContentEncoding = System.Text.Encoding.UTF8;
			Response.BufferOutput = true;
			sb.AppendLine("<?xml version='1.0'?>");
			FlowDataSet ds = null;

			try
			{
				// WebOpen has to run before any branch, since every loader below takes cn.
				cn.WebOpen(this);
				// Method names are compared case-insensitively, because the third argument is
				// true.
				if (String.Compare(Method, "GetSettingData", true) == 0)
				{
					XmlNode dataSourceNode = rootNode.SelectSingleNode("DataSource");
					string dataSource = dataSourceNode.InnerText;
					XmlNode tableNameNode = rootNode.SelectSingleNode("TableName");
					string tableName = tableNameNode.InnerText;

					XmlNode orderByNode = rootNode.SelectSingleNode("OrderBy");
					string orderBy = orderByNode.InnerText;
					BPM.Client.Data.Common.BPMDBParameterCollection parameters = new BPM.Client.Data.Common.BPMDBParameterCollection();
					XmlNode filtersNode = rootNode.SelectSingleNode("Filters");
					if (filtersNode != null)
					{
						foreach (XmlNode node in filtersNode.ChildNodes)
						{
							// Each child of Filters becomes a string parameter named by its name
							// attribute and compared for equality; a child lacking that attribute
							// throws.
							BPMDBParameter p = new BPMDBParameter(node.Attributes["name"].Value, TypeCode.String, node.InnerText);
							p.ParameterCompareType = BPM.Data.Common.ParameterCompareType.Equal;
							parameters.Add(p);
						}
					}
					// DataSource, TableName and OrderBy are all required here; a missing element
					// throws when its InnerText is read.
					FlowDataTable dt = DataSourceManager.LoadTableData(cn, dataSource, tableName, parameters, orderBy);
					ds = new FlowDataSet();
					ds.Tables.Add(dt);
				}

				// This if starts a new chain, so the branches below are still tested after
				// GetSettingData; no Method value can match two of them, so at most one loads ds.
				if (String.Compare(Method, "ExecProcedure", true) == 0)
				{
					XmlNode dataSourceNode = rootNode.SelectSingleNode("DataSource");
					string dataSource = dataSourceNode.InnerText;
					XmlNode procedureNameNode = rootNode.SelectSingleNode("ProcedureName");
					string procedureName = procedureNameNode.InnerText;

					BPM.Client.Data.Common.BPMDBParameterCollection parameters = new BPM.Client.Data.Common.BPMDBParameterCollection();
					XmlNode filtersNode = rootNode.SelectSingleNode("Filters");
					if (filtersNode != null)
					{
						foreach (XmlNode node in filtersNode.ChildNodes)
						{
							// Unlike GetSettingData, procedure parameters get no compare type.
							BPMDBParameter p = new BPMDBParameter(node.Attributes["name"].Value, TypeCode.String, node.InnerText);
							parameters.Add(p);
						}
					}
					FlowDataTable dt = DataSourceManager.ExecProcedure(cn, dataSource, procedureName, parameters);
					ds = new FlowDataSet();
					ds.Tables.Add(dt);
				}




				else if (String.Compare(Method, "GetFormProcessData", true) == 0)
				{
					XmlNode pidNode = rootNode.SelectSingleNode("PID");
					string strPID = pidNode.InnerText;

					// PID must parse as an integer; otherwise int.Parse throws a FormatException,
					// which the BPMException handler does not catch.
					ds = BPMProcess.GetFormData(cn, int.Parse(strPID));
				}
				else if (String.Compare(Method, "GetFormReadData", true) == 0)
				{
					XmlNode tidNode = rootNode.SelectSingleNode("TID");
					string strTID = tidNode.InnerText;

					ds = BPMProcess.GetFormDataForRead(cn, int.Parse(strTID));
				}
				else if (String.Compare(Method, "GetFormPostData", true) == 0)
				{
					XmlNode nameNode = rootNode.SelectSingleNode("ProcessName");
					string procName = nameNode.InnerText;
					string owner = null;
					XmlNode ownerNode = rootNode.SelectSingleNode("Owner");
					if (ownerNode != null)
						owner = ownerNode.InnerText;
					// Owner is optional and is passed as null when absent.
					ds = BPMProcess.GetFormData(cn, procName, owner);
				}
				else if (String.Compare(Method, "GetSnapshotData", true) == 0)
				{
					XmlNode tidNode = rootNode.SelectSingleNode("TID");
					string strTID = tidNode.InnerText;
					XmlNode versionNode = rootNode.SelectSingleNode("Version");
					string strVersion = versionNode.InnerText;
					// PID is optional and defaults to -1; the reused tidNode variable holds the
					// PID node from here on.
					string strPID = "-1";
					tidNode = rootNode.SelectSingleNode("PID");
					if (tidNode != null)
						strPID = tidNode.InnerText;
					ds = cn.GetSnapshotData(int.Parse(strTID), int.Parse(strVersion), int.Parse(strPID));
				}
				else if (String.Compare(Method, "GetDraftData", true) == 0)
				{
					XmlNode draftIDNode = rootNode.SelectSingleNode("DraftID");
					string strDraftID = draftIDNode.InnerText;
					// DraftID must be a GUID string, or the Guid constructor throws.
					Guid draftID = new Guid(strDraftID);
					ds = cn.GetDraftData(draftID);
				}
				else if (String.Compare(Method, "GetFormApplicationData", true) == 0)
				{
					XmlNode nameNode = rootNode.SelectSingleNode("ApplicationName");
					string applName = nameNode.InnerText;
					// FormState and PrimaryKey default to empty strings when their elements are
					// missing.
					string formState = string.Empty;
					XmlNode formStateNode = rootNode.SelectSingleNode("FormState");
					if (formStateNode != null)
						formState = formStateNode.InnerText;
					string primaryKey = string.Empty;
					XmlNode primaryKeyNode = rootNode.SelectSingleNode("PrimaryKey");
					if (primaryKeyNode != null)
						primaryKey = primaryKeyNode.InnerText;
					ds = BPM.Client.FormService.GetFormApplicationData(cn,
						applName, formState, primaryKey);
				}

				else if (String.Compare(Method, "GetAttachments", true) == 0)
				{
					XmlNode taskIDNode = rootNode.SelectSingleNode("TaskID");
					XmlNode draftIDNode = rootNode.SelectSingleNode("DraftID");
					XmlNode storePathNode = rootNode.SelectSingleNode("StorePath");


					// The TaskID, DraftID and StorePath elements must all be present, even if
					// empty, because InnerText is read on each.
					string strTaskID = taskIDNode.InnerText;
					string draftID = draftIDNode.InnerText;
					string storePath = storePathNode.InnerText;
					BPM.BPMObjectNameCollection fileNames = null;
					// Lookup order is a task ID other than empty or -1, then a draft GUID, then
					// the store path alone with task -1; if all three are empty, fileNames stays
					// null and the table gets no rows.
					if (!string.IsNullOrEmpty(strTaskID) && strTaskID!="-1")
						fileNames = BPM.Client.AttachManager.GetAttachments(cn,
							int.Parse(strTaskID), storePath);//获取任务附件
					else if (!string.IsNullOrEmpty(draftID))
						fileNames = BPM.Client.AttachManager.GetAttachments(cn,
							new Guid(draftID), storePath);//获取草稿附件
					else if (!string.IsNullOrEmpty(storePath))
						fileNames = BPM.Client.AttachManager.GetAttachments(cn,
							-1, storePath);//获取指定路径目录附件
					// The result is a single table named FileNameTable with one string column,
					// FileName, and one row per attachment name.
					ds = new FlowDataSet();
					ds.Tables.Add(new FlowDataTable("FileNameTable"));
					ds.Tables[0].Columns.Add(new FlowDataColumn("FileName"));
					ds.Tables[0].Columns[0].DataType = typeof(string);
					if (fileNames != null)
					{
						foreach (string fileName in fileNames)
						{
							FlowDataRow r = new FlowDataRow();
							ds.Tables[0].Rows.Add(r);
							r["FileName"] = fileName;
						}
					}
				}


				cn.Close();

				//最后显示
				if (ds == null)//没有找到数据
					throw new BPMException(BPMExceptionType.FormDataInvalid, Request.QueryString.ToString());

				System.Globalization.CultureInfo oldCI;
				System.Globalization.CultureInfo oldUI;
				oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
				oldUI = System.Threading.Thread.CurrentThread.CurrentUICulture;
				// The thread culture is switched to LCID 1033 while the set is written, so
				// ToString on values does not follow the server's culture; both cultures are
				// restored once the Result is built.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1033);
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(1033);
				sb.AppendLine("<Result>");
				// Each table becomes an element named after TableName, followed by Schema and
				// Data. DataSource is added only for a non-default source, IsRepeatableTable only
				// when true, and AllowAddRecord only when false.
				foreach (FlowDataTable table in ds.Tables)
				{
					sb.Append("<");
					sb.Append(table.TableName);
					if (!TableIdentityHelper.IsDefaultDataSource(table.DataSourceName))
						sb.Append(" DataSource=\"" + table.DataSourceName + "\"");
					if (table.IsRepeatableTable)
						sb.Append(" IsRepeatableTable=\"true\"");
					if (!table.AllowAddRecord)
						sb.Append(" AllowAddRecord=\"false\"");
					sb.Append(">");
					sb.AppendLine();

					WriteSchema(table, sb);
					WriteData(table, sb);

					sb.AppendLine("</" + table.TableName + ">");
				}
				sb.AppendLine("</Result>");

				System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
				System.Threading.Thread.CurrentThread.CurrentUICulture = oldUI;
				Response.Write(sb.ToString());


			}
			catch (BPMException ex)
			{
				sb.AppendLine("<Result Type=\"exception\">");
				// sb already holds the XML declaration, so this Result follows it as the document
				// root, with the message HTML-encoded.
				string msg = Server.HtmlEncode(ex.Message);
				sb.AppendLine(string.Format("<Message>{0}</Message>", msg));
				sb.AppendLine("</Result>");
				Response.Write(sb.ToString());
			}
			finally
			{
				cn.Close();
			}
		}

		protected void WriteSchema(FlowDataTable table, System.Text.StringBuilder sb)
		{
			sb.AppendLine("<Schema>");
			foreach (FlowDataColumn col in table.Columns)
			{
				WriteColumn(col, sb);
			}
			sb.AppendLine("</Schema>");
		}

		protected void WriteColumn(FlowDataColumn column, System.Text.StringBuilder sb)
		{
			sb.Append("<");
			sb.Append(column.ColumnName);
			// Each column is an empty element named after the column, with Type set to the .NET
			// type name (e.g. String or Int32) and Length taken from MaxLength. Readable and
			// Writeable appear only when false, AutoIncrement and PrimaryKey only when true, and
			// DefaultValue only when not null.
			sb.Append(string.Format(" Type=\"{0}\"", column.DataType.Name));
			sb.Append(string.Format(" Length=\"{0}\"", column.MaxLength.ToString()));
			if (!column.AllowRead)
				sb.Append(" Readable=\"false\"");
			if (!column.AllowWrite)
				sb.Append(" Writeable=\"false\"");
			if (column.AutoIncrement)
				sb.Append(" AutoIncrement=\"true\"");
			if (column.PrimaryKey)
				sb.Append(" PrimaryKey=\"true\"");
			if (column.DefaultValue != null)
				sb.Append(" DefaultValue=\"" + FormatValue(column.DefaultValue) + "\"");
			sb.Append("/>");
			sb.AppendLine();
		}
		protected void WriteData(FlowDataTable table, System.Text.StringBuilder sb)
		{
			sb.AppendLine("<Data>");
			foreach (FlowDataRow row in table.Rows)
			{
				WriteRow(table, row, sb);
			}
			sb.AppendLine("</Data>");
		}

		protected void WriteRow(FlowDataTable table, FlowDataRow row, System.Text.StringBuilder sb)
		{
			sb.AppendLine("<Row>");

			// Every key of the row becomes a child element, named after the key and holding the
			// formatted value, in row.Keys order.
			foreach (string key in row.Keys)
			{
				sb.Append("<");
				sb.Append(key);
				sb.Append(">");
				sb.Append(FormatValue(row[key]));
				sb.Append("</");
				sb.Append(key);
				sb.Append(">");
				sb.AppendLine();
			}

			sb.AppendLine("</Row>");
		}

		/// <summary>
		/// Null becomes an empty string, DateTime uses yyyy-MM-dd HH:mm:ss, byte arrays become
		/// Base64, and anything else uses ToString. The result is always HTML-encoded, so a&lt;b is
		/// written as a&amp;lt;b.
		/// </summary>
		private string FormatValue(object value)
		{
			string strValue;
			if (value == null)
				strValue = string.Empty;
			else
			{
				if (value is DateTime)
					strValue = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
				else if (value is byte[])
					strValue = Convert.ToBase64String((byte[])value);
				else
					strValue = value.ToString();
			}
			strValue = Server.HtmlEncode(strValue);
			return strValue;
		}
	}
