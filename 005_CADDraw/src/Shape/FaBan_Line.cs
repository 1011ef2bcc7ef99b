/*
 * Represents one AutoCAD line as a plate strip whose attributes (Type, Joint, Elevation, the
 * setbacks and the two groove strings) are stored in the line's extended data and read back from
 * it. The Line constructor copies the end points and reads the XData when its shape-type entry is
 * 5. GetBuffer and SaveToLine write the same fields back in the version 2 layout, and
 * LoadFromXData can also read an older layout. LoadFromPlate and CopyFrom fill the attributes from
 * a plate or another strip without touching geometry. SortAndCheckEnds and Sort order groups of
 * strips across their direction and read each line's Length or Delta, so mLine must be set before
 * those calls.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CADDraw.Bases;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    public class FaBan_Line : ShapeBase
    {
        /// <summary>
        /// Written as a 16-bit integer at XData index 3. LoadFromPlate takes the X-direction plate
        /// values only for 0 and the Y-direction values for any other value. Sort gives 0 and 1 a
        /// fixed ordering axis.
        /// </summary>
        public short Type; //0 底横向 1底纵向 2面横向 3面纵向
        /// <summary>
        /// In version 2 data this is saved as its ToString text and read back through an explicit
        /// string cast. Older data rebuilds it from three numbers.
        /// </summary>
        public PartSpec Joint; //截面or厚径
        /// <summary>
        /// Elevation and both setbacks are stored as 32-bit integers. These defaults stay in place
        /// when the line has no matching XData.
        /// </summary>
        public int Elevation = 70; //清边距 以 mm 为单位
        public int StartSetback = 50; //板耳尺寸 以 mm 为单位
        public int EndSetback = 50; //板耳尺寸 以 mm 为单位
        /// <summary>
        /// Both groove strings are stored as ASCII XData entries. They are copied from a plate
        /// unchanged, whatever the Type.
        /// </summary>
        public string ZWangou = ""; //左豁口
        public string YWangou = ""; //右豁口

        /// <summary>
        /// SaveToLine writes XData onto this line and returns it. Sort and SortAndCheckEnds read
        /// its Length and Delta, so it must be set before they run.
        /// </summary>
        public Line mLine; //指向的图元
        /// <summary>
        /// GetBuffer does not write this value and LoadFromXData does not read it, so it is not
        /// kept in the XData.
        /// </summary>
        public int Scale = 1; //数量
        /// <summary>
        /// Only the Line constructor sets these here. The sorting methods compare these stored
        /// points, not the live line's.
        /// </summary>
        public Point3d StartPoint;
        public Point3d EndPoint;

        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FaBan_Line()
        {
            //检查图层
            var id = LayerTools.CreateLayer(AutoDraw.DefaultFaBanLayer().Name, AutoDraw.DefaultFaBanLayer().ColorIndex);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="l"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FaBan_Line(Line l)
        {
            //检查图层
            var id = LayerTools.CreateLayer(AutoDraw.DefaultFaBanLayer().Name, AutoDraw.DefaultFaBanLayer().ColorIndex);

            this.StartPoint = l.StartPoint;
            this.EndPoint = l.EndPoint;
            this.mLine = l;
            // GetBuffer writes the application name at index 0 and the shape type at index 1, so 5
            // marks a line already saved as this shape. Other lines keep the field defaults.
            if (l.XData!=null&&(l.XData.AsArray()[1].Value as short?) == 5)
            {
                LoadFromXData();
            }
        }

        /// <summary>
        /// 2D中心点
        /// </summary>
        public Point2d Center => Extend.ToPoint2d(Tools.MidPoint(StartPoint, EndPoint));

        /// <summary>
        /// 长度
        /// </summary>
        public double Length => StartPoint. DistanceTo(EndPoint);
    
        /// <summary>
        /// Appends ten entries in a fixed order: app name, shape type, version, Type, Joint text,
        /// Elevation, StartSetback, EndSetback, ZWangou, YWangou. LoadFromXData's version 2 branch
        /// reads them by these indexes, so both must change together. It also sets ShapeType and
        /// Version on the object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetBuffer(List<TypedValue> bs)
        {
            ShapeType = 5; //基础板开口
            Version = 2; //版本号直接设置为2
            // AutoCAD requires each XData group to begin with its registered application name.
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataRegAppName, AutoDraw.AppName));
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataInteger16, ShapeType));
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataInteger16, Version));
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataInteger16, Type));           
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataAsciiString, Joint.ToString())); //统一写入JBZJ
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataInteger32, Elevation));
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataInteger32, StartSetback));
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataInteger32, EndSetback));
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataAsciiString, ZWangou));
            bs.Add(new TypedValue((int) DxfCode.ExtendedDataAsciiString, YWangou));
        }
        /// <summary>
        /// 读取扩展数据 把扩展数据转化为自定义类
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadFromXData()
        {
            try
            {
                var res = mLine.XData;
                var vs = res.AsArray();
                // Version at index 2 picks the layout. A value of 2 means the current ten-entry
                // form; any other value is read as the older twelve-entry form, where the joint
                // takes three slots.
                Version = (short) vs[2].Value;
                Type = (short) vs[3].Value;              
                if (Version == 2)
                {
                    Joint = (PartSpec) (string) vs[4].Value;
                    Elevation = (int) vs[5].Value;
                    StartSetback = (int) vs[6].Value;
                    EndSetback = (int) vs[7].Value;
                    ZWangou = (string) vs[8].Value;
                    YWangou = (string) vs[9].Value;
                }
                else
                {
                    var JB = (short) vs[4].Value;
                    // This local shadows the Type field and is the value cast to BarDiameter. The
                    // field was already read from index 3.
                    var Type = (short) vs[5].Value;
                    var ZJ = (int) vs[6].Value;
                    Joint = new PartSpec((JointKind) JB, (BarDiameter) Type, ZJ);
                    Elevation = (int) vs[7].Value;
                    StartSetback = (int) vs[8].Value;
                    EndSetback = (int) vs[9].Value;
                    ZWangou = (string) vs[10].Value;
                    YWangou = (string) vs[11].Value;
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a short buffer or a value of the wrong type, is only
                // reported on the command line. Fields assigned before the failure keep their new
                // values, and the rest keep the old ones.
                Tools.WorkingEditor.WriteMessage(e.Message);
            }
        }
        /// <summary>
        /// 从基础板中读取属性
        /// </summary>
        /// <param name="a"></param>
        /// <param name="type"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadFromPlate(PlateShape a, short type)
        {
            // Type 0 takes the plate's X set of values; every other type takes the Y set.
            Type = type;
            if (type == 0)
            {
                Joint = a.JointX;
                Elevation = a.SpacingX;
                StartSetback = a.MarginXStart;
                EndSetback = a.MarginXEnd;
            }
            else
            {
                Joint = a.JointY;
                Elevation = a.SpacingY;
                StartSetback = a.MarginYStart;
                EndSetback = a.MarginYEnd;
            }

            ZWangou = a.ZGroove;
            YWangou = a.YGroove;
        }

        /// <summary>
        /// 写入属性值
        /// </summary>
        /// <param name="fr"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CopyFrom(FaBan_Line fr)
        {
            // Copies attributes only; the points, mLine and Scale stay with this object.
            Type = fr.Type;
            Joint = fr.Joint;
            Elevation = fr.Elevation;
            StartSetback = fr.StartSetback;
            EndSetback = fr.EndSetback;
            ZWangou = fr.ZWangou;
            YWangou = fr.YWangou;
        }

        /// <summary>
        /// 转化成图元
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Line SaveToLine()
        {
            var tvs = new List<TypedValue>();
            GetBuffer(tvs);
            var buffer = new ResultBuffer(tvs.ToArray());
            // With no line attached, nothing is written and null is returned.
            if (mLine != null)
            {
                mLine.XData = buffer;
            }

            return mLine;
        }

        /// <summary>
        /// 给所选的板条排序
        /// 按照他们的中间点相对当前线法向的方向排序
        /// </summary>
        /// <param name="fbs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool SortAndCheckEnds(List<FaBan_Line> fbs)
        {
            // A line whose length differs from the first one by more than 3 units returns false before any sorting.
            if (fbs.Any(t => Math.Abs(t.mLine.Length - fbs[0].mLine.Length) > 3.0))
            {
                return false;//长度不等的线 报错
            }
            // Both branches run the same steps. h is this line's direction turned 90°
            // counterclockwise about Z, and a pair i<j is swapped when j's midpoint lies behind
            // i's along h, which leaves the list ascending along h. Example: this line from (0,0)
            // to (10,0) gives h=(0,1,0), and midpoints at y 5, 0, 10 become 0, 5, 10 after the
            // first pair swaps.
            if (Type == 0)
            {
                Vector3d g = this.EndPoint - this.StartPoint;
                g = g.GetNormal();
                Vector3d h = g.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                for (int i = 0; i < fbs.Count; i++)
                {
                    for (int j = i + 1; j < fbs.Count; j++)
                    {
                        g = Tools.MidPoint(fbs[j].StartPoint, fbs[j].EndPoint) - Tools.MidPoint(fbs[i].StartPoint, fbs[i].EndPoint);
                        g = g.GetNormal();
                        // An angle of exactly 90°, as for midpoints offset only along the line,
                        // does not swap that pair.
                        if (g.GetAngleTo(h) > Math.PI / 2)
                        {
                            FaBan_Line s = fbs[i];
                            fbs[i] = fbs[j];
                            fbs[j] = s;
                        }
                    }
                }
                // Point3d equality uses the default tolerance. When this strip's start matches the
                // first or last strip, the empty block falls through to return false, so true
                // means this strip lies strictly inside the sorted group. An empty list throws
                // here because of fbs[0].
                if (StartPoint == fbs[0].StartPoint || StartPoint == fbs[fbs.Count - 1].StartPoint)
                {

                }
                else
                {
                    return true;
                }
            }
            else
            {
                Vector3d g = this.EndPoint - this.StartPoint;
                g = g.GetNormal();
                Vector3d h = g.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                for (int i = 0; i < fbs.Count; i++)
                {
                    for (int j = i + 1; j < fbs.Count; j++)
                    {
                        g = Tools.MidPoint(fbs[j].StartPoint, fbs[j].EndPoint) - Tools.MidPoint(fbs[i].StartPoint, fbs[i].EndPoint);
                        g = g.GetNormal();
                        if (g.GetAngleTo(h) > Math.PI / 2)
                        {
                            FaBan_Line s = fbs[i];
                            fbs[i] = fbs[j];
                            fbs[j] = s;
                        }
                    }
                }
                if (StartPoint == fbs[0].StartPoint || StartPoint == fbs[fbs.Count - 1].StartPoint)
                {

                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="fbs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Sort(List<FaBan_Line> fbs)
        {
            // Fewer than two strips need no ordering, and no mLine is read.
            if (fbs.Count < 2)
            {
                return;
            }

            // The first strip's Delta and Type alone set the axis for the whole list.
            var dir = fbs[0].mLine.Delta;
            dir = dir.GetNormal();
            var nd = dir.RotateBy(Math.PI / 2, Vector3d.ZAxis);
            Vector3d front = Vector3d.XAxis;
            // For Type 0, nd is flipped to point within 90° of +Y, and for Type 1 within 90° of
            // +X, so the order does not depend on which way the first line was drawn. Other types
            // keep the left normal of fbs[0]. Example: a horizontal line drawn right to left has
            // dir (-1,0,0) and nd (0,-1,0), which is flipped to (0,1,0).
            if (fbs[0].Type == 0) //横向
            {
                front = Vector3d.YAxis;
                if (nd.GetAngleTo(front) > Math.PI / 2)
                {
                    nd = -nd;
                }
            }
            else if (fbs[0].Type == 1) //纵向
            {
                front = Vector3d.XAxis;
                if (nd.GetAngleTo(front) > Math.PI / 2)
                {
                    nd = -nd;
                }
            }

            // Bubble sort over adjacent pairs in Count-1 passes, comparing start points rather
            // than midpoints. A pair is swapped when the next start lies behind the current one
            // along nd, so the result ascends along nd.
            for (int i = 0; i < fbs.Count - 1; i++)
            {
                for (int j = 0; j < fbs.Count - 1; j++)
                {
                    dir = fbs[j + 1].StartPoint - fbs[j].StartPoint;
                    Vector3d di = dir.GetNormal();
                    if (di.GetAngleTo(nd) > Math.PI / 2)
                    {
                        FaBan_Line s = fbs[j];
                        fbs[j] = fbs[j + 1];
                        fbs[j + 1] = s;
                    }
                }
            }
        }
    }
}
