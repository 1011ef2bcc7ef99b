/*
 * Defines a single-pile cap drawing entity whose outer sizes live inside its three rebar objects,
 * so XLen, YLen and VLen read and write their OffsetDist values. Draw renders an elevation with
 * pile and ground, a plan view above it, dimensions and a text block. It tags editable items with
 * EditText codes that ReceiveInput maps back to properties. BuildRebarRows turns the sizes, cover
 * and bar layout into three rebar rows, which WriteBook hands to the report writer. WriteFiele and
 * ReadFiele store the same fields in the same order behind a leading version byte.
 */
using System;
using Grand;
using Snow;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using PointLabel = PointProximity.PointLabel;
using Settings = DrawingDefaults.DrawingSettings;
namespace ZhuangGouJian
{
    public class ObservatoryEntity : Snow.Entity
    {
        /// <summary>
        /// Bottom-left corner of the elevation view; every drawn point and the grip are placed
        /// relative to it.
        /// </summary>
        internal Point2d Origin = default(Point2d);
        [DisplayName("构件名")]
        [Category("单桩承台")]
        [Entity(Matching = true)]
        public string Name
        {
            get;
            set;
        } = "天文台承台";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int count = 1;
        [DisplayName("构件数量")]
        [Category("单桩承台")]
        [Entity(Matching = true)]
        public int Count { get => count; set => count = value; }
        /// <summary>
        /// Height of the pile head above Origin.Y. Draw draws the pile top at this height, and
        /// BuildRebarRows subtracts it from the usable height.
        /// </summary>
        internal int pileHeadHeight = 100;//桩台高度

        /// <summary>
        /// Each rebar object also carries one outer size of the cap through OffsetDist: xRebar the
        /// length, yRebar the width, horizontalRebar the height.
        /// </summary>
        internal ZGJClass xRebar = new ZGJClass(100, "11@150", 1000);//承台筋
        internal ZGJClass yRebar = new ZGJClass(100, "11@150", 1000);//承台筋
        internal ZGJClass horizontalRebar = new ZGJClass(150, "11@150", 1000);//承台筋
        /// <summary>
        /// Chooses which rows BuildRebarRows insets: when true the horizontal row is inset, when
        /// false the X and Y rows are.
        /// </summary>
        internal bool bearInside = true;//水平筋在内 
        internal UInt16 cover = 40;//保护层厚度

        public ObservatoryEntity()
        {
            Layer = "PileCap";
        }

        [DisplayName("长")]
        [Category("单桩承台")]
        [Entity(Matching = true)]
        public int XLen
        {
            get
            {
                return xRebar.OffsetDist;
            }
            set
            {
                // Sizes below 500 are raised to 500, so setting 300 stores 500; YLen and VLen
                // apply the same floor.
                if (value < 500) value = 500;
                xRebar.OffsetDist = value;
            }
        }
        [DisplayName("宽")]
        [Category("单桩承台")]
        [Entity(Matching = true)]
        public int YLen { get => yRebar.OffsetDist;
            set
            {
                if (value < 500) value = 500;
                yRebar.OffsetDist = value;
            }
        }
        [DisplayName("高度")]
        [Category("单桩承台")]
        [Entity(Matching = true)]
        public int VLen
        {
            get => horizontalRebar.OffsetDist;
            set
            {
                if (value < 500) value = 500;
                horizontalRebar.OffsetDist = value;
            }
        }
        [Entity(Matching = true)]
        [DisplayName("桩头高度")]
        [Category("单桩承台")]
        public int PileHeadDepth { get => pileHeadHeight;
            set
            {
                // Values below 5 are ignored and the previous height stays, unlike the size
                // setters, which clamp.
                if (value < 5) return;
                pileHeadHeight = value;
            }
        }
        [Category("单桩承台")]
        [Entity(Matching = true)]
        [DisplayName("X向")]
        public string RebarX { get => xRebar.ToString(); set { xRebar.AssignFrom(value); } }
        [DisplayName("Y向")]
        [Category("单桩承台")]
        [Entity(Matching = true)]
        public string RebarY { get => yRebar.ToString(); set { yRebar.AssignFrom(value); } }
        [DisplayName("水平筋")]
        [Category("单桩承台")]
        [Entity(Matching = true)]
        public string RebarHorizontal { get => horizontalRebar.ToString(); set { horizontalRebar.AssignFrom(value); } }
        [DisplayName("水平筋在内")]
        [TypeConverter(typeof(VGJConverter))]
        [Entity(Matching = true)]
        [Category("单桩承台")]
        public string HorizontalBarInside
        {
            get
            {
                if (bearInside) return "水平筋在内"; else return "水平筋在外";
            }
            set
            {
                value = value.ToLower();

                // Accepts the full phrase or several short forms for each side; any other text
                // leaves bearInside unchanged.
                if (value == "水平筋在内" || value == "在内" || value == "内" || value == "内侧")
                    bearInside = true;

                else if (
                     value == "水平筋在外" || value == "在外" || value == "外" || value == "外侧")
                    bearInside = false;
            }
        }
        [Category("单桩承台")]
        [Entity(Matching = true)]
        [DisplayName("保护层")]
        public UInt16 CoverThickness
        {
            get
            {
                return cover;

            }
            set
            {
                if (value > 0xffff) cover = 0xffff;
                else if (value < 0) cover = 0;
                else cover = value;
            }
        }

