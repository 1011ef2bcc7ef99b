/*
 * Describes a segment by its endpoints, unit direction, normal, length and expected spacing. It
 * tests whether another segment runs parallel at that spacing with an overlapping extent. Clone
 * lets callers test copies, since the test may reverse its argument.
 */
using System;
using Grand;
using System.Linq;


namespace LineSegments{
internal class LineCandidate{
public Grand.Vector2d Direction;
public Grand.Vector2d Normal;
public int Length ;
public Grand.Point2d Start;
public Grand.Point2d End;
public int Spacing;
public LineCandidate(){}
public LineCandidate( Grand.SegmentLine2d segment,int spacing ){
Start = segment.StartPoint ;
End = segment.EndPoint ;
Direction = End - Start ;
// Length is taken before Direction is normalised.
Length = GeometryExtensions.GeometryHelpers.RoundToOneDecimal(Direction.Length());
Direction = Direction.Normal();
Normal = Direction.Rotate90() ;
Spacing = spacing;
}
private void Reverse()
{
var temp = Start;
Start = End;
End = temp;
Direction = Direction.R();
Normal = Normal.R();
}
public bool IsAlignedWith(LineCandidate 别, ref double offset){

if(Math.Abs(Length - 别.Length) < 5 ) return false;
var dot = Direction * 别.Direction ;
if(Math.Abs(dot) < 0.9997) return false;

offset = Normal * (别.Start - Start);
if( Math.Abs( Math.Abs(offset) - Spacing  ) > 5 ) return false;

if(dot < 0 ) 别.Reverse();

var m_min = (别.Start - Start)*Direction;
var m_max = (别.End - Start)*Direction;

// Checks the overlap of [0, Length] with the other segment's projected span: Length 100 and a span
// of 80..150 give 100 >= 80, so the result is true.
var qmin = Math.Min(Length,m_max); 
var qmax = Math.Max(0,m_min);
return  qmin >= qmax  ;
}
public LineCandidate Clone()
{return new LineCandidate(){Direction = Direction,Normal = Normal,End = End,Start = Start,Spacing = Spacing,Length = Length};}
}}
