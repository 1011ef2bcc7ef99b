using System.Linq;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// The data of a pit (Puddle): its sizes, where it lies and the points and solid made of them.
    /// </summary>
    public static class DugzPoints
    {
        /// <summary>
        /// A pit in its own frame: the outline runs x 0..长度, y 0..宽度 and is moved to 中点坐标,
        /// turned by 底盘角度. On each side lie an inner width beside the outline (水池宽度1 left,
        /// 水池宽度2 right, 右侧长度 below, 右侧宽度 above) and beyond it an outer width, the slope's
        /// run over 总高度 (底部宽度 left, 底部长度 right, 左侧长度 below, 左侧宽度 above), as Puddle's
        /// dimensions chain them.
        /// </summary>
        public class 项目属性
        {
            public int 总高度, 宽度, 长度, 水池宽度1, 水池宽度2, 底部宽度, 底部长度, 右侧长度, 右侧宽度, 左侧长度, 左侧宽度;
            public double 底盘角度;
            public Point2d 中点坐标;

            public 项目属性() { }

            /// <summary>Reads what 写入文件 wrote: the eleven sizes in the order declared, the angle, the place.</summary>
            public 项目属性(SnowFile f)
            {
                总高度 = f.ReadInt32(); 宽度 = f.ReadInt32(); 长度 = f.ReadInt32();
                水池宽度1 = f.ReadInt32(); 水池宽度2 = f.ReadInt32();
                底部宽度 = f.ReadInt32(); 底部长度 = f.ReadInt32();
                右侧长度 = f.ReadInt32(); 右侧宽度 = f.ReadInt32();
                左侧长度 = f.ReadInt32(); 左侧宽度 = f.ReadInt32();
                底盘角度 = f.ReadDouble();
                中点坐标 = f.ReadPoint2d();
            }

            public void 写入文件(SnowFile f)
            {
                foreach (int v in new[] { 总高度, 宽度, 长度, 水池宽度1, 水池宽度2, 底部宽度, 底部长度, 右侧长度, 右侧宽度, 左侧长度, 左侧宽度 })
                    f.WriteInt32(v);
                f.WriteDouble(底盘角度);
                f.WritePoint2d(中点坐标);
            }

            /// <summary>The outline in the pit's frame, corners (0,0), (长度,0), (长度,宽度), (0,宽度).</summary>
            public Point2d[] 项目边框线条()
            {
                return new[] { new Point2d(0, 0), new Point2d(长度, 0), new Point2d(长度, 宽度), new Point2d(0, 宽度) };
            }

            /// <summary>
            /// The two loops in the pit's frame, corners in the outline's order: 0-3 the outline
            /// widened by the inner widths, at the pit's foot (层 − 总高度); 4-7 that loop widened
            /// by the outer widths, at its top (层, the level the pit is cut from).
            /// </summary>
            public Point3d[] 待绘制图层点列表(int 层)
            {
                double x1 = -水池宽度1, x2 = 长度 + 水池宽度2, y1 = -右侧长度, y2 = 宽度 + 右侧宽度;
                double z = 层 - 总高度;
                double X1 = x1 - 底部宽度, X2 = x2 + 底部长度, Y1 = y1 - 左侧长度, Y2 = y2 + 左侧宽度;
                return new[] {
                    new Point3d(x1, y1, z), new Point3d(x2, y1, z), new Point3d(x2, y2, z), new Point3d(x1, y2, z),
                    new Point3d(X1, Y1, 层), new Point3d(X2, Y1, 层), new Point3d(X2, Y2, 层), new Point3d(X1, Y2, 层) };
            }

            /// <summary>
            /// The pit as a closed solid in the drawing's frame: the foot loop below, the top loop
            /// above and the four slopes between, faced as Solid3d.CreateCube faces its corners.
            /// </summary>
            public Solid3d 项目三维数据()
            {
                Matrax3d m = Matrax3d.CreateTranslated(中点坐标.To3d().ToVector()) * Matrax3d.CreateRotate(Vector3d.ZAxis, 底盘角度);
                Solid3d s = new Solid3d();
                int[] p = 待绘制图层点列表(0).Select(a => s.Points.Add(m * a)).ToArray();
                int[] ids = { 0, 1, 2, 0, 2, 3, 0, 1, 5, 0, 5, 4, 1, 2, 6, 1, 6, 5, 2, 3, 6, 3, 7, 6, 3, 0, 4, 3, 4, 7, 4, 5, 6, 4, 6, 7 };
                for (int i = 0; i < ids.Length; i += 3)
                    s.Faces.Add(new Face(s.Points, p[ids[i]], p[ids[i + 1]], p[ids[i + 2]]));
                s.Bound = s.Points.Bound();
                return s;
            }
        }
    }
}
