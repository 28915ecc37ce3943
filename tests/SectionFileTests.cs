/*
 * Serializes objects with BinaryFormatter and reads them back through SectionFileBinder to check
 * which types a section file may contain. Program model types and lists of them load. A framework
 * collection is refused with SerializationException. Lane counts survive the round trip.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;
using Xunit;

namespace RoadSectionDesign.Tests
{
    /// <summary>
    /// 打开*.sec文件时只读本程序和断面文件用到的类型
    /// </summary>
    public class SectionFileTests
    {
        private static object RoundTrip(object graph)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, graph);
                stream.Position = 0;
                BinaryFormatter formatter = new BinaryFormatter();
                // Only the reading formatter has the binder, which is where foreign types are
                // rejected.
                formatter.Binder = new SectionFileBinder();
                return formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void SectionFileReadsOwnTypesOnly()
        {
            SideViewsItem item = (SideViewsItem)RoundTrip(new SideViewsItem() { TotalHeight = 1515 });
            Assert.Equal(1515, item.TotalHeight);
            // StringCollection is not a section-file type, so binding it must throw.
            Assert.Throws<SerializationException>(() => RoundTrip(new StringCollection()));
        }

        [Fact]
        public void LaneCountsSurviveSaveAndLoad()
        {
            RoadInputPara rip = new RoadInputPara(1, "测试路", new RoadRankInfo(), 3, 2, 40);
            rip.LaneNo = 5;
            RoadInputPara loaded = (RoadInputPara)RoundTrip(rip);
            // 5 was set after construction; 3 and 2 come from the constructor's arguments.
            Assert.Equal(new[] { 5, 3, 2 }, new[] { loaded.LaneNo, loaded.InLaneNo, loaded.OutLaneNo });
        }

        [Fact]
        public void SectionFileListsAreJudgedByTheirItems()
        {
            SectionFileBinder binder = new SectionFileBinder();
            Type own = typeof(List<List<SideViewImage>>);
            // An array of the program's nested lists binds to null, which lets the formatter
            // resolve the type itself.
            Assert.Null(binder.BindToType(own.Assembly.FullName, own.FullName + "[]"));
            Type foreign = typeof(List<Uri>);
            // A list of a non-program item type is refused, even though List is itself a framework
            // type.
            Assert.Throws<SerializationException>(() => binder.BindToType(foreign.Assembly.FullName, foreign.FullName));
        }
    }
}
