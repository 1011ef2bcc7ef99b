/*
 * Holds a 2D line segment as start and end points, built from two points, four coordinates or the
 * ends of an AutoCAD Line. Adding or subtracting a point or vector moves both ends. The remaining
 * methods derive the segment's direction, length and angle, and which side of it a point lies on.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

internal struct Segment2d
{
    internal Point2d Start;

    internal Point2d End;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Segment2d(Point2d a, Point2d b)
    {
        Start = a;
        End = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Segment2d(double a, double b, double c, double e)
    {
        Start = new(a, b);
        End = new(c, e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Segment2d(Line a)
    {
        Start = Plus.Extend.ToPoint2d(a.StartPoint);
        End = Plus.Extend.ToPoint2d(a.EndPoint);
    }

    /// <summary>
    /// Each setter replaces the whole point, keeping the other coordinate.
    /// </summary>
    internal double StartX
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return Start.X;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            Start = new Point2d(value, Start.Y);
        }
    }

    internal double StartY
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return Start.Y;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            Start = new Point2d(Start.X, value);
        }
    }

    internal double EndX
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return End.X;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            End = new Point2d(value, End.Y);
        }
    }

    internal double EndY
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return End.Y;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            End = new Point2d(End.X, value);
        }
    }

    /// <summary>
    /// A point is treated as an offset: (0,0)-(1,0) plus (2,3) gives (2,3)-(3,3).
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Segment2d operator +(Segment2d a, Point2d b)
    {
        return new Segment2d(
            a.StartX + b.X,
            a.StartY + b.Y,
            a.EndX + b.X,
            a.EndY + b.Y);
    }

    /// <summary>
    /// Shifts both ends the opposite way.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Segment2d operator -(Segment2d a, Point2d b)
    {
        return new Segment2d(
            a.StartX - b.X,
            a.StartY - b.Y,
            a.EndX - b.X,
            a.EndY - b.Y);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Segment2d operator +(Segment2d a, Vector2d b)
    {
        return new Segment2d(
            a.StartX + b.X,
            a.StartY + b.Y,
            a.EndX + b.X,
            a.EndY + b.Y);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Segment2d operator -(Segment2d a, Vector2d b)
    {
        return new Segment2d(
            a.StartX - b.X,
            a.StartY - b.Y,
            a.EndX - b.X,
            a.EndY - b.Y);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Vector2d GetVector()
    {
        return End - Start;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Vector2d GetUnitDirection()
    {
        Vector2d vector2d = End - Start;
        return vector2d.GetNormal();
    }

    /// <summary>
    /// Euclidean distance between the ends; (0,0)-(3,4) gives 5.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double GetLength()
    {
        double num = EndX - StartX;
        double num2 = EndY - StartY;
        return Math.Sqrt(num * num + num2 * num2);
    }

    /// <summary>
    /// Direction angle in radians from Atan2, between -π and π; (0,0)-(0,1) gives π/2.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal double Angle()
    {
        return Math.Atan2(EndY - StartY, EndX - StartX);
    }

    /// <summary>
    /// Point half a unit from Start toward End, whatever the segment's length; for (0,0)-(10,0) it
    /// is (0.5,0).
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Point2d GetHalfUnitPoint()
    {
        return Start + GetUnitDirection() / 2.0;
    }

    /// <summary>
    /// Sign of the cross product of the segment direction and the vector from Start to the point.
    /// It returns 1 for left of the direction from Start to End, -1 for right, and 0 on the line
    /// through both ends. For (0,0)-(1,0), the point (0,2) gives 1*2 - 0*0 = 2, so 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal int SideOf(Point2d a)
    {
        double dx = End.X - Start.X;
        double dy = End.Y - Start.Y;
        double px = a.X - Start.X;
        double py = a.Y - Start.Y;
        double num = dx * py - dy * px;
        if (num < 0.0)
        {
            return -1;
        }

        if (num > 0.0)
        {
            return 1;
        }

        return 0;
    }
}
