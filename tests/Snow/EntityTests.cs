/*
 * Checks the Entity base through Dot, a point with one grip: copying, grip moves and undo all run
 * in the base. Dot overrides only drawing, Transform, grips and its own file data, so every result
 * here comes from the base working through those overrides.
 */
using System.Collections.Generic;
using System.Drawing;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class EntityTests
    {
        /// <summary>A point with one grip; it leaves grip moves to the base (Transform).</summary>
        public class Dot : Entity
        {
            public Point3d Position;
            public override void Draw(Geometry g) { g.DrawString("+", Position, 1, 0, 1, 0); }
            public override void Transform(Matrax3d m) { Position = m * Position; }
            public override void GetGripPoints(List<Grip> grips) { grips.Add(new Grip(this, Position, 0)); }
            /// <summary>
            /// The base data is written before Position and read before it, so reads follow the
            /// order of writes.
            /// </summary>
            public override void WriteFiele(SnowFile f) { base.WriteFiele(f); f.WritePoint3d(Position); }
            public override void ReadFiele(SnowFile f) { base.ReadFiele(f); Position = f.ReadPoint3d(); }
        }

        static Dot NewDot()
        {
            return new Dot { Position = new Point3d(1, 2, 0), Color = Color.Red, Layer = "Bars" };
        }

        [Fact]
        public void CopyKeepsBaseAndOwnData()
        {
            Dot d = NewDot();
            // The copy must be a new object with the base colour and layer and its own Position.
            Dot c = (Dot)d.Copy();
            Assert.NotSame(d, c);
            Assert.Equal(Color.Red.ToArgb(), c.Color.ToArgb());
            Assert.Equal("Bars", c.Layer);
            Assert.Equal(d.Position, c.Position);
        }

        [Fact]
        public void CommittedGripMoveTransformsEntityAndTellsNoChange()
        {
            Dot d = NewDot();
            List<Grip> grips = new List<Grip>();
            d.GetGripPoints(grips);
            // An uncommitted move leaves Position unchanged.
            grips[0].MoveBy(new Vector3d(10, 0, 0), false);
            Assert.Equal(new Point3d(1, 2, 0), d.Position);
            // A committed move goes through Transform: (1,2) + (10,0) gives (11,2).
            grips[0].MoveBy(new Vector3d(10, 0, 0), true);
            Assert.Equal(new Point3d(11, 2, 0), d.Position);
            Assert.False(grips[0].Unchanged);
            grips.Clear();
            // Fresh grips are taken at the new position.
            d.GetGripPoints(grips);
            Assert.Equal(new Point3d(11, 2, 0), grips[0].Point);
            // A committed zero move reports Unchanged.
            grips[0].MoveBy(Vector3d.ZERO, true);
            Assert.True(grips[0].Unchanged);
        }

        [Fact]
        public void RevokeRestoresThenRedoes()
        {
            Dot d = NewDot();
            // The snapshot is taken here, before the changes.
            RevokeModify rm = new RevokeModify(d);
            d.Position = new Point3d(5, 5, 0);
            d.Layer = "Other";
            rm.Revoke();
            Assert.Equal(new Point3d(1, 2, 0), d.Position);
            Assert.Equal("Bars", d.Layer);
            // The second Revoke puts back the changed values, so calls switch between the two
            // states.
            rm.Revoke();
            Assert.Equal(new Point3d(5, 5, 0), d.Position);
            Assert.Equal("Other", d.Layer);
        }
    }
}
