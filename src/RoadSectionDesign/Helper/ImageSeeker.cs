/*
 * Looks up files compiled into the running assembly's resources by folder path, returning either
 * Image controls that load them or just their resource keys. Both methods scan the whole resource
 * set on each call and keep every entry whose key contains the lower-cased path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace RoadSectionDesign.Helper
{
    public class ImageSeeker
    {
        /// <summary>
        /// 根据指定路径获取文件夹下的所有图片
        /// </summary>
        /// <param name="path">指定路径</param>
        /// <returns></returns>
        public List<Image> GetImagesByFolderName(String path)
        {
            List<Image> imgList = new List<Image>();

            // WPF keeps compiled resources in the resource set named after the assembly with ".g"
            // appended, which is why that name is built here.
            String name = GetType().Assembly.GetName().Name + ".g";
            ResourceManager resourceManager = new ResourceManager(name, GetType().Assembly);
            // The two true arguments create the set if needed and fall back to parent cultures, so
            // the neutral set is found under any current culture.
            using (ResourceSet s = resourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))
            {
                foreach (System.Collections.DictionaryEntry o in s)
                {
                    // This is a substring test, so a path ending in /1 also matches keys under /10
                    // or /11.
                    if (o.Key.ToString().Contains(path.ToLower()))
                    {
                        Image img = new Image();
                        // The key becomes an application pack URI, so the image is loaded from the
                        // assembly and not from disk.
                        img.Source = new BitmapImage(new Uri("pack://application:,,,/" + o.Key.ToString(), UriKind.RelativeOrAbsolute));
                        imgList.Add(img);
                    }
                }
            }
            return imgList;
        }

        /// <summary>
        /// 根据指定路径获取文件夹下的所有文件路径
        /// </summary>
        /// <param name="path">指定路径</param>
        /// <returns></returns>
        public List<string> GetFilePathsByFolderName(String path)
        {
            List<string> strList = new List<string>();

            String name = GetType().Assembly.GetName().Name + ".g";
            ResourceManager resourceManager = new ResourceManager(name, GetType().Assembly);
            using (ResourceSet s = resourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))
            {
                foreach (System.Collections.DictionaryEntry o in s)
                {
                    if (o.Key.ToString().Contains(path.ToLower()))
                    {
                        strList.Add(o.Key.ToString());
                    }
                }
            }
            return strList;
        }
    }
}
