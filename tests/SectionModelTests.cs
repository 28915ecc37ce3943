using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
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
        public void LaneCountsSurviveSaveAndLoad()
        {
            RoadInputPara rip = new RoadInputPara(1, "测试路", new RoadRankInfo(), 3, 2, 40);
            rip.LaneNo = 5;
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, rip);
            ms.Position = 0;
            RoadInputPara loaded = (RoadInputPara)bf.Deserialize(ms);
            Assert.Equal(new[] { 5, 3, 2 }, new[] { loaded.LaneNo, loaded.InLaneNo, loaded.OutLaneNo });
        }

        [Fact]
        public void SoftStripIsCenterBelt()
        {
            // 构造函数要建绘制器(需WPF)，这里只取隔离带类型
            IsoBeltElement ele = (IsoBeltElement)FormatterServices.GetUninitializedObject(typeof(IsoBeltElement));
            ele.IsHardIsoBelt = false;
            ele.EleType = 11;
            Assert.Equal(16, ele.EleType);
            Assert.Equal(IsoBeltType.Center, ele.IsoBeltType);
        }
    }
}
