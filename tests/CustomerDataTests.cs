/*
 * Checks two helpers without a server. Converting a data row with the usage-record columns keeps
 * the road name, and ReadXML's attribute match is true only for the element's actual attribute
 * value.
 */
using System.Data;
using System.Xml;
using CustomerCode.PublicClass;
using Xunit;

namespace RoadSectionDesign.Tests
{
    /// <summary>
    /// 使用记录的行转换与设置XML的属性匹配
    /// </summary>
    public class CustomerDataTests
    {
        [Fact]
        public void UsageRecordRowKeepsProjectName()
        {
            DataTable dt = new DataTable();
            // Columns are added by name, in the same order as the row values that follow.
            foreach (string col in "UserName,RoadName,RedLines,RoadNum,ComponentNum,DetailInfo,RoadRank,Version,UseTime".Split(','))
            {
                dt.Columns.Add(col);
            }
            dt.Rows.Add("u", "人民路", "40", "2", "9", "d", "主干道", "2.1.0", "2026-03-10");
            Assert.Equal("人民路", new UseSoftRecordDao().ToUseSoftRecord(dt.Rows[0]).RoadName);
        }

        [Fact]
        public void ElementMatchesByAttributeValue()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<root key=\"Mac\"/>");
            ReadXML rl = new ReadXML();
            // Matching is by value, so the same attribute name with another value fails.
            Assert.True(rl.GetXmlNodeByArrtibute(doc.DocumentElement, "key", "Mac"));
            Assert.False(rl.GetXmlNodeByArrtibute(doc.DocumentElement, "key", "Board"));
        }
    }
}
