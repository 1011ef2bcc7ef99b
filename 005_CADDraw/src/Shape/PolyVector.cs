/*
 * Pairs a 3D point with a bulge value and a list of Jietou items.
 */
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CADDraw.Shape
{
	public class PolyVector
	{
		public Point3d Pt;

		public double Bulge;

		public List<Jietou> jietous;

		public int SuoChi;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PolyVector(Point3d p, double b)
		{
			// Created here so jietous is not null after construction; SuoChi keeps its default of
			// zero.
			jietous = new List<Jietou>();
			Pt = p;
			Bulge = b;
		}
	}
}
