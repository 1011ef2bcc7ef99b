/*
 * Copies entities selected in the host editor into the running AutoCAD drawing. Draw reuses the
 * last selection set or prompts for one, asks for a base point, and passes both to DrawToAcad
 * through the editor's Invoke. DrawToAcad connects to AutoCAD and asks for a point there. It then
 * builds an OutGeometry over the active document and has each entity draw itself into it with its
 * own layer and color.
 */
using Snow;
using Grand.CAD;
using Grand;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EvroZo
{
    public static class DrawCADTool
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Draw(Editor t)
        {
            // A previous selection is reused, and the user is only prompted when there is none;
            // any non-OK prompt result ends the command without drawing.
            var selset = t.GetLastSelectionSet();
            if (selset == null)
            {
                var aa = t.SelectEntityS($"{Res.ResString(46534)}");
                if (aa.Status != PromptStatus.OK)
                {
                    return;
                }
                selset = aa.Value;
            }
            var P0 = t.GetPoint($"{Res.ResString(46554)}");
            if (P0.Status != PromptStatus.OK)
            {
                return;
            }
            t.Invoke(DrawToAcad, selset, P0.Value.To2d());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void DrawToAcad(Snow.Entity[] a, Point2d moveP)
        {
            var acad = AcadApption.Connect();
            // Without a running AutoCAD or an open document, a message box is shown and nothing is
            // drawn.
            if (acad == null)
            {
                MessageBox.Show($"{Res.ResString(46566)}", $"{Res.ResString(46610)}");
                return;
            }

            var w = acad.ActiveDocument;
            if (w == null)
            {
                MessageBox.Show($"{Res.ResString(46626)}", $"{Res.ResString(46670)}");
                return;
            }
            // The AutoCAD window is maximized and brought forward so that the point prompt below
            // can be answered there.
            acad.WindowState = AcWindowState.acMax;
            acad.ForegroundWindow();

            Point3d? scaleP = w.Utility.GetPoint($"{Res.ResString(46686)}");
            if (scaleP == null)
            {
                return;
            }

            Point2d vs = scaleP.Value.To2d();

            var cp = (SnowDraw)SnowAttribute.Command($"{Res.ResString(46700)}", null);
            Bound3d bd = Bound3d.Infinity;
            foreach (var item in a)
            {
                // The merged bounds of every selected entity become the view region of the output
                // geometry.
                bd.Merge(item.BoundingBox());
            }

            // Passes the point from Draw and the point picked in AutoCAD to the constructor, in
            // that order.
            var geo = new OutGeometry(w, moveP, vs, null);
            geo.SetViewRegion(bd);
            if (cp != null)
            {
                cp.DrawStart(geo);
            }
            foreach (var item in a)
            {
                // The layer is added to the drawing before entities are assigned to it. An entity
                // without a layer resets the name to empty so it does not inherit the previous
                // entity's layer.
                if (!string.IsNullOrWhiteSpace(item.Layer))
                {
                    acad.ActiveDocument.Layers.Add(item.Layer);
                    geo.SetLayer(item.Layer);
                }
                else
                {
                    geo.SetLayer("");
                }

                geo.SetColor(item.Color);
                item.Draw(geo);
            }
        }
    }
}
