/*
 * Tests for the pieces AutoDraw's start builds on. Layer creation keeps a layer that already
 * exists, and registering an XData app name adds it to the RegApp table. An overrule started with
 * an app-name filter applies only to entities that carry that app's XData and stops once ended. On
 * the ribbon, adding a tab again replaces it, and its buttons post their command to the document.
 */
using System.Linq;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using CADDraw.DrawRule;
using CADDraw.Shape;
using CADDraw.Tool;
using Xunit;

namespace CADDrawTests
{
    /// <summary>What AutoDraw.Initialize rests on: layers, the XData app name, the overrules and the ribbon tabs.</summary>
    [Collection("AutoCAD stand-in")]
    public class StartUpTests
    {
        [Fact]
        public void LayersAppNameAndOverrulesOfTheStart()
        {
            var host = new Host();
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                // Asked for colour 0, the layer ends up with index 7. The second call with 3
                // leaves it unchanged.
                LayerTools.CreateLayer("AI_板材", 0);
                LayerTools.CreateLayer("AI_板材", 3);        // already there: kept as it is
                LayerTools.CreateLayer("PM_C25坡道", 121);
                // Register is called inside the transaction, which is committed before the RegApp
                // table is read.
                ShapeBase.Register("AI_AutoCAD应用");
                tr.Commit();
            }
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var lt = (LayerTable)tr.GetObject(host.Database.LayerTableId, OpenMode.ForRead);
                Assert.Equal(7, ((LayerTableRecord)tr.GetObject(lt["AI_板材"], OpenMode.ForRead)).Color.ColorIndex);
                Assert.Equal(121, ((LayerTableRecord)tr.GetObject(lt["PM_C25坡道"], OpenMode.ForRead)).Color.ColorIndex);
                Assert.True(((RegAppTable)tr.GetObject(host.Database.RegAppTableId, OpenMode.ForRead)).Has("AI_AutoCAD应用"));
            }

            var tagged = new Solid3d();
            tagged.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "AI_AutoCAD应用"), new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)1));
            var drawable = RXObject.GetClass(typeof(DrawableOverrule));
            // Passing the app name as the filter makes the overrule apply only to Solid3d entities
            // whose XData carries that name.
            Tools.StartOverRule(typeof(Solid3d), new DrawRuleSolid3D(), "AI_AutoCAD应用");
            Assert.True(Overrule.HasOverrule(tagged, drawable));
            Assert.False(Overrule.HasOverrule(new Solid3d(), drawable));   // no XData of the app
            // EndOverRule removes the overrule, so the tagged solid is no longer matched.
            Tools.EndOverRule();
            Assert.False(Overrule.HasOverrule(tagged, drawable));
        }

        [Fact]
        public void RibbonTabIsRebuiltAndItsButtonsStartTheirCommands()
        {
            var host = new Host();
            var ribbon = RibbonTool.GetRibbon();
            ribbon.AddTab("MB设计");
            var tab = ribbon.AddTab("MB设计");                 // a second AddRibbon replaces the tab
            tab.JhSysButtonLargeShowStyle(0, "3D模型排查", "CheckPointPipeise");
            tab.JhSysButtonLargeShowStyle(0, "模型汇总表", "BeamSummary");
            // An index past the end moves the tab to the last place.
            tab.SetIndex(ribbon.Count + 1);
            Assert.Same(tab, ribbon.Single(t => t.Title == "MB设计"));
            Assert.Same(tab, ribbon.Last());
            // Two buttons were added to panel 0, but one item remains, the later one.
            var button = (RibbonButton)tab.Panels[0].Source.Items.Single();
            Assert.Equal(("模型汇总表", RibbonItemSize.Large), (button.Text, button.Size));
            button.CommandHandler.Execute(button);
            // Executing the button posts its command name, followed by a space, to the document's
            // input.
            Assert.Equal("BeamSummary ", host.Document.PendingInput.Single());
            ribbon.Remove(tab);
        }
    }
}
