using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvroZo;
using Grand;
using Snow;

namespace EvroZoTests
{
    /// <summary>
    /// A test window: a drawing window (JCForm) with a panel beside it. The host's command lookup gives the drawing's
    /// canvas, as EForm's does for the panels' keys. World (0,0)-(6000,3000) fills the canvas.
    /// </summary>
    sealed class Desk : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly Form window = new Form();
        readonly CommandHandler oldCommand = SnowAttribute.Command;
        readonly System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 50 };
        public readonly JCForm View;
        /// <summary>The books sent out (the temp file's text when each one's message box showed).</summary>
        public readonly List<string> Books = new List<string>();

        public SnowDraw Canvas { get { return View.GetSnowDraw; } }

        public Desk(Control panel)
        {
            if (typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                ConfigKeeper.Create(Path.Combine(Path.GetTempPath(), "evrozo_test_config.xml"));
            View = new JCForm(new EvroZo.Drawing(new EProject(true))) { TopLevel = false, Dock = DockStyle.Fill };
            window.ClientSize = new Size(panel.Width + 600, 300);
            panel.Dock = DockStyle.Left;
            window.Controls.Add(View);
            window.Controls.Add(panel);
            View.Show();
            window.Show();
            double z;
            Canvas.SetShowMatrax(ScreenGeometry.FitView(new Bound2d(new Point2d(0, 0), new Point2d(6000, 3000)), Canvas.Width, Canvas.Height, out z));
            SnowAttribute.Command = (k, v) => Canvas;
            // Without a browser BookOutput.SendOut shows the file's path in a message box: read the book, close the box.
            boxes.Tick += (s, e) =>
            {
                foreach (Form box in OpenWindows.All().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    string text = (string)box.GetType().GetField("msgbox_text", Any).GetValue(box);
                    Books.Add(File.Exists(text) ? File.ReadAllText(text) : text);
                    box.Close();
                }
            };
            boxes.Start();
        }

        public void Pump(Func<bool> done, int ms = 5000)
        {
            Stopwatch w = Stopwatch.StartNew();
            while (!done() && w.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>Waits until the running command's prompt is up.</summary>
        public void WaitPrompt() { Pump(() => Canvas.TakesInput); }

        /// <summary>Waits until the running command has ended.</summary>
        public void WaitDone()
        {
            var t = (Thread)typeof(SnowDraw).GetField("commandThread", Any).GetValue(Canvas);
            Pump(() => t == null || !t.IsAlive);
        }

        void Send(string on, EventArgs e) { typeof(Control).GetMethod(on, Any).Invoke(Canvas, new object[] { e }); }

        /// <summary>A click at the world point, once the prompt is up.</summary>
        public void Click(double x, double y, MouseButtons b = MouseButtons.Left)
        {
            WaitPrompt();
            Point p = Canvas.FormPoint(new Point3d(x, y, 0));
            Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Send("OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0));
            Application.DoEvents();
        }

        public void Key(Keys k)
        {
            WaitPrompt();
            Send("OnKeyDown", new KeyEventArgs(k));
            Application.DoEvents();
        }

        /// <summary>Runs a panel's button handler as a click raises it.</summary>
        public static void Press(object panel, string handler)
        {
            panel.GetType().GetMethod(handler, Any).Invoke(panel, new object[] { panel, EventArgs.Empty });
        }

        public void Dispose()
        {
            boxes.Dispose();
            SnowAttribute.Command = oldCommand;
            window.Dispose();
        }
    }
}
