/*
 * Models a hexagonal cap outline with three circles and its bar layout as a drawable entity. The
 * five values in mLength fix the shape, and a check spec, an optional distribution spec, a hook
 * and the packed mFlags fix the bars. CalcData turns the lengths into circle centers, an outer
 * hexagon and an inset hexagon, and the nested M_Data builds every bar segment from them. That
 * result is cached in mData and replaced after each layout change. Draw renders the cache around
 * Point, and ReceiveInput writes an edited label back by its numeric key. WriteFiele and ReadFiele
 * share one field order, WriteSheet turns the cached bars into material rows, and
 * __DrawEquilateral_C places a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace EvroZo
{
    /// <summary>
    /// 等边三桩承台
    /// </summary>
    public class Equilateral_C : Snow.Entity
    {
        /// <summary>
        /// Insertion point in drawing coordinates. Draw translates by it and Transform moves it,
        /// while all M_Data geometry stays local, with the outline's bottom edge on Y = 0.
        /// </summary>
        protected Grand.Point2d Point;
        /// <summary>
        /// Title drawn under edit key 6 and used as the sheet name; ReceiveInput stores it trimmed
        /// and refuses blank text.
        /// </summary>
        string mName;

        /// <summary>
        /// 长宽高等
        /// </summary>
        protected ushort[] mLength;

        /// <summary>
        /// 构件验算
        /// </summary>
        SL_JB_ZJ_JJ mCheck;
        /// <summary>
        /// Optional distribution-bar spec. When it is null, M_Data stops before building Jins_3 to
        /// Jins_6 and the label under key 8 is empty; ReceiveInput clears it when the key 8 text
        /// yields no spec.
        /// </summary>
        JB_ZJ_JJ? mDistribution;

        // 构件数量与分布筋方式
        ushort mFlags;

        /// <summary>
        /// Backs mCore. True selects the two-sided search in FindBarPositions and adds the v8 shift
        /// to the sloped bars in M_Data; it is saved as its own bool after mFlags.
        /// </summary>
        bool mFromCenter;

        /// <summary>
        /// End hook passed to the main-bar sheet rows; WriteFiele writes a presence byte before it
        /// and WriteSheet treats null as no hook.
        /// </summary>
        SteelEnd mEnd;

        /// <summary>
        /// Cache of computed geometry and bars. Draw builds it when null, and the mCore and mFen
        /// setters and every accepted edit replace it with a fresh M_Data, so any new field that
        /// changes the bars must do the same.
        /// </summary>
        protected M_Data mData;

        /// <summary>
        /// Member count packed into the low 12 bits of mFlags, sharing the word with mFen in bits
        /// 13 to 15. Example: mFlags 0x2005 reads SL 5 and mFen value 1; setting SL to 5000
        /// (0x1388) keeps only 0x388, i.e. 904, and leaves the top four bits untouched.
        /// </summary>
        [System.ComponentModel.DisplayName("构件数量")]
        [System.ComponentModel.Category("设置")]
        public int SL
        {
            get => mFlags & 0x0FFF;
            set => mFlags = (ushort)(mFlags & 0xF000U | (uint)(value & 0x0FFF));
        }

        /// <summary>
        /// 布筋方式
        /// </summary>
        [System.ComponentModel.DisplayName("布筋方式")]
        [System.ComponentModel.Category("设置")]
        public 布置方式 mCore
        {
            // The getter maps the bool to the enum; the setter rebuilds mData because
            // FindBarPositions and the v8 shift depend on this mode.
            get => mFromCenter ? 布置方式.从桩心往两边 : 布置方式.从边往内; set
            {
                mFromCenter = value == 布置方式.从桩心往两边;
                mData = new M_Data(this);
            }
        }

        /// <summary>
        /// Distribution layout stored in the top three bits of mFlags. The setter clears bits 12 to
        /// 15 and ORs in value &lt;&lt; 13, so 双向满布 (2) with SL 5 gives 0x4005. It rebuilds mData
        /// since M_Data picks its distribution branch from this value.
        /// </summary>
        [System.ComponentModel.DisplayName("分布筋")]
        [System.ComponentModel.Category("设置")]
        public 分布筋方式 mFen
        {
            get => (分布筋方式)(mFlags >> 13);
            set
            {
                mFlags = (ushort)(mFlags & 0x0FFFU | (uint)value << 13);
                mData = new M_Data(this);
            }
        }

        /// <summary>
        /// 末端弯钩
        /// </summary>
        [Snow.Entity(Matching = true)]
        [System.ComponentModel.Editor(typeof(WanGouEditorUI), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DisplayName("弯钩")]
        [System.ComponentModel.Category("设置")]
        public SteelEnd Lend
        {
            get => mEnd;
            // Stores the result of SteelEnd.Copy rather than the given object, and the getter
            // hands out the stored instance. CalcData and M_Data do not read the hook, so mData is
            // left as is.
            set => mEnd = SteelEnd.Copy(value);
        }

        /// <summary>
        /// 包括01234...
        /// 0：下面那部分距离
        /// 1：中间那个凸的到顶部的距离
        /// 2: 一半宽度
        /// 3：下部分宽度
        /// 4:弯钩长度
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        protected ushort BF
        {
            // Alias for mLength[4]. CalcData insets Points_3 by it, FindBarPositions uses it as
            // the lowest bar level, ReceiveInput caps it at 100 under key 4, and Draw shows it
            // under that key.
            get => mLength[4];
            set => mLength[4] = value;
        }

        /// <summary>
        /// Values are kept as a number in bits 13 to 15 of mFlags and saved with them, so
        /// reordering or inserting members changes how saved files and mFen read back.
        /// </summary>
        public enum 分布筋方式 { 轴向, 三向满布, 双向满布 }

        /// <summary>
        /// Only its mapping to mFromCenter is stored; any value other than 从桩心往两边 reads back as
        /// 从边往内.
        /// </summary>
        public enum 布置方式 { 从边往内, 从桩心往两边 }

        /// <summary>
        /// Defaults are SL 1 with 轴向 distribution (mFlags 1), edge-start bars (mFromCenter false)
        /// and no mData, which Draw builds on first use. ReadFiele overwrites mLength in place, so
        /// the five-element array created here must exist before a read.
        /// </summary>
        public Equilateral_C()
        {
            mName = "";
            // With these lengths the lower circle centers sit at (-875, 500) and (875, 500) and
            // the top one at (0, 2000).
            mLength = new ushort[] { 500, 1500, 500, 1750, 50 };
            mCheck = (SL_JB_ZJ_JJ)"";
            mDistribution = (JB_ZJ_JJ)"";
            mFlags = 1;
            mEnd = new SteelEnd_1(180, 90, true, 0);
        }


        #region  Lookup

        /// <summary>
        /// 计算必要的数据
        /// </summary>
        protected virtual void CalcData(Grand.Point2d[] Points_1, Grand.Point2d[] Points_2, Grand.Vector2d[] Vector_1, Grand.Point2d[] Points_3)
        {
            // Fills the caller's arrays in place. Points_1 gets the three circle centers, Vector_1
            // the bottom and two sloped edge directions, Points_2 the outer hexagon and Points_3
            // the same hexagon moved inward by mLength[4]. Halving mLength[3] places the lower
            // centers symmetrically about X = 0, for example ±875 for the default 1750.
            double d_width_down = mLength[3] * 0.5;

            Points_1[0] = new Grand.Point2d(-d_width_down, mLength[0]);
            Points_1[1] = new Grand.Point2d(d_width_down, mLength[0]);
            // The top center lies mLength[1] above the lower pair, for example 500 + 1500 = 2000.
            Points_1[2] = new Grand.Point2d(0, (Points_1[0].Y + mLength[1]));

            Vector_1[0] = new Grand.Vector2d(1, 0);
            // Direction of the right sloped side, from the top center toward the lower-right
            // center; Vector_1[2] mirrors it for the left side.
            Vector_1[1] = (Points_1[1] - Points_1[2]).Normal();
            Vector_1[2] = new Grand.Vector2d(-Vector_1[1].X, Vector_1[1].Y);

            // The first pass offsets by mLength[0]: straight down (d8) for the bottom pair, and
            // along d9 and d10, perpendiculars to the two sloped directions, for the sloped sides.
            // Because the lower centers sit at Y = mLength[0], the bottom edge lands on Y = 0.
            double d7 = mLength[0];
            Grand.Vector2d d8 = new Grand.Vector2d(0, -1);
            Grand.Vector2d d9 = Vector_1[1].Rotate90();
            Grand.Vector2d d10 = new Grand.Vector2d(-d9.X, d9.Y);

            Points_2[0] = Points_1[0] + d8 * d7;
            Points_2[1] = Points_1[1] + d8 * d7;
            Points_2[2] = Points_1[1] + d9 * d7;
            Points_2[3] = Points_1[2] + d9 * d7;
            Points_2[4] = Points_1[2] + d10 * d7;
            Points_2[5] = Points_1[0] + d10 * d7;

            // The second pass repeats the offsets with mLength[0] - mLength[4] to give the inset
            // outline; by default that is 500 - 50 = 450, so the Points_3 bottom sits at Y = 50.
            d7 = mLength[0] - mLength[4];

            Points_3[0] = Points_1[0] + d8 * d7;
            Points_3[1] = Points_1[1] + d8 * d7;
            Points_3[2] = Points_1[1] + d9 * d7;
            Points_3[3] = Points_1[2] + d9 * d7;
            Points_3[4] = Points_1[2] + d10 * d7;
            Points_3[5] = Points_1[0] + d10 * d7;

            // Widens the bottom edge by mLength[2] on each side and the inset copy by mLength[2] -
            // mLength[4]. Default: Points_2[0] = (-1375, 0) and Points_3[0] = (-1325, 50).
            Points_2[0] += new Grand.Vector2d(-mLength[2], 0);
            Points_3[0] += new Grand.Vector2d(-mLength[2] + mLength[4], 0);
            Points_2[1] += new Grand.Vector2d(mLength[2], 0);
            Points_3[1] += new Grand.Vector2d(mLength[2] - mLength[4], 0);

            // Right corner: the point where the offset right sloped side meets the vertical
            // through the widened bottom-right point.
            Points_2[2] = new Grand.Line2d(Vector_1[1], Points_2[2]).IntersectPoint(new Grand.Line2d(new Grand.Vector2d(0, 1), Points_2[1]));
            Points_3[2] = new Grand.Line2d(Vector_1[1], Points_3[2]).IntersectPoint(new Grand.Line2d(new Grand.Vector2d(0, 1), Points_3[1]));

            // Top-right corner: the point where the sloped side meets the horizontal mLength[2]
            // above the top center (2500 by default). The inset version uses mLength[2] - BF,
            // which gives 2450.
            Points_2[3] = new Grand.Line2d(Vector_1[1], Points_2[3]).IntersectPoint(new Grand.Line2d(new Grand.Vector2d(1, 0), Points_1[2] + new Grand.Vector2d(0, mLength[2])));
            Points_3[3] = new Grand.Line2d(Vector_1[1], Points_3[3]).IntersectPoint(new Grand.Line2d(new Grand.Vector2d(1, 0), Points_1[2] + new Grand.Vector2d(0, mLength[2] - BF)));

            // The left corners mirror the right ones across X = 0, so index order runs
            // bottom-left, bottom-right, right, top-right, top-left, left.
            Points_2[4] = new Grand.Point2d(-Points_2[3].X, Points_2[3].Y);
            Points_3[4] = new Grand.Point2d(-Points_3[3].X, Points_3[3].Y);
            Points_2[5] = new Grand.Point2d(-Points_2[2].X, Points_2[2].Y);
            Points_3[5] = new Grand.Point2d(-Points_3[2].X, Points_3[2].Y);
        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="g"></param>
        void DrawBars(Snow.Geometry g, Grand.SegmentLine2d[] lines, double width, bool mirror = false)
        {
            // Null arrays are skipped, since M_Data leaves any family it did not build as null.
            // With mirror set, each segment is also drawn reflected across X = 0, for families
            // stored on one side only.
            if (lines == null) return;
            for (int i = 0; i < lines.Length; i++)
            {
                var pt1 = lines[i].StartPoint;
                var pt2 = lines[i].EndPoint;
                g.DrawLine(pt1, pt2, width, width);
                if (mirror)
                    g.DrawLine(new Grand.Point2d(-pt1.X, pt1.Y),
                        new Grand.Point2d(-pt2.X, pt2.Y), width, width);
            }
        }

        /// <summary>
        /// 绘制基础尺寸
        /// </summary>
        /// <param name="g"></param>
        protected virtual void DrawDim(Snow.Geometry g)
        {
            // Three stacked dimensions on the vertical through the right corner Points_2[2], each
            // with its text 600 to the right at bottom height. They span bottom edge to lower
            // centers, lower centers to top center, and top center to top edge. The EditText
            // numbers 0, 1 and 2 match the ReceiveInput keys that set mLength[0], [1] and [2].
            g.EditText(0);
            Snow.Geometry.DrawRotatedDim(g, null, new Grand.Point2d(mData.Points_2[2].X, mData.Points_2[1].Y),
                new Grand.Point2d(mData.Points_2[2].X, mData.Points_1[1].Y),
                new Grand.Point2d(mData.Points_2[2].X + 600, mData.Points_2[1].Y), "", 1.57079632679);

            g.EditText(1);
            Snow.Geometry.DrawRotatedDim(g, null, new Grand.Point2d(mData.Points_2[2].X, mData.Points_1[1].Y),
                new Grand.Point2d(mData.Points_2[2].X, mData.Points_1[2].Y),
                new Grand.Point2d(mData.Points_2[2].X + 600, mData.Points_2[1].Y), "", 1.57079632679);

            g.EditText(2);
            Snow.Geometry.DrawRotatedDim(g, null, new Grand.Point2d(mData.Points_2[2].X, mData.Points_1[2].Y),
                new Grand.Point2d(mData.Points_2[2].X, mData.Points_2[3].Y),
                new Grand.Point2d(mData.Points_2[2].X + 600, mData.Points_2[1].Y), "", 1.57079632679);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Snow.Geometry g)
        {
            // Builds mData on first draw; after that only edits and the mCore and mFen setters
            // replace it.
            if (mData == null)
                mData = new M_Data(this);

            // All drawing happens inside a matrix translated to Point, so the geometry stays in
            // local coordinates; PopMatrix at the end restores the matrix.
            g.PushMatrix();
            g.Translated(Point.To3d());
            g.DrawPolyline(mData.Points_2, true);
            // Circle radius is a quarter of the top edge width, which by symmetry is half of
            // Points_2[3].X.
            var bb = (mData.Points_2[3].X - mData.Points_2[4].X) / 4.0;
            g.DrawCircle(mData.Points_1[0].To3d(), bb);
            g.DrawCircle(mData.Points_1[1].To3d(), bb);
            g.DrawCircle(mData.Points_1[2].To3d(), bb);

            DrawDim(g);
            // Horizontal dimension between the two lower centers, i.e. mLength[3], drawn 400 below
            // the bottom edge; key 3 edits it.
            g.EditText(3);
            Snow.Geometry.DrawRotatedDim(g, null, new Grand.Point2d(mData.Points_1[0].X, mData.Points_2[0].Y),
                new Grand.Point2d(mData.Points_1[1].X, mData.Points_2[0].Y),
                new Grand.Point2d(mData.Points_1[0].X, mData.Points_2[0].Y - 400), "", 0);

            // Main bars are drawn in red at width 20, with Jins_2 mirrored to cover both sloped
            // sides. Distribution bars are drawn in fuchsia at width 5, with Jins_4 and Jins_6
            // mirrored.
            g.SetColor(System.Drawing.Color.Red);
            DrawBars(g, mData.Jins_1, 20, false);
            DrawBars(g, mData.Jins_2, 20, true);

            g.SetColor(System.Drawing.Color.Fuchsia);
            DrawBars(g, mData.Jins_3, 5, false);
            DrawBars(g, mData.Jins_4, 5, true);
            DrawBars(g, mData.Jins_5, 5, false);
            DrawBars(g, mData.Jins_6, 5, true);

            g.SetColor(base.Color);
            g.SetColor(base.Color);
            // Label block below the cap. Each EditText number matches the ReceiveInput key that
            // changes the value drawn after it: 6 name, 7 check spec, 4 BF, 8 distribution spec, 5
            // SL.
            g.EditText(6);
            g.DrawString(mName, new Grand.Point3d(0, -800, 0), 300, 0, 0.7, 1);
            g.DrawString("", new Grand.Point3d(-800, -1100, 0), 200, 0, 0.7, 2);
            g.EditText(7);
            g.DrawString(mCheck.ToString(), new Grand.Point3d(-800, -1100, 0), 200, 0, 0.7, 0);
            g.DrawString("", new Grand.Point3d(800, -1100, 0), 200, 0, 0.7, 2);
            g.EditText(4);
            g.DrawString(BF.ToString(), new Grand.Point3d(800, -1100, 0), 200, 0, 0.7, 0);
            g.DrawString("", new Grand.Point3d(-800, -1400, 0), 200, 0, 0.7, 2);
            // A missing distribution spec is shown as empty text.
            string distText = mDistribution.HasValue ? mDistribution.Value.ToString() : "";
            g.EditText(8);
            g.DrawString(distText, new Grand.Point3d(-800, -1400, 0), 200, 0, 0.7, 0);
            g.DrawString("", new Grand.Point3d(800, -1400, 0), 200, 0, 0.7, 2);
            g.EditText(5);
            g.DrawString(SL.ToString(), new Grand.Point3d(800, -1400, 0), 200, 0, 0.7, 0);
            g.PopMatrix();
        }///end

        /// <summary>
        /// Applies edited text to the field chosen by the integer key in data. It returns false to
        /// reject the edit with nothing changed, and rebuilds mData after any accepted edit. Keys 0
        /// to 5 take the absolute value of Grand.Text.Val, so -600 is stored as 600.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            int key = (int)data;
            if (key < 6)
            {
                int num = (int)Math.Abs(Grand.Text.Val(txt));
                if (key < 4)
                {
                    // mLength[0] to [3] must lie in 100..9000; for example, 50 or 12000 is
                    // refused.
                    if (num < 100 || num > 9000) return false;
                }
                // Key 4 (BF) is capped at 100 but has no lower bound, so 0 is accepted.
                if (key == 4 && num > 100) num = 100;
                if (key == 5)
                {
                    // The SL setter keeps only the low 12 bits of this value.
                    SL = (ushort)num;
                }
                else mLength[key] = (ushort)num;
            }////////
            else if (key == 6)
            {
                // The name is trimmed and must not end up empty.
                txt = txt.Trim();
                if (txt == "") return false;
                mName = txt;
            }
            else if (key == 7)
            {
                var check = SL_JB_ZJ_JJ.Create(ref txt, "请输入构件验算配筋");
                // Rejects text that yields no spec or a zero SL or JJ; larger values are clamped
                // to 20 and 250 before storing.
                if (!check.HasValue || check.Value.SL == 0 || check.Value.JJ == 0) return false;
                var item = check.Value;
                if (item.SL > 20) item.SL = 20;
                if (item.JJ > 250) item.JJ = 250;
                mCheck = item;
            }////
            else if (key == 8)
            {
                var dist = JB_ZJ_JJ.Extract(ref txt);
                // Text that yields no spec clears the distribution, which removes Jins_3 to Jins_6
                // on rebuild; a JJ above 350 is clamped.
                if (!dist.HasValue) mDistribution = null;
                else
                {
                    var item = dist.Value;
                    if (item.JJ > 350) item.JJ = 350;
                    mDistribution = item;
                }
            }


            // Reached by every accepted key, including numbers above 8 that match no branch.
            mData = new M_Data(this);

            return true;
        }///

        public override void Transform(Grand.Matrax3d m)
        {
            // Only Point is transformed, and the shape is rebuilt from mLength in local axes. A
            // rotation or scale therefore moves the insertion point without turning or resizing
            // the drawn cap.
            Point = Point.Transform(m);
        }

        #endregion

        #region 文件IO

        /// <summary>
        /// Field order here must match ReadFiele exactly: base data, version byte 2, Point, UTF-8
        /// name, five lengths, check spec, mFlags, mFromCenter, then a 0/1 presence byte before the
        /// distribution spec and another before the hook.
        /// </summary>
        public override void WriteFiele(Snow.SnowFile f)
        {
            base.WriteFiele(f);
            // ReadFiele reads this version byte back as byte1; a value of 2 means a UTF-8 name and
            // a hook record follow.
            f.WriteByte(2);/////
            f.WritePoint2d(Point);
            f.WriteText(mName, System.Text.Encoding.UTF8);
            for (int i = 0; i < 5; i++)
                f.WriteUInt16(mLength[i]);///5

            mCheck.Write(f);

            f.WriteUInt16(mFlags);
            f.WriteBool(mFromCenter);
            if (mDistribution.HasValue)
            {
                f.WriteByte(1);
                mDistribution.Value.Write(f);
            }
            else f.WriteByte(0);

            if (mEnd == null)
            {
                f.WriteByte(0);
            }
            else
            {
                f.WriteByte(1);
                mEnd.WriteFiele(f);
            }
        }///

        /// <summary>
        /// Reads in WriteFiele order and branches on the version byte. Below 2, the name uses
        /// ReadText's default encoding; version 0 has no hook record, so a hook is built from 10
        /// times the check's ZJ.
        /// </summary>
        public override void ReadFiele(Snow.SnowFile f)
        {
            base.ReadFiele(f);
            var byte1 = f.ReadByte();
            Point = f.ReadPoint2d();

            if (byte1 < 2)
                mName = f.ReadText();
            else mName = f.ReadText(System.Text.Encoding.UTF8);

            // The lengths are written into the existing mLength array.
            for (int i = 0; i < 5; i++)
                mLength[i] = f.ReadUInt16();
            mCheck = SL_JB_ZJ_JJ.Read(f);
            mFlags = f.ReadUInt16();
            mFromCenter = f.ReadBool();
            var b = f.ReadByte();
            if (b != 0)
            {
                mDistribution = JB_ZJ_JJ.Read(f);
            }
            else mDistribution = null;
            if (byte1 > 0)
            {
                // A zero presence byte leaves mEnd as it was before the read.
                var bt = f.ReadByte();
                if (bt != 0)
                {
                    mEnd = SteelEnd.InFiele(f);
                }
            }
            else
            {
                mEnd = new SteelEnd_1(10 * (int)mCheck.ZJ, 90, true, 0);
            }
        }///

        #endregion

        #region 计算和输出

        /// <summary>
        /// 计算出的数据
        /// </summary>
        protected class M_Data
        {
            /// <summary>
            /// Points_1 holds the three circle centers and Points_2 the outer hexagon from
            /// CalcData. Each Jins array is one bar family stored as segments, left null when that
            /// family is not built.
            /// </summary>
            public Grand.Point2d[] Points_1, Points_2;
            public Grand.SegmentLine2d[] Jins_1, Jins_2, Jins_3, Jins_4, Jins_5, Jins_6;

            /// <summary>
            /// Computes everything once from the owner's current fields; the owner replaces the
            /// whole object rather than updating it. count and spacing come from the check spec and
            /// drive the main bars, and the inset hexagon p3 bounds every bar.
            /// </summary>
            public M_Data(Equilateral_C owner)
            {
                Points_1 = new Grand.Point2d[3];
                Points_2 = new Grand.Point2d[6];
                var lengths = owner.mLength;
                int count = (int)owner.mCheck.SL;
                int spacing = (int)owner.mCheck.JJ;

                var v1 = new Grand.Vector2d[3];
                Points_2 = new Grand.Point2d[6];
                var p3 = new Grand.Point2d[6];
                owner.CalcData(Points_1, Points_2, v1, p3);

                // Clip lines for the sloped bars: the vertical through p3[1] is the inset right
                // side, and the horizontal through p3[3] is the inset top edge.
                Grand.Point2d[] corners = new Grand.Point2d[] { p3[0], p3[1], p3[3] };
                Grand.Vector2d[] dirs = new Grand.Vector2d[] { new Grand.Vector2d(0, 1), new Grand.Vector2d(0, 1), new Grand.Vector2d(1, 0) };


                // Main-bar levels as Y values, lowest first. limit and y both come out as
                // mLength[4], since p3[0].Y = mLength[0] - (mLength[0] - mLength[4]). An empty
                // list leaves every Jins array null.
                var list = FindBarPositions(lengths[4], count, spacing, p3[0].Y, owner.mFromCenter);
                if (list.Count == 0) return;
                double tmp = 0;
                Jins_1 = new Grand.SegmentLine2d[list.Count];
                // Levels above the inset right corner height p3[2].Y are cut by the two inset
                // sloped sides instead of the vertical sides.
                var node = p3[2].Y;
                for (int i = 0; i < list.Count; i++)
                {
                    tmp = list[i];
                    Grand.Point2d n1 = new Grand.Point2d(p3[0].X, tmp);
                    Grand.Point2d n2 = new Grand.Point2d(p3[1].X, tmp);
                    if (tmp > node)
                    {
                        n1 = new Grand.Line2d(v1[0], n1).IntersectPoint(new Grand.Line2d(v1[2], p3[5]));
                        n2 = new Grand.Line2d(v1[0], n2).IntersectPoint(new Grand.Line2d(v1[1], p3[2]));
                    }

                    Jins_1[i] = new Grand.SegmentLine2d(n1, n2);
                }

                // v1f is perpendicular to the right sloped side. reachRight and reachLeft are the
                // v1f distances from the outer corners to the inset corners p3[1] and p3[4]. A
                // sloped bar within reachRight ends on the inset right side, beyond it on the
                // inset bottom edge; within reachLeft it ends on the inset top edge, beyond it on
                // the inset left sloped side.
                Grand.Vector2d v1f = -v1[1].Rotate90();
                double reachRight = v1f * (p3[1] - Points_2[2]);
                double reachLeft = v1f * (p3[4] - Points_2[3]);

                var v22 = dirs[1];
                var v23 = v1[0];
                var v24 = dirs[2];
                var v25 = v1[2];

                var n22 = p3[2];

                Jins_2 = new Grand.SegmentLine2d[list.Count];
                //间距 1、腰箍间距 构件验算箍筋间距
                var v8 = owner.mFromCenter ? Math.Abs(v1f * (Points_2[2] - Points_1[1])) - lengths[0] : 0;
                for (int i = 0; i < list.Count; i++)
                {
                    // The main-bar Y levels are reused as offsets along v1f from the outer corner
                    // Points_2[2], so the sloped family has the same count and spacing as Jins_1.
                    tmp = list[i] + v8;
                    n22 = Points_2[2] + v1f * tmp;
                    Grand.Point2d n1 = tmp <= reachRight ? new Grand.Line2d(v1[1], n22).IntersectPoint(new Grand.Line2d(v22, corners[1]))
                        : new Grand.Line2d(v1[1], n22).IntersectPoint(new Grand.Line2d(v23, p3[1]));
                    Grand.Point2d n2 = tmp <= reachLeft ? new Grand.Line2d(v1[1], n22).IntersectPoint(new Grand.Line2d(v24, corners[2]))
                        : new Grand.Line2d(v1[1], n22).IntersectPoint(new Grand.Line2d(v25, p3[4]));
                    Jins_2[i] = new Grand.SegmentLine2d(n1, n2);
                }
                // Without a distribution spec the bar work ends here, leaving Jins_3 to Jins_6
                // null.
                if (owner.mDistribution == null) return;
                if ((Jins_1 == null || (Jins_1.Length < 2 && Jins_2 == null || Jins_2.Length < 2))) return;


                // pt is where the top main bar crosses the last sloped bar; if they do not cross,
                // no distribution bars are built. The distribution JJ then drives every branch
                // below.
                var pt = Jins_1.Last().IntersectPoint(Jins_2.Last());
                if (pt == null) return;
                int fenJinSpacing = owner.mDistribution.Value.JJ;
                //间距 2、纵筋分布
                if (owner.mFen == 分布筋方式.轴向)
                {
                    // Vertical bars: the width at pt divided by the spacing, truncated, plus one
                    // if the remainder exceeds 0.3. Example: a width of 1300 with spacing 200
                    // gives 6.5, so ii = 7 and ii + 1 = 8 bars.
                    double len = pt[0].X * 2;
                    double v = len / fenJinSpacing;
                    double xx = Math.Truncate(v);
                    v -= xx;
                    if (v > 0.3) xx += 1;
                    int ii = (int)xx;
                    if (ii < 0) return;

                    double xxx = Jins_1[0].MidPoint.X;
                    double yyy1 = Jins_1[0].StartPoint.Y - 25;
                    double yyy2 = Jins_1.Last().StartPoint.Y + 25;

                    // Centers the set on the first main bar's midpoint: an odd ii shifts it half a
                    // spacing, then it moves back ii / 2 whole spacings. For ii = 7 and midpoint
                    // 0, the bars run from -700 to 700 in steps of 200, reaching from 25 below the
                    // first main bar to 25 above the last.
                    if (ii % 2 > 0) xxx -= fenJinSpacing / 2.0;

                    xxx = xxx - fenJinSpacing * (ii / 2);

                    Jins_3 = new Grand.SegmentLine2d[ii + 1];
                    Jins_3[0] = new Grand.SegmentLine2d(new Grand.Point2d(xxx, yyy1), new Grand.Point2d(xxx, yyy2));

                    for (int i = 0; i < ii; i++)
                    {
                        xxx += fenJinSpacing;
                        Jins_3[i + 1] = new Grand.SegmentLine2d(new Grand.Point2d(xxx, yyy1), new Grand.Point2d(xxx, yyy2));
                    }

                    //---------------

                    var pt1 = Jins_2.Last().StartPoint;
                    var pt2 = Jins_2.Last().EndPoint;
                    var l1 = new Grand.SegmentLine2d(new Grand.Point2d(-pt1.X, pt1.Y), new Grand.Point2d(-pt2.X, pt2.Y));
                    // pt0 is where the last sloped bar meets its own mirror image. The stretch
                    // from pt to pt0 sets how many cross bars run over the sloped family, using
                    // the same 0.3 rule.
                    var pt0 = Jins_2.Last().IntersectPoint(l1);
                    if (pt0 == null) return;

                    len = (pt[0] - pt0[0]).Length();

                    v = len / fenJinSpacing;
                    xx = Math.Truncate(v);
                    v -= xx;
                    if (v > 0.3)
                    {
                        xx += 1;
                        v = (1 - v);
                    }

                    ii = (int)xx;
                    if (ii < 0) return;

                    // Each cross bar runs along v1f from 25 past pt to v1yy: the v1f distance from
                    // the last sloped bar's start to the first sloped bar's end, less 25.
                    var v1yy = v1f * (Jins_2[0].EndPoint - pt1) - 25;

                    var v1ff = v1[1].R();
                    // The start moves back along v1ff by v times half a spacing, where v is the
                    // shortfall when the count was rounded up and the remainder otherwise.
                    pt[0] = pt[0] - v1ff * (v * fenJinSpacing * 0.5);

                    pt1 = pt[0] + v1f * 25;
                    pt2 = pt[0] + v1f * v1yy;

                    // ii + 1 bars stepping one spacing along v1ff; Draw mirrors them and
                    // WriteSheet counts them twice.
                    Jins_4 = new Grand.SegmentLine2d[ii + 1];
                    Jins_4[0] = new Grand.SegmentLine2d(pt1, pt2);
                    for (int i = 0; i < ii; i++)
                    {
                        pt1 = pt1 + v1ff * fenJinSpacing;
                        pt2 = pt2 + v1ff * fenJinSpacing;
                        Jins_4[i + 1] = new Grand.SegmentLine2d(pt1, pt2);
                    }
                }////////
                else if (owner.mFen == 分布筋方式.三向满布)
                {
                    // pt0 is again where the last sloped bar meets its mirror; it caps the
                    // horizontal bars above pt.
                    var pt1 = new Grand.Point2d(-Jins_2.Last().X1, Jins_2.Last().Y1);
                    var pt2 = new Grand.Point2d(-Jins_2.Last().X2, Jins_2.Last().Y2);
                    var l1 = new Grand.SegmentLine2d(pt1.X, pt1.Y, pt2.X, pt2.Y);
                    var pt0 = l1.IntersectPoint(Jins_2.Last());
                    if (pt0 == null) return;


                    var ls = new System.Collections.Generic.List<Grand.SegmentLine2d>();
                    // Horizontal bars below the first main bar. A gap under one spacing gets a
                    // single bar 30 above the inset bottom, but only if the gap is at least 0.4
                    // spacing; otherwise the rounded gap over spacing gives the count, starting at
                    // 30. Example: a gap of 450 with spacing 200 gives 2 bars, at bottom + 30 and
                    // bottom + 230.
                    double d_ta_length = Jins_1[0].Y1 - p3[0].Y;
                    if (d_ta_length < fenJinSpacing)
                    {
                        if (d_ta_length >= fenJinSpacing * 0.4)
                            ls.Add(new Grand.SegmentLine2d(p3[0].X, p3[0].Y + 30, p3[1].X, p3[0].Y + 30));
                    }
                    else
                    {
                        int mak = (int)Math.Round(d_ta_length / fenJinSpacing);
                        for (int i = 0; i < mak; i++)
                        {
                            d_ta_length = p3[0].Y + 30 + fenJinSpacing * i;
                            ls.Add(new Grand.SegmentLine2d(p3[0].X, d_ta_length, p3[1].X, d_ta_length));
                        }
                    }
                    if (ls.Count > 0) { Jins_5 = ls.ToArray(); ls.Clear(); }//////////////

                    // Places round(gap to pt0 / spacing) - 1 horizontal bars, starting one spacing
                    // above pt. Below p3[5].Y they span the full inset width and join Jins_5
                    // through ArrayLastAdd; above it they are cut by the sloped sides and go to
                    // Jins_3.
                    int mm = (int)Math.Round((pt0[0].Y - pt[0].Y) / fenJinSpacing) - 1; var pp = new Grand.Point2d(pt0[0].X, pt[0].Y + fenJinSpacing);
                    for (int i = 0; i < mm; i++)
                    {
                        if (pp.Y < p3[5].Y)
                        {
                            Grand.Overt.ArrayLastAdd(ref Jins_5, new Grand.SegmentLine2d(p3[5].X, pp.Y, p3[2].X, pp.Y));
                        }
                        else
                        {
                            var vtmp1 = new Grand.Line2d(v1[0], pp).IntersectPoint(new Grand.Line2d(v1[2], p3[5]));
                            var vtmp2 = new Grand.Line2d(v1[0], pp).IntersectPoint(new Grand.Line2d(v1[1], p3[2]));
                            ls.Add(new Grand.SegmentLine2d(vtmp1, vtmp2));
                        }
                        pp.Y = pp.Y + fenJinSpacing;
                    }
                    if (ls.Count > 0) { Jins_3 = ls.ToArray(); ls.Clear(); }//////////////

                    var normal = -v1[1].Rotate90();

                    // Applies the same gap rule to the right sloped side. The normal distance from
                    // p3[2] to the first sloped bar sets how many parallel bars are placed from 30
                    // along normal, each cut by the vertical through p3[2] and the horizontal
                    // through p3[3].
                    d_ta_length = normal * (Jins_2[0].StartPoint - p3[2]);
                    if (d_ta_length < fenJinSpacing)
                    {
                        if (d_ta_length >= fenJinSpacing * 0.4)
                        {
                            var nn1 = new Grand.Line2d(p3[2] + normal * 30, v1[1]).IntersectPoint(new Grand.Line2d(Grand.Vector2d.YAxis, p3[2]));
                            var nn2 = new Grand.Line2d(p3[2] + normal * 30, v1[1]).IntersectPoint(new Grand.Line2d(Grand.Vector2d.XAxis, p3[3]));
                            ls.Add(new Grand.SegmentLine2d(nn1, nn2));
                        }
                    }
                    else
                    {
                        int mak = (int)Math.Round(d_ta_length / fenJinSpacing);
                        for (int i = 0; i < mak; i++)
                        {
                            var tempppp = p3[2] + normal * (30 + fenJinSpacing * i);
                            var nn1 = new Grand.Line2d(tempppp, v1[1]).IntersectPoint(new Grand.Line2d(Grand.Vector2d.YAxis, p3[2]));
                            var nn2 = new Grand.Line2d(tempppp, v1[1]).IntersectPoint(new Grand.Line2d(Grand.Vector2d.XAxis, p3[3]));
                            ls.Add(new Grand.SegmentLine2d(nn1, nn2));
                        }
                    }
                    if (ls.Count > 0) { Jins_6 = ls.ToArray(); ls.Clear(); }//////////////

                    // Bars parallel to the right sloped side, starting one spacing past pt along
                    // normal; the count is the normal component of twice pt's X over spacing,
                    // rounded, less one. Each bar runs from the inset bottom edge to the inset
                    // left sloped side, and Draw mirrors them.
                    mm = (int)Math.Round(normal * new Grand.Vector2d(-pt[0].X * 2, 0) / fenJinSpacing) - 1; pp = pt[0] + normal * fenJinSpacing;
                    for (int i = 0; i < mm; i++)
                    {
                        var gg1 = new Grand.Line2d(v1[1], pp).IntersectPoint(new Grand.Line2d(v1[0], p3[0]));
                        var gg2 = new Grand.Line2d(v1[1], pp).IntersectPoint(new Grand.Line2d(v1[2], p3[4]));
                        ls.Add(new Grand.SegmentLine2d(gg1, gg2));
                        pp += normal * fenJinSpacing;
                    }
                    if (ls.Count > 0) { Jins_4 = ls.ToArray(); }//////////////
                }
                else if (owner.mFen == 分布筋方式.双向满布)
                {
                    // Bottom horizontals use the same gap rule as the 三向满布 branch.
                    var ls = new System.Collections.Generic.List<Grand.SegmentLine2d>();
                    double d_ta_length = Jins_1[0].Y1 - p3[0].Y;
                    if (d_ta_length < fenJinSpacing)
                    {
                        if (d_ta_length >= fenJinSpacing * 0.4)
                            ls.Add(new Grand.SegmentLine2d(p3[0].X, p3[0].Y + 30, p3[1].X, p3[0].Y + 30));
                    }
                    else
                    {
                        int mak = (int)Math.Round(d_ta_length / fenJinSpacing);
                        for (int i = 0; i < mak; i++)
                        {
                            d_ta_length = p3[0].Y + 30 + fenJinSpacing * i;
                            ls.Add(new Grand.SegmentLine2d(p3[0].X, d_ta_length, p3[1].X, d_ta_length));
                        }
                    }
                    if (ls.Count > 0) { Jins_5 = ls.ToArray(); ls.Clear(); }//////////////

                    // Horizontals above pt stop 50 below the inset top edge. Their count is
                    // truncated, not rounded, and the same p3[5].Y split sends each one to Jins_5
                    // or Jins_3.
                    int mm = (int)(((p3[3].Y - 50) - pt[0].Y) / fenJinSpacing); var pp = new Grand.Point2d(pt[0].X, pt[0].Y + fenJinSpacing);
                    for (int i = 0; i < mm; i++)
                    {
                        if (pp.Y < p3[5].Y)
                        {
                            Grand.Overt.ArrayLastAdd(ref Jins_5, new Grand.SegmentLine2d(p3[5].X, pp.Y, p3[2].X, pp.Y));
                        }
                        else
                        {
                            var vtmp1 = new Grand.Line2d(v1[0], pp).IntersectPoint(new Grand.Line2d(v1[2], p3[5]));
                            var vtmp2 = new Grand.Line2d(v1[0], pp).IntersectPoint(new Grand.Line2d(v1[1], p3[2]));
                            ls.Add(new Grand.SegmentLine2d(vtmp1, vtmp2));
                        }
                        pp.Y = pp.Y + fenJinSpacing;
                    }
                    if (ls.Count > 0) { Jins_3 = ls.ToArray(); ls.Clear(); }//////////////

                    // Vertical bars on the right half start half a spacing from X = 0, using
                    // integer division (175 gives 87), and step one spacing. Default p3[1].X 1325
                    // with spacing 200 gives round(6.125) = 6 bars, at 100 to 1100. A bar reaching
                    // the inset top height is cut there and goes to Jins_6, the rest go to Jins_4,
                    // and Draw mirrors both.
                    mm = (int)Math.Round((p3[1].X - fenJinSpacing / 2) / fenJinSpacing);
                    pp = new Grand.Point2d((double)(fenJinSpacing / 2), 0);
                    for (int i = 0; i < mm; i++)
                    {
                        var vtmp1 = new Grand.Line2d(Grand.Vector2d.YAxis, pp).IntersectPoint(new Grand.Line2d(v1[0], p3[0]));
                        var vtmp2 = new Grand.Line2d(Grand.Vector2d.YAxis, pp).IntersectPoint(new Grand.Line2d(v1[1], p3[2]));
                        if (vtmp2.Y >= p3[3].Y)
                        {
                            vtmp2.Y = p3[3].Y;
                            Grand.Overt.ArrayLastAdd(ref Jins_6, new Grand.SegmentLine2d(vtmp1, vtmp2));
                        }
                        else
                        {
                            ls.Add(new Grand.SegmentLine2d(vtmp1, vtmp2));
                        }
                        pp.X = pp.X + fenJinSpacing;
                    }
                    if (ls.Count > 0) { Jins_4 = ls.ToArray(); }//////////////
                }
            }//end

            /// <summary>
            /// 找到钢筋的位置
            /// </summary>
            /// <param name="limit"></param>
            /// <returns></returns>
            System.Collections.Generic.List<double> FindBarPositions(ushort limit, int num, int SC, double y, bool doubl)
            {
                // Returns main-bar Y levels in ascending order. Edge mode starts at y and steps by
                // SC for up to num levels, stopping once the next level would pass the top
                // center's Y. Center mode starts at the lower centers' Y: an odd num puts one
                // level there, an even num starts half a spacing off, and num / 2 levels go each
                // way.
                var list = new System.Collections.Generic.List<double>();
                if (doubl)
                {
                    int ys = num % 2; int jj = num / 2;
                    double yyyy = Points_1[0].Y;
                    if (ys > 0)
                    {
                        list.Add(yyyy);
                        yyyy -= SC;
                    }
                    else
                    {
                        yyyy -= SC * 0.5;
                    }

                    // Downward levels stop at limit, and a remainder under half a spacing gets one
                    // bar exactly at limit. Example: num 9 and SC 200 from 500 give 500, 300 and
                    // 100; -100 then falls 150 short, i.e. 0.75 spacing, so nothing more is added.
                    for (int i = 0; i < jj; i++)
                    {
                        if (yyyy < limit)
                        {
                            var cc = limit - yyyy;
                            if (cc / SC < 0.5)
                            {
                                list.Add(limit);
                            }
                            break;
                        }
                        list.Add(yyyy);
                        yyyy -= SC;
                    }
                    // Reversal puts the downward levels, collected top-down, in ascending order
                    // before the upward ones are appended. Example: num 5, SC 150 and centers at
                    // 500 give 200, 350, 500, 650, 800.
                    list.Reverse();

                    yyyy = Points_1[0].Y + (ys > 0 ? SC : SC * 0.5);
                    for (int i = 0; i < jj; i++)
                    {
                        // Upward levels stop above the top center's Y.
                        if (yyyy > Points_1[2].Y) break;
                        list.Add(yyyy);
                        yyyy += SC;
                    }
                    //////////
                }
                else
                {
                    // Example: y 50, num 4 and SC 150 give 50, 200, 350, 500.
                    double yyyy = y;
                    for (int i = 0; i < num; i++)
                    {
                        list.Add(yyyy);
                        yyyy += SC;
                        if (yyyy > Points_1[2].Y) break;
                    }
                }
                return list;
            }
        }///

        /// <summary>
        /// Turns the cached bars into material rows, one Start/End pair per row, reading mData as
        /// left by Draw or the last edit. Lengths are rounded to the nearest 10: 2637 becomes
        /// 263.7, then 264, then 2640. JSL carries the member count SL, doubled for some one-sided
        /// families.
        /// </summary>
        public List<object> WriteSheet()
        {
            var bof = new Grand.BookOutputF();
            bof.Name = mName + (SL > 1 ? "共计数量" + SL + "套" : "");
            // The hook count and the two length texts come from mEnd, or are 0 and empty text
            // without a hook; they go to every main-bar row.
            int tal = mEnd == null ? 0 : mEnd.GetNumber();
            string tex_1 = mEnd == null ? "" : mEnd.GetLens(false),
                tex_2 = mEnd == null ? "" : mEnd.GetLens(true);
            if (mData.Jins_1 != null)
            {
                // Leading main bars with the same rounded length form one row with count j, the
                // index of the first bar that differs; each later bar gets its own row with count
                // 1.
                double len = Math.Round((mData.Jins_1[0].EndPoint.X - mData.Jins_1[0].StartPoint.X) / 10);
                int j;
                for (j = 1; j < mData.Jins_1.Length; j++)
                {
                    double len22 = Math.Round((mData.Jins_1[j].EndPoint.X - mData.Jins_1[j].StartPoint.X) / 10);
                    if (len != len22) break;
                }

                bof.Start();
                bof.SetLwg(tal, tex_1);
                bof.SetRwg(tal, tex_2);
                bof.AddLength((int)len * 10);
                bof.SetJBZJ((int)mCheck.JB.ToByte(), mCheck.ZJ);
                bof.SL = j;
                bof.JSL = SL;
                bof.BeiZhu = "钢筋笼内箍筋直径" + (j == 1 ? "S" : "S" + j) + "间距" + mCheck.JJ;
                bof.End();

                for (; j < mData.Jins_1.Length; j++)
                {
                    bof.Start();
                    bof.SetLwg(tal, tex_1);
                    bof.SetRwg(tal, tex_2);
                    len = (int)Math.Round((mData.Jins_1[j].EndPoint.X - mData.Jins_1[j].StartPoint.X) / 10);
                    bof.AddLength((int)len * 10);
                    bof.SetJBZJ((int)mCheck.JB.ToByte(), mCheck.ZJ);
                    bof.SL = 1;
                    bof.JSL = SL;
                    bof.BeiZhu = "钢筋笼内箍筋直径S" + (j + 1) + "箍筋间距" + mCheck.JJ;
                    bof.End();
                }
            }/////////////
            if (mData.Jins_2 != null)
            {
                // Each sloped bar is one row of count 2, covering the bar and its mirror.
                for (int j = 0; j < mData.Jins_2.Length; j++)
                {
                    double len = (mData.Jins_2[j].EndPoint - mData.Jins_2[j].StartPoint).Length();
                    len = Math.Round(len / 10);
                    bof.Start();
                    bof.SetLwg(tal, tex_1);
                    bof.SetRwg(tal, tex_2);
                    bof.AddLength((int)len * 10);
                    bof.SetJBZJ((int)mCheck.JB.ToByte(), mCheck.ZJ);
                    bof.SL = 2;
                    bof.JSL = SL;
                    bof.BeiZhu = "靠近Y轴的箍筋直径" + (j + 1) + "箍筋间距" + mCheck.JJ;
                    bof.End();
                }
            }///////////////////////////////////

            // Distribution rows need both Jins_3 and Jins_4, and take their grade and diameter
            // from the distribution spec rather than the check spec.
            if (mData.Jins_3 != null && mData.Jins_4 != null)
            {
                if (mFen == 分布筋方式.轴向)
                {
                    bof.Start();
                    double len = Math.Round((mData.Jins_3[0].EndPoint.Y - mData.Jins_3[0].StartPoint.Y) / 10);
                    bof.AddLength((int)len * 10);
                    bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                    // Vertical bars plus twice the cross bars, matching Draw's mirroring of
                    // Jins_4, in one row at the first vertical bar's length.
                    bof.SL = mData.Jins_3.Length + mData.Jins_4.Length * 2;
                    bof.JSL = SL;
                    bof.BeiZhu = "纵筋直径间距：" + mDistribution.Value.JJ;
                    bof.End();
                }////
                else if (mFen == 分布筋方式.三向满布)
                {
                    if (mData.Jins_5 != null)
                    {
                        bof.Start();
                        double len = Math.Round(mData.Jins_5[0].Length() / 10);
                        bof.AddLength((int)len * 10);
                        bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                        bof.SL = mData.Jins_5.Length;
                        bof.JSL = SL;
                        bof.BeiZhu = "联系筋直径间距：" + mDistribution.Value.JJ;
                        bof.End();
                    }
                    //------------
                    bof.Start();
                    // Families whose bars vary in length pass their first and last lengths to
                    // AddLength.
                    double len1 = Math.Round(mData.Jins_3[0].Length() / 10);
                    double len2 = Math.Round(mData.Jins_3.Last().Length() / 10);
                    bof.AddLength((int)len1 * 10, (int)len2 * 10);
                    bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                    bof.SL = mData.Jins_3.Length;
                    bof.JSL = SL;
                    bof.BeiZhu = "联系筋U形筋直径间距：" + mDistribution.Value.JJ;
                    bof.End();
                    //------------
                    if (mData.Jins_6 != null)
                    {
                        bof.Start();
                        len1 = Math.Round(mData.Jins_6[0].Length() / 10);
                        len2 = Math.Round(mData.Jins_6.Last().Length() / 10);
                        bof.AddLength((int)len1 * 10, (int)len2 * 10);
                        bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                        bof.SL = mData.Jins_6.Length;
                        bof.JSL = SL * 2;
                        bof.BeiZhu = "联系筋Z形筋直径间距：" + mDistribution.Value.JJ;
                        bof.End();
                    }
                    //------------
                    bof.Start();
                    len1 = Math.Round(mData.Jins_4[0].Length() / 10);
                    len2 = Math.Round(mData.Jins_4.Last().Length() / 10);
                    bof.AddLength((int)len1 * 10, (int)len2 * 10);
                    bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                    bof.SL = mData.Jins_4.Length;
                    bof.JSL = SL * 2;
                    bof.BeiZhu = "联系筋下方U形筋直径间距：" + mDistribution.Value.JJ;
                    bof.End();
                }/////////////////
                else if (mFen == 分布筋方式.双向满布)
                {
                    if (mData.Jins_5 != null)
                    {
                        bof.Start();
                        double len = Math.Round(mData.Jins_5[0].Length() / 10);
                        bof.AddLength((int)len * 10);
                        bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                        bof.SL = mData.Jins_5.Length;
                        bof.JSL = SL;
                        bof.BeiZhu = "联系筋直径间距：" + mDistribution.Value.JJ;
                        bof.End();
                    }
                    //------------
                    bof.Start();
                    double len1 = Math.Round(mData.Jins_3[0].Length() / 10);
                    double len2 = Math.Round(mData.Jins_3.Last().Length() / 10);
                    bof.AddLength((int)len1 * 10, (int)len2 * 10);
                    bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                    bof.SL = mData.Jins_3.Length;
                    bof.JSL = SL;
                    bof.BeiZhu = "联系筋U形筋直径间距：" + mDistribution.Value.JJ;
                    bof.End();
                    //-----------
                    if (mData.Jins_6 != null)
                    {
                        bof.Start();
                        len1 = Math.Round(mData.Jins_6[0].Length() / 10);
                        len2 = Math.Round(mData.Jins_6.Last().Length() / 10);
                        bof.AddLength((int)len1 * 10, (int)len2 * 10);
                        bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                        bof.SL = mData.Jins_6.Length * 2;
                        bof.JSL = SL;
                        bof.BeiZhu = "联系筋Z形筋直径间距：" + mDistribution.Value.JJ;
                        bof.End();
                    }
                    //-----------
                    bof.Start();
                    len1 = Math.Round(mData.Jins_4[0].Length() / 10);
                    len2 = Math.Round(mData.Jins_4.Last().Length() / 10);
                    bof.AddLength((int)len1 * 10, (int)len2 * 10);
                    bof.SetJBZJ(mDistribution.Value.JB, mDistribution.Value.ZJ);
                    bof.SL = mData.Jins_4.Length;
                    bof.JSL = SL * 2;
                    bof.BeiZhu = "联系筋U形筋直径间距：" + mDistribution.Value.JJ;
                    bof.End();
                }//////////
            }///

            return bof.ToList();
        }///

        #endregion

        #region public

        /// <summary>
        /// Creates an entity with default sizes and lets the user pick its insertion point with a
        /// jig preview. It adds the entity between StartRecord and EndRecord; a prompt status other
        /// than OK leaves the drawing unchanged.
        /// </summary>
        public static void __DrawEquilateral_C(Snow.Editor editor)
        {
            var entity = new Equilateral_C();
            var result = editor.GetPoint("请指定图形插入点", new Snow.PlaceEntityJig(entity));
            if (result.Status != Snow.PromptStatus.OK) return;
            entity.Point = result.Value.To2d();
            editor.StartRecord();
            editor.AddEntity(entity, true);
            editor.EndRecord();
        }//----

        #endregion
    }
}
