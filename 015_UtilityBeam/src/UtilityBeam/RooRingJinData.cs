/*
 * Lays out a chain of bar groups along a path of vector segments from an origin, and writes and
 * reads it through a SnowFile. RooRingJinData is a linked list of RooRingJinStruct values with
 * shared data: origin, segment lists, row count, interval, stirrup length and specification.
 * Layout walks the nodes and has each struct count bars along its segment list through
 * LayoutAlong, passing leftover distance between neighbours. When rendering, ApplyToRidges then
 * copies data from the matching ridge in the current editor. Because the items are structs, every
 * change must be stored back through node.Value.
 */
namespace UtilityBeam;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using Etable;
using BeamProfiles;
using BeamSerialization;
using BeamSettings;
#nullable disable
public class RooRingJinData : LinkedList<RooRingJinStruct>
{
  /// <summary>
  /// Set from the matching ridge's halfCount in ApplyToRidges, cast to a byte.
  /// </summary>
  internal byte rowCount;
  internal JB_ZJ specification;
  internal ushort stirrupLength;
  internal ushort interval;
  /// <summary>
  /// Consecutive vector paths: each list starts where the previous one ends, as ComputeOffset,
  /// ToPlanarSegments and GetBound chain them. Layout reads index 0 for the first node, 1 for
  /// middle nodes and 2 for the last. It is null after construction and after reading a file with
  /// no segments.
  /// </summary>
  internal List<List<Vector3d>> segments;
  private Point3d origin;

  internal Point3d GetOrigin() => this.origin;

  internal void SetOrigin(Point3d value) => this.origin = value;

  /// <summary>
  /// Walks from First counting nodes, so the cost grows with p; returns null for a negative p or
  /// one past the end.
  /// </summary>
  internal LinkedListNode<RooRingJinStruct> this[int p]
  {
    get
    {
      int index = 0;
      for (LinkedListNode<RooRingJinStruct> node = this.First; node != null; node = node.Next, ++index)
      {
        if (p == index)
          return node;
      }
      return null;
    }
  }

  /// <summary>
  /// Start point of segment list a: the origin plus every vector of lists 0 through a-1, e.g.
  /// ComputeOffset(2) adds all vectors of lists 0 and 1.
  /// </summary>
  internal Point3d ComputeOffset(int a)
  {
    Point3d point = this.GetOrigin();
    for (int index = 0; index < a; ++index)
      this.segments[index].ForEach(v => point += v);
    return point;
  }

  internal void Layout(bool rendering = true)
  {
    LinkedListNode<RooRingJinStruct> node = this.First;
    bool isFirst = true;
    double firstRemainder = 0.0;
    double lastRemainder = 0.0;
    while (node != null)
    {
      double start = 0.0;
      double end = 0.0;
      RooRingJinStruct item = node.Value;
      // A lone node is laid out on segments[0] with 50 trimmed from both ends.
      if (node.Previous == null && node.Next == null)
      {
        start = 50.0;
        end = 50.0;
      }
      else
      {
        // The first node trims 50 at its start. The last node of a longer list is laid out from
        // its predecessor's pass, so the loop stops on reaching it.
        if (node.Previous == null)
          start = 50.0;
        else if (node.Next == null)
          break;
        // When the next node is the last, it is laid out first on segments[2], trimming 50 at its
        // end, so its leftover can be added to this node's end trim. The copy must be written back
        // because node.Value returns a struct copy.
        if (node.Next != null && node.Next.Next == null)
        {
          RooRingJinStruct last = node.Next.Value;
          lastRemainder = last.LayoutAlong(0.0, 50.0, this.segments[2], this.ComputeOffset(2), false);
          node.Next.Value = last;
        }
      }
      // Middle nodes add the first node's leftover to their start and the last node's leftover to
      // their end. With three nodes, the middle one uses segments[1] with start equal to the first
      // leftover and end equal to the last leftover.
      if (!isFirst)
      {
        start += firstRemainder;
        end += lastRemainder;
      }
      // Only the first node counts its starting bar (endType false).
      double remainder = item.LayoutAlong(start, end, this.segments[isFirst ? 0 : 1], this.ComputeOffset(isFirst ? 0 : 1), !isFirst);
      if (isFirst)
        firstRemainder = remainder;
      node.Value = item;
      node = node.Next;
      isFirst = false;
    }
    if (rendering)
      this.ApplyToRidges();
  }

