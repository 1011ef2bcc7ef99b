/*
 * Shows one column-bar splice as a pair of bar arrays drawn side by side, 500 units apart, with a
 * red label for the bar grade and diameter above them. The editor reaches the figure through its
 * Draw, grip, drag, transform and text-input overrides. Each edit first pushes an undo step built
 * from both arrays, then shifts bar start heights (mY), lengths and joint data. When one label
 * lists several diameters, the extra diameters are kept as clone figures in mSameSteels.
 * GetFloorJieTouList later combines the pair and those clones into one joint record per bar index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PillarProject
{
    partial class LinkViewSteelTwo:Forming.Figure
    {
        /// <summary>
        /// Two arrays: index 0 is built from the "duan" text at mX, and index 1 from the "chang"
        /// text at mX + mGap.
        /// </summary>
        internal LinkViewSteelArray[] mSteels = new LinkViewSteelArray[2];
        internal Grand.JB_ZJ mJb;
        int mX;

        FloorGridView mGrid;

        /// <summary>
        /// Clones that differ only in diameter. They are filled from a multi-diameter label and
        /// supply the extra diameters in GetJbString and GetFloorJieTouList.
        /// </summary>
        internal List<LinkViewSteelTwo> mSameSteels = new List<LinkViewSteelTwo>();

        /// <summary>
        /// Cached label text. An empty value makes the next Draw rebuild it through GetJbString.
        /// </summary>
        string mJbString = "";

        int mGap=500;

        /// <summary>
        /// Leaves both arrays null, which is why the X setter checks for null.
        /// </summary>
        internal LinkViewSteelTwo()
        {
        }

        internal LinkViewSteelTwo(FloorGridView grid, int x1, string duan, string chang,
                Grand.JB_ZJ jb, int jietp, string jielen, int round,bool dj03=false)
        {
            mGrid = grid;
            mJb = jb;
            mX=x1;
            mSteels[0]=new LinkViewSteelArray(grid,0,x1,duan,jb,jietp,jielen,round,dj03);
            mSteels[1]=new LinkViewSteelArray(grid,1,x1+mGap,chang,jb,jietp,jielen,round,dj03);
        }

        /// <summary>
        /// Takes one RecordStep from both arrays and appends it to the form's shared record list.
        /// The edit paths call it before they change any bar.
        /// </summary>
        internal void AddToRecord()
        {
            RecordStep step = new RecordStep();
            for (int i = 0;i < mSteels.Length; i++)
            {
                mSteels[i].AddToRecord(step);
            }
            连接示意Form.mRecord.Add(step);
        }

        internal int X
        {
            get { return mX; }
            set
            {
                // Array 1 is kept mGap to the right of array 0. The null check covers Clone, which
                // sets X before the arrays exist.
                mX = value;
                if (mSteels[0] != null&& mSteels[1]!=null)
                {
                    mSteels[0].X = value;
                    mSteels[1].X = value + mGap;
                }
            }
        }

        internal Grand.JB_ZJ JB
        {
            get { return mJb; }
            set
            {
                // Pushes the new grade and diameter into every bar of both arrays.
                mJb = value;
                for (int i = 0; i < mSteels.Length; i++)
                    for (int j = 0; j < mSteels[i].mSteels.Count; j++)
                        mSteels[i].mSteels[j].mJb = mJb;
            }
        }

        internal void DrawSteel(Forming.Monitor g)
        {
            Draw(g);
        }

        /// <summary>
        /// With no clones, returns mJb.RepString. Otherwise returns the grade text followed by each
        /// diameter joined by "+": a 25 bar with clones of 22 and 20 gives the grade text plus
        /// "25+22+20".
        /// </summary>
        string GetJbString()
        {
            if (mSameSteels.Count == 0)
                return mJb.RepString;
            Grand.JB unique = mJb.JB;
            string s = mJb.ZJ.ToString();
            for (int i = 0; i < mSameSteels.Count; i++)
            {
                s += "+"+mSameSteels[i].mJb.ZJ;
            }
            return unique.RepString+s;
        }

        protected override void Draw(Forming.Monitor g)
        {
            for (int m = 0; m < mSteels.Length; m++)
            {
                mSteels[m].DrawSteel(g);
            }
            g.SetEdit("节头");
            // Places the label midway between the two arrays (mX + 250) and 300 above the top of
            // the first bar of array 0, counting its mChaLength.
            Grand.Pointf p=new Grand.Pointf(mX + 250,
                mSteels[0].mSteels[0].mY - mSteels[0].mSteels[0].mChaLength - 300);
            g.SetColor(Color.Red);
            if (mJbString == "")
                mJbString = GetJbString();
            g.DrawText(mJbString, p,300,0, 5, 0.7f);
        }

        partial class SteelGrip : Forming.Grip
        {
            /// <summary>
            /// mArrayNum picks the array and mIndex the bar in it. mGripNum is 0 for the bar's
            /// start point and 1 for the joint's far end.
            /// </summary>
            internal int mArrayNum,mIndex,mGripNum;

            /// <summary>Grip of bar index of the array arrayNum.</summary>
            internal SteelGrip(Grand.Pointf pt, int arrayNum, int index, int gripNum) : base(pt, null)
            {
                mArrayNum = arrayNum; mIndex = index; mGripNum = gripNum;
            }
        }

        /// <summary>
        /// Adds a grip at each bar's (GetX(), mY). A bar whose joint type is 3 gets a second grip,
        /// moved along the Y axis by its joint length.
        /// </summary>
        protected override void GetGrips(List<Forming.Grip> gs)
        {
            for (int i = 0; i < mSteels.Length; i++)
            {
                for (int j = 0; j < mSteels[i].mSteels.Count; j++)
                {
                    Grand.Pointf p=new Grand.Pointf(mSteels[i].mSteels[j].GetX(),
                        mSteels[i].mSteels[j].mY);
                    SteelGrip g = new SteelGrip(p,i,j,0);
                    gs.Add(g);

                    if (mSteels[i].mSteels[j].mJieType == 3)
                    {
                        p -= Grand.Vectorf.YAxis * mSteels[i].mSteels[j].mJieLength;
                        SteelGrip g1 = new SteelGrip(p,i,j,1);
                        gs.Add(g1);
                    }
                }
            }
        }

        /// <summary>
        /// Clamps a vertical move so the bar stays within its floor, from mFloorLevel to
        /// mFloorLevel + mFloorHeight. Each bound moves 100 inward when the bar has no joint
        /// length. f marks the joint-end grip, whose lower point is mY - mJieLength. Example: floor
        /// 3000..6000, mY 5000, joint 600, len -1500 gives a lower point of 4400 - 1500 = 2900,
        /// below 3000, so len becomes 3000 - 4400 = -1400.
        /// </summary>
        int CorrectLen(int len, LinkViewSteel steel,bool f)
        {
            int low = steel.mFloorLevel;
            int high = low+steel.mFloorHeight;
            if (steel.mJieLength == 0)
            {
                low += 100;
                high -= 100;
            }
            if (f)
            {
                int low1 = steel.mY - steel.mJieLength;
                if (low1 + len < low)
                    len = low - low1;
                if (steel.mY + len > high)
                    len = high - steel.mY;
            }
            else
            {
                if (steel.mY + len > high)
                    len = high - steel.mY;
                int low2 = steel.mY;
                // On the start grip, only type 3 joints reach below mY, so only they lower the
                // checked point.
                if (steel.mJieType == 3)
                    low2 -= steel.mJieLength;
                if (low2 + len < low)
                    len = low - low2;
            }
            return len;
        }

        protected override void MoveGrip(Forming.Grip gp, Grand.Vectorf v)
        {
            // Snaps the drag to steps of 10 by truncating toward zero: 237 becomes 230 and -237
            // becomes -230.
            int len = (int)(v*Grand.Vectorf.YAxis/10);
            len = len*10;
            if(gp.IsEnd)
                AddToRecord();
            if (gp is SteelGrip)
            {
                SteelGrip sg = (SteelGrip)gp;
                int f = sg.mGripNum;
                LinkViewSteel steel = mSteels[sg.mArrayNum].mSteels[sg.mIndex];
                len = CorrectLen(len, steel,f==1);
                // Raising the start shortens the bar by the same amount, lengthens the bar below
                // it, and lengthens a positive mChaLength.
                steel.mY += len;
                steel.mLength -= len;
                if (steel.mChaLength > 0)
                    steel.mChaLength += len;
                if (steel.DnSteel != null)
                    steel.DnSteel.mLength += len;
            }
        }

        /// <summary>
        /// Only the x coordinate is mapped, and the X setter moves both arrays with it.
        /// </summary>
        public override void Transform(Grand.MatrixF m)
        {
            Grand.Pointf p=new Grand.Pointf(mX,0);
            p=m*p;
            X=(int)p.X;
        }

        /// <summary>
        /// Moves this figure to the dragged x, then lays out every splice figure again from the
        /// smallest old X in steps of 1500. Figures at or left of x2 that are not this one go
        /// first, in visiting order. The rest follow sorted by X, this one using its new position.
        /// Example: figures at 0, 1500 and 3000, with the one at 0 dragged to 2000, end up ordered
        /// 1500, 2000, 3000 and placed at 0, 1500, 3000.
        /// </summary>
        protected override bool Drag(Grand.MatrixF m,Forming.Editor e)
        {
            Grand.Pointf p=new Grand.Pointf(mX,0);
            p=m*p;
            int x=(int)p.X;
            
            // x2 is the smaller of the old X and the target minus 750, the split point between the
            // two groups.
            int x2 = Math.Min(mX,x-750);
            List<LinkViewSteelTwo> es1 = new List<LinkViewSteelTwo>();
            List<LinkViewSteelTwo> es2 = new List<LinkViewSteelTwo>();
            int minX=int.MaxValue;
            e.ForEach(delegate(Forming.Figure f){
                if(f is LinkViewSteelTwo)
                {
                    LinkViewSteelTwo lt=f as LinkViewSteelTwo;
                    if (lt.X < minX)
                        minX = lt.X;
                    if (f.Equals(this)||lt.mX>x2)
                    {
                        es2.Add(lt);
                    }
                    else
                    {
                        es1.Add(lt);
                    }
                }
                return false;
            });
            if (es2.Count == 0)
                return false;
            X = x;
            es2.Sort((a, b) => a.mX.CompareTo(b.mX));
            x = minX;
            for (int i = 0; i < es1.Count; i++)
            {
                es1[i].X = x;
                x += 1500;
            }
            for (int i = 0; i < es2.Count; i++)
            {
                es2[i].X = x;
                x += 1500;
            }
            return true;
        }

        /// <summary>
        /// Reports whether shifting the bar start by len keeps the bar inside the floor range
        /// computed as in CorrectLen. For type 3 joints the lower check uses mY - mJieLength. It is
        /// used by the Z-length input path, which rejects the edit when this returns false.
        /// </summary>
        bool GetMoveLen(LinkViewSteel steel,int len)
        {
            int low = steel.mFloorLevel;
            int high = low + steel.mFloorHeight;
            if (steel.mJieLength == 0)
            {
                low += 100;
                high -= 100;
            }
            int y = steel.mY;
            if (steel.mJieType == 3)
            {
                if (y + len > high)
                {
                    len = high - y;
                    return false;
                }
                if (y - steel.mJieLength + len < low)
                {
                    len = low - (y - steel.mJieLength);
                    return false;
                }
            }
            else
            {
                int y1 = y + len;
                if (y1 > high)
                {
                    len = high - y;
                    return false;
                }
                if (y1 < low)
                {
                    len = low - y;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Normalises the typed diameter text. When it holds several diameters, the first character
        /// is kept as the grade prefix, and each prefix-plus-diameter string is parsed. The first
        /// result becomes this figure's JB and the rest become clones in mSameSteels. A single
        /// diameter clears the clones. If nothing parses, the figure stays unchanged.
        /// </summary>
        void ChangeJbString(string str)
        {
            str=Grand.JB.Replace(str,true).Trim();
            int[] ds = LinkSetGridView.GetDiameters(str);
            if (ds.Length > 1)
            {
                string header = str[0].ToString();
                List<Grand.JB_ZJ> jbs = new List<Grand.JB_ZJ>();
                for (int i = 0; i < ds.Length; i++)
                {
                    str = header + ds[i];
                    Grand.JB_ZJ? jb_zj = Grand.JB_ZJ.Extract(ref str,false);
                    if (jb_zj.HasValue)
                        jbs.Add(jb_zj.Value);
                }
                if (jbs.Count == 0)
                    return;
                JB = jbs[0];
                mSameSteels.Clear();
                for (int i = 1; i < jbs.Count; i++)
                {
                    LinkViewSteelTwo lt = (LinkViewSteelTwo)Clone();
                    lt.JB = jbs[i];
                    mSameSteels.Add(lt);
                }
                // Clearing the cache is not enough here because the text is rebuilt at once. This
                // keeps the next Draw showing the new diameters.
                mJbString = GetJbString();
            }
            else
            {
                Grand.JB_ZJ? jb_zj = Grand.JB_ZJ.Extract(ref str, false);
                if (jb_zj.HasValue)
                {
                    JB = (Grand.JB_ZJ)jb_zj;
                    mSameSteels.Clear();
                    mJbString = GetJbString();
                }
            }
        }

        /// <summary>
        /// value starts with '+', and the rest is an expression in z (diameter), l1 (mLae) and l
        /// (mLa). Its result is the target height above floor level, so zl = result + mFloorLevel -
        /// mY. Example: level 3000, mY 3500, result 800 gives zl = 300. That shift is applied to
        /// this bar and every later bar of the same array.
        /// </summary>
        void ChangeZhuangLength(int num, int index, string value)
        {
            string exp = value.Substring(1);
            LinkViewSteel steel = mSteels[num].mSteels[index];

            int za = (int)Grand.Exp.Eval(
                exp, false,
                "z", steel.mJb.ZJ,
                "l1", steel.mLae,
                "l", steel.mLa);

            int zl = za + steel.mFloorLevel - steel.mY;
            LinkViewSteelArray lt=mSteels[num];
            for (int i = index; i < lt.mSteels.Count; i++)
            {
                // The bar below the edited one absorbs the shift, and the last bar of the array
                // gives it up, so total length is kept.
                if (i == index && lt.mSteels[i].DnSteel != null)
                {
                    lt.mSteels[i].DnSteel.mLength += zl;
                }
                lt.mSteels[i].mY += zl;
                if (i == lt.mSteels.Count - 1)
                {
                    lt.mSteels[i].mLength -= zl;
                }
            }

        }

        /// <summary>
        /// The edit key is either "直径" for the diameter label, or "num,index,id", naming the array,
        /// the bar and the field. Every input records an undo step first, even ones that are later
        /// rejected.
        /// </summary>
        protected override bool ReceiveInput(string edit, string value)
        {
            AddToRecord();
            if (edit == "直径")
            {
                ChangeJbString(value);
                return true;
            }

            string[] strs = edit.Split(',');
            int num=int.Parse(strs[0]);
            int index=int.Parse(strs[1]);
            int id=int.Parse(strs[2]);
            int len=(int)Grand.Text.Val(value);

            LinkViewSteel steel=mSteels[num].mSteels[index];
            if (id == 0)//长度Length
            {
                if (value.Length == 0)
                    return false;
                if (value[0] == '=')
                {
                    len = (int)Grand.Text.Val(value.Substring(1));
                    steel.ChangeLength(len);
                    return true;
                }
                // The typed length includes the joint. Example: mLength 2400, joint 600, input
                // 3500 gives lo1 = 500, so mLength becomes 2900 and the bar above starts 500
                // higher and is 500 shorter.
                int lo1 = len - steel.mLength - steel.mJieLength;
                steel.mLength = len - steel.mJieLength;
                if (steel.UpSteel != null)
                {
                    steel.UpSteel.mY += lo1;
                    steel.UpSteel.mLength -= lo1;
                }
            }
            else if (id == 1)//Z长度Length
            {
                if (value.Length == 0)
                    return false;
                if (value[0] == '+')
                {
                    ChangeZhuangLength(num, index, value);
                    return true;
                }
                steel.mZhuangGao = value;
                // Evaluates the height expression with the same variables as ChangeZhuangLength,
                // then turns it into a shift from the current mY.
                len = (int)Grand.Exp.Eval(
                    steel.mZhuangGao, false,
                    "z", steel.mJb.ZJ,
                    "l1", steel.mLae,
                    "l", steel.mLa);
                int z = len + steel.mFloorLevel - steel.mY;

                bool f = GetMoveLen(steel, z);
                if (!f)
                    return false;
                steel.mY += z;
                steel.mLength -= z;
                if (steel.mChaLength > 0)
                    steel.mChaLength += z;
                if (steel.DnSteel != null)
                    steel.DnSteel.mLength += z;
            }
            else if (id == 2)//接头长度Length
            {
                len = (int)Grand.Exp.Eval(
                    value, false,
                    "z", steel.mJb.ZJ,
                    "l1", steel.mLae,
                    "l", steel.mLa);
                // Results under 200 are ignored but still reported as handled.
                if (len < 200)
                    return true;
                steel.mJieLenTxt = value;
                steel.mJieLength = len;
            }
            else if (id == 3)//底下勾
            {
                // Sets the bottom hook on the same bar index in both arrays, so the pair stays
                // matched.
                mSteels[0].mSteels[index].mBotGou = value;
                mSteels[1].mSteels[index].mBotGou = value;
            }
            return true;
        }

        /// <summary>
        /// Copies the grade, the X position and each array. mSameSteels and the cached label are
        /// not copied, so a clone starts with no extra diameters.
        /// </summary>
        public override Forming.Figure Clone()
        {
            LinkViewSteelTwo lt = new LinkViewSteelTwo();
            lt.mJb=mJb;
            lt.X = X;
            for (int i = 0; i < mSteels.Length; i++)
            {
                lt.mSteels[i] = mSteels[i].Clone();
            }
            return lt;
        }

        internal bool IsSame(LinkViewSteelTwo lt)
        {
            return mSteels[0].IsSame(lt.mSteels[0]) && mSteels[1].IsSame(lt.mSteels[1]);
        }

        /// <summary>
        /// Bars in the two arrays are paired by index, so the index found in array 0 also picks the
        /// partner in array 1. Returns null when no bar of array 0 belongs to the floor.
        /// </summary>
        internal LinkViewSteel[] GetSteelsInFloor(PillarFloor floor)
        {
            int num = -1;
            for (int i = 0; i < mSteels[0].mSteels.Count; i++)
            {
                if (mSteels[0].mSteels[i].mFloor == floor)
                {
                    num = i;
                    break;
                }
            }
            if (num == -1)
                return null;
            return new LinkViewSteel[] { mSteels[0].mSteels[num], mSteels[1].mSteels[num] };
        }

        internal FloorJieTou.List GetFloorJieTouList()
        {
            for (int i = 0; i < mSameSteels.Count; i++)
            {
                // Each clone's arrays take the hooks of the first bar of array 0 before the
                // records are built.
                mSameSteels[i].mSteels[0].BotGou = mSteels[0].mSteels[0].mBotGou;
                mSameSteels[i].mSteels[0].TopGou = mSteels[0].mSteels[0].mTopGou;
                mSameSteels[i].mSteels[1].BotGou = mSteels[0].mSteels[0].mBotGou;
                mSameSteels[i].mSteels[1].TopGou = mSteels[0].mSteels[0].mTopGou;
            }
            FloorJieTou.List fjs = new FloorJieTou.List();
            for (int k = 0; k < mSteels[0].mSteels.Count; k++)
            {
                LinkViewSteel steel = mSteels[0].mSteels[k];
                LinkViewSteel steel1 = mSteels[1].mSteels[k];
                // One record per bar index. The low and high lengths are each array's bar start
                // above its floor level, and the diameter list starts with this bar's diameter.
                FloorJieTou fj = new FloorJieTou();
                fj.Type = (byte)steel.mJieType;
                fj.mLenTxt = steel.mJieLenTxt;
                fj.mBotGouString = steel.mBotGou;
                fj.mDiameters = new int[] { (int)steel.mJb.ZJ };
                fj.mLowLength = (steel.mY - steel.mFloorLevel) + "";
                fj.mHighLength = (steel1.mY - steel1.mFloorLevel) + "";
                fj.mFloorLevel = steel.mFloorLevel;
                fj.mJb = steel.mJb.JB;
                for (int i = 0; i < mSameSteels.Count; i++)
                {
                    // Each clone adds its diameter for the same bar index. For example, 25 with
                    // clones of 22 and 20 gives {25, 22, 20}.
                    Grand.Overt.ArrayLastAdd(ref fj.mDiameters, (int)mSameSteels[i].mSteels[0].mSteels[k].mJb.ZJ);
                }
                fjs.Add(fj);
            }
            return fjs;
        }
    }
}
