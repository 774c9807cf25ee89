/*
 * Keeps one string value per user and key in System_UserSetting. Get returns the first matching
 * row's value or an empty string. Set writes by deleting any existing rows and inserting a fresh
 * one in a single batch, and Del removes the key. All three build their UserID and SettingKey
 * parameters through Param.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户设置(System_UserSetting)：每个用户的键值，如 UserDeskLock(锁定自定义桌面)、SalaryPass(工资密码)
    /// </summary>
    public class SystemUserSetting : BusinessBase
    {
        public SystemUserSetting()
            : base("System_UserSetting", "ID", "ID")
        {
        }

        /// <summary>
        /// 设置值，没有时为空串
        /// </summary>
        public string Get(string key, long userId)
        {
            DataTable dt = GetTable("Select SettingValue From System_UserSetting Where UserID=@UserID And SettingKey=@SettingKey", Param(key, userId));
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : string.Empty;
        }

        /// <summary>
        /// 保存设置值，成功时 Code 为 1
        /// </summary>
        public ReturnCode Set(string key, string value, long userId)
        {
            ParameterList p = Param(key, userId);
            p.addParameter("@SettingValue", SqlDbType.NVarChar, 0, value ?? string.Empty);
            // Delete-then-insert leaves exactly one row for the user and key even if several
            // existed before. A null value is saved as an empty string, so Get cannot tell a null
            // value from a missing key.
            return DataSource.Execute(@"Delete From System_UserSetting Where UserID=@UserID And SettingKey=@SettingKey
Insert Into System_UserSetting(UserID,SettingKey,SettingValue) Values (@UserID,@SettingKey,@SettingValue)", p);
        }

        /// <summary>
        /// 删除设置
        /// </summary>
        public void Del(string key, long userId)
        {
            Exec("Delete From System_UserSetting Where UserID=@UserID And SettingKey=@SettingKey", Param(key, userId));
        }

        private static ParameterList Param(string key, long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            p.addParameter("@SettingKey", SqlDbType.VarChar, 50, key);
            return p;
        }
    }
}
