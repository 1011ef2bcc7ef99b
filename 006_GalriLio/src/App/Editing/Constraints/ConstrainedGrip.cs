/*
 * Moves a grip by a typed integer along the line to it from whichever of two reference points lies
 * nearest the cursor. The input must hold exactly one integer, and a string-table prefix forces it
 * negative.
 */
using System;
using Forming;
using Grand;
using Resources;
using System.Runtime.CompilerServices;
using Snowe;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
namespace App.Editing.Constraints
{
	internal class ConstrainedGrip : Grip
	{
		/// <summary>
		/// Read at indexes 0 and 1, so it needs at least two entries, each null or a Pointf.
		/// </summary>
		private object[] references;

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConstrainedGrip(Pointf location, object[] references, object sender) : base(location, sender, false)
		{
			this.references = references;
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool InPutString(string input, Pointf location)
		{
			bool result;
			if (string.IsNullOrEmpty(input))
			{
				result = false;
			}
			else
			{
				input = input.Trim();
				if (string.IsNullOrEmpty(input))
				{
					result = false;
				}
				else
				{
					List<int> values = Text.ToIntS(input);
					if (values.Count != 1)
					{
						result = false;
					}
					else
					{
						if (input.StartsWith(StringTable.nLo2e2GlSd(2302)))
						{
							values[0] = -Math.Abs(values[0]);
						}
						Vectorf direction = Vectorf.XAxis;
						double distance = double.MaxValue;
						int sign = 1;
						if (references[0] != null)
						{
							Pointf start = (Pointf)references[0];
							direction = Point - start;
							// Sign becomes -1 when the cursor projects short of the grip: start
							// (0,0), grip (10,0) and cursor (4,1) give 4 < 10.
							bool behind = direction.Length() > (location - start) * direction.Normal();
							if (behind)
							{
								sign = -1;
							}
							direction = direction.Normal();
							// This is the cursor's perpendicular distance from the start line,
							// which the second reference must beat.
							distance = Math.Abs((location - start) * direction.R90);
						}
						if (references[1] != null)
						{
							Pointf end = (Pointf)references[1];
							Vectorf axis = Point - end;
							// When references[0] is null, distance is still MaxValue, so any
							// finite gap selects this line.
							bool closer = Math.Abs((location - end) * axis.Normal().R90) < distance;
							if (closer)
							{
								sign = 1;
								bool behind = axis.Length() > (location - end) * axis.Normal();
								if (behind)
								{
									sign = -1;
								}
								direction = axis.Normal();
								distance = 0.0;
							}
						}
						// This holds only when both references are null.
						bool noReference = distance == double.MaxValue;
						if (noReference)
						{
							result = false;
						}
						else
						{
							// For example, unit direction (1,0), input 5 and sign -1 give an
							// offset of (-5,0).
							direction = direction * (float)values[0] * (float)sign;
							if (Entity != null && Entity.Doc != null) Move(Entity.Doc, true, Point + direction);
							result = true;
						}
					}
				}
			}
			return result;
		}

	}
}
