/*
 * Converts strings to DES ciphertext and back, with two output encodings. Encrypt produces Base64,
 * which Decrypt reverses. Encrypt_M uses a second key and produces dash-separated hexadecimal,
 * with no matching decrypt here. Both encrypt paths go through DesEncrypt, which uses the key's
 * UTF-16 bytes as both key and IV, so a 4-character key gives the 8 bytes DES needs. NumToStr
 * rebuilds an Encrypt output from text in which each character was written as a three-digit
 * decimal code; its result is meant for Decrypt.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CustomerCode.PublicClass
{
    /// <summary>
    /// 试用记录、注册文件与注册信息的加解密
    /// </summary>
    public class Encode
    {
        #region 密钥
        /// <summary>
        /// 4个字符，UTF-16下为DES所需的8字节
        /// </summary>
        private const string encrykey = "rsdE";
        #endregion

        #region 加解密
        /// <summary>
        /// DES加密，输出base64
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string Encrypt(string str)
        {
            // The ciphertext length is a multiple of 8 bytes, so the Base64 text grows in steps: 8
            // bytes give 12 characters, 16 bytes give 24.
            return Convert.ToBase64String(DesEncrypt(str, encrykey));
        }

        /// <summary>
        /// DES解密，不是Encrypt生成的文本时抛出异常
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string Decrypt(string str)
        {
            // Key, IV and text encoding must match DesEncrypt: the same UTF-16 key bytes serve as
            // key and IV, and the plaintext is read back as UTF-16.
            byte[] key = Encoding.Unicode.GetBytes(encrykey);
            byte[] data = Convert.FromBase64String(str);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            using (MemoryStream MStream = new MemoryStream())
            {
                CryptoStream CStream = new CryptoStream(MStream, DES.CreateDecryptor(key, key), CryptoStreamMode.Write);
                CStream.Write(data, 0, data.Length);
                // FlushFinalBlock processes the last block and strips padding. A wrong key or
                // damaged data makes it throw a CryptographicException; text that is not Base64
                // has already failed in FromBase64String.
                CStream.FlushFinalBlock();
                return Encoding.Unicode.GetString(MStream.ToArray());
            }
        }

        /// <summary>
        /// 注册文件中的数字文本转回Encrypt的输出：每3位数字为一个字符的编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string NumToStr(string str)
        {
            str = str.Trim();
            // Rejects empty text, lengths not divisible by 3 and any non-digit with
            // FormatException. For example, "065066" passes and "65066" does not.
            if (str.Length == 0 || str.Length % 3 != 0 || !str.All(char.IsDigit))
            {
                throw new FormatException("注册文件格式错误");
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i += 3)
            {
                // Each 3-digit group becomes one UTF-16 code, so "065066" becomes "AB". Three
                // digits reach 999, which is enough for every Base64 character.
                sb.Append((char)Convert.ToInt32(str.Substring(i, 3)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 机器码各段的加密，输出为以'-'分隔的十六进制
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string Encrypt_M(string str)
        {
            // BitConverter.ToString writes each byte as two hex digits joined by '-'. For example,
            // bytes 0x1A and 0x2B give "1A-2B".
            return BitConverter.ToString(DesEncrypt(str, PublicDefaultValue.encrykey_M));
        }

        private static byte[] DesEncrypt(string str, string keyStr)
        {
            byte[] key = Encoding.Unicode.GetBytes(keyStr);
            // The plaintext is taken as UTF-16, so every character becomes two bytes before
            // padding to the 8-byte DES block.
            byte[] data = Encoding.Unicode.GetBytes(str);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            using (MemoryStream MStream = new MemoryStream())
            {
                CryptoStream CStream = new CryptoStream(MStream, DES.CreateEncryptor(key, key), CryptoStreamMode.Write);
                CStream.Write(data, 0, data.Length);
                CStream.FlushFinalBlock();
                return MStream.ToArray();
            }
        }
        #endregion
    }
}
