using System.Drawing;
using System.Globalization;
using System.Resources;

namespace EvroZo.Properties
{
    /// <summary>The library's images (Properties/Resources.resx): bar-end pictures for the panels and the loading animation.</summary>
    internal static class Resources
    {
        static ResourceManager resourceMan;
        static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("EvroZo.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Bitmap N { get { return (Bitmap)ResourceManager.GetObject("N", resourceCulture); } }
        internal static Bitmap SteelEnd_1 { get { return (Bitmap)ResourceManager.GetObject("SteelEnd_1", resourceCulture); } }
        internal static Bitmap SteelEnd_2 { get { return (Bitmap)ResourceManager.GetObject("SteelEnd_2", resourceCulture); } }
        internal static Bitmap SteelEnd_3 { get { return (Bitmap)ResourceManager.GetObject("SteelEnd_3", resourceCulture); } }
        internal static Bitmap UnloadFile { get { return (Bitmap)ResourceManager.GetObject("UnloadFile", resourceCulture); } }
        internal static Bitmap _11 { get { return (Bitmap)ResourceManager.GetObject("_11", resourceCulture); } }
        internal static Bitmap _12 { get { return (Bitmap)ResourceManager.GetObject("_12", resourceCulture); } }
        internal static Bitmap _13 { get { return (Bitmap)ResourceManager.GetObject("_13", resourceCulture); } }
        internal static Bitmap _14 { get { return (Bitmap)ResourceManager.GetObject("_14", resourceCulture); } }
        internal static Bitmap _21 { get { return (Bitmap)ResourceManager.GetObject("_21", resourceCulture); } }
        internal static Bitmap _22 { get { return (Bitmap)ResourceManager.GetObject("_22", resourceCulture); } }
        internal static Bitmap _23 { get { return (Bitmap)ResourceManager.GetObject("_23", resourceCulture); } }
        internal static Bitmap _24 { get { return (Bitmap)ResourceManager.GetObject("_24", resourceCulture); } }
        internal static Bitmap _25 { get { return (Bitmap)ResourceManager.GetObject("_25", resourceCulture); } }
        internal static Bitmap _26 { get { return (Bitmap)ResourceManager.GetObject("_26", resourceCulture); } }
        internal static Bitmap _31 { get { return (Bitmap)ResourceManager.GetObject("_31", resourceCulture); } }
        internal static Bitmap _32 { get { return (Bitmap)ResourceManager.GetObject("_32", resourceCulture); } }
        internal static Bitmap _41 { get { return (Bitmap)ResourceManager.GetObject("_41", resourceCulture); } }
        internal static Bitmap _42 { get { return (Bitmap)ResourceManager.GetObject("_42", resourceCulture); } }
        internal static Bitmap _43 { get { return (Bitmap)ResourceManager.GetObject("_43", resourceCulture); } }
        internal static Bitmap _44 { get { return (Bitmap)ResourceManager.GetObject("_44", resourceCulture); } }
        internal static Bitmap _1_01 { get { return (Bitmap)ResourceManager.GetObject("_1_01", resourceCulture); } }
    }
}
