/*
 * Runs the data helpers with no database reachable and expects fallbacks: no table, the local
 * clock for server time, empty or null lookups, a user treated as legal, and the local date as the
 * standard time.
 */
using System;
using CustomerCode.PublicClass;
using Xunit;

namespace RoadSectionDesign.Tests
{
    /// <summary>
    /// 没有网络和SQL Server时
    /// </summary>
    public class OfflineTests
    {
        [Fact]
        public void NoServerGivesNoTable()
        {
            Assert.Null(SQLHelper.GetTable("select getdate()"));
        }

        [Fact]
        public void NoServerDateIsLocalTime()
        {
            DateTime before = DateTime.Now;
            // The result must lie between the times read just before and just after the call.
            Assert.InRange(SQLHelper.GetDateTimeFromSQL(), before, DateTime.Now);
        }

        [Fact]
        public void NoServerUserInformationIsEmpty()
        {
            SoftUerInformationDao dao = new SoftUerInformationDao();
            Assert.Empty(dao.FindAll("nobody"));
            Assert.Null(dao.Select("Legal", "nobody"));
        }

        [Fact]
        public void NoServerUserIsNotKnownIllegal()
        {
            Assert.True(new GetUserInformation().Legal());
        }

        [Fact]
        public void OfflineStandardTimeIsLocalDate()
        {
            SoftWareRegister softreg = new SoftWareRegister();
            softreg.DataStandardTime();
            // Today holds the date as the integer year × 10000 + month × 100 + day.
            Assert.Equal(Convert.ToInt32(DateTime.Today.ToString("yyyyMMdd")), softreg.Today);
        }
    }
}
