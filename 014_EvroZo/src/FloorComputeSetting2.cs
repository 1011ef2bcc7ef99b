/*
 * Holds the editable parameters for floor slab rebar computation. Category and DisplayName
 * attributes, which a PropertyGrid reads, group them under basic, top-bar, bottom-bar and
 * distribution-bar headings. Each string setter trims its input. Each integer setter passes the
 * value through Math.Abs and then clamps it to a fixed range, so stored numbers stay in range
 * whatever is assigned. A static instance carries the constructor's defaults.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using EvroZo;
using Grand;

namespace EvroZo
{
    public class FloorComputeSetting2
    {
        [Category("基本")]
        [DisplayName("编号")]
        public string BHao
        {
            get { return this.bh2; }
            // Trim runs on every assignment, so assigning null throws NullReferenceException
            // instead of being stored; the same holds for every string property below.
            set { this.bh2 = value.Trim(); }
        }

        [Category("基本")]
        [DisplayName("直径间距")]
        public JB_2ZJ_JJ JJB
        {
            get { return this.jjb; }
            set { this.jjb = value; }
        }

        [Category("盖筋")]
        [DisplayName("边部规则")]
        public RuleSide RSide
        {
            get { return this.rside; }
            set { this.rside = value; }
        }

        [Category("盖筋")]
        [DisplayName("中部规则")]
        public RuleMiddle RMiddle
        {
            get { return this.rmid; }
            set { this.rmid = value; }
        }

        [Category("底筋")]
        [DisplayName("底筋锚入")]
        public string Maoru
        {
            get { return this.maoru; }
            set { this.maoru = value.Trim(); }
        }

        [Category("盖筋")]
        [DisplayName("支座弯钩")]
        public string PilWg
        {
            get { return this.pilwg; }
            set { this.pilwg = value.Trim(); }
        }

        [Category("盖筋")]
        [DisplayName("板中弯钩")]
        public string MidWg
        {
            get { return this.midwg; }
            set { this.midwg = value.Trim(); }
        }

        [Category("盖筋")]
        [DisplayName("保护层")]
        public int Protect
        {
            get { return this.protect2; }
            // Negative input is made positive before being clamped to 0..100, so -150 becomes 150
            // and then 100. Math.Abs throws OverflowException for int.MinValue.
            set { this.protect2 = Math.Max(0, Math.Min(100, Math.Abs(value)));}
        }

        [Category("分布筋")]
        [DisplayName("分布筋连接")]
        public string Lae1
        {
            get { return this.lae1; }
            set { this.lae1 = value.Trim(); }
        }

        [Category("分布筋")]
        [DisplayName("温度筋连接")]
        public string Lae2
        {
            get { return this.lae2; }
            set { this.lae2 = value.Trim(); }
        }

        [Category("底筋")]
        [DisplayName("起步距")]
        public string StartDist1
        {
            get { return this.sdist1; }
            set { this.sdist1 = value.Trim(); }
        }
        [Category("分布筋")]
        [DisplayName("起步距")]
        public string StartDist2
        {
            get { return this.sdist4; }
            set { this.sdist4 = value.Trim();}
        }

        [Category("基本")]
        [DisplayName("字高")]
        public int TextHeight
        {
            get { return this.txtH; }
            // The range is 50..1000, so assigning 20 stores 50, and -1200 becomes 1200 and then
            // 1000.
            set { this.txtH = Math.Max(50, Math.Min(1000, Math.Abs(value))); }
        }
        [Category("底筋")]
        [DisplayName("底筋取整")]
        public int Round1
        {
            get { return this.round1; }
            set { this.round1 = Math.Max(0, Math.Min(100, Math.Abs(value)));}
        }
        [Category("盖筋")]
        [DisplayName("盖筋取整")]
        public int Round2
        {
            get { return this.round2; }
            set { this.round2 = Math.Max(0, Math.Min(100, Math.Abs(value))); }
        }
        [Category("分布筋")]
        [DisplayName("分布筋取整")]
        public int Round3
        {
            get { return this.round3; }
            set { this.round3 = Math.Max(0, Math.Min(100, Math.Abs(value))); }
        }
        [Category("基本")]
        [DisplayName("根数舍入")]
        public int Roundoff
        {
            get { return this.roundoff; }
            // Kept within 0..9, so assigning 12 stores 9.
            set { this.roundoff = Math.Max(0, Math.Min(9, Math.Abs(value))); }
        }
        [Category("基本")]
        [DisplayName("接头")]
        public JointDes JeTou
        {
            get { return this.jetou; }
            set { this.jetou = value; }
        }

        /// <summary>
        /// The Description attributes give each member's display text. All labels the full bar
        /// length, Mid labels to the support centre and Side labels to the support edge.
        /// </summary>
        public enum RuleSide
        {
            [Description("标注为钢筋长")]
            All,
            [Description("标注到支座中")]
            Mid,
            [Description("标注到支座边")]
            Side,
        }
        public enum RuleMiddle
        {
            [Description("标注到支座中")]
            Mid,
            [Description("标注到支座边")]
            Side
        }

        /// <summary>
        /// A single shared instance, created when the type is initialized and holding the
        /// constructor's defaults.
        /// </summary>
        public static FloorComputeSetting2 Setting = new FloorComputeSetting2();
        /// <summary>
        /// Defaults are written to the fields directly, skipping the setters' trimming and
        /// clamping; each integer default already lies inside its setter's range. rside and rmid
        /// are not assigned, so they keep value 0, which is RuleSide.All and RuleMiddle.Mid.
        /// </summary>
        public FloorComputeSetting2()
        {
            bh2 = "0";
            jjb = JB_2ZJ_JJ.ΦΦ;
            maoru = "700";
            pilwg = "b";
            midwg = "b";
            lae1 = "45mm";
            lae2 = "45mm";
            sdist1 = "A/4";
            sdist4 = "50";
            txtH = 200;
            protect2 = 50;
            round1 = 50;
            round2 = 50;
            round3 = 50;
            roundoff = 3;
            // Each instance gets its own JointDes, so JeTou starts non-null unless null is later
            // assigned.
            jetou = new JointDes();
        }

        private bool haveread;
        private string bh2;
        private JB_2ZJ_JJ jjb;
        private RuleSide rside;
        private RuleMiddle rmid;
        private string maoru;//支座内锚入长度
        private string pilwg;//支座弯钩
        private string midwg;//板中弯钩
        private string lae1;//分布筋连接
        private string lae2;//温度筋连接
        private string sdist1;//底筋起步距
        private string sdist4;//分布筋
        private int protect2;//保护层
        private int txtH;//字高
        private int round1;//底筋取整
        private int round2;//盖筋取整
        private int round3;//分布筋取整
        private int roundoff;//根数舍入
        private JointDes jetou;
    }
}
