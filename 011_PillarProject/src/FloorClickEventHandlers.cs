/*
 * Declares callback types for a double-clicked floor and a right-clicked floor with an index.
 */
using System.Windows.Forms;
using Grand;

namespace PillarProject
{
    internal delegate void DoubleClickFloorEventHandler(PillarFloor floor);
    internal delegate void RightClickFloorEventHandler(PillarFloor floor, int index);
}
