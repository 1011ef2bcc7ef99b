using Grand;
using System;
using System.Collections.Generic;

namespace UtilityBeam
{
    /// <summary>
    /// 过梁，连梁的计算设置
    /// </summary>
    public interface IBeamConfigure
    {
        /// <summary>
        /// 上顶距
        /// </summary>
        int TopDiff { get; set; }
        /// <summary>
        /// 上顶距
        /// </summary>
        int TopSide { get; set; }

        /// <summary>
        /// 通长筋的计算
        /// </summary>
        /// <param name="ZhuLen">跨度</param>
        /// <param name="IsY">是否是圆梁</param>
        int TongLen(int ZhuLen, bool IsY);
        /// <summary>
        /// 是否计算净距离
        /// </summary>
        bool IsCalcJCL { get;}
        /// <summary>
        /// 缩进的距离
        /// </summary>
        int BottomLockLength { get;}
        /// <summary>
        /// 柱内缩进的距离
        /// </summary>
        int WidthLockLength { get;}


        /// <summary>
        /// 计算节头的长度
        /// </summary>
        int GetJieTouLen(Grand.BeamType GarvoriaType, BeamJieTouEnum jtType, Grand.JB_ZJ jb);


        /// <summary>
        /// 下通长筋的排班草
        /// </summary>
        int XtlBendingCount { get;}

        /// <summary>
        /// 计算箍筋的长度
        /// </summary>
        int GetMianJin(int Pai, int Width, int Height, LayerKey jb, int Len1, int Len2,Grand.JB_ZJ jz,bool IsJCL);
        /// <summary>
        /// 计算箍的接头
        /// </summary>
        int GetJiaLiJin(Grand.BeamType GarvoriaType, LayerKey jb);
        /// <summary>
        /// 是否需要分区
        /// </summary>
        bool IsPartitioned { get;}
        /// <summary>
        /// 计算材料
        /// </summary>
        Tuple<int, List<BeamJieTouEnum>, int[]> GetCaiLiaoLen(int zj);

        /// <summary>
        /// 是否需要错位
        /// </summary>
        bool IsDislocation(GangJinPoint Sp, GangJinPoint Ep, int sWidth, int eWidth, int zLen);

        /// <summary>
        /// 获取箍筋排班草
        /// </summary>
        int[] GetBendingCount(int Width, int Height);
        /// <summary>
        /// 获取支座排班草
        /// </summary>
        int GetFabricationBendingCount(int ZhuLen, BeamGangJinType gjType);
        /// <summary>
        /// 计算面筋的计算公式
        /// </summary>
        /// <param name="CalcType">0,双长连笔 1，多笔 2，50截面</param>
        int[] GetMianJinLae(Grand.BeamType GarvoriaType,Grand.JB_ZJ jb, int KuaLen, int ZhuLen,int CalcType,bool IsN);
        /// <summary>
        /// 是否加下通长筋
        /// </summary>
        bool HasXtlCompensation { get;}
        /// <summary>
        /// 下通长筋的下通长筋的接头类型
        /// </summary>
        BeamXTLType XtlType { get;}
        /// <summary>
        /// 计算下通长筋的弯钩长度
        /// </summary>
        int XtlWanGouLen(Grand.BeamType GarvoriaType, Grand.JB_ZJ jz, int MinH,int Width);
        /// <summary>
        /// 下浇注的直线段的长度
        /// </summary>
        /// <param name="MinH">最小高度</param>
        /// <param name="jiaodu">角度</param>
        int XtlZXLen(int MinH, double jiaodu);
        /// <summary>
        /// Implementers must provide both overloads of XtlZXLen. A call that leaves out IsHeight
        /// binds to the two-argument form above, so removing or reshaping either signature changes
        /// which method existing calls reach.
        /// </summary>
        int XtlZXLen(int MinH, double jiaodu, bool IsHeight);
        
        /// <summary>
        /// 下浇注时，平直段的长度 
        /// </summary>
        int XtlPingZhiLen { get;}
        
        /// <summary>
        /// 计算箍筋的弯钩长度
        /// </summary>
        int JclBend(Grand.BeamType GarvoriaType, Grand.JB_ZJ jb,bool IsMianJin,bool IsXtl);

        /// <summary>
        /// 计算面筋的弯钩长度
        /// </summary>
        int Bend(Grand.BeamType GarvoriaType,Grand.JB_ZJ jb, int Pai, int LaeLen, int KuaWidth, int KuaHeight, int ZhuLen, int CalcType,int GaoCha);

        /// <summary>
        /// 计算面筋的弯钩加腋
        /// </summary>
        int BendOverlap(Grand.JB_ZJ jb,int KuaWidth, int KuaHeight);
        /// <summary>
        /// 拉筋的加腋
        /// </summary>
        int GetLaeJiaYe(Grand.JB_ZJ jb, int KuaWidth, int KuaHeight);

