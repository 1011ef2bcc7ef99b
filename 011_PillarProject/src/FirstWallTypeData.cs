/*
 * Holds one wall type's reinforcement data, draws it with a text annotation, and exports its steel
 * to a table. The full constructor takes a WallListData, the wall outline points and the
 * horizontal steels, places the annotation and derives the counts from the outline and the spacing
 * values. Draw caches the annotation in _AllString. ReceiveInput clears that cache and parses
 * edited text back into the fields through DealString, DealStringSingle, DealStringLaGou and
 * SetSteelData. WriteFiele and ReadFiele serialize the fields in one fixed order, and ToTable
 * exports merged horizontal and vertical steel entries.
 */
using System;
using System.Collections.Generic;
using Snow;
using Grand;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing.Design;
using System.ComponentModel;

namespace PillarProject
{
    class FirstWallTypeData:WallTypeBase
    {

        internal WallListData mData;
        internal string mTypeName;
        string mHorSteelAppear;
        string mVertSteelAppear;
        string mChaSteelAppear;
        int mHorCount;
        int mVertCount;
        int mChaCount;
        int mLaGouCount;

        /// <summary>
        /// Wall outline points; segments whose start point has mNextTp == 2 are the ones summed by
        /// CountLaGou and GetVertLength.
        /// </summary>
        internal WallPoint[] mPoints;
        /// <summary>
        /// Drawn in red by Draw; GetHorSteels reads the first two entries, so export needs at least
        /// two.
        /// </summary>
        internal WallIronSteel[] mHorSteels;

        internal Point2d mTextPoint;

        public FirstWallTypeData()
        {
            mData = new WallListData();
            mTypeName = "";
            mHorSteelAppear = "h6@100";
            mVertSteelAppear = "h8@100";
            mChaSteelAppear = "h8@200";
            mHorCount = 10;
            mVertCount = 10;
            mChaCount = 10;
            mLaGouCount = 20;
            _AllString = "";
        }

        /// <summary>
        /// Needs at least three points, because the text anchor uses points 1 and 2 and Normal uses
        /// points 0 and 1.
        /// </summary>
        internal FirstWallTypeData(WallListData data, string bianhao,PillarFloor floor,List<WallPoint> pts, WallIronSteel[] steels )
        {
            mData = new WallListData();
            mTypeName = "";
            mHorSteelAppear = "h6@100";
            mVertSteelAppear = "h8@100";
            mChaSteelAppear = "h8@200";
            mHorCount = 10;
            mVertCount = 10;
            mChaCount = 10;
            mLaGouCount = 20;
            _AllString = "";
            // The defaults set above are replaced here by the passed data and its name.
            mData = data;
            mTypeName = data.Name;
            mBianHao = bianhao;
            mFloor = floor;
            mPoints = pts.ToArray();
            mHorSteels = steels;
            // The annotation anchor starts at the midpoint of segment 1–2 and is then pushed half
            // the wall width along the rotated reading normal.
            mTextPoint = new SegmentLine2d(mPoints[1].mPoint.Point(), mPoints[2].mPoint.Point()).MidPoint;
            Vector2d normal = this.Normal.Reading();
            Vector2d normal2 = normal.Rotate90();
            mTextPoint += normal2 * 0.5 * Width;
            // Must run after mPoints is assigned, because CountLaGou walks the outline.
            mLaGouCount = CalCulateLaGouCount(LaGouString);
            mHorCount = GetSteelCount(1);  //数量重画
            mVertCount = GetSteelCount(2);
        }

