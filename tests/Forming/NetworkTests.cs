/*
 * Builds a Network from grid lines and checks how it splits them into edges. It also checks which
 * edges a Query marks around a placed point. The private edge list and its Sign field are read by
 * reflection. Box turns each edge into text, so the marked set can be compared as sorted strings.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Forming;
using Grand;
using Xunit;

namespace Suite.Tests.Forming
{
    public class NetworkTests
    {
        [Fact]
        public void Query_MarksTheEdgesAboveAndBelowAPlacedPoint()
        {
            // A 2 × 2 grid of 50-unit cells; the middle lines cut the others into 12 edges.
            var n = new Network();
            // Each of the six lines is met inside its span only at 50, so each yields two edges: 6
            // × 2 = 12.
            foreach (float v in new[] { 0f, 50f, 100f })
            {
                n.Add(new Pointf(0, v), new Pointf(100, v));
                n.Add(new Pointf(v, 0), new Pointf(v, 100));
            }
            var edges = ((IEnumerable)typeof(Network).GetField("mEdges", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(n)).Cast<object>().ToList();
            Assert.Equal(12, edges.Count);

            // (25, 75) lies in the cell x 0–50, y 50–100.
            new Network.Query(n).Place(new Pointf(25, 75));
            // Only edges with a nonzero Sign are kept, each as sign:bound, and they are sorted so
            // the order does not depend on mEdges.
            var marked = edges.Select(e => new { Sign = (int)e.GetType().GetField("Sign").GetValue(e), Box = Box(e) })
                              .Where(e => e.Sign != 0).Select(e => e.Sign + ":" + e.Box).OrderBy(s => s);
            // The cell's floor (y 50) gets bit 2 and its ceiling (y 100) bit 1.
            Assert.Equal(new[] { "1:0,100-50,100", "2:0,50-50,50" }, marked);
        }

        static string Box(object line)
        {
            Pointf Pt(string name)
            {
                object p = line.GetType().GetProperty(name).GetValue(line);
                return new Pointf((float)p.GetType().GetProperty("X").GetValue(p), (float)p.GetType().GetProperty("Y").GetValue(p));
            }
            // Start and End, and their X and Y, are read by reflection, with X and Y cast to
            // float.
            var b = new Boundf(Pt("Start"), Pt("End"));
            return b.X1 + "," + b.Y1 + "-" + b.X2 + "," + b.Y2;
        }
    }
}
