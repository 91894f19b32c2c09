/*
 * Fills the public static string fields of PublicLanguage from Languge.xml in the application base
 * directory. GetXMLValue picks the root element's child named after the language and stores each
 * of its children under the child's name with "_" prepended. It then copies each value into the
 * field of that name by reflection. Fields without a matching element keep their earlier values,
 * and any error is logged and not reported to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
namespace MultiLingual
{
    public class PublicLanguage
    {
        public static string _PETCD;
        public static string _AllSupportedImage;
        public static string _Error;
        public static string _IsSave;
        public static string _InitializationComplete;
        public static string _PreviewFailed;
        public static string _SaveSuccessful;
        public static string _SaveFailed;
        public static string _ApplicationError;
        public static string _OEPOC;
        public static string _Connected;
        public static string _ConnectionFailed;
        public static string _Test;
        public static string _Initializer;
        public static string _ReselectTheTable;
        public static string _UpdateConnectioNode;
        public static string _ReconnectDataSource;
        public static string _CTCDS;
        public static string _ConnectDataSources;
        public static string _ConnectionThread;
        public static string _DataQueryQuccessful;
        public static string _DataQueryFailed;
        public static string _DSCF;
        public static string _Prompt;
        public static string _PageSettings;
        public static string _Preview;
        public static string _PictureEncryption;
        public static string _FileDoesNotExist;
        public static string _CantLoad;
        /// <summary>
        /// Replaced on each successful lookup; protected so derived classes can read the raw
        /// entries.
        /// </summary>
        protected static Dictionary<string, string> DicLanguage = new Dictionary<string, string>();
        public static void GetXMLValue(string language)
        {
            try
            {
                // Names are cut to two letters except zh-TW: "en-US" becomes "en", "zh-CN" becomes
                // "zh". The file's elements must therefore be named "en", "zh", "zh-TW" and so on.
                if (language != "zh-TW" && language.Length > 2)
                {
                    language = language.Substring(0, 2);
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                string strPath = AppDomain.CurrentDomain.BaseDirectory +"Languge.xml";
                doc.Load(strPath);
                XmlElement root = doc.DocumentElement;
                // The language name is used as an XPath step. With no matching element,
                // SelectSingleNode returns null and ChildNodes throws, leaving the fields and
                // DicLanguage unchanged.
                XmlNodeList rootNodes = root.SelectSingleNode(language).ChildNodes;
                DicLanguage = new Dictionary<string, string>();

                foreach (XmlNode node1 in rootNodes)
                {
                    // Comment nodes are included under "_#comment". A repeated name, such as two
                    // comments, makes Add throw before any field is set.
                    DicLanguage.Add("_" + node1.Name, node1.InnerText);
                }
                foreach (var item in DicLanguage)
                {
                    Type type = typeof(PublicLanguage);
                    try
                    {
                        // Each element name prefixed with "_" is matched to a public static field
                        // of the same name. Entries with no matching field are skipped.
                        type.GetFields().FirstOrDefault(f => f.Name == item.Key)?.SetValue(null, item.Value);
                    }
                    catch 
                    {}
                }
            }
            catch (Exception e)
            {
                // Only the message is logged, not the stack trace.
                SimpleLog.Log(e.Message);
            }
        }
    }
}
