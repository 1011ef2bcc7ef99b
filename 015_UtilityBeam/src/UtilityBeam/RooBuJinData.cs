/*
 * Lays out parallel plate lines over a slab region, and stores the saved drawing settings those
 * lines use. A build method takes one stored line and places cut lines across it, square to it in
 * plan, starting Offset in from one end and ending Offset short of the far end. Each cut line is
 * clipped to the region held by RooData, and then two passes work against Beams: ClipByBeams
 * shortens or empties the pieces, and RemoveCoveredByBeams drops pieces whose part outside the
 * beams is shorter than the minimum segment length. Offset, Amount, both types and Beams must be
 * set before building. The static members read and write application settings and save after every
 * change.
 */
namespace UtilityBeam
{
    using System;
    using Segment = SegmentModel.Segment;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Speech.Synthesis;
    using System.Text.RegularExpressions;
    using Grand;
    using Snowe;
    using Etable;
    using SegmentModel;
    using BeamSettings;

    public class RooBuJinData
    {
        /// <summary>
        /// Index 0 feeds BuildFirstLinePlates and index 1 feeds BuildSecondLinePlates.
        /// </summary>
        internal SegmentLine3d[] Lines;
        internal SectionCutting.PlateSectionCutter RooData;
        /// <summary>
        /// Distance left clear at each end of a line, before the first cut line and after the last.
        /// </summary>
        internal int Offset;
        /// <summary>
        /// Step between neighbouring cut lines. GetCount divides by it, so it must not be zero.
        /// </summary>
        internal int Amount;
        /// <summary>
        /// Given to cut lines at odd positions (1, 3, ...). SecondaryType goes to even positions,
        /// including the first line.
        /// </summary>
        internal JB_ZJ PrimaryType;
        internal JB_ZJ SecondaryType;
        /// <summary>
        /// When this is null or empty, both beam passes return their input unchanged.
        /// </summary>
        internal RooBeam[] Beams;

        public RooBuJinData (SegmentLine3d lineX,
                             SegmentLine3d lineY,
                             RooArea3D[] rooData)
        {
            Lines = new SegmentLine3d[] { lineX, lineY };
        }

        public RooBuJinData (SegmentLine3d[] line,
                             RooArea3D rooData)
        {
            Lines = line;
            // The cutter wraps the single area, and every cut line from either build method is
            // clipped against it.
            RooData = new SectionCutting.PlateSectionCutter(rooData);
        }

        /// <summary>
        /// Returns null when no line is set. Otherwise it returns the pieces left after both beam
        /// passes, which may be an empty array.
        /// </summary>
        internal TempRooPlateGangJin[] BuildFirstLinePlates ()
        {
            if (Lines == null || Lines.Length == 0) return null;

            TempRooPlateGangJin[] planeX = CreatePlates(Lines [ 0 ], Amount);
            planeX = ClipByBeams(planeX);
            planeX = RemoveCoveredByBeams(planeX);

            return planeX;
        }

        internal TempRooPlateGangJin[] BuildSecondLinePlates ()
        {
            // Needs both lines, so it returns null when fewer than two are set.
            if (Lines == null || Lines.Length < 2) return null;

            TempRooPlateGangJin[] planeY = CreatePlates(Lines [ 1 ], Amount);
            planeY = ClipByBeams(planeY);
            planeY = RemoveCoveredByBeams(planeY);

            return planeY;
        }