  internal void ApplyToRidges()
  {
    RooBound2d rooBound2d = this.GetBound();
    // Takes the first ridge view whose outline bounds overlap this data's bound and whose third
    // outline's first point lies within 5.0 of the origin in plan.
    IEnumerable<RooRidgeView> list1 = GarvoriaRooForm.CurrentData.editor.GetEntities().Where<Snow.Entity>(F => F is RooRidgeView).Select<Snow.Entity, RooRidgeView>(F => (RooRidgeView) F).ToList<RooRidgeView>();
    RooRidgeView rooRidgeView = null;
    foreach (RooRidgeView rooRidgeView1 in list1)
    {
      RooBound2d roo = rooRidgeView1.GetOutlineBounds();
      if (RooBound2d.IntersectBound(rooBound2d, roo))
      {
        List<Point2d[]> l = rooRidgeView1.BuildOutline();
        if (l != null)
        {
          if (GeometryHelpers.IsNear2d(l[2][0], this.GetOrigin().To2d(), 5.0))
          {
            rooRidgeView = rooRidgeView1;
            break;
          }
        }
      }
    }
    // With no match or a zero halfCount, nothing is changed.
    if (rooRidgeView == null)
      return;
    int num = rooRidgeView.halfCount;
    if (num == 0)
      return;
    this.rowCount = (byte) num;
    int val1_1 = this.Max<RooRingJinStruct, ushort>(u => u.Spacing) * 2;
    Ridge roo1 = rooRidgeView.beamData;
    int hunningTuKuang = roo1.Rachel.JJ1;
    // Divisor is the ridge's JJ1 when positive, otherwise twice the largest node spacing. Example:
    // total length 6100, JJ1 0 and largest spacing 200 give (6100-100)/400 = 15.
    int val2 = hunningTuKuang > 0 ? hunningTuKuang : val1_1;
    this.interval = (ushort) ((roo1.GetTotalLength() - 100) / val2);
    this.stirrupLength = (ushort) GeometryHelpers.Setup.GetGuJinLaGouLen(roo1.Width);
    // Reads the first node's JB and ZJ, so the list must not be empty here.
    this.specification = (JB_ZJ) GeometryHelpers.Setup.GetHookCoverSpec(roo1.JieMian.MaxHeight, roo1.Width, new JB_ZJ(this.First.Value.sectionSpec.JB, this.First.Value.sectionSpec.ZJ).ToString());
    ushort endLen = (ushort) GeometryHelpers.Setup.GetGuJinDanZhiLen(roo1.JieMian.MaxHeight);
    // Every node gets the same end length; each struct is copied out, changed and stored back.
    for (LinkedListNode<RooRingJinStruct> first = this.First; first != null; first = first.Next)
    {
      RooRingJinStruct item = first.Value;
      item.endLength = endLen;
      first.Value = item;
    }
  }

  /// <summary>
  /// The running point starts at the origin with Z set to 0 and is not reset between lists, so each
  /// list begins where the previous one ended. Each list's points are then passed with the origin
  /// to AddProjectedPoints.
  /// </summary>
  internal List<List<Point2d>> ToPlanarSegments()
  {
    List<List<Point2d>> point2dListList1 = new List<List<Point2d>>();
    Point3d point3d = new Point3d(this.GetOrigin().X, this.GetOrigin().Y, 0.0);
    foreach (List<Vector3d> vector3dList in this.segments)
    {
      List<Point3d> point3dList = new List<Point3d>()
      {
        point3d
      };
      foreach (Vector3d vector3d in vector3dList)
      {
        point3d += vector3d;
        point3dList.Add(point3d);
      }
      List<Point2d> point2dList2 = new List<Point2d>();
      GeometryHelpers.AddProjectedPoints(point2dList2, point3dList, this.GetOrigin());
      point2dListList1.Add(point2dList2);
    }
    return point2dListList1;
  }

