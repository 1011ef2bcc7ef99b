/*
 * Draws the vertical steels of one column entity as figures on a Forming drawing control, with X
 * giving each steel's column and Y giving height, and stacks the steels of the entities above and
 * below it. The constructor gathers VertSteel lists from the current, upper and lower StickEntity
 * shapes and hands them to RViewList. RViewList turns them into view figures in 300-unit columns,
 * and a top or bottom steel that lies close to a current steel shares that steel's column. Drawing
 * runs through two callbacks: startDraw draws gray split lines per band from the ViewGuJin
 * figure's values, and endDraw draws floor labels, level markers, the focused steel's dimension
 * line and each visible steel's DrawJieTou. Focus is shared with LeftView through static
 * FocusSteel fields, while SaveChange, ReSetList and the ReSort methods write back edits or
 * recompute columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Forming;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// Y runs along height: the current entity's base sits at 0, the upper entity starts at
    /// mEnt.Height and the lower one lies below 0.
    /// </summary>
    class RightView : Forming.Forming
    {
        private LeftView mView;
        internal StickEditForm Form;
        /// <summary>
        /// mUpEnt and mDnEnt are the first entries of the upper and lower lists; they stay null
        /// when a list is null or empty, which turns off that band's split lines in startDraw.
        /// </summary>
        internal StickEntity mEnt, mUpEnt, mDnEnt;
        /// <summary>
        /// mUpEnts and mDnEnts stay null unless the constructor got a non-empty list; endDraw
        /// checks them before labelling the upper or lower band.
        /// </summary>
        private List<StickEntity> mUpEnts;
        internal List<StickEntity> mDnEnts;
        ViewGuJin GujinView;
        /// <summary>
        /// Static, so every RightView shares one focused steel; FigureClick sets it and ClearSelect
        /// clears it together with LeftView.FocusSteel.
        /// </summary>
        internal static ViewSteelBase FocusSteel;
        

        public RightView(StickEntity ent, IList<StickEntity> upEnts, IList<StickEntity> dnEnts, TestEntityNew dixing, List<StickRoof> roofs)
        {
            this.mEnt = ent;
            this.Dock = System.Windows.Forms.DockStyle.Fill;

            this.BackColor = System.Drawing.Color.Black;
            // The two callbacks add the non-figure drawing: split lines in startDraw, labels and
            // dimension lines in endDraw.
            this.StartDraw = this.startDraw;
            this.EndDraw = this.endDraw;
            this.SelectOne = true;
            SelectionClear += ClearSelect;
            // Steels of all upper entities are merged into one list, so the view treats them as
            // one set of top steels whichever entity they came from.
            List<VertSteel> ups = new List<VertSteel>();
            if (upEnts != null && upEnts.Count > 0)
            {
                mUpEnt = upEnts[0];
                mUpEnts = upEnts.ToList();
                foreach (var upEnt in upEnts)
                {
                    ups.AddRange(upEnt.Shape.mVerts);
                }
            }
            List<VertSteel> dowmnJins = new List<VertSteel>();
            if (dnEnts != null && dnEnts.Count > 0)
            {
                mDnEnt = dnEnts[0];
                mDnEnts = dnEnts.ToList();
                foreach (var upEnt in dnEnts)
                {
                    dowmnJins.AddRange(upEnt.Shape.mVerts);
                }
            }
          

            // RViewList lays out the steels and must be assigned before the ViewGuJin below, which
            // reads mList.CurJins.
            this.Entitys = new RViewList(this.mEnt.Shape.mVerts, ups, dowmnJins, this, dixing, roofs);
            // The ViewGuJin gets -600, the same amount startDraw subtracts from the leftmost
            // current steel X; Add keeps it in mGuJins, so it is counted and indexed after all
            // steels.
            GujinView = new ViewGuJin(-600, this, mList.CurJins);
            Entitys.Add(GujinView);
        }

        internal void UpdateGuJin()
        {
            // CreateTrunk runs only while the fDaJieJiaGu flag on PillarForm.FloorGridView is set;
            // otherwise the call does nothing.
            if (PillarForm.FloorGridView.fDaJieJiaGu)
            {
                GujinView.CreateTrunk();
            }
        }

        internal void AddRecord( RecordStep step)
        {
            Form.AddRecord(step);
        }

        internal void SaveChange()
        {
            // Each figure writes its edits back through SaveToVertSteel; see
            // RViewList.SaveEntities.
            mList.SaveEntities();
        }

        internal void ReSetList()
        {
            // Recomputes the column X values, then repaints so they show.
            mList.ReSetList(this);
            Invalidate();
        }



        /// <summary>
        /// The Entitys collection cast with as, so it is null if Entitys holds another collection
        /// type.
        /// </summary>
        internal RViewList mList
        {
            get { return this.Entitys as RViewList; }
        }

        /// <summary>
        /// Hooked to SelectionClear in the constructor; clearing both static focus fields stops
        /// endDraw from drawing a dimension line.
        /// </summary>
        private void ClearSelect(Forming.Forming control)  
        {
            FocusSteel = null;
            LeftView.FocusSteel = null;
        }
        internal void SetView(LeftView view)
        {
            mView = view;
            // Each call adds another handler to the left view's FigureClickEntity, so calling it
            // twice runs FigureClick twice per click.
            this.mView.FigureClickEntity += this.FigureClick;
        }

        /// <summary>
        /// Only an EditBotSteel click changes focus: the left view keeps the clicked figure and
        /// this view focuses its mEditSteel, which endDraw matches by reference against the list
        /// entries.
        /// </summary>
        void FigureClick(Forming.Forming control, Forming.Figure sender, Pointf pt)
        {
            if (!(sender is EditBotSteel))
                return;

            LeftView.FocusSteel = (EditBotSteel)sender;
            FocusSteel = ((EditBotSteel)sender).mEditSteel;
            Invalidate();
        }
        /// <summary>
        /// Draws split lines for up to three bands: the current one from Y 0 to mEnt.Height, the
        /// upper one from mEnt.Height upward and the lower one from -mDnEnt.Height to 0. With no
        /// current steels nothing is drawn, even when upper or lower steels exist.
        /// </summary>
        private void startDraw(Forming.FigureCollection fs, Forming.Monitor g)
        {
            if (mList.CurJins == null || mList.CurJins.Length == 0)
                return;

            // The span comes from the steels' column X values; the current band's line starts 600
            // further left, so columns 0 to 900 give a line from -850 to 1150 once the 250 margins
            // are added.
            int min = mList.CurJins.Min(p => p.X);
            int max = mList.CurJins.Max(p => p.X);

            DrawGuJinSplitLine(g, this.mEnt, 0, mEnt.Height, min - 600, max);
            if (mUpEnt != null && mList.TopJins != null && mList.TopJins.Length > 0)
            {
                min = mList.TopJins.Min(p => p.X);
                max = mList.TopJins.Max(p => p.X);
                DrawGuJinSplitLine(g, this.mUpEnt, mEnt.Height, mUpEnt.Height, min, max);
            }
            if (mDnEnt != null && mList.BotJins != null && mList.BotJins.Length > 0)
            {
                min = mList.BotJins.Min(p => p.X);
                max = mList.BotJins.Max(p => p.X);
                DrawGuJinSplitLine(g, this.mDnEnt, -mDnEnt.Height, mDnEnt.Height, min, max);
            }
        }

        /// <summary>
        /// A new DimensionStyle is built on each access, so changes to a returned object do not
        /// carry over to the next call.
        /// </summary>
        Forming.DimensionStyle FloorTextStyle
        {
            get
            {
                return new DimensionStyle()
                {
                    TextHeight = 100,
                    ArrowSize = 40,
                    ArrowType = Forming.ArrowType.ObliqueArrow,
                    DimensionLineColor = Color.White,
                    ExtensionLineColor = Color.White,
                    TextColor = System.Drawing.Color.Cyan,
                };
            }
        }

        /// <summary>
        /// Draws up to two horizontal lines in a band that starts at Y level and spans height: one
        /// bJia above the base and one tJia plus the beam height below the top, each running 250
        /// past left and right. The beam height and both offsets come from the ViewGuJin figure,
        /// not from ent.
        /// </summary>
        private void DrawGuJinSplitLine(Forming.Monitor g, StickEntity ent, int level, int height, int left, int right)
        {
            g.SetColor(Color.Gray);
            var trunk = GujinView;
            int beamH = trunk.BeamHeight;
            int tJia = trunk.GetJiamiT();
            int bJia = trunk.GetJiamiB();

            // When the offsets do not fit in the clear height (height minus beam), the bottom
            // offset takes all of it and the top line is dropped. Example: height 3000, beam 500,
            // tJia 1500, bJia 1200 sum to 2700 >= 2500, so bJia becomes 2500, tJia becomes 0, and
            // one line is drawn at level + 2500.
            if (tJia + bJia >= height - beamH)
            {
                bJia = height - beamH;
                tJia = 0;
            }
            Pointf pLt = new Pointf(left - 250, level + bJia);
            Pointf pRb = new Pointf(right + 250, pLt.Y);
            g.SetMode(4);

            // Without clamping, height 3000, beam 500, tJia 800 and bJia 900 give lines at level +
            // 900 and level + 1700.
            Pointf pSt = new Pointf(left - 250, level + height - tJia - beamH);
            Pointf pCe = new Pointf(right + 250, pSt.Y);

            // Nothing is drawn when the bottom offset reaches the full band height or when the
            // beam and top offset leave no room.
            if (bJia < height && height - tJia - beamH > 0)
            {
                int can = height - beamH - tJia;
                int cbn = bJia;
                // If the top line would fall below the bottom one, both move to half the clear
                // height, e.g. level + 1250 for height 3000 and beam 500.
                if (can < cbn)
                {
                    float half = (height - beamH) / 2.0f;
                    pLt.Y = level + half;
                    pRb.Y = pSt.Y = pCe.Y = pLt.Y;
                }
                // A zero offset draws no line, so both offsets at zero leave the band empty.
                if (bJia > 0)
                    g.DrawLine(pLt, pRb);
                if (tJia > 0)
                    g.DrawLine(pSt, pCe);
            }
            g.SetMode(4);
        }

        /// <summary>
        /// Draws a level marker with its tip at (x, height): two strokes rise 100 to either side,
        /// and a horizontal stroke at height + 100 runs from x - 250 to x + 100. The label, len
        /// followed by "(m)", is always placed at X -1950 whatever x is.
        /// </summary>
        private void DrawLevel(int x, int height,Monitor g, double len)
        {
            g.SetColor(Color.Orange);
            
            Pointf p1 = new Pointf(x , height);
            Pointf p2 = new Pointf(x + 100, height + 100);
            Pointf p3 = new Pointf(x - 100, p2.Y);
            Pointf p4 = new Pointf(x - 250, p2.Y);

            g.DrawLine(p1, p2);
            g.DrawLine(p1, p3);
            g.DrawLine(p4, p2);
            string text = Utilty.DoubleToString(len) + "(m)";
            g.DrawText(text, new Pointf(-1000 - 950, p2.Y), size: 100, alignment: 1, xscale: 0.7f);
        }

        /// <summary>
        /// Labels one band from botHeight to topHeight: a vertical dimension at X -1300, the floor
        /// name and the entity name (250 lower) centred in the band at X -1800, level markers at
        /// both ends, and lines from X 0 along the X axis at both heights.
        /// </summary>
        private void DrawEntFloorName(Monitor g, StickEntity ent, int botHeight, int topHeight)
        {
            Pointf p1 = new Pointf(-1300, topHeight);
            Pointf p2 = new Pointf(-1300, botHeight);
            Forming.Monitor.DimRotated(g, this.FloorTextStyle, Vectorf.YAxis, p1, p2, new Pointf(p2.X - 50, p2.Y), "");

            g.SetColor(Color.White);
            g.DrawText(ent.Floor.Name, new Pointf(-1800 , 0.5 * (botHeight + topHeight)), size: 200, alignment: 1, xscale: 0.7f);
            g.DrawText(ent.Name, new Pointf(-1800, 0.5 * (botHeight + topHeight) - 250), size: 200, alignment: 1, xscale: 0.7f);
            
            // Levels are divided by 1000 for the label, so Level 3600 with Height 3000 gives 3.6
            // at the base and 6.6 at the top; the markers' drawn heights still come from botHeight
            // and topHeight.
            double lit = ent.Level / 1000.0;
            DrawLevel(-1800, botHeight, g, lit);

            double lat = (ent.Level + ent.Height) / 1000.0;
            DrawLevel(-1800, topHeight, g, lat);

            g.SetColor(Color.Chocolate);
            g.SetMode(4);
            g.DrawLine(new Pointf(0, botHeight), Vectorf.XAxis);
            g.DrawLine(new Pointf(0, topHeight), Vectorf.XAxis);
            g.SetMode(4);
        }

        /// <summary>
        /// Draws one label band per entity, then the focused steel's dimension line within its own
        /// band, then DrawJieTou for each visible steel.
        /// </summary>
        private void endDraw(Forming.FigureCollection fs, Forming.Monitor g)
        {
            g.SetColor(Color.Chocolate);

            int ch = mEnt.Height;
            DrawEntFloorName(g, mEnt, 0, ch);
            // uh and dh stay 0 without upper or lower entities, so a focused top steel then gets
            // the range ch to 0 and a focused bottom steel 0 to 0.
            int uh = 0, dh = 0;
            if (mUpEnts != null)
            {
                // The upper band rises from the current top by the difference in TopLevel, e.g. ch
                // 3000 with TopLevels 3000 and 6300 gives a band from 3000 to 6300.
                uh = ch + mUpEnts[0].TopLevel - mEnt.TopLevel;
                DrawEntFloorName(g, mUpEnts[0], ch, uh);

            }

            if (mDnEnts != null)
            {
                // The lower band's depth is the gap between the two bases (Floor.Level plus
                // mDisFloor), e.g. 3000 + 0 against 0 + 0 gives -3000 to 0; startDraw uses the
                // lower entity's Height there instead.
                dh = mEnt.Floor.Level + mEnt.mDisFloor - mDnEnts[0].Floor.Level - mDnEnts[0].mDisFloor;
                DrawEntFloorName(g, mDnEnts[0], -dh, 0);
            }

            for (int i = 0; i < mList.Count; i++)
            {
                // Compared by reference with the static FocusSteel; a mid steel gets its dimension
                // line even when hidden, top and bottom steels only when visible.
                if (mList[i] == FocusSteel)
                {
                    if (mList[i] is ViewSteelMid)
                        ((mList[i] as ViewSteelBase)).DrawDimLine(g, 0, ch);
                    else if (mList[i] is ViewSteelTop && mList[i].Visible)
                        ((mList[i] as ViewSteelBase)).DrawDimLine(g, ch, uh);
                    else if (mList[i] is ViewSteelBot && mList[i].Visible)
                        ((mList[i] as ViewSteelBase)).DrawDimLine(g, -dh, 0);
                }
                if (mList[i] is ViewSteelBase && mList[i].Visible)
                {
                    ((mList[i] as ViewSteelBase)).DrawJieTou(g);
                }


                
            }
            
        }

        /// <summary>
        /// FigureCollection over fixed arrays of mid, top and bottom steel figures plus a list of
        /// ViewGuJin figures; Count sums all four, with a null top or bottom array counting as 0.
        /// </summary>
        internal class RViewList : Forming.FigureCollection
        {
            /// <summary>
            /// mJins always holds an array after construction, empty when no mid steels were given;
            /// mTopJin and mBotJin stay null when their input list was null or empty.
            /// </summary>
            public ViewSteelMid[] mJins;
            public ViewSteelTop[] mTopJin;
            public ViewSteelBot[] mBotJin;
            public List<ViewGuJin> mGuJins;

            /// <summary>
            /// Each figure writes its state back into its VertSteel; null or empty groups are
            /// skipped.
            /// </summary>
            internal void SaveEntities()
            {
                if (mJins != null)
                {
                    for (int j = 0; j < mJins.Length; j++)
                    {
                        mJins[j].SaveToVertSteel();
                    }
                }
                if (mTopJin != null)
                {
                    for (int j = 0; j < mTopJin.Length; j++)
                    {
                        mTopJin[j].SaveToVertSteel();
                    }
                }
                if (mBotJin != null)
                {
                    for (int j = 0; j < mBotJin.Length; j++)
                    {
                        mBotJin[j].SaveToVertSteel();
                    }
                }
                if (mGuJins != null && mGuJins.Count > 0)
                {
                    for (int j = 0; j < mGuJins.Count; j++)
                    {
                        mGuJins[j].SaveToVertSteel();
                    }
                }
            }


            internal ViewSteelMid[] CurJins
            {
                get { return mJins; }
            }

            internal ViewSteelTop[] TopJins
            {
                get { return mTopJin; }
            }

            internal ViewSteelBot[] BotJins
            {
                get { return mBotJin; }
            }

            public RViewList(IList<VertSteel> js, IList<VertSteel> tjs, IList<VertSteel> bjs, RightView view, TestEntityNew dixing, List<StickRoof> roofs)
            {
                mGuJins = new List<ViewGuJin>();
                
                SetSteels(js, tjs, bjs, view, dixing, roofs);
            }

            /// <summary>
            /// Puts the mids at i * 300 and drops links that a nonzero TopGou rules out: a mid
            /// loses its DnSteel when that steel's TopGou is set, and its UpSteel when its own
            /// TopGou is set.
            /// </summary>
            internal void ReSetList(RightView view)
            {
                // Unlinked tops start after the mids: with 4 mids at X 0 to 900 curW is 1200, so
                // they get 1500, 1800 and so on; linked tops take their DnSteel's X.
                int curW = mJins.Length * 300;
                if (mJins != null)
                {
                    
                    for (int i = 0; i < mJins.Length; i++)
                    {
                        
                        mJins[i].X = i * 300;
                        if (mJins[i].DnSteel != null && mJins[i].DnSteel.TopGou != 0)
                            mJins[i].DnSteel = null;
                        if (mJins[i].UpSteel != null && mJins[i].TopGou != 0)
                            mJins[i].UpSteel = null;
                    }
                }

                if (mTopJin != null)
                {
                    for (int i = 0; i < mTopJin.Length; i++)
                    {
                        if (mTopJin[i].DnSteel != null)
                        {
                            mTopJin[i].X = mTopJin[i].DnSteel.X;
                        }
                        else
                        {
                            mTopJin[i].X = curW + 300;
                            curW += 300;

                        }
                    }
                }

                 // Bottoms restart from the same curW, so unlinked bottoms reuse the X values of
                 // unlinked tops; linked ones take the X of the steel GetUpSteel returns.
                 curW = mJins.Length * 300;
                if (mBotJin != null)
                {
                    for (int i = 0; i < mBotJin.Length; i++)
                    {
                        ViewSteelBase upSteel= mBotJin[i].GetUpSteel();
                        if (upSteel != null)
                        {
                            mBotJin[i].X = upSteel.X;
                        }
                        else
                        {
                            mBotJin[i].X = curW + 300;
                            curW += 300; 
                        }

                    }
                }
            }
            /// <summary>
            /// Creates one ViewSteelMid per input steel at xLast, xLast + 300 and so on, leaving
            /// xLast one column past the last mid (1200 for 4 mids from 0); a null list gives an
            /// empty mJins.
            /// </summary>
            private void SetCurJins(IList<VertSteel> midJins, ref int xLast, RightView view, List<ViewSteelMid> curSteels, TestEntityNew te , List<StickRoof> roofs)
            {
                for (int i = 0; i < (midJins == null ? 0 : midJins.Count); i++)
                {
                    ViewSteelMid ent = new ViewSteelMid(midJins[i], view, xLast);
                    // mDiXingDis is the Z that te returns at the steel's MovePoint minus the
                    // entity's base (Floor.Level + mDisFloor), truncated to int; it is left unset
                    // when te is null or returns no point.
                    if (te != null)
                    {
                        Point2d Pm = midJins[i].MovePoint;

                        var pt = te.GetPointAt(Pm);
                        if(pt!=null)
                        {
                            ent.mDiXingDis = (int)(pt.Value.Z - (view.mEnt.Floor.Level + view.mEnt.mDisFloor));
                        }
                    }
                   
                    // The first roof in list order that returns a point wins; mRoofDis is its Z
                    // less 50 less the entity top (Level + Height), e.g. Z 6200, Level 3000 and
                    // Height 3000 give 150.
                    if (roofs != null && roofs.Count > 0)
                    {
                        Point2d Pm = midJins[i].MovePoint;
                        Point3d? pt = null;
                        for (int j = 0; j < roofs.Count;j++ )
                        {
                            pt = roofs[j].GetPointAt(Pm);
                            if (pt !=null)
                            {
                                break;
                            }
                        }
                        
                        if (pt != null)
                        {
                            ent.mRoofDis = (int)(pt.Value.Z - 50 - (view.mEnt.Level + view.mEnt.Height));
                        }
                    }
                    curSteels.Add(ent);
                    xLast += 300;
                }
                mJins = curSteels.ToArray();
            }
            /// <summary>
            /// Matches each top steel to the nearest mid with TopGou 0 whose Point lies within
            /// distance 5 of the top's MovePoint; a matched top takes the mid's X and is attached
            /// with SetUpSteel, and the rest get new columns from xLast in steps of 300. An empty
            /// list leaves mTopJin null.
            /// </summary>
            private void SetTopJins(IList<VertSteel> topJins, int xLast, RightView view, List<ViewSteelMid> curSteels)
            {
                if (topJins.Count == 0)
                    return;
                    
                int xNew = xLast;
                List<ViewSteelTop> tops = new List<ViewSteelTop>();
                for (int i = 0; i < topJins.Count; i++)
                {
                    // The threshold is compared with squared lengths, so 25 means a distance under
                    // 5; a point exactly 5 away does not match.
                    double mind = Math.Pow(5, 2);
                    ViewSteelTop ent = new ViewSteelTop(topJins[i], view);
                    tops.Add(ent);
                    Point2d Pm = topJins[i].MovePoint;

                    ViewSteelMid find = null;
                    // Mids that already have a match are not excluded, so two top steels near one
                    // mid both take its X and both go to SetUpSteel.
                    for (int j = 0; j < curSteels.Count; j++)
                    {
                        if (curSteels[j].TopGou==0)
                        {
                            Point2d pt = curSteels[j].mVertSteel.Point;
                            double len = (Pm - pt).LengthSqrd();
                            if (len < mind)
                            {
                                find = curSteels[j];
                                mind = len;
                            }
                        }
                       
                    }

                    if (find != null)
                    {
                        ent.X = find.X;
                        // The offset runs from the top's MovePoint to the mid's Point.
                        Vectorf vec = new Vectorf(find.mVertSteel.Point.X - Pm.X, find.mVertSteel.Point.Y - Pm.Y);
                        find.SetUpSteel(ent, vec, false);
                    }
                    else
                    {
                        ent.X = xNew;
                        xNew += 300;
                    }
                }
                mTopJin = tops.ToArray();
            }

            /// <summary>
            /// Matches bottom steels like SetTopJins, except that it compares the bottom's Point
            /// with each mid's MovePoint and attaches with SetDownSteel, using the offset from the
            /// mid's Point to the bottom's Point.
            /// </summary>
            private void SetBotJins(IList<VertSteel> botJins, int xLast, RightView view, List<ViewSteelMid> curSteels)
            {
                if (botJins.Count == 0)
                    return;


              
                int xNew = xLast;
                // If any mid has Length 0, unmatched bottoms start at X 0 instead of after the
                // mids, so they share columns with the first mids.
                for (int j = 0; j < curSteels.Count; j++)
                {
                    if (curSteels[j].Length == 0)
                    {
                        xNew = 0;
                        break;
                    }
                }

                    List<ViewSteelBot> tops = new List<ViewSteelBot>();
                for (int i = 0; i < botJins.Count; i++)
                {
                    double mind =Math.Pow(  5,2);
                    ViewSteelBot ent = new ViewSteelBot(botJins[i], view);
                    tops.Add(ent);
                    Point2d Pm = botJins[i].Point;

                    ViewSteelMid find = null;
                    for (int j = 0; j < curSteels.Count; j++)
                    {
                        // A bottom with TopGou set leaves the loop before comparing any mid, so it
                        // always gets a new column.
                        if (ent.TopGou != 0)
                            break;
                        Point2d pt = curSteels[j].mVertSteel.MovePoint;
                        double len = (Pm - pt).LengthSqrd();
                        if (len < mind)
                        {
                            find = curSteels[j];
                            mind = len;
                        }
                    }

                    if (find != null)
                    {
                        ent.X = find.X;
                        Vectorf vec = new Vectorf( Pm.X - find.mVertSteel.Point.X, Pm.Y -find.mVertSteel.Point.Y);
                        find.SetDownSteel(ent, vec, false);
                    }
                    else
                    {
                        ent.X = xNew;
                        xNew += 300;
                    }
                }
                mBotJin = tops.ToArray();
            }

            /// <summary>
            /// Mids are built first because the top and bottom passes match against curSteels and
            /// start new columns at the xLast it returns; both passes start from that same xLast,
            /// so unmatched tops and bottoms share X values.
            /// </summary>
            void SetSteels(IList<VertSteel> midJins, IList<VertSteel> topJins, IList<VertSteel> botJins,
                RightView view, TestEntityNew te, List<StickRoof> roofs)
            {

                List<ViewSteelMid> curSteels = new List<ViewSteelMid>();
                int xLast = 0;
                SetCurJins(midJins, ref xLast, view, curSteels, te, roofs);
                if(topJins!=null)
                    SetTopJins(topJins, xLast, view, curSteels);
                if (botJins != null)
                    SetBotJins(botJins, xLast, view, curSteels);
            }

            private int tCount
            {
                get
                {
                    if (mTopJin != null)
                        return mTopJin.Length;
                    return 0;
                }
            }

            private int bCount
            {
                get
                {
                    if (mBotJin != null)
                        return mBotJin.Length;
                    return 0;
                }
            }

            public int Count
            {
                get { return (mJins == null ? 0 : mJins.Length) + tCount +bCount  + mGuJins.Count; }
            }

            /// <summary>
            /// The order is mids, then bottoms, then tops, then ViewGuJin figures: with 4 mids, 2
            /// bottoms and 3 tops, indexes 4 and 5 are bottoms, 6 to 8 are tops and 9 onward are
            /// ViewGuJin figures.
            /// </summary>
            public Forming.Figure this[int i]
            {
                get
                {
                    if (i < mJins.Length)
                        return mJins[i];
                    else if (i < mJins.Length + bCount)
                        return mBotJin[i - mJins.Length];
                    else if (i < mJins.Length + bCount + tCount)
                        return mTopJin[i - mJins.Length - bCount];
                    return mGuJins[i - mJins.Length - tCount - bCount];
               }
            }
            /// <summary>
            /// Only ViewGuJin figures are kept; any other figure passed in is ignored.
            /// </summary>
            public void Add(Figure e)
            {
                if (e is ViewGuJin)
                    mGuJins.Add(e as ViewGuJin);
            }

            public void AddRange(IList<Figure> es)
            {

            }

            public void Clear()
            {

            }

            public void ForEach(Func<Figure, bool> f)
            {

            }

            public void Remove(Figure e)
            {

            }
        }

        /// <summary>
        /// Moves top steels without a DnSteel into columns 300 apart after the last mid's X, e.g.
        /// 1200, 1500 when the last mid is at 900; linked tops keep their X. It reads the last mid
        /// first, so mJins must be non-empty.
        /// </summary>
        internal void ReSortUpSteel()
        {
            int startx = mList.mJins[mList.mJins.Length - 1].X ;
            if (mList.mTopJin == null)
                return;

            for (int i = 0; i < mList.mTopJin.Length; i++)
            {
                if (mList.mTopJin[i].DnSteel == null)
                {
                    startx += 300;
                    mList.mTopJin[i].X = startx;
                }
            }
        }

        /// <summary>
        /// Moves bottom steels whose mUpSteel field is null the same way, starting again from the
        /// last mid's X, so they can take the same X values as re-sorted tops.
        /// </summary>
        internal void ReSortDownSteel()
        {
            int startx = mList.mJins[mList.mJins.Length - 1].X;
            if (mList.mBotJin == null)
                return;
            for (int i = 0; i < mList.mBotJin.Length; i++)
            {
                if (mList.mBotJin[i].mUpSteel == null)
                {
                    startx += 300;
                    mList.mBotJin[i].X = startx;

                }
            }
        }
    }
}
