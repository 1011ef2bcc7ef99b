using System.Collections.Generic;
using Grand;

namespace Snow
{
    /// <summary>What a double click on an entity hit: the names (Geometry.StartName) drawn under the cursor, innermost last.</summary>
    public class DoubleClickEntity
    {
        public object[] Names;

        public DoubleClickEntity(object[] names)
        {
            Names = names;
        }
    }

    /// <summary>
    /// The extend command's request to an entity: the window the entities were picked with,
    /// and either a typed length expression (IsKeyword) or the boundary entities to reach.
    /// </summary>
    public partial class ExtendEntity
    {
        public Editor Editor;
        public Bound2d Bound;
        public bool IsKeyword;
        /// <summary>The typed length, evaluated by the entity with its own variables.</summary>
        public string Expression;
        /// <summary>The entities to extend to (Intersect traces their drawing).</summary>
        public List<Entity> Boundarys = new List<Entity>();
    }
}
