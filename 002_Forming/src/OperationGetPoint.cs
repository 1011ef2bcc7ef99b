/*
 * Operator behind Editor.GetPoint. It shows the prompt, optionally installs a jig, and fills a
 * PointResult from a left click, right click, cancel, typed text or focus loss. A left click takes
 * the current catch point if there is one; otherwise it uses the cursor position, held to a
 * horizontal or vertical line through StartFindPoint while SHIFT is down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Forming
{
    /// <summary>
    /// 交互取点操作
    /// </summary>
    class OperationGetPoint : Operate
    {
        private string Prompt;
        private PointResult Result;
        private DrawJig Jig;
        private MouseInPutCall InPut;
        public OperationGetPoint(PointResult result, string prompt, Grand.Pointf? start, MouseInPutCall input)
        {
            this.Prompt = "";
            this.Prompt = prompt;
            this.Result = result;
            this.InPut = input;
            // A start point yields a rubber line from it; without one no jig is created.
            if (start != null) Jig = new RubberLineJig(start.Value);
        }

        public OperationGetPoint(PointResult result, string prompt, DrawJig jig, MouseInPutCall input)
        {
            this.Prompt = "";
            this.Prompt = prompt;
            this.Result = result;
            this.InPut = input;
            if (jig != null) Jig = jig;
        }

        internal override void Initialization()
        {
            this.mForm.SetResultText(this.Prompt);
            // A null Jig leaves whatever jig the form already holds.
            if (this.Jig != null) this.mForm.m_Jig = this.Jig;
        }

        internal override void LoseFocus()
        {
            // Losing focus stops the result instead of assigning a status.
            this.Result.Stop();
        }




        internal override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (mForm.CatchPoint != null)
                {
                    // The catch point is read under a lock on that object.
                    lock (mForm.CatchPoint)
                    {
                        this.Result.my_Point = this.mForm.CatchPoint.Point;
                    }
                }
                else
                {
                    Grand.Pointf pt = this.mForm.Target.GetPoint(e.Location);
                    //使用SHIFT键进行XY交叉控制
                    if (this.mForm.StartFindPoint != null && (Grand.API.GetAsyncKeyState(16) & 0x8000) != 0)
                    {
                        // SHIFT is virtual key 16, and the high bit means it is down. The smaller
                        // offset from the start is dropped: start (0,0) with a click at (10,3)
                        // gives (10,0), a click at (2,7) gives (0,7), and ties keep Y.
                        Grand.Pointf p = this.mForm.StartFindPoint.Value;
                        if (Math.Abs(pt.X - p.X) > Math.Abs(pt.Y - p.Y)) { pt.Y = p.Y; }
                        else { pt.X = p.X; }
                    }
                    this.Result.my_Point = pt;
                }
                // The picked point becomes the next reference, so successive GetPoint calls chain
                // for the SHIFT constraint. The status is set before the tool is cleared.
                this.mForm.StartFindPoint = this.Result.my_Point;
                this.Result.my_Status = ResultStatus.OK;
                this.mForm.Tool = null;
                return;
            }


            if (e.Button == MouseButtons.Right)
            {
                this.Result.my_Status = ResultStatus.Cancel;
                this.mForm.Tool = null;
            }

        }

        internal override bool MouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // Each move runs the snap search, so CatchPoint is current when the click arrives.
            this.mForm.CatchMaster.Find(e.Location);
            return true;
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
                // With a callback, text only rewrites the prompt and never ends the operation;
                // without one it ends with Keyword status and the raw text.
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
