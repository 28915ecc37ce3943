using System;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows;
namespace EncrypDog.PublicClass
{
    /// <summary>
    /// Fixed values the dongle checks compare against. Changing one requires the data on the dongle
    /// to be rewritten to match.
    /// </summary>
    public class PublicVariables
    {
        public PublicVariables()
        {

        }
        #region 全局变量
        /// <summary>
        /// 产品名称
        /// </summary>
        static public readonly string productName = @"gardabex";

        /// <summary>
        /// 加密狗管理口令
        /// </summary>
        static public readonly string adminPassword = "ADMIN_PW";

        /// <summary>
        /// 加密狗用户口令
        /// </summary>
        static public readonly string userPassword = "USER_PWD";

        /// <summary>
        /// 时间值偏移（加密）
        /// </summary>
        static public readonly string data = "V210";

        /// <summary>
        /// 可用时间
        /// </summary>
        static public readonly int dataValue = 210;

        /// <summary>
        /// 暗码
        /// </summary>
        static public readonly string strSoftIDString = "SOFT_ID";
        
        /// <summary>
        /// DES加密输出长度
        /// </summary>
        static public readonly UInt16 DesOutLength = 0;
        
        /// <summary>
        /// DES密钥
        /// </summary>
        static public readonly string strDesKey = "DKEY";
        #endregion
    }
}
