/*
 * Builds and reads small XML elements. Each value becomes a child element whose inner text is the
 * value's ToString, and a Size becomes a child holding Width and Height children. The boundary
 * fields are shared static state that these methods do not touch.
 */
using System;
using System.Drawing;
using System.Xml;

namespace PrinterManager.Model
{
    public class XmlDocumentHelper
    {
        /// <summary>
        /// 右边界和下边界，由 LabelPage(Size) 设置
        /// </summary>
        public static decimal boundary_right;
        public static decimal boundary_lower;

        /// <summary>
        /// Child names shared by AddSize2Xml and ReadSize4Xml, so a written size reads back.
        /// </summary>
        const string entryWidth = "Width";
        const string entryHeight = "Height";

        public static XmlElement AddXmlElement(XmlElement parent, string name, string value)
        {
            // Created from the parent's own document and appended as its last child.
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = value;
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Written in the current culture, as LoadFromXml reads it with Convert.ToDecimal.
        /// </summary>
        public static XmlElement AddXmlElement(XmlElement parent, string name, decimal value)
        {
            return AddXmlElement(parent, name, value.ToString());
        }

        public static XmlElement AddXmlElement(XmlElement parent, string name, int value)
        {
            return AddXmlElement(parent, name, value.ToString());
        }

        public static XmlElement AddSize2Xml(XmlElement parent, string name, Size size)
        {
            // Size(400, 300) under the name Page gives
            // <Page><Width>400</Width><Height>300</Height></Page>.
            XmlElement element = AddXmlElement(parent, name, "");
            AddXmlElement(element, entryWidth, size.Width);
            AddXmlElement(element, entryHeight, size.Height);
            return element;
        }

        public static Size ReadSize4Xml(XmlNode node, string name)
        {
            // name is an XPath relative to node; if nothing matches, element is null and
            // ReadXmlElement throws.
            XmlNode element = node.SelectSingleNode(name);
            // Convert.ToInt32 throws FormatException on text that is not a whole number.
            return new Size(Convert.ToInt32(ReadXmlElement(element, entryWidth)), Convert.ToInt32(ReadXmlElement(element, entryHeight)));
        }

        /// <summary>
        /// 子节点的文本
        /// </summary>
        public static string ReadXmlElement(XmlNode node, string name)
        {
            return node.SelectSingleNode(name).InnerText;
        }
    }
}
