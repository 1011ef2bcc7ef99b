/*
 * Holds the upper half of a beam annotation and the ring data used by RooBeamBottom. RooBeamTop
 * keeps a main text and a height taken from the number after a slash. GuJinData wraps a BeamRing2
 * with an optional second JB_2ZJ value. Both types write and read their fields in matching order
 * and show only the parts that are set.
 */
using System;using System.Data;using System.Collections.Generic;using System.Linq;
using System.Text;using System.Text.RegularExpressions;
using System.Windows.Forms;

using Grand;
using BeamSettings;
namespace UtilityBeam
{
	public class RooBeamTop : IFileObject
	{
        string mainTop;
		double height;
		public RooBeamTop()
		{ }
		public RooBeamTop(string txt)
		{
			mainTop = BeamFocus.Extract(ref txt, true);
			// Further focus parts are extracted and dropped until none is left, so the height is
			// parsed only from what remains.
			while (true) { string t = BeamFocus.Extract(ref txt, true);if (string.IsNullOrEmpty(t))break; }
			SetBiaoGao(txt);
		}
		public string TopMain
		{
			get { return mainTop; }
			set
			{
				string ss = value;
				mainTop = BeamFocus.Extract(ref ss, true);
			}
		}
		public double BiaoGao { get { return height; } set { height = value; } }
		public void SetBiaoGao(string txt)
		{
			height = ParseHeight(txt);
		}
      /// <summary>
      /// Reads the number right after the first slash, e.g. "x/-1.25" gives -1.25; with no slash,
      /// or with no number after it as in "a/b" where the match is empty, it returns 0.
      /// </summary>
      internal static double ParseHeight(string a)
      {
		  Match m = Regex.Match(a, @"(?<=\/)\s*-?\s*(\d+)?(\.\d{1,2})?");
		  if (m.Success)
		  {
            double dou = 0; if (double.TryParse(m.Value, out dou)) return dou;
		  }
          return 0;
      }
		#region

		public void Write(IWriteObject f)
		{
			f.WriteText(mainTop, VerClass.TextEncoding);
			f.WriteDouble(height);
		  }

		public void Read(IReadObject f)
		{
			mainTop = f.ReadText(VerClass.TextEncoding);
			height = f.ReadDouble();
		}

		#endregion

