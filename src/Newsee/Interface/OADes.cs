/*
 * Turns a hex string from single sign-on back into account text. The hex pairs become bytes, which
 * are DES-decrypted using the first eight ASCII characters of the configured key as both key and
 * IV, and the result is read as UTF-8.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Newsee.Interface
{
    /// <summary>
    /// OA 单点登录传来的帐号：DES(CBC，密钥与向量为 web.config OADesKey 的前 8 个字符)加密后的十六进制串
    /// </summary>
    public class OADes
    {
        /// <summary>
        /// 解密；未配置密钥或密文不合法时为空串
        /// </summary>
        public string DecryStrHex(string hex)
        {
            string key = ConfigurationManager.AppSettings["OADesKey"] ?? string.Empty;
            // Odd-length hex is rejected before parsing: "0A1" gives an empty string, while "0A1B"
            // becomes the two bytes 0x0A and 0x1B.
            if (key.Length < 8 || string.IsNullOrEmpty(hex) || hex.Length % 2 != 0)
                return string.Empty;
            try
            {
                byte[] data = new byte[hex.Length / 2];
                for (int i = 0; i < data.Length; i++)
                    data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                byte[] k = Encoding.ASCII.GetBytes(key.Substring(0, 8));
                using (DES des = DES.Create())
                using (ICryptoTransform t = des.CreateDecryptor(k, k))
                    return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
            }
            catch (CryptographicException)
            {
                // Bad padding or a length that is not a whole number of blocks raises
                // CryptographicException, and a non-hex pair raises FormatException; both also
                // give the empty string.
                return string.Empty;
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }
    }
}