  /// <summary>
  /// Takes the first nonzero gauge, the first nonzero spacing and the first spacing that differs
  /// from it, then stops. One distinct spacing gives the short text; otherwise the text names both
  /// spacings.
  /// </summary>
  internal string Describe()
  {
    int num1 = 0;
    int num2 = 0;
    int num3 = 0;
    for (LinkedListNode<RooRingJinStruct> first = this.First; first != null; first = first.Next)
    {
      if (num3 == 0)
        num3 = first.Value.gauge;
      if (num1 == 0)
        num1 = first.Value.Spacing;
      else if (num1 != 0 && num1 != first.Value.Spacing && num2 == 0)
      {
        num2 = first.Value.Spacing;
        break;
      }
    }
    if (num2 == 0)
      return StringResources.StringTable.GetString2(35086) + num1.ToString() + StringResources.StringTable.GetString2(35092) + num3.ToString() + StringResources.StringTable.GetString2(35098);
    return StringResources.StringTable.GetString2(35104) + num1.ToString() + StringResources.StringTable.GetString2(35110) + num2.ToString() + StringResources.StringTable.GetString2(35116) + num3.ToString() + StringResources.StringTable.GetString2(35122);
  }

  internal RooBound2d GetBound()
  {
    RooBound2d bound = new RooBound2d();
    Point2d basePoint = this.GetOrigin().To2d();
    // basePoint is updated inside the lambda and carried across lists, so each list's start is the
    // previous list's end and every corner of the path is added.
    for (int index = 0; index < this.segments.Count; ++index)
    {
      bound.Add(basePoint);
      this.segments[index].ForEach(v => bound.Add(basePoint = basePoint + v));
    }
    return bound;
  }

  /// <summary>
  /// Writes version byte 1, row count, specification, stirrup length, interval, origin, then the
  /// segment count (0 when null) and each list's vectors. Nodes follow, each preceded by true, and
  /// the run ends with false.
  /// </summary>
  public static void WriteFile(SnowFile f, RooRingJinData RJinData)
  {
    f.WriteByte(1);
    f.WriteByte(RJinData.rowCount);
    RJinData.specification.Write(f);
    f.WriteUInt16(RJinData.stirrupLength);
    f.WriteUInt16(RJinData.interval);
    f.WritePoint3d(RJinData.GetOrigin());
    int num = RJinData.segments == null ? 0 : RJinData.segments.Count;
    f.WriteUInt16((ushort) num);
    for (int index = 0; index < num; ++index)
      f.WriteVector3dArray(RJinData.segments[index]);
    LinkedListNode<RooRingJinStruct> node = RJinData.First;
    f.WriteBool(node != null);
    while (node != null)
    {
      node.Value.WriteTo(f);
      node = node.Next;
      f.WriteBool(node != null);
    }
  }

  public static RooRingJinData ReadFile(SnowFile f)
  {
    int num = f.ReadByte();
    RooRingJinData rooRingJinData = new RooRingJinData();
    rooRingJinData.rowCount = f.ReadByte();
    rooRingJinData.specification = f.ReadObject<JB_ZJ>();
    rooRingJinData.stirrupLength = f.ReadUInt16();
    rooRingJinData.interval = f.ReadUInt16();
    // Only version 0 data carries this extra bool after the interval, marking legacy style.
    bool legacyStyle = false;
    if (num == 0)
      legacyStyle = f.ReadBool();
    rooRingJinData.SetOrigin(f.ReadPoint3d());
    // segments stays null when the stored count is 0.
    for (int index = f.ReadUInt16(); index > 0; --index)
    {
      if (rooRingJinData.segments == null)
        rooRingJinData.segments = new List<List<Vector3d>>();
      rooRingJinData.segments.Add(f.ReadVector3dArray().ToList<Vector3d>());
    }
    for (bool flag = f.ReadBool(); flag; flag = f.ReadBool())
    {
      RooRingJinStruct rooRingJinStruct = new RooRingJinStruct();
      // Legacy style is preset to 1; ReadFrom overwrites it for node versions 2 and up.
      rooRingJinStruct.style = legacyStyle ? (ushort) 1 : (ushort) 0;
      rooRingJinStruct.ReadFrom(f);
      rooRingJinData.AddLast(rooRingJinStruct);
    }
    return rooRingJinData;
  }

