/*
 * Builds, draws and edits vertical chains of bars that continue from floor to floor, for display
 * as figures in a Forming document. LinkSteel copies one VertSteel into absolute heights: bar
 * bottom, length, the span of its stick, and the splice and hook data from the floor grid view.
 * LinkSteelArray starts from one bar and uses AddSteel over a FloorSteelArray to take in bars
 * whose ends meet it. ReSortSteels then sorts and trims that list, and the array draws it as a
 * column at mX. Grips and typed edits change only LinkSteel fields, and SetDataToSteel then writes
 * them back to the VertSteel objects and to the arrays that isEqual has recorded. Columns sit 400
 * units apart; Drag and FormReSortSteels lay them out again after a move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using PillarProject;
using PillarOper;

namespace PillarProject
{
    /// <summary>
    /// One vertical bar in absolute heights, linked to the VertSteel it was read from so that edits
    /// can be written back.
    /// </summary>
    class LinkSteel
    {
        internal VertSteel mSteel;

        /// <summary>
        /// mY is the absolute bottom of the bar (floor level + stick offset + DisBot), and mLength
        /// is the span from there upward.
        /// </summary>
        internal int mY;
        internal int mLength;
        internal int mChaLength;
        /// <summary>
        /// mOrignChaLen is the value FindJie read. mChaLenChange is the net change made by moves,
        /// and it is written back only when nonzero.
        /// </summary>
        internal int mOrignChaLen;
        internal int mChaLenChange;
        internal int mTopGou, mBotGou;

        internal JB_ZJ mJb;

        internal int mJieType;
        internal int mJieLength;
         
        /// <summary>
        /// mStickLevel is the absolute bottom of the stick the bar sits in, and mStickHeight is its
        /// height. mStickY equals mY when the bar is built.
        /// </summary>
        internal int mStickY;
        internal int mStickHeight;
        internal int mStickLevel;
        /// <summary>
        /// AddSteel sets this flag so that GetLinkSteelArray skips bars already taken into a chain.
        /// </summary>
        internal bool fSelect;

        /// <summary>
        /// Grid cell of the steel's point, from the coordinates divided by 3000 and truncated.
        /// AddSteel only links bars whose cells differ by at most one.
        /// </summary>
        internal int mXPos, mYPos;

        internal LinkSteel mUpSteel;
        internal LinkSteel mDnSteel;

        internal LinkSteel()
        {
        }

        /// <summary>
        /// Writes the edited geometry back. DisBot is the bar bottom above the stick bottom, and
        /// DisTop is the signed offset of the bar top from the stick top. Example: level 3000,
        /// height 3000, mY 3200, length 3500 gives DisBot 200 and DisTop 700.
        /// </summary>
        internal void SetDataToSteel() 
        {
            mSteel.DisBot = mY - mStickLevel;
            mSteel.DisTop = mY + mLength - (mStickLevel + mStickHeight);
            if (mChaLenChange != 0)
                mSteel.SetChaLen(mSteel.GetStickEntity().Floor, mOrignChaLen + mChaLenChange);
            if(mJieLength>0)
                mSteel.SetJieLength(mJieLength);
        }

        /// <summary>
        /// Same write-back, but the heights, cha change and splice length come from another
        /// LinkSteel. The cha base stays this bar's own mOrignChaLen. LinkSteelArray uses it to
        /// mirror one array's edits onto arrays found equal to it.
        /// </summary>
        internal void SetDataToSteel(LinkSteel steel)
        {
            mSteel.DisBot = steel.mY - steel.mStickLevel;
            mSteel.DisTop = steel.mY + steel.mLength - (steel.mStickLevel + steel.mStickHeight);
            if (steel.mChaLenChange != 0)
                mSteel.SetChaLen(mSteel.GetStickEntity().Floor, mOrignChaLen + steel.mChaLenChange);
            if (steel.mJieLength > 0)
                mSteel.SetJieLength(steel.mJieLength);
        }

        internal LinkSteel(VertSteel steel)
        {
            StickEntity se = steel.GetStickEntity();
            mSteel = steel;
            // X and Y are each divided by 3000 and truncated to give the cell indices compared in
            // AddSteel.
            mXPos = (int)(steel.Point.X / 3000.0);
            mYPos = (int)(steel.Point.Y / 3000.0);
            int lev = se.Floor.Level;
            mStickY = lev + se.mDisFloor + mSteel.DisBot;
            mStickHeight = se.Height;
            mStickLevel = lev + se.mDisFloor;
            mY = se.Floor.Level + se.mDisFloor + steel.DisBot;
            mLength = steel.GetLength(se);
            // The length is rounded to the grid view's step before anything compares it or draws
            // it.
            mLength=Rounding.Round(mLength,PillarForm.FloorGridView.mChangDuRound);
            
            mJb = steel.JB;
            SetColor((int)mJb.ZJ);
            
            // FindJie fills in cha, hooks, splice type and splice length. The two lines that
            // follow replace its splice type and length with the values the steel itself reports
            // for its floor.
            FindJie();
            mJieType = steel.GetJieType(se.Floor);
            mJieLength = steel.GetJieLength(se.Floor, steel.JB);
        }

        internal System.Drawing.Color Color;

        /// <summary>
        /// Picks the bar colour by the range the value falls in. Example: 20 gives LawnGreen, and
        /// anything below 14 gives YellowGreen.
        /// </summary>
        void SetColor(int zj)
        {
            if (zj < 14)
                Color = System.Drawing.Color.YellowGreen;
            else if (zj >= 14 && zj < 16)
                Color = System.Drawing.Color.DarkSeaGreen;
            else if (zj >= 16 && zj < 18)
                Color = System.Drawing.Color.GreenYellow;
            else if (zj >= 18 && zj < 20)
                Color = System.Drawing.Color.Chartreuse;
            else if (zj >= 20 && zj < 22)
                Color = System.Drawing.Color.LawnGreen;
            else if (zj >= 22 && zj < 25)
                Color = System.Drawing.Color.LimeGreen;
            else if (zj >= 25 && zj < 28)
                Color = System.Drawing.Color.Lime;
            else if (zj >= 28 && zj < 32)
                Color = System.Drawing.Color.PaleGreen;
            else if (zj >= 32 && zj < 36)
                Color = System.Drawing.Color.Green;
            else if (zj >= 36 && zj < 40)
                Color = System.Drawing.Color.SeaGreen;
            else
                Color = System.Drawing.Color.MediumSeaGreen;
        }

        /// <summary>
        /// Draws the bar at column x from top to bottom, then its labels, the cha leg and the
        /// splice marker. Edit tags "index,0/1/2" are read back by ReceiveInput as the bar index
        /// and the field kind used by GetLoactionY.
        /// </summary>
        internal void Draw(Forming.Monitor g, int x, int index, bool fHasUp, bool fHasDn)
        {
            g.SetColor(Color);
            Pointf p = new Pointf(x, mY);
            Pointf p1 = new Pointf(x, mY + mLength);
            List<Pointf> ps = new List<Pointf>();
            // A top hook of 1 is drawn as a 100-wide tick centred on the top. Any other nonzero
            // value adds a horizontal leg of that length before the top point.
            if (mTopGou != 0) {
                if (mTopGou == 1) {
                    Pointf v3 = p1 - Vectorf.XAxis * 50.0f;
                    Pointf v4 = p1 + Vectorf.XAxis * 50.0f;
                    g.DrawPolyline(new Pointf[] { v3, v4 }, 30, false);
                }
                else
                    ps.Add(p1 + mTopGou * Vectorf.XAxis);
            }
            ps.Add(p1);
            // Splice type 3 extends the drawn bottom down by the splice length. p keeps this
            // lowered Y, so the length label below is centred on the extended line.
            if (mJieType == 3)
                p.Y -= mJieLength;
            ps.Add(p);
            g.DrawPolyline(ps, 30, false);

            Pointf pm = new Pointf(p.X-20, (p.Y + p1.Y) / 2.0f);
            if (mLength > 0)
            {
                g.DrawText(mJb.RepString + " L", pm, 150, 4.712389f, 2, 0.7f);
                g.SetEdit(index.ToString() + ",0");
                g.SetColor(System.Drawing.Color.White);
                // The shown length includes the splice length, which is why ChangeSteel kind 0
                // subtracts it from typed input.
                g.DrawText((mLength+mJieLength).ToString(), pm, 150, 4.712389f, 0, 0.7f);
            }
            // Gap from the stick bottom to the bar bottom. It is labelled and editable only when
            // positive.
            int dis = mY - mStickLevel;
            if (dis > 0)
            {
                Pointf pm2 = new Pointf(p.X + 30, (mStickLevel+mY)* 0.5f);
                g.SetEdit(index.ToString() + ",1");
                g.DrawText(dis.ToString(), pm2, 100, 4.712389f, 9, 0.7f);
            }
            g.SetColor(Color);
            // The cha leg is drawn only for the lowest bar of a column, because fHasDn is false
            // only for index 0.
            if (mChaLength > 0 && !fHasDn)
            {
                ps.Clear();
                p = new Pointf(x, mY);
                ps.Add(p);
                p.Y -= mChaLength;
                ps.Add(p);
                if (mBotGou != 0)
                    ps.Add(p + mBotGou * Vectorf.XAxis);
                g.DrawPolyline(ps, 30, false);
            }

            // Splice markers: type 1 is a dot at the bottom, type 2 a short line across it, and
            // type 3 a line down over the splice length.
            if (fHasDn || (mLength > 0 && mChaLength > 0))
            {
                g.SetColor(System.Drawing.Color.White);
                if (mJieLength > 0)
                {
                    Pointf p2 = new Pointf(p.X - 20, mY - mJieLength * 0.5);
                    g.SetEdit(index.ToString() + ",2");
                    g.DrawText(mJieLength.ToString(), p2, 50, 4.712389f, 1, 0.7f);
                }
                g.SetColor(System.Drawing.Color.Red);
                if(mJieType==1)
                {
                    Pointf p1a = new Pointf(x, mY);
                    g.FillCircle(p1a, 30);

                }
                else if (mJieType == 2)
                {
                    Pointf pa = new Pointf(x, mY + 40);
                    Pointf pb = new Pointf(x, mY - 40);
                    g.DrawPolyline(new Pointf[] { pa, pb },40,false);
                }
                else if (mJieType == 3)
                {
                    Pointf pa = new Pointf(x, mY);
                    Pointf pb = new Pointf(x, mY-mJieLength);
                    g.DrawPolyline(new Pointf[] { pa, pb }, 40, false);

                }
            }
        }

        /// <summary>
        /// Copies geometry only. mSteel, mOrignChaLen, mChaLenChange, positions, Color and links
        /// stay at their defaults, so a clone has no VertSteel to write back to, and FindJie
        /// returns early on it.
        /// </summary>
        internal LinkSteel Clone()
        {
            LinkSteel steel = new LinkSteel();

            steel.mY=this.mY;
            steel.mLength=this.mLength;
            steel.mChaLength=this.mChaLength;
            steel.mTopGou = this.mTopGou;
            steel.mBotGou = this.mBotGou;
            steel.mJb = this.mJb;

            steel.mJieType = this.mJieType;
            steel.mJieLength = this.mJieLength;

            steel.mStickY = this.mStickY;
            steel.mStickHeight = this.mStickHeight;
            steel.mStickLevel = this.mStickLevel;

            return steel;
        }

        internal void FindJie()
        {
            if (mSteel == null)
                return;
            int sy = mStickY;
            int[] g = PillarForm.FloorGridView.GetJieTouData(sy, mJb, mSteel.DisBot, mSteel.ChaLen, mSteel.BotGou, mSteel.TopGou);
            mChaLength = g[0];
            mOrignChaLen = mChaLength;
            mBotGou = g[1];
            mTopGou = g[2];
            mJieType = g[3];
            mJieLength = g[4];
        }

        /// <summary>
        /// Compares only heights, grade reference, top hook and splice. mChaLength and mBotGou are
        /// not compared.
        /// </summary>
        internal bool IsEqual(LinkSteel steel)
        {
            if (this.mY != steel.mY)
                return false;
            if (this.mLength != steel.mLength)
                return false;
            if (this.mJb != steel.mJb)
                return false;
            if (this.mTopGou != steel.mTopGou)
                return false;
            if (this.mJieType != steel.mJieType)
                return false;
            if (this.mJieLength != steel.mJieLength)
                return false;

            return true;
        }

        /// <summary>
        /// Returns [start, end] for a field kind: 0 is the bar span, 1 the gap from the stick
        /// bottom to the bar bottom, 2 the splice from the bottom downward. Any other kind gives
        /// [0, 0].
        /// </summary>
        internal int[] GetLoactionY(int tp)
        {
            int st = 0;
            int ed = 0;
            if (tp == 0)
            {
                st = this.mY;
                ed = st + this.mLength;
            }
            else if (tp == 1)
            {
                st = this.mStickLevel;
                ed = this.mY;
            }
            else if (tp == 2)
            {
                st = this.mY;
                ed = this.mY - this.mJieLength;
            }

            return new int[] { st, ed };
        }

        /// <summary>
        /// Applies len only when the current span matches st and ed within 5 units. For kind 1, len
        /// becomes the absolute mY.
        /// </summary>
        private bool ChangeLength(int tp,int st,int ed,int len)
        {
            int[] res = GetLoactionY(tp);
            if (Math.Abs(res[0] - st) > 5 || Math.Abs(res[1] - ed) > 5)
                return false;
            if (tp == 0)
                this.mLength = len;
            else if (tp == 1)
                this.mY = len;
            else if (tp == 2)
                this.mJieLength = len;

            return true;
        }

    }


    /// <summary>
    /// A column of bars stacked end to end, bottom to top, drawn and edited as one figure.
    /// </summary>
    class LinkSteelArray : Forming.Figure
    {
        /// <summary>
        /// Horizontal drawing position of the column. Layout code spaces columns 400 apart.
        /// </summary>
        internal int mX;
        internal Pointf mPoint;
        internal Pointf mMovePoint;
        internal int mXPos, mYPos;
        internal LinkSteel mOrignSteel;
        internal List<LinkSteel> mSteels;
        /// <summary>
        /// Arrays recorded by isEqual that receive this array's geometry in SetDataToSteel.
        /// </summary>
        internal List<LinkSteelArray> mAddSteels;
        internal bool fAdd;

        internal LinkSteelArray()
        {
            this.mSteels = new List<LinkSteel>();
            this.mAddSteels = new List<LinkSteelArray>();
        }

        /// <summary>
        /// Seeds the chain with one bar. mPoint and mMovePoint stay that origin bar's points for
        /// all later AddSteel calls.
        /// </summary>
        internal LinkSteelArray(LinkSteel steel)
        {
            this.mSteels = new List<LinkSteel>();
            this.mAddSteels = new List<LinkSteelArray>();

            mOrignSteel = steel;
            mPoint = steel.mSteel.PointF;
            mMovePoint = steel.mSteel.MovePointF;
            mXPos = steel.mXPos;
            mYPos = steel.mYPos;
            mSteels.Add(steel);
        } 

        /// <summary>
        /// Writes this array's own bars first, then mirrors them into each recorded array.
        /// SetData(la) indexes la.mSteels by this array's count, which isEqual has checked to be
        /// equal.
        /// </summary>
        internal void SetDataToSteel()
        {
            SetData();

            for (int i = 0; i < mAddSteels.Count; i++)
            {
                mAddSteels[i].SetData(this);
            }
        }

        void SetData()
        {
            for (int i = 0; i < this.mSteels.Count; i++)
                this.mSteels[i].SetDataToSteel();
        }

        void SetData(LinkSteelArray la)
        {
            for (int i = 0; i < this.mSteels.Count; i++)
                this.mSteels[i].SetDataToSteel(la.mSteels[i]);
        }

        internal List<int> GetAllFloorLevs()
        {
            List<int> levs = new List<int>();
            for (int i = 0; i < mSteels.Count; i++)
                levs.Add(mSteels[i].mStickLevel);
            return levs;
        }

        /// <summary>
        /// For each bar, draws magenta lines at the stick bottom and top, then the bar, then gray
        /// lines at the stick's lower and upper JiaMi limits. fHasUp and fHasDn depend on list
        /// order, so the list must run bottom to top.
        /// </summary>
        protected override void Draw(Forming.Monitor g)
        {
            for (int i = 0; i < this.mSteels.Count; i++)
            {
                bool fHasUp = (i == this.mSteels.Count - 1) ? false : true;
                bool fHasDn = (i == 0) ? false : true;

                Pointf p1 = new Pointf(mX - 200, mSteels[i].mStickLevel);
                Pointf p2 = new Pointf(mX + 200, mSteels[i].mStickLevel);

                g.SetColor(System.Drawing.Color.Magenta);
                g.DrawLine(p1, p2);
                p1 = new Pointf(p1.X,p1.Y+ mSteels[i].mStickHeight);
                p2 = new Pointf(p2.X, p2.Y + mSteels[i].mStickHeight);
                g.DrawLine(p1, p2);

                g.SetColor(this.Color);
                mSteels[i].Draw(g, mX, i, fHasUp, fHasDn);
                
                if (mSteels[i].mSteel != null)
                {
                    g.SetColor(System.Drawing.Color.Gray);
                    StickEntity se = mSteels[i].mSteel.GetStickEntity();
                    int tj = se.GetTopJiaMi(true);
                    int bj = se.GetBotJiaMi(true);
                    p1 = new Pointf(mX - 200, mSteels[i].mStickLevel + bj);
                    p2 = new Pointf(mX + 200, p1.Y);
                    g.SetMode(4);
                    g.DrawLine(p1, p2); 
                    p1 = new Pointf(mX - 200, mSteels[i].mStickLevel + mSteels[i].mStickHeight - tj-se.BeamHeight);
                    p2 = new Pointf(mX + 200, p1.Y);
                    g.DrawLine(p1, p2);
                    g.SetMode(4);
                }
            }
        }


        /// <summary>
        /// Clamps a proposed shift of bar dt so its bottom stays within the stick, inset 100 at
        /// each end when there is no splice, and returns false if it had to clamp. Example: level
        /// 3000, height 3000, mY 3200, len -200 gives bounds 3100–5900, so len becomes -100 and the
        /// result is false.
        /// </summary>
        private bool GetMoveLen(int dt,ref int len)
        {
            int y1 = mSteels[dt].mStickLevel;
            int y2 = y1 + mSteels[dt].mStickHeight;
            if (mSteels[dt].mJieLength == 0)
            {
                y1 += 100;
                y2 -= 100;
            }

            int yp0 = mSteels[dt].mY;
            if (mSteels[dt].mJieType == 3)
            {
                if (yp0 + len > y2)
                {
                    len = y2 - yp0;
                    return false;
                }
                if (yp0 - mSteels[dt].mJieLength + len < y1)
                {
                    len = y1 - (yp0 - mSteels[dt].mJieLength);
                    return false;
                }
            }
            else
            {
                int yp = yp0 + len;
                if (yp > y2)
                {
                    len = y2 - yp0;
                    return false;
                }
                else if (yp < y1)
                {
                    len = y1 - yp0;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Grip indices below the bar count move a bar's bottom. Higher indices are splice grips
        /// for bar index minus count, and both kinds move the bar bottom by the same clamped
        /// amount.
        /// </summary>
        protected override void MoveGrip(Forming.Grip gp, Grand.Vectorf v)
        {
            int st0 = (int)gp.Data;
            bool fJie = st0 >= mSteels.Count;
            int dt = st0;
            if (fJie)
                dt -= mSteels.Count;

            int y1 = mSteels[dt].mStickLevel;
            int y2 = y1 + mSteels[dt].mStickHeight;
            if (mSteels[dt].mJieLength == 0)
            {
                y1 += 100;
                y2 -= 100;
            }
            // The drag distance is truncated to a multiple of 10 toward zero: 37 gives 30, and -37
            // gives -30.
            int len = (int)(((v * Vectorf.YAxis) / 10.0f)) * 10;
            if (fJie)
            {
                // For a splice grip, the splice end must stay at or above the lower bound and the
                // bar bottom at or below the upper bound.
                int yp0 = mSteels[dt].mY - mSteels[dt].mJieLength;
                if (yp0 + len < y1)
                    len = y1 - yp0;

                if (mSteels[dt].mY + len  > y2)
                    len = y2 - mSteels[dt].mY;

            }
            else
            {
                if (mSteels[dt].mY + len > y2)
                    len = y2 - mSteels[dt].mY;

                int yp0=mSteels[dt].mY;
                if (mSteels[dt].mJieType == 3)
                    yp0 -= mSteels[dt].mJieLength;
                if (yp0 + len < y1)
                    len = y1 - yp0;

            }

            // For the lowest bar the top stays put and the length shrinks by the shift. A nonzero
            // cha grows by the same amount, and the change is recorded for SetDataToSteel.
            if (dt == 0)
            {
                mSteels[dt].mY += len;
                mSteels[dt].mLength -= len;
                if (mSteels[dt].mChaLength > 0)
                {
                    mSteels[dt].mChaLength += len;
                    mSteels[dt].mChaLenChange = mSteels[dt].mChaLength - mSteels[dt].mOrignChaLen;
                }
                return;
            }
            // For a higher bar, the bar below is lengthened by the same shift so that its top
            // keeps meeting this bar's bottom.
            if (dt > 0)
            {
                mSteels[dt].mY += len;
                mSteels[dt].mLength -= len;

                mSteels[dt - 1].mLength += len;
            }
        }

        /// <summary>
        /// Applies an edit to every entity in the document. Each entity is cast to LinkSteelArray.
        /// </summary>
        private void FormChangeSteels(int tp, int st, int ed, int len)
        {
            Forming.Forming doc = this.Doc;
            for (int i = 0; i < doc.Entitys.Count; i++)
            {
                LinkSteelArray ls = (LinkSteelArray)doc.Entitys[i];
                ls.ChangeSteels(tp, st, ed, len);
            }
        }

        /// <summary>
        /// Changes only bars whose span for this kind lies within 5 units of st and ed.
        /// </summary>
        private void ChangeSteels(int tp, int st, int ed, int len)
        {
            for (int i = 0; i < mSteels.Count; i++)
            {
                int[] res = mSteels[i].GetLoactionY(tp);
                if (Math.Abs(res[0] - st) > 5 || Math.Abs(res[1] - ed) > 5)
                    continue;

                ChangeSteel(tp, i, len);
            }
        }

        /// <summary>
        /// Applies typed input of field kind dt to bar index. Kind 0 is the shown length, kind 1
        /// the bottom gap, and kind 2 the splice length.
        /// </summary>
        private bool ChangeSteel(int dt, int index, int len)
        {
            if (dt == 0)
            {
                // Example: mLength 3000, splice 500, input 3700 gives a new length of 3200 and dif
                // 200. The bar above then starts 200 higher and is 200 shorter, so its top stays
                // put.
                int st = len - mSteels[index].mJieLength;
                int dif = st - mSteels[index].mLength;
                mSteels[index].mLength = st;
                if (mSteels.Count > index + 1)
                {
                    mSteels[index + 1].mY += dif;
                    mSteels[index + 1].mLength -= dif;
                }
            }
            else if (dt == 1)
            {
                // The input is the new gap above the stick bottom, turned into a shift. Example:
                // stick level 3000, mY 3500, input 800 gives a shift of 300.
                int yp = len + mSteels[index].mStickLevel - mSteels[index].mY;
                bool fShow=GetMoveLen(index, ref yp);
                // If GetMoveLen had to clamp, the edit is dropped entirely rather than applied in
                // part.
                if (!fShow)
                    return false;
                mSteels[index].mY += yp;
                mSteels[index].mLength -= yp;
                if (mSteels[index].mChaLength > 0)
                {
                    mSteels[index].mChaLength += yp;
                    mSteels[index].mChaLenChange = mSteels[index].mChaLength - mSteels[index].mOrignChaLen;
                }
                if (index > 0)
                    mSteels[index - 1].mLength += yp;
            }
            else if (dt == 2)
            {
                // Splice lengths below 250 are ignored, but the method still reports success.
                if (len < 250)
                    return true;
                mSteels[index].mJieLength = len;
            }

            return true;
        }

        /// <summary>
        /// The edit tag is "barIndex,fieldKind" as set in LinkSteel.Draw. A value starting with '='
        /// is applied to every bar in the document whose span for that kind matches this bar's.
        /// Otherwise only this bar changes.
        /// </summary>
        protected override bool ReceiveInput(string edit, string value)
        {
            string[] es = edit.Split(',');
            int dt = int.Parse(es[0]);
            int dt2 = int.Parse(es[1]);
            if (value[0] == '=')
            {
                int[] res = mSteels[dt].GetLoactionY(dt2);
                int len = (int)Grand.Text.Val(value.Substring(1));
                FormChangeSteels(dt2, res[0], res[1], len);
                return true;
            }
            int len1 = (int)Grand.Text.Val(value);
            this.ChangeSteel(dt2, dt, len1);
    
            return true;
        }

        /// <summary>
        /// Adds a bar only if its grid cell is within one of the origin's cell and its end meets
        /// the origin's end within 5 units. It marks the bar selected so it is not linked twice.
        /// </summary>
        internal bool AddSteel(LinkSteel steel, bool fUp)
        {
            if (Math.Abs(mXPos - steel.mXPos) > 1)
                return false;
            if (Math.Abs(mYPos - steel.mYPos) > 1)
                return false;

            float len=0;
            // When fUp is true, the candidate's MovePointF must meet the origin's PointF.
            // Otherwise the origin's MovePointF must meet the candidate's PointF.
            if (fUp)
            {
                Pointf p = this.mPoint;
                Pointf p2 = steel.mSteel.MovePointF;
                Vectorf v = p - p2;
                len = v.Length();

            }
            else
            {
                Pointf p=this.mMovePoint;
                Pointf p2=steel.mSteel.PointF;
                len = (p - p2).Length();
            }
            if (len < 5)
            {
                steel.fSelect = true;
                this.mSteels.Add(steel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Offers each bar of a floor that is not yet selected to AddSteel in one direction.
        /// </summary>
        internal void GetLinkSteelArray(FloorSteelArray steels, bool fUp) 
        {
            for (int i = 0; i < steels.mSteels.Count; i++)
            {
                if (steels.mSteels[i].fSelect)
                    continue;
                AddSteel(steels.mSteels[i], fUp);
            }
        }

        /// <summary>
        /// Sorts bars by bottom height and then trims the list to the contiguous run around the
        /// origin bar.
        /// </summary>
        internal void ReSortSteels()
        {
            mSteels.Sort((a, b) => a.mY.CompareTo(b.mY));
            GetSplitArray();
        }

        /// <summary>
        /// Keeps only the bars joined to the origin bar, where a bar's top lies within 10 units of
        /// the next bar's bottom. Example: bottoms and tops 0–3000, 3000–6000, 6500–9000 with the
        /// origin first keep the first two. If the origin is not found, the scan starts at index 0.
        /// </summary>
        internal void GetSplitArray()
        {
            int index = 0;
            for (int i = 0; i < mSteels.Count; i++)
            {
                if (mSteels[i] == mOrignSteel)
                {
                    index = i;
                    break;
                }
            }
            int si = 0, ei = mSteels.Count;
            for (int i = index; i < mSteels.Count-1; i++)
            {
                int i1 = i + 1;
                int y0 = mSteels[i].mY+mSteels[i].mLength;
                int y1=mSteels[i1].mY;
                if (Math.Abs(y0 - y1) > 10)
                {
                    ei = i + 1;
                    break;
                }
            }
            for (int i = index; i > 0; i--)
            {
                int i2 = i - 1;
                int y0 = mSteels[i2].mY + mSteels[i2].mLength;
                int y1 = mSteels[i].mY;
                if(Math.Abs(y0-y1)>10)
                {
                    si = i;
                    break;
                }
            }

            if (si != 0 || ei != mSteels.Count)
            {
                List<LinkSteel> steels = new List<LinkSteel>();
                for (int i = si; i < ei; i++)
                    steels.Add(mSteels[i]);
                mSteels = steels;

            }
        }

        /// <summary>
        /// Besides comparing the bars in order, a match records the other array in mAddSteels and
        /// sets its fAdd flag, so later write-backs reach it too.
        /// </summary>
        internal bool isEqual(LinkSteelArray steel)
        {
            if (steel == null)
                return false;
            if (this.mSteels.Count != steel.mSteels.Count)
                return false;
            for (int i = 0; i < this.mSteels.Count; i++)
            {
                if (!this.mSteels[i].IsEqual(steel.mSteels[i]))
                    return false;
            }
            this.mAddSteels.Add(steel);
            steel.fAdd = true;
            return true;
        }

        /// <summary>
        /// Returns a vertical line from the bottom of the lowest bar's cha to the top of the last
        /// bar.
        /// </summary>
        public override Forming.Figure Clone()
        {
            int st = mSteels[0].mY - mSteels[0].mChaLength;
            int ed = mSteels[mSteels.Count - 1].mY + mSteels[mSteels.Count - 1].mLength;
            return new Forming.fLine(new Pointf(mX, st), new Pointf(mX, ed));
        }

        /// <summary>
        /// Moves this column to the transformed x, then lays out every column again 400 apart.
        /// Columns left of both min(mX, x1-200) and this one come first in enumeration order,
        /// followed by the rest sorted by x. Example: columns at 0, 400 and 800, with this one
        /// dragged from 800 to 250, end at 0, 400 (this one) and 800.
        /// </summary>
        protected override bool Drag(Grand.MatrixF m, Forming.Editor e)
        {
            Pointf f = new Pointf(mX, 0);
            f = m * f;
            int x1 = (int)f.X;
            int x2 = Math.Min(this.mX, x1 - 200);

            List<LinkSteelArray> es1 = new List<LinkSteelArray>();
            List<LinkSteelArray> es2 = new List<LinkSteelArray>();
            e.ForEach(a =>
            {
                if (a is LinkSteelArray)
                {
                    LinkSteelArray sa = a as LinkSteelArray;
                    if (sa.Equals(this) || sa.mX > x2)
                        es2.Add(sa);
                    else
                        es1.Add(sa);
                }
                return false;
            });
            if (es2.Count == 0)
                return false;
            mX = x1;
            es2.Sort((a, b) => a.mX.CompareTo(b.mX));
            x1 = 0;
            for (int i = 0; i < es1.Count; i++)
            {
                es1[i].mX = x1;
                x1 += 400;
            }
            for (int i = 0; i < es2.Count; i++)
            {
                es2[i].mX = x1;
                x1 += 400;
            }
            return true;
        }

        /// <summary>
        /// Shifts every other column whose x + 200 reaches this one's x right by 400 to make room.
        /// It then sorts all columns and respaces them at 0, 400, 800 and so on before redoing the
        /// document.
        /// </summary>
        internal void FormReSortSteels()
        {
            Forming.Forming doc = this.Doc;
            List<LinkSteelArray> lsts = new List<LinkSteelArray>();
            for (int i = 0; i < doc.Entitys.Count; i++)
            {
                lsts.Add((LinkSteelArray)doc.Entitys[i]);
                if (this != lsts[i])
                {
                    if (lsts[i].mX + 200 >= this.mX)
                        lsts[i].mX += 400;
                }
            }
            lsts.Sort((a, b) => a.mX.CompareTo(b.mX));
            for (int i = 0; i < lsts.Count; i++)
                lsts[i].mX = i * 400;
            doc.Redo();
        }

    }

    /// <summary>
    /// Holds the bars of one floor that GetLinkSteelArray scans when building chains.
    /// </summary>
    class FloorSteelArray 
    {
        internal List<LinkSteel> mSteels;

        internal void Add(LinkSteel steel)
        {
            mSteels.Add(steel);
        }

        public FloorSteelArray()
        {
            mSteels = new List<LinkSteel>();
        }
    }
}
