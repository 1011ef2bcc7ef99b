/*
 * Shows the vertical bars of a set of stick entities as groups of linked bars in a Forming drawing
 * control, lets the user add and delete dimension lines, and writes the edited data back. The
 * internal constructor groups bars (GetAllSteelArrays, IsAddIn), keeps arrays whose fAdd flag is
 * false, sorts them and lays them out 400 units apart. _EndDraw overlays a marker for each
 * distinct floor level, _ContentChange sets fChange, and both the save button and the closing
 * prompt call SetDataToSteel on every displayed array. Window size persists through ConfigKeeper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Forming;

namespace PillarProject
{
    public partial class LinkDisplayForm : Form
    {
        /// <summary>
        /// Created only by the internal constructor; the parameterless constructor leaves it null,
        /// so Load and the buttons rely on the internal constructor being used.
        /// </summary>
        private Forming.Forming mForm;


        public LinkDisplayForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Wraps every vertical bar of the floor's stick entities in a LinkSteel, then hands that
        /// whole set and fUp to GetLinkSteelArray on each array.
        /// </summary>
        private void GetSteels(List<LinkSteelArray> arrays, PillarFloor floor, bool fUp)
        {
            List<StickEntity> ents = floor.Ents.GetStickEnts();
            FloorSteelArray fArr = new FloorSteelArray();
            for ( int i = 0; i < ents.Count; i++)
            {
                foreach (VertSteel s in ents[i].Shape.mVerts)
                {
                    fArr.Add(new LinkSteel(s));
                }
            }
            for (int i = 0; i < arrays.Count; i++)
            {
                arrays[i].GetLinkSteelArray(fArr, fUp);
            }
        }


        /// <summary>
        /// Starts one LinkSteelArray per vertical bar of each entity, then offers every bar of each
        /// corresponding entity from GetDuiYingEnts to those arrays; a bar that no array accepts
        /// starts a new array. Null or empty input returns an empty list.
        /// </summary>
        private List<LinkSteelArray> GetAllSteelArrays(List<StickEntity> sts)
        {
            List<LinkSteelArray> retArrs = new List<LinkSteelArray>();
            if (sts == null || sts.Count == 0)
            {
                return retArrs;
            }
            for (int i = 0; i < sts.Count; i++)
            {
                int lv = sts[i].Level;
                List<LinkSteel> stls = (from s in sts[i].Shape.mVerts
                                        select new LinkSteel(s)).ToList();
                List<LinkSteelArray> thisArrs = (from s in stls
                                                select new LinkSteelArray(s)).ToList();
                List<StickEntity> duiys = PillarForm.FloorGridView.GetDuiYingEnts(sts[i]);
                for ( int j = 0; j < duiys.Count; j++)
                {
                    List<LinkSteel> duiyStls = (from s in duiys[j].Shape.mVerts
                                                select new LinkSteel(s)).ToList();
                    // True only when the corresponding entity has a higher Level; an equal level
                    // counts as not up.
                    bool fUp = duiys[j].Level > lv;
                    for (int k = 0; k < duiyStls.Count; k++)
                    {
                        bool fAdd = IsAddIn(duiyStls[k], thisArrs, fUp);
                        if (!fAdd)
                        {
                            IsAddIn(duiyStls[k], thisArrs, fUp);
                            thisArrs.Add(new LinkSteelArray(duiyStls[k]));
                        }
                    }
                }
                // Arrays built for different entities are appended here without being compared
                // with each other; the constructor's isEqual pass handles that.
                retArrs.AddRange(thisArrs);
            }
            return retArrs;
        }

        /// <summary>
        /// Tries the arrays in list order and stops at the first whose AddSteel accepts the bar, so
        /// a bar joins at most one array.
        /// </summary>
        private bool IsAddIn(LinkSteel steel, List<LinkSteelArray> array, bool fUp)
        {
            for ( int i = 0; i < array.Count; i++)
            {
                if (array[i].AddSteel(steel, fUp))
                {
                    return true;
                }
            }
            return false;
        }

        internal LinkDisplayForm( List<StickEntity> sts, PillarFloor floor )
        {
            InitializeComponent();
            mForm = new Forming.Forming();
            mForm.Dock = DockStyle.Fill;
            // Brought to front after InitializeComponent so that, with Dock.Fill, it is docked
            // last and fills the space left below the tool strip.
            this.Controls.Add(mForm);
            mForm.BringToFront();
            mForm.BackColor = Color.Black;
            mForm.EndDraw += new Action<FigureCollection, Monitor>(_EndDraw);

            mForm.SelectOne = true;
            // A stored width or height of 0, which is also the default when nothing is stored,
            // opens the form maximized; FormClosing stores 0 for a maximized window.
            int w = Grand.ConfigKeeper.GetValue<int>("LIB_LIN_SHOW_W", 0);
            int h = Grand.ConfigKeeper.GetValue<int>("LIB_LIN_SHOW_H", 0);
            if (w == 0 || h == 0)
            {
                WindowState = FormWindowState.Maximized;
            }
            else 
            {
                WindowState = FormWindowState.Normal;
                this.Size = new Size(w, h);
            }

            #region 轴向筋集
            List<LinkSteelArray> arrays = GetAllSteelArrays(sts);
            arrays.ForEach(p => p.ReSortSteels());
            #endregion

            #region 明细图
            // fAdd is re-read for both i and j, so an array flagged during an earlier isEqual call
            // is skipped in later comparisons and never reaches fs.
            List<LinkSteelArray> fs = new List<LinkSteelArray>();
            for (int i = 0; i < arrays.Count; i++)
            {
                if (!arrays[i].fAdd)
                {
                    for (int j = i + 1; j < arrays.Count; j++)
                    {
                        if (!arrays[j].fAdd)
                        {
                            arrays[i].isEqual(arrays[j]);
                        }
                    }
                    fs.Add(arrays[i]);
                }
            }
            // Orders by ZJ of the first bar, ties by bar count ascending; for example ZJ 20 comes
            // before ZJ 25 with 3 bars, which comes before ZJ 25 with 5 bars. Every array in fs
            // needs at least one bar for mSteels[0].
            fs.Sort((a,b) => 
                { 
                    if (a.mSteels[0].mSteel.JB.ZJ == b.mSteels[0].mSteel.JB.ZJ)
                    {
                        return a.mSteels.Count.CompareTo(b.mSteels.Count);
                    }
                    return a.mSteels[0].mSteel.JB.ZJ.CompareTo(b.mSteels[0].mSteel.JB.ZJ); 
                }
                );

            // Places the arrays left to right at x = 0, 400, 800 and so on, in sorted order.
            for (int i = 0; i < fs.Count; i++)
            {
                fs[i].mX = i * 400;
            }

            this.mForm.Entitys.AddRange(fs.ToArray());
            #endregion
            // Attached after the arrays are added; from here any content change marks the form as
            // modified.
            mForm.ContentChange +=new ContentEventHandler(_ContentChange);
            mForm.ShowAll(0.2f);
        }

        /// <summary>
        /// Gathers the distinct floor levels of all drawn arrays and, for each, draws a magenta
        /// level symbol at x = -500, y = level, labelled in white with the level in metres. A level
        /// of 3500 is shown from DoubleToString(3.5) followed by "m".
        /// </summary>
        private void _EndDraw(FigureCollection col, Monitor g)
        {
            List<int> levs = new List<int>();
            for (int i = 0; i < col.Count; i++)
            {
                LinkSteelArray arr = col[i] as LinkSteelArray;
                List<int> nlevs = arr.GetAllFloorLevs();
                for ( int j = 0; j < nlevs.Count; j++)
                {
                    if (!levs.Contains(nlevs[j]))
                    {
                        levs.Add(nlevs[j]);
                    }
                }
            }
            for ( int i = 0; i < levs.Count; i++)
            {
                g.SetColor(Color.Magenta);
                // Base line spans x -550 to -450; topt is 50 above; the two slanted lines from x
                // -540 and -460 meet at pt to form a triangle; the top line runs from x -600 to
                // -460.
                Pointf pt = new Pointf(-500, levs[i]);
                g.DrawLine(pt - Vectorf.XAxis * 50, pt + Vectorf.XAxis * 50);
                Pointf topt = pt + Vectorf.YAxis * 50;
                g.DrawLine(topt - Vectorf.XAxis * 40, pt);
                g.DrawLine(topt + Vectorf.XAxis * 40, pt);
                g.DrawLine(topt - Vectorf.XAxis * 100, topt + Vectorf.XAxis * 40);
                string s = Utilty.DoubleToString((double)levs[i] / 1000);
                g.SetColor(Color.White);
                g.DrawText(s + "m", topt, 100, 0, 1, 0.7f);
            }
        }

        /// <summary>
        /// Set by every content change and never reset; read only by the closing prompt.
        /// </summary>
        private bool fChange = false;
        private void _ContentChange(Forming.Forming control, Grand.MatrixF m, FigureCollection es, int cause)
        {
            fChange = true;
        }

        /// <summary>
        /// Writes all arrays back, then closes; since fChange is not reset, the closing prompt can
        /// still appear and a Yes writes the data again.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            for ( int i = 0; i < mForm.Entitys.Count; i++)
            {
                LinkSteelArray arr = mForm.Entitys[i] as LinkSteelArray;
                arr.SetDataToSteel();
            }
            this.Close();
        }


        /// <summary>
        /// Size is stored whether or not the user saves; a maximized window is stored as 0 by 0.
        /// </summary>
        private void LinkDisplayForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            int w = this.Width;
            int h = this.Height;
            if (this.WindowState == FormWindowState.Maximized)
            {
                w = h = 0;
            }
            Grand.ConfigKeeper.SetValue( "LIB_LIN_SHOW_W", w );
            Grand.ConfigKeeper.SetValue( "LIB_LIN_SHOW_H", h );



            if (fChange && System.Windows.Forms.MessageBox.Show( "内容已经发生变化是，是否保存？", "提示", MessageBoxButtons.YesNo ) == DialogResult.Yes )
            {
                for (int i = 0; i < mForm.Entitys.Count; i++)
                {
                    LinkSteelArray arr = mForm.Entitys[i] as LinkSteelArray;
                    arr.SetDataToSteel();
                }
            }
        }

        private void LinkDisplayForm_Load(object sender, EventArgs e)
        {
            mForm.ShowAll(0.2f);
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            mForm.Command(GetDimRuler);
        }

        /// <summary>
        /// Repeats start point, second point and placement through DimJig; each OK placement begins
        /// another dimension, and a non-OK result at any of the three prompts ends the command.
        /// </summary>
        private void GetDimRuler( Editor e)
        {
            
            while (true)
            {
                PointResult ptResult = e.GetPoint("起点：", (Pointf?)null, null);
                if (ptResult.Status != ResultStatus.OK)
                {
                    return;
                }
                PointResult ptResult2 = e.GetPoint("下一点：", ptResult.Value, null);
                if (ptResult2.Status != ResultStatus.OK)
                {
                    return;
                }
                DimJig jig = new DimJig(ptResult.Value, ptResult2.Value);
                PointResult result = e.GetPoint("指定尺寸线位置：", jig, null);
                if (result.Status == ResultStatus.OK)
                {
                    continue;
                }
                break;
            }
           
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            mForm.Command(_delete);
        }

        /// <summary>
        /// Removes whatever the selection returns and redraws; a cancelled selection changes
        /// nothing.
        /// </summary>
        void _delete(Editor e)
        {
            EntitysResult ptResult = e.SelectEntitys("选择删除的尺寸线：", null, null);
            if (ptResult.Status == ResultStatus.OK)
            {
                e.Remove(ptResult.Value);
                e.Draw();
            }
        }


        /// <summary>
        /// Preview for placing a dimension between two points, switching between a horizontal and a
        /// vertical measure depending on where the cursor lies relative to the box the two points
        /// span.
        /// </summary>
        private class DimJig : DrawJig
        {
            private Pointf pSt, pEd;
            private float dx, dy;
            private Boundf mBound;
            private Vectorf vr;
            /// <summary>
            /// Starts horizontal: pEd is p1 moved by the x difference. For p1 (0,0) and p2
            /// (300,200), dx is 300, dy is 200 and pEd is (300,0).
            /// </summary>
            internal DimJig(Pointf p1, Pointf p2)
            {
                vr = Vectorf.XAxis;
                mBound = new Boundf(p1, p2);
                pSt = p1;
                pEd = p2;
                dx = (p2 - p1) * Vectorf.XAxis;
                dy = (p2 - p1) * Vectorf.YAxis;
                pEd = pSt + vr * dx;
            }

            private Forming.DimensionStyle ViewTextStyle
            {
                get
                {
                    return new Forming.DimensionStyle()
                    {
                        TextHeight = 100,
                        ArrowSize = 40,
                        ArrowType = ArrowType.SmallTick,
                        DimensionLineColor = Color.Purple,
                        ExtensionLineColor = Color.Purple,
                        TextColor = Color.Purple,
                    };
                }
            }
            /// <summary>
            /// With the box (0,0)-(300,200), cursor (150,400) lies above within the x span, so the
            /// measure becomes horizontal with pEd (300,0); cursor (500,100) lies beside within the
            /// y span, so it becomes vertical with pEd (0,200). Inside the box or at a diagonal
            /// corner region the previous orientation is kept.
            /// </summary>
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                if (!mBound.Contains(pt))
                {
                    if (pt.X > mBound.X1 && pt.X < mBound.X2 )
                    {
                        if (pt.Y > mBound.Y2 || pt.Y < mBound.Y1)
                        {
                            vr = Vectorf.XAxis;
                            pEd = pSt + vr * dx;
                        }
                    }
                    else if (pt.Y > mBound.Y1 && pt.Y < mBound.Y2)
                    {
                        if (pt.X > mBound.X2 || pt.X < mBound.X1)
                        {
                            vr = Vectorf.YAxis;
                            pEd = pSt + vr * dy;
                        }
                        
                    }
                }
                Monitor.DimRotated(g, ViewTextStyle, vr, pSt, pEd, pt, "");
            }
        }

    }
}
