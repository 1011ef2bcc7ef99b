using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Tool
{
    public static partial class Tools
    {
        /// <summary>Shows the plug-in's palette set (ToolCenter's Tool_Click).</summary>
        public static void StartTool() => Palettes.Show();

        /// <summary>
        /// Shows the palette set once AutoCAD has finished loading the module: at its first idle
        /// after AutoDraw.Initialize (the main window is not ready while Initialize runs).
        /// </summary>
        public static void AddModuleFinishHandle() => Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnModuleFinished;

        static void OnModuleFinished(object sender, System.EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnModuleFinished;
            StartTool();
        }

        // The settings file's name is unknown; only MuBan.EJMBBBXX saves, and nothing calls it.
        const string SettingsFile = nameof(SettingsFile);

        /// <summary>
        /// Saves the property-grid settings (EMenu, EBan, EQiangMenu, EFaBan, MuBan) as
        /// "Class.Property=text" lines, each value in its grid converter's text, in the user's
        /// application data folder under the plug-in's name.
        /// </summary>
        public static void SaveSettings()
        {
            var lines = new System.Collections.Generic.List<string>();
            foreach (object o in new object[] { CADDraw.Attributes.EMenu.Current, CADDraw.Attributes.EBan.Current, CADDraw.Attributes.EQiangMenu.Current, CADDraw.Attributes.EFaBan.Current, CADDraw.MoBan.MuBan.Current })
            {
                foreach (System.ComponentModel.PropertyDescriptor p in System.ComponentModel.TypeDescriptor.GetProperties(o))
                {
                    if (!p.IsReadOnly && p.IsBrowsable)
                        lines.Add(o.GetType().Name + "." + p.Name + "=" + p.Converter.ConvertToInvariantString(p.GetValue(o)));
                }
            }
            System.IO.File.WriteAllLines(System.IO.Path.Combine(SettingsFolder, SettingsFile), lines);
        }

        /// <summary>The plug-in's settings folder: the user's application data folder under the plug-in's name (made when missing).</summary>
        static string SettingsFolder
        {
            get
            {
                string dir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Tools).Assembly.GetName().Name);
                System.IO.Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Saves a dialog's last values in the settings folder under the name, one "control=value" line each: text and
        /// combo boxes their text, check and radio buttons their state, the controls inside containers too.
        /// </summary>
        public static void SaveSetup(System.Windows.Forms.Control.ControlCollection controls, string name)
        {
            var lines = new System.Collections.Generic.List<string>();
            CollectSetup(controls, lines);
            System.IO.File.WriteAllLines(System.IO.Path.Combine(SettingsFolder, name), lines);
        }

        static void CollectSetup(System.Windows.Forms.Control.ControlCollection controls, System.Collections.Generic.List<string> lines)
        {
            foreach (System.Windows.Forms.Control c in controls)
            {
                if (c is System.Windows.Forms.CheckBox cb)
                    lines.Add(c.Name + "=" + cb.Checked);
                else if (c is System.Windows.Forms.RadioButton rb)
                    lines.Add(c.Name + "=" + rb.Checked);
                else if (c is System.Windows.Forms.TextBox || c is System.Windows.Forms.ComboBox)
                    lines.Add(c.Name + "=" + c.Text);
                CollectSetup(c.Controls, lines);
            }
        }

        /// <summary>Gives the controls of those names the values SaveSetup saved under the name; without the file nothing changes.</summary>
        public static void ReadSetup(System.Windows.Forms.Control.ControlCollection controls, string name)
        {
            string file = System.IO.Path.Combine(SettingsFolder, name);
            if (!System.IO.File.Exists(file))
                return;
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i < 0)
                    continue;
                string value = line.Substring(i + 1);
                foreach (System.Windows.Forms.Control c in controls.Find(line.Substring(0, i), true))
                {
                    if (c is System.Windows.Forms.CheckBox cb)
                        cb.Checked = bool.Parse(value);
                    else if (c is System.Windows.Forms.RadioButton rb)
                        rb.Checked = bool.Parse(value);
                    else
                        c.Text = value;
                }
            }
        }

        /// <summary>
        /// Sends a window message to a window of this process (7, WM_SETFOCUS: the drawing window takes the focus
        /// before a pick) through the WinForms window of its handle, as Mono has no user32; 0 for no such window.
        /// </summary>
        public static int SendMessage(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam)
        {
            var m = System.Windows.Forms.Message.Create(hWnd, msg, wParam, lParam);
            System.Windows.Forms.NativeWindow.FromHandle(hWnd)?.DefWndProc(ref m);
            return m.Result.ToInt32();
        }

        public static Point2d Point3dTo2d(Point3d pt) => new Point2d(pt.X, pt.Y);

        public static Point2d Point3dTOPoint2d(Point3d pt) => new Point2d(pt.X, pt.Y);

        public static Point3d Point2dTo3d(Point2d pt) => new Point3d(pt.X, pt.Y, 0);

        public static Vector3d Vector2dTo3d(Vector2d v) => new Vector3d(v.X, v.Y, 0);

        /// <summary>The vector turned a quarter turn counter-clockwise (to its left).</summary>
        public static Vector2d PerpendicularVector(Vector2d v) => new Vector2d(-v.Y, v.X);

        /// <summary>
        /// The foot of the perpendicular from the point on the line through the segment; it may lie beyond the
        /// segment's ends (JoinSteel stretches one bar to the other bar's outer end so).
        /// </summary>
        public static Point2d ProjectToSegment(Point2d pt, LineSegment2d segment) => GetFootOfPerpendicular(pt, segment);

        /// <summary>Whether the point lies within the distance of the segment from start to end (plan view, Z dropped).</summary>
        public static bool PointOnLine(Point3d pt, Point3d start, Point3d end, double distance)
        {
            var segment = new LineSegment2d(Point3dTo2d(start), Point3dTo2d(end));
            return segment.GetDistanceTo(Point3dTo2d(pt)) <= distance;
        }
    }
}
