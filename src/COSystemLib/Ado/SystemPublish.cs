/*
 * Binds the base class to WEB_Resource with ID and ResourceID and adds no members of its own.
 */
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 发布的信息(WEB_Resource，信息中心的新闻公告)：按记录号读取，FileID 为其附件组
    /// </summary>
    public class SystemPublish : BusinessBase
    {
        public SystemPublish()
            : base("WEB_Resource", "ID", "ResourceID")
        {
        }
    }
}