        public override void Draw(Geometry g)
        {
            g.SetColor(this.Color);
            // H is the top of the elevation rectangle and K its right edge, so the rectangle spans
            // XLen by VLen from Origin.
            var H = Origin.Y + this.VLen;
            var K = Origin.X + this.XLen;
            var ps = new Point2d[] {
Origin,
new Point2d(Origin.X,H),
new Point2d (K,H),
new Point2d (K,Origin.Y)

            };

            g.DrawPolyline(ps, 1, true);

            // Two short lines rise 200 above the top at a quarter of XLen either side of the
            // centre and are crossed by a zigzag break line. For example, XLen 1000 puts the lines
            // at Cp±250 and the break line from Cp-350 to Cp+350.
            var Cp = Origin.X + this.XLen * 0.5;
            var dx = this.XLen * 0.25;
            var Y = H + 200;
            g.DrawLine(new Point2d(Cp - dx, H), new Point2d(Cp - dx, Y));
            g.DrawLine(new Point2d(Cp + dx, H), new Point2d(Cp + dx, Y));
            dx += 100;
            g.DrawPolyline(new Point2d[] {
                new Point2d(Cp - dx,Y),
                new Point2d(Cp - 30,Y),
                new Point2d(Cp - 20,Y+50),
                new Point2d(Cp + 20,Y-50),
                new Point2d(Cp +  30,Y),
                new Point2d(Cp + dx,Y)
            }, 1, false);

            // Two pile sides sit at 0.3·XLen from the centre and run from 250 below Origin up to
            // the pile head height, joined by a line across at that height. For example, XLen 1000
            // and pileHeadHeight 100 put the sides at Cp±300, reaching Origin.Y+100.
            dx = this.XLen * 0.3;
            Y = Origin.Y - 250;
            g.DrawLine(new Point2d(Cp - dx, Y), new Point2d(Cp - dx, this.Origin.Y + this.pileHeadHeight));
            g.DrawLine(new Point2d(Cp + dx, Y), new Point2d(Cp + dx, this.Origin.Y + this.pileHeadHeight));
            g.DrawLine(new Point2d(Cp - dx, this.Origin.Y + this.pileHeadHeight), new Point2d(Cp + dx, this.Origin.Y + this.pileHeadHeight));
            dx += 100;
            g.DrawPolyline(new Point2d[] {
                new Point2d(Cp - dx,Y),
                new Point2d(Cp - 30,Y),
                new Point2d(Cp - 20,Y+50),
                new Point2d(Cp + 20,Y-50),
                new Point2d(Cp +  30,Y),
                new Point2d(Cp + dx,Y)
            }, 1, false);
            // A strip 70 deep under the cap and 50 wider on each side, drawn as an outline and
            // then filled.
            var _ps = new Point2d[] {
                new Point2d(Origin.X-50, Origin.Y),
                new Point2d(K+50, Origin.Y),
                new Point2d(K+50,Origin.Y-70),
                new Point2d(Origin.X-50,Origin.Y-70),
           };
            g.DrawPolyline(_ps, 1, true);
            g.FillPolyline(_ps, 1, 3);
            // The plan view starts 1000 above the cap top (500 in H plus 500 in P) and spans XLen
            // by YLen, with a circle of radius 200 at its centre.
            H = Origin.Y + VLen + 500;
            var P = new Point2d(Origin.X, H + 500);

            _ps = new Point2d[] {
                P,
                new Point2d(K,P.Y),
                new Point2d(K,P.Y+YLen),
                new Point2d(P.X,P.Y+YLen),
            };
            g.DrawPolyline(_ps, 1, true);
            P = new Point2d(Origin.X + XLen * 0.5, P.Y + YLen * 0.5);
            g.DrawCircle(P.To3d(), 200);
            P = new Point2d(Origin.X, H + 500);

            // Each EditText code here matches a case in ReceiveInput's switch: 0 XLen, 1 YLen, 2
            // VLen, 3 pile head, 6 to 8 the rebar, 9 name, 10 count. Changing a code on one side
            // means changing it on the other.
            g.EditText(new int[] { 0 });
            // P is passed by ref, so it is set again before each dimension instead of relying on
            // its value after the previous call.
            P = new Point2d(Origin.X, H + 500);
            var dv = new Vector2d(this.XLen, 0);
            Geometry.DrawAlignedDim(g, ref P, ref dv, "G", null, -300);
            P = new Point2d(Origin.X, H + 500);
            g.EditText(new int[] { 1 });
            dv = new Vector2d(0, this.YLen);
            Geometry.DrawAlignedDim(g, ref P, ref dv, "G", null, 350);
            P = Origin;
            g.EditText(new int[] { 2 });
            dv = new Vector2d(0, this.VLen);
            Geometry.DrawAlignedDim(g, ref P, ref dv, "H", null, 350);
            P = Origin;
            g.EditText(new int[] { 3 });
            dv = new Vector2d(0, this.pileHeadHeight);
            Geometry.DrawAlignedDim(g, ref P, ref dv, "zt", null, 180);
            // The text block starts at the cap's horizontal centre, 270 above its mid-height, and
            // moves down 70 after the first row and 100 after each later one.
            var txtp = new Point3d(Origin.X + XLen * 0.5, Origin.Y + VLen * 0.5 + 270, 0);
            g.DrawString("数量", txtp, 50, 0, 0.7, 6);
            g.EditText(new int[] { 10 });
            g.DrawString(count.ToString(), txtp, 50, 0, 0.7, 4);
            txtp -= Vector3d.YAxis * 70;
            g.DrawString("构件名", txtp, 100, 0, 0.7, 6);
            g.EditText(new int[] { 9 });
            g.DrawString(this.Name, txtp, 100, 0, 0.7, 4);

            txtp -= Vector3d.YAxis * 100;
            g.DrawString("X筋", txtp, 100, 0, 0.7, 6);
            g.EditText(new int[] { 6 });
            g.DrawString(xRebar.FormatCode(), txtp, 100, 0, 0.7, 4);
            txtp -= Vector3d.YAxis * 100;
            g.DrawString("Y筋", txtp, 100, 0, 0.7, 6);
            g.EditText(new int[] { 7 });
            g.DrawString(yRebar.FormatCode(), txtp, 100, 0, 0.7, 4);
            txtp -= Vector3d.YAxis * 100;
            g.DrawString("V筋", txtp, 100, 0, 0.7, 6);
            g.EditText(new int[] { 8 });
            g.DrawString(horizontalRebar.FormatCode(), txtp, 100, 0, 0.7, 4);






        }
        Vector3d TextWidthVector(string text, int extra = 0)
        {
            var width = Geometry.GetStringWidth(text, 50, 0.7) + extra;

            return new Vector3d(width, 0, 0);
        }
        public override bool ReceiveInput(string txt, object data)
        {

            // data must be an int array whose first element picks the property to set, matching
            // the code given to EditText.
            int c = ((int[])data)[0];

            // S is true when txt holds at least one integer. Numeric cases change nothing without
            // one, case 11 runs only without one, and the rebar and name cases take the raw text.
            List<int> nums = Grand.Text.ToIntS(txt);
            bool S = (nums != null && nums.Count > 0);

            switch (c)
            {
                case 0:

                    if (S) XLen = nums[0];
                    break;
                case 1:
                    if (S) YLen = nums[0];
                    break;
                case 2:
                    if (S) VLen = nums[0];
                    break;
                case 3:
                    if (S) PileHeadDepth = nums[0];

                    break;

                case 11:
                    if (!S) HorizontalBarInside = txt;

                    break;
                case 4:
                    if (S) VLen = nums[0];
                    break;
                case 5:
                    if (S) CoverThickness = (UInt16)nums[0];

                    break;
                case 6: RebarX = txt; break;
                case 7: RebarY = txt; break;
                case 8: RebarHorizontal = txt ; break;
                case 9: Name = txt; break;
                case 10: if (S) Count = (UInt16)nums[0]; break;
                default:
                    break;
            }

            // Reports success for every code and text, including codes with no case.
            return true;
        }
        public override void GetGripPoints(List<Grip> grips)
        {
            // A single grip sits under the cap's centre, 150 below Origin. MoveGripPoints ignores
            // which grip it gets and shifts Origin by the offset, moving the whole entity.
            grips.Add(new CrossMarkers.CrossGrip(new Grand.Point2d(Origin.X + XLen * 0.5, Origin.Y - 150)));
        }
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            Origin += offset.To2d();
        }


