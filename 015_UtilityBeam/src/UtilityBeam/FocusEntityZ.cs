/*
 * Describes a beam's collected annotation as an editable drawing entity. The public properties
 * read and write through to View, so a property grid edits the shared model directly. Draw places
 * the annotation text next to the head of the run and registers two editable text regions with the
 * tags -1 and 1. ReceiveInput then takes the edited text and sends it to FouceTag or to the
 * component count according to that tag.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Grand;
using Snow;
using Snow.Forms;
using Etable;

namespace UtilityBeam
{
    public class FocusEntityZ : FocusEntity
    {
        public FocusEntityZ() { }
        public FocusEntityZ(RooGarvoria lan) :base(lan){ }
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [CategoryAttribute("集中标注"), DisplayName("集中标注")]
        public string FouceTag
        {
            // The getter and setter use different members of View: reading gives the formatted
            // beamFocus, while writing passes the raw text to View.FouceTag.
            get { return View.beamFocus.ToString(); }
            set { View.FouceTag = value; }
        }
        [CategoryAttribute("集中标注"), DisplayName("梁类型"), EntityAttribute(Matching = true), TypeConverter(typeof(LTypeConverter))]
        public string LTypeString { get { return View.LTypeString; } set { View.LTypeString = value; } }
        [CategoryAttribute("集中标注"), DisplayName("构件数量")]
        public int GarvoriaSL { get { return View.GarvoriaSL; } set { View.GarvoriaSL = value; } }
        [DisplayName("梁编号"), CategoryAttribute("集中标注")]
        public string BianHao { get { return View.BianHao; } set { View.BianHao = value; } }
        [CategoryAttribute("集中标注"), DisplayName("梁名称")]
        public string GarvoriaName { get { return View.GarvoriaName; } set { View.GarvoriaName = value; } }
        [CategoryAttribute("集中标注"), DisplayName("截面")]
        public string sSize { get { return View.sSize; } set { View.sSize = value; } }
        [CategoryAttribute("集中标注"), DisplayName("拉钩")]
        public string sRachel { get { return View.sRachel; } set { View.sRachel = value; } }
        [CategoryAttribute("集中标注"), DisplayName("上部筋")]
        public string sMianJin { get { return View.sMianJin; } set { View.sMianJin = value; } }
        [CategoryAttribute("集中标注"), DisplayName("下部筋")]
        public string BottomRebar { get { return View.sDiJin; } set { View.sDiJin = value; } }
        [CategoryAttribute("集中标注"), DisplayName("腰筋")]
        public string sTwist { get { return View.sTwist; } set { View.sTwist = value; } }
        [CategoryAttribute("集中标注"), DisplayName("箍筋")]
        public string sRing { get { return View.sRing; } set { View.sRing = value; } }
        public override void Draw(Geometry g)
        {
            string str = View.beamFocus.RepString();
            // n is the number of newlines plus 2. For example, text with 3 newlines gives n = 5,
            // so the leader line at the end runs from maxwidth + 1050 up to maxwidth + 2900.
            int n = str.Sum(t => t == '\n' ? 1 : 0) + 2;
            double maxwidth = 0.0, ys = 0.0, wz = 0.0;

            // If View is empty, or the head is not a Ridge after stepping past a Pillar, then wz,
            // ys and maxwidth all stay 0 and the text is drawn at the origin.
            if (this.View.Count > 0)
            {
                RooBase wz1 = View.head;
                if (wz1 is Pillar)
                    wz1 = (wz1 as Pillar).RightRidge;
                if (wz1 is Ridge)
                {
                    Ridge ridge = wz1 as Ridge;
                    wz = (ridge.Start - View.head.Start).Length();
                    // The x offset is the distance from the head's start to the ridge's start,
                    // plus a quarter of the ridge's length.
                    wz = wz + ridge.Length * 0.25;
                    ys = (wz1.GetNormal().Rotate90() * 950.0).Y;
                    maxwidth = ridge.Width * 0.5;
                }
            }

            Point2d p = new Point2d(wz, ys);
            // Draw also updates Position as a side effect. The drawn text uses p.X but not p.Y, so
            // ys only reaches Position.
            Position = p;

            // The tag array set here comes back as data in ReceiveInput, where d[0] picks the
            // field to update.
            g.EditText(new int[] { -1, 0 });
            g.DrawMString(str, new Point3d(p.X, maxwidth + 1750.0, 0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
            g.DrawString("构件数量：", new Point3d(p.X, maxwidth + 1750.0 - 300.0, 0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
            g.EditText(new int[] { 1, 0 });
            g.DrawString("" + this.GarvoriaSL, new Point3d(p.X + 720.0 * VerClass.BaseScale, maxwidth + 1750.0 - 300.0, 0), 250.0, 0.0, VerClass.EffectiveScale(), 0);
            g.DrawLine(p.X - 50.0, maxwidth + 1050.0, p.X - 50.0, maxwidth + 1650.0 + 250 * n);
        }

        public override bool ReceiveInput(string txt, object data)
        {
            int[] d = (int[])data;
            if (d[0] == -1)
                FouceTag = txt;
            if (d[0] == 1)
            {
                int num = BeamSettings.GeometryHelpers.ParseFirstInt(txt);
                // Any negative parse result becomes 1 and anything above 100 becomes 100, while 0
                // is kept. For example, 250 is stored as 100.
                if (num < 0)
                    num = 1;
                if (num > 100)
                    num = 100;
                this.GarvoriaSL = num;
            }
            return true;

        }
    }
}
