/*
 * Reads and saves the company record and the login settings kept as system parameters. findAll
 * fills the instance with the System_Company row that has the lowest ID, and CompanyName and
 * CompanyID call it when no row is loaded yet. SystemConfig writes the login keys present in the
 * caller's Hashtable as insert-or-update statements in one batch.
 */
using System.Collections;
using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 公司信息(System_Company)
    /// </summary>
    public class SystemCompany : BusinessBase
    {
        public SystemCompany()
            : base("System_Company", "ID", "CompanyID")
        {
        }

        public override ReturnCode findAll()
        {
            return Fill("Select Top 1 * From System_Company Order By ID", null);
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (RowsCount == 0)
                {
                    // A failed load throws with the summary as the message, so a read error
                    // surfaces as an exception rather than an empty name.
                    ReturnCode rc = findAll();
                    if (rc.Code < 0)
                        throw new System.Exception(rc.Summary);
                }
                return PublicFuction.CNullToStr(fieldByName("CompanyName"));
            }
        }

        public ReturnCode update(string companyName, string address, string contact, string title, long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@CompanyName", SqlDbType.NVarChar, 0, companyName);
            p.addParameter("@Address", SqlDbType.NVarChar, 0, address);
            p.addParameter("@Contact", SqlDbType.NVarChar, 0, contact);
            p.addParameter("@Title", SqlDbType.NVarChar, 0, title);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return Exec("Update System_Company Set CompanyName=@CompanyName,Address=@Address,Contact=@Contact,Title=@Title Where ID=@ID", p);
        }

        /// <summary>
        /// 登录设置的键与其系统参数(类型、编号、名称)
        /// </summary>
        private static readonly string[][] loginParams = {
            new string[] { "LoginUrl", "901001", "1", "登录页面" },
            new string[] { "LoginType", "901001", "2", "登录方式" },
            new string[] { "BackgroundColor", "901001", "3", "登录页背景色" },
            new string[] { "BackgroundImage", "901001", "4", "登录页背景图片" },
            new string[] { "DefaultSkin", "901001", "5", "默认皮肤" },
            new string[] { "TextColor", "901001", "6", "登录页文字颜色" },
            new string[] { "WindowType", "901001", "7", "窗口方式" },
            new string[] { "IsChk", "90100520", "1", "启用验证码" }
        };

        /// <summary>
        /// 保存登录设置(ht 中有的键)到系统参数；成功返回空串，否则为错误信息
        /// </summary>
        public string SystemConfig(Hashtable ht)
        {
            StringBuilder sql = new StringBuilder();
            ParameterList p = new ParameterList();
            for (int i = 0; i < loginParams.Length; i++)
            {
                string[] lp = loginParams[i];
                // Keys missing from ht are skipped and keep their stored value. A key that is
                // present with a null value is saved as an empty string.
                if (!ht.ContainsKey(lp[0]))
                    continue;
                // The loop index in every parameter name keeps each setting's parameters distinct
                // within the shared batch.
                p.addParameter("@T" + i, SqlDbType.BigInt, 0, lp[1]);
                p.addParameter("@V" + i, SqlDbType.Int, 0, lp[2]);
                p.addParameter("@N" + i, SqlDbType.NVarChar, 0, lp[3]);
                p.addParameter("@P" + i, SqlDbType.NVarChar, 0, PublicFuction.CNullToStr(ht[lp[0]]).Trim());
                // The update runs first, and the insert adds the row only when none exists, so
                // each setting ends up as exactly one row. A newly inserted row uses ParamValueID
                // as its OrderID.
                sql.Append("Update System_ParamValue Set ParamValue=@P" + i + " Where ParamTypeID=@T" + i + " And ParamValueID=@V" + i + "\n");
                sql.Append("Insert Into System_ParamValue(ParamTypeID,ParamValueID,ParamValue,ParamValueName,OrderID) Select @T" + i + ",@V" + i + ",@P" + i + ",@N" + i + ",@V" + i
                    + " Where Not Exists(Select 1 From System_ParamValue Where ParamTypeID=@T" + i + " And ParamValueID=@V" + i + ")\n");
            }
            // When ht holds none of the keys, this returns an empty string without touching the
            // database.
            if (sql.Length == 0)
                return string.Empty;
            ReturnCode rc = DataSource.Execute(sql.ToString(), p);
            // The caller gets an empty string on success or the error summary on failure.
            return rc.Code < 0 ? rc.Summary : string.Empty;
        }

        /// <summary>
        /// 公司编号
        /// </summary>
        public string CompanyID
        {
            get
            {
                // Unlike CompanyName, this ignores the result of findAll and reads the field
                // whether or not the load succeeded.
                if (RowsCount == 0)
                    findAll();
                return PublicFuction.CNullToStr(fieldByName("CompanyID"));
            }
        }
    }
}
