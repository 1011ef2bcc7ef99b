/*
 * Static extension helpers for the beam settings code. They cover access to the shared
 * RooFingSetup store, count-prefixed list serialization on FStream, tolerance-based point and
 * bound tests, polyline cleanup and end trimming, arc-to-bulge and arc-to-polyline conversion,
 * beam-size parsing from text, and GZip/Base64 string packing. The Main_* properties and
 * UserSettings all go through the static Setup field, so Setup must be assigned before any of them
 * is read or written. Each list writer puts an Int32 count before its items, and the matching
 * reader relies on that layout. Most geometry routines compare in the XZ plane through ProjectToXZ
 * and use absolute tolerances such as 5 or 10 units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

using Grand;

using UtilityBeam;
using Snow;
using Etable;
using StringResources;

namespace BeamSettings {
	static class GeometryHelpers {
		/// <summary>
		/// CleanupRegex is built when the type is initialized; BeamSizeRegex starts null and is
		/// built on first use inside TryParseBeamSize from BeamSizePattern.
		/// </summary>
		internal static Regex CleanupRegex = new Regex(StringTable.GetString2(38878)), BeamSizeRegex;
		internal static readonly string BeamSizePattern = StringTable.GetString2(38910);
		/// <summary>
		/// Shared settings store; every Main_* property below dereferences it, so touching one
		/// while it is null throws NullReferenceException.
		/// </summary>
		internal static RooFingSetup Setup;
		// Older callers name the same settings store UserSettings.
		internal static RooFingSetup UserSettings => Setup;
		// The editor's toggles (GarvoriaFrom.Designer.cs) name the store's Main_* settings unqualified.
		internal static bool Main_ZiDongFenDuan { get { return Setup.Main_ZiDongFenDuan; } set { Setup.Main_ZiDongFenDuan = value; } }
		internal static bool Main_JieTouFenQu { get { return Setup.Main_JieTouFenQu; } set { Setup.Main_JieTouFenQu = value; } }
		internal static bool Main_Lien_Part4_1 { get { return Setup.Main_Lien_Part4_1; } set { Setup.Main_Lien_Part4_1 = value; } }
		internal static bool Main_LeftToRight { get { return Setup.Main_LeftToRight; } set { Setup.Main_LeftToRight = value; } }
		internal static bool Main_YaoJinTongChang { get { return Setup.Main_YaoJinTongChang; } set { Setup.Main_YaoJinTongChang = value; } }
		internal static bool Main_DiJinTongChang { get { return Setup.Main_DiJinTongChang; } set { Setup.Main_DiJinTongChang = value; } }
		internal static bool Main_HideGuJin { get { return Setup.Main_HideGuJin; } set { Setup.Main_HideGuJin = value; } }
		internal static bool Main_FeiZhengJiao { get { return Setup.Main_FeiZhengJiao; } set { Setup.Main_FeiZhengJiao = value; } }
		internal static int Main_IsBuChang100 { get { return Setup.Main_IsBuChang100; } set { Setup.Main_IsBuChang100 = value; } }
		internal static int Main_ZiDongShiBie { get { return Setup.Main_ZiDongShiBie; } set { Setup.Main_ZiDongShiBie = value; } }
		
		/// <summary>
		/// Each wrapper forwards one fixed GMode to SetMode: FrameHide, Show and Choose
		/// respectively.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void UseModeFour(this Geometry a) { a.SetMode(GMode.FrameHide); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void ResetMode(this Geometry a) { a.SetMode(GMode.Show); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void UseModeOne(this Geometry a) { a.SetMode(GMode.Choose); }

		/// <summary>
		/// A null list is written as count 0, so ReadTextList gives back an empty list rather than
		/// null; both sides must use VerClass.TextEncoding.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteTextList(this FStream a, IList<string> Data) {
			int Count = Data == null ? 0 : Data.Count;
			a.WriteInt32(Count);
			for (int i = 0; i < Count; i++) a.WriteText(Data[i], VerClass.TextEncoding);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static IList<string> ReadTextList(this FStream a) {
			List<string> Data = new List<string>();
			int Count = a.ReadInt32();
			while (Count > 0) {
				Data.Add(a.ReadText(VerClass.TextEncoding));
				Count--;
			}
			return Data;
		}
		/// <summary>
		/// Items are written in list order by their own Write, and ReadObjectList&lt;T&gt; must be
		/// called with the type that can read them back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteObjectList(this FStream a, IList<IFileObject> Data) {
			int Count = Data == null ? 0 : Data.Count;
			a.WriteInt32(Count);
			for (int i = 0; i < Count; i++) Data[i].Write(a);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static IList<T> ReadObjectList<T>(this FStream a) where T : IFileObject, new() {
			List<T> Data = new List<T>();
			int Count = a.ReadInt32();
			while (Count > 0) {
				Data.Add(a.ReadObject<T>());
				Count--;
			}
			return Data;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ToRoundedString(this int a) { return Math.Round((double)a, MidpointRounding.AwayFromZero) + StringTable.GetString2(38632); }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point3d[] RemoveZigzagPoints(this IList<Point3d> pts) {
			const int thrd = 10;
			int ii = 0;
			while (ii < pts.Count - 2) {
				var pt0 = pts[ii];
				var pt1 = pts[ii + 1];
				bool remove = false;

				if (Math.Abs(pt0.Y - pt1.Y) <= thrd) {
					if (IsNear2d(pt0.ProjectToXZ(), pt1.ProjectToXZ(), thrd)) remove = true;
					else {
						var pt2 = pts[ii + 2];
						if (Math.Abs(pt2.Y - pt1.Y) <= thrd && Math.Abs(pt2.Y - pt0.Y) <= thrd) {
							if (IsNear2d(pt2.ProjectToXZ(), pt1.ProjectToXZ(), thrd)) remove = true;
							else {
								var v0 = (pt0.ProjectToXZ() - pt1.ProjectToXZ()).Normal();
								var v1 = (pt2.ProjectToXZ() - pt1.ProjectToXZ()).Normal();
								// The absolute value makes both a nearly straight run and a
								// fold-back count; 0.998 is about 3.6 degrees off the line.
								remove = Math.Abs(v0 * v1) >= 0.998;
							}
						}
					}
				}

				if (remove) {
					pts.RemoveAt(ii + 1);
					// Stepping back means the same ii is tested again with its new neighbour after
					// a removal.
					ii--;
				}
				ii++;
			}
			return pts.ToArray();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ParseFirstInt(this string a) { var Data = Text.ToIntS(a); if (Data == null || Data.Count == 0) return 0; return Data[0]; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int SignWithTolerance(double a, int s = 1) { if (Math.Abs(a) <= s) return 0; return a > 0 ? 1 : -1; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool EqualsIgnoringMarkup(this string a, string b) {
			string Txt = StringTable.GetString2(38638);
			Regex FH = new Regex(Txt);
			var a1 = FH.Replace(a, "");
			var b1 = FH.Replace(b, "");

			FH = new Regex(StringTable.GetString2(38664));
			a1 = FH.Replace(a1, "");
			b1 = FH.Replace(b1, "");

			return a1.Trim() == b1.Trim();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNear2d(this Point2d a, Point2d b, double t = 0) {
			if (Math.Abs(a.X - b.X) > t) return false;
			if (Math.Abs(a.Y - b.Y) > t) return false;
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNear3d(this Point3d a, Point3d b, double t = 0)
		{
			// The same per-axis inclusive check as IsNear2d, written as range tests in Z, X, Y
			// order.
			if (a.Z < b.Z - t || a.Z > b.Z + t) return false;
			if (a.X < b.X - t || a.X > b.X + t) return false;
			if (a.Y < b.Y - t || a.Y > b.Y + t) return false;
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point2d ProjectToXZ(this Point3d a) {
			if (Math.Abs(a.Z) < 1e-06) a.Z = 0;
			if (Math.Abs(a.X) < 1e-06) a.X = 0;
			return new Point2d(a.X, a.Z);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point2d ProjectToYZ(this Point3d a) {
			if (Math.Abs(a.Z) < 1e-06) a.Z = 0;
			if (Math.Abs(a.Y) < 1e-06) a.Y = 0;
			return new Point2d(a.Y, a.Z);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Point3d ToPoint3d(this Point2d a, double z) { return new Point3d(a.X, a.Y, z); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Point3d OffsetZ(this Point3d a, double b) { a.Z += b; return a; }
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool BoundsOverlap(this Bound2d a, Bound2d b, double s = 5) {
			if (Math.Max(a.X1, b.X1) > Math.Min(a.X2, b.X2) + s) return false;
			if (Math.Max(a.Y1, b.Y1) > Math.Min(a.Y2, b.Y2) + s) return false;
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ContainsPoint(this Bound2d a, Point2d b, double s = 5) {
			if (b.X < a.X1 - s) return false;
			if (b.Y < a.Y1 - s) return false;
			if (b.X > a.X2 + s) return false;
			if (b.Y > a.Y2 + s) return false;
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point2d[] IntersectSegments(this SegmentLine2d a, SegmentLine2d b, double s = 5) {
			Vector2d n = a.Normal();
			double v0 = n * (b.StartPoint - a.StartPoint);
			double v1 = n * (b.EndPoint - a.StartPoint);

			// Both of b's endpoints on a's line, or equal values from b parallel to a, give no
			// single point.
			if (Math.Abs(v0) == 0 && Math.Abs(v1) == 0) return null;
			if (v0 == v1) return null;
			if (v0 > 0 && v1 > 0 || (v0 < 0 && v1 < 0)) return null;

			n = b.Normal();
			v0 = n * (a.StartPoint - b.StartPoint);
			v1 = n * (a.EndPoint - b.StartPoint);

			if (Math.Abs(v0) < 0 && Math.Abs(v0) < 0) return null;
			if (v0 > 0 && v1 > 0 || (v0 < 0 && v1 < 0)) return null;

			// t is where the side value crosses zero between a's ends. Example: a from (0,0) to
			// (10,0) crossing a vertical b at x=5 has values of equal size and opposite sign, so
			// t=0.5 and the point is (5,0).
			double t = v0 / (v0 - v1);
			return new Point2d[] { a.StartPoint + (a.Vector() * t) };
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bound2d Inflate(this Bound2d a, double s = 5) {
			a.X1 -= s;
			a.Y1 -= s;
			a.X2 += s;
			a.Y2 += s;
			return a;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Bound2d ToBound2d(this Bound3d a) { return new Bound2d { X1 = a.X1, Y1 = a.Y1, X2 = a.X2, Y2 = a.Y2 }; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AngleSign(this Vector2d a, Vector2d b) {
			double v = (a.Rotate90() % b);
			return Overt.ThreeState(v, 1e-28);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BoundToString(this Bound2d a) {
			return StringTable.GetString2(38698) + a.X1.RoundToTenth() + StringTable.GetString2(38708) + a.Y1.RoundToTenth() + 
				StringTable.GetString2(38724) + a.X2.RoundToTenth() + StringTable.GetString2(38740) + a.Y2.RoundToTenth() + StringTable.GetString2(38756);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsInsideBound(this Bound2d a, Point2d b, double t = 0) {
			if (b.X < a.X1 - t) return false;
			if (b.X > a.X2 + t) return false;
			if (b.Y < a.Y1 - t) return false;
			if (b.Y > a.Y2 + t) return false;
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsOnSegment(this SegmentLine2d a, Point2d b, double t = 0) {
			double max = Math.Max(a.StartPoint.X, a.EndPoint.X) + t;
			double min = Math.Min(a.StartPoint.X, a.EndPoint.X) - t;
			if (b.X > max || b.X < min) return false;
			max = Math.Max(a.StartPoint.Y, a.EndPoint.Y) + t;
			min = Math.Min(a.StartPoint.Y, a.EndPoint.Y) - t;
			if (b.Y > max || b.Y < min) return false;

			var v0 = (b - a.StartPoint).Normal();
			var v1 = (a.EndPoint - a.StartPoint).Normal();
			return Math.Abs(v0 * v1) > 0.999997;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<Point2d> SimplifyPolyline(List<Point2d> pts) {
			List<Point2d> output = new List<Point2d> { pts[0] };
			var pt1 = pts[0];
			int i = 1;
			while (i < pts.Count - 1) {
				var pt2 = pts[i];
				var pt3 = pts[i + 1];
				var v0 = (pt2 - pt1).Normal();
				var v2 = (pt2 - pt3).Normal();
				if (Math.Abs(v0 * v2) <= 0.998) {
					output.Add(pt2);
					pt1 = pt2;
				}
				i++;
			}
			// The last point is always kept.
			if (pts.Count > 1) output.Add(pts[pts.Count - 1]);
			return output;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<Point2d>[] SplitOutline(this IList<Point2d> Data) {
			int Count = Data.Count / 2;
			List<Point2d> pts0 = new List<Point2d>(), pts1 = new List<Point2d>();
			for (int i = 0; i < Count; i++) {
				pts0.Add(Data[i]);
				pts1.Add(Data[Data.Count - i - 1]);
			}
			return new List<Point2d>[] { pts0, pts1 };
		}

		/// <summary>
		/// These wrappers all delegate to DataGridHelper.Round with the given step.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int RoundToTenth(this double a) { return DataGridHelper.Round(a, 1); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int RoundIntToFive(this int a) { return DataGridHelper.Round((double)a, 5); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int RoundToFiveDecimals(this double a) { return DataGridHelper.Round(a, 5); }
		/// <summary>
		/// Halves the value, rounds it through RoundTo with step 5, then doubles it by shifting
		/// left, so the result is always even.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int RoundDoubledHalf(this double a) { return (a * 0.5).RoundTo(5) << 1; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int RoundTo(this double a, int s = 10, double t = 0.001) { return DataGridHelper.Round(a, s); }
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ReplaceSpecialChars(this string a) {
			if (string.IsNullOrEmpty(a)) return "";
			a = a.Replace(StringTable.GetString2(38764), StringTable.GetString2(38778));
			a = a.Replace(StringTable.GetString2(38784), StringTable.GetString2(38798));
			a = a.Replace(StringTable.GetString2(38804), StringTable.GetString2(38818));
			a = a.Replace(StringTable.GetString2(38824), StringTable.GetString2(38838));
			//특수문자A, 특수문자B, 특수문자C, 특수문자D
			a = a.Replace('\u0082', 'A');
			a = a.Replace('\u0083', 'B');
			a = a.Replace('\u0084', 'C');
			a = a.Replace('\u0085', 'D');
			return a;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string CollapseWhitespace(this StringBuilder a) {
			if (a.Length == 0) return "";
			string T0 = Regex.Replace(a.ToString(), StringTable.GetString2(38844), StringTable.GetString2(38856));
			return Regex.Replace(T0, StringTable.GetString2(38862), "");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<Point2d> RemoveRedundantPoints(this List<Point2d> pts, int thrd) {
			if (pts.Count > 2) {
				int i = 1;
				while (i < pts.Count - 1) {
					var pt0 = pts[i - 1];
					var pt1 = pts[i];
					if (thrd != 0 && IsNear2d(pt1, pt0, thrd)) {
						pts.RemoveAt(i--);
					} else {
						var pt2 = pts[i + 1];
						if (thrd != 0 && IsNear2d(pt1, pt2, thrd)) {
							pts.RemoveAt(i--);
						} else {
							var v0 = (pt1 - pt0).Normal();
							var v1 = (pt2 - pt1).Normal();
							if (Math.Abs(v0 * v1) > 0.9999) pts.RemoveAt(i--);
						}
					}
					i++;
				}
			}
			return pts.ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point2d[] OffsetPolygonEnds(IList<Point2d> ps, double w) {
			if (ps == null || ps.Count < 2 || (ps.Count == 2 && ps[0].IsNear2d(ps[1]))) return null;
			List<Point2d> pts = Snow.Utility.OffsetPolyline(ps, w, 0).ToList();
			{
				for (int i = 0; i < pts.Count - 1; i++) {
					if (pts.Count > 2) {
						var v0 = pts[i] - ps[0];
						var v1 = pts[i + 1] - ps[0];
						var u0 = Vector2d.XAxis * v0;
						var u1 = Vector2d.XAxis * v1;
						// A leading offset segment lying wholly left of ps[0] is dropped;
						// otherwise the start is moved onto x = ps[0].X along the current segment.
						if (u0 < 0 && u1 < 0) {
							pts.RemoveAt(0);
							continue;
						}
					}
					var v2 = new Line2d(ps[0], Vector2d.YAxis);
					pts[0] = new Line2d(pts[i], pts[i + 1]).IntersectPoint(v2);
					break;
				}
			}
			int ix = -1;
			for (int i = 0; i < pts.Count - 1; i++) {
				var v0 = pts[i] - ps.Last();
				var v1 = pts[i + 1] - ps.Last();
				var u0 = Vector2d.XAxis * v0;
				var u1 = Vector2d.XAxis * v1;
				// Finds the first segment that reaches or crosses the last input point's X from
				// the left.
				if (u1 == 0 || (u0 < 0 && u1 > 0)) {
					ix = i;
					break;
				}
			}
			// Keeps points only through ix+1, so the final segment is the crossing one that gets
			// clipped below.
			if (ix != -1) { while (ix + 2 < pts.Count) pts.RemoveAt(pts.Count - 1); }
			{
				var v2 = new Line2d(ps.Last(), Vector2d.YAxis);
				pts[pts.Count - 1] = new Line2d(pts[pts.Count - 1], pts[pts.Count - 2]).IntersectPoint(v2);
			}
			return pts.ToArray();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsCollinearLine(this Vector2d a, Vector2d b) { return a % b == 0; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Vector2d ToVector2dXZ(this Vector3d a) { return new Vector2d(a.X, a.Z); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point3d FindMatchingPoint(this IList<Point3d> Data, Point3d a) {
			Point2d b = a.To2d();
			foreach (var c in Data) if (c.To2d().IsNear2d(b, 5)) return c;
			return a;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Line2d FindClosestIntersection(List<Grand.Point2d> pts, Point2d a, Point2d b) {
			var v0 = new Line2d(a, b);
			Line2d ln = default(Line2d);
			double dmin = double.MaxValue;
			for(int i = 0; i < pts.Count - 1; i ++)
			{
				var sg = new SegmentLine2d(pts[i], pts[i + 1]);
				var v1 = new Line2d(sg);
				if (!v0.isIntersect(v1)) continue;
				Point2d IP = v0.IntersectPoint(v1);
				var d = (IP - b) * v0.Vector;
				if (d < 0) continue;
				if (d < dmin) {
					ln = v1;
					dmin = d;
				}
			}
			return ln;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double ArcBulge(this Grand.Arc2d a) {
			double angle = a.TotalAngle;
			if ((a.EndPoint - a.Circle) % (a.StartPoint - a.Circle) > 0) return -Math.Tan((6.2831852 - angle) * 0.25);
			else return Math.Tan(angle * 0.25);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<Point2d> ArcToPolyline(this Arc2d a, bool grid) {
			var num = a.TotalAngle;
			// Arc length in units: degrees times radius times pi times 1/180.
			var num3 = StaticDebugClass.ToDegrees(num) * a.Radius * Math.PI * 0.005555556;
			// One segment per roughly 166.7 units of length. Example: radius 1000 and 90 degrees
			// give length 1570.8, 9.42 rounds up to 10 segments of 9 degrees. A zero-angle arc
			// gives Count 0, and only the start point is returned.
			int Count = Math.Abs((int)Math.Ceiling(num3 * 0.006));
			double value = num / Count * ((!grid) ? 1 : -1);
			// With grid set, the walk starts at the end point and steps backwards.
			Vector2d v = new Vector2d((!grid) ? a.StartAngle : a.EndAngle).Normal();
			List<Point2d> list = new List<Point2d> { (!grid) ? a.StartPoint : a.EndPoint };
			for (int i = 0; i < Count; i++) {
				v = v.Rotate(value);
				list.Add(a.Circle + v * a.Radius);
			}
			return list;
		} 
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static BeamSize? TryParseBeamSize(ref string a, ref int idx, bool rep) {
			if (BeamSizeRegex == null) BeamSizeRegex = new Regex(BeamSizePattern);
			if (BeamSizeRegex.IsMatch(a)) {
				Match m = BeamSizeRegex.Match(a);
				int w = int.Parse(m.Groups[3].Value);
				int h = int.Parse(m.Groups[4].Value);
				int fw = m.Groups[6].Value == "" ? 0 : int.Parse(m.Groups[6].Value);
				if (rep) {
					a = BeamSizeRegex.Replace(a, StringTable.GetString2(38872), 1);
				}
				idx = m.Groups[2].Value == "" ? 0 : int.Parse(m.Groups[2].Value);
				// Swaps by arithmetic so w is the larger of w and idx and h the smaller of h and
				// fw. Example: w=300, h=700, fw=500, idx=400 gives BeamSize(400,500,700) with
				// idx=300.
				if (idx == w && w > 0) idx = 0;
				else if (w < idx && idx > 0) { w += idx; idx = w - idx; w -= idx; }
				if (h > fw && fw > 0) { h += fw; fw = h - fw; h -= fw; }

				return new BeamSize(w, h, fw);
			} else return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double CircleBulge(Point2d a, Point2d b, Point2d c) {
			double X0 = a.X, X1 = c.X, X2 = b.X;
			double Y0 = a.Y, Y1 = c.Y, Y2 = b.Y;

			double uX = X0 - X1, uY = Y0 - Y1;
			double vX = X0 - X2, vY = Y0 - Y2;

			double uRHS = (X0 * X0 - X1 * X1 + (Y0 * Y0 - Y1 * Y1)) / 2;
			double vRHS = (X0 * X0 - X2 * X2 + (Y0 * Y0 - Y2 * Y2)) / 2;

			double DeRHS = uY * vX - uX * vY;
			if (Math.Abs(DeRHS) < 2) return 0;

			double Xc = -((vY * uRHS - uY * vRHS) / DeRHS);
			double Yc = -((-vX * uRHS + uX * vRHS) / DeRHS);

			Point2d Center = new Point2d(Xc, Yc);
			double ang0, ang1, dblPI = 6.2831852, SweepAngle;

			{
				var v = (a - Center).Normal();
				ang0 = v.Angle();
				v = (b - Center).Normal();
				ang1 = v.Angle();
			}

			// Angles are brought into [0, 2pi) and ang1 is lifted above ang0, so the sweep runs
			// from a to b.
			if (ang0 < 0) ang0 -= dblPI * Math.Floor(ang0 / dblPI);
			if (ang1 < 0) ang1 -= dblPI * Math.Floor(ang1 / dblPI);
			if (ang1 < ang0) ang1 += dblPI;

			SweepAngle = ang1 - ang0;
			if ((b - a) % (c - a) > 0) return -Math.Tan((dblPI - SweepAngle) * 0.25);
			else return Math.Tan(SweepAngle * 0.25);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddProjectedPoints(List<Point2d> MidPointsXZ, List<Point3d> Points, Point3d Center) {
			if (Points == null) return;
			for (int i = 0; i < Points.Count; i++) {
				var v0 = Points[i] - Center;
				var v1 = Vector3d.YAxis * (Vector3d.YAxis * v0);
				var v2 = Center + (v0 - v1);
				MidPointsXZ.Add(v2.ProjectToXZ());
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Byte[] GzipDecompress(Byte[] data) {
			if (data == null) return null;
			MemoryStream Cps = new MemoryStream(data);
			GZipStream Dstp = new GZipStream(Cps, CompressionMode.Decompress);
			MemoryStream Dst = new MemoryStream();
			byte[] dt = new byte[1024];
			while (true) {
				int Cnt = Dstp.Read(dt, 0, dt.Length);
				if (!(Cnt > 0)) break;
				Dst.Write(dt, 0, Cnt);
			}
			Dstp.Close();
			return Dst.ToArray();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static String CompressToBase64(String str) {
			if (String.IsNullOrEmpty(str) || str.Length == 0) {
				return "";
			}
			Byte[] data = Encoding.UTF8.GetBytes(str.ToString());
			Byte[] encodedata = GzipCompress(data);
			return Convert.ToBase64String(encodedata);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Byte[] GzipCompress(Byte[] data) {
			MemoryStream Cps = new MemoryStream();
			GZipStream Dst = new GZipStream(Cps, CompressionMode.Compress, true);
			Dst.Write(data, 0, data.Length);
			// Closing flushes the GZip trailer; leaveOpen=true keeps Cps readable for ToArray
			// afterwards.
			Dst.Close();
			return Cps.ToArray();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static String DecompressFromBase64(String str) {
			if (String.IsNullOrEmpty(str) || str.Length == 0) {
				return "";
			}
			try {
				Byte[] data = Convert.FromBase64String(str.ToString());
				return Encoding.UTF8.GetString(GzipDecompress(data));
			} catch { return str; }
		}
	}
}
