using System;
using System.Collections.Generic;
using System.Reflection;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// Click tool of the 钢筋修改 page. SetHandler chooses how picks reach the page: the first handler
    /// gets the entities of a box pick, the second one entity with its click point. Picking repeats
    /// until the user cancels or a handler returns true; each pick is one undo step.
    /// </summary>
    public static class EntityClickCommand
    {
        static Func<Entity[], Editor, bool> _Many;
        static Func<Entity, Editor, Point3d, bool> _One;

        public static void SetHandler(Func<Entity[], Editor, bool> many, Func<Entity, Editor, Point3d, bool> one)
        {
            _Many = many;
            _One = one;
        }

        public static void Run(Editor doc)
        {
            var many = _Many;
            var one = _One;
            bool done = false;
            while (!done)
            {
                if (many != null)
                {
                    var xz = doc.PickEntityS("请选择对象");
                    if (xz.Status != PromptStatus.OK) { return; }
                    doc.StartRecord();
                    done = many(xz.Value, doc);
                }
                else if (one != null)
                {
                    var xz = doc.SelectEntity("请选择对象");
                    if (xz.Status != PromptStatus.OK) { return; }
                    doc.StartRecord();
                    done = one(xz.Value, doc, xz.Point);
                }
                else { return; }
                doc.EndRecord();
                doc.Draw();
            }
        }
    }

    /// <summary>
    /// Joint type and length text shared by the three joint commands; the page sets them just
    /// before the command runs. The length is an expression in d, the bar's first diameter, and
    /// counts only for lap and weld joints (Joint keeps point joints at 0).
    /// </summary>
    public class JointCommandBase
    {
        protected static JointType _Type;
        protected static string _Length = "";

        public static void SetJoint(JointType type, string length)
        {
            _Type = type;
            _Length = length ?? "";
        }

        protected static int JointLength(SteelLine s)
        {
            if (_Type != JointType.Daje && _Type != JointType.Danmian && _Type != JointType.Shuangmian) { return 0; }
            return (int)Exp.Eval(_Length, false, new object[] { "d", s.JBZJ.ZJ1 });
        }

        /// <summary>Box picks of bars until the user cancels; change returns true when it changed the bar.</summary>
        protected static void EachBar(Editor doc, Func<SteelLine, bool> change)
        {
            while (true)
            {
                var xz = doc.PickEntityS("请选择钢筋", (e) => e is SteelLine);
                if (xz.Status != PromptStatus.OK) { return; }
                doc.StartRecord();
                foreach (SteelLine s in xz.Value)
                {
                    var r = new RevokeModify(s);
                    if (change(s))
                    {
                        doc.AddRecord(r);
                        s.Created();
                    }
                }
                doc.EndRecord();
            }
        }
    }

    /// <summary>放接头: a joint of the set type goes where the bar is clicked.</summary>
    public class SL_NullJoint_Optimizer_Entity : JointCommandBase
    {
        public static void JointLodTemp(Editor doc)
        {
            while (true)
            {
                var xz = doc.SelectEntity("请点取钢筋上的接头位置", (e) => e is SteelLine);
                if (xz.Status != PromptStatus.OK) { return; }
                SteelLine s = (SteelLine)xz.Value;
                var r = new RevokeModify(s);
                if (s.AddJoint(_Type, JointLength(s), xz.Point.To2d()))
                {
                    doc.StartRecord();
                    doc.AddRecord(r);
                    doc.EndRecord();
                    s.Created();
                }
            }
        }
    }

    /// <summary>重算接头: the picked bars get their joints laid out again by stock length.</summary>
    public class SL_NullJoint_Optimizer : JointCommandBase
    {
        public static void JointOptimizer(Editor doc)
        {
            EachBar(doc, (s) => { s.JeTouJiShuan(_Type, _Length); return true; });
        }
    }

    /// <summary>修改接头: the joints of the picked bars take the set type and length in place.</summary>
    public class SL_Joint_Changer : JointCommandBase
    {
        public static void JointChange(Editor doc)
        {
            EachBar(doc, (s) =>
            {
                int len = JointLength(s);
                bool changed = false;
                for (int i = 0; i < s.JeTouCount; i++)
                {
                    Joint old = s.GetJeTou(i);
                    if (old.JointType == _Type && old.Lenght == len) { continue; }
                    // X is relative to the previous joint, so a joint put back at i keeps its place.
                    s.DelJoint(i);
                    s.AddJoint(new Joint(_Type, len, old.X), i);
                    changed = true;
                }
                if (changed) { s.UpdateJoint(); }
                return changed;
            });
        }
    }

    /// <summary>
    /// The 管道工具 of EntityPropertyControl: the property values given by AddSL_2JB_2ZJColumn
    /// (display name, property name, type, value) are painted onto every entity picked afterwards.
    /// </summary>
    public static class SL_2JB_2ZJ_Helper
    {
        static Tuple<string, string, Type, object>[] _Values = new Tuple<string, string, Type, object>[0];

        public static void AddSL_2JB_2ZJColumn(IList<Tuple<string, string, Type, object>> vs)
        {
            _Values = new List<Tuple<string, string, Type, object>>(vs).ToArray();
        }

        public static void Draw(Editor doc)
        {
            while (true)
            {
                var xz = doc.SelectEntityS("请选择需要修改的对象");
                if (xz.Status != PromptStatus.OK) { return; }
                doc.StartRecord();
                foreach (Entity item in xz.Value)
                {
                    var r = new RevokeModify(item);
                    bool flag = false;
                    foreach (var v in _Values)
                    {
                        PropertyInfo p = item.GetType().GetProperty(v.Item2);
                        if (p == null || !p.CanWrite || !p.CanRead || p.PropertyType != v.Item3) { continue; }
                        object old = p.GetValue(item, null);
                        bool same = v.Item3 == typeof(SteelEnd) ? SteelEnd.Identical((SteelEnd)v.Item4, (SteelEnd)old) : Equals(v.Item4, old);
                        if (!same) { p.SetValue(item, v.Item4, null); flag = true; }
                    }
                    if (flag)
                    {
                        doc.AddRecord(r);
                        item.Created();
                    }
                }
                doc.EndRecord();
            }
        }
    }

    public static class DecentUItity
    {
        /// <summary>
        /// The count of each picked stirrup becomes the whole number of stirrups its run holds at
        /// its spacing (kept in its remark by SteelLine.CreateStirrup), counted as GuJinRoad counts.
        /// </summary>
        public static void 箍筋取整(Editor doc)
        {
            while (true)
            {
                var xz = doc.PickEntityS("请选择箍筋", (e) => e is SteelLine && ((SteelLine)e).IsStirrup());
                if (xz.Status != PromptStatus.OK) { return; }
                doc.StartRecord();
                foreach (SteelLine s in xz.Value)
                {
                    int jj;
                    if (!int.TryParse(s.BZstring, out jj) || jj <= 0) { continue; }
                    int sl = GuJinRoad.CountRoundUp((int)s.Vector.Length(), jj);
                    if (sl < 1 || sl == s.SL) { continue; }
                    doc.AddRecord(new RevokeModify(s));
                    s.SL = sl;
                    s.Created();
                }
                doc.EndRecord();
            }
        }
    }

    public static class labelWall
    {
        /// <summary>
        /// The labels of the picked wall entries line up at a clicked point: each label moves to the
        /// point's place along its own wall (WallGrap.SetName_X, the label grip's clamp).
        /// </summary>
        public static void WallLB_Click(Editor doc)
        {
            while (true)
            {
                var xz = doc.PickEntityS("请选择墙", (e) => e is WallGrap);
                if (xz.Status != PromptStatus.OK) { return; }
                var pt = doc.GetPoint("请点取编号位置");
                if (pt.Status != PromptStatus.OK) { return; }
                Point2d p = pt.Value.To2d();
                doc.StartRecord();
                foreach (WallGrap w in xz.Value)
                {
                    Vector2d v = w.EPoint - w.SPoint;
                    doc.AddRecord(new RevokeModify(w));
                    w.SetName_X(v.Normal() * (p - w.SPoint) / v.Length());
                    w.Created();
                }
                doc.EndRecord();
            }
        }
    }
}
