/*
 * Keeps an ordered list of ConnPoint joints along a bar, where each joint's Span is its distance
 * from the joint before it, so a joint's position is the start plus the sum of the spans up to and
 * including it. An empty list may be stored as a null array, and Count reports that as zero.
 * Adding and removing go through Grand.Overt helpers, which get the array by ref. AdjustOffset and
 * TrimBeyond edit spans and entries, and DrawJoints walks the running position to draw each
 * joint's symbol and labels. Storage is a UInt16 count followed by each ConnPoint.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityBeam
{
    /// <summary>
    /// 接头数组
    /// </summary>
    public class ConnPointArray : IFileObject
    {
        /// <summary>
        /// Null when nothing has been added or read, so members that touch it directly check for
        /// null first.
        /// </summary>
        ConnPoint[] _jis;

        public int Count
        {
            get
            {
                if (_jis == null)
                    return 0;
                return _jis.Length;
            }
        }

        /// <summary>
        /// A negative index counts back from the end: with 3 joints, -1 becomes 2. Either way the
        /// array must already exist.
        /// </summary>
        public ConnPoint this[int i]
        {
            set
            {
                if (i < 0)
                    i += (_jis.Length);
                _jis[i] = value;
            }
            get
            {
                if (i < 0)
                    i += (_jis.Length);
                return _jis[i];
            }
        }

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public ConnPointArray()
        {
            _jis = null;
        }

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public ConnPointArray(ConnPoint[] js)
        {
            // Keeps the caller's array itself, not a copy, so later changes to that array show up
            // here.
            _jis = js;
        }

        /// <summary>
        /// 在末尾插入元素
        /// </summary>
        public void Add(ConnPoint j)
        {
            Grand.Overt.ArrayLastAdd(ref _jis, j);
        }

        /// <summary>
        /// 在序号 P 处插入元素
        /// </summary>
        public void Insert(int P, ConnPoint j)
        {
            Grand.Overt.ArrayInsertAdd(ref _jis, P, j);
        }

        /// <summary>
        /// 复制
        /// </summary>
        internal ConnPointArray Duplicate()
        {
            // Returns null rather than an empty array when there are no joints. ToArray gives this
            // copy its own array.
            if (Count == 0)
                return null;
            return new ConnPointArray(_jis.ToArray());
        }

        /// <summary>
        /// 删除接头
        /// </summary>
        internal void RemoveAt(int a)
        {
            if (_jis == null)
                return;
            Grand.Overt.ArrayRemoveAt(ref _jis, a);
        }

        /// <summary>
        /// 伸缩接头
        /// a 是接头距离开始点的距离， b是要改变距离的接头的序号，c是
        /// 是否需要保持总长度不变，d为方向
        /// </summary>
        internal void AdjustOffset(int a, int b, bool c, IGarvoriaType d)
        {
            // The new span is the requested distance a minus half of f, where f is this joint's
            // Length plus the previous joint's Length. For example, a = 1000, Length 400 and
            // previous Length 300 give f = 700 and 1000 - 350 = 650 before rounding. A result
            // under 50 leaves everything unchanged.
            ConnPoint aV = this[b];
            int e = (int)aV.Span;
            int f = (int)aV.Length;
            if (b > 0)
                f = f + this[b - 1].Length;
            f = BeamSettings.GeometryHelpers.RoundToTenth(a - f * 0.5);
            if (f < 50)
                return;
            aV.Span = (uint)Math.Abs(f);
            this[b] = aV;
            a = (int)aV.Span;
            // Joint 0's span takes the opposite change. Joints from b onward keep their positions,
            // and only those before b move.
            if (c)
            {
                b = 0;
                aV = this[b];
                aV.Span = aV.Span + ((uint)(e - a));
                this[b] = aV;
            }
        }

        /// <summary>
        /// 绘制接头
        /// </summary>
        /// <param name="a">绘图对象</param>
        /// <param name="b">起点</param>
        /// <param name="j">线宽</param>
        /// <param name="B">文字高度</param>
        internal void DrawJoints(Geometry a, Point2d b, int j, int B)
        {
            if (_jis == null || _jis.Length == 0)
                return;
            // N starts at the given start point and moves along the X axis by each joint's Span.
            // NB is the perpendicular used for tick and text offsets.
            Point2d N = b;
            Vector2d NA = Vector2d.XAxis;
            Vector2d NB = NA.Rotate90();
            bool mw = a is PrintingGeometry;

            if (mw)
            {
                // Printing output uses text 70 units taller.
                B += 70;
            }

            int oO = 0;
            foreach (ConnPoint p in _jis)
            {
                N += NA * p.Span;
                // The symbol runs from s to t, r units on each side of the joint position.
                int r = p.GetRequiredLength();

                // 第一个点
                Point2d s = N - (NA * r);
                // 第二个点
                Point2d t = N + (NA * r);

                a.SetColor(VerClass.CyanLine);

                List<Point2d> v = new List<Point2d>();
                BeamJieTouEnum k = p.GetJointType();
                int l = j;
                switch (k)
                {
                    // Lap joint: three perpendicular ticks, one 20 units inside each end and one
                    // at the joint position itself, because s + r equals N.
                    case BeamJieTouEnum.搭接:
                        v = new List<Point2d>();
                        v.Add((s + (NA * 20d)) - (NB * (l + 20)));
                        v.Add((s + (NA * 20d)) + (NB * (l + 20)));
                        a.DrawPolyline(v, 10, false);

                        s = s + NA * r;
                        v = new List<Point2d>();
                        v.Add(s - (NB * (l + 20)));
                        v.Add(s + (NB * (l + 20)));
                        a.DrawPolyline(v, 10, false);

                        v = new List<Point2d>();
                        v.Add((t - (NA * 20d)) - (NB * (l + 20)));
                        v.Add((t - (NA * 20d)) + (NB * (l + 20)));
                        a.DrawPolyline(v, 10, false);
                        break;
                    case BeamJieTouEnum.套筒:
                        // Printing widens the sleeve stroke by 60. Since l is also used for the
                        // text anchor below, the labels move outward too.
                        if (mw)
                            l += 60;

                        v.Add(s);
                        v.Add(t);
                        a.DrawPolyline(v, l + 10, false);

                        break;
                    case BeamJieTouEnum.反丝套筒:
                        if (mw)
                            l += 60;
                        v.Add(s);
                        v.Add(t);
                        a.DrawPolyline(v, l + 10, false);

                        v = new List<Point2d>();
                        // Reverse-thread sleeve: a second, thinner line drawn across the sleeve
                        // stroke, from below one end to above the other.
                        v.Add(s - (NB * ((l * 0.5) + 55)));
                        v.Add(t + (NB * ((l * 0.5) + 55)));
                        a.DrawPolyline(v, j, false);
                        break;
                    case BeamJieTouEnum.单面焊:
                    case BeamJieTouEnum.双面焊:
                        // Both weld types draw the same diagonal stroke across the joint.
                        v.Add(s - NB * ((l + 5) * 0.5));
                        v.Add(t + NB * ((l + 5) * 0.5));
                        a.DrawPolyline(v, 8, false);
                        break;
                    case BeamJieTouEnum.对焊:
                        a.FillCircle(N.To3d(), l + 20);
                        break;
                    default:
                        break;
                }

                a.SetColor(VerClass.DarkGrayLine);

                // 其他情形都添加文字
                Point3d Ao = (N - NB * (l + 10)).To3d();
                int M = 10;
                switch (k)
                {
                    case BeamJieTouEnum.套筒:
                    case BeamJieTouEnum.反丝套筒:
                    case BeamJieTouEnum.对焊:
                        // For sleeves and butt welds the length text is drawn only when Length is
                        // non-zero, and a zero length changes the last DrawString argument of the
                        // type label from 10 to 9. These types skip the EditText record for the
                        // length.
                        if (p.Length == 0)
                            M = 9;
                        else
                            a.DrawString(p.Length.ToString(), Ao, B, NA.Angle(Vector2d.XAxis),
                                VerClass.EffectiveScale(), 8);
                        break;
                    default:
                        // The EditText record holds 5, the joint's index, 0 for the length field
                        // or 1 for the type description, and then the value.
                        a.EditText(new object[] { 5, oO, 0, p.Length });
                        a.DrawString(p.Length.ToString(), Ao, B, NA.Angle(Vector2d.XAxis),
                            VerClass.EffectiveScale(), 8);
                        break;
                }

                String QbA = EnumHelper.GetDescription(p.GetJointType());
                a.EditText( new object[] { 5, oO, 1, QbA } ); 
                a.DrawString(QbA, Ao, B, NA.Angle(Vector2d.XAxis),
                                VerClass.EffectiveScale(), M);

                oO++;
            }
        }

        /// <summary>
        /// 删除超出长度b的接头，a为起始位置
        /// </summary>
        internal void TrimBeyond(int a, int b)
        {
            if (Count == 0)
                return;
            // Each entry adds its span to a, so a holds that joint's position. Once a joint's end,
            // position plus Length, goes past b, that joint and every joint after it are removed.
            // For example, with start 0, spans 1000 and 2000, Length 500 and b = 2500, the first
            // joint ends at 1500 and stays, and the second ends at 3500 and is removed.
            for (int i = 0; i < _jis.Length; i++)
            {
                a += (int)_jis[i].Span;
                if (a + _jis[i].Length > b)
                {
                    int o = Count - 1;
                    // 删除后面的接头，不可以循环删除，因为会进入死循环
                    while (o >= i)
                    {
                        // Removal runs from the last index down to i, so the indexes still to be
                        // removed don't shift.
                        Grand.Overt.ArrayRemoveAt(ref _jis, o--);
                    }
                }
            }
        }

        /// <summary>
        /// 是否存在搭接
        /// </summary>
        internal bool HasLapJoint()
        {
            if (_jis == null)
                return false;
            return _jis.Count(H => H.GetJointType() == BeamJieTouEnum.搭接) > 0;
        }

        /// <summary>
        /// 返回一个接头数组
        /// </summary>
        internal static ConnPointArray CreateFromOffsets(BeamJieTouEnum a, int b, List<int> Xs)
        {
            if (Xs == null || Xs.Count == 0)
                return null;

            ConnPointArray d = new ConnPointArray();
            foreach (int x in Xs)
            {
                // Every joint gets the same type a and the value b cast to ushort, and each offset
                // x becomes a Span cast to uint. Null or empty input returns null, not an empty
                // list.
                ConnPoint c = new ConnPoint(a, (ushort)b, (uint)x);
                d.Add(c);
            }
            return d;
        }

        /// <summary>
        /// FileObject 写实现
        /// </summary>
        public void Write(IWriteObject f)
        {
            // The count is written as a UInt16, followed by the ConnPoints in order.
            f.WriteUInt16((ushort)Count);

            for (int i = 0; i < Count; i++)
            {
                _jis[i].Write(f);
            }
        }

        /// <summary>
        /// FileObject 读实现
        /// </summary>
        public void Read(IReadObject f)
        {
            int a = f.ReadUInt16();

            // A stored count of zero leaves the array null, which matches a freshly built empty
            // list.
            _jis = a == 0 ? null : new ConnPoint[a];
            for (int i = 0; i < a; i++)
            {
                _jis[i] = f.ReadObject<ConnPoint>();
            }
        }

        public static void WriteFile(ConnPointArray arr, SnowFile f)
        {
            // A null list and an empty list are both written as count 0, so ReadFile turns either
            // one back into null.
            if (arr == null || arr.Count == 0)
            {
                f.WriteUInt16(0);
                return;
            }

            f.WriteUInt16((ushort)arr.Count);

            for (int i = 0; i < arr.Count; i++)
            {
                arr._jis[i].Write(f);
            }
        }

        public static ConnPointArray ReadFile(SnowFile f)
        {
            // Uses the same layout as Write/Read, but returns no instance at all when the count is
            // zero.
            int a = f.ReadUInt16();
            if (a == 0)
                return null;

            ConnPointArray c = new ConnPointArray();
            c._jis = new ConnPoint[a];
            for (int i = 0; i < a; i++)
            {
                c._jis[i] = f.ReadObject<ConnPoint>();
            }
            return c;
        }
    }
}
