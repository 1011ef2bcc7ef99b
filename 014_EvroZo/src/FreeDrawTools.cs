// The three drawing tools of the page 自由画 (FreeDrawControl) and the editor of its 直径间距 text,
// known only by the fields the page sets before it starts them. What the page shows no more of is
// the plainest reading of those fields, said at each member.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// 自由画: a bar between each two picked points, shortened by the two covers (the first at the
    /// start, the second at the end), of the page's spec (its count, and its spacing as the bar's
    /// remark, as SteelLine takes them), with the set ends, the next mark and the joints
    /// SteelLine.JeTouJiShuan lays for the raw length. Picking goes on until cancelled; each bar is
    /// one undo step. The start distance (起步距) is handed over too, but a single bar has no run of
    /// bars for it to start: it changes nothing.
    /// </summary>
    public class Draw_FreeLine
    {
        public static readonly Draw_FreeLine Current = new Draw_FreeLine();

        public SL_2JB_2ZJ_JJ jjb_out;
        public int baohu_in, baohu_out;
        public SteelEnd lwg_out, rwg_out;
        public uint qbl_in;
        public JointType jointtype_in;
        public string jointlong_in;
        public int yuancai_in;
        public Func<string> currnetHaoProvide_in;

        public void Command(Editor ed)
        {
            Point2d s, e;
            while (FreeBar.Pick(ed, baohu_in, baohu_out, out s, out e))
            {
                SteelLine bar = new SteelLine(jjb_out, s, e) { LEnd = lwg_out, REnd = rwg_out, YuanCai = yuancai_in };
                bar.JeTouJiShuan(jointtype_in, jointlong_in);
                FreeBar.Add(ed, bar, currnetHaoProvide_in);
            }
        }
    }

    /// <summary>
    /// 长度标注: a single bar (count 1) of the page's grade and diameter between each two picked
    /// points, shortened by the two covers, with the set ends, the next mark and the joints Reset
    /// gave (type, lap length, raw length); the bar shows its length. One undo step a bar, until
    /// cancelled.
    /// </summary>
    public class Draw_Length_Bar
    {
        public static readonly Draw_Length_Bar Current = new Draw_Length_Bar();

        JointType joint;
        string jointLength;
        int yuanCai;

        public SteelEnd lwg_out, rwg_out;
        public Grand.JB_ZJ jjb_out;
        public int wInt, haInt;
        public Func<string> currnetHaoProvide_in;

        public void Reset(JointType jt, string length, int yuancai)
        {
            joint = jt;
            jointLength = length;
            yuanCai = yuancai;
        }

        public void Command(Editor ed)
        {
            Point2d s, e;
            while (FreeBar.Pick(ed, wInt, haInt, out s, out e))
            {
                SteelLine bar = new SteelLine(new SL_2JB_2ZJ(1, jjb_out.JB, jjb_out.ZJ, jjb_out.JB, 0), s, e) { LEnd = lwg_out, REnd = rwg_out, YuanCai = yuanCai };
                bar.JeTouJiShuan(joint, jointLength);
                FreeBar.Add(ed, bar, currnetHaoProvide_in);
            }
        }
    }

    /// <summary>
    /// 余长内侧标注: the two picked points are the inner faces of the two supports; the bar runs
    /// past each by its 伸入支座 length (the text's first expression at the start, the second, or
    /// the first again, at the end; "d" is the first diameter), with the page's spec (count 1,
    /// the spacing as its remark), the set ends and the next mark. One undo step a bar, until
    /// cancelled. The start distance is handed over but, as for 自由画, changes nothing.
    /// </summary>
    public class Draw_LengthOut
    {
        public static readonly Draw_LengthOut Current = new Draw_LengthOut();

        public JB_2ZJ_JJ jjb_out;
        public SteelEnd lwg_in, rwg_in;
        public uint qbl_in;
        public string inSeat_in;
        public Func<string> currnetHaoProvide_in;

        public void Command(Editor ed)
        {
            string[] seat = (inSeat_in ?? "").Split(',', '，');
            float d = (float)jjb_out.ZJ1;
            int l1 = (int)Exp.Eval(seat[0], false, "d", d);
            int l2 = seat.Length > 1 ? (int)Exp.Eval(seat[1], false, "d", d) : l1;
            Point2d s, e;
            while (FreeBar.Pick(ed, -l1, -l2, out s, out e))
            {
                SteelLine bar = new SteelLine(new SL_2JB_2ZJ(1, jjb_out), s, e) { LEnd = lwg_in, REnd = rwg_in, BZstring = jjb_out.JJ.ToString() };
                FreeBar.Add(ed, bar, currnetHaoProvide_in);
            }
        }
    }

    /// <summary>What the three tools share: two picked points and the placing of a bar.</summary>
    static class FreeBar
    {
        /// <summary>
        /// Two points; s and e are them moved inwards by c1 and c2 (outwards when negative). False
        /// when a prompt is cancelled; a pair too short for its covers is asked for again.
        /// </summary>
        internal static bool Pick(Editor ed, int c1, int c2, out Point2d s, out Point2d e)
        {
            s = e = new Point2d();
            while (true)
            {
                PromptPointResult a = ed.GetPoint("请点取起点");
                if (a.Status != PromptStatus.OK) return false;
                PromptPointResult b = ed.GetPoint("请点取终点", a.Value);
                if (b.Status != PromptStatus.OK) return false;
                Point2d p1 = a.Value.To2d(), p2 = b.Value.To2d();
                double len = (p2 - p1).Length();
                if (len - c1 - c2 < 1) continue;
                Vector2d n = (p2 - p1).Normal();
                s = p1 + n * c1;
                e = p2 - n * c2;
                return true;
            }
        }

        /// <summary>The bar takes the next mark and goes in as one undo step.</summary>
        internal static void Add(Editor ed, SteelLine bar, Func<string> mark)
        {
            if (mark != null) bar.NumString = mark();
            ed.StartRecord();
            ed.AddEntity(bar, true);
            ed.EndRecord();
            ed.Draw();
        }
    }

    /// <summary>
    /// The editor of the 直径间距 text: a box in the grid's drop-down; the typed text comes back
    /// when SL_2JB_2ZJ_JJ reads it, else the text there was stays.
    /// </summary>
    public class SL_JJB_Editor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null) return value;
            using (TextBox box = new TextBox { Text = value as string ?? "" })
            {
                box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) service.CloseDropDown(); };
                service.DropDownControl(box);
                string t = box.Text.Trim(), rest = t;
                bool read = SL_2JB_2ZJ_JJ.Create(ref rest) != null;
                return read ? t : value;
            }
        }
    }
}