        /// <summary>
        /// Finds the first "digits, separator, digits" pair, e.g. "600x600" gives 600 and 600. An x
        /// or X anywhere in the string selects mode 1, otherwise '*' gives mode 2. A string with no
        /// such pair yields 0.
        /// </summary>
        int CalCulateLaGouCount(string str)
        {
            Regex r= new Regex("(\\d+)[xX*](\\d+)");
            if (r.IsMatch(str))
            {
                string s1 = r.Match(str).Groups[1].Value;
                string s2 = r.Match(str).Groups[2].Value;
                int h=int.Parse(s1);
                int v=int.Parse(s2);
                if (str.Contains('x') || str.Contains('X'))
                {
                    return CountLaGou(h, v, 1);
                }
                else
                    return CountLaGou(h, v, 2);
            }
            return 0;
        }
        /// <summary>
        /// For each counted segment, rows = Height/heng + 1 and columns = length/shu + 1,
        /// truncated. Example: Height 3000, heng 600 gives 6 rows, and length 2400, shu 600 gives 5
        /// columns. Mode 1 counts the inner grid, (6-2)*(5-2) = 12. Mode 2 adds the offset grid, 12
        /// + 5*4 = 32.
        /// </summary>
        int CountLaGou(int heng,int shu,int tp)
        {
            int count=0;
            for(int i=0;i<mPoints.Length-1;i++)
            {
                if (mPoints[i].mNextTp == 2)
                {
                    double length=(mPoints[i].mPoint.Point()-mPoints[i+1].mPoint.Point()).Length();
                    double width=Height;
                    int hang=(int)(width/heng) + 1;
                    int shuzu = (int)(length / shu) + 1;
                    if (tp == 1)
                    {
                        count+=(hang-2)*(shuzu-2);
                    }
                    else if (tp == 2)
                    {
                        count+=(hang-2)*(shuzu-2)+(hang-1)*(shuzu-1);
                    }
                }
            }
            return count;
        }
        double GetVertLength()
        {
            double len=0;
            for (int i = 0; i < mPoints.Length - 1; i++)
            {
                if (mPoints[i].mNextTp == 2)
                {
                    len+=(mPoints[i].mPoint.Point()-mPoints[i+1].mPoint.Point()).Length();
                }
            }
            return len;
        }
        /// <summary>
        /// tp 1 means horizontal and tp 2 vertical; this numbering differs from SetSteelData.
        /// Example: Height 3000 with horizontal spacing 200 gives 15. Any other tp gives 0.
        /// </summary>
        int GetSteelCount(int tp)
        {
            if (tp == 1)
            {
                double width = this.Height;
                return (int) (width / mData.mHor.JJ);
            }
            if (tp == 2)
            {
                double len = this.GetVertLength();
                return (int)(len / mData.mVert.JJ);
            }
            return 0;
        }

        internal Vector2d Normal
        {
            get
            {
                // Derived from the first outline segment only, so it needs at least two points.
                return (mPoints[1].mPoint.Point() - mPoints[0].mPoint.Point()).Normal();
            }
        }

        #region 参数--------------------------------------

        [Editor(typeof(PropertyGridRichText2), typeof(UITypeEditor))]
        [Category("水平筋")]
        [DisplayName("类型")]
        public string Name
        {
            get { return mTypeName; }
            // Copies a clone of the data from every grid row whose name matches, so with duplicate
            // names the last one wins. With no match, mData keeps its old values and only the name
            // changes.
            set
            {
                mTypeName = value;
                for (int i = 0; i < PillarForm.mWallGridView.Rows.Count; i++)
                {
                    WallGridView.WallGridRow row = PillarForm.mWallGridView.Rows[i] as WallGridView.WallGridRow;
                    if (row.Name == value)
                    {
                        mData = row.GetData().Clone();
                    }
                }
            }
        }
        [DisplayName("墙厚")]
        [Category("水平筋")]
        public int Width
        {
            get { return mData.Width; }
            set
            {
                mData.Width = value;
            }
        }
        [DisplayName("配筋")]
        [Category("水平筋")]
        public string HorString
        {
            get { return mData.HorString; }
            set
            {
                mData.HorString = value;
            }
        }
        [DisplayName("配筋")]
        [Category("立筋")]
        public string VertString
        {
            get { return mData.VertString; }
            set
            {
                mData.VertString = value;
            }
        }
        [DisplayName("拉钩")]
        [Category("水平筋")]
        public string LaGouString
        {
            get { return mData.LaGouString; }
            set
            {
                mData.LaGouString = value;
            }
        }
        [DisplayName("规格")]
        [Category("立筋")]
        public string VertSteelString
        {
            get { return mVertSteelAppear; }
            set { mVertSteelAppear = value; }
        }
        [DisplayName("插筋")]
        [Category("立筋")]
        public string ChaSteelString
        {
            get { return mChaSteelAppear; }
            set { mChaSteelAppear = value; }
        }


