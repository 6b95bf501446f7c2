using System;
using System.Collections.Generic;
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
            // Gives up after 30 seconds by failing the test.
            var until = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "Timed out waiting for the plug-in.");
                // Runs the messages queued on this thread, which the test itself holds, so the
                // plug-in's UI work can go on.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            // Disposed controls under the same name are skipped. Exactly one live control must
            // match, or Single throws.
            return (T)root.Controls.Find(name, true).Single(control => !control.IsDisposed);
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>
        /// Clicks the button and answers the message boxes it shows, each with the first of its buttons named in answers,
        /// until as many boxes as there are answers were answered; gives the captions of the boxes.
        /// </summary>
        public static List<string> ClickAndAnswer(Control root, string name, params string[] answers)
        {
            var captions = new List<string>();
            // A Forms timer ticks on the UI thread, so it still fires inside a message box's modal
            // loop, which holds up Click until the box closes.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        captions.Add(form.Text);
                        // "&" mnemonic marks are dropped before comparing. First throws when no
                        // button text is among the answers.
                        form.Controls.OfType<Button>().First(button => answers.Contains(button.Text.Replace("&", string.Empty))).PerformClick();
                    }
                };
                timer.Start();
                Click(root, name);
                WaitFor(() => captions.Count == answers.Length);
            }

            return captions;
        }
    }
}
