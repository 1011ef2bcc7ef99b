/*
 * Builds a Label2 from a CAD entity whose object name is AcDbText, copying its cleaned text,
 * height, angle, scale and bounding-box anchor, and records a picked item's type with an unmarked
 * flag.
 */
using System;
using System.Runtime.CompilerServices;
using Annotation;

namespace UtilityBeam;

public class PickBase
{
	internal ShiQuType EntityType;

	internal bool IsMarked;

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal PickBase(ShiQuType type)
	{
		IsMarked = false;
		EntityType = type;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Label2 ExtractTextInfo(Grand.CAD.AcadEntity acadEntity)
	{
		// Any other object name yields null, so callers must check the result.
		if (acadEntity.ObjectName != "AcDbText")
		{
			return null;
		}
		Label2 text = new Label2
		{
			Content = Grand.JB.Replace(acadEntity.TextString, true)
		};
		// The color is LevelIndex while properties are read and is left at LevelIndex + 1 on
		// return.
		acadEntity.Color = BeamSettings.GeometryHelpers.UserSettings.LevelIndex;
		text.Height = acadEntity.Height;
		text.Angle = acadEntity.Angle;
		text.Anchor = acadEntity.GetBoundingBox().MPoint;
		text.Scale = acadEntity.ScaleFactor;
		// Width is measured from the cleaned content, height and scale rather than read from the
		// entity.
		text.Width = Snow.Geometry.GetStringWidth(text.Content, text.Height, text.Scale);
		acadEntity.Color = BeamSettings.GeometryHelpers.UserSettings.LevelIndex + 1;
		return text;
	}
}
