/*
 * Builds a catalogue of road surface styles grouped by style index and answers lookups into it.
 * The constructor fills AllTypes with one list per supported style index. GetMatchedSurfaceStyle
 * filters one of those lists by SurfaceType, and GetSurfaceStyles returns a whole list. Both
 * lookups index AllTypes directly, so a styleIndex outside the built lists throws
 * ArgumentOutOfRangeException.
 */
namespace RoadSectionDesign.Model
{
    using RoadSectionDesign.Helper;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// 路面style在menu中的抽象
    /// </summary>
    public class SurfaceStyleTypes
    {
        /// <summary>
        /// The outer index is the style index; each inner list holds that style's surfaces in the
        /// order they were added.
        /// </summary>
        public List<List<SurfaceStyle>> AllTypes
        {
            set;
            get;
        }

        public SurfaceStyleTypes()
        {
            AllTypes = new List<List<SurfaceStyle>>();

            // These arrays are passed by reference to many of the constructors below, so the same
            // array objects back several styles.
            byte[] asphaltRG = new byte[] { 255, 90, 90, 90 };//沥青
            byte[] strokeColor = new byte[] { 255, 27, 27, 27 };
            byte[] emptyBrushBytes = new byte[4];

            byte[] ConcretineRG = new byte[] { 255, 120, 120, 120 };
            byte[] concrete = new byte[] { 255, 248, 248, 248 };
            byte[] waterColor = new byte[] { 255, 150, 150, 229 };


            // Pavement styles take the 0.5 array and every other style takes the zero array.
            double[] bricklayingmarginleft = new double[] { 0.5, 0.5, 0.5, 0.5 };
            double[] emptymarginleft = new double[4] { 0.0, 0.0, 0.0, 0.0 };

            // Only k == 0 and k == 1 add a list, so a list's position equals its style index and
            // the count is StyleCount capped at 2, with none when StyleCount is 0.
            for (int k = 0; k < GlobalValue.StyleCount; k++)
            {
                if (k == 0)
                {
                    // Style 0 has 11 entries with non-zero second arguments (0.6, 0.3, 0.5) for
                    // most surfaces, plus two Earth entries, one with an empty name.
                    List<SurfaceStyle> type1 = new List<SurfaceStyle>();
                    //沥青
                    type1.Add(new SurfaceStyle(new FillStyle(asphaltRG, strokeColor, "AsphaltDark"), 0.6, emptymarginleft, SurfaceType.Asphalt));
                    type1.Add(new SurfaceStyle(new FillStyle(asphaltRG, strokeColor, "AsphaltRed"), 0.6, emptymarginleft, SurfaceType.Asphalt));
                    type1.Add(new SurfaceStyle(new FillStyle(asphaltRG, strokeColor, "AsphaltGreen"), 0.6, emptymarginleft, SurfaceType.Asphalt));
                    // Only the brick and water fills set Rect_: 200 by 200 for brick and 200 by
                    // 300 for water.
                    type1.Add(new SurfaceStyle(new FillStyle(ConcretineRG, strokeColor, "BrickGray") { Rect_ = new Rect(0, 0, 200, 200) }, 0.3, bricklayingmarginleft, SurfaceType.PaveMent));
                    type1.Add(new SurfaceStyle(new FillStyle(ConcretineRG, strokeColor, "BrickRed") { Rect_ = new Rect(0, 0, 200, 200) }, 0.3, bricklayingmarginleft, SurfaceType.PaveMent));//瓦面砖
                    type1.Add(new SurfaceStyle(new FillStyle(ConcretineRG, strokeColor, "Cement"), 0.3, bricklayingmarginleft, SurfaceType.PaveMent));
                    //素土
                    type1.Add(new SurfaceStyle(new FillStyle(concrete, strokeColor, ""), 0.5, emptymarginleft, SurfaceType.Earth));
                    type1.Add(new SurfaceStyle(new FillStyle(concrete, strokeColor, "Earth"), 0.5, emptymarginleft, SurfaceType.Earth));
                    type1.Add(new SurfaceStyle(new FillStyle(emptyBrushBytes, strokeColor, "Wood"), 0.0, emptymarginleft, SurfaceType.IsoBelt));//隔离带
                    type1.Add(new SurfaceStyle(new FillStyle(emptyBrushBytes, strokeColor, "Water") { Rect_ = new Rect(0, 0, 200, 300) }, 0.5, emptymarginleft, SurfaceType.Water));
                    type1.Add(new SurfaceStyle(new FillStyle(emptyBrushBytes, strokeColor, ""), 0.0, emptymarginleft, SurfaceType.None)); //空路面
                    AllTypes.Add(type1);
                }
                if (k == 1)
                {
                    // Style 1 mirrors style 0 but has 10 entries: every second argument is 0.0,
                    // there is no named Earth entry, and Water uses waterColor instead of the
                    // zeroed array.
                    List<SurfaceStyle> type2 = new List<SurfaceStyle>();
                    type2.Add(new SurfaceStyle(new FillStyle(asphaltRG, strokeColor, "AsphaltDark"), 0.0, emptymarginleft, SurfaceType.Asphalt));//沥青
                    type2.Add(new SurfaceStyle(new FillStyle(asphaltRG, strokeColor, "AsphaltRed"), 0.0, emptymarginleft, SurfaceType.Asphalt));//沥青
                    type2.Add(new SurfaceStyle(new FillStyle(asphaltRG, strokeColor, "AsphaltGreen"), 0.0, emptymarginleft, SurfaceType.Asphalt));//沥青
                    type2.Add(new SurfaceStyle(new FillStyle(ConcretineRG, strokeColor, "BrickGray") { Rect_ = new Rect(0, 0, 200, 200) }, 0.0, bricklayingmarginleft, SurfaceType.PaveMent));
                    type2.Add(new SurfaceStyle(new FillStyle(ConcretineRG, strokeColor, "BrickRed") { Rect_ = new Rect(0, 0, 200, 200) }, 0.0, bricklayingmarginleft, SurfaceType.PaveMent));//瓦面砖
                    type2.Add(new SurfaceStyle(new FillStyle(ConcretineRG, strokeColor, "Cement"), 0.0, bricklayingmarginleft, SurfaceType.PaveMent));
                    type2.Add(new SurfaceStyle(new FillStyle(concrete, strokeColor, ""), 0.0, emptymarginleft, SurfaceType.Earth));
                    type2.Add(new SurfaceStyle(new FillStyle(emptyBrushBytes, strokeColor, "Wood"), 0.0, emptymarginleft, SurfaceType.IsoBelt));//隔离带
                    type2.Add(new SurfaceStyle(new FillStyle(waterColor, strokeColor, "Water") { Rect_ = new Rect(0, 0, 200, 300) }, 0.0, emptymarginleft, SurfaceType.Water));
                    type2.Add(new SurfaceStyle(new FillStyle(emptyBrushBytes, strokeColor, ""), 0.0, emptymarginleft, SurfaceType.None)); //空路面
                    AllTypes.Add(type2);
                }
            }
        }


        /// <summary>
        /// 获取匹配的style
        /// </summary>
        /// <param name="surfaceType"></param>
        /// <returns></returns>
        public List<SurfaceStyle> GetMatchedSurfaceStyle(SurfaceType surfaceType, int styleIndex)
        {
            // Keeps list order and returns a new list, which is empty when nothing matches. For
            // example, Asphalt with styleIndex 0 yields AsphaltDark, AsphaltRed and AsphaltGreen,
            // while Earth gives two entries for index 0 and one for index 1.
            List<SurfaceStyle> ret = new List<SurfaceStyle>();
            for (int i = 0; i < this.AllTypes[styleIndex].Count; i++)
            {
                if (AllTypes[styleIndex][i].SurfaceType == surfaceType)
                    ret.Add(AllTypes[styleIndex][i]);
            }
            return ret;
        }

        public List<SurfaceStyle> GetSurfaceStyles(int styleIndex)
        {
            // Returns the stored list itself, not a copy, so changes made by the caller alter
            // AllTypes.
            return this.AllTypes[styleIndex];
        }
    }
}
