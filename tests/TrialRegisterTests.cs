/*
 * Drives SoftWareRegister through its trial and registration states against the current-user
 * registry. Each test starts and ends with the program key, both trial copies and the used marker
 * removed. At(days) fixes Today relative to Day0, so tests move the clock without touching system
 * time, and FirstStart creates the trial record. The theories expect the trial to end by elapsed
 * days, used launches or a clock set back. Damage to any copy or the marker must give the
 * exception state, and malformed register files must be refused without changing the trial.
 */
using System;
using System.IO;
using CustomerCode.PublicClass;
using Microsoft.Win32;
using Xunit;

namespace RoadSectionDesign.Tests
{
    /// <summary>
    /// 试用与注册状态（Mono的注册表在~/.mono/registry，测试前后删除写入的项）
    /// </summary>
    [Collection("Registry")]
    public class TrialRegisterTests : IDisposable
    {
        /// <summary>
        /// Fixed start day; every simulated date is an offset from it.
        /// </summary>
        private static readonly DateTime Day0 = new DateTime(2026, 3, 10);

        /// <summary>
        /// 注册信息的键，和试用记录两份、已试用标记各自的键
        /// </summary>
        private static readonly string[] Keys = { "CurrentUser#Software\\RoadSectionDesign",
            PublicDefaultValue.TrialRegedit_paths[0], PublicDefaultValue.TrialRegedit_paths[1], PublicDefaultValue.IsUse_path };

        public TrialRegisterTests()
        {
            // Cleaning in the constructor as well as in Dispose keeps keys left by an earlier
            // failed run from affecting this test.
            Dispose();
        }

        public void Dispose()
        {
            foreach (string key in Keys)
            {
                DeleteKey(key);
            }
        }

        /// <summary>
        /// 第Day0+days天启动
        /// </summary>
        private static SoftWareRegister At(int days)
        {
            SoftWareRegister softreg = new SoftWareRegister();
            // Today is the yyyyMMdd integer for Day0 plus days; a negative value simulates a clock
            // set back.
            softreg.Today = Convert.ToInt32(Day0.AddDays(days).ToString("yyyyMMdd"));
            return softreg;
        }

        /// <summary>
        /// 首次启动：创建试用记录
        /// </summary>
        private static void FirstStart()
        {
            SoftWareRegister softreg = At(0);
            // On a clean registry the state must be first use before the record is created.
            Assert.Equal(PublicDefaultValue.TrialFirstUse, softreg.GetRegistedState());
            Assert.True(softreg.CreateTrialReg());
        }

        private static void DeleteKey(string path)
        {
            // Paths have the form hive#subkey; only the subkey is used, under CurrentUser, and a
            // missing key is ignored because the second argument is false.
            Registry.CurrentUser.DeleteSubKeyTree(path.Split('#')[1], false);
        }

        [Fact]
        public void FirstStartCreatesTrialAndLaterStartUsesOneLaunch()
        {
            FirstStart();
            SoftWareRegister softreg = At(1);
            Assert.Equal(PublicDefaultValue.TrialUseing, softreg.GetRegistedState());
            // Updating uses one launch, leaving one launch and one day fewer than the defaults.
            Assert.Equal(PublicDefaultValue.TrialUseing, softreg.UpdateTrialReg());
            Assert.Equal(PublicDefaultValue.TestDefaultCount - 1, softreg.Count_int);
            Assert.Equal(PublicDefaultValue.TestDefaultDay - 1, softreg.Day_int);
        }

        [Theory]
        [InlineData("days")]
        [InlineData("launches")]
        [InlineData("clock set back")]
        public void TrialEnds(string cause)
        {
            FirstStart();
            // Days: start on the day the allowance runs out. Launches: use them all on day 0, then
            // start on day 1. Clock: start one day before Day0.
            int day = cause == "days" ? PublicDefaultValue.TestDefaultDay : cause == "launches" ? 1 : -1;
            if (cause == "launches")
            {
                for (int i = 0; i < PublicDefaultValue.TestDefaultCount; i++)
                {
                    // Each of the TestDefaultCount launches is still accepted.
                    Assert.Equal(PublicDefaultValue.TrialUseing, At(0).UpdateTrialReg());
                }
            }
            SoftWareRegister softreg = At(day);
            // Both the read-only state check and the update report the trial as used up.
            Assert.Equal(PublicDefaultValue.TrialOutUse, softreg.GetRegistedState());
            Assert.Equal(PublicDefaultValue.TrialOutUse, softreg.UpdateTrialReg());
        }

        /// <summary>
        /// 删去程序自己的键不会重新开始试用
        /// </summary>
        [Fact]
        public void DeletingTheProgramKeyKeepsTheTrial()
        {
            FirstStart();
            // Only the program's own key goes; the trial copies and the marker remain.
            DeleteKey(Keys[0]);
            Assert.Equal(PublicDefaultValue.TrialUseing, At(1).GetRegistedState());
        }

        [Theory]
        [InlineData("copy missing")]
        [InlineData("copy altered")]
        [InlineData("marker missing")]
        [InlineData("marker altered")]
        [InlineData("registered to another machine")]
        public void DamagedRecordIsTrialException(string damage)
        {
            FirstStart();
            RegistryClass reg = new RegistryClass();
            switch (damage)
            {
                case "copy missing":
                    DeleteKey(PublicDefaultValue.TrialRegedit_paths[1]);
                    break;
                case "copy altered":
                    Assert.True(reg.SetValueRegEdit(PublicDefaultValue.TrialRegedit_paths[0], PublicDefaultValue.TrialRegedit_name[0], "99,99"));
                    break;
                case "marker missing":
                    DeleteKey(PublicDefaultValue.IsUse_path);
                    break;
                case "marker altered":
                    Assert.True(reg.SetValueRegEdit(PublicDefaultValue.IsUse_path, PublicDefaultValue.IsUse_name, "used"));
                    break;
                default:
                    // Stores registration data that does not match this machine.
                    Assert.True(reg.Write_LegalRegedit("x,y,z"));
                    break;
            }
            // Each kind of damage must give the exception state on the next start.
            Assert.Equal(PublicDefaultValue.TrialExcepation, At(1).GetRegistedState());
        }

        [Theory]
        [InlineData("not xml")]
        [InlineData("<r/>")]
        [InlineData("<r><e {0}=\"{1}\">abc</e><e {0}=\"{2}\">abc</e><e {0}=\"{3}\">abc</e></r>")]
        [InlineData("<r><e {0}=\"{1}\">123456789</e><e {0}=\"{2}\">123456789</e><e {0}=\"{3}\">123456789</e></r>")]
        public void InvalidRegisterFileIsRefused(string content)
        {
            FirstStart();
            // Linux的绝对路径不含':'，按相对程序目录的路径传入
            string file = "invalid_register.xml";
            // Placeholders {0} to {3} become the attribute key name and the Mac, CPU and board
            // attribute values, so the last two cases are well-formed records with bad contents.
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + file, string.Format(content,
                PublicDefaultValue.AttributeKeyName, PublicDefaultValue.AttributeMac, PublicDefaultValue.AttributeCpuID, PublicDefaultValue.AttributeBoard));
            try
            {
                // The file is refused, and the trial state afterwards is unchanged.
                Assert.False(At(1).CreateRegisterFile(file));
                Assert.Equal(PublicDefaultValue.TrialUseing, At(1).GetRegistedState());
            }
            finally
            {
                // Deleting in finally leaves no file behind when an assertion fails.
                File.Delete(AppDomain.CurrentDomain.BaseDirectory + file);
            }
        }
    }
}
