using System.Configuration;

namespace UtilityBeam.Properties
{
    /// <summary>User settings (no .settings file survives). Print and log choices carry the defaults the code implies;
    /// the roof-slab values (read through RooBuJinData, entered in SetupPlateForm) had defaults that are lost, so they start empty/0 (but the start offset and the bar specs, below).</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        /// <summary>Show the collected error log after a run; Reset in SetupForm turns it back on.</summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowSet { get { return (bool)this["ShowSet"]; } set { this["ShowSet"] = value; } }
        /// <summary>PrintForm: chosen paper size (-1 = none chosen yet).</summary>
        [UserScopedSetting, DefaultSettingValue("-1")]
        public int PrintSizeIndex { get { return (int)this["PrintSizeIndex"]; } set { this["PrintSizeIndex"] = value; } }
        /// <summary>PrintForm: chosen margin index.</summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int PrintMargins { get { return (int)this["PrintMargins"]; } set { this["PrintMargins"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string BanBianHao { get { return (string)this["BanBianHao"]; } set { this["BanBianHao"] = value; } }
        /// <summary>Top bars (and BottomPanelSpec the bottom bars) of a slab: RooPlate's own "ø12@150" as JointBond reads it (ø as grade A).</summary>
        [UserScopedSetting, DefaultSettingValue("A12@150")]
        public string BanMianJin { get { return (string)this["BanMianJin"]; } set { this["BanMianJin"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string BanZhongWG { get { return (string)this["BanZhongWG"]; } set { this["BanZhongWG"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string BottomEdgeSpec { get { return (string)this["BottomEdgeSpec"]; } set { this["BottomEdgeSpec"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A12@150")]
        public string BottomPanelSpec { get { return (string)this["BottomPanelSpec"]; } set { this["BottomPanelSpec"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string CoverSpec { get { return (string)this["CoverSpec"]; } set { this["CoverSpec"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ExposedEdgeSpec { get { return (string)this["ExposedEdgeSpec"]; } set { this["ExposedEdgeSpec"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string HiddenEdgeSpec { get { return (string)this["HiddenEdgeSpec"]; } set { this["HiddenEdgeSpec"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ManufactureSpec { get { return (string)this["ManufactureSpec"]; } set { this["ManufactureSpec"] = value; } }
        /// <summary>The slab bars' start offset, read as a number: 50, the QiBuJu a RooPlateArea starts with.</summary>
        [UserScopedSetting, DefaultSettingValue("50")]
        public string PanelArrangement { get { return (string)this["PanelArrangement"]; } set { this["PanelArrangement"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string PanelCutCode { get { return (string)this["PanelCutCode"]; } set { this["PanelCutCode"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string PanelGrade { get { return (string)this["PanelGrade"]; } set { this["PanelGrade"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int DelLen { get { return (int)this["DelLen"]; } set { this["DelLen"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int DuanBuBHC { get { return (int)this["DuanBuBHC"]; } set { this["DuanBuBHC"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int GapCount { get { return (int)this["GapCount"]; } set { this["GapCount"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int GarvoriaWidth { get { return (int)this["GarvoriaWidth"]; } set { this["GarvoriaWidth"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int PanelThickness { get { return (int)this["PanelThickness"]; } set { this["PanelThickness"] = value; } }
    }
}