		public string RepString()
		{
			StringBuilder sb = new StringBuilder();
			// A positive height gets a leading plus, e.g. 3.5 gives "+3.5"; a height of exactly 0
			// is left out, so it reads the same as no height.
			if (BiaoGao != 0) sb.AppendLine((BiaoGao > 0 ? "+" : "") + BiaoGao);
			if (!string.IsNullOrEmpty(TopMain))
				sb.AppendLine(JB.Replace(TopMain, false));
			return GeometryHelpers.CollapseWhitespace(sb);
		}
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (BiaoGao != 0) sb.AppendLine(BiaoGao.ToString());
			if (!string.IsNullOrEmpty(TopMain)) sb.AppendLine(TopMain);
			return GeometryHelpers.CollapseWhitespace(sb);
		}
	}
	public struct GuJinData : IFileObject
	{
		internal GuJinData(BeamRing2 data)
		{
			this.ring = data;
			JbZj2 = JB_2ZJ.None;
		}
		public GuJinData(int sl, JB jb, float zj, int jj, int zi, JB jb2, float zj2, int jj2, int zi2)
		{	
			// The ring values are rebuilt as text for BeamRing.Extract, with zi raised to at least
			// 2, e.g. zj 8, jj 100, zi 0 gives the JB text then "8-100-2G"; on a failed parse the
			// ring stays at its default.
			string l = jb.ToString() + zj + "-" + jj + "-" + (zi < 2 ? 2 : zi) + "G";
			BeamRing? ring = BeamRing.Extract(ref l, false);
			if (ring.HasValue)
			{
				this.ring = (BeamRing2)ring.Value;
				JbZj2 = new JB_2ZJ(jb2, (ZJ)zj2);
				JJ2 = jj2;
			}
			else
			{

				this.ring = (BeamRing2)default(BeamRing);
				JbZj2 = new JB_2ZJ(jb2, (ZJ)zj2);
				JJ2 = jj2;
			}
			Zhi2 =zi2;
		}
		BeamRing2 ring;
		public JB_2ZJ JbZj2;
		public int JJ1 { get { return ring.JJ1; } set { ring.JJ1 = value; } }
		/// <summary>
		/// JJ2 reads as 0 when unset or equal to JJ1, e.g. JJ1 100 with JJ2 100 reads 0; assigning
		/// JJ1's value leaves the old value in place.
		/// </summary>
		public int JJ2 { get { return ring.JJ2 != 0 && ring.JJ2 != ring.JJ1 ? ring.JJ2 : 0; } set { if (value != ring.JJ1) ring.JJ2 = value; } }
		public JB_2ZJ JbZj1 { get { return ring.JbZj; } }

		public int Zhi { get { return ring.Zhi1; } set { ring.Zhi1 = value; } }
		public int Zhi2 { get { return ring.Zhi2; } set { ring.Zhi2 = value; } }
		public bool IsEmpty { get { return JJ1 == 0 && JJ2 == 0; } }
		public void Read(IReadObject f)
		{
			// A leading 0 byte marks the older BeamRing layout, which also carries a separate Zhi2
			// int; larger values mean BeamRing2. Write always stores 1, so new data takes the
			// BeamRing2 path.
			int b = f.ReadByte();
			if(b==0) ring = (BeamRing2)f.ReadObject<BeamRing>();
			if(b>0)	ring = f.ReadObject<BeamRing2>();
			JbZj2 = f.ReadObject<JB_2ZJ>();
			if (b == 0)	Zhi2 = f.ReadInt32();
		}

		public void Write(IWriteObject f)
		{
			f.WriteByte(1);
			f.WriteObject<BeamRing2>(ring);
			f.WriteObject<JB_2ZJ>(JbZj2);
				
		}
		public string  RepString { get
		{
            if (IsEmpty) return "";
            // With a second spec both halves are joined by a plus, as "<JbZj1> JJ1-ZhiG+<JbZj2>
            // JJ2-Zhi2G".
            if (JbZj2 != JB_2ZJ.None)
            {
                string t = JbZj1.RepString;
                t += " " + JJ1.ToString() + "-" + Zhi.ToString() + "G";
                t += "+" + JbZj2.RepString + " " + JJ2.ToString() + "-" + Zhi2.ToString() + "G";
                return t;
            }
            else
                return ring.RepString;
		} }
		public override string ToString()
		{
            if (IsEmpty) return "";
            if (JbZj2 != JB_2ZJ.None)
            {
                string t = JbZj1.ToString();
                t += " " + JJ1.ToString() + "-" + Zhi.ToString() + "G";
                t += "+" + JbZj2 + " " + JJ2.ToString() + "-" + Zhi2.ToString() + "G";
                return t;
            }
            else
                return ring.ToString();
		}
        internal static GuJinData? FromString(ref string a, bool write = false)
		{
			// Null input yields a default value rather than null; null is returned only when
			// BeamRing2.Extract finds nothing.
			if (a == null) return default(GuJinData);
			string r = "", r2 = "";
            r = @"\s*" + JB.Exp + @"\s*-?\d+(\.\d+)?\s*-+\s*\+?\d+\s*([-: ]\s*\+?\d+)?G\s*";
			// r matches one ring spec; r2 requires a leading number, a JB token, a separator, a
			// number and G, then two ring specs from r.
			r2 = @"\d+" + JB.Exp + @"[\-:. ]\+?\d+[G\s]+(\+\s*)?"+r+r;
			if (Regex.IsMatch(a, r2))
			{ 
				Match m = Regex.Match(a, r2);
                if (write)
                {
                    a = new Regex(r2).Replace(a,"", 1);
                }
				// These group numbers depend on how many groups JB.Exp contains, so changing
				// that pattern shifts them.
				string t = m.Groups[27].Value;
				if (t == "")
				{
					t = m.Groups[37].Value;
				}
				return new GuJinData( 
					GeometryHelpers.ParseFirstInt(m.Groups[0].Value),
					(JB)m.Groups[1].Value,

					float.Parse(m.Groups[2].Value),
					GeometryHelpers.ParseFirstInt(m.Groups[3].Value),
					GeometryHelpers.ParseFirstInt(m.Groups[4].Value),
					(JB)t,
					float.Parse(m.Groups[13].Value),
					GeometryHelpers.ParseFirstInt(m.Groups[14].Value),
					GeometryHelpers.ParseFirstInt(m.Groups[15].Value)
				);
			}
			// If the combined pattern fails, a single BeamRing2 is tried instead.
			BeamRing2? z = BeamRing2.Extract(ref a, write);
			if (!z.HasValue) return default(GuJinData?);
			return new GuJinData(z.Value);
		}
	}
}
