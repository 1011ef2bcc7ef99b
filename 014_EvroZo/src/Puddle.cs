/*
 * Defines a pool-like drawing entity whose geometry lives entirely in one DugzPoints.项目属性 record,
 * `pro`. File I/O, transforms, drawing, grips and text editing all read or change that record.
 * Draw tags each editable dimension or label with an EditText index 0–9. ReceiveInput gets that
 * index back as `data` and turns the typed text into a new value for the matching field.
 * MoveGripPoints resizes or moves the outline through the grips that GetGripPoints publishes, and
 * ToSolid hands the same record on for a 3D solid.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;

namespace EvroZo
{
    public class Puddle : Entity
    {
        private const string AllSidesPrefix = "<all-sides-prefix>";
        private const string SlopePattern = "<slope-pattern>";
        private const string SlopePartsPattern = "<slope-parts-pattern>";
        private const string ValueGroup = "<value-group>";
        private const string UnitGroup = "<unit-group>";
        private const string AngleUnit = "<angle-unit>";
        private const string LengthUnit = "<length-unit>";

        /// <summary>
        /// Sole state of the entity; every override below dereferences it, so it must be assigned
        /// before any of them runs.
        /// </summary>
        DugzPoints.项目属性 pro;


        /// <summary>
        /// Leaves pro null; ReadFiele is the member that assigns it for instances built this way.
        /// </summary>
        public Puddle()
        {
        }

        /// <summary>
        /// xw becomes 长度 (along local X) and yw becomes 宽度 (along local Y); 总高度 starts at 1000 and
        /// the eight side offsets start at 500 (inner) or 1000 (outer).
        /// </summary>
        public Puddle(Point2d pt, int xw, int yw)
        {
            pro = new DugzPoints.项目属性();
            pro.底盘角度 = 0;
            pro.中点坐标 = pt;
            pro.总高度 = 1000;
            pro.宽度 = yw;
            pro.长度 = xw;
            pro.水池宽度1 = 500;
            pro.水池宽度2 = 500;
            pro.底部宽度 = 1000;
            pro.底部长度 = 1000;
            pro.右侧长度 = 500;
            pro.右侧宽度 = 500;
            pro.左侧长度 = 1000;
            pro.左侧宽度 = 1000;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);

            // Writes a 16-bit zero after the base data; ReadFiele reads and discards exactly one
            // Int16 here, so both methods must keep the same field order.
            f.WriteInt16(0);
            pro.写入文件(f);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadInt16();
            pro = new DugzPoints.项目属性(f);
        }

        public override void Transform(Matrax3d m)
        {
            // The midpoint follows the matrix and the angle is re-derived through TAngle, so a
            // rotation in m changes 底盘角度 while the lengths stay as they are.
            pro.中点坐标 = pro.中点坐标.Transform(m);
            pro.底盘角度 = m.TAngle(pro.底盘角度);
        }

        public override void Draw(Snow.Geometry g)
        {
            // Everything below is drawn in local coordinates: origin at 中点坐标, X axis rotated by
            // 底盘角度; PopMatrix at the end restores the caller's matrix.
            g.PushMatrix();
            {
                g.Translated(pro.中点坐标.To3d());
                g.Rotated(Vector3d.ZAxis, pro.底盘角度);
                {
                    g.DrawPolyline(pro.项目边框线条(), true);
                    {
                        // Uses the first eight points only: 0–3 and 4–7 form two closed quads, and
                        // lines join each point i with i+4.
                        Point3d[] pt3d = pro.待绘制图层点列表(0);
                        Point2d[] pt2ds = pt3d.Select(a => a.To2d()).ToArray();
                        g.DrawPolyline(new Point2d[] { pt2ds[0], pt2ds[1], pt2ds[2], pt2ds[3] }, true);
                        g.DrawPolyline(new Point2d[] { pt2ds[4], pt2ds[5], pt2ds[6], pt2ds[7] }, true);

                        g.DrawLine(pt2ds[0], pt2ds[4]);
                        g.DrawLine(pt2ds[1], pt2ds[5]);

                        g.DrawLine(pt2ds[2], pt2ds[6]);
                        g.DrawLine(pt2ds[3], pt2ds[7]);

                    }

                    {
                        DimType dt = new DimType();
                        dt.StartOff = 0.0;
                        dt.ArrowType = 1;
                        dt.LineLen = 0;
                        Point2d p1, p2;

                        #region 绘制长度方向尺寸
                        {
                            // Length-direction chain at y = 宽度/2: 底部宽度 spans x −水池宽度1−底部宽度 to
                            // −水池宽度1, then 水池宽度1 runs to 0, 水池宽度2 starts at 长度, and 底部长度 follows
                            // it. With the defaults and 长度 3000 the segments are −1500..−500,
                            // −500..0, 3000..3500 and 3500..4500.
                            p1 = new Point2d(-pro.水池宽度1 - pro.底部宽度, pro.宽度 / 2.0);
                            p2 = new Point2d(-pro.水池宽度1, p1.Y);
                            // The EditText number given before each dimension is the index
                            // ReceiveInput receives, e.g. 0 comes back to update 底部宽度.
                            g.EditText(0);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.底部宽度.ToString(), 0);


                            p1 = p2; p2 = new Point2d(0, p1.Y);
                            g.EditText(1);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.水池宽度1.ToString(), 0);


                            p1 = new Point2d(pro.长度, p1.Y);
                            p2 = new Point2d(p1.X + pro.水池宽度2, p1.Y);
                            g.EditText(2);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.水池宽度2.ToString(), 0);

                            p1 = p2; p2.X = p2.X + pro.底部长度;
                            g.EditText(3);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.底部长度.ToString(), 0);
                        }
                        #endregion

                        #region 绘制宽度方向尺寸
                        // Same chain scheme along Y at x = 长度/2, drawn rotated 90°: 左侧长度 then 右侧长度
                        // below y = 0, 右侧宽度 then 左侧宽度 above y = 宽度.
                        double ang = Math.PI / 2.0;
                        {
                            p1 = new Point2d(pro.长度 / 2.0, -pro.右侧长度 - pro.左侧长度);
                            p2 = new Point2d(p1.X, -pro.右侧长度);
                            g.EditText(4);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.左侧长度.ToString(), ang);


                            p1 = p2; p2.Y = p2.Y + pro.右侧长度;
                            g.EditText(5);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.右侧长度.ToString(), ang);


                            p1 = new Point2d(p1.X, pro.宽度);
                            p2 = new Point2d(p1.X, p1.Y + pro.右侧宽度);
                            g.EditText(6);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.右侧宽度.ToString(), ang);

                            p1 = p2; p2.Y = p2.Y + pro.左侧宽度;
                            g.EditText(7);
                            Snow.Geometry.DrawRotatedDim(g, dt, p1, p2, p2, pro.左侧宽度.ToString(), ang);

                        }


                        #endregion

                        g.DrawString("尺寸标注", new Point3d(pro.长度 / 2.0, pro.宽度 / 2.0, 0.0), 200, 0, 0.6, 2);
                        g.EditText(8);
                        // Index 8 shows 总高度 and index 9 shows "长度 x 宽度", matching the two text
                        // formats ReceiveInput parses for those indices.
                        g.DrawString(pro.总高度.ToString(), new Point3d(pro.长度 / 2.0, pro.宽度 / 2.0, 0.0), 150, 0.0, 0.6, 0);
                        g.EditText(9);
                        g.DrawString(pro.长度.ToString() + " x " + pro.宽度.ToString(), new Point3d(pro.长度 / 2.0, pro.宽度 / 2.0, 0.0), 150.0, 0.0, 0.6, 9);

                    }

                }
            }
            g.PopMatrix();
        }


        public override bool ReceiveInput(string txt, object data)
        {
            // data is the EditText index set in Draw; a non-int value makes this cast throw.
            int indx = (int)data;
            txt = txt.Trim();

            bool allSides = false;
            if (txt.StartsWith(AllSidesPrefix))
            {
                allSides = true;
                txt = txt.Substring(1, txt.Length - 1);
            }

            #region 修改设计长宽高

            // Indices 1, 2, 5 and 6 are the inner offsets next to the outline; 0, 3, 4 and 7 are
            // the outer ones.
            if (indx >= 0 && indx <= 7)
            {
                bool inner = indx == 1 || indx == 2 || indx == 5 || indx == 6;
                int v = 0;

                // Slope input is ignored for inner offsets. For outer ones it is converted to a
                // horizontal run from 总高度; if the unit matches neither constant, v stays 0.
                if (Regex.IsMatch(txt, SlopePattern))
                {
                    if (inner) return true;

                    Match m = Regex.Match(txt, SlopePartsPattern);
                    int num = Math.Abs((int)Grand.Text.Val(m.Groups[ValueGroup].Value));
                    string unit = m.Groups[UnitGroup].Value.ToLower();

                    if (unit == AngleUnit)
                    {
                        // Angles outside 30–90 leave the value unchanged. With 总高度 1000, 45 gives
                        // v = 1000/tan 45° = 1000 and 60 gives 577. At 90, tan is huge and v
                        // truncates to 0.
                        if (num < 30 || num > 90) return true;
                        double tan = Math.Tan(num / 180.0 * Math.PI);
                        v = (int)(pro.总高度 / tan);
                    }
                    else if (unit == LengthUnit)
                    {
                        // num is read as the slanted length, with 总高度 as the other side of the
                        // right triangle. With 总高度 1000, 1250 gives √(1562500−1000000) = 750;
                        // values below 1000 or above 2000 set v to 0.
                        if (num < pro.总高度 || num > pro.总高度 * 2)
                            v = 0;
                        else
                            v = (int)Math.Sqrt(num * num - pro.总高度 * pro.总高度);
                    }
                }
                else
                {
                    v = (int)Grand.Text.Val(txt);
                }

                // With the prefix, one value goes to all four fields of the same group, inner or
                // outer, that the edited index belongs to.
                if (allSides)
                {
                    if (inner)
                    {
                        pro.水池宽度1 = v;
                        pro.水池宽度2 = v;
                        pro.右侧长度 = v;
                        pro.右侧宽度 = v;
                    }
                    else
                    {
                        pro.底部宽度 = v;
                        pro.底部长度 = v;
                        pro.左侧长度 = v;
                        pro.左侧宽度 = v;
                    }
                }
                else
                {
                    switch (indx)
                    {
                        case 0:
                            pro.底部宽度 = v;
                            break;
                        case 1:
                            pro.水池宽度1 = v;
                            break;
                        case 2:
                            pro.水池宽度2 = v;
                            break;
                        case 3:
                            pro.底部长度 = v;
                            break;
                        case 4:
                            pro.左侧长度 = v;
                            break;
                        case 5:
                            pro.右侧长度 = v;
                            break;
                        case 6:
                            pro.右侧宽度 = v;
                            break;
                        case 7:
                            pro.左侧宽度 = v;
                            break;
                        default:
                            break;
                    }
                }

                // Indices 0–7 report success whether or not a field changed.
                return true;
            }

            #endregion

            #region 设置水池大小

            if (indx == 8)
            {
                int newsize = (int)Grand.Text.Val(txt);
                // Heights below 50 are rejected by returning false, and 总高度 is kept.
                if (newsize < 50) return false;
                pro.总高度 = newsize;
                return true;
            }

            #endregion

            #region 设置整体长宽

            if (indx == 9)
            {
                uint[] s = UtilityB.GetUInt(ref txt);
                // Needs at least two parsed numbers, each at least 100; the first becomes 长度 and
                // the second 宽度.
                if (s == null || s.Length < 2 || s[0] < 100 || s[1] < 100) return false;
                pro.长度 = (int)s[0];
                pro.宽度 = (int)s[1];
                return true;
            }

            #endregion

            return true;
        }





        public override void GetGripPoints(List<Snow.Grip> grips)
        {
            // Translation times rotation matches the PushMatrix/Translated/Rotated order in Draw,
            // so grips sit on the drawn outline corners.
            Matrax3d m = Matrax3d.CreateTranslated(pro.中点坐标.To3d().ToVector());
            m *= Matrax3d.CreateRotate(Vector3d.ZAxis, pro.底盘角度);

            Point2d[] p = pro.项目边框线条();

            // The grip's data value (0–3) is the corner index MoveGripPoints switches on.
            grips.Add(new Grip(this, m * p[0].To3d(), 0));
            grips.Add(new Grip(this, m * p[1].To3d(), 1));
            grips.Add(new Grip(this, m * p[2].To3d(), 2));
            grips.Add(new Grip(this, m * p[3].To3d(), 3));
        }





        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            int indx = (int)g.Data;

            // Grip 0 moves the whole entity by the raw 3D offset.
            if (indx == 0)
                pro.中点坐标 += offset;

            // Grips 1 and 2 change 长度 by the offset projected onto the rotated local X axis,
            // truncated toward zero. Grips 2 and 3 do the same for 宽度 on local Y, so grip 2
            // changes both. At angle 0, an offset (200, −50) on grip 2 adds 200 to 长度 and
            // subtracts 50 from 宽度.
            if (indx == 1 || indx == 2)
            {
                Vector2d xvec = new Vector2d(1, 0).Rotate(pro.底盘角度);
                double d = xvec * offset.To2d();
                int newxw = pro.长度 + (int)d;
                // Sizes of 100 or less are refused silently and the old value stays.
                if (newxw > 100)
                    pro.长度 = newxw;
            }

            if (indx == 2 || indx == 3)
            {
                Vector2d yvec = new Vector2d(0, 1).Rotate(pro.底盘角度);
                double d = yvec * offset.To2d();
                int newyw = pro.宽度 + (int)d;
                if (newyw > 100)
                    pro.宽度 = newyw;
            }

        }

        #region 转换成
        /// <summary>
        /// Builds the solid from 项目三维数据 of the current record, so later edits to this entity do not
        /// update an already returned solid.
        /// </summary>
        public PuddleSolid ToSolid()
        {
            return new PuddleSolid(pro.项目三维数据());
        }
        #endregion
    }
}
