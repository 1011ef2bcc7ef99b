/*
 * Stores a solid model as an ordered list of SolidData parts, turns it into polygon faces, draws
 * those faces in 2D and 3D, and saves or loads it with named size fields. GetFaces builds the
 * faces: it extrudes a lone part directly, or has BuildSolid combine several parts with the
 * SolidKernel boolean calls and reads back the faces of the result. The faces are cached in mFaces
 * and rebuilt when that cache is null or empty, which happens in CreatedEvent, after ReadFiele,
 * and on demand in Draw, Draw3D, Bound and GetBound. WriteFiele and ReadFiele must keep the same
 * field order, and ReadFiele uses the stored version number to skip fields that older files lack.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using Snow;
using Grand;
using System.ComponentModel;
namespace JiChu
{
    /// <summary>
    /// Entity whose geometry comes from mSolids and whose label and drawing transform come from
    /// BaseFrame's mPointRotate and mAngRotate.
    /// </summary>
    public class TestEntity : BaseFrame
    {
        /// <summary>
        /// Ordered parts: element 0 is the base body, and each later element is merged into it
        /// according to its Opr value.
        /// </summary>
        private SolidData[] mSolids;
        public string mName;
        public short mDiameter;
        public short mDiameter2;
        public short mDiameter3;
        public short mDiameter4;
        public short mMaoGu;
        public short mMaoGu2;
        public short mMaoGu3;
        public short mMaoGu4;
        public short mPingZhi;
        public short mJJ1;
        public short mJJ2;
        public short mBaoHu;
        public short BanHou;

        public short mShuiPingZhe;
        public short mShuiPingZhe2;
        public short mShuiPingZhe3;
        public short mShuiPingZhe4;

        /// <summary>
        /// Cached closed polygons in local, untransformed coordinates; null or empty means they
        /// must be rebuilt with GetFaces.
        /// </summary>
        public List<Point3d[]> mFaces;

        public TestEntity()
        {
            mFaces = null;
        }

        public override void Draw(Geometry g)
        {         
            // Faces are built lazily, so an entity that was never created or loaded still draws.
            if ((mFaces == null) || (mFaces.Count == 0))
                mFaces = GetFaces();   
                // The translate-then-rotate pair places the local faces at mPointRotate, turned
                // about Z by mAngRotate; PopMatrix undoes it so later drawing is unaffected.
                g.PushMatrix();
                g.Translated(mPointRotate.To3d());
                g.Rotated(Vector3d.ZAxis, mAngRotate);
                for (int num = 0; num < mFaces.Count; num++)
                {
                    g.DrawPolyline((IList<Point3d>)mFaces[num], true);
                }
                g.EditText(1);
                // The label is centred in X on the face bounds and set 200 units below Bound.Y1,
                // in the same transformed frame as the faces.
                Point2d pt1 = new Point2d((Bound.X1 + Bound.X2) / 2, Bound.Y1);
                pt1 -= Vector2d.YAxis * 200;
                g.DrawString(mName, pt1.To3d(), 200, 0, 0.7, 5);
                g.PopMatrix();
        }

        public override void CreatedEvent()
        {
            mFaces = GetFaces();
        }

        /// <summary>
        /// ToList returns a new list, so the caller can change the list without changing mSolids,
        /// though the SolidData objects are shared.
        /// </summary>
        public List<SolidData> GetDatas()
        {
            return mSolids.ToList();
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // Readers take any value of 2048 or more as a version; older files began directly with
            // the part count, which ReadFiele tells apart by this value.
            f.WriteUInt16(2051);//用于区分不同代码的不同代码版本。
            f.WriteUInt16((ushort)mSolids.Length);
            for (int i = 0; i < mSolids.Length; i++)
            {
                // The type byte tells ReadFiele which class to construct before that object reads
                // its own data: 0 SolidKen, 1 SolidPolygon, 2 SolidClip.
                if (mSolids[i] is SolidKen)
                {
                    f.WriteByte(0);
                }
                else if (mSolids[i] is SolidPolygon)
                {
                    f.WriteByte(1);
                }
                else if (mSolids[i] is SolidClip)
                {
                    f.WriteByte(2);
                }
                mSolids[i].WriteFile(f);
            }
            // Field order here must match ReadFiele exactly, because the file has no field tags.
            f.WriteText(mName, Encoding.UTF8);
            f.WriteInt16(mDiameter);
            f.WriteInt16(mDiameter2);
            f.WriteInt16(mMaoGu);
            f.WriteInt16(mMaoGu2);
            f.WriteInt16(mPingZhi);
            f.WriteInt16(mJJ1);
            f.WriteInt16(mJJ2);
            f.WriteInt16(BanHou);
            f.WriteInt16(mBaoHu);
            f.WriteInt16(mDiameter3);
            f.WriteInt16(mDiameter4);
            f.WriteInt16(mMaoGu3);
            f.WriteInt16(mMaoGu4);

            f.WriteInt16(mShuiPingZhe);
            f.WriteInt16(mShuiPingZhe2);
            f.WriteInt16(mShuiPingZhe3);
            f.WriteInt16(mShuiPingZhe4);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // Example: a value of 2051 is a version and the count follows it, while a value of 3
            // from an old file is itself the count of three parts.
            int version = f.ReadUInt16();
            int count = 0;
            if (version >= 2048)
                count = f.ReadUInt16();
            else
                count = version;
            mSolids = new SolidData[count];
            for (int i = 0; i < count; i++)
            {
                int typeid = f.ReadByte();
                if (typeid == 0)
                {
                    mSolids[i] = new SolidKen();
                }
                else if (typeid == 1)
                {
                    mSolids[i] = new SolidPolygon();
                }
                else if (typeid == 2)
                {
                    mSolids[i] = new SolidClip();
                }
                mSolids[i].ReadFile(f);
            }
            // Names are stored as UTF-8 only from version 2051, so older files are decoded with
            // the system default encoding.
            mName = f.ReadText(version > 2050 ? Encoding.UTF8 : Encoding.Default);
            mDiameter=f.ReadInt16();
            mDiameter2 = f.ReadInt16();
            mMaoGu = f.ReadInt16();
            mMaoGu2 = f.ReadInt16();
            mPingZhi = f.ReadInt16();
            mJJ1 = f.ReadInt16();
            mJJ2 = f.ReadInt16();
            // BanHou and mBaoHu exist from version 2048, and the remaining diameters, MaoGu values
            // and ShuiPingZhe values from 2049; older files leave these fields at zero.
            if (version >= 2048)
            {
                BanHou = f.ReadInt16();
                mBaoHu = f.ReadInt16();
            }
            if (version >= 2049)
            {
                mDiameter3 = f.ReadInt16();
                mDiameter4 = f.ReadInt16();
                mMaoGu3 = f.ReadInt16();
                mMaoGu4 = f.ReadInt16();

                mShuiPingZhe = f.ReadInt16();
                mShuiPingZhe2 = f.ReadInt16();
                mShuiPingZhe3 = f.ReadInt16();
                mShuiPingZhe4 = f.ReadInt16();
            }
            // The cache is rebuilt here because the loaded parts replace whatever geometry was
            // there before.
            mFaces = GetFaces();
        }

        public override bool ReceiveInput(string txt, object data)
        {
            // data must be a boxed int, or the unboxing cast throws; only id 1 is handled, and it
            // replaces the name.
            int intData = (int)data;
            if (intData == 1)
            {
                mName = txt;
            }
            
            return true;
        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // Opens a modal 3D view of this entity, and returns only after the dialog closes.
            List<Entity> items = new List<Entity>();
            items.Add(new Base3DDraw(this));
            Base3DForm editForm = new Base3DForm(items);
            editForm.ShowDialog();
            return true;
        }

        /// <summary>
        /// 求体
        /// </summary>
        /// <returns></returns>
        private IntPtr BuildSolid()
        {
            // The caller owns the returned handle, and GetFaces frees it with ReleaseResult.
            Point3d[] tops = mSolids[0].GetTops();
            Point3d[] bots = mSolids[0].GetBots();
            IntPtr result = SolidKernel.CreateSolid(tops, bots, tops.Length);
            IntPtr ptr2 = result;
            // The first solid seeds the chain. Each later solid is combined with the running
            // result through BooleanOp, passing 0 for Opr 1 and 1 for Opr 2.
            for (int i = 1; i < mSolids.Length; i++)
            {
                IntPtr ptr4 = IntPtr.Zero;
                Point3d[] pTopData = mSolids[i].GetTops();
                Point3d[] pBotData = mSolids[i].GetBots();
                IntPtr ptr5 = SolidKernel.CreateSolid(pTopData, pBotData, pTopData.Length);
                if (mSolids[i].Opr == 1)
                    ptr4 = SolidKernel.BooleanOp(ptr2, ptr5, 0);
                else if (mSolids[i].Opr == 2)
                    ptr4 = SolidKernel.BooleanOp(ptr2, ptr5, 1);
                if (ptr2 != result) SolidKernel.ReleaseSolid(ptr2); // a copy made below on the step before
                // On the last solid the combined result is returned directly, without going
                // through CreateFromResult.
                if (i == (mSolids.Length - 1))
                {
                    SolidKernel.ReleaseSolid(result);
                    SolidKernel.ReleaseSolid(ptr5);
                    return ptr4;
                }
                ptr2 = SolidKernel.CreateFromResult(ptr4);
                SolidKernel.ReleaseSolid(ptr5);
                SolidKernel.ReleaseResult(ptr4);
            }
            SolidKernel.ReleaseSolid(result);
            return ptr2;
        }
        
        [Browsable(false)]
        public Bound2d Bound
        {
            get
            {
                // Each face point is projected to XY with To2d and added to the bound, so the box
                // ignores Z and also ignores the mPointRotate and mAngRotate transform.
                Bound2d bound = Bound2d.Infinity;

                if ((mFaces == null) || (mFaces.Count == 0))
                {
                    mFaces = GetFaces();
                }
                for (int idx = 0; idx < mFaces.Count; idx++)
                {
                    Point3d[] pts = mFaces[idx];
                    for (int i = 0; i < pts.Length; i++)
                    {
                        bound.Add(pts[i].To2d());
                    }
                }
                return bound;
            }
        }

        /// <summary>
        /// Does the same work as the Bound property, including filling the face cache if it is
        /// empty.
        /// </summary>
        public Bound2d GetBound()
        {
            Bound2d bound = Bound2d.Infinity;
            if ((mFaces == null) || (mFaces.Count == 0))
            {
                mFaces = GetFaces();
            }
            for (int idx = 0; idx < mFaces.Count; idx++)
            {
                Point3d[] pts = mFaces[idx];
                for (int i = 0; i < pts.Length; i++)
                {
                    bound.Add(pts[i].To2d());
                }
            }
            return bound;
        }

        /// <summary>
        /// 得到整个体的上下高度，并上下各扩展100
        /// </summary>
        /// <returns></returns>
        public int[] GetMinMax()
        {
            int[] gaoduArray = new int[2];
            // Calls GetFaces again instead of using mFaces, and reads faces[0][0] as the first
            // guess, so it needs at least one face with one point.
            List<Point3d[]> faces = GetFaces();
            double maxGD1 = faces[0][0].Z;
            double minGD1 = maxGD1;
            for (int idx = 0; idx < faces.Count; idx++)
            {
                Point3d[] pts = faces[idx];
                for (int j = 0; j < pts.Length; j++)
                {
                    if (pts[j].Z > maxGD1)
                        maxGD1 = pts[j].Z;
                    if (pts[j].Z < minGD1)
                        minGD1 = pts[j].Z;
                }
            }
            maxGD1 += 100;
            minGD1 -= 100;
            // The int cast truncates toward zero: Z values from -350.5 to 1200 give -450.5 and
            // 1300, which are stored as -450 and 1300.
            gaoduArray[0] = (int)minGD1;
            gaoduArray[1] = (int)maxGD1;
            return gaoduArray;
        }

        public List<Point3d[]> GetFaces2()
        {
            // Reads the combined solid through the AddSolid accessors, adding one point array per
            // loop of each face, so a face with holes adds several arrays.
            IntPtr ptr = BuildSolid();
            List<Point3d[]> list = new List<Point3d[]>();
            int faceCount = AddSolid.GetFaceCount(ptr);
            for (int i = 0; i < faceCount; i++)
            {
                IntPtr face = AddSolid.GetFace(ptr, i);
                int loopCount = AddSolid.GetLoopCount(face);
                for (int j = 0; j < loopCount; j++)
                {
                    IntPtr loop = AddSolid.GetLoop(face, j);
                    int ptCount = AddSolid.GetPointCount(loop);
                    Point3d[] arryPt = new Point3d[ptCount];
                    for (int k = 0; k < ptCount; k++)
                    {
                        AddSolid.GetLoopPoint(
                            loop,
                            k,
                            ref arryPt[k].X,
                            ref arryPt[k].Y,
                            ref arryPt[k].Z);

                    }
                    list.Add(arryPt);
                }

            }
            AddSolid.ReleaseSolid(ptr);
            return list;
        }

        public List<Point3d[]> GetFaces()
        {
            List<Point3d[]> list = new List<Point3d[]>();
            // A single part is extruded directly, with no kernel call; the top and bottom outlines
            // are expected to have the same point count and order.
            if (mSolids.Length == 1)
            {
                Point3d[] pTopData = mSolids[0].GetTops();
                Point3d[] pBotData = mSolids[0].GetBots();
                for (int i = 0; i < pTopData.Length; i++)
                {
                    Point3d[] points1 = new Point3d[4];
                    // The last edge wraps back to point 0. Example: 4 outline points give 4 side
                    // quads plus the top and bottom faces, 6 faces in all.
                    int nextId = (i == pTopData.Length - 1) ? 0 : i + 1;
                    points1[0] = pBotData[i];
                    points1[1] = pBotData[nextId];
                    points1[2] = pTopData[nextId];
                    points1[3] = pTopData[i];
                    list.Add(points1);
                }
                list.Add(pTopData);
                list.Add(pBotData);
            }
            else
            {
                IntPtr entid = BuildSolid();
                // A zero handle means the kernel produced no solid, and an empty face list is
                // returned.
                if (entid == IntPtr.Zero)
                {
                    SolidKernel.ReleaseResult(entid);
                    return list;
                }
                IntPtr sold = entid;
                int _loopCout = SolidKernel.GetVertexCount(sold);
                int faceCount = SolidKernel.GetFaceCount(sold);
                for (int i = 0; i < faceCount; i++)
                {
                    int looptCount = SolidKernel.GetFaceVertexCount(sold, i);
                    Point3d[] points12 = new Point3d[looptCount];
                    for (int j = 0; j < looptCount; j++)
                    {
                        // Each face stores vertex indices, and GetVertex turns each index into the
                        // coordinates written into the face's point array.
                        int pointCount = SolidKernel.GetFaceVertex(sold, i, j);
                        SolidKernel.GetVertex(
                            sold,
                            pointCount,
                            ref points12[j].X,
                            ref points12[j].Y,
                            ref points12[j].Z);
                    }
                    list.Add(points12);
                }
                SolidKernel.ReleaseResult(entid);
            }
            return list;
        }

        /// <summary>
        /// Draws the cached faces with the same move and Z rotation as Draw, but without the name
        /// label.
        /// </summary>
        public override void Draw3D(Geometry g)
        {
            if ((mFaces == null) || (mFaces.Count == 0))
            {
                mFaces = GetFaces();
            }
            List<Point3d[]> list = mFaces;
            g.PushMatrix();
            g.Translated(mPointRotate.To3d());
            g.Rotated(Vector3d.ZAxis, mAngRotate);
            for (int num = 0; num < list.Count; num++)
            {
                g.DrawPolyline(list[num], true);
            }
            g.PopMatrix();
            if (mJJ1 != 0)
            {
                List<List<GangJinLine>> lst = new List<List<GangJinLine>>();
                List<List<GangJinLine>> lst2 = new List<List<GangJinLine>>();
                for (int i = 0; i < lst.Count; i++)
                {
                    for (int j = 0; j < lst[i].Count; j++)
                        lst[i][j].Draw3D(g);
                }
                for (int i = 0; i < lst2.Count; i++)
                {
                    for (int j = 0; j < lst2[i].Count; j++)
                        lst2[i][j].Draw3D(g);
                }
            }
        }
        
        /// <summary>
        /// Gives the loop to the first face whose AddLoop accepts it, and starts a new face holding
        /// only that loop if none accepts it.
        /// </summary>
        private void AddLoopToFaces(Loop a, List<Face> faces)
        {
            bool found = false;
            for (int i = 0; i < faces.Count; i++)
            {
                found = faces[i].AddLoop(a);
                if (found)
                    return;
            }
            if (!found)
                faces.Add(new Face(new Loop[] { a }));
        }
    }
}
