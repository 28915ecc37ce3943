/*
 * Groups the indices of the chosen drawing and sky styles with a list of surface styles, and can
 * deep-copy itself. The constructor fills the list with two Earth surface styles, variants 0 and
 * 1. CurrentSurfaceStyle therefore works only while DrawStyleIndex is a valid index into that
 * list.
 */
using System;
using System.Collections.Generic;
using RoadSectionDesign.Helper;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


namespace RoadSectionDesign.Model
{
    [Serializable]
    public class GeneralStyleParameter
    {
        public int DrawStyleIndex { get; set; }
        public int SkyStyleIndex { get; set; }
        public SurfaceStyle CurrentSurfaceStyle
        {
            get
            {
                return SurfaceStyleList[DrawStyleIndex];
            }
        }
        public List<SurfaceStyle> SurfaceStyleList { get; set; }
        public GeneralStyleParameter(int drawStyleIndex, int skyStyleIndex)
        {
            DrawStyleIndex = drawStyleIndex; 
            SkyStyleIndex = skyStyleIndex;
            SurfaceStyleList = new List<SurfaceStyle>();
            SurfaceStyleList.Add(new SurfaceStyleTypes().GetMatchedSurfaceStyle(SurfaceType.Earth, 0)[0]);
            SurfaceStyleList.Add(new SurfaceStyleTypes().GetMatchedSurfaceStyle(SurfaceType.Earth, 1)[0]);


        }
        /// <summary>
        /// Makes a deep copy by a binary round trip through an in-memory stream. Every object
        /// reachable from this one must be serializable, and the caller must cast the result back.
        /// </summary>
        public object Clone()
        {
            using (System.IO.Stream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }
}
