/*
 * Gathers messages into a current LogBuffer and keeps committed buffers in a list that one error
 * window displays. A caller starts a buffer for a view with StartBuffer, or lets AddMessage or
 * AddErrors create one. It then adds entries and calls CommitBuffer, which keeps the buffer only
 * if it has entries, before calling ShowErrors. The window field is static, so every LogReporter
 * shares the same window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Logging.Reporting
{
    internal class LogReporter
    {
        internal List<App.Logging.Buffers.LogBuffer> Buffers;
        private static UtilityBeam.errorMsg errorWindow;
        private App.Logging.Buffers.LogBuffer currentBuffer;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal LogReporter()
        {
            Startup.Bootstrapper.Initialize();

            Buffers = null;
            currentBuffer = null;
            Buffers = new List<App.Logging.Buffers.LogBuffer>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal App.Logging.Buffers.LogBuffer GetBufferForView(UtilityBeam.RooGarvoria a)
        {
            // Only the most recently committed buffer is compared, so an earlier buffer for the
            // same view is never returned.
            if (Buffers == null || Buffers.Count == 0)
                return null;
            else if (Enumerable.Last<App.Logging.Buffers.LogBuffer>(this.Buffers).View.Equals(a))
                return Enumerable.Last<App.Logging.Buffers.LogBuffer>(this.Buffers);
            else
                return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void StartBuffer(UtilityBeam.UtilityViewBase a)
        {
            // Replaces any current buffer; entries in it that were not committed are no longer
            // reachable from this reporter.
            currentBuffer = new App.Logging.Buffers.LogBuffer(a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddWarning(string a, UtilityBeam.LogType b = UtilityBeam.LogType.Warning)
        {
            // Without a prior StartBuffer, AddMessage or AddErrors call, the warning is dropped.
            if(currentBuffer==null)
            {
                return;
            }
            currentBuffer.Append(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddMessage(string a, UtilityBeam.UtilityViewBase b, UtilityBeam.LogType c = UtilityBeam.LogType.Warning)
        {
            // The view b is used only when a buffer has to be created; an existing buffer keeps
            // its own view.
            if (currentBuffer == null)
                currentBuffer = new App.Logging.Buffers.LogBuffer(b);
            currentBuffer.Append(a, c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddErrors(string a, UtilityBeam.UtilityViewBase b, string c)
        {
            if (currentBuffer == null)
                currentBuffer = new App.Logging.Buffers.LogBuffer(b);
            // Prepending c before a puts a first and c second, ahead of older entries: with [w] in
            // the buffer, AddErrors("A", v, "C") gives [A, C, w].
            currentBuffer.Prepend(c, UtilityBeam.LogType.Error);
            currentBuffer.Prepend(a, UtilityBeam.LogType.Error);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CommitBuffer()
        {
            // currentBuffer is not cleared here, so entries added afterwards still land in the
            // buffer just committed.
            if (currentBuffer != null && !currentBuffer.IsEmpty())
                (Buffers ?? (Buffers = new List<App.Logging.Buffers.LogBuffer>())).Add(currentBuffer);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ShowErrors(bool a = false)
        {
            // With the ShowSet setting off, committed buffers are discarded instead of shown, and
            // CommitBuffer recreates the list later.
            if (!UtilityBeam.Properties.Settings.Default.ShowSet)
            {
                Buffers = null; return;
            }
            if (this.Buffers == null || this.Buffers.Count == 0)
                return;

            if (errorWindow == null || errorWindow.IsDisposed)
            {
                errorWindow = new UtilityBeam.errorMsg();
            }

            // The window receives this reporter itself together with the flag a.
            errorWindow.LoadLog(StringResources.StringTable.GetString2(38302), this, a);

            errorWindow.Show();
        }
    }
}