        /// <summary>
        /// Cut lines sit every b along a, starting at Offset. The second-to-last step jumps
        /// straight to the far end minus Offset, so the last gap absorbs the remainder. For
        /// example, a length of 950 with Offset 50 and b 200 gives num 850 and 5 lines, at 50, 250,
        /// 450, 650 and 900.
        /// </summary>
        private TempRooPlateGangJin[] CreatePlates (SegmentLine3d a, int b)
        {
            // Usable length between the two end offsets. The final line position is derived from
            // it.
            int num = GeometryHelpers.RoundToTenth(a.Vector().Length() - Offset * 2);
            int number = GetCount(num, b);

            List<TempRooPlateGangJin> datas = new List<TempRooPlateGangJin>();
            Vector3d aVec = a.Vector().Normal();
            Vector2d bVec = aVec.To2d().Rotate90();
            Point3d ePoint = a.StartPoint + aVec * Offset;
            Line2d line2 = new Line2d(ePoint.To2d(), bVec);
            JB_ZJ jb = PrimaryType;

            for (int i = 0; i < number; i++)
            {
                // Even indexes take SecondaryType and odd indexes take PrimaryType.
                jb = (i % 2 == 1) ? PrimaryType : SecondaryType;

                // A single cut line can cross the region several times and yields one piece per
                // crossing. Pieces shorter than the minimum segment length are skipped.
                List<Point3d[]> pointsList = RooData.ClipSegments(line2);

                foreach (Point3d[] pts in pointsList)
                {
                    if ((pts [ 0 ] - pts [ 1 ]).Length() < GetMinSegmentLength()) continue;

                    datas.Add(new TempRooPlateGangJin(pts [ 0 ], pts [ 1 ], jb));
                }

                // When i is number - 2, the next position is the far end minus Offset instead of
                // one more step. This keeps the last line from running past the usable length.
                // With a single line this branch never runs.
                if (i == number - 2) ePoint = a.StartPoint + aVec * (num + Offset);
                else ePoint += aVec * b;

                // Only the anchor point moves. The cut direction stays perpendicular to a.
                line2.Point = ePoint.To2d();
            }

            return datas.ToArray();
        }

        /// <summary>
        /// Each beam clips a plate in place, and the loop stops at the first beam that leaves it
        /// null. Null plates are removed, and the index is stepped back so the next plate is not
        /// skipped.
        /// </summary>
        private TempRooPlateGangJin[] ClipByBeams (TempRooPlateGangJin[] a)
        {
            if (!(a == null || a.Length == 0 || Beams == null) && Beams.Length > 0)
            {
                List<TempRooPlateGangJin> datas = a.ToList();

                for (int i = 0; i < datas.Count; i++)
                {
                    TempRooPlateGangJin temp = datas [ i ];

                    foreach (RooBeam rooReam in Beams)
                    {
                        if (temp.IsNull) { break; }

                        rooReam.ClipLine(temp, RooData.Area);
                    }

                    if (temp.IsNull) datas.RemoveAt(i--);
                }

                return datas.ToArray();
            }

            return a;
        }

        /// <summary>
        /// For each plate, this collects the parts of nearby beams' sides that lie along it and
        /// merges those parts. The plate is dropped when the length they leave uncovered falls
        /// below the minimum segment length.
        /// </summary>
        private TempRooPlateGangJin[] RemoveCoveredByBeams (TempRooPlateGangJin[] a)
        {
            if (Beams == null || Beams.Length == 0) return a;

            List<TempRooPlateGangJin> datas = a.ToList();
            // The plate's box is grown by the widest beam width, so beams that only touch the
            // plate still pass the bounds test, which allows a tolerance of 5.
            double max = Beams.Max(F => F.width);

            for (int i = 0; i < datas.Count; i++)
            {
                var box = GeometryHelpers.Inflate(GeometryHelpers.ToBound2d(datas [ i ].line.GetBounds()), max);
                var gjLine = new Segment(datas [ i ].line.StartPoint.To2d(), datas [ i ].line.EndPoint.To2d(), false);
                var firsts = Beams.Where(F => GeometryHelpers.BoundsOverlap(F.GetBounds(), box, 5) && F.IsWithinBeam(gjLine)).ToList();

                if (firsts.Count == 0) continue;

                List<Segment> segments = new List<Segment>();

                foreach (RooBeam f in firsts)
                {
                    // Sides are visited from the middle index downward while the index stays above
                    // zero.
                    int index = f.sides.Count / 2;

                    while (index > 0)
                    {
                        Segment item = f.sides [ index ];

                        // A side pointing against the plate is reversed, so its start projects
                        // before its end.
                        if (item.Direction * gjLine.Direction < 0) item.Reverse();

                        Vector2d a1 = item.GetStart() - gjLine.GetStart(), a2 = item.GetEnd() - gjLine.GetStart();
                        double d1 = gjLine.Direction * a1, d2 = gjLine.Direction * a2;
                        // The projections are clamped to the plate, from 0 to Length2. This keeps
                        // the overlap inside the plate.
                        double dmin = Math.Max(0, d1), dmax = Math.Min(gjLine.Length2, d2);
                        // A gap of up to 10 still counts as an overlap, so pieces that nearly
                        // touch are still recorded.
                        bool have = (dmin <= dmax + 10);

                        if (have)
                        {
                            segments.Add(new Segment(gjLine.GetStart() + gjLine.Direction * dmin, gjLine.GetStart() + gjLine.Direction * dmax, true));
                        }


                        index--;
                    }
                }

                // Merges covering pieces pairwise. After any merge, j is reset to -1 and the scan
                // restarts, so the finished list holds no two pieces that MergeWith would still
                // join.
                for (int j = 0; j < segments.Count; j++)
                {
                    bool cuted = false;

                    for (int k = 0; k < segments.Count; k++)
                    {
                        // Removals inside the inner loop can shrink the list below j, and this
                        // check stops indexing past its end.
                        if (j >= segments.Count)
                        {
                            break;
                        }
                        else if (j == k) continue;

                        if (segments [ j ].MergeWith(segments [ k ], false))
                        {
                            cuted = true;
                            segments.RemoveAt(k--);
                        }
                    }

                    if (cuted) j = -1;
                }

                // What is left of the plate's Length2 after subtracting the merged coverage.
                double v = gjLine.Length2 - segments.Sum(F => F.Length2);

                if (v < GetMinSegmentLength()) datas.RemoveAt(i--);
            }

            return datas.ToArray();
        }

