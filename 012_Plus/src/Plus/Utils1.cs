//reference accoremgd,Acdbmgd,Microsoft.VisualBasic.dll,Acmgd
//reference System.Drawing,System.Windows.Forms,System.Xml
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Linq;
using PolylineHatch;
using Bounds;
using Plus;
using StringTable = Resources.StringTable;

namespace Plus
{
    public static class Utils1
    {
        /// <summary>
        /// Evaluates the expression txt with optional named variables passed as alternating
        /// name/value pairs in vs. For example, Compute("a+b", "a", 1, "b", 2.5) binds a=1 and
        /// b=2.5. With fewer than two extra arguments, the expression is evaluated with no symbols.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Compute(string txt,params object[] vs)
        {
            if (vs == null || vs.Length < 2)
            {
                return (ExpressionEvaluator.Evaluate(txt, new NamedValue[0]));
            }
            List<NamedValue> symbols = new List<NamedValue>();
            // The loop visits only odd indices, so each value is paired with the name just before
            // it. An odd trailing element has no value after it and is ignored: with length 3,
            // only index 1 is visited.
            for (int ii = 1; ii < vs.Length; ii += 2)
            {
                TypeCode tc = Type.GetTypeCode(vs[ii].GetType());
                // A pair is kept only when the name is a string and the value's TypeCode lies
                // strictly between 3 and 15. That covers Char through Double and leaves out
                // Decimal, String and DateTime. Pairs that fail this test are skipped silently.
                if (vs[ii - 1] is string && 3 < (int)tc && (int)tc < 15)
                {
                    // The value goes through its ToString text before conversion, so every
                    // accepted numeric type reaches the evaluator as a double.
                    symbols.Add(new NamedValue((string)vs[ii - 1], MathUtils.ToDoubleVal(vs[ii].ToString())));
                }
            }
            // When every pair was rejected, the expression is evaluated exactly as if no symbols
            // had been passed.
            if (symbols.Count == 0)
            {
                return (ExpressionEvaluator.Evaluate(txt, new NamedValue[0]));
            }
            return (ExpressionEvaluator.Evaluate(txt, symbols.ToArray()));
        }


        #region--2023/12/17
        /// <summary>
        /// Forwards its arguments unchanged to LineHatcher.HatchSelectedRegions and returns that
        /// call's integer result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int IsletArrangeFind(string number, string zj, string lae, string startLen, int qz,float sr)
        {
            return LineHatcher.HatchSelectedRegions(number, zj, lae, startLen, qz,sr);
        }

        /// <summary>
        /// Scales the selected entities along X only, about the X coordinate of a picked base
        /// point. The factor prompt shows the current shared factor as its default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("EXScale")]
        public static void TransformByXAxis()
        {
            PromptSelectionResult psr = Desk.Editor.GetSelection();
            if (psr.Status != PromptStatus.OK) return;

            string msg0 = StringTable.hsQUYfKccX(1518);
            PromptPointResult ppr = Desk.GetPoint(msg0);
            if (ppr.Status != PromptStatus.OK) return;

            PromptDoubleResult pdr = Desk.GetDouble(StringTable.hsQUYfKccX(1530) + entsScaleX_Y + StringTable.hsQUYfKccX(1544));
            // Only OK replaces the shared factor and only Cancel aborts. Any other status, such as
            // pressing Enter with no value, goes on with the factor already stored.
            if (pdr.Status == PromptStatus.OK) entsScaleX_Y = pdr.Value;
            if (pdr.Status == PromptStatus.Cancel) return;

            // With offset px - s*px, each X becomes s*x + px - s*px, which equals px + s*(x - px).
            // The base X stays fixed. For example, with base 10 and factor 2, x=4 maps to 8 + 10 -
            // 20 = -2. Y is passed as factor 1 and offset 0, so it is unchanged.
            Transformation(psr.Value.GetObjectIds(), entsScaleX_Y, 1,
               ppr.Value.X - entsScaleX_Y * ppr.Value.X, 0);
        }

        /// <summary>
        /// Mirrors TransformByXAxis on the Y axis: Y becomes py + s*(y - py) about the picked
        /// point, and X is left as it is. It shares the same stored factor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("EYScale")]
        public static void TransformByYAxis()
        {
            PromptSelectionResult psr = Desk.Editor.GetSelection();
            if (psr.Status != PromptStatus.OK) return;

            string msg0 = StringTable.hsQUYfKccX(1552);
            PromptPointResult ppr = Desk.GetPoint(msg0);
            if (ppr.Status != PromptStatus.OK) return;

            PromptDoubleResult pdr = Desk.GetDouble(StringTable.hsQUYfKccX(1564) + entsScaleX_Y + StringTable.hsQUYfKccX(1578));
            if (pdr.Status == PromptStatus.OK) entsScaleX_Y = pdr.Value;
            if (pdr.Status == PromptStatus.Cancel) return;

            Transformation(psr.Value.GetObjectIds(), 1, entsScaleX_Y, 0,
                ppr.Value.Y - entsScaleX_Y * ppr.Value.Y);
        }

