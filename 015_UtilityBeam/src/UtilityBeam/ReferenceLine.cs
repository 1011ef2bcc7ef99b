/*
 * Defines a drawable reference-line entity: a vertical line at XLen from SY down to
 * VerClass.PrimaryLoadValue, with a red marker showing its direction. Grips let the user shift the
 * line or flip the marker. WriteFiele and ReadFiele must stay in the same field order.
 * MoveGarvoriaLine works on the static selectedLine, so that field must be set before it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BeamSettings;
using Grand;
using ReferenceGrips2;
using Snow;

namespace UtilityBeam
{
    public class ReferenceLine : Entity
    {
        /// <summary>
        /// Target of MoveGarvoriaLine, which cleans it up by setting it to null at the end.
        /// </summary>
        private static ReferenceLine selectedLine;

        public ReferenceLine()
        {
            Layer = "参考色";
            Color = VerClass.RoyalBlueMark;
        }

        public ReferenceLine(int x, short sy, bool FX)
        {
            XLen = x;
            SY = sy;
            Layer = "次要辅助色";
            Color = VerClass.RoyalBlueMark;
            FangXiang = FX;
        }

        public int XLen { get; set; }
        public short SY { get; set; }
        public bool FangXiang { get; set; }

        public override void Draw(Geometry g)
        {
            g.SetColor(Color);
            Point2d top = new Point2d(XLen, SY);
            g.DrawPolyline(new List<Point2d>(2)
                    {
                        top,new Point2d(XLen,VerClass.PrimaryLoadValue) }.ToArray(), 3, false);

            g.SetColor(Color.Red);

            Point2d p = new Point2d(XLen, SY);
            // FangXiang picks the side of the marker: with XLen=1000, true puts the marker's outer
            // point at x=1250, false at x=750.
            Point2d p0 = new Point2d(XLen + 250 * (FangXiang ? 1 : -1), SY - 70);
            Point2d p1 = new Point2d(XLen, SY - 140);
            g.DrawPolyline(new List<Point2d>(3)
                    {
                        p,p0,p1  }.ToArray(), 2, false);
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this,
                new Point3d(XLen + 250 * (FangXiang ? 1 : -1), SY - 70, 0), 1));

            // The plain grip at the marker tip carries Data 1; the ReferenceLineGrip sits on the
            // line at the marker's mid-height.
            grips.Add(new ReferenceLineGrip(new Point3d(XLen, SY - 70, 0), FangXiang));
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g is ReferenceLineGrip)
            {
                var t = (ReferenceLineGrip)g;
                // The shift is rounded to the user's step before it is stored and added to XLen.
                t.Offset = GeometryHelpers.UserSettings.RoundToStep(offset.X);
                XLen += t.Offset;
            }
            else
            {
                int bh = (int)g.Data;
                Point3d m = (g.Point + offset);
                // Dragging the tip grip only sets the direction, by which side of the line it is
                // released on; it never moves the line.
                FangXiang = m.X > XLen;
            }
        }

        public override void Transform(Matrax3d m)
        {
            // Only the transformed X is kept, so SY is unchanged by any transform.
            Point2d s = new Point2d(XLen, SY).Transform(m);
            XLen = GeometryHelpers.RoundToTenth(s.X);
        }

        public override void WriteFiele(SnowFile f)
        {
            // A leading zero byte is written; ReadFiele reads this byte and ignores it.
            f.WriteByte(0);

            f.WriteInt32(XLen);
            f.WriteInt16(SY);
            f.WriteBool(FangXiang);
        }

        public override void ReadFiele(SnowFile f)
        {
            int v = f.ReadByte();

            XLen = f.ReadInt32();
            SY = f.ReadInt16();
            FangXiang = f.ReadBool();

            // Layer and colour are reset on load, so a line built by the three-argument
            // constructor comes back on the first constructor's layer.
            Layer = "参考色";
            Color = VerClass.RoyalBlueMark;
        }

        public void Drag(Vector3d v)
        {
            XLen += GeometryHelpers.RoundToTenth(v.X);
        }

        public static void MoveGarvoriaLine(Editor t)
        {
            var s = t.InputString("请输入参考线移动量：");
            if (s.Status == PromptStatus.OK)
            {
                string str = s.Value.ToLower();
                var regex = new System.Text.RegularExpressions.Regex(@"^d?[-+]?[\d]+$");
                var match = regex.Match(str);
                if (!match.Success)
                {
                    regex = new System.Text.RegularExpressions.Regex(@"^[-+]?[\d]+$");
                    match = regex.Match(str);
                    if (!match.Success) return;
                }
                // With XLen=1000 and FangXiang true, "d500" becomes "1000+500" and a new line is
                // added at 1500, leaving the selected line in place.
                if (match.Value.StartsWith("d"))
                {
                    var vv = match.Value.Replace("d", selectedLine.XLen.ToString() + (selectedLine.FangXiang ? "+" : "-"));
                    var yy = GeometryHelpers.RoundToTenth(Exp.Eval(vv, false, selectedLine.XLen));
                    var qw = new ReferenceLine(yy, selectedLine.SY, selectedLine.FangXiang);
                    qw.Created();

                    t.AddEntity(qw, true);
                }
                else
                {
                    // Without "d", the selected line itself moves: "300" with FangXiang false
                    // subtracts 300 from XLen.
                    selectedLine.XLen +=
                        (int.Parse(match.Value) * (selectedLine.FangXiang ? 1 : -1));
                }

                t.Created(null);
                t.Draw();
                t.Commit();
            }
            // Runs even when input is cancelled, so the selection is always cleared.
            t.ClearSeleEntityS();
            selectedLine = null;
        }
    }
}
