using System.Collections.Generic;
using Grand;
using Recording;

namespace Snow
{
    public abstract partial class Entity
    {
        /// <summary>The box of everything the entity draws (empty when it draws nothing).</summary>
        public Bound3d BoundingBox()
        {
            GeometryRecorder g = new GeometryRecorder();
            g.Bounds = new Bound3d();
            Draw(g);
            return g.Bounds;
        }

        /// <summary>The plan box of the entities; Bound2d.Infinity (empty) for none.</summary>
        public static Bound2d GetListBoundingBox(IList<Entity> es)
        {
            Bound2d b = Bound2d.Infinity;
            foreach (Entity e in es)
            {
                Bound3d e3 = e.BoundingBox();
                if (e3.IsEmpty)
                    continue;
                b.Add(e3.LBPoint.To2d());
                b.Add(e3.RTPoint.To2d());
            }
            return b;
        }
    }
}