  /// <summary>
  /// Copies by writing to a new SnowFile and reading it back; Position must return to 0 before
  /// reading. The copy is written as version 1, so it never carries the legacy flag.
  /// </summary>
  internal RooRingJinData Clone()
  {
    SnowFile f = new SnowFile();
    RooRingJinData.WriteFile(f, this);
    f.Position = 0L;
    RooRingJinData rooRingJinData = RooRingJinData.ReadFile(f);
    f.Close();
    return rooRingJinData;
  }

  public RooRingJinData()
  {
    this.interval = 0;
    this.segments = null;
  }
}
/// <summary>
/// One bar group: spacing, gauge, sizes, end lengths and the per-vector placements filled by
/// LayoutAlong. As a struct, it is copied whenever it is read from a list node.
/// </summary>
public struct RooRingJinStruct
{
  internal byte barCount;
  internal SL_JB_ZJ sectionSpec;
  internal BeamSize mainSize;
  internal BeamSize secondarySize;
  internal ushort endLength;
  internal ushort extraLength;
  internal ushort style;
  internal ushort Spacing;
  internal ushort gauge;
  internal bool isSpecial;
  internal List<BeamPlacement> pieces;

  /// <summary>
  /// Counts bars along VS, trimming a from the first vector and b from the last, and returns the
  /// leftover distance at the end. It also stores the total count in sectionSpec.SL and rebuilds
  /// pieces, so a caller holding a copy must store it back.
  /// </summary>
  internal double LayoutAlong(
    double a,
    double b,
    List<Vector3d> VS,
    Point3d c,
    bool endType)
  {
    int num2 = 0;
    double num3 = 0.0;
    this.pieces = new List<BeamPlacement>();
    BeamProfile cell = null;
    for (int index = 0; index < VS.Count; ++index)
    {
      double num4 = VS[index].Length();
      if (index == 0)
        num4 -= a;
      if (index == VS.Count - 1)
        num4 -= b;
      // The previous vector's leftover is added before dividing by Spacing. Example: Spacing 100,
      // one vector of 1050, a = b = 50 give 950, hence 9 bars, plus 1 when endType is false, with
      // remainder 50.
      double num5 = num4 + num3;
      double num6 = num5 % this.Spacing;
      int num7 = (int) (num5 / this.Spacing);
      if (!endType)
        ++num7;
      // The remainder is rounded only at the last vector. At half a spacing or more, one bar is
      // added and Spacing minus the remainder is returned; in the example, 50 >= 50 gives 11 bars
      // and returns 50.
      if (index < VS.Count - 1)
        num3 = num6;
      else if (num6 >= this.Spacing * 0.5)
      {
        ++num7;
        num3 = this.Spacing - num6;
      }
      else
        num3 = num6;
      // Placements are built only when IsPoKouEnabled; otherwise pieces ends empty.
      if (GeometryHelpers.Setup.IsPoKouEnabled)
      {
        BeamPlacement placement = new BeamPlacement(this);
        placement.Multiplicity = num7;
        Point2d pt = c.To2d() + VS[index].To2d() * 0.5;
        // The ridge anchor is hit-tested at each vector midpoint until one is found, then reused
        // for later vectors.
        if (cell == null)
          cell = GarvoriaRooForm.CurrentData.editor.HitTestRidgeAnchor(pt);
        if (cell != null)
        {
          // Unit normal in plan. Points at half the main width, and at half the secondary width
          // when it is set, on either side of the midpoint go to GetSegmentIndices.
          Vector2d vector2d = VS[index].To2d().Normal().Rotate90();
          Point2d point2d1 = pt + vector2d * this.mainSize.Width * 0.5;
          Point2d point2d2 = pt - vector2d * this.mainSize.Width * 0.5;
          Point2d? z1 = new Point2d?();
          Point2d? z2 = new Point2d?();
          if (this.secondarySize.Width > 0)
          {
            z1 = new Point2d?(pt + vector2d * this.secondarySize.Width * 0.5);
            z2 = new Point2d?(pt - vector2d * this.secondarySize.Width * 0.5);
            BeamSize slopeBeam = this.secondarySize;
            slopeBeam.Height1 += cell.GetSegmentIndices(point2d1, z1.Value, new Point2d?(), new Point2d?())[0];
            placement.SecondBeam = slopeBeam;
          }
          int[] numArray = cell.GetSegmentIndices(point2d1, point2d2, z1, z2);
          // The first returned value becomes the first beam's Height2 only above 5, and the second
          // becomes the second beam's Height2 only above 0.
          if (numArray[0] > 5)
          {
            BeamSize firstBeam = placement.FirstBeam;
            firstBeam.Height2 = numArray[0];
            placement.FirstBeam = firstBeam;
          }
          if (numArray[1] > 0)
          {
            BeamSize secondBeam = placement.SecondBeam;
            secondBeam.Height2 = numArray[1];
            placement.SecondBeam = secondBeam;
          }
        }
        this.pieces.Add(placement);
      }
      // c moves to the next vector's start, so each midpoint lies on the path.
      c += VS[index];
      num2 += num7;
    }
    BeamPlacement.MoveYGap(this.pieces);
    // After MoveYGap, placements are kept only when ContainsDualBeam finds one.
    if (!BeamPlacement.ContainsDualBeam(this.pieces))
      this.pieces = new List<BeamPlacement>();
    this.sectionSpec.SL = num2;
    return num3;
  }

