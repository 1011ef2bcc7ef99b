/*
 * Lets the user pick entities accepted as StickEntity and reset the lower length of their vertical
 * bars, looping on the prompt so typed numbers update MVALUE1 and MVALUE2 before a selection is
 * made. Each changed bar is added to one RecordStep, which goes into mRecord for undo. The file
 * also holds an empty splitter handler and the form's Dispose.
 */
using Grand;
using Snow;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PillarProject
{
    public partial class PillarForm : Form
    {
        #region -- 方法 --

        #region -- 修改插筋下断长度ToolStripMenuItem_Modify --

        /// <summary>
        /// 修改插筋下断长度
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void 修改插筋下断长度ToolStripMenuItem_Modify(Editor e)
        {
            while (true)
            {
                PromptEntitySResult r = e.SelectEntityS("选择目标插筋[输入正整数设定新的下断长度(0表示不修改):" + MVALUE1 + "," + MVALUE2 + "]:", (model) => model is StickEntity);
                if (r.Status == PromptStatus.OK)
                {
                    // Either value being zero ends the command right after selection, so nothing
                    // is changed or recorded.
                    if (MVALUE1 == 0 || MVALUE2 == 0)
                    {
                        return;
                    }
                    RecordStep step = new RecordStep();
                    for (int i = 0; i < r.Value.Length; i++)
                    {
                        StickEntity entity = (StickEntity)r.Value[i];
                        // Locked entities are passed over whole.
                        if (entity.mLock == false)
                        {
                            StickShape shape = entity.Shape;
                            VertSteel[] verts = shape.mVerts;
                            if (verts != null)
                            {
                                foreach (VertSteel vert in verts)
                                {
                                    int chaLen = vert.GetChaJin(entity.Floor);
                                    // Bars with a zero length on this floor are left alone.
                                    if (chaLen != 0)
                                    {
                                        int wgLen = vert.GetWanGouLen(entity.Floor, false);
                                        // The new length keeps this offset, so DisBot moves with
                                        // it. Example: chaLen 1200 and DisBot 800 give 400;
                                        // MVALUE1 1500 and wgLen 100 give 1400, so DisBot becomes
                                        // 1000.
                                        int buchang = chaLen - vert.DisBot;
                                        int newChaLen = (vert.IsGao ? MVALUE2 : MVALUE1) - wgLen;
                                        // Skips bars whose length would not change or would be
                                        // zero or less, and bars whose new DisBot would fall below
                                        // 500.
                                        if (chaLen != newChaLen && newChaLen > 0 && newChaLen - buchang >= 500)
                                        {
                                            // The bar is added to the step before either value is
                                            // changed.
                                            vert.AddToRecord(step);

                                            vert.DisBot = newChaLen - buchang;
                                            vert.SetChaLen(entity.Floor, newChaLen);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The step of all selected columns is recorded once, and only when it holds
                    // changed bars, so undo never meets an empty step.
                    if (step.Count > 0)
                    {
                        mRecord.Add(step);
                    }
                    return;
                }
                else if (r.Status == PromptStatus.Keyworld)
                {
                    // Only exactly two numbers, both positive, replace the values; any other input
                    // keeps them and prompts again.
                    List<int> nums = Grand.Text.ToIntS(r.StringResult);
                    if (nums.Count == 2)
                    {
                        if (nums[0] > 0)
                        {
                            if (nums[1] > 0)
                            {
                                MVALUE1 = nums[0];
                                MVALUE2 = nums[1];
                            }
                        }
                    }
                    continue;
                }
                // Any other prompt status, such as a cancel, ends the command.
                return;
            }
        }

        #endregion

        #endregion -- 方法 --

        #region -- 事件 --

        #region -- splitContainer2_SplitterMoved --

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Container components are freed only on an explicit dispose, while the base call
            // always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion -- 事件 --
    }
}
