/*
 * Models one joint on a steel bar (type, length, placement distances) and converts it to and from
 * packed Point3d values. It renders the joint as AutoCAD polylines and text, either drawn straight
 * through a WorldDraw or collected into a DBObjectCollection, and as small GDI+ icons. ComputeJt
 * and ComputeJt_pl lay joints out along a straight bar or along the segments of a polyline. Both
 * read and append to the shared EMenu.Current.yccds list of spacing lengths, so that list carries
 * state between calls. GetJieTouName maps a code string to a JietouType name.
 */
using System;
using System.Drawing;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;
using CADDraw.Attributes;
namespace CADDraw.Shape
{
    public struct  Jietou
    {
        /// <summary>
        /// Joint kind; Draw chooses its geometry by this value, and ComputeJt_pl reads it only
        /// through the copies it places.
        /// </summary>
        public JietouType Type;
        /// <summary>
        /// Joint length along the bar; the layout code subtracts it (or half of it) as overlap
        /// between consecutive pieces.
        /// </summary>
        public int Length;
        /// <summary>
        /// Position value taken from the yccds spacing list when joints are computed.
        /// </summary>
        public int Distance;
        /// <summary>
        /// Distance from the previous joint on the same polyline segment in ComputeJt_pl; the
        /// Point3d constructors fill it from other sources.
        /// </summary>
        public int Distance2;
        /// <summary>
        /// When positive, 套筒 and 反套 joints get a "边" label; every constructor sets it to 0.
        /// </summary>
        public int BianJing;
        /// <summary>
        /// Length is stored as an absolute value and both distances start as d. With isJZCD, a
        /// length over 50 for 套筒, 对焊 or 反套 is reset to 0 and changes the global EMenu.Current.Jtcd
        /// as a side effect. A zero length for the other kinds defaults to 500 for 搭接 and 200
        /// otherwise.
        /// </summary>
        public Jietou(JietouType t, int length, int d,bool isJZCD = true)
        {
            Type = t;

            Length = length;
            if (Length < 0)
                Length = -Length;
            Distance = d;
            Distance2 = d;
            if (isJZCD)
            {
                if(Type == JietouType.套筒 || Type == JietouType.对焊 || Type == JietouType.反套)
                {
                    // The test reads the raw parameter, not the absolute value stored above.
                    if (length > 50)
                    {
                        Length = 0;
                        EMenu.Current.Jtcd = "25";
                    }

                }
                else
                {
                    if (Length == 0)
                    {
                        if (Type == JietouType.搭接)
                            Length = 500;
                        else
                            Length = 200;
                    }
                }
            }
            BianJing = 0;
            
        }
        /// <summary>
        /// Unpacks X as the enum value truncated to a byte, Y as Length and Z as Distance, e.g. (3,
        /// 200, 1000) with d = 0 gives Length 200 and Distance = Distance2 = 1000; a nonzero d
        /// overrides Distance2.
        /// </summary>
        public Jietou(Point3d p,int d)
        {
            Type = (JietouType)Enum.ToObject(typeof(JietouType), (byte)p.X);
            Length = (int)p.Y;
            Distance = (int)p.Z;
            Distance2 = d == 0 ? Distance : d;
            BianJing = 0;
        }
        /// <summary>
        /// X packs two values: the low 4 bits give the type and the remaining bits give Distance2,
        /// e.g. X = 37 gives type value 5 and Distance2 2.
        /// </summary>
        public Jietou(Point3d p)
        {
            var fxbj = (int)p.X;
            var _fx = fxbj & 15;
            var _bj = fxbj>>4;

            Type = (JietouType)Enum.ToObject(typeof(JietouType), _fx);
            Length = (int)p.Y;
            Distance = (int)p.Z;
            Distance2 = _bj;
            BianJing = 0;
        }


