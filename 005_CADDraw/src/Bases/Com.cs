/*
 * Reaches the running AutoCAD session through late-bound COM reflection. The properties chain from
 * the application object to its active document and then to that document's Utility object, and
 * GetPoint prompts the user through the end of that chain. Each property redoes its reflection on
 * every access, so nothing is cached between calls. User32 imports for window messages and window
 * enabling sit alongside a generic swap and a byte-length-prefixed string writer for BinaryWriter.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using System;
using System.IO;
using System.Text;

namespace CADDraw.Bases
{
    public static class Com
    {
        /// --------------------------Windows API 函数声明------------------------------
        //Windows API函数-向指定窗体发出一个消息
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /* 函数返回 Int
         *  HWND   hWnd   // handle to destination window 
         *  UINT   Msg    // message 
         *  WPARAM wParam // first message parameter 
         *  LPARAM lParam // second message parameter 
         * */
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// /使指定的窗体变灰色，使其不可用
        /// </summary>
        /// <param name="hWnd">窗体句柄</param>
        /// <param name="bEnable">是否使其可用</param>
        /// <returns>如果窗体原来是不可用的，则返回true，否则返回false</returns>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);
        // ----------------------------------------------------------------------------

        public static IntPtr MainFormHwnd
        {
            get
            {
                // Reads the COM HWND property by name, passes whatever integral value comes back
                // through Convert.ToInt64, and wraps it as an IntPtr that the User32 imports above
                // accept.
                return new IntPtr(Convert.ToInt64(Application.AcadApplication.GetType().InvokeMember
                  ("HWND", System.Reflection.BindingFlags.GetProperty, null, Application.AcadApplication, null)));
            }
        }

        public static object ActiveDocument
        {
            get
            {
                // The result is an untyped COM object, so its members are also reached by
                // reflection, as Utility does below.
                return Application.AcadApplication.GetType().InvokeMember
                    ("ActiveDocument", System.Reflection.BindingFlags.GetProperty, null, Application.AcadApplication, null);
            }
        }

        /// <summary>
        /// Utility 访问接口
        /// </summary>
        public static object Utility
        {
            get
            {
                object doc = ActiveDocument;
                // With no active document the chain stops here instead of reflecting on null.
                if (doc == null)
                {
                    return null;
                }
                else
                {
                    return doc.GetType().InvokeMember
              ("Utility", System.Reflection.BindingFlags.GetProperty, null, doc, null);
                }
            }
        }
        /// <summary>
        /// 获取点
        /// </summary>
        public static Point2d? GetPoint(string txt, Point2d? ptStart = null)
        {
            // Any failure inside becomes a null return. This includes a null Utility when no
            // document is open and any exception from the COM GetPoint call.
            try
            {
                double[] result;
                if (ptStart != null)
                {
                    var p = (Point2d)ptStart;
                    // The base point goes to COM as a three-element array with Z set to 0,
                    // followed by the prompt text.
                    result = (double[])Utility.GetType().InvokeMember
                       ("GetPoint", System.Reflection.BindingFlags.InvokeMethod, null, Utility,
                       new object[] { new double[] { p.X, p.Y, 0 }, txt });
                }
                else
                {
                    // Missing.Value fills the optional base-point argument, so COM sees only the
                    // prompt.
                    result = (double[])Utility.GetType().InvokeMember
                       ("GetPoint", System.Reflection.BindingFlags.InvokeMethod, null, Utility,
                       new object[] { System.Reflection.Missing.Value, txt });
                }

                if (result == null)
                {
                    return null;
                }
                else
                {
                    // Only X and Y are kept: a returned {10, 20, 5} becomes Point2d(10, 20).
                    return new Point2d(result[0], result[1]);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 交换
        /// </summary>
        public static void Swap<T>(ref T a, ref T b)
        {
            T tem = a;
            a = b;
            b = tem;
        }

        /// <summary>
        /// 增加文本写入 与Readtext 相对应
        /// </summary>
        public static void WriteText(this BinaryWriter f, string text, Encoding encoding)
        {
            // Null and empty text both write a lone zero prefix, so a reader cannot tell them
            // apart.
            if (string.IsNullOrEmpty(text))
            {
                f.Write((UInt16)0);
            }
            else
            {
                byte[] buf = encoding.GetBytes(text);
                // The prefix counts encoded bytes, not characters: in UTF-8 "ab" writes 2 and then
                // two bytes.
                f.Write((UInt16)buf.Length);
                f.Write(buf);
            }
        }
    }
}
