using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grand;
using PillarOper;
using PillarProject;
using Snow;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>The elevation editor (StickEditForm) of the middle one of three stacked columns.</summary>
    public class ElevationEditorTests : IClassFixture<MainWindow>
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindow window;
        readonly SnowDraw sd;
        public ElevationEditorTests(MainWindow window)
        {
            this.window = window;
            sd = window.Get<SnowDraw>("sd");
            ShapeWare.ShapeWareSet = new ShapeWare();
        }

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        static object Call(object o, string method, params object[] args) { return o.GetType().GetMethod(method, Any).Invoke(o, args); }

        static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

        /// <summary>Three floors of 3000 with a KZ1 (two C20 bars) placed on each at (2000, 2000); returns the middle column.</summary>
        StickEntity Stacked()
        {
            PlacementTests.Detail("KZ1", 0, 9000).Verts = new[] { new PillarVert(new Pointf(100, 100), (JB_ZJ)"C20"), new PillarVert(new Pointf(400, 400), (JB_ZJ)"C20") };
            sd.LoadEntityS(new List<Entity>());
            FloorGridView b = PillarForm.FloorGridView = new FloorGridView();
            PillarFloor[] f = Enumerable.Range(1, 3).Select(i => new PillarFloor(i.ToString()) { Building = b, mOriginLocation = true }).ToArray();
            foreach (PillarFloor x in f)
            {
                b.AddFloor(x);
                x.Ents.Add(new AcLine2D(new Point2d(2000, 2000), new Point2d(8000, 2000)));
                Call(window.Form, "_DoubleClickFloor", x);
                ListView list = window.Get<ListView>("listView1");
                System.Drawing.Rectangle r = list.Items[0].Bounds;
                Call(window.Form, "listView1_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + r.Height / 2, 0));
                Click(2000, 2000);
                Click(0, 0, MouseButtons.Right);
                Thread command = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(sd);
                Until(() => command == null || !command.IsAlive);
            }
            return f[1].Ents.GetStickEnts().Single();
        }

        void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            Until(() => typeof(SnowDraw).GetField("tool", Any).GetValue(sd).GetType().Name != "IdleTool");
            System.Drawing.Point p = sd.FormPoint(new Point3d(x, y, 0));
            Call(sd, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Call(sd, "OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
        }

        static StickEditForm Editor { get { return StickEditForm.stickEditForm; } }

        [Fact]
        public void DoubleClickOpensTheEditorDockedOrFloatingWithTheBarsOfThisAndTheUpperColumn()
        {
            StickEntity c = Stacked();
            try
            {
                ConfigKeeper.SetValue("StickEdit_float", false);
                c.DoubleClickEdit(null);
                Application.DoEvents();
                Assert.Same(window.Get<SplitContainer>("splitContainer1").Panel2, Editor.Parent);
                Forming.Forming left = Get<Forming.Forming>(Editor, "mLeftForm");
                EditBotSteel[] bars = Enumerable.Range(0, left.Entitys.Count).Select(i => left.Entitys[i]).OfType<EditBotSteel>().ToArray();
                Assert.Equal(4, bars.Length);
                Call(Get<RightView>(Editor, "mRightForm"), "FigureClick", left, bars[0], bars[0].mPoint);
                Assert.Same(bars[0].mEditSteel, RightView.FocusSteel);
                ConfigKeeper.SetValue("StickEdit_float", true);
                c.DoubleClickEdit(null);
                Application.DoEvents();
                Assert.Null(Editor.Parent);
                Assert.True(Editor.Visible);
            }
            finally { ConfigKeeper.SetValue("StickEdit_float", false); StickEditForm.ShowForm(null); }
        }
    
        /// <summary>Answers the right view's next pick with a click at (x, y).</summary>
        static void Pick(Forming.Forming c, float x, float y, MouseButtons b = MouseButtons.Left)
        {
            Until(() => typeof(Forming.Forming).GetField("mTool", Any).GetValue(c).GetType().Name != "Operate");
            Pointf p = c.GetMatrix() * new Pointf(x, y);
            Call(c, "OnMouseDown", new MouseEventArgs(b, 1, (int)p.X, (int)p.Y, 0));
            Application.DoEvents();
        }

        [Fact]
        public void StarterBarsUndoRedoAndCloseWithYesSaveOrNoKeepTheColumn()
        {
            StickEntity c = Stacked();
            StickEntity lower = c.DownStickEnts()[0];
            VertSteel below = lower.Shape.mVerts[0];
            int before = below.GetChaJin(lower.Floor);
            foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
            {
                c.DoubleClickEdit(null);
                Application.DoEvents();
                RightView right = Get<RightView>(Editor, "mRightForm");
                ViewSteelBase bar = right.mList.mBotJin[0];
                int old = bar.ChaLen;
                Get<ToolStripButton>(Editor, "toolStripButton11").PerformClick();      // 插筋 on the lower column's first bar
                Pick(right, (float)bar.GetX(), (float)bar.GetY() + bar.Length / 2);
                Pick(right, 0, 0, MouseButtons.Right);
                int added = bar.ChaLen;
                Assert.NotEqual(old, added);
                Call(Editor, "toolStripButton7_Click", null, null);
                Assert.Equal(old, bar.ChaLen);
                Call(Editor, "toolStripButton8_Click", null, null);
                Assert.Equal(added, bar.ChaLen);
                using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 20 })
                {
                    t.Tick += (s, e) => { foreach (Form m in Application.OpenForms.Cast<Form>().Where(m => m.Modal).ToList()) m.DialogResult = answer; };
                    t.Start();
                    Editor.Close();
                }
                Assert.Equal(answer == DialogResult.Yes ? added : before, below.GetChaJin(lower.Floor));
                StickEditForm.ShowForm(null);
            }
        }
    }
}