        /// <summary>
        /// Line count for usable length a and step b. It is a / b + 1, plus one more when the
        /// remainder is at least half of b. For example, 900 with step 200 gives 4 + 1 = 5, and the
        /// remainder 100 is not below 100, so the result is 6. With 850 the remainder 50 adds
        /// nothing, giving 5.
        /// </summary>
        private int GetCount (int a, int b)
        {
            int _d = (a / b) + 1;
            if (!(a % b < b / 2)) _d++;

            return _d;
        }

        /// <summary>
        /// Returns the current panel number and stores the next one. A blank setting returns the
        /// fixed no-panel text, and text without digits is returned unchanged.
        /// </summary>
        internal static string TakePanelNumber ()
        {
            if (string.IsNullOrEmpty(BanBianHao.Trim()))
                return "无墙板";

            Regex regex = new Regex("(?<n>\\d+)");
            Match match = regex.Match(BanBianHao);

            if (!match.Success) return BanBianHao;

            // Every run of digits becomes the {0} placeholder. The number that fills it comes from
            // the first run only.
            string fmt = regex.Replace(BanBianHao, "{0}");
            int number = int.Parse(match.Groups [ "n" ].Value);
            string preStr = string.Format(fmt, number++);

            // Stores the incremented number and adds "-" unless the text after the digits already
            // starts with one. For example, "B3" returns "B3" and stores "B4-". The next call
            // returns "B4-" and stores "B5-". Going through the property setter saves the setting
            // immediately.
            BanBianHao = string.Format(fmt, number++ + (BanBianHao.Substring(match.Index + match.Length).StartsWith("-") ? "" : "-"));

            return preStr;
        }

        /// <summary>
        /// Evaluates formula a with three named variables: the embed depth, the numeric ZJ of b,
        /// and grade c. The result is rounded through RoundToTenth. The depth is 0 for the one type
        /// compared here, and otherwise it is looked up from the first character of the grade
        /// setting, the cut-code setting and the type name.
        /// </summary>
        internal static int EvaluateFormula (string a, JB_ZJ b, int c)
        {
            double incl
                = b == (JB_ZJ)"中间墙板" ? 0
                : DataGridHelper.GetLae_Lie(GetKzSetting() [ 0 ].ToString(),
                                 GetTqkSetting(),
                                 b.ToString(),
                                 0);

            return GeometryHelpers.RoundToTenth(Exp.Eval(a, false, new object[] {
                                 "钢梁埋深", incl,
                                 "JB_ZJ", (int)b.ZJ,
                                 "能力等级", c }));
        }

