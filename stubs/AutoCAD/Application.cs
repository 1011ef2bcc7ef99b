// Stand-in for AutoCAD's Autodesk.AutoCAD.ApplicationServices (+ .Core) and .Windows (acmgd/accoremgd): one process-wide
// document manager with in-memory documents, system variables, dialogs shown as plain WinForms, and the
// SendStringToExecute queue that the host runs after the current command.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A top-level window; its native handle is created on first use (needs a display).</summary>
    public class Window
    {
        private NativeWindow native;
        public enum State { Normal = 0, Minimized = 1, Maximized = 2 }
        public IntPtr Handle
        {
            get
            {
                if (native == null) { native = new NativeWindow(); native.CreateHandle(new CreateParams { Caption = "AutoCAD stand-in" }); }
                return native.Handle;
            }
        }
        public State WindowState { get; set; } = State.Maximized;
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class DocumentLock : IDisposable
    {
        private readonly Document doc;
        internal DocumentLock(Document doc) { this.doc = doc; doc.Locks++; }
        public void Dispose() { if (doc.Locks > 0) doc.Locks--; }
    }

    public sealed class Document
    {
        internal int Locks;
        internal Document(string name, Database db)
        {
            Name = name; Database = db; Editor = new Editor(this);
        }
        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;
        public Window Window { get; } = new Window();
        public bool IsLocked => Locks > 0;
        public DocumentLock LockDocument() => new DocumentLock(this);
        /// <summary>Stand-in only: input queued by SendStringToExecute, run by the host after the current command.</summary>
        public Queue<string> PendingInput { get; } = new Queue<string>();
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => PendingInput.Enqueue(command);
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document d) { Document = d; }
        public Document Document { get; }
    }

    public sealed class DocumentCollection
    {
        private readonly List<Document> docs = new List<Document>();
        private Document active;
        public event EventHandler<DocumentCollectionEventArgs> DocumentActivated;
        public Document MdiActiveDocument
        {
            get => active;
            set
            {
                active = value;
                HostApplicationServices.WorkingDatabase = value?.Database;
                if (value != null) DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value));
            }
        }
        public int Count => docs.Count;
        /// <summary>False while a command runs (the host holds the active document's lock then), true otherwise.</summary>
        public bool IsApplicationContext => active == null || !active.IsLocked;
        /// <summary>A new empty drawing, made the active document.</summary>
        public Document Add(string name)
        {
            var d = new Document(name, new Database(true, false));
            docs.Add(d);
            MdiActiveDocument = d;
            return d;
        }
    }

    /// <summary>Late-bound COM surface (AcadApplication) with the two properties callers read.</summary>
    public sealed class AcadApplicationObject
    {
        public long HWND => Core.Application.MainWindow.Handle.ToInt64();
        public object ActiveDocument => Core.Application.DocumentManager.MdiActiveDocument?.GetAcadDocument();
    }

    /// <summary>The menu groups of the COM surface: none are loaded in the stand-in.</summary>
    public sealed class AcadMenuGroups : List<string> { }

    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
        public static Window MainWindow => Core.Application.MainWindow;
        public static Window NonInPlaceMainWindow => Core.Application.MainWindow;
        public static event EventHandler Idle { add => Core.Application.Idle += value; remove => Core.Application.Idle -= value; }
        public static object AcadApplication { get; } = new AcadApplicationObject();
        public static object MenuGroups { get; } = new AcadMenuGroups();
        public static object GetSystemVariable(string name) => Core.Application.GetSystemVariable(name);
        public static void SetSystemVariable(string name, object value) => Core.Application.SetSystemVariable(name, value);
        public static DialogResult ShowModalDialog(Form form) => form.ShowDialog();
        public static DialogResult ShowModalDialog(IWin32Window owner, Form form, bool persist) => form.ShowDialog(owner);
        public static void ShowModelessDialog(Form form) => form.Show();
        public static void ShowModelessDialog(IWin32Window owner, Form form, bool persist) => form.Show(owner);
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static Window MainWindow { get; } = new Window();
        /// <summary>Raised when AutoCAD waits for input (the stand-in's host raises it after loading and after each command).</summary>
        public static event EventHandler Idle;
        /// <summary>Stand-in only: raises Idle, as AutoCAD does once it has nothing to do.</summary>
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);

        // Known variables with AutoCAD's defaults; CLAYER and CTAB come from the active drawing.
        private static readonly Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "CMDECHO", (short)1 }, { "FILEDIA", (short)1 }, { "OSMODE", (short)4133 }, { "PICKFIRST", (short)1 },
            { "CVPORT", (short)2 }, { "DIMSCALE", 1.0 }, { "TEXTSIZE", 2.5 }, { "BACKGROUNDPLOT", (short)2 }, { "EXPERT", (short)0 },
        };

        public static object GetSystemVariable(string name)
        {
            var db = DocumentManager.MdiActiveDocument?.Database;
            if (string.Equals(name, "CTAB", StringComparison.OrdinalIgnoreCase) && db != null) return db.TileMode ? "Model" : "Layout1";
            if (string.Equals(name, "CLAYER", StringComparison.OrdinalIgnoreCase) && db != null) return ((LayerTableRecord)db.Clayer.GetObject(OpenMode.ForRead)).Name;
            if (vars.TryGetValue(name, out object v)) return v;
            throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
        }

        public static void SetSystemVariable(string name, object value)
        {
            if (!vars.ContainsKey(name)) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
            vars[name] = value;
        }
    }
}
