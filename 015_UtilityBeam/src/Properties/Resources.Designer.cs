using System.Drawing;
using System.Globalization;
using System.Resources;

namespace UtilityBeam.Properties
{
    /// <summary>The library's images (Properties/Resources.resx): ribbon, toolbar and 3D-view button pictures, keyed by the names the code asks for.</summary>
    internal static class Resources
    {
        static ResourceManager resourceMan;
        static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("UtilityBeam.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Bitmap AlignRebar { get { return (Bitmap)ResourceManager.GetObject("AlignRebar", resourceCulture); } }
        internal static Bitmap AutoRecognizeImage { get { return (Bitmap)ResourceManager.GetObject("AutoRecognizeImage", resourceCulture); } }
        internal static Bitmap BackViewIcon { get { return (Bitmap)ResourceManager.GetObject("BackViewIcon", resourceCulture); } }
        internal static Bitmap BottomMarkImage { get { return (Bitmap)ResourceManager.GetObject("BottomMarkImage", resourceCulture); } }
        internal static Bitmap Button_recal { get { return (Bitmap)ResourceManager.GetObject("Button_recal", resourceCulture); } }
        internal static Bitmap Calculate { get { return (Bitmap)ResourceManager.GetObject("Calculate", resourceCulture); } }
        internal static Bitmap CheckRebar { get { return (Bitmap)ResourceManager.GetObject("CheckRebar", resourceCulture); } }
        internal static Bitmap CheckedIcon { get { return (Bitmap)ResourceManager.GetObject("CheckedIcon", resourceCulture); } }
        internal static Bitmap ClearIcon { get { return (Bitmap)ResourceManager.GetObject("ClearIcon", resourceCulture); } }
        internal static Bitmap ClearPaint { get { return (Bitmap)ResourceManager.GetObject("ClearPaint", resourceCulture); } }
        internal static Bitmap CopyImage { get { return (Bitmap)ResourceManager.GetObject("CopyImage", resourceCulture); } }
        internal static Bitmap CopyRebar { get { return (Bitmap)ResourceManager.GetObject("CopyRebar", resourceCulture); } }
        internal static Bitmap DefaultViewIcon { get { return (Bitmap)ResourceManager.GetObject("DefaultViewIcon", resourceCulture); } }
        internal static Bitmap DeleteAllImage { get { return (Bitmap)ResourceManager.GetObject("DeleteAllImage", resourceCulture); } }
        internal static Bitmap DeleteImage { get { return (Bitmap)ResourceManager.GetObject("DeleteImage", resourceCulture); } }
        internal static Bitmap DimensionImage { get { return (Bitmap)ResourceManager.GetObject("DimensionImage", resourceCulture); } }
        internal static Bitmap DirectionImage { get { return (Bitmap)ResourceManager.GetObject("DirectionImage", resourceCulture); } }
        internal static Bitmap DoubleCut { get { return (Bitmap)ResourceManager.GetObject("DoubleCut", resourceCulture); } }
        internal static Bitmap DrawBeam { get { return (Bitmap)ResourceManager.GetObject("DrawBeam", resourceCulture); } }
        internal static Bitmap Elevation { get { return (Bitmap)ResourceManager.GetObject("Elevation", resourceCulture); } }
        internal static Bitmap Excute { get { return (Bitmap)ResourceManager.GetObject("Excute", resourceCulture); } }
        internal static Bitmap ExportBooks { get { return (Bitmap)ResourceManager.GetObject("ExportBooks", resourceCulture); } }
        internal static Bitmap False { get { return (Bitmap)ResourceManager.GetObject("False", resourceCulture); } }
        internal static Bitmap FixedState { get { return (Bitmap)ResourceManager.GetObject("FixedState", resourceCulture); } }
        internal static Bitmap FrontViewIcon { get { return (Bitmap)ResourceManager.GetObject("FrontViewIcon", resourceCulture); } }
        internal static Bitmap GetBeamImage { get { return (Bitmap)ResourceManager.GetObject("GetBeamImage", resourceCulture); } }
        internal static Bitmap HCK_43_IMG { get { return (Bitmap)ResourceManager.GetObject("HCK_43_IMG", resourceCulture); } }
        internal static Bitmap HCK_44_IMG { get { return (Bitmap)ResourceManager.GetObject("HCK_44_IMG", resourceCulture); } }
        internal static Bitmap HiddenIcon { get { return (Bitmap)ResourceManager.GetObject("HiddenIcon", resourceCulture); } }
        internal static Bitmap LayerImage { get { return (Bitmap)ResourceManager.GetObject("LayerImage", resourceCulture); } }
        internal static Bitmap LayerOffIcon { get { return (Bitmap)ResourceManager.GetObject("LayerOffIcon", resourceCulture); } }
        internal static Bitmap LayerOnIcon { get { return (Bitmap)ResourceManager.GetObject("LayerOnIcon", resourceCulture); } }
        internal static Bitmap LeftViewIcon { get { return (Bitmap)ResourceManager.GetObject("LeftViewIcon", resourceCulture); } }
        internal static Bitmap LocalUpdate { get { return (Bitmap)ResourceManager.GetObject("LocalUpdate", resourceCulture); } }
        internal static Bitmap Lock { get { return (Bitmap)ResourceManager.GetObject("Lock", resourceCulture); } }
        internal static Bitmap LockImage { get { return (Bitmap)ResourceManager.GetObject("LockImage", resourceCulture); } }
        internal static Bitmap LockedIcon { get { return (Bitmap)ResourceManager.GetObject("LockedIcon", resourceCulture); } }
        internal static Bitmap MergeRebar { get { return (Bitmap)ResourceManager.GetObject("MergeRebar", resourceCulture); } }
        internal static Bitmap MoveImage { get { return (Bitmap)ResourceManager.GetObject("MoveImage", resourceCulture); } }
        internal static Bitmap NorthWestViewIcon { get { return (Bitmap)ResourceManager.GetObject("NorthWestViewIcon", resourceCulture); } }
        internal static Bitmap OpenFileImage { get { return (Bitmap)ResourceManager.GetObject("OpenFileImage", resourceCulture); } }
        internal static Bitmap OutputResult { get { return (Bitmap)ResourceManager.GetObject("OutputResult", resourceCulture); } }
        internal static Bitmap PanImage { get { return (Bitmap)ResourceManager.GetObject("PanImage", resourceCulture); } }
        internal static Bitmap PasteImage { get { return (Bitmap)ResourceManager.GetObject("PasteImage", resourceCulture); } }
        internal static Bitmap PerspectiveViewIcon { get { return (Bitmap)ResourceManager.GetObject("PerspectiveViewIcon", resourceCulture); } }
        internal static Bitmap Pin { get { return (Bitmap)ResourceManager.GetObject("Pin", resourceCulture); } }
        internal static Bitmap PlaceRebar { get { return (Bitmap)ResourceManager.GetObject("PlaceRebar", resourceCulture); } }
        internal static Bitmap PlanViewIcon { get { return (Bitmap)ResourceManager.GetObject("PlanViewIcon", resourceCulture); } }
        internal static Bitmap PlateArea { get { return (Bitmap)ResourceManager.GetObject("PlateArea", resourceCulture); } }
        internal static Bitmap PlateDrawing { get { return (Bitmap)ResourceManager.GetObject("PlateDrawing", resourceCulture); } }
        internal static Bitmap PlateSelection { get { return (Bitmap)ResourceManager.GetObject("PlateSelection", resourceCulture); } }
        internal static Bitmap PlateSetup { get { return (Bitmap)ResourceManager.GetObject("PlateSetup", resourceCulture); } }
        internal static Bitmap PrintImage { get { return (Bitmap)ResourceManager.GetObject("PrintImage", resourceCulture); } }
        internal static Bitmap Qxi4fM7KGg4 { get { return (Bitmap)ResourceManager.GetObject("Qxi4fM7KGg4", resourceCulture); } }
        internal static Bitmap RedoAllImage { get { return (Bitmap)ResourceManager.GetObject("RedoAllImage", resourceCulture); } }
        internal static Bitmap RedoImage { get { return (Bitmap)ResourceManager.GetObject("RedoImage", resourceCulture); } }
        internal static Bitmap RegionOffIcon { get { return (Bitmap)ResourceManager.GetObject("RegionOffIcon", resourceCulture); } }
        internal static Bitmap RegionOnIcon { get { return (Bitmap)ResourceManager.GetObject("RegionOnIcon", resourceCulture); } }
        internal static Bitmap Reset { get { return (Bitmap)ResourceManager.GetObject("Reset", resourceCulture); } }
        internal static Bitmap ResetIcon { get { return (Bitmap)ResourceManager.GetObject("ResetIcon", resourceCulture); } }
        internal static Bitmap RightViewIcon { get { return (Bitmap)ResourceManager.GetObject("RightViewIcon", resourceCulture); } }
        internal static Bitmap SaveFileImage { get { return (Bitmap)ResourceManager.GetObject("SaveFileImage", resourceCulture); } }
        internal static Bitmap SaveImage { get { return (Bitmap)ResourceManager.GetObject("SaveImage", resourceCulture); } }
        internal static Bitmap SetupImage { get { return (Bitmap)ResourceManager.GetObject("SetupImage", resourceCulture); } }
        internal static Bitmap ShowMode { get { return (Bitmap)ResourceManager.GetObject("ShowMode", resourceCulture); } }
        internal static Bitmap SideViewIcon { get { return (Bitmap)ResourceManager.GetObject("SideViewIcon", resourceCulture); } }
        internal static Bitmap SimpleToolImage { get { return (Bitmap)ResourceManager.GetObject("SimpleToolImage", resourceCulture); } }
        internal static Bitmap SingleCut { get { return (Bitmap)ResourceManager.GetObject("SingleCut", resourceCulture); } }
        internal static Bitmap SizeMarkImage { get { return (Bitmap)ResourceManager.GetObject("SizeMarkImage", resourceCulture); } }
        internal static Bitmap SouthEastViewIcon { get { return (Bitmap)ResourceManager.GetObject("SouthEastViewIcon", resourceCulture); } }
        internal static Bitmap SplitRebar { get { return (Bitmap)ResourceManager.GetObject("SplitRebar", resourceCulture); } }
        internal static Bitmap ToDwgImage { get { return (Bitmap)ResourceManager.GetObject("ToDwgImage", resourceCulture); } }
        internal static Bitmap ToListImage { get { return (Bitmap)ResourceManager.GetObject("ToListImage", resourceCulture); } }
        internal static Bitmap Toggle { get { return (Bitmap)ResourceManager.GetObject("Toggle", resourceCulture); } }
        internal static Bitmap ToggleButton { get { return (Bitmap)ResourceManager.GetObject("ToggleButton", resourceCulture); } }
        internal static Bitmap Tool_ViewCeShi { get { return (Bitmap)ResourceManager.GetObject("Tool_ViewCeShi", resourceCulture); } }
        internal static Bitmap Tool_ViewFuShi { get { return (Bitmap)ResourceManager.GetObject("Tool_ViewFuShi", resourceCulture); } }
        internal static Bitmap TopViewIcon { get { return (Bitmap)ResourceManager.GetObject("TopViewIcon", resourceCulture); } }
        internal static Bitmap TripleCut { get { return (Bitmap)ResourceManager.GetObject("TripleCut", resourceCulture); } }
        internal static Bitmap True { get { return (Bitmap)ResourceManager.GetObject("True", resourceCulture); } }
        internal static Bitmap Uncheck { get { return (Bitmap)ResourceManager.GetObject("Uncheck", resourceCulture); } }
        internal static Bitmap UncheckedIcon { get { return (Bitmap)ResourceManager.GetObject("UncheckedIcon", resourceCulture); } }
        internal static Bitmap UndoImage { get { return (Bitmap)ResourceManager.GetObject("UndoImage", resourceCulture); } }
        internal static Bitmap Unlocked { get { return (Bitmap)ResourceManager.GetObject("Unlocked", resourceCulture); } }
        internal static Bitmap UnlockedIcon { get { return (Bitmap)ResourceManager.GetObject("UnlockedIcon", resourceCulture); } }
        internal static Bitmap VisibleIcon { get { return (Bitmap)ResourceManager.GetObject("VisibleIcon", resourceCulture); } }
        internal static Bitmap WMh4fOIFDKm { get { return (Bitmap)ResourceManager.GetObject("WMh4fOIFDKm", resourceCulture); } }
        internal static Bitmap X { get { return (Bitmap)ResourceManager.GetObject("X", resourceCulture); } }
        internal static Bitmap Xpy4fHlwWlF { get { return (Bitmap)ResourceManager.GetObject("Xpy4fHlwWlF", resourceCulture); } }
        internal static Bitmap Y { get { return (Bitmap)ResourceManager.GetObject("Y", resourceCulture); } }
        internal static Bitmap YWY4fLc31dB { get { return (Bitmap)ResourceManager.GetObject("YWY4fLc31dB", resourceCulture); } }
        internal static Bitmap Z { get { return (Bitmap)ResourceManager.GetObject("Z", resourceCulture); } }
        internal static Bitmap ZoomExtentsImage { get { return (Bitmap)ResourceManager.GetObject("ZoomExtentsImage", resourceCulture); } }
        internal static Bitmap _2 { get { return (Bitmap)ResourceManager.GetObject("_2", resourceCulture); } }
        internal static Bitmap _3 { get { return (Bitmap)ResourceManager.GetObject("_3", resourceCulture); } }
        internal static Bitmap beamLayout { get { return (Bitmap)ResourceManager.GetObject("beamLayout", resourceCulture); } }
        internal static Bitmap beamTable44 { get { return (Bitmap)ResourceManager.GetObject("beamTable44", resourceCulture); } }
        internal static Bitmap beamType2 { get { return (Bitmap)ResourceManager.GetObject("beamType2", resourceCulture); } }
        internal static Bitmap button_shiqu_movey { get { return (Bitmap)ResourceManager.GetObject("button_shiqu_movey", resourceCulture); } }
        internal static Bitmap calc3D44 { get { return (Bitmap)ResourceManager.GetObject("calc3D44", resourceCulture); } }
        internal static Bitmap calcBeams44 { get { return (Bitmap)ResourceManager.GetObject("calcBeams44", resourceCulture); } }
        internal static Bitmap dRL4Kf5Edoq { get { return (Bitmap)ResourceManager.GetObject("dRL4Kf5Edoq", resourceCulture); } }
        internal static Bitmap doubleZ { get { return (Bitmap)ResourceManager.GetObject("doubleZ", resourceCulture); } }
        internal static Bitmap exportBeams44 { get { return (Bitmap)ResourceManager.GetObject("exportBeams44", resourceCulture); } }
        internal static Bitmap fJT4fySwtAq { get { return (Bitmap)ResourceManager.GetObject("fJT4fySwtAq", resourceCulture); } }
        internal static Bitmap gangbanCN5 { get { return (Bitmap)ResourceManager.GetObject("gangbanCN5", resourceCulture); } }
        internal static Bitmap gangjia { get { return (Bitmap)ResourceManager.GetObject("gangjia", resourceCulture); } }
        internal static Bitmap grd { get { return (Bitmap)ResourceManager.GetObject("grd", resourceCulture); } }
        internal static Bitmap hok4fUoYOhv { get { return (Bitmap)ResourceManager.GetObject("hok4fUoYOhv", resourceCulture); } }
        internal static Bitmap klG4fqSL5QT { get { return (Bitmap)ResourceManager.GetObject("klG4fqSL5QT", resourceCulture); } }
        internal static Bitmap movePoints { get { return (Bitmap)ResourceManager.GetObject("movePoints", resourceCulture); } }
        internal static Bitmap noteText { get { return (Bitmap)ResourceManager.GetObject("noteText", resourceCulture); } }
        internal static Bitmap pic { get { return (Bitmap)ResourceManager.GetObject("pic", resourceCulture); } }
        internal static Bitmap pic2 { get { return (Bitmap)ResourceManager.GetObject("pic2", resourceCulture); } }
        internal static Bitmap pickBeam { get { return (Bitmap)ResourceManager.GetObject("pickBeam", resourceCulture); } }
        internal static Bitmap project44 { get { return (Bitmap)ResourceManager.GetObject("project44", resourceCulture); } }
        internal static Bitmap resetMarks { get { return (Bitmap)ResourceManager.GetObject("resetMarks", resourceCulture); } }
        internal static Bitmap sUM4ft75yVO { get { return (Bitmap)ResourceManager.GetObject("sUM4ft75yVO", resourceCulture); } }
        internal static Bitmap setup44 { get { return (Bitmap)ResourceManager.GetObject("setup44", resourceCulture); } }
        internal static Bitmap shengchengxian { get { return (Bitmap)ResourceManager.GetObject("shengchengxian", resourceCulture); } }
        internal static Bitmap showBeams { get { return (Bitmap)ResourceManager.GetObject("showBeams", resourceCulture); } }
        internal static Bitmap toolStripButton2 { get { return (Bitmap)ResourceManager.GetObject("toolStripButton2", resourceCulture); } }
        internal static Bitmap twoY { get { return (Bitmap)ResourceManager.GetObject("twoY", resourceCulture); } }
        internal static Bitmap twoZ { get { return (Bitmap)ResourceManager.GetObject("twoZ", resourceCulture); } }
        internal static Bitmap u4B4fawXkXu { get { return (Bitmap)ResourceManager.GetObject("u4B4fawXkXu", resourceCulture); } }
        internal static Bitmap wXA4fPoXpmj { get { return (Bitmap)ResourceManager.GetObject("wXA4fPoXpmj", resourceCulture); } }
        internal static Bitmap 上中原位 { get { return (Bitmap)ResourceManager.GetObject("上中原位", resourceCulture); } }
        internal static Bitmap 下部原位 { get { return (Bitmap)ResourceManager.GetObject("下部原位", resourceCulture); } }
        internal static Bitmap 图标_吊筋位置 { get { return (Bitmap)ResourceManager.GetObject("图标_吊筋位置", resourceCulture); } }
        internal static Bitmap 图标_吊筋标注 { get { return (Bitmap)ResourceManager.GetObject("图标_吊筋标注", resourceCulture); } }
        internal static Bitmap 图标_平面复制 { get { return (Bitmap)ResourceManager.GetObject("图标_平面复制", resourceCulture); } }
        internal static Bitmap 图标_批量识别 { get { return (Bitmap)ResourceManager.GetObject("图标_批量识别", resourceCulture); } }
        internal static Bitmap 图标_拾取轴号 { get { return (Bitmap)ResourceManager.GetObject("图标_拾取轴号", resourceCulture); } }
        internal static Bitmap 图标_指标转换 { get { return (Bitmap)ResourceManager.GetObject("图标_指标转换", resourceCulture); } }
        internal static Bitmap 图标_查看数据 { get { return (Bitmap)ResourceManager.GetObject("图标_查看数据", resourceCulture); } }
        internal static Bitmap 图标_标高 { get { return (Bitmap)ResourceManager.GetObject("图标_标高", resourceCulture); } }
        internal static Bitmap 图标_框选原位 { get { return (Bitmap)ResourceManager.GetObject("图标_框选原位", resourceCulture); } }
        internal static Bitmap 图标_梁列表 { get { return (Bitmap)ResourceManager.GetObject("图标_梁列表", resourceCulture); } }
        internal static Bitmap 图标_梁转换 { get { return (Bitmap)ResourceManager.GetObject("图标_梁转换", resourceCulture); } }
        internal static Bitmap 图标_表格梁 { get { return (Bitmap)ResourceManager.GetObject("图标_表格梁", resourceCulture); } }
        internal static Bitmap 图标_表格梁线 { get { return (Bitmap)ResourceManager.GetObject("图标_表格梁线", resourceCulture); } }
        internal static Bitmap 图标_识别 { get { return (Bitmap)ResourceManager.GetObject("图标_识别", resourceCulture); } }
        internal static Bitmap 图标_读取表格 { get { return (Bitmap)ResourceManager.GetObject("图标_读取表格", resourceCulture); } }
        internal static Bitmap 图标_集中标注 { get { return (Bitmap)ResourceManager.GetObject("图标_集中标注", resourceCulture); } }
        internal static Bitmap 尺寸点取 { get { return (Bitmap)ResourceManager.GetObject("尺寸点取", resourceCulture); } }
        internal static Bitmap 屋面 { get { return (Bitmap)ResourceManager.GetObject("屋面", resourceCulture); } }
        internal static Bitmap 弧 { get { return (Bitmap)ResourceManager.GetObject("弧", resourceCulture); } }
        internal static Bitmap 打断 { get { return (Bitmap)ResourceManager.GetObject("打断", resourceCulture); } }
        internal static Bitmap 拾取 { get { return (Bitmap)ResourceManager.GetObject("拾取", resourceCulture); } }
        internal static Bitmap 支座原位 { get { return (Bitmap)ResourceManager.GetObject("支座原位", resourceCulture); } }
        internal static Bitmap 整合 { get { return (Bitmap)ResourceManager.GetObject("整合", resourceCulture); } }
        internal static Bitmap 柱线 { get { return (Bitmap)ResourceManager.GetObject("柱线", resourceCulture); } }
        internal static Bitmap 柱顶标高 { get { return (Bitmap)ResourceManager.GetObject("柱顶标高", resourceCulture); } }
        internal static Bitmap 盖筋 { get { return (Bitmap)ResourceManager.GetObject("盖筋", resourceCulture); } }
        internal static Bitmap 编号 { get { return (Bitmap)ResourceManager.GetObject("编号", resourceCulture); } }
        internal static Bitmap 识别梁 { get { return (Bitmap)ResourceManager.GetObject("识别梁", resourceCulture); } }
        internal static Bitmap 转弧跨 { get { return (Bitmap)ResourceManager.GetObject("转弧跨", resourceCulture); } }
        internal static Bitmap 转直跨 { get { return (Bitmap)ResourceManager.GetObject("转直跨", resourceCulture); } }
        internal static Bitmap 连接 { get { return (Bitmap)ResourceManager.GetObject("连接", resourceCulture); } }
    }
}
