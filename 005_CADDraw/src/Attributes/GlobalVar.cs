namespace CADDraw.Attributes.CADExStrVar
{
    /// <summary>
    /// The text patterns the bottom-bar (底筋) code matches its settings with, and a few fixed
    /// words. The patterns follow the formats of the settings they are matched against:
    /// 底筋锚入支座 (MRZZStrConverter, "200;W/2+25;12*d;-50") and the covers (CRCDStrConverter,
    /// BHCStrConverter, "15;25;1*d").
    /// </summary>
    public static class GlobalVar
    {
        /// <summary>A plain length ("200", "-50"): the text is the number itself.</summary>
        public const string _Text_Num = @"^[+-]?\d+$";
        /// <summary>A formula of the support width ("W/2+25").</summary>
        public const string _Text_Add_N = "W";
        /// <summary>A formula of the bar diameter ("12*d").</summary>
        public const string _Text_Add = "d";
        /// <summary>The support width in a formula, replaced by the width.</summary>
        public const string a_ZJ_J_Name = "W";
        /// <summary>The bar diameter in a formula, replaced by the diameter.</summary>
        public const string d_ZJ_J_Name = "d";
        /// <summary>A cover given directly as a whole length ("25").</summary>
        public const string _E2E_ZJ = @"^[+-]?\d+$";
        /// <summary>A multiple of the diameter ("1*d", "12d"), whose number _S_Num takes out.</summary>
        public const string _E2E_SW = @"^\d+\*?d$";
        /// <summary>The whole number of a text.</summary>
        public const string _S_Num = @"\d+";

        // The texts below are unknown; they are read only by DiJin code that nothing in the
        // project reaches (DiJin.BuGangJinWangGe and SearchCrossRegions), so each keeps its name.
        public const string DBG_A = nameof(DBG_A);
        public const string DBG_B = nameof(DBG_B);
        public const string DBG_C = nameof(DBG_C);
        public const string DBG_D = nameof(DBG_D);
        public const string DBG_E = nameof(DBG_E);
        public const string DJ_Bu = nameof(DJ_Bu);
        public const string LianJieFu_JianHua = nameof(LianJieFu_JianHua);
    }
}
