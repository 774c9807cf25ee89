/*
 * Keeps the SystemUsers it is given and does nothing more, because the workflow reads accounts
 * from System_Users itself.
 */
using COSystemLib.Ado;

namespace ObteLixBPM.OUProviders
{
    /// <summary>
    /// 把操作员的修改同步到工作流引擎的组织用户。这里的工作流引擎(stubs/BPM)直接使用
    /// System_Users 中的帐号，不另存组织用户，所以保存 System_Users 即已同步，无须再复制。
    /// </summary>
    public class SystemUserChangeListener
    {
        private readonly SystemUsers users;

        public SystemUserChangeListener(SystemUsers users)
        {
            this.users = users;
        }
    }
}
