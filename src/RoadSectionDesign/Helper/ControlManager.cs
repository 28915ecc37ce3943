/*
 * Clones a UI element by writing it to XAML and loading that text back, and collects every visual
 * descendant of a given type by walking the visual tree recursively. Both methods report failure
 * by returning null, so callers must check for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace RoadSectionDesign.Helper
{
    public static class ControlManager
    {
        /// <summary>
        /// 克隆控件
        /// </summary>
        /// <param name="Ui"></param>
        /// <returns></returns>
        public static UIElement GetCopy(UIElement Ui)
        {
            try
            {
                // Any failure while saving or loading the XAML is caught, and the method returns
                // null instead of throwing.
                string s = XamlWriter.Save(Ui);
                StringReader sr = new StringReader(s);
                XmlReader xr = XmlReader.Create(sr);
                return (UIElement)XamlReader.Load(xr);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 查找某类型子控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                List<T> childList = new List<T>();

                int count = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    // When a child matches, its own subtree is not searched, so a T nested inside
                    // another T is not returned.
                    if (child != null && child is T)
                    {
                        childList.Add((T)child);//把找到的元素放到list里面
                    }
                    else
                    {
                        // A non-matching child is searched in turn, so the result holds matches
                        // from every depth in visual-tree order.
                        List<T> childOfChildList = FindVisualChild<T>(child);//继续在孩子的各个节点中查找
                        if (childOfChildList != null)
                        {
                            childList.AddRange(childOfChildList);
                        }
                    }
                }

                return childList;
            }
            catch (Exception e)
            {
                // An error shows a message box and returns null, which is why the recursive call
                // above checks for null.
                MessageBox.Show(e.Message);

                return null;
            }
        }
    }
}
