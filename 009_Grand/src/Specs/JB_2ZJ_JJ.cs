using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Grand
{
    /// <summary>
    /// JB_2ZJ_JJ構造体を定義します。
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JB_2ZJ_JJConverter))]
    public struct JB_2ZJ_JJ
    {
        // Rebuilt from the callers (groups JB, ZJ, JB2, ZJ2, JJ read below; "C8/10@200" in the help texts; the comma
        // form ToString used to print): the original pattern (SumataPrint.RegJB_2ZJ_JJ) is not in the repo.
        const string Reg = "(?<JB>" + Grand.JB.Exp + ")(?<ZJ>" + Grand.ZJ.Exp + ")([/,](?<JB2>" + Grand.JB.Exp + ")?(?<ZJ2>" + Grand.ZJ.Exp + "))?[@,](?<JJ>\\d+)";
        /// <summary>
        /// JBデータ(2レーン方式)を格納します。最初のJBデータが格納されています。JB(2つのJBデータを格納した変数のペア)
        /// </summary>
        JB jb1, jb2;
        /// <summary>
        /// ZJデータ(2レーン方式)を格納します。最初のZJデータが格納されています。ZJ(2つのZJデータを格納した変数のペア)
        /// </summary>
        ZJ zj1, zj2;
        /// <summary>
        /// JJ番号(ユニットデータベースの番号です)
        /// </summary>
        public int JJ;

        /// <summary>
        /// JBデータとZJデータを指定して新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="j1">JBデータ</param>
        /// <param name="z1">ZJデータ</param>
        /// <param name="jj">JJ番号(ユニットデータベースの番号です)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JB_2ZJ_JJ(JB j1, ZJ z1, JB j2,ZJ z2, int jj)
        {
            jb1 = j1;
            jb2 = j2;
            zj1 = z1;
            zj2 = z2;
            JJ = jj;
        }

        /// <summary>One grade and diameter (no second pair).</summary>
        public JB_2ZJ_JJ(JB j1, ZJ z1, int jj) : this(j1, z1, j1, 0, jj) { }

        /// <summary>
        /// 文字列を指定して新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v">文字列</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JB_2ZJ_JJ(string v)
        {
            // These defaults stay when the text is null, empty or does not match. A zero zj1 and
            // JJ make isMethod false, so such a value prints as "".
            jb1 = jb2 = (JB)1;
            zj1 = zj2 = (ZJ)0;
            JJ = 0;
            if (string.IsNullOrEmpty(v)) return;

            // The pattern defines the groups JB, ZJ and JJ; JB2 and ZJ2 are optional.
            string s = Reg;
            if (System.Text.RegularExpressions.Regex.IsMatch(v, s))
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(v, s);
                // JB2 starts as a copy of JB so that text with only a second amount keeps the
                // first lane for both pairs; ToString and RepString leave jb2 out when it equals
                // jb1, so this keeps the printed text and the parsed value in step.
                jb1 = jb2 = (JB)m.Groups["JB"].Value;
                zj1 = SpecMatch.Float(m.Groups["ZJ"]);
                // An empty group means that optional part is absent, and the default set above is
                // kept; zj2 stays 0, which marks the single-pair form.
                if (m.Groups["JB2"].Value != "") jb2 = (JB)m.Groups["JB2"].Value;
                if (m.Groups["ZJ2"].Value != "") zj2 = SpecMatch.Float(m.Groups["ZJ2"]);
                JJ = SpecMatch.Int(m.Groups["JJ"]);
            }
        }

        /// <summary>
        /// 指定された文字列から抽出を行います。抽出出来ない場合は null を返します。
        /// </summary>
        /// <param name="v">文字列</param>
        /// <param name="del">抽出出来る場合は抽出を行った部分を削除し、文字列に参照を戻すフラグ</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JB_2ZJ_JJ? Extract(ref string v, bool del = false)
        {
            if (string.IsNullOrEmpty(v)) return null;

            string s = Reg;
            if (System.Text.RegularExpressions.Regex.IsMatch(v, s))
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(v, s);
                // The parameterless constructor zeroes every field, so zj2 stays 0 unless a ZJ2
                // group is present.
                var vec = new JB_2ZJ_JJ();
                vec.jb1 = vec.jb2 = (JB)m.Groups["JB"].Value;
                vec.zj1 = SpecMatch.Float(m.Groups["ZJ"]);
                if (m.Groups["JB2"].Value != "") vec.jb2 = (JB)m.Groups["JB2"].Value;
                if (m.Groups["ZJ2"].Value != "") vec.zj2 = SpecMatch.Float(m.Groups["ZJ2"]);
                vec.JJ = SpecMatch.Int(m.Groups["JJ"]);
                // Replace with a count of 1 removes only the first match, which is the same match
                // read above, so the rest of the line is kept.
                if (del) v = new System.Text.RegularExpressions.Regex(s).Replace(v, "", 1);
                return vec;
            }
            return null;
        }

        /// <summary>
        /// 指定された文字列がJB_2ZJ_JJの形式にマッチするか検査します。
        /// </summary>
        /// <param name="v">文字列</param>
        /// <returns>形式があえばtrue、合わなければflase</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isJB_2ZJ_JJ(string v)
        {
            if (string.IsNullOrEmpty(v)) return false;
            string s = Reg;
            return System.Text.RegularExpressions.Regex.IsMatch(v, s);
        }

        /// <summary>
        /// アセンブリ語に変換に変換します。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // A value without a nonzero zj1 and JJ prints nothing, so an empty or failed parse
            // adds no text to a line.
            if (!isMethod) return "";
            string s = jb1.ToString() + zj1.ToString();
            // A zero zj2 marks the single-pair form, so the second pair is printed only when zj2
            // is nonzero. For example, jb1 equal to jb2 prints jb1, zj1, "/", zj2, "@" and JJ,
            // with no second lane text ("C8/10@200"); Reg reads it back.
            if (zj2!=0)
            {
                s += "/";
                if (jb1!=jb2)
                {
                    s += jb2.ToString();
                }
                s += zj2.ToString();
            }
            s += "@" + JJ.ToString();
            return s;
        }

        public string RepString { [MethodImpl(MethodImplOptions.NoInlining)] get
        {
            if (!isMethod) return "";
            // Uses the same layout as ToString, but the lane text comes from JB.RepString.
            string s = jb1.RepString + zj1.ToString();
            if (zj2 != 0)
            {
                s += "/";
                if (jb1 != jb2)
                {
                    s += jb2.RepString;
                }
                s += zj2.ToString();
            }
            s += "@" + JJ.ToString();
            return s;
        } }

        /// <summary>
        /// 文字列からこの構造体に暗黙的に変換します。
        /// </summary>
        /// <param name="v">文字列</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator JB_2ZJ_JJ(string v)
        {
            return new JB_2ZJ_JJ(v);
        }

        /// <summary>
        /// JBとZJ変数を返します。JB1、ZJ1を使用します。
        /// </summary>
        public JB_ZJ JBZJ1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new JB_ZJ(jb1, zj1);
            }
        }

        /// <summary>
        /// JBとZJ変数を返します。JB2、ZJ2を使用します。ZJ2の値が0ならJB1、ZJ1を使用します。
        /// </summary>
        public JB_ZJ JBZJ2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // With no second amount the first pair stands in for the second, so callers always
                // get a usable pair.
                if (zj2 == 0) return new JB_ZJ(jb1, zj1);
                return new JB_ZJ(jb2, zj2);
            }
        }

        public JB JB1 { [MethodImpl(MethodImplOptions.NoInlining)] get { return jb1; } [MethodImpl(MethodImplOptions.NoInlining)] set { jb1 = value; } }
        public JB JB2 { [MethodImpl(MethodImplOptions.NoInlining)] get { return jb2; } [MethodImpl(MethodImplOptions.NoInlining)] set { jb2 = value; } }
        public ZJ ZJ1 { [MethodImpl(MethodImplOptions.NoInlining)] get { return zj1; } [MethodImpl(MethodImplOptions.NoInlining)] set { zj1 = value; } }
        public ZJ ZJ2 { [MethodImpl(MethodImplOptions.NoInlining)] get { return zj2; } [MethodImpl(MethodImplOptions.NoInlining)] set { zj2 = value; } }
        /// <summary>The first grade (JB1).</summary>
        public JB JB { get { return jb1; } }
        
        /// <summary>
        /// ZJ1とJJ番号が0以外かどうかを検査します。
        /// </summary>
        public bool isMethod { [MethodImpl(MethodImplOptions.NoInlining)] get { if (zj1 == 0 || JJ == 0) return false; return true; } }

        /// <summary>
        /// ZJ2が0以外かどうかを検査します。
        /// </summary>
        public bool is2ZJ { [MethodImpl(MethodImplOptions.NoInlining)] get { return !(ZJ2 == 0); } }

        /// <summary>
        /// インデクサー
        /// </summary>
        /// <param name="i">引数</param>
        /// <returns>変数</returns>
        public JB_ZJ this[int i]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (i < 1) return new JB_ZJ(jb1, zj1);
                return JBZJ2;
            }
        }

        /// <summary>
        /// ストリームに情報を書き込みます。
        /// </summary>
        /// <param name="f">ファイルストリーム</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(IWriteObject f)
        {
            // Read takes the fields back in this order: jb1, zj1, jb2, zj2, then four bytes for
            // JJ. Changing the order here or there breaks files written by the other.
            jb1.Write(f);
            zj1.Write(f);
            jb2.Write(f);
            zj2.Write(f);
            f.WriteInt32(JJ);
        }

        /// <summary>
        /// ストリームから情報をJB_2ZJ_JJ形式で読み込みます。
        /// </summary>
        /// <param name="f">ファイルストリーム</param>
        /// <returns>読み込んだJB_2ZJ_JJ構造体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JB_2ZJ_JJ Read(IReadObject f)
        {
            JB jb = f.ReadObject<JB>();
            ZJ z = f.ReadObject<ZJ>();
            JB jb2 = f.ReadObject<JB>();
            ZJ z2 = f.ReadObject<ZJ>();
            int i = f.ReadInt32();
            return new JB_2ZJ_JJ(jb, z, jb2, z2, i);
        }

        /// <summary>
        /// 出力形式のみを取得します。
        /// </summary>
        public JB_2ZJ JB2ZJ
        { [MethodImpl(MethodImplOptions.NoInlining)] get { return new JB_2ZJ(jb1, zj1, jb2, zj2); } }

        /// <summary>C16@200, 011's default wall bars (the names carry the value).</summary>
        public static readonly JB_2ZJ_JJ C16PX200 = new JB_2ZJ_JJ(3, 16, 200);
        public static readonly JB_2ZJ_JJ C16ZX200 = new JB_2ZJ_JJ(3, 16, 200);
        /// <summary>B16@200, 014's default pit opening bars (the name carries grade B and diameter 16; spacing as C16PX200).</summary>
        public static readonly JB_2ZJ_JJ HB16 = new JB_2ZJ_JJ(2, 16, 200);
        /// <summary>B4@200, 014's default slab top-bar spec (PinBanJinControl.GSpec; grade B and diameter 4 off the name, spacing as C16PX200).</summary>
        public static readonly JB_2ZJ_JJ B4 = new JB_2ZJ_JJ(2, 4, 200);
        /// <summary>A8/10@200, 014's default slab spec (FloorComputeSetting2.JJB): two lanes of grade A (Φ), the help texts' "8/10@200".</summary>
        public static readonly JB_2ZJ_JJ ΦΦ = new JB_2ZJ_JJ(1, 8, 1, 10, 200);

        public static explicit operator JB_2ZJ(JB_2ZJ_JJ v) { return v.JB2ZJ; }
        public static bool operator ==(JB_2ZJ_JJ a, JB_2ZJ_JJ b) { return a.jb1 == b.jb1 && a.zj1 == b.zj1 && a.jb2 == b.jb2 && a.zj2 == b.zj2 && a.JJ == b.JJ; }
        public static bool operator !=(JB_2ZJ_JJ a, JB_2ZJ_JJ b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is JB_2ZJ_JJ && this == (JB_2ZJ_JJ)obj; }
        public override int GetHashCode() { return (zj1.GetHashCode() * 397 ^ zj2.GetHashCode()) * 397 ^ JJ; }
    }

    /// <summary>
    /// JB_ZJ_JJ構造体を定義します。
    /// </summary>
    public struct JB_ZJ_JJ : IFileObject
    {
        // Rebuilt from the callers (groups JB, ZJ, JJ read below; "C12@150", "C10@200" in 014): the original pattern
        // (SumataPrint.RegJB_ZJ_JJ) is not in the repo.
        const string Reg = "(?<JB>" + Grand.JB.Exp + ")(?<ZJ>" + Grand.ZJ.Exp + ")[@,](?<JJ>\\d+)";
        /// <summary>
        /// JBデータを格納します。
        /// </summary>
        JB jb;
        /// <summary>
        /// ZJデータを格納します。
        /// </summary>
        ZJ zj;
        /// <summary>
        /// JJ番号(ユニットデータベースの番号です)
        /// </summary>
        public int JJ;

        /// <summary>
        /// JBデータとZJデータを指定して新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="j1">JBデータ</param>
        /// <param name="z1">ZJデータ</param>
        /// <param name="jj">JJ番号(ユニットデータベースの番号です)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JB_ZJ_JJ(JB j1, ZJ z1, int jj)
        {
            jb = j1;
            zj = z1;
            JJ = jj;
        }

        /// <summary>
        /// 文字列を指定して新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="v">文字列</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JB_ZJ_JJ(string v)
        {
            // These defaults stay when the text is null, empty or does not match. With zj and JJ
            // at zero, isMethod is false and ToString gives "".
            jb = (JB)1;
            zj = (ZJ)0;
            JJ = 0;
            if (string.IsNullOrEmpty(v)) return;

            string s = Reg;
            if (System.Text.RegularExpressions.Regex.IsMatch(v, s))
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(v, s);
                jb = (JB)m.Groups["JB"].Value;
                zj = SpecMatch.Float(m.Groups["ZJ"]);
                JJ = SpecMatch.Int(m.Groups["JJ"]);
            }
        }

        /// <summary>
        /// 指定された文字列から抽出を行います。抽出出来ない場合は null を返します。
        /// </summary>
        /// <param name="v">文字列</param>
        /// <param name="del">抽出出来る場合は抽出を行った部分を削除し、文字列に参照を戻すフラグ</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JB_ZJ_JJ? Extract(ref string v, bool del = false)
        {
            if (string.IsNullOrEmpty(v)) return null;

            string s = Reg;
            if (System.Text.RegularExpressions.Regex.IsMatch(v, s))
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(v, s);
                var vec = new JB_ZJ_JJ();
                vec.jb = (JB)m.Groups["JB"].Value;
                vec.zj = SpecMatch.Float(m.Groups["ZJ"]);
                vec.JJ = SpecMatch.Int(m.Groups["JJ"]);
                // Only the first match is removed, the same one parsed above.
                if (del) v = new System.Text.RegularExpressions.Regex(s).Replace(v, "", 1);
                return vec;
            }
            return null;
        }

        /// <summary>
        /// 指定された文字列がJB_ZJ_JJの形式にマッチするか検査します。
        /// </summary>
        /// <param name="v">文字列</param>
        /// <returns>形式があえばtrue、合わなければflase</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isJB_ZJ_JJ(string v)
        {
            if (string.IsNullOrEmpty(v)) return false;
            string s = Reg;
            return System.Text.RegularExpressions.Regex.IsMatch(v, s);
        }

        /// <summary>
        /// アセンブリ語に変換に変換します。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Prints nothing unless both zj and JJ are nonzero. Otherwise it gives the lane, the
            // amount, "@" and JJ ("C12@150"), the form Reg reads back.
            if (!isMethod) return "";
            string s = jb.ToString() + zj.ToString() + "@" + JJ.ToString();
            return s;
        }

        public string RepString { [MethodImpl(MethodImplOptions.NoInlining)] get
        {
            if (!isMethod) return "";
            string s = jb.RepString + zj.ToString() + "@" + JJ.ToString();
            return s;
        } }

        /// <summary>
        /// 文字列からこの構造体に暗黙的に変換します。
        /// </summary>
        /// <param name="v">文字列</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator JB_ZJ_JJ(string v)
        {
            return new JB_ZJ_JJ(v);
        }

        /// <summary>The spec in the text (as ConfigKeeper reads a stored value back); an empty spec when there is none.</summary>
        public static JB_ZJ_JJ Parse(string text) { return text; }

        /// <summary>
        /// JBとZJ変数を返します。
        /// </summary>
        public JB_ZJ JBZJ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new JB_ZJ(jb, zj);
            }
        }

        /// <summary>
        /// このJB_ZJ_JJ構造体に格納されているJBデータを取得または設定します。
        /// </summary>
        public JB JB { [MethodImpl(MethodImplOptions.NoInlining)] get { return jb; } [MethodImpl(MethodImplOptions.NoInlining)] set { jb = value; } }
        /// <summary>
        /// このJB_ZJ_JJ構造体に格納されているZJデータを取得または設定します。
        /// </summary>
        public ZJ ZJ { [MethodImpl(MethodImplOptions.NoInlining)] get { return zj; } [MethodImpl(MethodImplOptions.NoInlining)] set { zj = value; } }

        /// <summary>
        /// ZJとJJ番号が0以外かどうかを検査します。
        /// この構造体が正常なデータを格納しているか確認することが出来ます。
        /// </summary>
        public bool isMethod { [MethodImpl(MethodImplOptions.NoInlining)] get { if (zj == 0 || JJ == 0) return false; return true; } }

        /// <summary>
        /// ストリームに情報を書き込みます。
        /// </summary>
        /// <param name="f">ファイルストリーム</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(IWriteObject f)
        {
            // Read expects jb, zj, then JJ, so this order must stay.
            jb.Write(f);
            zj.Write(f);
            f.WriteInt32(JJ);
        }

        /// <summary>
        /// ストリームから情報をJB_ZJ_JJ形式で読み込みます。
        /// </summary>
        /// <param name="f">ファイルストリーム</param>
        /// <returns>読み込んだJB_ZJ_JJ構造体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JB_ZJ_JJ Read(IReadObject f)
        {
            JB jb = f.ReadObject<JB>();
            ZJ z = f.ReadObject<ZJ>();
            int i = f.ReadInt32();
            return new JB_ZJ_JJ(jb, z, i);
        }

        void IFileObject.Write(IWriteObject f) { Write(f); }
        void IFileObject.Read(IReadObject f) { this = Read(f); }

        /// <summary>C8@200 and C10@200, 011's preset wall tie bars (the names carry the diameter; grade C at 200 as JB.JZJJ).</summary>
        public static readonly JB_ZJ_JJ S8 = new JB_ZJ_JJ(3, 8, 200);
        public static readonly JB_ZJ_JJ S10 = new JB_ZJ_JJ(3, 10, 200);

        public static explicit operator JB_ZJ(JB_ZJ_JJ v) { return v.JBZJ; }
        public static explicit operator JB_2ZJ_JJ(JB_ZJ_JJ v) { return new JB_2ZJ_JJ(v.jb, v.zj, v.JJ); }
        public static bool operator ==(JB_ZJ_JJ a, JB_ZJ_JJ b) { return a.jb == b.jb && a.zj == b.zj && a.JJ == b.JJ; }
        public static bool operator !=(JB_ZJ_JJ a, JB_ZJ_JJ b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is JB_ZJ_JJ && this == (JB_ZJ_JJ)obj; }
        public override int GetHashCode() { return zj.GetHashCode() * 397 ^ JJ; }
    }
}
