using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CADToolTests
{
    /// <summary>The windows keep their settings beside the program that hosts them: here the host example in the tests' folder.</summary>
    public class SettingsFileTests
    {
        [Fact]
        public void CushionCapFormClosesAndWritesBackTheFieldsItRead()
        {
            string dir = Path.GetDirectoryName(typeof(SettingsFileTests).Assembly.Location), file = Path.Combine(dir, "file", "elementSettings.txt");
            File.WriteAllText(file, "textBox_mc=CT9\njx_bjqd=75\n");
            var start = new ProcessStartInfo("mono", "AcadHost.exe CADTool.dll CushionCapForm") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var run = Process.Start(start))
            {
                var output = run.StandardOutput.ReadToEndAsync();
                bool ended = run.WaitForExit(60000);
                if (!ended) run.Kill();
                Assert.True(ended && run.ExitCode == 0, output.Result);
            }
            var saved = File.ReadAllLines(file);
            Assert.Contains("textBox_mc=CT9", saved);
            Assert.Contains("jx_bjqd=75", saved);
        }
    }
}
