/*
 * Checks that the machine code has three non-empty, dash-separated parts and is the same on
 * repeated calls. Also checks that removing a USB watcher that never started, twice over, does not
 * throw.
 */
using CustomerCode.PublicClass;
using Splash.IO.PORTS;
using Xunit;

namespace RoadSectionDesign.Tests
{
    public class MachineTests
    {
        [Fact]
        public void MachineCodeIsThreeStablePartsJoinedByDash()
        {
            string code = new SoftWareRegister().CreateMachineCode();
            string[] parts = code.Split('-');
            Assert.Equal(3, parts.Length);
            Assert.All(parts, p => Assert.NotEmpty(p));
            // A second instance must produce the same code.
            Assert.Equal(code, new SoftWareRegister().CreateMachineCode());
        }

        [Fact]
        public void RemovingUsbWatcherThatNeverStartedIsSafe()
        {
            USB usb = new USB();
            usb.RemoveUSBEventWatcher();
            usb.RemoveUSBEventWatcher();
        }
    }
}
