/*
 * Base type giving derived types such as Marker one Position point.
 */
using System.Security.Cryptography;

using Snowe;
using System.Windows.Forms;

namespace PositionedModels
{
    class PositionedBase
    {
        internal Grand.Point2d Position;
    }
}
