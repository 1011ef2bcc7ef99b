using System.Collections.Generic;
using Rendering.Recorder;

namespace Snow
{
    public abstract partial class Entity
    {
        /// <summary>
        /// Adds the simple entities (lines, arcs, texts) the entity draws, on its layer, to list;
        /// true when there were any, so the caller replaces the entity by them.
        /// </summary>
        public virtual bool Explode(List<Entity> list)
        {
            EntityRecorder g = new EntityRecorder(Document != null ? Document.DimTypeS : new Dictionary<string, DimType>());
            Draw(g);
            foreach (Entity e in g.Entities)
                e.Layer = Layer;
            list.AddRange(g.Entities);
            return g.Entities.Count > 0;
        }

        /// <summary>The simple entities the entity draws (see Explode(list)); empty when none.</summary>
        public List<Entity> Explode()
        {
            List<Entity> list = new List<Entity>();
            Explode(list);
            return list;
        }
    }
}
