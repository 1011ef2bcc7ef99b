/*
 * Checks that PropertyValue saves string, int and bool settings to a file, that a second instance
 * on the same path reads them back, and that a key never set, or one whose text does not parse as
 * the requested type, returns the caller's default.
 */
using System.IO;
using UtilityBeam;
using Xunit;

namespace UtilityBeamTests
{
    public class PropertyValueTests
    {
        [Fact]
        public void SavedSettingsReadBackAndMissingOrBadValuesGiveTheDefault()
        {
            string path = Path.GetTempFileName();
            try
            {
                var store = new PropertyValue(path);
                // The value holds markup characters, quotes and a newline, so reading it back
                // equal shows these survive the file format.
                store.SetValue("GJ_Table", "a<b>&\"c\"\n2");
                store.SetValue("QT_CeShiJianJun", 650);
                store.SetValue("WM_IsPoKou", true);
                store.SetValue("Bad", "x12");
                store.Save(2);

                var back = new PropertyValue(path);
                Assert.Equal("a<b>&\"c\"\n2", back.GetValue("GJ_Table", ""));
                Assert.Equal(650, back.GetValue("QT_CeShiJianJun", 700));
                Assert.True(back.GetValue("WM_IsPoKou", false));
                Assert.Equal(300, back.GetValue("Missing", 300));
                // "x12" is stored but is not a whole number, so the int read falls back to 5.
                Assert.Equal(5, back.GetValue("Bad", 5));
            }
            finally { File.Delete(path); }
        }
    }
}
