/*
 * Models a drawing entity made of three circles at the corners of an isosceles triangle, inside a
 * six-sided outline formed by offsetting the triangle's sides and cutting its corners, plus lines
 * for two main bar families and optional dense groups. All geometry is computed by the nested
 * Layout from _LList, _JianSize, _DiaoSize, _flag and _B, and cached in _drawps. The mCore and
 * mFen setters and every accepted ReceiveInput rebuild it, while ReadFiele clears it so Draw or
 * WriteSheet build it lazily. Draw renders it around _position, WriteFiele/ReadFiele persist the
 * fields in a fixed order, and WriteSheet turns the bars into schedule rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using Grand;
using EControls;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// 正三角形布置的
    /// </summary>
    public class Equilateral_B : Entity
    {
        /// <summary>
        /// 数量
        /// </summary>
        [Category("设置")]
        [DisplayName( "构件数量" )]
        public int SL {
            // The low 12 bits of _flag hold the count (0 to 4095). The setter keeps the top four
            // bits (61440 is 0xF000) and masks the value, so 5000 is stored as 904. It does not
            // rebuild _drawps, because Layout reads _JianSize.SL, not this count.
            get { return _flag & 4095; }
            set { _flag = ( ushort )( ( _flag & 61440 ) | ( value & 4095 ) ); }
        }

        [DisplayName("布筋方式"), Category("设置")]
        public 布置方式 mCore
        {
            // _B false maps to 布置方式.从边往内 and true to 布置方式.从桩心往两边. The setter rebuilds the layout
            // because ComputeBarPositions branches on _B.
            get { return !_B ? 布置方式.从边往内 : 布置方式.从桩心往两边; }
            set
            {
                _B = value == 布置方式.从桩心往两边;
                _drawps = new Layout(this);
            }
        }

        [DisplayName( "分布筋" ), Category( "设置" )]
        public Equilateral_C.分布筋方式 mFen {
            // The mode is the top three bits of _flag, shifted right by 13. Since & binds tighter
            // than |, the setter stores (_flag & 4095) | (value << 13). This keeps the count bits
            // and leaves bit 12 clear; for example, value 2 adds 16384 to the count. The layout is
            // rebuilt because the dense groups depend on the mode.
            get
            {return ( Equilateral_C.分布筋方式 )( _flag >> 13 );}
            set {_flag = ((ushort)(_flag & 4095 | (((int)value) << 13)));_drawps = new Layout(this);}
        }
        /// <summary>
        /// 弯钩
        /// </summary>
        [EntityAttribute( Matching = true )]
        [Category( "设置" )]
        [Editor( typeof( WanGouEditorUI ), typeof( UITypeEditor ) )]
        [DisplayName( "弯钩" )]
        public SteelEnd Lend {
            // The hook is not read by Layout; only WriteSheet and the file methods use it.
            get { return _end; }
            set { _end = SteelEnd.Copy( value ); }
        }
        public enum 布置方式 {
            从边往内,
            从桩心往两边,
        }
        [Browsable(false)]
        private ushort Cover {
            // Cover is slot 4 of _LList. Layout subtracts it from the side and corner offsets to
            // get the inner outline that clips every bar.
            get { return _LList[4]; }
            set { _LList[4] = value; }
        }


        /// <summary>
        /// 位置
        /// </summary>
        private Point2d _position;
        /// <summary>
        /// 描述
        /// </summary>
        string _MingCheng;

        /// <summary>
        /// LA LB LC LD S
        /// </summary>
        private ushort[] _LList;
        /// <summary>
        /// 剪力筋尺寸
        /// </summary>
        private SL_JB_ZJ_JJ _JianSize;
        /// <summary>
        /// 吊筋尺寸
        /// </summary>
        private JB_ZJ_JJ? _DiaoSize;
        /// <summary>
        /// 构件数量 + 分布筋布置方式
        /// </summary>
        private ushort _flag;
        /// <summary>
        /// 使用错开的
        /// </summary>
        private bool _B;

        /// <summary>
        /// May be null after reading a file that recorded no hook. WriteSheet then exports a zero
        /// hook count and empty hook text.
        /// </summary>
        private SteelEnd _end;

        /// <summary>
        ///  构造
        /// </summary>
        public Equilateral_B() {
            _position = new Point2d();
            _MingCheng = EControl1.Info.TDict[13952];
            // Slot meanings as Layout uses them: [0] 500 is the outline's offset from the centres
            // and also the y of the two lower centres; [1] 1800 is the rise from the lower centres
            // to the upper one; [2] 500 is the corner cut distance; [3] 1500 is the spacing of the
            // lower centres; [4] 50 is the cover.
            _LList = new ushort[5] {500, 1800, 500, 1500, 50};
            _JianSize = (SL_JB_ZJ_JJ)EControl1.Info.TDict[13964];
            _DiaoSize = new JB_ZJ_JJ?( (JB_ZJ_JJ)EControl1.Info.TDict[13984] );
            // A value of 1 gives a count of 1 and mode bits 0.
            _flag = 1;
            _end = new SteelEnd_1(180,90,true,0);
            // The layout is built last because it reads every field set above.
            _drawps = new Layout(this);
        }

        /// <summary>
        /// Computes all geometry once, in the constructor, from the owner's values; Draw and
        /// WriteSheet only read the resulting fields. Coordinates are local: the lower outline side
        /// lies on y = 0 and the figure is symmetric about x = 0.
        /// </summary>
        private class Layout
        {
            public Point2d[] Centers;
            public Point2d[] Outline;
            public BarGroup HorizontalBars;
            public BarGroup SlantBars;
            public List<BarGroup> DenseBars;
            public Layout( Equilateral_B owner )
            {
                Centers = new Point2d[3];//三角形的三个点
                Outline = new Point2d[6];
                DenseBars = new List<BarGroup>();
                var sizes = owner._LList;
                int count = (int)owner._JianSize.SL;
                int spacing = (int)owner._JianSize.JJ;
                double halfWidth = sizes[3] * 0.5;
                // The two lower centres sit at y = sizes[0], sizes[3] apart; the top centre is
                // sizes[1] higher, on the y axis.
                Centers[0] = new Point2d( -halfWidth, sizes[0] );
                Centers[1] = new Point2d( halfWidth, sizes[0] );
                Centers[2] = new Point2d( 0, Centers[0].Y + sizes[1] );
                // This is the centroid of the three centres. Its y is their mean, L0 + L1/3; with
                // the defaults, 500 + 1800/3 = 1100.
                Point2d center = new Point2d( 0, Centers[0].Y + (double)sizes[1]/3 );
                Vector2d[] edgeDirs = new Vector2d[3];
                edgeDirs[0] = new Vector2d( 1, 0 );
                // There is one unit direction per side: the bottom runs along x, the right side
                // runs from the top centre down to the lower right centre, and the left side is
                // its mirror in x.
                edgeDirs[1] = (Centers[1] - Centers[2]).Normal();
                edgeDirs[2] = new Vector2d( -edgeDirs[1].X, edgeDirs[1].Y );

                double offset = sizes[0];
                //上面
                Vector2d downDir = new Vector2d( 0, -1 );
                //下面
                Vector2d rightNormal = edgeDirs[1].Rotate90();
                Vector2d leftNormal = new Vector2d( -rightNormal.X, rightNormal.Y );
                // Each side's two points are the centres at its ends, moved by sizes[0] along that
                // side's perpendicular. The bottom side therefore lands on y = 0.
                Outline = new Point2d[6] { Centers[0] + downDir * offset
                                                ,Centers[1] + downDir * offset
                                                ,Centers[1] + rightNormal      * offset
                                                ,Centers[2] + rightNormal      * offset
                                                ,Centers[2] + leftNormal       * offset
                                                ,Centers[0] + leftNormal       * offset
                                            };
                // The inner outline uses sizes[0] - sizes[4], so it lies sizes[4] inside the outer
                // one. Its bottom side is at y = sizes[4] (50 by default), which
                // ComputeBarPositions relies on when it compares against a[4].
                offset = sizes[0] - sizes[4];
                var inner = new Point2d[6] { Centers[0] + downDir * offset
                                                ,Centers[1] + downDir * offset
                                                ,Centers[1] + rightNormal      * offset
                                                ,Centers[2] + rightNormal      * offset
                                                ,Centers[2] + leftNormal       * offset
                                                ,Centers[0] + leftNormal       * offset
                                            };

                //再搞三个方向
                Vector2d[] cornerDirs = new Vector2d[3];
                // Each corner is cut by a line perpendicular to the ray from the centroid through
                // that centre, sizes[2] beyond the centre; the top ray points straight up. The
                // inner cut points use sizes[2] - sizes[4].
                cornerDirs[0] = (Centers[0] - center).Normal();
                cornerDirs[1] = (Centers[1] - center).Normal();
                cornerDirs[2] = new Vector2d( 0, 1 );
                offset = sizes[2];
                var cornerPoints = new Point2d[3] { Centers[0]+cornerDirs[0]*offset
                                            ,Centers[1]+cornerDirs[1]*offset
                                            ,Centers[2]+cornerDirs[2]*offset
                                          };
                offset = sizes[2] - sizes[4];
                var innerCornerPoints = new Point2d[3] { Centers[0]+cornerDirs[0]*offset
                                            ,Centers[1]+cornerDirs[1]*offset
                                            ,Centers[2]+cornerDirs[2]*offset
                                          };
                Vector2d[] cornerEdgeDirs = new Vector2d[3] {cornerDirs[0].Rotate90(),cornerDirs[1].Rotate90(),cornerDirs[2].Rotate90()};
                // idx / 2 gives the side and cornerIndex gives the corner: points 0 and 5 belong
                // to corner 0, points 1 and 2 to corner 1, and points 3 and 4 to corner 2. For
                // example, idx 2 lies on the right side (edge 1) and is moved to where that side
                // meets the corner-1 cut.
                int[] cornerIndex = new int[6] { 0, 1, 1, 2, 2, 0 };
                for ( int idx = 0; idx < 6; idx++ )
                {
                    int edge = idx / 2;
                    // Replacing each point by this intersection turns the offset triangle into a
                    // hexagon with cut corners. Its point order (bottom side, right side, left
                    // side) is what Draw's closed polyline and all later inner[...] and
                    // Outline[...] lookups assume.
                    Outline[idx] = new Line2d( edgeDirs[edge], Outline[idx] ).IntersectPoint( new Line2d( cornerEdgeDirs[cornerIndex[idx]], cornerPoints[cornerIndex[idx]] ) );
                    inner[idx] = new Line2d( edgeDirs[edge], inner[idx] ).IntersectPoint( new Line2d( cornerEdgeDirs[cornerIndex[idx]], innerCornerPoints[cornerIndex[idx]] ) );
                }
                // Count and spacing come from _JianSize. The returned y values place the
                // bottom-parallel bars, and the same numbers serve below as distances for the
                // slanted bars, so both families match in count and spacing. If the list is empty,
                // HorizontalBars and SlantBars stay null and DenseBars stays empty; Draw and
                // WriteSheet handle both.
                List<double> positions = ComputeBarPositions(sizes, count, spacing, inner[0].Y, owner._B);
                if ( positions.Count == 0 )
                    return;
                double pos = 0;
                double topY;
                //第一个方向的线
                HorizontalBars = new BarGroup( positions.Count, false, "" );
                topY = inner[2].Y;
                for ( int k = 0; k < positions.Count; k++ )
                {
                    pos = positions[k];
                    var left = new Point2d( inner[0].X, pos );
                    var right = new Point2d( inner[1].X, pos );
                    // At or below inner[2].Y, the lower end of the inner right side, a bar ends on
                    // the two lower corner cuts. Above it, the bar ends on the inner slanted
                    // sides.
                    if ( pos <= topY )
                    {
                        left = new Line2d( edgeDirs[0], left ).IntersectPoint( new Line2d( cornerEdgeDirs[0], innerCornerPoints[0] ) );
                        right    = new Line2d( edgeDirs[0], right ).IntersectPoint( new Line2d( cornerEdgeDirs[1], innerCornerPoints[1] ) );
                    }
                    else
                    {
                        left = new Line2d( edgeDirs[0], left ).IntersectPoint( new Line2d( edgeDirs[2], inner[5] ) );
                        right    = new Line2d( edgeDirs[0], right ).IntersectPoint( new Line2d( edgeDirs[1], inner[2] ) );
                    }
                    HorizontalBars[k] = new SegmentLine2d( left, right );
                }
                //第二个方向的线
                rightNormal = rightNormal.R();
                // Both limits are scalar products of rightNormal with offsets taken from the outer
                // right-side points. A position at or below a limit means that end of the slanted
                // bar still falls on the corner-1 cut or the top cut; beyond it, the end falls on
                // the bottom or left side.
                double limitRight    = rightNormal * (inner[1] - Outline[2]);
                double limitLeft   = rightNormal * ( inner[4]-   Outline[3] );
                Point2d basePoint=inner[2];
                // Flagged Mirrored, so each line also stands for its reflection about x = 0 on the
                // left side.
                SlantBars = new BarGroup( positions.Count, true, "" );
                pos = 0;
                for ( int k = 0; k < positions.Count; k++ )
                {
                    pos = positions[k];
                    // Each slanted bar runs parallel to the right side, placed pos along
                    // rightNormal from the outer point Outline[2].
                    basePoint  = Outline[2] + rightNormal * pos;
                    Point2d startPoint = pos <= limitRight ?
                    new Line2d( edgeDirs[1], basePoint ).IntersectPoint( new Line2d( cornerEdgeDirs[1], innerCornerPoints[1] ) ) :
                    new Line2d( edgeDirs[1], basePoint ).IntersectPoint( new Line2d( edgeDirs[0], inner[1] ) );
                    Point2d endPoint = pos <= limitLeft ?
                    new Line2d( edgeDirs[1], basePoint ).IntersectPoint( new Line2d( cornerEdgeDirs[2], innerCornerPoints[2] ) ) :
                    new Line2d( edgeDirs[1], basePoint ).IntersectPoint( new Line2d( edgeDirs[2], inner[4] ) );
                    SlantBars[k]              = new SegmentLine2d( startPoint, endPoint );
                }
                //加密区的纵筋
                if ( owner._DiaoSize==null )
                {
                    return;
                }
                // Because && binds tighter than ||, this returns in three cases: HorizontalBars is
                // null; HorizontalBars has fewer than two bars and SlantBars is null; or SlantBars
                // has fewer than two bars.
                if ( HorizontalBars == null || ( HorizontalBars.Count < 2 && SlantBars == null || SlantBars.Count < 2 ) )
                {
                    return;
                }
                //无论是平行边往内往外布置还是桩心往两边布置，x 都是对称的， 
                var step = owner._DiaoSize.Value.JJ;
                // Mode 0 places vertical bars across the crossing region plus a mirrored group
                // parallel to the right side. Other modes place bars parallel to the bottom side.
                if ( (int)owner.mFen == 0 )
                {
                    //先计算加密区内侧（往边缘那一侧）的起点，以及布筋数量,X方向 HorizontalBars 是上面， SlantBars 是下面
                    var cross = HorizontalBars.Last.IntersectPoint( SlantBars.Last );
                    if ( cross == null )
                        return;
                    double ratio = cross[0].X * 2 / step;//这个是数量
                    double whole = Math.Truncate( ratio );
                    ratio -= whole;
                    // The fraction rounds up only above 0.3. With step 200, x = 155 gives 1.55,
                    // kept as 1, while x = 170 gives 1.7, raised to 2.
                    if ( ratio > 0.3 )
                        whole++;
                    int n = (int)whole;
                    if ( n<0 )
                        return;
                    double x = HorizontalBars[0].MidPoint.X;
                    // The vertical bars extend 25 beyond the lowest and highest horizontal bars.
                    double y1 = HorizontalBars[0].StartPoint.Y-25;
                    double y2 = HorizontalBars.Last.StartPoint.Y+25;
                    // These steps centre the n + 1 bars on the first horizontal bar's midpoint.
                    // For n = 3 and step 200, x moves left by 100 + 200, giving bars at -300,
                    // -100, 100 and 300 relative to the midpoint; for n = 4 they run from -400 to
                    // 400.
                    if ( n % 2>0 )
                        x -= (double)step / 2; 
                    x -= (double)step * (n / 2);
                    BarGroup group1 = new BarGroup( n + 1, false,EControl1.Info.TDict[14126]);
                    DenseBars.Add( group1 );
                    group1[0] = new SegmentLine2d( new Point2d( x, y1 ), new Point2d( x, y2 ) );
                    for ( int k = 0; k < n; k++ )
                    {
                        x += step;
                        group1[k + 1] = new SegmentLine2d( new Point2d( x, y1 ), new Point2d( x, y2 ) );
                    }
                    //分起始位置和结束位置
                    var start = SlantBars.Last.StartPoint;
                    var end = SlantBars.Last.EndPoint;
                    // Reflecting the outermost slanted bar about x = 0 and intersecting the two
                    // gives the point where both slanted families meet on the axis. The distance
                    // from cross to that point, divided by the spacing, sets the second group's
                    // count.
                    var mirror = new SegmentLine2d( new Point2d( -start.X, start.Y ), new Point2d( -end.X, end.Y ) );
                    //取加密区外侧的起点坐标
                    var cross2 = SlantBars.Last.IntersectPoint( mirror );
                    if ( cross2 == null )
                        return;
                    var sum = cross[0] - cross2[0];
                    ratio = sum.Length() / step;//这个是数量
                    whole = Math.Truncate( ratio );
                    ratio -= whole;
                    if ( ratio > 0.3 )//四舍五入
                    {
                        whole++;
                        // When the count is rounded up, ratio becomes the shortfall 1 - ratio. In
                        // either case the first bar is shifted back by half that fraction of a
                        // spacing; for example, 2.4 rounds to 3 and, with step 200, the shift is
                        // 0.6 * 200 * 0.5 = 60.
                        ratio = 1 - ratio;
                    }
                    n = (int)whole;
                    if ( n < 0 )
                        return;
                    // The bar length is the reach along rightNormal from the outermost slanted
                    // bar's start to the innermost one's end, less 25. Each bar starts 25 along
                    // rightNormal from its base point.
                    var barLength = rightNormal * (SlantBars[0].EndPoint - start) - 25;
                    Vector2d shiftDir = edgeDirs[1].R();
                    cross[0] -= shiftDir * ( ratio * step * 0.5 );
                    start = cross[0] + rightNormal * 25;
                    end = cross[0] + rightNormal * barLength;
                    // Mirrored, so this group also covers the left side.
                    BarGroup group2 = new BarGroup( n + 1, true ,EControl1.Info.TDict[14138]);
                    DenseBars.Add( group2 );
                    group2[0] = new SegmentLine2d( start, end );
                    for ( int k = 0; k < n; k++ )
                    {
                        start          += shiftDir * step;
                        end          += shiftDir * step;
                        group2[k + 1] = new SegmentLine2d( start, end );
                    }
                }
                else//蛇形布筋的加密区分布筋,Y方向,分别从两条固定边往外侧（Y轴）进行布置
                {
                    // Other modes use two groups. The first runs from 30 above the inner bottom
                    // side up to the first horizontal bar, clipped on the two lower corner cuts.
                    // The second starts one spacing above the last horizontal bar, runs up to the
                    // last slanted bar's Y2, and is clipped on the inner slanted sides.
                    double y = inner[0].Y + 30 ;
                    double yEnd = HorizontalBars[0].Y1;
                    // A short or negative span yields a count of 0 or less, and the group is then
                    // skipped.
                    count = SpacingCount( yEnd - y, step );
                    if ( count>0 )
                    {
                        BarGroup group3 = new BarGroup( count, false,EControl1.Info.TDict[14150]);
                        DenseBars.Add( group3 );
                        for ( int k = 0; k < count; k++ )
                        {
                            var point    = new Point2d( inner[0].X, y );
                            var p1 = new Line2d( edgeDirs[0],point ).IntersectPoint( new Line2d( cornerEdgeDirs[0], innerCornerPoints[0] ) );
                            var p2 = new Line2d( edgeDirs[0],point ).IntersectPoint( new Line2d( cornerEdgeDirs[1], innerCornerPoints[1] ) );
                            group3[k] = new SegmentLine2d( p1, p2 );
                            y            += step;
                        }
                    }
                    y = HorizontalBars.Last.Y1+step;
                    yEnd = SlantBars.Last.Y2;
                    count = SpacingCount( yEnd - y, step );

                    if ( count>0 )
                    {
                        BarGroup group4 = new BarGroup( count, false,EControl1.Info.TDict[14168]);
                        DenseBars.Add( group4 );
                        for ( int k = 0; k < count; k++ )
                        {
                            var point    = new Point2d( inner[0].X, y );
                            var p1 = new Line2d( edgeDirs[0],point ).IntersectPoint( new Line2d( edgeDirs[2], inner[5] ) );
                            var p2 = new Line2d( edgeDirs[0],point ).IntersectPoint( new Line2d( edgeDirs[1], inner[2] ) );
                            group4[k] = new SegmentLine2d( p1, p2 );
                            y            += step;
                        }
                    }
                }
                //加密区分布筋
                if ( owner.mFen == Equilateral_C.分布筋方式.三向满布 )
                {
                    // normal is perpendicular to the right side. group5 starts 30 from inner[2]
                    // and stops short of the first slanted bar; each bar is clipped between the
                    // corner-1 cut and the top cut.
                    Vector2d normal = -edgeDirs[1].Rotate90();
                    double dist = 30;
                    double maxDist = normal * (SlantBars[0].StartPoint - inner[2]);
                    count = SpacingCount( maxDist - dist, step );
                    if ( count>0 )
                    {
                        BarGroup group5 = new BarGroup( count, true,EControl1.Info.TDict[14186]);
                        DenseBars.Add( group5 );
                        for ( int k = 0; k < count; k++ )
                        {
                            var point = inner[2] + normal * dist;
                            var p1 = new Line2d( edgeDirs[1], point ).IntersectPoint( new Line2d( cornerEdgeDirs[1], inner[2] ) );
                            var p2= new Line2d( edgeDirs[1], point ).IntersectPoint( new Line2d( cornerEdgeDirs[2], inner[3] ) );
                            group5[k] = new SegmentLine2d( p1, p2 );
                            dist         += step;
                        }
                    }
                    // group6 starts one spacing beyond the outermost slanted bar and runs toward
                    // inner[0], clipped by the bottom and left sides.
                    dist                     = step;
                    maxDist                 = normal * (inner[0] - SlantBars.Last.StartPoint);
                    count                 = SpacingCount( maxDist - dist, step );
                    if ( count>0 )
                    {
                        BarGroup group6 = new BarGroup( count, true,EControl1.Info.TDict[14204]);
                        DenseBars.Add( group6 );
                        for ( int k = 0; k < count; k++ )
                        {
                            var point  = SlantBars.Last.StartPoint + normal * dist;
                            var p1 = new Line2d( edgeDirs[1], point ).IntersectPoint( new Line2d( edgeDirs[0],inner[0] ) );
                            var p2  = new Line2d( edgeDirs[1], point ).IntersectPoint( new Line2d( edgeDirs[2], inner[4] ) );
                            group6[k]   = new SegmentLine2d( p1, p2 );
                            dist        += step;
                        }
                    }
                }
                else if ( owner.mFen == Equilateral_C.分布筋方式.双向满布 )
                {
                    //布置第一条线
                    double x  = step / 2;
                    double xEnd = inner[2].X - 50;
                    count       = SpacingCount( xEnd - x, step );
                    if ( count>0 )
                    {
                        BarGroup group = new BarGroup( count, true,EControl1.Info.TDict[14222]);
                        int used         = 0;
                        // stage tracks which pair of lines clips the current bar: 0 means bottom
                        // side to top cut while x is not beyond inner[3].X, 1 means bottom side to
                        // right side until x passes inner[1].X, and 2 means corner-1 cut to right
                        // side. Each stage change closes the current group, trims it to the bars
                        // placed and opens a new one, so every group holds bars of one shape.
                        int stage         = 0;
                        int remaining         = count;
                        for ( int k = 0; k < count; k++ )
                        {
                            var point = new Point2d( x, 0 );

                            if ( stage==0 )
                            {
                                //放在中间，如果过了中线的话，就开始另外一条线开始布置
                                if ( x > inner[3].X )
                                {
                                    if ( used>0 )
                                    {
                                        //修整长度
                                        Array.Resize( ref group.Lines, used );
                                        DenseBars.Add( group );
                                        // remaining counts the slots not yet given to a closed
                                        // group, so the last group ends exactly full.
                                        remaining -= used;
                                        group      = new BarGroup( remaining, true,EControl1.Info.TDict[14238]);
                                        used    = 0;
                                    }
                                    stage=1;
                                }
                            }
                            else if ( stage==1 )
                            {
                                //过了中线则布筋新的线,必须是从下往上布筋，否则的话就转其他边
                                if ( x > inner[1].X )
                                {
                                    if ( used>0 )
                                    {
                                        //修整长度
                                        Array.Resize( ref group.Lines, used );
                                        DenseBars.Add( group );
                                        remaining -= used;
                                        group      = new BarGroup( remaining, true,EControl1.Info.TDict[14254]);
                                        used    = 0;
                                    }
                                    stage=2;
                                }
                            }
                            if ( stage==0 )
                            {
                                var p1 = new Line2d( Vector2d.YAxis, point ).IntersectPoint( new Line2d( edgeDirs[0],inner[0] ) );
                                var p2 = new Line2d( Vector2d.YAxis, point ).IntersectPoint( new Line2d( cornerEdgeDirs[2], inner[3] ) );
                                group[used]           = new SegmentLine2d( p1, p2 );
                            }
                            else if ( stage==1 )
                            {
                                //从下往上
                                var p1 = new Line2d( Vector2d.YAxis, point ).IntersectPoint( new Line2d( edgeDirs[0],inner[0] ) );
                                var p2 = new Line2d( Vector2d.YAxis, point ).IntersectPoint( new Line2d( edgeDirs[1], inner[2] ) );
                                group[used]           = new SegmentLine2d( p1, p2 );
                            }
                            else
                            {
                                //从右往左
                                var p1 = new Line2d( Vector2d.YAxis, point ).IntersectPoint( new Line2d( cornerEdgeDirs[1], inner[2] ) );
                                var p2 = new Line2d( Vector2d.YAxis, point ).IntersectPoint( new Line2d( edgeDirs[1], inner[2] ) );
                                group[used]           = new SegmentLine2d( p1, p2 );
                            }
                            x     += step;
                            used++;
                        }
                        if ( group.Count>0 )
                        {
                            DenseBars.Add( group );
                        }
                    }
                }
            }

            /// <summary>
            /// Turns a span into a bar count using the same 0.3 rounding rule: 470 / 200 = 2.35
            /// gives 3, and 450 / 200 = 2.25 gives 2. A span of -50 gives 0 and -300 gives -1;
            /// callers act only when the count is above 0.
            /// </summary>
            private int SpacingCount( double length, int step ) {
                double ratio = length / step;
                double whole = Math.Truncate( ratio );
                ratio -= whole;
                if ( ratio > 0.3 )
                    whole++;
                return (int)whole;
            }

            /// <summary>
            /// Returns ascending y values for up to b bars spaced c apart. With e false, it starts
            /// at d (the inner bottom side) and steps upward. With e true, bars are centred on the
            /// lower centres' line: an odd b puts one bar on that line, an even b puts two bars
            /// half a spacing either side, and then up to b / 2 more are added in each direction.
            /// </summary>
            private List<double> ComputeBarPositions(ushort[] a, int b, int c, double d, bool e) {
                List<double> f = new List<double>();
                if ( e )
                {
                    //使用错开的
                    int g = b%2;
                    int h = b/2;
                    double i = Centers[0].Y;
                    if ( g>0 )
                    {
                        f.Add( i );
                        i -= c;
                    }
                    else
                        i -= c*0.5;
                    for ( int j = 0; j<h; j++ )
                    {
                        // Walking down, the first value below a[4] (the inner bottom side's y)
                        // ends the walk. If it lies at least half a spacing below, it is dropped;
                        // otherwise a bar is placed at a[4]. Example with centre 120, c 100, a[4]
                        // 50, b 4: 70 is kept, then -30 is 80 below, and 0.8 >= 0.5 drops it.
                        // Starting from 30 instead, 20 / 100 < 0.5 places a bar at 50.
                        if ( i<a[4] )
                        {
                            double k = a[4] - i;
                            if ( k/c>=0.5 )
                                break;
                            f.Add( a[4] );
                            break;
                        }
                        f.Add( i );
                        i -= c;
                    }
                    // Reversing makes the lower half ascending before the upper half is appended.
                    // With centre 500, b 5 and c 100, the list becomes 300, 400, 500, followed by
                    // 600 and 700.
                    f.Reverse();
                    i = Centers[0].Y + ( g>0? c:c*0.5 );
                    for ( int j = 0; j<h; j++ )
                    {
                        // The upward walk stops at the first value above the top centre's y.
                        if ( i>Centers[2].Y )
                            break;
                        f.Add( i );
                        i += c;
                    }
                }
                else
                {
                    var l = d;
                    for ( int n = 0; n<b; n++ )
                    {
                        f.Add( l );
                        l += c;
                        // Each value is checked only after it is added, so the list is never
                        // empty. The next value is dropped once it would pass Centers[2].Y.
                        if ( l>Centers[2].Y )
                            break;
                    }
                }
                return f;
            }
        }

        /// <summary>
        /// Holds the lines of one bar group. When Mirrored is set, each line also stands for its
        /// reflection about x = 0, which DrawBars draws and WriteSheet counts.
        /// </summary>
        private class BarGroup
        {
            /// <summary>
            /// 钢筋线
            /// </summary>
            public SegmentLine2d[] Lines;
            /// <summary>
            /// 名称
            /// </summary>
            public string Name = "";
            public bool Mirrored;
            public BarGroup() {
                Name = "";
            }
            /// <summary>
            /// a is the array size, b sets Mirrored and c the name. Slots stay null until filled,
            /// and Count reports the array length, not the number filled.
            /// </summary>
            public BarGroup(int a,bool b,string c) {
                Name = "";
                Lines  = new SegmentLine2d[a];
                Mirrored = b;
                Name   = c;
            }
            public SegmentLine2d this[int index] {
                get { return Lines[index]; }
                set { Lines[index]=value; }
            }
            /// <summary>
            /// Enumerable.Last throws on an empty array, so callers must ensure the group has
            /// lines.
            /// </summary>
            public SegmentLine2d Last {
                get { return Lines.Last(); }
            }
            public int Count {
                get { return Lines.Length; }
            }
        }

        /// <summary>
        /// 画钢筋线,需要时画对称的线
        /// </summary>
        private void DrawBars( Geometry g, BarGroup bars ) {
            // A null group is skipped; this covers a layout that returned before creating its
            // bars.
            if ( bars==null )
                return;
            for ( int i = 0; i<bars.Count; i++ )
            {
                var start = bars[i].StartPoint;
                var end = bars[i].EndPoint;
                g.DrawLine( start, end, 10, 10 );
                if ( bars.Mirrored )
                {
                    // The mirror is taken about local x = 0; Draw's matrix then moves both copies
                    // to _position.
                    g.DrawLine( new Point2d( -start.X, start.Y ), new Point2d( -end.X, end.Y ), 10, 10 );
                }
            }
        }


        Layout _drawps;

        /// <summary>
        /// Draws in local coordinates under a matrix translated to _position. PushMatrix and the
        /// final PopMatrix must stay paired.
        /// </summary>
        public override void Draw( Geometry g ) {
            if ( _drawps == null )
            {
                _drawps = new Layout( this );
            }
            g.PushMatrix();
            g.Translated( _position.To3d() );
            g.DrawPolyline( _drawps.Outline, true );
            //画三个圆圈
            double r = ( _drawps.Outline[3].X-_drawps.Outline[4].X )/4;
            g.DrawCircle( _drawps.Centers[0].To3d(),  r );
            g.DrawCircle( _drawps.Centers[1].To3d(),  r );
            g.DrawCircle( _drawps.Centers[2].To3d(),  r );
            //画尺寸
            //上面
            // The dimension style is the one the document names "" (as Snow's dimension entities look it up).
            DimType dt = null;
            if ( g.DimTypeS != null ) g.DimTypeS.TryGetValue( "", out dt );
            // The numbers passed to EditText match the indices ReceiveInput dispatches on: 0 to 3
            // for the four dimensions, 4 for the cover, 5 for the count, 6 for the name, and 7 and
            // 8 for the two bar sizes.
            g.EditText( 0 );
            // The three vertical dimensions (angle π/2) stack on the right side: from the bottom
            // side to the lower centres, then up to the top centre, then up to the top cut. All
            // three use a point 600 to the right.
            Geometry.DrawRotatedDim( g, dt, new Point2d( _drawps.Outline[2].X, _drawps.Outline[1].Y ), new Point2d( _drawps.Outline[2].X, _drawps.Centers[1].Y ), new Point2d( _drawps.Outline[2].X+300*2,_drawps.Outline[1].Y), "", 1.57079632679 );
            //再画中间的一小节
            g.EditText( 1 );
            Geometry.DrawRotatedDim( g, dt, new Point2d( _drawps.Outline[2].X, _drawps.Centers[1].Y ), new Point2d( _drawps.Outline[2].X, _drawps.Centers[2].Y ), new Point2d( _drawps.Outline[2].X+300*2,_drawps.Outline[1].Y), "", 1.57079632679 );
            g.EditText( 2 );
            Geometry.DrawRotatedDim( g, dt, new Point2d( _drawps.Outline[2].X, _drawps.Centers[2].Y ), new Point2d( _drawps.Outline[2].X, _drawps.Outline[3].Y ), new Point2d( _drawps.Outline[2].X+300*2,_drawps.Outline[1].Y), "", 1.57079632679 );
            //画底部
            g.EditText( 3 );
            // The bottom dimension spans the two lower centres, placed 400 below the outline.
            Geometry.DrawRotatedDim( g, dt, new Point2d( _drawps.Centers[0].X, _drawps.Outline[0].Y ), new Point2d( _drawps.Centers[1].X, _drawps.Outline[0].Y ), new Point2d( _drawps.Centers[0].X, _drawps.Outline[0].Y-400 ), "", 0 );

            // Main bars are drawn in red and dense groups in fuchsia; the entity's own colour is
            // then restored for the text.
            g.SetColor( Color.Red );
            DrawBars( g, _drawps.HorizontalBars );
            DrawBars( g, _drawps.SlantBars );
            g.SetColor( Color.Fuchsia );
            int i = 0;
            while ( i < _drawps.DenseBars.Count )
            {
                DrawBars( g, _drawps.DenseBars[i] );
                i++;
            }
            g.SetColor( Color );
            g.SetColor( Color );
            g.EditText( 6 );

            // Labels sit at fixed offsets below the figure, and each value is drawn right after
            // the EditText index of its field.
            g.DrawString( _MingCheng, new Point3d( 0,-800,0 ), 300, 0,.7,1 );
            //剪力筋
            //吊筋
            g.DrawString( EControl1.Info.TDict[14002], new Point3d( -800,-1100,0 ), 200, 0,.7,2 );
            g.EditText( 7 );
            g.DrawString( _JianSize.ToString(), new Point3d( -800,-1100,0 ), 200, 0,.7,0 );
            g.DrawString( EControl1.Info.TDict[14012], new Point3d( 800,-1100,0 ), 200, 0,.7,2 );
            g.EditText( 4 );
            g.DrawString( Cover.ToString(), new Point3d( 800,-1100,0 ), 200, 0,.7,0 );

            g.DrawString( EControl1.Info.TDict[14024], new Point3d( -800,-1400,0 ), 200, 0,.7,2 );
            // With no second bar size, a dictionary text is shown in place of the value.
            string diao = _DiaoSize.HasValue? _DiaoSize.Value.ToString() : EControl1.Info.TDict[14036];
            g.EditText( 8 );
            g.DrawString( diao, new Point3d( -800,-1400,0 ), 200, 0,.7,0 );
            g.DrawString( EControl1.Info.TDict[14042], new Point3d( 800,-1400,0 ), 200, 0,.7,2 );
            g.EditText( 5 );
            g.DrawString( SL.ToString(), new Point3d( 800,-1400,0 ), 200, 0,.7,0 );
            g.PopMatrix();
        }

        /// <summary>
        /// Applies text for the field whose index arrives in data, then rebuilds the layout.
        /// Returning false rejects the text and leaves all fields unchanged.
        /// </summary>
        public override bool ReceiveInput( string txt, object data ) {
            int index = (int)data;
            // Indices below 6 take the absolute value of the parsed number. Indices 0 to 3 must
            // lie within 100 to 9000 or the input is rejected. The cover (index 4) is capped at
            // 100. Index 5 goes through SL, whose setter keeps only the low 12 bits.
            if ( index<6 )
            {
                int value = (int)Math.Abs( Text.Val( txt ) );
                if ( index<4 )
                {
                    if ( value < 100 || value > 9000 )
                        return false;
                }
                if ( index==4 && value>100 )
                {
                    value = 100;
                }
                if ( index==5 )
                    SL = (ushort)value;
                else
                    _LList[index] = (ushort)value;
            }
            //名称
            else if ( index==6 )
            {
                // A name that is empty after trimming is rejected.
                txt = txt.Trim();
                if ( txt=="" )
                    return false;
                _MingCheng = txt;
            }
            //箍筋尺寸
            else if ( index==7 )
            {
                // The size must parse with a non-zero count and spacing. The count is then capped
                // at 20 and the spacing at 250.
                var parsed   = SL_JB_ZJ_JJ.Create( ref txt, EControl1.Info.TDict[14056] );
                if ( parsed==null || parsed.Value.SL==0 || parsed.Value.JJ==0 )
                {
                    return false;
                }
                SL_JB_ZJ_JJ size = parsed.Value;
                if ( size.SL>20 )
                    size.SL = 20;
                if ( size.JJ>250 )
                    size.JJ = 250;
                _JianSize  = size;
            }
            else if ( index==8 )
            {
                // Text that does not parse clears the second size, so the rebuild below produces
                // no dense groups. A parsed spacing is capped at 350.
                var parsed   = JB_ZJ_JJ.Extract( ref txt, false );
                if ( parsed==null )
                {
                    _DiaoSize = null;
                }
                else
                {
                    var size = parsed.Value;
                    if ( size.JJ>350 )
                        size.JJ = 350;
                    _DiaoSize = size;
                }
            }
            // Every accepted input, including an index above 8, ends with a rebuild so the cached
            // layout matches the new values.
            _drawps = new Layout( this );
            return true;
        }

        /// <summary>
        /// Only the insertion point is transformed. The layout is local and stores no rotation or
        /// scale, so any transform only moves the entity.
        /// </summary>
        public override void Transform( Matrax3d m ) {
            _position = _position.Transform( m );
        }

        /// <summary>
        /// ReadFiele reads these fields back in this exact order. Version byte 2 comes first, and
        /// _DiaoSize and _end are each preceded by a presence byte of 0 or 1.
        /// </summary>
        public override void WriteFiele( SnowFile a ) {
            base.WriteFiele( a );
            //version = 2
            a.WriteByte( 2 );
            a.WritePoint2d( _position );
            a.WriteText( _MingCheng, Encoding.UTF8 );

            for ( int i = 0; i<5; i++ )
            {
                a.WriteUInt16( _LList[i] );
            }
            _JianSize.Write( a );
            a.WriteUInt16( _flag );
            a.WriteBool( _B );
            if ( _DiaoSize == null )
                a.WriteByte( 0 );
            else
            {
                a.WriteByte( 1 );
                _DiaoSize.Value.Write( a );
            }
            if ( _end==null )
                a.WriteByte( 0 );
            else
            {
                a.WriteByte( 1 );
                _end.WriteFiele( a );
            }
        }

        public override void ReadFiele( SnowFile a ) {
            base.ReadFiele( a );
            int version = a.ReadByte();
            _position = a.ReadPoint2d();
            // Versions below 2 read the name with ReadText's default encoding; version 2 reads it
            // as UTF-8, matching WriteFiele.
            _MingCheng = version < 2? a.ReadText(): a.ReadText( Encoding.UTF8 );
            for ( int i = 0; i<5; i++ )
            {
                _LList[i] = a.ReadUInt16();
            }
            _JianSize = SL_JB_ZJ_JJ.Read( a );
            _flag   = a.ReadUInt16();
            _B   = a.ReadBool();
            if ( a.ReadByte()!=0 )
                _DiaoSize = JB_ZJ_JJ.Read( a );
            else
                _DiaoSize = null;
            // Version 0 has no hook block, so a default hook is built from ten times _JianSize.ZJ.
            if ( version>0 )
            {
                if ( a.ReadByte()!=0 )
                    _end = SteelEnd.InFiele( a );
                else
                    _end = null;
            }
            else
            {
                _end = new SteelEnd_1(10*(int)_JianSize.ZJ,90,true,0);
            }
            // Clearing the cache makes Draw or WriteSheet rebuild the layout from the loaded
            // values on first use.
            _drawps = null;
        }

        /// <summary>
        /// Emits one row per line in the two main groups and one row per dense group, each between
        /// book.Start and book.End, with lengths rounded to tens.
        /// </summary>
        public List<object> WriteSheet() {
            if ( _drawps == null )
                _drawps = new Layout( this );
            var book = new BookOutputF();
            // The count is appended to the name only when SL is above 1.
            book.Name = _MingCheng + ( SL>1? EControl1.Info.TDict[14062] + SL + EControl1.Info.TDict[14068] : "" );
            int hookCount = _end==null?0:_end.GetNumber();
            string leftHook = _end==null?"":_end.GetLens( false );
            string rightHook = _end==null?"":_end.GetLens( true );
            int i, j, len1, len2, totalCount, barCount;
            //上下边剪力筋
            if ( _drawps.HorizontalBars!=null )
            {
                for ( i = 0; i < _drawps.HorizontalBars.Count; i++ )
                {
                    book.Start();
                    book.SetLwg( hookCount, leftHook );
                    book.SetRwg( hookCount, rightHook );
                    // The length is the x span, rounded to tens with Math.Round's default
                    // half-to-even rule: 1234 becomes 1230, and 1245 becomes 1240.
                    book.AddLength( (int)Math.Round( ( _drawps.HorizontalBars[i].EndPoint.X - _drawps.HorizontalBars[i].StartPoint.X )/10 ) * 10, 0 );
                    book.SetJBZJ( (int)_JianSize.JB.ToByte(), _JianSize.ZJ );
                    // Each row counts one bar, and JSL carries the entity count SL.
                    book.SL   = 1;
                    book.JSL  = SL;
                    book.BeiZhu = EControl1.Info.TDict[14074] + ( i + 1 ) + EControl1.Info.TDict[14082] + _JianSize.JJ;
                    book.End();
                }
            }
            //左右边剪力筋
            if ( _drawps.SlantBars!=null )
            {
                for ( j = 0; j<_drawps.SlantBars.Count; j++ )
                {
                    book.Start();
                    book.SetLwg( hookCount, leftHook );
                    book.SetRwg( hookCount, rightHook );
                    book.AddLength( (int)Math.Round( ( _drawps.SlantBars[j].EndPoint-_drawps.SlantBars[j].StartPoint ).Length()/10 ) * 10, 0 );
                    book.SetJBZJ( (int)_JianSize.JB.ToByte(), _JianSize.ZJ );
                    // Slant rows count two bars, since each line is mirrored to the left side.
                    book.SL   = 2;
                    book.JSL  = SL;
                    book.BeiZhu = EControl1.Info.TDict[14090] + ( j + 1 ) + EControl1.Info.TDict[14098] + _JianSize.JJ;
                    book.End();
                }
            }
            //吊筋,只有下边布置吊筋
            if ( _drawps.DenseBars.Count>0 )
            {
                foreach ( var group in _drawps.DenseBars )
                {
                    var first = group[0];
                    // Lengths are truncated to int here and rounded to tens further down.
                    len1 = (int)first.Length();
                    len2 = group.Count==1? len1: (int)group.Last.Length();
                    book.Start();
                    book.SetJBZJ( _DiaoSize.Value.JB, _DiaoSize.Value.ZJ );
                    book.BeiZhu = group.Name + EControl1.Info.TDict[14106] + _DiaoSize.Value.JJ;
                    totalCount     = SL;
                    barCount         = group.Count;
                    // For mirrored groups, equal first and last lengths double the bar count.
                    // Differing lengths double JSL instead, and both rounded end lengths go to
                    // AddLength.
                    if ( group.Mirrored )
                    {
                        if ( len1==len2 )
                            barCount *= 2;
                        else
                            totalCount *= 2;
                    }
                    book.JSL = totalCount;
                    book.SL  = barCount;
                    if ( len1==len2 )
                    {
                        book.AddLength( (int)Math.Round( len1 / 10.0 ) * 10, 0 );
                    }
                    else
                    {
                        len1 = (int)Math.Round( len1 / 10.0 ) * 10;
                        len2 = (int)Math.Round( len2 / 10.0 ) * 10;
                        book.AddLength( len1, len2 );
                    }
                    book.End();
                }
            }
            return book.ToList();
        }

        /// <summary>
        /// Creates an entity with default values and places it at a point picked through a jig. Any
        /// status other than OK discards it; otherwise it is added between StartRecord and
        /// EndRecord.
        /// </summary>
        public static void __DrawEquilateral_B( Editor editor ) {
            var entity = new Equilateral_B();
            var result = editor.GetPoint( EControl1.Info.TDict[14114], new PlaceEntityJig( entity ) );
            if ( result.Status!=PromptStatus.OK )
                return;
            entity._position = result.Value.To2d();
            editor.StartRecord();
            editor.AddEntity( entity, true );
            editor.EndRecord();
        }
    }
}