  /// <summary>
  /// Counts bars like LayoutAlong, but returns each vector's bar offsets along its own direction
  /// and passes the final leftover out through e. The last vector's leftover is flipped to Spacing
  /// minus the remainder at half a spacing or more, but no offset is added for it.
  /// </summary>
  internal List<List<Vector3d>> ComputeNodes(
    double a,
    double b,
    List<Vector3d> VS,
    ref double e)
  {
    List<List<Vector3d>> vector3dListList = new List<List<Vector3d>>();
    double num1 = 0.0;
    for (int index = 0; index < VS.Count; ++index)
    {
      double num2 = VS[index].Length();
      if (index == 0)
        num2 -= a;
      if (index == VS.Count - 1)
        num2 -= b;
      double num3 = num2 + num1;
      double num4 = num3 % this.Spacing;
      int num5 = (int) (num3 / this.Spacing) + 1;
      List<Vector3d> vector3dList = new List<Vector3d>();
      Vector3d vector3d = VS[index].Normal();
      for (int index1 = 0; index1 < num5; ++index1)
        vector3dList.Add(vector3d * (a - num1 + this.Spacing * (double) index1));
      if (index < VS.Count - 1)
        num1 = num4;
      else if (num4 >= this.Spacing * 0.5)
      {
        num1 = this.Spacing - num4;
      }
      else
        num1 = num4;
      a = 0.0;
      vector3dListList.Add(vector3dList);
    }
    e = num1;
    return vector3dListList;
  }

