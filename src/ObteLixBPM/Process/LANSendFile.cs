/*
 * Reads and updates one Process_LANSendFile row, the one whose ID was given to the constructor.
 * Each statement gets its own @ID parameter list from Key.
 */
using System.Data;
using COSystemLib.Base;

namespace ObteLixBPM.Process
{
    /// <summary>
    /// 局域网发文流程的一件发文(Process_LANSendFile)：流程结束后发布为信息，ResourceID 为发布的信息编号
    /// </summary>
    public class LANSendFile : BusinessBase
    {
        private readonly int id;

        public LANSendFile(int id)
            : base("Process_LANSendFile", "ID", "ID")
        {
            this.id = id;
        }

        /// <summary>
        /// 这件发文：SendFileName、Content、ResourceID
        /// </summary>
        public DataTable Query()
        {
            return GetTable("Select * From Process_LANSendFile Where ID=@ID", Key());
        }

        /// <summary>
        /// 记下发布的信息编号
        /// </summary>
        public void UpdateResourceID(int resourceId)
        {
            // @ResourceID is added to the fresh list from Key, so both parameters go with one
            // statement.
            ParameterList p = Key();
            p.addParameter("@ResourceID", SqlDbType.BigInt, 0, resourceId);
            Exec("Update Process_LANSendFile Set ResourceID=@ResourceID Where ID=@ID", p);
        }

        /// <summary>
        /// A new list on every call keeps parameters added for one statement out of the next one.
        /// </summary>
        private ParameterList Key()
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return p;
        }
    }
}
