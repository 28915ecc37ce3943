/*
 * Acts as a type whitelist for BinaryFormatter. Before each type in a .sec stream is loaded,
 * BindToType checks its assembly and type names and throws SerializationException for anything not
 * allowed. IsAllowed strips array brackets, unwraps List`1 to its single element type and
 * recurses. Otherwise it accepts every type from the RoadSectionDesign assembly and the listed
 * mscorlib and WindowsBase types.
 */
using System;
using System.Runtime.Serialization;

namespace RoadSectionDesign.Helper
{
    /// <summary>
    /// 打开*.sec文件时只允许本程序的类型，以及断面文件用到的框架类型（List、基本类型、Point、Rect），
    /// 文件中出现其它类型时拒绝读取
    /// </summary>
    public class SectionFileBinder : SerializationBinder
    {
        private const string ListName = "System.Collections.Generic.List`1[[";

        /// <summary>
        /// 断面文件用到的框架类型，写作“程序集:类型”
        /// </summary>
        private static readonly string[] FrameworkTypes = new string[]
        {
            "mscorlib:System.Boolean", "mscorlib:System.Byte", "mscorlib:System.Int32", "mscorlib:System.Int64",
            "mscorlib:System.Single", "mscorlib:System.Double", "mscorlib:System.String",
            "WindowsBase:System.Windows.Point", "WindowsBase:System.Windows.Rect"
        };

        /// <summary>
        /// 允许的类型返回null，仍由BinaryFormatter照常解析；其它类型抛出SerializationException
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (!IsAllowed(assemblyName, typeName))
                throw new SerializationException("文件中含有不允许的类型：" + typeName + ", " + assemblyName);
            // Returning null leaves type resolution to the formatter's default behaviour.
            return null;
        }

        private static bool IsAllowed(string assemblyName, string typeName)
        {
            // Only the simple assembly name before the first comma is compared, so version,
            // culture and key token are ignored. One "[]" is dropped per recursion, so
            // "System.Double[][]" is checked as System.Double.
            string assembly = assemblyName.Split(',')[0].Trim();
            //数组按元素类型判断
            if (typeName.EndsWith("[]"))
                return IsAllowed(assemblyName, typeName.Substring(0, typeName.Length - 2));
            //List按元素类型判断，如List`1[[RoadSectionDesign.Model.SectionElement, RoadSectionDesign, Version=...]]
            if (assembly == "mscorlib" && typeName.StartsWith(ListName) && typeName.EndsWith("]]"))
            {
                // Example: List`1[[X, RoadSectionDesign, Version=...]] gives arg "X,
                // RoadSectionDesign, Version=...".
                string arg = typeName.Substring(ListName.Length, typeName.Length - ListName.Length - 2);
                // The comma search starts after the last ']' in arg, so commas inside X's own
                // generic arguments are skipped.
                int comma = arg.IndexOf(',', arg.LastIndexOf(']') + 1);
                // The element's type name and assembly are checked recursively. No comma at all,
                // or one at position 0, rejects the list.
                return comma > 0 && IsAllowed(arg.Substring(comma + 1), arg.Substring(0, comma));
            }
            // Any other generic or bracketed name, such as a Dictionary, is rejected.
            if (typeName.IndexOf('[') >= 0)
                return false;
            // Every type from the application's own assembly is allowed, including nested generics
            // already unwrapped above.
            if (assembly == "RoadSectionDesign")
                return true;
            // Exact match against FrameworkTypes, for example "mscorlib:System.Int32".
            return Array.IndexOf(FrameworkTypes, assembly + ":" + typeName) >= 0;
        }
    }
}
