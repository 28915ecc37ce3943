using System;

namespace CustomerCode.PublicClass
{
    /// <summary>
    /// 用户软件操作模块
    /// </summary>
   public class SoftUerInformation
    {
        /// <summary>
        /// 用户唯一标识
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 用户登录名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 首次登录时间
        /// </summary>
        public string FirstTime { get; set; }
        /// <summary>
        /// 最后登录时间
        /// </summary>
        public string LastLoginTime { get; set; }
        /// <summary>
        /// 测试次数
        /// </summary>
        public string TestCount { get; set; }
        /// <summary>
        /// 通道数
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 通信方式
        /// </summary>
        public string Comm { get; set; }
        /// <summary>
        /// 测试时间
        /// </summary>
        public string TestTime { get; set; }
        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 省份
        /// </summary>
        public string Province { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// 详细设备信息
        /// </summary>
        public string DetailInfo { get; set; }
        /// <summary>
        /// 软件适用范围
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 软件是否合法
        /// </summary>
        public string Legal { get; set; }



    }
}
