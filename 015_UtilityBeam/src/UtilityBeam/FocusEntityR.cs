/*
 * Exposes a beam's concentrated annotation in the property grid and draws it. Each property reads
 * from and writes to the shared View, so edits made here change the view's data directly. Draw
 * anchors the text block next to the first ridge of the beam and tags two pieces of text with int
 * arrays. ReceiveInput then uses those same tags to send an in-place edit either to the annotation
 * text or to the member count.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;
using Grand;
using Snow;
namespace UtilityBeam
{
    public class FocusEntityR : FocusEntity
    {
        public FocusEntityR()
        { }

        public FocusEntityR(RooGarvoria lan)
            : base(lan)
        { }

        /// <summary>
        /// The multiline editor lets the property grid edit annotation text that contains line
        /// breaks.
        /// </summary>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [Category("集中标注"), DisplayName("集中标注")]
        public string FouceTag
        {
            get
            {
                 // The getter builds the text from beamFocus, while the setter passes the new text
                 // to View.FouceTag.
                 var input = View.beamFocus;
                return (input).ToString();
            }
            set { View.FouceTag = value; }
        }

        [Category("集中标注"), DisplayName("梁类型"), TypeConverter(typeof(LTypeConverter))]
        [Entity(Matching=true)]
        public string LTypeString
        {
            get { return View.LTypeString; }
            set { View.LTypeString = value; }
        }
        [Category("集中标注"), DisplayName("构件数量")]
        public int GarvoriaSL
        {
            get { return View.GarvoriaSL; }
            set { View.GarvoriaSL = value; }
        }
         [Category("集中标注"), DisplayName("梁编号")]
        public string BianHao
        {
            get { return View.BianHao; }
            set { View.BianHao = value; }
        }
         [Category("集中标注"), DisplayName("梁名称")]
        public string GarvoriaName
        {
            get { return View.GarvoriaName; }
            set { View.GarvoriaName = value; }
        }

         [Category("集中标注"), DisplayName("截面")]
         public string sSize
         {
             get { return View.sSize; }
             set { View.sSize = value; }
         }
        [Category("集中标注"), DisplayName("拉钩")]
        public string sRachel
        {
            get { return View.sRachel; }
            set { View.sRachel = value; }
        }

        [Category("集中标注"), DisplayName("上部筋")]
        public string sMianJin
        {
            get { return View.sMianJin; }
            set { View.sMianJin = value; }
        }
        [Category("集中标注"), DisplayName("下部筋")]
        public string BottomBar
        {
            get { return View.sDiJin; }
            set { View.sDiJin = value; }
        }
        [Category("集中标注"), DisplayName("腰筋")]
        public string sTwist
        {
            get { return View.sTwist; }
            set { View.sTwist = value; }
        }
        [Category("集中标注"), DisplayName("箍筋")]
        public string sRing
        {
            get { return View.sRing; }
            set { View.sRing = value; }
        }

        public override void Draw(Geometry g)
        {
            var str = View.beamFocus.RepString();
            // sum is the number of text lines plus one. For example, a three-line annotation has
            // two newlines, so sum is 4 and the vertical line at the end reaches width + 2650.
            var sum = str.Sum(t => t == '\n' ? 1 : 0) + 2;
            double width = 0;
            double leftx = 0, lefty = 0;
            // With no members, or when the head does not lead to a Ridge, the block is placed at
            // the origin with width 0.
            if (View.Count > 0)
            {
                RooBase garvoria = View.head;
                // A leading Pillar is skipped in favour of the ridge to its right, so the text
                // sits over the first beam span.
                if (garvoria is Pillar)
                    garvoria = (garvoria as Pillar).RightRidge;
                if (garvoria is Ridge)
                {
                    var r = garvoria as Ridge;
                    // The text starts a quarter of the way along that ridge, measured from the
                    // head's start. It is pushed 950 units sideways along the ridge's rotated
                    // normal, and it is raised by half the ridge width.
                    leftx = (r.Start - View.head.Start).Length();
                    leftx += r.Length * 0.25;
                    lefty = (r.GetNormal().Rotate90() * 950).Y;
                    width = r.Width * 0.5;
                }
            }
            var position = new Point2d(leftx, lefty);

        Position = position;

            // The {-1, 0} tag marks the annotation text for in-place editing; ReceiveInput matches
            // it on pos[0] == -1.
            g.EditText(new int[] { -1, 0 });
            g.DrawMString(str, new Point3d(position.X,width+1750,0), 250, 0, VerClass.EffectiveScale(), 0);
            g.DrawString(StringResources.StringTable.GetString2(30380), new Point3d(position.X, width + 1450, 0), 250, 0, VerClass.EffectiveScale(), 0);
            // The {1, 0} tag marks the member count that follows; ReceiveInput matches it on
            // pos[0] == 1.
            g.EditText(new int[] { 1, 0 });
            g.DrawString(GarvoriaSL.ToString(),
                new Point3d(position.X + 720 * VerClass.BaseScale, width + 1450, 0), 250, 0, VerClass.EffectiveScale(), 0);
            g.DrawLine(position.X - 50, width + 1050, position.X - 50, width + 1650 + 250 * sum);
        }


        /// <summary>
        /// data must be an int array, because it is cast without a check. A tag whose first value
        /// is neither -1 nor 1 changes nothing, and the method returns true in every case.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            var pos = (int[])data;
            if (pos[0] == -1)
                FouceTag = txt;
            if(pos[0] == 1)
            { 
                // The parsed count is clamped to at most 100, and negative values become 1, while
                // 0 is kept. For example, "250" gives 100 and "-3" gives 1.
                int num = BeamSettings.GeometryHelpers.ParseFirstInt(txt);
                if (num < 0)
                    num = 1;

                if (num> 100)
                    num = 100;

                GarvoriaSL = num;
            }
          
            return true;
        }
    }
}
