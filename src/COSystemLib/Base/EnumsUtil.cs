namespace COSystemLib.Base
{
    /// <summary>
    /// 业务查询的用途：Query 列表(同数字 0)，Create 导出(同数字 1)
    /// </summary>
    public class EnumsUtil
    {
        public enum OperateType
        {
            Query,
            Create
        }
    }
}
