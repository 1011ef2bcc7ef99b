/*
 * Defines the contract for a drawable shape: cloning, drawing with a mark, listing and moving
 * grips, dragging, and applying matrix transforms.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace DrawShape
{
	public interface IShape
	{
		IShape Clone();

		void Draw(DrawContext g, object mark, bool isDraw = true, bool drawWZ = true);

		void GetGrip(List<Grip> grips);

		void MoveGrip(Grip g, float x, float y);

		void Drag(float x, float y, object mark);

		void Transform(Matrix matrix);

		int Status { get; set; }
	}
}
