/*
 * Defines a rebar view entity that draws one path of its owning RooGangJinGroupView and shows that
 * group's rebar attributes as read-only properties. Every getter and Draw read through Group,
 * which only the two-argument constructor sets. ReadFiele restores just MovePoint, IsRemoving and
 * PathIndex, so Group has to be assigned separately before the entity is drawn or inspected. Draw
 * projects the group's hook points twice: flattened onto the base point's Z level for the main
 * view, and flattened along Y for a second view drawn below it.
 */
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace UtilityBeam
{
    /// <summary>
    /// The property getters all read the owning group, so they need Group set.
    /// </summary>
    public class RooGangJinView : Entity
    {
        [System.ComponentModel.DisplayName("类型")]
        [Snow.EntityAttribute(Matching = true)]
        [System.ComponentModel.Category("钢筋")]
        public string GJTYPE
        {
            get { return Group.RebarTypeName; }
        }

        [System.ComponentModel.Category("钢筋")]
        [System.ComponentModel.DisplayName("起端部")]
        [Snow.EntityAttribute(Matching = true)]
        [System.ComponentModel.TypeConverter(typeof(HookModelConverter))]
        public string StartHook
        {
            get { return Group.StartHook; }
        }

        [System.ComponentModel.Category("钢筋")]
        [System.ComponentModel.DisplayName("止端部")]
        [System.ComponentModel.TypeConverter(typeof(HookModelConverter))]
        [Snow.EntityAttribute(Matching = true)]
        public string EndHook
        {
            get { return Group.EndHook; }
        }

        [System.ComponentModel.Category("钢筋")]
        [System.ComponentModel.DisplayName("起端部长度")]
        public int StartHookLen
        {
            get { return Group.StartHookLen; }
        }

        [System.ComponentModel.Category("钢筋")]
        [System.ComponentModel.DisplayName("止端部长度")]
        public int EndHookLen
        {
            get { return Group.EndHookLen; }
        }

        [System.ComponentModel.Category("钢筋")]
        [System.ComponentModel.DisplayName("排数")]
        public string SPai
        {
            get { return Group.RowText; }
        }

        [System.ComponentModel.Category("钢筋")]
        [System.ComponentModel.DisplayName("钢筋长度")]
        public int GjLen
        {
            get { return Group.GjLen; }
        }

        [System.ComponentModel.Category("钢筋")]
        [System.ComponentModel.DisplayName("直径级别")]
        public string SJBZJ
        {
            get { return Group.SizeGrade; }
        }

        public Point3d MovePoint;
        /// <summary>
        /// A value of -1 means no path is selected, and Draw then draws nothing.
        /// </summary>
        internal int PathIndex = -1;
        internal RooGangJinGroupView Group = null;

        public RooGangJinView()
        {
            this.MovePoint = new Point3d();
            PathIndex = -1;
            Group = null;
            IsRemoving = false;
        }

        public RooGangJinView(RooGangJinGroupView gangjin, int P)
        {
            this.MovePoint = new Point3d();
            PathIndex = -1;
            Group = null;
            IsRemoving = false;
            Group = gangjin;
            PathIndex = P;
        }

        public override void Draw(Snow.Geometry g)
        {
            // The bounds and null checks skip out-of-range or missing paths. When PathIndex is not
            // -1, Group must be non-null, because Group.paths is read first.
            if (PathIndex != -1 && PathIndex <= Group.paths.Length - 1 && Group.paths[PathIndex] != null)
            {
                var midPoints = Group.GetHookPoints(Group.paths[PathIndex].ToArray());
                List<Point2d> pts = new List<Point2d>();
                List<Point2d> pts1 = new List<Point2d>();
                // The hook point lists are appended in the order 0, 2, 1, so the polyline runs
                // through them in that sequence; getPts skips a null list.
                getPts(pts, pts1, midPoints[0], Group.GetBasePoint3d());
                getPts(pts, pts1, midPoints[2], Group.GetBasePoint3d());
                getPts(pts, pts1, midPoints[1], Group.GetBasePoint3d());

                List<Point2d> spts = Group.paths[PathIndex].Select(F => F.To2d()).ToList();
                g.DrawPolyline(pts, Group.LineWidth, false);

                g.SetColor(Group.Color);
                g.PushMatrix();

                // This shifts the second view down in Y by DrawOffset plus 1000. PushMatrix and
                // PopMatrix keep the shift from affecting later drawing.
                g.Translated(new Point3d(0, -(BeamProfiles.BeamProfile.DrawOffset + 1000), 0));
                g.DrawPolyline(pts1, Group.LineWidth, false);
                g.PopMatrix();
            }
        }

        void getPts(List<Point2d> pts, List<Point2d> pts1, List<Point3d> Points, Point3d a)
        {
            if (Points == null)
                return;
            for (int j = 0; j < Points.Count; j++)
            {
                // The point's offset from the base point loses its Z component for the 2D view and
                // its Y component for the XZ view. For example, base (0,0,0) and point (100,50,30)
                // give (100,50) for the 2D view, and (100,0,30) passed to ProjectToXZ.
                var v = Points[j] - a;
                var v1 = Vector3d.ZAxis * (Vector3d.ZAxis * v);
                var pt = a + (v - v1);
                pts.Add(pt.To2d());
                v1 = Vector3d.YAxis * (Vector3d.YAxis * v);
                pt = a + (v - v1);
                pts1.Add(BeamSettings.GeometryHelpers.ProjectToXZ(pt));
            }
        }

        public override void WriteFiele(Snow.SnowFile f)
        {
            // The leading byte is discarded by ReadFiele. The fields must be written and read in
            // the same order: byte, point, bool, int.
            f.WriteByte(0);
            f.WritePoint3d(this.MovePoint);
            f.WriteBool(this.IsRemoving);
            f.WriteInt32(this.PathIndex);
        }

        public override void ReadFiele(Snow.SnowFile f)
        {
            f.ReadByte();
            this.MovePoint = f.ReadPoint3d();
            this.IsRemoving = f.ReadBool();
            this.PathIndex = f.ReadInt32();
        }

        /// <summary>
        /// This flag is saved and restored with the entity.
        /// </summary>
        internal bool IsRemoving = false;
    }
}