        public override void Transform(Matrax3d m)
        {
            // Only Origin goes through the matrix, while the sizes stay as they are, so the entity
            // keeps its size and axis-aligned shape.
            Origin = Origin.Transform(m);
        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // The shared Settings.Solid object is created on first use or after disposal, then the
            // edit command runs and this entity is loaded into it.
            if (Settings.Solid == null || Settings.Solid.IsDisposed)
                Settings.Solid = new Entity3d();
            SnowAttribute.Command("构件编辑", Settings.Solid);
            Settings.Solid.LoadEntity(this);

            return true;
        }

        internal List<PointLabel> BuildRebarRows()
        {
            List<PointLabel> fs = new List<PointLabel>();

            // When the horizontal bars are outside, the X and Y rows are inset by
            // horizontalRebar.RoundToFive() on each side, on top of the cover.
            int inset = (bearInside) ? 0 : horizontalRebar.RoundToFive();
            // Example: XLen 1000, cover 40 and inset 0 give 1000 - 80 = 920. With VLen 1000 and
            // pileHeadHeight 100, yHeight is 1000 - 40 - 100 = 860.
            int xLength = (XLen - (cover + inset) * 2);

            int yHeight = (VLen - cover - pileHeadHeight);

            int Y = (YLen - (cover + inset) * 2);

            // The X row counts bars across the inset width Y, passing xRebar.Level as the spacing
            // argument of CountBars.
            var Xf = new PointLabel
            {
                Ordinal = CountBars(Y, xRebar.Level),
                Style = xRebar.jbzj,
                Mode = 0,
                Suffix = "X向. G" + xRebar.Level.ToString(),
                Position = new Point2d(xLength, yHeight),

            };


            int yBarWidth = (YLen - (cover + inset) * 2);


            // The Y row sits lower than the X row by twice xRebar.RoundToFive().
            int yBarHeight = yHeight - 2 * xRebar.RoundToFive();

            int yBarLength = (XLen - (cover + inset) * 2);

            var Yf = new PointLabel
            {
                Ordinal = CountBars(yBarLength, yRebar.Level),
                Style = yRebar.jbzj,
                Mode = 1,
                Suffix = "Y向. G" + yRebar.Level.ToString(),
                Position = new Point2d(yBarWidth, yBarHeight),

            };
            // With the horizontal bars inside, their row is inset on each side by the larger of
            // xRebar.RoundToFive() and horizontalRebar.RoundToFive(); outside, only the cover
            // applies.
            int outerInset = (bearInside) ? Math.Max(xRebar.RoundToFive(), horizontalRebar.RoundToFive()) : 0;

            int hBarLength = (XLen - (cover + outerInset) * 2);
            int hBarWidth = (YLen - (cover + outerInset) * 2);
            int hBarHeight = (VLen - cover - pileHeadHeight);

            // The horizontal row counts bars up the height hBarHeight, and its Position holds the
            // inset plan length and width.
            var Zf = new PointLabel
            {
                Ordinal = CountBars(hBarHeight, horizontalRebar.Level),
                Style = horizontalRebar.jbzj,
                Mode = 2,
                Suffix = "H向. H" + horizontalRebar.Level,
                Position = new Point2d(hBarLength, hBarWidth),

            };
            // Rows come out in the order X, Y, horizontal, with Mode 0, 1 and 2.
            fs.Add(Xf);
            fs.Add(Yf);
            fs.Add(Zf);


            return fs;
        }
        int CountBars(int length, int spacing)
        {
            // Takes 30 off each end, counts whole spacings plus one, and adds a bar when the
            // leftover exceeds half a spacing. Length 1000 with spacing 150 gives 940/150+1 = 7,
            // and leftover 40 is not above 75, so 7. Spacing 120 gives 7+1 = 8 with leftover 100
            // above 60, so 9. A spacing of 0 throws DivideByZeroException.
            length = length - 2 * 30;
            var jg = length / spacing + 1;

            length = length % spacing;
            if (length > spacing * 0.5)
            {
                jg++;
            }

            return jg;
        }
        int EstimateCount(int a, double spacing)
        {
            double c = a / spacing - 0.85;

            return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(c);

        }
        void WriteBook(BookOutput G)
        {
            // Clears the report writer's groups, names the book output after the entity, adds the
            // three rebar rows as sections and writes them with Count.
            Reports.ReportWriter.ResetGroups();
            G.Name = Name;
            var F = BuildRebarRows();
            F.ForEach(Reports.ReportWriter.AddSection);
            Reports.ReportWriter.WriteSections(G, Count);

        }

