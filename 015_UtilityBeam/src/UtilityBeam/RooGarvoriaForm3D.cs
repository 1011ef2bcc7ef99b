using System;
using System.Windows.Forms;
using Snow;

namespace UtilityBeam
{
    /// <summary>
    /// 3维屋面折梁界面: shows the roof-folded beam being edited (ridges, bar groups, stirrups) in a SnowDraw3D view.
    /// VerClass keeps one window; BeamControl and AllForm3D create it again after it has been closed.
    /// </summary>
    public class RooGarvoriaForm3D : Form
    {
        private SnowDraw3D snowDraw3D1;
        private RooFocusEntity3D rooEntity;
        /// <summary>
        /// The entity's display flags (its Draw reads them), as the sibling windows start theirs: 0 to 6 on (outline,
        /// further rows, top, side and bottom bars, stirrups), the highlight group 7 to 12 off.
        /// </summary>
        private readonly bool[] showFlags = { true, true, true, true, true, true, true, false, false, false, false, false, false };

        public RooGarvoriaForm3D()
        {
            this.snowDraw3D1 = new SnowDraw3D();
            this.snowDraw3D1.Dock = DockStyle.Fill;
            this.snowDraw3D1.IsSpeedUp = false;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.snowDraw3D1);
            this.Text = "屋面折梁3D";
        }

        /// <summary>
        /// Replaces the shown model with the editor entities of source. A null view keeps the previous model.
        /// The view extent is twice the largest side of the model's bounding box.
        /// </summary>
        internal void LoadModel(UtilityViewBase source)
        {
            if (source == null) return;
            snowDraw3D1.IsSpeedUp = true;
            snowDraw3D1.RemoveAll(F => F != null);
            rooEntity = new RooFocusEntity3D();
            rooEntity.Owner = source;
            rooEntity.BeamType = IGarvoriaType.屋面折梁;
            rooEntity.BarFlags = showFlags;
            rooEntity.ReadFromView(source);
            var d = rooEntity.GetMaxAndMin();
            snowDraw3D1.SetShow(Math.Max(Math.Max(d[3] - d[0], d[4] - d[1]), d[5] - d[2]) * 2);
            snowDraw3D1.AddEntity(rooEntity);
            snowDraw3D1.ShowAll();
        }

        protected override void Dispose(bool disposing)
        {
            snowDraw3D1.Dispose();
            base.Dispose(disposing);
        }
    }
}
