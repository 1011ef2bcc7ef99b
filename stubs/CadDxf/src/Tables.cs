// Stand-in for the table records of the outside DWG/DXF library of 013_Snow (namespace Cad.Model.Tables, not on any
// registry): layers and text styles.
namespace Cad.Model.Tables
{
    public class DxfLayer
    {
        public string Name = "0";
        /// <summary>AutoCAD colour index; negative when the layer is off.</summary>
        public int Color = 7;
    }

    public class DxfTextStyle
    {
        public string Name = "Standard";
        public string FontFilename = "";
        public string BigFontFilename = "";
    }
}