        /// <summary>
        /// Applies the affine map x' = x*scaX + offX, y' = y*scaY + offY to every selected entity
        /// inside one transaction. Each entity goes through the reflection-based Point3d pass and
        /// then the lightweight-polyline vertex pass. Nothing is written until the single Commit
        /// after the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Transformation(ObjectId[] ids, double scaX,
            double scaY, double offX, double offY)
        {
            Transaction ta = Desk.Transaction();
            try
            {
                foreach (ObjectId id in ids)
                {
                    Entity ent = ta.GetObject(id, OpenMode.ForWrite) as Entity;
                    // Objects that are not entities are skipped rather than failing the whole
                    // batch.
                    if (ent == null) continue;

                    Transformation(ent, scaX, scaY, offX, offY);
                    TransformationLnW(ent, scaX, scaY, offX, offY);
                }
                ta.Commit();
            }
            finally { ta.Dispose(); }
        }

        /// <summary>
        /// Moves every vertex of a lightweight Polyline through the same affine map. Other entity
        /// types return at once. Widths and bulges are not touched, so arc segments keep their
        /// bulge values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TransformationLnW(Entity ent, double scaX,
            double scaY, double offX, double offY)
        {
            if (!(ent is Autodesk.AutoCAD.DatabaseServices.Polyline)) return;
            Autodesk.AutoCAD.DatabaseServices.Polyline lnw = ent as Autodesk.AutoCAD.DatabaseServices.Polyline;
            int ndx = lnw.NumberOfVertices;
            for (int ii = 0; ii < ndx; ++ii)
            {
                Point2d p2 = lnw.GetPoint2dAt(ii);
                p2 = new Point2d(p2.X * scaX + offX, p2.Y * scaY + offY);
                lnw.SetPointAt(ii, p2);
            }
        }

        /// <summary>
        /// Finds every public Point3d property of the entity's runtime type that has both a getter
        /// and a setter, and maps its X and Y. Z is preserved. This is how points of any entity
        /// type are moved without a per-type case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Transformation(Entity ent, double scaX,
            double scaY, double offX, double offY)
        {
            PropertyInfo[] objs = ent.GetType().GetProperties();
            foreach (PropertyInfo obj in objs)
            {
                if (obj.PropertyType != typeof(Point3d)) continue;
                if (!obj.CanRead || !obj.CanWrite) continue;

                Point3d p3 = (Point3d)obj.GetValue(ent, null);
                double x = p3.X * scaX + offX;
                double y = p3.Y * scaY + offY;
                p3 = new Point3d(x, y, p3.Z);
                // A setter that throws is swallowed, so one property that refuses the new point
                // does not stop the remaining properties from being updated.
                try { obj.SetValue(ent, p3, null); }
                catch { continue; }
            }
        }

        /// <summary>
        /// Scales the selection uniformly by the shared factor about the point Desk.Centre returns
        /// for the union of all selected entities' extents.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("ECentreScale")]
        public static void CentreScale()
        {
            PromptSelectionResult psr = Desk.Editor.GetSelection();
            if (psr.Status != PromptStatus.OK) return;

            PromptDoubleResult pdr = Desk.GetDouble(StringTable.hsQUYfKccX(1586) + entsScaleX_Y + StringTable.hsQUYfKccX(1600));
            if (pdr.Status == PromptStatus.OK) entsScaleX_Y = pdr.Value;
            if (pdr.Status == PromptStatus.Cancel) return;

            Extents3d ext = new Extents3d();
            List<Entity> ens = new List<Entity>();
            Transaction ta = Desk.Transaction();
            try
            {
                foreach (SelectedObject so in psr.Value)
                {
                    Entity ent = ta.GetObject(so.ObjectId, OpenMode.ForWrite) as Entity;
                    if (ent == null) continue;
                    // The first entity seeds the extents and later ones enlarge it. This avoids
                    // merging with the empty default Extents3d value.
                    if (ens.Count == 0) ext = ent.GeometricExtents;
                    else ext.AddExtents(ent.GeometricExtents);
                    ens.Add(ent);
                }

                // The matrix is built only after every entity has been opened and measured, so the
                // centre reflects the whole selection and not a partly scaled one.
                Matrix3d matrix = Matrix3d.Scaling(entsScaleX_Y, Desk.Centre(ext));
                foreach (Autodesk.AutoCAD.DatabaseServices.Entity e in ens) e.TransformBy(matrix);

                ta.Commit();
            }
            finally { ta.Dispose(); }
        }

        /// <summary>
        /// Draws new polylines that trace the boundary loops of the selected hatches, on each
        /// hatch's layer and in its colour. The hatches themselves are opened only for read and are
        /// left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateFillBounds()
        {
            //填充边界
            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.Start, StringTable.hsQUYfKccX(1608)) };
            SelectionFilter sf = new SelectionFilter(tvs);
            PromptSelectionResult psr = Desk.Editor.GetSelection(sf);
            if (psr.Status != PromptStatus.OK) return;

            Transaction ta = Desk.Transaction();
            try
            {
                foreach (SelectedObject so in psr.Value)
                {
                    Hatch hatch = ta.GetObject(so.ObjectId, OpenMode.ForRead) as Hatch;

                    for (int ii = 0; ii < hatch.NumberOfLoops; ++ii)
                    {
                        HatchLoop hl = hatch.GetLoopAt(ii);
                        // Polyline loops are copied vertex by vertex, keeping each bulge, and the
                        // result is closed.
                        if (hl.IsPolyline)
                        {
                            Autodesk.AutoCAD.DatabaseServices.Polyline l = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                            for (int jj = 0; jj < hl.Polyline.Count; ++jj)
                            {
                                BulgeVertex bv = hl.Polyline[jj];
                                l.AddVertexAt(jj, bv.Vertex, bv.Bulge, 1.0, 1.0);
                            }
                            l.Closed = true;
                            l.LayerId = hatch.LayerId;
                            l.Color = hatch.Color;
                            Desk.AddEntity(ta, l);
                        }
                        else
                        {
                            // For curve-based loops, only straight segments are used. The first
                            // segment adds its start point, and every segment adds its end point.
                            // Arcs, ellipses and splines add no points.
                            List<Point2d> p2s = new List<Point2d>();
                            for (int jj = 0; jj < hl.Curves.Count; ++jj)
                            {
                                Autodesk.AutoCAD.Geometry.Curve2d c2 = hl.Curves[jj];
                                if (c2 is LineSegment2d)
                                {
                                    LineSegment2d ls = c2 as LineSegment2d;
                                    if (p2s.Count == 0) p2s.Add(ls.StartPoint);
                                    p2s.Add(ls.EndPoint);
                                }
                            }
                            // At least three points, meaning two or more line segments, are needed
                            // to produce a polyline. Unlike the bulge branch, this polyline is not
                            // marked closed.
                            if (p2s.Count > 2)
                            {
                                Autodesk.AutoCAD.DatabaseServices.Polyline l = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                                for (int jj = 0; jj < p2s.Count; ++jj)
                                {
                                    l.AddVertexAt(jj, p2s[jj], 0, 1.0, 1.0);
                                }
                                l.LayerId = hatch.LayerId;
                                l.Color = hatch.Color;
                                Desk.AddEntity(ta, l);
                            }
                        }
                    }
                }
                ta.Commit();
            }
            finally { ta.Dispose(); }
        }

        /// <summary>
        /// Scale factor shared by EXScale, EYScale and ECentreScale. It starts at 2 and keeps the
        /// last accepted value for as long as the process runs.
        /// </summary>
        private static double entsScaleX_Y = 2;
        private static Regex r1 = new Regex(StringTable.hsQUYfKccX(2320));
        private static Regex r2 = new Regex(StringTable.hsQUYfKccX(2344));

        /// <summary>
        /// Rewrites text in three passes and returns true if any pass replaced something. First,
        /// single characters found in chs become the string at the same index in vs. Then r1 and r2
        /// matches are rewritten through lookup tables. text is always reassigned, even when
        /// nothing changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ReplaceSteelBarSymbol(ref string text)
        {
            bool result = false;
            int[] chs = new int[] {
                    0x0082,
                    0x0083,
                    0x0084,
                    0x008C,
                    0x008D,
                    0xE000,
                    0xE001,
                    0xE002,
                    0xF801,
                    0xF802
            };
            string [] vs = new string[]{
                StringTable.hsQUYfKccX(1622),
                StringTable.hsQUYfKccX(1636),
                StringTable.hsQUYfKccX(1650),
                StringTable.hsQUYfKccX(1664),
                StringTable.hsQUYfKccX(1678),
                StringTable.hsQUYfKccX(1692),
                StringTable.hsQUYfKccX(1706),
                StringTable.hsQUYfKccX(1720),
                StringTable.hsQUYfKccX(1734),
                StringTable.hsQUYfKccX(1748)
            };

            // Capacity is only a starting hint. Replacements can be longer than one character.
            StringBuilder sb = new StringBuilder(text.Length + 1);
            for (int ii = 0; ii < text.Length; ++ii)
            {
                int n = text[ii];
                for (int jj = 0; jj < chs.Length; ++jj)
                {
                    if (n == chs[jj])
                    {
                        result = true;
                        sb.Append(vs[jj]);
                        // Setting n to 0 marks the character as already replaced, so the original
                        // character is not appended as well.
                        n = 0;
                        break;
                    }
                }
                if (n != 0) sb.Append(text[ii]);
            }
            text = sb.ToString();

            // Counter for the fourth r1 case. It lets consecutive matches alternate between two
            // replacements.
            int ec = 0;
            // Only group 1 of an r1 match decides the replacement. A match whose group equals none
            // of the four table entries is returned whole and unchanged, and it does not set the
            // result.
            text = r1.Replace(text, delegate (Match m)
            {
                string ms = m.Groups[1].Value;
                if (ms == StringTable.hsQUYfKccX(11778))
                {
                    result = true;
                    return StringTable.hsQUYfKccX(11802);
                }
                if (ms == StringTable.hsQUYfKccX(11784))
                {
                    result = true;
                    return StringTable.hsQUYfKccX(11816);
                }
                if (ms == StringTable.hsQUYfKccX(11790))
                {
                    result = true;
                    return StringTable.hsQUYfKccX(11830);
                }
                if (ms == StringTable.hsQUYfKccX(11796))
                {
                    result = true;
                    ++ec;
                    // The first, third and later odd matches of this case get one string, and even
                    // matches get the other. For example, the first match gives ec=1, so 11850 is
                    // used, and the second gives ec=2, so 11844 is used.
                    return ec % 2 > 0 ? StringTable.hsQUYfKccX(11850) : StringTable.hsQUYfKccX(11844);
                }
                return m.Groups[0].Value;
            });

            // r2 matches are classified by both groups. The right group is checked first on its
            // own, then a specific left group with three possible right groups, then one fixed
            // left-and-right pair. Anything else is kept verbatim.
            text = r2.Replace(text, delegate (Match m)
            {
                string ll = m.Groups[1].Value;
                string rr = m.Groups[2].Value;
                if (rr == StringTable.hsQUYfKccX(11856))
                {
                    result = true;
                    return StringTable.hsQUYfKccX(11864);
                }
                if (ll == StringTable.hsQUYfKccX(11878))
                {
                    if (rr == StringTable.hsQUYfKccX(11888))
                    {
                        result = true;
                        return StringTable.hsQUYfKccX(11906);
                    }
                    if (rr == StringTable.hsQUYfKccX(11894))
                    {
                        result = true;
                        return StringTable.hsQUYfKccX(11920);
                    }
                    if (rr == StringTable.hsQUYfKccX(11900))
                    {
                        result = true;
                        return StringTable.hsQUYfKccX(11934);
                    }
                    return m.Groups[0].Value;
                }
                if (ll == StringTable.hsQUYfKccX(11948) && rr == StringTable.hsQUYfKccX(11958))
                {
                    result = true;
                    return StringTable.hsQUYfKccX(11964);
                }
                return m.Groups[0].Value;
            }
            );

            return result;
        }

        /// <summary>
        /// Shortens every run of '%' characters to at most two, and keeps all other characters. For
        /// example, "a%%%%b" becomes "a%%b". len counts the length of the current run and resets on
        /// any other character.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DeletePlusMinusSign(string a)
        {
            StringBuilder sb = new StringBuilder(a.Length);
            int len = 0;
            for (int ii = 0; ii < a.Length; ++ii)
            {
                if (a[ii] == '%')
                {
                    if (len < 2) sb.Append(a[ii]);
                    ++len;
                }
                else
                {
                    sb.Append(a[ii]);
                    len = 0;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Processes model space in two transactions under one document lock. The first rewrites
        /// symbols in MText and DBText, turns each MText into one DBText, sets fonts on the
        /// affected text styles, erases overlapping duplicate DBTexts and converts simple
        /// Polyline2d objects into lightweight polylines. The second restores texts whose position
        /// changed. A summary of the counts is then written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReplaceSteelBarAll()
        {
            if (Desk.Document == null) return;

            DocumentLock dl = Desk.Document.LockDocument();

            Regex r3 = new Regex(StringTable.hsQUYfKccX(1762));
            // Counters for the summary: count is DBTexts whose symbols changed, ec is text styles
            // whose fonts were changed, ef is erased duplicates, eln is converted polylines, and
            // text is processed MTexts.
            int count = 0;
            int ec = 0;
            int ef = 0;
            int eln = 0;
            int text = 0;
            // texts keeps a snapshot of each single-line text's position and extents, taken before
            // any change. The duplicate check and the later move check both compare against it.
            List<TextEntry> texts = new List<TextEntry>();
            List<Polyline2d> lnws = new List<Polyline2d>();

            Transaction ta = Desk.Transaction();
            try
            {
                List<ObjectId> tsids = new List<ObjectId>();
                List<DBText> ts = new List<DBText>();

                BlockTableRecord btr = Desk.GetModelSpace(ta, true);
                foreach (ObjectId id in btr)
                {
                    DBObject dbo = ta.GetObject(id, OpenMode.ForRead);
                    if (dbo is Polyline2d)
                    {//多段线
                        // Old-style 2D polylines are only gathered here. They are converted after
                        // the scan, once the text work is done.
                        lnws.Add(dbo as Polyline2d);
                        continue;
                    }

                    if (dbo is MText t)
                    {//多行文字
                        string tc = t.Text;
                        // The symbol check runs on the plain Text value, not on Contents, so the
                        // new contents are written without the original formatting codes.
                        bool r = ReplaceSteelBarSymbol(ref tc);
                        r = r || r3.IsMatch(tc);
                        if (r)
                        {
                            if (!tsids.Contains(t.TextStyleId)) tsids.Add(t.TextStyleId);
                        }
                        // Every MText in model space is counted and replaced, whether or not any
                        // symbol changed.
                        ++text;
                        t.UpgradeOpen();
                        t.Contents = tc;

                        DBObjectCollection edcol = new DBObjectCollection();
                        // Only the first DBText produced by the explode is kept, and it receives
                        // the whole rewritten string. Other fragments are not added to the
                        // database. The original MText is then erased.
                        t.Explode(edcol);
                        for (int ii = 0; ii < edcol.Count; ++ii)
                        {
                            if (edcol[ii] is DBText)
                            {
                                DBText db = edcol[ii] as DBText;
                                db.TextString = tc;
                                if (r) ts.Add(db);
                                Desk.AddEntityGetId(ta, db);
                                break;
                            }
                        }
                        t.Erase();
                        t.DowngradeOpen();
                        continue;
                    }

                    if (dbo is DBText m)
                    {//单行文字
                        try
                        {
                            // Reading GeometricExtents can throw. Any failure for one text is
                            // caught below, so that text is simply skipped.
                            Extents3d exts = m.GeometricExtents;
                            texts.Add(new TextEntry(m, exts));

                            string tc = m.TextString;

                            bool r = ReplaceSteelBarSymbol(ref tc);
                            if (r || r3.IsMatch(tc))
                            {
                                if (!tsids.Contains(m.TextStyleId)) tsids.Add(m.TextStyleId);
                                m.UpgradeOpen();
                                if (r)
                                {
                                    m.TextString = tc;
                                    // The width factor is changed only when symbols were replaced
                                    // and it is outside 0.7 to 1.0. For example, 1.2 and 0.5 both
                                    // become 0.7, while 0.85 is kept.
                                    if (m.WidthFactor < 0.7 || m.WidthFactor > 1.0) m.WidthFactor = 0.7;
                                }
                                m.DowngradeOpen();
                                ts.Add(m);
                            }
                            if (r) ++count;
                        }
                        catch { }
                        continue;
                    }
                }

                // Each style used by an affected text gets both font file names set whenever
                // either of them differs from the expected pair. ec counts the styles changed this
                // way.
                for (int ii = 0; ii < tsids.Count; ++ii)
                {
                    TextStyleTableRecord tsrd = (TextStyleTableRecord)ta.GetObject(tsids[ii], OpenMode.ForWrite);
                    if (tsrd.FileName != StringTable.hsQUYfKccX(1780) || tsrd.BigFontFileName != StringTable.hsQUYfKccX(1806))
                    {
                        tsrd.FileName = StringTable.hsQUYfKccX(1830);
                        tsrd.BigFontFileName = StringTable.hsQUYfKccX(1856);
                        ++ec;
                    }
                }
                for (int ii = 0; ii < ts.Count; ++ii)
                {
                    ts[ii].UpgradeOpen();
                    // Assigning each collected text's own style id back while it is open for write
                    // marks the text as modified after its style record has changed.
                    ts[ii].TextStyleId = ts[ii].TextStyleId;
                    ts[ii].DowngradeOpen();
                }
                // When two texts have nearly the same extents and the same string, the earlier one
                // in the list is erased and the later one is kept. Erased entries have Text set to
                // null and are skipped from then on.
                for (int ii = 0; ii < texts.Count; ++ii)
                {
                    if (texts[ii].Text == null) continue;
                    for (int jj = ii + 1; jj < texts.Count; ++jj)
                    {
                        if (texts[ii].IsDuplicateOf(texts[jj]))
                        {
                            ++ef;
                            texts[ii].EraseText();
                            break;
                        }
                    }
                }
                foreach (Polyline2d lnw in lnws)
                {
                    // Only SimplePoly polylines are converted. Fit-curve and spline types are left
                    // as they are.
                    if (lnw.PolyType == Poly2dType.SimplePoly)
                    {
                        Autodesk.AutoCAD.DatabaseServices.Polyline l = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                        l.LayerId = lnw.LayerId;
                        l.Color = lnw.Color;
                        l.ConstantWidth = lnw.ConstantWidth;
                        l.Closed = lnw.Closed;
                        IEnumerator en = lnw.GetEnumerator();
                        int ii = 0;
                        while (en.MoveNext())
                        {
                            ObjectId id = (ObjectId)en.Current;
                            Vertex2d v = id.GetObject(OpenMode.ForRead) as Vertex2d;
                            // VertexPosition gives each vertex's point, which ToPoint2d turns into
                            // a 2D point. The bulge and both widths are copied per vertex, so arcs
                            // and tapers carry over.
                            Point3d p = lnw.VertexPosition(v);
                            l.AddVertexAt(ii++, Extend.ToPoint2d(p), v.Bulge, v.StartWidth, v.EndWidth);
                        }
                        ++eln;
                        Desk.AddEntityGetId(ta, l);
                        lnw.UpgradeOpen();
                        lnw.Erase();
                        lnw.DowngradeOpen();
                    }
                }

                ta.Commit();
            }
            finally { ta.Dispose(); }

            // The objects held in texts came from the disposed first transaction, so each
            // surviving text is opened again here before its position is compared.
            ta = Desk.Transaction();
            try
            {
                bool c = false;
                for (int ii = 0; ii < texts.Count; ++ii)
                {
                    if (texts[ii].Text == null) continue;
                    texts[ii].Text = ta.GetObject(texts[ii].Text.ObjectId, OpenMode.ForRead) as DBText;
                    if (texts[ii].IsMoved())
                    {
                        // A text that moved more than one unit in X or Y is replaced by a clone
                        // placed at the position saved before any change, and the moved text is
                        // erased.
                        Desk.AddEntityGetId(ta, texts[ii].CloneText());
                        texts[ii].EraseText();
                        c = true;
                    }
                }
                // This transaction is committed only if some text was replaced. Otherwise
                // disposing it discards the work.
                if (c) ta.Commit();
            }
            finally { ta.Dispose(); }
            

            string msg = StringTable.hsQUYfKccX(1880);
            // Each counter adds its part to the message only when it is non-zero.
            if (count > 0) msg += count + StringTable.hsQUYfKccX(1896);
            if (text > 0) msg += text + StringTable.hsQUYfKccX(1908);
            if (ec > 0) msg += ec + StringTable.hsQUYfKccX(1924);
            if (ef > 0) msg += ef + StringTable.hsQUYfKccX(1936);
            if (eln > 0) msg += eln + StringTable.hsQUYfKccX(1948);
            Desk.Editor.WriteMessage(msg);

            dl.Dispose();
            return;
        }

        /// <summary>
        /// Copies the selected objects into a new drawing with WblockCloneObjects and saves it to a
        /// file the user picks. The new drawing takes the source's line-type scale and fill mode.
        /// The user can then open the saved file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SeverSave()
        {
            if (Desk.Document == null) return;
            DocumentLock dl = Desk.Document.LockDocument();

            Desk.GetFocus();
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = StringTable.hsQUYfKccX(1966);
            PromptSelectionResult psr = Desk.Editor.GetSelection(pso);
            if (psr.Status == PromptStatus.OK)
            {
                Database db = Desk.Database;
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = StringTable.hsQUYfKccX(1986);
                sfd.Title = StringTable.hsQUYfKccX(2024);
                sfd.InitialDirectory = Path.GetDirectoryName(db.Filename);
                string fn = Path.GetFileName(db.Filename);
                // The suggested name drops the last four characters of the current file name, such
                // as ".dwg", and adds a suffix. For example, "plan.dwg" gives "plan" plus the
                // suffix.
                sfd.FileName = fn.Substring(0, fn.Length - 4) + StringTable.hsQUYfKccX(2034);
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        ObjectIdCollection oids = new ObjectIdCollection(psr.Value.GetObjectIds());
                        using (Database nd = new Database())
                        {
                            nd.Ltscale = db.Ltscale;
                            nd.Fillmode = db.Fillmode;
                            IdMapping idm = new IdMapping();
                            idm.DestinationDatabase = nd;
                            // Cloned objects go into the new database's current space. Records
                            // that already exist there are kept rather than overwritten.
                            db.WblockCloneObjects(oids, nd.CurrentSpaceId, idm,
                                DuplicateRecordCloning.Ignore, false);
                            // The file is written in the AC1027 DWG format, whatever format the
                            // source drawing uses.
                            nd.SaveAs(sfd.FileName, DwgVersion.AC1027);
                        }
                        Desk.Editor.WriteMessage(StringTable.hsQUYfKccX(2046));
                        if (MessageBox.Show(StringTable.hsQUYfKccX(2062), StringTable.hsQUYfKccX(2122),
                            MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // The file is started through its associated program, not loaded into
                            // the current session directly.
                            Process process = new Process();
                            process.StartInfo.FileName = sfd.FileName;
                            process.Start();
                            process.Dispose();
                        }
                    }
                    catch (System.Exception ex) { Desk.Editor.WriteMessage(StringTable.hsQUYfKccX(2134) + ex.Message); }
                }
            }
            dl.Dispose();
            return;
        }

        /// <summary>
        /// Holds a DBText together with its position and 2D extents as they were when the entry was
        /// created. Later checks compare the live text against this snapshot.
        /// </summary>
        private class TextEntry
        {
            public DBText Text;
            public Point3d Position;
            private double minX, minY, maxX, maxY;

            public TextEntry(DBText t, Extents3d ext)
            {
                Text = t;
                Position = t.Position;
                minX = ext.MinPoint.X;
                minY = ext.MinPoint.Y;
                maxX = ext.MaxPoint.X;
                maxY = ext.MaxPoint.Y;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool IsMoved()
            {
                Point3d p3 = Text.Position;
                // A text counts as moved only when X or Y differs by more than one unit. Z is
                // ignored.
                if (Math.Abs(p3.X - Position.X) > 1 ||
                    Math.Abs(p3.Y - Position.Y) > 1) return true;
                return false;
            }

            /// <summary>
            /// Returns true when both boxes overlap strictly, each of the four edges differs by
            /// less than 2 units, and the strings are equal. For example, (0,0)-(10,2) and
            /// (1,0.5)-(11,2.5) qualify if their strings match.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool IsDuplicateOf(TextEntry t)
            {
                // An entry whose text was already erased is never reported as a duplicate.
                if (Text == null) return false;

                if (t.minX < maxX && t.maxX > minX &&
                    t.minY < maxY && t.maxY > minY &&
                    Math.Abs(minX - t.minX) < 2 &&
                    Math.Abs(minY - t.minY) < 2 &&
                    Math.Abs(maxX - t.maxX) < 2 &&
                    Math.Abs(maxY - t.maxY) < 2)
                {
                    if (Text.TextString == t.Text.TextString)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Builds a new text from the live one's properties, but places it at the saved
            /// Position instead of the current one.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public DBText CloneText()
            {
                DBText n = new DBText();
                n.Position = Position;
                n.Height = Text.Height;
                n.TextString = Text.TextString;
                n.Layer = Text.Layer;
                n.Rotation = Text.Rotation;

                n.TextStyleId = Text.TextStyleId;
                n.Color = Text.Color;
                n.ColorIndex = Text.ColorIndex;
                // ColorIndex is set after Color, so the index value is the one left in effect.
                n.WidthFactor = Text.WidthFactor;
                return n;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void EraseText()
            {
                if (Text == null) return;
                Text.UpgradeOpen();
                Text.Erase();
                Text.DowngradeOpen();
                // Setting Text to null is what makes EraseText safe to call twice, and it makes
                // the loops and IsDuplicateOf skip this entry.
                Text = null;
            }
        }

        /// <summary>
        /// Pairs a text with the key used to order it along the first selected text's baseline.
        /// </summary>
        private class SortedText
        {
            public double SortKey;
            public DBText Text;

            public SortedText(double key, DBText t)
            {
                SortKey = key;
                Text = t;
            }
        }

        /// <summary>
        /// Joins single-line texts in reading order with a separator entered once at the start.
        /// Selections repeat until one is cancelled. In each round, the texts are merged into the
        /// first one and the others are erased.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CommandMethod("EJoinTextString")]
        public static void JoinTextString()
        {
            string string_2 = "";
            PromptResult pr = Desk.GetText(StringTable.hsQUYfKccX(2150),"");
            // If the separator prompt is not OK, the texts are joined with nothing between them.
            if (pr.Status == PromptStatus.OK) string_2 = pr.StringResult;
            while (true)
            {
                TypedValue[] tvs = new TypedValue[]{
                    new TypedValue((int)DxfCode.Start, StringTable.hsQUYfKccX(2164))
                };
                SelectionFilter sf = new SelectionFilter(tvs);

                PromptSelectionResult psr = Desk.Editor.GetSelection(sf);
                if (psr.Status != PromptStatus.OK) return;
                if (psr.Value.Count > 1)
                {
                    Transaction ta = Desk.Transaction();
                    try
                    {
                        List<SortedText> list = new List<SortedText>();
                        DBText text = ta.GetObject(psr.Value[0].ObjectId, OpenMode.ForRead) as DBText;
                        // The first selected text sets the reference direction, from its rotation,
                        // and the origin, from its position. Texts with a different rotation,
                        // beyond 1e-6 radians, are left out.
                        double num = text.Rotation;
                        Vector2d vector = new Vector2d(Math.Cos(num), Math.Sin(num));
                        Point2d point3 = new Point2d(text.Position.X, text.Position.Y);
                        foreach (SelectedObject so in psr.Value)
                        {
                            text = (ta.GetObject(so.ObjectId, OpenMode.ForWrite) as DBText);
                            double rotation = text.Rotation;
                            if (Math.Abs(num - rotation) < 1E-06)
                            {
                                Extents3d ext3d = text.GeometricExtents;
                                Point2d point = new Point2d(Desk.Centre(ext3d).X, Desk.Centre(ext3d).Y);
                                // Rotation is set to 0 for a moment so the extents give the text's
                                // unrotated width. It is then restored before anything else reads
                                // the text.
                                text.Rotation = 0;
                                ext3d = text.GeometricExtents;
                                text.Rotation = rotation;
                                double num2 = (ext3d.MaxPoint.X - ext3d.MinPoint.X) / 2;
                                // The key is the distance along the direction from the origin to
                                // the text's leading edge, which is its centre minus half its
                                // width. For example, at rotation 0 with the origin at (0,0), a
                                // text centred at (15,0) that is 10 wide gets key 10.
                                double num3 = vector.DotProduct(point - vector * num2 - point3);
                                list.Add(new SortedText(num3, text));
                            }
                        }
                        // If fewer than two texts share the rotation, nothing is committed, and
                        // disposing the transaction discards the temporary rotation changes.
                        if (list.Count > 1)
                        {
                            list.Sort(delegate (SortedText a, SortedText b)
                            {
                                // Sorted by ascending key, and the first in this order keeps the
                                // joined string while all others are erased.
                                return a.SortKey.CompareTo(b.SortKey);
                            }
                            );
                            StringBuilder sb = new StringBuilder();
                            for (int ii = 0; ii < list.Count; ++ii)
                            {
                                if (ii > 0) sb.Append(string_2);
                                sb.Append(list[ii].Text.TextString);
                                if (ii > 0) list[ii].Text.Erase();
                            }
                            list[0].Text.TextString = sb.ToString();
                            ta.Commit();
                        }
                    }
                    finally
                    {
                        if (ta != null) ta.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the runtime class name of one picked object in a message box. The document lock is
        /// released on both the cancel path and the normal path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowEntityType()
        {
            DocumentLock dl = Desk.Document.LockDocument();

            PromptEntityResult per = Desk.Editor.GetEntity(StringTable.hsQUYfKccX(2176));
            if (per.Status != PromptStatus.OK)
            {
                dl.Dispose();
                return;
            }
            Transaction ta = Desk.Transaction();
            try
            {
                object e = ta.GetObject(per.ObjectId, OpenMode.ForRead);
                MessageBox.Show(e.GetType().Name);
            }
            finally { ta.Dispose(); }

            dl.Dispose();
            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ExportLayouts()
        {
            if (Desk.Document == null) return;
            // This command works only while a layout is active. In model space, it writes a
            // message and stops before taking the document lock.
            if (Desk.Database.TileMode == true)
            {
                Desk.Editor.WriteMessage(StringTable.hsQUYfKccX(2192));
                return;
            }

            DocumentLock dl = Desk.Document.LockDocument();

            string[] name = Desk.GetLayoutNames();
            string name1 = (string)Desk.GetSystemVariable(StringTable.hsQUYfKccX(2208));
            if (name != null)
            {
                // It goes on only when the list of layout names contains the value read from the
                // system variable.
                if (name.Contains(name1))
                {
                    Autodesk.AutoCAD.ApplicationServices.Document doc1 = Desk.Document;
                    Autodesk.AutoCAD.EditorInput.Editor ed1 = doc1.Editor;
                    try
                    {
                        // The three system variables are set to 0 inside nested using blocks, so
                        // each wrapper is disposed when its block ends.
                        using (ManagedSystemVariable mv1 =
                            new ManagedSystemVariable(StringTable.hsQUYfKccX(2220), 0))
                        {
                            using (ManagedSystemVariable mv2 =
                                new ManagedSystemVariable(StringTable.hsQUYfKccX(2238), 0))
                            {
                                using (ManagedSystemVariable mv3 =
                                    new ManagedSystemVariable(StringTable.hsQUYfKccX(2254), 0))
                                {
                                    // The command string is queued with SendStringToExecute rather
                                    // than run directly through the API.
                                    doc1.SendStringToExecute(StringTable.hsQUYfKccX(2272), false, false, false);
                                    ed1.WriteMessage(StringTable.hsQUYfKccX(2306));
                                }
                            }
                        }
                    }
                    catch (System.Exception e1) { ed1.WriteMessage(e1.ToString()); }
                }
            }
            dl.Dispose();
            return;
        }
        #endregion
    }
}
