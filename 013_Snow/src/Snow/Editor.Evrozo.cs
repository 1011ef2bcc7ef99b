using System;
using System.Collections.Generic;
using Grand;

namespace Snow
{
    /// <summary>Short forms of Editor calls that 008 and 011 make.</summary>
    public static class EditorEvrozo
    {
        /// <summary>Every entity in the box p1–p2, unfiltered; window false takes the ones crossing it too.</summary>
        public static List<Entity> FindEntityAll(this Editor e, Point3d p1, Point3d p2, bool window = false)
        {
            return e.FindEntityAll(p1, p2, window, null);
        }

        /// <summary>The names ent draws inside the drawing box b; run on the canvas thread like Editor.PickName.</summary>
        public static List<object> PickName(this Editor e, Entity ent, Bound2d b)
        {
            return (List<object>)e.Doc.Run(new Func<Entity, Bound2d, List<object>>(e.Doc.PickName), ent, b);
        }
    }

    /// <summary>Layer names the suite gives entities of a fixed kind.</summary>
    public static class DefinedLayer
    {
        /// <summary>The layer of labels drawn outside their member (wall labels).</summary>
        public const string ExternalString = "ExternalString";
    }
}
