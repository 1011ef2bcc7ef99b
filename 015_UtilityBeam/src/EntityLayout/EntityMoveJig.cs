/*
 * Previews a vertical drag of a group of entities. The constructor stores the entities and a base
 * point. Each WorldDraw call copies them, shifts the copies along Y by the cursor's Y distance
 * from that base point, and draws them, leaving the stored entities where they were.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace EntityLayout
{
    internal class EntityMoveJig : Snow.DrawJig
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Snow.Entity> OffsetEntitiesY(List<Snow.Entity> moveEntity, double a)
        {
            foreach (Snow.Entity entity in moveEntity)
            {
                if (entity is UtilityBeam.ChangGangJinView)
                {
                    UtilityBeam.ChangGangJinView changGangJinView = (UtilityBeam.ChangGangJinView)entity;
                    changGangJinView.Offset = new Grand.Point3d(changGangJinView.Offset.X, changGangJinView.Offset.Y + a, changGangJinView.Offset.Z);
                }
                else
                {
                    // Any entity that is not a ChangGangJinView is cast to RingJinView, and any
                    // other type throws InvalidCastException here.
                    UtilityBeam.RingJinView ringJinView = (UtilityBeam.RingJinView)entity;
                    ringJinView.Origin = new Grand.Point3d(ringJinView.Origin.X, ringJinView.Origin.Y + a, ringJinView.Origin.Z);
                }
            }
            // The same list is returned after its entities are changed in place.
            return moveEntity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal EntityMoveJig(List<Snow.Entity> gjin, Grand.Point3d a)
        {
            this.entities = new List<Snow.Entity>();
            this.basePoint = default(Grand.Point3d);
            // ToList copies the list itself, but the entity objects are still shared with the
            // caller.
            this.entities = gjin.ToList<Snow.Entity>();
            this.basePoint = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Grand.Point3d a, Snow.Geometry b)
        {
            List<Snow.Entity> list = this.entities.Select((Snow.Entity F) => F.Copy()).ToList<Snow.Entity>();
            // With base Y 100 and cursor Y 250, each copy moves up by 150.
            list = this.OffsetEntitiesY(list, a.Y - this.basePoint.Y);
            list.ForEach(delegate (Snow.Entity F)
            {
                F.Draw(b);
            });
        }

        private List<Snow.Entity> entities;

        private Grand.Point3d basePoint;
    }
}
