/*
 * Models a solid as an editable entity with two bar settings, a thickness, a cover and an
 * anchorage text, and turns that solid into steel lines. The property setters reject bad input and
 * keep the previous value. WriteFiele and ReadFiele must stay in step, field for field. BuZhiJin
 * moves the solid so its bounding-box core point sits at the origin and builds offset planes. It
 * links their segments, stores the results in Groups, then moves everything back and flattens
 * Groups into SteelLine output. Merge and Qiege change Solid through boolean union and difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using Grand;
using Snow;

namespace EvroZo
{
    public class PuddleSolid:Entity
    {
        public Solid3d Solid = null;//基坑实体
        /// <summary>
        /// Filled by BuZhiJin and by ReadFiele; Transform moves these lines together with Solid.
        /// </summary>
        public List<PuddleLineGroup> Groups = new List<PuddleLineGroup>();

        private JB_2ZJ_JJ f_XJJ = JB_2ZJ_JJ.HB16;
        [Category("基坑实体")]
        [DisplayName("X向钢筋")]
        [EntityAttribute(Matching = true)]
        public String XJJ 
        {
            get { return f_XJJ.ToString(); }
            set { 
                // If Extract yields no value, the old setting stays, so a text it cannot parse
                // leaves the property unchanged.
                JB_2ZJ_JJ? d = JB_2ZJ_JJ.Extract(ref value, false);
                if (d.HasValue)
                {
                    f_XJJ = d.Value;
                }
            }
        }

        private JB_2ZJ_JJ f_YJJ = JB_2ZJ_JJ.HB16;
        [Category("基坑实体")]
        [DisplayName("Y向钢筋")]
        [EntityAttribute(Matching = true)]
        public String YJJ
        {
            get { return f_YJJ.ToString(); }
            set
            {
                JB_2ZJ_JJ? d = JB_2ZJ_JJ.Extract(ref value, false);
                if (d.HasValue)
                {
                    f_YJJ = d.Value;
                }
            }
        }

        private int f_Height = 1000;
        [Category("基坑实体"), DisplayName("有效板厚"), EntityAttribute(Matching = true)]
        public uint MaoHeight
        {
            get {return (uint)f_Height;}
            set {
                // Values outside 100..3000 are ignored rather than clamped. Setting 50 keeps the
                // previous value, for example 1000.
                if (value < 100 || value > 3000)
                {//有效板厚不合理
                    return;
                }
                f_Height = (int)value;
            }
        }

        private int f_BF = 50;
        [DisplayName("保护层"), Category("基坑实体"), EntityAttribute(Matching = true)]
        public uint BF
        {
            get { return (uint)f_BF; }
            set
            {
                // Only values above 100 are refused; 0 is accepted because the type is unsigned.
                if (value > 100)
                {
                    return;
                }
                f_BF = (int)value;
            }
        }

        private String f_MaoLong = "la";
        [Category("基坑实体"), DisplayName("锚固长度(la)"), EntityAttribute(Matching = true)]
        public String MaoLong { 
            get { return f_MaoLong; }
            set {
                f_MaoLong = value.Trim();
            }
        }

        public override void WriteFiele(Snow.SnowFile f)
        {
            base.WriteFiele(f);
            // A version number of 0 is written; ReadFiele reads it but does not branch on it.
            f.WriteInt16((Int16)0);//版本号

            f_XJJ.Write(f);
            f_YJJ.Write(f);
            f.WriteInt32(f_Height);
            f.WriteInt32(f_BF);
            f.WriteString(f_MaoLong);

            // A bool flag lets a null Solid round-trip, since ReadFiele creates a Solid only when
            // the flag is true.
            if (Solid == null)
            {
                f.WriteBool(false);
            }
            else
            {
                f.WriteBool(true);
                Solid.WriteFiele(f);
            }
            // Groups are written as a group count, then for each group its line count followed by
            // the lines, matching the nested loops in ReadFiele.
            f.WriteInt32(Groups.Count);
            for (int i = 0; i < Groups.Count; i++)
            {
                f.WriteInt32(Groups[i].Count);
                for (int j = 0; j < Groups[i].Count; j++)
                {
                    Groups[i][j].WriteFiele(f);
                }
            }
        }

        public override void ReadFiele(Snow.SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadInt16();//版本号

            f_XJJ = JB_2ZJ_JJ.Read(f);
            f_YJJ = JB_2ZJ_JJ.Read(f);
            f_Height = f.ReadInt32();
            f_BF = f.ReadInt32();
            f_MaoLong = f.ReadString();


            // Solid and Groups are reset first, so nothing from the previous state survives a
            // read.
            Solid = null;
            Groups = new List<PuddleLineGroup>();
            bool hav = f.ReadBool();
            if (hav)
            {
                Solid = new Solid3d();
                Solid.ReadFiele(f);
            }
            int c = f.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                int d = f.ReadInt32();
                PuddleLineGroup e = new PuddleLineGroup();
                for (int j = 0; j < d; j++)
                {
                    PuddleLine a = new PuddleLine();
                    a.ReadFiele(f);
                    e.Add(a);
                }
                Groups.Add(e);
            }
        }

        public PuddleSolid() { }                                //默认构造
        public PuddleSolid(Solid3d s) { Solid = new Solid3d(s); }//接口构造

        public bool Merge(PuddleSolid s)
        {
            if (Solid == null || s.Solid == null)
            {
                return false;
            }
            // Solids whose bounding boxes do not intersect are refused, so no union is attempted.
            // The argument's solid is only read, and Groups is not rebuilt here.
            if (!Solid.Bound.Intersect(s.Solid.Bound))
            {
                return false;
            }
            Solid3d A = Solid3d.Union(this.Solid, s.Solid);
            Solid = A;
            return true;
        }

        [Browsable(false)]
        public Bound3d Bound {
            get {
                return Solid.Bound;
            }
        }

        private SegmentLine3d[] XLine = null;//为了视觉效果
        /// <summary>
        /// Clears the XLine cache; Transform clears it the same way.
        /// </summary>
        public void Update()
        {
            XLine = null;
        }

        public override void Draw(Snow.Geometry g)
        {
            if (Solid == null)
            {
                return;
            }
            // GetLines returns edges as index pairs into Solid.Points, so each pair is drawn as
            // one segment.
            List<Tuple<Int32,Int32>> Z = Solid3d.FaceLink.GetLines(Solid.Faces);
            for(int i=0;i<Z.Count;i++)
            {
                Tuple<Int32, Int32> line = Z[i];
                Point3d a = Solid.Points[line.Item1].Point;
                Point3d b = Solid.Points[line.Item2].Point;
                g.DrawLine(a, b);
            }
        }

        public override void Transform(Matrax3d m)
        {
            XLine = null;
            // With no Solid, the groups are left where they are as well, because the early return
            // skips them.
            if (Solid == null)
            {
                return;
            }
            Solid.Transform(m);
            for (int i = 0; i < Groups.Count; i++)
            {
                for (int j = 0; j < Groups[i].Count; j++)
                {
                    Groups[i][j].Transform(m);
                }
            }
        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // The dialog is shown modally, and true is returned whatever the user does in it.
            SolidForm A = new SolidForm(this);
            A.ShowDialog();
            return true;
        }

        public List<SteelLine> BuZhiJin()
        {//最后的数据包括一个 板块的Z坐标在0位置的各种线，钢筋的基准线没有去重
            List<SteelLine> OutSteelOut = new List<SteelLine>();
            if (Solid == null)
            {
                return OutSteelOut;
            }
            
            // Groups is emptied before the first Transform, so old groups are not shifted and then
            // mixed with the new ones.
            Groups = new List<PuddleLineGroup>();
            Point3d p = Solid.Bound.CorePoint();
            Matrax3d m = Matrax3d.CreateTranslated(p.ToVector().R());
            Transform(m);//将平面模型坐标系 移动到 几何中心 为原点

            Solid3d SolidB = new Solid3d(Solid);//构造符合不等式组的无切角实体模型
            List<SolidPlane> Planes0 = SolidB.GetSolidPlanes();
            // Each plane is merged before the neighbour vectors are set, because SetPointVector
            // receives the whole merged list.
            List<SolidPlane> Planes = Planes0.Select(a => a.Merge()).ToList();//合并共面面

            foreach (SolidPlane item in Planes)
            {
                item.SetPointVector(Planes);
            }
            foreach (SolidPlane item in Planes)
            {
                // Every plane is offset by the cover, with the solid's upper Z as reference,
                // before it becomes a PuddlePlane.
                item.OffBao(f_BF, Solid.Bound.Z2);//根据保护层偏移平面
            }

            List<PuddlePlane> Planes1 = Planes.Select(a => new PuddlePlane(a)).ToList();

            // This matrix is built now from the same core point, but it is applied only after
            // Groups is filled, so the new groups move back together with Solid.
            m = Matrax3d.CreateTranslated(p.ToVector());

            foreach (PuddlePlane item in Planes1)
            {
                item.Buzi(f_XJJ, f_YJJ);
            }

            //布置钢筋
            for (int i = 0; i < Planes1.Count; i++)
            {
                for (int j1 = 0; j1 < Planes1[i].Segments.Count; j1++)
                {
                    PuddleLineData a = Planes1[i].Segments[j1];
                    // The segment records its own plane in Flats before the search, so its source
                    // plane is always present there.
                    a.Flats.Add(Planes1[i]);
                    // The scan over all planes repeats as long as some GetFang call returns true,
                    // restarting after each success. It stops after a full pass in which every
                    // call returns false. The first loop passes true and the second passes false.
                    for (bool k = true; k; k = k)
                    {
                        k = false;
                        for (int j = 0; j < Planes1.Count; j++)
                        {
                            k = Planes1[j].GetFang(a, true, Planes1[i], this);//搭接成功与否同时触发这两个函数
                            if (k)
                            {
                                break;
                            }
                        }
                    }
                    for (bool k = true; k; k = k)
                    {
                        k = false;
                        for (int j = 0; j < Planes1.Count; j++)
                        {
                            k = Planes1[j].GetFang(a, false, Planes1[i], this);//搭接成功与否同时触发这两个函数
                            if (k)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            foreach (PuddlePlane item in Planes1)
            {
                PuddleLineGroup Z = new PuddleLineGroup(item, Bound.Z2, f_MaoLong, f_Height);
                // Planes that yield no lines add no empty group.
                if (Z.Count > 0)
                {
                    Groups.Add(Z);
                }
            }

            Transform(m);//还原到模型坐标系

            //输出数组
            for (int i = 0; i < Groups.Count; i++)
            {
                // Steel lines are collected only after the transform back, so the output is in
                // model coordinates.
                OutSteelOut.AddRange(Groups[i].GetSteel());
            }
            return OutSteelOut;
        }

        public bool Qiege(Bound2d b)
        {
            // The plan overlap of the solid and the window.
            if (!new Bound2d(Bound.LBPoint.To2d(), Bound.RTPoint.To2d()).Intersect(b))
            {
                return false;
            }
            // The cutter is a pillar over the window with the solid's full height. For example, a
            // window from X 0 to 200 and Y 0 to 300 on a solid spanning Z 0 to 1000 gives a 200 by
            // 300 by 1000 box starting at Z1.
            Solid3d C = Solid3d.CreatePillar(new Point3d(b.X1, b.Y1, Bound.Z1), b.X2 - b.X1, b.Y2 - b.Y1, Bound.Z2 - Bound.Z1);
            // Only Solid is replaced; Groups keeps lines from the last BuZhiJin until it is run
            // again.
            Solid = Solid3d.Difference(Solid, C);
            return true;
        }
    }


}
