/*
 * Loads Lang/{lang}.xml into four static dictionaries and applies them to WinForms forms,
 * controls, menus and tool strips. Keys have the form "prefix.name": when parsing, the prefix is
 * the nearest preceding section element, and when applying, it is a form name or a menu or tool
 * strip Tag. Load must succeed before the Refresh methods change anything, because until then
 * every lookup misses and text stays as designed. No method here fills Global.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
namespace MultiLingual
{
    public class Localization
    {
        /// <summary>
        /// After a successful parse this holds the file's language attribute rather than the
        /// requested name. For example, Load("en") with language="en-US" leaves "en-US", so a later
        /// Load("en") reloads. A missing attribute leaves null.
        /// </summary>
        public static string Lang{ get; private set;}
        public static bool HasLang { get; set; }
        private static Dictionary<string, string> menu = new Dictionary<string, string>();
        private static Dictionary<string, string> toolbar = new Dictionary<string, string>();
        private static Dictionary<string, string> dialog = new Dictionary<string, string>();
        private static Dictionary<string, string> formlang = new Dictionary<string, string>();
        private static Dictionary<string, string> global = new Dictionary<string, string>();

        public const string ItemSeparator = ".";
        
        public static void AddForm(string formName)
        {
        }

        /// <summary>
        /// Returns true without reloading when the same language is already active. Lang is set
        /// before parsing and cleared when the load fails, so a failed load is tried again.
        /// </summary>
        public static bool Load(string lang)
        {
            // string.Equals is a case-sensitive ordinal comparison, so "en-us" and "en-US" count
            // as different languages.
            if (Lang != null && Lang.Equals(lang)) return true;

            bool bFlag = false;          
            string path = string.Format("Lang/{0}.xml", lang);
            Lang = lang;
            // Global is never cleared here, so its contents persist across language changes.
            menu.Clear();
            toolbar.Clear();
            dialog.Clear();
            formlang.Clear();
            try
            {
                // readLanguage turns its own errors into false; anything that still escapes is
                // logged and rethrown with Lang left set.
                bFlag = readLanguage(path);
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex);
                throw;
            }
            if (!bFlag)
                Lang = null;
            return bFlag;
        }

        private static bool readLanguage(string path)
        {
            XmlReader reader;
            try
            {
                // A file that cannot be opened is logged and reported as false rather than thrown.
                reader = XmlReader.Create(path);
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex);
                return false;
            }

            try
            {
                reader.ReadToFollowing("Resource");
                Lang = reader.GetAttribute("language");

                // The sections are read forward-only in this order, Menu first. A file that lists
                // Form before Toolbar makes the later ReadToFollowing calls miss their sections.
                parseXml(reader, "Menu", menu);
                parseXml(reader, "Toolbar", toolbar);
                parseXml(reader, "Form", formlang);
                parseXml(reader, "Dialog", dialog);
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex);
                return false;
            }
            finally
            {
                reader.Close();
            }
            return true;
        }

        private static void parseXml(XmlReader reader, string item, Dictionary<string, string> obj)
        {
            // If the section is absent, the reader ends up at end of file and ReadSubtree throws
            // InvalidOperationException, which readLanguage turns into false.
            reader.ReadToFollowing(item);
            XmlReader subtree = reader.ReadSubtree();
            string currentitem = "";
            // The first Read lands on the section element itself. For <Menu><File><Item key="Open"
            // value="Open..."/></File></Menu> this gives "File.Open"; an Item directly under Menu
            // gets "Menu.Open". A repeated key makes Add throw, failing the whole load.
            while (subtree.Read())
            {
                if (subtree.NodeType == XmlNodeType.Element)
                {
                    if (subtree.Name == "Item")
                        obj.Add(currentitem + ItemSeparator + subtree.GetAttribute("key"),
                            subtree.GetAttribute("value"));
                    else
                        currentitem = subtree.Name;
                }
            }
        }

        /// <summary>
        /// These properties return the live dictionaries, so callers share later clears and any
        /// changes they make.
        /// </summary>
        public static Dictionary<string, string> Menu
        {
            get
            {
                return menu;
            }
        }

        public static Dictionary<string, string> Toolbar
        {
            get
            {
                return toolbar;
            }
        }

        public static Dictionary<string, string> FormLang
        {
            get { return formlang; }
        }

        public static Dictionary<string, string> Dialog
        {
            get { return dialog; }
        }

        public static Dictionary<string, string> Global
        {
            get { return global; }
        }

        public static void RefreshFormLanguage(Form form)
        {
            string value = "";
            // The form's own caption is stored under its name twice, e.g. "MainForm.MainForm".
            if (FormLang.TryGetValue(form.Name + ItemSeparator + form.Name, out value))
                form.Text = value;
            SetControlsLanguage(form, form.Name, FormLang);
        }

        public static void SetControlsLanguage(Control control, string formName, Dictionary<string, string> dict)
        {
            foreach (Control c in control.Controls)
            {
                if (c is TreeView)
                {
                    // Tree nodes are always looked up in FormLang, even when dict is the dialog
                    // dictionary.
                    SetTreeViewLanguage(((TreeView)c).Nodes, formName);
                }
                else
                {
                    string value = "";
                    if (dict.TryGetValue(formName + ItemSeparator + c.Name, out value))
                        c.Text = value;
                }

                // Nested controls still use formName as the prefix, so control names must be
                // unique across the whole form.
                if (c.HasChildren)
                    SetControlsLanguage(c, formName, dict);
            }
        }

        public static void SetTreeViewLanguage(TreeNodeCollection tns, string formName)
        {
            foreach (TreeNode tn in tns)
            {
                string value = "";
                // Nodes are keyed by Tag; a null Tag produces the key "Form." for a form named
                // Form.
                if (FormLang.TryGetValue(formName + ItemSeparator + tn.Tag, out value))
                    tn.Text = value;
                if (tn.Nodes.Count > 0)
                {
                    SetTreeViewLanguage(tn.Nodes, formName);
                }
            }
        }

        public static void RefreshDialogLanguage(Form form)
        {
            string value = "";
            if (dialog.TryGetValue(form.Name + ItemSeparator + form.Name, out value))
                form.Text = value;
            SetControlsLanguage(form, form.Name, dialog);
        }

        /// <summary>
        /// Covers three menu levels, all keyed with the top item's Tag: Tag "Main" with a sub-item
        /// named "mnuOpen" gives "Main.mnuOpen". Deeper levels are not translated. A top-level item
        /// that is not a ToolStripMenuItem throws InvalidCastException.
        /// </summary>
        public static void RefreshMenuLanguage(MenuStrip formmenu)
        {
            foreach (ToolStripMenuItem menu in formmenu.Items)
            {
                string value = "";
                if (Menu.TryGetValue(menu.Tag + ItemSeparator + menu.Name, out value))
                    menu.Text = value;
                foreach (ToolStripItem item in menu.DropDownItems)
                {
                    if (item is ToolStripMenuItem)
                    {
                        string value1 = "";
                        if (Menu.TryGetValue(menu.Tag + ItemSeparator + item.Name, out value1))
                            item.Text = value1;
                        foreach (ToolStripItem item1 in ((ToolStripMenuItem)item).DropDownItems)
                        {
                            if (item1 is ToolStripMenuItem)
                            {
                                string value2 = "";
                                if (Menu.TryGetValue(menu.Tag + ItemSeparator + item1.Name, out value2))
                                    item1.Text = value2;
                            }
                        }
                    }
                }
            }
        }

        public static void RefreshToolbarLanguage(ToolStrip toolbar)
        {
            foreach (ToolStripItem t in toolbar.Items)
            {
                string value = "";
                // The tool strip's Tag is the prefix, and a match sets the tooltip to the same
                // text.
                if (Toolbar.TryGetValue(toolbar.Tag + ItemSeparator + t.Name, out value))
                {
                    t.Text = value;
                    t.ToolTipText = value;
                }
            }
        }

        /// <summary>
        /// Returns an empty string, not null, when the key is absent.
        /// </summary>
        private static string GetText(string key, Dictionary<string, string> dict)
        {
            string text = "";
            string str; 
            if (dict.TryGetValue(key, out str))
                text = str;
            return text;
        }
    }
}
