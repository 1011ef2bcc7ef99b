/*
 * A grip that takes typed input. A single integer moves the grip that distance along the line to
 * one of two anchor points, using whichever line the given point lies closer to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Forming;

namespace StringInputGripShapes
{
    class TextGrip : Grip
    {
        private object[] anchors;
        public TextGrip(Pointf p, object[] anchorPoints, object tag)
            : base(p, tag, false)
        {
            anchors = anchorPoints;
        }
        protected override bool InPutString(string str, Pointf p)
        {
            if (string.IsNullOrEmpty(str)) return false;
            str = str.Trim();
            if (string.IsNullOrEmpty(str)) return false;
            var IntAry = Text.ToIntS(str);
            if (IntAry.Count != 1) return false;
            // Forces the value negative when the text starts with a minus sign, whatever sign the
            // parser returned.
            if (str.StartsWith("-")) IntAry[0] = -Math.Abs(IntAry[0]);
            Vectorf direction = Vectorf.XAxis;
            double Abs = double.MaxValue;
            int sign = 1;
            if (anchors[0] != null)
            {
                var first = (Pointf)anchors[0];
                direction = Point - first;
                // The sign is -1 when p projects short of the grip. For example, anchor (0,0),
                // grip (100,0) and p (50,10) give 100 > 50, so typing 20 moves the grip to (80,0).
                if (direction.Length() > (p - first) * direction.Normal()) sign = -1;
                direction = direction.Normal();
                Abs = Math.Abs((p - first) * direction.R90);
            }
            if (anchors[1] != null)
            {
                var second = (Pointf)anchors[1];
                var otherDirection = Point - second;
                // Uses the second anchor's line when p is nearer to it. With the first anchor
                // null, Abs is still MaxValue, so this test always passes.
                if (Math.Abs((p - second) * otherDirection.Normal().R90) < Abs)
                {
                    sign = 1;
                    if (otherDirection.Length() > (p - second) * otherDirection.Normal()) sign = -1;
                    direction = otherDirection.Normal();
                    Abs = 0;
                }
            }
            if (Abs == double.MaxValue) return false;
            direction = direction * IntAry[0] * sign;
            if (Entity == null || Entity.Doc == null) return false;
            Move(Entity.Doc, true, Point + direction);
            return true;
        }
    }
}
