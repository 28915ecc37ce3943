/*
 * Reports this machine's user to a server through two DAO objects. Legal reads a flag for the
 * user. GetUserInfo inserts or updates the user's row with a launch counter. AddUseSoftRecord
 * stores a usage record. All rows are keyed by UserName, which is the machine name and the account
 * name joined by a backslash. Only Legal and GetLocalIP catch failures; exceptions from FindAll,
 * Insert and Update reach the caller.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace CustomerCode.PublicClass
{
    /// <summary>
    /// 用户信息与使用记录的上传，以及服务器端的合法性检查
    /// </summary>
    public class GetUserInformation
    {
        /// <summary>
        /// Both DAOs are created with the instance and shared by all of its calls.
        /// </summary>
        private UerInformationDao uerDao = new UerInformationDao();
        private UseSoftRecordDao recordDao = new UseSoftRecordDao();

        /// <summary>
        /// 本机用户名
        /// </summary>
        public string UserName
        {
            // Built on every read, for example "PC01\alice"; it is the lookup key for every query
            // in this class.
            get { return Environment.MachineName + "\\" + Environment.UserName; }
        }

        /// <summary>
        /// 服务器是否将该用户标为不合法；服务器不可用或无记录时视为合法
        /// </summary>
        /// <returns></returns>
        public bool Legal()
        {
            string legal;
            try
            {
                legal = uerDao.Select("Legal", UserName);
            }
            catch (Exception)
            {
                return true;
            }
            // Only the exact strings "False" or "0" mean not allowed. Null, empty or any other
            // value counts as allowed, so "false" in lower case passes.
            return !(legal == "False" || legal == "0");
        }

        /// <summary>
        /// 上传用户信息：无记录时插入，否则更新
        /// </summary>
        /// <param name="loginTime"></param>
        /// <param name="regState"></param>
        public void GetUserInfo(string loginTime, string regState)
        {
            DateTime login;
            // A loginTime that cannot be parsed falls back to now, which makes TestTime 0.
            if (!DateTime.TryParse(loginTime, out login))
            {
                login = DateTime.Now;
            }
            UerInformation uin = new UerInformation();
            uin.UserName = UserName;
            uin.FirstTime = login.ToString();
            uin.LastLoginTime = login.ToString();
            uin.Type = regState ?? "";
            // Whole minutes since login, truncated toward zero: a login 90.7 minutes ago gives
            // "90". A login time in the future gives a negative value.
            uin.TestTime = ((int)DateTime.Now.Subtract(login).TotalMinutes).ToString();
            uin.IP = GetLocalIP();
            uin.Province = "";
            uin.City = "";
            uin.DetailInfo = Environment.OSVersion.ToString();
            uin.Version = PublicDefaultValue.Version;

            // Insert or update is decided by whether any row exists for this user name.
            UerInformation[] olds = uerDao.FindAll(UserName);
            if (olds.Length == 0)
            {
                uin.TestCount = "1";
                uerDao.Insert(uin);
            }
            else
            {
                int count;
                // Only the first existing row's TestCount is read. A missing or non-numeric value
                // parses to 0, so the stored count becomes 1.
                int.TryParse(olds[0].TestCount, out count);
                uin.TestCount = (count + 1).ToString();
                uerDao.Update(uin);
            }
        }

        /// <summary>
        /// 上传一条使用记录
        /// </summary>
        /// <param name="record"></param>
        public void AddUseSoftRecord(UseSoftRecord record)
        {
            record.UserName = UserName;
            record.UseTime = DateTime.Now;
            recordDao.Insert(record);
        }

        private static string GetLocalIP()
        {
            try
            {
                // Takes the first IPv4 address of the host name. No IPv4 address, or a failed
                // lookup, gives an empty string.
                IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return ip == null ? "" : ip.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
