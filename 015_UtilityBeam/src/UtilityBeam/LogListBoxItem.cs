/*
 * Pairs a log entry with an optional view model and shows the model's text when one is set,
 * otherwise the entry's. ToString returns that text, and Dispose drops only the model, so later
 * text falls back to the entry.
 */
using System;
using System.Windows.Forms;
using Snowe;
using App.Logging.Model;

namespace UtilityBeam
{
    public class LogListBoxItem : IDisposable
    {
        UtilityViewBase model;
        LogEntry logEntry;

        public string Text
        {
            get
            {
                // A null model with a null log entry makes this throw, so at least one must be
                // set.
                if (model == null)
                    return logEntry.ToString();
                else
                    return model.ToString();
            }
        }
        public UtilityViewBase GarvoriaModel
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        internal LogEntry GetLogEntry()
        {
            return logEntry;
        }
        internal void SetLogEntry(LogEntry value)
        {
            logEntry = value;
        }

        internal LogListBoxItem(UtilityViewBase m, LogEntry info)
        {
            model = m;
            logEntry = info;
        }

        public override string ToString()
        {
            return Text;
        }


        public void Dispose()
        {
            model = null;
        }
    }
}
