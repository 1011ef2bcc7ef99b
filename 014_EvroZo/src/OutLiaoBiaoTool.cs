/*
 * Collects schedule data from the selected drawing elements and writes it out. Draw prompts for
 * elements through a filter that admits the known steel and wall types, plus any type with a
 * static OutBook or a public WriteSheet returning List<object>. It then passes the selection to
 * DrawJs, and any exception raised there is shown in a message box. DrawJs sorts each element into
 * one of four routes: the shared schedule list, WriteSheet results, wall lists, or per-type
 * groups. After the record closes, it writes these out in a fixed order, reusing one list first
 * for the schedule and then for the wall output.
 */
using System;
using Snow;
using System.Collections.Generic;
using System.Reflection;

namespace EvroZo
{
    /// <summary>
    /// 输出料表工具
    /// </summary>
    public static class OutLiaoBiaoTool
    {
        public static void Draw(Editor t)
        {
            PromptEntitySResult v = t.SelectEntityS("选择需要输出料表的元素", (e) =>
            {
                if (e is SteelLine || e is SpecialLine || e is SteelMLine || e is SteelFenBu
                    || e is WallGrap || e is WallGrapPoint )
                {
                    return true;
                }
                // Checked before WriteSheet, in the same order as DrawJs, so a type that has both
                // is only sent to its group report.
                var a = FindAction(e);
                if (a != null) return true;
                var t1 = e.GetType();
                var m = t1.GetMethod("WriteSheet");
                if (m != null && m.ReturnType == typeof(List<object>))
                {
                    return true;
                }
                return false;
            });
            // Any status other than OK ends here, with no record opened and nothing written.
            if (v.Status != PromptStatus.OK) return;
            try
            {
                var rs = v.Value;
                DrawJs(t, rs);
            }
            catch (Exception ex)
            {
                t.MsgBox(ex.Message, "出错了");
            }
        }

        private static void DrawJs(Editor a, Entity[] rs)
        {
            // Every AddRecord call in the loop falls between StartRecord and EndRecord, and
            // EndRecord runs before any output is written.
            a.StartRecord();
            List<List<object>> mxs = new List<List<object>>();
            List<object> lines = new List<object>();
            EntityGroupCollection mc = new EntityGroupCollection();
            bool un = true;
            List<WallGrap> grs = new List<WallGrap>();
            List<WallGrapPoint> grPs = new List<WallGrapPoint>();
            foreach (var r in rs)
            {
                // Reset for every element. Only elements written through the schedule list or a
                // WriteSheet method get an undo record and turn white. Wall items and grouped
                // custom types stay unrecorded and keep their colour.
                un = true;
                // The type tests run in this order and the first match wins. The first four
                // branches append to the shared lines list, SteelFenBu through CollectJianTu
                // instead of GetLiaoBiao.
                if (r is SteelLine)
                {
                    (r as SteelLine).GetLiaoBiao(lines);
                }
                else if (r is SteelMLine)
                {
                    (r as SteelMLine).GetLiaoBiao(lines);
                }
                else if (r is SpecialLine)
                {
                    (r as SpecialLine).GetLiaoBiao(lines);
                }
                else if (r is SteelFenBu)
                {
                    (r as SteelFenBu).CollectJianTu(lines);
                }
                else if (r is WallGrap)
                {
                    grs.Add(r as WallGrap); un = false;
                }
                else if (r is WallGrapPoint)
                {
                    grPs.Add(r as WallGrapPoint); un = false;
                }
                else
                {
                    MethodInfo mi = FindAction(r);
                    if(mi != null)
                    {
                        mc.Add(r);
                        un = false;
                    }else
                    {
                        var t = r.GetType();
                        var m = t.GetMethod("WriteSheet");
                        // A WriteSheet that returns null adds nothing to mxs, yet the element
                        // still gets a record and turns white, as does an element that matches no
                        // route.
                        if (m != null && m.ReturnType == typeof(List<object>))
                        {
                            // Invoked with no arguments, so WriteSheet must take no parameters; a
                            // mismatch throws out to the catch in Draw.
                            var os = m.Invoke(r, null);
                            if (os != null)
                                mxs.Add(os as List<object>);
                        }
                    }
                }
                if (un)
                {
                    a.AddRecord(new RevokeModify(r));
                    r.Color = System.Drawing.Color.White;
                }

            }
            a.EndRecord();
            // The schedule list is written first, then each WriteSheet list on its own, in
            // selection order.
            JianTu.WriteList(lines);
            if (mxs.Count > 0)
            {
                for (int i = 0; i < mxs.Count; i++)
                {
                    JianTu.WriteArrayList(mxs[i]);
                }
            }
            // Cleared so the wall output starts from an empty list, since the schedule items were
            // already written above.
            lines.Clear();
            if(grs.Count > 0 || grPs.Count > 0)
            {
                WallGrap.OutBook(lines, grs, grPs, a);
            }
            // Called even when there are no wall elements, in which case lines is empty.
            JianTu.WriteJianTuList(lines);
            if (mc.Groups.Count > 0)
            {
                // One BookOutput gathers every group's output and is sent once, after all groups
                // have written to it.
                Grand.BookOutput bo = new Grand.BookOutput();
                mc.Output(a, bo);
                bo.SendOut();
            }
        }

