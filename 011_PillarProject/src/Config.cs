/*
 * Parses and normalises the beam-height (BG) and column-height (CG) text a user types, plays named
 * sound cues, and models a pillar's per-floor rebar splices ("节头") and the splice types they use.
 * FloorJieTou holds one splice: its type code, length formula, bar grade and diameters. It is
 * saved to an XML node or a versioned binary SnowFile and read back, and a FloorJieTou.List groups
 * splices so GetLinkSteel can build paired link-steel views from them. JieTouType is the lighter
 * type-plus-formula form. A splice length comes from fixed lengths on PillarForm.FloorGridView for
 * codes 1 and 2, or from an evaluated formula rounded to that view's rounding step. JinDuForm is a
 * borderless progress window driven by custom window messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Snow;
using System.IO;
using System.Windows.Forms;
using PillarOper;
using Grand;
using System.Text.RegularExpressions;

namespace PillarProject
{
    class Engineering
    {
        /// <summary>
        /// Returns true and rewrites str to the bare number when it matches, for example "BG 450"
        /// becomes "450"; on no match both ref arguments are left unchanged and false is returned.
        /// </summary>
        public static bool GetSetBG(ref string str, ref float bg)
        {
            // The BG prefix may be left out: the bare number written back must read again (CheckBGAO re-runs).
            Match st = EString.GetMatch(ref str, @"\A(BG)?\s*(?<b>\d+(\.\d*)?)\Z");

            if (st != null)
            {
                bg = EString.ToSingle(st.Groups["b"].Value);
                str = "" + bg;
                return true;
            }
            return false;
        }
        /// <summary>
        /// On success str is rewritten to a canonical form. For example, "CG 3.6 * 2" gives cg 3.6
        /// and cshu 2 and becomes "3.6x2", and "3" gives cg 3 and count 1 and becomes "3.0".
        /// </summary>
        public static bool GetSetCG(ref string str, ref float cg,ref float cshu)
        {
            // The CG prefix and the count (after X, x or *) may be left out, so the text written back ("3.6",
            // "2x3", "2.0") reads again as the same height and count.
            Match st = EString.GetMatch(ref str, @"\A(CG)?\s*(?<cg>\d+(\.\d*)?)(\s*[Xx\*]\s*(?<cshu>\d+(\.\d*)?))?\Z");

            if (st != null)
            {
                cg = EString.ToSingle(st.Groups["cg"].Value);
                cshu = EString.ToInt(st.Groups["cshu"].Value);
                // Heights below 0.1 are replaced by 0.5, so a typed "0" becomes "0.5".
                if (cg < 0.1)
                {
                    cg = 0.5f;
                }
                string str2 = cg.ToString();
                // A count below 1 is raised to 1, so the "x" suffix appears only for counts of 2
                // or more.
                if (cshu < 1)
                {
                    cshu = 1;
                }
                if (cshu > 1)
                {
                    str2 += "x" + cshu;
                }
                else
                {
                    // For a single count a whole number gets ".0", so "3" is written back as
                    // "3.0".
                    if (str2.IndexOf('.') == -1)
                    {
                        str2 += ".0";
                    }
                }
                str = str2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the process's current working directory, so sound files are looked up relative
        /// to wherever the process is currently running.
        /// </summary>
        internal static string StartupPath { get { return Environment.CurrentDirectory; } }

    }

    class Player
    {
        /// <summary>
        /// One shared player serves every call, so starting a new sound replaces the one still
        /// playing.
        /// </summary>
        private static System.Media.SoundPlayer player;

        static Player()
        {
            player = new System.Media.SoundPlayer();
        }

        /// <summary>
        /// Plays "声音" + txt + ".wav" from StartupPath; when that file does not exist the call does
        /// nothing.
        /// </summary>
        public static void Play(string txt)
        {
            string file = Engineering.StartupPath + "\\声音" + txt + ".wav";
            if(File.Exists(file))
            {
                player.SoundLocation = file;
                player.LoadAsync();
                player.Play(); 
            }            
        }
    }

    class FloorJieTou
    {
        /// <summary>
        /// Looked up from mFloorLevel on each access, so it follows the floor table's current state
        /// rather than a stored reference.
        /// </summary>
        internal  PillarFloor Floor { get { return PillarForm.FloorGridView.GetFloorFromY(this.mFloorLevel); } }
        /// <summary>
        /// Built from the grade text followed by the first diameter, so mDiameters must hold at
        /// least one entry.
        /// </summary>
        internal Grand.JB_ZJ JBZJ { get { return (Grand.JB_ZJ)("" + mJb + mDiameters[0]); } }
        internal static string[] TYPES = new string[] { "有筋", "对焊", "套筒", "搭接", "手输" };
        private byte mType;
        internal string mLenTxt;
        internal int[] mDiameters;
        internal string mHighLength;
        internal string mLowLength;
        internal JB mJb;
        internal string mBotGouString;
        internal int mFloorLevel;
        internal byte Type
        {
            get { return mType; }
            set
            {
                mType = value;                
            }
        }

        internal FloorJieTou()
        {
            mLenTxt = mHighLength = mLowLength = "";
            mJb = (JB)"HPB";
            mBotGouString = "";
        }
        /// <summary>
        /// Type codes 1 and 2 use fixed lengths elsewhere, so their length text is cleared; other
        /// codes take the text from tp.
        /// </summary>
        internal FloorJieTou(IList<int> dias, JieTouType tp)
        {
            mLenTxt = mHighLength = mLowLength = "";
            mJb = (JB)"HPB";
            mBotGouString = "";
            if (dias != null && dias.Count > 0)
                mDiameters = dias.ToArray();
            mType = tp.mType;
            if (tp.mType == 1 || tp.mType == 2)
                mLenTxt = "";
            else
                mLenTxt = tp.mLenTxt;
        }

        /// <summary>
        /// Copies type, length texts, grade, special bottom text and a new diameter array;
        /// mFloorLevel is left at its default in the copy.
        /// </summary>
        internal FloorJieTou Clone()
        {
            FloorJieTou jt = new FloorJieTou();
            jt.mType = mType;
            jt.mLenTxt = mLenTxt;
            jt.mJb = mJb;
            if (mDiameters != null)
                jt.mDiameters = mDiameters.ToArray();
            jt.mHighLength = mHighLength;
            jt.mLowLength = mLowLength;
            jt.mBotGouString = mBotGouString;
            return jt;
        }
        /// <summary>
        /// Diameters are written as one "直径" child per value, with their count under "路径数";
        /// ReadFromXml reads the same keys back.
        /// </summary>
        internal void WriteDire(XmlWriteNode node)
        {
            node.Add("类型", this.mType);
            node.Add("长度", this.mLenTxt);
            node.Add("上长", this.mHighLength);
            node.Add("下长", this.mLowLength);
            node.Add("J级", this.mJb.ToString());
            node.Add("楼层", this.mFloorLevel);
            node.Add("底筋特殊", this.mBotGouString);
            int cc = mDiameters == null ? 0 : mDiameters.Length;
            node.Add("路径数", cc);
            for (int i = 0; i < cc; i++)
            {
                XmlWriteNode xt = new XmlWriteNode("直径");
                xt.Add("直径", this.mDiameters[i]);
                node.Add(xt);
            }
        }
        internal void ReadFromXml(Grand.XmlReadNode node)
        {
            mType = node.Read<byte>("类型", 0);
            mLenTxt = node.Read<string>("长度", "");
            mHighLength = node.Read<string>("上长", "");
            mLowLength = node.Read<string>("下长", "");
            mJb = (JB)node.Read<string>("J级", "HPB");
            mFloorLevel = node.Read<int>("楼层", 0);
            mBotGouString = node.Read<string>("底筋特殊", "");
            // The count stored as "路径数" sizes the array, and the diameters are then read from the
            // node's child nodes.
            int cc = node.Read<int>("路径数", 0);
            if (cc > 0)
            {
                mDiameters = new int[cc];
                for (int i = 0; i < node.Count; i++)
                {
                    mDiameters[i] = node[i].Read<int>("直径", 0);
                }
            }
        }
        /// <summary>
        /// Unlike the JieTouType-based constructor, codes 1 and 2 here take their default length
        /// texts from the floor view instead of being cleared.
        /// </summary>
        internal FloorJieTou(IList<int> dias, int tp, string len)
        {
            mLenTxt = mHighLength = mLowLength = "";
            mJb = (JB)"HPB";
            mBotGouString = "";
            if (dias != null && dias.Count > 0)
                mDiameters = dias.ToArray();
            mType = (byte)tp;
            if (tp == 1)
                mLenTxt = PillarForm.FloorGridView.mDuiHanLength;
            else if (tp == 2)
                mLenTxt = PillarForm.FloorGridView.mTaoTongLength;
            else
                mLenTxt = len;
        }

        internal string GetDiasString()
        {
            if (mDiameters == null || mDiameters.Length == 0)
            {
                return "";
            }
            return string.Join(",", mDiameters);
        }
        /// <summary>
        /// Codes 1 and 2 return the floor view's fixed lengths whatever the text is. For code 3 the
        /// formula sees the diameter as D, and for codes 4 and 5 as B; H and L are bound to maogu
        /// and la in all three cases. An empty formula yields 0, and any other code also yields 0.
        /// </summary>
        internal int GetJieTouLen(int diameter, int maogu, int la)
        {
            if (mType == 1) //对焊
            {
                return PillarForm.FloorGridView.DuiHanLength;
            }
            else if (mType == 2) //套筒
            {
                return PillarForm.FloorGridView.TaoTongLength;
            }
            else if (mLenTxt == "")
            {
                return 0;
            }

            int roundCircle = PillarForm.FloorGridView.mChangDuRound;
            if (mType == 3)
            {
                return Rounding.Round((int)Exp.Eval(mLenTxt, false, new object[] { "D", diameter, "H", maogu, "L", la }), roundCircle);
            }
            else if (mType == 4 || mType == 5)
            {
                return Rounding.Round((int)Exp.Eval(mLenTxt, false, new object[] { "B", diameter, "H", maogu, "L", la }), roundCircle);
            }

            return 0;
        }

        /// <summary>
        /// The layout is a version byte (2), the high, low and grade texts in UTF-8, a one-byte
        /// diameter count followed by Int32 diameters, the type byte, and finally the length text
        /// only for types other than 0 and 1.
        /// </summary>
        internal void WriteFile(SnowFile f)
        {
            f.WriteByte(2);
            f.WriteText(mHighLength, Encoding.UTF8);
            f.WriteText(mLowLength,Encoding.UTF8);
            f.WriteText(mJb.ToString(), Encoding.UTF8);

            if (mDiameters == null)
                f.WriteByte(0);
            else
            {
                f.WriteByte((byte)mDiameters.Length);
                for (int i = 0; i < mDiameters.Length; i++)
                    f.WriteInt32(mDiameters[i]);
            }
            f.WriteByte(mType);
            if (mType == 0 || mType == 1)
                return;
            f.WriteText(mLenTxt, Encoding.UTF8);
        }
        /// <summary>
        /// Version 0 files carry no grade text, so mJb keeps its current value. Versions below 2
        /// decode texts with Encoding.Default instead of UTF-8.
        /// </summary>
        internal void ReadFile(SnowFile f)
        {
            int ver = f.ReadByte();
            mHighLength = f.ReadText(ver < 2 ? Encoding.Default : Encoding.UTF8);
            mLowLength = f.ReadText(ver<2?Encoding.Default:Encoding.UTF8);
            if (ver > 0)
                mJb = (JB)f.ReadText(Encoding.UTF8);
            int di = f.ReadByte();
            if (di != 0)
            {
                mDiameters = new int[di];
                for (int i = 0; i < di; i++)
                {
                    mDiameters[i] = f.ReadInt32();
                }
            }
            // For types 0 and 1 no length text is stored, so mLenTxt keeps whatever value it had
            // before this read.
            mType = f.ReadByte();
            if (mType == 0 || mType == 1)
                return;
            mLenTxt = f.ReadText(ver < 2 ? Encoding.Default : Encoding.UTF8);
        }
        internal class List
        {
            /// <summary>
            /// Null while the list is empty; Count treats null as zero.
            /// </summary>
            private FloorJieTou[] JieTous;

            public void Clear()
            {
                JieTous = null;
            }

            public override string ToString()
            {
                if (JieTous == null || JieTous.Length == 0)
                {
                    return "无节头";
                }
                return JieTous.Length+"方向节头";
            }

            internal Grand.JB_ZJ JBZJ
            {
                get
                {
                    // Uses the first splice's grade and first diameter, so the list and that
                    // splice's diameters must both be non-empty.
                    return (Grand.JB_ZJ)("" + this[0].mJb + this[0].mDiameters[0]);
                }
            }
            internal int Count
            {
                get { if (JieTous != null) return JieTous.Length; else return 0; }
            }
            internal FloorJieTou this[int i]
            {
                get
                {
                    return JieTous[i];
                }
            }
            /// <summary>
            /// Creates the one-element array on the first add and appends in order after that; the
            /// new splice is returned so the caller can fill it in.
            /// </summary>
            internal FloorJieTou Add(byte type)
            {
                FloorJieTou j = new FloorJieTou();
                j.mType = type;
                if (JieTous == null)
                {
                    JieTous = new FloorJieTou[] { j };
                }
                else
                {
                    Overt.ArrayLastAdd(ref JieTous, j);
                }
                return j;
            }

            internal void Add(FloorJieTou j)
            {
                Overt.ArrayLastAdd(ref JieTous, j);

            }
            internal void SetJieTous(IList<FloorJieTou> jietous)
            {
                JieTous = jietous.ToArray();
            }
            /// <summary>
            /// Every splice is built with the first splice's grade and first diameter. The array
            /// created with 0 collects each floor's low-length steel and the one created with 1
            /// collects the high-length steel, in list order.
            /// </summary>
            internal LinkViewSteelTwo GetLinkSteel()
            {
                JB_ZJ jbzj = (JB_ZJ)("" + this[0].mJb + this[0].mDiameters[0]);
                LinkViewSteelArray up = new LinkViewSteelArray(0);
                LinkViewSteelArray dn = new LinkViewSteelArray(1);
                int roundCircle = PillarForm.FloorGridView.mChangDuRound;
                for (int i = 0; i < this.Count; i++)
                {
                    PillarFloor fl = this[i].Floor;
                    string low = this[i].mLowLength;
                    string high = this[i].mHighLength;
                    LinkViewSteel lsilw = new LinkViewSteel(fl, 0, low, jbzj, this[i].mType, this[i].mLenTxt,roundCircle,this[i].mBotGouString, false);
                    LinkViewSteel lsihigh = new LinkViewSteel(fl, 1, high, jbzj, this[i].mType, this[i].mLenTxt, roundCircle, this[i].mBotGouString, false);
                    up.mSteels.Add(lsilw);
                    dn.mSteels.Add(lsihigh);
                }
                LinkViewSteelTwo lsit = new LinkViewSteelTwo();
                lsit.mJb = jbzj;
                lsit.mSteels[0] = up;
                up.SetUpDn();
                lsit.mSteels[1] = dn;
                dn.SetUpDn();

                // Each further diameter of the first splice becomes a clone of the whole pair with
                // its grade reset. For example, diameters {25, 22} give the main pair for 25 and
                // one same-steel copy for 22.
                for (int i = 1; i < this[0].mDiameters.Length; i++)
                {
                    JB_ZJ cc = (JB_ZJ)("" + this[0].mJb + this[0].mDiameters[i]);
                    LinkViewSteelTwo ls = (LinkViewSteelTwo)lsit.Clone();
                    ls.JB = cc;
                    lsit.mSameSteels.Add(ls);
                }
                return lsit;
            }
        }
    }

    class JieTouType
    {
        internal byte mType;
        internal string mLenTxt;

        internal JieTouType()
        {
            mLenTxt = "";
        }
        internal JieTouType(int tp,string len)
        {
            mLenTxt = "";
            mType = (byte)tp;
            if (tp == 1 || tp == 2)
                mLenTxt = "";
            else
                mLenTxt = len;
        }
        /// <summary>
        /// Codes 1 to 3 start from the floor view's default texts for butt weld, sleeve and lap;
        /// any other code starts with an empty text.
        /// </summary>
        internal static JieTouType GetInitJieTou(int tp)
        {
            JieTouType jttype = new JieTouType();
            jttype.mType = (byte)tp;
            if (tp == 1)
                jttype.mLenTxt = PillarForm.FloorGridView.mDuiHanLength;
            else if (tp == 2)
                jttype.mLenTxt = PillarForm.FloorGridView.mTaoTongLength;
            else if (tp == 3)
                jttype.mLenTxt = PillarForm.FloorGridView.mDaJieLength;
            return jttype;
        }
        internal JieTouType Clone()
        {
            return new JieTouType { mType = mType, mLenTxt = mLenTxt };
        }
        /// <summary>
        /// The length text is stored only for codes above 1, so code 2's text is saved here, while
        /// FloorJieTou.WriteFile also saves it.
        /// </summary>
        internal void WriteFile(FStream f, Encoding e)
        {
            f.WriteByte(mType);
            if (mType > 1)
                f.WriteText(mLenTxt, e);
        }
        internal void ReadFile(FStream f,Encoding e)
        {
            mType = f.ReadByte();
            if(mType>1)
                mLenTxt = f.ReadText(e);
            else
                mLenTxt = "";
        }

        /// <summary>
        /// The single len value is bound to L for code 3 and to B for codes 4 and 5, and the result
        /// is rounded to mChangDuRound. An empty text gives 0, but codes 1 and 2 return their fixed
        /// lengths before the text is checked.
        /// </summary>
        internal int GetJieTouLen(int len)
        {
            if (mType == 1) //对焊
            {
                return PillarForm.FloorGridView.DuiHanLength;
            }
            else if (mType == 2) //套筒
            {
                return PillarForm.FloorGridView.TaoTongLength;
            }
            int roundCircle = PillarForm.FloorGridView.mChangDuRound;
            if (mLenTxt == "")  
            {
                return 0;
            }

            if (mType == 3)
            {
                return Rounding.Round((int)Exp.Eval(mLenTxt, false, new object[] { "L", len }), roundCircle);
            }
            else if (mType == 4 || mType == 5)
            {
                return Rounding.Round((int)Exp.Eval(mLenTxt, false, new object[] { "B", len }), roundCircle);
            }
            return 0;
        }

        internal void ChangeSteel(VertSteel steel)
        {
            steel.SetJieType(mType);
        }
    }

    public class JinDuForm : Form
    {
        /// <summary>
        /// When set, the next progress message (wParam 2) answers 1, so the sender can see that the
        /// user asked to stop.
        /// </summary>
        private bool mCancel;
        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar1;

        public JinDuForm()
        {
            InitializeComponent();
        }

        private void _Paint(Graphics g)
        {
            g.Clear(Color.White);
            g.DrawString(Text, Font, Brushes.Black, new PointF());
        }

        /// <summary>
        /// Handles WM_USER+1 itself and passes every other message to the base form. wParam 1 sets
        /// the bar maximum to lParam and redraws the caption; wParam 2 sets the bar value; wParam 3
        /// closes the form. Values outside the bar's range would make the ProgressBar throw.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if(m.Msg==(1024+1))
            {
                // A result of zero means "keep going"; it is replaced by 1 only when cancellation
                // was requested.
                m.Result = IntPtr.Zero;
                if(m.WParam.ToInt32()== 1)
                {
                    progressBar1.Maximum = m.LParam.ToInt32();
                    Graphics g = CreateGraphics();
                    try
                    {
                        _Paint(g);
                    }
                    finally
                    {
                        g.Dispose();
                    }
                }
                else if (m.WParam.ToInt32() == 2)
                {
                    this.progressBar1.Value = m.LParam.ToInt32();
                    if (mCancel)
                    {
                        m.Result = new IntPtr(1);
                        return;
                    }
                }
                else if (m.WParam.ToInt32() == 3)
                {
                    this.Close();
                }
                return;
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a borderless, centred window that is kept off the taskbar, with the bar placed
        /// below the caption drawn by _Paint.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(13, 28);
            this.progressBar1.Margin = new Padding(4, 4, 4, 4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(233, 32);
            this.progressBar1.TabIndex = 0;
            // 
            // JinDuForm
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(259, 72);
            this.Controls.Add(this.progressBar1);
            this.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "JinDuForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "JinDuForm";
            this.ResumeLayout(false);
        }
    }
}
