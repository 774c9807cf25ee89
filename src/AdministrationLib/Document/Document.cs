using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace AdministrationLib.Document
{
    /// <summary>
    /// 公文(Office_Document)
    /// </summary>
    public class Document : BusinessBase
    {
        public Document()
            : base("Office_Document", "ID", "ID")
        {
        }

        /// <summary>
        /// 附件组 fileId 的公文重新统计附件数
        /// </summary>
        public void SetFileNum(long fileId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@FileID", SqlDbType.BigInt, 0, fileId);
            Exec("Update Office_Document Set FileNum=(Select Count(*) From System_File F Where F.FileID=@FileID) Where FileID=@FileID", p);
        }
    }
}
