/*
 * Runs the 人防 editor commands on a Canvas hosted in a Form, the way their buttons run them. Each
 * test builds entities, starts a command with Run and answers its prompts with clicks, keys or
 * right clicks. It then waits on the returned event and checks the entities, the VerClass state or
 * the opened forms. Frame places a door DefenceEntity at the origin, and BoxAll windows the whole
 * view. The text-collecting tests clear VerClass.AirTable first and dispose the table they get
 * back.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CadCommands;
using GalriLio;
using Grand;
using Nodes;
using PolylineModel;
using Snow;
using TableData;
using Xunit;

namespace Tests.GalriLio
{
    /// <summary>The 人防 panel's canvas commands, run as their buttons run them once PickSnowDraw hands a canvas.</summary>
    public class AirPanelCommandTests
    {
        static DefenceEntity Frame(Canvas c)
        {
            // Made at the origin, so the clicks and points the tests aim at the frame are measured
            // from there.
            DefenceEntity d = DefenceEntity.CreateDoorEntity(new Point2d());
            c.AddEntity(d);
            return d;
        }

        /// <summary>A window from empty space at the top left to the bottom right of the view.</summary>
        static void BoxAll(Canvas c) { c.Click(-900, 7900); c.Click(8900, -1900); }

        [Fact]
        public void CollectTextGroups_ShowsATableOfThreeRowsOrMore_NotOfTwo()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                // Cleared so the Null check below can only see a table from this run.
                VerClass.AirTable = null;
                for (int row = 0; row < 4; row++)
                {
                    // At row 2 only rows 0 and 1 exist, and two rows of three texts must not give
                    // a table.
                    if (row == 2)
                    {
                        ManualResetEvent two = c.Run(EditorCommands.CollectTextGroups);
                        BoxAll(c); c.Right();
                        Canvas.Wait(two);
                        Assert.Null(VerClass.AirTable);
                    }
                    for (int col = 0; col < 3; col++)
                        c.AddEntity(new DbText(new Point3d(1000 + 1500 * col, 1000 + 1500 * row, 0), row + "-" + col, 200));
                }
                // After the loop, four rows exist, enough for a table.
                ManualResetEvent done = c.Run(EditorCommands.CollectTextGroups);
                BoxAll(c); c.Right();
                Canvas.Wait(done);
                using (AirTableFrom table = VerClass.AirTable)
                {
                    Assert.True(table.Visible);
                    DataTable t = table.Dt.ToDataTable();
                    // The highest y, row 3, comes first, and row 0 comes last.
                    Assert.Equal(new[] { "3-0", "3-1", "3-2" }, t.Rows[0].ItemArray);   // top row first
                    Assert.Equal(new[] { "0-0", "0-1", "0-2" }, t.Rows[3].ItemArray);
                    Assert.Equal(4, t.Rows.Count);
                }
            }
        }

        [Fact]
        public void CollectTextGroups_ACellWrittenOnTwoLinesKeepsBothLines()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                VerClass.AirTable = null;
                for (int row = 1; row < 3; row++)
                    for (int col = 0; col < 3; col++)
                        c.AddEntity(new DbText(new Point3d(1000 + 1500 * col, 1000 + 1500 * row, 0), row + "-" + col, 200));
                // The bottom row holds one cell only, written on two lines.
                c.AddEntity(new DbText(new Point3d(1000, 1000, 0), "0-0", 200));
                // x sits 120 below 0-0 in the same column, and the result shows the two in one
                // cell.
                c.AddEntity(new DbText(new Point3d(1000, 880, 0), "x", 200));
                ManualResetEvent done = c.Run(EditorCommands.CollectTextGroups);
                BoxAll(c); c.Right();
                Canvas.Wait(done);
                using (AirTableFrom table = VerClass.AirTable)
                {
                    DataTable t = table.Dt.ToDataTable();
                    // The bottom row holds both lines joined as shown, with empty strings for the
                    // columns that have no text.
                    Assert.Equal(new[] { "0-0° x", "", "" }, t.Rows[2].ItemArray);
                }
            }
        }

        [Fact]
        public void ApplyRowStyle_GivesThePickedFrameTheRowsNameAndOpening()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                DefenceEntity d = Frame(c);
                var data = new DataTable();
                data.Columns.Add("a"); data.Columns.Add("b"); data.Columns.Add("c");
                data.Rows.Add("构件名", "20400", "3200");   // the opening's width and height labels
                data.Rows.Add("M1", "2100", "3000");
                VerClass.ActiveState = new Table2(data);
                // Index 1 of the table is the M1 row.
                VerClass.NoSelectionIndex = 1;
                ManualResetEvent done = c.Run(EditorCommands.ApplyRowStyle);
                BoxAll(c); c.Right();
                Canvas.Wait(done);
                Assert.Equal("M1", d.Name);
                // The corners span 3200 − 1100 = 2100 wide and 5100 − 2100 = 3000 high, the M1
                // row's sizes.
                Assert.Equal(new[] { new Point2d(1100, 5100), new Point2d(3200, 5100), new Point2d(3200, 2100), new Point2d(1100, 2100) },
                    (List<Point2d>)Canvas.Field(d, "cornerPoints"));
            }
        }

        [Fact]
        public void MoveDefenceEntity_EachPointPairAddsAMarkerTurnedToItsSecondPoint_EscapeEnds()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                DefenceEntity d = Frame(c);
                c.AddSelection(new List<Entity> { d }, false);
                ManualResetEvent done = c.Run(EditorCommands.MoveDefenceEntity);
                // Each pair of clicks makes one marker at the first point. The direction to the
                // second point is kept in Z: 0 for +x, π/2 for +y. WaitPrompt lets the command
                // reach its next prompt before the next click.
                c.Click(7000, 1000); c.WaitPrompt(); c.Click(8000, 1000); c.WaitPrompt();
                c.Click(7000, 5000); c.WaitPrompt(); c.Click(7000, 6000); c.WaitPrompt();
                c.Key(Keys.Escape);
                Canvas.Wait(done);
                Assert.Equal(new[] { new Point3d(7000, 1000, 0), new Point3d(7000, 5000, System.Math.PI / 2) }, d.Markers);
                Assert.Equal(2, d.Count);
            }
        }

        [Fact]
        public void ModifyWithRevoke_ClearsTheSelectedFramesSections_AsOneUndoStep()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                DefenceEntity d = Frame(c);
                // This fills the beam's profiles, so there is something for the command to clear.
                d.RefreshSideSegments();
                var beam = (FigureObject)Canvas.Field(d, "topBeam");
                Assert.NotEmpty(beam.Profiles);
                c.AddSelection(new List<Entity> { d }, false);
                ManualResetEvent done = c.Run(EditorCommands.ModifyWithRevoke);
                // The selection is already set, so Escape just ends the command.
                c.Key(Keys.Escape);
                Canvas.Wait(done);
                Assert.Empty(beam.Profiles);
                // One PushRecord undoes the whole command, so it was recorded as a single step.
                c.PushRecord();
                Assert.NotSame(beam, Canvas.Field(d, "topBeam"));   // read back from the record
                Assert.Same(d, c.Single());
            }
        }

        [Fact]
        public void SetEntityFlagOnThenOff_ToggleTheBarPointsInsideTheWindow()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                DefenceEntity d = Frame(c);
                var beam = (FigureObject)Canvas.Field(d, "topBeam");
                // Two bar points in the beam's section, drawn at (5050, 4900) + (0, 550): (4950, 5050) and (5150, 5050).
                var bar = new PointChain(new[] { new Pointf(-100, -400), new Pointf(100, -400) }, new StructModel());
                beam.Posts.Add(bar);
                // y carries the previous IsFixedY, so each pass can assert that it changed.
                bool? y = null;
                foreach (SnowDraw.CommandVoid cmd in new SnowDraw.CommandVoid[] { EditorCommands.SetEntityFlagOn, EditorCommands.SetEntityFlagOff })
                {
                    ManualResetEvent done = c.Run(cmd);
                    c.Click(5000, 5200); c.WaitPrompt(); c.Click(4900, 4900); c.WaitPrompt();   // crossing, around the first point only
                    c.Key(Keys.Escape);
                    Canvas.Wait(done);
                    // On turns the point's X end fixed; Off then turns its Y end over.
                    Assert.True(bar.FindLabel(0).IsFixedX);
                    // The first pass compares null with a bool, so it always differs; the second
                    // pass needs Off to have turned the value over.
                    Assert.NotEqual(y, y = bar.FindLabel(0).IsFixedY);
                    // The second point's label keeps Index −1.
                    Assert.Equal(-1, bar.FindLabel(1).Index);
                }
            }
        }
    
        [Fact]
        public void EditEntityText_OpensTheDoorListWithACopyOfThePickedFrame_WithoutMarkers()
        {
            using (var f = new Form())
            {
                Canvas c = Canvas.On(f);
                DefenceEntity d = Frame(c);
                // Set before the command so that the copy's null Markers can be told apart from
                // d's.
                d.Markers = new[] { new Point3d(7000, 1000, 0) };
                ManualResetEvent done = c.Run(EditorCommands.EditEntityText);
                c.Click(50, 3000);   // on the frame's left border
                Canvas.Wait(done);
                // Exactly one NewListForm must be open, and disposing it closes it after the
                // checks.
                using (NewListForm list = OpenWindows.All().OfType<NewListForm>().Single())
                {
                    // The form's private drawing field holds the copy the list works on.
                    var copy = ((DrawingStorage.DrawingFile)Canvas.Field(list, "drawing")).Entity;
                    Assert.NotSame(d, copy);
                    Assert.Null(copy.Markers);
                    Assert.Equal(d.Name, copy.Name);
                }
            }
        }
    }
}