        /// <summary>
        /// 腰筋的弯钩扣板后的尺寸
        /// </summary>
        int WaistBarThickness { get;}

        /// <summary>
        /// 计算腰筋的计算公式
        /// </summary>
        /// <param name="bType">0,双长连笔 1，多笔</param>
        int[] GetYaoJinLae(Grand.BeamType GarvoriaType, Grand.JB_ZJ jb, int KuaLen, int ZhuLen,Grand.BeamType bType,int CalcType,bool IsN);
        /// <summary>
        /// 计算腰筋的扣板的弯钩长度
        /// </summary>
        /// <param name="CalcType">0,双长连笔 1，多笔</param>
        int BendWaistBar(Grand.BeamType GarvoriaType, Grand.JB_ZJ jb, int CalcType);

        /// <summary>
        /// Get-only, like IsDiJinTongChang. Through this interface only TopDiff and TopSide have
        /// setters, so callers cannot switch this flag. Its value comes from the implementing
        /// class.
        /// </summary>
        bool IsYaoJinTongChang { get;}

        /// <summary>
        /// 获取连梁底筋计算公式
        /// </summary>
        /// <param name="bType">0,双长连笔 1，多笔</param>
        int[] GetDiJinLae(Grand.JB_ZJ jb, int KuaLen, int ZhuLen, Grand.BeamType bType,int CalcType,bool IsN);

        /// <summary>
        /// 获取连梁底筋弯钩计算公式
        /// </summary>
        /// <param name="CalcType">0,双长铅笔 1，多笔</param>
        int BendBottomBar(Grand.BeamType GarvoriaType, Grand.JB_ZJ jb, int LaeLen, int KuaWidth, int KuaHeight, int ZhuLen,int CalcType,bool IsN);
        /// <summary>
        /// 连梁底筋弯钩了否通长
        /// </summary>
        bool IsDiJinTongChang { get;}
        /// <summary>
        /// 是否是135度的箍筋
        /// </summary>
        bool IsAngle135 { get;}

        /// <summary>
        /// 计算梅花箍的计算公式
        /// </summary>
        int GetJmqLen(int Width, int Height, int LLen);
        /// <summary>
        /// 获取箍筋排班草
        /// </summary>
        int[] GetRebarBendingCount(int Width, int Height);

        /// <summary>
        /// 计算米乐梁尺寸
        /// </summary>
        int[] MiLeGarvoriaJieMian(int width,int height);

        /// <summary>
        /// 米乐梁类型
        /// </summary>
        bool IsMiLeGarvoria { get;}
        /// <summary>
        /// 加腋时箍筋选择,
        /// </summary>
        string OverlapRebar { get;}


        /// <summary>
        /// 大锯角加密距离
        /// </summary>
        int LapJointSpacing { get;}
        /// <summary>
        /// 大角度加腋下是否自动加箍
        /// </summary>
        bool AutoDaJieJiaGu { get;}


        /// <summary>
        /// 加腋箍筋的距离
        /// </summary>
        int JiaYeJianJu { get;}
        /// <summary>
        /// 获取加腋 顶，底拉筋，箍筋的长度
        /// </summary>
        int GetGuJiDz_Len(int Height);
        /// <summary>
        /// 计算加腋拉筋筋的长度
        /// </summary>
        int GetGuJiLaGou_Len(int Width);
        /// <summary>
        /// 拉筋 是否需要计算
        /// </summary>
        bool IsCalcLagou();
        /// <summary>
        /// 计算梁 加腋箍，拉筋的构成名
        /// </summary>
        string Getlagou_jbzj(int Height, int Width,Grand.JB_ZJ jz);
        /// <summary>
        /// 内箍的类型 1，避让，2，双长筋
        /// </summary>
        int NeiGuType { get;}

        /// <summary>
        /// 内箍的箍筋直径
        /// </summary>
        int GuJinZJ_ZjBj { get;}
        /// <summary>
        /// 内箍两边的预留长度
        /// </summary>
        int NeiGu_AddWidth { get;}

        /// <summary>
        /// 古箍的长度区间
        /// </summary>
        int[] GuJinQuZheng { get;}

        /// <summary>
        /// 计算节头的长度
        /// </summary>
        int GetYJJieTouLen(Grand.BeamType GarvoriaType, bool IsN, Grand.JB_ZJ jz);

        /// <summary>
        /// Takes only the rebar spec, with no beam type, span or section size. For a given
        /// implementation the result can vary only with jb and that implementation's own settings.
        /// Adding a parameter here forces a change in every implementing class.
        /// </summary>
        int GetDuiZheLa(Grand.JB_ZJ jb);
    }
}