        /// <summary>
        /// Builds the joint's CAD geometry at point, oriented along vector. When entitySet is
        /// given, entities are added to it and the caller owns them; otherwise they are drawn
        /// through wd. Any exception is swallowed and reported as false.
        /// </summary>
        public bool Draw(WorldDraw wd, Point3d point, Vector3d vector, double lineWidth, DBObjectCollection entitySet = null)
        {
            try
            {
                var _nor = vector.GetNormal();
                // jt_Dir is the unit bar direction in the plane from Tools.Eplane(), and jt_Dir2
                // is its perpendicular; all polyline offsets are built from these two vectors.
                var jt_Dir = _nor.Convert2d(Tools.Eplane());
                var jt_Dir2 = jt_Dir.RotateBy(Math.PI / 2);
                var dwPt = new Point2d(point.X, point.Y);

                var ts = Tools.ZiGao("JTDMWZ");

                // pDir and pdir2 only place and orient the edge label. They flip when the vector
                // points left of the Y axis, with the threshold moved by 0.1 rad depending on the
                // sign of Y, so the polyline geometry never flips.
                Vector3d pDir = Tools.ToVector3d(jt_Dir), pdir2 = Tools.ToVector3d(jt_Dir2);
                if (vector.GetAngleTo(Vector3d.XAxis) > (Math.PI / 2 + ( vector.Y > 0? 0.1:-0.1)))
                {
                    pDir = -pDir;pdir2 = -pdir2;
                }
                var polyline = new Polyline(2);
                switch (this.Type)
                {
                    case JietouType.搭接:
                        // A zero length falls back to 100 here; because Draw is an instance method
                        // of a struct, this writes to the instance it is called on.
                        if (Length == 0)
                            Length = 100;
                        // Example with Length 500: k = 0 draws a 60-wide bar from -250 to 250 (the
                        // second vertex negates xs1[0]), and k = 1..3 draw 20-wide cross ticks at
                        // -250, 0 and 250, each spanning ±60.
                        var xs1 = new int[] { -Length / 2, -Length / 2, 0, Length/2 };
                        for (int k = 0; k < 4; k++)
                        {
                            var polyline1 = new Polyline(2);
                            polyline1.AddVertexAt(0, k == 0 ? dwPt.Add(jt_Dir * xs1[k]) : dwPt.Add(jt_Dir2 * 60).Add(jt_Dir * xs1[k]), 0, 0, 0);
                            polyline1.AddVertexAt(1, k == 0 ? dwPt.Add(jt_Dir * -xs1[k]) : dwPt.Add(-jt_Dir2 * 60).Add(jt_Dir * xs1[k]), 0, 0, 0);
                            polyline1.ConstantWidth = k == 0? 60 : 20;
                            if (entitySet != null)
                                entitySet.Add(polyline1);
                            else
                                wd.Geometry.Polyline(polyline1, 0, 1);
                        }
                        break;
                    case JietouType.套筒:
                        // The rectangle runs 100 each way along the bar and sits offet to each
                        // side, e.g. lineWidth 20 gives ±30. Vertices 0, 2 and 4 start at width 40
                        // and end at 0, so the sides taper.
                        var offet = (lineWidth + 40) / 2;

                        polyline.AddVertexAt(0, dwPt.Add(jt_Dir2 * offet).Add(jt_Dir * 100), 0, 40, 40);
                        polyline.AddVertexAt(1, dwPt.Add(jt_Dir2 * offet).Add(jt_Dir * -100), 0, 0, 0);
                        polyline.AddVertexAt(2, dwPt.Add(-jt_Dir2 * offet).Add(jt_Dir * -100), 0, 40, 40);
                        polyline.AddVertexAt(3, dwPt.Add(-jt_Dir2 * offet).Add(jt_Dir * 100), 0, 0, 0);
                        polyline.AddVertexAt(4, dwPt.Add(jt_Dir2 * offet).Add(jt_Dir * 100), 0, 40, 40);
                        if (entitySet != null)
                            entitySet.Add(polyline);
                        else
                            wd.Geometry.Polyline(polyline, 0, 4);

                        if (BianJing > 0)
                        {
                            var xt1 = Tools.ToPoint3d(dwPt);
                            // The label sits 260 out on the flipped perpendicular and 70 along the
                            // flipped direction.
                            xt1 = xt1.Add(-pdir2 * 260);
                            var t11 = new LText(xt1.Add(pDir * 70), BianJing + "边", pDir, TextHorizontalMode .TextMid ,TextVerticalMode .TextBase );
                            
                            if (entitySet == null)
                                t11.DrawText(wd, ts[1], 2);
                            else
                                t11.AddToEntities(entitySet, ts[1], 2);
                        }
                        break;
                    case JietouType.反套:
                        // Six vertices trace the rectangle and then return along a diagonal from
                        // vertex 4 (same as vertex 0) to the opposite corner, all at constant
                        // width 5.
                        var reverseDis2 = lineWidth + 30;
                        polyline.AddVertexAt(0, dwPt.Add(jt_Dir2 * reverseDis2).Add(jt_Dir * 100), 0, 0, 0);
                        polyline.AddVertexAt(1, dwPt.Add(jt_Dir2 * reverseDis2).Add(jt_Dir * -100), 0, 0, 0);
                        polyline.AddVertexAt(2, dwPt.Add(-jt_Dir2 * reverseDis2).Add(jt_Dir * -100), 0, 0, 0);
                        polyline.AddVertexAt(3, dwPt.Add(-jt_Dir2 * reverseDis2).Add(jt_Dir * 100), 0, 0, 0);
                        polyline.AddVertexAt(4, dwPt.Add(jt_Dir2 * reverseDis2).Add(jt_Dir * 100), 0, 0, 0);
                        polyline.AddVertexAt(5, dwPt.Add(-jt_Dir2 * reverseDis2).Add(jt_Dir * -100), 0, 0, 0);
                        polyline.ConstantWidth = 5;
                        if (entitySet != null)
                            entitySet.Add(polyline);
                        else if (wd != null)
                            wd.Geometry.Polyline(polyline, 0, 5);

                        if (BianJing > 0)
                        {
                            var xt1 = Tools.ToPoint3d(dwPt);
                            xt1 = xt1.Add(-pdir2 * 260);
                            var t11 = new LText(xt1.Add(pDir * 70), BianJing + "边", pDir, TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                            
                            if (entitySet == null)
                                t11.DrawText(wd, ts[1], 2);
                            else
                                t11.AddToEntities(entitySet, ts[1], 2);
                        }
                        break;
                    case JietouType.对焊:
                        // Two vertices 20 apart in world X with bulge 1 form two half circles;
                        // with width 40 they give a round dot that ignores the bar direction.
                        polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(point.X - 20, point.Y), 1, 40, 40);
                        polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(point.X + 20, point.Y), 1, 40, 40);
                        polyline.Closed = true;
                        if (entitySet != null)
                            entitySet.Add(polyline);
                        else
                            wd.Geometry.Polyline(polyline, 0, 1);
                        break;
                    case JietouType.单面焊:
                    case JietouType.双面焊:
                        // One 200-long stroke tilted 0.04π (7.2°) from the bar and twice the line
                        // width; both weld kinds share this CAD shape.
                        polyline.AddVertexAt(0, dwPt.Add(jt_Dir.RotateBy(Math.PI*0.04) * -100), 0, 0, 0);
                        polyline.AddVertexAt(1, dwPt.Add(jt_Dir.RotateBy(Math.PI * 0.04) * 100), 0, 0, 0);
                        polyline.ConstantWidth = lineWidth * 2;
                        if (entitySet != null)
                            entitySet.Add(polyline);
                        else
                            wd.Geometry.Polyline(polyline, 0, 1);
                        break;
                    case JietouType.正丝:
                        // Three separate 10-wide cross ticks at 15, 75 and 135 along the bar.
                        for(int k = 0; k<3;k++)
                        {
                            var polylineS = new Polyline(2);
                            polylineS.AddVertexAt(0, dwPt.Add(jt_Dir2 * 60).Add(jt_Dir * (15+60*k)), 0, 0, 0);
                            polylineS.AddVertexAt(1, dwPt.Add(-jt_Dir2 * 60).Add(jt_Dir * (15+60*k)), 0, 0, 0);
                            polylineS.ConstantWidth = 10;
                            if (entitySet != null)
                                entitySet.Add(polylineS);
                            else
                                wd.Geometry.Polyline(polylineS, 0, 1);

                        }
                        break;
                    case JietouType.反丝:
                        // A single zigzag alternating +60/−60 across the bar at 15, 55, 95, 135,
                        // 175 and 215.
                        for(int k = 0;k < 6;k++)
                        {
                            polyline.AddVertexAt(k,dwPt.Add(jt_Dir2*(k%2>0?-60:60)).Add(jt_Dir * (15 + 40 * k)),0, 10, 10);
                        }
                        if (entitySet != null)
                            entitySet.Add(polyline);
                        else
                            wd.Geometry.Polyline(polyline, 0, 5);
                        break;
                    case JietouType.锚板:
                        // Segment widths step from 70 up to 150 over the four points at −45, −20,
                        // 20 and 45.
                        polyline.AddVertexAt(0, dwPt.Add(jt_Dir * -45), 0, 70,70);
                        polyline.AddVertexAt(1, dwPt.Add(jt_Dir * -20), 0, 70,150);
                        polyline.AddVertexAt(2, dwPt.Add(jt_Dir * 20), 0, 150,150);
                        polyline.AddVertexAt(3, dwPt.Add(jt_Dir * 45), 0, 150,150);
                        if (entitySet != null)
                            entitySet.Add(polyline);
                        else
                            wd.Geometry.Polyline(polyline, 0, 3);
                        break;
                }
                // Only the shared polyline is disposed, and only in direct-draw mode; in
                // collection mode the collection keeps it.
                if (entitySet == null)
                {
                    polyline.Dispose();
                }
                
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Draws a small icon centred on point. It sets pen.Width per kind and leaves that width on
        /// the caller's pen.
        /// </summary>
        public bool Draw(Graphics g, System.Drawing.Point point, Pen pen)
        {
            try
            {
                int x = point.X;
                int y = point.Y;

                if (this.Type == JietouType.搭接)
                {
                    pen.Width = 5;
                    g.DrawLine(pen, x - 5, y, x + 5, y);

                    pen.Width = 2;
                    g.DrawLine(pen, x - 5, y + 5, x - 5, y - 4);
                    g.DrawLine(pen, x + 5, y + 5, x + 5, y - 4);
                }
                else if (this.Type == JietouType.套筒 || this.Type == JietouType.反套)
                {
                    pen.Width = 6;
                    g.DrawLine(pen, x - 5, y, x + 5, y);
                    if (this.Type == JietouType.反套)
                    {
                        // A white 4-wide stroke over the left half tells 反套 apart from 套筒.
                        g.DrawLine(new Pen(Color.White, 4), x - 4, y, x, y);
                    }
                }
                else if (this.Type == JietouType.对焊)
                {
                    pen.Width = 4;
                    g.DrawEllipse(pen, x - 2, y - 2, 4, 4);
                }
                else if (this.Type == JietouType.正丝 || this.Type == JietouType.反丝)
                {
                    pen.Width = 1;
                    // With jt = 0 (正丝) the three strokes are vertical; with jt = 1 (反丝) each is
                    // shifted one pixel at top and bottom and so slants.
                    int jt = (this.Type == JietouType.正丝 ? 0 : 1);
                    for (int i = 0; i < 3; i++)
                    {
                        g.DrawLine(pen, x - 4 + i * 4 + jt, y - 3, x - 4 + i * 4 - jt, y + 3);
                    }
                }
                else if (this.Type == JietouType.单面焊)
                {
                    pen.Width = 2f;
                    g.DrawLines(pen, new System.Drawing.Point[] {
                    new System.Drawing.Point(x-8,y),new System.Drawing.Point(x-4,y),
                    new System.Drawing.Point(x+3,y-3)});
                    g.DrawLines(pen, new System.Drawing.Point[] {
                    new System.Drawing.Point(x+8,y),new System.Drawing.Point(x+2,y),
                    new System.Drawing.Point(x-4,y+3)});
                }
                else if (this.Type == JietouType.双面焊)
                {
                    pen.Width = 4;
                    g.DrawLine(pen, x -4, y + 2, x + 4, y - 2);
                    pen.Width = 2;
                    g.DrawLine(pen, x - 8, y, x + 8, y);
                }
                else if (this.Type == JietouType.锚板)
                {
                    pen.Width = 4;
                    g.DrawLine(pen, x - 4, y - 3, x - 4, y + 3);
                    g.DrawLine(pen, x -1, y - 5, x -1, y + 5);
                    pen.Width = 2;
                    g.DrawLine(pen, x , y, x + 6, y);
                }
            
                return true;
            }
            catch { return false; }

        }
        /// <summary>
        /// Fills steel.JieTous from the shared yccds spacing list, adding spacings until they cover
        /// the bar and placing a joint after each spacing that ends short of the bar end.
        /// </summary>
        public static void ComputeJt(SteelShape steel,bool isRec = false,bool isYJT = false)
        {
            var dd = steel.Length;
            // For a range such as "3000~3600" the difference 600 becomes EndLength and half of it,
            // 300, is removed from the working length.
            if (steel.CD.Contains('~'))
            {
                var jds = steel.CD.Split('~');
                var jd = Math.Abs(int.Parse(jds[0]) - int.Parse(jds[1]));
                dd -= jd / 2;
                steel.EndLength = jd;
            }

            var ctcd = EMenu.Current.JtLength(steel.JbZj.zj);
            // In isYJT mode the existing joints give the overlap length (from the first joint) and
            // the spacing list (their distances).
            if(isYJT && steel.JieTous.Count > 0)
            {
                ctcd = steel.JieTous[0].Length;
                EMenu.Current.yccds.Clear();
                for(int i = 0;i < steel.JieTous.Count;i++)
                {
                    EMenu.Current.yccds.Add(steel.JieTous[i].Distance);
                }

            }
            // Unless isRec, a list whose first entry no longer matches Yccd is dropped, so it is
            // rebuilt from Yccd.
            if(!isRec && EMenu.Current.yccds.Count > 0 && EMenu.Current.yccds[0] != EMenu.Current.Yccd)
            {
                EMenu.Current.yccds.Clear();
            }
            if (EMenu.Current.yccds.Count == 0)
                EMenu.Current.yccds.Add(EMenu.Current.Yccd);

            // If the first spacing cannot clear the start length plus one overlap, the method
            // returns and leaves the current joints untouched.
            if (EMenu.Current.yccds[0] < steel.StartLength + ctcd)
                return;
            if(!isYJT)
                steel.JieTous = new System.Collections.Generic.List<Jietou>();

            // A bar that fits within the first spacing gets no joints.
            if (EMenu.Current.yccds[0] > dd + steel.StartLength)
            {
                steel.JieTous.Clear();
                return;
            }
            // The fill value is Yccd, or the last listed spacing when the list has several entries
            // and even one more Yccd would not reach the end.
            var ys = EMenu.Current.Yccd;
            if (EMenu.Current.yccds.Count > 1 && EMenu.Current.yccds.Sum() + ys < dd + steel.StartLength)
            {
                ys = EMenu.Current.yccds[EMenu.Current.yccds.Count - 1];
            }
            // Each joint after the first costs one overlap, so coverage is the sum minus (Count −
            // 1) overlaps. Example: Yccd 9000, length 20000, start 0, overlap 0 grows [9000] to
            // three entries totalling 27000.
            while (EMenu.Current.yccds.Sum() - (EMenu.Current.yccds.Count - 1) * ctcd < dd + steel.StartLength)
            {
                EMenu.Current.yccds.Add(ys);
            }
            var ll3 = 0.0;
            // Continuing the example: running totals 9000 and 18000 give joints, and 27000 reaches
            // within 50 of 20000 and stops, so the bar gets two joints.
            for (int i = 0; i < EMenu.Current.yccds.Count; i++)
            {
                ll3 += EMenu.Current.yccds[i];
                if (ll3 >= dd + steel.StartLength - 50)
                    break;
                else
                {
                    if (isYJT && steel.JieTous.Count > i)
                    {
                        // Existing joints keep their type and length but take the new distance;
                        // the constructor may still reset the length as it does for new joints.
                        var tt = new Jietou(steel.JieTous[i].Type, steel.JieTous[i].Length, EMenu.Current.yccds[i]);
                        steel.JieTous[i] = tt;
                    }
                    else
                    {
                        var jens = (JietouType)Enum.Parse(typeof(JietouType), EMenu.Current.Jtlx);
                        var tt = new Jietou(jens, ctcd, EMenu.Current.yccds[i]);
                        steel.JieTous.Add(tt);
                    }
                    // The first joint uses half an overlap and later joints a full one, matching
                    // the coverage rule above.
                    ll3 -= i == 0 ? ctcd / 2 : ctcd;
                }
            }
        }

        /// <summary>
        /// Spreads joints along the polyline's segments and stores each one on the vertex that
        /// starts its segment. Nothing happens when IsJiSuangJT is 否.
        /// </summary>
        public static void ComputeJt_pl(PolyLineShape poly,bool isYJT = false)
        {
            if (EMenu.Current.IsJiSuangJT == isDel.否)
                return;
            var tts = new System.Collections.Generic.List<Jietou>();
            // Existing joints are gathered in vertex order only in isYJT mode, but every vertex's
            // list is cleared either way, so the early return below leaves the polyline with no
            // joints.
            for (int i = 0; i < poly.vectors.Count; i++)
            {
                if (isYJT)
                {
                    for (int j = 0; j < poly.vectors[i].jietous.Count; j++)
                    {
                        tts.Add(poly.vectors[i].jietous[j]);
                    }
                }
                poly.vectors[i].jietous.Clear();
            }
            if (poly.mPoly.Length + poly.StartLength < EMenu.Current.Yccd)
                return;

            if(!isYJT)
            {
                
                var ys = EMenu.Current.Yccd;
                var ctcd = EMenu.Current.JtLength(poly.JbZj.zj);
                var jtlx = (JietouType)Enum.Parse(typeof(JietouType), EMenu.Current.Jtlx);
                // This appends to the shared yccds without clearing it first. The loop also
                // subtracts one fill spacing, so the list covers the length with one spacing to
                // spare, and every entry becomes a joint.
                if (EMenu.Current.yccds.Count > 1 && EMenu.Current.yccds.Sum() + ctcd < poly.mPoly.Length + poly.StartLength)
                {
                    ys = EMenu.Current.yccds[EMenu.Current.yccds.Count - 1];
                }
                while (EMenu.Current.yccds.Sum() - (EMenu.Current.yccds.Count - 1) * ctcd - ys < poly.mPoly.Length + poly.StartLength)
                {
                    EMenu.Current.yccds.Add(ys);
                }

                for (int k = 0; k < EMenu.Current.yccds.Count; k++)
                {
                    tts.Add(new Jietou(jtlx, ctcd, EMenu.Current.yccds[k]));
                }
            }
            if (tts.Count < 1)
                return;




            var jtz = 0;
            // jtys is the distance still to go, within the current segment, before the next joint
            // starts: first the first joint's distance minus half its length.
            var jtys = tts[0].Distance - tts[0].Length / 2;
            for (int i = 0; i < poly.vectors.Count - 1; i++)
            {
                if (i > 0)
                {
                    // At interior vertices the bend angle between the incoming and outgoing
                    // directions is turned into a deduction through Tools.GetKoujian, scaled by
                    // zj1.
                    var o1 = (poly.vectors[i].Pt-poly.vectors[i-1].Pt).GetNormal();
                    var o2 = (poly.vectors[i+1].Pt-poly.vectors[i].Pt).GetNormal();
                    var jx = (float)(Math.Acos(o1.X * o2.X + o1.Y * o2.Y) * 180 / Math.PI);
                    if (poly.vectors[i].Bulge != 0)
                    {
                        // For an arc segment the outgoing direction is replaced by the radius from
                        // the arc centre to the start point, and the angle is folded to at most
                        // 90°.
                        var _p0 = poly.vectors[i].Pt;
                        var _p2 = Tools.GetArcCenter(poly.vectors[i].Pt.X, poly.vectors[i].Pt.Y, poly.vectors[i + 1].Pt.X, poly.vectors[i + 1].Pt.Y, poly.vectors[i].Bulge);
                        o2 = (_p0 - _p2).GetNormal();
                        jx = (float)(Math.Abs(Math.Acos(o1.X * o2.X + o1.Y * o2.Y) * 180 / Math.PI));
                        if (jx > 90)
                            jx = Math.Abs(180 - jx);
                    };
                   jtys -= (int)(poly.JbZj.zj1 * Tools.GetKoujian(Math.Abs(jx)));

                }


                var zcd = (poly.vectors[i + 1].Pt - poly.vectors[i].Pt).Length;
                // The first segment also counts StartLength; an arc segment uses its arc length
                // instead.
                var ll = Tools.ceiling(zcd + (i == 0 ? poly.StartLength : 0), 10);
                if (poly.vectors[i].Bulge != 0)
                    ll = Tools.getArcLength(poly.vectors[i].Pt, poly.vectors[i + 1].Pt, poly.vectors[i].Bulge);
                var kcd = 0;
                // A joint is placed while it still ends more than 50 before the segment end.
                // Distance2 is measured from the previous joint on this segment (kcd sums the
                // placed distances), e.g. jtys 9000 and then 18000 both give Distance2 9000.
                while (jtys < ll - tts[jtz].Length / 2 - 50)
                {
                    var tt = tts[jtz];
                    tt.Distance2 = Tools.ceiling(jtys - kcd, 10);

                    poly.vectors[i].jietous.Add(tt);
                    kcd += tt.Distance2;
                    jtz++;
                    // The index stops at the last entry, so the final spacing repeats for any
                    // further joints.
                    if (jtz > tts.Count - 1) jtz = tts.Count - 1;
                    jtys += Tools.ceiling(tts[jtz].Distance - tts[jtz].Length, 10);
                }
                // The leftover distance carries into the next segment.
                if (jtys >= ll - tts[jtz].Length / 2 - 50)
                    jtys -= ll;
            }
        }
        /// <summary>
        /// A string containing any digit is parsed whole as an int. Otherwise, if it contains a or
        /// b, both letters become b before CalcByJs evaluates it and the result is truncated. Any
        /// other input gives 0.
        /// </summary>
        private static int xtiaojianPanDuan(string a, string b)
        {
            int x = 0;
            if (System.Text.RegularExpressions.Regex.IsMatch(a, @"[0-9]"))
            {
                x = int.Parse(a);
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(a, @"[ab]"))
            {
                x = (int)a.Replace("a", b).Replace("b", b).CalcByJs();
            }
            return x;
        }
        /// <summary>
        /// The regexes are unanchored and the first match wins, with '.' matching any character. So
        /// "X-TD1?2" is caught by the 搭接 test before the broader TD test gives 套筒. No match returns
        /// an empty string.
        /// </summary>
        public static string GetJieTouName(string str)
        {

            var str2 = "";
            if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-TD1.2"))
            {
                str2 = "搭接";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-TD.*"))
            {
                str2 = "套筒";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-FT.*"))
            {
                str2 = "反套";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-DH1.2"))
            {
                str2 = "对焊";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-DM1.2"))
            {
                str2 = "单面焊";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-SM.*"))
            {
                str2 = "双面焊";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-FS.*"))
            {
                str2 = "反丝";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-ZS.*"))
            {
                str2 = "正丝";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(str, ".-MB.*"))
            {
                str2 = "锚板";
            }
            return str2;
        }
    }
}
