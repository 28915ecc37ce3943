/*
 * Antecedent holds the controller's WMI object path; Dependent holds the device's.
 */
namespace Splash.IO.PORTS
{
    /// <summary>
    /// USB控制器与设备的关联（WMI Win32_USBControllerDevice）
    /// </summary>
    public struct USBControllerDevice
    { 
        public string Antecedent;

        public string Dependent;
    }
}
