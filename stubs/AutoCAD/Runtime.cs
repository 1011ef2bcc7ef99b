// Stand-in for AutoCAD's Autodesk.AutoCAD.Runtime and .Colors (acdbmgd/accoremgd): command attributes, errors, colours.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Marks a method as an AutoCAD command; the host registers it under GlobalName.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>When an assembly carries any of these, AutoCAD looks for commands only in the types they name.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class CommandClassAttribute : Attribute
    {
        public CommandClassAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum ErrorStatus { OK = 0, InvalidInput = 3, NotApplicable = 6, WasErased = 84, NotOpenForWrite = 69, KeyNotFound = 77, DuplicateRecordName = 356, InvalidIndex = 117, NullObjectId = 5, NotInDatabase = 85 }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus status) : base("e" + status) { ErrorStatus = status; }
        public ErrorStatus ErrorStatus { get; }
    }

    public abstract class DisposableWrapper : IDisposable
    {
        private static long next = 1;
        private readonly IntPtr handle = new IntPtr(System.Threading.Interlocked.Increment(ref next));
        /// <summary>A unique number per wrapper; there is no native object behind it.</summary>
        public IntPtr UnmanagedObject => handle;
        public bool IsDisposed { get; private set; }
        public void Dispose() { if (IsDisposed) return; IsDisposed = true; DeleteUnmanagedObject(); }
        protected virtual void DeleteUnmanagedObject() { }
    }

    /// <summary>The runtime class of an object type (RXObject.GetClass).</summary>
    public sealed class RXClass
    {
        internal RXClass(Type type) { Type = type; }
        internal Type Type { get; }
        /// <summary>
        /// Gives the .NET type name (Line) in this stub, unlike AutoCAD, where Name is the
        /// ObjectARX class name (AcDbLine).
        /// </summary>
        public string Name => Type.Name;
        public override bool Equals(object obj) => obj is RXClass c && c.Type == Type;
        public override int GetHashCode() => Type.GetHashCode();
    }

    public abstract class RXObject : DisposableWrapper
    {
        public static RXClass GetClass(Type type) => new RXClass(type);
        public virtual object Clone() => MemberwiseClone();
        /// <summary>
        /// Does nothing in this stub; in AutoCAD it copies the other object's data into this one.
        /// </summary>
        public virtual void CopyFrom(RXObject other) { }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, Foreground = 197, None = 200 }

    /// <summary>An ACI index (0 ByBlock, 256 ByLayer, 1..255) or a true colour.</summary>
    public sealed class Color
    {
        private static readonly int[] aciRgb = { 0, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF };
        private Color(ColorMethod m, short index, int rgb) { ColorMethod = m; ColorIndex = index; rgbValue = rgb; }
        private readonly int rgbValue;
        public ColorMethod ColorMethod { get; }
        /// <summary>The ACI index; for a true colour the nearest of the 7 basic colours.</summary>
        public short ColorIndex { get; }
        public byte Red => (byte)(rgbValue >> 16);
        public byte Green => (byte)(rgbValue >> 8);
        public byte Blue => (byte)rgbValue;
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        /// <summary>
        /// Indexes 8 to 255 get white in Red, Green and Blue here, whereas AutoCAD gives every ACI
        /// index its own palette colour.
        /// </summary>
        public static Color FromColorIndex(ColorMethod m, short index) =>
            new Color(index == 256 ? ColorMethod.ByLayer : index == 0 ? ColorMethod.ByBlock : m, index, index > 0 && index < 8 ? aciRgb[index] : 0xFFFFFF);
        /// <summary>
        /// Only the seven basic colours are candidates for ColorIndex here; AutoCAD picks the
        /// nearest colour from the whole ACI palette.
        /// </summary>
        public static Color FromRgb(byte r, byte g, byte b)
        {
            int rgb = (r << 16) | (g << 8) | b, best = 1; double bd = double.MaxValue;
            for (int i = 1; i < 8; i++)
            {
                int c = aciRgb[i]; double d = Math.Pow(r - (c >> 16), 2) + Math.Pow(g - ((c >> 8) & 255), 2) + Math.Pow(b - (c & 255), 2);
                if (d < bd) { bd = d; best = i; }
            }
            return new Color(ColorMethod.ByColor, (short)best, rgb);
        }
        public static Color FromColor(System.Drawing.Color c) => FromRgb(c.R, c.G, c.B);
        public System.Drawing.Color ColorValue => System.Drawing.Color.FromArgb(Red, Green, Blue);
        public EntityColor EntityColor => new EntityColor(ColorIndex, rgbValue);
        public override bool Equals(object o) => o is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.rgbValue == rgbValue;
        public override int GetHashCode() => ColorIndex ^ rgbValue;
        public override string ToString() => ColorMethod == ColorMethod.ByColor ? Red + "," + Green + "," + Blue : ColorIndex.ToString();
    }

    public struct EntityColor
    {
        public EntityColor(short index, int rgb) { ColorIndex = index; TrueColor = rgb; }
        public short ColorIndex { get; }
        public int TrueColor { get; }
    }
}
