/*
 * Checks that ComparaEty reports two usage records as different when only the road name differs
 * and no property name is excluded.
 */
using CustomerCode.PublicClass;
using RoadSectionDesign.Helper;
using Xunit;

namespace RoadSectionDesign.Tests
{
    /// <summary>
    /// 断面程序的辅助类
    /// </summary>
    public class SectionRulesTests
    {
        [Fact]
        public void EntitiesDifferWithNoExclusion()
        {
            UseSoftRecord a = new UseSoftRecord("一号路", 1.5, 4, 12, "", "主干道", "2.1.0");
            UseSoftRecord b = new UseSoftRecord("二号路", 1.5, 4, 12, "", "主干道", "2.1.0");
            Assert.False(GlobalValue.ComparaEty(a, b, new string[0]));
        }
    }
}
