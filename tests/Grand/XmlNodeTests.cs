/*
 * Saves an XmlWriteNode tree holding a colour, a number and a child node, reads it back through
 * XmlReadNode with defaults for missing keys, and checks that an empty file opens as null.
 */
using System.Drawing;
using System.IO;
using Grand;
using Xunit;

namespace Tests.Grand
{
    public class XmlNodeTests
    {
        [Fact]
        public void NodesRoundTripThroughAFile()
        {
            string path = Path.GetTempFileName();
            XmlWriteNode root = new XmlWriteNode("钢筋层数据:1F");
            root["颜色"] = Color.FromArgb(255, 10, 20, 30);
            root.Add("Version", 211025u);
            XmlWriteNode child = new XmlWriteNode("JT");
            child.Add("直径", 16);
            root.Add(child);
            root.SaveFile(path);

            XmlReadNode r = XmlReadNode.OpenFile(path);
            Assert.Equal("钢筋层数据:1F", r.Name);
            // Compared as ARGB, since Color equality also compares how the colour was made.
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), r.Read("颜色", Color.White).ToArgb());
            Assert.Equal(211025, r.Read<int>("Version", -1));
            Assert.Equal(-1, r.Read<int>("Missing", -1));
            // Count counts child nodes, not the values added.
            Assert.Equal(1, r.Count);
            Assert.Equal(16, r[0].Read<int>("直径", 0));

            File.WriteAllText(path, "");
            Assert.Null(XmlReadNode.OpenFile(path));
            File.Delete(path);
        }
    }
}
