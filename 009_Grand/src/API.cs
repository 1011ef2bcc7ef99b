using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Grand
{
    /// <summary>
    /// Win32 calls on window handles and files. On Windows the window calls go to user32. Mono's WinForms does not
    /// emulate them (SendMessage is swallowed, others throw EntryPointNotFoundException), so elsewhere each one does the
    /// nearest thing with WinForms for windows of this process: the control found by Control.FromHandle gets the message
    /// through its WndProc (PostMessage via BeginInvoke), its Text, its child list, Form.Activate, ModifierKeys. Windows of
    /// other processes are out of reach there: messages to them are dropped and queries answer empty.
    /// </summary>
    public static class API
    {
        const int GW_HWNDNEXT = 2, GW_CHILD = 5;
        static readonly bool Native = Environment.OSVersion.Platform == PlatformID.Win32NT;
        static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic,
            null, new[] { typeof(Message).MakeByRefType() }, null);

        [DllImport("user32.dll", EntryPoint = "SendMessageW")] static extern IntPtr NSendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "PostMessageW")] static extern bool NPostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")] static extern bool NSetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")] static extern short NGetAsyncKeyState(int vKey);
        [DllImport("user32.dll", EntryPoint = "SetWindowTextW", CharSet = CharSet.Unicode)] static extern bool NSetWindowText(IntPtr hWnd, string text);
        [DllImport("user32.dll", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode)] static extern int NGetWindowText(IntPtr hWnd, StringBuilder text, int max);
        [DllImport("user32.dll", EntryPoint = "GetClassNameW", CharSet = CharSet.Unicode)] static extern int NGetClassName(IntPtr hWnd, StringBuilder text, int max);
        [DllImport("user32.dll", EntryPoint = "GetWindow")] static extern IntPtr NGetWindow(IntPtr hWnd, int cmd);
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessageW", CharSet = CharSet.Unicode)] static extern int NRegisterWindowMessage(string msg);

        [StructLayout(LayoutKind.Sequential)]
        struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        static IntPtr Send(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (Native) return NSendMessage(hWnd, msg, wParam, lParam);
            Control c = Control.FromHandle(hWnd);
            if (c == null || c.IsDisposed) return IntPtr.Zero;
            object[] args = { Message.Create(hWnd, msg, wParam, lParam) };
            MethodInvoker call = () => WndProc.Invoke(c, args);
            if (c.InvokeRequired) c.Invoke(call); else call();
            return ((Message)args[0]).Result;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return Send(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam);
        }

        static readonly Dictionary<string, int> Registered = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The message id for the string: the same string (in any case) gives the same id, another string another.
        /// Off Windows the ids are numbered from 0xC000 in the order the strings first come, within this process.
        /// </summary>
        public static int RegisterWindowMessage(string msg)
        {
            if (Native) return NRegisterWindowMessage(msg);
            lock (Registered)
            {
                int id;
                if (!Registered.TryGetValue(msg, out id)) Registered.Add(msg, id = 0xC000 + Registered.Count);
                return id;
            }
        }

        /// <summary>Queues the message and returns at once; false when there is no such window.</summary>
        public static bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            if (Native) return NPostMessage(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam);
            Control c = Control.FromHandle(hWnd);
            if (c == null || c.IsDisposed || !c.IsHandleCreated) return false;
            object[] args = { Message.Create(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam) };
            c.BeginInvoke((MethodInvoker)(() => WndProc.Invoke(c, args)));
            return true;
        }

        public static bool SetForegroundWindow(int hWnd)
        {
            if (Native) return NSetForegroundWindow((IntPtr)hWnd);
            Control c = Control.FromHandle((IntPtr)hWnd);
            Form f = c == null ? null : c as Form ?? c.FindForm();
            if (f == null) return false;
            f.Activate();
            return true;
        }

        /// <summary>Negative (high bit set) while the key is down. Off Windows only Shift, Ctrl, Alt and the mouse buttons are known.</summary>
        public static short GetAsyncKeyState(int vKey)
        {
            if (Native) return NGetAsyncKeyState(vKey);
            bool down;
            switch ((Keys)vKey)
            {
                case Keys.ShiftKey: case Keys.LShiftKey: case Keys.RShiftKey: down = (Control.ModifierKeys & Keys.Shift) != 0; break;
                case Keys.ControlKey: case Keys.LControlKey: case Keys.RControlKey: down = (Control.ModifierKeys & Keys.Control) != 0; break;
                case Keys.Menu: case Keys.LMenu: case Keys.RMenu: down = (Control.ModifierKeys & Keys.Alt) != 0; break;
                case Keys.LButton: down = (Control.MouseButtons & MouseButtons.Left) != 0; break;
                case Keys.RButton: down = (Control.MouseButtons & MouseButtons.Right) != 0; break;
                case Keys.MButton: down = (Control.MouseButtons & MouseButtons.Middle) != 0; break;
                default: down = false; break;
            }
            return down ? short.MinValue : (short)0;
        }

        public static bool SetWindowText(IntPtr hWnd, string text)
        {
            if (Native) return NSetWindowText(hWnd, text);
            Control c = Control.FromHandle(hWnd);
            if (c == null) return false;
            c.Text = text;
            return true;
        }

        public static string GetWindowText(IntPtr hWnd)
        {
            if (Native)
            {
                StringBuilder sb = new StringBuilder(512);
                NGetWindowText(hWnd, sb, sb.Capacity);
                return sb.ToString();
            }
            Control c = Control.FromHandle(hWnd);
            return c == null ? "" : c.Text;
        }

        /// <summary>The window class name; off Windows the nearest thing, the control's type name.</summary>
        public static string GetClassName(IntPtr hWnd)
        {
            if (Native)
            {
                StringBuilder sb = new StringBuilder(256);
                NGetClassName(hWnd, sb, sb.Capacity);
                return sb.ToString();
            }
            Control c = Control.FromHandle(hWnd);
            return c == null ? "" : c.GetType().Name;
        }

        /// <summary>GW_CHILD (5): the topmost child; GW_HWNDNEXT (2): the next sibling below. Off Windows other commands give Zero.</summary>
        public static IntPtr GetWindow(IntPtr hWnd, int cmd)
        {
            if (Native) return NGetWindow(hWnd, cmd);
            Control c = Control.FromHandle(hWnd);
            if (c == null) return IntPtr.Zero;
            if (cmd == GW_CHILD) return c.Controls.Count > 0 ? c.Controls[0].Handle : IntPtr.Zero;
            if (cmd == GW_HWNDNEXT && c.Parent != null)
            {
                int i = c.Parent.Controls.GetChildIndex(c) + 1;
                return i < c.Parent.Controls.Count ? c.Parent.Controls[i].Handle : IntPtr.Zero;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Sends data with message msg, lParam pointing at a COPYDATASTRUCT whose text is sender + '\0' + data (UTF-16);
        /// the memory is freed when the receiver returns, so it must copy (ReceiveData does).
        /// </summary>
        public static IntPtr SendData(IntPtr hWnd, string data, string sender, int msg)
        {
            string text = (sender ?? "") + "\0" + (data ?? "");
            COPYDATASTRUCT cds = new COPYDATASTRUCT { cbData = text.Length * 2, lpData = Marshal.StringToHGlobalUni(text) };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            try
            {
                Marshal.StructureToPtr(cds, p, false);
                return Send(hWnd, msg, IntPtr.Zero, p);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
                Marshal.FreeHGlobal(cds.lpData);
            }
        }

        /// <summary>The data string SendData packed at lParam; null when lParam is zero or sender is given and differs.</summary>
        public static object ReceiveData(string sender, IntPtr lParam)
        {
            if (lParam == IntPtr.Zero) return null;
            COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
            string text = Marshal.PtrToStringUni(cds.lpData, cds.cbData / 2);
            int cut = text.IndexOf('\0');
            string from = cut < 0 ? "" : text.Substring(0, cut);
            if (!string.IsNullOrEmpty(sender) && sender != from) return null;
            return text.Substring(cut + 1);
        }

        /// <summary>True when another process holds the file open (it cannot be opened for exclusive use).</summary>
        public static bool FileOccupy(string path)
        {
            if (!File.Exists(path)) return false;
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None)) return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>Renames the file oldPath to newPath (the caller passes the new name first); false when that fails.</summary>
        public static bool ReNameFile(string newPath, string oldPath)
        {
            try
            {
                File.Move(oldPath, newPath);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static bool DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
