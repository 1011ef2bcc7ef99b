/*
 * Places a stored set of entities at a point the user picks, showing them under the cursor first.
 * The constructor shifts the entities so the lower-left corner of their bounding box sits at the
 * origin in X and Y, which makes the picked point the insertion corner. Initialization switches
 * the document to point finding and shows unmoved copies. Each mouse move replaces that preview
 * with fresh copies moved to the found point. A left click adds the preview and drops the tool,
 * and a right click drops it without adding.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Snow;
using Grand;

namespace EvroZo
{
    public class ClipboardEntityTool : ToolBase
    {
        /// <summary>
        /// Template entities; only copies of them ever reach the document.
        /// </summary>
        List<Entity> _es = new List<Entity>();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClipboardEntityTool(List<Entity> es)
        {
            // The stored list is the caller's own list object, so the entities shifted below are
            // the caller's entities too.
            _es = es;
            Point3d minpt = new Point3d(), maxpt = new Point3d();
            SnowDraw.GetListBoundingBox(es, ref minpt, ref maxpt);
            // For a box whose minimum corner is (5, -3) the translation is (-5, 3, 0), taking that
            // corner to (0, 0); Z is left as it was.
            Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(-minpt.X, -minpt.Y, 0));

            foreach (Entity e in es) e.Transform(m);
        }
        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Initialization()
        {
            Doc.EndRecord();
            Doc.Reduction();
            Doc.OpenFindPoint(true);
            Doc.SetMouseString3("Выберите вставляемую точку");

            Doc.StartRecord();

            // Until the first mouse move the preview shows the origin-anchored copies.
            Doc.DynamicEntityS = _es.Select(a => a.Copy()).ToList();
            return true;
        }

        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LMouseDown(Point pt)
        {

            Point2d pt2 = Doc.FindPoint().To2d();
            // Adds the preview as MouseMove last positioned it.
            Doc.AddEntityS(Doc.DynamicEntityS);
            Doc.setTool(null);
        }

        //---------------------------------------------------------------------------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RMouseDown(Point pt)
        {
            Doc.setTool(null);
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public override void MouseMove(Point pt)
        {
            var ppt = Doc.FindPoint();
            Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(ppt.X, ppt.Y, 0));

            // Copies are rebuilt from the origin-anchored _es each time, so moves never
            // accumulate: an entity corner at (0, 0) lands at (ppt.X, ppt.Y).
            Doc.DynamicEntityS = _es.Select(e=> { var ne = e.Copy(); ne.Transform(m); return ne; }).ToList();
        }
    }
}
