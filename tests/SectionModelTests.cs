/*
 * Creates an IsoBeltElement without running its constructor, and checks that a soft belt reports
 * element type 16 and a centre belt type.
 */
using System.Runtime.Serialization;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;
using Xunit;

namespace RoadSectionDesign.Tests
{
    /// <summary>
    /// 断面元素及输入参数
    /// </summary>
    public class SectionModelTests
    {
        [Fact]
        public void SoftStripIsCenterBelt()
        {
            // 构造函数要建绘制器(需WPF)，这里只取隔离带类型
            IsoBeltElement ele = (IsoBeltElement)FormatterServices.GetUninitializedObject(typeof(IsoBeltElement));
            ele.IsHardIsoBelt = false;
            ele.EleType = 11;
            // After 11 is assigned, a soft belt still reads back 16.
            Assert.Equal(16, ele.EleType);
            Assert.Equal(IsoBeltType.Center, ele.IsoBeltType);
        }
    }
}
