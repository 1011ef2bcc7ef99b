/*
 * Loads the plug-in assembly's panels into a ribbon whose commands the host window answers. Clicks
 * on ribbon items are checked to start commands on a drawing window's canvas. The error window is
 * checked to list the beam and its error. Both tests replace the static command handler, and
 * Dispose puts the saved one back after each test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BasePlate;
using OfficeToolStrip;
using Snow;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    /// <summary>015's panels in the 008 host's ribbon, its keys answered by the host window's Command.</summary>
    public class HostPanelTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the handler is saved before the test and
        /// put back by Dispose.
        /// </summary>
        readonly CommandHandler old = SnowAttribute.Command;
        public void Dispose() { SnowAttribute.Command = old; }

        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>The drawing window (014's JCForm) as the host finds it: its canvas named "snowDraw".</summary>
        class Drawing : Form { public SnowDraw SnowDraw { get; } = new SnowDraw { Name = "snowDraw" }; }

        /// <summary>
        /// The command thread the canvas is running, read from a private field.
        /// </summary>
        static Thread Running(SnowDraw d) { return (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(d); }

        [Fact]
        public void RibbonHoldsTheFourPanels_PickAndRoofSlabClicksRunOnTheHostsCanvas()
        {
            // The ribbon starts with two tabs, and Load adds the plug-ins' own tabs.
            var ribbon = new Ribbon();
            ribbon.Tabs.Add(new RibbonTab("操作"));
            ribbon.Tabs.Add(new RibbonTab("其他"));
            using (var mdi = new EControls.EFormMDI())
            using (var drawing = new Drawing())
            {
                // As in EForm: the window answers its plug-ins (梁编号 asks in its constructor) before it loads them.
                CommandHandler host = BasePlateTests.HostTests.HostCommand(mdi);
                SnowAttribute.Command = host;
                new MenuHandle(ribbon).Load(typeof(RooPlateControl).Assembly);
                Func<string, RibbonItem[]> items = tab => ribbon.Tabs.Where(t => t.Text == tab).SelectMany(t => t.Panels).SelectMany(p => p.Items).ToArray();
                foreach (string tab in new[] { "梁", "梁拾取", "梁编号", "屋面板" }) Assert.NotEmpty(items(tab));

                // The host reports false before a drawing window is added and true after
                // "addform".
                Assert.Equal(false, host("UtilityBeam", null));
                host("addform", drawing);
                Assert.Equal(true, host("UtilityBeam", null));

                // 梁拾取 picking in the editor (mode box off its first item, AutoCAD).
                Control panel = (ComboBox)typeof(BeamShiBieControl).GetField("com轴号显示方式", Any).GetValue(null);
                ((ComboBox)panel).SelectedIndex = 1;
                while (!(panel is BeamShiBieControl)) panel = panel.Parent;
                object button = typeof(BeamShiBieControl).GetField("bt拾取轴号", Any).GetValue(panel);
                // Clicks the ribbon item whose Tag is the panel's button, which starts a pick
                // command on the drawing's canvas.
                items("梁拾取").First(i => i.Tag == button).OnClick(EventArgs.Empty);
                Thread pick = Running(drawing.SnowDraw);
                Assert.NotNull(pick);

                items("屋面板").First(i => i.Tag is Button b && b.Name == "selectionButton").OnClick(EventArgs.Empty);
                // A different thread shows that the roof-slab click replaced the pick command.
                Assert.NotSame(pick, Running(drawing.SnowDraw));
                // An empty command is queued in place of the running one before the windows are
                // disposed.
                drawing.SnowDraw.Command(e => { }, false);
            }
        }

        [Fact]
        public void ErrorWindowListsTheErrorsWhenNoCanvasIsThereToJumpTo()
        {
            var log = new App.Logging.Reporting.LogReporter();
            // One error on one beam, so the error window below lists two rows.
            log.AddMessage("E1", new RooGarvoria { FouceTag = "KL1(2) 300x600" }, LogType.Error);
            log.CommitBuffer();
            // The setting is saved so the finally block can restore it.
            bool show = UtilityBeam.Properties.Settings.Default.ShowSet;
            using (var mdi = new EControls.EFormMDI())
                try
                {
                    SnowAttribute.Command = BasePlateTests.HostTests.HostCommand(mdi);
                    UtilityBeam.Properties.Settings.Default.ShowSet = true;
                    log.ShowErrors(true); // as after 计算
                    using (Form f = OpenWindows.All().OfType<errorMsg>().Single())
                        Assert.Equal(2, ((ListBox)f.Controls[0]).Items.Count); // the beam's row and its error
                }
                finally { UtilityBeam.Properties.Settings.Default.ShowSet = show; }
        }
    }
}
