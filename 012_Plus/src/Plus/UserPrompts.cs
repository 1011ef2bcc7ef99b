/*
 * Collects helpers for the host application: Win32 window-message imports, late-bound COM
 * properties for the main window handle, the active document and its utility object, a point
 * prompt, a generic swap and a length-prefixed string writer. The late-bound member names come
 * from Resources.StringTable. Utility is read through ActiveDocument, which is read from the
 * application object.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Plus
{
  public static class UserPrompts
  {
    [DllImport( "User32.dll" )]
    public static extern int PostMessage( IntPtr hWnd, int Msg, int wParam, int lParam );

    [DllImport( "User32.dll" )]
    public static extern int SendMessage( IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam );

    [DllImport( "User32.dll" )]
    public static extern bool EnableWindow( IntPtr hWnd, bool bEnable );

    public static IntPtr MainFormHwnd
    {
      get
      {
        // LateGet returns the handle boxed as a long, so it is unboxed before the IntPtr is built.
        var hwnd = (long) NewLateBinding.LateGet( Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication, null,
                                                  Resources.StringTable.Get( 8888 ), new object[0], null, null, null );
        return new IntPtr( hwnd );
      }
    }

    public static object ActiveDocument
    {
      get
      {
        return NewLateBinding.LateGet( Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication, null,
                                       Resources.StringTable.Get( 8900 ), new object[0], null, null, null );
      }
    }

    public static object Utility
    {
      get
      {
        var activeDocument = ActiveDocument;
        // A null document gives null instead of a late-bound call on it.
        if (activeDocument == null)
          return null;
        return NewLateBinding.LateGet( activeDocument, null, Resources.StringTable.Get( 8932 ), new object[0], null, null, null );
      }
    }

    public static Point2d? GetPoint(string txt, Point2d? ptStart = null)
    {
      try
      {
        // Resets the Visual Basic error state before the late-bound calls.
        ProjectData.ClearProjectError();
        object[] Hargs;
        bool[] HcopyBack;
        double[] point;
        if (ptStart.HasValue)
        {
          // The base point is passed as a three-element array with Z left at 0, and both arguments
          // are marked for copy-back.
          double[] doubleArray1 = new double[3];
          var start = ptStart.Value;
          doubleArray1[0] =
            start.X;
          doubleArray1[1] =
            start.Y;
          double[] Hre =
            doubleArray1;
          var HobjArray1 = new object[2];
          HobjArray1[0] = Hre;
          HobjArray1[1] = txt;
          Hargs = HobjArray1;
          var HboolArray1 = new bool[2];
          HboolArray1[0] = true;
          HboolArray1[1] = true;
          HcopyBack = HboolArray1;
          var result =
            RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(Utility, null, Resources.StringTable.Get(8950),
              Hargs, null,  null, HcopyBack));
          point = (double[]) result;
        }
        else
        {
          var HobjArray2 = new object[2];
          // Missing.Value leaves the first argument out of the call, and only the prompt text is
          // marked for copy-back.
          HobjArray2[0] = Missing.Value;
          HobjArray2[1] = txt;
          Hargs = HobjArray2;
          var HboolArray2 = new bool[2];
          HboolArray2[1] = true;
          HcopyBack = HboolArray2;
          var result =
            RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(Utility, null, Resources.StringTable.Get(8970),
              Hargs, null,  null, HcopyBack));
          point = (double[]) result;
        }

        if (point == null)
          return null;
        return new Point2d(point[0], point[1]);
      }
      catch
      {
        // Any failure in the late-bound calls, or a result that isn't a double array, returns
        // null, the same as a null result.
        return null;
      }
    }

    public static void Swap<T>(ref T a, ref T b)
    {
      var objA = a;
      a = b;
      b = objA;
    }

    public static void WriteText(this BinaryWriter f, string text, Encoding encoding)
    {
      if (string.IsNullOrEmpty(text))
      {
        // Null and empty text both write a zero length and no bytes, so a reader can't tell them
        // apart. The ushort prefix counts bytes, not characters.
        f.Write((ushort) 0);
      }
      else
      {
        var bytes = encoding.GetBytes(text);
        f.Write((ushort) bytes.Length);
        f.Write(bytes);
      }
    }
  }
}
