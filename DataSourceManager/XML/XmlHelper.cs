/*
 * Serializes a List<T> to an XML file with XmlSerializer and reads such a file back, as done for
 * lists of DataSourceConnItem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DataSourceManager.XML
{
    /// <summary>
    /// Writes a list of entities to an XML file and reads it back.
    /// </summary>
    public class XmlHelper<T>
    {
        public static void EntityToXml(List<T> list, string file)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
            // StreamWriter creates or overwrites the file; write errors are not caught here,
            // unlike on reading.
            using (StreamWriter writer = new StreamWriter(file))
            {
                serializer.Serialize(writer, list);
            }
        }

        /// <summary>
        /// 返回null，如果文件不存在或无法读取
        /// </summary>
        public static IList<T> XmlFileToEntityList(string file)
        {
            if (!File.Exists(file))
                return null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
                using (StreamReader reader = new StreamReader(file))
                {
                    // Any parse error is caught below, so a damaged file reads the same as a
                    // missing one.
                    return (List<T>)serializer.Deserialize(reader);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
