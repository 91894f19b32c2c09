/*
 * Loads application settings and language choices from Lang/LanguageDefine.xml in the startup
 * folder. The static fields start with built-in values until ReadDefault replaces them with the
 * values under /Language/Default. The default language is read and written through XmlHelper at a
 * single path, and GetLanguageList collects the item texts for one language area. Every member
 * uses the same file, so its layout ties them together.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
namespace MultiLingual
{
    public class Default
    {
        public static string CustomerCode = "PTT-00AH";                
        public static string Suffix = ".tprt";
        public static string Brand = "Prt";            
        public static string VersionNumber = "V1.01.06";
        public static bool Updates = true;        
        public static bool RFID = false;
        /// <summary>
        /// Built once when the class initializes, from the executable's startup folder; each method
        /// here reads or writes this file.
        /// </summary>
        private static string LanguageDefine = Application.StartupPath + "/Lang/LanguageDefine.xml";


        /// <summary>
        /// The "//" step matches a DefaultLanguage element at any depth below Language.
        /// </summary>
        private const string DefaultLanguage = "/Language//DefaultLanguage";
        public static string _DefaultLanguage;
        public static string ReadDefaultLanguage()
        {
            string defaultLanguage = XmlHelper<object>.Read(LanguageDefine,DefaultLanguage, "");
            // An empty result, such as a blank element, falls back to zh-CN.
            if (defaultLanguage.Length == 0)
            {
                defaultLanguage = "zh-CN";
            }
            return defaultLanguage;
        }
        public static void WriteDefaultLanguage(string lang)
        {
            XmlHelper<object>.Update(LanguageDefine,DefaultLanguage, "", lang);
        }
       

        public static IList GetLanguageList(string lang)
        {
            IList Itemlist = new ArrayList();
            XmlTextReader reader = new XmlTextReader(LanguageDefine);
            // Both resolvers are null, so external resources referenced by the file are not
            // fetched while it loads.
            reader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(reader);
            }
            finally
            {
                // Runs even when Load throws, so the file handle is released either way.
                reader.Close();
            }
            XmlNode root = doc.DocumentElement;
            // Selects the Item elements of the Area whose Language child equals lang; for lang
            // "en" it returns each Item's text from the Area holding <Language>en</Language>. An
            // unmatched lang gives an empty list.
            XmlNodeList rootNodes = root.SelectNodes("/Language/List/Area[Language='" + lang + "']/List/Item");
            foreach (XmlNode node in rootNodes)
            {

                Itemlist.Add(node.InnerText);
            }
            return Itemlist;
        }

        public static void ReadDefault()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(LanguageDefine);
            // Every element must exist: a missing one makes SelectSingleNode return null and
            // InnerText throw, with the fields before it already overwritten.
            CustomerCode = doc.SelectSingleNode("/Language/Default//CustomerCode").InnerText;
            Suffix = doc.SelectSingleNode("/Language/Default//Suffix").InnerText;
            Brand = doc.SelectSingleNode("/Language/Default//Brand").InnerText;
            VersionNumber = doc.SelectSingleNode("/Language/Default//VersionNumber").InnerText;
            // Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException
            // for other text.
            Updates = Convert.ToBoolean(doc.SelectSingleNode("/Language/Default//Updates").InnerText);
            RFID = Convert.ToBoolean(doc.SelectSingleNode("/Language/Default//RFID").InnerText);
        }
    }
}
