using System.IO;
using System.Xml;
namespace MultiLingual
{
    /// <summary>
    /// Reads and writes one node's text, or one of its attributes, in an XML file.
    /// </summary>
    public class XmlHelper<T>
    {
        /// <summary>
        /// Returns the node's text, or the named attribute's value, and "" when the file or node
        /// is missing.
        /// </summary>
        public static string Read(string file, string xpath, string attribute)
        {
            if (!File.Exists(file))
                return "";
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);
            XmlElement node = doc.SelectSingleNode(xpath) as XmlElement;
            if (node == null)
                return "";
            return attribute.Length == 0 ? node.InnerText : node.GetAttribute(attribute);
        }

        public static void Update(string file, string xpath, string attribute, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);
            XmlElement node = (XmlElement)doc.SelectSingleNode(xpath);
            if (attribute.Length == 0)
                node.InnerText = value;
            else
                node.SetAttribute(attribute, value);
            doc.Save(file);
        }
    }
}
