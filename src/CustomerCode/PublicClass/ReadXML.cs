/*
 * Loads an XML file into one shared XmlDocument and returns decoded text from children of its root
 * that carry a given attribute value. Each call of LoadXml replaces the shared document, so
 * GetXmlDocumentRoot and the lookups act on whichever file was loaded last. ReadXml, ReadXmls and
 * ReadXml_S build the file path and load it. They pick each matching child of the root with
 * GetXmlChildNodeByAttrtibute and pass its inner text through NumToStr and then Decrypt. Any
 * failure on that path, including a value that is not found, makes them return null instead of a
 * partial result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CustomerCode.PublicClass
{
    class ReadXML
    {
        #region 新建的默认路径位置,如在使用过程中需要其它位置跟新内容属性
        private string fileurl;
        public string FileUrl
        {
            get { return fileurl; }
            set { fileurl = value; }
        }
        #endregion

        #region 引用类
        private Encode ee = new Encode();
        private GetMCode gm = new GetMCode();
        /// <summary>
        /// Holds only the most recently loaded file; the class keeps no separate copy per call.
        /// </summary>
        XmlDocument doc = new XmlDocument();
        #endregion

        #region 普通XML操作步骤
        /// <summary>
        /// 读取XML流
        /// </summary>
        public void LoadXml(string url)
        {
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            doc.XmlResolver = null;
            doc.Load(url);
        }

        /// <summary>
        /// 获取XML文档的跟节点
        /// </summary>
        public XmlElement GetXmlDocumentRoot()
        {
            return doc.DocumentElement;
        }

        /// <summary>
        /// 通过属性名获取元素属性值
        /// </summary>
        public string GetAttribute(XmlElement xe, string attr)
        {
            // Returns an empty string, not null, when the attribute is absent.
            return xe.GetAttribute(attr);
        }

        /// <summary>
        /// 通过属性名获取元素属性值
        /// </summary>
        public string GetAttribute(XmlNode xn, string attr)
        {
            // The cast in ExchangeNodeElement throws InvalidCastException when the node is not an
            // element, for example a comment.
            XmlElement xe = this.ExchangeNodeElement(xn);
            return xe.GetAttribute(attr);
        }

        /// <summary>
        /// XMLElement转换为XMLNode
        /// </summary>
        public XmlNode ExchangeNodeElement(XmlElement xe)
        {
            return (XmlNode)xe;
        }

        /// <summary>
        /// XMLNode转换为XMLElement
        /// </summary>
        public XmlElement ExchangeNodeElement(XmlNode xn)
        {
            return (XmlElement)xn;
        }

        /// <summary>
        /// 通过XMLNode获取单个节点的值
        /// </summary>
        public string GetXmlNodeInnerText(XmlNode xn, string nodename)
        {
            XmlNode xe = xn.SelectSingleNode(nodename);
            // SelectSingleNode treats nodename as an XPath relative to xn and returns null when
            // nothing matches, so reading InnerText then throws NullReferenceException.
            return xe.InnerText;
        }

        public int GetXmlNodeCount(XmlNode xn)
        {
            // Counts every child node, including text and comment nodes, not only elements.
            return xn.ChildNodes.Count;
        }

        /// <summary>
        /// 通过XMLElement获取单个节点的值
        /// </summary>
        public string GetXmlElementInnerText(XmlElement xn, string nodename)
        {
            XmlNode xe = xn.SelectSingleNode(nodename);
            return xe.InnerText;
        }

        /// <summary>
        /// 通过属性判断XMLNode元素是否匹配
        /// </summary>
        public bool GetXmlNodeByArrtibute(XmlNode xn, string attr, string compare)
        {
            // Because a missing attribute reads as an empty string, an empty compare value matches
            // elements that lack the attribute.
            if (this.GetAttribute(xn, attr) == compare)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过属性判断XMLElment元素是否匹配
        /// </summary>
        public bool GetXmlNodeByArrtibute(XmlElement xe, string attr, string compare)
        {
            if (this.GetAttribute(xe, attr) == compare)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过属性获取父节点的子节点
        /// </summary>
        public XmlNode GetXmlChildNodeByAttrtibute(XmlNode xn, string attr, string compare)
        {
            // Scans direct children in document order and returns the first match; deeper
            // descendants are not searched. A non-element child reached before the match makes the
            // cast in GetAttribute throw.
            foreach (XmlNode t in xn.ChildNodes)
            {
                if (this.GetXmlNodeByArrtibute(t, attr, compare))
                {
                    return t;
                }
            }
            // In the Read methods this null becomes a NullReferenceException on InnerText, which
            // their catch turns into a null result.
            return null;
        }
        #endregion
        #region 使用的XML操作步骤

        public string ReadXml(string Path,string AttributeNameKey, string AttributeNameValue)
        {
            // The relative Path is appended to this base string with no separator added between
            // them.
            string path = gm.SystemRootPatch();

            try
            {
                this.LoadXml(path + Path);
                XmlElement root = this.GetXmlDocumentRoot();
                XmlNode nnn = this.ExchangeNodeElement(root);
                // Stored text goes through NumToStr first and the result through Decrypt.
                string str = ee.Decrypt(ee.NumToStr(this.GetXmlChildNodeByAttrtibute(root, AttributeNameKey, AttributeNameValue).InnerText));

                return str;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string[] ReadXmls(string Path, string AttributeNameKey, string[] AttributeNameValue)
        {
            string pathn = gm.SystemRootPatch();

            List<string> strList = new List<string>();
            try
            {
                // A colon, as in a drive-qualified path, means the path is used as given;
                // otherwise it is taken relative to the SystemRootPatch base.
                if (Path.IndexOf(":") > -1)
                {
                    this.LoadXml(Path);
                }
                else
                {
                    this.LoadXml(pathn + Path);
                }

                XmlElement root = this.GetXmlDocumentRoot();
                XmlNode nnn = this.ExchangeNodeElement(root);
                strList.Clear();
                // Results keep the order of AttributeNameValue; if any one value has no matching
                // child, the exception discards the values already read and null is returned.
                for (int i = 0; i < AttributeNameValue.Count(); i++)
                {
                    strList.Add(ee.Decrypt(ee.NumToStr(this.GetXmlChildNodeByAttrtibute(root, AttributeNameKey, AttributeNameValue[i]).InnerText)));
                }
                return strList.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }




        /// <summary>
        /// Loads and decodes exactly as ReadXmls does: one decoded string per requested attribute
        /// value, in request order, or null on any failure.
        /// </summary>
        public string[] ReadXml_S(string Path, string AttributeNameKey, string[] AttributeNameValue)
        {
            string pathn = gm.SystemRootPatch();
             
            List<string> strList = new List<string>();
            try
            {
                if (Path.IndexOf(":") > -1)
                {
                    this.LoadXml(Path);
                }
                else
                {
                    this.LoadXml(pathn + Path);
                }

                XmlElement root = this.GetXmlDocumentRoot();
                XmlNode nnn = this.ExchangeNodeElement(root);
                strList.Clear();
                for (int i = 0; i < AttributeNameValue.Count(); i++)
                {
                    strList.Add(ee.Decrypt(ee.NumToStr( this.GetXmlChildNodeByAttrtibute(root, AttributeNameKey, AttributeNameValue[i]).InnerText)));
                }
                return strList.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }


     

        #endregion
    }
}
