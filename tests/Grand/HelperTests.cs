/*
 * Checks Grand's helpers: number extraction and numbering in Text, Exp's evaluator with named
 * variables and error text, and a ConfigKeeper round trip through a temporary file. ConfigKeeper
 * holds one static instance, so its private m_Keeper is cleared before each Create and again in
 * finally.
 */
using System.IO;
using System.Reflection;
using Grand;
using Xunit;

namespace GrandTests
{
    public class HelperTests
    {
        [Fact]
        public void Text_ParsesMixedText()
        {
            // Signs and exponents are read: 2e2 becomes 200.
            Assert.Equal(new[] { 1200.5, -30, 200 }, Text.ToDoubleS("L=1200.5mm, -30 x2e2").ToArray());
            // The 2.5 is taken as the integer 3.
            Assert.Equal(new[] { 300, 600, 3 }, Text.ToIntS("300x600 @2.5").ToArray());
            Assert.Equal(12.5, Text.Val("  12.5m 7"));
            Assert.Equal(0, Text.Val("C12"));
            string no = "KZ09";
            // Returns the old text and raises the number in place while keeping its width: KZ09
            // becomes KZ10.
            Assert.Equal("KZ09", Text.RaiseNO(ref no));
            Assert.Equal("KZ10", no);
            // Numbers are compared by value, so KZ2 sorts before KZ10.
            Assert.True(Text.SortText("KZ2", "KZ10") < 0);
        }

        [Fact]
        public void Exp_Eval_PrecedenceParenthesesAndBadInput()
        {
            // 3*(4-1)^2/9 = 3, 15D with d = 2 (case ignored) = 30, max of three.
            Assert.Equal(35 + 500, Exp.Eval("2 + 3*(4-1)^2/9 + 15D + max(1, 500, -2)", true, "d", 2, "unused", 1));
            string error = "";
            Assert.Equal(0, Exp.Eval("2*(3+", ref error, false));
            Assert.NotEqual("", error);
            // With false, D does not match d, so the result is 0 and the error names d.
            Assert.Equal(0, Exp.Eval("2+d", ref error, false, "D", 5));
            Assert.Contains("d", error);
        }

        [Fact]
        public void ConfigKeeper_RoundTripsThroughItsFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "grand_config_" + System.Guid.NewGuid().ToString("N") + ".xml");
            FieldInfo keeper = typeof(ConfigKeeper).GetField("m_Keeper", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                keeper.SetValue(null, null);
                ConfigKeeper.Create(path);
                ConfigKeeper.SetValue("JK_HD", 250);
                ConfigKeeper.SetValues("Bars", new[] { "C10", "C12" });
                ConfigKeeper.Save();
                keeper.SetValue(null, null);
                ConfigKeeper.Create(path);
                Assert.Equal(250, ConfigKeeper.GetValue("JK_HD", 0));
                Assert.Equal(new[] { "C10", "C12" }, ConfigKeeper.GetValues("Bars", new string[0]));
                // A missing key returns the default passed in.
                Assert.Equal(7, ConfigKeeper.GetValue("Missing", 7));
            }
            finally
            {
                keeper.SetValue(null, null);
                File.Delete(path);
            }
        }
    }
}
