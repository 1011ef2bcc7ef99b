// Stand-in for the drawing model of the outside DWG/DXF library of 013_Snow (namespace Cad.Model, not on any
// registry): the header version, the layer and text-style tables and the entities of one drawing.
using System.Collections.Generic;
using Cad.Model.Entities;
using Cad.Model.Tables;

namespace Cad.Model
{
    /// <summary>The drawing versions; each value is the number of its $ACADVER string (AC1021 = Dxf21), so they order.</summary>
    public enum DxfVersion
    {
        Dxf12 = 1009,
        Dxf13 = 1012,
        Dxf14 = 1014,
        Dxf15 = 1015,
        Dxf18 = 1018,
        Dxf21 = 1021,
        Dxf24 = 1024,
        Dxf27 = 1027,
        Dxf32 = 1032,
    }

    public class DxfHeader
    {
        public DxfVersion AcadVersion = DxfVersion.Dxf21;
    }

    public class DxfModel
    {
        public DxfHeader Header = new DxfHeader();
        public List<DxfLayer> Layers = new List<DxfLayer>();
        public List<DxfTextStyle> TextStyles = new List<DxfTextStyle>();
        public List<DxfEntity> Entities = new List<DxfEntity>();
    }
}
