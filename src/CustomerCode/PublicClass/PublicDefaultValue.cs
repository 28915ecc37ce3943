/*
 * Holds the fixed values shared by the registration and trial code: registry locations, trial
 * limits, state names, machine-code settings, the version string, a DES key and an encrypted
 * connection text. Each registry location is a "root#subkey" string; the part before '#' names the
 * root key. The _paths and _name arrays are parallel, so entry i of one belongs to entry i of the
 * other. All members are static readonly, so they are read straight from the class and set only
 * once.
 */
using System;

namespace CustomerCode.PublicClass
{
    /// <summary>
    /// 注册与试用的默认值。注册表位置的格式为"根键#子键"
    /// </summary>
    public class PublicDefaultValue
    {
        #region 注册表位置
        /// <summary>
        /// 注册信息存放位置
        /// </summary>
        public static readonly string[] LegalRegedit_paths = new string[] { "CurrentUser#Software\\RoadSectionDesign\\Register", "CurrentUser#Software\\RoadSectionDesign\\Config" };
        /// <summary>
        /// Parallel to LegalRegedit_paths: "RegCode" lives under the first path and "SectionKey"
        /// under the second.
        /// </summary>
        public static readonly string[] LegalRegedit_name = new string[] { "RegCode", "SectionKey" };

        /// <summary>
        /// 试用信息存放位置（两份与已试用标记互相校验，分放在互不包含的三个键下，删去任何一个都读作记录损坏）
        /// </summary>
        public static readonly string[] TrialRegedit_paths = new string[] { "CurrentUser#Software\\RoadSectionTrial", "CurrentUser#Software\\Classes\\RoadSectionStyle" };
        /// <summary>
        /// Parallel to TrialRegedit_paths in the same way; together with IsUse_path they make three
        /// separate keys.
        /// </summary>
        public static readonly string[] TrialRegedit_name = new string[] { "TrialInfo", "SectionStyle" };

        /// <summary>
        /// 是否已试用的标记
        /// </summary>
        public static readonly string IsUse_path = "CurrentUser#Control Panel\\RoadSectionUse";
        public static readonly string IsUse_name = "IsUse";
        /// <summary>
        /// The data expected under IsUse_name once the trial has been used.
        /// </summary>
        public static readonly string IsUse_value = "RoadSectionDesignUsed";
        #endregion

        #region 试用参数
        /// <summary>
        /// 试用天数
        /// </summary>
        public static readonly int TestDefaultDay = 30;
        /// <summary>
        /// 首次之后可启动的次数
        /// </summary>
        public static readonly int TestDefaultCount = 30;
        /// <summary>
        /// 每次使用的时长（分钟）
        /// </summary>
        public static readonly int TestDefaultHour = 60;
        public static readonly int TestDefaultDay_Sub = 1;
        public static readonly int TestDefaulCountr_Sub = 1;
        #endregion

        #region 状态
        /// <summary>
        /// State names are plain strings, so anything that compares against them depends on the
        /// exact spelling.
        /// </summary>
        public static readonly string RegisterSate = "Register";
        public static readonly string TrialExcepation = "TrialException";
        public static readonly string TrialOutUse = "TrialOutUse";
        public static readonly string TrialUseing = "TrialUsing";
        public static readonly string TrialFirstUse = "TrialFirstUse";
        #endregion

        #region 机器码与注册文件
        /// <summary>
        /// 机器码每段取的字符数
        /// </summary>
        public static readonly int Code_Length = 4;
        /// <summary>
        /// Attribute names used with the machine code and registration-file settings.
        /// </summary>
        public static readonly string AttributeKeyName = "key";
        public static readonly string AttributeMac = "mac";
        public static readonly string AttributeCpuID = "cpu";
        public static readonly string AttributeBoard = "board";
        #endregion

        #region 版本与数据库
        /// <summary>
        /// Uploaded as UerInformation.Version by GetUserInformation.GetUserInfo.
        /// </summary>
        public static readonly string Version = "2.1.0";
        /// <summary>
        /// 4个字符的DES密钥
        /// </summary>
        public static readonly string encrykey_M = "rsdM";
        /// <summary>
        /// 本机SQL Server的连接字符串（encrykey_M加密）
        /// </summary>
        public static readonly string connstr = "NOq+qPP/yHYzxrqSoVjrLg0yjtYx6/QWFcfcHKgDr06gyiTTDkkXTAML+gimPUbrbJflpYn/V1wP8toUIlnXl2buLfGZks2fd/NptQCobBlwkZEfeGsbv6wG/kjNID0qhVT0uQMNVnphO04tXdkQkrEEqrviePMbpgNC0uP1agCAkdn6k3HBKPsSUre1NCDRn11T8cYYpUoDQjUQ2TCUVnnwE3O2yU8Z0xyCE6H25rL5mHPe3LBmVuNlOH4C/DKN5vS59H+FfNo=";
        #endregion
    }
}
