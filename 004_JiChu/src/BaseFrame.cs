using System.Collections.Generic;
using Grand;
using Snow;

namespace JiChu
{
    /// <summary>
    /// Base of the footing entities (Frustum, PolygonFrame, TestEntity*): the placement (rotation
    /// point and angle), the level, the bar direction and the 3D outline used by Base3DForm.
    /// Each subclass stores its own fields in its file, so the base writes nothing extra.
    /// </summary>
    public abstract class BaseFrame : Entity
    {
        public Point2d mPointRotate;
        public double mAngRotate;
        public int mLevel;
        public Vector2d vJin = Vector2d.XAxis;
        /// <summary>Bar specs for the X and Y directions, carried over from the solid data.</summary>
        public JB_2ZJ_JJ mXJin, mYJin;

        /// <summary>
        /// Draws the footing in 3D; the base draws the plan view, so a subclass without a 3D
        /// form still shows up in the 3D window.
        /// </summary>
        public virtual void Draw3D(Geometry g)
        {
            Draw(g);
        }

        /// <summary>
        /// Vertices and triangles for the solid kernel; a frame that builds no solid gives none.
        /// </summary>
        public virtual void ToSolid(ref Point3d[] pss, ref AddSolid.Face[] faces)
        {
            pss = new Point3d[0];
            faces = new AddSolid.Face[0];
        }
    }

    /// <summary>Draws a footing's 3D outline in a SnowDraw3D.</summary>
    class Base3DDraw : Entity
    {
        readonly BaseFrame mFrame;

        internal Base3DDraw(BaseFrame frame)
        {
            mFrame = frame;
        }

        public override void Draw(Geometry g)
        {
            mFrame.Draw3D(g);
        }
    }

    /// <summary>3D preview of the given entities (opened by double-clicking a footing).</summary>
    class Base3DForm : System.Windows.Forms.Form
    {
        internal readonly SnowDraw3D View;

        internal Base3DForm(List<Entity> ents)
        {
            ClientSize = new System.Drawing.Size(984, 648);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            View = new SnowDraw3D();
            View.Dock = System.Windows.Forms.DockStyle.Fill;
            Controls.Add(View);
            View.AddEntityS(ents);
            View.AutoAdapt();
            View.ShowAll();
            FormClosing += (s, e) => View.Dispose();
        }
    }
}
