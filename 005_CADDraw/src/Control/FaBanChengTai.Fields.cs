namespace CADDraw.Control
{
    public partial class FaBanChengTai
    {
        /// <summary>The page's component container (the designer's, disposed in Dispose); the page holds no components.</summary>
        private System.ComponentModel.IContainer knPBINx8yw = null;

        /// <summary>
        /// Which end texts ChangeSPJ_ZD gives the merged bar: 0 the pier's bend setting (EFaBan.SPJWZ_ZD) and the
        /// doubled count, other the two lengths with the joint texts. Static: AutoCAD runs the command on an
        /// instance of its own, not on the palette page.
        /// </summary>
        public static int Option_JK;

        /// <summary>The property-panel row (图纸图框) whose context menu was opened last; ETreeView sets it.</summary>
        public static System.Windows.Forms.GridItem gridItem;
    }
}
