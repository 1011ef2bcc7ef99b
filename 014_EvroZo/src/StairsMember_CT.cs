/*
 * Defines a staircase drawing entity made of two floor slabs, one flight of steps and a landing,
 * plus red railing polylines with length labels and editable dimension text. Recalculate derives
 * every key point, railing path and label from the size arrays, flags and the evaluated member
 * name. Draw and GetGripPoints read that cached geometry, and Draw runs Recalculate first if it
 * has not run yet. ReceiveInput and the grips change the stored sizes and then recalculate.
 * WriteFiele and ReadFiele persist the inputs but not the derived geometry, and WriteSheet turns
 * the railing paths into table rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EControls;
using Grand;
using Snow;

namespace EvroZo
{
	public class StairsMember_CT : Entity
	{
		/// <summary>
		/// Bit 0 of flags holds the tilt option and bit 1 holds the mirror option. The setters
		/// change only their own bit, so both options fit in the single byte that is saved.
		/// </summary>
		bool IsTiltedLeft()
		{
			return (this.flags & 1) == 1;
		}

		void SetTiltedLeft(bool value)
		{
			this.flags = (this.flags & ~1) | (value ? 1 : 0);
		}

		bool IsMirrored()
		{
			return (this.flags & 2) == 2;
		}

		void SetMirrored(bool value)
		{
			this.flags = (this.flags & ~2) | (value ? 2 : 0);
		}

		/// <summary>
		/// The field order here is the file format, and ReadFiele must read the same fields in the
		/// same order. Derived geometry such as keyPoints and the rail paths is not saved and is
		/// rebuilt on demand.
		/// </summary>
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			// A zero is written as the size, and ReadFiele reads this Int16 and ignores it.
			f.WriteInt16(0); // 记录之后子类读取数据的大小
			f.WritePoint2d(this.basePoint);

			f.WriteString(this.memberCode); // 构件编号
			f.WriteString(this.memberName); // 构件名称
			f.WriteByte((byte)this.flags);
			f.WriteInt32(this.memberCount); // 构件数量
			f.WriteInt32(this.stepCount);
			f.WriteInt32(this.railOffset);

			f.WriteInt32(this.platformSizes[0]);
			f.WriteInt32(this.platformSizes[1]);
			f.WriteInt32(this.platformSizes[2]);
			f.WriteInt32(this.platformSizes[3]);

			f.WriteInt32(this.flightSizes[0]);
			f.WriteInt32(this.flightSizes[1]);
			f.WriteInt32(this.flightSizes[2]);

			f.WriteFloat(this.stepSizes[0]);
			f.WriteFloat(this.stepSizes[1]);
			f.WriteFloat(this.stepSizes[2]);

			// Each railing writes its own data, and JB_ZJ_JJ.Read parses it back in the same
			// order.
			this.railings[0].Write(f);
			this.railings[1].Write(f);
			this.railings[2].Write(f);


		}
		/// <summary>
		/// keyPoints is left unchanged here. A drawing loaded over an already computed entity keeps
		/// its old geometry until an edit or grip toggle calls Recalculate.
		/// </summary>
		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			f.ReadInt16(); // 子类数据的长度
			this.basePoint = f.ReadPoint2d();


			this.memberCode = f.ReadString();
			this.memberName = f.ReadString();
			this.flags = f.ReadByte();
			this.memberCount = f.ReadInt32();
			this.stepCount = f.ReadInt32();
			this.railOffset = f.ReadInt32();

			this.platformSizes[0] = f.ReadInt32();
			this.platformSizes[1] = f.ReadInt32();
			this.platformSizes[2] = f.ReadInt32();
			this.platformSizes[3] = f.ReadInt32();

			this.flightSizes[0] = f.ReadInt32();
			this.flightSizes[1] = f.ReadInt32();
			this.flightSizes[2] = f.ReadInt32();

			this.stepSizes[0] = f.ReadFloat();
			this.stepSizes[1] = f.ReadFloat();
			this.stepSizes[2] = f.ReadFloat();

			this.railings[0] = JB_ZJ_JJ.Read(f);
			this.railings[1] = JB_ZJ_JJ.Read(f);
			this.railings[2] = JB_ZJ_JJ.Read(f);
		}
		Point2d basePoint;
		string memberCode; // 构件编号
		string memberName; // 构件名称
		int railOffset; // 梯段栏杆水平距离

		int memberCount; // 构件数量
		int stepCount; // 踏步数量,默认13
		/// <summary>
		/// Index 0 is the tread width, index 1 the riser height and index 2 the landing width.
		/// ReceiveInput and Recalculate use these same indices.
		/// </summary>
		float[] stepSizes = new float[3] { 280, 150, 600 }; // 踏步宽度(280);踏步高度(150);休息平台板宽度(600)

		/// <summary>
		/// The four slab sizes, d1 to d4, are edited through fields 1 to 4. Recalculate uses index
		/// 1 as the height where the flight starts and index 3 as the depth below the landing top.
		/// Draw uses index 0 as the left slab length and index 2 as the right slab length.
		/// </summary>
		int[] platformSizes = new int[4] { 200, 400, 200, 400 };
		/// <summary>
		/// Index 0 is the flight thickness measured across the slope, index 1 the landing slab
		/// thickness and index 2 the flight length used by WriteSheet. They are edited through
		/// fields 5, 6 and 7.
		/// </summary>
		int[] flightSizes = new int[3] { 120, 120, 1500 };

		/// <summary>
		/// The array is filled from string literals, so JB_ZJ_JJ must convert implicitly from
		/// string. Index 0 is the left railing, index 1 the right railing and index 2 the landing
		/// railing.
		/// </summary>
		JB_ZJ_JJ[] railings = new JB_ZJ_JJ[3] { "N6C10", "N6C10", "N6C10" };
		int flags = 0;
		/// <summary>
		/// These cached results are filled only by Recalculate. Draw, GetGripPoints and WriteSheet
		/// index into them and depend on that call having run.
		/// </summary>
		Point2d[] keyPoints; // 关键点
		Point2d[] railPath1;
		Point2d[] railPath2;
		Point2d[] railPath3;
		Point2d[] railPath4;
		double slopeAngle;
		Point2d[] labelPoints;
		int[] labelLengths;

		/// <summary>
		/// This is the full horizontal extent used to mirror x coordinates. With the defaults it is
		/// 280*13 + 600 + 200 = 4440.
		/// </summary>
		float Width
		{
			get
			{
				return this.GetRunLength() + this.stepSizes[2] + this.platformSizes[2];
			}
		}

		float GetRunLength()
		{
			return this.stepSizes[0] * this.stepCount;
		}

		/// <summary>
		/// There is one more riser than there are treads. With the defaults this gives (13+1)*150 =
		/// 2100, the height the step loop in Draw climbs.
		/// </summary>
		float GetRiseHeight()
		{
			return (this.stepCount + 1) * this.stepSizes[1];
		}

		/// <summary>
		/// The unit vector along the stair slope. For 280 by 150 it is about (0.8815, 0.4722).
		/// </summary>
		Vector2d GetSlopeDirection()
		{
			return new Vector2d(this.stepSizes[0], this.stepSizes[1]).Normal();
		}

		/// <summary>
		/// The first part draws in a local frame that is shifted to basePoint and optionally
		/// mirrored by the matrix stack. Dimensions, labels and text are drawn after the mirror
		/// matrix is popped, so they pass through ToDrawPoint or DrawLabel to mirror their x
		/// without flipping their text. Exceptions inside are swallowed, and the outer PopMatrix
		/// still runs.
		/// </summary>
		public override void Draw(Geometry g)
		{
			if (this.keyPoints == null)
			{
				this.Recalculate();
			}

			DimType dt = new DimType();
			dt.ArrowType = 1;
			dt.TextHeight = 100;
			dt.ArrowSize = 50;
			double vertical = Math.PI * 0.5;

			// 绘制图形
			g.PushMatrix();
			try
			{
				g.Translated(this.basePoint.To3d()); // 图形

				// Scaling x by -1 and translating by -Width maps a local x to Width - x. That is
				// the same mapping ToDrawPoint applies.
				if (this.IsMirrored())
				{
					g.PushMatrix();
					g.Scaled(-1, 1, 1);
					g.Translated(new Point3d(-Width, 0, 0));
				}
				// 画格子
				double x = this.keyPoints[7].X;
				double y = this.keyPoints[7].Y;
				// Starting at keyPoints[7], each pass draws a riser and then a tread. The riser
				// after the loop gives stepCount treads and stepCount+1 risers, which matches
				// GetRiseHeight.
				for (int i = 0; i < this.stepCount; i++)
				{
					g.DrawLine(x, y, x, y + this.stepSizes[1]);
					y += this.stepSizes[1];

					g.DrawLine(x, y, x + this.stepSizes[0], y);
					x += this.stepSizes[0];
				}
				g.DrawLine(x, y, x, y + this.stepSizes[1]);

				Point2d p = this.keyPoints[5] + Vector2d.XAxis * platformSizes[2];
				g.DrawLine(this.keyPoints[6], p + Vector2d.XAxis * platformSizes[2]);

				p = p - Vector2d.YAxis * flightSizes[1]; // 画休息平台
				g.DrawLine(p, p + Vector2d.XAxis * platformSizes[2]);
				g.DrawLine(p, this.keyPoints[4] + Vector2d.XAxis * platformSizes[2]);
				g.DrawLine(this.keyPoints[4], this.keyPoints[4] + Vector2d.XAxis * platformSizes[2]);

				g.DrawLine(this.keyPoints[3], this.keyPoints[4]);
				g.DrawLine(this.keyPoints[0], this.keyPoints[1]);
				g.DrawLine(this.keyPoints[1], this.keyPoints[2]);
				g.DrawLine(this.keyPoints[2], this.keyPoints[3]);

				p = this.keyPoints[7] - Vector2d.XAxis * platformSizes[0]; // 画平台楼
				g.DrawLine(this.keyPoints[7], p - Vector2d.XAxis * platformSizes[0]);
				p = p - Vector2d.YAxis * 100;
				g.DrawLine(p, p - Vector2d.XAxis * platformSizes[0]);
				g.DrawLine(p, this.keyPoints[0] - Vector2d.XAxis * platformSizes[0]);
				g.DrawLine(this.keyPoints[0], this.keyPoints[0] - Vector2d.XAxis * platformSizes[0]);

				System.Drawing.Color oldColorh = g.GetColor();
				g.SetColor(255, 0, 0);
				g.DrawPolyline(this.railPath1, 10, false);
				g.DrawPolyline(this.railPath2, 10, false);
				g.DrawPolyline(this.railPath3, 10, false);
				// While tilted left, Recalculate has already merged the railPath4 points into
				// railPath3, so the fourth path is not drawn separately.
				if (!IsTiltedLeft())
				{
					g.DrawPolyline(this.railPath4, 10, false);
				}
				g.SetColor(oldColorh);

				if (this.IsMirrored())
				{
					g.PopMatrix();
				}

				// Each EditText id matches a field number handled by ReceiveInput. For example, 11
				// comes before the tread dimension whose text is "280x13=3640", and 12 comes
				// before the riser dimension "150x14=2100".
				g.EditText(1);
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint(-platformSizes[0], -100), ToDrawPoint(this.keyPoints[0].X, -100), ToDrawPoint(this.keyPoints[0].X, -300), null, 0); // 左侧平台长度

				g.EditText(11);
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint(this.keyPoints[0].X, -100), ToDrawPoint(this.keyPoints[6].X, -100), ToDrawPoint( this.keyPoints[6].X, -300 ), stepSizes[0].ToString() + "x" + stepCount + "=" + this.GetRunLength(), 0); // 踏步/梯面长度

				g.EditText(8);
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint(this.keyPoints[6].X, -100), ToDrawPoint(this.keyPoints[3].X, -100), ToDrawPoint(this.keyPoints[3].X, -300), null, 0); // 休息板宽度

				g.EditText(3);
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint(this.keyPoints[3].X, -100), ToDrawPoint(this.keyPoints[3].X + platformSizes[2], -100), ToDrawPoint(this.keyPoints[3].X + platformSizes[2], -300), null, 0); // 右侧平台长度

				x = this.keyPoints[0].X - platformSizes[0] - 100;
				g.EditText(2);
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint( x, this.keyPoints[0].Y), ToDrawPoint( x, this.keyPoints[7].Y), ToDrawPoint(x - 300, this.keyPoints[7].Y), null, vertical);

				g.EditText(12);
				// The count shown is stepCount+1, so editing this text back through field 12
				// subtracts one again.
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint(x, this.keyPoints[7].Y), ToDrawPoint(x, this.keyPoints[6].Y), ToDrawPoint(x - 300, this.keyPoints[6].Y), stepSizes[1].ToString() + "x" + (stepCount + 1) + "=" + this.GetRiseHeight(), vertical); // 踏步/梯面长度
				
				x = this.keyPoints[5].X + platformSizes[2] + 100;
				g.EditText(4);
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint(x, this.keyPoints[4].Y), ToDrawPoint(x, this.keyPoints[6].Y), ToDrawPoint(x + 300, this.keyPoints[6].Y), null, vertical);

				g.EditText(6);
				Geometry.DrawRotatedDim(g, dt, ToDrawPoint(x, this.keyPoints[6].Y), ToDrawPoint(x, this.keyPoints[6].Y - flightSizes[1]), ToDrawPoint(x + 100, this.keyPoints[6].Y), null, vertical);

				// 标数字
				System.Drawing.Color oldColor = g.GetColor();
				g.SetColor(255, 0, 0);
				DrawLabel(g, this.labelLengths[0], this.labelPoints[0], this.slopeAngle, 9);
				DrawLabel(g, this.labelLengths[1], this.labelPoints[1], 0, 9);
				DrawLabel(g, this.labelLengths[2], this.labelPoints[2], this.slopeAngle, 1);
				if (!IsTiltedLeft())
				{
					DrawLabel(g, this.labelLengths[3], this.labelPoints[3], this.slopeAngle, 1);
				}
				DrawLabel(g, this.labelLengths[4], this.labelPoints[4], 0, 1);

				g.SetColor(oldColor);

				Point2d p2 = ToDrawPoint(150, this.keyPoints[6].Y - 150);
				g.DrawString("休息平台长度:", p2.To3d(), 150, 0, 0.9, 2);
				g.EditText(5);
				g.DrawString(flightSizes[0].ToString(), (p2).To3d(), 150, 0, 0.7, 0);


				p2.Y = p2.Y - 180;
				g.DrawString("左侧梯段长度:", p2.To3d(), 150, 0, 0.9, 2);
				g.EditText(7);
				g.DrawString(flightSizes[2].ToString(), (p2).To3d(), 150, 0, 0.7, 0);

				p2.Y = p2.Y - 180;
				g.DrawString("左侧栏杆形式:", p2.To3d(), 150, 0, 0.9, 2);
				g.EditText(13);
				g.DrawString(this.railings[0].RepString, (p2).To3d(), 150, 0, 0.7, 0);

				p2.Y = p2.Y - 180;

				g.DrawString("右侧栏杆形式:", p2.To3d(), 150, 0, 0.9, 2);
				g.EditText(14);
				g.DrawString(this.railings[1].RepString, (p2).To3d(), 150, 0, 0.7, 0);

				p2.Y = p2.Y - 180;
				g.DrawString("休息平台栏杆形式:", p2.To3d(), 150, 0, 0.9, 2);
				g.EditText(15);
				g.DrawString(this.railings[2].RepString, (p2).To3d(), 150, 0, 0.7, 0);

				// Centre of the stair run, used as the anchor for the code, count, offset and name
				// texts below.
				x = (this.GetRunLength() + this.stepSizes[2]) / 2;
				double y1 = -600;
				g.EditText(16);
				g.DrawString(this.memberCode, new Point3d(x, y1, 0), 200, 0, 1, 1);
				y1 -= 150;

				g.DrawString("数量:", new Point3d(x - 500, y1, 0), 100, 0, 1, 2);
				g.EditText(9);
				g.DrawString(this.memberCount.ToString(), new Point3d(x - 500, y1, 0), 100, 0, 1, 0);
				g.DrawString("平台梯井:", new Point3d(x, y1, 0), 100, 0, 1, 2);
				g.EditText(10);
				g.DrawString(this.railOffset.ToString(), new Point3d(x, y1, 0), 100, 0, 1, 0);
				g.DrawString("名称:", new Point3d(x + 700, y1, 0), 100, 0, 1, 2);
				g.EditText(17);
				g.DrawString(this.memberName, new Point3d(x + 700, y1, 0), 100, 0, 1, 0);
			}
			catch
			{

			}
			g.PopMatrix();
		}

		/// <summary>
		/// Labels are drawn after the mirror matrix is popped. Mirroring therefore flips the x of
		/// the position by hand and negates the angle, so sloped text follows the mirrored slope.
		/// </summary>
		void DrawLabel(Geometry g, int value, Point2d position, double angle, int align)
		{
			if (this.IsMirrored())
			{
				position.X = Width - position.X;
				angle = -angle;
			}
			g.DrawString(value.ToString(), position.To3d(), 100, angle, 0.7, align);
		}

		Point2d ToDrawPoint(double x, double y)
		{
			if (this.IsMirrored())
			{
				x = Width - x;
			}
			return new Point2d(x, y);
		}

		/// <summary>
		/// data is the EditText id of the edited text. A false return rejects the input and leaves
		/// the fields unchanged. Every accepted value triggers Recalculate, so the cached geometry
		/// always matches the sizes.
		/// </summary>
		public override bool ReceiveInput(string txt, object data)
		{
			int field = (int)data;
			if (field > 0 && field < 11)
			{
				// Negative input is taken as its absolute value before the range checks.
				int n = (int)Math.Abs(Text.Val(txt));
				if (field < 5) // d1, d2, d3, d4
				{
					if (n < 100) return false;
					this.platformSizes[field - 1] = n;
				}
				else if (field < 8) // l1,l2,l3,
				{
					// Fields 5 and 6 (thicknesses) must be between 50 and 500, and field 7 (flight
					// length) must be at least 500.
					if ((field < 7 && (n < 50 || n > 500)) || (field == 7 && n < 500)) return false;
					this.flightSizes[field - 5] = n;
				}
				else if (field == 8) // b3
				{
					if (n < 50) return false;
					this.stepSizes[2] = n;
				}
				else if (field == 9) // n
				{
					if (n < 1) return false;
					this.memberCount = n;
				}
				else if (field == 10)
				{
					// railOffset must be between 10 and 50 and no more than half the flight
					// thickness. Rail paths are inset by this offset from both sides of the
					// flight, and WriteSheet subtracts railOffset*2 from lengths.
					if (n < 10 || n > 50 || n > this.flightSizes[0] / 2) return false;
					this.railOffset = n;
				}
			}
			else if (field == 11 || field == 12)
			{
				// The text must have the form "<size>x<count>", for example "280x13", with an
				// integer size. The size must be between 20 and 1000 and the count between 2 and
				// 50.
				const string pattern = @"^([1-9]\d*|0)[Xx](\d+)$";
				if (!Regex.IsMatch(txt, pattern)) return false;
				var r = Regex.Match(txt, pattern);
				float f = (float)Text.Val(r.Groups[1].Value);
				int n = (int)Text.Val(r.Groups[2].Value);
				if (f > 1000 || f < 20 || n > 50 || n < 2) return false;
				if (field == 11)
				{
					stepSizes[0] = f;
					stepCount = n;
				}
				else
				{
					stepSizes[1] = f;
					// The riser text shows stepCount+1 risers. "150x14" therefore sets the riser
					// height to 150 and stepCount back to 13.
					stepCount = n - 1;
				}
			}
			else if (field > 12 && field < 16)
			{
				// The text is normalised before a railing spec is extracted. Fields 13, 14 and 15
				// map to railings 0, 1 and 2.
				txt = JB.Replace(txt, true);
				var y = JB_ZJ_JJ.Extract(ref txt);
				if (!y.HasValue) return false;
				this.railings[field - 13] = y.Value;
			}
			else if (field == 16)
			{
				if (string.IsNullOrWhiteSpace(txt)) return false;
				this.memberCode = txt.Trim();
			}
			else if (field == 17)
			{
				// The name is only taken when Grand.Exp.Eval gives nonzero with l1 or with l2 set
				// as in Recalculate. Recalculate evaluates it again to get len1 and len2.
				int n = (int)Grand.Exp.Eval(txt, false, "l1", railings[0].ZJ);
				if (n == 0) n = (int)Grand.Exp.Eval(txt, false, "l2", railings[1].ZJ);
				if (n == 0) return false;
				this.memberName = txt.Trim();
			}
			else
			{
				return false;
			}
			this.Recalculate();
			return true;
		}

		/// <summary>
		/// The grip positions use keyPoints, so Recalculate must already have run. The integers 2
		/// and 3 passed to each CheckBoxGrip are read back by MoveGripPoints to tell the tilt box
		/// from the mirror box.
		/// </summary>
		public override void GetGripPoints(List<Grip> grips)
		{
			// ToDrawPoint mirrors only the local x, so basePoint.X is added after it to move the
			// grip into world coordinates.
			var p = ToDrawPoint(150, this.basePoint.Y + this.keyPoints[6].Y - 150 - 900);
			p.X = p.X + this.basePoint.X;
			CheckBoxGrip g = new CheckBoxGrip(p, "向左侧倒",100, this.IsTiltedLeft(), 2);
			grips.Add(g);
			CheckBoxGrip g2 = new CheckBoxGrip(new Point2d(this.basePoint.X + (this.GetRunLength() + this.stepSizes[2])/2 - 100, this.basePoint.Y- 900), "左右镜像", 100, this.IsMirrored(), 3);
			grips.Add(g2);
		}

		public override void MoveGripPoints(Grip g, Vector3d offset)
		{
			var c = g as CheckBoxGrip;
			if (c == null) { return; }
			// Tilt changes which points make up railPath3 and the labels, so it needs Recalculate.
			// Mirror only affects the drawing transforms, so it does not.
			if ((int)c.Data == 2) { this.SetTiltedLeft(c.Checked); this.Recalculate(); }
			else if ((int)c.Data == 3) { this.SetMirrored(c.Checked); }
		}

		/// <summary>
		/// With the defaults, keyPoints[7] is (0, 400) and keyPoints[5] is (4240, 2500).
		/// keyPoints[6] = (3640, 2500) is where the landing starts, keyPoints[3] and keyPoints[4]
		/// sit 120 and 400 below keyPoints[5], and keyPoints[0] is the origin. keyPoints[1] and
		/// keyPoints[2] mark the underside of the flight.
		/// </summary>
		void Recalculate()
		{
			keyPoints = new Point2d[8];
			var vec1 = GetSlopeDirection();
			var vec2 = vec1.Rotate90();
			slopeAngle = vec1.Angle();
			// k turns a thickness measured across the slope into a vertical drop. With the
			// defaults the perpendicular has a Y component of about 0.8815, so |k| is about 1.134
			// and the 120 flight thickness drops keyPoints[1] about 136 from keyPoints[7].
			double k = 1 / (vec2 * Vector2d.YAxis);

			keyPoints[0] = default(Point2d);
			keyPoints[1] = new Point2d(0, platformSizes[1] - k * flightSizes[0]);
			keyPoints[7] = new Point2d(0, platformSizes[1]);
			keyPoints[5] = new Point2d(GetRunLength() + stepSizes[2], keyPoints[7].Y + GetRiseHeight());
			keyPoints[3] = new Point2d(keyPoints[5].X, keyPoints[5].Y - flightSizes[1]);
			keyPoints[4] = new Point2d(keyPoints[5].X, keyPoints[5].Y - platformSizes[3]);
			keyPoints[6] = new Point2d(keyPoints[5].X - stepSizes[2], keyPoints[5].Y);
			// keyPoints[2] is where the flight's underside, running along the slope from
			// keyPoints[1], meets the horizontal underside of the landing through keyPoints[3].
			keyPoints[2] = new Line2d(keyPoints[3], new Vector2d(1, 0)).IntersectPoint(new Line2d(keyPoints[1], vec1));

			// 确定第一跑段(左)
			int len1 = (int)Grand.Exp.Eval(memberName, false, "l1", railings[0].ZJ);
			railPath1 = new Point2d[3];
			railPath1[0] = keyPoints[1] + vec2 * railOffset; // 左边栏板的位置
			railPath1[0] = new Line2d(new Point2d(-platformSizes[0], 0), new Vector2d(0, 1)).IntersectPoint(new Line2d(railPath1[0], vec1));
			railPath1[1] = new Line2d(keyPoints[2], new Vector2d(1,0)).IntersectPoint(new Line2d(railPath1[0], vec1)); // 踏步的定位点
			railPath1[2] = new Line2d(new Point2d(0, keyPoints[5].Y - railOffset - 10), new Vector2d(1,0)).IntersectPoint(new Line2d(railPath1[1], vec1)); // 栏杆
			var v = railPath1[1] - railPath1[2];
			int v2 = (int)v.Length();
			railPath1[1] = railPath1[2];
			// The first two computed points are kept only to measure v2. The path becomes its top
			// point followed by a horizontal run of len1 - v2, which is never shorter than 50.
			railPath1[2] = railPath1[1] + Vector2d.XAxis * Math.Max(len1 - v2, 50);

			//计算右侧梯段
			railPath2 = new Point2d[3];
			railPath2[0] = new Point2d(keyPoints[3].X + platformSizes[2] / 2 + 25, keyPoints[3].Y + railOffset);
			railPath2[1] = new Line2d(railPath2[0], new Vector2d(1, 0)).IntersectPoint(new Line2d(keyPoints[2], vec1));
			railPath2[2] = new Line2d(railPath2[0], new Vector2d(1, 0)).IntersectPoint(new Line2d(keyPoints[2] + vec2 * (flightSizes[0] - railOffset - 10), vec1));
			v = railPath2[1] - railPath2[2];
			v2 = (int)v.Length();
			railPath2[1] = railPath2[2];
			// As with railPath1, the path ends with a run of len1 minus the sloped distance just
			// measured, with 50 as the minimum, here extended back down the slope.
			railPath2[2] = railPath2[1] - vec1 * Math.Max(len1 - v2, 50);

			// 确定第二跑段(右)
			int len2 = (int)Grand.Exp.Eval(this.memberName, false, "l2", railings[1].ZJ);
			// heng is the length along the slope whose horizontal span equals the left slab
			// length. If len2 fits within it, railPath3 stops on the slope. Otherwise it ends with
			// a vertical drop over the slab.
			int heng = (int)(platformSizes[0] / vec1.X);
			if (heng >= len2) // 平台外
			{
				railPath3 = new Point2d[3];
				railPath3[2] = keyPoints[7] - vec2 * railOffset;
				railPath3[2] = new Line2d(new Point2d(0, 0), new Vector2d(0, 1)).IntersectPoint(new Line2d(railPath3[2], vec1));
				railPath3[2] = railPath3[2] - vec1 * len2;
			}
			else
			{
				railPath3 = new Point2d[4];
				railPath3[2] = keyPoints[7] - vec2 * railOffset;
				railPath3[2] = new Line2d(new Point2d(-platformSizes[0] + railOffset, 0), new Vector2d(0, 1)).IntersectPoint(new Line2d(railPath3[2], vec1));
				// The vertical drop is 15 times the right railing's ZJ value, clamped so that it
				// does not go below y = 0.
				railPath3[3] = railPath3[2] - (new Vector2d(0, 1) * railings[1].ZJ * 15);
				if (railPath3[3].Y < 0) railPath3[3].Y = 0;
			}

			// With the defaults v2 = 4240/4 = 1060, which sets the lower x of railPath3. The next
			// line raises it to max(1060, 600 + 3640/5 = 1328) for railPath4.
			v2 = (int)((GetRunLength() + stepSizes[2]) / 4);
			railPath3[1] = new Line2d(new Point2d(v2, 0), new Vector2d(0, 1)).IntersectPoint(new Line2d(railPath3[2], vec1));
			railPath3[0] = railPath3[1] - vec2 * (flightSizes[0] - railOffset * 2);
			v2 = Math.Max(v2, (int)(stepSizes[2] + GetRunLength() / 5));

			// 确定右侧梯段
			railPath4 = new Point2d[5];
			// vecB scales the vector from Vector2d.OffSet(-X, slope direction) by railOffset and
			// sets the top corner of railPath4 back from the first step at the landing.
			var vecB = Vector2d.OffSet(new Vector2d(-1, 0), vec1) * railOffset;
			railPath4[2] = new Point2d(keyPoints[6].X + stepSizes[0], keyPoints[5].Y) - vecB;
			railPath4[1] = new Line2d(new Point2d(keyPoints[5].X - v2, 0), new Vector2d(0, 1)).IntersectPoint(new Line2d(railPath4[2], vec1));
			railPath4[0] = railPath4[1] - vec2 * (flightSizes[0] - railOffset * 2);
			railPath4[3] = new Point2d(keyPoints[5].X + platformSizes[2] - railOffset * 2, railPath4[2].Y);
			railPath4[4] = railPath4[3] - new Vector2d(0, 1) * railings[1].ZJ * 15;
			// If the horizontal run along the landing would be shorter than 50, railPath4 becomes
			// four points: it climbs to the horizontal line used by railPath1 and then drops by
			// ZJ*15.
			if (railPath4[3].X - railPath4[2].X < 50)
			{
				var shortPath = new Point2d[4] { railPath4[0], railPath4[1],
					new Line2d(new Point2d(0, keyPoints[5].Y - railOffset - 10), new Vector2d(1,0)).IntersectPoint(new Line2d(railPath4[1], vec1)),
					default(Point2d)}; // 左边没有空间时
				shortPath[3] = shortPath[2] - new Vector2d(0, 1) * railings[1].ZJ * 15;
				railPath4 = shortPath;
			}

			// 标数字位置
			labelPoints = new Point2d[5];
			labelPoints[0] = this.railPath1[0].Mid(this.railPath1[1]);
			labelPoints[1] = this.railPath2[0].Mid(this.railPath2[1]);
			labelPoints[2] = this.railPath3[1].Mid(this.railPath3[2]);
			labelPoints[3] = this.railPath4[1].Mid(this.railPath4[2]);
			labelPoints[4] = this.railPath4[2].Mid(this.railPath4[3]);
			labelPoints[0] = labelPoints[0] - Vector2d.YAxis * (railOffset + 10);
			labelPoints[1] = labelPoints[1] - vec2 * (railOffset + 10);
			labelPoints[2] = labelPoints[2] + Vector2d.YAxis * (railOffset + 10);
			labelPoints[3] = labelPoints[3] + vec2 * (railOffset + 10);
			labelPoints[4] = labelPoints[4] + vec2 * (railOffset + 10);

			labelLengths = new int[5];
			labelLengths[0] = UtilityB.GetLen_1((this.railPath1[0] - this.railPath1[1]).Length(), true);
			labelLengths[1] = UtilityB.GetLen_1((this.railPath2[0] - this.railPath2[1]).Length(), true);
			labelLengths[2] = UtilityB.GetLen_1((this.railPath3[1] - this.railPath3[2]).Length(), true);
			labelLengths[3] = UtilityB.GetLen_1((this.railPath4[1] - this.railPath4[2]).Length(), true);
			labelLengths[4] = UtilityB.GetLen_1((this.railPath4[2] - this.railPath4[3]).Length(), true);

			// When tilted left, railPath3 is rebuilt from its own points from the last index down
			// to 2, followed by railPath4 from index 2 onward. This joins both into one path, and
			// label 2 is moved to span from railPath3[2] to railPath4[2].
			if (IsTiltedLeft()) // 向左侧倒
			{
				var ls = new List<Point2d>();
				for(int i = this.railPath3.Length - 1; i > 1; i--)
				{
					ls.Add(this.railPath3[i]);
				}
				labelPoints[2] = ls.Last().Mid(this.railPath4[2]);
				labelPoints[2] = labelPoints[2] + Vector2d.YAxis * (railOffset + 10);
				labelLengths[2] = UtilityB.GetLen_1((ls.Last() - this.railPath4[2]).Length(), true);

				for (int i = 2; i < this.railPath4.Length; i++)
				{
					ls.Add(this.railPath4[i]);
				}
				this.railPath3 = ls.ToArray();
			}
		}

		/// <summary>
		/// Builds one sheet row of four entries: a seven-cell header, point coordinates, segment
		/// lengths and a trailer. Coordinates are taken relative to bound.X1 and bound.Y1 and have
		/// y negated. There is one segment length per point pair, rounded by UtilityB.GetLen_1.
		/// </summary>
		ArrayList BuildRailRow(Point2d[] points, JB_ZJ_JJ railing, int count, string spec)
		{
			var bound = new Bound2d(points);
			int[] coords = new int[points.Length * 2];
			string[] segments = new string[points.Length - 1];
			int index = 0;
			for (int i = 0; i < points.Length; i++)
			{
				coords[index++] = (int)(points[i].X - bound.X1);
				coords[index++] = -(int)(points[i].Y - bound.Y1);
				if (i > 0)
				{
					segments[i - 1] = UtilityB.GetLen_1((points[i] - points[i - 1]).Length(), true).ToString();
				}
			}
			ArrayList arrayList = new ArrayList();
			// The count cell gets "x<memberCount>" appended only when more than one member is
			// built.
			arrayList.Add(new string[]
			{
				"",
				"H√〣9",
				"",
				railing.JBZJ.ToString(),
				count.ToString() + ((this.memberCount > 1) ? ("x" + this.memberCount) : ""),
				spec,
				""
			});
			arrayList.Add(coords);
			arrayList.Add(segments);
			arrayList.Add(new string[]
			{
				"F√〣oR√〗JVbBLE"
			});
			return arrayList;
		}

		/// <summary>
		/// This reads railPath1 through railPath4 and keyPoints, so Recalculate must have run
		/// before it is called. The right rail row reuses the count and railing 0 of the left row.
		/// </summary>
		public List<object> WriteSheet()
		{
			List<object> list = new List<object>();

			// The first post count is taken over the flight length minus 100, with spacing
			// railings[0].JJ.
			int len = this.flightSizes[2] - 100;

			int c = UtilityB.GetSL(len, railings[0].JJ, 0.3);
			ArrayList cs = BuildRailRow(railPath1, railings[0], c, "HÃ۞ÁM10-" + railings[0].JJ);
			((string[])cs[0])[0] = memberCode + ((this.memberCount > 1) ? ("x" + this.memberCount + "H") : "");
			list.Add(cs);
			list.Add(BuildRailRow(this.railPath2, railings[0], c, "HÃ۞ÁM10-" + railings[0].JJ));

			c = UtilityB.GetSL(len, railings[1].JJ, 0.3);
			// The tilt flag changes the spec text of railPath3. Without tilt, railPath4 gets its
			// own row.
			list.Add(BuildRailRow(railPath3, railings[1], c, ((this.IsTiltedLeft())?"":"loff") +  "HôA۞ÁM20-" + railings[1].JJ));
			if (!IsTiltedLeft())
			{
				list.Add(BuildRailRow(railPath4, railings[1], c, "HôA۞ÁM20-" + railings[1].JJ));
			}

			int len1;
			// 栏杆算法、
			Vector2d v = this.keyPoints[1] - this.keyPoints[2];
			len1 = (int)v.Length();
			c = UtilityB.GetSL(len1 - 50, railings[2].JJ, 0.3);
			Vector2d v2 = this.keyPoints[2] - this.keyPoints[3];
			len1 = (int)v2.Length();
			c = c + UtilityB.GetSL(len1 - 50, railings[2].JJ, 0.3);
			if (!IsTiltedLeft())
			{
				Vector2d vec1 = this.keyPoints[7] - this.railPath3[1];
				len1 = (int)vec1.Length();
				c += UtilityB.GetSL(len1, railings[2].JJ, 0.3);
				Vector2d vec2 = this.railPath4[1] - this.railPath4[2];
				len1 = (int)vec2.Length();
				c += UtilityB.GetSL(len1, railings[2].JJ, 0.3);
				len1 = (int)(this.keyPoints[5].X - this.keyPoints[6].X - this.stepSizes[0]);
				if (len1 > railings[2].JJ)
				{
					c += UtilityB.GetSL(len1, railings[2].JJ, 0.3);
				}
			}
			else
			{
				Vector2d v3 = this.keyPoints[7] - this.keyPoints[6] + Vector2d.XAxis * stepSizes[0];
				len1 = (int)v3.Length();
				c += UtilityB.GetSL(len1, railings[2].JJ, 0.3);
				len1 = (int)(this.keyPoints[5].X - this.keyPoints[6].X - this.stepSizes[0]);
				if (len1 > railings[2].JJ)
				{
					c += UtilityB.GetSL(len1, railings[2].JJ, 0.3);
				}
			}

			// The length reported for the summary row is the flight length less railOffset on both
			// sides.
			len = this.flightSizes[2] - railOffset * 2;
			list.Add(new string[]
			{
				"",
				"H√〣3F",
				len.ToString(),
				this.railings[2].JBZJ.ToString(),
				c.ToString() + ((this.memberCount > 1) ? ("x" + this.memberCount ) : ""),
				"T8ÁM10-" + this.railings[2].JJ.ToString(),
				""
			});

			return list;
		}

		/// <summary>
		/// Only basePoint is transformed. Rotation or scale in m does not affect the shape, which
		/// is always rebuilt from the size arrays.
		/// </summary>
		public override void Transform(Grand.Matrax3d m)
		{
			this.basePoint = this.basePoint.Transform(m);
		}

		/// <summary>
		/// Places a new entity where the user picks. If the prompt is cancelled, nothing is added.
		/// The add is wrapped between StartRecord and EndRecord.
		/// </summary>
		public static void __DrawStairsMember_CT(Editor e)
		{
			StairsMember_CT p = new StairsMember_CT();
			var value = e.GetPoint("归M¤Ä", new PlaceEntityJig(p));
			if (value.Status != PromptStatus.OK)
			{
				return;
			}

			p.basePoint = value.Value.To2d();

			e.StartRecord();
			e.AddEntity(p, true);
			e.EndRecord();
		}

		/// <summary>
		/// The size arrays, railings and flags already have defaults from their field initialisers.
		/// keyPoints stays null until the first Recalculate.
		/// </summary>
		public StairsMember_CT()
		{
			this.memberCode = "--";
			this.memberName = "电梯井道";

			this.railOffset = 20; // 梯段栏杆水平距离
			this.memberCount = 1; // 构件数量
			this.stepCount = 13; // 踏步数量,默认13
		}
	}
}
