/*
 * Provides two AutoCAD commands for editing the entities this program draws. SX lets the user pick
 * one entity tagged with this application's extended data. It reads the shape code from that data
 * and picks a modal dialog by both the entity's type and that code. When some of those dialogs
 * return OK, it sets the entity to the drawing's current colour, then commits the transaction.
 * ReNumBer asks for a replacement number, remembers it between runs and hands it to CoverBianHao.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CADDraw.Shape;
using CADDraw.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using System.Data;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace CADDraw.Control
{
    public partial class ToolCenter : UserControl
    {
        [CommandMethod("SX")]
        public void SX()
        {
            // Group code 1001 is the registered application name of extended data, so only
            // entities carrying xdata registered under AutoDraw.AppName can be picked.
            SelectionFilter sf = new SelectionFilter(new TypedValue[] { new TypedValue(1001, AutoDraw.AppName) });
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = "选择属性图元：\n";
            // SingleOnly ends the prompt after one selection action, but a window can still catch
            // several objects, so only the first one is used below.
            pso.SingleOnly = true;
            PromptSelectionResult psr = Tools.WorkingEditor.GetSelection(pso, sf);
            if (psr.Status == PromptStatus.OK)
            {
                SelectedObject so = psr.Value[0];
                using (Transaction ta = Tools.WorkingTransaction())
                {
                    // The object is opened for write so that the colour changes below, and edits
                    // made through the objects passed to the dialogs, happen inside this
                    // transaction.
                    DBObject dbo = ta.GetObject(so.ObjectId, OpenMode.ForWrite);
                    ResultBuffer rb = dbo.GetXDataForApplication(AutoDraw.AppName);
                    if (rb != null)
                    {
                        // Element 0 of the buffer is the application name, and element 1 is taken
                        // as the shape code. The cast throws if that value is not a boxed short.
                        // The full array is also passed to the shape constructors below so they
                        // can read their own fields.
                        short shape = (short)rb.AsArray()[1].Value;
                        if ((dbo as BlockReference) != null && shape == (short)ShapeName.Name.Q_SPJ)
                        {
                            using (SPJ_Attribute sp = new SPJ_Attribute())
                            {
                                sp.mSpj = new Q_SPJ(dbo as BlockReference, rb.AsArray());
                                // The shape object receives the block's ObjectId after
                                // construction, so the dialog can refer back to the picked block.
                                sp.mSpj.mspjId = dbo.ObjectId;
                                sp.ShowInTaskbar = false;
                                Application.ShowModalDialog(sp);
                            }
                        }
                        else if ((dbo as Line) != null && shape == (short)ShapeName.Name.Q_LiJin)
                        {
                            using (LJ_Attribute lj = new LJ_Attribute())
                            {
                                lj.mlijin = new Q_LiJin(dbo as Line, rb.AsArray());
                                lj.ShowInTaskbar = false;
                                Application.ShowModalDialog(lj);

                                // The rebuild with true and the recolouring happen only when the
                                // user accepts the dialog, and both happen after the dialog has
                                // closed.
                                if (lj.DialogResult == DialogResult.OK)
                                {
                                    lj.mlijin.GetLiJin(true);
                                    (dbo as Entity).Color = Tools.WorkingDocument.Database.Cecolor;
                                }


                            }
                        }
                        else if ((dbo as Line) != null && (shape == (short)ShapeName.Name.Jiao || shape == (short)ShapeName.Name.DuiJiao || shape == (short)ShapeName.Name.PingJiao || shape == (short)ShapeName.Name.H_AbovePingJiao))
                        {
                            // Four different shape codes on a Line share the same SteelShape
                            // wrapper and SteelAttr dialog.
                            SteelShape thesteel = new SteelShape(dbo as Line, rb.AsArray());
                            using (SteelAttr frm = new SteelAttr(thesteel))
                            {
                                frm.ShowInTaskbar = false;
                                if (Application.ShowModalDialog(frm) == DialogResult.OK)
                                {
                                    // This branch recolours the line through the wrapper's mLine,
                                    // not through dbo directly.
                                    thesteel.mLine.Color = Tools.WorkingDocument.Database.Cecolor;
                                }
                            }
                        }
                        else if ((dbo as Line) != null && shape == (short)ShapeName.Name.剪刀撑)
                        {
                            using (DrawGuJin frm = new DrawGuJin(dbo as Line, rb.AsArray()))
                            {
                                frm.ShowInTaskbar = false;
                                if (Application.ShowModalDialog(frm) == DialogResult.OK)
                                {
                                    (dbo as Entity).Color = Tools.WorkingDocument.Database.Cecolor;
                                }
                            }
                        }
                        else if ((dbo as Polyline) != null && shape == (short)ShapeName.Name.LaGou)
                        {
                            using (LaGouForm frm = new LaGouForm(dbo as Polyline, rb.AsArray()))
                            {
                                frm.ShowInTaskbar = false;
                                if (Application.ShowModalDialog(frm) == DialogResult.OK)
                                {
                                    (dbo as Entity).Color = Tools.WorkingDocument.Database.Cecolor;
                                }
                            }
                        }
                        else if ((dbo as Polyline) != null && shape == (short)ShapeName.Name.接头)
                        {
                            // For this code the polyline is wrapped in a PolyLineShape and shown
                            // in SteelAttr, and it is not recoloured whatever the dialog returns.
                            using (SteelAttr frm = new SteelAttr(new PolyLineShape(dbo as Polyline, rb.AsArray())))
                            {
                                frm.ShowInTaskbar = false;
                                Application.ShowModalDialog(frm);
                            }
                        }
                        else if ((dbo as DBText) != null)
                        {
                            // A DBText with any other shape code opens no dialog, but the
                            // transaction is still committed.
                            if (shape == (short)ShapeName.Name.Q_WeiLanXian || shape == (short)ShapeName.Name.EQ_BA)
                            {
                                using (FenBuJin_Attribute fenbu = new FenBuJin_Attribute((DBText)dbo))
                                {
                                    fenbu.ShowInTaskbar = false;
                                    Application.ShowModalDialog(fenbu);
                                }
                            }
                        }
                        else if ((dbo as Polyline) != null && shape == (short)ShapeName.Name.Q_DMJQ)
                        {
                            using (BanBoderAttr frm = new BanBoderAttr(dbo as Polyline))
                            {
                                frm.ShowInTaskbar = false;
                                Application.ShowModalDialog(frm);
                            }
                        }

                        // Committing keeps the colour changes made above. It is reached whenever
                        // the xdata buffer exists, even if no branch matched. A null buffer skips
                        // it, so the transaction is disposed without being committed.
                        ta.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Static, so the last accepted number survives between runs of ReNumBer for as long as
        /// this class stays loaded. It is offered as the default on the next prompt.
        /// </summary>
        static string pipenubmer;
        [CommandMethod("ReNumBer")]
        public static void ReNumBer()
        {
            PromptStringOptions pso = new PromptStringOptions("请输入<替换后的编号>：");
            pso.DefaultValue = pipenubmer;
            // The result is stored only when the prompt succeeds, so a cancelled prompt keeps
            // the remembered default and no renumbering runs.
            PromptResult pr = Tools.WorkingEditor.GetString(pso);
            if (pr.Status != PromptStatus.OK) return;
            pipenubmer = pr.StringResult;
            // The accepted string is passed on unchanged; its checking and the renumbering itself
            // are left to CoverBianHao.
            CoverBianHao(pipenubmer);
        }
    }
}
