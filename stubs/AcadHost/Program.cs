// Host example for the AutoCAD stand-in: command line front end of Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AcadHost
{
    public static class Program
    {
        private const string Usage = "usage: AcadHost.exe PLUGIN.dll [--drawing FILE] [--answers FILE] [--save FILE.dxf] COMMAND...\n" +
            "  COMMAND: a command of the plug-in, or a window class of it (e.g. CageForm): opened, then closed\n" +
            "  --drawing: entities to start with, one a line (LINE x,y x,y | PLINE x,y ... [closed] | CIRCLE x,y r | TEXT x,y h text) [layer=NAME]\n" +
            "  --answers: prompt answers, one a line (point x,y | number | text | empty line = Enter | <cancel> |\n" +
            "             selection all / w x1,y1 x2,y2 / c x1,y1 x2,y2 / h:HANDLE ... / last | entity x,y or h:HANDLE); # starts a comment";

        [STAThread]
        public static int Main(string[] args)
        {
            var opts = new Dictionary<string, string>();
            var names = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("--") && i + 1 < args.Length) opts[args[i]] = args[++i];
                else names.Add(args[i]);
            }
            if (names.Count < 1) { Console.Error.WriteLine(Usage); return 2; }
            var host = new Host();
            if (opts.TryGetValue("--drawing", out string drawing)) host.Draw(File.ReadAllLines(drawing));
            if (opts.TryGetValue("--answers", out string answers))
                host.Answer(File.ReadAllLines(answers).Where(l => !l.StartsWith("#")).ToArray());
            host.Load(names[0]);
            Console.WriteLine("Commands: " + string.Join(" ", host.CommandNames));
            bool ok = true;
            foreach (string c in names.Skip(1)) ok &= host.Run(c);
            host.Terminate();
            Console.WriteLine("Drawing:");
            Console.Write(host.Listing());
            if (host.Document.Editor.Answers.Count > 0) Console.WriteLine("Unused answers: " + host.Document.Editor.Answers.Count);
            if (opts.TryGetValue("--save", out string save)) host.Database.SaveAs(save, Autodesk.AutoCAD.DatabaseServices.DwgVersion.Current);
            return ok ? 0 : 1;
        }
    }
}
