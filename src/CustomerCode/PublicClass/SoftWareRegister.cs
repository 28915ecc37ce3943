/*
 * Decides whether the program runs as registered, on trial or blocked, using registry copies
 * written through RegistryClass, a registration file read through ReadXML, and machine identifiers
 * from GetMCode. The public fields hold shared state: DataStandardTime must set Today before the
 * date methods run. GetTrailInfo loads the parsed trial fields that TrailRegState and
 * UpdateTrialReg then read. The trial record is one comma-separated string
 * "days,count,hours,lastLogin,lastDay" with dates as yyyyMMdd numbers, written to every trial
 * location. GetRegistedState combines the registration check, which compares a code built from the
 * MAC address and motherboard number, with the trial check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CustomerCode.PublicClass
{
    public class SoftWareRegister
    {
        RegistryClass reg = new RegistryClass();
        ReadXML rl = new ReadXML();
        GetMCode gm = new GetMCode();
        Encode ee = new Encode();
        #region 公有变量
        /// <summary>
        /// Trial fields filled by GetTrailInfo: day count, remaining count, hours, last login and
        /// last allowed day. The two dates are yyyyMMdd integers, which compare in date order
        /// because their width is fixed.
        /// </summary>
        public int LastDay_int = 0;
        public int Day_int = 0;
        public int Count_int = 0;
        public int Hour_int = 0;
        public int LastLoginTime_int = 0;
        public string str_LastLoginTime = "";
        /// <summary>
        /// Current date as yyyyMMdd, set only by DataStandardTime; while it is 0 the ParseExact
        /// calls in CreateTrialReg and UpdateTrialReg throw FormatException.
        /// </summary>
        public int Today = 0;
        public string LoginTime = "";
        /// <summary>
        /// Whole days between the last login and Today, computed by UpdateTrialReg.
        /// </summary>
        public int sp = 0;

        public int IsFist = 0;
        public string TestIsuseValue = "";

        #endregion

        #region 软件试用信息的记录模块
        /// <summary>
        /// 创建试用的注册信息
        /// </summary>
        /// <returns></returns>
        public bool CreateTrialReg()
        {
            // Last allowed day is Today plus TestDefaultDay days, computed on real dates so month
            // and year ends roll over correctly.
            string lastday = DateTime.ParseExact(this.Today.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture)
                .AddDays(  Convert.ToDouble(PublicDefaultValue.TestDefaultDay)).ToString("yyyyMMdd");

            // The IsUse marker is what TrailRegState later checks to tell an existing trial from a
            // first run.
            reg.CreateItemRegEdit(PublicDefaultValue.IsUse_path);
            reg.SetValueRegEdit(PublicDefaultValue.IsUse_path, PublicDefaultValue.IsUse_name, PublicDefaultValue.IsUse_value);

            // New record: default days, count and hours, Today as last login, and the computed
            // last day.
            string strValue = PublicDefaultValue.TestDefaultDay + "," + PublicDefaultValue.TestDefaultCount + "," + PublicDefaultValue.TestDefaultHour + "," + this.Today.ToString() + "," + lastday;


            return this.reg.Write_TrialRegedit(strValue);
        }

        /// <summary>
        /// 试用注册信息的更新
        /// </summary>
        /// <returns></returns>
        public string UpdateTrialReg()
        { 
            // The fields keep their previous values if this read fails; with LastLoginTime_int
            // still 0 the ParseExact below throws.
            this.GetTrailInfo();

            DateTime date = DateTime.ParseExact(this.LastLoginTime_int.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            string today_new = this.Today.ToString();
            DateTime date1 = DateTime.ParseExact(today_new, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

            // Both dates are midnights, so TotalDays is a whole number; e.g. a last login three
            // days before Today gives sp = 3.
            sp = Convert.ToInt32(date1.Subtract(date).TotalDays.ToString());

            string strValue;
            // The trial is still open while days are not negative, count is above zero and the
            // last allowed day is after Today.
            if (this.Day_int >= 0 && this.Count_int > 0 && this.LastDay_int >= this.Today && this.LastDay_int > this.Today)
            {
                // First run on a new day: days drop by the days elapsed (Day_int 10 with sp 3
                // gives 7), count drops by TestDefaulCountr_Sub, and hours reset to the default.
                if (this.LastLoginTime_int < this.Today)
                {
                    strValue = (this.Day_int - sp).ToString() + "," + (this.Count_int - PublicDefaultValue.TestDefaulCountr_Sub).ToString() + "," + PublicDefaultValue.TestDefaultHour + "," + this.Today.ToString() + "," + this.LastDay_int.ToString();
                    if (this.reg.SetValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name, strValue))
                    {
                        this.GetTrailInfo();
                        return PublicDefaultValue.TrialUseing;
                    }
                    else
                    {
                        this.GetTrailInfo();
                        return PublicDefaultValue.TrialOutUse;
                    }
                }
                else if (this.LastLoginTime_int == this.Today && this.Hour_int > 0)
                {
                    // Same day with hours left: only the count drops; days and hours are written
                    // back unchanged.
                    strValue = this.Day_int.ToString() + "," + (this.Count_int - PublicDefaultValue.TestDefaulCountr_Sub).ToString() + "," + this.Hour_int.ToString() + "," + this.Today.ToString() + "," + this.LastDay_int.ToString();
                    if (this.reg.SetValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name, strValue))
                    {
                        this.GetTrailInfo();
                        return PublicDefaultValue.TrialUseing;
                    }
                    else
                    {
                        this.GetTrailInfo();
                        return PublicDefaultValue.TrialOutUse;
                    }
                }
                else if (this.LastLoginTime_int == this.Today && this.Hour_int == 0)
                {
                    // Same day with no hours left: days drop by TestDefaultDay_Sub and hours reset
                    // to the default.
                    strValue = (this.Day_int - PublicDefaultValue.TestDefaultDay_Sub).ToString() + "," + (this.Count_int - PublicDefaultValue.TestDefaulCountr_Sub).ToString() + "," + PublicDefaultValue.TestDefaultHour + "," + this.Today.ToString() + "," + this.LastDay_int.ToString();
                    if (this.reg.SetValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name, strValue))
                    {
                        this.GetTrailInfo();
                        return PublicDefaultValue.TrialUseing;
                    }
                    else
                    {
                        this.GetTrailInfo();
                        return PublicDefaultValue.TrialOutUse;
                    }
                }
                else
                {
                    // Last login after Today, as when the clock runs backwards: reported as out of
                    // use without writing.
                    this.GetTrailInfo();
                    return PublicDefaultValue.TrialOutUse;
                }
            }
            else
            {
                // Expired: -1 marks days, count and hours as used up, and the last login is set to
                // the last day. TrailRegState therefore keeps reporting out of use even while
                // Today is still before the last day.
                strValue = "-1,-1,-1," + this.LastDay_int + "," + this.LastDay_int.ToString();
                this.reg.SetValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name, strValue);
                this.GetTrailInfo();
                return PublicDefaultValue.TrialOutUse;
            }
        }
        #endregion

        #region 软件注册状态的判断模块
        /// <summary>
        /// 获取软件的注册状态
        /// </summary>
        /// <returns></returns>
        public string GetRegistedState()
        {
            // 1 means registered, 0 means no registration found, and anything else is a code
            // mismatch, reported as TrialExcepation.
            int state = this.User_LegalSate();
            if (state == 1)
            {
                return PublicDefaultValue.RegisterSate;
            }
            else if (state == 0)
            {
                return this.TrailRegState();
            }
            else
            {
                return PublicDefaultValue.TrialExcepation;
            }
        }

        /// <summary>
        /// 判断注册码是否合法，0未注册，1合法，2不合法
        /// </summary>
        /// <returns></returns>
        public int User_LegalSate()
        {
            // Legal values are stored encrypted twice and read decrypted once, so they are
            // compared with ee.Encrypt(code).
            string[] strList = this.reg.getValueRegEdit_S(PublicDefaultValue.LegalRegedit_paths, PublicDefaultValue.LegalRegedit_name);
            if (strList == null)
            {
                return 0;
            }
            else
            {
                string mac = gm.GetMacAddress();
                // Needs a MAC string of at least 2 × Code_Length characters, a board number of at
                // least four characters, and Code_Length at most 4 for the board slice; otherwise
                // Substring throws out of this method.
                string mac1 = mac.Substring(0, PublicDefaultValue.Code_Length);
                string mac2 = mac.Substring(PublicDefaultValue.Code_Length, PublicDefaultValue.Code_Length);
                string board = gm.GetMotherboardNumber();
                string board1 = board.Substring(board.Length - 4, PublicDefaultValue.Code_Length);
                string code = mac1 + "," + mac2 + "," + board1;
                code = ee.Encrypt(code);
                // Every copy found must match; one differing copy returns 2 even if the others
                // match.
                for (int i = 0; i < strList.Length; i++)
                {
                    if (strList[i] != code)
                    {
                        return 2;
                    }
                }
                return 1;
            }
        }

        /// <summary>
        /// 获取试用状态
        /// </summary>
        /// <returns></returns>
        public string TrailRegState()
        {
            // The IsUse marker tells whether a trial was started. The expected value means the
            // record is checked, no value means a possible first run, and anything else is treated
            // as an exception.
            string isUse = this.reg.getValueRegEdit(PublicDefaultValue.IsUse_path, PublicDefaultValue.IsUse_name);
            if (isUse == PublicDefaultValue.IsUse_value)
            {
                if (this.GetTrailInfo())
                {
                    return PublicDefaultValue.TrialExcepation;
                }
                else
                {
                    // Out of use when days or count have reached zero, when the last day is not
                    // after Today, or when the last login is later than Today.
                    if (!(this.Day_int > 0 && this.Count_int > 0 && this.LastDay_int > this.Today) || this.LastLoginTime_int > this.Today)
                    {
                        return PublicDefaultValue.TrialOutUse;
                    }
                    else
                    {
                        return PublicDefaultValue.TrialUseing;
                    }
                }
            }
            else if (isUse == null)
            {
                // First use only if no trial record exists in any location; a record without the
                // marker is reported as an exception.
                if (this.FirstTrail())
                {
                    return PublicDefaultValue.TrialFirstUse;
                }
                else
                {
                    return PublicDefaultValue.TrialExcepation;
                }
            }
            else
            {
                return PublicDefaultValue.TrialExcepation;
            }
        }

        /// <summary>
        /// 读取试用信息，读取失败返回true
        /// </summary>
        /// <returns></returns>
        public bool GetTrailInfo()
        {
            try
            {
                string[] itemList;
                List<string> dayList = new List<string>();
                List<string> countList = new List<string>();
                List<string> hourList = new List<string>();
                List<string> loginList = new List<string>();
                List<string> lastDayList = new List<string>();
                string[] strList = this.reg.getValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name);
                // Every location must still hold a copy; because getValueRegEdit_S drops missing
                // ones, a deleted copy makes the lengths differ and the read fail.
                if (strList == null || !(strList.Length == PublicDefaultValue.TrialRegedit_paths.Length))
                {
                    return true;
                }
                string[] days, counts, hours, logins, lastDays;
                for (int i = 0; i < strList.Length; i++)
                {
                    // Fewer than five comma-separated items throws IndexOutOfRangeException,
                    // caught below as a failed read.
                    itemList = strList[i].Split(',');
                    dayList.Add(itemList[0]);
                    countList.Add(itemList[1]);
                    hourList.Add(itemList[2]);
                    loginList.Add(itemList[3]);
                    lastDayList.Add(itemList[4]);
                }
                days = dayList.ToArray();
                counts = countList.ToArray();
                hours = hourList.ToArray();
                logins = loginList.ToArray();
                lastDays = lastDayList.ToArray();
                // Each field is sorted on its own, as text; for the fixed-width yyyyMMdd fields
                // text order is date order.
                Array.Sort(days);
                Array.Sort(counts);
                Array.Sort(hours);
                Array.Sort(logins);
                Array.Sort(lastDays);
                // Days, count and hours take the first sorted entry, and the two dates take the
                // last, i.e. the latest date across the copies.
                this.Day_int = Convert.ToInt32(days[0]);
                this.Count_int = Convert.ToInt32(counts[0]);
                this.Hour_int = Convert.ToInt32(hours[0]);
                this.LastLoginTime_int = Convert.ToInt32(logins[logins.Length - 1]);
                this.LastDay_int = Convert.ToInt32(lastDays[lastDays.Length - 1]);
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// 判断是否首次试用
        /// </summary>
        /// <returns></returns>
        public bool FirstTrail()
        {
            try
            {
                // Null means the trial value was found in no location; a partial set still counts
                // as not first.
                string[] strList = this.reg.getValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name);
                if (strList == null)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 注册文件与机器码
        /// <summary>
        /// 读取注册文件并写入注册信息
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public bool CreateRegisterFile(string Path)
        {
            string[] attributes = new string[] { PublicDefaultValue.AttributeMac, PublicDefaultValue.AttributeCpuID, PublicDefaultValue.AttributeBoard };
            // The registration file needs a child of its root for each of the MAC, CPU ID and
            // board attributes; one missing value makes ReadXmls return null.
            string[] strList = this.rl.ReadXmls(Path, PublicDefaultValue.AttributeKeyName, attributes);
            if (strList == null)
            {
                return false;
            }
            string value = null;
            // Joins the decoded values with commas in that attribute order.
            for (int i = 0; i < strList.Length; i++)
            {
                if (i == 0)
                {
                    value = strList[i];
                }
                else
                {
                    value = value + "," + strList[i];
                }
            }
            return this.reg.Write_LegalRegedit(value);
        }

        /// <summary>
        /// 获取标准时间，失败时使用本机时间
        /// </summary>
        /// <returns></returns>
        public DateTime DataStandardTime()
        {
            try
            {
                // An exception from the ping or from the database time query falls back to the
                // local clock.
                System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingReply reply = ping.Send("www.baidu.com");
                DateTime time = SQLHelper.GetDateTimeFromSQL();
                // Today is set on both paths, which the trial date methods rely on.
                this.Today = Convert.ToInt32(time.ToString("yyyyMMdd"));
                return time;
            }
            catch (Exception)
            {
                this.Today = Convert.ToInt32(DateTime.Today.ToString("yyyyMMdd"));
                return DateTime.Now;
            }
        }

        /// <summary>
        /// 生成机器码
        /// </summary>
        /// <returns></returns>
        public string CreateMachineCode()
        {
            string mac = gm.GetMacAddress();
            // Dashes in each encrypted part are replaced with "()" so that '-' appears only as the
            // separator between the three parts.
            string code1 = ee.Encrypt_M(mac.Substring(0, PublicDefaultValue.Code_Length)).Replace("-", "()");
            string code2 = ee.Encrypt_M(mac.Substring(PublicDefaultValue.Code_Length, PublicDefaultValue.Code_Length)).Replace("-", "()");
            string board = gm.GetMotherboardNumber();
            // Uses the same MAC and board slices as User_LegalSate.
            string code3 = ee.Encrypt_M(board.Substring(board.Length - 4, PublicDefaultValue.Code_Length)).Replace("-", "()");
            string machineCode = code1 + "-" + code2 + "-" + code3;
            return machineCode;
        }
        #endregion
    }
}
