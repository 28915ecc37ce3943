/*
 * Converts between hex text and bytes and runs TripleDES in ECB mode with zero padding, with the
 * key given as a UTF-8 string. Encrypt3DES returns hex text built by ToHexString. Decrypt3DES
 * reads hex text back through GetBytes, which skips non-hex characters, before it decrypts.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace EncrypDog.PublicClass
{
    public class EncryptHelper
    {
        /// <summary>
        /// 转换为十六进制的字符串
        /// </summary>
        /// <param name="bytes">字节流</param>
        /// <param name="length">十六进制长度</param>
        /// <returns>字符串</returns>
        private static string ToHexString(byte[] bytes, int length)
        {
            string hexString = string.Empty;

            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();

                // A length of 0 means the whole array, e.g. {0x1F, 0x02} with 0 gives "1F02".
                if (length == 0)
                {
                    length = bytes.Length;
                }

                for (int iLoop = 0; iLoop < length; iLoop++)
                {
                    strB.Append(bytes[iLoop].ToString("X2"));
                }

                hexString = strB.ToString();

            }

            return hexString;
        }

        /// <summary>
        /// 转换为字节
        /// </summary>
        /// <param name="hex">十六进制字符</param>
        /// <returns>byte</returns>
        private static byte HexToByte(string hex)
        {
            byte rtn = byte.Parse(hex, System.Globalization.NumberStyles.HexNumber);
            return rtn;
        }

        /// <summary>
        /// 转换为字节数组
        /// </summary>
        /// <param name="hexString">十六进制字符串</param>
        /// <returns></returns>
        public static byte[] GetBytes(string hexString)
        {
            //计算舍弃的字符数
            int iDltNum = 0;

            string chkedVal = "";
            
            for (int iIndex = 0; iIndex < hexString.Length; iIndex++)
            {
                char wChar = hexString[iIndex];

                // Every character that is not a hex digit is dropped, e.g. "0A-1F3" keeps "0A1F3".
                if (Uri.IsHexDigit(wChar)) chkedVal += wChar.ToString();
                else
                    iDltNum++;
            }

            // An odd digit count drops the last digit, so "0A1F3" becomes "0A1F" and then {0x0A,
            // 0x1F}.
            if (chkedVal.Length % 2 != 0)
            {
                iDltNum++;
                chkedVal = chkedVal.Substring(0, chkedVal.Length - 1);
            }

            int iLen = chkedVal.Length / 2;

            byte[] tBytes = new byte[iLen];

            int counter = 0;

            for (int i = 0; i < tBytes.Length; i++)
            {
                string tString = new string(new char[] { chkedVal[counter], chkedVal[counter + 1] });

                tBytes[i] = HexToByte(tString);

                counter += 2;
            }

            return tBytes;
        }

        /// <summary>
        /// 加密3DES
        /// </summary>
        /// <param name="a_strString">字符串</param>
        /// <param name="a_strKey">密钥</param>
        /// <returns></returns>
        public static string Encrypt3DES(string a_strString, string a_strKey)
        {
            TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();

            // The UTF-8 key must be 16 or 24 bytes, or setting Key throws; setting Key also sets
            // KeySize to match.
            DES.KeySize = 128;
            DES.Key = Encoding.UTF8.GetBytes(a_strKey);
            DES.Mode = CipherMode.ECB;
            // ECB with zero padding pads the plaintext with 0x00 bytes up to a multiple of 8, e.g.
            // 5 bytes become 8.
            DES.Padding = PaddingMode.Zeros;

            ICryptoTransform DESEncrypt = DES.CreateEncryptor();

            byte[] Buffer = Encoding.UTF8.GetBytes(a_strString);
            // Only the first 8 ciphertext bytes are turned into text, so the result is always 16
            // hex digits.
            string hexString = ToHexString(DESEncrypt.TransformFinalBlock(Buffer, 0, Buffer.Length), 8);

            return hexString;
        }

        /// <summary>
        /// 解密3DES
        /// </summary>
        /// <param name="strString">十六进制密文</param>
        /// <param name="a_strKey">密钥</param>
        /// <returns></returns>
        public static string Decrypt3DES(string strString, string a_strKey)
        {

            try
            {
                TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();

                DES.Key = Encoding.UTF8.GetBytes(a_strKey);
                DES.Mode = CipherMode.ECB;
                DES.Padding = PaddingMode.Zeros;

                ICryptoTransform DESDecrypt = DES.CreateDecryptor();


                byte[] Buffer = GetBytes(strString);
                // Zero padding is not removed when decrypting, so the decoded string keeps any
                // trailing '\0' characters.
                byte[] bt = DESDecrypt.TransformFinalBlock(Buffer, 0, Buffer.Length);
                return Encoding.UTF8.GetString(bt, 0, bt.Length);
            }
            catch (System.Exception ex)
            {
                // On any failure the exception message is returned in place of the plaintext, so
                // callers cannot tell an error from a result by type.
                return ex.Message;
            }
        }

    }
}
