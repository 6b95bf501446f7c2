using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WelleRix.Plugins.LabTech.Tests
{
    /// <summary>
    /// Drives the plug-in's controls as a user would, pumping the UI thread's messages while the plug-in works.
    /// </summary>
    public static class Ui
    {
        public static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "Timed out waiting for the plug-in.");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single(control => !control.IsDisposed);
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>
        /// Clicks the button and answers Yes to the message box it shows.
        /// </summary>
        public static void ClickAndAnswerYes(Control root, string name)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        form.Controls.OfType<Button>().Single(button => button.Text.Replace("&", string.Empty) == "Yes").PerformClick();
                    }
                };
                timer.Start();
                Click(root, name);
            }
        }
    }
}
