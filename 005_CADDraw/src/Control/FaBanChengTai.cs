/*
 * Provides an AutoCAD command that merges four selected lines into one. The command overload
 * prompts for a filtered selection of exactly four objects and passes it to the SelectionSet
 * overload. That overload runs in one transaction. It wraps each matching line in a SteelShape,
 * rewrites the longest shape's text fields according to Option_JK, and erases the other three. The
 * transaction is committed only when all four lines match; in every case a follow-up command
 * string is then sent to the document.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using CADDraw.Attributes;
using CADDraw.Shape;
using CADDraw.Tool;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace CADDraw.Control
{
    public partial class FaBanChengTai : UserControl
    {
        /// <summary>
        /// The selection runs through Tools.SelFilter. Any result other than OK with exactly four
        /// objects ends the command silently.
        /// </summary>
        [CommandMethod(nameof(ChangeSPJ_ZD))]
        public void ChangeSPJ_ZD()
        {
            var prompt = ClassMTextForAutocad.AutoCodeChineseTranslate(71070);
            Tools.BoBao(prompt);
            PromptSelectionOptions promptSelectionOptions = new PromptSelectionOptions { MessageForAdding = prompt };
            PromptSelectionResult promptSelectionResult = Tools.WorkingEditor.GetSelection(promptSelectionOptions, Tools.SelFilter(ClassMTextForAutocad.AutoCodeChineseTranslate(71090)));
            if (promptSelectionResult.Status != PromptStatus.OK || promptSelectionResult.Value.Count != 4) return;
            ChangeSPJ_ZD(promptSelectionResult.Value);
        }

        /// <summary>The merge of ChangeSPJ_ZD on the four selected lines.</summary>
        public void ChangeSPJ_ZD(SelectionSet selected)
        {
            // Disposing the transaction without Commit discards every change, including the
            // erases, so a failed merge leaves the drawing untouched.
            Transaction transaction = Tools.WorkingTransaction();
            try
            {
                List<SteelShape> SteelShapes = new List<SteelShape>();
                for (int i = 0; i < selected.Count; i++)
                {
                    Line LE = selected[i].ObjectId.GetObject(OpenMode.ForWrite) as Line;
                    // Only lines whose extended data holds a short equal to ESteel.SPJ at index 1
                    // take part.
                    if ((LE.XData.AsArray()[1].Value as short?) == (int)ESteel.SPJ)
                    {
                        SteelShape SP = new SteelShape(LE, LE.XData.AsArray());
                        // The first tagged line sets the reference. A later line is kept only when
                        // its JbZj equals that line's and its SL matches too.
                        if (SteelShapes.Count == 0 || SP.JbZj.Equal(SteelShapes[0].JbZj) && SP.SL == SteelShapes[0].SL) SteelShapes.Add(SP);
                    }
                }
                // Fewer than four matches skip the whole edit.
                if (SteelShapes.Count == 4)
                {
                    // The stable sort leaves the longest shape at index 0 and the third-longest at
                    // index 2. Ties keep ascending SL order.
                    SteelShapes = SteelShapes.OrderBy(p => p.SL).OrderByDescending(p => p.Length).ToList();
                    if (Option_JK == 0)
                    {
                        SteelShapes[0].Zwz = EFaBan.Current.SPJWZ_ZD;
                        // A CD of at most three characters is replaced by Tools.ceiling of shape
                        // 2's Length with 10.
                        SteelShapes[0].Ywz = SteelShapes[2].CD.Length <= 3 ? Tools.ceiling(SteelShapes[2].Length, 10).ToString() : SteelShapes[2].CD;
                        // The kept shape takes over the quantity of the removed ones, so an SL of
                        // 1 becomes 2.
                        SteelShapes[0].SL *= 2;
                        SteelShapes[0].SPJType = ClassMTextForAutocad.AutoCodeChineseTranslate(71102);
                    }
                    else
                    {
                        SteelShapes[0].Zwz = SteelShapes[2].CD.Length <= 3 ? Tools.ceiling(SteelShapes[2].Length, 10).ToString() : SteelShapes[2].CD;
                        SteelShapes[0].Ywz = SteelShapes[2].CD.Length > 3 ? ClassMTextForAutocad.AutoCodeChineseTranslate(71116) + SteelShapes[2].CD + ClassMTextForAutocad.AutoCodeChineseTranslate(71126) + Tools.ceiling(SteelShapes[0].Length, 10).ToString() :
                                                                            ClassMTextForAutocad.AutoCodeChineseTranslate(71134) + Tools.ceiling(SteelShapes[2].Length, 10).ToString() + ClassMTextForAutocad.AutoCodeChineseTranslate(71144) + Tools.ceiling(SteelShapes[0].Length, 10).ToString();
                        SteelShapes[0].LDbJT = ClassMTextForAutocad.AutoCodeChineseTranslate(71152);
                        SteelShapes[0].RDbJT = ClassMTextForAutocad.AutoCodeChineseTranslate(71162);
                        SteelShapes[0].SPJType = ClassMTextForAutocad.AutoCodeChineseTranslate(71172) + EFaBan.Current.SPJWZ_ZD;
                    }
                    // The surviving shape is updated before its three partners are erased.
                    SteelShapes[0].GetLine(true, false);
                    for (int i = 1; i < SteelShapes.Count; i++) SteelShapes[i].LE.Erase();
                    transaction.Commit();
                }
                // This runs even when no merge happened.
                Tools.WorkingDocument.SendStringToExecute(ClassMTextForAutocad.AutoCodeChineseTranslate(71188), false, false, false);
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed cleanup during explicit disposal touches knPBINx8yw.
            if (disposing && knPBINx8yw != null)
            {
                knPBINx8yw.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
