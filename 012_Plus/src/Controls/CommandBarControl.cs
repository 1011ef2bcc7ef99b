/*
 * Wraps a late-bound COM control object and adds no members beyond its base.
 */
using LateBinding;
namespace Controls
{
	internal class CommandBarControl : LateBoundWrapper
	{
		internal CommandBarControl(object comObject) : base(comObject)
		{
		}
	}
}
