/*
 * Abstract base for entities tied to a view and a 2D position; both constructors start with no
 * view and a fresh point.
 */
using System.Drawing;

using Grand;
using Snow;

namespace UtilityBeam {
	public abstract class FocusEntity : Snow.Entity {
		internal UtilityViewBase View;
		internal Point2d Position;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public FocusEntity() {
			View = null;
			Position = new Point2d();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public FocusEntity( UtilityViewBase view ) {
			View = null;
			Position = new Point2d();
			this.View = view;
			// Only the view-taking constructor sets the inherited color to gold.
			this.Color = Color.Gold;
		}
	}
}
