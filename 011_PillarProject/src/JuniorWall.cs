/*
 * Models a wall member that carries horizontal, vertical, tie and inserted-bar reinforcement, and
 * keeps these in step with one multi-row annotation string. The geometry constructor builds the
 * first annotation from the wall points, mSteels and Shape with GetAllString, then parses it back
 * through DealString, which sends each marked row to SetGridData or SetSteelString to fill mHors
 * and mVerts. Edits typed into the annotation come through ReceiveInput, which parses them and
 * rebuilds the text with ReSetAllString. Draw, the grip methods and file I/O place and persist the
 * text, and ToTable turns the parsed lists into merged OutPutSteel rows.
 */
namespace PillarProject {
  using eTx3cVImML9DIa6P9h;
  using Grand;
  using PillarOper;
  using Snow;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Text;
  using System.Text.RegularExpressions;
  internal class JuniorWall : WallStickBase {
    /// <summary>
    /// Anchor of the annotation block; set by the geometry constructor, moved by grip id 0, and
    /// stored in the file.
    /// </summary>
    internal Grand.Point2d mTextPoint;
    /// <summary>
    /// mHorCount and mVertCount are only written and read by the file methods here.
    /// </summary>
    internal int mHorCount;
    internal int mVertCount;
    /// <summary>
    /// Entries parsed from the horizontal row (tp 1); mVerts takes tp 2 entries from both the
    /// vertical and the inserted-bar rows, so whichever of those rows is parsed last decides its
    /// content.
    /// </summary>
    internal List<SLJB> mHors;
    internal List<SLJB> mVerts;
    internal int mLaGouCount;
    internal int mChaJinCount;
    internal string mVertSteelAppear;
    internal string mHorSteelAppear;
    internal string mLaGouAppear;
    internal string mChaJinAppear;
    /// <summary>
    /// Full annotation text; DealString treats each '\n'-terminated segment after a marker
    /// character as one row.
    /// </summary>
    string mAllString;
    /// <summary>
    /// Number of recognised rows; Draw uses it to centre the text and to offset the name.
    /// </summary>
    int mTextRows;
    /// <summary>
    /// Draw requires elements 0 and 1 to be non-null, and GetHorSteels reads element 1 once mHors
    /// has two or more entries.
    /// </summary>
    WallIronSteel[] mSteels;
    /// <summary>
    /// Direction of the first wall segment, mPts[0] to mPts[1]; at least two points are needed.
    /// </summary>
    internal Vector2d Normal {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        return (this.mPts [1].mPoint.Point() - this.mPts [0].mPoint.Point()).Normal();  
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public JuniorWall() {
      this.mHors = new List<SLJB>();
      this.mVerts = new List<SLJB>();
      this.mVertSteelAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(6944);
      this.mHorSteelAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(6956);
      this.mLaGouAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(6968);
      this.mChaJinAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(6978);
      this.mAllString = "";
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal JuniorWall(IList<WallPoint> pts, string name, string xinghao, PillarFloor floor, WallShapeData sp, int stLevel, int edLevel, WallIronSteel[] steels): base(pts, name, xinghao, floor, sp, stLevel, edLevel) {
      this.mHors = new List<SLJB>();
      this.mVerts = new List<SLJB>();
      this.mVertSteelAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(6988);
      this.mHorSteelAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7000);
      this.mLaGouAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7012);
      this.mChaJinAppear = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7022);
      this.mAllString = "";
      // Projection of the first-to-last point vector on the first segment's direction, e.g. points
      // (0,0) and (3000,0) with direction (1,0) give 3000.
      double _l = Math.Abs((this.mPts [this.mPts.Length - 1].mPoint.Point() - this.mPts [0].mPoint.Point()) * this.Normal);
      this.mSteels = steels;
      this.mLaGouAppear = Shape.LaGou;
      this.mChaJinAppear = Shape.ChaJin;
      this.mVertSteelAppear = Shape.VertAppear;
      // The horizontal appearance is the projected length minus 100, truncated; the 0.01 keeps a
      // value like 2999.995 from dropping to 2899, so it gives "2900" like 3000 does.
      this.mHorSteelAppear = ((int)(_l - 100 + 0.01)).ToString();
      this.mLaGouCount = this.CalCulateLaGouCount(Shape.LaGou);
      // mSteels[0] must be non-null here; GetAllString counts its rows into mTextRows, but
      // DealString on the next line resets and recounts them from the text.
      this.mAllString = this.GetAllString(ref this.mTextRows);
      // Parsing the text just built fills mHors and mVerts and may replace the appearance fields
      // and Shape.LaGou.
      this.DealString(this.mAllString);
      // Half the projected length along the direction, then 0.6 × Width sideways along the rotated
      // Reading() direction.
      this.mTextPoint = this.mPts [0].mPoint.Point() + this.Normal * _l * 0.5 + this.Normal.Reading().Rotate90() * 0.6 * this.Width;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    int CalCulateLaGouCount(string str) {
      Regex _rx = new Regex(etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7032));
      if (_rx.IsMatch(str)) {
        string _strX = _rx.Match(str).Groups [etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7082)].Value;
        string _strY = _rx.Match(str).Groups [etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7088)].Value;
        int _x = int.Parse(_strX);
        int _y = int.Parse(_strY);
        if (str.Contains('x') || str.Contains('X')) {
          return CountLaGou(_x, _y, 1);
        }
        return CountLaGou(_x, _y, 2);
      }
      return 0;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    int CountLaGou(int heng, int shu, int tp) {
      int count = 0;
      for (int i = 0; i < this.mPts.Length - 1; i++) {
        if (this.mPts [i].mNextTp == 2) {
          double _l = (this.mPts [i].mPoint.Point() - this.mPts [i + 1].mPoint.Point()).Length();
          double _h = this.Height;
          int _h0 = (int)(_h / heng) + 1;
          int _l0 = (int)(_l / shu) + 1;
          if (tp == 1) {
            count += (_h0 - 2) * (_l0 - 2);
          } else if (tp == 2) {
            count += (_h0 - 2) * (_l0 - 2) + (_h0 - 1) * (_l0 - 1);
          }
        }
      }
      return count;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Draw(Geometry g) {
      base.Draw(g);
      // Steel bars are drawn in red only when the array exists and its first two elements are set.
      if (this.mSteels != null && this.mSteels [0] != null && this.mSteels [1] != null) {
        g.SetColor(Color.Red);
        for (int i = 0; i < this.mSteels.Length; i++) {
          this.mSteels [i].Draw(g, 1);
        }
      }
      Vector2d normal = this.Normal.Reading();
      // One text row is 150 units along the rotated reading direction.
      Vector2d w = normal.Rotate90() * 150;
      double ang = normal.Angle();
      // Shifts by half the rows so the block is centred, e.g. 4 rows give 2 × 150 = 300.
      Point2d strPoint = this.mTextPoint + w * (this.mTextRows / 2.0);
      // The ids 0 and 1 passed to EditText match the ids ReceiveInput handles for the annotation
      // and for the name.
      g.EditText(0);
      g.DrawMString(this.mAllString, strPoint.To3d(), this.mTextHeight, ang, 0.7, 5);
      // The name sits a full block away from the anchor and is drawn at twice the text height.
      Point2d namePoint = this.mTextPoint + w * this.mTextRows;
      g.EditText(1);
      g.DrawString(this.mName, namePoint.To3d(), this.mTextHeight * 2, ang, 0.7, 1);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool ReceiveInput(string txt, object data) {
      if (data is int) {
        int id = (int)data;
        if (id == 0) {
          // Parsing must run first so the rebuilt text reflects the new lists and Shape.LaGou.
          this.DealString(txt);
          this.ReSetAllString();
        } else if (id == 1) {
          this.mName = txt;
        }
      }
      return true;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void GetGripPoints(List<Grip> grips) {
      base.GetGripPoints(grips);
      // MoveGripPoints casts every grip's Data to int, so the grips added by the base must carry
      // int data as well.
      grips.Add(new Grip(this.mTextPoint, 0));
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void MoveGripPoints(Grip g, Vector3d offset) {
      base.MoveGripPoints(g, offset);
      int id = (int)g.Data;
      if (id == 0) {
        this.mTextPoint += offset;
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void WriteFiele(Snow.SnowFile f) {
      base.WriteFiele(f);
      f.WriteByte((byte)0);
      f.WritePoint2d(this.mTextPoint);
      f.WriteInt32(this.mHorCount);
      f.WriteInt32(this.mVertCount);
      f.WriteInt32(this.mLaGouCount);
      f.WriteText(this.mAllString, Encoding.UTF8);
      // Flag -1 means no steel array follows; 1 is followed by the length and each element.
      int slen = this.mSteels == null ? -1 : 1;
      f.WriteInt32(slen);
      if (slen == 1) {
        f.WriteInt32(this.mSteels.Length);
        for (int i = 0; i < this.mSteels.Length; i++) {
          this.mSteels [i].WriteFile(f);
        }
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ReadFiele(Snow.SnowFile f) {
      base.ReadFiele(f);
      f.ReadByte();
      this.mTextPoint = f.ReadPoint2d();
      this.mHorCount = f.ReadInt32();
      this.mVertCount = f.ReadInt32();
      this.mLaGouCount = f.ReadInt32();
      this.mAllString = f.ReadText(Encoding.UTF8);
      this.DealString(this.mAllString);
      int slen = f.ReadInt32();
      if (slen == 1) {
        int len = f.ReadInt32();
        this.mSteels = new WallIronSteel[len];
        for (int i = 0; i < len; i++) {
          this.mSteels [i] = new WallIronSteel();
          this.mSteels [i].ReadFile(f);
        }
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void SetGridData(string str, int tp) {
      List<int> dbs = new List<int>();
      List<JB_2ZJ_JJ> jbs = new List<JB_2ZJ_JJ>();
      int i = 0;
      while (i < str.Length) {
        string pstr = "";
        for (; i < str.Length && char.IsDigit(str[i]); i++) {
          pstr += str[i];
        }
        if (pstr != "") {
          // str is cut to the text after the digits and i restarts at 0, because Extract takes str
          // by ref and the scan resumes on what it leaves.
          str = str.Substring(i);
          i = 0;
          JB_2ZJ_JJ? jb = JB_2ZJ_JJ.Extract(ref str, true);
          if (jb.HasValue) {
            dbs.Add(int.Parse(pstr));
            jbs.Add(jb.Value);
          }
          continue;
        }
        i++;
      }
      if (tp == 1) {
        this.mHors.Clear();
      } else if (tp == 2) {
        this.mVerts.Clear();
      }
      for (int j = 0; j < dbs.Count; j++) {
        SLJB x = new SLJB(jbs [j], dbs [j]);
        if (tp == 1) {
          this.mHors.Add(x);
        } else if (tp == 2) {
          this.mVerts.Add(x);
        }
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void ReSetAllString() {
      // Rebuilds the annotation from the parsed lists, in the same row order as GetAllString:
      // horizontal, vertical, inserted-bar, tie.
      string hor = "";
      // An empty list leaves the row body empty; any count above 1 reads both [0] and [1]. The
      // first, second and later entries each get their own separator.
      if (this.mHors.Count == 1) {
        hor = this.mHors[0].ToString();
      } else if (this.mHors.Count > 1) {
        hor = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7094) + this.mHors[0].ToString();
        hor += etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7100) + this.mHors[1].ToString();
        for (int i = 2; i < this.mHors.Count; i++) {
          hor += etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7106) + this.mHors[i].ToString();
        }
      }
      hor = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7112) + this.mHorSteelAppear + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7122) + hor + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7128);
      string vert = "";
      if (this.mVerts.Count == 1) {
        vert = this.mVerts[0].ToString();
      } else if (this.mVerts.Count > 1) {
        vert = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7134) + this.mVerts[0].ToString();
        vert += etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7140) + this.mVerts[1].ToString();
        for (int i = 2; i < this.mVerts.Count; i++) {
          vert += etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7146) + this.mVerts[i].ToString();
        }
      }
      vert = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7152) + this.mVertSteelAppear + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7162)
        + vert + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7168);
      string lagou = "";
      // The tie row uses mLaGouCount with Shape.LaGou, which DealString refreshes, rather than
      // mLaGouAppear.
      lagou = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7174) + this.mLaGouCount + Shape.LaGou + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7184);
      string chajin = "";
      // The inserted-bar row appears only with a non-empty appearance and repeats the mVerts
      // entries, since it shares that list with the vertical row.
      if (this.mChaJinAppear != "") {
        if (this.mVerts.Count == 1) {
          chajin = this.mVerts[0].ToString();
        } else if (this.mVerts.Count > 1) {
          chajin = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7190) + this.mVerts[0].ToString();
          chajin += etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7196) + this.mVerts[1].ToString();
          for (int i = 2; i < this.mVerts.Count; i++) {
            chajin += etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7202) + this.mVerts[i].ToString();
          }
        }
        chajin = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7208) + this.mChaJinAppear + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7218)
          + chajin + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7224);
      }
      this.mAllString = (hor + vert + chajin + lagou).Trim();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void DealString(string str) {
      this.mTextRows = 0;
      for (int i = 0; i < str.Length; i++) {
        // Marker opening the horizontal row: its first token becomes the horizontal appearance and
        // the rest fills mHors.
        if (str[i] == 27700) {
          string[] v = this.DealString(str, ref i);
          this.mHorSteelAppear = v [0];
          this.SetGridData(v [1], 1);
          this.mTextRows++;
        } else if (str[i] == 31435) {
          string[] v = this.DealString(str, ref i);
          this.mVertSteelAppear = v [0];
          this.SetGridData(v [1], 2);
          this.mTextRows++;
        } else if (str[i] == 25289) {
          string[] itor = this.DealStringLaGou(str, ref i);
          string s = "";
          this.SetSteelString(itor, ref this.mLaGouAppear, ref this.mLaGouCount, ref s, true);
          if (s != null) {
            Shape.LaGou = s;
          }
          this.mTextRows++;
        } else if (str[i] == 25554) {
          // Inserted-bar row: fills mVerts too, replacing what an earlier vertical row put there.
          string[] v = this.DealString(str, ref i);
          this.mChaJinAppear = v [0];
          this.SetGridData(v [1], 2);
          this.mTextRows++;
        }
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void SetSteelString(string[] hStr, ref string appear, ref int count, ref string jb, bool lagou) {
      if (lagou) {
        if (hStr != null) {
          this.GetJBZJ(hStr [1], ref count, ref jb, lagou);
          count = (int)Text.Val(hStr [0]);
        } else {
          count = 0;
        }
        return;
      }
      if (hStr != null) {
        appear = hStr [0];
        this.GetJBZJ(hStr [1], ref count, ref jb, lagou);
      } else {
        count = 0;
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    double GetVertLength() {
      double _l = 0;
      for (int i = 0; i < this.mPts.Length - 1; i++) {
        if (this.mPts [i].mNextTp == 2) {
          _l += (this.mPts [i].mPoint.Point() - this.mPts [i + 1].mPoint.Point()).Length();
        }
      }
      return _l;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    string GetAllString(ref int count) {
      string hor = "";
      string vert = "";
      string lagou = "";
      string chajin = "";
      hor = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7230) + this.mHorSteelAppear + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7240) + Shape.GetString(this.mSteels[0].Length, 1) + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7246);
      count++;
      double len = this.GetVertLength();
      vert = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7252) + this.mVertSteelAppear + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7262) + Shape.GetString(len, 2) + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7268);
      count++;
      lagou = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7274) + this.mLaGouCount + this.mLaGouAppear + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7284);
      count++;
      if (this.mChaJinAppear != "") {
        chajin = etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7290) + this.mChaJinAppear + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7300) + Shape.GetString(len, 2) + etN7ru9NaY2PIZ7XEE.ejmAsiCMZ(7306);
        count++;
      }
      return (hor + vert + chajin + lagou).Trim();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    string[] DealStringLaGou(string str, ref int i) {
      string[] strs = new string[2];
      while (i < str.Length) {
        if (str[i] == ':' || char.IsSeparator(str[i]) || str[i] == ' ') {
          string s1 = "";
          i++;
          while (i < str.Length && char.IsDigit(str[i])) {
            s1 += str[i];
            i++;
          }
          strs [0] = s1;
          string s = "";
          while (i < str.Length) {
            s += str[i];
            if (str[i] == '\n') {
              break;
            }
            i++;
          }
          strs [1] = s;
          return strs;
        }
        i++;
      }
      return null;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    string[] DealString(string str, ref int i) {
      string[] strs = new string[2];
      while (i < str.Length) {
        if (str[i] == ':' || char.IsSeparator(str[i]) || str[i] == ' ') {
          string s1 = "";
          i++;
          while (i < str.Length) {
            if (char.IsSeparator(str[i]) || str[i] == '-' || str[i] == ' ') {
              break;
            }
            s1 += str[i];
            i++;
          }
          strs [0] = s1;
          i++;
          string s = "";
          while (i < str.Length) {
            s += str[i];
            if (str[i] == '\n') {
              break;
            }
            i++;
          }
          strs [1] = s;
          return strs;
        }
        i++;
      }
      return null;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    bool GetJBZJ(string str, ref int count, ref string jb, bool lagou) {
      if (str == "") return false;
      int i = 0;
      string counts = "";
      while (char.IsDigit(str[i])) {
        counts += str[i];
        i++;
      }
      count = (int)Text.Val(counts);
      if (!lagou) {
        string s = JB.Replace(str.Substring(i), true);
        JB_2ZJ_JJ? jb1 = JB_2ZJ_JJ.Extract(ref s, false);
        if (jb1.HasValue) {
          jb = string.Concat(jb1.Value);
        }
        if (!jb1.HasValue || count == 0) return false;
      } else {
        jb = JB.Replace(str.Substring(i), true);
      }
      return true;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override void ToTable(BookOutput book) {
      book.Name = this.mName;
      List<OutPutSteel> hors = this.GetHorSteels();
      for (int i = 0; i < hors.Count; i++) {
        hors [i].ToTable(book);
      }
      List<OutPutSteel> vert = this.GetVertSteels(true);
      for (int i = 0; i < vert.Count; i++) {
        vert [i].ToTable(book);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    List<OutPutSteel> GetHorSteels() {
      List<OutPutSteel> os = new List<OutPutSteel>();
      if (this.mHors.Count == 1) {
        OutPutSteel o = new OutPutSteel(this.mSteels[0], this.mHors[0].mJB.JBZJ1, this.mHors[0].mCount * 2);
        os.Add(o);
      } else if (this.mHors.Count > 1) {
        OutPutSteel os1 = new OutPutSteel(this.mSteels[0], this.mHors[0].mJB.JBZJ1, this.mHors[0].mCount);
        OutPutSteel os2 = new OutPutSteel(this.mSteels[1], this.mHors[1].mJB.JBZJ1, this.mHors[1].mCount);
        os.Add(os1);
        os.Add(os2);
        for (int i = 2; i < this.mHors.Count; i++) {
          OutPutSteel os3 = new OutPutSteel(this.mSteels[0], this.mHors[i].mJB.JBZJ1, this.mHors[i].mCount);
          os.Add(os3);
        }
      }
      // Merges equal rows into the first occurrence and drops the zeroed ones, e.g. counts 10, 12,
      // 10 with the first and third equal become 20 and 12.
      for (int i = 0; i < os.Count; i++) {
        if (os[i].mCount != 0) {
          for (int j = i + 1; j < os.Count; j++) {
            if (os[j].mCount != 0 && os[i].IsEqual(os[j])) {
              os[i].mCount += os[j].mCount;
              os[j].mCount = 0;
            }
          }
        }
      }
      os = os.Where(p => p.mCount != 0).ToList();
      return os;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    List<OutPutSteel> GetVertSteels(bool fJie) {
      List<OutPutSteel> os = new List<OutPutSteel>();
      if (this.mVerts.Count == 1) {
        OutPutSteel o = new OutPutSteel(this.mVertSteelAppear, this.mVerts[0].mJB.JBZJ1, this.mVerts[0].mCount*2, fJie);
        os.Add(o);
      } else if (this.mVerts.Count > 1) {
        OutPutSteel os1 = new OutPutSteel(this.mVertSteelAppear, this.mVerts[0].mJB.JBZJ1, this.mVerts[0].mCount, fJie);
        OutPutSteel os2 = new OutPutSteel(this.mVertSteelAppear, this.mVerts[1].mJB.JBZJ1, this.mVerts[1].mCount, fJie);
        os.Add(os1);
        os.Add(os2);
        for (int i = 2; i < this.mVerts.Count; i++) {
          OutPutSteel os3 = new OutPutSteel(this.mVertSteelAppear, this.mVerts[i].mJB.JBZJ1, this.mVerts[i].mCount, fJie);
          os.Add(os3);
        }
      }
      for (int i = 0; i < os.Count; i++) {
        if (os[i].mCount != 0) {
          for (int j = i + 1; j < os.Count; j++) {
            if (os[j].mCount != 0 && os[i].IsEqual(os[j])) {
              os[i].mCount += os[j].mCount;
              os[j].mCount = 0;
            }
          }
        }
      }
      os = os.Where(p => p.mCount != 0).ToList();
      return os;
    }
    /// <summary>
    /// Holds a bar's length, hook lengths and end types parsed from a '+'-separated description; an
    /// end type stays -1 unless set.
    /// </summary>
    class VertJin {
      internal int mLength;
      internal int mTopGou;
      internal int mBotGou;
      internal int mTopType;
      internal int mBotType;
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal VertJin(string str, bool fJ) {
        this.mTopType = -1;
        this.mBotType = -1;
        this.SetJin(str, fJ);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal int GetDuanBu(char c) {
        if (c == 's' || c == 'S') {
          return -2;
        } else if (c == 't' || c == 'T') {
          return 2;
        }
        return -1;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal void SetJin(string str, bool fJie) {
        // One part is the length only. For "a+b" with fJie, a is the length and b the top hook;
        // without it, a is the bottom hook and b the length. Three parts read bottom, length, top
        // with fJie and the reverse without it.
        string[] ss = str.Split('+');
        if (ss.Length == 1) {
          this.mLength = (int)Text.Val(str);
        } else if (ss.Length == 2) {
          // The last character of the second part sets the end type, the bottom one with fJie and
          // the top one without.
          char const1 = ss[1][ss[1].Length-1];
          if (fJie) {
            this.mLength = (int)Text.Val(ss [0]);
            this.mTopGou = (int)Text.Val(ss [1]);
            this.mBotType = this.GetDuanBu(const1);
          } else {
            this.mLength = (int)Text.Val(ss [1]);
            this.mBotGou = (int)Text.Val(ss [0]);
            this.mTopType = this.GetDuanBu(const1);
          }
        } else if (ss.Length == 3) {
          if (fJie) {
            this.mBotGou = (int)Text.Val(ss [0]);
            this.mLength = (int)Text.Val(ss [1]);
            this.mTopGou = (int)Text.Val(ss [2]);
          } else {
            this.mBotGou = (int)Text.Val(ss [2]);
            this.mLength = (int)Text.Val(ss [1]);
            this.mTopGou = (int)Text.Val(ss [0]);
          }
        }
      }
    }
  }
}