        #endregion

        #region 绘图-----------------------------------

        string _AllString;
        int _TextRows;

        public override void Draw(Geometry g)
        {
            g.SetColor(Color.Red);
            for (int i = 0; i < mHorSteels.Length; i++)
            {
                mHorSteels[i].Draw(g, 1);  //墙筋正交颜色换成红色
            }

            Vector2d textNormal = Normal.Reading();
            Vector2d textOffser = textNormal.Rotate90();
            Point2d p=mTextPoint;
            double angle = textNormal.Angle();
            // The annotation and its row count are built only while the cache is empty;
            // ReceiveInput empties it so that edited values show up.
            if (_AllString == "")
                _AllString = GetAllString(ref _TextRows);
            g.EditText(0);
            g.DrawMString(_AllString,p.To3d(),100,angle, 0.7);
            // The number text goes below the annotation block, one step of 100 per row plus one;
            // with 4 rows that is 500 along the offset.
            p += textOffser * (_TextRows+1) * 100;
            g.EditText(1);
            g.DrawString(mBianHao, p.To3d(),200,angle,0.7);
        }

        /// <summary>
        /// Adds one row to rows for each section it appends. The first three sections appear only
        /// when their text is non-empty, and the last one is always added. Section 3 shows
        /// VertString as well, which is why SetSteelData with tp 2 writes VertString.
        /// </summary>
        string GetAllString(ref int rows)
        {
            string s = "";
            if (HorString != "")
            {
                s += "(1)"+mHorSteelAppear + "@" + mHorCount + HorString;
                rows++;
            }
            if (mVertSteelAppear != "")
            {
                s += "\n(2)" + mVertSteelAppear + "@" + mVertCount +VertString;
                rows++;
            }
            if (mChaSteelAppear != "")
            {
                s += "\n(3)" + mChaSteelAppear + "@" + mChaCount + VertString;
                rows++;
            }
            s += "\n(4" + mLaGouCount + LaGouString;
            rows++;
            return s;
        }

