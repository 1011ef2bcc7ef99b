using System;
using System.Linq;
using System.Windows.Forms;

namespace BasePlate
{
    static class Program
    {
        /// <summary>
        /// The command line as EForm reads it (like Environment.GetCommandLineArgs): [0] the program,
        /// [1] a file to open or --handle&lt;hwnd&gt;, [2] the ribbon tab to open.
        /// </summary>
        public static string[] data;

        [STAThread]
        static void Main(string[] args)
        {
            data = new[] { Application.ExecutablePath }.Concat(args).ToArray();
            Application.EnableVisualStyles();
            Application.Run(new EForm());
        }
    }
}
