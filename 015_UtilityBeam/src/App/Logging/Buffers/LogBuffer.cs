/*
 * Collects log entries for one view in insertion order and summarises them. Append adds to the end
 * and Prepend to the front, IsEmpty and GetStatus inspect the list, and GetEntries hands out a
 * copy. The list is only created on the first Append or Prepend, so a fresh buffer holds null and
 * each reader checks for that.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Logging.Buffers
{
    //异常信息
    internal class LogBuffer
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsEmpty()
        {
            return entries == null || entries.Count == 0;
        }

        internal UtilityBeam.UtilityViewBase View;
        private List<App.Logging.Model.LogEntry> entries;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal LogBuffer(UtilityBeam.UtilityViewBase a)
        {
            Startup.Bootstrapper.Initialize();

            View = null;

            View = a;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Append(string a, UtilityBeam.LogType b)
        {
            if (entries == null)
                entries = new List<App.Logging.Model.LogEntry>();
            this.entries.Add(new App.Logging.Model.LogEntry(a, b));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Prepend(string a, UtilityBeam.LogType b)
        {
            if (entries == null)
                entries = new List<App.Logging.Model.LogEntry>();
            // Inserting at index 0 shifts every later entry, so after two Prepend calls the second
            // entry comes first.
            this.entries.Insert(0, new App.Logging.Model.LogEntry(a, b));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<App.Logging.Model.LogEntry> GetEntries()
        {
            // Returns a new list, and since LogEntry is a struct, changes to that list or its
            // items do not reach this buffer.
            return Enumerable.ToList(this.entries);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int GetStatus()
        {
            // 0 means no entries, 1 means at least one Error, and 2 means entries but no Error;
            // for example [Warning, Error] gives 1 and [Warning, Tips] gives 2.
            if (entries == null || entries.Count == 0)
                return 0;
            else if (Enumerable.Count(this.entries, f => f.Level == UtilityBeam.LogType.Error) > 0)
                return 1;
            else
                return 2;
        }
    }
}
