using System;
using System.Windows.Forms;
using DataSourceManager.UI;
using MultiLingual;

namespace Example
{
    /// <summary>
    /// A caller's part: load the default language, then show the data-source dialog.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            string lang = Default.ReadDefaultLanguage();
            Localization.Load(lang);
            PublicLanguage.GetXMLValue(lang);
            Application.Run(new FrmSelect());
        }
    }
}
