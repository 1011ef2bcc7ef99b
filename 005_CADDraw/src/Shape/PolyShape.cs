/*
 * Models a part drawn as an AutoCAD polyline: vertices with per-vertex bulges, a code, a quantity,
 * a PartSpec, text heights, end hooks and optional per-segment length overrides. A shape is
 * rebuilt from an existing polyline plus its XData, which comes in two layouts selected by a
 * version number, or it is created from points and the current EMenu settings. GetBuffer writes
 * the version-2 layout, and ToEntity attaches that layout to a polyline. WorldDraw and
 * BuildEntities render the same picture: the outline with hooks, segment length labels, the code
 * label and the quantity/spec label. WorldDraw draws straight to the graphics context, while
 * BuildEntities emits separate Line, Arc and text objects. BuildPolyData and BuildSortedData
 * flatten the shape into Hashtables for drawing-set export; the other methods edit, compare,
 * hit-test, clone or extend the shape.
 */
using CADDraw.Attributes;
using CADDraw.Bases;
using CADDraw.Tool;
using System;
using System.Collections;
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
    /// Shape type 2 as written by GetBuffer. Most geometry code reads Vertices and Bugles, but
    /// hit-testing, comparison and extension work on mPoly, so both views must describe the same
    /// outline.
    /// </summary>
    public class PolyShape : ShapeBase
    {
        /// <summary>
        /// Vertices in drawing order. The XData constructor fills this from the source polyline;
        /// the point constructor stores the caller's collection itself, so edits here reach the
        /// caller.
        /// </summary>
        public Point3dCollection Vertices = new Point3dCollection();

        /// <summary>
        /// One bulge per vertex, parallel to Vertices: entry i bends the segment from vertex i to
        /// vertex i+1, and 0 means a straight segment. Drawing code indexes both lists with the
        /// same i, and GetBuffer writes vertices only when the counts match. By the AutoCAD
        /// convention, a bulge is the tangent of a quarter of the arc's included angle.
        /// </summary>
        public List<double> Bugles = new List<double>();
        /// <summary>
        /// 截头
        /// 为了计算数量,统一数据源
        /// </summary>
        public Jietou SingleJoint;
        public List<Jietou> JieTous = new List<Jietou>();
        /// <summary>
        /// 编号
        /// </summary>
        public string ItemCode = "";
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity = 1;
        /// <summary>
        /// 高度
        /// </summary>
        public string MainBarSpec = "250,150,100";
        /// <summary>
        /// 横担,用于计算洞口个数等 
        /// </summary>
        public PartSpec Spec;
        /// <summary>
        /// 长度参数化，数据来源于Xdata
        /// </summary>
        public List<string> SegmentLengths = new List<string>();
        /// <summary>
        /// 左洞边剖开
        /// </summary>
        public string StartHook = "";
        /// <summary>
        /// 右洞边剖开
        /// </summary>
        public string EndHook = "";
        /// <summary>
        /// 型钢JaoBan
        /// </summary>
        public string SPJType = "";

        /// <summary>
        /// Polyline the shape was read from, or null for shapes built from points and for clones.
        /// IsSelSteel, IsSameShape and ExtendEnd use it directly. ToEntity returns this same object
        /// when it is set.
        /// </summary>
        public Polyline mPoly;
        /// <summary>
        /// Copied from the source polyline in the XData constructor; other constructors leave the
        /// default point.
        /// </summary>
        public Point3d StartPoint;
        /// <summary>
        /// 编号
        /// </summary>
        public int ItemNumber;
        /// <summary>
        /// 竖材截面宽度
        /// </summary>
        public int BarDiameterValue;
        /// <summary>
        /// 横材宽度
        /// </summary>
        public int jianJu;
        /// <summary>Width the shape is drawn with (as SteelShape's).</summary>
        public int LineWidth = 20;

        /// <summary>
        /// Reads the shape's fields from XData but takes the geometry from the polyline p itself.
        /// Stored point and bulge entries are only stepped over, never read.
        /// </summary>
        public PolyShape(Polyline p, TypedValue[] xData) : base()
        {
            // A failed cast or an index past the end of xData stops reading with a message in the
            // editor. Fields read before the failure keep their values; the rest keep their
            // defaults.
            try
            {
                mPoly = p;
                StartPoint = p.StartPoint;
                // Index 2 holds the version number. Version 2 and above is the layout GetBuffer
                // writes; anything lower is read as the older layout in the else branch.
                Version = (short)xData[2].Value;
                if (Version > 1)//版本2
                {
                    ItemCode = (string)xData[3].Value;
                    Quantity = (int)xData[4].Value;
                    MainBarSpec = (string)xData[5].Value;
                    StartHook = (string)xData[6].Value;
                    EndHook = (string)xData[7].Value;
                    SPJType = (string)xData[8].Value;
                    // Spec is parsed from the text that Spec.ToString() wrote. BarDiameterValue
                    // and jianJu are then derived from it, not read from the XData.
                    Spec = (PartSpec)(string)xData[9].Value;
                    BarDiameterValue = (int)Spec.First;
                    jianJu = Spec.Repeats;
                    Vertices.Clear();
                    Bugles.Clear();
                    // Segment entries start at index 10, and each non-final vertex uses three
                    // entries: length text, point, bulge. For a 3-vertex polyline, m is 10 for the
                    // first length and 13 for the second. The last vertex has no length, so no
                    // third read happens.
                    int m = 10;
                    for (int i = 0; i < p.NumberOfVertices; i++)
                    {
                        // If xData ends early, the remaining segments simply get no SegmentLengths
                        // entry. Vertices and bulges are still copied for every vertex.
                        if (m < xData.Length)
                        {
                            if (i < p.NumberOfVertices - 1)
                            {
                                SegmentLengths.Add((string)xData[m].Value);
                                m = m + 3;
                            }
                        }
                        Vertices.Add(p.GetPoint3dAt(i));
                        Bugles.Add(p.GetBulgeAt(i));
                    }
                }
                else
                {
                    // Older layout: the joint kind and diameter are stored as 16-bit codes at 5
                    // and 6, with MainBarSpec between them and the int at 8. These three build the
                    // PartSpec directly, and the hooks and SPJType follow at 9 to 11.
                    ItemCode = (string)xData[3].Value;
                    Quantity = (int)xData[4].Value;
                    short a = (short)xData[5].Value;
                    short b = (short)xData[6].Value;
                    MainBarSpec = (string)xData[7].Value;
                    int c = (int)xData[8].Value;
                    Spec = new PartSpec((JointKind)a, (BarDiameter)b, c);
                    StartHook = (string)xData[9].Value;
                    EndHook = (string)xData[10].Value;
                    SPJType = (string)xData[11].Value;
                    Vertices.Clear();
                    Bugles.Clear();
                    // The older layout has two more header entries, so segment entries start at 12
                    // with the same three-entry stride.
                    int m = 12;
                    for (int i = 0; i < p.NumberOfVertices; i++)
                    {
                        if (m < xData.Length)
                        {
                            if (i < p.NumberOfVertices - 1)
                            {
                                SegmentLengths.Add((string)xData[m].Value);
                                m = m + 3;
                            }
                        }
                        Vertices.Add(p.GetPoint3dAt(i));
                        Bugles.Add(p.GetBulgeAt(i));
                    }
                }
            }
            catch (System.Exception ex)
            {
                Tools.WorkingEditor.WriteMessage(ex.Message);
            }
        }
        /// <summary>
        /// Two shapes match when their total polyline lengths differ by at most 10, their Specs are
        /// equal and they have the same number of length overrides. Then every segment must also
        /// agree in length within 10 and in direction.
        /// </summary>
        internal bool IsSameShape(PolyShape a)
        {
            if(Math.Abs(a.mPoly.Length-mPoly.Length)>10 ||Spec!=a.Spec || SegmentLengths.Count!=a.SegmentLengths.Count)
            {
                return false;
            }
            // Each segment is compared as the straight chord between consecutive vertices, even
            // when it is an arc. Directions are compared with the != operator, so a reversed copy
            // fails: (1,0) against (-1,0) returns false even with equal lengths.
            for(int i=0;i<mPoly.NumberOfVertices-1;i++)
            {
                LineSegment2d l1=new LineSegment2d(mPoly.GetPoint2dAt(i), mPoly.GetPoint2dAt(i + 1));
                LineSegment2d l2 = new LineSegment2d(a.mPoly.GetPoint2dAt(i), a.mPoly.GetPoint2dAt(i + 1));
                if(Math.Abs(l1.Length - l2.Length)>10 || l1.Direction!=l2.Direction)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Produces the same picture as WorldDraw as standalone objects added to objs. The outline
        /// is split into one Line or Arc per segment, and the labels are added through
        /// LText.AddToEntities. Nothing is returned; a failure writes a message and leaves whatever
        /// was already added in objs.
        /// </summary>
        internal void BuildEntities(DBObjectCollection objs)
        {
            try
            {
                // MainBarSpec lists text heights as "code,spec,length". With the default
                // "250,150,100", the code label is 250 high, the spec label 150 and the length
                // labels 100. Any other count of parts gives all three styles the first value. A
                // non-numeric first part throws and ends the method via the catch.
                string[] strs = this.MainBarSpec.Split(new char[]{','});
                TextStyle textStyle = new TextStyle();
                textStyle.FileName = "hztxt.shx";
                textStyle.BigFontFileName = "HZTXT.shx";
                textStyle.XScale = 0.7;
                textStyle.TextSize = (double)int.Parse(strs[0]);
                TextStyle textStyle2 = new TextStyle();
                textStyle2.FileName = "hztxt.shx";
                textStyle2.BigFontFileName = "HZTXT.shx";
                textStyle2.XScale = 0.7;
                textStyle2.TextSize = (double)int.Parse(strs[0]);
                TextStyle textStyle3 = new TextStyle();
                textStyle3.FileName = "hztxt.shx";
                textStyle3.BigFontFileName = "HZTXT.shx";
                textStyle3.XScale = 0.7;
                textStyle3.TextSize = (double)int.Parse(strs[0]);
                if (strs.Length == 3)
                {
                    textStyle2.TextSize = (double)int.Parse(strs[1]);
                    textStyle3.TextSize = (double)int.Parse(strs[2]);
                }
                // Temporary polyline used only to work out geometry and hook vertices. It is
                // disposed at the end and never added to objs.
                Polyline pline = new Polyline();
                for (int i = 0; i < Vertices.Count; i++)
                {
                    // Points are projected into Tools.Eplane(). Only non-zero bulges need
                    // SetBulgeAt, because AddVertexAt already gave every vertex bulge 0.
                    pline.AddVertexAt(i, this.Vertices[i].Convert2d(Tools.Eplane()), 0.0, 0.0, 0.0);
                    if (this.Bugles[i] != 0.0)
                    {
                        pline.SetBulgeAt(i, this.Bugles[i]);
                    }
                }
                // Hooks are appended to the temporary polyline before the split below, so the hook
                // segments also become Lines or Arcs. A null graphics context is passed because
                // nothing is drawn here.
                if (StartHook != "")
                {
                    new Duanbu(new Point3d(), StartHook, true).AddToPoly(pline, null);
                }
                if (EndHook != "")
                {
                    new Duanbu(new Point3d(), EndHook, false).AddToPoly(pline, null);
                }
                pline.ConstantWidth = LineWidth;
                // Segment i-1 runs from vertex i-1 to vertex i of the temporary polyline. Zero
                // bulge gives a Line; otherwise the Arc's center comes from Tools.GetArcCenter and
                // its radius is the distance from the start point to that center. Both Lines and
                // Arcs get LineWidth as their thickness.
                for (int i = 1; i < pline.NumberOfVertices; i++)
                {
                    if (pline.GetBulgeAt(i - 1) == 0)
                    {
                        var line = new Autodesk.AutoCAD.DatabaseServices.Line(pline.GetPoint3dAt(i - 1), pline.GetPoint3dAt(i));
                        line.Thickness = LineWidth;
                        objs.Add(line);
                    }
                    else
                    {
                        var p1 = pline.GetPoint3dAt(i - 1);
                        var p2 = pline.GetPoint3dAt(i);
                        var b1 = pline.GetBulgeAt(i - 1);
                        var pmid = Tools.GetArcCenter(p1.X, p1.Y, p2.X, p2.Y, b1);
                        var pcen = pmid;
                        var radius = (p1 - pmid).Length;
                        // Start and end angles are taken with GetAngleTo against the X axis,
                        // measured from the computed center.
                        var sa = (p1 - pmid).GetNormal().GetAngleTo(Vector3d.XAxis);
                        var ea = (p2 - pmid).GetNormal().GetAngleTo(Vector3d.XAxis);
                        var arc = new Autodesk.AutoCAD.DatabaseServices.Arc(pcen, radius, sa, ea);
                        arc.Thickness = LineWidth;
                        objs.Add(arc);
                    }
                }

                // With SPJType set, repeated labels are suppressed. A segment is labelled only if
                // no earlier label has the same text and the same absolute direction components
                // rounded to 2 decimals. For a 400×200 rectangle, sides read (1,0) 400, (0,1) 200,
                // (-1,0) 400 and (0,-1) 200, so only the first two sides get labels.
                if (SPJType != "")
                {
                    List<Tuple<string, Vector3d>> vecstr = new List<Tuple<string, Vector3d>>();
                    for (int i = 0; i < Vertices.Count - 1; i++)
                    {
                        string d;
                        var p = Tools.MidPoint(Vertices[i], Vertices[i + 1]);
                        // Default label is the measured length through Tools.ceiling with 5. Arc
                        // segments instead use the arc length, placed at the arc's midpoint.
                        d = Tools.ceiling((Vertices[i] - Vertices[i + 1]).Length, 5).ToString();
                        if (Bugles[i] != 0)
                        {
                            p = Tools.MidArcPoint(Vertices[i], Vertices[i + 1], (float)Bugles[i]);
                            d = Tools.ceiling(Tools.getArcLength(Vertices[i], Vertices[i + 1], Bugles[i]), 5).ToString();
                        }
                        // A non-empty SegmentLengths entry replaces the measured text. This is how
                        // parametric lengths read from XData reach the drawing.
                        if (SegmentLengths.Count > i)
                        {
                            if (SegmentLengths[i] != "")
                            {
                                d = SegmentLengths[i].ToString();
                            }
                        }
                        var vec = (Vertices[i + 1] - Vertices[i]).GetNormal();
                        if (!vecstr.Any(t => t.Item1 == d && Math.Abs(Math.Round(t.Item2.X, 2)) == Math.Abs(Math.Round(vec.X, 2)) && Math.Abs(Math.Round(t.Item2.Y, 2)) == Math.Abs(Math.Round(vec.Y, 2))))
                        {
                            vecstr.Add(new Tuple<string, Vector3d>(d, vec));
                            var t = new LText(p, d, vec, TextHorizontalMode.TextMid, TextVerticalMode.TextTop);
                            t.AddToEntities(objs, textStyle3, 10);
                        }

                    }
                }
                else
                {
                    // Without SPJType, every segment gets its own length label, centred on the
                    // segment (or arc midpoint) and aligned with its direction.
                    for (int i = 0; i < Vertices.Count - 1; i++)
                    {
                        var p = Tools.MidPoint(Vertices[i], Vertices[i + 1]);
                        string d = Tools.ceiling((Vertices[i] - Vertices[i + 1]).Length, 5).ToString();
                        if (Bugles[i] != 0)
                        {
                            p = Tools.MidArcPoint(Vertices[i], Vertices[i + 1], (float)Bugles[i]);
                            d = Tools.ceiling(Tools.getArcLength(Vertices[i], Vertices[i + 1], Bugles[i]), 5).ToString();
                        }
                        if (SegmentLengths.Count > i)
                        {
                            if (SegmentLengths[i] != "")
                            {
                                d = SegmentLengths[i].ToString();
                            }
                        }
                        var t = new LText(p, d, (Vertices[i + 1] - Vertices[i]).GetNormal(), TextHorizontalMode.TextMid, TextVerticalMode.TextTop);
                        t.AddToEntities(objs, textStyle3, 10);
                    }
                }

                // The first segment's direction sets which side of the outline the code label goes
                // on, and it gives the fallback position.
                var v1 = Vertices[1] - Vertices[0];
                var vec1 = v1.GetNormal();
                if (ItemCode != "")
                {
                    var p = Tools.MidPoint(this.Vertices[0], this.Vertices[1]);
                    if (this.Bugles[0] != 0)
                    {
                        p = Tools.MidArcPoint(this.Vertices[0], this.Vertices[1], (float)this.Bugles[0]);
                    }
                    p = p.Add(vec1);
                    int i1 = 1;
                    // i1 = -1 when the first segment points leftward (more than 90° from +X). This
                    // flips the perpendicular offset so the text stays on the same visual side.
                    if (vec1.GetAngleTo(Vector3d.XAxis) > Math.PI / 2)
                    {
                        i1 = -1;
                    }

                    // The label is moved off the line by 1.5 times the code text height,
                    // perpendicular to the segment.
                    p = p.Add(vec1.RotateBy(Math.PI / 2 * i1, Vector3d.ZAxis) * (textStyle.TextSize * 1.5));

                    // The label goes on the first segment of the temporary polyline, hooks
                    // included, whose unit direction has |X| > 0.5, i.e. within 60° of horizontal.
                    // If no segment qualifies, no code label is added at all. The check for an arc
                    // midpoint looks at the first bulge.
                    for (int i = 1; i < pline.NumberOfVertices; i++)
                    {
                        var v = pline.GetPoint2dAt(i) - pline.GetPoint2dAt(i - 1);
                        var vv = v.GetNormal();
                        if (Math.Abs(vv.X) > 0.5 && Math.Abs(vv.X) <= 1)
                        {
                            p = Tools.MidPoint(pline.GetPoint2dAt(i), pline.GetPoint2dAt(i - 1));
                            if (this.Bugles[0] != 0)
                            {
                                p = Tools.MidArcPoint(pline.GetPoint3dAt(i - 1), pline.GetPoint3dAt(i), (float)this.Bugles[i - 1]);
                            }

                            vec1 = new Vector3d(vv.X, vv.Y, 0);
                            p = p.Add(vec1.RotateBy(Math.PI / 2 * i1, Vector3d.ZAxis) * (textStyle.TextSize * 1.5));
                            var btext = new LText(p, ItemCode, new Vector3d(vv.X, vv.Y, 0), TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                            btext.AddToEntities(objs, textStyle, 2);
                            break;
                        }
                    }
                }
                // A spec label is drawn only when the spec's first value is positive. It is placed
                // at the midpoint of the same kind of near-horizontal segment as the code label,
                // but with no perpendicular offset.
                if (Spec.FirstValue > 0)
                {
                    // Label text is the quantity followed directly by Spec.ToString(). For
                    // example, Quantity 4 gives "4" plus the spec text.
                    string zj = this.Quantity.ToString() + this.Spec.ToString();
                    Point3d p = Tools.MidPoint(this.Vertices[0], this.Vertices[1]);
                    if (this.Bugles[0] != 0)
                    {
                        p = Tools.MidArcPoint(this.Vertices[0], this.Vertices[1], (float)this.Bugles[0]);
                    }

                    for (int i = 1; i < pline.NumberOfVertices; i++)
                    {
                        var v = pline.GetPoint2dAt(i) - pline.GetPoint2dAt(i - 1);
                        var vv = v.GetNormal();
                        if (Math.Abs(vv.X) > 0.5 && Math.Abs(vv.X) <= 1)
                        {
                            p = Tools.MidPoint(pline.GetPoint2dAt(i), pline.GetPoint2dAt(i - 1));
                            if (this.Bugles[0] != 0)
                            {
                                p = Tools.MidArcPoint(pline.GetPoint3dAt(i - 1), pline.GetPoint3dAt(i), (float)this.Bugles[i - 1]);
                            }

                            var text = new LText(p, zj, new Vector3d(vv.X, vv.Y, 0), TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                            text.AddToEntities(objs, textStyle2, 2);
                            break;
                        }
                    }
                }
                // The temporary polyline and the three text styles are disposed only on success;
                // an exception skips these lines.
                pline.Dispose();
                textStyle2.Dispose();
                textStyle3.Dispose();
                textStyle.Dispose();
            }
            catch (System.Exception ex)
            {
                Tools.WorkingEditor.WriteMessage(ex.Message);
            }
        }
        /// <summary>
        /// Creates a shape with no source polyline. The given collections are stored as they are,
        /// not copied. ItemCode and Spec come from the current EMenu, with every "P" removed from
        /// the code.
        /// </summary>
        public PolyShape(Point3dCollection pts, List<double> b) : base()
        {
            mPoly = null;
            Vertices = pts;
            Bugles = b;
            ItemCode = EMenu.Current.Bh.Replace("P", "");
            Spec = (PartSpec)EMenu.Current.Ggjj;
        }
        /// <summary>
        /// Overwrites SegmentLengths with one entry per segment, taken from the straight distance
        /// between consecutive vertices through Tools.ceiling with 5. For an arc segment this is
        /// the chord, not the arc length.
        /// </summary>
        public void SetCD()
        {
            SegmentLengths.Clear();
            for (int i = 1; i < Vertices.Count; i++)
            {
                SegmentLengths.Add(Tools.ceiling((Vertices[i] - Vertices[i - 1]).Length, 5).ToString());
            }
        }
        /// <summary>
        /// J,CD,L,L,bugle
        /// </summary>
        /// <param name="bs"></param>
        public override void GetBuffer(List<TypedValue> bs)
        {
            // Base entries go first, and the constructor's indices (version at 2, fields from 3)
            // count from the start of this list. ShapeType and Version are forced to 2, so
            // anything saved is read back through the version-2 branch.
            base.GetBuffer(bs);
            ShapeType = 2;
            Version = 2;
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, this.ShapeType));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, this.Version));
            bs.Add(new TypedValue(1000, this.ItemCode));
            bs.Add(new TypedValue(1071, this.Quantity));
            bs.Add(new TypedValue(1000, this.MainBarSpec));
            bs.Add(new TypedValue(1000, this.StartHook));
            bs.Add(new TypedValue(1000, this.EndHook));
            bs.Add(new TypedValue(1000, this.SPJType));
            bs.Add(new TypedValue(1000, Spec.ToString()));
            // The vertex section is written only when there is at least one vertex and one bulge
            // per vertex. Otherwise the buffer ends after the spec text, and reading it back
            // yields no length overrides.
            if (this.Vertices.Count > 0 && this.Bugles.Count == this.Vertices.Count)
            {
                for (int i = 0; i < Vertices.Count; i++)
                {
                    // Each non-final vertex is preceded by its segment's length text, or "" if
                    // none exists. This keeps the three-entry stride the constructor relies on
                    // when it steps m by 3.
                    if (i < Vertices.Count - 1)
                    {
                        if (SegmentLengths.Count > i)
                        {
                            bs.Add(new TypedValue(1000, this.SegmentLengths[i]));
                        }
                        else
                        {
                            bs.Add(new TypedValue(1000, ""));
                        }
                    }
                    bs.Add(new TypedValue(1010, this.Vertices[i]));
                    bs.Add(new TypedValue(1071, this.Bugles[i]));
                }
            }

        }
        /// <summary>
        /// Draws the shape each time AutoCAD asks for its graphics. It builds a temporary polyline
        /// with hooks as BuildEntities does and draws it in one Polyline call. It returns true when
        /// everything is drawn and false after an exception, whose message goes to the editor.
        /// </summary>
        public override bool WorldDraw(WorldDraw wd)
        {
            try
            {
                //此处只定义CAD平面图里的样式 不考虑三维情况
                string[] strs = this.MainBarSpec.Split(new char[] { ',' });
                TextStyle textStyle = new TextStyle();
                textStyle.FileName = "hztxt.shx";
                textStyle.BigFontFileName = "HZTXT.shx";
                textStyle.XScale = 0.7;
                textStyle.TextSize = (double)int.Parse(strs[0]);
                TextStyle textStyle2 = new TextStyle();
                textStyle2.FileName = "hztxt.shx";
                textStyle2.BigFontFileName = "HZTXT.shx";
                textStyle2.XScale = 0.7;
                textStyle2.TextSize = (double)int.Parse(strs[0]);
                TextStyle textStyle3 = new TextStyle();
                textStyle3.FileName = "hztxt.shx";
                textStyle3.BigFontFileName = "HZTXT.shx";
                textStyle3.XScale = 0.7;
                textStyle3.TextSize = (double)int.Parse(strs[0]);
                if (strs.Length == 3)
                {
                    textStyle2.TextSize = (double)int.Parse(strs[1]);
                    textStyle3.TextSize = (double)int.Parse(strs[2]);
                }
                Polyline pline = new Polyline();
                for (int i = 0; i < Vertices.Count; i++)
                {
                    pline.AddVertexAt(i, this.Vertices[i].Convert2d(Tools.Eplane()), 0.0, 0.0, 0.0);
                    if (this.Bugles[i] != 0.0)
                    {
                        pline.SetBulgeAt(i, this.Bugles[i]);
                    }
                }
                if (StartHook != "")
                {
                    new Duanbu(new Point3d(), StartHook, true).AddToPoly(pline, wd);
                }
                if (EndHook != "")
                {
                    new Duanbu(new Point3d(), EndHook, false).AddToPoly(pline, wd);
                }
                pline.ConstantWidth = LineWidth;
                wd.Geometry.Polyline(pline, 0, pline.NumberOfVertices - 1);
                // p and longI pick where the code and spec labels go. In the SPJType branch, p
                // ends at the midpoint of the last segment and longI stays 0. In the other branch,
                // both point at the longest segment.
                Point3d p = new Point3d();
                int longI = 0;
                if (SPJType != "")
                {
                    List<Tuple<string, Vector3d>> vecstr = new List<Tuple<string, Vector3d>>();
                    for (int i = 0; i < Vertices.Count - 1; i++)
                    {
                        string d;
                        p = Tools.MidPoint(Vertices[i], Vertices[i + 1]);
                        d = Tools.ceiling((Vertices[i] - Vertices[i + 1]).Length, 5).ToString();
                        if (this.Bugles[i] != 0)
                        {
                            p = Tools.MidArcPoint(Vertices[i], Vertices[i + 1], (float)Bugles[i]);
                            d = Tools.ceiling(Tools.getArcLength(Vertices[i], Vertices[i + 1], Bugles[i]), 5).ToString();
                        }
                        if (SegmentLengths.Count > i)
                        {
                            if (SegmentLengths[i] != "")
                            {
                                d = SegmentLengths[i].ToString();
                            }
                        }
                        var vec = (Vertices[i + 1] - Vertices[i]).GetNormal();
                        if (!vecstr.Any(t => t.Item1 == d && Math.Abs(Math.Round(t.Item2.X, 2)) == Math.Abs(Math.Round(vec.X, 2)) && Math.Abs(Math.Round(t.Item2.Y, 2)) == Math.Abs(Math.Round(vec.Y, 2))))
                        {
                            vecstr.Add(new Tuple<string, Vector3d>(d, vec));
                            var t = new LText(p, d, vec, TextHorizontalMode.TextMid, TextVerticalMode.TextTop);
                            t.DrawText(wd, textStyle3, 10);
                        }

                    }
                }
                else
                {
                    // Tracks the segment with the largest label value. Strict > keeps the first of
                    // several equal lengths, so for lengths 300, 500, 500 the segment at index 1
                    // is used. Unlike BuildEntities, this branch ignores SegmentLengths, so labels
                    // always show measured lengths.
                    int maxTextLen = 0;
                    for (int i = 0; i < Vertices.Count - 1; i++)
                    {
                        Point3d bp = Tools.MidPoint(Vertices[i], Vertices[i + 1]);
                        string d = Tools.ceiling((Vertices[i] - Vertices[i + 1]).Length, 5).ToString();
                        if (Bugles[i] != 0)
                        {
                            bp = Tools.MidArcPoint(Vertices[i], Vertices[i + 1], (float)Bugles[i]);
                            d = Tools.ceiling(Tools.getArcLength(Vertices[i], Vertices[i + 1], Bugles[i]), 5).ToString();
                        }
                        // Convert.ToInt32 needs the ceiling text to be an integer string; anything
                        // else throws and ends drawing via the catch.
                        if (Convert.ToInt32(d) > maxTextLen)
                        {
                            maxTextLen = Convert.ToInt32(d);
                            longI = i;
                            p = bp;
                        }
                        var t = new LText(bp, d, (Vertices[i + 1] - Vertices[i]).GetNormal(), TextHorizontalMode.TextMid, TextVerticalMode.TextTop);
                        t.DrawText(wd, textStyle3, 10);
                    }
                }
                // The code label is offset from p perpendicular to segment longI, using 1.5 times
                // the spec text height.
                if (ItemCode != "")
                {
                    var v1 = pline.GetPoint2dAt(longI + 1) - pline.GetPoint2dAt(longI);
                    Vector2d vec1 = v1.GetNormal();
                    var vec = Vertices[longI + 1] - Vertices[longI];
                    // GetAngleTo gives 0..π, and % π only turns π into 0. A segment pointing
                    // straight left (angle π) therefore keeps i1 = 1, while one at about 2.94 rad,
                    // e.g. (-1,-0.2), exceeds 1.65 and flips the side.
                    double ang = vec.GetAngleTo(Vector3d.XAxis) % Math.PI;
                    int i1 = 1;
                    if (ang > 1.65)
                    {
                        i1 = -1;
                    }
                    var vec2 = new Vector3d(vec1.X, vec1.Y, 0);
                    var btext = new LText(p.Add(vec2.RotateBy(Math.PI / 2 * i1, Vector3d.ZAxis) * (textStyle2.TextSize * 1.5)), ItemCode, new Vector3d(vec1.X, vec1.Y, 0), TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                    btext.DrawText(wd, textStyle, 2);
                }
                // The spec label uses ToSymbolString here, while BuildEntities uses ToString. It
                // sits at p along the direction of the longest polyline segment found below.
                if (Spec.FirstValue > 0)
                {
                    string zj = this.Quantity.ToString() + this.Spec.ToSymbolString();
                    LineSegment2d ls = new LineSegment2d(Vertices[0].ToPoint2d(), Vertices[1].ToPoint2d());
                    double le = 0;
                    // A later segment replaces the current choice only if it is more than 30
                    // longer, because le is set to the length plus 30. For segments 1000, 1020 and
                    // 1040: le becomes 1030, then 1020 loses, then 1040 wins.
                    for (int i = 0; i < pline.NumberOfVertices -1; i++)
                    {
                        var v = pline.GetLineSegment2dAt(i);
                        if (le < v.Length)
                        {
                            le = v.Length + 30;
                            ls = v;
                        }
                        else
                        {
                            // Segments that are not chosen are disposed right away.
                            v.Dispose();
                        }
                    }
                    var text = new LText(p, zj, ls.Direction.ToVector3d(), TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                    text.DrawText(wd, textStyle2, 2);
                }
                pline.Dispose();
                textStyle2.Dispose();
                textStyle3.Dispose();
                textStyle.Dispose();
                return true;
            }
            catch (System.Exception ex)
            {
                Tools.WorkingEditor.WriteMessage(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns mPoly itself when present, so XData is set on that same polyline. Otherwise it
        /// returns a new polyline built from Vertices and Bugles, which the caller must add to a
        /// database or dispose.
        /// </summary>
        internal Entity ToEntity(bool WithXdata)
        {
            var pl = this.mPoly;
            if (pl == null)
            {
                pl = new Polyline(Vertices.Count);
                for (int i = 0; i < Vertices.Count; i++)
                {
                    pl.AddVertexAt(i, Vertices[i].Convert2d(Tools.Eplane()), Bugles[i], 0, 0);
                }
            }
            if (WithXdata)
            {
                List<TypedValue> bs = new List<TypedValue>();
                // GetBuffer also sets ShapeType and Version to 2 on this object as a side effect.
                GetBuffer(bs);
                ResultBuffer b = new ResultBuffer(bs.ToArray());
                pl.XData = b;
            }
            return pl;
        }

        #region 套图纸相关
        /// <summary>
        ///                  xstart,xend,ystart,yend
        ///                  nx,ny      尺寸，基础，管线
        ///文字重复出现，外加如下 编号，高度，长度标注
        /// </summary>
        /// <param name="al">默认是平立面，所以出来的只有2纬</param>
        internal void BuildPolyData(ArrayList al, string otherData = "")
        {
            // Appends one Hashtable describing the shape to al: Bh code, Zj spec before '@', Jshu
            // quantity, Xy flattened points, Cd and CdName per-segment arrays, and optionally
            // Buglels, Other and Type. NXNY is always added.
            List<float> xyList = new List<float>();
            string[] cd = new string[Vertices.Count - 1];
            string[] cdName = new string[Vertices.Count];
            Hashtable r = new Hashtable();
            if (ItemCode != "")
            {
                r.Add("Bh", ItemCode);
            }
            // Spec text is split on '@'. The part before goes to Zj, and a part after it, if any,
            // becomes the Type entry "t" + that part.
            string[] JBZj = this.Spec.ToString().Split(new char[] { '@' });
            r.Add("Zj", JBZj[0]);
            r.Add("Jshu", this.Quantity);
            // A single arc (two vertices, non-zero bulge) has its chord rotated about Vertices[0]
            // to lie on the X axis, keeping its left or right sense. For v = (0,1), ang1 becomes
            // -π/2 and v turns into (1,0). For v = (-1,1), ang1 = π/4 and v turns into (-√2,0).
            if (Vertices.Count == 2 && Bugles[0] != 0)
            {
                var v = Vertices[1] - Vertices[0];
                var v1 = v.GetNormal();
                double ang1 = v1.GetAngleTo(Vector3d.XAxis);
                if (Math.Abs(ang1) > Math.PI / 2)
                {

                    if (Bugles[0] < 0)
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y > 0)
                        {
                            ang1 = ang1 - Math.PI;
                        }
                        else
                        {
                            ang1 = Math.PI - ang1;
                        }
                    }
                    else
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y > 0)
                        {
                            ang1 = ang1 - Math.PI;
                        }
                        else
                        {
                            ang1 = Math.PI - ang1;
                        }
                    }
                }
                else
                {
                    if (Bugles[0] < 0)
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y < 0)
                        {
                            ang1 = -ang1;
                        }
                    }
                    else
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y < 0)
                        {
                            ang1 = -ang1;
                        }
                    }
                }
                v = v.RotateBy(ang1, Vector3d.ZAxis);
                // This overwrites Vertices[1] on the shape itself, so later drawing or export sees
                // the rotated point. Chord and arc lengths do not change.
                Vertices[1] = Vertices[0].Add(v);
            }

            // Xy holds x and -y for each vertex as floats, flipping the Y axis for the export.
            for (int i = 0; i < Vertices.Count; i++)
            {
                xyList.Add((float)Vertices[i].X);
                xyList.Add((float)-Vertices[i].Y);
                cdName[i] = "";
                if (i < Vertices.Count - 1)
                {
                    // Segment length text prefers a non-empty override. It falls back to the
                    // measured straight length, or the arc length for bulged segments, through
                    // Tools.ceiling with 5.
                    if (SegmentLengths.Count > i && SegmentLengths[i] != "")
                    {
                        cd[i] = SegmentLengths[i];
                    }
                    else
                    {
                        if (Bugles[i] == 0)
                        {
                            cd[i] = Tools.ceiling((Vertices[i + 1] - Vertices[i]).Length, 5).ToString();
                        }
                        else
                        {
                            cd[i] = Tools.ceiling(Tools.getArcLength(Vertices[i], Vertices[i + 1], Bugles[i]), 5).ToString();
                        }
                    }
                }
            }
            r.Add("Xy", xyList.ToArray());
            r.Add("Cd", cd);
            r.Add("CdName", cdName);
            // Bulge data is exported only when at least one segment is curved. Each value is
            // -atan(bulge), the quarter included angle with its sign flipped to match the negated
            // Y.
            if (Bugles.Any(a => a != 0))
            {
                float[] fb = new float[Bugles.Count];

                for (int i = 0; i < Bugles.Count; i++)
                {
                    fb[i] = -(float)Math.Atan(Bugles[i]);
                }
                r.Add("Buglels", fb);
            }
            if (otherData != "")
            {
                r.Add("Other", otherData);
            }
            string[] nxny = new string[] { "nx", "ny" };
            r.Add("NXNY", nxny);
            if (JBZj.Length > 1)
            {
                r.Add("Type", "t" + JBZj[1]);
            }
            // al receives the Hashtable even when optional keys are absent, so readers must check
            // for them.
            al.Add(r);
        }
        /// <summary>
        ///                  xstart,xend,ystart,yend
        ///                  nx,ny      尺寸，基础，管线
        ///文字重复出现，外加如下 编号，高度，长度标注
        /// </summary>
        /// <param name="al">默认是平立面，所以出来的只有2纬</param>
        internal void BuildSortedData(ArrayList al, string otherData = "")
        {
            // Same entries as BuildPolyData, except there are no Xy, Buglels, NXNY or "t" type. Cd
            // becomes [longest, shortest], and Type is "SPJGB" when SPJType is set.
            string[] cd = new string[Vertices.Count - 1];
            string[] cdName = new string[Vertices.Count];
            Hashtable r = new Hashtable();
            if (SPJType != "")//附件按照型钢国标标注
            {
                r.Add("Type", "SPJGB");
            }
            if (ItemCode != "")
            {
                r.Add("Bh", ItemCode);
            }
            string[] JBZj = this.Spec.ToString().Split(new char[] { '@' });
            r.Add("Zj", JBZj[0]);
            r.Add("Jshu", this.Quantity);
            // The same single-arc rotation as in BuildPolyData, overwriting Vertices[1] here as
            // well. It does not change any length placed in Cd.
            if (Vertices.Count == 2 && Bugles[0] != 0)
            {
                var v = Vertices[1] - Vertices[0];
                var v1 = v.GetNormal();
                double ang1 = v1.GetAngleTo(Vector3d.XAxis);
                if (Math.Abs(ang1) > Math.PI / 2)
                {

                    if (Bugles[0] < 0)
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y > 0)
                        {
                            ang1 = ang1 - Math.PI;
                        }
                        else
                        {
                            ang1 = Math.PI - ang1;
                        }
                    }
                    else
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y > 0)
                        {
                            ang1 = ang1 - Math.PI;
                        }
                        else
                        {
                            ang1 = Math.PI - ang1;
                        }
                    }
                }
                else
                {
                    if (Bugles[0] < 0)
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y < 0)
                        {
                            ang1 = -ang1;
                        }
                    }
                    else
                    {
                        v1 = v.GetNormal();
                        if (-v1.Y < 0)
                        {
                            ang1 = -ang1;
                        }
                    }
                }
                v = v.RotateBy(ang1, Vector3d.ZAxis);
                Vertices[1] = Vertices[0].Add(v);
            }

            for (int i = 0; i < Vertices.Count; i++)
            {
                cdName[i] = "";
                if (i < Vertices.Count - 1)
                {
                    if (SegmentLengths.Count > i && SegmentLengths[i] != "")
                    {
                        cd[i] = SegmentLengths[i];
                    }
                    else if (Bugles[i] == 0)
                    {
                        cd[i] = Tools.ceiling((Vertices[i + 1] - Vertices[i]).Length, 5).ToString();
                    }
                    else
                    {
                        cd[i] = Tools.ceiling(Tools.getArcLength(Vertices[i], Vertices[i + 1], Bugles[i]), 5).ToString();
                    }
                }
            }
            // Starts both extremes at the first segment and scans all segments with int.Parse, so
            // every length text must be an integer. For {"400","200","400"}, da ends as
            // {"400","200"}.
            string[] da = new string[] { cd[0], cd[0] };
            foreach (string item in cd)
            {
                if (int.Parse(item) > int.Parse(da[0]))
                    da[0] = item;
                if (int.Parse(item) < int.Parse(da[1]))
                    da[1] = item;
            }

            r.Add("Cd", da);
            r.Add("CdName", cdName);
            if (otherData != "")
            {
                r.Add("Other", otherData);
            }
            al.Add(r);
        }
        /// <summary>
        /// 类型重新定义
        /// </summary>
        internal void LoadFromMenu()
        {
            // Refreshes the shape from the current EMenu. A non-empty code replaces ItemCode with
            // every "S" removed, and MainBarSpec is always taken from ZG.
            if (EMenu.Current.Bh != "")
            {
                ItemCode = EMenu.Current.Bh.Replace("S", "");
            }
            // The spec text is applied only when it contains '@'; otherwise Quantity and Spec keep
            // their values.
            if (EMenu.Current.Ggjj != "" && EMenu.Current.Ggjj.Contains("@"))
            {
                var s = EMenu.Current.Ggjj;
                Regex r = new Regex(@"^\d{1,2}@");
                if (r.IsMatch(s))
                {
                    Quantity = int.Parse(new Regex(@"^\d{1,3}@").Match(s).Value);
                    s = s.Substring(Quantity.ToString().Length);
                }
                Spec = (PartSpec)s;
            }
            MainBarSpec = EMenu.Current.ZG;
        }
        /// <summary>
        /// 图数据  给出来
        /// </summary>
        internal void ApplyHorizontalRebar(ShuiPingJin sj)
        {
            // Sets the shape up as a horizontal bar from sj. It clears the code, takes the spec
            // from SpjIns when that contains '@', derives the quantity from the height, and uses
            // text heights from EQiangMenu.
            ItemCode = "";
            ShapeType = 2;
            if (sj.SpjIns != "" && sj.SpjIns.Contains("@"))
            {
                var s = sj.SpjIns;
                Spec = (PartSpec)s;
            }
            // Quantity is the clear height divided by the spacing, rounded up. With CengGao 3000,
            // SPJzb 50 and Repeats 200: (3000-100)/200 = 14.5, which becomes 15.
            var sl = (double)(sj.CengGao - sj.SPJzb * 2) / Spec.Repeats;
            if (sl - Math.Floor(sl) > 0) { sl = sl + 1; }
            Quantity = (int)sl;
            MainBarSpec = EQiangMenu.Current.QT_TextHeight.BHHeight + ",宽" + EQiangMenu.Current.QT_TextHeight.GGHeight + "长" + EQiangMenu.Current.QT_TextHeight.CDHeight;
            // These markers are non-empty, so drawing passes both hooks to Duanbu and takes the
            // SPJType branch for length labels.
            StartHook = "Null";
            EndHook = "Null";
            SPJType = "SWNull";
        }



        #endregion

        /// <summary>
        /// Hit test against mPoly, which must be set. It reports true as soon as p lies within 50
        /// units, perpendicular, of the line through any segment.
        /// </summary>
        public override bool IsSelSteel(Point3d p)
        {
            bool b = false;
            double minx = double.MinValue;
            double maxx = double.MaxValue;
            double miny = double.MinValue;
            double maxy = double.MaxValue;
            for (int i = 1; i < mPoly.NumberOfVertices; i++)
            {
                var p1 = mPoly.GetPoint3dAt(i - 1);
                var p2 = mPoly.GetPoint3dAt(i);

                if (minx > p1.X)
                {
                    minx = p1.X;
                }
                if (minx > p2.X)
                {
                    minx = p2.X;
                }
                if (miny > p1.Y)
                {
                    miny = p1.Y;
                }
                if (miny > p2.Y)
                {
                    miny = p2.Y;
                }
                if (maxx < p1.X)
                {
                    maxx = p1.X;
                }
                if (maxx < p2.X)
                {
                    maxx = p2.X;
                }
                if (maxy < p1.Y)
                {
                    maxy = p1.Y;
                }
                if (maxy < p2.Y)
                {
                    maxy = p2.Y;
                }
                if (p.X > maxx || p.X < minx || p.Y > maxy || p.Y < miny)
                {
                    return b;
                }
                // v2 is the segment's unit normal, so the dot product with p - p1 is the signed
                // distance from p to the infinite line through the segment.
                var v = p2 - p1;
                var v1 = v.GetNormal();
                var v2 = v1.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                var v3 = p - p1;
                if (Math.Abs(v3.X * v2.X + v3.Y * v2.Y) < 50)
                {
                    b = true;
                    break;
                }
            }
            return b;
        }
        /// <summary>
        /// 修改标号
        /// </summary>
        /// <param name="bh"></param>
        internal void ParseSpec(string bh)
        {
            var bs = System.Text.RegularExpressions.Regex.Match(bh, @"^\d{1,2}@");
            var s = bs.Value;
            if (s != null && s != "")
            {
                this.Quantity = int.Parse(s);
            }
            s = System.Text.RegularExpressions.Regex.Replace(s, @"^(\d{1,3}@)(.*)", "");
            this.Spec = (PartSpec)s;
        }
        /// <summary>
        /// The copy has no mPoly. Vertices, Bugles and SegmentLengths are the same collection
        /// objects as this shape's, so changing one in place changes both. The constructor's EMenu
        /// code and spec are overwritten by the copied values.
        /// </summary>
        internal PolyShape Clone()
        {
            PolyShape p = new PolyShape(this.Vertices, this.Bugles);
            p.ItemCode = ItemCode;
            p.Quantity = Quantity;
            p.Spec = Spec;
            p.MainBarSpec = MainBarSpec;
            p.StartHook = StartHook;
            p.EndHook = EndHook;
            p.SPJType = SPJType;
            p.SegmentLengths = SegmentLengths;
            return p;
        }

        /// <summary>
        /// When mPoly is set, this rewrites that polyline's XData with the new text heights.
        /// Otherwise ToEntity builds a polyline that is not kept.
        /// </summary>
        internal void ChangeZG(string newZG)
        {
            this.MainBarSpec = newZG;
            this.ToEntity(true);
        }

        /// <summary>
        /// Only positive values overwrite. bhs &gt; 0 sets the quantity; a positive First copies
        /// Head and First, plus Second when it is positive; a positive Repeats copies the spacing.
        /// The XData is then rewritten as in ChangeZG.
        /// </summary>
        internal void UpdateSpec(int bhs, PartSpec bh_bhs)
        {
            if (bhs > 0)
                this.Quantity = bhs;
            if (bh_bhs.First > 0)
            {
                this.Spec.Head = bh_bhs.Head;
                this.Spec.First = bh_bhs.First;
                if (bh_bhs.Second > 0)
                {
                    this.Spec.Second = bh_bhs.Second;
                }
            }
            if (bh_bhs.Repeats > 0)
            {
                this.Spec.Repeats = bh_bhs.Repeats;
            }
            this.ToEntity(true);
        }
        /// <summary>
        /// 延长首段或末段
        /// </summary>
        /// <param name="p"></param>
        /// <param name="l"></param>
        internal void ExtendEnd(Point3d p, int l)
        {
            // Moves only mPoly's end vertex; Vertices and the XData stay as they were.
            if (this.mPoly == null || this.mPoly.NumberOfVertices == 0)
            {
                return;
            }
            // If p lies on the first segment (point tolerance 30), the start vertex moves back
            // along the segment by l. For a segment from (0,0) to (1000,0) with l = 200, it moves
            // to (-200,0). The first segment is checked first, so a one-segment polyline always
            // extends its start.
            var s = this.mPoly.GetLineSegment2dAt(0);
            if (s.IsOn(p.ToPoint2d(), new Tolerance(1, 30)))
            {
                var p0 = s.StartPoint;
                var p1 = p0.Add(s.Direction * (-l));
                this.mPoly.SetPointAt(0, p1);
                return;
            }
            // Otherwise, if p lies on the last segment, the end vertex moves forward along it by
            // l. A p on neither segment leaves the polyline unchanged.
            s = this.mPoly.GetLineSegment2dAt(this.mPoly.NumberOfVertices - 2);
            if (s.IsOn(p.ToPoint2d(), new Tolerance(1, 30)))
            {
                var p0 = s.EndPoint;
                var p1 = p0.Add(s.Direction * l);
                this.mPoly.SetPointAt(this.mPoly.NumberOfVertices - 1, p1);
                return;
            }

        }
    }
}
