/*
 * Holds one labelled point, with its position, a mode number, an ordinal, a style and a text
 * suffix, and builds a Chinese caption from the mode and suffix. IsNear treats two labels as
 * matching when their positions agree within 5 units on each axis, either directly or with X and Y
 * swapped.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Etable;
using Forming;
using Grand;
using Snow;
using Snowe;
using Point2d = Grand.Point2d;
namespace PointProximity
{
   internal class PointLabel
   {
      internal Point2d Position;

      internal int Mode;

      internal int Ordinal;

      internal PileSettings Style;

      internal string Suffix;

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal string BuildLabel()
      {
         // Mode 1 selects the single-column centre-to-edge caption and Mode 2 the double-column
         // one; any other mode keeps the point-to-edge caption. For example, Mode 2 with Suffix
         // "350" gives "双立柱柱心到边(距离：350".
         string text = "点到边(";
         if (this.Mode == 1)
         {
            text = "单立柱柱心到边(";
         }
         else if (this.Mode == 2)
         {
            text = "双立柱柱心到边(";
         }
         return text + "距离：" + this.Suffix;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal bool IsNear(PointLabel a)
      {
         if (Math.Abs(a.Position.X - this.Position.X) < 5.0 && Math.Abs(a.Position.Y - this.Position.Y) < 5.0)
         {
            return true;
         }
         // This test compares this label's X with the other's Y and the reverse, so (100, 200) and
         // (202, 98) count as near.
         if (Math.Abs(a.Position.X - this.Position.Y) < 5.0 && Math.Abs(a.Position.Y - this.Position.X) < 5.0)
         {
            return true;
         }
         return false;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public PointLabel()
      {
         // The original default (PileSettings.ZheZi) is declared nowhere: a new label starts with no bar;
         // every creator sets Style.
         this.Style = PileSettings._;
      }
   }
}
