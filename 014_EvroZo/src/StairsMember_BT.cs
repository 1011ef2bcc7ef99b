/*
 * Models a reinforced stair flight that can be drawn, edited and saved. A few size, shape and
 * steel fields and four flag bits fully describe it, and Initz turns them into cached outline
 * points (z), bar polylines, bar label positions and rounded bar lengths. Draw renders that cache
 * in the member's local frame, mirroring it when Turn is set, and before each editable value it
 * passes EditText the same code that ReceiveInput later switches on for that value. ReceiveInput
 * validates the text, stores it and rebuilds the cache. Checkbox grips toggle the flags,
 * WriteSheet turns the cached bars into bar-schedule rows, and WriteFiele/ReadFiele persist the
 * fields in one fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// The fields above the cached-geometry block are the only persistent state; everything Initz
    /// builds is derived from them and must be rebuilt after any of them changes.
    /// </summary>
    public class StairsMember_BT : Snow.Entity
    {
        /// <summary>
        /// Insertion point: Draw translates to it, grips add it, and all other geometry is relative
        /// to it.
        /// </summary>
        Point2d P;
        string Name;
        string CodeName;
        /// <summary>
        /// Sheetn is a multiplier shown in the schedule counts only when it is greater than 1; it
        /// must be at least 1.
        /// </summary>
        int Sheetn;
        /// <summary>
        /// Mo is the number of full steps drawn; the flight has Mo + 1 vertical rises.
        /// </summary>
        int Mo;
        /// <summary>
        /// n is the inset of every bar from the concrete outline; ReceiveInput keeps it within
        /// 10..50 and at most Size2[0] / 2.
        /// </summary>
        int n;
        /// <summary>
        /// Shape[0] is the horizontal step length, Shape[1] the step height, and Shape[2] the flat
        /// run from x = 0 to the first rise at z[7].
        /// </summary>
        float[] Shape;
        /// <summary>
        /// Size[0] is the bottom support width left of x = 0, Size[1] the bottom level height
        /// (z[8]), Size[2] the top support width right of z[6], and Size[3] the top support depth
        /// below z[6] (z[4]).
        /// </summary>
        int[] Size;
        /// <summary>
        /// Size2[0] is the depth of the bottom flat part (z[8] down to z[1]), Size2[1] the slab
        /// thickness measured across the slope, and Size2[2] the width across the flight that
        /// WriteSheet uses for bar counts.
        /// </summary>
        int[] Size2;
        /// <summary>
        /// Steel[0] is used for BarLine0, Steel[1] for BarLine1 to BarLine3, and Steel[2] for the
        /// bars counted in the final schedule row.
        /// </summary>
        JB_ZJ_JJ[] Steel;

        /// <summary>
        /// Bit 0x01 is BottomFlat, 0x02 AutoShrink, 0x04 BottomType and 0x08 Turn; the file stores
        /// Flag as one byte.
        /// </summary>
        int Flag;
        bool AutoShrink
        {
            get { return (Flag & 0x02) == 0x02; }
            // Clears the bit and then ORs it back in, so the other flags are kept; for example,
            // Flag = 0x09 with AutoShrink set becomes 0x0B.
            set { Flag = (Flag & ~0x02) | (value ? 0x02 : 0); }
        }
        bool BottomFlat
        {
            get { return (Flag & 0x01) == 0x01; }
            set { Flag = (Flag & ~0x01) | (value ? 0x01 : 0); }
        }
        bool BottomType
        {
            get { return (Flag & 0x04) == 0x04; }
            set { Flag = (Flag & ~0x04) | (value ? 0x04 : 0); }
        }
        bool Turn
        {
            get { return (Flag & 0x08) == 0x08; }
            set { Flag = (Flag & ~0x08) | (value ? 0x08 : 0); }
        }

        /// <summary>
        /// Writes the fields in exactly the order ReadFiele reads them, so any change here needs
        /// the same change there. The leading Int16 0 is skipped on read, and array lengths are not
        /// written because they are fixed.
        /// </summary>
        public override void WriteFiele(Snow.SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteInt16(0);
            f.WritePoint2d(P);
            f.WriteString(Name);
            f.WriteString(CodeName);
            f.WriteByte((byte)Flag);
            f.WriteInt32(Sheetn);
            f.WriteInt32(Mo);
            f.WriteInt32(n);
            f.WriteInt32(Size[0]);
            f.WriteInt32(Size[1]);
            f.WriteInt32(Size[2]);
            f.WriteInt32(Size[3]);
            f.WriteInt32(Size2[0]);
            f.WriteInt32(Size2[1]);
            f.WriteInt32(Size2[2]);
            f.WriteFloat(Shape[0]);
            f.WriteFloat(Shape[1]);
            f.WriteFloat(Shape[2]);
            Steel[0].Write(f);
            Steel[1].Write(f);
            Steel[2].Write(f);
        }

        /// <summary>
        /// Reads into the Size, Size2, Shape and Steel arrays the constructor created, so those
        /// arrays must already exist with their fixed lengths.
        /// </summary>
        public override void ReadFiele(Snow.SnowFile f)
        {
            base.ReadFiele(f);
            /*i16 ver*/ f.ReadInt16();
            P = f.ReadPoint2d();
            Name = f.ReadString();
            CodeName = f.ReadString();
            // Only the low 8 bits survive a save, which is enough for the four flag bits.
            Flag = f.ReadByte();
            Sheetn = f.ReadInt32();
            Mo = f.ReadInt32();
            n = f.ReadInt32();
            Size[0] = f.ReadInt32();
            Size[1] = f.ReadInt32();
            Size[2] = f.ReadInt32();
            Size[3] = f.ReadInt32();
            Size2[0] = f.ReadInt32();
            Size2[1] = f.ReadInt32();
            Size2[2] = f.ReadInt32();
            Shape[0] = f.ReadFloat();
            Shape[1] = f.ReadFloat();
            Shape[2] = f.ReadFloat();
            Steel[0] = JB_ZJ_JJ.Read(f);
            Steel[1] = JB_ZJ_JJ.Read(f);
            Steel[2] = JB_ZJ_JJ.Read(f);
        }

        //尺寸信息
        float LongWidth { get { return Shape[0] * Mo; } }
        /// <summary>
        /// With the defaults, 150 × (13 + 1) = 2100, against LongWidth 280 × 13 = 3640.
        /// </summary>
        float RectoWidth { get { return Shape[1] * (Mo + 1); } }
        /// <summary>
        /// This is the full horizontal extent from x = 0 to the right edge of the top support, and
        /// the mirror span used when Turn is set. With the defaults it is 3640 + 600 + 200 = 4440.
        /// </summary>
        float Width { get { return LongWidth + Shape[2] + Size[2]; } }
        /// <summary>
        /// Unit vector up the slope; with the defaults it is (280, 150) / 317.6 ≈ (0.882, 0.472).
        /// </summary>
        Vector2d t { get { return new Vector2d(Shape[0], Shape[1]).Normal(); } }

        public override void Draw(Snow.Geometry g)
        {
            // The cache is built on first draw if nothing has built it yet.
            if (z == null) Initz();
            Snow.DimType dt = new Snow.DimType();
            dt.ArrowType = 1;
            dt.TextHeight = 100;
            dt.ArrowSize = 50;
            // A quarter turn, used for the vertical dimensions.
            double HI = Math.PI / 2d;

            g.PushMatrix();
            try
            {
                g.Translated(P.To3d());
                // Scaling by −1 in x and then translating by −Width maps x to Width − x. That is
                // the same mapping as FlipPoint, so the mirrored flight still spans 0..Width.
                if (Turn)
                {
                    g.PushMatrix();
                    g.Scaled(-1, 1, 1);
                    g.Translated(new Point3d(-Width, 0, 0));
                }
                {
                    // Traces the stepped top face from z[7]. After Mo steps and one last rise it
                    // ends exactly at z[6]; with the defaults it runs from (600, 400) to (4240,
                    // 2500).
                    double posX = z[7].X, posY = z[7].Y;
                    for (int i = 0; i < Mo; i++)
                    {
                        g.DrawLine(posX, posY, posX, posY + Shape[1]);
                        posY += Shape[1];
                        g.DrawLine(posX, posY, posX + Shape[0], posY);
                        posX += Shape[0];
                    }
                    g.DrawLine(posX, posY, posX, posY + Shape[1]);

                    // Outline of the top support, which extends Size[2] to the right of z[6] and
                    // z[4].
                    Point2d p = z[6] + Vector2d.XAxis * Size[2];
                    g.DrawLine(z[6], p + Vector2d.XAxis * Size[2]);
                    p -= Vector2d.YAxis * 100;
                    g.DrawLine(p, p + Vector2d.XAxis * Size[2]);
                    g.DrawLine(p, z[4] + Vector2d.XAxis * Size[2]);
                    g.DrawLine(z[4], z[4] + Vector2d.XAxis * Size[2]);

                    g.DrawLine(z[3], z[4]);

                    // z[0]–z[1]–z[2] is the bottom edge, and z[2]–z[3] is the sloped underside,
                    // parallel to the step line.
                    g.DrawLine(z[0], z[1]);
                    g.DrawLine(z[1], z[2]);

                    g.DrawLine(z[2], z[3]);

                    // Outline of the bottom support, which extends Size[0] to the left of x = 0.
                    p = z[8] - Vector2d.XAxis * Size[0];
                    g.DrawLine(z[7], p - Vector2d.XAxis * Size[0]);
                    p -= Vector2d.YAxis * Size2[0];
                    // With BottomType the bottom support is drawn as a full-depth block down to
                    // z[0], with an extra edge at the z[1] level.
                    if (BottomType)
                    {
                        g.DrawLine(p - Vector2d.XAxis * Size[0], z[0] - Vector2d.XAxis * Size[0]);
                    }
                    else
                    {
                        g.DrawLine(p, p - Vector2d.XAxis * Size[0]);
                        g.DrawLine(p, z[0] - Vector2d.XAxis * Size[0]);
                    }
                    g.DrawLine(z[0], z[0] - Vector2d.XAxis * Size[0]);
                    if (BottomType)
                    {
                        g.DrawLine(z[1].X, z[1].Y, z[1].X - Size[0], z[1].Y);
                        g.DrawLine(z[1].X - Size[0], z[8].Y, z[1].X - Size[0], z[1].Y);
                    }
                }
                {
                    System.Drawing.Color c = g.GetColor();
                    g.SetColor(255, 0, 0);

                    // BarLine2 is drawn only when neither bottom flag is set, because otherwise
                    // Initz has merged it into BarLine3.
                    g.DrawPolyline(BarLine0, 10, false);
                    g.DrawPolyline(BarLine1, 10, false);
                    if (!BottomFlat && !BottomType)
                    {
                        g.DrawPolyline(BarLine2, 10, false);
                    }
                    g.DrawPolyline(BarLine3, 10, false);

                    g.SetColor(c);
                }
                // The mirror is popped before any text, so text is never reversed; text positions
                // go through FlipPoint instead.
                if (Turn)
                {
                    g.PopMatrix();
                }
                //尺寸标注
                g.EditText(1);
                // Dimension chain along y = −100: Size[0], Shape[2], the stepped run and Size[2].
                // Each preceding EditText code is the ReceiveInput case that edits that value.
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(-Size[0], -100), FlipPoint(z[0].X, -100), FlipPoint(z[0].X, -300), null, 0);
                g.EditText(8);
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(z[0].X, -100), FlipPoint(z[7].X, -100), FlipPoint(z[7].X, -300), null, 0);
                g.EditText(11);
                // The label joins Shape[0], Mo and LongWidth with fixed strings. ReceiveInput case
                // 11 reads a step size and count back from this kind of text.
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(z[7].X, -100), FlipPoint(z[4].X, -100), FlipPoint(z[5].X, -300), Shape[0] + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10936) + Mo + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10942) + LongWidth, 0);
                g.EditText(3);
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(z[4].X, -100), FlipPoint(z[4].X + Size[2], -100), FlipPoint(z[4].X + Size[2], -300), null, 0);

                // Vertical dimensions sit 100 left of the bottom support.
                double posx = z[0].X - Size[0] - 100;
                g.EditText(2);
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(posx, z[0].Y), FlipPoint(posx, z[8].Y), FlipPoint(posx - 300, z[8].Y), null, HI);
                g.EditText(5);
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(posx, z[8].Y - Size2[0]), FlipPoint(posx, z[8].Y), FlipPoint(posx - 100, z[8].Y), null, HI);
                g.EditText(12);
                // Shows the rise count as Mo + 1; case 12 undoes this by storing the typed count
                // minus one.
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(posx, z[8].Y), FlipPoint(posx, z[6].Y), FlipPoint(posx - 300, z[6].Y), Shape[1] + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10948) + (Mo + 1) + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10954) + RectoWidth, HI);

                // The top support depth Size[3] is dimensioned 100 right of the support.
                posx = z[5].X + Size[2] + 100;
                g.EditText(4);
                Snow.Geometry.DrawRotatedDim(g, dt, FlipPoint(posx, z[4].Y), FlipPoint(posx, z[6].Y), FlipPoint(posx + 300, z[6].Y), null, HI);
                {
                    System.Drawing.Color c = g.GetColor();
                    g.SetColor(255, 0, 0);
                    //扎筋标注
                    if (!BottomFlat && !BottomType)
                    {
                        // Bar length labels use RectoZj for sloped segments and 0 for horizontal
                        // ones. Size2b[4] is shown only while BarLine3 is still a separate bar.
                        DrawBarLength(g, Size2b[4], BarLabelPos[4], RectoZj, 1);
                    }
                    DrawBarLength(g, Size2b[0], BarLabelPos[0], 0, 9);
                    DrawBarLength(g, Size2b[1], BarLabelPos[1], RectoZj, 9);
                    DrawBarLength(g, Size2b[2], BarLabelPos[2], 0, 1);
                    DrawBarLength(g, Size2b[3], BarLabelPos[3], RectoZj, 1);
                    g.SetColor(c);
                }
                //旁注
                Point2d np = FlipPoint(150, z[6].Y - 150);
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10960), np.To3d(), 150, 0, 0.9, 2);
                g.EditText(6);
                g.DrawString(Size2[1].ToString(), np.To3d(), 150, 0, 0.7, 0);
                np.Y -= 180;
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10970), np.To3d(), 150, 0, 0.9, 2);
                g.EditText(7);
                g.DrawString(Size2[2].ToString(), np.To3d(), 150, 0, 0.7, 0);
                np.Y -= 180;
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10980), np.To3d(), 150, 0, 0.9, 2);
                g.EditText(13);
                g.DrawString(Steel[0].RepString, np.To3d(), 150, 0, 0.7, 0);
                np.Y -= 180;
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(10990), np.To3d(), 150, 0, 0.9, 2);
                g.EditText(14);
                g.DrawString(Steel[1].RepString, np.To3d(), 150, 0, 0.7, 0);
                np.Y -= 180;
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11000), np.To3d(), 150, 0, 0.9, 2);
                g.EditText(15);
                g.DrawString(Steel[2].RepString, np.To3d(), 150, 0, 0.7, 0);
                //下方文字
                posx = LongWidth / 2;
                double posy = -600;
                g.EditText(16);
                g.DrawString(Name, new Point3d(posx, posy, 0), 200, 0, 1, 1);
                posy -= 150;
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11012), new Point3d(posx - 500, posy, 0), 100, 0, 1, 2);
                g.EditText(9);
                g.DrawString(Sheetn.ToString(), new Point3d(posx - 500, posy, 0), 100, 0, 1, 0);
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11026), new Point3d(posx, posy, 0), 100, 0, 1, 2);
                g.EditText(10);
                g.DrawString(n.ToString(), new Point3d(posx, posy, 0), 100, 0, 1, 0);
                g.DrawString(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11038), new Point3d(posx + 700, posy, 0), 100, 0, 1, 2);
                g.EditText(17);
                g.DrawString(CodeName, new Point3d(posx + 700, posy, 0), 100, 0, 1, 0);
            }
            catch { }
            g.PopMatrix();
        }

        /// <summary>
        /// Under Turn both the position and the angle are mirrored, so a label on a sloped segment
        /// follows the reversed slope.
        /// </summary>
        private void DrawBarLength(Snow.Geometry g, int length, Point2d pos, double angle, int align)
        {
            if (Turn)
            {
                pos.X = Width - pos.X;
                angle = -angle;
            }
            g.DrawString(length.ToString(), pos.To3d(), 100, angle, 0.7, align);
        }

        /// <summary>
        /// Mirrors only when Turn is set; with the defaults x = −200 becomes 4440 + 200 = 4640.
        /// </summary>
        private Point2d FlipPoint(double x, double y)
        {
            if (Turn)
            {
                x = Width - x;
            }
            return new Point2d(x, y);
        }

        /// <summary>
        /// data is the code given to EditText in Draw. A rejected value returns false with the
        /// entity unchanged; an accepted value rebuilds the cache and returns true.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            int c = (int)data;
            if (c > 0 && c < 0xB)
            {
                // The number is made positive and truncated, so "−250.7" becomes 250.
                int i = (int)Math.Abs(Text.Val(txt));
                if (c < 5)
                {
                    // Codes 1 to 4 map to Size[0] to Size[3], each at least 100.
                    if (i < 100)return false;
                    Size[c - 1] = i;
                }
                else if (c < 8)
                {
                    // Codes 5 and 6 set Size2[0] and Size2[1] within 50..500; code 7 sets
                    // Size2[2], which must be at least 500.
                    if ((c < 7 && (i < 50 || i > 500)) || (c == 7 && i < 500))
                    {
                        return false;
                    }
                    Size2[c - 5] = i;
                }
                else if (c == 8)
                {
                    if (i < 50)return false;
                    Shape[2] = i;
                }
                else if (c == 9)
                {
                    if (i < 1)return false;
                    Sheetn = i;
                }
                else if (c == 10)
                {
                    // The upper bound of Size2[0] / 2 keeps Size2[0] − 2n, which Initz uses, from
                    // going negative.
                    if (i < 10 || i > 50 || i > Size2[0] / 2)
                    {
                        return false;
                    }
                    n = i;
                }
            }
            else if (c == 11 || c == 12)
            {
                // The pattern's two named groups give the step size (20..1000) and the count
                // (2..50).
                string r = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11052);
                if (!Regex.IsMatch(txt, r))return false;
                Match f = Regex.Match(txt, r);
                float i = (float)Text.Val(f.Groups[O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11130)].Value);
                int j = (int)Text.Val(f.Groups[O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11136)].Value);
                if (i > 1000 || i < 20 || j > 50 || j < 2)
                {
                    return false;
                }
                // For code 11 the count is the number of steps and becomes Mo directly. For code
                // 12 it counts rises, so typing 14 rises gives Mo = 13.
                if (c == 11)
                {
                    Shape[0] = i;
                    Mo = j;
                }
                else
                {
                    Shape[1] = i;
                    Mo = j - 1;
                }
            }
            else if (c > 12 && c < 16)
            {
                // The text is normalised and then parsed into a bar spec; if no spec can be
                // extracted, the change is rejected.
                txt = JB.Replace(txt, true);
                Nullable<JB_ZJ_JJ> v = JB_ZJ_JJ.Extract(ref txt);
                if (!v.HasValue)return false;
                Steel[c - 13] = v.Value;
            }
            else if (c == 16)
            {
                if (string.IsNullOrWhiteSpace(txt))
                {
                    return false;
                }
                Name = txt.Trim();
            }
            else if (c == 17)
            {
                // The new CodeName must evaluate to non-zero with the parameter 10. Initz
                // evaluates the same expression with each bar's ZJ to get the lengths l and l1.
                int v = (int)Exp.Eval(txt, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11142), 10);
                if (v == 0)
                {
                    return false;
                }
                CodeName = txt.Trim();
            }
            else return false;

            // Every accepted change rebuilds the cached geometry, because all points and bar
            // lengths depend on these fields.
            Initz();
            return true;
        }

        public override void GetGripPoints(List<Snow.Grip> grips)
        {
            // FlipPoint works in local x, so P.X is added afterwards; the Y values already include
            // P.Y.
            Point2d p = FlipPoint(z[6].X, z[6].Y + P.Y + 100),
            p2 = FlipPoint(150, P.Y + z[6].Y - 150 - 900),
            p3 = FlipPoint(-Size[0], P.Y + Size[1] + 200);

            p.X += P.X;
            p2.X += P.X;
            p3.X += P.X;

            Snow.CheckBoxGrip cbg = new Snow.CheckBoxGrip(p, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11148), 100, AutoShrink, 1, false);
            grips.Add(cbg);
            cbg = new Snow.CheckBoxGrip(p2, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11160), 100, BottomFlat, 2, false);
            grips.Add(cbg);
            cbg = new Snow.CheckBoxGrip(p3, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11172), 100, BottomType, 3, false);
            grips.Add(cbg);
            // The Turn grip is not flipped, so it stays under the middle of the flight in either
            // orientation.
            cbg = new Snow.CheckBoxGrip(new Point2d(P.X + LongWidth / 2 - 100, P.Y - 900), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11184), 100, Turn, 4, false);
            grips.Add(cbg);
        }

        /// <summary>
        /// The drag offset is ignored; only the checkbox state and its data code, 1 to 4, matter.
        /// </summary>
        public override void MoveGripPoints(Snow.Grip g, Vector3d offset)
        {
            if (g is Snow.CheckBoxGrip)
            {
                Snow.CheckBoxGrip cbg = g as Snow.CheckBoxGrip;
                if ((int)cbg.Data == 1)
                {
                    AutoShrink = cbg.Checked;
                    Initz();
                }
                else if ((int)cbg.Data == 2)
                {
                    BottomFlat = cbg.Checked;
                    Initz();
                }
                else if ((int)cbg.Data == 3)
                {
                    BottomType = cbg.Checked;
                    Initz();
                }
                else if ((int)cbg.Data == 4)
                {
                    // Turn does not rebuild the cache, because the local geometry is the same and
                    // Draw applies the mirror.
                    Turn = cbg.Checked;
                }
            }
        }

        //定位点
        Point2d[] z;
        //斜板倾角
        double RectoZj;
        //钢筋段长
        int[] Size2b;
        //多段线线型
        Point2d[] BarLine0;
        /// <summary>
        /// Runs from the bottom flat part, past z[7], and up along the slope by the extension
        /// length l1.
        /// </summary>
        Point2d[] BarLine1;
        /// <summary>
        /// A hooked bar from the bottom flat part up the slope; it is folded into BarLine3 when
        /// BottomFlat or BottomType is set.
        /// </summary>
        Point2d[] BarLine2;
        /// <summary>
        /// A hooked bar that starts a quarter of the run below z[5] and continues to the top
        /// support.
        /// </summary>
        Point2d[] BarLine3;
        //钢筋段长标注位置
        Point2d[] BarLabelPos;
        /// <summary>
        /// Builds the nine outline points z[0]..z[8], the slope angle, the four bar polylines, the
        /// label positions and the rounded lengths. It must run after any field change and before
        /// Draw, GetGripPoints or WriteSheet read the cache.
        /// </summary>
        void Initz()
        {
            z = new Point2d[9];

            Vector2d t = this.t;
            Vector2d rt = t.Rotate90();
            RectoZj = t.Angle();
            // len is the reciprocal of rt's vertical part, so a thickness measured across the slab
            // times len gives its vertical extent. With the defaults, 120 across becomes about 136
            // vertically.
            double len = 1 / (rt * Vector2d.YAxis);

            z[0] = new Point2d();
            z[1] = new Point2d(0, Size[1] - Size2[0]);
            z[8] = new Point2d(0, Size[1]);
            z[7] = new Point2d(Shape[2], Size[1]);
            z[6] = new Point2d(LongWidth + Shape[2], z[8].Y + RectoWidth);
            z[5] = new Point2d(z[6].X, z[6].Y - Shape[1]);
            // z[3] lies below z[5] by the slab thickness, so the line from z[3] along t is the
            // underside, parallel to the step line through z[7] and z[5].
            z[3] = new Point2d(z[6].X, z[5].Y - len * Size2[1]);
            z[4] = new Point2d(z[6].X, z[6].Y - Size[3]);
            // The underside meets the bottom flat face at z[2]. With the defaults, z[3] = (4240,
            // 2214), so z[2] ≈ (4240 − 1934 × 280 / 150, 280) ≈ (630, 280).
            z[2] = new Line2d(z[1], Vector2d.XAxis).IntersectPoint(new Line2d(z[3], t));

            // a turns a horizontal distance into a length along the slope: 1 / 0.882 ≈ 1.134 with
            // the defaults.
            double a = 1 / t.X;
            // vt moves the bend point at z[2] by the inset n.
            Vector2d vt = Vector2d.OffSet(new Vector2d(-1, 0), t) * n;
            if (BottomType)
            {
                // BottomType starts the bar inside the bottom block, n from its left face and n
                // above z[1], then bends at z[2] and follows the underside to p3.
                Point2d p = z[1] - new Vector2d(Size[0] - n, -n), p2 = z[2] + vt, p3 = z[3] + new Vector2d(0, len * n);
                int l = (int)Exp.Eval(CodeName, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11192), Steel[0].ZJ);
                Point2d p4 = p3 + t * l;

                // If the full length l would run within 10 of the top face or the right edge, the
                // sloped part is cut to reach Size[2] − n − 10 horizontally. The rest of l, at
                // least 50, turns straight down as a hook.
                if (p4.Y > z[6].Y - 10 || p4.X > z[6].X + Size[2] - 10)
                {
                    p4 = p3 + t * (a * (Size[2] - n - 10));
                    Vector2d c = p4 - p3;
                    int j = (int)c.Length();
                    j = Math.Max(50, l - j);
                    p3 = p4;
                    p4 = p3 - Vector2d.YAxis * j;
                    BarLine0 = new Point2d[] { p, p2, p3, p4 };
                }
                else BarLine0 = new Point2d[] { p, p2, p4 };
            }
            else BarLine0 = new Point2d[] { z[1] + new Vector2d(-Size[0] / 2 - 25, n), 
                z[2] + vt, z[3] + new Vector2d(0, len * n) + t * ( a * (Size[2] / 2 + 25)) };
            
            // l1 is the CodeName expression evaluated with Steel[1].ZJ; it sets how far the upper
            // bars extend.
            int l1 = (int)Exp.Eval(CodeName, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11198), Steel[1].ZJ);
            Point2d p5 = z[7] - vt;
            // This is the horizontal run that places the bend inside the slab depth. With the
            // defaults, (120 − 40 − 10) / 0.472 ≈ 148.
            int m = (int)((Size2[1] - n * 2 - 10) / t.Y);
            BarLine1 = new Point2d[4];
            BarLine1[1] = z[8] - Vector2d.XAxis * (Size[0] - n * 2);
            BarLine1[1].Y -= n;
            BarLine1[0] = BarLine1[1] - Vector2d.YAxis * (Steel[1].ZJ * 15);
            // The downward leg is capped so it never goes below y = 0.
            if (BarLine1[0].Y < 0)
            {
                BarLine1[0].Y = 0;
            }
            BarLine1[2] = p5 + Vector2d.XAxis * m;
            BarLine1[3] = BarLine1[2] + t * Math.Max(l1 - m, 50);
            // With BottomType the bar starts only n inside the bottom block, and its leg runs down
            // through the flat part's depth instead of 15 × ZJ.
            if (BottomType)
            {
                BarLine1[1] = z[8] - Vector2d.XAxis * (Size[0] - n);
                BarLine1[1].Y -= n;
                BarLine1[0] = BarLine1[1] - Vector2d.YAxis * (Size2[0] - n * 2);
            }

            m = (int)((Size2[0] - n * 2 - 10) / t.Y);
            BarLine2 = new Point2d[4];
            BarLine2[1] = p5 - t * m;
            BarLine2[0] = BarLine2[1] - Vector2d.XAxis * Math.Max(l1 - m, 50);
            // Sloped length whose horizontal run is the larger of LongWidth / 5 and a quarter of
            // the total run past z[7]. With the defaults, max(728, 460) = 728, so 728 / 0.882
            // along t.
            BarLine2[2] = z[7] + t * (Math.Max(LongWidth / 5, (LongWidth + Shape[2]) / 4 - z[7].X) / t.X);
            BarLine2[2] -= Vector2d.YAxis * (1 / t.X * n);
            // The end hooks back across the slab through the thickness less both insets.
            BarLine2[3] = BarLine2[2] - rt * (Size2[1] - n * 2);

            Point2d p6 = z[5];
            // p6 is z[5] moved down by the inset n, converted to vertical distance.
            p6.Y -= len * n;
            // AutoShrink clips the top extension at 20 below the top face. Any remaining length,
            // at least 50, runs horizontally into the top support.
            if (AutoShrink)
            {
                Point2d p7 = p6 + t * l1;
                if (p7.Y > z[6].Y - 10)
                {
                    p7.Y = z[6].Y - 20;
                    // x follows from the clipped y along the slope: the rise divided by the
                    // tangent of the slope angle.
                    p7.X = p6.X + (p7.Y - p6.Y) / Math.Tan(RectoZj);
                    Vector2d c = p7 - p6;
                    int j = (int)c.Length();
                    j = Math.Max(50, l1 - j);
                    BarLine3 = new Point2d[4];
                    BarLine3[3] = p7 + Vector2d.XAxis * j;
                    BarLine3[2] = p7;
                    BarLine3[1] = p6 - t * (len * LongWidth / 4d);
                    BarLine3[0] = BarLine3[1] - rt * (Size2[1] - n * 2);
                }
                else
                {
                    BarLine3 = new Point2d[3];
                    BarLine3[2] = p6 + t * l1;
                    BarLine3[1] = p6 - t * (len * LongWidth / 4d);
                    BarLine3[0] = BarLine3[1] - rt * (Size2[1] - n * 2);
                }
            }
            else
            {
                // Without AutoShrink the bar runs along the slope to within n of the top support's
                // far side, then drops 15 × ZJ.
                BarLine3 = new Point2d[4];
                BarLine3[2] = p6 + t * (len * (Size[2] - n));
                BarLine3[1] = p6 - t * (len * LongWidth / 4d);
                BarLine3[3] = BarLine3[2];
                BarLine3[3].Y -= Steel[1].ZJ * 15;
                BarLine3[0] = BarLine3[1] - rt * (Size2[1] - n * 2);
            }

            // Each label sits at the middle of a segment, pushed n + 10 away from the bar so it
            // clears the line.
            BarLabelPos = new Point2d[5];
            BarLabelPos[0] = BarLine0[0].Mid(BarLine0[1]);
            BarLabelPos[1] = BarLine0[1].Mid(BarLine0[2]);
            BarLabelPos[2] = BarLine1[1].Mid(BarLine1[2]);
            BarLabelPos[3] = BarLine2[1].Mid(BarLine2[2]);
            BarLabelPos[4] = BarLine3[1].Mid(BarLine3[2]);

            BarLabelPos[0] -= Vector2d.YAxis * (n + 10);
            BarLabelPos[1] -= rt * (n + 10);
            BarLabelPos[2] += Vector2d.YAxis * (n + 10);
            BarLabelPos[3] += rt * (n + 10);
            BarLabelPos[4] += rt * (n + 10);

            Size2b = new int[5];
            Size2b[0] = UtilityB.GetLen_1((BarLine0[1] - BarLine0[0]).Length(), true);
            Size2b[1] = UtilityB.GetLen_1((BarLine0[2] - BarLine0[1]).Length(), true);
            Size2b[2] = UtilityB.GetLen_1((BarLine1[1] - BarLine1[2]).Length(), true);
            Size2b[3] = UtilityB.GetLen_1((BarLine2[1] - BarLine2[2]).Length(), true);
            Size2b[4] = UtilityB.GetLen_1((BarLine3[1] - BarLine3[2]).Length(), true);
            // With either bottom flag set, BarLine2's lower start and BarLine3's upper part become
            // a single bar; BarLine3 takes its place and label 3 is recomputed for its middle
            // segment.
            if (BottomFlat || BottomType)
            {
                List<Point2d> list = new List<Point2d>();
                list.Add(BarLine2[0]);
                list.Add(BarLine2[1]);
                for (int i = 2; i < BarLine3.Length; i++)
                {
                    list.Add(BarLine3[i]); 
                }
                BarLine3 = list.ToArray();
                BarLabelPos[3] = BarLine3[1].Mid(BarLine3[2]);
                BarLabelPos[3] += rt * (n + 10);
                Size2b[3] = UtilityB.GetLen_1((BarLine3[1] - BarLine3[2]).Length(), true);
            }
        }

        /// <summary>
        /// Builds one schedule row: a header string array, the bend points as integer x,y pairs,
        /// the segment lengths and a closing string array. pts needs at least one point.
        /// </summary>
        ArrayList BarRow(Point2d[] pts, JB_ZJ_JJ steel, int count, string spec)
        {
            Bound2d nd = new Bound2d(pts);
            int[] ay = new int[pts.Length * 2];
            string[] an = new string[pts.Length - 1];
            int l = 0;
            for (int i = 0; i < pts.Length; i++)
            {
                ay[l++] = (int)(pts[i].X - nd.X1);
                // Coordinates are relative to the bounding box corner, and y is negated.
                ay[l++] = -(int)(pts[i].Y - nd.Y1);
                if (i > 0)
                {
                    an[i - 1] = UtilityB.GetLen_1((pts[i] - pts[i - 1]).Length(), true) + "";
                }
            }
            ArrayList ar = new ArrayList();
            // The count gets the Sheetn suffix only when Sheetn is greater than 1.
            ar.Add(new string[] { "", O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11204), "", steel.JBZJ + "",
                count + (Sheetn > 1 ? O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11214) + Sheetn : "")
                , spec, "" });
            ar.Add(ay);
            ar.Add(an);
            ar.Add(new string[] { O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11220) });
            return ar;
        }

        /// <summary>
        /// Bar counts come from UtilityB.GetSL with the bar spacing JJ and a factor of 0.3. The
        /// main bars spread over Size2[2] − 100, and the last row is built from lengths measured
        /// along the cached bars.
        /// </summary>
        public List<Object> WriteSheet()
        {
            List<Object> list = new List<object>();

            int Le = Size2[2] - 100;
            //T0
            int b = UtilityB.GetSL(Le, Steel[0].JJ, 0.3);
            ArrayList xq = BarRow(BarLine0, Steel[0], b, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11226) + Steel[0].JJ);
            ((string[])xq[0])[0] = Name + (Sheetn > 1 ? O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11236) + Sheetn + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11242) : "");
            list.Add(xq);
            //T1
            b = UtilityB.GetSL(Le, Steel[1].JJ, 0.3);
            list.Add(BarRow(BarLine1, Steel[1], b, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11248) + Steel[1].JJ));
            // BarLine2 is listed only when it was not merged into BarLine3.
            if (!BottomFlat && !BottomType)
            {
                list.Add(BarRow(BarLine2, Steel[1], b, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11260) + Steel[1].JJ));
            }
            list.Add(BarRow(BarLine3, Steel[1], b, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11272) + Steel[1].JJ));
            //T2
            {
                // The last row's count is summed over the lengths of the main bar paths, each
                // shortened by 50 in most terms, measured along lines parallel to the slope.
                Vector2d dir = t;
                Point2d p = BarLine0[0], p2 = BarLine0[1], p3;
                Line2d l = new Line2d(BarLine0[1], dir);
                p3 = l.IntersectPoint(new Line2d(z[6], Vector2d.YAxis));
                if (!BottomType)
                {
                    // Without BottomType the first length is measured from x = 0, not from inside
                    // the bottom support.
                    p.X = 0;
                }
                Vector2d vx = p - p2;
                int L = (int)vx.Length();
                b = UtilityB.GetSL(L - 50, Steel[2].JJ, 0.3);
                vx = p2 - p3;
                L = (int)vx.Length();
                b += UtilityB.GetSL(L - 50, Steel[2].JJ, 0.3);
                l = new Line2d(BarLine2[1], dir);
                p = l.IntersectPoint(new Line2d(BarLine1[1], Vector2d.XAxis));
                L = (int)p.X;
                if (BottomType)
                {
                    // BarLine1[0].X is negative inside the bottom block, so subtracting it adds
                    // the block part.
                    L -= (int)BarLine1[0].X;
                }
                b += UtilityB.GetSL(L - 50, Steel[2].JJ, 0.3);
                if (!BottomFlat && !BottomType)
                {
                    vx = p - BarLine2[2];
                    L = (int)vx.Length();
                    b += UtilityB.GetSL(L, Steel[2].JJ, 0.3);
                    l = new Line2d(BarLine3[1], dir);
                    p3 = l.IntersectPoint(new Line2d(z[6], Vector2d.YAxis));
                    vx = p3 - BarLine3[1];
                    L = (int)vx.Length();
                    b += UtilityB.GetSL(L - 50, Steel[2].JJ, 0.3);
                }
                else
                {
                    // When BarLine2 is merged, the step line from z[7] to z[5] is used instead.
                    vx = z[5] - z[7];
                    L = (int)vx.Length();
                    b += UtilityB.GetSL(L - 50, Steel[2].JJ, 0.3);
                }
            }

            // The last row's length is the flight width less both insets.
            Le = Size2[2] - n * 2;
            list.Add(new string[] { "", O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11284), Le + "", Steel[2].JBZJ + "",
            b + (Sheetn > 1 ? O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11298) + Sheetn : ""), 
            O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11304) + Steel[2].JJ, "" });

            return list;
        }

        /// <summary>
        /// Only the insertion point is transformed; Draw only translates, so the member keeps its
        /// axis-aligned layout.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            P = P.Transform(m);
        }

        /// <summary>
        /// Creates a member with default values, lets the user place it with a preview, and adds it
        /// inside one record only if a point was given.
        /// </summary>
        public static void __DrawStairsMember_BT(Snow.Editor e)
        {
            StairsMember_BT o = new StairsMember_BT();
            Snow.PromptPointResult r = e.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11316), new Snow.PlaceEntityJig(o));
            if (r.Status != Snow.PromptStatus.OK)
            {
                return;
            }

            o.P = r.Value.To2d();
            e.StartRecord();
            e.AddEntity(o, true);
            e.EndRecord();
        }

        /// <summary>
        /// Default values. With these, LongWidth is 3640, RectoWidth 2100 and Width 4440.
        /// </summary>
        public StairsMember_BT()
        {
            uUaNwuWZY1owP5yHHgl.AVqBJqWdwvkKdKly2qf.T4i3pNjzd37CC();
            Name = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11328);
            CodeName = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11336);
            n = 20;
            Sheetn = 1;
            Mo = 13;
            Shape = new float[] { 280, 150, 600 };
            Size = new int[] { 200, 400, 200, 400 };
            Size2 = new int[] { 120, 120, 1500 };
            // Each bar spec is converted from a string.
            Steel = new JB_ZJ_JJ[] { O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11348), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11366), O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(11384) };
        }


    }
}
