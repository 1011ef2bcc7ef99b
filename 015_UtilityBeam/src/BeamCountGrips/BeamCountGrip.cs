/*
 * Provides a beam grip that draws a dark-red square at its point and, once selected, a green
 * dimension showing the signed offset from that point. Typed input is evaluated as an expression
 * and trims the bound view at its head or tail inside one undo record.
 */
using System.Drawing;
using Snow;
using Grand;
using UtilityBeam;
using BeamSettings;
using Geo = Snow.Geometry;

namespace BeamCountGrips
{
    class BeamCountGrip : Grip
    {
        /// <summary>
        /// Sign taken from the constructor's object argument: -1 makes ApplyInput trim the head,
        /// any other value the tail, and it also signs the label.
        /// </summary>
        internal int Direction = 1;
        internal int Offset = 0;

        internal int GetOffset()
        {
            return Offset;
        }

        public BeamCountGrip(Grand.Point3d p, object obj) : base(p, obj)
        {
            Direction = (int)obj;
            InputString = ApplyInput;
            HideEntity = true;
        }
        public override void Draw(Geo g, double scl)
        {
            Color color = Color.DarkRed;
            DrawGrip(g, scl, color, Point);
        }
        private void DrawGrip(Geo g, double scl, Color color, Point3d P)
        {
            g.PushMatrix();
            g.SetColor(color);
            g.Translated(P);
            g.Scaled(scl, scl, 1);
            g.FillRectangle(new Point2d(-6, -6), 12, 12);
            g.PopMatrix();
        }
        public override void SelectDraw(Geo g, double scl)
        {
            var len = GetOffset();
            var p2 = new Point3d(Point.X + len, Point.Y, 0);
            DrawGrip(g, scl, VerClass.GreenLine, p2);
            g.DrawLine(p2.X, Point.Y - 30, p2.X, Point.Y + 30);
            g.DrawLine(Point.X, Point.Y, p2.X, Point.Y);
            g.DrawLine(Point.X, Point.Y - 30, Point.X, Point.Y + 30);
            // The label is Direction times the offset, so Direction -1 with Offset 200 shows -200.
            Geo.DrawLineString(g, (Direction * len).ToString(), Point.To2d(), new Point2d(p2.X, Point.Y), 150, 20, 0.7);
        }
        private bool ApplyInput(Entity ent, Grip grip, string text, Point3d point)
        {
            var view = (ChangGangJinView)ent;
            JB_ZJ spec = Direction == -1 ? view.GetStartSpec() : view.GetSpec();
            var doc = grip.entity.Doc();
            // The text may use two variables, bound to the spec's ZJ as an integer and to the Lae
            // value from the setup; the result is rounded by RoundToTenth before the trim.
            int len = GeometryHelpers.RoundToTenth(Exp.Eval(text, false, new object[]
            {
                StringResources.StringTable.GetString2(42856), spec.ZJ.ToInt32(),
                StringResources.StringTable.GetString2(42862), GeometryHelpers.Setup.GetLae(GarvoriaFrom.CurrentView.BeamType, spec, view.GetGangJinType() == BeamGangJinType.左腰筋, true, false)
            }));
            // The RevokeModify snapshot is added before the view changes, and
            // StartRecord/EndRecord bracket the trim so it undoes as one step.
            doc.StartRecord();
            doc.AddRecord(new RevokeModify(view));
            if (Direction == -1)
                view.TrimHead(len, true);
            else
                view.TrimTail(len);
            doc.EndRecord();
            return false;
        }
    }
}
