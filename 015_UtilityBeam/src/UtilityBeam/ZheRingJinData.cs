/*
 * Holds an ordered chain of ZheRingJinStruct segments and the parameters they share: counts,
 * pitch, joint spec, base point and outline profiles. LayoutSegments sets each segment's end
 * allowances by its place in the chain, then by default calls ResolveRidgeParameters. That method
 * finds the ridge view at the base point in the current editor and derives PairCount, Pitch,
 * PullLength, Joint and each segment's Flags from it. BuildBound turns the base point and profiles
 * into the 2D box used for that search. WriteFile and ReadFile share one field order, and
 * CopyThroughStream pairs them to clone an instance.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BeamSettings;

namespace UtilityBeam
{
    [DefaultMember("Item")]
    public class ZheRingJinData : LinkedList<ZheRingJinStruct>
    {
        /// <summary>
        /// 折榫数量
        /// </summary>
        internal ushort Pitch;

        /// <summary>
        /// 溜榫数量
        /// </summary>
        internal ushort PullLength;

        /// <summary>
        /// 折榫数量
        /// </summary>
        internal byte PairCount;

        /// <summary>
        /// 溜榫尺寸
        /// </summary>
        internal JB_ZJ Joint;

        /// <summary>
        /// 基点VV
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point3d origin;

        /// <summary>
        /// 单榫肩膀
        /// </summary>
        internal List<List<Vector3d>> Profiles;

        /// <summary>
        /// 基点VV
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Point3d GetOrigin()
        {
            return origin;
        }

        /// <summary>
        /// 基点VV
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetOrigin(Point3d value)
        {
            origin = value;
        }

        /// <summary>
        /// 获取
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LinkedListNode<ZheRingJinStruct> NodeAt(int p)
        {
            // Walks from First, so the cost grows with p; returns null when p is negative or not
            // less than Count.
            int i = 0;
            for (LinkedListNode<ZheRingJinStruct> node = this.First; node != null; node = node.Next)
            {
                if (p == i) return node;
                i++;
            }
            return null;
        }

        /// <summary>
        /// 改正折榫样式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LayoutSegments(bool flag = true)
        {
            //改正样式
            for (LinkedListNode<ZheRingJinStruct> node = First; ; node = node.Next)
            {
                // Allowances by position: a lone segment gets 50 at both ends, the first of
                // several gets 50 on the left, and middle ones get 0. For A, B, C: A gets (50,0);
                // at B, C is set to (0,50) and B to (0,0); the loop then stops at C.
                int L = 0, R = 0;
                ZheRingJinStruct d = node.Value;
                //独梁
                if (node.Previous == null && node.Next == null)
                { L = 50; R = 50; }
                else
                {
                    //首梁
                    if (node.Previous == null) L = 50;
                    //末梁
                    else if (node.Next == null)  break;
                    // The break above means the last node never gets its own pass, so its
                    // right-end allowance of 50 is set here from its predecessor.
                    if (node.Next != null && node.Next.Next == null)
                    {
                        ZheRingJinStruct n = node.Next.Value;
                        n.CalculateCount(0, 50);
                        node.Next.Value = n;
                    }
                }
                d.CalculateCount(L, R);
                // The value is changed as a local copy and stored back, so the node keeps the
                // change.
                node.Value = d;
                if (node.Next == null)
                {
                    break;
                }
            }
            // Pass false to reset only the allowances and skip the ridge lookup.
            if (flag)  ResolveRidgeParameters();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResolveRidgeParameters()
        {
            ZheRidgeView ridge = null;
            // The first ridge view counts as a match when its outline box overlaps this data's
            // bound and its third point list starts within 5 units of the base point.
            RooBound2d bound = BuildBound();
            List<Entity> fs = GarvoriaZheForm.CurrentView.editor.GetEntities();
            List<ZheRidgeView> ridgeList = fs.Where(F => F is ZheRidgeView).Select(F => (ZheRidgeView)F).ToList();
            foreach (ZheRidgeView item in ridgeList)
            {
                RooBound2d pDR = item.GetOutlineBounds();
                if (!RooBound2d.IntersectBound(bound, pDR)) continue;
                List<Point2d[]> La = item.Points();
                if (La == null) continue;
                if (!GeometryHelpers.IsNear2d(La[2][0], GetOrigin().To2d(), 5d))
                    continue;
                ridge = item;
                break;
            }
            // With no matching ridge, every parameter keeps its earlier value.
            if (ridge == null) return;
            //上下山数量
            var SM = fs.Sum(F =>
            {
                // Counts only PingGangJinView bars of the 左腰筋 kind that cross the ridge.
                if (!(F is PingGangJinView)) return 0;
                PingGangJinView a = (PingGangJinView)F;
                if (a.GetBarKind() != BeamGangJinType.左腰筋) return 0;
                if (!a.HasRidgeIntersection(ridge)) return 0;
                return 1;
            });
            // Fewer than two such bars leave everything unchanged. Otherwise bars are paired by
            // integer division, so 5 bars give PairCount 2.
            if (SM / 2 == 0) return;
            PairCount = (byte)(SM / 2);
            //金边间距
            int JBJJ = this.Max(U => U.Spacing) * 2;
            if (ridge.beam.Rachel.JJ1 > 0)
                JBJJ = ridge.beam.Rachel.JJ1;
            // 100 is taken off the beam length before dividing, so a length of 3100 with spacing
            // 200 gives Pitch 15.
            Pitch = (ushort)((ridge.beam.GetTotalLength() - 100) / JBJJ);
            PullLength = (ushort)GeometryHelpers.UserSettings.GetGuJinLaGouLen(ridge.beam.Width);
            // The joint spec is looked up from beam height and width, plus the first segment's
            // load values formatted through JB_ZJ.
            Joint = (JB_ZJ)GeometryHelpers.UserSettings.GetHookCoverSpec(ridge.beam.JieMian.MaxHeight, ridge.beam.Width, new JB_ZJ(First.Value.Load.JB, First.Value.Load.ZJ).ToString());

            //长度
            ushort len = (ushort)GeometryHelpers.UserSettings.GetGuJinDanZhiLen(ridge.beam.JieMian.MaxHeight);
            // Every segment gets the same Flags value, the length looked up from the beam height.
            for (LinkedListNode<ZheRingJinStruct> node = First; node != null; node = node.Next)
            {
                ZheRingJinStruct value = node.Value;
                value.Flags = len;
                node.Value = value;
            }
        }

        /// <summary>
        /// 溜榫金边描述
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string DescribeLayout()
        {
            // j is the first nonzero Spacing, jb is the first later Spacing that differs from j,
            // and bj is the first nonzero Pitch seen before the scan stops. Spacings 100, 100, 150
            // give j=100 and jb=150 and choose the longer text; uniform spacings leave jb at 0.
            int j = 0, jb = 0, bj = 0;
            for (LinkedListNode<ZheRingJinStruct> node = First; node != null; node = node.Next)
            { 
                if (bj == 0) bj = node.Value.Pitch;
                if (j == 0) j = node.Value.Spacing;
                else if (j != 0 && j != node.Value.Spacing && jb == 0)
                {
                    jb = node.Value.Spacing;
                    break;
                }
            }
            if (jb == 0) return "轿夹" + j.ToString() + "金边" + bj.ToString() + "单榫金边";
            else return "轿夹" + j.ToString() + "夹边" + jb.ToString() + "内金边" + bj.ToString() + "单榫金边";
        }

        /// <summary>
        /// 获取两亭脊四点范围
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RooBound2d BuildBound()
        {
            // Profiles must be set. basePoint is not reset between profiles, so each profile's
            // offsets continue from where the previous one ended. Origin (0,0) with the profile
            // [(10,0),(0,5)] adds (0,0), (10,0) and (10,5).
            RooBound2d bound = new RooBound2d();
            Point2d basePoint = GetOrigin().To2d();
            for (int i = 0; i < Profiles.Count; i++)
            {
                bound.Add(basePoint);
                Profiles[i].ForEach(Q => bound.Add(basePoint += Q));
            }
            return bound;
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteFile(SnowFile f, ZheRingJinData RJinData)
        {
            // Format marker 1; ReadFile reads its extra flag only for marker 0.
            f.WriteByte(1);
            f.WriteByte(RJinData.PairCount);
            RJinData.Joint.Write(f);
            f.WriteUInt16(RJinData.PullLength);
            f.WriteUInt16(RJinData.Pitch);
            f.WritePoint3d(RJinData.GetOrigin());
            // A null Profiles is written as count 0, which ReadFile turns back into null.
            int shoujian = RJinData.Profiles == null ? 0 : RJinData.Profiles.Count;
            f.WriteUInt16((ushort)shoujian);
            for (int i = 0; i < shoujian; i++)
            {
                f.WriteVector3dArray(RJinData.Profiles[i]);
            }
            LinkedListNode<ZheRingJinStruct> node = RJinData.First;
            // Segments are written as a chain, with true before each one and a final false, so no
            // count is stored.
            f.WriteBool(node != null);
            while (node != null)
            {
                node.Value.Write(f);
                node = node.Next;
                f.WriteBool(node != null);
            }
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZheRingJinData ReadFile(SnowFile f)
        {
            // The field order must match WriteFile. Data with marker 0 carries one extra bool
            // after Pitch, which only sets each segment's Offset.
            int id = f.ReadByte();
            ZheRingJinData RJinData = new ZheRingJinData();
            RJinData.PairCount = f.ReadByte();
            RJinData.Joint = f.ReadObject<JB_ZJ>();
            RJinData.PullLength = f.ReadUInt16();
            RJinData.Pitch = f.ReadUInt16();
            bool flag = false;
            if (id == 0)
                flag = f.ReadBool();
            RJinData.SetOrigin(f.ReadPoint3d());
            int count = f.ReadUInt16();
            if (count > 0) RJinData.Profiles = new List<List<Vector3d>>();
            while (count > 0)
            {
                Vector3d[] NJminds = f.ReadVector3dArray();
                // Null arrays are skipped, so fewer profiles may be read back than the stored
                // count.
                if (NJminds != null)
                    RJinData.Profiles.Add(NJminds.ToList());
                count -= 1;
            }
            for (bool fflag = f.ReadBool(); fflag; fflag = f.ReadBool())
            {
                ZheRingJinStruct f1 = new ZheRingJinStruct();
                // Offset is 1 only when the marker-0 flag was true, and it is set before Read
                // runs.
                f1.Offset = (ushort)(flag ? 1 : 0);
                f1.Read(f);
                RJinData.AddLast(f1);
            }
            return RJinData;
        }

        /// <summary>
        /// 复制到
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ZheRingJinData CopyThroughStream()
        {
            SnowFile a = new SnowFile();
            WriteFile(a, this);
            // Rewinds so that ReadFile starts at the marker byte just written.
            a.Position = 0;
            ZheRingJinData copy = ReadFile(a);
            a.Close();
            return copy;
        }

        /// <summary>
        /// 构建
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZheRingJinData()
        {
            // Profiles stays null until it is assigned or read back, and BuildBound needs it set.
            Pitch = 0;
            Profiles = null;
        }
    }
}
