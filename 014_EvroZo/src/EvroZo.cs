/*
 * A settings object whose properties read and write named values in ConfigKeeper, each with a
 * default, and which a property grid shows through the DisplayName, Category and Editor
 * attributes. Setters trim strings or clamp numbers before storing, and some getters swap
 * out-of-range stored values for a default, so a bad stored value never reaches callers. Two
 * static helpers use configured rounding steps: one moves the ends of a segment so its length
 * becomes a multiple of a step, and the other returns how far a length is from its nearest
 * multiple. FuHaoList keeps string pairs that are saved as one '\x05'-separated string, and
 * FuHaoListEditor edits such a list in a modal form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace EvroZo
{
    using Grand;
    /// <summary>
    /// Holds no fields: every getter and setter goes straight to ConfigKeeper, so separate
    /// instances share the same values and a getter returns its default only while nothing is
    /// stored under its key.
    /// </summary>
    public class 板属性
    {
        public 板属性() {

        }
        [DisplayName("编号")]
        [Category("基本")]
        public string BHao
        {
            get { return ConfigKeeper.GetValue<string>("BanbianHao", ""); }
            // Trim is called on the assigned value, so assigning null throws instead of clearing
            // the setting.
            set { ConfigKeeper.SetValue<string>("BanbianHao", value.Trim()); }
        }

        [Category("基本")]
        [DisplayName("直径间距")]
        public string JJB
        {
            get { return ConfigKeeper.GetValue<string>("ZJ_JJ", "%C12 @ 150"); }
            set
            {

                // Both Extract calls take value by ref, so the second call parses whatever the
                // first one left in the string; swapping the two calls can change what is found.
                var jj = JB_2ZJ_JJ.Extract(ref value, true);
                var zj = JB_2ZJ_JJ.Extract(ref value, false);
                // The parts are joined as "jj|zj"; if only the second parse succeeds the stored
                // text starts with '|', and if neither succeeds the setter returns early and the
                // old setting stays.
                string xxx = "";
                if (jj != null)
                    xxx = jj.ToString();
                if (zj != null)
                    xxx += '|' + zj.ToString();
                if (xxx == "")
                    return;
                ConfigKeeper.SetValue<string>("ZJ_JJ", xxx);
            }
        }
        public enum 边部规则类型
        {
            为钢筋长,
            到支座中,
            到支座边,
        }
        [DisplayName("边部规则")]
        [Category("盖筋")]
        public 边部规则类型 边部规则
        {
            get
            {
                return ConfigKeeper.GetValue<边部规则类型>("边部规则", 边部规则类型.为钢筋长);
            }
            set
            {
                ConfigKeeper.SetValue<边部规则类型>("边部规则", value);
            }
        }

        public enum 中部规则类型
        {
            到支座中,
            到支座边,
        }
        [DisplayName("中部规则")]
        [Category("盖筋")]
        public 中部规则类型 中部规则
        {
            get
            {
                return ConfigKeeper.GetValue<中部规则类型>("中部规则", 中部规则类型.到支座中);
            }
            set
            {
                ConfigKeeper.SetValue<中部规则类型>("中部规则", value);
            }
        }
        [Category("底筋")]
        [DisplayName("底筋锚入")]
        public string Maoru
        {
            get { return ConfigKeeper.GetValue<string>("底筋锚入", "L35-50"); }
            set { ConfigKeeper.SetValue<string>("底筋锚入", value.Trim()); }
        }

        [Category("盖筋")]
        [DisplayName("支座弯钩")]
        public string 支座弯钩
        {
            get { return ConfigKeeper.GetValue<string>("支座弯钩", "L10-16"); }
            set { ConfigKeeper.SetValue<string>("支座弯钩", value.Trim()); }
        }
        [Category("盖筋")]
        [DisplayName("板中弯钩")]
        public string 板中弯钩
        {
            get { return ConfigKeeper.GetValue<string>("板中弯钩", "L30-44"); }
            set { ConfigKeeper.SetValue<string>("板中弯钩", value.Trim()); }
        }

        [DisplayName("分布筋连接")]
        [Category("分布筋")]
        public int 分布连接
        {
            get { return ConfigKeeper.GetValue<int>("分布筋连接", 150); }
            set { ConfigKeeper.SetValue<int>("分布筋连接", value); }
        }
        [Category("基本")]
        [DisplayName("字高")]
        public int 字高
        {
            get
            {
                // A stored value of 0 or below is never returned; the getter falls back to 200
                // instead.
                int z = ConfigKeeper.GetValue<int>("字高", 200);
                if (z < 1)
                    z = 200;
                return z;
            }
            // The absolute value is stored with a cap of 600, so -250 stores 250 and 800 stores
            // 600; Math.Abs throws OverflowException for int.MinValue.
            set { ConfigKeeper.SetValue<int>("字高", Math.Min(600, Math.Abs(value))); }
        }
        [Category("基本")]
        [DisplayName("起步距")]
        public string 起步距
        {
            get { return ConfigKeeper.GetValue<string>("起步距", "35-40"); }
            set { ConfigKeeper.SetValue<string>("起步距", value.Trim()); }
        }
        [DisplayName("保护层")]
        [Category("盖筋")]
        public int 保护层
        {
            get { return ConfigKeeper.GetValue<int>("保护层", 50); }
            // Stored as an absolute value capped at 100, so -30 stores 30 and 0 is kept as 0.
            set { ConfigKeeper.SetValue<int>("保护层", Math.Min(100, Math.Abs(value))); }
        }
        [Category("接头")]
        [DisplayName("接头类型")]
        public ChineJointType JeTouType
        {
            get
            {
                return ConfigKeeper.GetValue<ChineJointType>("JeTouType", ChineJointType.绑扎连接);
            }
            set
            {
                ConfigKeeper.SetValue<ChineJointType>("JeTouType", value);
            }
        }
        [Category("接头")]
        [DisplayName("接头长度")]
        public string JeTouLong
        {
            get { return ConfigKeeper.GetValue<string>("JeTouLong", "100-130"); }
            set { ConfigKeeper.SetValue<string>("JeTouLong", value.Trim()); }
        }

        [Category("盖筋")]
        [DisplayName("原材长度")]
        public int YuanCan
        {
            get
            {
                int v = ConfigKeeper.GetValue<int>("原材长度", 9000);
                // Values under 3000 can't be stored through the setter, but one stored by other
                // means still reads back as 9000.
                if (v < 3000)
                    v = 9000;
                return v;
            }
            set
            {
                if (value >= 3000)
                    ConfigKeeper.SetValue<int>("原材长度", value);
            }
        }
        [Category("底筋")]
        [DisplayName("底筋取整")]
        public int 底筋取整
        {
            get
            {
                // A stored value that is zero or negative is read as its absolute value, with a
                // floor of 1.
                int wanchen = Math.Abs(ConfigKeeper.GetValue<int>("底筋取整", 1));
                if (wanchen < 1)
                    wanchen = 1;

                return Math.Max(1, wanchen);
            }
            set
            {
                // Trace: 0 becomes 1; 5 becomes 50; 37 becomes 30; 250 is capped at 100; 1 and 10
                // are stored as they are. Every result is therefore 1 or a multiple of 10 up to
                // 100.
                if (value < 1)
                    value = 1;
                if (value < 10 && value > 1)
                    value *= 10;
                if (value > 100)
                    value = 100;
                if (value > 10)
                    value -= (value % 10);
                ConfigKeeper.SetValue<int>("底筋取整", value);
            }
        }

        [DisplayName("盖筋取整")]
        [Category("盖筋")]
        public int 盖筋取整
        {
            get
            {
                int wanchen = Math.Abs(ConfigKeeper.GetValue<int>("盖筋取整", 1));
                if (wanchen < 1)
                    wanchen = 1;

                return Math.Max(1, wanchen);
            }
            set
            {
                // Unlike the other rounding setters, 0 can be stored here and values are not
                // snapped to tens; the getter reads a stored 0 as 1.
                if (value < 0)
                    value = -value;

                if (value > 100)
                    value = 100;

                ConfigKeeper.SetValue<int>("盖筋取整", value);
            }
        }

        [Category("分布筋")]
        [DisplayName("分布筋取整")]
        public int 分布取整
        {
            get
            {
                int wanchen = Math.Abs(ConfigKeeper.GetValue<int>("分布取整", 1));
                if (wanchen < 1)
                    wanchen = 1;
                return Math.Max(1, wanchen);
            }
            set
            {
                // Same normalization as 底筋取整: for example 7 becomes 70 and 64 becomes 60.
                if (value < 1)
                    value = 1;
                if (value < 10 && value > 1)
                    value *= 10;
                if (value > 100)
                    value = 100;
                if (value > 10)
                    value -= (value % 10);
                ConfigKeeper.SetValue<int>("分布取整", value);
            }
        }

        /// <summary>
        /// Moves sp and/or ep along (ep - sp).Normal() so the segment's integer length reaches the
        /// nearest multiple of the 盖筋搭接取整 step; f = -1 moves only sp, f = 1 moves only ep, and any
        /// other value splits the change. A step under 1 leaves both points unchanged.
        /// </summary>
        public static void 盖筋取整U(ref Point2d sp, ref Point2d ep, int f)
        {
            int buju = ConfigKeeper.GetValue<int>("盖筋搭接取整", 0);
            if (buju < 1)
                return;
            // The length is truncated to an int before the remainder is taken.
            int gj_real = (int)((sp - ep).Length());
            int YUU = gj_real % buju;
            if (YUU == 0)
                return;
            // Trace with step 50: length 1230 leaves 30, which is at least half, so YUU = 20 and
            // the segment grows to 1250; length 1210 leaves 10, so YUU = -10 and it shrinks to
            // 1200.
            if ((YUU * 2) >= buju)
                YUU = buju - YUU;
            else
                YUU = -YUU;

            var nor = (ep - sp).Normal();
            if (f == -1)
            {
                sp -= nor * YUU;
                return;
            }
            else if (f == 1)
            {
                ep += nor * YUU;
                return;
            }
            // Integer division truncates toward zero, so YUU = -15 gives spv = -7 and epv = -8,
            // and the two parts always add up to YUU.
            int spv = YUU / 2;
            int epv = YUU - spv;
            sp -= nor * spv;
            ep += nor * epv;
        }


        /// <summary>
        /// Returns how far V is from the nearest multiple of a step chosen by i (2 and 3 pick their
        /// own keys, anything else a shared key), so subtracting the result from V gives the
        /// rounded length. Steps under 10 disable rounding and return 0.
        /// </summary>
        public static double 取整(int i, double V)
        {

            int WanCheng = 1;
            switch (i)
            {
                case 2:
                    WanCheng = ConfigKeeper.GetValue<int>("支座搭接取整", 1);
                    break;
                case 3:
                    WanCheng = ConfigKeeper.GetValue<int>("板中搭接取整", 1);
                    break;
                default:
                    WanCheng = ConfigKeeper.GetValue<int>("歪料长度取整", 1);
                    break;
            }
            if (WanCheng < 10)
                return 0;
            // Trace with step 50 and V = 1230: a = 24.6, b = 24, c = 0.6, so b becomes 25, then
            // 1250, and the method returns -20; V = 1210 gives 1200 and returns 10.
            double a = V / WanCheng;
            double b = Math.Truncate(a);
            double c = a - b;
            if (c >= 0.5)
                b++;
            b *= WanCheng;
            return V - b;
        }
        [Category("底筋")]
        [DisplayName("底筋编号转换")]
        [Editor(typeof(FuHaoListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public FuHaoList 底筋编号
        {
            // Each get builds a new list from the stored text, so edits to the returned object are
            // saved only when it is assigned back through the setter.
            get { return new FuHaoList(ConfigKeeper.GetValue<string>("FuHaoZhuanhuan", "")); }
            set
            {
                ConfigKeeper.SetValue<string>("FuHaoZhuanhuan", value.Text);
            }
        }
        [Editor(typeof(FuHaoListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("盖筋")]
        [DisplayName("盖筋编号转换")]
        public FuHaoList 盖筋编号
        {
            get { return new FuHaoList(ConfigKeeper.GetValue<string>("FuHaoZhuanhuan1", "")); }
            set
            {
                ConfigKeeper.SetValue<string>("FuHaoZhuanhuan1", value.Text);
            }
        }

    }

    /// <summary>
    /// 钢筋 = 新钢筋
    /// </summary>
    public class FuHaoList
    {
        /// <summary>
        /// Holds the pairs; Text, Count and the indexer all read this one dictionary.
        /// </summary>
        Dictionary<string, string> map;
        public FuHaoList()
        {
            map = new Dictionary<string, string>();
        }
        public FuHaoList(string v)
        {
            map = new Dictionary<string, string>();
            if (string.IsNullOrWhiteSpace(v))
                return;
            // The text alternates key and value; a trailing item without a partner is dropped, and
            // pairs go through AddNode, so blank keys or values are skipped on load.
            var a = v.Split('\x05');
            for (int i = 1; i < a.Length; i += 2)
                AddNode(a[i - 1], a[i]);
        }

        /// <summary>
        /// Looks up key n, keeps the text before the first comma, and parses it with
        /// Extract(false); a missing key gives null.
        /// </summary>
        public JB_2ZJ_JJ? FindJBZJ(string n)
        {
            string jz = FindText(n);
            if (jz == "")
                return null;
            string[] jzs = jz.Split(',');
            if (jzs.Length == 0)
                return null;
            return JB_2ZJ_JJ.Extract(ref jzs[0], false);
        }
        /// <summary>
        /// A blank key is ignored, a blank value deletes the key, and an existing key is
        /// overwritten, so duplicates in the input end with the last value.
        /// </summary>
        public void AddNode(string k, string v)
        {
            if (string.IsNullOrWhiteSpace(k))
                return;
            if (string.IsNullOrWhiteSpace(v))
            {
                if (map.ContainsKey(k))
                    map.Remove(k);
                return;
            }
            if (map.ContainsKey(k))
            {
                map[k] = v;
                return;
            }
            map.Add(k, v);
        }
        /// <summary>
        /// Builds the same '\x05'-separated key/value layout that the string constructor reads, so
        /// a list survives being stored and loaded again.
        /// </summary>
        public string Text
        {
            get
            {
                if (map.Count == 0)
                    return "";
                string xv = "";
                foreach (var XX in map)
                {
                    if (xv != "")
                        xv += '\x05';
                    xv += string.Format("{0}\x05{1}", XX.Key, XX.Value);
                }
                return xv;
            }
        }

        public int Count
        {
            get
            {
                return map.Count;
            }
        }
        /// <summary>
        /// Position-based access uses ElementAt over the dictionary, so it follows the dictionary's
        /// enumeration order, the same order Text writes.
        /// </summary>
        public KeyValuePair<string, string> this[int i]
        {
            get { return map.ElementAt(i); }
        }
        public string FindText(string k)
        {
            if (string.IsNullOrWhiteSpace(k))
                return "";
            if (map.ContainsKey(k))
                return map[k];
            return "";
        }
        /// <summary>
        /// This text is what the grid shows for the property: empty for an empty list, otherwise an
        /// item count.
        /// </summary>
        public override string ToString()
        {
            if (map.Count == 0)
                return "";
            return "详细信息[总共" + map.Count + "项]";
        }
    }
    /// <summary>
    /// Opens FuHaoLitForm as a modal dialog for both FuHaoList properties of 板属性.
    /// </summary>
    public class FuHaoListEditor : System.Drawing.Design.UITypeEditor
    {

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            // The flag is true for every property except 底筋编号, which tells the form which of the
            // two lists it is editing.
            bool x = context.PropertyDescriptor.Name != "底筋编号";
            var form = new FuHaoLitForm(x, (FuHaoList)value);
            // The form opens at the mouse pointer, centered on it vertically.
            form.Left = System.Windows.Forms.Control.MousePosition.X;
            form.Top = System.Windows.Forms.Control.MousePosition.Y - form.Height / 2;
            // On OK the form's list is returned for the grid to assign, which the property setter
            // then saves; cancelling returns the original value unchanged.
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return form.FuHaoList;
            return value;

        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }
    }
}
