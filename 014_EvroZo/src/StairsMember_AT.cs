/*
 * Models one stair flight in section, with its reinforcement, as an entity that can be drawn,
 * saved and edited. UpdateModel turns the stored sizes and the left and right flags into cached
 * outline points and bar polylines. Draw, GetGripPoints and WriteSheet read those caches, so
 * UpdateModel must have run first; Draw runs it itself while the outline cache is null.
 * ReceiveInput validates an edited value by its numeric id and rebuilds the caches on success, and
 * checkbox grips toggle the flag bits. WriteFiele and ReadFiele persist only the inputs, never the
 * caches, in one shared field order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using EvroZo;
using System.ComponentModel;

namespace EvroZo
{
    // StairsMember_AT
    public class StairsMember_AT : Entity
    {
        /// <summary>
        /// Insertion point in drawing space; all cached model points are relative to it, so
        /// Transform only has to move this point.
        /// </summary>
        Point2d m_base_point;
        /// <summary>
        /// Bit set: 1 is the left flag, 2 the right flag and 4 the mirror flag; it is saved as a
        /// single byte.
        /// </summary>
        int m_CCKS;
        string m_name;
        string m_code;
        /// <summary>
        /// Offset of the bars from the slab faces; ReceiveInput keeps it from 10 to 50 and at most
        /// half of m_stairs_size_mm[0], so the leg length depth minus twice this is never negative.
        /// </summary>
        int m_height;
        int m_number;
        /// <summary>
        /// Number of treads; the flight has one more riser than this, which is why StepY multiplies
        /// by m_stairs_number + 1.
        /// </summary>
        int m_stairs_number;
        /// <summary>
        /// [0] is the horizontal run of one tread and [1] the rise of one step; their ratio sets
        /// the slope used throughout UpdateModel.
        /// </summary>
        float[] m_stair_width_depth;
        /// <summary>
        /// [0] and [2] extend the section left of the flight's foot and right of its top, [1]
        /// raises the first riser above the origin, and [3] is the drop from the top to grip[5];
        /// each must be at least 100.
        /// </summary>
        int[] m_length_size;

        /// <summary>
        /// [0] is the slab depth measured square to the slope (50 to 500); [1] (at least 500) is
        /// read only by WriteSheet as the span for bar counts and lengths.
        /// </summary>
        int[] m_stairs_size_mm;
        /// <summary>
        /// [0] feeds the first sheet row, [1] the sloped bar shapes and the anchor and hook
        /// lengths, [2] the last sheet row.
        /// </summary>
        JB_ZJ_JJ[] m_stair_angle;

        /// <summary>
        /// Seven outline points, null until UpdateModel runs: 2 is the origin, 0 the foot of the
        /// step profile, 6 its top, 1 and 4 the ends of the slab underside, 3 and 5 lie below 6.
        /// </summary>
        Point2d[] m_model_grip;
        Point2d[] m_model_left;
        /// <summary>
        /// With the left flag set, UpdateModel replaces this with one bar that also takes in
        /// m_model_drag's points.
        /// </summary>
        Point2d[] m_model_right;
        Point2d[] m_model_drag;
        /// <summary>
        /// Slope angle in radians, used to rotate length labels and, through Math.Tan, to slide a
        /// clamped anchor point along the slope.
        /// </summary>
        double m_angle;
        Point2d[] m_model_mid_grip;
        int[] m_model_mid_length;

        /// <summary>
        /// Each flag clears only its own bit before or-ing the new value, so the other flags are
        /// kept.
        /// </summary>
        bool m_flip_left { get { return (m_CCKS & 1) == 1; } set { m_CCKS = m_CCKS & ~1 | (value ? 1 : 0); } }
        bool m_flip_right { get { return (m_CCKS & 2) == 2; } set { m_CCKS = m_CCKS & ~2 | (value ? 2 : 0); } }
        bool m_flip_mirro { get { return (m_CCKS & 4) == 4; } set { m_CCKS = m_CCKS & ~4 | (value ? 4 : 0); } }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // A constant 16-bit zero precedes the fields; ReadFiele reads and discards it.
            f.WriteInt16(0);
            f.WritePoint2d(m_base_point);
            f.WriteString(m_name);
            f.WriteString(m_code);
            f.WriteByte((byte)m_CCKS);
            f.WriteInt32(m_number);
            f.WriteInt32(m_stairs_number);
            f.WriteInt32(m_height);
            f.WriteInt32(m_length_size[0]);
            f.WriteInt32(m_length_size[1]);
            f.WriteInt32(m_length_size[2]);
            f.WriteInt32(m_length_size[3]);
            f.WriteInt32(m_stairs_size_mm[0]);
            f.WriteInt32(m_stairs_size_mm[1]);
            f.WriteFloat(m_stair_width_depth[0]);
            f.WriteFloat(m_stair_width_depth[1]);
            m_stair_angle[0].Write(f);
            m_stair_angle[1].Write(f);
            m_stair_angle[2].Write(f);
        }

        /// <summary>
        /// Reads fields in exactly WriteFiele's order; a change to one method needs the same change
        /// in the other, or every later field is misread.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadInt16();
            m_base_point = f.ReadPoint2d();
            m_name = f.ReadString();
            m_code = f.ReadString();
            m_CCKS = f.ReadByte();
            m_number = f.ReadInt32();
            m_stairs_number = f.ReadInt32();
            m_height = f.ReadInt32();
            // Values go into the arrays allocated by the constructor, which is what makes these
            // index writes valid.
            m_length_size[0] = f.ReadInt32();
            m_length_size[1] = f.ReadInt32();
            m_length_size[2] = f.ReadInt32();
            m_length_size[3] = f.ReadInt32();
            m_stairs_size_mm[0] = f.ReadInt32();
            m_stairs_size_mm[1] = f.ReadInt32();
            m_stair_width_depth[0] = f.ReadFloat();
            m_stair_width_depth[1] = f.ReadFloat();
            m_stair_angle[0] = JB_ZJ_JJ.Read(f);
            m_stair_angle[1] = JB_ZJ_JJ.Read(f);
            m_stair_angle[2] = JB_ZJ_JJ.Read(f);
        }

        /// <summary>
        /// Total horizontal run: the defaults give 280 × 13 = 3640.
        /// </summary>
        float StepX { get { return m_stair_width_depth[0] * m_stairs_number; } }
        /// <summary>
        /// Total rise including the top riser: the defaults give 150 × 14 = 2100.
        /// </summary>
        float StepY { get { return m_stair_width_depth[1] * (m_stairs_number+1); } }

        /// <summary>
        /// Direction along the slope, which UpdateModel treats as a unit vector; for 280 by 150 its
        /// horizontal part is 280 / √(280² + 150²) ≈ 0.88.
        /// </summary>
        Vector2d Normal { get { return new Vector2d(m_stair_width_depth[0], m_stair_width_depth[1]).Normal(); } }

        /// <summary>
        /// The step profile, outline and red bars go through the optional mirror transform;
        /// dimensions and text are drawn afterwards without it, with positions reflected by GetP
        /// and DrawDim so the text never reads backwards.
        /// </summary>
        public override void Draw(Geometry g)
        {
            if (m_model_grip == null) UpdateModel();
            g.PushMatrix();
            try
            {
                g.Translated(m_base_point.To3d());
                // Scaling x by -1 and then shifting by -StepX maps x to StepX - x, the same
                // reflection as GetP, so the geometry and the labels cover the same span from 0 to
                // StepX.
                if (m_flip_mirro)
                {
                    g.PushMatrix();
                    g.Scaled(-1,1,1);
                    g.Translated(new Point3d(-StepX, 0, 0));
                }
                // Alternates riser and tread from grip[0]; with the defaults the loop climbs from
                // y 400 to 2350 and the final riser reaches grip[6].Y = 2500.
                double x = m_model_grip[0].X, y = m_model_grip[0].Y;
                int i;
                for (i=0;i< m_stairs_number; i++)
                {
                    g.DrawLine(x, y, x, y + m_stair_width_depth[1]);
                    y += m_stair_width_depth[1];
                    g.DrawLine(x, y, x + m_stair_width_depth[0], y);
                    x += m_stair_width_depth[0];
                }
                g.DrawLine(x, y, x, y + m_stair_width_depth[1]);
                // Section beyond the top of the flight, built from m_length_size[2] with a
                // 100-unit step down; the block below does the same on the left with
                // m_length_size[0].
                Point2d p1 = m_model_grip[6]+Vector2d.XAxis * m_length_size[2];
                g.DrawLine(m_model_grip[6], p1 + Vector2d.XAxis * m_length_size[2]);
                p1 -= Vector2d.YAxis * 100;
                g.DrawLine(p1, p1 + Vector2d.XAxis * m_length_size[2]);
                g.DrawLine(p1, m_model_grip[5] + Vector2d.XAxis * m_length_size[2]);
                g.DrawLine(m_model_grip[5], m_model_grip[5] + Vector2d.XAxis * m_length_size[2]);
                // 中间剖面线
                g.DrawLine(m_model_grip[4], m_model_grip[5]);
                p1 = m_model_grip[0] - Vector2d.XAxis * m_length_size[0];
                g.DrawLine(m_model_grip[0], p1 - Vector2d.XAxis * m_length_size[0]);
                p1 -= Vector2d.YAxis * 100;
                g.DrawLine(p1, p1 - Vector2d.XAxis * m_length_size[0]);
                g.DrawLine(p1, m_model_grip[2] - Vector2d.XAxis * m_length_size[0]);
                g.DrawLine(m_model_grip[2], m_model_grip[2] - Vector2d.XAxis * m_length_size[0]);
                // Left edge from the origin up to grip[1], then the slab underside from grip[1] up
                // to grip[4].
                g.DrawLine(m_model_grip[2], m_model_grip[1]);
                g.DrawLine(m_model_grip[1], m_model_grip[4]);

                // 画钢筋.
                Color clr = g.GetColor();
                g.SetColor(255, 0, 0);
                g.DrawPolyline(m_model_left, 10);
                g.DrawPolyline(m_model_right, 10);
                // With the left flag set, m_model_right already holds these points.
                if (!m_flip_left) g.DrawPolyline(m_model_drag, 10);
                g.SetColor(clr);
                // Ends the mirror transform before any text is drawn.
                if (m_flip_mirro) g.PopMatrix();
                DimType dim = new DimType();
                dim.ArrowType = 1; dim.TextHeight = 100; dim.ArrowSize = 50;
                double rot = Math.PI / 2;
                // EditText tags the next item with an id; the items tagged p9 and p10 show text in
                // the "size*count" form that ReceiveInput's ids 9 and 10 parse.
                g.EditText((int)PropID.p1);
                Geometry.DrawRotatedDim(g, dim, GetP(m_model_grip[1].X - m_length_size[0], -100), GetP(m_model_grip[1].X, -100), GetP(m_model_grip[1].X, -300), null, 0);
                g.EditText((int)PropID.p9);
                Geometry.DrawRotatedDim(g, dim, GetP(m_model_grip[0].X, -100), GetP(m_model_grip[5].X, -100), new Point2d(m_model_grip[5].X, -300), m_stair_width_depth[0] + "*" + m_stairs_number + "=" + StepX, 0);
                g.EditText((int)PropID.p3);
                Geometry.DrawRotatedDim(g, dim, GetP(m_model_grip[5].X, -100), GetP(m_model_grip[5].X+ m_length_size[2], -100), GetP(m_model_grip[5].X + m_length_size[2], -300), null, 0);
                // x of the left vertical dimensions, 100 beyond the left extension; it is reused
                // on the right at StepX + m_length_size[2] + 100.
                double _ang = m_model_grip[0].X - m_length_size[0] - 100;
                g.EditText((int)PropID.p2);
                Geometry.DrawRotatedDim(g, dim, GetP(_ang, m_model_grip[2].Y), GetP(_ang, m_model_grip[0].Y), GetP(_ang-300, m_model_grip[0].Y), null, rot);
                g.EditText((int)PropID.p10);
                Geometry.DrawRotatedDim(g, dim, GetP(_ang , m_model_grip[0].Y), GetP(_ang , m_model_grip[6].Y), GetP(_ang-300, m_model_grip[6].Y), m_stair_width_depth[1] + "*" + (m_stairs_number+1) + "=" + StepY, rot);
                _ang = m_model_grip[5].X + m_length_size[2] + 100;
                g.EditText((int)PropID.p4);
                Geometry.DrawRotatedDim(g, dim, GetP(_ang, m_model_grip[5].Y), GetP(_ang, m_model_grip[6].Y), GetP(_ang + 300, m_model_grip[6].Y), null, rot);
                // Label column 150 in from the left end (or the right end when mirrored) and 150
                // below the top, moving 180 down per row for five rows.
                Point2d p = new Point2d(150, m_model_grip[6].Y - 150);
                if (m_flip_mirro) p.X = StepX - 150;
                g.DrawString("楼梯间标高", p.To3d(), 150, 0, 0.9, 2);
                g.EditText((int)PropID.p5);
                g.DrawString(m_stairs_size_mm[0].ToString(), p.To3d(), 150, 0, 0.7, 0);
                p.Y = p.Y - 180;
                g.DrawString("下层平台标高", p.To3d(), 150, 0, 0.9, 2);
                g.EditText((int)PropID.p6);
                g.DrawString(m_stairs_size_mm[1].ToString(), p.To3d(), 150, 0, 0.7, 0);
                p.Y = p.Y - 180;
                g.DrawString("上层平台标高", p.To3d(), 150, 0, 0.9, 2);
                g.EditText((int)PropID.p11);
                g.DrawString(m_stair_angle[0].RepString, p.To3d(), 150, 0, 0.7, 0);
                p.Y = p.Y - 180;
                g.DrawString("左侧底标筋", p.To3d(), 150, 0, 0.9, 2);
                g.EditText((int)PropID.p12);
                g.DrawString(m_stair_angle[1].RepString, p.To3d(), 150, 0, 0.7, 0);
                p.Y = p.Y - 180;
                g.DrawString("右侧底标筋", p.To3d(), 150, 0, 0.9, 2);
                g.EditText((int)PropID.p13);
                g.DrawString(m_stair_angle[2].RepString, p.To3d(), 150, 0, 0.7, 0);

                // Title centred under the flight at y -600, with three label and value pairs 150
                // lower at x offsets -500, 0 and +700.
                double x_1 = StepX / 2, y_1 = -600;
                g.EditText((int)PropID.p14);
                g.DrawString(m_name, new Point3d(x_1, y_1, 0), 200, 0, 1, 1);
                y_1 -= 150;
                g.DrawString("数量", new Point3d(x_1 - 500, y_1, 0), 100, 0, 1, 2);
                g.EditText((int)PropID.p7);
                g.DrawString(m_number.ToString(), new Point3d(x_1 - 500, y_1, 0), 100, 0, 1, 0);
                g.DrawString("层高", new Point3d(x_1, y_1, 0), 100, 0, 1, 2);
                g.EditText((int)PropID.p8);
                g.DrawString(m_height.ToString(), new Point3d(x_1, y_1, 0), 100, 0, 1, 0);
                g.DrawString("编号", new Point3d(x_1 + 700, y_1, 0), 100, 0, 1, 2);
                g.EditText((int)PropID.p15);
                g.DrawString(m_code, new Point3d(x_1 + 700, y_1, 0), 100, 0, 1, 0);
                g.SetColor(255, 0, 0);
                DrawDim(g, m_model_mid_length[0], m_model_mid_grip[0], m_angle, (int)PropID.p9);
                DrawDim(g, m_model_mid_length[1], m_model_mid_grip[1], m_angle, 1);
                // With the left flag set, the merged bar's length is already in
                // m_model_mid_length[1].
                if (!m_flip_left)
                {
                    DrawDim(g, m_model_mid_length[2], m_model_mid_grip[2], m_angle, 1);
                }
            }
            catch
            {
            }
            // The catch above swallows any drawing exception, so this pop still matches the first
            // PushMatrix.
            g.PopMatrix();
        }
        /// <summary>
        /// When mirrored, the position is reflected and the angle negated so the label stays
        /// parallel to the reflected bar.
        /// </summary>
        void DrawDim(Geometry g,int value,Point2d pos,double angle,int align)
        {
             if (m_flip_mirro)
            {
                pos.X = StepX - pos.X;
                angle = -angle;
            }
            g.DrawString(value.ToString(), pos.To3d(), 100, angle, 0.7, align);
        }
        /// <summary>
        /// Reflects x only; with the defaults x 0 becomes 3640.
        /// </summary>
        Point2d GetP(double x,double y)
        {
            if (m_flip_mirro)
            {
                x = StepX - x;
            }
            return new Point2d(x, y);
        }

        /// <summary>
        /// data carries the numeric id of the edited item. A rejected value returns false before
        /// any field changes; an accepted one rebuilds the model.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            int n = (int)data;
            if (n > 0 && n < 9)
            {
                // The sign is dropped, so "-250" is taken as 250.
                int val = (int)Math.Abs(Text.Val(txt));
                if (n < 5)
                {
                    if (val < 100) return false;
                    m_length_size[n - 1] = val;
                }
                else if (n < 7)
                {
                    if (n == 5 && (val < 50 || val > 500) || n == 6 && val < 500) return false;
                    m_stairs_size_mm[n - 5] = val;
                }
                else if (n == 7)
                {
                    if (val < 1) return false;
                    m_number = val;
                }
                else if (n == 8)
                {
                    // With depth 120 the limit is 50; with depth 80 it is 40, by integer division.
                    if (val < 10 || val > 50 || val > m_stairs_size_mm[0] / 2) return false;
                    m_height = val;
                }
            }
            else if (n == 9 || n == 10)
            {
                // A size of 2 to 4 digits, any non-digits, then a count of 1 to 3 digits: "280*13"
                // gives w 280 and n 13. The pattern isn't anchored, so surrounding text is
                // ignored.
                string pattern = @"(?<w>\d{2,4})\D*(?<n>\d{1,3})";
                if (!Regex.IsMatch(txt, pattern)) return false;
                Match m = Regex.Match(txt, pattern);
                float w = (float)Text.Val(m.Groups["w"].Value);
                int n_1 = (int)Text.Val(m.Groups["n"].Value);
                if (w > 1000 || w < 20 || n_1 > 50 || n_1 < 2) return false;
                if (n == 9)
                {
                    m_stair_width_depth[0] = w;
                    m_stairs_number = n_1;
                }
                else
                {
                    m_stair_width_depth[1] = w;
                    // Id 10 counts risers, so "150*14" gives 13 treads; ids 9 and 10 both
                    // overwrite m_stairs_number.
                    m_stairs_number = n_1 - 1;
                }
            }
            else if (n > 10 && n < 14)
            {
                // Ids 11 to 13 fill m_stair_angle[0..2]; if parsing fails, the old value stays.
                txt = JB.Replace(txt);
                JB_ZJ_JJ? c = JB_ZJ_JJ.Extract(ref txt);
                if (!c.HasValue) return false;
                m_stair_angle[n - 11] = c.Value;
            }
            else if (n == 14)
            {
                if (string.IsNullOrWhiteSpace(txt)) return false;
                m_name = txt.Trim();
            }
            else if (n == 15)
            {
                // Only a non-zero result is required; the trimmed text is stored, and UpdateModel
                // evaluates it again for the anchor length.
                int val = (int)Exp.Eval(txt, false, "楼梯", 10);
                if (val == 0) return false;
                m_code = txt.Trim();
            }
            else return false;
            UpdateModel(); 
            return true;
        }

        /// <summary>
        /// Model points are reflected by GetP and then shifted by m_base_point; Data 1, 2 and 3
        /// select the flag in MoveGripPoints.
        /// </summary>
        public override void GetGripPoints(System.Collections.Generic.List<Grip> grips)
        {
            Point2d p1 = GetP(m_model_grip[6].X, m_model_grip[6].Y + m_base_point.Y + 100);
            // One row below Draw's fifth label row, which sits at top - 150 - 4 × 180 = top - 870.
            Point2d p2 = GetP(150, m_base_point.Y + m_model_grip[6].Y - 150 - 900);
            p1.X = p1.X + m_base_point.X;
            p2.X = p2.X + m_base_point.X;
            CheckBoxGrip b1 = new CheckBoxGrip(p1, "右侧", 100, m_flip_right, 1, false);
            grips.Add(b1);
            CheckBoxGrip b2 = new CheckBoxGrip(p2, "左侧", 100, m_flip_left, 2, false);
            grips.Add(b2);
            CheckBoxGrip b3 = new CheckBoxGrip(new Point2d(m_base_point.X + StepX / 2 - 100, m_base_point.Y - 900), "镜像", 100, m_flip_mirro, 3, false);
            grips.Add(b3);
        }

        /// <summary>
        /// Only checkbox grips act, and the offset is ignored; the right and left flags change the
        /// bars, so the model is rebuilt.
        /// </summary>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g is CheckBoxGrip)
            {
                CheckBoxGrip cg = g as CheckBoxGrip;
                if ((int)g.Data == 1)
                {
                    m_flip_right = cg.Checked;
                    UpdateModel();
                }
                else if ((int)g.Data == 2)
                {
                    m_flip_left = cg.Checked;
                    UpdateModel();
                }
                else if ((int)g.Data == 3)
                {
                    // Mirroring is applied only when drawing, so the cached model stays valid.
                    m_flip_mirro = cg.Checked;
                }
            }
        }

        /// <summary>
        /// Works in unmirrored model space with the origin at the section's lower left corner.
        /// </summary>
        void UpdateModel()
        {
            m_model_grip = new Point2d[7];
            // 和地面线的夹角.
            Vector2d v1 = Normal;
            Vector2d v2 = v1.Rotate90();
            // ang_1 is 1 over v2's vertical part, about 1.13 for the default steps; it turns
            // depths and covers measured square to the slope into vertical distances.
            m_angle = v1.Angle();
            // 和y轴的夹角.
            double ang_1 = 1 / (v2 * Vector2d.YAxis);
            // 左侧剖面宽.
            m_model_grip[0] = new Point2d(0, m_length_size[1]);
            // Defaults: grip[0] = (0, 400); the 120 depth drops about 136, so grip[1] is near (0,
            // 264).
            m_model_grip[1] = new Point2d(0, m_model_grip[0].Y - ang_1 * m_stairs_size_mm[0]);
            m_model_grip[2] = new Point2d();           // 相对原点.
            // Defaults: grip[6] = (3640, 2500), grip[3] at y 2350, grip[4] about 2214, grip[5] at
            // 2100.
            m_model_grip[6] = new Point2d(StepX, m_model_grip[0].Y + StepY);
            m_model_grip[3] = new Point2d(m_model_grip[6].X, m_model_grip[6].Y - m_stair_width_depth[1]);
            m_model_grip[4] = new Point2d(m_model_grip[6].X, m_model_grip[3].Y-ang_1 * m_stairs_size_mm[0]);
            m_model_grip[5] = new Point2d(m_model_grip[6].X, m_model_grip[6].Y-m_length_size[3]);

            // Turns horizontal extensions into lengths along the slope: the default 200 becomes
            // len 226.
            double ang_2 = 1 / v1.X;
            int len = (int)(ang_2 * m_length_size[0]);
            int len_1 = (int)(ang_2 * m_length_size[2]);
            m_model_left = new Point2d[2];
            m_model_left[0] = m_model_grip[1] - v1 * len;
            m_model_left[1] = m_model_grip[4] + v1 * len_1 / 2;
            // Lifts the bar one cover above the slab underside, parallel to it.
            m_model_left[0].Y += ang_1 * m_height;
            m_model_left[1].Y += ang_1 * m_height;
            // Anchor length, evaluated from the code text with element [1]'s ZJ as the last
            // argument.
            int anchor = (int)Exp.Eval(m_code, false, "钢筋直径", m_stair_angle[1].ZJ);
            Point2d m_pos = m_model_grip[0];
            m_pos.Y -= ang_1 * m_height;
            // If the extension along the slope is shorter than the anchor, the bar gets a downward
            // hook of ZJ × 15, clipped at y 0; otherwise it runs back along the slope for the full
            // anchor. Either shape ends with a leg square to the slope, of depth less twice the
            // cover.
            if (len < anchor)
            {
                m_model_right = new Point2d[4];
                m_model_right[1] = m_pos - v1 * (ang_1 * (m_length_size[0] - m_height));
                m_model_right[2] = m_pos + v1 * (ang_1 * StepX / 4);
                m_model_right[0] = m_model_right[1];
                m_model_right[0].Y -= m_stair_angle[1].ZJ * 15;
                if (m_model_right[0].Y < 0) m_model_right[0].Y = 0;
                m_model_right[3] = m_model_right[2] - v2 * (m_stairs_size_mm[0] - m_height * 2);

            }
            else
            {
                m_model_right = new Point2d[3];
                m_model_right[0] = m_pos - v1 * anchor;
                m_model_right[1] = m_pos + v1 * (ang_1 * StepX / 4);
                m_model_right[2] = m_model_right[1] - v2 * (m_stairs_size_mm[0] - m_height * 2);
            }
            m_pos = m_model_grip[3];
            m_pos.Y -= ang_1 * m_height;
            if (!m_flip_right)
            {
                m_model_drag = new Point2d[4];
                m_model_drag[1] = m_pos + v1 * (ang_1 * (m_length_size[2] - m_height));
                m_model_drag[2] = m_pos - v1 * (ang_1 * StepX / 4);
                m_model_drag[0] = m_model_drag[1];
                m_model_drag[0].Y -= m_stair_angle[1].ZJ * 15;
                m_model_drag[3] = m_model_drag[2] - v2 * (m_stairs_size_mm[0] - m_height * 2);
            }
            else
            {
                Point2d p_1 = m_pos + v1 * anchor;
                // If the full anchor would come within 10 of the top surface, the point is held 20
                // below it and slid along the slope, and the rest of the anchor (at least 50) runs
                // horizontally.
                if (p_1.Y > m_model_grip[6].Y - 10)
                {
                    p_1.Y = m_model_grip[6].Y - 20;
                    p_1.X = m_pos.X + (p_1.Y - m_pos.Y) / Math.Tan(m_angle);
                    int len_2 = (int)(p_1-m_pos).Length();
                    len_2 = Math.Max(50,anchor - len_2);
                    m_model_drag = new Point2d[4];
                    m_model_drag[0] = p_1 + Vector2d.XAxis * len_2;
                    m_model_drag[1] = p_1;
                    m_model_drag[2] = m_pos - v1 * (ang_1*StepX / 4);
                    m_model_drag[3] = m_model_drag[2] - v2 * (m_stairs_size_mm[0] - m_height * 2);
                }
                else
                {
                    m_model_drag = new Point2d[3];
                    m_model_drag[0] = m_pos + v1 * anchor;
                    m_model_drag[1] = m_pos - v1 * (ang_1*StepX / 4);
                    m_model_drag[2] = m_model_drag[1] - v2 * (m_stairs_size_mm[0] - m_height * 2);
                }
            }
            m_model_mid_grip = new Point2d[3];
            m_model_mid_grip[0] = m_model_left[0] + (m_model_left[1] - m_model_left[0]) / 2;
            // Length-3 and Length-2 select the sloped run: points 1 and 2 of a four-point bar, 0
            // and 1 of a three-point one.
            m_model_mid_grip[1] = m_model_right[m_model_right.Length-3] + (m_model_right[m_model_right.Length - 2] - m_model_right[m_model_right.Length-3]) / 2;
            m_model_mid_grip[2] = m_model_drag[m_model_drag.Length-3] + (m_model_drag[m_model_drag.Length - 2] - m_model_drag[m_model_drag.Length-3]) / 2;

            // Labels sit cover + 10 off the bar, square to the slope.
            m_model_mid_grip[0] = m_model_mid_grip[0] - v2 * (m_height + 10);
            m_model_mid_grip[1] = m_model_mid_grip[1] + v2 * (m_height + 10);
            m_model_mid_grip[2] = m_model_mid_grip[2] + v2 * (m_height + 10);
            m_model_mid_length = new int[3];
            m_model_mid_length[0] = UtilityB.GetLen_1((m_model_left[1] - m_model_left[0]).Length());
            m_model_mid_length[1] = UtilityB.GetLen_1((m_model_right[m_model_right.Length - 2] - m_model_right[m_model_right.Length - 3]).Length());
            m_model_mid_length[2] = UtilityB.GetLen_1((m_model_drag[m_model_drag.Length - 2] - m_model_drag[m_model_drag.Length - 3]).Length());
            // The two upper bars become one: m_model_right keeps its anchor points, then takes
            // m_model_drag's points in reverse from the start of its sloped run.
            if (m_flip_left)
            {
                List<Point2d> pn_1 = new List<Point2d>();
                for(int n_1=0;n_1< m_model_right.Length-2;n_1++)
                {
                    pn_1.Add(m_model_right[n_1]);
                }
                m_model_mid_length[1] = UtilityB.GetLen_1((pn_1.Last() - m_model_drag[m_model_drag.Length - 3]).Length());
                for (int n_1 = m_model_drag.Length - 3; n_1 >= 0; n_1--)
                {
                    pn_1.Add(m_model_drag[n_1]);
                }
                m_model_right = pn_1.ToArray();
                // Steps across the full slab depth from the underside bar's label.
                m_model_mid_grip[1] = m_model_mid_grip[0] + v2 * (m_height + 10+m_stairs_size_mm[0]);
            }
        }

        /// <summary>
        /// Four rows: header, point coordinates relative to the bounding box, one length per
        /// segment, spacer; a four-point bar gives 8 coordinates and 3 lengths.
        /// </summary>
        ArrayList MakeSL(Point2d[] pns, JB_ZJ_JJ f1, int f2, string f3)
        {
            Bound2d b = new Bound2d(pns);
            int[] pn_1 = new int[pns.Length * 2];
            string[] pn_2 = new string[pns.Length - 1];
            int i_1 = 0;
            for (int i = 0; i < pns.Length; i++)
            {
                pn_1[i_1++] = (int)(pns[i].X - b.X1);
                // Y is negated from the box's Y1, so a higher model point gets a smaller value.
                pn_1[i_1++] = -(int)(pns[i].Y - b.Y1);
                if (i > 0)
                {
                    pn_2[i - 1] = UtilityB.GetLen_1((pns[i] - pns[i - 1]).Length()).ToString();
                }
            }
            ArrayList al = new ArrayList();
            string tip = f3;
            al.Add(new string[] { "", "直", "", f1.JBZJ.ToString(), f2 + (m_number>1 ? "@" + m_number : ""), tip, "" });
            al.Add(pn_1);
            al.Add(pn_2);
            al.Add(new string[] { " " });
            return al;
        }
        /// <summary>
        /// Rows come from the cached model, so UpdateModel must have run: the underside bar with
        /// element [0], the sloped shapes with [1], then a row for [2].
        /// </summary>
        public List<object> WriteSheet()
        {
            List<object> ls = new List<object>();
            int i = m_stairs_size_mm[1] - 100;
            int ii_1 = UtilityB.GetSL(i, m_stair_angle[0].JJ);
            string _2 = m_number > 1 ? "@" + m_number : "";
            ls.Add(new string[] { m_name + (m_number > 1 ? "@" + m_number + "," : ""), "("+ m_height.ToString()+")", m_model_mid_length[0].ToString(), m_stair_angle[0].JBZJ.ToString(), ii_1 + _2, "L=" + m_stair_angle[0].JJ.ToString(), ""});
            ii_1 = UtilityB.GetSL(i, m_stair_angle[1].JJ);
            // The "1:int." prefix is added only when a second shape follows.
            ls.Add(MakeSL(m_model_right, m_stair_angle[1], ii_1, (m_flip_left ? "" : "1:int." ) + "L=" + m_stair_angle[1].JJ.ToString()));
            if (!m_flip_left)
            {
                ls.Add(MakeSL(m_model_drag, m_stair_angle[1], ii_1, "L=" + m_stair_angle[1].JJ.ToString()));
            }
            // Length of the slab underside, the span for element [2]'s count.
            Vector2d v1 = m_model_grip[1] - m_model_grip[4];
            int len = (int)v1.Length();
            ii_1 = UtilityB.GetSL(len - 100, m_stair_angle[2].JJ);
            // Without the left flag, two extra sets are added, each over a quarter of that length
            // less 50; with it, the count is doubled.
            if (!m_flip_left)
            {
                len /= 4;
                ii_1 += UtilityB.GetSL(len - 50, m_stair_angle[2].JJ) * 2;
            }
            else
            {
                ii_1 *= 2;
            }
            i = m_stairs_size_mm[1] - m_height*2;
            ls.Add(new string[] { "", "梯段板", i.ToString(), m_stair_angle[2].JBZJ.ToString(), ii_1 + _2, "L=" + m_stair_angle[2].JJ.ToString(), "" });
            return ls;
        }

        /// <summary>
        /// Draw applies only a translation, so the section is never drawn rotated or scaled.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            m_base_point = m_base_point.Transform(m);
        }

        /// <summary>
        /// Previews a default entity while a point is picked, and adds it only on an OK result.
        /// </summary>
        public static void __DrawStairsMember_AT(Editor e)
        {
            StairsMember_AT m = new StairsMember_AT();
            PromptPointResult p = e.GetPoint("选择带梯板剖面位置", new PlaceEntityJig(m));
            if (p.Status != PromptStatus.OK) return;
            m.m_base_point = p.Value.To2d();
            e.StartRecord();
            e.AddEntity(m);
            e.EndRecord();
        }

        /// <summary>
        /// UpdateModel isn't called here; Draw builds the model on first use.
        /// </summary>
        public StairsMember_AT()
        {
            m_name = "梯段板";
            m_code = "TL";
            m_height = 20;
            m_number = 1;
            m_stairs_number = 13;
            m_stair_width_depth = new float[] { 280, 150 };
            m_length_size = new int[] { 200, 400, 200, 400 };
            m_stairs_size_mm = new int[] { 120, 1500 };
            m_stair_angle = new JB_ZJ_JJ[] { (JB_ZJ_JJ)"HPB300_8@200*150", (JB_ZJ_JJ)"2Φ12", (JB_ZJ_JJ)"HPB300_8@250*100" };
        }
    }
}
