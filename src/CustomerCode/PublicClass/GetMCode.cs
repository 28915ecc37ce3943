/*
 * Gathers machine-specific values: the program's base directory, one network adapter's physical
 * address and the first baseboard serial number that WMI reports. Both hardware queries catch
 * every exception and fall back to zero-filled placeholders. Callers therefore receive a string
 * instead of an error.
 */
using System;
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
        /// 网卡物理地址：非回环、非隧道的网卡中，地址按字符排序的第一个；没有时为12个0
        /// </summary>
        /// <returns></returns>
        public string GetMacAddress()
        {
            try
            {
                // Loopback and tunnel adapters are excluded before the addresses are turned into
                // hex text.
                string mac = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .Where(s => s.Length >= 2 * PublicDefaultValue.Code_Length && s.Trim('0').Length > 0)
                    .OrderBy(s => s, StringComparer.Ordinal)
                    .FirstOrDefault();
                // With no qualifying adapter the result is twelve '0' characters, the hex length
                // of a 6-byte address.
                return mac ?? new string('0', 12);
            }
            catch (Exception)
            {
                return new string('0', 12);
            }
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
                    // Only the first board returned is read; the loop breaks after it.
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Convert.ToString turns a null SerialNumber into an empty string.
                        serial = Convert.ToString(mo["SerialNumber"]).Trim();
                        break;
                    }
                }
                // PadLeft only lengthens a string. "AB" becomes "00AB", an empty serial becomes
                // "0000", and longer serials stay unchanged.
                return serial.PadLeft(4, '0');
            }
            catch (Exception)
            {
                // A failure returns whatever serial was read before it, padded the same way; if
                // nothing was read, the result is "0000".
                return serial.PadLeft(4, '0');
            }
        }

        /// <summary>
        /// 数据库查询失败时调用：连不上服务器是常态，不提示、不记录、不抛出
        /// </summary>
        public void SQLCommd()
        {
        }
    }
}
