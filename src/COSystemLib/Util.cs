/*
 * Small static helpers: reversible password encoding with TripleDES under a built-in key and IV,
 * MD5 hex digests, and a culture-independent number check. Encode and Decode are paired, and
 * Decode passes through any text that is not Encode output, so both plain and encoded stored
 * passwords read back as text.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib
{
    /// <summary>
    /// 工具函数：密码编码、MD5
    /// </summary>
    public class Util
    {
        private static readonly byte[] pwdKey = Encoding.ASCII.GetBytes("CoSys!Pwd#Encode@Key2011");
        private static readonly byte[] pwdIV = Encoding.ASCII.GetBytes("PwdIV#01");

        /// <summary>
        /// 密码编码(可逆，同一密码结果相同；保存于 System_Users.Password)
        /// </summary>
        public static string Encode(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            using (TripleDES des = TripleDES.Create())
            using (ICryptoTransform t = des.CreateEncryptor(pwdKey, pwdIV))
            {
                byte[] data = Encoding.UTF8.GetBytes(str);
                // With the default padding the output is whole 8-byte blocks, so the hex text
                // length is always a multiple of 16, e.g. a 2-character password gives 16 hex
                // characters.
                return PublicFuction.ToHex(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 密码解码；不是编码结果时原样返回
        /// </summary>
        public static string Decode(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            // Only lengths that are multiples of 16 can be Encode output; other text, or text
            // FromHex yields null for, is returned as is.
            byte[] data = str.Length % 16 == 0 ? PublicFuction.FromHex(str) : null;
            if (data == null)
                return str;
            try
            {
                using (TripleDES des = TripleDES.Create())
                using (ICryptoTransform t = des.CreateDecryptor(pwdKey, pwdIV))
                {
                    // The strict UTF8Encoding throws DecoderFallbackException, an
                    // ArgumentException, on invalid bytes; with padding errors this is how a
                    // non-encoded value is detected and returned below.
                    return new UTF8Encoding(false, true).GetString(t.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (CryptographicException)
            {
                return str;
            }
            catch (ArgumentException)
            {
                return str;
            }
        }

        /// <summary>
        /// MD5(UTF-8)，32 位小写十六进制
        /// </summary>
        public static string MD5_32(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Null is hashed as the empty string; the hex is lowercased whatever case ToHex
                // uses.
                return PublicFuction.ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? string.Empty))).ToLowerInvariant();
            }
        }

        public static bool IsNumeric(string str)
        {
            double d;
            // Accepts surrounding whitespace, a sign, a decimal point and an exponent with . as
            // the separator in every culture, so 1e3 passes and 1,5 fails.
            return !string.IsNullOrEmpty(str) && double.TryParse(str.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }
    }
}