        /// <summary>
        /// tp 0 is horizontal, 1 is vertical and 2 is the third section. Each run of digits found
        /// becomes the count, and the text after it goes to JB_2ZJ_JJ.Extract, which may consume
        /// part of str. a and jb keep the values from the last run processed. Nothing changes when
        /// no run gives a non-null jb.
        /// </summary>
        void SetSteelData(String str,int tp)
        {
            int a = 0;
            JB_2ZJ_JJ? jb=null;
            for(int i=0;i<str.Length;i++)
            {
                string b = "";
                for (; i < str.Length && char.IsDigit(str[i]); i++)
                    b += str[i];
                if (b != "")
                {
                    a = int.Parse(b);
                    str=str.Substring(i);
                    jb = JB_2ZJ_JJ.Extract(ref str,true);
                   
                }
            }
            if (jb!=null)
            {
                if (tp == 0)
                {
                    mHorCount = a;
                    HorString = jb.Value.ToString();

                }
                else if (tp == 1)
                {
                    mVertCount = a;
                    VertString = jb.Value.ToString();
                    
                }
                else if (tp == 2)
                {
                    mChaCount = a;
                    VertString = jb.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Each marker character named in the inline comments starts one section. The helper it
        /// calls moves i to the end of that line, so the loop goes on with the next line. A helper
        /// result of null, meaning no delimiter followed the marker, stops all further parsing.
        /// Text outside marked lines is ignored.
        /// </summary>
        void DealString(String str)
        {
            for(int i=0;i<str.Length;i++)
            {
                if (str[i] == 27700)  //是“水”
                {
                    string[] a = DealStringSingle(str, ref i);
                    if (a == null)
                        break;
                    mHorSteelAppear = a[0];
                    SetSteelData(a[1],0);
                }
                else if (str[i] == 31435) //是“立”
                {
                    string[] a=DealStringSingle(str,ref i);
                    if (a == null)
                        break;
                    mVertSteelAppear = a[0];
                    SetSteelData(a[1],1);
                }
                else if (str[i]==25289)  //是“拉”
                {
                    string[] a=DealStringLaGou(str,ref i);
                    if (a == null)
                        break;
                    int n;
                    // If the digits are empty or not a valid integer, the previous count is kept,
                    // but the remaining text is still stored.
                    if (int.TryParse(a[0], out n))
                        mLaGouCount = n;
                    LaGouString = a[1];
                }
                else if (str[i] == 25554) //是“插”
                {
                    string[] a=DealStringSingle(str,ref i);
                    if (a == null)
                        break;
                    mChaSteelAppear = a[0];
                    SetSteelData(a[1],2);
                }
            }
        }

        /// <summary>
        /// Skips to the first ':' or separator, then reads a token up to the next separator, '-' or
        /// space as result[0]. It skips that one delimiter and takes the rest, up to and including
        /// '\n', as result[1]. Example: "M:h6@100 12abc\n" gives "h6@100" and "12abc\n", with i
        /// left on the '\n'. A space right after ':' gives an empty token.
        /// </summary>
        string[] DealStringSingle(string str,ref int i)
        {
            string[] result=new string[2];
            while (i < str.Length)
            {
                if (str[i] == ':' || Char.IsSeparator(str[i]) || str[i] == ' ')
                {
                    string a = "";
                    i++;
                    while (i < str.Length)
                    {
                        if (Char.IsSeparator(str[i]) || str[i] == '-' || str[i] == ' ')
                            break;
                        a += str[i];
                        i++;
                    }
                    result[0] = a;
                    i++;
                    string b = "";
                    while (i<str.Length)
                    {
                        b += str[i];
                        if (str[i] == '\n')
                            break;
                        i++;
                    }
                    result[1] = b;
                    return result;
                }
                i++;
            }
            return null;
        }

        /// <summary>
        /// Like DealStringSingle, but result[0] is only the digits right after the delimiter, and
        /// result[1] starts at the first non-digit without skipping it. Example: ":20abc\n" gives
        /// "20" and "abc\n".
        /// </summary>
        string[] DealStringLaGou(string str, ref int i)
        {
            string[] result = new string[2];
            while (i < str.Length)
            {
                if (str[i] == ':' || Char.IsSeparator(str[i]) || str[i] == ' ')
                {
                    string a = "";
                    i++;
                    while (i < str.Length && Char.IsDigit(str[i]))
                    {
                        a += str[i];
                        i++;
                    }
                    result[0] = a;

                    string b = "";
                    while (i<str.Length)
                    {
                        b += str[i];
                        if (str[i] == '\n')
                            break;
                        i++;
                    }
                    result[1] = b;
                    return result;
                }
                i++;
            }
            return null;
        }

        public override bool ReceiveInput(string txt, object data)
        {
            // data must be a boxed int: 0 replaces the annotation fields and clears the cache, 1
            // replaces the number text. The method returns true in both cases.
            int type = (int)data;
            if (type == 0)
            {
                _AllString = "";
                _TextRows = 0;
                DealString(txt);
            }
            else if (type == 1)
            {
                mBianHao = txt;
            }
            return true;
        }

        #endregion

        #region 文件------------------------------

        /// <summary>
        /// ReadFiele reads these values in exactly this order, including the byte tag and both text
        /// points, so the two methods must change together. A null array is written as count 0.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteByte(0);
            f.WriteText(mTypeName, System.Text.Encoding.Default);
            f.WritePoint2d(mTextPoint);
            f.WriteText(mHorSteelAppear, System.Text.Encoding.Default);
            f.WriteText(mVertSteelAppear, System.Text.Encoding.Default);
            f.WriteText(mChaSteelAppear, System.Text.Encoding.Default);
            f.WritePoint2d(mTextPoint);
            int num = mPoints == null ? 0 : mPoints.Length;
            f.WriteInt32(num);
            for (int i = 0; i < num; i++)
            {
                mPoints[i].WriteFile(f);
            }
            num = mHorSteels == null ? 0 : mHorSteels.Length;
            f.WriteInt32(num);
            for (int i = 0; i < num; i++)
            {
                mHorSteels[i].WriteFile(f);
            }
            mData.WriteFile(f);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // Reads the byte tag written after the base data.
            f.ReadByte();
            mTypeName = f.ReadText();
            mTextPoint = f.ReadPoint2d();
            mHorSteelAppear = f.ReadText();
            mVertSteelAppear = f.ReadText();
            mChaSteelAppear = f.ReadText();
            mTextPoint = f.ReadPoint2d();
            int num = f.ReadInt32();
            // With a count of zero the arrays are not replaced, so any previous contents stay.
            if (num > 0)
            {
                mPoints = new WallPoint[num];
                for (int i = 0; i < num; i++)
                {
                    mPoints[i] = new WallPoint();
                    mPoints[i].ReadFile(f);
                }
            }
            num = f.ReadInt32();
            if (num > 0)
            {
                mHorSteels = new WallIronSteel[num];
                for (int i = 0; i < num; i++)
                {
                    mHorSteels[i] = new WallIronSteel();
                    mHorSteels[i].ReadFile(f);
                }
            }
            // A fresh instance is filled, so mData no longer shares an object with any earlier
            // data.
            this.mData = new WallListData();
            mData.ReadFile(f);
        }
        #endregion

        #region 夹点------------------------

        public override void GetGripPoints(List<Grip> grips)
        {
            base.GetGripPoints(grips);
            // Tag 0 marks the text grip; MoveGripPoints checks for this value.
            grips.Add(new Grip(this.mTextPoint, 0));
        }


        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // Only the text grip is handled here; any other tag leaves this object unchanged and
            // is not passed to the base.
            int tp = (int)g.Data;
            if (tp == 0)
            {
                mTextPoint += offset;
            }
        }

        #endregion

        #region  表格-------------------------------------------

        /// <summary>
        /// The table is named by the number text; horizontal entries are appended first, then
        /// vertical entries with the flag set.
        /// </summary>
        internal override void ToTable(BookOutput book)
        {
            book.Name = mBianHao;
            List <OutPutSteel>bar=GetHorSteels();
            for(int i=0;i<bar.Count;i++)
            {//append
                bar[i].ToTable(book);
            }
            List<OutPutSteel> bar2 = GetVertSteels(true);
            for (int i = 0; i < bar2.Count; i++)
            {//append
                bar2[i].ToTable(book);
            }
        }

        /// <summary>
        /// Both horizontal entries use the same spec and count. When IsEqual holds, the second
        /// count is added to the first and the second is zeroed and removed. Example: two equal
        /// entries of 15 become one of 30. Entries with a count of zero are dropped, so mHorCount 0
        /// yields an empty list.
        /// </summary>
        List<OutPutSteel> GetHorSteels()
        {
            List<OutPutSteel> bar = new List<OutPutSteel>();
            OutPutSteel s=new OutPutSteel(mHorSteels[0],HorString,mHorCount);
            bar.Add(s);
            s = new OutPutSteel(mHorSteels[1], HorString, mHorCount);
            bar.Add(s);
           
            for (int i = 0; i < bar.Count; i++)
            {
                if (bar[i].mCount == 0)
                    continue;
                for (int j = i + 1; j < bar.Count; j++)
                {
                    if (bar[j].mCount != 0 && bar[i].IsEqual(bar[j]))
                    {
                        bar[i].mCount += bar[j].mCount;
                        bar[j].mCount = 0;
                    }
                }
            }
            bar = bar.Where(p => p.mCount != 0).ToList();
            return bar;
        }

        /// <summary>
        /// A single entry is counted twice, e.g. mVertCount 15 gives 30. With only one entry
        /// nothing can merge, so only the zero-count filter has any effect.
        /// </summary>
        List<OutPutSteel> GetVertSteels(bool fJie)
        {
            List<OutPutSteel> bar = new List<OutPutSteel>();
            OutPutSteel s = new OutPutSteel(mVertSteelAppear,VertString,mVertCount*2,fJie);
            bar.Add(s);
          
            for (int i = 0; i < bar.Count; i++)
            {
                if (bar[i].mCount == 0)
                    continue;
                for (int j = i + 1; j < bar.Count; j++)
                {
                    if (bar[j].mCount != 0 && bar[i].IsEqual(bar[j]))
                    {
                        bar[i].mCount += bar[j].mCount;
                        bar[j].mCount = 0;
                    }
                }
            }
            bar = bar.Where(p => p.mCount != 0).ToList();
            return bar;
        }

        #endregion ---
    }
}
