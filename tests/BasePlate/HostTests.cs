/*
 * Tests check how the host window EForm and MenuHandle turn plug-in assemblies into ribbon items
 * and push panel pages. They also check how the window's Command routes forms and canvas requests.
 * EForm's constructor cannot run here, so most tests make an uninitialized EForm and set ribbon1,
 * pushPanel1, eFormMDI1 or PropertyGrid by reflection. They then invoke the private Loaddll
 * overloads or bind Command. NewRibbon opens the shared settings store at most once per process
 * and gives each test a fresh two-tab ribbon. Tests that replace the static
 * Snow.SnowAttribute.Command put the old handler back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using BasePlate;
using OfficeToolStrip;
using Xunit;

namespace BasePlateTests
{
    public class HostTests
    {
        /// <summary>
        /// Flattens every item of every panel on the tabs whose text equals tab; a name no tab
        /// carries gives an empty sequence rather than an exception, which the missing-file check
        /// depends on.
        /// </summary>
        static IEnumerable<RibbonItem> Items(Ribbon r, string tab)
        {
            return r.Tabs.Where(t => t.Text == tab).SelectMany(t => t.Panels).SelectMany(p => p.Items);
        }

        static Ribbon NewRibbon()
        {
            // The panels read their settings in their constructors; nothing in the host opens the store yet.
            if (typeof(Grand.ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                Grand.ConfigKeeper.Create(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "baseplate_test_config.xml"));
            // Only two tabs exist up front, so a tab such as 分布筋 that Items finds later was added
            // while the panels loaded.
            var r = new Ribbon();
            r.Tabs.Add(new RibbonTab("操作"));
            r.Tabs.Add(new RibbonTab("其他"));
            return r;
        }

        [Fact]
        public void MenuHandle_BuildsItemsFromMarkedPanel_ClickReachesControl()
        {
            Ribbon ribbon = NewRibbon();
            // After loading, the item is picked by its Tag being the panel's own button named
            // buttonDrawByPoints, so clicking it runs that button's handler.
            new MenuHandle(ribbon).Load(typeof(EvroZo.FenBuJinControl).Assembly);
            RibbonItem item = Items(ribbon, "分布筋").First(i => i.Tag is Button && ((Button)i.Tag).Name == "buttonDrawByPoints");

            // The panel's own handler asks the host for the canvas under its key.
            var keys = new List<string>();
            var old = Snow.SnowAttribute.Command;
            // The replacement records each key and answers null; restoring in finally keeps later
            // tests from recording, even if OnClick throws.
            Snow.SnowAttribute.Command = (k, v) => { keys.Add(k); return null; };
            try { item.OnClick(EventArgs.Empty); }
            finally { Snow.SnowAttribute.Command = old; }
            Assert.Equal(new[] { "分布筋" }, keys);
        }

        [Fact]
        public void PluginPath_LoadsPanelsOfListedDll_SkipsMissingFile()
        {
            // The window's constructor stops at the licence check, so the plug-in loader runs on a bare EForm.
            var form = (EForm)FormatterServices.GetUninitializedObject(typeof(EForm));
            Ribbon ribbon = NewRibbon();
            var push = new XPanel.PushPanel();
            // Only the two fields the loader fills are set; every other field of the uninitialized
            // form stays at its default.
            typeof(EForm).GetField("ribbon1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, ribbon);
            typeof(EForm).GetField("pushPanel1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, push);
            // Loaddll is overloaded, so the string-path version is chosen by its parameter types;
            // the Assembly version is used further down.
            MethodInfo load = typeof(EForm).GetMethod("Loaddll", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);

            // A path to no file has to return without throwing through Invoke and without adding a
            // single item.
            load.Invoke(form, new object[] { "/no/such/plugin.dll" });
            Assert.Empty(Items(ribbon, "分布筋"));
            // Location is the file path of the plug-in assembly already loaded, so the path
            // overload adds both ribbon items and push panel pages.
            load.Invoke(form, new object[] { typeof(EvroZo.FenBuJinControl).Assembly.Location });
            Assert.NotEmpty(Items(ribbon, "分布筋"));
            Assert.NotEmpty(push.Items);
        }

        /// <summary>A drawing window: the host finds its canvas by the property name.</summary>
        class Drawing : Form { public Snow.SnowDraw SnowDraw { get; } = new Snow.SnowDraw(); }

        /// <summary>A bare window (its constructor stops at the licence check) with its drawing tabs; returns its Command.</summary>
        internal static Snow.CommandHandler HostCommand(EControls.EFormMDI mdi)
        {
            // The same uninitialized-window pattern, but with the tab container and a fresh
            // PropertyGrid, which are the fields Command works with.
            var form = (EForm)FormatterServices.GetUninitializedObject(typeof(EForm));
            typeof(EForm).GetField("eFormMDI1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, mdi);
            typeof(EForm).GetField("PropertyGrid", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new PropertyGrid());
            return (Snow.CommandHandler)Delegate.CreateDelegate(typeof(Snow.CommandHandler), form, "Command");
        }

        [Fact]
        public void Command_ShowsAFormHandedUnderAnyKey_WithoutFormAnswersTheCanvas()
        {
            using (var mdi = new EControls.EFormMDI())
            {
                Snow.CommandHandler command = HostCommand(mdi);
                var drawing = new Drawing();
                // Handing a Drawing under addform registers it; a later request under a key with
                // no form then returns that drawing's SnowDraw.
                command("addform", drawing);
                Assert.Same(drawing.SnowDraw, command("人防模板", null));
                var view = new Form();
                // A form handed under any other key is still shown, so it becomes the tab
                // container's current form.
                command("View3D", view);
                Assert.Same(view, mdi.CurrentForm);
            }
        }

        [Fact]
        public void ShippedPluginList_EachListedPathLoadsThatPartsPanels()
        {
            // The list the build puts beside the program, read as EForm.Loaddll() reads it.
            string app = Path.GetDirectoryName(new Uri(typeof(EForm).Assembly.CodeBase).LocalPath);
            // The list is decoded as GB2312; each line is trimmed, and blank lines and lines
            // starting with # are dropped.
            List<string> paths = File.ReadAllLines(Path.Combine(app, "插件", "plugins.txt"), Encoding.GetEncoding("GB2312"))
                .Select(l => l.Trim().Replace("{AppPath}", app)).Where(l => l != "" && !l.StartsWith("#")).ToList();
            // Only the file names after the last backslash are compared, which fixes both the set
            // and the order of the four listed parts.
            Assert.Equal(new[] { "JiChu.dll", "GalriLio.dll", "ZhuangGouJian.dll", "UtilityBeam.dll" }, paths.Select(p => p.Substring(p.LastIndexOf('\\') + 1)));

            var form = (EForm)FormatterServices.GetUninitializedObject(typeof(EForm));
            Ribbon ribbon = NewRibbon();
            var push = new XPanel.PushPanel();
            typeof(EForm).GetField("ribbon1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, ribbon);
            typeof(EForm).GetField("pushPanel1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, push);
            MethodInfo load = typeof(EForm).GetMethod("Loaddll", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
            // A part's panels are ribbon items (006, 016, 015) or push panel pages (004's 基坑计算).
            Func<int> panels = () => ribbon.Tabs.SelectMany(t => t.Panels).SelectMany(x => x.Items).Count() + push.Items.Count;
            var old = Snow.SnowAttribute.Command;
            using (var mdi = new EControls.EFormMDI())
                try
                {
                    Snow.SnowAttribute.Command = HostCommand(mdi); // the window answers its plug-ins before it loads them (015's 梁编号 asks)
                    foreach (string p in paths)
                    {
                        int before = panels();
                        load.Invoke(form, new object[] { p });
                        // Counts build up across parts, so each path must add at least one more
                        // item or page; the path is the failure message.
                        Assert.True(panels() > before, p);
                    }
                }
                finally { Snow.SnowAttribute.Command = old; }
        }

        [Fact]
        public void HostWindow_OpensWithRibbonFromPanelsAndPushPages()
        {
            // EForm's constructor and Load stop at the licence check, so a plain window holds what its
            // loader builds from 014: the ribbon items and the push panel pages (钢筋修改 is XuGaiControl).
            var form = (EForm)FormatterServices.GetUninitializedObject(typeof(EForm));
            Ribbon ribbon = NewRibbon();
            var push = new XPanel.PushPanel { Dock = DockStyle.Left };
            typeof(EForm).GetField("ribbon1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, ribbon);
            typeof(EForm).GetField("pushPanel1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, push);
            // This time the Assembly overload is used, so no file is looked up.
            typeof(EForm).GetMethod("Loaddll", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Assembly) }, null)
                .Invoke(form, new object[] { typeof(EvroZo.XuGaiControl).Assembly });
            using (var host = new Form())
            {
                ribbon.Dock = DockStyle.Top;
                host.Controls.Add(push);
                host.Controls.Add(ribbon);
                host.Show();
                // DoEvents handles the pending messages of Show, so the handles exist and the
                // loaded controls have laid out without an exception.
                Application.DoEvents();
                Assert.True(ribbon.IsHandleCreated && push.IsHandleCreated);
                Assert.NotEmpty(Items(ribbon, "分布筋"));
                Assert.Contains(push.Items, i => i.Text == "钢筋修改");
            }
        }
    }
}
