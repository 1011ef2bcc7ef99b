/*
 * Represents a SteelShape drawn as an AutoCAD polyline, with each vertex's point, bulge, SuoChi
 * value and joints kept in vectors. A shape is built in one of two ways. From picked points and
 * bulges, it takes its numbering and spec from EMenu.Current and places joints through
 * Jietou.ComputeJt_pl. From an existing polyline plus its extended data, it is decoded by
 * ReadXData or the legacy branches, in the same field order SaveXData writes. DrawShape turns
 * vectors into a temporary polyline with end hooks, segment length labels, joint marks and
 * number/spec text, either onto a WorldDraw channel or as entities in a DBObjectCollection.
 * CollectData flattens the same geometry into a Hashtable of coordinates, lengths, angles and
 * labels. The setters change fields and then call getEntity(true, false), so the new state is
 * written back as XData on mPoly.
 */
using Acad = Autodesk.AutoCAD.ApplicationServices.Application;
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Line = Autodesk.AutoCAD.DatabaseServices.Line;
using CADDraw.Tool;
using static CADDraw.Tool.Tools;
using CADDraw.Attributes;


namespace CADDraw.Shape
{
    public partial class PolyLineShape : SteelShape
    {
        /// <summary>
        /// Polyline the shape was built or read from. getEntity reuses it and writes XData onto it,
        /// while IsSelSteel, IsCircle, ExtendEnd and IsSameAs read its vertices rather than
        /// vectors.
        /// </summary>
        public Autodesk.AutoCAD.DatabaseServices.Polyline mPoly;
        /// <summary>
        /// One entry per vertex: point, bulge of the segment that starts there, SuoChi and the
        /// joints on that segment. Drawing and cutting data are computed from this list, not from
        /// mPoly.
        /// </summary>
        public List<PolyVector> vectors; 
        /// <summary>
        /// 3D form of vector2. DrawText and CollectData compare its angle to the X axis to pick the
        /// label side and whether to toggle a Z on two-digit end codes. Only the XData constructor
        /// assigns it.
        /// </summary>
        public Vector3d vector3;
        /// <summary>
        /// Unit plan vector pointing from Start back toward B1 along the longest segment. DrawShape
        /// hands it to each Duanbu.
        /// </summary>
        public Vector2d vector2;
        /// <summary>
        /// XData layout version that SaveXData writes, and the highest version the reading
        /// constructor accepts.
        /// </summary>
        int version = 3;
        internal Point3d startPoint;
        /// <summary>
        /// Static, so it is shared by all instances: it counts the newer-version warnings, and no
        /// more than three are ever shown in one process.
        /// </summary>
        static int vs = 0;
        /// <summary>
        /// 由顶点和凸度创建多段线构件
        /// </summary>
        /// <param name="pts">顶点坐标</param>
        /// <param name="b">各顶点凸度</param>
        public PolyLineShape(Point3dCollection pts, List<double> b)
        {
            // b is indexed in step with pts, so it must hold at least as many items as pts. Each
            // vertex goes in with zero start and end widths.
            vectors = new List<PolyVector>();
            mPoly = new Autodesk.AutoCAD.DatabaseServices.Polyline();
            for (int i = 0; i < pts.Count; i++)
            {
                mPoly.AddVertexAt(i, pts[i].ToPlanPoint(), b[i], 0, 0);
            }

            // Picks the longest chord as B1→Start. Example: for (0,0),(100,0),(100,300) the seed
            // is B1=(0,0), Start=(100,0), length 100; at i=2 the chord is 300 > 100, so B1=(100,0)
            // and Start=(100,300). A tie keeps the earlier segment because the test is strict.
            // With one point or none, vectors stays empty.
            if (pts.Count > 1)
            {
                this.B1 = pts[0];
                this.Start = pts[1];
                double tmpLength = (this.Start - this.B1).Length;
                for (int i = 0; i < pts.Count; i++)
                {
                    // Every point gets a PolyVector, including the first two whose chord seeded
                    // tmpLength.
                    vectors.Add(new PolyVector(pts[i], b[i]));
                    if (i > 1)
                    {
                        if ((pts[i]-pts[i-1]).Length > tmpLength)
                        {
                            tmpLength = (pts[i] - pts[i - 1]).Length;
                            this.B1 = pts[i - 1];
                            this.Start = pts[i];
                        }
                    }
                }
            }

            // Numbering comes from the menu with two fixed substrings removed.
            this.BH = EMenu.Current.Bh.Replace(Menu.OwB5N7S9Ch("1案"), "").Replace(Menu.OwB5N7S9Ch("2案"), "");
            this.JbZj = new GangJinS(EMenu.Current.Ggjj);
            // This shared menu list is emptied every time a shape is built from points.
            if (EMenu.Current.yccds.Count > 0)
            {
                EMenu.Current.yccds.Clear();
            }
            // Runs last because it receives the whole shape, after vectors, B1, Start and JbZj are
            // set.
            Jietou.ComputeJt_pl(this, false);
        }
        /// <summary>
        /// 由已有多段线和扩展数据构造
        /// </summary>
        /// <param name="p">多段线</param>
        /// <param name="xData">扩展数据</param>
        public PolyLineShape(Autodesk.AutoCAD.DatabaseServices.Polyline p, TypedValue[] xData)
        {
            vectors = new List<PolyVector>();
            try
            {
                // Longest-chord search; maxindex ends on the end vertex of that segment, and the
                // first of equal lengths wins. Example: (0,0),(0,200),(500,200) gives 200 then
                // 500, so maxindex = 2, B1=(0,200), Start=(500,200).
                int maxindex = 0;
                double l = 0;
                for (int i = 1; i < p.NumberOfVertices; i++)
                {
                    if ((p.GetPoint3dAt(i) - p.GetPoint3dAt(i - 1)).Length > l)
                    {
                        l = (p.GetPoint3dAt(i) - p.GetPoint3dAt(i - 1)).Length;
                        maxindex = i;
                    }
                }
                // With fewer than two vertices, maxindex stays 0 and index −1 is read, so the
                // exception goes to the catch below.
                this.B1 = p.GetPoint3dAt(maxindex - 1);
                this.Start = p.GetPoint3dAt(maxindex);
                // Example: B1=(0,200), Start=(500,200) gives B1−Start = (−500,0), normalised to
                // (−1,0).
                this.vector2 = (B1.ToPlanPoint() - Start.ToPlanPoint()).GetNormal();
                this.vector3 = Tools.ToVector3d(this.vector2);
                this.mPoly = p;
                this.startPoint = p.StartPoint;
                // Entry 0 is the application name, as SaveXData writes it; entries 1 and 2 are
                // Integer16 values unboxed as short.
                this.ShapeType = (short)xData[1].Value;
                this.Version = (short)xData[2].Value;
                // Versions 2 and up share the ReadXData layout; 0 and 1 are older fixed layouts
                // decoded inline below.
                if (this.Version > 1)
                {
                    // Data newer than this class's version shows the warning at most three times
                    // per process and returns. The shape keeps its geometry, but no attributes are
                    // read and TextStyles stays null until DrawShape fills it.
                    if (this.Version > this.version)
                    {
                        if (vs < 3)
                        {
                            MessageBox.Show(Menu.OwB5N7S9Ch("45案"), Menu.OwB5N7S9Ch("46案"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            vs++;
                        }
                        return;
                    }
                    this.ReadXData(p, xData);
                }
                else
                {
                    // Prefix shared by versions 0 and 1: index 3 BH, 4 SL as Int32, 5 ZG, 6 and 7
                    // the two end joint strings.
                    this.BH = (string)xData[3].Value;

                    this.SL = (int)xData[4].Value;
                    this.ZG = (string)xData[5].Value;
                    this.LDbJT = (string)xData[6].Value;
                    this.RDbJT = (string)xData[7].Value;
                    // Version 0: index 8 SPJType, 9 the spec text, 10 a count, then from 11 one
                    // block per vertex. HasSuoChi is not set in this layout.
                    if (this.Version == 0)
                    {
                        this.SPJType = (string)xData[8].Value;
                        this.JbZj = new GangJinS((string)xData[9].Value);
                        this.vectors.Clear();
                        int vc = (int)xData[10].Value;

                        int xi = 11;
                        // The loop walks the polyline's vertices, so the data must hold one block
                        // per vertex: SuoChi, a joint count, then that many points. Example:
                        // blocks [0,1,pt][50,0] give the first vertex one joint read at index 13,
                        // the second SuoChi 50, and xi ends at 16.
                        for (int i = 0; i < p.NumberOfVertices; i++)
                        {
                            PolyVector pv = new PolyVector(p.GetPoint3dAt(i), p.GetBulgeAt(i));
                            pv.SuoChi = (int)xData[xi].Value;
                            xi++;
                            int jtvc = (int)xData[xi].Value;
                            xi++;
                            for (int j = 0; j < jtvc; j++)
                            {
                                Point3d p1 = (Point3d)xData[xi].Value;
                                // Legacy joints use the two-argument Jietou constructor on the
                                // stored point; the version 2/3 layout goes through the
                                // one-argument form instead.
                                pv.jietous.Add(new Jietou(p1, 0));
                                xi++;
                            }
                            this.vectors.Add(pv);
                        }
                    }
                    else if (Version == 1)
                    {
                        // Version 1 interleaves the ends: points at 8 and 10 with text at 12 for
                        // the left end (true), and 9, 11, 13 for the right end.
                        this.SetEnd((Point3d)xData[8].Value, (Point3d)xData[10].Value, (string)xData[12].Value, true);
                        this.SetEnd((Point3d)xData[9].Value, (Point3d)xData[11].Value, (string)xData[13].Value, false);

                        // Then 14 SPJType, 15 spec, 16 a count, and vertex blocks from 17 shaped
                        // as in version 0.
                        this.SPJType = (string)xData[14].Value;
                        this.JbZj = new GangJinS((string)xData[15].Value);
                        this.vectors.Clear();
                        int vc = (int)xData[16].Value;

                        int xi = 17;
                        for (int i = 0; i < p.NumberOfVertices; i++)
                        {
                            Point3d pt = p.GetPoint3dAt(i);
                            double bg = p.GetBulgeAt(i);
                            PolyVector pv = new PolyVector(pt, bg);
                            pv.SuoChi = (int)xData[xi].Value;
                            // HasSuoChi latches true on the first non-zero SuoChi and is never
                            // cleared here.
                            if (pv.SuoChi != 0 && !this.HasSuoChi)
                            {
                                this.HasSuoChi = true;
                            }
                            xi++;
                            int jtvc = (int)xData[xi].Value;
                            xi++;
                            for (int j = 0; j < jtvc; j++)
                            {
                                Point3d p1 = (Point3d)xData[xi].Value;
                                pv.jietous.Add(new Jietou(p1, 0));
                                xi++;
                            }
                            this.vectors.Add(pv);
                        }
                    }
                }

                // Runs for every accepted version, once ZG has been filled.
                this.TextStyles = ZiGao(this.ZG);
            }
            catch (System.Exception ex)
            {
                // A failed cast or index is reported on the command line, and the partly filled
                // shape is kept.
                Tools.WorkingEditor.WriteMessage(ex.Message);
            }
        }

        /// <summary>
        /// Decodes versions 2 and 3 at the indexes SaveXData writes: 3 BH, 4 spec, 5/6 Zwz/Ywz, 7/8
        /// end joint strings, 9 JYB, 10 SL, 11 BZ, 12 SPJType, 13 ZG, 14 Position, and for version
        /// 3 the two Bjfw points at 15 and 16.
        /// </summary>
        private void ReadXData(Autodesk.AutoCAD.DatabaseServices.Polyline p, TypedValue[] xData)
        {
            this.BH = (string)xData[3].Value;
            this.JbZj = new GangJinS((string)xData[4].Value);
            this.Zwz = (string)xData[5].Value;
            this.Ywz = (string)xData[6].Value;
            this.LDbJT = (string)xData[7].Value;
            this.RDbJT = (string)xData[8].Value;
            // Both ends are applied as soon as their position and joint strings are read, before
            // JYB and later fields.
            SetJieTou(Zwz, LDbJT, true);
            SetJieTou(Ywz, RDbJT, false);
            this.JYB = (Point3d)xData[9].Value;
            this.SL = (int)xData[10].Value;
            this.BZ = (string)xData[11].Value;
            this.SPJType = (string)xData[12].Value;
            this.ZG = (string)xData[13].Value;

            this.Position = (int)xData[14].Value;
            if (this.Version > 2)
            {
                this.Bjfw_s = (Point3d)xData[15].Value;
                this.Bjfw_e = (Point3d)xData[16].Value;

            }

            // Vertex blocks start right after the header: index 15 for version 2, 17 for version
            // 3.
            this.vectors.Clear();
            int vc;
            if (this.Version <= 2)
            {
                vc = 15;
            }
            else
            {
                vc = 17;
            }
            int xi = vc;
            for (int i = 0; i < p.NumberOfVertices; i++)
            {
                Point3d pt = p.GetPoint3dAt(i);
                double bg = p.GetBulgeAt(i);
                PolyVector pv = new PolyVector(pt, bg);
                // When the data runs out before the vertices do, the remaining vertices keep the
                // default SuoChi and no joints. The length check is made only at the start of each
                // block.
                if (xi < xData.Length)
                {
                    pv.SuoChi = (int)xData[xi].Value;
                    if (pv.SuoChi != 0 && !this.HasSuoChi)
                    {
                        this.HasSuoChi = true;
                    }
                    xi++;
                    int jtvc = (int)xData[xi].Value;
                    xi++;
                    for (int j = 0; j < jtvc; j++)
                    {
                        Point3d p1 = (Point3d)xData[xi].Value;
                        // Receives the packed point built in SaveXData: type and Distance2 in X,
                        // Length in Y, Distance in Z.
                        pv.jietous.Add(new Jietou(p1));
                        xi++;
                    }
                }
                this.vectors.Add(pv);
            }
        }

        /// <summary>
        /// Appends the version-3 layout that ReadXData reads back. The order of these Add calls is
        /// the format itself, so changing it here without changing ReadXData misreads saved
        /// drawings.
        /// </summary>
        public void SaveXData(List<TypedValue> bs)
        {
            // Sets ShapeType to 17 on the shape as a side effect of saving.
            this.ShapeType = 17;
            // AutoCAD groups extended data under this registered application name, which comes
            // first.
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, this.ShapeType));
            // Writes the class constant, not the Version that was read, so re-saving a version 0–2
            // shape stores it in the version-3 layout.
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, this.version));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.BH));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.JbZj.ToString()));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.Zwz));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.Ywz));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.LDbJT));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.RDbJT));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, this.JYB));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.SL));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.BZ));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.SPJType));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.ZG));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.Position));
            // Both Bjfw points are always written, giving the 17-entry header that ReadXData
            // expects for version 3.
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, this.Bjfw_s));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate,this.Bjfw_e));
            // Per vector: SuoChi, joint count, then one packed point per joint, matching the loop
            // in ReadXData.
            for (int i = 0; i < this.vectors.Count; i++)
            {
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.vectors[i].SuoChi));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.vectors[i].jietous.Count));
                for (int j = 0; j < this.vectors[i].jietous.Count; j++)
                {
                    // X is Distance2 shifted left four bits, OR'd with the type's byte; Y is
                    // Length; Z is Distance. Example: Distance2 300 and Type 2 give X = 4800 | 2 =
                    // 4802.
                    var pt = new Point3d((this.vectors[i].jietous[j].Distance2 << 4) | (byte)this.vectors[i].jietous[j].Type, this.vectors[i].jietous[j].Length, this.vectors[i].jietous[j].Distance);
                    bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, pt));
                    
                }
            }
        }

        #region 方法
        /// <summary>
        /// 按菜单设置更新编号、规格和端部
        /// </summary>
        /// <param name="i">true时插入两端小钩</param>
        internal void ApplyMenuSettings(bool i)
        {
            // An empty menu number leaves the current BH unchanged.
            if (EMenu.Current.Bh != "")
            {
                this.BH = EMenu.Current.Bh.Replace(Menu.OwB5N7S9Ch("3案"), "").Replace(Menu.OwB5N7S9Ch("4案"), "");
            }
            this.JbZj = new GangJinS(EMenu.Current.Ggjj);
            // A count carried in the spec moves into SL and is zeroed in the spec, so only SL
            // holds it; e.g. gs 6 gives SL 6 and gs 0.
            if (this.JbZj.gs > 0)
            {
                this.SL = this.JbZj.gs;
                this.JbZj.gs = 0;
            }
            // SL is never left at 0 after applying menu settings.
            if (this.SL == 0)
            {
                this.SL = 1;
            }
            this.LDbJT = EMenu.Current.LDbJT;
            this.RDbJT = EMenu.Current.RDbJT;
            // Hooks are re-applied only when i is true, and only for an end whose menu value is
            // longer than one character.
            if (i)
            {
                if (EMenu.Current.Zwz.Length > 1)
                {
                    SetJieTou(this.Zwz, this.LDbJT, true);
                }

                if (EMenu.Current.Ywz.Length > 1)
                {
                    SetJieTou(this.Ywz, this.RDbJT, false);
                }
            }
        }

        /// <summary>
        /// 按板件设置调整两端
        /// </summary>
        /// <param name="l">长度</param>
        /// <param name="p1">首端调整值</param>
        /// <param name="p2">尾端调整值</param>
        internal void AdjustEnds(int l, int p1 = 0, int p2 = 0)
        {
            // Number comes from the panel settings in EBan.Current, with two fixed substrings
            // removed.
            this.BH = EBan.Current.BH_PB.Replace(Menu.OwB5N7S9Ch("5案"), "").Replace(Menu.OwB5N7S9Ch("6案"), "");
            // Quantity comes from Tools.GetQuantity on the length l, the spacing jj1 and Qbj.
            this.SL = Tools.GetQuantity((double)l, this.JbZj.jj1, this.Qbj);
            this.BZ = "嵌缝" + this.JbZj.jj1.ToString();
            // Default shift when BHC_DJ matches neither pattern below.
            int kxl = 50;
            if (p1 == 0 || p2 == 0)
            {
                // A plain signed integer is used as-is, e.g. "80" gives kxl = 80.
                if (Regex.IsMatch(EBan.Current.BHC_DJ, @"^[+-]?\d+$"))
                {
                    kxl = int.Parse(EBan.Current.BHC_DJ);
                }
                else if (Regex.IsMatch(EBan.Current.BHC_DJ, ".+(?<=L$)"))
                {
                    // Text ending in L takes the number before the L times zj1; e.g. "30L" with
                    // zj1 = 12 passes 360 to Tools.ceiling with step 0.
                    kxl = Tools.ceiling(int.Parse(Regex.Match(EBan.Current.BHC_DJ, @".+(?=\d*L)").Value) * this.JbZj.zj1, 0);
                }
            }

            // p1 = 0 moves the start by kxl; otherwise it moves by the negated GetMRZZCD value for
            // p1 and the diameter. The end uses the opposite signs. Both calls need at least two
            // vectors and act on the arc from vectors[0] to vectors[1].
            if (p1 == 0)
            {
                this.vectors[0].Pt = RotateEndPoint(kxl, this.vectors[0].Pt);
            }
            else
            {
                this.vectors[0].Pt = RotateEndPoint(-DiJin.GetMRZZCD(p1.ToString(), this.JbZj.zj), this.vectors[0].Pt);
            }
            // This second call recomputes the centre from the already moved vectors[0].Pt and
            // updated bulge, so the start must be adjusted first.
            if (p2 == 0)
            {
                this.vectors[1].Pt = RotateEndPoint(-kxl, this.vectors[1].Pt);
            }
            else
            {
                this.vectors[1].Pt = RotateEndPoint(DiJin.GetMRZZCD(p2.ToString(), this.JbZj.zj), this.vectors[1].Pt);
            }
            
        }

        /// <summary>
        /// Moves p around the arc from vectors[0] to vectors[1] so its chord to the old position is
        /// l, and rewrites vectors[0].Bulge to match the new included angle.
        /// </summary>
        private Point3d RotateEndPoint(int l, Point3d p)
        {
            Point3d pt = Tools.GetArcCenter(this.vectors[0].Pt.X, this.vectors[0].Pt.Y, this.vectors[1].Pt.X, this.vectors[1].Pt.Y, this.vectors[0].Bulge);
            Vector3d v = p - pt;
            double x = p.DistanceTo(pt);
            // l is an int, so l / 2 truncates before the division by the radius: l = 51 uses 25.
            // Rotating by 2·asin(25/r) moves the point a chord of 50; for r = 1000, angle ≈ 0.025.
            double angle = Math.Asin(l / 2 / x);
            // Included angle of the arc is 4·atan(bulge); e.g. bulge 1 gives π.
            double angles = Math.Atan(this.vectors[0].Bulge) * 4;
            int n = 1;
            // Exact point equality tells which end is moving. A start moved with positive l, or an
            // end moved with negative l, shrinks the included angle by 2|angle| (π → π − 0.05 for
            // r 1000, l 50); other moves grow it.
            if (p == this.vectors[0].Pt && l > 0 || (p == this.vectors[1].Pt && l < 0))
            {
                n = -1;
            }
            angles = angles + Math.Abs(angle) * 2 * n;
            this.vectors[0].Bulge = Math.Tan(angles / 4);
            // Rotation is about Z through the arc centre, with the sign of l.
            return pt.Add(v.RotateBy(angle * 2, Vector3d.ZAxis));
        }

        /// <summary>
        /// 实体几何对象
        /// </summary>
        /// <param name="xdata">是否写入扩展数据</param>
        /// <param name="refresh">是否按顶点重建多段线</param>
        /// <returns>多段线实体</returns>
        internal Autodesk.AutoCAD.DatabaseServices.Entity getEntity(bool xdata, bool refresh = false)
        {
            // Reuses mPoly so the XData lands on the existing object; callers that ignore the
            // return value call it only for that effect.
            Autodesk.AutoCAD.DatabaseServices.Polyline dbPoly = mPoly;
            // A polyline rebuilt from vectors is returned but not stored in mPoly.
            if (dbPoly == null || refresh)
            {
                dbPoly = new Autodesk.AutoCAD.DatabaseServices.Polyline(this.vectors.Count);
                for (int i = 0; i < this.vectors.Count; i++)
                {
                    dbPoly.AddVertexAt(i, vectors[i].Pt.ToPlanPoint(), this.vectors[i].Bulge, 0, 0);
                }
            }
            // The whole XData is replaced with the SaveXData output.
            if (xdata)
            {
                List<TypedValue> rbList = new List<TypedValue>();
                this.SaveXData(rbList);
                ResultBuffer rb = new ResultBuffer(rbList.ToArray());
                dbPoly.XData = rb;
            }
            return dbPoly;

        }

        /// <summary>
        /// WorldDraw implementation.
        /// </summary>
        /// <param name="wd">绘制通道</param>
        public override bool WorldDraw(Autodesk.AutoCAD.GraphicsInterface.WorldDraw wd)
        {
            // Reports false when DrawShape caught an exception.
            return this.DrawShape(wd);

        }

        internal void CreateEnt(Autodesk.AutoCAD.DatabaseServices.DBObjectCollection coll)
        {
            // A null channel plus a collection makes every drawing branch add entities to coll
            // instead of drawing.
            this.DrawShape(null, coll);
        }

        /// <summary>
        /// workdraw的方法
        /// </summary>
        /// <param name="wd">绘制通道</param>
        /// <param name="dBObjects">不为空时生成实体加入此集合</param>
        /// <returns>是否成功绘制</returns>
        private bool DrawShape(Autodesk.AutoCAD.GraphicsInterface.WorldDraw wd, Autodesk.AutoCAD.DatabaseServices.DBObjectCollection dBObjects = null)
        {
            try
            {
                // Text styles are built on first draw when no constructor set them.
                if (this.TextStyles == null)
                {
                    this.TextStyles = ZiGao(this.ZG);
                }
                Autodesk.AutoCAD.DatabaseServices.Polyline dbPoly;  // 线实体
                // 这里建立多段线
                dbPoly = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                // Drawing follows vectors, not mPoly, so edits made only to mPoly (as ExtendEnd
                // does) do not show here.
                for (int i = 0; i < this.vectors.Count; i++)
                {
                    dbPoly.AddVertexAt(i, this.vectors[i].Pt.ToPlanPoint(), 0, 0, 0);
                    dbPoly.SetBulgeAt(i, this.vectors[i].Bulge);
                }
                // 增加小钩
                if (this.Zwz.Length > 1 || this.LDbJT.Length >1)
                {
                    // AddToPoly receives dbPoly before the width is set and before the
                    // longest-side search, so any vertices it adds count in both.
                    Duanbu d = new Duanbu(LDb, LDbAngle, LDbType, LDbJT, true);

                    // Both ends pass ShapeType 17 and vector2 to their Duanbu.
                    d.ShapeType = 17;
                    d.vector = this.vector2;
                    if (dBObjects == null)
                    {
                        d.AddToPoly(dbPoly, wd);
                    }
                    else
                    {
                        d.AddToPoly(dbPoly, null, dBObjects);
                    }
                }
                if (this.Ywz.Length > 1 || this.RDbJT.Length > 1)
                {
                    Duanbu d = new Duanbu(RDb, RDbAngle, RDbType, RDbJT, false);
                    d.ShapeType = 17;
                    d.vector = this.vector2;
                    if (dBObjects == null)
                    {
                        d.AddToPoly(dbPoly, wd);
                    }
                    else
                    {
                        d.AddToPoly(dbPoly, null, dBObjects);
                    }
                }
                // Width applies to the whole polyline, including any hook vertices.
                dbPoly.ConstantWidth = (double)LineWidth;
                if (dBObjects == null)
                {
                    // Draws vertices 0 through the last, hooks included.
                    wd.Geometry.Polyline(dbPoly,0, dbPoly.NumberOfVertices - 1);
                }
                else
                {
                    // A clone is added to the collection.
                    dBObjects.Add((Autodesk.AutoCAD.DatabaseServices.Polyline)dbPoly.Clone());
                }
                // 绘制长度
                Point3d tpptMid;
                // One label per segment, at the chord midpoint, written along the direction from
                // vectors[i] to vectors[i+1] with TextStyles[2] and top alignment.
                for (int i = 0; i < this.vectors.Count - 1; i++)
                {
                    tpptMid = Tools.MidPoint(this.vectors[i].Pt, this.vectors[i + 1].Pt);
                    Vector3d currentLength = this.vectors[i].Pt - this.vectors[i + 1].Pt;
                    double dblLength = currentLength.Length;
                    string s = "";
                    // For arcs, the arc midpoint and arc length replace the chord values.
                    if (this.vectors[i].Bulge != 0)
                    {
                        tpptMid = Tools.MidArcPoint(this.vectors[i].Pt, this.vectors[i + 1].Pt, this.vectors[i].Bulge);
                        dblLength = Tools.getArcLength(this.vectors[i].Pt, this.vectors[i + 1].Pt, this.vectors[i].Bulge);
                    }
                    // A non-zero SuoChi gives a range label; e.g. length 1234 with SuoChi 50
                    // passes 1184 and 1284 to ceiling with step 10, joined by a menu separator.
                    if (this.vectors[i].SuoChi != 0)
                    {
                        int a = ceiling(dblLength - this.vectors[i].SuoChi, 10);
                        s = a.ToString() + Menu.OwB5N7S9Ch("7案") + ceiling(dblLength + this.vectors[i].SuoChi, 10).ToString();
                    }
                    else
                    {
                        int a = Tools.ceiling(dblLength, 10);
                        s = a.ToString();
                    }
                    LText lt = new LText(tpptMid, s, (this.vectors[i + 1].Pt - this.vectors[i].Pt).GetNormal(), Autodesk.AutoCAD.DatabaseServices.TextHorizontalMode.TextMid, Autodesk.AutoCAD.DatabaseServices.TextVerticalMode.TextTop);
                    if (dBObjects == null)
                    {
                        lt.DrawText(wd, this.TextStyles[2],2);
                    }
                    else
                    {
                        lt.AddToEntities(dBObjects, this.TextStyles[2],2);
                    }

                }
                // 寻找最长边
                int bigId = 0;   // 保存最长边的index
                double bil = 0;  // 保存最长边长度
                // The longest side is searched on dbPoly, hooks included, and its midpoint anchors
                // the number and spec text. With fewer than two vertices bigId stays 0, and the −1
                // lookups end in the catch.
                for (int i = 1; i < dbPoly.NumberOfVertices; i++)
                {
                    if ((dbPoly.GetPoint3dAt(i) - dbPoly.GetPoint3dAt(i - 1)).Length > bil)
                    {
                        bil = (dbPoly.GetPoint3dAt(i) - dbPoly.GetPoint3dAt(i - 1)).Length;
                        bigId = i;
                    }
                }

                // The bulge at bigId − 1 belongs to the segment that ends at bigId.
                if (dbPoly.GetBulgeAt(bigId - 1) != 0)
                {
                    tpptMid = Tools.MidArcPoint(dbPoly.GetPoint3dAt(bigId - 1), dbPoly.GetPoint3dAt(bigId), dbPoly.GetBulgeAt(bigId - 1));
                }
                else
                {
                    tpptMid = Tools.MidPoint(dbPoly.GetPoint3dAt(bigId), dbPoly.GetPoint3dAt(bigId - 1));
                }
                // 绘制接头
                for (int i = 0; i < this.vectors.Count - 1; i++)
                {
                    // On arcs each joint advances Distance2 along the arc from the previous one:
                    // Distance2/(2πr) of a turn, which is Distance2/r radians; e.g. r 1000 and
                    // Distance2 500 give 0.5 rad. The direction follows the bulge sign.
                    if (this.vectors[i].Bulge != 0)
                    {

                        if (this.vectors[i].jietous.Count > 0)
                        {
                            Vector3d currentLength = this.vectors[i + 1].Pt - this.vectors[i].Pt;
                            Vector3d vector3d = currentLength.GetNormal();
                            Point3d p1 = this.vectors[i].Pt;
                            Point3d centerPt = Tools.GetArcCenter(this.vectors[i].Pt.X, this.vectors[i].Pt.Y, this.vectors[i + 1].Pt.X, this.vectors[i + 1].Pt.Y, this.vectors[i].Bulge);
                            // Replaces the chord direction with the radius vector from the centre
                            // to the segment start.
                            vector3d = p1 - centerPt;
                            for (int j = 0; j < this.vectors[i].jietous.Count; j++)
                            {
                                double angJt = this.vectors[i].jietous[j].Distance2 / (vector3d.Length * 2 * Math.PI);
                                double rangJt = angJt * Math.PI * 2;
                                vector3d = vector3d.RotateBy(rangJt * (this.vectors[i].Bulge > 0 ? 1 : -1), Vector3d.ZAxis);
                                p1 = centerPt + vector3d;
                                if (dBObjects == null)
                                {
                                    // The radius rotated by −90° is passed as the joint direction.
                                    vectors[i].jietous[j].Draw(wd, p1, vector3d.RotateBy(-Math.PI / 2, Vector3d.ZAxis), LineWidth);
                                }
                                else
                                {
                                    vectors[i].jietous[j].Draw(null, p1, vector3d.RotateBy(-Math.PI / 2, Vector3d.ZAxis), LineWidth, dBObjects);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On straight segments each Distance2 is added to the previous position,
                        // so offsets are gaps between joints: 1000 then 800 put joints at 1000 and
                        // 1800.
                        if (this.vectors[i].jietous.Count > 0)
                        {
                            Vector3d currentLength = this.vectors[i + 1].Pt - this.vectors[i].Pt;
                            Vector3d vector3d = currentLength.GetNormal();
                            Point3d p1 = this.vectors[i].Pt;
                            for (int j = 0; j < this.vectors[i].jietous.Count; j++)
                            {
                                p1 = p1.Add(vector3d * (double)vectors[i].jietous[j].Distance2);
                                if (dBObjects == null)
                                {
                                    vectors[i].jietous[j].Draw(wd, p1, vector3d, LineWidth);
                                }
                                else
                                {
                                    vectors[i].jietous[j].Draw(null, p1, vector3d, LineWidth, dBObjects);
                                }
                                    
                            }
                        }

                    }
                }
                // 绘制标注
                if (this.BH != "")
                {
                    // Number uses style index 0, quantity/spec index 1, both anchored at the
                    // longest side's midpoint.
                    this.DrawText(0, this.BH, tpptMid, this.TextStyles, wd, dBObjects);
                }

                if (this.JbZj.zj1 > 0)
                {
                    // Quantity is prefixed to the spec symbol text, and only when a diameter is
                    // set.
                    this.DrawText(1, this.SL.ToString()+ this.JbZj.ToSymbolString(true), tpptMid, this.TextStyles, wd, dBObjects);
                }

                if (dBObjects == null)
                {
                    // Disposed only in draw mode.
                    dbPoly.Dispose();
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // Errors are reported on the command line and the draw is reported as failed.
                Tools.WorkingEditor.WriteMessage(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Places one annotation beside the longest side: offset perpendicular to vector3, shifted
        /// back along vector3 by Position, and aligned with vector3.
        /// </summary>
        private void DrawText(int index, string txt, Point3d p, Autodesk.AutoCAD.GraphicsInterface.TextStyle[] ts, Autodesk.AutoCAD.GraphicsInterface.WorldDraw wd, DBObjectCollection dBObjects = null)
        {
            // GetAngleTo gives an unsigned angle from 0 to π.
            Vector3d vc =  this.vector3.RotateBy(Math.PI / 2, Vector3d.ZAxis);
            double a = this.vector3.GetAngleTo(Vector3d.XAxis);
            // The threshold is π/2 + 0.393 when vector3.Y > 0, else π/2 − 0.393; past it the
            // perpendicular is reversed. e.g. vector3 (−1,0) gives a = π, over the lower
            // threshold, so it flips.
            if (a > (Math.PI / 2 + ((this.vector3.Y > 0) ? 0.393 : -0.393)))
            {
                vc = vc * -1;
            }
            Vector3d v = vc;
            // Number text (index 0) sits one ts[1] text size away; other lines sit 30 away.
            p = p.Add(v * (index != 0 ? 30 : ts[1].TextSize) );
            // Position shifts the text opposite to vector3.
            p = p.Add(this.vector3 * -this.Position);
            LText l = new LText(p, txt, this.vector3, Autodesk.AutoCAD.DatabaseServices.TextHorizontalMode.TextMid, Autodesk.AutoCAD.DatabaseServices.TextVerticalMode.TextBase);
            if (dBObjects == null)
            {
                // Index chooses the style and the last argument: 2 for the number, 10 otherwise.
                l.DrawText(wd, ts[index], index == 0 ? 2:10);
            }
            else
            {
                l.AddToEntities(dBObjects, ts[index], index == 0 ? 2 : 10);
            }
        }
        /// <summary>
        /// 计算下料数据并加入列表
        /// </summary>
        internal void CollectData(ArrayList a, string smh = "")
        {

            // Zero or negative quantity adds nothing to a.
            if (this.SL <= 0)
            {
                return;
            }
            // One Hashtable per shape, appended to a at the end; its keys come from
            // Menu.OwB5N7S9Ch.
            Hashtable ht = new Hashtable();


            if (this.BH != "")
            {
                ht.Add(Menu.OwB5N7S9Ch("8案"), this.BH);//构件编号
            }
            ht.Add(Menu.OwB5N7S9Ch("9案"), this.JbZj.ToString());//构件规格
            // e.g. SL 4 with SL1 2 gives "4_2"; SL1 of 1 or less gives "4".
            ht.Add(Menu.OwB5N7S9Ch("10案"), this.SL.ToString() + (this.SL1 > 1 ? ("_"+this.SL1.ToString()) : "")); //数量

            // JYB.X > 1 selects the lap branch, which uses chord lengths only and ignores bulges.
            if (this.JYB.X > 1)//端口
            {
                double l1 = (this.vectors[0].Pt - this.vectors[1].Pt).Length;
                if (this.vectors.Count > 2)
                {
                    // Three points give two lengths and four give three with a plain middle one.
                    // More than four add neither entry but still add the lap entry.
                    if (this.vectors.Count == 3)
                    {
                        ht.Add(Menu.OwB5N7S9Ch("11案"), Menu.OwB5N7S9Ch("12案"));//钢构类别
                        double l2 = (this.vectors[2].Pt - this.vectors[1].Pt).Length;
                        if (this.vectors[0].SuoChi != 0)
                        {
                            // Both ranges are gated by vectors[0].SuoChi; the second range uses
                            // vectors[1].SuoChi.
                            int[] lp1 = new int[] { ceiling(l1 - this.vectors[0].SuoChi, 10), ceiling(l1 + this.vectors[0].SuoChi, 10) };
                            int[] lp2 = new int[] { ceiling(l2 - this.vectors[1].SuoChi, 10), ceiling(l2 + this.vectors[1].SuoChi, 10) };
                            ht.Add(Menu.OwB5N7S9Ch("13案"), new string[] { lp1[0].ToString() + "~" + lp1[1].ToString(), lp2[0].ToString() + "~" + lp2[1].ToString() });//垂直1的垂直2
                        }
                        else
                        {
                            ht.Add(Menu.OwB5N7S9Ch("16案"), new string[] { ceiling(l1, 10).ToString(), ceiling(l2, 10).ToString() });//垂直1的垂直2
                        }
                    }
                    else if (this.vectors.Count == 4)
                    {
                        ht.Add(Menu.OwB5N7S9Ch("17案"), Menu.OwB5N7S9Ch("18案"));//钢构类别
                        Point3d tpt = this.vectors[2].Pt;
                        double l3 = (this.vectors[3].Pt - tpt).Length;
                        double l2 = (tpt - this.vectors[1].Pt).Length;
                        string l2s = ceiling(l2, 10).ToString();
                        if (this.vectors[0].SuoChi != 0)
                        {
                            int[] lp1 = new int[] { ceiling(l1 - this.vectors[0].SuoChi, 10), ceiling(l1 + this.vectors[0].SuoChi, 10) };
                            int[] lp3 = new int[] { ceiling(l3 - this.vectors[2].SuoChi, 10), ceiling(l3 + this.vectors[2].SuoChi, 10) };
                            ht.Add(Menu.OwB5N7S9Ch("19案"), new string[] { lp1[0].ToString() + "~" + lp1[1].ToString(), l2s, lp3[0].ToString() + "~" + lp3[1].ToString() });//垂直1，垂直2，垂直3
                        }
                        else
                        {
                            ht.Add(Menu.OwB5N7S9Ch("20案"), new string[] { ceiling(l1, 10).ToString(), l2s, ceiling(l3, 10).ToString() });//垂直1，垂直2
                        }
                    }
                    // The lap entry carries JYB.X through ceiling with step 0.
                    ht.Add(Menu.OwB5N7S9Ch("21案"), new string[] { Menu.OwB5N7S9Ch("22案"), ceiling(this.JYB.X, 0).ToString() + Menu.OwB5N7S9Ch("23案") });//搭接长度
                }
                else
                {
                    ht.Add(Menu.OwB5N7S9Ch("24案"), Menu.OwB5N7S9Ch("25案"));//钢构类别
                    // With two points or fewer, a single first-segment length, as a range when
                    // SuoChi is set.
                    if (this.vectors[0].SuoChi != 0)
                    {
                        ht.Add(Menu.OwB5N7S9Ch("26案"), ceiling(l1 - this.vectors[0].SuoChi, 10).ToString() + Menu.OwB5N7S9Ch("27案") + ceiling(l1 + this.vectors[0].SuoChi, 10).ToString());//搭接长度
                    }
                    else
                    {
                        ht.Add(Menu.OwB5N7S9Ch("28案"), ceiling(l1, 10).ToString());//搭接长度
                    }
                }
            }
            else
            {
                //下料尺寸
                List<float> lf = new List<float>();
                // lf holds (x, −y) pairs, ls the length texts, lr the end and joint labels; all
                // are filled in point order.
                List<string> ls = new List<string>();
                List<string> lr = new List<string>();
                // A two-point arc has its chord rotated about vectors[0] to horizontal, rewriting
                // vectors[1].Pt on the shape itself. Example: (0,0)→(300,400): ang 0.927, Y > 0 so
                // −0.927, and the end becomes (500,0). Leftward chords go to −X: (−300,−400)
                // becomes (−500,0).
                if (this.vectors.Count == 2)
                {
                    if (this.vectors[0].Bulge != 0)
                    {
                        Vector3d tpvt = this.vectors[1].Pt - this.vectors[0].Pt;
                        Vector3d vt = tpvt.GetNormal();
                        double ang = vt.GetAngleTo(Vector3d.XAxis);
                        if (Math.Abs(ang) > Math.PI / 2)
                        {
                            // Both bulge signs take identical steps.
                            if (this.vectors[0].Bulge < 0)
                            {
                                vt = tpvt.GetNormal();
                                if (-vt.Y > 0)
                                {
                                    ang = (ang - Math.PI);
                                }
                                else
                                {
                                    ang = (Math.PI - ang);
                                }
                            }
                            else
                            {
                                vt = tpvt.GetNormal();
                                if (-vt.Y > 0)
                                {
                                    ang = (ang - Math.PI);
                                }
                                else
                                {
                                    ang = (Math.PI - ang);
                                }
                            }
                        }
                        else
                        {
                            if (this.vectors[0].Bulge < 0)
                            {
                                vt = tpvt.GetNormal();
                                if (-vt.Y < 0)
                                {
                                    ang = -ang;
                                }
                            }
                            else
                            {
                                vt = tpvt.GetNormal();
                                if (-vt.Y < 0)
                                {
                                   ang = -ang;
                                }
                            }
                        }

                        tpvt = tpvt.RotateBy(ang, Vector3d.ZAxis);
                        ang = tpvt.GetAngleTo(Vector3d.XAxis);
                        this.vectors[1].Pt = this.vectors[0].Pt.Add(tpvt);
                        
                    }
                }

                // 包含小勾则插入
                if (this.LDbJT.Length > 1)
                {
                    // Two-digit codes toggle a Z when vector3 is past the same threshold as in
                    // DrawText. Other texts are named by Jietou.GetJieTouName, and a missing end
                    // still adds "" so later labels keep their places.
                    if (Regex.IsMatch(this.LDbJT, @"^(\d\d)$"))
                    {
                        double ang = this.vector3.GetAngleTo(Vector3d.XAxis);

                        if (ang > (Math.PI / 2 + ((this.vector3.Y > 0) ? 0.393 : -0.393)))
                        {
                            lr.Add((this.LDbJT.Contains("Z")) ? this.LDbJT.Replace("Z", "") : ("Z" + this.LDbJT));
                        }
                        else
                        {
                            lr.Add(this.LDbJT);
                        }

                    }
                    else
                    {
                        lr.Add(Jietou.GetJieTouName(this.LDbJT));
                    }
                }
                else
                {
                    lr.Add("");
                }

                // Builds a straight copy of the points, lets Duanbu add the left hook, and treats
                // the first NumberOfVertices − vectors.Count vertices as the hook. Example: two
                // extra vertices add their coordinates, then the length of segment 0, then the gap
                // from vertex 1 to vectors[0].
                if (this.Zwz.Length > 1)
                {
                    Duanbu db = new Duanbu(LDb, LDbAngle, LDbType, LDbJT, true);
                    Autodesk.AutoCAD.DatabaseServices.Polyline dbpl1 = new Autodesk.AutoCAD.DatabaseServices.Polyline();

                    for (int i = 0; i < this.vectors.Count; i++)
                    {
                        dbpl1.AddVertexAt(i, vectors[i].Pt.ToPlanPoint(), 0, 0, 0);
                    }
                    db.AddToPoly(dbpl1);

                    for (int i = 0; i < dbpl1.NumberOfVertices - this.vectors.Count + 1; i++)
                    {
                        if (i < dbpl1.NumberOfVertices - this.vectors.Count)
                        {
                            Point2d pt2d = dbpl1.GetPoint2dAt(i);
                            lf.Add((float)pt2d.X);
                            lf.Add((float)-pt2d.Y);
                        }

                        if (i == dbpl1.NumberOfVertices - this.vectors.Count)
                        {
                            // Gap from the last hook vertex to the first shape point, rounded with
                            // step 5.
                            ls.Add(ceiling(this.vectors[0].Pt.DistanceTo(dbpl1.GetPoint3dAt(i - 1)), 5).ToString() ?? "");
                        }
                        else if (i > 0)
                        {
                            // Lengths between hook vertices, step 5.
                            ls.Add(ceiling(dbpl1.GetLineSegment2dAt(i - 1).Length, 5).ToString() ?? "");
                        }

                    }
                    dbpl1.Dispose();
                }

                // Only the first joint over the whole shape counts half its Length; every later
                // joint counts its full Length.
                bool gjc = false;
                List<float> va = new List<float>();
                for (int i = 0; i < this.vectors.Count; i++)
                {
                    lf.Add((float)this.vectors[i].Pt.X);
                    lf.Add((float)-this.vectors[i].Pt.Y);
                    if (this.vectors[i].Bulge != 0)
                    {
                        // va gets −atan(bulge) per point, negated like Y (bulge 1 gives −0.785),
                        // plus a 0 for each joint, whose point lf also receives.
                        va.Add(-((float)Math.Atan(this.vectors[i].Bulge)));
                    }
                    else
                    {
                        va.Add(0);
                    }

                    for (int j2 = 0; j2 < this.vectors[i].jietous.Count; j2++)
                    {
                        va.Add(0);
                    }

                    if (i < this.vectors.Count - 1)
                    {
                        Vector3d vLength = this.vectors[i + 1].Pt - this.vectors[i].Pt;
                        // Chord length through ceiling step 10, replaced by the int arc length for
                        // arcs.
                        int dblLength = ceiling(vLength.Length, 10);
                        if (this.vectors[i].Bulge != 0)
                        {
                            dblLength = Tools.getArcLength(this.vectors[i].Pt, this.vectors[i + 1].Pt, this.vectors[i].Bulge);
                        }


                        // Joints split the segment. Each joint point advances Distance2 + tlen
                        // from the previous one. Example: a straight segment with Distance2 1000
                        // and Length 400 as the shape's first joint gives tlen 200, a point 1200
                        // from the start, and label name plus 400.
                        if (this.vectors[i].jietous.Count > 0)
                        {
                            vLength = this.vectors[i + 1].Pt - this.vectors[i].Pt;
                            Vector3d vector3d = vLength.GetNormal();
                            int jtlenTotl = 0;
                            Point3d p1 = this.vectors[i].Pt;
                            if (this.vectors[i].Bulge != 0)
                            {
                                var l = Tools.getArcLength(this.vectors[i].Pt, this.vectors[i + 1].Pt, this.vectors[i].Bulge);
                                Point3d centerPt = Tools.GetArcCenter(this.vectors[i].Pt.X, this.vectors[i].Pt.Y, this.vectors[i + 1].Pt.X, this.vectors[i + 1].Pt.Y, this.vectors[i].Bulge);
                                vector3d = p1 - centerPt;
                                for (int j = 0; j < this.vectors[i].jietous.Count; j++)
                                {
                                    double tlen = this.vectors[i].jietous[j].Length;
                                    if (!gjc)
                                    {
                                        tlen = tlen / 2;
                                        gjc = true;
                                    }
                                    // The arc advance is (Distance2 + tlen)/r radians, with the
                                    // direction given by the bulge sign.
                                    double angJt = (this.vectors[i].jietous[j].Distance2 + tlen) / (vector3d.Length * 2 * Math.PI);
                                    double rangJt = angJt * Math.PI * 2;
                                    vector3d = vector3d.RotateBy(rangJt * (this.vectors[i].Bulge > 0 ? 1 : -1), Vector3d.ZAxis);
                                    p1 = centerPt + vector3d;
                                    lr.Add(Jietou.GetJieTouName(this.vectors[i].jietous[j].Type.ToString()) + this.vectors[i].jietous[j].Length.ToString());
                                    lf.Add((float)p1.X);
                                    lf.Add((float)-p1.Y);

                                    // Pieces before joints are rounded with step 50 on arcs and 10
                                    // on lines, while jtlenTotl sums only the rounded Distance2
                                    // values.
                                    ls.Add(ceiling(this.vectors[i].jietous[j].Distance2 + tlen, 50).ToString());
                                    jtlenTotl += ceiling(this.vectors[i].jietous[j].Distance2, 10);
                                }
                            }
                            else
                            {
                                for (int j = 0; j < this.vectors[i].jietous.Count; j++)
                                {
                                    lr.Add(Jietou.GetJieTouName(this.vectors[i].jietous[j].Type.ToString()) + this.vectors[i].jietous[j].Length.ToString());
                                    int tlen = this.vectors[i].jietous[j].Length;
                                    if (!gjc)
                                    {
                                        tlen = tlen / 2;
                                        gjc = true;
                                    }
                                    int jietouLength = this.vectors[i].jietous[j].Distance2 + tlen;
                                    p1 = p1.Add(vector3d * (double)jietouLength);
                                    lf.Add((float)p1.X);
                                    lf.Add((float)-p1.Y);

                                    ls.Add(ceiling(jietouLength, 10).ToString());

                                    jtlenTotl += ceiling(this.vectors[i].jietous[j].Distance2, 10);
                                }
                            }
                            // On the last segment, half the last joint's Length (integer division)
                            // comes off the total, so the remaining piece grows by that much.
                            if (i == this.vectors.Count - 2)
                            {
                                jtlenTotl -= this.vectors[i].jietous[this.vectors[i].jietous.Count - 1].Length / 2;
                            }
                            // The piece after the last joint is the segment length minus
                            // jtlenTotl.
                            ls.Add((dblLength - jtlenTotl).ToString());

                            // A "" label separates segments, except after the second-to-last
                            // point.
                            if (i < this.vectors.Count - 2)
                            {
                                lr.Add("");
                            }
                        }
                        else
                        {
                            if (this.vectors[i].Bulge == 0)
                            {
                                ls.Add(dblLength.ToString());
                            }
                            else
                            {
                                ls.Add((ceiling(Tools.getArcLength(this.vectors[i].Pt, this.vectors[i + 1].Pt, this.vectors[i].Bulge), 10).ToString()));
                            }
                            // A segment without joints adds one length and an empty label.
                            lr.Add("");
                        }
                    }


                    // 划线
                    if (i < this.vectors.Count - 1 && this.vectors[i].SuoChi != 0)
                    {

                        // The last length text is parsed as an int and replaced by a step-5 range
                        // of ±SuoChi, joined by a menu separator; e.g. "1200" with SuoChi 50
                        // passes 1150 and 1250.
                        ls[ls.Count - 1] = ceiling(int.Parse(ls[ls.Count - 1]) - this.vectors[i].SuoChi, 5).ToString() + Menu.OwB5N7S9Ch("29案") + ceiling(int.Parse(ls[ls.Count - 1]) + this.vectors[i].SuoChi, 5).ToString();
                    }
                }

                // Angles are stored before the right end adds its hook points to lf.
                ht.Add(Menu.OwB5N7S9Ch("30案"), va.ToArray()); //弧度
                // Right end label follows the same rules as the left.
                if (this.RDbJT.Length > 1)
                {
                    if (Regex.IsMatch(this.RDbJT, @"^(\d\d)$"))
                    {
                        double ang = this.vector3.GetAngleTo(Vector3d.XAxis);
                        if (ang > (Math.PI / 2 + ((this.vector3.Y > 0) ? 0.393 : -0.393)))
                        {
                            lr.Add((this.RDbJT.Contains("Z")) ? this.RDbJT.Replace("Z", "") : ("Z" + this.RDbJT));
                        }
                        else
                        {
                            lr.Add(this.RDbJT);
                        }

                    }
                    else
                    {
                        lr.Add(Jietou.GetJieTouName(this.RDbJT));
                    }
                }
                else
                {
                    lr.Add("");
                }
                // Right hook vertices are taken as those after vectors. The first length is the
                // gap from the last shape point to the first hook vertex; the rest are hook
                // segments, step 5.
                if (this.Ywz.Length > 1)
                {
                    Autodesk.AutoCAD.DatabaseServices.Polyline dbpl1 = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                    for (int i = 0; i < this.vectors.Count; i++)
                    {
                        dbpl1.AddVertexAt(i, vectors[i].Pt.ToPlanPoint(), 0, 0, 0);
                    }
                    new Duanbu(RDb, RDbAngle, RDbType, RDbJT, false).AddToPoly(dbpl1);
                    for (int i = this.vectors.Count; i < dbpl1.NumberOfVertices; i++)
                    {
                        Point2d pt2d = dbpl1.GetPoint2dAt(i);
                        lf.Add((float)pt2d.X);
                        lf.Add((float)-pt2d.Y);
                        if (i == this.vectors.Count)
                        {
                            ls.Add(ceiling(dbpl1.GetPoint3dAt(i).DistanceTo(this.vectors[this.vectors.Count - 1].Pt), 5).ToString() ?? "");
                        }
                        else if (i > this.vectors.Count - 1)
                        {
                            ls.Add(ceiling(dbpl1.GetLineSegment2dAt(i - 1).Length, 5).ToString() ?? "");
                        }
                    }
                    dbpl1.Dispose();
                }

                ht.Add(Menu.OwB5N7S9Ch("31案"), lf.ToArray()); //点坐标
                ht.Add(Menu.OwB5N7S9Ch("32案"), ls.ToArray()); //线长
                // Removes one surplus label, the second-to-last: e.g. 3 lengths with 5 labels
                // leaves 4.
                if (lr.Count > ls.Count + 1)
                {
                    lr.RemoveAt(lr.Count - 2);
                }
                ht.Add(Menu.OwB5N7S9Ch("33案"), lr.ToArray()); //接头
                // Fixed pair of menu texts for every cutting entry.
                var ey = new string[] { Menu.OwB5N7S9Ch("34案"), Menu.OwB5N7S9Ch("35案") };
                ht.Add(Menu.OwB5N7S9Ch("36案"), ey); // 制作角度
            }

            // The note is added only when smh is non-empty.
            if (smh != "")
            {
                ht.Add(Menu.OwB5N7S9Ch("37案"), smh); //说明
            }
            // The prefix tests JYB.X > 0, so a JYB.X of exactly 1 takes the cutting branch above
            // but the first prefix here.
            if (this.JbZj.jj1 > 0)
            {
                ht.Add(Menu.OwB5N7S9Ch("38案"), (this.JYB.X > 0 ? Menu.OwB5N7S9Ch("40案") : Menu.OwB5N7S9Ch("41案")) + this.JbZj.jj1.ToString());//嵌缝长度
            }
            a.Add(ht);
        }

        /// <summary>A closed ring: a closed polyline, or one ending where it starts.</summary>
        public override bool IsCircle => mPoly != null && mPoly.NumberOfVertices > 1 && (mPoly.Closed || mPoly.StartPoint.IsEqualTo(mPoly.GetPoint3dAt(mPoly.NumberOfVertices - 1)));

        /// <summary>
        /// 是否选中构件
        /// </summary>
        /// <param name="p">选中点</param>
        /// <returns>true为选中</returns>
        public override bool IsSelSteel(Point3d p)
        {
            bool r = false;

            double xmin = double.MinValue, xmax = double.MaxValue;    // 定义矩形上下左右范围
            double ymin = double.MinValue, ymax = double.MaxValue;    // 定义矩形上下左右范围

            // Walks mPoly's chords; the first whose line passes near p selects the shape, and
            // bulges are ignored.
            for (int i = 1; i < this.mPoly.NumberOfVertices; i++)
            {
                Point3d p1 = this.mPoly.GetPoint3dAt(i - 1);
                Point3d p2 = this.mPoly.GetPoint3dAt(i);
                if (xmin > p1.X) { xmin = p1.X; }
                if (xmin > p2.X) { xmin = p2.X; }

                if (ymin > p1.Y) { ymin = p1.Y; }
                if (ymin > p2.Y) { ymin = p2.Y; }

                if (xmax < p1.X) { xmax = p1.X; }
                if (xmax < p2.X) { xmax = p2.X; }

                if (ymax < p1.Y) { ymax = p1.Y; }
                if (ymax < p2.Y) { ymax = p2.Y; }


                if (p.X > xmax || p.X < xmin || p.Y > ymax || p.Y < ymin)
                {
                    return r;
                }


                Vector3d v1, v2, v;

                // 最靠近区域
                v = p2 - p1;
                v1 = v.GetNormal();
                v2 = v1.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                Vector3d p3 = p - p1;
                // |p3·v2| is the perpendicular distance from p to the line through the segment;
                // e.g. (0,0)–(100,0) with p (40,30) gives 30 < 50, so it is selected.
                if (Math.Abs(p3.X * v2.X + p3.Y * v2.Y) < 50)
                {
                    r = true;
                    break;
                }
            }
            return r;
        }


        #endregion


        #region 属性

        /// <summary>
        /// Changes text height, then rewrites XData on mPoly through getEntity.
        /// </summary>
        internal void SetZG(string zg)
        {
            base.ZG = zg;
            this.getEntity(true, false);
        }

        /// <summary>
        /// 构件端部长度调整
        /// </summary>
        /// <param name="Pos">所在端的位置</param>
        /// <param name="l">延长的长度</param>
        internal void ExtendEnd(Point3d Pos, int l)
        {
            // Nothing happens without a polyline or vertices.
            if (this.mPoly == null || this.mPoly.NumberOfVertices == 0)
            {
                return;
            }

            // Tests Pos against the first segment with Tolerance(1.0, 30.0) before the last, so on
            // a single-segment line the start is extended.
            LineSegment2d ls = this.mPoly.GetLineSegment2dAt(0);
            if (ls.IsOn(Pos.ToPlanPoint(), new Tolerance(1.0, 30.0)))
            {
                // Start moves back along the segment direction by l, so a positive l lengthens.
                // Only mPoly changes: vectors keep their points and XData is not rewritten here.
                Point2d p1 = ls.StartPoint + (ls.Direction) * (double)(-l);
                this.mPoly.SetPointAt(0, p1);
                
                return;
            }

            ls = this.mPoly.GetLineSegment2dAt(this.mPoly.NumberOfVertices - 2);
            if (ls.IsOn(Pos.ToPlanPoint(), new Tolerance(1.0, 30.0)))
            {
                // End moves forward along the last segment by l.
                Point2d p1 = ls.EndPoint + (ls.Direction) * (double)(l);
                this.mPoly.SetPointAt(this.mPoly.NumberOfVertices - 1, p1);
                
                return;
            }
        }
        /// <summary>
        /// 修改数量和规格
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="b"></param>
        internal void SetQuantity(int i, int j, GangJinS b)
        {
            // A quantity of 0 or less keeps SL.
            if (i > 0)
            {
                this.SL = i;
            }
            // SL1 is taken when j is non-zero or b has no diameter, so a spec-less b with j 0
            // resets SL1 to 0.
            if (j != 0 || b.zj1 == 0)
            {
                this.SL1 = j;
            }

            // Grade and diameter are copied only for a positive zj1, and zj2 only when positive.
            if (b.zj1 > 0)
            {
                this.JbZj.jb = b.jb;
                this.JbZj.zj1 = b.zj1;
                if (b.zj2 > 0)
                {
                    this.JbZj.zj2 = b.zj2;
                }
            }
            // Spacing updates only when positive and different; a BZ matching the menu pattern
            // gets the new value substituted.
            if (b.jj1 > 0 && b.jj1 != this.JbZj.jj1 )
            {
                this.JbZj.jj1 = b.jj1;
                if (Regex.IsMatch(this.BZ,Menu.OwB5N7S9Ch("42案")))
                {
                    this.BZ = Regex.Replace(this.BZ, Menu.OwB5N7S9Ch("43案"), Menu.OwB5N7S9Ch("44案") + b.jj1.ToString());
                }
            }
            // Rewrites XData on mPoly with the new values.
            this.getEntity(true, false);
        }

        internal void SetSuoChi(List<int> list)
        {
            // Extra list items are ignored; a shorter list leaves the remaining vertices' SuoChi
            // unchanged.
            for (int i = 0; i < list.Count; i++)
            {
                if (i < this.vectors.Count)
                {
                    this.vectors[i].SuoChi = list[i];
                }
            }
        }

        internal void MoveGrips(Autodesk.AutoCAD.DatabaseServices.GripDataCollection grips, Vector3d v)
        {
            // Joints are recomputed and XData rewritten only when the base move reports an end
            // moved.
            base.MoveGripPointsAt(grips, v);
            if (base.EndMoved)
            {
                Jietou.ComputeJt_pl(this, false);
                this.getEntity(true, false);
            }
        }

        /// <summary>
        /// 判断与另一钢构是否相同
        /// </summary>
        /// <param name="ent"></param>
        /// <returns></returns>
        internal bool IsSameAs(PolyLineShape ent)
        {
            // Same attributes and vertex count are required first.
            if (!this.SameAttributes(ent) || this.mPoly.NumberOfVertices != ent.mPoly.NumberOfVertices)
            {
                return false;
            }
            // Above two vertices, every chord must match within 9, and directions must be equal
            // only when JYB.X is 0.
            if (this.mPoly.NumberOfVertices > 2)
            {
                for (int i = 0; i < this.mPoly.NumberOfVertices - 1; i++)
                {
                    LineSegment2d l1 = new LineSegment2d(mPoly.GetPoint3dAt(i).ToPlanPoint(), mPoly.GetPoint3dAt(i + 1).ToPlanPoint());
                    LineSegment2d l2 = new LineSegment2d(ent.mPoly.GetPoint3dAt(i).ToPlanPoint(), ent.mPoly.GetPoint3dAt(i + 1).ToPlanPoint());
                    if ((Math.Abs(l1.Length - l2.Length) > 9) || (this.JYB.X == 0 && l1.Direction != l2.Direction))
                    {
                        return false;
                    }
                }
            }
            else
            {
                // With two or fewer vertices, lengths are not compared; only the first SuoChi must
                // be within 10, and only when this shape has HasSuoChi.
                if (HasSuoChi)
                {
                    if (Math.Abs(vectors[0].SuoChi - ent.vectors[0].SuoChi) > 10)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal bool ChangeJietouType(string jietouType, Point3d p)
        {
            bool r = false;
            int k = 0;
            for (int i = 0; i < this.vectors.Count - 1; i++)
            {
                // Arc joints are located as in DrawShape, and a hit must be within 500 of the
                // joint point.
                if (vectors[i].Bulge != 0)
                {
                    if (vectors[i].jietous.Count > 0)
                    {
                        Point3d p1 = vectors[i].Pt;
                        Point3d centerPt = Tools.GetArcCenter(vectors[i].Pt.X, vectors[i].Pt.Y, vectors[i + 1].Pt.X, vectors[i + 1].Pt.Y, vectors[i].Bulge);
                        Vector3d v = p1 - centerPt;
                        for (int j = 0; j < vectors[i].jietous.Count; j++)
                        {
                            double angJt = vectors[i].jietous[j].Distance2 / (v.Length * 2 * Math.PI);
                            double rangJt = angJt * Math.PI * 2;
                            v = v.RotateBy(rangJt * (vectors[i].Bulge > 0 ? 1 : -1), Vector3d.ZAxis);
                            p1 = centerPt + v;
                            Vector3d v1 = p - p1;
                            if (v1.Length < 500)
                            {
                                r = true;
                                k = j;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // On straight segments p must be within 80 of the segment. Its straight
                    // distance from the start is then compared to the running Distance2 sum ±300;
                    // e.g. joints 1000 and 800 give windows 700–1300 and 1500–2100.
                    var res = Tools.GetFootAndDistance(p, this.vectors[i].Pt, this.vectors[i + 1].Pt, 5);
                    if (res.Item2 < 80)
                    {
                        double l1 = p.DistanceTo(this.vectors[i].Pt);
                        double l2 = 0;
                        for (int j = 0; j < this.vectors[i].jietous.Count; j++)
                        {
                            l2 += this.vectors[i].jietous[j].Distance2;
                            if (l1 > l2 - 300 && l1 < l2 + 300)
                            {
                                r = true;
                                k = j;
                                break;
                            }
                        }
                    }
                }
                if (r)
                {
                    Jietou j = vectors[i].jietous[k];
                    // Enum.Parse throws for an unknown name, and nothing here catches it.
                    j.Type = (JietouType)Enum.Parse(typeof(JietouType), jietouType);
                    // len records whether the length already equals the menu's standard for this
                    // diameter; joints are recomputed only when it changed.
                    bool len = j.Length == EMenu.Current.JtLength(this.JbZj.zj);
                    j.Length = EMenu.Current.JtLength(this.JbZj.zj);
                    // Writing j back stores the change even if Jietou is a value type.
                    vectors[i].jietous[k] = j;
                    if (!len)
                    {
                        Jietou.ComputeJt_pl(this,true);
                    }
                    this.getEntity(true, false);
                    return true;
                    
                }
            }
            // No joint near p: nothing changes.
            return false;
        }
        #endregion
    }
}
