/*
 * Holds one row of cross-section computation parameters; the constructor copies its nine arguments
 * into the properties in the same order.
 */
namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 横断面计算参数
    /// </summary>
    public class SectionComputePara
    {
        public int Id { get; set; }//主键
        public string TypeName { get; set; }//计算项名称，如：车道宽度
        public int TypeId { get; set; }//计算项编号
        public int SerialNo { get; set; }//序号
        /// <summary>
        /// 值信息：可以输入整数也可以输入“-”代表无限大
        /// “1-3-5”代表组合        
        /// “1.5-2”代表范围       
        /// </summary>
        public string ValueInfo { get; set; }
        /// <summary>
        /// “1-3-5”代表组合        
        /// “1.5-2”代表范围       
        /// </summary>
        public string SpeedInfo { get; set; }
        /// <summary>
        /// The flags are strings as stored, not booleans, so callers compare their text.
        /// </summary>
        public string IsRecommended { get; set; }//是否推荐值，不推荐时UI显示为红色
        public string IsMax { get; set; }//是否最大值
        public string IsUnlimitedAdd { get; set; }//宽度能否无限增加：hardsurfacedivision中的路面

        /// <summary>
        /// Values are kept exactly as passed; ValueInfo and SpeedInfo are not parsed or checked
        /// here.
        /// </summary>
        public SectionComputePara(int id, string typeName, int typeId, int serialNo,
            string valueInfo, string speedInfo, string isRecommended, string isMax, string isUnlimitedAdd)
        {
            this.Id = id;
            this.TypeName = typeName;
            this.TypeId = typeId;
            this.SerialNo = serialNo;
            this.ValueInfo = valueInfo;
            this.SpeedInfo = speedInfo;
            this.IsRecommended = isRecommended;
            this.IsMax = isMax;
            this.IsUnlimitedAdd = isUnlimitedAdd;
        }
    }
}
