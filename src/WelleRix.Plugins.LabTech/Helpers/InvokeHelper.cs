/*
 * Runs an action on the thread that owns a control: directly when already on it, otherwise through
 * Invoke when synchronous is true and BeginInvoke when it is false; a null or disposed control
 * means the action is skipped.
 */
using System;
using System.Windows.Forms;

namespace WelleRix.Plugins.LabTech.Helpers
{
    public static class InvokeHelper
    {
        public static void SafeInvoke(Control control, Action action, bool synchronous = false)
        {
            if (control == null || control.IsDisposed)
            {
                return;
            }

            if (!control.InvokeRequired)
            {
                action();
            }
            else if (synchronous)
            {
                control.Invoke(action);
            }
            else
            {
                control.BeginInvoke(action);
            }
        }
    }
}
