/*
 * Operator behind Editor.SelectEntity. A left click builds a box 10 pixels around the cursor,
 * queries the form, and records the click point, the box and the first hit figure the optional
 * filter accepts. The status is OK with a figure and Other without one. Right click and Cancel
 * give Cancel, focus loss stops the result, and typed text goes to the prompt callback or ends the
 * operation with Keyword.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
namespace Forming
{
    /// <summary>
    /// 操作选择指定的对向
    /// </summary>
    class OperationSeleEntity : Operate
    {
        private string Prompt;
        private EntityResult Result;
        /// <summary>
        /// Optional filter; null accepts any hit figure.
        /// </summary>
        private Func<Figure, bool> Guo;
        private MouseInPutCall InPut;
        internal OperationSeleEntity(EntityResult result, string prompt, Func<Figure, bool> func, MouseInPutCall input)
        {
            this.Prompt = "";
            this.Prompt = prompt;
            this.Result = result;
            this.Guo = func;
            this.InPut = input;
        }

        internal override void Initialization()
        {
            this.mForm.SetResultText(this.Prompt);
        }

        internal override void LoseFocus()
        {
            Result.Stop();
        }

        internal override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Grand.Pointf p1 = this.mForm.Target.GetPoint(new Point(e.X - 10, e.Y - 10));
                Grand.Pointf p2 = this.mForm.Target.GetPoint(new Point(e.X + 10, e.Y + 10));
                // The point and box are stored even when nothing is hit, so callers still have
                // them after an Other result.
                this.Result.my_Point = this.mForm.Target.GetPoint(e.Location);
                this.Result.my_Bound = new Grand.Boundf(p1, p2);

                List<Figure> es = this.mForm.Select(false, true, Result.my_Bound, false);
                // Cleared first, so the status below depends only on what this click found.
                this.Result.my_Entity = null;
                for (int i = 0; i < es.Count; i++)
                {
                    if (Guo == null || Guo(es[i]))
                    {
                        this.Result.my_Entity = es[i];
                        break;
                    }
                }




                if (this.Result.my_Entity == null)
                {
                    this.Result.my_Status = ResultStatus.Other;
                }
                else
                {
                    this.Result.my_Status = ResultStatus.OK;
                }




                // Every left-click path sets the status before the tool is cleared.
                this.mForm.Tool = null;

                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                this.Result.my_Status = ResultStatus.Cancel;
                this.mForm.Tool = null;
            }
        }

        internal override void MouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {

        }

        internal override void Cancel()
        {
            this.Result.my_Status = ResultStatus.Cancel;
            this.mForm.Tool = null;
        }

        internal override void InPutString(string txt)
        {
            if (InPut != null)
            {
                // A callback only rewrites the prompt and keeps the selection active; without one
                // the text ends the operation as a Keyword result.
                string s = this.Prompt;
                this.InPut(txt, ref s);
                if (s != this.Prompt)
                {
                    this.Prompt = s;
                    this.mForm.SetResultText(this.Prompt);
                }
            }
            else
            {
                this.Result.my_Status = ResultStatus.Keyword;
                this.Result.my_InPutText = txt;
                this.mForm.Tool = null;
            }
        }
    }
}
