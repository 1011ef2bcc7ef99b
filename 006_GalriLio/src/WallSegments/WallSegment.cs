/*
 * Models a straight wall run between two points, with optional extensions along
 * ExtensionDirection, an end label at each side, a rank and a join category. GetPoints turns a
 * segment into a polyline, and Matches tests whether two segments are equivalent, directly or
 * crosswise. AdjustForOutType rewrites a segment in place from the current user settings. A static
 * toggle shared by all instances decides whether each new segment takes the minimum or the maximum
 * limit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;

using Grand;
using DefenceDrawing;

namespace WallSegments {
	internal class WallSegment {
		private bool useMinLimit;

		internal static int SideToggle;

		internal int Rank;

		internal Grand.Point3d StartPoint;

		internal Grand.Point3d EndPoint;

		internal int StartExtension;

		internal int EndExtension;

		internal int Thickness;

		internal LabelModels.LabelEntry StartSegment;

		internal LabelModels.LabelEntry EndSegment;

		internal Grand.JoinOptions Category;

		internal Grand.Vector3d ExtensionDirection;

		internal Grand.Vector3d Orientation() {
			return (EndPoint - StartPoint).Normal();
		}

		public WallSegment() {
			this.useMinLimit = false;
			this.Rank = 2147483647;
			this.StartExtension = 0;
			this.EndExtension = 0;
			this.Thickness = 1;
			this.StartSegment = null;
			this.EndSegment = null;
			this.ExtensionDirection = Grand.Vector3d.XAxis;
		}

		internal WallSegment(Grand.Point3d a, Grand.Point3d b, Grand.JoinOptions e) {
			this.useMinLimit = false;
			this.Rank = 2147483647;
			this.StartExtension = 0;
			this.EndExtension = 0;
			this.Thickness = 1;
			this.StartSegment = null;
			this.EndSegment = null;
			this.ExtensionDirection = Grand.Vector3d.XAxis;
			this.StartPoint = a;
			this.EndPoint = b;
			this.Category = e;
			// With SideToggle at 1, this segment takes the min limit and the toggle flips to -1,
			// so the next one takes the max limit and flips it back to 1. At 0, every segment
			// keeps the max limit.
			if (SideToggle != 0) {
				this.useMinLimit = (SideToggle == 1);
				SideToggle = (useMinLimit ? -1 : 1);
			}
		}

		/// <summary>
		/// An extension adds a point only when it is positive, so zero or negative gives just the
		/// two endpoints. Both extensions run along ExtensionDirection, not along the wall.
		/// </summary>
		internal List<Grand.Point3d> GetPoints() {
			List<Grand.Point3d> a = new List<Grand.Point3d>();
			if (this.StartExtension > 0) {
				a.Add(StartPoint + ExtensionDirection * (double)StartExtension);
			}
			a.Add(StartPoint);
			a.Add(EndPoint);
			if (this.EndExtension > 0) {
				a.Add(EndPoint + ExtensionDirection * (double)EndExtension);
			}
			return a;
		}

		internal bool Matches(WallSegment a) {
			if (this.Category != a.Category)
				return false;
			if (this.Rank != a.Rank)
				return false;
			bool sameStart = this.StartExtension == a.StartExtension;
			bool sameEnd = this.EndExtension == a.EndExtension;
			bool endMatchesStart = this.EndExtension == a.StartExtension;
			bool startMatchesEnd = this.StartExtension == a.EndExtension;
			// Extensions must pair either directly or crosswise, this start with the other's end.
			// The final return then requires one pairing to hold at both ends.
			if (!(sameStart | startMatchesEnd))
				return false;
			if (!(endMatchesStart | sameEnd))
				return false;
			double num = (StartPoint - EndPoint).Length();
			double b = (a.StartPoint - a.EndPoint).Length();
			// Lengths may differ by up to 3 units, so 100 and 102.5 still match.
			if (Math.Abs(num - b) > 3.0)
				return false;
			// At each end, the labels must both be null or be IsSameAs. Unlike extensions, labels
			// are compared only directly.
			if (StartSegment == null && a.StartSegment != null)
				return false;
			if (StartSegment != null && a.StartSegment == null)
				return false;
			if (StartSegment != null && a.StartSegment != null && !StartSegment.IsSameAs(a.StartSegment))
				return false;
			if (this.EndSegment == null && a.EndSegment != null)
				return false;
			if (this.EndSegment != null && a.EndSegment == null)
				return false;
			if (this.EndSegment != null && a.EndSegment != null && !this.EndSegment.IsSameAs(a.EndSegment))
				return false;
			return (sameStart & sameEnd) || (startMatchesEnd & endMatchesStart);
		}

		/// <summary>
		/// Returns this, changed in place. A b of 0 leaves it untouched. Otherwise the
		/// toggle-chosen limit plus b sets the new length.
		/// </summary>
		internal WallSegment AdjustForOutType(GalriLio.OutType a, int b) {
			WallSegment result;
			if (b == 0) {
				result = this;
			}
			else {
				int num = (int)(this.useMinLimit ? Settings.UserSettings.Current.MinLimit : Settings.UserSettings.Current.MaxLimit);
				LabelModels.LabelEntry x = Settings.UserSettings.Current.GetSpliceLabel(Category);
				if (a == GalriLio.OutType.下部) {
					if (Settings.UserSettings.Current.IsLimitDisabled() && Settings.UserSettings.Current.UseAlternate) {
						StartExtension = -StartExtension;
					}
					else if (!Settings.UserSettings.Current.IsLimitDisabled()) {
						EndExtension = 0;
						Grand.Vector3d v = (StartPoint - EndPoint).Normal();
						// StartPoint is placed num + b from EndPoint along the wall, so a limit of
						// 500 and a b of 20 give a length of 520.
						StartPoint = EndPoint + v * (double)(num + b);
						if (x.Kind == GalriLio.DuanType.TaoTong) {
							EndSegment = new LabelModels.LabelEntry(GalriLio.DuanType.插接, "");
						}
					}
				}
				else if (a == GalriLio.OutType.上部 || a == GalriLio.OutType.门柱) {
					StartExtension = 0;
					Grand.Vector3d v2 = (StartPoint - EndPoint).Normal();
					// Moves EndPoint toward StartPoint by num + b. A non-blank Suffix, parsed as
					// an integer, then takes back that many units.
					EndPoint += v2 * (double)(num + b);
					if (!string.IsNullOrWhiteSpace(x.Suffix)) {
						EndPoint -= v2 * (double)int.Parse(x.Suffix);
					}
					if (x.Kind == GalriLio.DuanType.TaoTong && Settings.UserSettings.Current.AutoSave) {
						StartSegment = new LabelModels.LabelEntry(GalriLio.DuanType.悬臂, "");
					}
					else {
						// Before cloning, x's Suffix is cleared unless its kind is DaJie.
						if (x.Kind != GalriLio.DuanType.DaJie) {
							x.Suffix = "";
						}
						StartSegment = x.Clone();
					}
				}
				result = this;
			}
			return result;
		}
	}
}
