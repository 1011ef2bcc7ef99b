/*
 * Holds the lower half of a beam annotation: a main text plus size, yeSize, rachel, ring
 * (GuJinData) and twist values. The string constructor peels these parts off the input in a fixed
 * order. Write and Read handle the same fields in one matching order. RepString and ToString join
 * the non-empty parts into lines.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Grand;
using BeamSettings;
namespace UtilityBeam
{
	public class RooBeamBottom
	{
		string biaoTi;
		public RooBeamBottom() { }
		public RooBeamBottom(string txt)
		{
			// txt is passed by ref to each extractor in turn, so every later call sees the text as
			// the earlier calls left it.
			Grand.BeamRachel? rachel =Grand. BeamRachel.Extract(ref txt, true);
			Grand.BeamYeSize? yeSize =BeamYeSize.Extract(ref txt, true);
			Grand.BeamSize? size = BeamSize.Extract(ref txt, true);
			Grand.BeamTwist? twist = BeamTwist.Extract(ref txt, true);
			GuJinData? ring = GuJinData.FromString(ref txt, true);
			// A second focus part, when present and non-empty, replaces the first, so of two such
			// parts the later one is kept.
			biaoTi = BeamFocus.Extract(ref txt, true);
			string t = BeamFocus.Extract(ref txt, true);
			if (!string.IsNullOrEmpty(t)) biaoTi = t;
			// Parts missing from the text fall back to their type's default value.
			this.size = size.HasValue ? (Grand.BeamSize)size : default(Grand.BeamSize);
			this.yeSize = yeSize.HasValue ? (Grand.BeamYeSize)yeSize : default(Grand.BeamYeSize);
			this.rachel = rachel.HasValue ? (Grand.BeamRachel)rachel : default(Grand.BeamRachel);
			guJinData = ring.HasValue ? (GuJinData)ring : default(GuJinData);
			this.twist = twist.HasValue ? (Grand.BeamTwist)twist : default(Grand.BeamTwist);
		}
		/// <summary>
		/// The setter stores only what BeamFocus.Extract pulls out of the value, not the value
		/// itself.
		/// </summary>
		public string ButMain { get { return biaoTi; } set { string ss = value; biaoTi = BeamFocus.Extract(ref ss, true); } }
		Grand.BeamSize size;
		public Grand.BeamSize Size { get { return size; } set { size = value; } }
		Grand.BeamYeSize yeSize;
		public Grand.BeamYeSize YeSize { get { return yeSize; } set { yeSize = value; } }
		Grand.BeamRachel rachel;
		public Grand.BeamRachel Rachel { get { return rachel; } set { rachel = value; } }
		GuJinData guJinData;
		public GuJinData Ring { get { return guJinData; } set { guJinData = value; } }
		Grand.BeamTwist twist;
		public Grand.BeamTwist Twist { get { return twist; } set { twist = value; } }
		#region 
		/// <summary>
		/// Must stay in step with Read: text, size, yeSize, rachel, ring, twist.
		/// </summary>
		public void Write(Grand.IWriteObject f)
		{
			f.WriteText(biaoTi, VerClass.TextEncoding);
			size.Write(f);
			yeSize.Write(f);
			rachel.Write(f);
			guJinData.Write(f);
			twist.Write(f);
		}

		public void Read(Grand.IReadObject f, int ver)
		{
			biaoTi = f.ReadText(VerClass.TextEncoding);
			size= f.ReadObject<Grand.BeamSize>();
			yeSize= f.ReadObject<Grand.BeamYeSize>();
			rachel = f.ReadObject<Grand.BeamRachel>();
			// Version 0 data holds the older BeamRing layout, which is read here and converted;
			// later versions store GuJinData directly.
			if (ver == 0)
			{
				BeamRing ring = f.ReadObject<Grand.BeamRing>();
				 guJinData = new GuJinData((Grand.BeamRing2)ring);
			}
			else
			{
				guJinData = f.ReadObject<GuJinData>();
			}
			twist = f.ReadObject<Grand.BeamTwist>();
		}

		#endregion

		public string RepString()
		{
			StringBuilder sb = new StringBuilder();
			string t = size.ToString();
			if (!string.IsNullOrWhiteSpace(t)) sb.AppendLine(t);
			t =yeSize.ToString();
			if (!string.IsNullOrEmpty(t)) sb.AppendLine(t);
			t = ButMain;
			if (!string.IsNullOrEmpty(t)) sb.AppendLine(JB.Replace(t, false));
			t = twist. RepString;
			if (!string.IsNullOrEmpty(t)) sb.AppendLine(t);
			// The ring line is added only when JJ1 is above zero, e.g. a ring with JJ1 of 0 adds
			// nothing whatever its other fields hold.
			if (guJinData.JJ1 > 0) sb.AppendLine(guJinData. RepString);
			t = rachel.RepString;
			if (!string.IsNullOrEmpty(t)) sb.AppendLine(t);
			return GeometryHelpers.CollapseWhitespace(sb);
		}
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			string t = size.ToString();
			if (!string.IsNullOrWhiteSpace(t)) sb.AppendLine(t);
			t = yeSize.ToString();
			if (!string.IsNullOrEmpty(t)) sb.AppendLine(t);
			if (!string.IsNullOrEmpty(ButMain)) sb.AppendLine(ButMain);
			t = twist.ToString();
			if (!string.IsNullOrEmpty(t)) sb.AppendLine(t);
			t = guJinData.ToString();
			if (guJinData.JJ1 > 0) sb.AppendLine(guJinData.ToString());
			t = rachel.ToString();
			if (!string.IsNullOrEmpty(t)) sb.AppendLine(t);
			return GeometryHelpers.CollapseWhitespace(sb);
		}

	}
}
