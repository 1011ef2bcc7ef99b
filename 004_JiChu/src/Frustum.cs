/*
 * Models a shape made of three nested rectangles on the plan. Each side (left, right, bottom, top)
 * keeps three values: a flat offset, a vertical drop and a horizontal run. GetP1, GetP2 and GetP3
 * build the inner, offset and outer outlines, and drawing, bounds, the 3D wireframe and the solid
 * mesh all use them. Draw tags each label and dimension with an edit id, and ReceiveInput gets the
 * same id back to change the matching value. WriteFiele and ReadFiele must keep the same field
 * order.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using Snowf;

namespace JiChu
{
	// 基础，截面类。
	public class Frustum : BaseFrame
	{
		/// <summary>
		/// Lower-left corner of the inner rectangle; GetP1 grows it by xWidth and yWidth in the
		/// positive directions.
		/// </summary>
		public Point2d mPoint;
		public int xWidth, yWidth;
		/// <summary>
		/// Per-side values: index 0 is the flat offset outside the inner rectangle, index 1 is the
		/// vertical drop (Draw3D lowers Z by it), and index 2 is the horizontal run that GetP3 adds
		/// beyond the offset.
		/// </summary>
		public int[] mLd, mRd, mBd, mTd;
		
		public Frustum()
		{
			mLd = new int[3]; mRd = new int[3]; mBd = new int[3];
			mTd = new int[3];
		}
		/// <summary>
		/// Builds the inner rectangle from two corners and gives all four sides the same offset,
		/// drop and run.
		/// </summary>
		public Frustum(Point2d p1, Point2d p2, int off, int h, int angle, int lev)
		{
			mLd = new int[3]; mRd = new int[3]; mBd = new int[3];
			mTd = new int[3];
			var bd = new Bound2d(p1, p2);
			mPoint = bd[0];
			xWidth = (int)bd.Width; yWidth = (int)bd.Height;
			mLd[0] = mRd[0] = mBd[0] = mTd[0] = off; mLd[1] = mRd[1] = mBd[1] = mTd[1] = h;
			// An angle above 91 is taken as the run itself. Otherwise it is a slope angle in
			// degrees: h=1000 at 45 gives a run of 1000, and at 60 gives 577.
			if(angle > 91){
				mLd[2] = mRd[2] = mBd[2] = mTd[2] = angle;
			} else {
				mLd[2] = mRd[2] = mBd[2] = mTd[2] = (int)(h / Math.Tan(angle * 0.0174532925199));
			}
			mLevel = lev;
		}
		/// <summary>
		/// The level is truncated from pt.Z. The caller's arrays are stored by reference, so later
		/// edits through either reference change both.
		/// </summary>
		public Frustum(Point3d pt, int xW, int yW, int[] mL, int[] mR, int[] mB, int[] mT)
		{
			mLd = new int[3]; mRd = new int[3]; mBd = new int[3];
			mTd = new int[3];
			mPoint = pt.To2d(); mLevel = (int)pt.Z;
			xWidth = xW; yWidth = yW;
			mLd = mL; mRd = mR; mBd = mB; mTd = mT;
		}
		
		Point2d[] GetP1()
		{
			return new Point2d[]
			{
				mPoint, new Point2d(mPoint.X + xWidth, mPoint.Y),
				new Point2d(mPoint.X + xWidth, mPoint.Y + yWidth),
				new Point2d(mPoint.X, mPoint.Y + yWidth)
			};
		}
		
		/// <summary>
		/// Grows the inner rectangle outward by each side's index-0 offset. The corners run
		/// counter-clockwise from the lower left.
		/// </summary>
		Point2d[] GetP2()
		{
			var pss = new Point2d[4];
			pss[0] = new Point2d(mPoint.X - mLd[0], mPoint.Y - mBd[0]);
			pss[1] = new Point2d(mPoint.X + xWidth + mRd[0], pss[0].Y);
			pss[2] = new Point2d(pss[1].X, mPoint.Y + yWidth + mTd[0]);
			pss[3] = new Point2d(pss[0].X, pss[2].Y);
			return pss;
		}
		
		/// <summary>
		/// Moves each corner of GetP2 further out by the index-2 runs of its two adjacent sides,
		/// keeping the corner order.
		/// </summary>
		Point2d[] GetP3()
		{
			var pss = GetP2();
			pss[0].X -= mLd[2]; pss[3].X -= mLd[2];
			pss[1].X += mRd[2]; pss[2].X += mRd[2];
			pss[0].Y -= mBd[2]; pss[1].Y -= mBd[2];
			pss[2].Y += mTd[2]; pss[3].Y += mTd[2];
			return pss;
		}
		
		/// <summary>
		/// The outer outline encloses the other two, so its box bounds the whole shape.
		/// </summary>
		public Bound2d GetBound()
		{
			return new Bound2d(GetP3());
		}
		
		/// <summary>
		/// Everything is drawn inside PushMatrix/PopMatrix, so the translation by mPointRotate and
		/// rotation by mAngRotate do not leak to later drawing.
		/// </summary>
		public override void Draw(Geometry g)
		{
			g.PushMatrix();
			g.Translated(mPointRotate.To3d());
			g.Rotated(Vector3d.ZAxis, mAngRotate);
			var p1 = GetP1();
			g.DrawPolyline(p1, true);
			var p2 = GetP2();
			g.DrawPolyline(p2, true);
			var p3 = GetP3();
			g.DrawPolyline(p3, true);
			for(int i = 0; i < 4; i++)
				g.DrawLine(p2[i], p3[i]);
			
			var pt = mPoint + Vector2d.XAxis * xWidth/2 + Vector2d.YAxis * yWidth/2;
			pt.Y += 50;
			g.DrawString("长@宽", pt.To3d(), 100, 0, 0.7, TextAlign.BottomLeft);
			// Each EditText id matches a case in ReceiveInput. Here -1 tags the drop label and -2
			// tags the width@height label.
			g.EditText(-1);
			g.DrawString(mLd[1].ToString(), pt.To3d(), 100, 0, 0.7, TextAlign.MiddleCenter);
			pt.Y -= 100;
			g.EditText(-2);
			g.DrawString(xWidth + "@"+yWidth, pt.To3d(),
			             100, 0, 0.7, TextAlign.MiddleRight);
			// Horizontal dimensions sit at the inner rectangle's mid-height. Ids 1 and 3 measure
			// the left and right offsets, and 2 and 4 measure the runs.
			double mdY = p1[0].Y + (p1[3].Y - p1[0].Y) / 2;
			g.EditText(1);
			Geometry.DrawRotatedDim(g, null, new Point2d(p2[0].X, mdY),
				new Point2d(p1[0].X, mdY), new Point2d(p1[0].X, mdY+1), "", 0);
			g.EditText(2);
			Geometry.DrawRotatedDim(g, null, new Point2d(p3[0].X, mdY),
				new Point2d(p2[0].X, mdY), new Point2d(p2[0].X, mdY+1), "", 0);
			g.EditText(3);
			Geometry.DrawRotatedDim(g, null, new Point2d(p2[1].X, mdY),
				new Point2d(p1[1].X, mdY), new Point2d(p1[1].X, mdY+1), "", 0);
			g.EditText(4);
			Geometry.DrawRotatedDim(g, null, new Point2d(p3[1].X, mdY),
				new Point2d(p2[1].X, mdY), new Point2d(p2[1].X, mdY+1), "", 0);
			
			// Vertical dimensions sit at the mid-width. Ids 5 and 7 measure the bottom and top
			// offsets, and 6 and 8 measure the runs.
			double mdX = p1[0].X + (p1[1].X - p1[0].X) / 2;
			g.EditText(5);
			Geometry.DrawRotatedDim(g, null, new Point2d(mdX, p1[0].Y), 
				new Point2d(mdX, p2[0].Y), new Point2d(mdX-1, p2[0].Y), "", Math.PI/2);
			g.EditText(6);
			Geometry.DrawRotatedDim(g, null, new Point2d(mdX, p2[0].Y), 
				new Point2d(mdX, p3[0].Y), new Point2d(mdX-1, p3[0].Y), "", Math.PI/2);
			g.EditText(7);
			Geometry.DrawRotatedDim(g, null, new Point2d(mdX, p1[2].Y), 
				new Point2d(mdX, p2[2].Y), new Point2d(mdX-1, p2[2].Y), "", Math.PI/2);
			g.EditText(8);
			Geometry.DrawRotatedDim(g, null, new Point2d(mdX, p2[2].Y), 
				new Point2d(mdX, p3[2].Y), new Point2d(mdX-1, p3[2].Y), "", Math.PI/2);
			g.PopMatrix();
		}
		
		public override void WriteFiele(SnowFile f)
		{
			base.WriteFiele(f);
			// A format byte written ahead of the shape data. ReadFiele reads it back in the same
			// position.
			f.WriteByte(0);
			f.WritePoint2d(mPoint);
			f.WriteInt32(xWidth); f.WriteInt32(yWidth);
			for(int i = 0; i < 3; i++) f.WriteInt32(mLd[i]);
			for(int i = 0; i < 3; i++) f.WriteInt32(mRd[i]);
			for(int i = 0; i < 3; i++) f.WriteInt32(mBd[i]);
			for(int i = 0; i < 3; i++) f.WriteInt32(mTd[i]);
			
			f.WritePoint2d(mPointRotate);
			f.WriteDouble(mAngRotate);
		}
		
		public override void ReadFiele(SnowFile f)
		{
			base.ReadFiele(f);
			int ver = f.ReadByte();
			mPoint = f.ReadPoint2d();
			xWidth = f.ReadInt32(); yWidth = f.ReadInt32();
			mLd = new int[3];
			for(int i = 0; i < 3; i++) mLd[i] = f.ReadInt32();
			mRd = new int[3];
			for(int i = 0; i < 3; i++) mRd[i] = f.ReadInt32();
			mBd = new int[3];
			for(int i = 0; i < 3; i++) mBd[i] = f.ReadInt32();
			mTd = new int[3];
			for(int i = 0; i < 3; i++) mTd[i] = f.ReadInt32();
			
			mPointRotate = f.ReadPoint2d();
			mAngRotate = f.ReadDouble();
		}
		
		public override bool ReceiveInput(string txt, object data)
		{
			// Odd ids set index-0 offsets, even ids set index-2 runs, -1 sets every drop and -2
			// sets the widths.
			int opt = (int)data;
			// Digits followed by a trailing X set all four offsets; other text goes through
			// Text.Val to the one side picked.
			if(opt==1||opt==3||opt==5||opt==7){
				int num = 0;
				var reg1 = new System.Text.RegularExpressions.Regex(@"^(\d+)X$");
				if(reg1.IsMatch(txt)){
					var m = reg1.Match(txt);
					num = int.Parse(m.Groups[1].ToString());
					opt = 9;
				}
				else
					num = (int)Text.Val(txt);
				if(opt == 1) mLd[0] = num;
				else if(opt == 3) mRd[0] = num;
				else if(opt == 5) mBd[0] = num;
				else if(opt == 7) mTd[0] = num;
				else if(opt == 9)
					mTd[0] = mRd[0] = mBd[0] = mLd[0] = num;
			}
			else if(opt==2||opt==4||opt==6||opt==8){
				int num = 0;
				// Text like "300X…" applies one run to all four sides. If it ends in L or l, the
				// number is a slope length, and the run becomes its other leg against the left
				// drop. For example, 500 with a drop of 300 gives sqrt(250000-90000)=400.
				var reg1 = new System.Text.RegularExpressions.Regex(@"^(\d+)X.+$");
				if(reg1.IsMatch(txt)){
					var m = reg1.Match(txt);
					num = int.Parse(m.Groups[1].ToString());
					opt = 10;
					if(txt[txt.Length-1]=='L' || txt[txt.Length-1]=='l')	{
						if(num > mLd[1])
							num = (int)Math.Sqrt(Math.Pow(num, 2) - Math.Pow(mLd[1], 2));
					}
				}
				else{
					// Digits followed by L letters convert one side's slope length in the same
					// way. When the length is not greater than the drop, the number is kept as
					// typed.
					var reg2 = new System.Text.RegularExpressions.Regex(@"^(\d+) *([Ll])+$");
					if(reg2.IsMatch(txt)){
						var m = reg2.Match(txt);
						num = int.Parse(m.Groups[1].ToString());
						if(num > mLd[1])
							num = (int)Math.Sqrt(Math.Pow(num, 2) - Math.Pow(mLd[1], 2));
					}
					else
						num = (int)Text.Val(txt);
				}
				if(opt == 2) mLd[2] = num;
				else if(opt == 4) mRd[2] = num;
				else if(opt == 6) mBd[2] = num;
				else if(opt == 8) mTd[2] = num;
				else if(opt == 10)
					mTd[2] = mRd[2] = mBd[2] = mLd[2] = num;
			}
			else if(opt == -1)
			{
				int num = (int)Text.Val(txt);
				mTd[1] = mRd[1] = mBd[1] = mLd[1] = num;
			}
			else if(opt == -2)
			{
				// Accepts two integers split by X, x, comma, colon or spaces, such as "2000x1500".
				// Text that does not match leaves the widths as they are.
				var reg = new System.Text.RegularExpressions.Regex(@"^(\d+)[Xx,: ]+(\d+)$");
				if(reg.IsMatch(txt)){
					xWidth = int.Parse(reg.Match(txt).Groups[1].ToString());
					yWidth = int.Parse(reg.Match(txt).Groups[2].ToString());
				}
			}
			return true;
		}
		
		public override void Transform(Matrax3d m)
		{
			// Only the rotation point and angle change. The shape's own corner data stays in local
			// coordinates.
			mPointRotate = m * mPointRotate;

			// The angle is rebuilt from a vector made from it and passed through the matrix, so
			// mirroring or rotating the matrix updates mAngRotate.
			var vec = new Vector2d(mAngRotate);
			vec = m * vec;
			mAngRotate = vec.Angle();
			vJin = vec;
		}
		
		public override bool DoubleClickEdit(DoubleClickEntity e)
		{//打开编辑框
			// Opens a modal 3D view of this shape before handing off to the base handling.
			var ent = new Base3DDraw(this);
			var f1 = new Base3DForm(new List<Entity>{ent});
			f1.ShowDialog();
			return base.DoubleClickEdit(e);
		}

		public override void Draw3D(Geometry g)
		{
			// The outer outline is the rim at mLevel. Each inner offset corner is lowered by one
			// side's drop.
			var p1=GetP3().Select(a=>new Point3d(a.X, a.Y, mLevel)).ToArray();
			var p2=GetP2().Select(a=>new Point3d(a.X, a.Y, mLevel)).ToArray();
			p2[0].Z -= mLd[1]; p2[1].Z -= mBd[1]; p2[2].Z -= mRd[1]; p2[3].Z -= mTd[1];
			
			g.DrawPolyline(p1, true);
			g.DrawPolyline(p2, true);
			for(int i = 0; i < 4; i++)
				g.DrawLine(p1[i], p2[i]);
		}
		
		public override void ToSolid(ref Point3d[] pss, ref AddSolid.Face[] faces)
		{
			// Vertices 0–3 are the outer rim and 4–7 are the lowered offset outline, in the same
			// corner order.
			var p1=GetP3().Select(a=>a.To3d()).ToArray();
			var p2=GetP2().Select(a=>a.To3d()).ToArray();
			p2[0].Z -= mLd[1]; p2[1].Z -= mBd[1]; p2[2].Z -= mRd[1]; p2[3].Z -= mTd[1];
			
			pss = new Point3d[8];
			for(int i = 0; i < 4; i++) pss[i] = p1[i];
			for(int i = 0; i < 4; i++) pss[i+4] = p2[i];
			// Two triangles for each of the four sloped sides, then two for the rim face (0,1,2
			// and 2,3,0), then two for the bottom (7,6,5 and 5,4,7).
			var fs = new uint[][]{
				new uint[]{ 0, 4, 5 },
				new uint[]{ 5, 1, 0 },
				new uint[]{ 1, 5, 2 },
				new uint[]{ 5, 6, 2 },
				new uint[]{ 2, 6, 3 },
				new uint[]{ 6, 7, 3 },
				new uint[]{ 3, 7, 4 },
				new uint[]{ 4, 0, 3 },
				new uint[]{ 0, 1, 2 },
				new uint[]{ 2, 3, 0 },
				new uint[]{ 7, 6, 5 },
				new uint[]{ 5, 4, 7 },
			};
			faces = new AddSolid.Face[12];
			for(int j = 0; j < 12; j++)
			{
				faces[j] = new AddSolid.Face(fs[j], 0, 0);
			}
		}
	}
}
