/*
 * Keeps an editable open polyline of 2D points on layer "界线" and draws it in white. Vertex grips
 * move or delete points, and midpoint cross grips insert new ones through InsertPoint, which then
 * runs RemoveNearPoints with a 10-unit tolerance. Transform rewrites each point in place, and the
 * file form is one byte followed by the point array.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using BeamSettings;
using CrossGrips;


namespace UtilityBeam
{
    /// <summary>
    /// 边线
    /// </summary>
    public class PartitionLine : Entity
    {
        
     
        /// <summary>
        /// Null after the parameterless constructor until ReadFiele fills it; PointCount reports 0
        /// in that state.
        /// </summary>
        internal List<Point2d> Points;

        /// <summary>
        /// 点个数
        /// </summary>
        /// <returns></returns>
        internal int PointCount()
        {
            return Points == null ? 0 : Points.Count;
        }
        /// <summary>
        /// 按索引取值
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        internal Point2d GetPoint(int p)
        {
            return Points[p];
        }

        /// <summary>
        /// 按索引赋值
        /// </summary>
        /// <param name="p"></param>
        /// <param name="value"></param>
        internal void SetPoint(int p, Point2d value)
        {
            Points[p] = value;
        }


        internal Bound2d GetBounds()
        {
            return new Bound2d(Points);
        }

        /// <summary>
        /// 是否可以删除
        /// </summary>
        /// <returns></returns>
        public bool IsDel()
        {
            // Compares the distance between the bound's (X1,Y1) and (X2,Y2) points against 1000;
            // only a distance below 1000 gives true, so exactly 1000 gives false.
            var bu = new Bound2d(this.Points);
            var p1 = new Point2d(bu.X1, bu.Y1);
            var p2 = new Point2d(bu.X2, bu.Y2);
            return (p1 - p2).Length() < 1000;
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public PartitionLine()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="points"></param>
        public PartitionLine(IList<Point2d> points)
        {
            this.Points = points.ToList();
            this.Layer = "界线";
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Geometry g)
        {
            g.SetColor(Color.White);
            g.DrawPolyline(Points,false);
        }

        /// <summary>
        /// 从文件中读取
        /// </summary>
        /// <param name="f"></param>
        public override void ReadFiele(SnowFile f)
        {
            // Discards the leading byte that WriteFiele writes as 0, then sets the layer name
            // again because WriteFiele does not write it.
            f.ReadByte();
            Points = f.ReadPoint2dArray().ToList();
            this.Layer = "界线";
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="f"></param>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(0);
            f.WritePoint2dArray(Points);
        }



        /// <summary>
        /// 变换
        /// </summary>
        /// <param name="m"></param>
        public override void Transform(Matrax3d m)
        {
            for (int i = 0; i < PointCount(); i++)
            {
                SetPoint(i, GetPoint(i).Transform(m));
            }
        }


        /// <summary>
        /// 平移
        /// </summary>
        /// <param name="v"></param>
        public void Drag(Vector3d v)
        {
            var m = Matrax3d.CreateTranslated(v);
            this.Transform(m);
        }

        /// <summary>
        /// 获取编辑点
        /// </summary>
        /// <param name="grips"></param>
        public override void GetGripPoints(List<Grip> grips)
        {
            // Adds a vertex grip tagged with index i for every point but the last, plus a
            // CrossGrip at the middle of segment i tagged with i; the last vertex gets its own
            // grip after the loop. Three points give V0, C0, V1, C1, V2.
            for (int i = 0; i < this.PointCount()-1; i++)
            {
                grips.Add(new Grip( GetPoint(i),  i));
                var mid = GetPoint(i).Mid(GetPoint(i+1));
                grips.Add(new CrossGrip(mid.To3d(), i));
            }
            grips.Add(new Grip(GetPoint(this.PointCount() - 1), this.PointCount() - 1));
        }

        /// <summary>
        /// 移动编辑点
        /// </summary>
        /// <param name="g"></param>
        /// <param name="offset"></param>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            var p = (g.Point + offset).To2d();
            int id;
            // A CrossGrip on this line inserts the dropped point after vertex Data, which splits
            // that segment; cross grips of other entities are ignored.
            if (g is CrossGrip )
           {
                if (g.entity.Equals(this))
                    InsertPoint((int)g.Data,p);
            }
            else
            {
                id = (int)g.Data;
                // Dropping a vertex within 5 units of any other vertex deletes the dragged vertex
                // instead of moving it; id becomes -1 so the final SetPoint is skipped.
                for (int i = 0; i < this.PointCount(); i++)
                {
                    if (i == id) continue;
                    if (GeometryHelpers.IsNear2d(p, GetPoint(i), 5))
                    {
                        Points.RemoveAt(id);
                        id = -1;
                        break;
                    }
                }
                if (id > -1) SetPoint(id, p);
            }
        }



        //去除重合点
        internal void RemoveNearPoints()
        {
            for (int i = 0; i < this.PointCount(); i++)
            {
                for (int j = i+1; j < this.PointCount(); j++)
                {
                    // Removes point i and keeps the later one, then steps i back so the point that
                    // shifted into slot i is checked next; break leaves the inner loop because its
                    // reference point is gone.
                    if (GeometryHelpers.IsNear2d(GetPoint(i) , GetPoint(j), 10))
                    {
                        Points.RemoveAt(i--);
                        break;
                    }
                        
                }
            }
        }

        //插入
        internal void InsertPoint(int id , Point2d p)
        {
            // Shifts points up by one using a copy: for A,B,C with id 0 the list goes A,B,C,p,
            // then A,p,C,p, and the loop copies B and C back to give A,p,B,C. The cleanup
            // afterwards may drop p or an earlier point lying within 10 units of it.
            var ps = this.Points.ToList();
            Points.Add(p);
            SetPoint(id + 1, p);
            for (int i = id + 2; i < this.PointCount(); i++)
            {
                SetPoint(i, ps[i - 1]);
            }
            RemoveNearPoints();
        }
    }
}
