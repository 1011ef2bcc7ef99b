/*
 * Shows the edited wall's outline on a black canvas, with the outlines of the walls above it drawn
 * shifted upward, and builds clickable figures for the steel of the current, upper and lower
 * walls. The constructor stores the walls and an upward offset, then calls SetEntities, which
 * routes every wall through one SetEntities overload that sorts its steel into a per-position
 * list. Only current and upper figures go into Entitys. The StartDraw and EndDraw handlers paint
 * outlines and cross markers around those figures. RightEdit reads mUpSteels, mDnSteels and
 * mEditHorSteels to build its own view.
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
	class LeftEdit : Forming.Forming
	{
		internal WallEditForm Form;

		/// <summary>
		/// The wall being edited; mUpEnts and mDnEnts hold the walls of the storeys above and
		/// below, and either may be null.
		/// </summary>
		private ComplexWallType mEnt;
		private List<WallTypeBase> mUpEnts;
		private List<WallTypeBase> mDnEnts;

		internal RightEdit mOtherEdit;
		/// <summary>
		/// One entry per vertical steel array of every wall, appended in the order current, lower,
		/// upper.
		/// </summary>
		private List<EditVertSteelArray> mEditVertSteels;
		internal List<EditHorSteel> mEditHorSteels;

		/// <summary>
		/// Steel figures split by position: upper walls, the current wall and lower walls.
		/// </summary>
		internal List<EditLeftSteel> mUpSteels;
		internal List<EditLeftSteel> mCurSteels;
		internal List<EditLeftSteel> mDnSteels;

		/// <summary>
		/// Offset that moves the upper storey clear of the current one, for example a bound height
		/// of 3000 gives (0, 3100).
		/// </summary>
		Vectorf mUpMoveVec;

		internal LeftEdit(WallTypeBase wall, List<WallTypeBase> upWalls,
			List<WallTypeBase> dnWalls, RightEdit rightView) : base()
		{
			this.Dock = DockStyle.Fill;
			this.BackColor = Color.Black;
			SelectOne = true;

			mEditVertSteels = new List<EditVertSteelArray>();
			mEditHorSteels = new List<EditHorSteel>();
			mUpSteels = new List<EditLeftSteel>();
			mCurSteels = new List<EditLeftSteel>();
			mDnSteels = new List<EditLeftSteel>();
			mUpMoveVec = new Vectorf();

			this.StartDraw += new Action<Forming.FigureCollection, Monitor>(_StartDraw);
			this.EndDraw += new Action<Forming.FigureCollection, Monitor>(_EndDraw);

			// The `as` cast yields null for any other wall type, so GetBound on the next line then
			// throws.
			mEnt = wall as ComplexWallType;

			Bound2d bound = mEnt.GetBound();
			mUpMoveVec = new Vectorf(0, bound.Height + 100);

			mUpEnts = upWalls;
			mDnEnts = dnWalls;
			mOtherEdit = rightView;

			// Must run last, because it reads mUpMoveVec, mUpEnts and mDnEnts.
			SetEntities();
		}

		/// <summary>
		/// Walks the segment chain from mPointData, drawing each segment's boundary as a closed
		/// polyline, and stops on null or on the first EndPointData, which is not drawn.
		/// </summary>
		private void _StartDraw(Forming.FigureCollection fs, Forming.Monitor g)
		{
			PointData wallPoint = mEnt.mPointData;
			g.SetColor(Color.White);
			while (wallPoint != null)
			{
				List<Snow.PolyPoint> bounds = wallPoint.GetBoundryPoints();

				List<VertexF> vfs =
					bounds.Select(p => new VertexF(new Pointf(p.X, p.Y), (float)p.C)).ToList();
				if (bounds != null)
					g.DrawPolyline(vfs, 5f, true);

				wallPoint = wallPoint.Next;
				if (wallPoint is EndPointData)
					break;
			}

			DrawWalls(mUpEnts, g, mUpMoveVec);
		}
		private void _EndDraw(Forming.FigureCollection fs, Forming.Monitor g)
		{
			// Half-width of each cross marker: 25 units either side of a steel point.
			Vectorf vec = Vectorf.XAxis * 25;
			if (mUpEnts != null && mUpEnts.Count > 0)
			{
				g.SetColor(Color.Yellow);
				// Current steel is marked in yellow at its position shifted by mUpMoveVec, and
				// only when upper walls exist.
				for (int i = 0; i < mCurSteels.Count; ++i)
				{
					Pointf sp = mCurSteels[i].Point + mUpMoveVec;
					g.DrawArc(sp + vec, sp - vec, 1f);
					g.DrawArc(sp - vec, sp + vec, 1f);
				}
			}
			if (mDnEnts != null && mDnEnts.Count > 0)
			{
				g.SetColor(Color.Blue);
				// Lower steel is marked in blue at its own position.
				for (int i = 0; i < mDnSteels.Count; ++i)
				{
					Pointf sp = mDnSteels[i].Point;
					g.DrawArc(sp + vec, sp - vec, 1f);
					g.DrawArc(sp - vec, sp + vec, 1f);
				}
			}
		}
		/// <summary>
		/// Draws the outlines of the given walls like _StartDraw does, with every vertex moved by
		/// vf; every wall must be a ComplexWallType.
		/// </summary>
		private void DrawWalls(List<WallTypeBase> walls, Forming.Monitor g, Vectorf vf)
		{
			if (walls == null || walls.Count == 0)
				return;

			for (int i = 0; i < walls.Count; ++i)
			{
				PointData wallPoint = ((ComplexWallType)walls[i]).mPointData;
				g.SetColor(Color.White);
				while (wallPoint != null)
				{
					List<Snow.PolyPoint> bounds = wallPoint.GetBoundryPoints();

					List<VertexF> vfs =
						bounds.Select(p => new VertexF(new Pointf(p.X, p.Y) + vf, (float)p.C)).ToList();
					if (bounds != null)
						g.DrawPolyline(vfs, 5f, true);

					wallPoint = wallPoint.Next;
					if (wallPoint is EndPointData)
						break;
				}
			}
		}

		internal void SetView(RightEdit edit)
		{
			mOtherEdit = edit;
		}

		internal void SetEntities()
		{
			// This order fixes the order of mEditVertSteels: current, then lower, then upper.
			SetCurEntities();
			SetDnEntities(new Vectorf());
			SetTopEntities(mUpMoveVec);
		}
		private void SetCurEntities()
		{
			SetEntities(mEnt, new Vectorf(), 0);
		}
		/// <summary>
		/// posType is 0 for the current wall, -1 for lower and 1 for upper. The first array gets tp
		/// 1 and the last gets -1, so four arrays give 1, 0, 0, -1, while a lone array gets 1.
		/// </summary>
		private void SetEntities(ComplexWallType wall, Vectorf vf, int posType)
		{
			VertsWallArray wvs = wall.mVertSteelArray;
			// Only this wall's figures go on the canvas below; the lists hold every wall's.
			int vertFirst = mEditVertSteels.Count, horFirst = mEditHorSteels.Count;

			for (int i = 0; i < wvs.Count; ++i)
			{
				int tp = 0;
				if (i == 0)
					tp = 1;
				else if (i == wvs.Count - 1)
					tp = -1;
				List<EditLeftSteel> wvls =
					wvs[i].Select(p => new EditLeftSteel(p, p.Wall, vf, tp, posType, this)).ToList();
				if (posType == 0)
					mCurSteels.AddRange(wvls);
				else if (posType == -1)
					mDnSteels.AddRange(wvls);
				else if (posType == 1)
					mUpSteels.AddRange(wvls);

				EditVertSteelArray evsa = EditVertSteelArray.GetVertSteelArrayInstance(wvls, tp);
				mEditVertSteels.Add(evsa);
			}

			// Lower-wall figures are kept in the lists but never placed on the canvas.
			if (posType == 0 || posType == 1)
			{
				Entitys.AddRange(
					mEditVertSteels.Skip(vertFirst).ToArray());
			}

			List<HorSteelWall> outHorSteels = wall.GetOutHorSteels();
			List<HorSteelWall> inerHorSteels = wall.GetInerHorSteels();
			List<OutHorSteel> outEdits =
				outHorSteels.Select(p => new OutHorSteel(p.mPts, vf, posType)).ToList();
			List<InerHorSteel> inerEdits =
				inerHorSteels.Select(p => new InerHorSteel(p.mPts, vf, posType)).ToList();
			// Outer horizontal steel goes in before inner for each wall.
			mEditHorSteels.AddRange(outEdits);
			mEditHorSteels.AddRange(inerEdits);

			if (posType == 0 || posType == 1)
			{
				Entitys.AddRange(
					mEditHorSteels.Skip(horFirst).ToArray());
			}
		}

		private void SetTopEntities(Vectorf vf)
		{
			if (mUpEnts == null || mUpEnts.Count == 0)
				return;
			for (int i = 0; i < mUpEnts.Count; ++i)
			{
				SetEntities(
					(ComplexWallType)mUpEnts[i], vf, 1);
			}
		}
		private void SetDnEntities(Vectorf vf)
		{
			if (mDnEnts == null || mDnEnts.Count == 0)
				return;

			for (int i = 0; i < mDnEnts.Count; ++i)
			{
				SetEntities(
					(ComplexWallType)mDnEnts[i], vf, -1);
			}
		}
	}
}
