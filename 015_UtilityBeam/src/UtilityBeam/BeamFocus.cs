using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Grand;

namespace UtilityBeam
{
    /// <summary>
    /// 梁集中标注：编号、名称、截面、箍筋、上下通长筋、腋筋、侧面筋、拉筋。
    /// The mark's own patterns are lost; these read the plain flat notation of Grand's spec
    /// readers: "1-KL1(2) 300x600 C8@100/200(2) 2C25;4C22 G4C12 (Y4C25)". A bar group is count,
    /// grade letter and diameter ("2C25"), joined by + or / ("2C25+(2C12)", "4C25/2C22"), with an
    /// optional T/B prefix and row split ("6C25 4/2"). Haunch bars start with Y.
    /// </summary>
    public class BeamFocus
    {
        static readonly Dictionary<string, BeamType> Codes = new Dictionary<string, BeamType>
        {
            { "WKL", BeamType.WKL }, { "KZL", BeamType.KZL }, { "JZL", BeamType.JZL }, { "LKL", BeamType.LKL },
            { "AZL", BeamType.AZL }, { "BZL", BeamType.BZL }, { "KL", BeamType.KL }, { "LL", BeamType.LL },
            { "XL", BeamType.XL }, { "AL", BeamType.AL }, { "TL", BeamType.TL }, { "QL", BeamType.QL },
            { "DL", BeamType.DL }, { "JL", BeamType.JL }, { "L", BeamType.L }, { "连跨梁", BeamType.GarvoriaKuaL },
            { "边跨梁", BeamType.BianKua }, { "基础梁", BeamType.JiChuL }, { "挑梁", BeamType.TiaoL },
            { "过梁", BeamType.GuoL }, { "过", BeamType.GuoL }, { "角撑", BeamType.JiaoChengL }, { "角", BeamType.JiaoL },
        };

        const string Bar = @"\d+" + JB.Exp + ZJ.Exp + @"(?![\d.@])";
        const string Group = @"(?:\(\s*" + Bar + @"\s*\)|" + Bar + @")(?:\s*[+/]\s*(?:\(\s*" + Bar + @"\s*\)|" + Bar + @"))*(?:\s+\d+(?:/\d+)+)?";
        static readonly Regex MainRx = new Regex(@"(?<![A-Za-z0-9.])[TB]?" + Group);
        static readonly Regex HaunchRx = new Regex(@"(?<![A-Za-z0-9])\(?\s*(?<Y>Y" + Group + @")\s*\)?");
        // Codes are tried longest first (dictionary order); the number is whatever precedes the name in its word.
        static readonly Regex NameRx = new Regex(@"(?<=^|\s)(?<B>\S*?)(?<N>(?:" + string.Join("|", Codes.Keys) + @")\d+[a-z]?)(?:(?<S>[(（]\s*\d+\s*[ABab]?\s*[)）])|(?![A-Za-z0-9]))");

        public BeamType BType;
        public string Name;
        public string BianHao;
        public BeamSize Size;
        public BeamYeSize YeSize;
        public BeamRachel Rachel;
        public BeamTwist Twist;
        public string TopMain;
        public string ButMain;
        public string YeJin;
        public BeamRing2 Ring;

        public BeamFocus()
        {
            Name = BianHao = TopMain = ButMain = YeJin = "";
        }

        /// <summary>Peels a mark in the order the parts cannot take each other's text.</summary>
        public BeamFocus(string txt) : this()
        {
            txt = JB.Replace(txt ?? "", true);
            BianHao = ExtBianHao(ref txt);
            Name = ExtName(ref txt);
            BType = ExtType(Name);
            YeJin = Extract(ref txt);
            Rachel = BeamRachel.Extract(ref txt) ?? new BeamRachel();
            Twist = BeamTwist.Extract(ref txt) ?? new BeamTwist();
            YeSize = BeamYeSize.Extract(ref txt) ?? new BeamYeSize();
            Size = BeamSize.Extract(ref txt) ?? new BeamSize();
            Ring = BeamRing2.Extract(ref txt) ?? new BeamRing2();
            TopMain = Extract(ref txt, true) ?? "";
            ButMain = Extract(ref txt, true) ?? "";
        }

        /// <summary>The type the name's code stands for; 未知 for no known code.</summary>
        public static BeamType ExtType(string name)
        {
            Match m = NameRx.Match((name ?? "").Trim());
            if (!m.Success) return BeamType.未知;
            string n = m.Groups["N"].Value;
            foreach (var code in Codes)
                if (n.StartsWith(code.Key)) return code.Value;
            return BeamType.未知;
        }

        /// <summary>The beam name ("KL1"), its span count "(2)" taken out with it; "" when none.</summary>
        public static string ExtName(ref string txt)
        {
            Match m = NameRx.Match(txt ?? "");
            if (!m.Success) return "";
            int start = m.Groups["N"].Index;
            txt = txt.Remove(start, m.Index + m.Length - start);
            return m.Groups["N"].Value;
        }

        /// <summary>The number written before the name in the same word ("1-" of "1-KL1"); "" when none.</summary>
        public static string ExtBianHao(ref string txt)
        {
            Match m = NameRx.Match(txt ?? "");
            if (!m.Success || m.Groups["B"].Length == 0) return "";
            txt = txt.Remove(m.Groups["B"].Index, m.Groups["B"].Length);
            return m.Groups["B"].Value;
        }

        /// <summary>The first haunch bar group ("Y4C25", brackets dropped), cut out of the text; null when none.</summary>
        public static string Extract(ref string txt)
        {
            Match m = HaunchRx.Match(txt ?? "");
            if (!m.Success) return null;
            txt = txt.Remove(m.Index, m.Length);
            return m.Groups["Y"].Value;
        }

        /// <summary>The first main bar group ("2C25", "B4C22"); replaceIt cuts it out. Null when none.</summary>
        public static string Extract(ref string txt, bool replaceIt)
        {
            Match m = MainRx.Match(txt ?? "");
            if (!m.Success) return null;
            if (replaceIt) txt = txt.Remove(m.Index, m.Length);
            return m.Value.Trim();
        }

        /// <summary>Sets the type from the name again.</summary>
        public void Refresh()
        {
            BType = ExtType(Name);
        }

        public virtual void Read(IReadObject f)
        {
            BType = (BeamType)f.ReadByte();
            Name = f.ReadText(VerClass.TextEncoding);
            BianHao = f.ReadText(VerClass.TextEncoding);
            Size = f.ReadObject<BeamSize>();
            YeSize = f.ReadObject<BeamYeSize>();
            Rachel = f.ReadObject<BeamRachel>();
            Twist = f.ReadObject<BeamTwist>();
            TopMain = f.ReadText(VerClass.TextEncoding);
            ButMain = f.ReadText(VerClass.TextEncoding);
            YeJin = f.ReadText(VerClass.TextEncoding);
            Ring = f.ReadObject<BeamRing2>();
        }

        public virtual void Write(IWriteObject f)
        {
            f.WriteByte((byte)BType);
            f.WriteText(Name, VerClass.TextEncoding);
            f.WriteText(BianHao, VerClass.TextEncoding);
            f.WriteObject(Size);
            f.WriteObject(YeSize);
            f.WriteObject(Rachel);
            f.WriteObject(Twist);
            f.WriteText(TopMain, VerClass.TextEncoding);
            f.WriteText(ButMain, VerClass.TextEncoding);
            f.WriteText(YeJin, VerClass.TextEncoding);
            f.WriteObject(Ring);
        }
    }
}
