/*
 * Holds helpers for the beam setup that turn configured expressions and settings into whole-number
 * bar lengths, spans, bend choices and report layouts. Most helpers evaluate an expression field
 * through Exp.Eval, passing a bar diameter or height as a named variable, then round the result
 * with GeometryHelpers.
 */
using System;
using System.Linq;
using Grand;

namespace UtilityBeam
{
    public partial class RooFingSetup : IBeamConfigure
    {
        internal ushort ToSlide(Grand.JB_ZJ ZJ)
        {
            double calibre = Grand.Exp.Eval(DJ_ShangPing, false, "粗细", ZJ.ZJ.ToInt32());
            // A negative evaluated value is returned as 0 before the cast to ushort.
            if (calibre < 0) return 0;
            return (ushort)BeamSettings.GeometryHelpers.RoundToTenth(calibre);
        }

        internal bool IsBend45(int length)
        {
            // AngleMode 3 forces a 45-degree bend and 2 forbids it; any other mode decides by
            // length, so 800 bends and 801 does not.
            if (AngleMode == 3) return true;
            else if (AngleMode == 2) return false;
            return length <= 800;
        }

        internal int RoundToStep(double length)
        {
            // The step is 100 when Main_IsBuChang100 is 2, 50 when it is 1, and 1 otherwise.
            int n = Main_IsBuChang100 == 2 ? 100 : Main_IsBuChang100 == 1 ? 50 : 1;

            double d = length / n;
            double num = Math.Truncate(d);
            d = d - num;
            // Example with step 50: 1275 gives 25.5, which rounds up to 26, so 1300 is returned.
            // Negative lengths have a negative fraction, so they always truncate toward zero.
            if (d >= 0.5)
                num++;

            return (int)num * n;
        }
        public int ComputeSpan(int MinH, double jiaodu, bool IsHeight)
        {
            double result = Grand.Exp.Eval(MJ_0_Height, false, "箍筋", MinH);

            // When IsHeight is false, the height is divided by the tangent of the angle to give
            // the horizontal run.
            if (!IsHeight) result /= System.Math.Tan(StaticDebugClass.ToRadians(jiaodu));
            return BeamSettings.GeometryHelpers.RoundToTenth(result);
        }
        public int ComputeSpan(int MinH, double jiaodu)
        {
            double result = Grand.Exp.Eval(MJ_0_Height, false, "箍筋", MinH);
            // Dividing by the sine gives the sloped length for the same height.
            result /= System.Math.Sin(StaticDebugClass.ToRadians(jiaodu));
            return BeamSettings.GeometryHelpers.RoundDoubledHalf(result);
        }
        public int[] GetHouJiaoDai(bool FX)
        {
            String[] CanZhaoXianLenList = new string[2];
            if (CY_CanZhaoXianYanShen.Contains(','))
                CanZhaoXianLenList = CY_CanZhaoXianYanShen.Split(',');
            else CanZhaoXianLenList[0] = CanZhaoXianLenList[1] = CY_CanZhaoXianYanShen;
            // With FX false, both values are negated: "200,300" gives {-200,-300}.
            int bianHao = FX ? 1 : -1;
            return new int[2] { int.Parse(CanZhaoXianLenList[0]) * bianHao, int.Parse(CanZhaoXianLenList[1]) * bianHao };
        }
        internal int ComputeOuterLength(double c, double n, Grand.JB_ZJ jz)
        {
            int ship = BeamSettings.GeometryHelpers.RoundToTenth(Exp.Eval(QT_WG_Len, false, "纵筋", jz.ZJ.ToInt32()));
            double wghd = c - n;
            // The larger of the evaluated length and c minus n is kept.
            if (wghd > ship) ship = BeamSettings.GeometryHelpers.RoundToTenth(wghd);
            return ship;
        }

        internal int ComputeInnerLength(Grand.BeamType bt, Grand.JB_ZJ jz)
        {
            double ZhuJinLen = GetLae(bt, jz, false, false, false);
            double result = Exp.Eval(QT_SR_Len, false, "laeZ", ZhuJinLen, "ZJ", jz.ZJ.ToInt32());
            return BeamSettings.GeometryHelpers.RoundToTenth(result);
        }

        /// <summary>
        /// The bar kinds in the order the calculation book lists them: QT_BookShuXu 0 puts the top
        /// bars first, any other value the bottom bars.
        /// </summary>
        internal string[] GetBookBarOrder()
        {
            return QT_BookShuXu == 0 ? new[] { "上部筋", "下部筋", "左腰筋", "右腰筋" } : new[] { "下部筋", "上部筋", "左腰筋", "右腰筋" };
        }

        internal string[] GetColumnHeaders()
        {
            // The same QT_BookShuXu switch as GetBookBarOrder picks the header set.
            return QT_BookShuXu == 0 ? new string[] { "㈠部位", "㈡根数直径", "㈢原位标注配筋", "㈣翻边左上", "㈤翻边右下" } : new string[] { "㈠BuWei", "㈡GenShuMingXi", "㈢JJBZ", "㈣FangXiang1", "㈤FangXiang2" };
        }
    }
}
