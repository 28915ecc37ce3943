using System;
using System.Data.SqlClient;


namespace CustomerCode.PublicClass
{
    /// <summary>
    /// Every field is a string, so dates and counts hold whatever text ToString produced, and NULL
    /// columns arrive as empty strings.
    /// </summary>
    public class UerInformation
    {
        public string ID { get; set; } //序列号

        public string UserName { get; set; } //用户名

        public string FirstTime { get; set; } //第一次登陆日期

        public string LastLoginTime { get; set; } //最后一次登陆日期

        public string TestCount { get; set; } //使用次数

        public string Type { get; set; } //软件版本

        public string Comm { get; set; } //备用

        public string TestTime { get; set; } //使用时间

        public string IP { get; set; } //IP地址

        public string Province { get; set; } //IP所在省份

        public string City { get; set; } //IP所在市

        public string DetailInfo { get; set; } //详细信息

        public string Version { get; set; } //软件版本

        public string Legal { get; set; } //是否合法
    }//end UerInformation class
}//end namespace
