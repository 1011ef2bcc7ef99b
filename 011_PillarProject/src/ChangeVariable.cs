/*
 * Holds the five wall-pillar parameters and applies one user edit to them. The caller first passes
 * the typed text and the index of the control it was typed in to SetInput, then calls Change with
 * its current values by ref. Change picks one helper by that index. The helper overwrites the
 * matching value only when the input passes its check. Change then copies all five values back
 * into the m fields, so Change gives nothing useful unless SetInput came first.
 */
using System;
using Grand;

namespace PillarProject
{
    // 墻柱修改變量
    class ChangeVariable
    {
        string mInput = "";
        int mType;

        // 初始配置參數
        internal string mGouLen = "";
        internal int mBaoHu;
        internal string mChaLen = "";
        internal string mYanShen = "";
        internal string mChongLianDis = "";

        // 配置參數變量
        internal bool fChangDuan = true;
        internal bool fNeiBuZhiMao = true;
        internal bool fZhiFengNoLink = true;
        internal bool fFeiJiaoZhiMao = true;
        internal string fWanGou = "";
        internal int fBaoHu;

        internal ChangeVariable()                    // 用於對象中其他變量的默認初始化
        {
        }
        internal ChangeVariable(string gouLen, int baohu, string chaLen, string yanshen, string chonglianDis)// 初始配置參數初始化
        {
            this.mGouLen = gouLen;
            this.mBaoHu = baohu;
            this.mChaLen = chaLen;
            this.mYanShen = yanshen;
            this.mChongLianDis = chonglianDis;
        }
        // 设置用户输入的内容、类型。用户在哪个控件内输入，类型就为该控件索引号
        internal void SetInput(string sInput, int tp)
        {
            this.mInput = sInput;
            this.mType = tp;
            // Types 5 and 6 set mYanShen here without waiting for Change; Change has no branch for
            // them and later overwrites mYanShen with the caller's _YanShen.
            if (mType == 5)
                mYanShen = "100.0+H";
            else if (mType == 6)
                mYanShen = "100.0+L";
        }
        // 设置配置参数变量初值
        internal void SetVariable(bool changduan, bool neibuzhimao, bool zhifengnolink, bool feijiaozhimao, string wangou, int baohu)
        {
            this.fChangDuan = changduan;
            this.fNeiBuZhiMao = neibuzhimao;
            this.fZhiFengNoLink = zhifengnolink;
            this.fFeiJiaoZhiMao = feijiaozhimao;
            this.fWanGou = wangou;
            this.fBaoHu = baohu;
        }

        // 修改墙柱参数变量
        internal void Change(ref string _GouLen, ref int _BaoHu, ref string _ChaLen, ref string _YanShen, ref string _ChongLianDis)
        {
            // Any index without a branch (3, 5, 6, 7 and others) leaves the ref values untouched;
            // they are still copied back below.
            if (mType == 0)
            {
                ChangeWanGou(ref _GouLen);
            }
            else if (mType == 1)
            {
                ChangeBaoHu(ref _BaoHu, ref _GouLen);
            }
            else if (mType == 2)
            {
                ChangeChaJin(ref _ChaLen);
            }
            else if (mType == 4)
            {
                ChangeYanShen(ref _YanShen);
            }
            else if (mType == 8)
            {
                ChangeChongLianDis(ref _ChongLianDis);
            }

            // This copy-back runs for every type, so the stored values always end up equal to the
            // caller's after Change.
            this.mGouLen = _GouLen; 
            this.mBaoHu = _BaoHu; 
            this.mChaLen = _ChaLen; 
            this.mYanShen = _YanShen; 
            this.mChongLianDis = _ChongLianDis;
        }

        // 修改钩长
        private void ChangeWanGou(ref string _GouLen)
        {
            // "FLOOR" is matched exactly and case-sensitively, and is stored without being
            // evaluated.
            if (mInput == "FLOOR") 
            {
                _GouLen = mInput;
            }
            else
            {
                double mInputGouLen = Grand.Exp.Eval(mInput, false, 10, 300);  // 判断第一个字符和钩头的长度有效性
                // A zero result counts as rejected, so the old hook length stays; on success the
                // raw text, not the number, is stored.
                if (mInputGouLen != 0)
                {
                    _GouLen = mInput;    
                }
            }
        }

        // 修改保护层厚度
        private void ChangeBaoHu(ref int _Baohu, ref string _GouLen)
        {
            // A leading B or b marks a cover value, e.g. "B25" gives Val("25") = 25, so _Baohu
            // becomes 25; the int cast drops any fraction, and zero leaves it unchanged.
            if (mInput.Length > 0 && (mInput[0] == 'B' || mInput[0] == 'b'))            // 修改保护层
            {
                double mInputHu = Grand.Text.Val(mInput.Substring(1));
                if (mInputHu != 0)
                {
                    _Baohu = (int)mInputHu;
                }
            }
            else if (mInput == "FLOOR")
            {
                _GouLen = mInput;
                return;     // 若楼栋建模，直接退出，不再判断第二个参数
            }
            else
            {
                // Input without the B prefix is treated as a hook length, checked the same way as
                // in ChangeWanGou.
                double mInputGouLen = Grand.Exp.Eval(mInput, false, 10, 300);  // 判断第一个字符和钩头的长度有效性
                if (mInputGouLen != 0)
                {
                    _GouLen = mInput;
                }
            }
        } 

        // 修改插筋长度
        private void ChangeChaJin(ref string _ChaLen)
        {
            // Trim applies only to this comparison; "LOWEST" maps to a fixed length of "1500".
            if (mInput.Trim() == "LOWEST") // 插筋长度输入：LOWEST
            {
                _ChaLen = "1500";
            }
            else
            {
                double eChaLen = Grand.Text.Val(mInput);
                // Zero, including text that does not parse, keeps the old length; otherwise the
                // untrimmed input is stored.
                if (eChaLen != 0)
                {
                    _ChaLen = mInput;
                }
            }
        }

        // 修改延伸层数
        private void ChangeYanShen(ref string _YanShen)
        {
            // Only the first letter is checked, so "b3" and "Bottom" both give "100.0+B"; any
            // other input, including empty text, is stored as typed.
            if (mInput.Length > 0 && (mInput[0] == 'B' || mInput[0] == 'b'))
            {
                _YanShen = "100.0+B";
            }
            else if (mInput.Length > 0 && (mInput[0] == 'T' || mInput[0] == 't'))
            {
                _YanShen = "100.0+T";
            }
            else
            {
                _YanShen = mInput;
            }
        }

        // 修改重连距离
        private void ChangeChongLianDis(ref string _ChongLianDis)
        {
            // The reconnection distance is stored as typed with no check.
            _ChongLianDis = mInput;
        }
    }
}
