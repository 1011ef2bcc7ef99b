/*
 * Shows an elevation of the wall, with floor and split lines, and lays out the steel chosen in a
 * LeftEdit. SetView hooks the LeftEdit's click event. A click on a vertical steel array or a
 * horizontal steel sets a focus property, and each focus setter runs UpdateVertEntities and then
 * UpdateHorEntities. The vertical pass clears the canvas and spaces the focused steel, plus
 * matching upper and lower steel, along X. The horizontal pass then adds horizontal-steel figures
 * on top without clearing.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using Forming;
using System.Windows.Forms;
using Snow;
using System.Drawing;

namespace PillarProject
{
	class RightEdit : Forming.Forming
	{
		internal ComplexWallType mEnt;
		internal List<WallTypeBase> mUpEnts;
		internal List<WallTypeBase> mDnEnts;

		internal WallEditForm Form;

		private LeftEdit mOtherEdit;
		/// <summary>
		/// The vertical array clicked last; the horizontal update reads it too, and nothing is
		/// rebuilt while it is null.
		/// </summary>
		private EditVertSteelArray mFocusSteels;
		/// <summary>
		/// Right-view steel figures now shown for the focused array and for the matching upper and
		/// lower steel.
		/// </summary>
		private List<EditRightSteel> mCurSteels;
		private List<EditRightSteel> mTopSteels;
		private List<EditRightSteel> mBotSteels;
		private EditHorSteel mFocusHorSteel;

		internal RightEdit(ComplexWallType wall, List<WallTypeBase> upWalls, List<WallTypeBase> dnWalls) : base()
		{
			mCurSteels = new List<EditRightSteel>();
			mTopSteels = new List<EditRightSteel>();
			mBotSteels = new List<EditRightSteel>();

			this.Dock = DockStyle.Fill;
			this.BackColor = Color.Black;
			SelectOne = true;

			this.StartDraw += new Action<Forming.FigureCollection, Forming.Monitor>(_StartDraw);
			this.EndDraw += new Action<Forming.FigureCollection, Forming.Monitor>(_EndDraw);

			mEnt = wall;
			mUpEnts = upWalls;
			mDnEnts = dnWalls;
		}

		private void _StartDraw(Forming.FigureCollection fs, Forming.Monitor g)
		{
			DrawWallFloorLines(g);
		}
		private void _EndDraw(Forming.FigureCollection fs, Forming.Monitor g)
		{
		}

		internal EditVertSteelArray FocusSteels
		{
			get { return mFocusSteels; }
			set { mFocusSteels = value; UpdateVertEntities(); UpdateHorEntities(); }
		}
		internal EditHorSteel FocusHorSteel
		{
			get { return mFocusHorSteel; }
			set { mFocusHorSteel = value; UpdateVertEntities(); UpdateHorEntities(); }
		}

		internal void SetView(LeftEdit edit)
		{
			mOtherEdit = edit;
			// Each call adds another handler to the event, so repeated calls repeat every focus
			// update.
			mOtherEdit.FigureClickEntity += new Forming.FigureClickEventHandler(_FigureClick);
		}
		private void _FigureClick(Forming.Forming control, Forming.Figure sender, Pointf pt)
		{
			if (sender is EditVertSteelArray)
			{
				FocusSteels = (sender as EditVertSteelArray);
				return;
			}

			// Both horizontal kinds set the same focus. The rebuild still keys off FocusSteels, so
			// it does nothing until an array has been clicked.
			if (sender is InerHorSteel)
			{
				FocusHorSteel = (sender as InerHorSteel);
				return;
			}
			if (sender is OutHorSteel)
			{
				FocusHorSteel = (sender as OutHorSteel);
				return;
			}
		}

		private void UpdateVertEntities()
		{
			if (mFocusSteels == null) return;

			// The only clear in the update pair, so UpdateHorEntities must run after this.
			Entitys.Clear();

			List<Forming.Figure> ets = new List<Figure>();
			mCurSteels.Clear();
			for (int i = 0; i < mFocusSteels.mSteels.Count; ++i)
			{
				EditRightSteel r = mFocusSteels.mSteels[i].mRightSteel;
				if (ets.Count == 0)
				{
					// Steel is laid out left to right by spacing. The first sits at X 50 and each
					// next one moves on by its distance to the previous steel, truncated to an
					// int, so steel 200 apart lands at 50, 250, 450.
					r.X = 50;
				}
				else
				{
					r.X = (ets[ets.Count - 1] as EditRightSteel).X + (int)((ets[ets.Count - 1] as EditRightSteel).Point - r.Point).Length();
				}
				mCurSteels.Add(r);
				ets.Add(r);
			}

			Entitys.AddRange(ets);

			// The focused array's first steel supplies the type that picks matching upper and
			// lower steel, so mSteels must not be empty.
			int tp = mFocusSteels.mSteels[0].Type;
			mTopSteels.Clear();
			mBotSteels.Clear();
			List<Forming.Figure> topEts = GetSteels(mOtherEdit.mUpSteels, tp, 1);
			List<Forming.Figure> botEts = GetSteels(mOtherEdit.mDnSteels, tp, -1);
			if (topEts.Count > 0) Entitys.AddRange(topEts);
			if (botEts.Count > 0) Entitys.AddRange(botEts);
			ShowAll(0.2f);
		}
		/// <summary>
		/// Picks the left steel of type tp, spaces their right-view figures like UpdateVertEntities
		/// does, and records them as top (upBot 1) or bottom (upBot -1).
		/// </summary>
		private List<Forming.Figure> GetSteels(List<EditLeftSteel> leftSteels, int tp, int upBot)
		{
			List<Forming.Figure> ets = new List<Figure>();
			for (int i = 0; i < leftSteels.Count; ++i)
			{
				if (leftSteels[i].Type != tp)
					continue;

				EditRightSteel r = leftSteels[i].mRightSteel;
				if (ets.Count == 0)
				{
					r.X = 50;
				}
				else
				{
					r.X = (ets[ets.Count - 1] as EditRightSteel).X + (int)((ets[ets.Count - 1] as EditRightSteel).Point - r.Point).Length();
				}
				if (upBot == 1)
					mTopSteels.Add(r);
				else if (upBot == -1)
					mBotSteels.Add(r);
				ets.Add(r);
			}

			return ets;
		}

		private void UpdateHorEntities()
		{
			if (mFocusSteels == null) return;

			List<EditHorSteel> eds = new List<EditHorSteel>();
			// Type 1 takes outer horizontal steel, type -1 takes inner, and any other type leaves
			// the list empty so nothing is added.
			if (mFocusSteels.mSteels[0].Type == 1)
			{
				eds = mOtherEdit.mEditHorSteels.Where(p => (p as OutHorSteel) != null).ToList();
			}
			else if (mFocusSteels.mSteels[0].Type == -1)
			{
				eds = mOtherEdit.mEditHorSteels.Where(p => (p as InerHorSteel) != null).ToList();
			}
			Pointf ft = mEnt.GetFirstWallPoint();
			List<EditRightHorSteel> eres = new List<EditRightHorSteel>();
			for (int i = 0; i < eds.Count; ++i)
			{
				// Only the current wall's horizontal steel is drawn here.
				if (eds[i].PosType == 0)
				{
					// Runs m through 50, 150 … 2950, giving 30 figures per horizontal steel.
					for (int m = 50; m < 3000; m += 100)
					{
						EditRightHorSteel er = new EditRightHorSteel(eds[i], m, 100, ft);
						eres.Add(er);
					}
				}
			}
			Entitys.AddRange(eres.ToArray());
			ShowAll(0.2f);
		}

		/// <summary>
		/// Draws a vertical line from st to ed at each corner of the wall, placed by its distance
		/// from the first wall point along the wall's direction.
		/// </summary>
		private void DrawSplitLines(Monitor g, int st, int ed)
		{
			Pointf ft = mEnt.GetFirstWallPoint();
			PointData ptData = mEnt.mPointData;
			List<Pointf> pts = new List<Pointf>();
			while (ptData != null)
			{
				pts.Add(new Pointf(ptData.mStart.X, ptData.mStart.Y));
				ptData = ptData.Next;
				// Stops at the end of the chain or when it loops back to the head.
				if (ptData == mEnt.mPointData)
					break;
			}
			Pointf ptBeg = mEnt.GetFirstWallPoint();
			// The wall direction comes from the first two corners, so at least two are needed.
			Vectorf vf = (pts[1] - pts[0]).Normal();

			// The wall is treated as running along X when its dot product with the X axis exceeds
			// 0.999 in size, and along Y otherwise.
			bool bX = Math.Abs(vf * Vectorf.XAxis) > 0.999;
			for (int i = 0; i < pts.Count; ++i)
			{
				if (bX)
				{
					// Offsets are flipped for a wall running toward negative X so they stay
					// positive, for example first point X 1000 and corner X 700 give a line at
					// 300.
					if (vf.X < 0)
					{
						g.DrawLine(new Pointf(ptBeg.X - pts[i].X, st), new Pointf(ptBeg.X - pts[i].X, ed));
					}
					else
					{
						g.DrawLine(new Pointf(pts[i].X - ptBeg.X, st), new Pointf(pts[i].X - ptBeg.X, ed));
					}
				}
				else
				{
					if (vf.Y < 0)
					{
						g.DrawLine(new Pointf(ptBeg.Y - pts[i].Y, st), new Pointf(ptBeg.Y - pts[i].Y, ed));
					}
					else
					{
						g.DrawLine(new Pointf(pts[i].Y - ptBeg.Y, st), new Pointf(pts[i].Y - ptBeg.Y, ed));
					}
				}
			}
		}
		/// <summary>
		/// The current storey spans 0 to its height, and the storeys above and below are stacked on
		/// either side of it.
		/// </summary>
		private void DrawWallFloorLines(Monitor g)
		{
			g.SetColor(Color.Chocolate);
			DrawFloorLine(0, mEnt.Height, g);
			g.SetColor(Color.BurlyWood);
			DrawSplitLines(g, 0, mEnt.Height);
			if (mUpEnts != null && mUpEnts.Count > 0)
			{
				g.SetColor(Color.Chocolate);
				// The upper storey's height comes from the first upper wall alone.
				DrawFloorLine(mEnt.Height, mEnt.Height + mUpEnts[0].Height, g);
				g.SetColor(Color.BurlyWood);
				DrawSplitLines(g, mEnt.Height, mEnt.Height + mUpEnts[0].Height);
			}
			if (mDnEnts != null && mDnEnts.Count > 0)
			{
				g.SetColor(Color.Chocolate);
				// The lower storey spans from -(lower height) up to 0.
				DrawFloorLine(-mDnEnts[0].Height, 0, g);
				g.SetColor(Color.BurlyWood);
				DrawSplitLines(g, -mDnEnts[0].Height, 0);
			}
		}
		/// <summary>
		/// Draws the bottom and top boundary lines of one storey at heights y1 and y2.
		/// </summary>
		private void DrawFloorLine(int y1, int y2, Monitor g)
		{
			g.DrawLine(new Pointf(0, y1), Vectorf.XAxis);
			g.DrawLine(new Pointf(0, y2), Vectorf.XAxis);
		}
	}
}
