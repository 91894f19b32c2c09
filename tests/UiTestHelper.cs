using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LabelBackend.Tests
{
    /// <summary>
    /// The test host differs from the program's own start in two ways, which are set right here:
    /// under Mono its AppDomain's base folder has no trailing '/', which the program's paths
    /// expect, and Application.StartupPath is the test host's folder, not the output folder.
    /// </summary>
    static class TestHost
    {
        static TestHost()
        {
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            if (!setup.ApplicationBase.EndsWith("/"))
                setup.ApplicationBase += "/";
            typeof(MultiLingual.Default).GetField("LanguageDefine", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, AppDomain.CurrentDomain.BaseDirectory + "Lang/LanguageDefine.xml");
        }

        public static void Prepare()
        {
        }
    }

    /// <summary>
    /// Finds a form's controls by name and pumps its messages while the connection thread works.
    /// </summary>
    static class UiTestHelper
    {
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (!condition()) throw new Exception("timed out: " + string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => f.Controls.Find("lblStatus", true).FirstOrDefault()?.Text)));
        }

        public static void WaitForStatus(Form form, string status)
        {
            Label lblStatus = Find<Label>(form, "lblStatus");
            WaitFor(() => lblStatus.Text == status);
            Assert.Equal(status, lblStatus.Text);
        }

        /// <summary>
        /// Acts on the modal dialog of type T once it shows.
        /// </summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dialog != null && dialog.Visible)
                {
                    timer.Stop();
                    act(dialog);
                }
            };
            timer.Start();
        }
    }
}
