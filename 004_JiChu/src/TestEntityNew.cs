/*
 * Combines several SolidData pieces into one drawable entity and lays out GangJinLine bars over
 * it. The constructor stores the pieces in datas and nudges nearly touching SolidKen boxes into
 * line. GetSolid chains SolidKernel boolean operations over the pieces' prisms, and GetFaces turns
 * that result (or a single prism) into point loops cached in mFaces. Draw, Draw3D, Bound and
 * GetBound rebuild that cache only when it is null or empty, and Transform, CreatedEvent and
 * ReadFiele refresh it. For bars, BuZhiGangJinB builds offset models of the pieces, merges their
 * faces and classifies each face with JFace. It then turns rays into bar lines and moves them by
 * the entity's placement; the nested Gline and LowPointFinder types are helpers for segment and
 * point work.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace JiChu
{
    /// <summary>
    /// Entity made of one or more SolidData pieces drawn in a local frame, placed at mPointRotate
    /// and turned by mAngRotate about Z; piece coordinates themselves are never moved by Transform.
    /// </summary>
    public class TestEntityNew : BaseFrame
    {
        /// <summary>
        /// Ordered pieces; index 0 supplies the entity's placement and is the base of the boolean
        /// chain in GetSolid, and the indices also line up with the model lists built in
        /// BuZhiGangJinB.
        /// </summary>
        protected SolidData[] datas;

        /// <summary>
        /// Drawn under the shape by Draw and replaced by ReceiveInput when the data index is 1.
        /// </summary>
        public string mName;
        /// <summary>
        /// Passed as the PingZhi argument of BuZhiGangJinB when Draw3D lays out bars.
        /// </summary>
        public short mPingZhi;
        /// <summary>
        /// Draw3D lays out and draws bars only while this is non-zero; it is also passed as the
        /// first spacing argument, which GetGangJinLines overwrites with each piece's own spacing.
        /// </summary>
        public short mJJ1;
        public short mJJ2;
        /// <summary>
        /// Offset passed to BuZhiGangJinB, which hands it to each piece's GetBaoHuModel (negated
        /// for SolidPolygon pieces).
        /// </summary>
        public short mBaoHu;
        /// <summary>
        /// Read by BuildGangJinLines from the field itself rather than from a parameter, and stored
        /// before mBaoHu in the file.
        /// </summary>
        public short BanHou;

        /// <summary>
        /// These four values are only saved and loaded here; the bar code reads the per-piece
        /// fields of the same name instead.
        /// </summary>
        public short mShuiPingZhe;
        public short mShuiPingZhe2;
        public short mShuiPingZhe3;
        public short mShuiPingZhe4;

        /// <summary>
        /// Forwarded to every GetJinLinesB call when face rays are generated.
        /// </summary>
        public int QiBuJu;

        /// <summary>
        /// Written at the end of the file and read back only when the stored version is above 0;
        /// forwarded to the ray generation.
        /// </summary>
        public bool fProjection;
        /// <summary>
        /// Cached face loops in local coordinates, before the translate and rotate applied in Draw
        /// and Draw3D; null or empty means it must be rebuilt.
        /// </summary>
        public List<Point3d[]> mFaces;

        /// <summary>
        /// Leaves datas null, so GetFaces, Bound and drawing need ReadFiele or another path to fill
        /// datas first.
        /// </summary>
        public TestEntityNew()
        {
            fProjection = false;
            mFaces = null;
        }

        /// <summary>
        /// Accepts pieces in order and compares each with those already accepted; the first earlier
        /// SolidKen it overlaps or nearly touches moves the current SolidKen by one axis so their
        /// edges line up. Requires at least one piece, since the placement is read from the first.
        /// </summary>
        public TestEntityNew(IList<SolidData> sds)
        {
            fProjection = false;
            mFaces = null;
            // Accepted pieces; every piece is added whether or not it was moved.
            List<SolidData> l = new List<SolidData>();

            for (int i = 0; i < sds.Count; i++)
            {
                for (int k = 0; k < l.Count; k++)
                {
                    Bound2d b1 = sds[i].mBound;
                    Bound2d b2 = l[k].mBound;
                    // Boxes further than 5 units apart on either axis are left alone; for example
                    // b1.X2 = 90 and b2.X1 = 100 gives -10 < -5, so no snapping is tried.
                    if (b1.X2 - b2.X1 < -5 ||
                        b1.X1 - b2.X2 > 5 ||
                        b1.Y2 - b2.Y1 < -5 ||
                        b1.Y1 - b2.Y2 > 5)
                    { }
                    else if (sds[i] is SolidKen && l[k] is SolidKen)
                    {
                        SolidKen s1 = (SolidKen)sds[i];
                        SolidKen s2 = (SolidKen)l[k];
                        // Eight edge-to-edge gaps: each X edge of the current box against each X
                        // edge of the earlier one, then the same for Y.
                        double v1 = b1.X1 - b2.X1;
                        double v2 = b1.X2 - b2.X1;
                        double v3 = b1.X1 - b2.X2;
                        double v4 = b1.X2 - b2.X2;
                        double v5 = b1.Y1 - b2.Y1;
                        double v6 = b1.Y2 - b2.Y1;
                        double v7 = b1.Y1 - b2.Y2;
                        double v8 = b1.Y2 - b2.Y2;
                        // Only the first gap under 5 in this order is closed; for example b1.X1 =
                        // 103 against b2.X1 = 100 gives v1 = 3 and moves the piece 3 units in
                        // negative X so both left edges sit at 100.
                        if (Math.Abs(v1) < 5) s1.mPoint -= Vector3d.XAxis * v1;
                        else if (Math.Abs(v2) < 5) s1.mPoint -= Vector3d.XAxis * v2;
                        else if (Math.Abs(v3) < 5) s1.mPoint -= Vector3d.XAxis * v3;
                        else if (Math.Abs(v4) < 5) s1.mPoint -= Vector3d.XAxis * v4;
                        else if (Math.Abs(v5) < 5) s1.mPoint -= Vector3d.YAxis * v5;
                        else if (Math.Abs(v6) < 5) s1.mPoint -= Vector3d.YAxis * v6;
                        else if (Math.Abs(v7) < 5) s1.mPoint -= Vector3d.YAxis * v7;
                        else if (Math.Abs(v8) < 5) s1.mPoint -= Vector3d.YAxis * v8;
                        // Writes the moved piece back into the caller's list, so AddData's list
                        // holds the snapped piece too.
                        sds[i] = s1;
                        // Stops after the first matching earlier piece, so a piece is moved at
                        // most once.
                        break;
                    }
                }
                l.Add(sds[i]);
            }
            this.datas = l.ToArray();
            // The entity's placement point and angle are copied from the first piece.
            this.mPointRotate = datas[0].mPointRotate;
            this.mAngRotate = datas[0].mAngRotate;
        }

        /// <summary>
        /// For every non-clip piece, evaluates the two expression strings once per bar group: the X
        /// bars' ZJ1 and ZJ2 and the Y bars' ZJ1 and ZJ2. Each call gets a label string and the
        /// bar's value, and the four results go into the piece's mMaoGu fields and mShuiPingZhe
        /// fields.
        /// </summary>
        public void SetMaoGuData(string sMaoGu, string sShuiPing)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                // Clip pieces keep whatever values they already had.
                if (datas[i] is SolidClip) continue;
                JB_2ZJ_JJ jinBianXZhuJin = datas[i].mXJin;
                JB_2ZJ_JJ jinBianYZhuJin = datas[i].mYJin;
                int mGu1, mGu2, mGu3, mGu4;
                mGu1 = mGu2 = mGu3 = mGu4 = 0;
                // The result of Exp.Eval is cast to int, so a non-integral result is truncated and
                // a non-numeric one throws.
                mGu1 = (int)Exp.Eval(sMaoGu, false,
                    new object[] { UIStrings.F("主矛", 554), jinBianXZhuJin.ZJ1.ToInt32() });
                mGu2 = (int)Exp.Eval(sMaoGu, false,
                    new object[] { UIStrings.F("次矛", 553), jinBianXZhuJin.ZJ2.ToInt32() });
                mGu3 = (int)Exp.Eval(sMaoGu, false,
                    new object[] { UIStrings.F("主矛", 554), jinBianYZhuJin.ZJ1.ToInt32() });
                mGu4 = (int)Exp.Eval(sMaoGu, false,
                    new object[] { UIStrings.F("次矛", 553), jinBianYZhuJin.ZJ2.ToInt32() });

                datas[i].mMaoGu = mGu1;
                datas[i].mMaoGu2 = mGu2;
                datas[i].mMaoGu3 = mGu3;
                datas[i].mMaoGu4 = mGu4;

                int shuiping1, shuiping2, shuiping3, shuiping4;
                shuiping1 = shuiping2 = shuiping3 = shuiping4 = 0;
                shuiping1 = (int)Exp.Eval(sShuiPing, false,
                    new object[] { UIStrings.F("主", 554), jinBianXZhuJin.ZJ1.ToInt32() });
                shuiping2 = (int)Exp.Eval(sShuiPing, false,
                    new object[] { UIStrings.F("次", 555), jinBianXZhuJin.ZJ2.ToInt32() });
                shuiping3 = (int)Exp.Eval(sShuiPing, false,
                    new object[] { UIStrings.F("主", 554), jinBianYZhuJin.ZJ1.ToInt32() });
                shuiping4 = (int)Exp.Eval(sShuiPing, false,
                    new object[] { UIStrings.F("次", 555), jinBianYZhuJin.ZJ2.ToInt32() });

                // Narrowed to short to fit the piece fields; values outside the short range wrap.
                datas[i].mShuiPingZhe = (short)shuiping1;
                datas[i].mShuiPingZhe2 = (short)shuiping2;
                datas[i].mShuiPingZhe3 = (short)shuiping3;
                datas[i].mShuiPingZhe4 = (short)shuiping4;
            }
        }

        /// <summary>
        /// Draws the cached loops inside a pushed frame that first moves to mPointRotate and then
        /// turns by mAngRotate, so loops stay in piece coordinates.
        /// </summary>
        public override void Draw(Geometry g)
        {
            // Rebuilds the cache only when missing or empty.
            if (mFaces == null || mFaces.Count == 0)
                 mFaces = GetFaces();
            g.PushMatrix();
            g.Translated(mPointRotate.To3d());
            g.Rotated(Vector3d.ZAxis, this.mAngRotate);
            for (int i = 0; i < mFaces.Count; i++)
            {
                g.DrawPolyline(mFaces[i], true);
            }

            // ReceiveInput treats data index 1 as the name, the same number given to EditText
            // here.
            g.EditText(1);
            // The label is centred under the shape: the midpoint of the local bound's X range, 200
            // units below its lowest Y, drawn 200 high.
            Point2d pt = new Point2d((Bound.X1 + Bound.X2) / 2, Bound.Y1);
            pt -= Vector2d.YAxis * 200;
            g.DrawString(mName, pt.To3d(), 200, 0, 0.7);

            g.PopMatrix();
        }

        public override void CreatedEvent()
        {
             // Fills the face cache as soon as the entity is created.
             mFaces = GetFaces();
        }

        /// <summary>
        /// Only the placement changes: the point is mapped by m, and the angle is mapped by
        /// carrying a direction vector of that angle through m and reading its angle back. The
        /// pieces stay put, and the faces are rebuilt from them.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            Point2d oldptr = mPointRotate;
            mPointRotate = m * mPointRotate;

            Vector2d vrt = new Vector2d(this.mAngRotate);
            vrt = m * vrt;
            mAngRotate = vrt.Angle();

            mFaces = GetFaces();
        }

        public List<SolidData> GetDatas()
        {
            // Returns a new list, so adding or removing items does not change datas, though the
            // pieces themselves are shared.
            return datas.ToList();
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="data">需要添加的数据</param>
        /// <returns>返回是否添加，或者是否改变形状</returns>
        public bool AddData(SolidData data)
        {
            // Builds a trial entity from the current pieces plus the new one, which also runs the
            // snapping, then compares the trial faces with the current ones. datas takes the new
            // list when the trial yields no faces, when counts or loop lengths differ, or when any
            // vertex moves more than 1 unit on an axis; otherwise nothing changes and false is
            // returned.
            List<SolidData> l = datas.ToList();
            l.Add(data);
            TestEntityNew t = new TestEntityNew(l);

            List<Point3d[]> pts1, pts2;

            pts1 = this.GetFaces();
            pts2 = t.GetFaces();

            // A trial with no faces is accepted at once without comparing.
            if (pts2.Count == 0)
            {
                datas = l.ToArray();
                return true;
            }

            bool update = false;
            if (pts1.Count != pts2.Count) update = true;
            for (int i = 0; i < pts1.Count; i++)
            {
                if (pts1[i].Length != pts2[i].Length)
                {
                    update = true;
                    break;
                }
                for (int j = 0; j < pts1[i].Length; j++)
                {
                    // Tolerance of 1 unit per axis; for example a vertex moving from X = 1000 to
                    // 1000.8 is treated as unchanged, and a move to 1001.5 is a change.
                    if (Math.Abs(pts1[i][j].X - pts2[i][j].X) > 1 ||
                        Math.Abs(pts1[i][j].Y - pts2[i][j].Y) > 1 ||
                        Math.Abs(pts1[i][j].Z - pts2[i][j].Z) > 1)
                    {
                        update = true;
                        datas = l.ToArray();
                        return true;
                    }
                }
            }

            // Reached when counts or a loop length differed, or when nothing changed and update is
            // still false.
            if (update) datas = l.ToArray();

            return update;

        }

        /// <summary>
        /// File layout, which ReadFiele must mirror: base data, version 2, piece count, then per
        /// piece a type tag and its own data. After the pieces come the name in UTF-8, five Int16
        /// values, the four mShuiPingZhe values, QiBuJu as Int32 and fProjection.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteUInt16(2);
            f.WriteUInt16((ushort)datas.Length);
            for (int i = 0; i < datas.Length; i++)
            {
                // Tags 0, 1 and 2 mark SolidKen, SolidPolygon and SolidClip; ReadFiele creates the
                // piece type from this byte before reading it.
                if (datas[i] is SolidKen) f.WriteByte(0);
                else if (datas[i] is SolidPolygon) f.WriteByte(1);
                else if (datas[i] is SolidClip) f.WriteByte(2);
                datas[i].WriteFile(f);
            }
            f.WriteText(this.mName, Encoding.UTF8);

            f.WriteInt16(mPingZhi);
            f.WriteInt16(mJJ1);
            f.WriteInt16(mJJ2);
            // BanHou is stored before mBaoHu, and ReadFiele reads them in that order.
            f.WriteInt16(BanHou);
            f.WriteInt16(this.mBaoHu);

            f.WriteInt16(mShuiPingZhe);
            f.WriteInt16(mShuiPingZhe2);
            f.WriteInt16(mShuiPingZhe3);
            f.WriteInt16(mShuiPingZhe4);

            f.WriteInt32(this.QiBuJu);
            f.WriteBool(fProjection);
        }

        /// <summary>
        /// Reads the layout written by WriteFiele. Version 0 and 1 names use Encoding.Default and
        /// later ones UTF-8; fProjection is read only from version 1 on, otherwise the current
        /// value stays. The face cache is rebuilt at the end.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            int ver = f.ReadUInt16();
            int count = f.ReadUInt16();
            // The piece array is replaced, so no earlier pieces survive a load.
            datas = new SolidData[count];
            for (int i = 0; i < count; i++)
            {
                byte b = f.ReadByte();
                if (b == 0) datas[i] = new SolidKen();
                else if (b == 1) datas[i] = new SolidPolygon();
                else if (b == 2) datas[i] = new SolidClip();
                datas[i].ReadFile(f);
            }
            mName = f.ReadText(ver > 1 ? Encoding.UTF8 : Encoding.Default);
          
            mPingZhi = f.ReadInt16();
            mJJ1 = f.ReadInt16();
            mJJ2 = f.ReadInt16();
            BanHou = f.ReadInt16();
            mBaoHu = f.ReadInt16();
            mShuiPingZhe = f.ReadInt16();
            mShuiPingZhe2 = f.ReadInt16();
            mShuiPingZhe3 = f.ReadInt16();
            mShuiPingZhe4 = f.ReadInt16();
            QiBuJu = f.ReadInt32();
            if(ver > 0) fProjection = f.ReadBool();

            // Rebuilds the face cache from the loaded pieces.
            mFaces = GetFaces();
        }

        public override bool ReceiveInput(string txt, object data)
        {
            // The data object must be a boxed int, or the cast throws; any index returns true.
            int index = (int)data;
            if (index == 1)
            {
                mName = txt;
            }
            return true;
        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // Shows this entity alone in a modal 3D view and waits for it to close.
            List<Entity> es = new List<Entity>();
            es.Add(new Base3DDraw(this));
            Base3DForm frm = new Base3DForm(es);
            frm.ShowDialog();
            return true;
        }

        /// <summary>
        /// Adds a separate entity to es for each SolidKen and SolidPolygon piece and returns true
        /// for any content; SolidClip pieces add nothing.
        /// </summary>
        public override bool Explode(List<Entity> es)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                if (datas[i] is SolidKen)
                {
                    // Uses SolidKen's explicit conversion to Frustum, then copies the piece's
                    // placement and bar settings onto it.
                    Frustum f = (Frustum)(SolidKen)datas[i];
                    f.mPointRotate = ((SolidKen)datas[i]).mPointRo;
                    f.mAngRotate = ((SolidKen)datas[i]).mAngRo;
                    f.mXJin = ((SolidKen)datas[i]).mXJin;
                    f.mYJin = ((SolidKen)datas[i]).mYJin;
                    f.vJin = ((SolidKen)datas[i]).vJ;
                    es.Add(f);
                }
                else if (datas[i] is SolidPolygon)
                {
                    SolidPolygon sp = (SolidPolygon)datas[i];
                    // The polygon height is truncated to int when the frame is built.
                    PolygonFrame pf = new PolygonFrame(sp.mPts, sp.mZxis, (int)sp.mHeight, sp.mOff, 0);
                    pf.mPointRotate = sp.mPointRo;
                    pf.mAngRotate = sp.mAngRo;
                    pf.mXJin = sp.mXJin;
                    pf.mYJin = sp.mYJin;
                    pf.vJin = sp.vJ;
                    es.Add(pf);
                }
            }
            return true;
        }

        /// <summary>
        /// Folds all pieces into one solid: piece 0's prism is the start, and each later piece's
        /// prism is joined when its Opr is 1 (mode 0) or subtracted when it is 2 (mode 1). The last
        /// operation's result handle is returned directly. For three pieces, step 1 makes a result
        /// that is copied into otherSolid, and step 2 works on that copy and returns its result.
        /// </summary>
        IntPtr GetSolid()
        {
            Point3d[] tops = datas[0].GetTops();
            Point3d[] bots = datas[0].GetBots();

            // Each prism is built from the piece's top and bottom rings, using the top ring's
            // point count.
            IntPtr solid = SolidKernel.CreateSolid(tops, bots, tops.Length);

            IntPtr otherSolid = solid;

            for (int i = 1; i < datas.Length; i++)
            {
                // Stays zero when Opr is neither 1 nor 2.
                IntPtr op = IntPtr.Zero;

                Point3d[] tops2 = datas[i].GetTops();
                Point3d[] bots2 = datas[i].GetBots();
                IntPtr solid2 = SolidKernel.CreateSolid(tops2, bots2, tops2.Length);

                //并:
                if (datas[i].Opr == 1) op = SolidKernel.BooleanOp(otherSolid, solid2, 0);
                //差:
                else if (datas[i].Opr == 2) op = SolidKernel.BooleanOp(otherSolid, solid2, 1);
                if (otherSolid != solid) SolidKernel.ReleaseSolid(otherSolid); // a copy made below on the step before

                if (i == datas.Length - 1)
                {
                    SolidKernel.ReleaseSolid(solid);
                    SolidKernel.ReleaseSolid(solid2);
                    return op;
                }

                // The next step works on a solid copied from this result, after which the result
                // and the piece's prism are released.
                otherSolid = SolidKernel.CreateFromResult(op);
                SolidKernel.ReleaseSolid(solid2);
                SolidKernel.ReleaseResult(op);
            }
            SolidKernel.ReleaseSolid(solid);

            return otherSolid;
        }

        /// <summary>
        /// Local 2D bound of the cached faces, ignoring Z; reading it also fills mFaces when
        /// missing.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Bound2d Bound
        {
            get
            {
                Bound2d b = Bound2d.Infinity;
                if (mFaces == null || mFaces.Count == 0) mFaces = GetFaces();
                for (int i = 0; i < mFaces.Count; i++)
                {
                    Point3d[] pts = mFaces[i];
                    for (int j = 0; j < pts.Length; j++)
                    {
                        b.Add(pts[j].To2d());
                    }
                }
                return b;
            }
        }

        public Bound2d GetBound()
        {
            // Same computation as Bound: starts from Bound2d.Infinity and adds each face point
            // projected to 2D.
            Bound2d b = Bound2d.Infinity;
            if (mFaces == null || mFaces.Count == 0) mFaces = GetFaces();
            for (int i = 0; i < mFaces.Count; i++)
            {
                Point3d[] pts = mFaces[i];
                for (int j = 0; j < pts.Length; j++)
                {
                    b.Add(pts[j].To2d());
                }
            }
            return b;
        }

        /// <summary>
        /// Returns the lowest and highest Z of freshly built faces, each widened by 100 and
        /// truncated to int; for Z from -600 to 0 the result is [-700, 100]. Needs at least one
        /// face with one point.
        /// </summary>
        public int[] GetMinMax()
        {
            int[] arr = new int[2];
            List<Point3d[]> pts = GetFaces();
            double max = pts[0][0].Z;
            double min = max;
            for (int i = 0; i < pts.Count; i++)
            {
                Point3d[] p = pts[i];
                for (int j = 0; j < p.Length; j++)
                {
                    if (p[j].Z > max) max = p[j].Z;
                    if (p[j].Z < min) min = p[j].Z;
                }
            }
            max += 100;
            min -= 100;
            arr[0] = (int)min;
            arr[1] = (int)max;
            return arr;
        }

        /// <summary>
        /// 获取面
        /// </summary>
        /// <returns></returns>
        public List<Point3d[]> GetFaces2()
        {
            // Reads the combined solid through AddSolid, giving one array per loop of each face,
            // so a face with a hole produces two arrays.
            IntPtr solid = GetSolid();
            List<Point3d[]> pts = new List<Point3d[]>();
            int count = AddSolid.GetFaceCount(solid);
            for (int i = 0; i < count; i++)
            {
                IntPtr face = AddSolid.GetFace(solid, i);
                int loopCount = AddSolid.GetLoopCount(face);
                for (int j = 0; j < loopCount; j++)
                {
                    IntPtr lp = AddSolid.GetLoop(face, j);
                    int pc = AddSolid.GetPointCount(lp);
                    Point3d[] p = new Point3d[pc];
                    for (int k = 0; k < pc; k++)
                    {
                        AddSolid.GetLoopPoint(lp, k, ref p[k].X, ref p[k].Y, ref p[k].Z);
                    }
                    pts.Add(p);
                }
            }

            AddSolid.ReleaseSolid(solid);
            return pts;
        }

        public List<Point3d[]> GetFaces()
        {
            // One piece needs no boolean work: each top-ring edge i to i+1 (the last wraps to 0)
            // becomes a quad from bottom ring to top ring, and the rings themselves follow. Four
            // top points give four side quads plus top and bottom, six arrays in all. The bottom
            // ring must have at least as many points as the top.
            List<Point3d[]> faces = new List<Point3d[]>();
            if (datas.Length == 1)
            {
                Point3d[] pt1 = datas[0].GetTops();
                Point3d[] pt2 = datas[0].GetBots();
                for (int i = 0; i < pt1.Length; i++)
                {
                    Point3d[] p = new Point3d[4];
                    int nj = i == pt1.Length - 1 ? 0 : i + 1;
                    p[0] = pt2[i];
                    p[1] = pt2[nj];
                    p[2] = pt1[nj];
                    p[3] = pt1[i];
                    faces.Add(p);
                }
                faces.Add(pt1);
                faces.Add(pt2);
                return faces;
            }
            // With two or more pieces the faces come from the boolean result, each listed by
            // vertex index.
            IntPtr solid = GetSolid();

            // A zero handle yields an empty list.
            if (solid == IntPtr.Zero)
            {
                SolidKernel.ReleaseResult(solid);
                return faces;
            }
            IntPtr psolid = solid;
            int count = SolidKernel.GetVertexCount(psolid);
            int faceNum = SolidKernel.GetFaceCount(psolid);
            for (int i = 0; i < faceNum; i++)
            {
                int vertNum = SolidKernel.GetFaceVertexCount(psolid, i);
                Point3d[] p = new Point3d[vertNum];
                for (int j = 0; j < vertNum; j++)
                {
                    int vert = SolidKernel.GetFaceVertex(psolid, i, j);
                    SolidKernel.GetVertex(psolid, vert, ref p[j].X, ref p[j].Y, ref p[j].Z);
                }
                faces.Add(p);
            }
            SolidKernel.ReleaseResult(solid);
            return faces;
        }

        /// <summary>
        /// Draws the cached faces in the local frame; when mJJ1 is non-zero, bars are laid out
        /// again on every call and drawn after the frame is popped, because SetRotate has already
        /// moved them to their placed positions.
        /// </summary>
        public override void Draw3D(Geometry g)
        {
            if (mFaces == null || mFaces.Count == 0) mFaces = GetFaces();

            List<Point3d[]> faces = mFaces;
            g.PushMatrix();
            g.Translated(mPointRotate.To3d());
            g.Rotated(Vector3d.ZAxis, this.mAngRotate);
            for (int i = 0; i < faces.Count; i++)
            {
                g.DrawPolyline(faces[i], true);
            }
            g.PopMatrix();
            if (mJJ1 != 0)
            {
                // These lists are new and empty, so the layout below always runs.
                List<List<GangJinLine>> xJin = new List<List<GangJinLine>>();
                List<List<GangJinLine>> yJin = new List<List<GangJinLine>>();
                if (xJin.Count == 0 || yJin.Count == 0)
                {
                    // X bars follow the local X axis; BuZhiGangJinB uses its perpendicular for Y
                    // bars.
                    BuZhiGangJinB(mBaoHu, new Vector2d(1, 0), xJin, yJin,
                        mJJ1, mJJ2, mPingZhi, fProjection);
                }
                for (int i = 0; i < xJin.Count; i++)
                {
                    for (int j = 0; j < xJin[i].Count; j++)
                        xJin[i][j].Draw3D(g);
                }
                for (int i = 0; i < yJin.Count; i++)
                {
                    for (int j = 0; j < yJin[i].Count; j++)
                        yJin[i][j].Draw3D(g);
                }
            }
        }

        /// <summary>
        /// Offers the loop to each face in turn and stops at the first that accepts it; a loop no
        /// face accepts starts a new face.
        /// </summary>
        private void AddFace(Loop a, List<Face> faces)
        {
            bool fa = false;
            for (int i = 0; i < faces.Count; i++)
            {
                fa = faces[i].AddLoop(a);
                if (fa) return;
            }
            if (!fa) faces.Add(new Face(new Loop[] { a }));
        }

        /// <summary>
        /// Groups pieces by exact equality of mAngRo with each group's first piece, with no
        /// tolerance; an unmatched piece starts its own group.
        /// </summary>
        private void AddData(List<List<SolidData>> dataList, SolidData data)
        {
            bool add = false;
            for (int i = 0; i < dataList.Count; i++)
            {

                if (data.mAngRo == dataList[i][0].mAngRo)
                {
                    dataList[i].Add(data);
                    add = true;
                    break;
                }
            }
            if (!add)
            {
                List<SolidData> l = new List<SolidData>();
                l.Add(data);
                dataList.Add(l);
            }

        }

        /// <summary>
        /// Moves every point of every bar by the same translate-then-rotate order that Draw applies
        /// with PushMatrix, turning local bar points into placed ones.
        /// </summary>
        private void SetRotate(ref List<List<GangJinLine>> a)
        {
            Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(mPointRotate.X, mPointRotate.Y, 0));
            m *= Matrax3d.CreateRotate(Vector3d.ZAxis, mAngRotate);
            for (int i = 0; i < a.Count; i++)
            {
                for (int j = 0; j < a[i].Count; j++)
                {
                    for (int k = 0; k < a[i][j].mGjs.Count; k++)
                    {
                        List<Point3d> pt = a[i][j].mGjs[k].mPts;
                        for (int z = 0; z < pt.Count; z++)
                        {
                            Point3d pPt = pt[z];
                            pt[z] = m * pPt;
                        }
                        a[i][j].mGjs[k].mPts = pt;

                    }
                }
            }
        }

        /// <summary>
        /// For each group of rays, builds one GangJinLine per ray. A ray of any type other than 2
        /// gets the segments where it meets the other faces, skipping upward faces and the ray's
        /// own face; a type 2 ray is set up with SetPointVector instead. The ray's own segments are
        /// then appended.
        /// </summary>
        private void BuildGangJinLines(List<List<GJRay>> xLinesA, List<Face> faces, Vector2d vJ, int PingZhi, int BanHou,
            List<List<GangJinLine>> xJin, int xy)
        {
            for (int i = 0; i < xLinesA.Count; i++)
            {
                List<GangJinLine> gs = new List<GangJinLine>();
                List<GJRay> ra = xLinesA[i];
                for (int j = 0; j < ra.Count; j++)
                {
                    List<GJLine> lines = new List<GJLine>();
                    if (ra[j].type != 2)
                    {
                        for (int z = 0; z < faces.Count; z++)
                        {
                            // Faces whose normal is within about 2.6 degrees of straight up are
                            // not used to cut rays.
                            if (faces[z].N * Vector3d.ZAxis > 0.999) continue;
                            if (faces[z] == ra[j].mFace) continue;
                            faces[z].GetInterPoints(ra[j], faces[z].N, lines);
                        }
                    }
                    else
                        ra[j].SetPointVector(faces);
                    for (int z = 0; z < ra[j].lines.Count; z++)
                        lines.Add(ra[j].lines[z]);

                    // Only mao1 and sp1 reach the GangJinLine.
                    int mao1 = 0, mao2 = 0;
                    int sp1 = 0, sp2 = 0;

                    // Both branches read the same two fields from the ray's first segment, which
                    // must exist. When the second value is 0 every ray gets the first; otherwise
                    // even-indexed rays get the first and odd ones the second, so m1 = 300 and m2
                    // = 150 give 300, 150, 300 for rays 0, 1 and 2.
                    if (xy == 0)
                    {
                        int m2 = ra[j].lines[0].mMaoGu2;
                        int m1 = ra[j].lines[0].mMaoGu;
                        short s1 = (short)ra[j].lines[0].mShuiPingZhe;
                        short s2 = (short)ra[j].lines[0].mShuiPingZhe2;
                        if (m2 == 0)
                        {
                            mao1 = m1;
                            sp1 = s1;
                        }
                        else
                        {
                            mao1 = j % 2 == 0 ? m1 : m2;
                            sp1 = j % 2 == 0 ? s1 : s2;
                        }
                    }
                    else if (xy == 1)
                    {
                        int m2 = ra[j].lines[0].mMaoGu2;
                        int m1 = ra[j].lines[0].mMaoGu;
                        short s1 = (short)ra[j].lines[0].mShuiPingZhe;
                        short s2 = (short)ra[j].lines[0].mShuiPingZhe2;
                        if (m2 == 0)
                        {
                            mao1 = m1;
                            sp1 = s1;
                        }
                        else
                        {
                            mao1 = j % 2 == 0 ? m1 : m2;
                            sp1 = j % 2 == 0 ? s1 : s2;
                        }
                    }

                    gs.Add(new GangJinLine(lines, vJ, ra[j].type, mao1, PingZhi, BanHou, sp1, ra[j].lines[0].mJin));
                }

                xJin.Add(gs);
            }
        }

        /// <summary>
        /// Builds each piece's offset model in datas order; SolidPolygon pieces get the offset
        /// negated, and each clip piece is built twice, once for list and once for clips. Pieces of
        /// other types are left out, which would shift the indices.
        /// </summary>
        private void GetAllData(List<SolidData> list, List<SolidClip> clips, int BaoHuHei)
        {
            for (int i = 0; i < this.datas.Length; i++)
            {
                if (datas[i] is SolidKen) list.Add(((SolidKen)datas[i]).GetBaoHuModel(BaoHuHei));
                else if (datas[i] is SolidClip)
                {
                    list.Add(((SolidClip)datas[i]).GetBaoHuModel(BaoHuHei));
                    clips.Add(((SolidClip)datas[i]).GetBaoHuModel(BaoHuHei));
                }
                else if (datas[i] is SolidPolygon) list.Add(((SolidPolygon)datas[i]).GetBaoHuModel(-BaoHuHei));
            }
        }

        /// <summary>
        /// With no clip pieces this returns an empty list, which later code reads as no clipping.
        /// Otherwise it returns one combined model per entry of list: each non-clip piece together
        /// with every clip. A null is placed at clip positions so indices still match list.
        /// </summary>
        private List<SolidPlines> GetAllDataP(List<SolidData> list, List<SolidClip> clips)
        {
            List<SolidPlines> mDatas = new List<SolidPlines>();
            if (clips.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is SolidClip)
                    {
                        mDatas.Add(null);
                        continue;
                    }
                    List<SolidData> dts = new List<SolidData>();
                    dts.Add(list[i]);
                    dts.AddRange(clips);
                    SolidPlines sp = new SolidPlines(dts);
                    mDatas.Add(sp);
                }
            }

            return mDatas;
        }

        /// <summary>
        /// Records, for each merged face, every piece face it coincides with as a pair of piece
        /// index and face index. The faces are taken from the clipped models when any exist and
        /// from the plain offset models otherwise, so the pair's first number indexes both list and
        /// mDatas.
        /// </summary>
        private void GetInterData(List<JFace> jFaces, List<SolidPlines> mDatas, List<SolidData> list)
        {
            for (int i = 0; i < jFaces.Count; i++)
            {
                Face face = jFaces[i].mFace;
                if (mDatas.Count == 0)
                {
                    for (int j = 0; j < list.Count; j++)
                    {
                        List<Face> ff = list[j].mFaces;
                        for (int k = 0; k < ff.Count; k++)
                        {
                            if (face.FaceCoincide(ff[k]))
                            {
                                jFaces[i].AddNum(j, k);
                            }
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < mDatas.Count; j++)
                    {
                        if (mDatas[j] == null) continue;
                        List<Face> ff = mDatas[j].mFaces;
                        for (int k = 0; k < ff.Count; k++)
                        {
                            if (face.FaceCoincide(ff[k]))
                            {
                                jFaces[i].AddNum(j, k);
                            }
                        }
                    }
                }
            }
        }

        //布置钢筋
        public void BuZhiGangJinB(int BaoHuHei, Vector2d vJ, List<List<GangJinLine>> xJin, List<List<GangJinLine>> yJin,
            int GJJJ, int GJJJ2, int PingZhi, bool fProjection)
        {
            // Lays out bars for the whole entity. It builds offset models and clipped models,
            // merges the loops of the combined model into faces, and records which piece faces
            // make up each merged face. Each face then yields rays, the rays become GangJinLine
            // lists in xJin and yJin, and those lines are moved to the entity's placement. The
            // combined model is disposed in the finally block.
            List<SolidData> list = new List<SolidData>();
            List<SolidClip> clips = new List<SolidClip>();//所有的裁剪模型
            GetAllData(list, clips, BaoHuHei);
            List<SolidPlines> mDatas = GetAllDataP(list, clips);
            SolidPlines sps = new SolidPlines(list);
            try
            {
                List<Face> faces = new List<Face>();
                
                // Indexing sps yields loops, which AddFace merges into faces.
                for (int i = 0; i < sps.Count; i++) AddFace(sps[i], faces);

                List<JFace> jFaces = faces.Select(a => new JFace(a)).ToList();

                // After this, each JFace knows which piece faces lie on it, which IsSimple and the
                // ray code need.
                GetInterData(jFaces, mDatas, list);

                //算出哪些面是简单面
                jFaces.ForEach(p => p.isSimple = p.IsSimple(list));
                List<List<GJRay>> xLinesA = new List<List<GJRay>>();
                List<List<GJRay>> yLinesA = new List<List<GJRay>>();
                // A face uses one set of bar settings when it is simple or nearly vertical (normal
                // within about 0.06 degrees of horizontal); otherwise each contributing piece face
                // gets its own rays, cut against the others.
                jFaces.ForEach(m =>
                {
                    if (m.isSimple || Math.Abs(m.mFace.N * Vector3d.ZAxis) < 0.001)
                    { m.GetGangJinLines(xLinesA, yLinesA, list, GJJJ, GJJJ2, this.QiBuJu, fProjection); }
                    else
                    {
                        m.GetGangJinLine(list, mDatas, true, xLinesA, yLinesA, this.QiBuJu, fProjection);
                    }


                });
              

                // X bars use vJ and branch 0, Y bars use vJ turned 90 degrees and branch 1; both
                // are then moved by SetRotate.
                BuildGangJinLines(xLinesA, faces, vJ, PingZhi, BanHou, xJin, 0);
                BuildGangJinLines(yLinesA, faces, vJ.Rotate90(), PingZhi, BanHou, yJin, 1);
                SetRotate(ref xJin);
                SetRotate(ref yJin);

            }
            finally
            {
                if (sps != null) sps.Dispose();
            }

            mDatas.ForEach(p => { if (p != null) p.Dispose(); });
        }
        /// <summary>
        /// JFace判断面是否为简单面
        /// </summary>
        public class JFace
        {

            /// <summary>
            /// Merged face, its contributing piece faces as (piece index, face index) pairs, and
            /// whether one bar setting can cover it.
            /// </summary>
            public Face mFace;
            public List<Tuple<int, int>> nNum;
            public bool isSimple;

            public JFace(Face face)
            {
                isSimple = false;
                mFace = face;
                nNum = new List<Tuple<int, int>>();
            }

            public void AddNum(int i, int j)
            {
                nNum.Add(new Tuple<int, int>(i, j));
            }

            //判断算法
            public bool IsSimple(List<SolidData> datas)
            {
                // A face with zero or one contributor is simple. With more, every contributor must
                // match the first in bar direction, diameter and spacing. Direction counts as
                // matching when the absolute dot product is at least 0.999, so opposite directions
                // pass; diameter and spacing allow 0.1, so 12 and 12.05 match but 12 and 14 do
                // not.
                if (nNum.Count == 0 || nNum.Count == 1) return true;
                //方向
                Vector2d v = datas[nNum[0].Item1].vJ;
                double dia =
                    datas[nNum[0].Item1].Dia;
                double jia = //间距
                    datas[nNum[0].Item1].JianJu;
                for (int i = 1; i < nNum.Count; i++)
                {
                    Tuple<int, int> t = nNum[i];
                    //方向不相近,不是简单面
                    if (Math.Abs(v * datas[t.Item1].vJ) < 0.999) return false;
                    //直径不一样,不是简单面
                    if (Math.Abs(dia - datas[t.Item1].Dia) > 0.1) return false;
                    //间距不一样,不是简单面
                    if (Math.Abs(jia - datas[t.Item1].JianJu) > 0.1) return false;
                }

                return true;
            }

            public void GetGangJinLines(List<List<GJRay>> xLinesA, List<List<GJRay>> yLinesA, List<SolidData> list,
                int GJJJ, int GJJJ2, int QiBuJu, bool fProjection)
            {
                // Uses the first contributor's settings for the whole face and does nothing when
                // there is none. The spacing parameters are overwritten with the X and Y bar
                // spacings, so the caller's values are not used. The face type from GetFaceType,
                // which is also stored on the face, picks which direction lists receive rays and
                // with which mode.
                JFace jf = this;
                if (jf.nNum.Count == 0) return;

                Vector2d vJ = list[jf.nNum[0].Item1].vJ;

                JB_2ZJ_JJ jinbianX = list[jf.nNum[0].Item1].mXJin;
                JB_2ZJ_JJ jinbianY = list[jf.nNum[0].Item1].mYJin;
                int m1, m2, m3, m4;
                m1 = list[jf.nNum[0].Item1].mMaoGu;
                m2 = list[jf.nNum[0].Item1].mMaoGu2;
                m3 = list[jf.nNum[0].Item1].mMaoGu3;
                m4 = list[jf.nNum[0].Item1].mMaoGu4;
                short sp1, sp2, sp3, sp4;
                sp1 = list[jf.nNum[0].Item1].mShuiPingZhe;
                sp2 = list[jf.nNum[0].Item1].mShuiPingZhe2;
                sp3 = list[jf.nNum[0].Item1].mShuiPingZhe3;
                sp4 = list[jf.nNum[0].Item1].mShuiPingZhe4;
                GJJJ = jinbianX.JJ;
                GJJJ2 = jinbianY.JJ;
                Face f = jf.mFace;
                Vector3d vv = vJ.To3d();
                int type = f.GetFaceType(vv, vJ.Rotate90().To3d());
                jf.mFace.mType = type;

                // Type -1 gets both directions in mode 0; type 2 only X in mode 1; type -2 only Y
                // in mode 2; type 1 none.
                if (type == -1)
                {
                    xLinesA.Add(jf.mFace.GetJinLinesB(vJ, fProjection, GJJJ, 0, QiBuJu, jinbianX, jinbianY, true, m1, m2, sp1, sp2));
                    yLinesA.Add(jf.mFace.GetJinLinesB(vJ.Rotate90(), fProjection, GJJJ2, 0, QiBuJu, jinbianX, jinbianY, false, m3, m4, sp3, sp4));
                }
                else if (type == 2)
                {
                    xLinesA.Add(jf.mFace.GetJinLinesB(vJ, fProjection, GJJJ, 1, QiBuJu, jinbianX, jinbianY, true, m1, m2, sp1, sp2));

                }
                else if (type == -2)
                {
                    yLinesA.Add(jf.mFace.GetJinLinesB(vJ.Rotate90(), fProjection, GJJJ2, 2, QiBuJu, jinbianX, jinbianY, false, m3, m4, sp3, sp4));
                }
                else if (type == 3)
                {
                    // Turning the plan projection of the normal by 90 degrees gives a horizontal
                    // direction lying in the face, which types 3, -3 and any unlisted type use for
                    // their bars.
                    Vector2d v = jf.mFace.N.To2d();
                    v = v.Rotate90();
                    Vector2d vv1 = v.Normal();
                    xLinesA.Add(jf.mFace.GetJinLinesB(vv1, fProjection, GJJJ, 3, QiBuJu, jinbianX, jinbianY, true, m1, m2, sp1, sp2));
                }
                else if (type == -3)
                {
                    Vector2d v = jf.mFace.N.To2d();
                    v = v.Rotate90();
                    Vector2d vv1 = v.Normal();
                    yLinesA.Add(jf.mFace.GetJinLinesB(vv1, fProjection, GJJJ, 3, QiBuJu, jinbianX, jinbianY, false, m3, m4, sp3, sp4));
                }
                else if (type == 1) { }
                else
                {
                    Vector2d v = jf.mFace.N.To2d();
                    v = v.Rotate90();
                    Vector2d vv1 = v.Normal();
                    xLinesA.Add(jf.mFace.GetJinLinesB(vv1, fProjection, GJJJ, 1, QiBuJu, jinbianX, jinbianY, true, m1, m2, sp1, sp2));
                }
            }

            /// <summary>
            /// For each ray, gathers the segments where it meets every other contributing face of
            /// this merged face (skipping contributor i and upward faces). It then flags ray
            /// segment ends that fall inside any of them, and finally points every ray at the
            /// merged face.
            /// </summary>
            private List<GJRay> CutRays(List<GJRay> rays, int i, IList<SolidData> datas, IList<SolidPlines> pLines = null)
            {
                for (int j = 0; j < rays.Count; j++)
                {
                    List<GJLine> lines = new List<GJLine>();
                    for (int k = 0; k < nNum.Count; k++)
                    {
                        if (k == i) continue;
                        SolidData data = datas[nNum[k].Item1];
                        Face fz;
                        // Clipped model faces are used when any exist, matching the indices
                        // recorded by GetInterData.
                        if (pLines != null && pLines.Count > 0)
                            fz = pLines[nNum[k].Item1].mFaces[nNum[k].Item2];
                        else fz = data.mFaces[nNum[k].Item2];
                        if (fz.N * Vector3d.ZAxis > 0.999) continue;
                        fz.GetInterPoints(rays[j], fz.N, lines);

                    }
                    foreach (var line in rays[j].lines) MarkCut(line, lines);
                }
                rays.ForEach(p => { SetRayFace(p); });
                return rays;
            }

            /// <summary>
            /// Used for faces that are not simple: each contributing piece face builds rays from
            /// its own piece's direction, spacing and settings. Those rays are cut against the
            /// other contributors, then added to the X or Y list by face type. Types 1 and any
            /// unlisted type produce no rays here, and pLines must not be null.
            /// </summary>
            public void GetGangJinLine(IList<SolidData> datas, IList<SolidPlines> pLines, bool fXAxis, List<List<GJRay>> xLinesA, List<List<GJRay>> yLinesA, int QiBuJu, bool fProjection)
            {
                for (int i = 0; i < nNum.Count; i++)
                {

                    SolidData data = datas[nNum[i].Item1];
                    Face faceChild;
                    if (pLines.Count > 0)
                        faceChild = pLines[nNum[i].Item1].mFaces[nNum[i].Item2];
                    else
                        faceChild = data.mFaces[nNum[i].Item2];
                    Vector2d vJ = data.vJ;

                    JB_2ZJ_JJ jinbianX = data.mXJin;
                    JB_2ZJ_JJ jinbianY = data.mYJin;
                    int m1, m2, m3, m4;
                    m1 = data.mMaoGu;
                    m2 = data.mMaoGu2;
                    m3 = data.mMaoGu3;
                    m4 = data.mMaoGu4;
                    short sp1, sp2, sp3, sp4;
                    sp1 = data.mShuiPingZhe;
                    sp2 = data.mShuiPingZhe2;
                    sp3 = data.mShuiPingZhe3;
                    sp4 = data.mShuiPingZhe4;

                    int faceType = faceChild.GetFaceType(vJ.To3d(), vJ.Rotate90().To3d());
                    faceChild.mType = faceType;
                    int GJJJ = 0, GJJJ2 = 0;
                    GJJJ = jinbianX.JJ;
                    GJJJ2 = jinbianY.JJ;

                    if (faceType == -1)
                    {

                        List<GJRay> xL =
                            faceChild.GetJinLinesB(vJ, fProjection, GJJJ, 0, QiBuJu, jinbianX, jinbianY, true, m1, m2, sp1, sp2);
                        xL = CutRays(xL, i, datas, pLines);
                        xLinesA.Add(xL);
                        List<GJRay> yL =
                            faceChild.GetJinLinesB(vJ.Rotate90(), fProjection, GJJJ2, 0, QiBuJu, jinbianX, jinbianY, false, m3, m4, sp3, sp4);
                        yL = CutRays(yL, i, datas, pLines);
                        yLinesA.Add(yL);
                    }
                    else if (faceType == 2)
                    {

                        List<GJRay> xL =
                            faceChild.GetJinLinesB(vJ, fProjection, GJJJ, 1, QiBuJu, jinbianX, jinbianY, true, m1, m2, sp1, sp2);
                        xL = CutRays(xL, i, datas, pLines);

                        xLinesA.Add(xL);
                    }
                    else if (faceType == -2)
                    {
                        List<GJRay> yL =
                            faceChild.GetJinLinesB(vJ.Rotate90(), fProjection, GJJJ2, 0, QiBuJu, jinbianX, jinbianY, false, m3, m4, sp3, sp4);
                        yL = CutRays(yL, i, datas, pLines);
                        yLinesA.Add(yL);
                    }
                    else if (faceType == 3)
                    {
                        List<GJRay> xL = faceChild.GetJinLinesB(vJ, fProjection, GJJJ, 3, QiBuJu, jinbianX, jinbianY, true, m1, m2, sp1, sp2);
                        xL = CutRays(xL, i, datas, pLines);

                        xLinesA.Add(xL);
                    }
                    else if (faceType == -3)
                    {
                        List<GJRay> xL = faceChild.GetJinLinesB(vJ, fProjection, GJJJ2, 3, QiBuJu, jinbianX, jinbianY, false, m3, m4, sp3, sp4);
                        xL = CutRays(xL, i, datas, pLines);
                        yLinesA.Add(xL);
                    }
                }
            }

            /// <summary>
            /// Projects each end of a onto every cutting segment's direction from that segment's
            /// start. The end is flagged as cut when the projection lies strictly between 0 and the
            /// segment's length. For a 500-long segment, 120 flags the end, while 0 and 500 do not.
            /// Distance across the segment is not checked, and an end already flagged is skipped.
            /// </summary>
            private void MarkCut(GJLine a, List<GJLine> lines)
            {
                for (int j = 0; j < lines.Count; j++)
                {
                    if (!a.St.fCut)
                    {
                        double s1 = (a.St.Point - lines[j].St.Point) * lines[j].vLine;
                        double s2 = lines[j].GetLength();
                        if (s1 > 0 && s1 < s2) a.St.fCut = true;
                    }
                    if (!a.Ed.fCut)
                    {
                        double s1 = (a.Ed.Point - lines[j].St.Point) * lines[j].vLine;
                        double s2 = lines[j].GetLength();
                        if (s1 > 0 && s1 < s2) a.Ed.fCut = true;
                    }
                }
            }
            /// <summary>
            /// Links the ray to the merged face rather than to the piece face it came from.
            /// </summary>
            private void SetRayFace(GJRay a) => a.mFace = mFace;
        }

        /// <summary>
        /// Queries over a copied list of pieces, used for low points.
        /// </summary>
        private class LowPointFinder
        {
            public List<SolidData> Datas;

            public LowPointFinder(IList<SolidData> dataList)
            {
                Datas = dataList.ToList();
            }

            /// <summary>
            /// Returns the smallest negated Height among SolidKen pieces, so heights 600 and 800
            /// give -800; without any SolidKen it returns double.MaxValue.
            /// </summary>
            public double GetMinY()
            {
                double y = double.MaxValue;
                for (int i = 0; i < Datas.Count; i++)
                {
                    if (Datas[i] is SolidKen)
                    {
                        double lowY = -((SolidKen)Datas[i]).Height;
                        if (lowY < y) y = lowY;
                    }
                }

                return y;
            }

            /// <summary>
            /// Collects faces pointing down (normal within about 8 degrees of -Z) and returns the
            /// vertex furthest back along v, measured from the first collected vertex. That measure
            /// starts at 0, so the result is never ahead of that vertex. At least one downward face
            /// is needed.
            /// </summary>
            public Point3d GetBottomPoint(Vector2d v)
            {
                Vector2d v1 = v.Rotate90();
                List<Face> faces = new List<Face>();
                for (int i = 0; i < Datas.Count; i++)
                {
                    for (int j = 0; j < Datas[i].mFaces.Count; j++)
                    {
                        if (Datas[i].mFaces[j].N * Vector3d.ZAxis < -0.99)
                        {
                            faces.Add(Datas[i].mFaces[j]);
                        }
                    }
                }
                Point3d ret = faces[0][0].mPoints[0];

                double dist = double.MaxValue;
                for (int i = 0; i < faces.Count; i++)
                {
                    for (int j = 0; j < faces[i].Count; j++)
                    {
                        for (int k = 0; k < faces[i][j].mPoints.Count; k++)
                        {
                            double d = (faces[i][j].mPoints[k] - faces[0][0].mPoints[0]) * v.To3d();
                            if (d < dist)
                            {
                                dist = d;
                                ret = faces[i][j].mPoints[k];
                            }
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Bar segment from Sp to Ep with an extra leg at each end: the start leg runs along sV for
        /// sL and the end leg along eV for eL.
        /// </summary>
        public class Gline
        {
            /// <summary>
            /// Main segment end points, which FaceCut may move to a face hit.
            /// </summary>
            public Point3d Sp, Ep;
            public Vector3d sV;
            public Vector3d eV;
            /// <summary>
            /// Recomputed on every read from the current end points.
            /// </summary>
            public Vector3d vLine { get { return (Ep - Sp).Normal(); } }
            public double sL, eL;
            /// <summary>
            /// MergeLine only joins segments whose diameter and spacing are exactly equal.
            /// </summary>
            public int mDiamter, mJianJu;
            /// <summary>
            /// Both default to -1, meaning not set.
            /// </summary>
            public int nNum;
            public int nFace;

            public double mLength;//GJRay的最大长度

            private void Swap<T>(ref T a, ref T b)
            {
                T tmp = a;
                a = b;
                b = tmp;
            }
            public Gline()
            {
                nNum = -1;
                nFace = -1;
            }
            /// <summary>
            /// The -1 defaults are replaced by num and nf.
            /// </summary>
            public Gline(Point3d st, Point3d ed, Vector3d vs, Vector3d ve,
                double sl, double el, int num, int nf)
            {
                nNum = -1;
                nFace = -1;
                this.Sp = st;
                this.Ep = ed;
                this.sV = vs;
                this.eV = ve;
                this.sL = sl;
                this.eL = el;
                this.nNum = num;
                this.nFace = nf;
            }

            public void Draw3D(Geometry g)
            {
            }

            //合并线
            public Gline MergeLine(Gline line)
            {
                if (mDiamter != line.mDiamter || mJianJu != line.mJianJu) return null;
                //两线必须平行,两线必须在同一直线或者有交集
                if (Math.Abs(vLine * line.vLine) < 0.99) return null;
                if (Math.Abs((Sp - line.Sp).Normal() * line.vLine) < 0.99) return null;
                double len = (Ep - Sp) * vLine;
                double sT1 = (line.Sp - Sp) * vLine;
                double sT2 = (line.Ep - Sp) * vLine;
                bool c1 = sT1 > 0 && sT1 < len;
                bool c2 = sT2 > 0 && sT2 < len;
                if (!c1 && !c2) return null;


                if (vLine * line.vLine < 0)
                {
                    Swap<Point3d>(ref line.Sp, ref line.Ep);
                    Swap<Vector3d>(ref line.sV, ref line.eV);
                    Swap<double>(ref line.sL, ref line.eL);
                }


                double h1 = (line.Sp - Sp) * vLine;
                double h2 = (line.Ep - Ep) * vLine;

                Gline l = new Gline();
                if (h1 > 0)
                {
                    l.Sp = Sp;
                    l.sV = sV;
                    l.sL = sL;
                }
                else
                {
                    l.Sp = line.Sp;
                    l.sV = line.sV;
                    l.sL = line.sL;
                }

                if (h2 > 0)
                {
                    l.Ep = line.Ep;
                    l.eV = line.eV;
                    l.eL = line.eL;
                }
                else
                {
                    l.Ep = Ep;
                    l.eV = eV;
                    l.eL = eL;
                }
                return l;
            }

            public void FaceCut(List<Face> faces)
            {
                // Four nodes along the bar: start-leg tip (0), Sp (1), Ep (2) and end-leg tip (3);
                // the number stays with a node even when FaceCut moves it to a hit point.
                LinkedList<JPoint> jPoints = new LinkedList<JPoint>();
                jPoints.AddLast(new JPoint(Sp + sV * sL, 0, 0));
                jPoints.AddLast(new JPoint(Sp, 0, 1));
                jPoints.AddLast(new JPoint(Ep, 0, 2));
                jPoints.AddLast(new JPoint(Ep + eV * eL, 0, 3));


                LinkedListNode<JPoint> hallo = jPoints.First;
                LinkedListNode<JPoint> jello = jPoints.Last;
                // Tests each consecutive pair; the last node marked -1 before stopping becomes
                // hallo, and the first following node marked -1 becomes jello and ends the walk.
                for (LinkedListNode<JPoint> n = jPoints.First; n != null; n = n.Next)
                {
                    if (n.Next == null)
                    {
                        break;
                    }
                    LinkedListNode<JPoint> next = n.Next;
                    FaceCut(n, next, faces);
                    if (next.Value.mStat == -1)
                    {
                        jello = next;
                        break;
                    }
                    if (n.Value.mStat == -1) hallo = n;
                }

                // Trims the start by where hallo sits: a leg hit shortens sL to the hit's distance
                // along sV, and a hit at Sp moves Sp there with no leg. A node numbered 2 zeroes
                // mLength. With no hit, hallo is the leg tip and sL is just recomputed from it.
                if (hallo.Value.mNum == 0) { sL = ((hallo.Value.mPoint - Sp) * sV); }
                else if (hallo.Value.mNum == 1)
                {
                    sL = 0;
                    Sp = hallo.Value.mPoint;
                }
                else if (hallo.Value.mNum == 2) mLength = 0;

                // Trims the end the same way. A hit at Sp zeroes mLength, a hit at Ep moves Ep and
                // drops the end leg, and a leg hit shortens eL; with no hit, jello is the end-leg
                // tip and eL is recomputed.
                if (jello.Value.mNum == 1) mLength = 0;
                else if (jello.Value.mNum == 2)
                {
                    Ep = jello.Value.mPoint;
                    eL = 0;
                }
                else if (jello.Value.mNum == 3) { eL = ((jello.Value.mPoint - Ep) * eV); }
            }
            /// <summary>
            /// Checks one segment against the faces that do not point up. The first hit inside both
            /// the segment and a face replaces the start node when the segment runs along the face
            /// normal, and otherwise the end node, marking it with state -1; the node keeps its mNum.
            /// </summary>
            public void FaceCut(LinkedListNode<JPoint> pns, LinkedListNode<JPoint> pne, IList<Face> faces)
            {
                // Takes the hit against the plane through each face's base point with its normal.
                // The hit must lie within the segment, ends included (d2 is the segment's length),
                // and inside the face; faces within about 8 degrees of straight up are skipped.
                Point3d p1 = pns.Value.mPoint;
                Point3d p2 = pne.Value.mPoint;

                Vector3d v = (p2 - p1).Normal();

                Line3d l = new Line3d(p1, p2);

                for (int i = 0; i < faces.Count; i++)
                {
                    if (faces[i].N * Vector3d.ZAxis > 0.99) continue;
                    Point3d? pnt = l.Intersection(faces[i].N, faces[i].mBasePoint);
                    if (pnt == null) continue;
                    double d1 = (pnt.Value - p1) * v;
                    double d2 = (p2 - p1) * v;
                    if (d1 < 0 || d1 > d2) continue;
                    if (!faces[i].Contains(pnt.Value)) continue;
                    if (v * faces[i].N > 0)
                    {
                        pns.Value = new JPoint(pnt.Value, -1, pns.Value.mNum);
                    }
                    else
                    {
                        pne.Value = new JPoint(pnt.Value, -1, pne.Value.mNum);
                    }
                    break;
                }
            }


            //点到线的方向必须一致
            public static Gline GetGLine(List<GJLine> mLines, Vector2d vJ)
            {
                // Builds a bar from lines, one or more of them start lines. A non-start line is
                // dropped when both its ends equal those of some start line. The rest are sorted
                // by midpoint along vJ, nearest first. The first start line after sorting is the
                // bar: its start leg reaches to the previous line's start and its end leg to the
                // next line's end. A start line needs a line on each side.
                List<GJLine> fps;

                fps = new List<GJLine>();
                for (int i = 0; i < mLines.Count; i++)
                {
                    if (!mLines[i].fStart) continue;
                    fps.Add(mLines[i]);
                }
                List<GJLine> lineChilds = new List<GJLine>();
                for (int i = 0; i < mLines.Count; i++)
                {
                    if (mLines[i].fStart)
                    {
                        lineChilds.Add(mLines[i]);
                        continue;
                    }
                    bool bCoincide = false;
                    foreach (var fp in fps)
                    {
                        if (mLines[i].St.PointEqual(fp.St) && mLines[i].Ed.PointEqual(fp.Ed))
                        {
                            bCoincide = true;
                            break;
                        }
                    }
                    if (!bCoincide) lineChilds.Add(mLines[i]);
                }


                mLines = lineChilds;
                mLines.Sort((a, b) =>
                {
                    // Returns -1 when b's midpoint lies further along vJ, so a comes first and the
                    // order rises along vJ.
                    double pj = (b.MidPoint - a.MidPoint) * vJ;
                    if (pj > 0) return -1;
                    else if (pj == 0) return 0;
                    return 1;
                });
                int fStart = 0;
                for (int i = 0; i < mLines.Count; i++)
                {
                    if (mLines[i].fStart)
                    {
                        fStart = i;
                        break;
                    }
                }
                Point3d st = mLines[fStart].St.Point;
                Point3d ed = mLines[fStart].Ed.Point;
                Point3d stc = mLines[fStart - 1].St.Point;
                Point3d edc = mLines[fStart + 1].Ed.Point;

                // Leg vectors are unit directions and l1 and l2 are the distances to the
                // neighbouring lines' ends.
                Vector3d vs = (stc - st).Normal();
                double l1 = (stc - st) * vs;
                Vector3d ve = (edc - ed).Normal();
                double l2 = (edc - ed) * ve;


                return new Gline(st, ed, vs, ve, l1, l2, -1, -1);
            }

            /// <summary>
            /// Node used by FaceCut: mStat is 0 by default and -1 once replaced by a face hit, and
            /// mNum is the node's position 0 to 3, or -1 by default.
            /// </summary>
            public struct JPoint
            {
                public Point3d mPoint;
                public int mStat;
                public int mNum;

                public JPoint(Point3d pt, int st = 0, int num = -1)
                {
                    this.mPoint = pt;
                    this.mStat = st;
                    this.mNum = num;
                }
            }
        }
    }
}
