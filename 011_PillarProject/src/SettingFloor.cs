/*
 * Holds an editable copy of one PillarFloor's settings and exposes them as attributed properties
 * for a property-grid style editor. The constructor copies each value from the floor into private
 * fields, and the property setters trim strings and bound integers. Edits stay local until
 * SetValue writes every field back onto a PillarFloor. The floor passed to the constructor is kept
 * so the NewMode property is only shown when that floor has a DownFloor.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Grand;
using Etable;
using PillarOper;
using System.Windows.Forms;

namespace PillarProject
{
    public class SettingFloor : ISettingObj
    {
        PillarFloor mFloor;

        MAOGUDATA mMaogu;
        string mLae;
        string mLae2;
        string mTopWg;
        string mBotWg;
        int mInLenght;
        int mBeamHeight;
        string mTopJm;
        string mBotJm;
        int mBfgu;
        int mBfla;
        bool newMode;

        /// <summary>
        /// Every field is assigned again from floor below, so the stored values come from floor,
        /// and floor must not be null because its members are read directly.
        /// </summary>
        internal SettingFloor(PillarFloor floor)
        {
            mMaogu = new MAOGUDATA(QuakeType.Three, ConcreteType.C35);
            mLae = "max(35d, lae)";
            mLae2 = "lae";
            mTopWg = "15d";
            mBotWg = "15d";
            mInLenght = 700;
            mBeamHeight = 500;
            mTopJm = "max(Hc, Hn/6, 500)";
            mBotJm = "max(Hc, Hn/6, 500)";
            mBfgu = 25;
            mBfla = 15;
            // Kept so the SHOW rule can check DownFloor for this floor.
            this.mFloor = floor;
            mMaogu = new MAOGUDATA(floor.Quake, floor.Concrete);
            mLae = floor.ZhiMaoChangDu;
            mLae2 = floor.JiZhiMaoChangDu;
            mTopWg = floor.TopGou;
            mBotWg = floor.BotGou;
            mInLenght = floor.Thick;
            mBeamHeight = floor.BeamHeight;
            mTopJm = floor.TopJiaMi;
            mBotJm = floor.BotJiaMi;
            mBfgu = floor.GuJinBaoHu;
            mBfla = floor.LaGouBaoHu;
            newMode = floor.Newmode;
        }

        /// <summary>
        /// Copies all fields onto the given object, which need not be the floor passed to the
        /// constructor. The as cast yields null for anything that is not a PillarFloor, and the
        /// next line then throws NullReferenceException.
        /// </summary>
        public void SetValue(object value)
        {
            PillarFloor floor = value as PillarFloor;
            floor.Quake = this.mMaogu.Quake;
            floor.Concrete = this.mMaogu.Concrete;
            floor.ZhiMaoChangDu = this.mLae;
            floor.JiZhiMaoChangDu = this.mLae2;
            floor.TopGou = this.mTopWg;
            floor.BotGou = this.mBotWg;
            floor.Thick = this.mInLenght;
            floor.BeamHeight = this.mBeamHeight;
            floor.TopJiaMi = this.mTopJm;
            floor.BotJiaMi = this.mBotJm;
            floor.GuJinBaoHu = this.mBfgu;
            floor.LaGouBaoHu = this.mBfla;
            floor.Newmode = this.newMode;
        }

        [DisplayName("锚固倍数 Lae")]
        [Expanded]
        [Description("分别表示：1，2，3，4级钢筋和两种自定义的Lae")]
        public MAOGUDATA Maogu
        {
            get { return this.mMaogu; }
            set { this.mMaogu = value; }
        }

        [Description("非角筋直锚时的锚固长度，图集要求是 Lae")]
        [DisplayName("基础插筋直锚长度")]
        public string Lae2
        {
            get { return this.mLae2; }
            // Surrounding whitespace is removed before storing, as in the other string setters,
            // and a null value throws NullReferenceException.
            set { this.mLae2 = value.Trim(); }
        }

        [DisplayName("直锚长度")]
        [Description("用于新增加钢筋或多出的钢筋锚固计算，图集要求是 1.2Lae")]
        public string Lae
        {
            get { return this.mLae; }
            set { this.mLae = value.Trim(); }
        }

        [DisplayName("上弯钩")]
        public string TopWg
        {
            get { return this.mTopWg; }
            set { this.mTopWg = value.Trim(); }
        }

        [DisplayName("下弯钩")]
        [Browsable(false)]
        public string BotWg
        {
            get { return this.mBotWg; }
            set { this.mBotWg = value.Trim(); }
        }

        [Description("插筋插入基础内的长度，指基础厚度减去底部保护层")]
        [DisplayName("基础厚度-保护层")]
        public int InLenght
        {
            get { return this.mInLenght; }
            // A negative entry is stored as its magnitude, so -700 becomes 700, and int.MinValue
            // makes Math.Abs throw OverflowException.
            set { this.mInLenght = Math.Abs(value); }
        }

        [DisplayName("新加柱的插筋方式")]
        [Description("在梁、墙上或错层基础上新插柱的插筋，如果是错层基础则选择“按基础插筋”")]
        [Grand.BooleanName("按基础插筋", "按直锚")]
        [Grand.Show(typeof(SHOW))]
        public bool NewMode
        {
            get { return this.newMode; }
            set { this.newMode = value; }
        }

        [DisplayName("默认梁高")]
        public int BeamHeight 
        {
            get { return this.mBeamHeight; }
            // The sign is dropped and then the value is capped, so -12000 becomes 12000 and then
            // 9000.
            set { this.mBeamHeight = Math.Min(Math.Abs(value), 9000); }
        }

        [EnumList("max(Hc, Hn/6, 500)")]
        [Description("Hn为楼层净高,Hc为柱最大边长")]
        [DisplayName("上部加密区长度")]
        public string TopJm
        {
            get { return this.mTopJm; }
            set { this.mTopJm = value.Trim(); }
        }

        /// <summary>
        /// The newline separates two offered entries, the max expression and Hn/3.
        /// </summary>
        [EnumList("max(Hc, Hn/6, 500)\nHn/3")]
        [DisplayName("下部加密区长度")]
        [Description("Hn为楼层净高,Hc为柱最大边长")]
        public string BotJm
        {
            get { return this.mBotJm; }
            set { this.mBotJm = value.Trim(); }
        }

        [DisplayName("箍筋保护层")]
        public int Bfgu
        {
            get { return this.mBfgu; }
            // The value is made positive and capped at 50, so -30 is stored as 30 and 80 as 50.
            set { this.mBfgu = Math.Min(Math.Abs(value), 50); }
        }

        [DisplayName("拉钩保护层")]
        public int Bfla
        {
            get { return this.mBfla; }
            set { this.mBfla = Math.Min(Math.Abs(value), 50); }
        }

        /// <summary>
        /// Visibility rule for NewMode, which shows the property only when the edited floor has a
        /// non-null DownFloor.
        /// </summary>
        class SHOW : Grand.ShowAttribute.Take
        {
            public override bool Show(object obj)
            {
                // A direct cast, so an object that is not a SettingFloor throws
                // InvalidCastException.
                SettingFloor set = (SettingFloor)obj;
                return set.mFloor.DownFloor != null;
            }
        }
    }
}
