/*
 * Saves uploaded Flash map files for a house and replaces its House_MapInfo row. Uploads are
 * stored under the application's Flash folder with random names. When exactly one file entry is
 * posted, the file recorded for the house is deleted from disk, and the row is deleted and
 * reinserted with the new name and map attributes from the query and form. Every outcome reaches
 * the browser as a saveResult(...) script call placed in jsHolder.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.MausoleumManagement.Tomb
{
    /// <summary>
    /// 功能：实现Flash模板样式的保存
    /// </summary>
    public class FlashUpload : System.Web.UI.Page
    {
        protected PlaceHolder jsHolder;

        private string UploadPath = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // UploadPath is set at the start of each request and then used by both SaveFiles and
            // DeleteFile.
            UploadPath = Request.PhysicalApplicationPath + "\\Flash";

            try
            {
                ArrayList reList = SaveFiles();
                string returnstr = "";
                // Names are joined with '§' and the trailing separator is cut off, so ["a.swf",
                // "b.swf"] becomes "a.swf§b.swf".
                foreach (Object o in reList)
                {
                    returnstr += (String)o + "§";
                }

                if (returnstr.Length > 0)
                {
                    returnstr = returnstr.Substring(0, returnstr.Length - 1);
                }
                // Only a single posted file entry updates the table; with zero or several entries
                // the files are saved but no row changes and no script is added.
                if (reList.Count == 1)
                {
                    string ShowResKind = PublicFuction.CNullToStr(Request.QueryString["ShowResKind"]);
                    string MapType = PublicFuction.CNullToStr(Request.QueryString["MapType"]);
                    string MapAttribute = PublicFuction.CNullToStr(Request.Form["MapAttribute"]);
                    string TypeAttribute = PublicFuction.CNullToStr(Request.Form["TypeAttribute"]);
                    // HouseID is parsed as a long and reformatted with the invariant culture; a
                    // missing or non-numeric value throws and ends in the outer catch.
                    string HouseID = long.Parse(PublicFuction.CNullToStr(Request.QueryString["HouseID"])).ToString(CultureInfo.InvariantCulture);

                    //找出原来图形文件
                    string qGetFlashFile = "select FlashFile from House_MapInfo Where HouseID = "+HouseID+" \r\n";
                    DataTable TempTable = new DataTable();
                    DataSource.Query(qGetFlashFile, null, TempTable);
                    // Any file name already recorded for the house is removed from the Flash
                    // folder before the row is replaced.
                    if (TempTable != null && TempTable.Rows.Count > 0)
                    {
                        string sFlashFile = PublicFuction.CNullToStr(TempTable.Rows[0]["FlashFile"]);
                        if (sFlashFile.Length > 0)
                        {
                            DeleteFile(sFlashFile);//删除原图形文件
                        }
                    }


                    string SqlStr;
                    // An empty returnstr comes from a file field posted with no name; it writes a
                    // shorter row with an empty FlashFile.
                    if (returnstr.Length > 0)
                    {
                        // The delete and the insert go to the database as one batch of text in a
                        // single Execute call.
                        SqlStr = "Delete House_MapInfo Where HouseID = " + HouseID +" \r\n"
                         + "Insert Into House_MapInfo(HouseID,FlashFile,ShowResKind,MapAttribute,MapType,TypeAttribute) \r\n"
                         +"values(" + HouseID + ",'" + SqlText(returnstr) + "','" + SqlText(ShowResKind) + "','" + SqlText(MapAttribute) + "'," + SqlNumber(MapType) + ",'" + SqlText(TypeAttribute) + "')\r\n";
                    }
                    else
                    {
                        SqlStr = "Delete House_MapInfo Where HouseID = " + HouseID + " \r\n"
                        + "Insert Into House_MapInfo(HouseID,FlashFile,TypeAttribute) \r\n"
                        + "values(" + HouseID + ",'','" + SqlText(MapAttribute) + "')\r\n";
                    }
                    try
                    {
                        DataSource.Execute(SqlStr, null);
                        //向客户端返回信息
                        jsHolder.Controls.Add(new LiteralControl("saveResult(''); \r\n"));
                    }
                    catch (Exception m)
                    {
                        // Quotes, brackets, commas, colons and line breaks are stripped so the
                        // message fits inside the single-quoted script argument; "Error: x (y)"
                        // becomes "Error x y".
                        string msg = m.Message.Replace("'", "").Replace("\"", "").Replace("(", "").Replace(")", "").Replace(",", "").Replace("\r", "").Replace("\n", "").Replace(":", "");
                        jsHolder.Controls.Add(new LiteralControl("saveResult('"+msg+"')"));
                    }
                }
            }
            catch (Exception exp)
            {
                string msg = exp.Message.Replace("'", "").Replace("\"", "").Replace("(", "").Replace(")", "").Replace(",", "").Replace("\r", "").Replace("\n", "").Replace(":", "");
                jsHolder.Controls.Add(new LiteralControl("saveResult('" + msg + "')"));
            }
            
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Single quotes are doubled for SQL literals, so a'b becomes a''b; null becomes "".
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 数值参数，非数值时使用NULL
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            // The value is parsed with the invariant culture, so "1,000.5" becomes 1000.5. Empty
            // or non-numeric text gives the unquoted literal NULL.
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        /// <summary>
        /// 保存指定文件列表
        /// </summary>
        private ArrayList SaveFiles()
        {
            ArrayList names = new ArrayList();

            // The folder is created on first use, so the first upload needs no setup.
            if (!System.IO.Directory.Exists(UploadPath))
            {
                System.IO.Directory.CreateDirectory(UploadPath);
            }

            HttpFileCollection uploadFiles = Request.Files;
            for (int i = 0; i < uploadFiles.Count; i++)
            {
                HttpPostedFile postedFile = uploadFiles[i];
                // GetFileName drops any client-side directory part from the posted name.
                string fileName = System.IO.Path.GetFileName(postedFile.FileName);
                string ext = System.IO.Path.GetExtension(fileName);

                if (fileName.Length > 0)
                {
                    // The extension check ignores case, so ".SWF" is accepted. Any other extension
                    // throws, aborting the request into the outer catch, which reports it through
                    // saveResult.
                    if (!string.Equals(ext, ".swf", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception("只允许上传Flash文件");
                    }
                    // The stored name is a new GUID plus the original extension, so uploads never
                    // overwrite each other.
                    fileName = Guid.NewGuid().ToString() + ext;//文件名随机
                    postedFile.SaveAs(UploadPath + "\\" + fileName);
                }

                // A file field with no name still adds an empty entry. One empty field therefore
                // counts as a single entry and leads to the empty-FlashFile insert.
                names.Add(fileName);
            }
            return names;
        }

        /// <summary>
        ///  删除指定文件
        /// </summary>
        /// <param name="filename"></param>
        private void DeleteFile(string filename)
        {
            string filepath = UploadPath + "\\" + filename;

            // A missing file is skipped, and any error while deleting is ignored, so the save goes
            // on regardless.
            if (System.IO.File.Exists(filepath))
            {
                try
                {
                    System.IO.File.Delete(filepath);
                }
                catch
                {
                }
            }
        }
    }
}
