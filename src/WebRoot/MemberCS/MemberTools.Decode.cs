/*
 * Member password decoding delegates to COSystemLib.Util.Decode, so members use the system's own
 * encoding.
 */
namespace WebRoot.MemberCS
{
    public partial class MemberTools
    {
        /// <summary>
        /// 解码保存的会员密码：同系统的密码编码(COSystemLib.Util)；不是编码结果时原样返回
        /// </summary>
        public static string Decode(string str)
        {
            return COSystemLib.Util.Decode(str);
        }
    }
}