        public static void OutBook(Editor t, Grand.BookOutput book, List<object> es)
        {
            // Every item must be an ObservatoryEntity, or the cast throws InvalidCastException.
            // Items write into the same book in list order.
            for (int i = 0; i < es.Count; i++)
            {
                var item = (ObservatoryEntity)es[i];
                item.WriteBook(book);
            }
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);

            // Version byte 1 tells ReadFiele that pileHeadHeight follows at the end. The write
            // order here must match the read order exactly.
            f.WriteByte(1);
            f.WriteObject(xRebar);
            f.WriteObject(yRebar);
            f.WriteObject(horizontalRebar);
            f.WriteText(Name, Settings.TextEncoding);
            f.WriteInt32(count);
            f.WriteBool(bearInside);
            f.WriteUInt16(cover);

            f.WritePoint2d(Origin);
            f.WriteInt32(pileHeadHeight);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            int v = f.ReadByte();
            xRebar = f.ReadObject<ZGJClass>();
            yRebar = f.ReadObject<ZGJClass>();
            horizontalRebar = f.ReadObject<ZGJClass>();
            this.Name = f.ReadText(Settings.TextEncoding);
            this.count = f.ReadInt32();
            this.bearInside = f.ReadBool();
            this.cover = f.ReadUInt16();
            this.Origin = f.ReadPoint2d();
            // With a version byte of 0 the pile head height is not read and keeps its current
            // value, which is 100 on a new instance.
            if (v > 0)
                this.pileHeadHeight = f.ReadInt32();
        }

    }


}
