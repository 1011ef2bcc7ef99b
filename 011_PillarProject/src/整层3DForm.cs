using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// 3D view of a whole floor: every column with its bars and those of the columns above and
    /// below (StickFloor3D), and the floor's roofs (StickRoof3D), in one frame: the centre of the
    /// columns' plan box at the origin and the floor level at Z 0.
    /// </summary>
    internal class 整层3DForm : Form
    {
        private const int WM_USER = 1024;
        private readonly SnowDraw3D sd = new SnowDraw3D();

        private 整层3DForm(List<Entity> ents)
        {
            ClientSize = new System.Drawing.Size(984, 648);
            StartPosition = FormStartPosition.CenterParent;
            Text = "整层3D";
            sd.Dock = DockStyle.Fill;
            Controls.Add(sd);
            sd.AddEntityS(ents);
            sd.AutoAdapt();
            sd.IsSpeedUp = true;
            sd.ShowAll();
            FormClosing += (s, e) => sd.Dispose();
        }

        /// <summary>
        /// Builds the view, telling the progress window (JinDuForm) by WM_USER + 1: 1 the column
        /// count, 2 each column done (an answer of 1 cancels: null is returned), 3 close when done.
        /// </summary>
        internal static 整层3DForm Create(List<StickEntity> sticks, List<StickRoof> roofs, System.IntPtr progress)
        {
            Bound2d b = new Bound2d(sticks.SelectMany(s => new[] { s.Bound.Start, s.Bound.End }));
            Point3d pt = new Point3d(-b.MPoint.X, -b.MPoint.Y, -sticks[0].Floor.Level);
            List<Entity> ents = new List<Entity>();
            API.SendMessage(progress, WM_USER + 1, 1, sticks.Count);
            for (int i = 0; i < sticks.Count; i++)
            {
                ents.Add(new StickFloor3D(sticks[i], sticks[i].UpStickEnts(), sticks[i].DownStickEnts(), pt, null));
                if (API.SendMessage(progress, WM_USER + 1, 2, i + 1) == (System.IntPtr)1)
                {
                    API.SendMessage(progress, WM_USER + 1, 3, 0);
                    return null;
                }
            }
            foreach (StickRoof roof in roofs)
                ents.Add(new StickRoof3D(roof.Pts.ToList(), pt));
            API.SendMessage(progress, WM_USER + 1, 3, 0);
            return new 整层3DForm(ents);
        }
    }
}
