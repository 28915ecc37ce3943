using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

namespace CustomerCode.PublicClass
{
    /// <summary>
    /// 机器信息：程序目录、网卡地址、主板序列号
    /// </summary>
    public class GetMCode
    {
        /// <summary>
        /// 程序所在目录，以分隔符结尾
        /// </summary>
        /// <returns></returns>
        public string SystemRootPatch()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// 网卡物理地址：按名称排序后第一个非回环、非隧道的网卡
        /// </summary>
        /// <returns></returns>
        public string GetMacAddress()
        {
            try
            {
                string mac = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .Where(s => s.Length >= 2 * PublicDefaultValue.Code_Length && s.Trim('0').Length > 0)
                    .OrderBy(s => s, StringComparer.Ordinal)
                    .FirstOrDefault();
                if (mac != null)
                {
                    return mac;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(ex.Message);
            }
            return new string('0', 12);
        }

        /// <summary>
        /// 主板序列号（WMI），不足4位时补0
        /// </summary>
        /// <returns></returns>
        public string GetMotherboardNumber()
        {
            string serial = "";
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        serial = Convert.ToString(mo["SerialNumber"]).Trim();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(ex.Message);
            }
            return serial.PadLeft(4, '0');
        }

        /// <summary>
        /// 数据库查询失败时记录，不提示、不抛出
        /// </summary>
        public void SQLCommd()
        {
            try
            {
                Trace.TraceWarning("数据库查询失败 " + DateTime.Now.ToString());
            }
            catch
            {
            }
        }
    }
}
