/*
 * Models a beam annotation parsed from a text block, plus a helper that finds where a beam line
 * crosses an offset plane of an area. RooBeamFocus's text constructor passes one string by
 * reference through a chain of extractors, stores each recognised part in a field, and uses a
 * default part wherever nothing was found. MergeFromTable then fills parts that are still empty
 * from the first table row whose name matches, by way of MergeDefaults. WriteFile and ReadFile
 * share a versioned binary layout, and CloneViaFile relies on that layout to copy an instance.
 * ToString and RepString rebuild the text line by line in one fixed order, and GetSortKey turns
 * the name into a number used for ordering.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grand;
using Snow;
using System.Linq;
using Snowe;
using Etable;
using System.Data;

namespace UtilityBeam
{
    /// <summary>
    /// 当前梁的必要计算信息
    /// </summary>
    public class RooKuaCalc
    {
        /// <summary>
        /// The area whose normal axis defined the intersection plane.
        /// </summary>
        internal Area3D Area;
        /// <summary>
        /// Point where the beam line meets the offset plane.
        /// </summary>
        public Grand.Point3d Point;
        /// <summary>
        /// Signed distance of Point from the reference point, measured along the line's direction
        /// vector and rounded by RoundToTenth.
        /// </summary>
        public int Distance;

        private RooKuaCalc(Area3D a, Grand.Point3d p, int juli)
        {

            Area = null;

            Area = a;
            Point = p;
            Distance = juli;
        }

        /// <summary>
        /// Returns null when the line has no intersection with the plane, so callers must check the
        /// result before using it.
        /// </summary>
        internal static RooKuaCalc CreateAtIntersection(Area3D a, Line3d b, Point3d c, int d)
        {
            var ser = a.GetNormalAxis();
            // Moves the axis point d steps along the normal, so the plane lies d times the vector
            // length away from the area.
            ser.Point += ser.Vector * d;

            var p = b.Intersection(ser.Vector, ser.Point);
            if (!p.HasValue)
                return null;

            // The product of the offset from c and the line vector gives a scalar, so points ahead
            // of c along b's direction come out positive and points behind it come out negative.
            var ju = BeamSettings.GeometryHelpers.RoundToTenth((p.Value - c) * b.Vector);

            return new RooKuaCalc(a, p.Value, ju);

        }


    }
    public class RooBeamFocus : BeamFocus
    {
        /// <summary>
        /// Stored as a byte; the Quantity property keeps values set through it within 1 to 255.
        /// </summary>
        byte quantity;
        internal double Weight;
        internal GuJinData RingInfo;
        internal MarkedText SlantBrace;
        internal MarkedText FoldBrace;

        /// <summary>
        /// Out-of-range assignments are silently ignored rather than clamped. For example, setting
        /// 300 or 0 leaves the previous count in place.
        /// </summary>
        internal int Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                if (value > 255 || value < 1)
                    return;
                quantity = (byte)value;
            }
        }

        /// <summary>
        /// Zero renders as an empty string, and a positive value gets an explicit plus sign: 50
        /// becomes "+50" and -30 stays "-30".
        /// </summary>
        internal string WeightText
        {
            get
            {
                if (Weight == 0)
                    return "";
                return (Weight > 0 ? "+" : "") + Weight.ToString();
            }
            // Weight stays unchanged when no HEIGHT match is found.
            set
            {
                // Accepts both HEIGHT(-100) and HEIGHT100; only the signed integer after the
                // optional opening parenthesis is captured.
                var match = Regex.Match(value, @"HEIGHT\(?(\-?\d+)");
                if (match.Success)
                {
                    double t = 0;
                    if (double.TryParse(match.Groups[1].Value, out t))
                        Weight = t;
                }
            }
        }

        internal bool IsMirrored { get; set; }

        /// <summary>
        /// Starts as an empty annotation with a count of 1, no weight offset and not mirrored;
        /// CloneViaFile uses this constructor before reading data back in.
        /// </summary>
        public RooBeamFocus() : base("")
        {
            quantity = 1;
            Weight = 0;
            IsMirrored = false;

        }
        public RooBeamFocus(string txt)
        {
            this.quantity = 1;
            Weight = 0;
            IsMirrored = false;

            // Each extractor below takes txt by reference, so the order of these calls decides
            // which fragment of the text each one gets to see.
            txt = JB.Replace(txt, true);

            this.BianHao = ExtBianHao(ref txt);
            



            // Two passes pick up at most two brace entries; StoreBrace routes each one by whether
            // it is enclosed.
            StoreBrace(MarkedText.Extract(ref txt));
            StoreBrace(MarkedText.Extract(ref txt));

            var t = BeamRachel.Extract(ref txt);

            this.Name = ExtName(ref txt);

            this.YeJin = BeamFocus.Extract(ref txt);

            // The value extracted just above is discarded here, so a freshly parsed annotation
            // always starts with an empty YeJin.
            YeJin = "";

            var t2 = BeamTwist.Extract(ref txt);
            var ys = BeamYeSize.Extract(ref txt);
            var s = BeamSize.Extract(ref txt);

            var _GuJinData = GuJinData.FromString(ref txt);

            // The two main-bar candidates are ordered below by their leading T or B letters rather
            // than by their position in the text.
            var main1 = BeamFocus.Extract(ref txt, true);
            var main2 = BeamFocus.Extract(ref txt, true);

            this.TopMain = "";
            this.ButMain = "";

            // Parts that the text did not contain are replaced by default instances, so later code
            // can read their members without null checks.
            this.Size = s ?? new BeamSize();
            this.YeSize = ys ?? new BeamYeSize();
            this.Rachel = t ?? new BeamRachel();
            this.RingInfo = _GuJinData ?? new GuJinData();
            this.Twist = t2 ?? new BeamTwist();
            if (!string.IsNullOrEmpty(main1) && !string.IsNullOrEmpty(main2))
            {
                if (IsTopMainFirst(main1, main2))
                {
                    this.TopMain = main1;
                    this.ButMain = main2;
                }
                else
                {
                    this.TopMain = main2;
                    this.ButMain = main1;
                }
            }
            else
            {
                // With a single bar text, a leading B or b marks it as bottom, and anything else
                // is treated as top.
                if (!string.IsNullOrEmpty(main1))
                {
                    if (main1[0] == 'B' || main1[0] == 'b')
                        this.ButMain = main1;
                    else
                        this.TopMain = main1;
                }
            }

            BType = (BeamType)255;

            // The count is taken before the weight, and ExtractQuantity strips its match from txt,
            // so WeightText only parses what remains.
            Quantity = ExtractQuantity(ref txt);

            WeightText = txt;
        }

        /// <summary>
        /// Finds a number that is followed by CD or PCS. For "KL1 3 PCS" it returns 3 and leaves
        /// "KL1PCS", because the lookahead keeps the unit but the spaces are consumed. The result
        /// defaults to 1 when nothing matches or the parsed value is not positive.
        /// </summary>
        int ExtractQuantity(ref string a)
        {
            int Jp = 1;
            Regex j = new Regex(@"\s(\d+)\s*(?=(CD|PCS))");
            if (j.IsMatch(a))
            {
                Match m = j.Match(a);
                int i = BeamSettings.GeometryHelpers.ParseFirstInt(m.Groups[1].Value);

                if (i > 0)
                    Jp = i;
                // Removes every match, although only the first match supplies the count.
                a = j.Replace(a, "");
            }
            return Jp;
        }

        /// <summary>
        /// Enclosed entries go to SlantBrace and others go to FoldBrace, so a later entry of the
        /// same kind overwrites an earlier one.
        /// </summary>
        void StoreBrace(MarkedText? jin)
        {
            if (!jin.HasValue) return;

            if (jin.Value.IsEnclosed)
                SlantBrace = jin.Value;
            else
                FoldBrace = jin.Value;
        }

        /// <summary>
        /// Both strings must be non-empty. Results: ("T2C20","B3C22") gives true, ("B3C22","T2C20")
        /// gives false, ("2C20","T3C22") gives false so the T-marked text becomes top, and
        /// ("2C20","4C22") gives true.
        /// </summary>
        internal static bool IsTopMainFirst(string a, string b)
        {
            return a[0] != 'B' && a[0] != 'b' && (a[0] == 'T' || a[0] == 't' || b[0] != 'T' && b[0] != 't');
        }

        /// <summary>
        /// Replaces one part from user text and leaves the others untouched; an empty value changes
        /// nothing.
        /// </summary>
        public void SetFocusData(string value, SetFoucsType FType)
        {
            if (string.IsNullOrEmpty(value))
                return;

            switch (FType)
            {
                case SetFoucsType.Name:
                    this.Name = ExtName(ref value);
                    break;
                case SetFoucsType.Type:
                    // The Type option is accepted but has no effect on the instance.
                    break;
                case SetFoucsType.Size:
                    var size = BeamSize.Extract(ref value, false);
                    // For structured parts, text that fails to parse returns early and keeps the
                    // existing value.
                    if (!size.HasValue)
                        return;
                    Size = size.Value;
                    break;
                case SetFoucsType.Ye:
                    var yes = BeamYeSize.Extract(ref value, false);
                    if (!yes.HasValue)
                        return;
                    YeSize = yes.Value;
                    break;
                case SetFoucsType.Rachel:
                    var _rachel = BeamRachel.Extract(ref value, false);
                    if (!_rachel.HasValue)
                        return;
                    Rachel = _rachel.Value;
                    break;
                case SetFoucsType.Ring:
                    var _GuJinData = GuJinData.FromString(ref value, false);
                    if (!_GuJinData.HasValue)
                        return;
                    RingInfo = _GuJinData.Value;
                    break;
                case SetFoucsType.Twist:
                    var _twist = BeamTwist.Extract(ref value, false);
                    if (!_twist.HasValue)
                        return;
                    Twist = _twist.Value;
                    break;


                case SetFoucsType.ButMain:
                    this.ButMain = BeamFocus.Extract(ref value, false);
                    break;
                case SetFoucsType.TopMain:
                    this.TopMain = BeamFocus.Extract(ref value, false);
                    break;
                case SetFoucsType.YeJin:
                    this.YeJin = BeamFocus.Extract(ref value);
                    break;
                // Brace entries are cleared to an empty MarkedText when the text contains none,
                // unlike the structured parts.
                case SetFoucsType.XieLa:
                    var jin = MarkedText.Extract(ref value);
                    if (jin.HasValue)
                        SlantBrace = jin.Value;
                    else
                        SlantBrace = new MarkedText();
                    break;
                case SetFoucsType.ZheXian:
                    var jin2 = MarkedText.Extract(ref value);
                    if (jin2.HasValue)
                        FoldBrace = jin2.Value;
                    else
                        FoldBrace = new MarkedText();
                    break;
            }
        }

        /// <summary>
        /// Needs a non-empty Name. Only the first matching row is used, and MergeDefaults fills
        /// just the parts that are still empty.
        /// </summary>
        internal void MergeFromTable()
        {
            if (string.IsNullOrEmpty(Name))
                return;

            var dt = TextSnapping.TextSegment.LoadTable(BeamSettings.GeometryHelpers.Setup.LL_Table);

            // Strips the suffix matched by 型钢补?\d? before comparing, so "KL1型钢补2" is looked up as
            // "KL1"; the comparison ignores case.
            var name = new Regex(@"型钢补?\d?", RegexOptions.IgnoreCase).Replace(Name.ToUpper(), "");

            foreach (var item in dt)
            {
                if (item.Name.ToUpper() == name)
                {
                    MergeDefaults(new RooBeamFocus(item.SortedText));
                    break;
                }
            }

        }

        public void ReadFile(SnowFile f)
        {
            // The leading byte is a layout version; older data without weight, ring or brace
            // sections still loads, with those parts left at their defaults.
            var c = f.ReadByte();


            quantity = f.ReadByte();
            if (c > 0)
                this.Weight = f.ReadDouble();
            base.Read(f);
            if (c > 1)
                RingInfo = f.ReadObject<GuJinData>();
            else
                RingInfo = new GuJinData(Ring);
            if (c > 2)
            {
                SlantBrace = f.ReadObject<MarkedText>();
                FoldBrace = f.ReadObject<MarkedText>();
            }
        }
        /// <summary>
        /// Always writes version 3. The field order here must match the order ReadFile reads in:
        /// version, count, weight, base data, ring, slant brace, fold brace.
        /// </summary>
        public void WriteFile(SnowFile f)
        {
            f.WriteByte(3);

            f.WriteByte(quantity);
            f.WriteDouble(this.Weight);
            base.Write(f);
            f.WriteObject<GuJinData>(RingInfo);
            f.WriteObject<MarkedText>(SlantBrace);
            f.WriteObject<MarkedText>(FoldBrace);
        }

        /// <summary>
        /// Produces a copy through an in-memory round trip, so only the data that WriteFile saves
        /// is carried over; IsMirrored, for example, is not.
        /// </summary>
        internal RooBeamFocus CloneViaFile()
        {
            var a = new SnowFile();
            WriteFile(a);
            // Rewinds the stream so that ReadFile starts at the version byte just written.
            a.Position = 0;
            var b = new RooBeamFocus();
            b.ReadFile(a);
            a.Close();
            return b;
        }

        /// <summary>
        /// Treats a part as missing when its key member is zero or its text is empty; Name,
        /// BianHao, Quantity and Weight are never taken from the source.
        /// </summary>
        internal void MergeDefaults(RooBeamFocus a)
        {
            if (string.IsNullOrEmpty(ButMain))
                ButMain = a.ButMain;

            if (string.IsNullOrEmpty(TopMain))
                TopMain = a.TopMain;

            if (string.IsNullOrEmpty(YeJin))
                YeJin = a.YeJin;

            if (Rachel.JJ1 == 0)
                Rachel = a.Rachel;

            if (RingInfo.JJ1 == 0)
                RingInfo = a.RingInfo;

            if (Twist.JZ.ZJ == 0)
                Twist = a.Twist;
            if (Size.Width == 0)
                Size = a.Size;
            if (YeSize.Width == 0)
                YeSize = a.YeSize;

            if (SlantBrace.Length == 0)
                SlantBrace = a.SlantBrace;

            if (FoldBrace.Length == 0)
                FoldBrace = a.FoldBrace;
        }

    
        /// <summary>
        /// Builds a number from a category value times 100 plus the name's number; names with no
        /// number found get an extra 1000000 so they sort after numbered ones.
        /// </summary>
        internal int GetSortKey()
        {
            int i = 8;

            string name = Name.ToUpper();

            // The checks run in order, and a later match overwrites an earlier one.
            if (name.Contains("KL"))
                i = 1;
            if (name.Contains("WKL"))
                i = 2;
            if (name.Contains("KZL"))
                i = 3;

            if (name.Contains("XL"))
                i = 4;

            if (name.Contains("KB"))
                i = 5;

            if (name.Contains("L"))
                i = 6;
            if (name.Contains("LL"))
                i = 7;

            // Example: "LL3" matches both "L" and "LL", so the category is 7 and the base becomes
            // 700; then 3 is added below, giving 703.
            i *= 100;

            // Greedy match, so everything from the first opening bracket to the last closing one
            // is removed, whether the brackets are half-width or full-width.
            name = Regex.Replace(name, @"[\(|（].+[\)|）]", "");

            // Letters A to J are dropped before the number is searched for, so a prefix such as
            // "KB" is left as "K".
            name = name.Replace("A", "").Replace("B", "");
            name = name.Replace("C", "").Replace("D", "");
            name = name.Replace("E", "").Replace("F", "");
            name = name.Replace("G", "").Replace("H", "");
            name = name.Replace("I", "").Replace("J", "");
            name = name.Replace(StringResources.StringTable.GetString2(46186), "").Replace(StringResources.StringTable.GetString2(46192), "");

            var x = Regex.Match(name, @"[a-z]$");

            // Takes the digits and spaces that directly follow one of the listed prefixes.
            var b = Regex.Match(name, @"(?<=(KL|WKL|KZL|XL|KB|L|LL))[\d\s]+");

            if (x.Success)
                i += new System.Text.ASCIIEncoding().GetBytes(x.Value)[0];

            if (b.Success)
                i += int.Parse(b.Value);

            if (!b.Success && !x.Success)
                i += 1000000;

            return i;
        }

        /// <summary>
        /// Same layout as ToString, but bar texts go through JB.Replace and the parts use
        /// their RepString. Top and bottom bars join with "/", and a bottom bar keeps its leading
        /// B.
        /// </summary>
        public string RepString()
        {
            // Built in the same order as ToString; the comments there describe the line layout.
            var b1 = new StringBuilder();

            string vae = Size.ToString();
            b1.AppendLine(BianHao + Name + (string.IsNullOrEmpty(vae) ? "" : " ") + vae);

            vae = YeSize.ToString();
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            vae = RingInfo.RepString;
            if (RingInfo.JJ1 != 0 && !string.IsNullOrWhiteSpace(vae))
                b1.AppendLine(vae);
            vae = TopMain;
            if (!string.IsNullOrEmpty(vae))
                vae = JB.Replace(vae, false);
            if (!string.IsNullOrEmpty(ButMain))
            {
                // The bottom bar is upper-cased first so that a lowercase b prefix is also kept as
                // B, while only the rest of the text goes through JB.Replace.
                string ath = ButMain.ToUpper();
                if (ath.StartsWith("B"))
                    ath = "B" + JB.Replace(ath.TrimStart('B'), false);
                else
                    ath = JB.Replace(ath, false);
                vae = vae + (string.IsNullOrEmpty(vae) ? "" : "/") + ath;
            }
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            // Unlike ToString, this output also includes the YeJin line.
            vae = YeJin;
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(JB.Replace(vae, false));

            if (FoldBrace.Length > 0)
                b1.AppendLine(FoldBrace.RepString);

            if (SlantBrace.Length > 0)
                b1.AppendLine(SlantBrace.RepString);

            vae = Twist.RepString;
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            vae = Rachel.RepString;
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            if (Weight != 0)
                b1.AppendLine(WeightText);

            return BeamSettings.GeometryHelpers.CollapseWhitespace(b1);
        }

        /// <summary>
        /// Each part goes on its own line: identifier, name and size, then web size, ring (only
        /// when JJ1 is non-zero), top and bottom bars joined by "/", fold brace, slant brace,
        /// twist, spacing and weight. Empty parts produce no line.
        /// </summary>
        public override string ToString()
        {
            var b1 = new StringBuilder();

            string vae = Size.ToString();
            b1.AppendLine(BianHao + Name + (string.IsNullOrEmpty(vae) ? "" : " ") + vae);

            vae = YeSize.ToString();
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            vae = RingInfo.ToString();
            if (RingInfo.JJ1 != 0 && !string.IsNullOrWhiteSpace(vae))
                b1.AppendLine(vae);

            vae = TopMain;

            if (!string.IsNullOrEmpty(ButMain))
                vae = vae + (string.IsNullOrEmpty(vae) ? "" : "/") + ButMain;

            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            if (FoldBrace.Length > 0)
                b1.AppendLine(FoldBrace.ToString());

            if (SlantBrace.Length > 0)
                b1.AppendLine(SlantBrace.ToString());

            vae = Twist.ToString();
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            vae = Rachel.ToString();
            if (!string.IsNullOrEmpty(vae))
                b1.AppendLine(vae);

            if (Weight != 0)
                b1.AppendLine(WeightText);

            return BeamSettings.GeometryHelpers.CollapseWhitespace(b1);
        }
    }
}
