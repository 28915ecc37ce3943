/*
 * Wraps a ViKey USB dongle, reached through the native "ViKey" library, to decide whether the
 * software may run. IsCanUse drives the check: DogLogin finds a dongle, stores its hardware ID in
 * the shared HID field and logs in with the user password. It then compares the product name and
 * soft ID string read from the dongle with the values in PublicVariables. Last, ReadData decrypts
 * a DES-encrypted record from the dongle's data area and compares the number in it with the
 * configured minimum. Encrypt and Decrypt do the DES work, and both read the same key from
 * PublicVariables.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
//ViKey加密加密狗实现函数
namespace EncrypDog.PublicClass
{
    public class EncrpyDogMethod
    {
        #region 加密狗错误值
        /// <summary>
        /// Status codes are held as long while the native calls return uint, so each comparison
        /// widens the uint first; the code only ever tests for VIKEY_SUCCESS.
        /// </summary>
        const long VIKEY_SUCCESS = 0;                              // 成功返回值
        const long VIKEY_ERROR_NO_VIKEY = 0x80000001;              // 没有Vikey
        const long VIKEY_ERROR_INVALID_PASSWORD = 0x80000002;      // 无效口令
        const long VIKEY_ERROR_NEED_FIND = 0x80000003;             // 需要查找
        const long VIKEY_ERROR_INVALID_INDEX = 0x80000004;         // 无效索引号
        const long VIKEY_ERROR_INVALID_VALUE = 0x80000005;         // 读写数据错误
        const long VIKEY_ERROR_INVALID_KEY = 0x80000006;           // 无效KEY
        const long VIKEY_ERROR_GET_VALUE = 0x80000007;             // 取数据错误        
        const long VIKEY_ERROR_SET_VALUE = 0x80000008;             // 设数据错误
        const long VIKEY_ERROR_NO_CHANCE = 0x80000009;             // 不能改写口令
        const long VIKEY_ERROR_NO_TAUTHORITY = 0x8000000A;         // 没有管理权
        const long VIKEY_ERROR_INVALID_ADDR_OR_SIZE = 0x8000000B;  // 无效数据地址
        const long VIKEY_ERROR_RANDOM = 0x8000000C;                // 随机数错误
        const long VIKEY_ERROR_SEED = 0x8000000D;                  // 种子码错误
        const long VIKEY_ERROR_CONNECTION = 0x8000000E;            // VK24通信错误
        const long VIKEY_ERROR_CALCULATE = 0x8000000F;             // 密文计算错误
        const long VIKEY_ERROR_MODULE = 0x80000010;                // 无效的模块
        const long VIKEY_ERROR_GENERATE_NEW_PASSWORD = 0x80000011; // 产生新口令错误
        const long VIKEY_ERROR_ENCRYPT_FAILED = 0x80000012;        // 加密函数调用错误
        const long VIKEY_ERROR_DECRYPT_FAILED = 0x80000013;        //解密函数调用错误
        const long VIKEY_ERROR_ALREADY_LOCKED = 0x80000014;        // 需要解锁函数锁
        const long VIKEY_ERROR_UNKNOWN_COMMAND = 0x80000015;       // 无效的函数命令      
        const long VIKEY_ERROR_UNKNOWN_ERROR = 0xFFFFFFFF;         // 未知错误
        #endregion
        #region 加密狗类型
        const uint ViKeyAPP = 0;         // 加密狗：续航伴侣兰芝款---传统应用软件保护
        const uint ViKeySTD = 1;         // 加密狗：标准版狗-------传统应用软件保护
        const uint ViKeyNET = 2;         // 加密狗：网络版狗-------网络软件保护
        const uint ViKeyPRO = 3;         // 加密狗：续航伴侣黑色款--传统应用软件保护
        const uint ViKeyWEB = 4;         // 加密狗：WEB版狗--------远程软件保护
        const uint ViKeyTIME = 5;        // 加密狗：计时器卡-------时间管理
        #endregion
        /// <summary>
        /// Written by DogLogin through VikeyGetHID and read by ReadData, so DogLogin must run on
        /// this instance before ReadData can build the expected record.
        /// </summary>
        uint HID = 0;                    //加密狗插入时获得的 ID号

        #region DLL引入声明
         /// <summary>
         /// Each native call returns a uint status checked against the constants above; every
         /// caller in this class passes index 0, the first dongle VikeyFind reports.
         /// </summary>
         [DllImport("ViKey")]
        public static extern uint VikeyFind(ref uint pdwCount);

         [DllImport("ViKey")]
        public static extern uint VikeyGetHID(UInt16 Index, ref uint pdwHID);

         [DllImport("ViKey")]
        public static extern uint VikeyGetType(UInt16 Index, ref uint pType);

         [DllImport("ViKey")]
        public static extern uint VikeyUserLogin(UInt16 Index, byte[] pUserPassword);

         [DllImport("ViKey")]
        public static extern uint VikeyAdminLogin(UInt16 Index, byte[] pAdminPassword);

         [DllImport("ViKey")]
        public static extern uint VikeyResetPassword(UInt16 Index, byte[] pNewUserPassword, byte[] pNewAdminPassword);

         [DllImport("ViKey")]
        public static extern uint VikeyLogoff(UInt16 Index);

         [DllImport("ViKey")]
        public static extern uint VikeyReadData(UInt16 Index, UInt16 pStartAddress, UInt16 pBufferLength, byte[] pBuffer);

         [DllImport("ViKey")]
         public static extern uint VikeyWriteData(UInt16 Index, UInt16 pStartAddress, UInt16 pBufferLength, byte[] pBuffer);

         [DllImport("ViKey")]
         public static extern uint ViKeyRandom(UInt16 Index, ref UInt16 pReturn1, ref UInt16 pReturn2, ref UInt16 pReturn3, ref UInt16 pReturn4);

         [DllImport("ViKey")]
         public static extern uint VikeySeed(UInt16 Index, ref UInt32 pSeed, ref UInt16 pReturn1, ref UInt16 pReturn2, ref UInt16 pReturn3, ref UInt16 pReturn4);  
        
         [DllImport("ViKey")]
         public static extern uint VikeySetSoftIDString(UInt16 Index, byte[] SoftIDString);

         [DllImport("ViKey")]
         public static extern uint VikeyGetSoftIDString(UInt16 Index, byte[] SoftIDString);

         [DllImport("ViKey")]
         public static extern uint ViKeySetModule(UInt16 Index, UInt16 ModelueIndex, UInt16 pValue, UInt16 pDecrease);

         [DllImport("ViKey")]
         public static extern uint ViKeyCheckModule(UInt16 Index, UInt16 ModelueIndex, ref UInt16 pIsZero, ref UInt16 pCanDecrase);

         [DllImport("ViKey")]
         public static extern uint ViKeyDecraseModule(UInt16 Index, UInt16 ModelueIndex);

         [DllImport("ViKey")]
         public static extern uint VikeySetPtroductName(UInt16 Index, byte[] szName);

         [DllImport("ViKey")]
         public static extern uint VikeyGetPtroductName(UInt16 Index, byte[] szName);

         [DllImport("ViKey")]
         public static extern uint VikeyGetTime(UInt16 Index, byte[] pTime);

         [DllImport("ViKey")]
         public static extern uint VikeySetSHA1Key(UInt16 Index, byte[] pSHA1key);

         [DllImport("ViKey")]
         public static extern uint VikeyHmacSHA1(UInt16 Index, UInt16 length, byte[] pText, byte[] pResult);

         [DllImport("ViKey")]
         public static extern uint Vikey3DesSetKey(UInt16 Index, byte[] pKey, UInt16 KeyType);

         [DllImport("ViKey")]
         public static extern uint Vikey3DesEncrypt(UInt16 Index, UInt16 length, byte[] pText, byte[] pResult);

         [DllImport("ViKey")]
         public static extern uint Vikey3DesDecrypt(UInt16 Index, UInt16 length, byte[] pText, byte[] pResult);

         [DllImport("ViKey")]
         public static extern uint VikeyDesSetKey(UInt16 Index, byte[] pText);

         [DllImport("ViKey")]
         public static extern uint VikeyDesEncrypt(UInt16 Index, UInt16 length, byte[] pText, byte[] pResult, ref UInt16 pLength);

         [DllImport("ViKey")]
         public static extern uint VikeyDesDecrypt(UInt16 Index, UInt16 length, byte[] pText, byte[] pResult, ref UInt16 pLength);
         #endregion

         /// <summary>
         /// 转换为十六进制的字符串
         /// </summary>
         /// <param name="bytes">字节流</param>
         /// <param name="length">十六进制长度</param>
         /// <returns>字符串</returns>
        static string ToHexString(byte[] bytes, int length)
        {
            // Formats the first length bytes as two uppercase hex digits each, e.g. {0x0A, 0xFF}
            // with length 2 gives "0AFF"; a null array gives an empty string.
            string hexString = string.Empty;
            
            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();

                // length is not checked against bytes.Length, so a larger value throws
                // IndexOutOfRangeException.
                for (int iLoop = 0; iLoop < length; iLoop++)
                {
                    strB.Append(bytes[iLoop].ToString("X2"));
                }

                hexString = strB.ToString();

            }

            return hexString;
        }
        /// <summary>
        /// 转换为Ascii的byte流
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>Ascii的byte</returns>
        static byte[] ToByte(string str)
        {

            Console.WriteLine("{0}", str);
            // ASCIIEncoding turns every character outside 0–127 into '?' in the output.
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            //获取字符串ACSII字节的字节数 
            byte[] byteArray = asciiEncoding.GetBytes(str);

            return byteArray;
        }
    //
     //登陆软件
    //
        public bool DogLogin()
        {
            uint uiCount = 0;
            UInt16 Index = 0;
            uint ulResult;
            // A failed search ends the login at once, with HID left unchanged.
            ulResult = VikeyFind(ref uiCount);
            if (ulResult != VIKEY_SUCCESS)
            {
                return false;
            }
           
            // The HID status is not tested; the login result below is what decides the return
            // value.
            ulResult = VikeyGetHID(Index, ref HID);
            // The password bytes come from the system default code page, not a fixed encoding.
            byte[] userPassword = System.Text.Encoding.Default.GetBytes(PublicVariables.userPassword);

            ulResult = VikeyUserLogin(Index, userPassword);
            if (ulResult != VIKEY_SUCCESS)
            {
                return false;
            }
            else
            {
                return true;
            }
            
        }
    //
    //退出软件
    //
        public void DogLogoff()
        {
            uint uiCount = 0;
            UInt16 Index = 0;      //读取加密狗编号
            uint ulResult;     
            // The dongle is searched for again; if the search fails, the method returns without
            // logging off.
            ulResult = VikeyFind(ref uiCount);
           if(ulResult != VIKEY_SUCCESS)
           {
               return;
           }
           ulResult = VikeyLogoff(Index);
        }
   
     //
    //获取软件加密码
    //
        public string GetSoftID()
        {
            UInt16 Index = 0;
            // The buffer is sized to the expected soft ID, so the decoded string has the same
            // length as PublicVariables.strSoftIDString and IsCanUse can compare them with ==.
            byte[] softID = new byte[PublicVariables.strSoftIDString.Length];
            uint ulResult;
            ulResult = VikeyGetSoftIDString(Index, softID);
            if (ulResult != VIKEY_SUCCESS)
            {
                return "";
            }
            return System.Text.Encoding.ASCII.GetString(softID); 
        }
     //
     //获取产品号
     //
        public string GetProductName()
        {
            string productName = "" ;
            uint uiCount = 0;
            UInt16 Index = 0;      //读取加密狗编号
            // A 256-byte buffer takes the name; the bytes after it are nulls.
            byte[] name = new byte[256];
            uint ulResult;
            ulResult = VikeyGetPtroductName(Index, name);
            if (ulResult != VIKEY_SUCCESS)
            {
                return "";
            }
            // Decoded with the default code page; Trim does not remove '\0', so the Replace after
            // it strips the padding nulls.
            productName = Encoding.Default.GetString(name).Trim();
            productName = productName.Replace("\0", "");
            return productName ;
        }
     //
    //读取加密狗中的数据并解密
    //    
        public string ReadData()
        {
            // The record key is the last five decimal digits of HID, e.g. HID 1234567 gives
            // "34567"; a HID with five or fewer digits returns "" at once, which makes
            // Convert.ToInt32 in IsCanUse throw.
            string ss = HID.ToString();
            int length = ss.Length;
            if (length > 5)
            {
                ss = ss.Substring(length - 5, 5);
            }
            else
            {
                return "";
            }
            // The read length is the Base64 length of the expected record: 5 digits plus a
            // 4-character suffix are 9 chars, 18 UTF-16 bytes, padded by DES to 24 bytes, giving
            // 32 Base64 characters, so 32 bytes are read from address 0.
            UInt16 length1 = ((UInt16)Encrypt(ss+PublicVariables.data).Length);
            byte[] data = new byte[length1];
            UInt16 StartAddress = 0;      //读取起始地址
            UInt16 Index = 0;      //读取加密狗编号
            uint ulResult;
            ulResult = VikeyReadData(Index,StartAddress , length1, data);
            if (ulResult != VIKEY_SUCCESS)
            {
                 return "";
            }

            // Bytes are read as ASCII Base64 text and nulls are removed before decrypting; Decrypt
            // returns null on bad input, and the Split below then throws.
            string value = Decrypt(System.Text.Encoding.ASCII.GetString(data).Replace("\0", ""));
            // Returns the text after the first 'V', e.g. "54321V300" gives "300"; with no 'V' the
            // index throws IndexOutOfRangeException.
            return value.Split('V')[1];
        }

        /// <summary>
        /// 检查加密狗
        /// </summary>
        /// <returns></returns>
        public bool IsCanUse()
        {
            try
            {
                // Login comes first, since it sets HID, which ReadData needs.
                if (DogLogin())
                {
                    // && stops at the first failing test, so ReadData runs only if the product
                    // name and soft ID match; the stored number must be at least
                    // PublicVariables.dataValue.
                    if (GetProductName() == PublicVariables.productName &&
                        GetSoftID() == PublicVariables.strSoftIDString
                        && PublicVariables.dataValue <= Convert.ToInt32(ReadData()))
                    {
                        DogLogoff();
                        return true;
                    }
                    DogLogoff();
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception from the native calls, parsing or decryption counts as "not
                // usable".
                return false;
            }
      
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="str">解密前的字符串</param>
        /// <returns>解密完成的数据</returns>
        public string Decrypt(string str)
        {
            // Returns null for an empty string and also for any exception, such as invalid Base64
            // or a wrong key or padding.
            try
            {
                string value = null;
                //解密
                if (str.Length > 0)
                {
                    //转换为DES算法形式
                    DESCryptoServiceProvider descsp = new DESCryptoServiceProvider();

                    // DES needs an 8-byte key, and UTF-16 uses 2 bytes per character, so strDesKey
                    // must be exactly four characters long; the same bytes serve as key and IV.
                    byte[] bKey = Encoding.Unicode.GetBytes(PublicVariables.strDesKey);
                    byte[] byEnc = Convert.FromBase64String(str);

                    //解密
                    MemoryStream ms = new MemoryStream();
                    CryptoStream cs = new CryptoStream(ms, descsp.CreateDecryptor(bKey, bKey), CryptoStreamMode.Write);
                    cs.Write(byEnc, 0, byEnc.Length);
                    // FlushFinalBlock checks and removes the padding added by the default
                    // CBC/PKCS7 mode, and throws if it is wrong.
                    cs.FlushFinalBlock();

                    //返回
                    value = Encoding.Unicode.GetString(ms.ToArray());
                }

                return value;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="str">加密前的字符串</param>
        /// <returns>加密后的字符串</returns>
        public string Encrypt(string str)
        {
            
            //加密
            if (str.Length > 0)
            {
                // Mirrors Decrypt with the same key, IV and default mode, so Decrypt(Encrypt(s))
                // gives s back; an empty string returns null and a null string throws.
                DESCryptoServiceProvider descsp = new DESCryptoServiceProvider();

                byte[] bKey = Encoding.Unicode.GetBytes(PublicVariables.strDesKey);
                byte[] byEnc = Encoding.Unicode.GetBytes(str);

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, descsp.CreateEncryptor(bKey, bKey), CryptoStreamMode.Write);
                cs.Write(byEnc, 0, byEnc.Length);
                cs.FlushFinalBlock();

                // Output is Base64 of the ciphertext, always a multiple of 8 bytes, e.g. 24 bytes
                // become 32 characters.
                return Convert.ToBase64String(ms.ToArray());
            }

            return null;
        }
    }
}
