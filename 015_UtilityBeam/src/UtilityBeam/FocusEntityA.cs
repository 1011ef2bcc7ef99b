/*
 * Exposes a frame beam's concentrated annotation to a property grid and draws it, passing each
 * property through to the underlying View. Setting the tag text or the beam type raises TagChanged
 * so a listener can react. Draw lays out the tag text and the member count relative to the first
 * ridge of the View, marking each text with an int array through EditText. ReceiveInput routes
 * edited text back by the first element of that array: -1 for the tag text, 1 for the count.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using Grand;
using Snow;


namespace UtilityBeam
{
    /// <summary>
    /// 框架梁集中标注
    /// </summary>
    public class FocusEntityA : FocusEntity
    {
        /// <summary>
        /// Raised only by the FouceTag and LTypeString setters; null means nobody is listening, and
        /// both constructors start it as null.
        /// </summary>
        internal GarvoriaFrom.FocusChangedHandler TagChanged;

        public FocusEntityA() : base() { TagChanged = null; }

        public FocusEntityA(UtilityViewBase lan) : base(lan) { TagChanged = null; }
        [DisplayName("集中标注")]
        [Category("集中标注")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string FouceTag
        {
            // Reads from beamFocus rather than from View.FouceTag, so the value shown comes from
            // the View's focus object, not from the last string written.
            get { return View.beamFocus.ToString(); }
            set
            {
                View.FouceTag = value;
                if (TagChanged != null)
                    TagChanged();
            }
        }

        [DisplayName("梁类型")]
        [Category("集中标注")]
        [TypeConverterAttribute(typeof(LTypeConverter))]
        public string LTypeString
        {
            get { return View.LTypeString; }
            set
            {
                View.LTypeString = value;
                if (TagChanged != null)
                    TagChanged();
            }
        }

        [Category("集中标注")]
        [DisplayName("构件数量")]
        public int GarvoriaSL
        {
            get { return View.GarvoriaSL; }
            set { View.GarvoriaSL = value; }
        }

        [DisplayName("梁编号")]
        [Category("集中标注")]
        public string BianHao
        {
            get { return View.BianHao; }
            set { View.BianHao = value; }
        }
        [DisplayName("梁名称")]
        [Category("集中标注")]
        public string GarvoriaName
        {
            get { return View.GarvoriaName; }
            set { View.GarvoriaName = value; }
        }
        [Category("集中标注")]
        [DisplayName("截面")]
        public string sSize
        {
            get { return View.sSize; }
            set { View.sSize = value; }
        }

        [DisplayName("拉钩")]
        [Category("集中标注")]
        public string sRachel
        {
            get { return View.sRachel; }
            set { View.sRachel = value; }
        }
        [Category("集中标注")]
        [DisplayName("上部筋")]
        public string sMianJin
        {
            get { return View.sMianJin; }
            set { View.sMianJin = value; }
        }
        [Category("集中标注")]
        [DisplayName("下部筋")]
        public string sDiJin
        {
            get { return View.sDiJin; }
            set { View.sDiJin = value; }
        }
        [Category("集中标注")]
        [DisplayName("腰筋")]
        public string sTwist
        {
            get { return View.sTwist; }
            set { View.sTwist = value; }
        }
        [DisplayName("箍筋")]
        [Category("集中标注")]
        public string sRing
        {
            get { return View.sRing; }
            set { View.sRing = value; }
        }
        [DisplayName("对角斜筋")]
        [Category("集中标注")]
        public string sDuiJiao
        {
            get { return View.sDuiJiao; }
            set { View.sDuiJiao = value; }
        }
        [DisplayName("折线筋")]
        [Category("集中标注")]
        public string sZheXian
        {
            get { return View.sZheXian; }
            set { View.sZheXian = value; }
        }

        public override void Draw(Snow.Geometry g)
        {
            string fouceTag = (View.fromText ? "(集中)" : "") + View.beamFocus.RepString();
            // Row count is the number of newlines plus 2, e.g. a two-line tag with one '\n' gives
            // 3, which sets the height of the vertical line drawn below.
            int row_cnt = fouceTag.Sum(t => t == '\n' ? 1 : 0) + 2;

            double LLL = 0;
            double hhh = 0;
            double hehe = 0;
            // With an empty View, or a head that is neither a Ridge nor a Pillar leading to a
            // Ridge, all three offsets stay 0 and the text is drawn near the origin.
            if (View.Count > 0)
            {
                RooBase zu = View.head;
                // A Pillar at the head is stepped past to its RightRidge so the annotation is
                // placed against the beam segment.
                if (zu is Pillar)
                    zu = (zu as Pillar).RightRidge;
                if (zu is Ridge)
                {
                    Ridge bb = zu as Ridge;
                    hhh = bb.Length * 0.25;
                    // Takes the Y component of the ridge normal rotated 90 degrees and scaled by
                    // 950 as the vertical part of Position.
                    hehe = (zu.GetNormal().Rotate90() * 950).Y;
                    LLL = bb.Width * 0.5;
                }
            }

            Position = new Point2d(hhh, hehe);//配筋tag的位置

            // Text drawn after this call carries the tag {-1, 0}, which ReceiveInput treats as the
            // annotation text.
            g.EditText(new int[] { -1, 0 });
            g.DrawMString(fouceTag, new Point3d(Position.X, LLL + 1370, 0), 250, 0, VerClass.EffectiveScale(), 0);

            g.DrawString("构件数量：", new Point3d(Position.X, LLL + 1040, 0), 250, 0, VerClass.EffectiveScale(), 0);
            // Only the count value carries {1, 0}; the label before it keeps the -1 tag.
            g.EditText(new int[] { 1, 0 });
            g.DrawString(GarvoriaSL + "", new Point3d(Position.X + 750 * VerClass.BaseScale, LLL + 1040, 0), 250, 0, VerClass.EffectiveScale(), 0);

            // Line spans from LLL+600 up to LLL+1150+280 per row, e.g. 3 rows reach LLL+1990.
            g.DrawLine(Position.X - 50, LLL + 600, Position.X - 50, LLL + 1150 + 280 * row_cnt);

        }

        public override bool ReceiveInput(string txt, object data)
        {
            // Assumes data is an int array with at least one element; any other first value
            // changes nothing but still returns true.
            int[] ed = (int[])data;
            if (ed[0] == -1)
            {
                // The count is saved and written back so that replacing the tag text leaves
                // GarvoriaSL as it was.
                int zz = GarvoriaSL;
                FouceTag = txt;
                GarvoriaSL = zz;
            }
            if (ed[0] == 1)
            {
                int zz = BeamSettings.GeometryHelpers.ParseFirstInt(txt);
                // Clamps the parsed count, e.g. 250 becomes 100; a negative result becomes 1,
                // while 0 is kept.
                if (zz < 0)
                    zz = 1;
                if (zz > 100)
                    zz = 100;
                GarvoriaSL = zz;
            }
            return true;

        }
    }
}
