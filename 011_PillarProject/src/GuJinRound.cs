/*
 * Models a segment between two points, with a truncated integer length and an fMove flag that the
 * constructor sets from the shape's minimum distance to the line, measured in both directions.
 */
using Grand;
using System;
using Snowe;
using System.Windows.Forms;
using System.Xml.XPath;
using Etable;
using PillarOper;

namespace PillarProject
{
    class GuJinRound
    {
        internal class RoundEdge
        {
            internal Grand.Point2d Start;
            internal Grand.Point2d End;
            internal bool fMove;
            internal int Length
            {
                get
                {
                    // The cast truncates, so a distance of 12.9 gives 12.
                    return (int)(Start - End).Length();
                }
            }
            internal RoundEdge(Grand.Point2d st, Grand.Point2d ed, StickShape sp)
            {
                this.fMove = true; Start = st; End = ed;
                double P1 = sp.GetMinLenToLine(st, ed);
                double P2 = sp.GetMinLenToLine(ed, st);
                // Both directions must fall within 1 of 40 to clear fMove: 39.5 and 40.2 clear it,
                // while 38.9 for either leaves it true.
                if (Math.Abs(P1 - 40) < 1 && Math.Abs(P2 - 40) < 1) { this.fMove = false; }
            }
        }
    }
}
