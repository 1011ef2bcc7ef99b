/*
 * Declares a callback type that receives a single integer gap value.
 */
using System.Windows.Forms;
using Grand;

namespace PillarProject
{
    internal delegate void ChangeTimerEventHandler(int gap);
}