        public static MethodInfo FindAction(object e)
        {
            // Matches only a public static void OutBook(Editor, BookOutput, List<object>).
            // Because it is static, it is invoked with a null target.
            var m = e.GetType().GetMethod("OutBook", BindingFlags.Public | BindingFlags.Static, null, new Type[]{ typeof(Editor), typeof(Grand.BookOutput), typeof(List<object>)},null);
            // An OutBook with the right parameters but a non-void return gives null, so such a
            // type falls through to the WriteSheet check.
            if (m != null && m.ReturnType == typeof(void)) return m;
            return null;
        }
        public static MethodInfo FindActionB(object e)
        {
            // Same lookup as FindAction but with parameters (BookOutput, object); null means there
            // is no exact public static void match.
            var m = e.GetType().GetMethod("meiJuLuBiaoJieShuo", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(Grand.BookOutput), typeof(object) }, null);
            if (m != null && m.ReturnType == typeof(void)) return m;
            return null;
        }

        /// <summary>
        /// Groups elements by exact runtime type, so a subclass forms its own group apart from its
        /// base type.
        /// </summary>
        private class EntityGroupCollection
        {
            public List<EntityGroup> Groups;

            public void Add(Entity a)
            {
                // Linear search over the groups; for example, selecting A, B, A gives the groups
                // [A, A] and [B], output in order of first appearance.
                foreach (var item in Groups)
                {
                    if (item.TryAdd(a))
                    {
                        return;
                    }
                }
                Groups.Add(new EntityGroup(a));
            }

            public void Output(Editor a, Grand.BookOutput b)
            {
                foreach (var item in Groups)
                {
                    item.Output(a, b);
                }
            }

            public EntityGroupCollection()
            {
                Groups = new List<EntityGroup>();
            }
        }

        private class EntityGroup
        {
            public Type EntityType;
            public List<object> Entities;

            /// <summary>
            /// Leaves EntityType null, so TryAdd returns false for every element.
            /// </summary>
            public EntityGroup()
            {
                Entities = new List<object>();
            }
            public EntityGroup(Entity a)
            {
                Entities = new List<object>();
                Entities.Add(a);
                this.EntityType = a.GetType();
            }

            public bool TryAdd(Entity a)
            {
                if (a.GetType() != this.EntityType) return false;
                Entities.Add(a);
                return true;
            }

            public void Output(Editor a,Grand.BookOutput b)
            {
                // The method is looked up from the first element only; all members share that
                // type, so one static call receives the whole list.
                var f = FindAction(Entities[0]);
                if(f != null)
                {
                    f.Invoke(null, new object[] {a,b,Entities});
                }
            }
        }
    }
}
