/*
 * Writes trace lines to the Windows event log under the source named in Globals: plain messages as
 * Information entries, and exception traces as Error entries.
 */
using System;
using System.Diagnostics;
using WelleRix.Plugins.LabTech.ConnectWise;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;

namespace WelleRix.Plugins.LabTech.Providers
{
    public class LogProvider : ILogProvider
    {
        public void Trace(string methodName, string message)
        {
            this.Write(string.Format("{0}: {1}", methodName, message), EventLogEntryType.Information);
        }

        public void Trace(Exception ex, string methodName, string message = null)
        {
            // The message and the exception text are split by a newline, e.g. "Load: timed out"
            // followed by the exception's ToString; a null message leaves just "Load: " before the
            // newline.
            this.Write(string.Format("{0}: {1}{2}{3}", methodName, message, Environment.NewLine, ex), EventLogEntryType.Error);
        }

        private void Write(string entry, EventLogEntryType entryType)
        {
            try
            {
                // The source is registered under the Globals log name before its first entry is
                // written.
                if (!EventLog.SourceExists(Globals.EventLogSource))
                {
                    EventLog.CreateEventSource(Globals.EventLogSource, Globals.EventLogName);
                }

                EventLog.WriteEntry(Globals.EventLogSource, entry, entryType);
            }
            catch (Exception)
            {
                // Logging never stops the plug-in: an event log that can't be written is passed over.
            }
        }
    }
}