        internal static string GetTqkSetting () { return Properties.Settings.Default.PanelCutCode; }
        internal static void SetTqkSetting (string value)
        {
            // A bracketed tag added for display is stripped before saving, so only the bare value
            // is stored. The string setters below follow the same pattern.
            value = value.Replace("(夹层图)", "");

            Properties.Settings.Default.PanelCutCode = value;
            Properties.Settings.Default.Save();
        }

        internal static string GetKzSetting () { return Properties.Settings.Default.PanelGrade; }
        internal static void SetKzSetting (string value)
        {
            value = value.Replace("(公式法)", "");

            Properties.Settings.Default.PanelGrade = value;
            Properties.Settings.Default.Save();
        }
        internal static string BanMianJin
        {
            get { return Properties.Settings.Default.BanMianJin; }
            set
            {
                value = value.Replace("(立等图)", "");

                Properties.Settings.Default.BanMianJin = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string SlabBottomCover
        {
            get { return Properties.Settings.Default.BottomPanelSpec; }
            set
            {
                value = value.Replace("(公式法)", "");

                Properties.Settings.Default.BottomPanelSpec = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string BanBianHao
        {
            get { return Properties.Settings.Default.BanBianHao; }
            set
            {
                value = value.Replace("(公式法)", "");

                Properties.Settings.Default.BanBianHao = value;
                Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// Numeric settings have no tag to strip and are saved as given.
        /// </summary>
        internal static int SlabThickness
        {
            get { return Properties.Settings.Default.PanelThickness; }
            set
            {
                Properties.Settings.Default.PanelThickness = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string SlabStartOffset
        {
            get { return Properties.Settings.Default.PanelArrangement; }
            set
            {
                value = value.Replace("(立等图)", "");
                Properties.Settings.Default.PanelArrangement = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string BottomReinforcement
        {
            get { return Properties.Settings.Default.BottomEdgeSpec; }
            set
            {
                value = value.Replace("(公式法)", "");
                Properties.Settings.Default.BottomEdgeSpec = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string FabricationNote
        {
            get { return Properties.Settings.Default.ManufactureSpec; }
            set
            {
                value = value.Replace("(立等图)", "");
                Properties.Settings.Default.ManufactureSpec = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string BanZhongWG
        {
            get { return Properties.Settings.Default.BanZhongWG; }
            set
            {
                value = value.Replace("(立等图)", "");
                Properties.Settings.Default.BanZhongWG = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string HookNote
        {
            get { return Properties.Settings.Default.HiddenEdgeSpec; }
            set
            {
                value = value.Replace("(立等图)", "");
                Properties.Settings.Default.HiddenEdgeSpec = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string ReverseHookNote
        {
            get { return Properties.Settings.Default.ExposedEdgeSpec; }
            set
            {
                value = value.Replace("(立等图)", "");
                Properties.Settings.Default.ExposedEdgeSpec = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static int DuanBuBHC
        {
            get { return Properties.Settings.Default.DuanBuBHC; }
            set
            {
                Properties.Settings.Default.DuanBuBHC = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static int GarvoriaWidth
        {
            get { return Properties.Settings.Default.GarvoriaWidth; }
            set
            {
                Properties.Settings.Default.GarvoriaWidth = value;
                Properties.Settings.Default.Save();
            }
        }
        internal static string CoverThickness
        {
            get { return Properties.Settings.Default.CoverSpec; }
            set
            {
                value = value.Replace("(公式法)", "");
                Properties.Settings.Default.CoverSpec = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// This threshold is used in two places: CreatePlates drops clipped pieces below it, and
        /// RemoveCoveredByBeams drops plates whose uncovered length is below it.
        /// </summary>
        internal static int GetMinSegmentLength ()
        {
            return Properties.Settings.Default.DelLen;
        }
        internal static void SetMinSegmentLength (int value)
        {
            Properties.Settings.Default.DelLen = value;
            Properties.Settings.Default.Save();
        }

        internal static int GetSectionGap ()
        {
            return Properties.Settings.Default.GapCount;
        }
        /// <summary>
        /// Writes the gap setting and saves at once, like every setter here.
        /// </summary>
        internal static void SetSectionGap (int value)
        {
            Properties.Settings.Default.GapCount = value;
            Properties.Settings.Default.Save();
        }

    }
}
