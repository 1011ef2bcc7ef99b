/*
 * Models one end of a bar polyline: its kind (`type`), the bend `Angle`, the leg lengths in `Db`,
 * and an optional joint text in `DbWg`. `AddToPoly` extends a given polyline at its first or last
 * vertex, depending on `isBegin`. It adds vertices for the legs, then calls `WriteJt`, which
 * either draws a joint shape named by `DbWg` or appends hook vertices and bulges; `WriteNomal` is
 * the fallback tail for kind 0. `AddToPoly` sets `isjt` and `vector`, which `WriteJt` then reads,
 * so `WriteJt` only behaves as intended inside that call. `DbToJtData` and `FormatDb` are static
 * text helpers that turn an end into a label array, or tidy a typed end string, using texts
 * fetched by index from `Tool.DraggedJt.getjtwz`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Polyline = Autodesk.AutoCAD.DatabaseServices.Polyline;

namespace CADDraw.Shape
{
    /// <summary>
    /// 段部
    /// </summary>
    public class Duanbu
    {
        /// <summary>
        /// 段部类型
        /// </summary>
        public int type;
        /// <summary>
        /// 布尔值
        /// </summary>
        public bool isBegin;
        /// <summary>
        /// 角度
        /// </summary>
        public float Angle;
        /// <summary>
        /// 段部数组
        /// </summary>
        public int[] Db;
        /// <summary>
        /// 段部文字
        /// </summary>
        public string DbWg;
        /// <summary>
        /// 段部文字
        /// </summary>
        public string DbStr;
        /// <summary>
        /// `AddToPoly` sets this from the end direction. False mirrors every turn, so the legs and
        /// hooks bend to the other side.
        /// </summary>
        bool isjt = true;
        /// <summary>
        /// A value of 17 changes `AddToPoly`: it does not recompute `vector` from the polyline but
        /// only reverses it for the far end, so `vector` must already be set. It also suppresses
        /// the `WriteNomal` fallback for kind 0.
        /// </summary>
        public int ShapeType;
        /// <summary>
        /// Unit direction pointing outward from the polyline end being extended. The first leg is
        /// rotated from it, and later legs are laid along or across it.
        /// </summary>
        public Vector2d vector;
        /// <summary>
        /// 段部构造函数
        /// </summary>
        /// <param name="DB"></param>
        /// <param name="DBangle"></param>
        /// <param name="DBtype"></param>
        /// <param name="DbJT"></param>
        /// <param name="begin"></param>
        public Duanbu(int[] DB, int DBangle, int DBtype, string DbJT = "", bool begin = true)
        {
            // Both texts start non-null; `DbWg` is overwritten again below by the joint text.
            DbWg = "";
            DbStr = "";
            // With a null array, `Db` stays null and `Angle` and `type` keep 0, so the end is kind
            // 0 with no legs; `DbLength` and `GetDbArray` treat a null `Db` as empty.
            if (DB != null)
            {
                // Copies the legs so later changes to the caller's array do not alter this end.
                Db = new int[DB.Length];
                for (int i = 0; i < DB.Length; i++)
                {
                    Db[i] = DB[i];
                }
                Angle = DBangle;
                type = DBtype;
            }
            isBegin = begin;
            DbWg = DbJT;

        }
        /// <summary>
        /// An end kept as a point, as the wall bars keep theirs (SteelShape.ZD/YD, LiJInType's ends): its non-zero
        /// coordinates in order are the end's numbers as SteelShape.SetJieTou reads an end text: one number is a leg
        /// square to the bar (kind 1), more are the angle and the legs (kind 2, 3); none is no bend (kind 0).
        /// </summary>
        public Duanbu(Point3d end, string DbJT = "", bool begin = true)
            : this(Legs(end), Numbers(end).Length > 1 ? (int)Math.Round(Numbers(end)[0]) : 90, Math.Min(Numbers(end).Length, 4), DbJT, begin)
        {
        }

        static double[] Numbers(Point3d p) => new[] { p.X, p.Y, p.Z }.Where(v => v != 0).ToArray();

        /// <summary>
        /// With one non-zero coordinate that number is the only leg; with more, the first number is
        /// the angle and is skipped. Example: (90,150,200) gives angle 90, legs {150,200}, kind 3.
        /// (0,0,150) gives angle 90, legs {150}, kind 1. (0,0,0) gives kind 0 with an empty, not
        /// null, `Db`.
        /// </summary>
        static int[] Legs(Point3d p)
        {
            double[] n = Numbers(p);
            return n.Skip(n.Length > 1 ? 1 : 0).Select(v => (int)Math.Round(v)).ToArray();
        }

        /// <summary>Developed length of the end: its legs added up.</summary>
        public double DbLength => Db == null ? 0 : Db.Sum(d => Math.Abs(d));

        /// <summary>What the end's bend takes off the measured length, in bar diameters (Tools.GetKoujian of its angle); 0 without a bend.</summary>
        public float GetKouJian() => type == 0 ? 0 : (float)Tool.Tools.GetKoujian(Angle);

        /// <summary>The end as its data array (DbToJtData): the kind's label, the legs and the joint text.</summary>
        public string[] GetDbArray() =>
            DbToJtData(type, (int)Angle, (Db ?? new int[0]).Select(d => d.ToString()).ToArray(), Db ?? new int[0], DbWg ?? "", isBegin);

        /// <summary>
        /// 段部数值型
        /// </summary>
        /// <param name="type"></param>
        /// <param name="angle"></param>
        /// <param name="DBs"></param>
        /// <param name="DB"></param>
        /// <param name="jtwg"></param>
        /// <param name="isLeft"></param>
        /// <returns></returns>
        public static string[] DbToJtData(int type, int angle, string[] DBs, int[] DB, string jtwg, bool isLeft)
        {
            // `index` reserves one extra trailing slot for the joint text. It is not reserved when
            // the text is empty or equals either of the texts from `getjtwz(16)` or `getjtwz(22)`.
            string[] str = null;
            int index = 0;
            if (jtwg.Length > 0 && jtwg != Tool.DraggedJt.getjtwz(16) && jtwg != Tool.DraggedJt.getjtwz(22))
            {
                index = 1;
            }
            // Kinds 1 and 2 give two slots, the label and the first leg, plus the joint slot if
            // reserved.
            if (type == 1 || type == 2)
            {
                str = new string[2 + index];
                str[1] = DBs[0];
                // Kind 1 always takes the square-bend labels; kind 2 takes them only above 84
                // degrees either way. A positive angle, or a negative angle with a negative first
                // leg, picks label 26, otherwise 32. Smaller kind 2 angles pick 34 (5..84) or 38
                // (-84..-5). An angle of 3 matches no branch, so a message is written and null is
                // returned.
                if (type == 1 || (type == 2 && Math.Abs(angle) > 84))
                {
                    if (angle > 0 || (angle < 0 && DB[0] < 0))
                        str[0] = Tool.DraggedJt.getjtwz(26);
                    else str[0] = Tool.DraggedJt.getjtwz(32);
                }
                else if (angle > 4 && angle < 85)
                    str[0] = Tool.DraggedJt.getjtwz(34);
                else if (angle < -4 && angle > -85)
                    str[0] = Tool.DraggedJt.getjtwz(38);
                else if (Math.Abs(angle) > 120 && Math.Abs(angle) < 160)
                    str[0] = Tool.DraggedJt.getjtwz(46);
                else { Tool.Tools.WorkingEditor.WriteMessage(Tool.DraggedJt.getjtwz(48)); return null; }
            }
            else if (type == 3)
            {
                // Kind 3 holds a label and two legs. The label depends on whether the angle is
                // exactly 90, exactly -90 or other, and on the sign of the second leg; `DB` must
                // have at least two entries.
                str = new string[3 + index];
                if (angle == -90)
                {
                    if (DB[1] < 0)
                        str[0] = Tool.DraggedJt.getjtwz(50);
                    else
                        str[0] = Tool.DraggedJt.getjtwz(54);
                }
                else if (angle == 90)
                {
                    if (DB[1] > 0)
                        str[0] = Tool.DraggedJt.getjtwz(56);
                    else
                        str[0] = Tool.DraggedJt.getjtwz(60);
                }
                else if (angle > 0)
                    str[0] = Tool.DraggedJt.getjtwz(68);
                else if (DB[1] > 0)
                    str[0] = Tool.DraggedJt.getjtwz(70);
                else
                    str[0] = Tool.DraggedJt.getjtwz(74);
                // For `isLeft` the two legs are written in reverse order, so legs {150,200} become
                // slots "200","150".
                str[1] = DBs[isLeft ? 1 : 0];
                str[2] = DBs[isLeft ? 0 : 1];
            }
            else if (type == 4 && DB[2] != 0)
            {
                // Kind 4 with a non-zero third leg fills four slots. The middle leg always sits in
                // slot 2, while the outer legs swap with `isLeft`; `DB` needs three entries.
                str = new string[4 + index];
                if (DB[2] < 0)
                {
                    if (angle > 0)
                        str[0] = Tool.DraggedJt.getjtwz(78);
                    else
                        str[0] = Tool.DraggedJt.getjtwz(80);
                }
                else
                {
                    if (angle > 0)
                        str[0] = Tool.DraggedJt.getjtwz(82);
                    else
                        str[0] = Tool.DraggedJt.getjtwz(84);
                }
                str[2] = DBs[1];
                //按圆弧旋转
                str[1] = DBs[isLeft ? 2 : 0];
                str[3] = DBs[isLeft ? 0 : 2];
            }
            else if (type == 4 && DB[2] == 0)
            {
                // Kind 4 with a zero third leg is labelled and ordered like a two-leg end.
                str = new string[3 + index];
                if (angle > 0)
                    str[0] = Tool.DraggedJt.getjtwz(86);
                else
                    str[0] = Tool.DraggedJt.getjtwz(88);
                str[1] = DBs[isLeft ? 1 : 0];
                str[2] = DBs[isLeft ? 0 : 1];
            }
            // Kind 0 and unknown kinds leave `str` null; they only get a result here, when joint
            // text is present.
            if (index > 0)
            {
                if (Regex.IsMatch(jtwg, Tool.DraggedJt.getjtwz(90)))
                {
                    jtwg = jtwg.Replace(Tool.DraggedJt.getjtwz(2), Tool.DraggedJt.getjtwz(10)).Replace(Tool.DraggedJt.getjtwz(24), Tool.DraggedJt.getjtwz(28));
                }
                // For the start side, a non-negative angle adds the prefix from `getjtwz(40)`
                // unless the text already starts with '-', and an angle of 0 or below strips a
                // leading '-'. The end side uses prefix 44 and strips '-' only for a strictly
                // negative angle, so angle 0 with "-..." keeps its sign there.
                if (Regex.IsMatch(jtwg, Tool.DraggedJt.getjtwz(36)))
                {
                    if (isLeft)
                    {
                        if (angle >= 0 && jtwg[0] != '-')
                            jtwg = Tool.DraggedJt.getjtwz(40) + jtwg;
                        else if (angle <= 0 && jtwg[0] == '-')
                            jtwg = jtwg.Substring(1);
                    }
                    else
                    {
                        if (angle >= 0 && jtwg[0] != '-')
                            jtwg = Tool.DraggedJt.getjtwz(44) + jtwg;
                        else if (angle < 0 && jtwg[0] == '-')
                            jtwg = jtwg.Substring(1);
                    }
                }
                // The joint text fills the reserved last slot; with no kind label the result is
                // the joint text alone.
                if (str != null)
                    str[str.Length - 1] = jtwg;
                else
                    str = new string[1] { jtwg };
            }
            return str;
        }
        /// <summary>
        /// 画图添加段部线
        /// </summary>
        /// <param name="poly"></param>
        /// <param name="wd"></param>
        /// <param name="entitySet"></param>
        public void AddToPoly(Polyline poly, WorldDraw wd = null, DBObjectCollection entitySet = null)
        {

            try
            {
                // At the start, vertex 0 minus vertex 1 points out of the bar. A polyline with
                // fewer than two vertices throws here and ends in the catch below.
                if (ShapeType != 17)
                    vector = (poly.GetPoint2dAt(0) - poly.GetPoint2dAt(1)).GetNormal();
                int index = 0;
                //段部添加判断
                if (!isBegin)
                {
                    // At the far end, the last vertex minus the one before it again points
                    // outward.
                    index = poly.NumberOfVertices - 1;
                    if (ShapeType == 17)
                        vector = vector * -1;
                    else
                        vector = (poly.GetPoint2dAt(index) - poly.GetPoint2dAt(index - 1)).GetNormal();

                }
                // `GetAngleTo` is unsigned (0..π), so the split is at 90 degrees plus 0.1 rad for
                // upward directions and minus 0.1 rad for downward ones. Straight up gives `isjt`
                // false; straight down gives true.
                double a = vector.GetAngleTo(Vector2d.XAxis);
                if (a > Math.PI * 0.5 + (vector.Y > 0 ? 0.1 : -0.1))
                {
                    isjt = true;
                }
                else
                {
                    isjt = false;
                }
                // Kind 0 adds no legs. It only draws the joint named by `DbWg`, and when none
                // matches, adds the plain tail from `WriteNomal` unless `ShapeType` is 17.
                if (type == 0)
                {
                    if (entitySet == null)
                    {
                        if (WriteJt(poly, wd) == false && ShapeType != 17)
                        {
                            WriteNomal(poly);
                        }
                    }
                    else
                    {
                        if (WriteJt(poly, null, entitySet) == false && ShapeType != 17)
                        {
                            WriteNomal(poly);
                        }
                    }


                }
                else
                {
                    // At the far end, `index` moves past the last vertex so each new vertex is
                    // appended after the previous one. At the start, `index` stays 0, so each new
                    // vertex is inserted before the last and becomes the new first vertex.
                    Point2d vt = poly.GetPoint2dAt(0);
                    if (!isBegin)
                    {
                        vt = poly.GetPoint2dAt(index);
                        index++;
                    }
                    if (type > 0)
                    {
                        short m = 1;
                        if (!isjt)
                        {
                            m = -1;
                        }
                        // First leg: `vector` turned by `Angle` degrees, mirrored by `m`, times
                        // `Db[0]`; a negative leg runs the opposite way. Example: `vector` (1,0),
                        // `Angle` 90, `m` 1, `Db[0]` 150 moves the point by (0,150).
                        vt = vt.Add(vector.RotateBy(Angle * Math.PI / 180 * m) * Db[0]);
                        poly.AddVertexAt(index, vt, 0, 0, 0);
                        // Kind 4 adds a second leg square to the end direction, of length
                        // |`Db[1]`|, turned to the side given by the sign of `Angle`.
                        if (type == 4)
                        {
                            if (Angle < 0)
                                vt = vt.Add(vector.RotateBy(Math.PI * 0.5 * m) * -Math.Abs(Db[1]));
                            else
                                vt = vt.Add(vector.RotateBy(Math.PI * 0.5 * m) * Math.Abs(Db[1]));
                            if (!isBegin)
                            {
                                index++;
                            }
                            poly.AddVertexAt(index, vt, 0, 0, 0);
                        }
                        // Kinds 3 and 4 finish with a leg parallel to `vector`: `Db[1]` for kind 3
                        // and `Db[2]` for kind 4. A zero leg adds nothing.
                        if (type > 2)
                        {
                            if (Db[type - 2] != 0)
                            {
                                vt = vt.Add(vector * Db[type - 2]);
                                if (!isBegin)
                                {
                                    index++;
                                }
                                poly.AddVertexAt(index, vt, 0, 0, 0);
                            }
                        }
                    }
                    // The joint is placed at the new outer end after the legs; its true/false
                    // result is not used here.
                    if (type == 1 || type == 2 || type == 3 || type == 4)
                    {
                        if (entitySet == null)
                            WriteJt(poly, wd);
                        else
                            WriteJt(poly, null, entitySet);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, such as a `Db` shorter than its kind needs, is reported to the
                // editor. Vertices added before the failure stay on the polyline.
                Tool.Tools.WorkingEditor.WriteMessage(ex.Message);
            }
        }
        /// <summary>
        /// 画需要加箭头的段部
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        bool WriteJt(Polyline a, WorldDraw b, DBObjectCollection d = null)
        {
            // `n` is the turning side for straight tails and hooks. It is negative for kind 1 with
            // a negative leg or kind 2 with a negative angle, then reversed when `isjt` is false.
            bool result = true;
            short n = 1;
            if ((type == 1 && Db[0] < 0) || (type == 2 && Angle < 0))
                n = -1;
            if (!isjt)
                n = (short)(-n);
            Point2d vt1 = a.GetPoint2dAt(0);
            int index = 0;
            // Recomputed from the current polyline, so after `AddToPoly` added legs it follows the
            // last leg, not the original end direction.
            Vector2d Normal = (a.GetPoint2dAt(0) - a.GetPoint2dAt(1)).GetNormal();
            //自由段部不需要反转
            if (!isBegin)
            {
                index = a.NumberOfVertices - 1;
                Normal = (a.GetPoint2dAt(index) - a.GetPoint2dAt(index - 1)).GetNormal();
                vt1 = a.GetPoint2dAt(index);
            }


            // The position of a matched text in this list is cast to `JietouType`, so the order of
            // the entries decides which joint shape is drawn.
            string[] ShapeJtStr = new string[] { Tool.DraggedJt.getjtwz(92), Tool.DraggedJt.getjtwz(100), Tool.DraggedJt.getjtwz(108), Tool.DraggedJt.getjtwz(116), Tool.DraggedJt.getjtwz(124), Tool.DraggedJt.getjtwz(134), Tool.DraggedJt.getjtwz(144), Tool.DraggedJt.getjtwz(152), Tool.DraggedJt.getjtwz(160) };
            //判断是否为椭圆 简化为圆
            if (this.DbWg.Length == 1 && Regex.IsMatch(this.DbWg, Tool.DraggedJt.getjtwz(168)))
            {
                if (this.DbWg == Tool.DraggedJt.getjtwz(184))
                {
                    this.DbWg = Tool.DraggedJt.getjtwz(190);
                }
                else if (this.DbWg == Tool.DraggedJt.getjtwz(198))
                {
                    this.DbWg = Tool.DraggedJt.getjtwz(204);
                }
                else if (this.DbWg == Tool.DraggedJt.getjtwz(212))
                {
                    this.DbWg = Tool.DraggedJt.getjtwz(218);
                }
                else if (this.DbWg == Tool.DraggedJt.getjtwz(226))
                {
                    this.DbWg = Tool.DraggedJt.getjtwz(232);
                }
            }
            //属于特殊图形
            int temp = Array.IndexOf(ShapeJtStr, Regex.Match(DbWg, Tool.DraggedJt.getjtwz(240)).Value);
            if (temp > -1)
            {
                // `BianJing` starts at 400 and is replaced by the integer found in `DbWg` when
                // pattern 250 matches.
                Jietou jt = new Jietou((JietouType)((byte)temp), 400, 0, true);
                if (Regex.IsMatch(DbWg, Tool.DraggedJt.getjtwz(250)))
                {
                    jt.BianJing = int.Parse(Regex.Match(this.DbWg, Tool.DraggedJt.getjtwz(292)).Value);
                }
                // The joint is drawn into the collection when one is given, otherwise through
                // `WorldDraw`. It sits at the end point, points back along the bar, and uses size
                // 30; this path adds no vertices to the polyline.
                if (d != null)
                    jt.Draw(null, new Point3d(Tool.Tools.Eplane(), vt1), new Vector3d(Tool.Tools.Eplane(), Normal.Negate()), 30, d);
                else
                    jt.Draw(b, new Point3d(Tool.Tools.Eplane(), vt1), new Vector3d(Tool.Tools.Eplane(), Normal.Negate()), 30);
            }
            else
            {
                string wg = this.DbWg;
                // Straight tail of 100 square to the end, on side `n`; the next branch is the same
                // tail mirrored.
                if (wg == Tool.DraggedJt.getjtwz(302))
                {
                    vt1 = vt1.Add((Normal.RotateBy(Math.PI * 0.5 * n) * 100));
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);
                }
                else if (wg == Tool.DraggedJt.getjtwz(310))
                {
                    n = (short)(-n);
                    vt1 = vt1.Add((Normal.RotateBy(Math.PI * 0.5 * n) * 100));
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);
                }
                else if (wg == Tool.DraggedJt.getjtwz(320))
                {
                    // Hook: the end vertex is pulled back 30 along the bar, then two vertices are
                    // added, and the segment between is given a bulge so it draws as an arc. The
                    // hook finishes with a straight 60 leg.
                    a.SetPointAt(index, vt1.Add(-Normal * 30));
                    vt1 = a.GetPoint2dAt(index);
                    Point2d tem = vt1.Add(Normal.RotateBy(Math.PI * 0.5 * n) * 30);
                    Vector2d side = Normal.RotateBy(Math.PI * 0.5 * n);


                    vt1 = tem.Add(side.Negate().RotateBy(Math.PI * 0.75 * n) * 30);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);

                    // The bulge belongs to the segment's start vertex. At the start that is the
                    // new vertex; at the far end it is the vertex before it, and the sign flips
                    // because that segment runs the other way.
                    if (isBegin)
                    {
                        a.SetBulgeAt(index, -0.5890486225480862 * n);
                    }
                    else
                    {
                        a.SetBulgeAt(index - 1, -0.5890486225480862 * n * -1);
                    }
                    vt1 = vt1.Add(Normal.RotateBy(Math.PI * 0.75 * n) * 60);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);
                }
                else if (wg == Tool.DraggedJt.getjtwz(328))
                {
                    n = (short)(-n);
                    a.SetPointAt(index, vt1.Add(-Normal * 30));
                    vt1 = a.GetPoint2dAt(index);
                    Point2d tem1 = vt1.Add(Normal.RotateBy(Math.PI * 0.5 * n) * 30);
                    Vector2d side1 = Normal.RotateBy(Math.PI * 0.5 * n);


                    vt1 = tem1.Add(side1.Negate().RotateBy(Math.PI * 0.75 * n) * 30);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);

                    if (isBegin)
                    {
                        a.SetBulgeAt(index, -0.5890486225480862 * n);
                    }
                    else
                    {
                        a.SetBulgeAt(index - 1, -0.5890486225480862 * n * -1);
                    }
                    vt1 = vt1.Add(Normal.RotateBy(Math.PI * 0.75 * n) * 60f);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);
                }
                else if (wg == Tool.DraggedJt.getjtwz(336))
                {
                    // Same pull-back, but the arc reaches 60 to the side and the hook finishes
                    // with a 60 leg running back along the bar.
                    a.SetPointAt(index, vt1.Add(-Normal * 30));
                    vt1 = a.GetPoint2dAt(index);

                    vt1 = vt1.Add(Normal.RotateBy(Math.PI * 0.5 * n) * 60);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);

                    if (isBegin)
                    {
                        a.SetBulgeAt(index, -Math.PI * 0.25f * n);
                    }
                    else
                    {
                        a.SetBulgeAt(index - 1, -Math.PI * 0.25f * n * -1);
                    }
                    vt1 = vt1.Add(Normal.Negate() * 60);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);
                }
                else if (wg == Tool.DraggedJt.getjtwz(344))
                {
                    n = (short)(-n);
                    a.SetPointAt(index, vt1.Add(-Normal * 30));
                    vt1 = a.GetPoint2dAt(index);
                    vt1 = vt1.Add(Normal.RotateBy(Math.PI * 0.5 * n) * 60);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);

                    if (isBegin)
                    {
                        a.SetBulgeAt(index, -Math.PI * 0.25f * n);
                    }
                    else
                    {
                        a.SetBulgeAt(index - 1, -Math.PI * 0.25f * n * -1);
                    }
                    vt1 = vt1.Add(Normal.Negate() * 60);
                    if (!isBegin)
                    {
                        index++;
                    }
                    a.AddVertexAt(index, vt1, 0, 0, 0);
                }
                else
                {
                    // An unrecognised text leaves the polyline untouched and returns false, which
                    // lets `AddToPoly` fall back to `WriteNomal` for kind 0.
                    result = false;
                }
            }


            return result;
        }

        bool WriteNomal(Polyline a)
        {
            bool result = true;
            try
            {
                Point2d vt1 = a.GetPoint2dAt(0);
                int index = 0;
                Vector2d Normal = (a.GetPoint2dAt(0) - a.GetPoint2dAt(1)).GetNormal();
                //自由段部不需要反转
                if (!isBegin)
                {
                    index = a.NumberOfVertices - 1;
                    Normal = (a.GetPoint2dAt(index) - a.GetPoint2dAt(index - 1)).GetNormal();
                    vt1 = a.GetPoint2dAt(index);
                    index++;
                }

                // Uses the same 90-degree split as `isjt`, computed here from the polyline: `n` is
                // 1 where `isjt` would be true.
                short n = -1;
                double vd = Normal.GetAngleTo(Vector2d.XAxis);
                if (vd > Math.PI * 0.5 + (Normal.Y > 0 ? 0.1 : -0.1))
                {
                    n = 1;
                }

                // One tail of 100, turned 144 degrees (0.8π) from the outward direction, so it
                // folds back toward the bar on the side chosen by `n`.
                Point2d vt = vt1.Add(Normal.RotateBy(-Math.PI * 0.8 * n) * 100);

                a.AddVertexAt(index, vt, 0, 0, 0);
            }
            catch
            {
                // Any failure returns false; the one caller ignores the result.
                result = false;
            }


            return result;
        }
        /// <summary>
        /// 格式化段部数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string FormatDb(string value)
        {
            // Case and surrounding spaces are normalised first; a null value throws here.
            string str = value.ToLower().Trim();
            // Strings matching pattern 352 are replaced outright by the fixed text 388.
            if (Regex.IsMatch(str, Tool.DraggedJt.getjtwz(352)))
            {
                return Tool.DraggedJt.getjtwz(388);
            }
            // Strings of one or two characters skip parsing and come back as normalised above.
            if (str.Length > 2)
            {
                if (str.Contains(Tool.DraggedJt.getjtwz(394)) && !str.Contains(Tool.DraggedJt.getjtwz(400)))
                {
                    str = str.Replace(Tool.DraggedJt.getjtwz(408), Tool.DraggedJt.getjtwz(414));
                }//修改角度值
                List<string> needstr = new List<string>();
                // Collects every match of pattern 422 in order; these pieces make up the rebuilt
                // string.
                for (Match m = new Regex(Tool.DraggedJt.getjtwz(422)).Match(str); m.Success; m = m.NextMatch())
                {
                    string s = m.Value;
                    needstr.Add(s);
                }
                if (needstr.Count > 0)
                {
                    // With two or more pieces the first is taken as the angle. It is replaced by
                    // text 486 unless it matches pattern 466 and its magnitude is at most 135;
                    // `||` ensures `int.Parse` only runs on a matching piece. Example: "150" is
                    // replaced.
                    if (needstr.Count > 1)
                    {
                        if (!Regex.IsMatch(needstr[0], Tool.DraggedJt.getjtwz(466)) || Math.Abs(int.Parse(needstr[0])) > 135)
                            needstr[0] = Tool.DraggedJt.getjtwz(486);
                    }

                    // With three or more pieces, the middle ones lose a leading '-' while the
                    // first and last keep theirs: "90","-150","-200" becomes "90","150","-200".
                    if (needstr.Count > 2)
                    {
                        for (int i = 1; i < needstr.Count - 1; i++)
                        {
                            if (needstr[i][0] == '-')
                                needstr[i] = needstr[i].Substring(1);

                        }
                    }
                    // The pieces are rejoined with the separator from `getjtwz(496)`, so any text
                    // between matches is dropped.
                    return string.Join(Tool.DraggedJt.getjtwz(496), needstr);

                }

            }
            // With no matching pieces, or a short string, the normalised input is returned.
            return str;
        }
    }

}
