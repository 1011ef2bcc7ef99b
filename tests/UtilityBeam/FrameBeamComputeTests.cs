/*
 * Reaches FrameBeamCompute's private nested types through reflection and checks bar grouping,
 * support row counts and matchers. Nested finds a type by name, New builds it with non-public
 * constructors, Run calls a method (a Type target means a static call) and Get and Set reach
 * fields. Bar builds a BeamBar between two nodes with a two-point path at Z 565, and Bars collects
 * bars into a List of that nested type for the group calls. Each fact builds its own nodes and
 * bars, so no state is shared between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Grand;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>
    /// FrameBeamCompute's bar groups and matchers are private nested types, reached here by
    /// reflection the way its spans call them.
    /// </summary>
    public class FrameBeamComputeTests
    {
        /// <summary>
        /// Covers both visibilities and both instance and static members, so one flag set finds
        /// private nested types, fields and methods alike.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// Looks inside FrameBeamCompute, or inside another nested type when outer is given, as for
        /// the matchers nested in BeamFrameBarCalc and BarHolder; GetNestedType returns null for an
        /// unknown name.
        /// </summary>
        static Type Nested(string name, Type outer = null) => (outer ?? typeof(FrameBeamCompute)).GetNestedType(name, All);
        /// <summary>
        /// With a null binder the runtime picks the constructor whose parameters fit the argument
        /// types, non-public ones included.
        /// </summary>
        static object New(Type t, params object[] a) =>
            Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, a, null);
        /// <summary>
        /// A Type target is invoked as a static method with a null instance; any other target is
        /// invoked as an instance method on that object.
        /// </summary>
        static object Run(object target, string method, params object[] a) =>
            (target as Type ?? target.GetType()).GetMethod(method, All).Invoke(target is Type ? null : target, a);
        static object Get(object o, string field) => o.GetType().GetField(field, All).GetValue(o);
        static void Set(object o, string field, object v) => o.GetType().GetField(field, All).SetValue(o, v);
        /// <summary>
        /// The enum is private and cannot be named here, so its values are built from their
        /// underlying integers.
        /// </summary>
        static object Side(int v) => Enum.ToObject(Nested("BeamSide"), v);

        static object Node(string kind, int level)
        {
            object node = New(Nested(kind));
            Set(node, "Level", level);
            return node;
        }

        // A bar of row `row`, anchor `spec`, between two nodes, from x0 to x1 at Y `y`, Z 565.
        static object Bar(string spec, int row, object from, object to, int x0, int x1, int y)
        {
            // Constructor arguments: the spec text cast to JB_ZJ, the row, then the start node
            // with side 1 and the end node with side 2.
            object bar = New(Nested("BeamBar"), (JB_ZJ)spec, row, from, Side(1), to, Side(2));
            // Replaces the bar's points with a straight run along X at a fixed Y, so x1 - x0 is
            // its length and y its place across the beam.
            Set(bar, "Points", new List<GangJinPoint> { new GangJinPoint(x0, y, 565.0), new GangJinPoint(x1, y, 565.0) });
            return bar;
        }

        static IList Bars(params object[] bars)
        {
            // MakeGenericType gives List of the private BeamBar type, which the test cannot name
            // directly.
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Nested("BeamBar")));
            foreach (object b in bars) list.Add(b);
            return list;
        }

        [Fact]
        public void TopBarsAtTheMiddleSupportAreGroupedByRowSplitByEndsAndJoinedAcross()
        {
            // Nodes left, span1, middle, span2 and right take levels 1 to 5 in that order.
            object left = Node("BarHolder", 1), span1 = Node("BeamFrameBarCalc", 2), middle = Node("BarHolder", 3);
            object span2 = Node("BeamFrameBarCalc", 4), right = Node("BarHolder", 5);
            object through1 = Bar("C25", 0, left, right, 0, 12000, 100), through2 = Bar("C25", 0, left, right, 0, 12000, -100);
            object support = Bar("C25", 0, middle, middle, 4000, 8000, 0);
            // Four bars are in row 0 (through bars at Y 100 and -100, the bar on the middle node
            // alone, and a C20 bar from left to middle) and one C25 bar is in row 1.
            IList leftBars = Bars(through1, support, Bar("C20", 0, left, middle, 0, 6000, 0), through2, Bar("C25", 1, left, right, 0, 12000, 0));
            Type group = Nested("BarGroup");

            // Static call with the bar list, 0 and false.
            var rows = (IList)Run(group, "GroupByLevel", leftBars, 0, false);
            Assert.Equal(2, rows.Count);
            Assert.Equal(3, ((IList)rows[0]).Count);
            var split = (IList)Run(group, "SplitGroup", rows[0], true);
            // Through bars (longer) come first, each group ordered across the beam.
            Assert.Equal(new[] { 2, 1 }, new[] { ((IList)split[0]).Count, ((IList)split[1]).Count });
            // through2 at Y -100 comes before through1 at Y 100, so the ordering across the beam
            // runs by ascending Y.
            Assert.Same(through2, ((IList)split[0])[0]);
            Assert.Same(support, ((IList)split[1])[0]);

            // A left bar takes over the right bar at its height and side, and both leave their groups.
            object lBar = Bar("C25", 0, left, middle, 0, 6000, 100), rBar = Bar("C25", 0, middle, right, 6400, 12000, 100);
            object lGroup = New(group), rGroup = New(group);
            ((IList)lGroup).Add(lBar);
            ((IList)rGroup).Add(rBar);
            // Both bars lie at Y 100 in row 0; lBar ends at 6000 and rBar starts at 6400.
            Run(group, "MatchGroups", lGroup, rGroup, false, 50, 50, BeamGangJinType.上部筋);
            Assert.Empty((IList)lGroup);
            Assert.Empty((IList)rGroup);
            // The taken-over right bar is marked closed, and the extended left bar carries its
            // run.
            Assert.True((bool)Get(rBar, "IsClosed"));
            var points = (List<GangJinPoint>)Get(lBar, "Points");
            // lBar now ends where rBar ended, at X 12000, and on rBar's end node.
            Assert.Equal(12000, points[points.Count - 1].X);
            Assert.Same(right, Get(lBar, "ChildNode"));

            // Of two bars, the one within 50 of the other set is dropped and the one 1000 away stays.
            object far = Bar("C25", 0, left, middle, 0, 6000, 1000), near = Bar("C25", 0, left, middle, 0, 6000, 20);
            object mon = New(group), rset = New(group);
            ((IList)mon).Add(far);
            ((IList)mon).Add(near);
            ((IList)rset).Add(Bar("C25", 0, middle, right, 0, 6000, 0));
            ((IList)rset).Add(Bar("C25", 0, middle, right, 0, 6000, -1000));
            Run(group, "FilterByMinDistance", mon, rset, true, 50, 50, BeamGangJinType.上部筋);
            // near at Y 20 lies 20 from the set's Y 0 bar, inside 50; far at Y 1000 is 1000 from
            // the Y 0 bar and 2000 from the Y -1000 bar.
            Assert.Same(far, Assert.Single((IList)mon));
        }

        [Fact]
        public void ASupportRowLeftEmptyCountsNoBars()
        {
            // "2C25//4C25": three rows at the support, the middle one empty.
            object support = Node("BarHolder", 3);
            Set(support, "EndLayers", new BeamLayerSet("2C25//4C25"));
            // One count comes back per row of the layer text, three here, and each reads 0 for
            // position 1.
            Assert.Equal(new[] { 0, 0, 0 }, (int[])Run(support, "CountBarsAt", 1, (JB_ZJ)"C25", false));
        }

        [Fact]
        public void MatchersPickUnlaidBarsOfOneRowAndBarsOfOneKeyAndEndSides()
        {
            Type calc = Nested("BeamFrameBarCalc");
            object node = Node("BeamFrameBarCalc", 1);
            object column = New(Nested("ColumnMatcher", calc));
            // Position 1 is the row this matcher takes.
            Set(column, "Position", 1);
            object unlaid = New(Nested("BeamBar"), (JB_ZJ)"C25", 1, node, Side(1), node, Side(0));
            Assert.True((bool)Run(column, "MatchesUnassignedAtPosition", unlaid));
            // This bar differs from unlaid in its end side (2 rather than 0) and in having points,
            // and it is refused.
            Assert.False((bool)Run(column, "MatchesUnassignedAtPosition", Bar("C25", 1, node, node, 0, 100, 0)));
            // Same sides as unlaid but row 0, so a bar outside the matcher's position is refused.
            Assert.False((bool)Run(column, "MatchesUnassignedAtPosition", New(Nested("BeamBar"), (JB_ZJ)"C25", 0, node, Side(1), node, Side(0))));

            object key = New(Nested("KeyMatcher", Nested("BarHolder")));
            Set(key, "Position", 1);
            Set(key, "Key", (JB_ZJ)"C25");
            Set(key, "sType", Side(1));
            Set(key, "eType", Side(0));
            Assert.True((bool)Run(key, "MatchesPathKey", unlaid));
            // Only the spec differs from unlaid: C20 against the matcher's C25 key.
            Assert.False((bool)Run(key, "MatchesPathKey", New(Nested("BeamBar"), (JB_ZJ)"C20", 1, node, Side(1), node, Side(0))));
            JB_ZJ c25 = "C25";
            Assert.True((bool)Run(key, "MatchesLayerKey", new JBLayer(c25.JB, c25.ZJ, 1)));
            Assert.True((bool)Run(key, "MatchesEndTypes", unlaid));
            // Only LeftIndex changes between the two calls, so MatchesEndTypes depends on it as
            // well as on the two sides.
            Set(unlaid, "LeftIndex", -1);
            Assert.False((bool)Run(key, "MatchesEndTypes", unlaid));
        }
    }
}
