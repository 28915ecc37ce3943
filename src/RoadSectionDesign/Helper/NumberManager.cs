/*
 * Appends one random integer to a list, drawing again until it finds a value the list does not
 * hold yet.
 */
using System;
using System.Collections.Generic;

namespace RoadSectionDesign.Helper
{
    /// <summary>
    /// 与数字相关的管理类。
    /// </summary>
    public static class NumberManager
    {
        /// <summary>
        /// 获取不重复数
        /// </summary>
        /// <param name="random">随机数对象</param>
        public static void RandomNoUnrepeated(Random random, List<int> iList, int minNo, int maxNo)
        {
            // maxNo is excluded: minNo 1 and maxNo 5 draw from 1 to 4, so at most four distinct
            // values can be added.
            int no = random.Next(minNo, maxNo);
            if (iList.Contains(no))
            {
                RandomNoUnrepeated(random, iList, minNo, maxNo);
            }
            else
            {
                iList.Add(no);
            }
        }
    }
}
