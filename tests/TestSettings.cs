// WinForms windows and the AutoCAD stand-in's one active drawing are shared by the whole process:
// the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A copy of the open windows. A command's own thread may open or close a window while the list is read
/// ("Collection was modified"); the read is then taken again.</summary>
static class OpenWindows
{
    public static System.Collections.Generic.List<System.Windows.Forms.Form> All()
    {
        for (int i = 0; ; i++)
            try { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<System.Windows.Forms.Form>(System.Windows.Forms.Application.OpenForms)); }
            catch (System.InvalidOperationException) when (i < 100) { }
    }

    /// <summary>A timer that hands every open modal window to answer each interval ms, until it is disposed.</summary>
    public static System.IDisposable Answering(System.Action<System.Windows.Forms.Form> answer, int interval = 20)
    {
        var t = new System.Windows.Forms.Timer { Interval = interval };
        t.Tick += (s, e) => { foreach (var m in All()) if (m.Modal) answer(m); };
        t.Start();
        return t;
    }
}
