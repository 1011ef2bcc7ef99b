/*
 * Holds two Point3d arrays, Path and Offsets, both null until callers assign them.
 */
using Grand;

namespace PointBuffers
{
    class PipeSegment
    {
         internal Point3d[] Path;
             internal Point3d[] Offsets;
        public PipeSegment()
        {
            Path = null;
            Offsets = null;
        }
    }
}
