/*
 * Defines a variant of Equilateral_C with an extra rise height that raises the top of the shape.
 * Placement prompts for a point and then adds the entity. CalcData rebuilds the point and vector
 * arrays from mLength, the rise height and BF. ReceiveInput edits the rise height under input id 9
 * and rebuilds mData so the stored geometry matches it. The file methods append the rise height
 * after the base class data.
 */
using System;
using Grand;
using Snow;

namespace EvroZo
{
	public class Equilateral_D : Equilateral_C
	{
		public static void __DrawEquilateral_C(Editor e)
		{
			Equilateral_D equilateral_D = new Equilateral_D();
			// The entity is only added when the prompt returns ON; any other status leaves the new
			// instance unused.
			PromptPointResult point = e.GetPoint(StringTable.Get(9108), new PlaceEntityJig(equilateral_D));
			if (point.Status == PromptStatus.ON)
			{
				equilateral_D.Point = point.Value.To2d();
				// Adding the entity sits between StartRecord and EndRecord, so the addition is
				// recorded as one step.
				e.StartRecord();
				e.AddEntity(equilateral_D, true);
				e.EndRecord();
			}
		}

		public Equilateral_D()
		{
			this.mRiseHeight = 500;
		}

		protected override void DrawDim(Geometry g)
		{
			g.EditText(0);
			Geometry.DrawRotatedDim(g, null, new Point2d(base.mData.Points_2[2].X, base.mData.Points_2[1].Y), new Point2d(base.mData.Points_2[2].X, base.mData.Points_1[1].Y), new Point2d(base.mData.Points_2[2].X + 600.0, base.mData.Points_2[1].Y), "", 1.5707963267948966);
			// Id 9 is the same id that ReceiveInput treats as the rise height.
			g.EditText(9);
			Geometry.DrawRotatedDim(g, null, new Point2d(base.mData.Points_2[2].X, base.mData.Points_1[1].Y), new Point2d(base.mData.Points_2[2].X, base.mData.Points_2[2].Y), new Point2d(base.mData.Points_2[2].X + 600.0, base.mData.Points_2[1].Y), "", 1.5707963267948966);
			g.EditText(1);
			Geometry.DrawRotatedDim(g, null, new Point2d(base.mData.Points_2[2].X, base.mData.Points_2[2].Y), new Point2d(base.mData.Points_2[2].X, base.mData.Points_1[2].Y), new Point2d(base.mData.Points_2[2].X + 600.0, base.mData.Points_2[1].Y), "", 1.5707963267948966);
			g.EditText(2);
			Geometry.DrawRotatedDim(g, null, new Point2d(base.mData.Points_2[2].X, base.mData.Points_1[2].Y), new Point2d(base.mData.Points_2[2].X, base.mData.Points_2[3].Y), new Point2d(base.mData.Points_2[2].X + 600.0, base.mData.Points_2[1].Y), "", 1.5707963267948966);
		}

		protected override void CalcData(Point2d[] Points_1, Point2d[] Points_2, Vector2d[] Vector_1, Point2d[] Points_3)
		{
			// For example, mLength[3] = 1000 and mLength[0] = 200 with a rise of 500 give num =
			// 500, Points_2[0] = (-700, 0) and Points_2[2] = (700, 700).
			double num = this.mLength[3] * 0.5;
			Points_1[0] = new Point2d(-num, (double)this.mLength[0]);
			Points_1[1] = new Point2d(num, (double)this.mLength[0]);
			Points_1[2] = new Point2d(0.0, Points_1[0].Y + (double)this.mLength[1] + (double)this.mRiseHeight);
			Vector_1[0] = new Vector2d(1.0, 0.0);
			Vector_1[1] = (Points_1[1] - Points_1[2]).Normal();
			Vector_1[2] = new Vector2d(-Vector_1[1].X, Vector_1[1].Y);
			double num2 = (double)this.mLength[0];
			Points_2[0] = new Point2d(-num - num2, 0.0);
			Points_2[1] = new Point2d(num + num2, 0.0);
			Points_2[2] = new Point2d(num + num2, num2 + (double)this.mRiseHeight);
			// Points_2[3] is where the horizontal line at Points_1[2].Y + mLength[2] meets the
			// line through Points_2[2] along Vector_1[1].
			Points_2[3] = new Line2d(Vector2d.XAxis, new Point2d(0.0, Points_1[2].Y + (double)this.mLength[2])).IntersectPoint(new Line2d(Vector_1[1], Points_2[2]));
			Points_2[4] = new Point2d(-Points_2[3].X, Points_2[3].Y);
			Points_2[5] = new Point2d(-num - num2, num2 + (double)this.mRiseHeight);
			// The Points_3 points repeat the Points_2 outline, moved inward by BF.
			Points_3[0] = new Point2d(-num - num2 + (double)BF, (double)BF);
			Points_3[1] = new Point2d(num + num2 - (double)BF, (double)BF);
			Points_3[2] = new Line2d(Vector2d.YAxis, Points_3[1]).IntersectPoint(new Line2d(Vector_1[1], Points_2[2] - Vector_1[1].Rotate90() * (double)BF));
			Points_3[3] = new Line2d(Vector2d.XAxis, new Point2d(0.0, Points_1[2].Y + (double)this.mLength[2] - (double)BF)).IntersectPoint(new Line2d(Vector_1[1], Points_3[2]));
			Points_3[4] = new Point2d(-Points_3[3].X, Points_3[3].Y);
			Points_3[5] = new Point2d(-Points_3[2].X, Points_3[2].Y);
		}

		public override bool ReceiveInput(string txt, object data)
		{
			int num = (int)data;
			bool result;
			if (num == 9)
			{
				// The parsed value is made positive and then truncated, so "-300.7" becomes 300,
				// which is accepted.
				int num2 = (int)Math.Abs(Text.Val(txt));
				if (num2 < 50 || num2 > 1000)
				{
					result = false;
				}
				else
				{
					this.mRiseHeight = (ushort)num2;
					// mData is rebuilt at once so that the cached points use the new height.
					base.mData = new Equilateral_D.M_Data(this);
					result = true;
				}
			}
			else
			{
				result = base.ReceiveInput(txt, data);
			}
			return result;
		}

		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			// The byte 1 comes before the height. ReadFiele reads this byte and ignores it, so the
			// write order and the read order must stay the same.
			f.WriteByte(1);
			f.WriteUInt16(this.mRiseHeight);
		}

		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			f.ReadByte();
			this.mRiseHeight = f.ReadUInt16();
		}

		private ushort mRiseHeight;
	}
}
