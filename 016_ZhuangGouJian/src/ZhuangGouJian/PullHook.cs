/*
 * Models a rectangle given by a corner Pt and two edge vectors Vx and Vy. It fills the rectangle
 * with a grid of placement points from the hook spacing and start offsets, and it draws, edits,
 * saves and exports the entity. Setters that change the spacing, layout mode or start offsets call
 * RebuildPoints, which recomputes the corners and Dians. The quantity is the override SL or, when
 * SL is zero, the point count. Shape flags and WeiJin decide which schedule row OutBook writes
 * after grouping matching hooks.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Snow;
using Grand;

namespace ZhuangGouJian
{
    public class PullHook : Entity
    {
        /// <summary>
        /// Flag byte: 0x01 single shape, 0x02 quad shape, 0x04 penta shape, 0x40 show points, 0x80
        /// first BuJin mode; it is saved and loaded as one byte.
        /// </summary>
        private byte m_bits = 0x00;
        private Point2d Pt;
        private Vector2d Vx, Vy;
        /// <summary>
        /// Start offsets: -1 means half a spacing and -2 a full spacing; any other value is a
        /// literal offset, resolved by GetLR and GetUD.
        /// </summary>
        private int LR = 0, UD = 0;
        /// <summary>
        /// Quantity override; zero means the quantity follows Dians.Count.
        /// </summary>
        private uint SL = 0;
        /// <summary>
        /// Lengths for the shape export, null when no shape code was given; OutGroup needs 1, 4 or
        /// 5 entries to match the set shape flag.
        /// </summary>
        private ushort[] WeiJin = null;
        private List<Point2d> Dians = new List<Point2d>();
        /// <summary>
        /// Rectangle corners, rebuilt by RebuildPoints and cleared by Transform so that Draw
        /// rebuilds them.
        /// </summary>
        private Point2d[] pts;
        private HookClass HookConfig;

        /// <summary>
        /// E.g. with FirstIndex 600, LR -1 gives 300, LR -2 gives 600 and LR 250 gives 250.
        /// </summary>
        int GetLR() { if (LR == -1) return HookConfig.FirstIndex / 2; else if (LR == -2) return HookConfig.FirstIndex; else return LR; }
        int GetUD() { if (UD == -1) return HookConfig.SecondIndex / 2; else if (UD == -2) return HookConfig.SecondIndex; else return UD; }

        internal bool IsSingleShape() { return (m_bits & 0x1) == 0x1; }
        /// <summary>
        /// Each setter clears only its own bit, so other flags are untouched; no shape setter
        /// clears the other shapes.
        /// </summary>
        internal void SetSingleShape(bool value) { m_bits &= 0xFE; if (value) m_bits |= 0x1; }
        internal bool IsQuadShape() { return (m_bits & 0x2) == 0x2; }
        internal void SetQuadShape(bool value) { m_bits &= 0xFD; if (value) m_bits |= 0x2; }
        internal bool IsPentaShape() { return (m_bits & 0x4) == 0x4; }
        internal void SetPentaShape(bool value) { m_bits &= 0xFB; if (value) m_bits |= 0x4; }

        [Category("拉钩马凳"), Entity(Matching = true), DisplayName("构件名")]
        public string Name { get; set; } = "如工程样";

        [DisplayName("数量规格"), Entity(Matching = true), Category("拉钩马凳")]
        public SL_JB_ZJ Quantity
        {
            get
            {
                // A stored SL wins; zero falls back to the computed point count, so resizing
                // updates the shown number.
                int sl = (int)SL;
                if (sl == 0)
                    sl = Dians.Count;
                return new SL_JB_ZJ(sl, HookConfig.HookKind.JB, HookConfig.HookKind.ZJ);
            }
            set
            {
                // The value is taken apart again through its string form; text that Extract
                // rejects leaves SL and the kind unchanged.
                string JB = value.ToString();
                SL_JB_ZJ? x = SL_JB_ZJ.Extract(ref JB, false);
                if (!x.HasValue) return;
                // A count equal to the current point count is stored as zero so the quantity keeps
                // following later rebuilds; only a different count becomes a fixed override.
                SL = 0;
                if (x.Value.SL != Dians.Count)
                    SL = (uint)x.Value.SL;
                HookConfig.HookKind = new PileSettings(x.Value.JB, x.Value.ZJ);
            }
        }

        /// <summary>
        /// Points are rebuilt only when a spacing index changes; a kind-only change does not move
        /// points.
        /// </summary>
        [DisplayName("配筋间距"), Entity(Matching = true), Category("拉钩马凳")]
        public HookClass Hook { get { return HookConfig; } set { var t = HookConfig.FirstIndex.ToString() + HookConfig.SecondIndex.ToString(); HookConfig = value; if (t != HookConfig.FirstIndex.ToString() + HookConfig.SecondIndex.ToString()) RebuildPoints(true); } }

        [DisplayName("布筋方式"), TypeConverter(typeof(BuJinConverter)), Entity(Matching = true), Category("拉钩马凳")]
        public string BuJin
        {
            // Bit 0x80 set means the first standard value; clear, the default, means the second.
            get { if ((m_bits & 0x80) == 0x80) return BuJinConverter.StandardValues[0]; else return BuJinConverter.StandardValues[1]; }
            set
            {
                // The old byte is kept so RebuildPoints runs only when the mode bit really flips.
                byte t = m_bits;
                m_bits &= 0x7F;
                if (value == BuJinConverter.StandardValues[0]) m_bits |= 0x80;
                if (t != m_bits) RebuildPoints(true);
            }
        }

        [DisplayName("左右起点"), TypeConverter(typeof(JianJuStartConverter)), Entity(Matching = true), Category("拉钩马凳")]
        public string LeftRight
        {
            get { if (LR == -1) return JianJuStartConverter.StandardValues[0]; else if (LR == -2) return JianJuStartConverter.StandardValues[1]; else return LR.ToString(); }
            set
            {
                int oldv = LR;
                // ParseStart returns -3 for text that is neither a named choice nor an integer,
                // and the input is then ignored.
                int newv = ParseStart(value);
                if (newv == -3) return;
                LR = newv;
                if (oldv != LR) RebuildPoints(true);
            }
        }

        [DisplayName("上下起点"), TypeConverter(typeof(JianJuStartConverter)), Entity(Matching = true), Category("拉钩马凳")]
        public string UpDown
        {
            get { if (UD == -1) return JianJuStartConverter.StandardValues[0]; else if (UD == -2) return JianJuStartConverter.StandardValues[1]; else return UD.ToString(); }
            set
            {
                int oldv = UD;
                int newv = ParseStart(value);
                if (newv == -3) return;
                UD = newv;
                if (oldv != UD) RebuildPoints(true);
            }
        }

        [DisplayName("布筋点"), TypeConverter(typeof(ShowConverter)), Entity(Matching = true), Category("拉钩马凳")]
        public string ShowDian
        {
            get { if ((m_bits & 0x40) == 0x40) return ShowConverter.StandardValues[0]; else return ShowConverter.StandardValues[1]; }
            set
            {
                // Only the display flag changes; Draw reads it, so no rebuild is needed.
                m_bits &= 0xBF;
                if (value == ShowConverter.StandardValues[0]) m_bits |= 0x40;
            }
        }

        /// <summary>
        /// Maps the two named choices to -1 and -2, other integer text to itself, and anything else
        /// to the reject marker -3.
        /// </summary>
        int ParseStart(string a)
        {
            if (a == JianJuStartConverter.StandardValues[0]) return -1;
            else if (a == JianJuStartConverter.StandardValues[1]) return -2;
            int newv = 0;
            if (int.TryParse(a, out newv)) return newv;
            return -3;
        }

        public PullHook()
        {
            Layer = "拉钩马凳";
        }

        public PullHook(Point2d pt, List<string> vdata, Vector2d x, Vector2d y)
        {
            // Geometry and HookConfig are assigned before the property setters below, because
            // those setters may call RebuildPoints, which reads them.
            Pt = pt;
            Vx = x;
            Vy = y;
            HookConfig = default(HookClass);
            Layer = "拉钩马凳";
            // vdata holds name, hook text, BuJin index, left-right start, up-down start, show
            // flag, shape code, then lengths from index 7 on.
            Name = vdata[0];
            var q = HookClass.Extract(vdata[1]);
            if (q.HasValue) HookConfig = q.Value;
            else
            {
                // Used when the hook text cannot be parsed: kind A8 with spacing 600 both ways.
                HookConfig = new HookClass { HookKind = (PileSettings)"A8", FirstIndex = 600, SecondIndex = 600 };
            }
            BuJin = BuJinConverter.StandardValues[int.Parse(vdata[2])];
            LeftRight = vdata[3];
            UpDown = vdata[4];
            ShowDian = vdata[5].ToLower() == "true" ? ShowConverter.StandardValues[0] : ShowConverter.StandardValues[1];
            // An empty shape code leaves all shape flags clear and WeiJin null.
            if (vdata[6] != "")
            {
                if (vdata[6] == "DJ") SetSingleShape(true);
                else if (vdata[6] == "DG") SetQuadShape(true);
                else if (vdata[6] == "HDG") SetPentaShape(true);

                List<ushort> wj = new List<ushort>();
                for (int i = 7; i < vdata.Count; i++)
                {
                    ushort a = 150;
                    // Entries that do not parse as ushort are skipped, so WeiJin can be shorter
                    // than the remaining vdata.
                    if (ushort.TryParse(vdata[i], out a))
                        wj.Add(a);
                }
                WeiJin = wj.ToArray();
            }
            // Covers the case where no setter saw a change, e.g. start text "0" equal to the
            // initial LR of 0, and clears SL.
            RebuildPoints(true);
        }

        public override void Draw(Geometry g)
        {
            // Rebuilds with resetQuantity false, so a quantity override survives a move or a file
            // load.
            if (pts == null || pts.Length != 4) RebuildPoints(false);
            g.DrawPolyline(pts, 10, true);

            // Labels are anchored at the rectangle centre, the corner plus half of each edge
            // vector.
            Point2d m = Pt + Vx * 0.5 + Vy * 0.5;
            g.EditText(0);
            g.DrawString(Quantity.RepString, m.To3d(), 200, 0, 0.7, 5); // Rain.TextStyle/DrawString align: x code 1 (centre) | y code 1 (middle) << 2
            string mm = IsSingleShape() ? "DJ" : IsQuadShape() ? "DG" : "";
            g.DrawString(mm, m.To3d(), 200, 0, 0.7, 1); // centre, bottom

            // Placement points are drawn only when the show flag 0x40 is set.
            if ((m_bits & 0x40) != 0x40) return;
            g.SetColor(System.Drawing.Color.Red);
            foreach (Point2d i in Dians)
                g.DrawCircle(i.To3d(), 15);
        }

        public override void Transform(Matrax3d m)
        {
            // Only the defining corner and vectors move; clearing pts makes the next Draw rebuild
            // corners and points in the new frame.
            Pt = Pt.Transform(m);
            Vx = Vx.Transform(m);
            Vy = Vy.Transform(m);
            pts = null;
        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            object[] info = e.Names;
            if (info == null || info.Length == 0) return false;
            // The first recognised shape name toggles its flag and ends the edit.
            foreach (object item in info)
            {
                string name = item as string;
                if (name == null) continue;
                if (name == "DJ") { SetSingleShape(!IsSingleShape()); return true; }
                if (name == "DG") { SetQuadShape(!IsQuadShape()); return true; }
                if (name == "HDG") { SetPentaShape(!IsPentaShape()); return true; }
            }
            return false;
        }

        public override void GetGripPanels(List<GripPanel> panels)
        {
            // The selection panel sits 30 units below the rectangle centre along world Y, whatever
            // the entity's rotation.
            Point2d ll = Pt + Vx * 0.5 + Vy * 0.5 - Vector2d.YAxis * 30;
            panels.Add(new HoverPanels.SelectionPanel(ll, this));
        }

        public override bool ReceiveInput(string txt, object data)
        {
            // Code 0 is quantity text; after JB.Replace and conversion it goes through the
            // Quantity setter, so the override rules there apply.
            switch ((int)data)
            {
                case 0:
                    txt = JB.Replace(txt, true);
                    Quantity = (SL_JB_ZJ)txt;
                    return true;
            }
            return false;
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Field order must match ReadFiele exactly; the leading zero byte is read back and
            // discarded. Dians and pts are not stored and are rebuilt on the next Draw.
            f.WriteByte((byte)0);
            f.WriteByte(m_bits);
            f.WritePoint2d(Pt);
            f.WriteVector2d(Vx);
            f.WriteVector2d(Vy);
            f.WriteInt32(LR);
            f.WriteInt32(UD);
            f.WriteUInt32(SL);
            f.WriteText(Name, Encoding.UTF8);
            f.WriteObject(HookConfig);
            // A null WeiJin is written as length zero.
            int lencd = WeiJin == null ? 0 : WeiJin.Length;
            f.WriteUInt16((ushort)lencd);
            for (int i = 0; i < lencd; i++)
                f.WriteUInt16(WeiJin[i]);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadByte();
            m_bits = f.ReadByte();
            Pt = f.ReadPoint2d();
            Vx = f.ReadVector2d();
            Vy = f.ReadVector2d();
            LR = f.ReadInt32();
            UD = f.ReadInt32();
            SL = f.ReadUInt32();
            Name = f.ReadText(Encoding.UTF8);
            HookConfig = f.ReadObject<HookClass>();
            ushort lencd = f.ReadUInt16();
            // With zero stored lengths WeiJin keeps its current value, null for a new entity.
            if (lencd == 0) return;
            List<ushort> ss = new List<ushort>();
            while (lencd > 0)
            {
                ss.Add(f.ReadUInt16());
                lencd--;
            }
            WeiJin = ss.ToArray();
        }

        /// <summary>
        /// Writes one schedule row per group, taking name, kind, flags and lengths from the first
        /// hook and summing every member's quantity.
        /// </summary>
        static void OutGroup(BookOutput book, List<PullHook> data)
        {
            if (data.Count == 0) return;
            PullHook a = data[0];
            ushort[] WJ = a.WeiJin;
            SL_JB_ZJ SJZ = new SL_JB_ZJ(data.Sum(F => F.Quantity.SL), a.HookConfig.HookKind.JB, a.HookConfig.HookKind.ZJ);
            int WJLength = WJ == null ? 0 : WJ.Length;
            // A row is emitted only when the flag is set and WeiJin has exactly 1, 4 or 5 entries;
            // since these counts differ, a group yields at most one row.
            if (a.IsSingleShape() && WJLength == 1)
            {
                //直筋1
                book.Name = a.Name;
                book.Start();
                book.SLJBZJ = SJZ;
                book.JSL = 1;
                book.AddBH("EX");
                book.AddLength(WJ[0], 0);
                book.End();
            }
            if (a.IsQuadShape() && WJLength == 4)
            {
                //U筋
                book.Name = a.Name;
                book.Start();
                book.SLJBZJ = SJZ;
                book.JSL = 1;
                book.AddBH("B20");
                book.AddLength(WJ[0], 0);
                book.AddLength(WJ[1], 0);
                book.AddLength(WJ[2], 0);
                book.AddLength(WJ[3], 0);
                book.End();
            }
            if (a.IsPentaShape() && WJLength == 5)
            {
                //BN筋
                book.Name = a.Name;
                book.Start();
                book.SLJBZJ = SJZ;
                book.JSL = 1;
                book.AddBH("B21");
                book.AddLength(WJ[0], 0);
                book.AddLength(WJ[1], 0);
                book.AddLength(WJ[2], 0);
                book.AddLength(WJ[3], 0);
                book.AddLength(WJ[4], 0);
                book.End();
            }
        }

        public static void OutBook(Editor t, BookOutput book, List<object> es)
        {
            // Groups hooks whose name, kind and lengths all match element by element, comparing
            // against the first member of each group.
            List<List<PullHook>> tor = new List<List<PullHook>>();
            for (int i = 0; i < es.Count; i++)
            {
                if (es[i] is PullHook)
                {
                    PullHook hook = (PullHook)es[i];
                    bool b2 = true;
                    foreach (var j in tor)
                    {
                        if (j.Count == 0) continue;
                        if (j[0].Name != hook.Name) continue;
                        if (j[0].HookConfig.HookKind != hook.HookConfig.HookKind) continue;
                        ushort[] WJA = j[0].WeiJin;
                        ushort[] WJB = hook.WeiJin;
                        int WJAL = WJA == null ? 0 : WJA.Length;
                        int WJBL = WJB == null ? 0 : WJB.Length;
                        if (WJAL != WJBL) continue;
                        bool qq1 = true;
                        for (int ii = 0; ii < WJAL; ii++)
                            if (WJA[ii] != WJB[ii])
                            {
                                qq1 = false;
                                break;
                            }
                        if (!qq1) continue;
                        j.Add(hook);
                        b2 = false;
                    }
                    if (b2) tor.Add(new List<PullHook> { hook });

                    // Grouped hooks leave es, and i steps back so the element shifted into this
                    // slot is not skipped; other entity types stay in es.
                    es.RemoveAt(i--);
                }
            }
            tor.ForEach(F => OutGroup(book, F));
        }

        internal void RebuildPoints(bool resetQuantity)
        {
            // Corners go around the rectangle: Pt, Pt+Vx, Pt+Vx+Vy, Pt+Vy.
            pts = new Point2d[4];
            pts[0] = Pt;
            pts[1] = Pt + Vx;
            pts[2] = Pt + Vx + Vy;
            pts[3] = Pt + Vy;

            // When IsCalc is false the old points and SL are kept; only the corners change.
            if (!HookConfig.IsCalc) return;

            int cplr = GetLR();
            // viewLR is the edge length left after the start offset: a rounded Vx length of 2700
            // with LR -1 and FirstIndex 600 gives cplr 300 and viewLR 2400.
            int viewLR = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(Vx.Length()) - cplr;
            int cpud = GetUD();
            int viewUD = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(Vy.Length()) - cpud;
            Vector2d ddx = Vx.Normal();
            Vector2d ddy = Vy.Normal();

            // md is the first placement point, offset by the start values along the unit edge
            // directions.
            Point2d md = Pt + ddx * cplr + ddy * cpud;

            Dians = new List<Point2d>();

            // nSL0 counts rows along Vy and nSL1 columns along Vx: viewLR 2400 at spacing 600
            // gives 2400/600+1 = 5 columns, at 300, 900, 1500, 2100 and 2700 from Pt.
            int nSL0 = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(Math.Round(viewUD / HookConfig.SecondIndex + 1d));
            int nSL1 = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(Math.Round(viewLR / HookConfig.FirstIndex + 1d));
            int L = 0, R = 0;
            // Outside the first BuJin mode the points are staggered: a main grid plus a second
            // grid shifted half a spacing both ways. If either half-spacing count is 1 or less,
            // the plain grid is kept.
            if (BuJin != BuJinConverter.StandardValues[0])
            {
                int nSL2 = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(Math.Round((viewUD - HookConfig.SecondIndex / 2) / (HookConfig.SecondIndex * 0.5) + 1d));
                int nSL3 = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(Math.Round((viewLR - HookConfig.FirstIndex / 2) / (HookConfig.FirstIndex * 0.5) + 1d));
                if (nSL2 > 1 && nSL3 > 1)
                {
                    // Example: viewUD and viewLR 2400 at spacing 600 give (2400-300)/300+1 = 8
                    // each, so L and R are 4 and the main grid is 4 by 4. An odd count such as 7
                    // gives L 3 and an extra main row, 4.
                    L = nSL2 / 2;
                    nSL0 = L;
                    if (nSL2 % 2 > 0) nSL0++;
                    R = nSL3 / 2;
                    nSL1 = R;
                    if (nSL3 % 2 > 0) nSL1++;
                }
            }
            // The main grid is filled column by column from md.
            for (int i = 0; i < nSL1; i++)
            {
                Point2d itv = md + ddx * i * HookConfig.FirstIndex;
                for (int j = 0; j < nSL0; j++)
                {
                    Dians.Add(itv + ddy * j * HookConfig.SecondIndex);
                }
            }
            if (L > 0 && R > 0)
            {
                // The offset grid starts half a spacing in from md both ways, with R columns and L
                // rows; in the 8-position example it adds 16 points to the main 16.
                Point2d itv = md + ddx * HookConfig.FirstIndex * 0.5 + ddy * HookConfig.SecondIndex * 0.5;
                for (int i = 0; i < R; i++)
                {
                    if (i > 0) itv += ddx * HookConfig.FirstIndex;
                    for (int j = 0; j < L; j++)
                    {
                        Dians.Add(itv + ddy * j * HookConfig.SecondIndex);
                    }
                }
            }

            // Callers pass false to keep a quantity override; true clears it so Quantity again
            // equals the new point count.
            if (!resetQuantity) return;
            SL = 0;
        }
    }
}
