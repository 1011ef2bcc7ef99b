using System;
using System.Collections;
using System.Drawing;
using Grand;

namespace Snow
{
    /// <summary>
    /// A handle of a selected entity. The entity makes its grips in GetGripPoints and tells them
    /// apart by Data; dragging one calls the entity's MoveGripPoints with the offset. V is the
    /// offset of a drag in progress, which SelectDraw shows.
    /// </summary>
    public class Grip
    {
        /// <summary>Half the side of the grip square, in pixels.</summary>
        const int Size = 5;

        /// <summary>The owner; set by the constructor or by the canvas for the grips an entity returns.</summary>
        public Entity entity;
        public Point3d Point;
        public object Data;
        public Vector3d V;
        /// <summary>Hide the entity while the grip is dragged (the grip draws the preview itself).</summary>
        public bool HideEntity;
        /// <summary>A click target (MouseDown) rather than a drag handle.</summary>
        public bool isButton;
        /// <summary>Takes a value typed while the grip is active; true when it changed the entity.</summary>
        public Func<Entity, Grip, string, Point3d, bool> InputString;
        /// <summary>Moves the grip instead of the entity's MoveGripPoints; false leaves it to the entity.</summary>
        public Func<Entity, Grip, Vector3d, bool> MoveGripPoints;

        public Grip(Entity e, Point3d pt) : this(e, pt, null) { }

        public Grip(Entity e, Point3d pt, object data)
        {
            entity = e;
            Point = pt;
            Data = data;
        }

        public Grip(Point3d pt, object data) : this(null, pt, data) { }

        public Grip(Point2d pt, object data) : this(null, pt.To3d(), data) { }

        /// <summary>True when the last committed move left the entity's saved data unchanged.</summary>
        public bool Unchanged { get; private set; }

        /// <summary>
        /// Drags the grip by v. Without commit only V follows the cursor; with commit the entity
        /// is moved (by the MoveGripPoints delegate if it takes it, else by the entity) and V is cleared.
        /// </summary>
        public void MoveBy(Vector3d v, bool commit)
        {
            V = v;
            if (!commit)
                return;
            byte[] before = entity.ToBytes();
            if (MoveGripPoints == null || !MoveGripPoints(entity, this, v))
                entity.MoveGripPoints(this, v);
            byte[] after = entity.ToBytes();
            Unchanged = ((IStructuralEquatable)before).Equals(after, StructuralComparisons.StructuralEqualityComparer);
            V = Vector3d.ZERO;
        }

        /// <summary>Draws the grip at Point; scale is drawing units per pixel.</summary>
        public virtual void Draw(Geometry g, double scale)
        {
            g.SetColor(Color.Blue);
            DrawSquare(g, Point, scale);
        }

        /// <summary>Draws the active grip and the line to where it is being dragged.</summary>
        public virtual void SelectDraw(Geometry g, double scale)
        {
            g.SetColor(Color.Red);
            DrawSquare(g, Point + V, scale);
        }

        void DrawSquare(Geometry g, Point3d p, double scale)
        {
            g.PushMatrix();
            g.Translated(p);
            g.Scaled(scale, scale, 1);
            g.DrawPolyline(new Point2d[] { new Point2d(-Size, -Size), new Point2d(Size, -Size), new Point2d(Size, Size), new Point2d(-Size, Size) }, 1, true);
            g.PopMatrix();
        }

        /// <summary>True when the pixel offset (x, y) from Point lies on the grip.</summary>
        public virtual bool Pick(int x, int y, double scale)
        {
            return Math.Abs(x) <= Size && Math.Abs(y) <= Size;
        }

        /// <summary>A click on a button grip; true when it was handled.</summary>
        public virtual bool MouseDown(int x, int y)
        {
            return false;
        }
    }

    /// <summary>
    /// A clickable check box shown beside a selected entity. A click toggles Checked and passes it
    /// to the entity as a zero move, so the entity's MoveGripPoints reads Checked and Data.
    /// </summary>
    public class CheckBoxGrip : Grip
    {
        public string Text;
        public bool Checked;
        readonly double height;
        readonly double width;
        /// <summary>True: sized in pixels at any zoom; false: sized in drawing units.</summary>
        readonly bool isScale;

        public CheckBoxGrip(Point2d pt, string text, double height, bool check, object data, bool scale = true)
            : base(pt, data)
        {
            Text = text;
            this.height = height;
            Checked = check;
            // The box takes one height before the text.
            width = Geometry.GetStringWidth(text, height, 0.7) + height;
            isButton = true;
            isScale = scale;
        }

        public override void Draw(Geometry g, double z)
        {
            g.SetColor(0, 127, 255);
            g.PushMatrix();
            g.Translated(Point);
            if (isScale)
                g.Scaled(z, z, 1);
            double len = height - 50;
            g.DrawPolyline(new Point2d[] { new Point2d(25, 15), new Point2d(len + 25, 15), new Point2d(len + 25, 15 + len), new Point2d(25, 15 + len) },
                isScale ? 2 : len * 0.1, true);
            g.DrawString(Text, new Point3d(height, 0, 0), height, 0, 0.7, 0);
            if (Checked)
                g.DrawPolyline(new Point2d[] { new Point2d(25, 15 + len * 0.5), new Point2d(25 + len * 0.4, 15), new Point2d(25 + len, 15 + len) },
                    isScale ? 5 : len * 0.3, false);
            g.PopMatrix();
        }

        public override bool Pick(int x, int y, double z)
        {
            double w = isScale ? width : width / z;
            double h = isScale ? height : height / z;
            return x >= 0 && y >= 0 && x <= w && y <= h;
        }

        public override bool MouseDown(int x, int y)
        {
            Checked = !Checked;
            entity.MoveGripPoints(this, Vector3d.ZERO);
            return true;
        }
    }
}
