/*
 * Checks the localization layer: the default language kept by Default, the language list and
 * product defaults read from the language definition, and Localization.Load followed by refreshes
 * that replace control texts with entries from a language XML file. Localization state is static
 * and shared across tests. The constructor prepares the host, and Dispose reloads zh-CN so that
 * one test's language cannot reach the next. PublicLanguage status strings are checked on their
 * own, because GetXMLValue fills them separately from Localization.Load.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DataSourceManager.UI;
using MultiLingual;
using Xunit;
using static LabelBackend.Tests.UiTestHelper;

namespace LabelBackend.Tests
{
    public class MultiLingualTests : IDisposable
    {
        public MultiLingualTests()
        {
            TestHost.Prepare();
        }

        public void Dispose()
        {
            // Runs after every test, including the ones that switch to en-US or to the temporary
            // te-ST file, so each test starts from Chinese texts.
            Localization.Load("zh-CN");
        }

        [Fact]
        public void DefaultLanguageIsWrittenAndReadBack()
        {
            // The stored default is expected to be zh-CN before the test changes it.
            Assert.Equal("zh-CN", Default.ReadDefaultLanguage());
            try
            {
                Default.WriteDefaultLanguage("en-US");
                Assert.Equal("en-US", Default.ReadDefaultLanguage());
            }
            finally
            {
                // Restored in finally so that a failed assert still leaves zh-CN as the stored
                // default for later tests and runs.
                Default.WriteDefaultLanguage("zh-CN");
            }
        }

        [Fact]
        public void LanguageListAndProductDefaultsComeFromLanguageDefine()
        {
            // The argument picks the language the names are written in, so en-US yields English
            // display names; an unknown code yields an empty list rather than an error.
            Assert.Equal(new object[] { "Simplified Chinese", "English" }, Default.GetLanguageList("en-US"));
            Assert.Empty(Default.GetLanguageList("xx-XX"));
            // The fields are blanked first, so the following asserts can only pass if ReadDefault
            // actually refills them from the definition.
            Default.CustomerCode = Default.Brand = "";
            Default.Updates = false;
            Default.ReadDefault();
            Assert.Equal("PTT-00AH", Default.CustomerCode);
            Assert.Equal("Prt", Default.Brand);
            Assert.True(Default.Updates);
            Assert.False(Default.RFID);
        }

        [Fact]
        public void LoadedLanguageTranslatesTheDialog()
        {
            // Load returns true for a known language, and a FrmSelect created afterwards already
            // shows that language's texts when it is constructed.
            Assert.True(Localization.Load("en-US"));
            using (FrmSelect form = new FrmSelect())
            {
                Assert.Equal("Select data source", form.Text);
                Assert.Equal("Reconnect", Find<Button>(form, "BtnReConn").Text);
            }
            Assert.True(Localization.Load("zh-CN"));
            using (FrmSelect form = new FrmSelect())
                Assert.Equal("重新连接", Find<Button>(form, "BtnReConn").Text);
        }

        [Fact]
        public void LoadedLanguageTranslatesAFormItsTreeAToolbarAndAMenu()
        {
            // The path is relative to the current directory. Menu and Toolbar entries are grouped
            // by a Tag value (Main), and Form entries are grouped by the form's Name, with items
            // keyed by control Name or tree node Tag.
            File.WriteAllText("Lang/te-ST.xml",
                "<Resource language=\"te-ST\"><Menu><Main><Item key=\"mnuFile\" value=\"File it\" /></Main></Menu><Toolbar><Main><Item key=\"tsbOpen\" value=\"Open it\" /></Main></Toolbar>" +
                "<Form><FrmMain><Item key=\"FrmMain\" value=\"Main\" /><Item key=\"btnGo\" value=\"Go\" /><Item key=\"Root\" value=\"Everything\" /></FrmMain></Form>" +
                "<Dialog /></Resource>");
            try
            {
                Assert.True(Localization.Load("te-ST"));
                Form form = new Form { Name = "FrmMain" };
                Panel panel = new Panel();
                panel.Controls.Add(new Button { Name = "btnGo", Text = "go" });
                TreeView tree = new TreeView();
                // The node is matched by its Tag, not by its text, which is what turns "root" into
                // "Everything".
                tree.Nodes.Add(new TreeNode("root") { Tag = "Root" });
                form.Controls.Add(panel);
                form.Controls.Add(tree);
                ToolStrip toolbar = new ToolStrip { Tag = "Main" };
                toolbar.Items.Add(new ToolStripButton { Name = "tsbOpen", Text = "open" });
                MenuStrip menu = new MenuStrip();
                menu.Items.Add(new ToolStripMenuItem { Name = "mnuFile", Text = "file", Tag = "Main" });

                // The button sits inside a panel, so a passing assert on btnGo shows that the form
                // refresh walks nested controls.
                Localization.RefreshFormLanguage(form);
                Localization.RefreshToolbarLanguage(toolbar);
                Localization.RefreshMenuLanguage(menu);

                Assert.Equal("Main", form.Text);
                Assert.Equal("Go", Find<Button>(form, "btnGo").Text);
                Assert.Equal("Everything", tree.Nodes[0].Text);
                // For toolbar items the translation goes into ToolTipText, and the visible Text
                // keeps its own value.
                Assert.Equal("Open it", toolbar.Items[0].ToolTipText);
                Assert.Equal("File it", menu.Items[0].Text);
            }
            finally
            {
                // Removes the temporary language file even when an assert fails.
                File.Delete("Lang/te-ST.xml");
            }
        }

        [Fact]
        public void AnUnknownLanguageLeavesTheTextsAsTheyWere()
        {
            Localization.Load("zh-CN");
            // A failed load returns false, and the form built next shows the English "Reconnect",
            // not the Chinese text loaded just before.
            Assert.False(Localization.Load("xx-XX"));
            using (FrmSelect form = new FrmSelect())
                Assert.Equal("Reconnect", Find<Button>(form, "BtnReConn").Text);
        }

        [Fact]
        public void StatusStringsFollowTheLanguage()
        {
            // Each call overwrites the static status fields, so the second call replaces the
            // Chinese values checked here.
            PublicLanguage.GetXMLValue("zh-CN");
            Assert.Equal("数据源连接失败", PublicLanguage._DSCF);
            Assert.Equal("请重新选择数据源", PublicLanguage._CTCDS);
            PublicLanguage.GetXMLValue("en-US");
            Assert.Equal("Data source connection failed", PublicLanguage._DSCF);
        }
    }
}