  internal string[] GetLabelLines(bool flag2)
  {
    string[] strArray = new string[2]{ "", "" };
    string[] strArray2 = strArray;
    int index1 = 0;
    SL_JB_ZJ spec = this.sectionSpec;
    string str1 = spec.ToString() ?? "";
    strArray2[index1] = str1;
    strArray[1] = StringResources.StringTable.GetString2(35128) + this.Spacing.ToString() + StringResources.StringTable.GetString2(35134) + this.gauge.ToString() + StringResources.StringTable.GetString2(35140);
    if (!flag2 && this.mainSize.Height2 == 0)
      return strArray;
    string[] strArray3 = strArray;
    int index2 = 1;
    string str2 = strArray3[index2] + StringResources.StringTable.GetString2(35146) + this.mainSize.ToString();
    strArray3[index2] = str2;
    if (this.barCount > 0)
    {
      string[] strArray4 = strArray;
      int index3 = 1;
      string str3 = strArray4[index3] + StringResources.StringTable.GetString2(35152) + this.secondarySize.ToString() + (this.barCount > 1 ? StringResources.StringTable.GetString2(35158) + this.barCount.ToString() : "");
      strArray4[index3] = str3;
    }
    return strArray;
  }

  /// <summary>
  /// Accepts node versions 0 to 4. extraLength is present from version 3, style is a bool in
  /// versions 2 and 3 and a ushort from 4, version 0 holds a Point2d array that is read and
  /// dropped, and pieces exist from version 1. Fields missing from older versions keep their prior
  /// values.
  /// </summary>
  internal void ReadFrom(SnowFile a)
  {
    int num = a.ReadByte();
    this.sectionSpec = a.ReadObject<SL_JB_ZJ>();
    this.mainSize = a.ReadObject<BeamSize>();
    this.secondarySize = a.ReadObject<BeamSize>();
    this.barCount = a.ReadByte();
    this.isSpecial = a.ReadBool();
    this.endLength = a.ReadUInt16();
    if (num > 2)
      this.extraLength = a.ReadUInt16();
    this.Spacing = a.ReadUInt16();
    this.gauge = a.ReadUInt16();
    if (num > 1 && num < 4)
      this.style = a.ReadBool() ? (ushort) 1 : (ushort) 0;
    if (num > 3)
      this.style = a.ReadUInt16();
    if (num < 1)
      a.ReadPoint2dArray();
    if (num <= 0)
      return;
    this.pieces = BeamPlacement.ReadList(a);
  }

  /// <summary>
  /// Always writes version 4, in the field order ReadFrom expects for it.
  /// </summary>
  internal void WriteTo(SnowFile a)
  {
    a.WriteByte(4);
    this.sectionSpec.Write(a);
    this.mainSize.Write(a);
    this.secondarySize.Write(a);
    a.WriteByte(this.barCount);
    a.WriteBool(this.isSpecial);
    a.WriteUInt16(this.endLength);
    a.WriteUInt16(this.extraLength);
    a.WriteUInt16(this.Spacing);
    a.WriteUInt16(this.gauge);
    a.WriteUInt16(this.style);
    BeamPlacement.WriteList(a, this.pieces);
  }

  /// <summary>
  /// Fails when this item's main or secondary size has a nonzero Height2 that differs from Height1;
  /// a's heights are not checked. jIeMianEqual picks between comparing main size or secondary size
  /// plus bar count. Spacing, isSpecial and pieces are never compared.
  /// </summary>
  internal bool IsSameAs(RooRingJinStruct a, bool jIeMianEqual)
  {
    if (this.mainSize.Height2 != 0 && this.mainSize.Height1 != this.mainSize.Height2)
      return false;
    if (this.secondarySize.Height2 != 0 && this.secondarySize.Height1 != this.secondarySize.Height2)
      return false;
    if ((int) this.sectionSpec.JB != (int) a.sectionSpec.JB)
      return false;
    if ((int) this.sectionSpec.ZJ != (int) a.sectionSpec.ZJ)
      return false;
    if (jIeMianEqual && this.mainSize.ToString() != a.mainSize.ToString())
      return false;
    if (!jIeMianEqual)
    {
      if (this.secondarySize.ToString() != a.secondarySize.ToString())
        return false;
      if (this.barCount != a.barCount)
        return false;
    }
    return this.endLength == a.endLength && this.extraLength == a.extraLength && this.gauge == a.gauge && this.style == a.style;
  }
}
