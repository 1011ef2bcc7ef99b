/*
 * Holds beam reinforcement settings behind the IBeamConfigure interface and keeps one shared
 * instance in GeometryHelpers.Setup. RefreshSetupPaths fills static fields with the settings
 * directory and two scratch file paths, then builds the instance, whose constructor opens a
 * PropertyValue store on the first path and loads the optional tables and display model, so the
 * paths must be set before any construction. Editing runs ReSetSetup first, which moves the
 * current file to the backup path, then either Save, which writes the store and deletes the
 * backup, or CanelSave, which moves the backup back and reloads. Many interface members forward to
 * helpers or setting members of this partial class; a few hold local arithmetic for lap ranges,
 * offset checks and dense-rib sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using Snowe;
using System.Windows.Forms;
using Etable;
using Grand;
using BeamSettings;

namespace UtilityBeam
{
    public partial class RooFingSetup : IBeamConfigure
    {
        /// <summary>
        /// Static, so the directory and the two scratch paths are shared by every instance; the
        /// constructor reads ScratchTextTwo, so RefreshSetupPaths must have run first or the store
        /// is opened on a null path.
        /// </summary>
        static string _Path;
        static string ScratchTextTwo;
        static string ScratchTextThree;
        /// <summary>
        /// Store for the current settings, reopened on ScratchTextTwo by the constructor,
        /// ReSetSetup and CanelSave, and written by Save.
        /// </summary>
        internal PropertyValue propertyStore;
        internal static bool IsInitialized = false;
        bool isJclCalculated;
        int topDiffValue;
        int topSideValue;
        /// <summary>
        /// Stays null after construction when the matching source text is blank; ReSetSetup
        /// replaces both tables with new empty TableClass objects.
        /// </summary>
        public TableClass yj_Table;
        public TableClass gj_Table;
        public Show FormShowModel;

        /// <summary>
        /// Rebuilds the shared setup only when needed: if an instance already exists and the
        /// computed directory equals the cached one, it returns without touching files or the
        /// singleton.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RefreshSetupPaths()
        {
            // The setup is read before the directory is looked up, since the directory comes from
            // CommonSetup.PublicSetup.
            Table.ReadSetup();
            string path = System.Windows.Forms.Application.StartupPath + CommonSetup.PublicSetup("线梁目录");
            // Both conditions must hold to skip the rebuild; on the first call _Path is still
            // empty, so the instance is always created then.
            if (GeometryHelpers.Setup != null && !string.IsNullOrEmpty(_Path))
            {
                if (path == _Path) return;
            }

            _Path = path;
            // Creates the directory on first use so later file moves and creates under it have a
            // parent.
            if (!Directory.Exists(_Path)) Directory.CreateDirectory(_Path);
            // Plain string concatenation with no separator, so both file names sit beside the
            // directory path rather than inside it unless the looked-up setting already ends with
            // one.
            ScratchTextTwo = _Path + "2.0";
            ScratchTextThree = _Path + "TempSetup";
            // The new instance's constructor reads ScratchTextTwo, which is why both paths are
            // assigned before this line.
            GeometryHelpers.Setup = new RooFingSetup();
            GeometryHelpers.Setup.IsJclEnabled = false;
        }

        /// <summary>
        /// 当换工程的时候需要清空单例模式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetCachedSetup()
        {
            // Clearing the singleton defeats the early return in RefreshSetupPaths, so the call
            // below always builds a fresh instance, even when the directory is unchanged.
            GeometryHelpers.Setup = null;
            RefreshSetupPaths();
        }

        /// <summary>
        /// Starts every field at its default, then opens the store before YJ_Table, GJ_Table and
        /// FormShowStr are read; a table or model is built only when its source text is not blank,
        /// and otherwise the default stays.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RooFingSetup()
        {
            propertyStore = null;
            isJclCalculated = false;
            yj_Table = null;
            gj_Table = null;
            FormShowModel = new Show();

            propertyStore = new PropertyValue(ScratchTextTwo);
            if (yj_Table == null && !string.IsNullOrWhiteSpace(YJ_Table))
            {
                yj_Table = new TableClass();
                yj_Table.SetData(YJ_Table);
            }

            if (gj_Table == null && !string.IsNullOrWhiteSpace(GJ_Table))
            {
                gj_Table = new TableClass();
                gj_Table.SetData(GJ_Table);
            }

            if (!string.IsNullOrWhiteSpace(FormShowStr))
            {
                FormShowModel = new Show(FormShowStr);
            }
        }


        #region IBeamConfigure 成员

        /// <summary>
        /// 重置配筋设置，重新加载
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReSetSetup()
        {
            // Backs up the current file only if it exists; without one, nothing is moved and a
            // fresh store is still opened.
            if (File.Exists(ScratchTextTwo))
            {
                if (File.Exists(ScratchTextThree))
                {
                    // File.Move throws when the target already exists, so an older backup is
                    // deleted before the move.
                    File.Delete(ScratchTextThree);
                }
                File.Move(ScratchTextTwo, ScratchTextThree);
            }
            // The store is reopened on ScratchTextTwo after the file has been moved away, and both
            // tables start empty, so CanelSave can later bring back the moved copy.
            propertyStore = new PropertyValue(ScratchTextTwo);
            yj_Table = new TableClass();
            gj_Table = new TableClass();
        }

        /// <summary>
        /// 保存已经加载的配筋设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save()
        {
            // File.Create returns an open stream; closing it at once releases the handle so the
            // store can write the file next.
            if (!File.Exists(ScratchTextTwo)) File.Create(ScratchTextTwo).Close();
            propertyStore.Save(2);
            // Deleting the backup after a save commits the edit, so a later CanelSave finds no
            // backup and only reloads the saved file.
            if (File.Exists(ScratchTextThree)) File.Delete(ScratchTextThree);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CanelSave()
        {
            // Brings back the copy moved aside by ReSetSetup, if any, and then reloads the store
            // from it, discarding edits held in memory.
            if (File.Exists(ScratchTextThree))
            {
                File.Move(ScratchTextThree, ScratchTextTwo);
            }
            propertyStore = new PropertyValue(ScratchTextTwo);
        }
        /// <summary>
        /// 顶筋和侧面标高差
        /// </summary>
        public int TopDiff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return topDiffValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { topDiffValue = value; }
        }
        /// <summary>
        /// 侧面对齐方式 0 顶筋 1 底筋 2居中
        /// </summary>
        public int TopSide
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return topSideValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { topSideValue = value; }
        }
        /// <summary>
        /// 是否是计量明细的配筋规则
        /// </summary>
        public bool IsCalcJCL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Reflects the flag set by Prepare; the constructor starts it as false.
                return isJclCalculated;
            }
        }
        /// <summary>
        /// 获取接头方式长度 返回范围是排数 0 走顶筋 1走底筋 2 走底筋以下（用于二排及以上）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetJieTouLen(BeamType GarvoriaType, BeamJieTouEnum jtType, JB_ZJ jb)
        {
            // Forwards with both extra flags false; GetYJJieTouLen reaches the same helper with
            // the first flag true and a fixed 搭接 joint type.
            return GetJointLength(jtType, GarvoriaType, false, false, jb);
        }
        /// <summary>
        /// 锁进
        /// </summary>
        public int BottomLockLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ZoomStep;
            }
        }
        /// <summary>
        /// 腰筋锁进
        /// </summary>
        public int WidthLockLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ContractionAllowance;
            }
        }
        /// <summary>
        /// 腰筋保护层
        /// </summary>
        public int XtlBendingCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CY_XTLBaoHuCeng;
            }
        }
        /// <summary>
        /// 底筋是否135
        /// </summary>
        public bool IsAngle135
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return BottomBar135Hook;
            }
        }
        /// <summary>
        /// 腰筋类型
        /// </summary>
        public BeamXTLType XtlType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (BeamXTLType)MJ_XTL_Type;
            }
        }
        /// <summary>
        ///  获取腰筋搭接长度
        /// </summary>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetMianJin(int Pai, int Width, int Height, LayerKey jb, int Len1, int Len2, JB_ZJ jz, bool isJCL)
        {
            // The row index is passed as Pai + 1, so a caller's 0 arrives as 1; isJCL picks the
            // measurement variant of the same calculation with the same arguments.
            if (isJCL) return GetGarvoriaYanShenChangDuJCL(Pai + 1, Len1, Len2, Width, Height, jz); else return GetGarvoriaYanShenChangDu(Pai + 1, Len1, Len2, Width, Height, jz);
            
        }
        /// <summary>
        /// 获取腰筋搭接同长范围长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TongLen(int ZhuLen, bool IsY)
        {
            // Both branches work on the length less 50; for ZhuLen 650 the base is 600.
            ZhuLen -= 50;
            // For IsY the result is a sixth of the base capped at 50: with base 600, (int)(600 *
            // 0.16667) is 100, so 50 is returned.
            if (IsY) return Math.Min(50, (int)(ZhuLen * 0.16667));
            else
            {
                int CalcType = 0;
                // A plain integer setting is returned as is and the length is ignored; a fraction
                // text such as "1/7" scales the base, giving (int)(600 * 0.14286) = 85; any other
                // text falls back to 50.
                if (int.TryParse(CY_MianJinTongDuan, out CalcType)) return CalcType;
                else if (CY_MianJinTongDuan == ("1/6")) return (int)(ZhuLen * 0.16667);
                else if (CY_MianJinTongDuan == ("1/7")) return (int)(ZhuLen * 0.14286);
                else if (CY_MianJinTongDuan == ("1/8")) return (int)(ZhuLen * 0.125);
                else if (CY_MianJinTongDuan == ("1/9")) return (int)(ZhuLen * 0.11111);
                else return 50;
            }
        }
        /// <summary>
        /// 计算腰筋 是否错位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDislocation(GangJinPoint Sp, GangJinPoint Ep, int sWidth, int eWidth, int zLen)
        {
            bool IsJieBinXiu = false;//是否考虑端部钢筋锚固长度
            // The -100 shift applies only when the local flag is true; it is set false above, so
            // eZ and sZ equal the raw Z values.
            double eZ = Ep.Z + (IsJieBinXiu ? -100 : 0);
            double sZ = Sp.Z + (IsJieBinXiu ? -100 : 0);
            // Z is the height gap between the two points; S and E compare the lower and upper
            // edges of the two widths, each edge being the centre Y less or plus half the width.
            double Z = Math.Abs(eZ - sZ);
            // With Sp.Y 0, sWidth 200, Ep.Y 30, eWidth 200, S is |(-100) - (-70)| = 30 and E is
            // |100 - 130| = 30.
            double S = Math.Abs((Sp.Y - sWidth * 0.5) - (Ep.Y - eWidth * 0.5));
            double E = Math.Abs((Sp.Y + sWidth * 0.5) - (Ep.Y + eWidth * 0.5));

            // The four fraction settings compare gaps as a share of the reduced length; any other
            // setting is read as a fixed distance in the branch below.
            if (CY_MianJinTongDuan == "1/6" || CY_MianJinTongDuan == "1/7" || CY_MianJinTongDuan == "1/8"
                || CY_MianJinTongDuan == "1/9")
            {
                // zLen is reduced by 50, as in TongLen, so both methods measure against the same
                // base.
                zLen = zLen - 50;

                double dLv = 0.16667;
                if (CY_MianJinTongDuan == "1/7") dLv = 0.14286;
                else if (CY_MianJinTongDuan == "1/8") dLv = 0.125;
                else if (CY_MianJinTongDuan == "1/9") dLv = 0.11111;

                // Z is a double, so this division is not truncated; with zLen 650 reduced to 600
                // and Z 120, the share is 0.2, above 0.16667, so the bars count as offset.
                if (Z / zLen > dLv) return true;
                // Only the edge on the side the bar moves toward is checked: E when the start lies
                // above the end, S when below, and both when the centres match.
                if (Sp.Y > Ep.Y)
                {
                    if (E / zLen > dLv) return true;
                }
                else if (Sp.Y < Ep.Y)
                {
                    if (S / zLen > dLv) return true;
                }
                else
                {
                    if (E / zLen > dLv) return true;
                    if (S / zLen > dLv) return true;
                }
            }
            else
            {
                // In this branch the setting must parse as an integer; text that is neither one of
                // the four fractions nor an integer makes int.Parse throw.
                int Dis = int.Parse(CY_MianJinTongDuan);
                // Gaps are compared directly with the distance here, not as a share of the length.
                if (Z > Dis) return true;
                if (Sp.Y > Ep.Y)
                {
                    if (E > Dis) return true;
                }
                else if (Sp.Y < Ep.Y)
                {
                    if (S > Dis) return true;
                }
                else
                {
                    if (E > Dis) return true;
                    if (S > Dis) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取保护层 x 为核心区锚固长度 y为主筋保护层
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetBendingCount(int Width, int Height)
        {
            return GetMainBarOffsets(Width, Height);
        }
        /// <summary>
        /// 获取直座保护层
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetFabricationBendingCount(int ZhuLen, BeamGangJinType gjType)
        {
            return GetAnchorCoverLength(ZhuLen, gjType);
        }

        /// <summary>
        /// 腰筋配筋
        /// </summary>
        public bool HasXtlCompensation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return XtlMatched;
            }
        }

        /// <summary>
        /// 获取腰筋弯勾长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int XtlWanGouLen(BeamType GarvoriaType, JB_ZJ jz, int MinH, int Width)
        {
            return Xtl_WanGouLen(GarvoriaType, jz, MinH, Width);
        }
        /// <summary>
        /// 获取腰筋的直线段的长
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int XtlZXLen(int MinH, double jiaodu)
        {
            return ComputeSpan(MinH, jiaodu);
        }

        /// <summary>
        /// 获取腰筋的直线段的长
        /// </summary>
        /// <param name="MinH">截面高</param>
        /// <param name="jiaodu">角度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int XtlZXLen(int MinH, double jiaodu, bool IsHeight)
        {
            return ComputeSpan(MinH, jiaodu, IsHeight);
        }

        /// <summary>
        /// 获取平直段长
        /// </summary>
        public int XtlPingZhiLen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MJ_0_Height_Bottom;
            }
        }
        /// <summary>
        /// 计量专用 获取弯钩长度
        /// </summary>
        /// <param name="IsMianJin">是否是腰筋</param>
        /// <param name="IsXtl">是否是需弯截面筋</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int JclBend(BeamType GarvoriaType, JB_ZJ jb, bool IsMianJin, bool IsXtl)
        {
            // Picks one formula text from four groups: waist or other bar, each split by IsXtl; in
            // the non-Xtl case a default is replaced for the two listed beam types.
            string WanGouCalcStr = "";
            if (IsMianJin)
            {
                if (IsXtl) WanGouCalcStr = MjHookBottomLength;
                else
                {
                    WanGouCalcStr = MjHookSpacing;
                    if (GarvoriaType == BeamType.大跨框梁_后张法) WanGouCalcStr = MjHookTopLength;
                    else if (GarvoriaType == BeamType.楼面框支梁) WanGouCalcStr = MjHookCount;
                }
            }
            else
            {
                if (IsXtl) WanGouCalcStr = BjHookBottomLength;
                else
                {
                    WanGouCalcStr = BjHookSpacing;
                    if (GarvoriaType == BeamType.大跨框梁_后张法) WanGouCalcStr = BjHookTopLength;
                    else if (GarvoriaType == BeamType.楼面框支梁) WanGouCalcStr = BjHookCount;
                }
            }
            // The chosen text is lowercased and evaluated with "alid" bound to the anchorage
            // length from GetLae and "dcxx" bound to the bar diameter jb.ZJ, and the result goes
            // through GeometryHelpers.RoundTo with 10 and 0.001.
            return GeometryHelpers.RoundTo(Exp.Eval(WanGouCalcStr.ToLower(), false, "alid", GetLae(GarvoriaType, jb, false, false, false), "dcxx", jb.ZJ), 10, 0.001);
        }

        /// <summary>
        /// 获取弯钩长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Bend(BeamType GarvoriaType, JB_ZJ jb, int Pai, int LaeLen, int KuaWidth, int KuaHeight, int ZhuLen, int CalcType, int GaoCha)
        {
            // Fixed to the 上部筋 bar type with IsN false; BendBottomBar reaches the same helper for
            // 下部筋 with row 0 and no height difference.
            return CalcWanGou(BeamGangJinType.上部筋, GarvoriaType, jb, Pai, LaeLen, KuaWidth, KuaHeight, ZhuLen, CalcType, GaoCha, false);
        }
        /// <summary>
        /// 获取锚固长度 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetMianJinLae(BeamType GarvoriaType, JB_ZJ jb, int KuaLen, int ZhuLen, int CalcType, bool IsN)
        {
            return CalcLae(BeamGangJinType.上部筋, jb, KuaLen, ZhuLen, GarvoriaType, CalcType, IsN, false);
        }
        /// <summary>
        /// 获取对扎长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDuiZheLa(JB_ZJ jb)
        {
            // Uses the fixed BeamType.dan with only the second flag set, so the result depends on
            // the bar grade and diameter alone.
            var la = GetLae(BeamType.dan, jb, false, true, false);
            return la;
        }

        /// <summary>
        /// 梁加掖的弯钩长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BendOverlap(JB_ZJ jb, int KuaWidth, int KuaHeight)
        {
            return CalcWanGou(BeamGangJinType.垂直加腋筋, BeamType.framework, jb, 0, 0, KuaWidth, KuaHeight, 0, 0, 0, false);
        }
        /// <summary>
        /// 获取梁腋锚固长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetLaeJiaYe(JB_ZJ jb, int KuaWidth, int KuaHeight)
        {            
            // The haunch width and height go into the span and column length slots of CalcLae, and
            // only the first element of the returned array is used.
            return CalcLae(BeamGangJinType.垂直加腋筋, jb, KuaWidth, KuaHeight, BeamType.None, 0, false, false)[0];
        }

        /// <summary>
        /// 获取Y轴钢筋每根跨的原材长
        /// </summary>
        /// <param name="zj">直径</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Tuple<int, List<BeamJieTouEnum>, int[]> GetCaiLiaoLen(int zj)
        {
            return GetYuanCaiLen(zj);
        }
        /// <summary>
        /// 是否进行接头分区
        /// </summary>
        public bool IsPartitioned
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Main_JieTouFenQu;
            }
        }
        /// <summary>
        /// 腰筋伴厚
        /// </summary>
        public int WaistBarThickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return WaistCoverThickness;
            }
        }

        /// <summary>
        /// 获取腰筋锚固长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetYaoJinLae(BeamType GarvoriaType, JB_ZJ jb, int KuaLen, int ZhuLen, BeamType bType, int CalcType, bool IsN)
        {
            return CalcLae(BeamGangJinType.左腰筋, jb, KuaLen, ZhuLen, bType, CalcType, IsN, false);
        }
        /// <summary>
        /// 获取腰筋弯钩长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BendWaistBar(BeamType GarvoriaType, JB_ZJ jb, int CalcType)
        {
            return CalcWanGou(BeamGangJinType.左腰筋, GarvoriaType, jb, 0, 0, 0, 0, 0, CalcType, 0, false);
        }
        /// <summary>
        /// 腰筋是否同长
        /// </summary>
        public bool IsYaoJinTongChang
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Main_YaoJinTongChang;
            }
        }
        /// <summary>
        /// 获取下部筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetDiJinLae(JB_ZJ jb, int KuaLen, int ZhuLen, BeamType bType, int CalcType, bool IsN)
        {
            return CalcLae(BeamGangJinType.下部筋, jb, KuaLen, ZhuLen, bType, CalcType, IsN, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BendBottomBar(BeamType GarvoriaType, JB_ZJ jb, int LaeLen, int KuaWidth, int KuaHeight, int ZhuLen, int CalcType, bool IsN)
        {

            return CalcWanGou(BeamGangJinType.下部筋, GarvoriaType, jb, 0, LaeLen, KuaWidth, KuaHeight, ZhuLen, CalcType, 0, IsN);
        }
        /// <summary>
        /// 梁下部筋是否同长
        /// </summary>
        public bool IsDiJinTongChang
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Main_DiJinTongChang;
            }
        }
        /// <summary>
        /// 计算拉筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetJmqLen(int Width, int Height, int LLen)
        {
            return GetStirrupDenseZone(Width, Height, LLen);
        }

        /// <summary>
        /// 获取核心区保护层x 为梁，y为柱子
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetRebarBendingCount(int Width, int Height)
        {
            return GetGuJinCover(Width, Height);
        }

        /// <summary>
        /// 获取箍筋单支钩的长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetGuJiDz_Len(int Height)
        {
            return GetGuJinDanZhiLen(Height);
        }
        /// <summary>
        /// 获取箍筋拉钩的长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetGuJiLaGou_Len(int Width)
        {
            return GetGuJinLaGouLen(Width);
        }
        /// <summary>
        /// 获取密列梁的比例
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GuJinMLLBili()
        {
            string[] arr = GJ_MiLeGarvoriaBiLi.Split(':');
            // A ratio text without a colon part gives 1.0; "1:2" gives 2.0 from the part after the
            // colon.
            if (arr.Length < 2) return 1.0;
            else
            {
                double aa = double.Parse(arr[1]);
                // A zero ratio is returned as 1.0, which keeps the division in MiLeGarvoriaJieMian
                // from dividing by zero.
                if (aa == 0) return 1.0;
                else return aa;
            }
        }
        /// <summary>
        /// 获取密列梁的节面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] MiLeGarvoriaJieMian(int width, int height)
        {
            int TwoLen = 0;
            // A setting without a colon is taken as the offset itself; a ratio divides the height,
            // so height 600 with "1:2" gives 300 before GeometryHelpers.RoundToTenth.
            if (!GJ_MiLeGarvoriaBiLi.Contains(':')) TwoLen = int.Parse(GJ_MiLeGarvoriaBiLi); else TwoLen = GeometryHelpers.RoundToTenth(height / GuJinMLLBili());
            // The new height is the diagonal of the offset and the original height: sqrt(300² +
            // 600²) ≈ 670.8 before rounding.
            int NewHeight = GeometryHelpers.RoundToTenth(Math.Sqrt(Math.Pow(TwoLen, 2) + Math.Pow(height, 2)));
            // The width grows by the offset on both sides, so width 300 with offset 300 returns
            // {900, new height, 300}.
            return new int[] { width + TwoLen * 2, NewHeight, TwoLen };
        }
        /// <summary>
        /// 是否进行拉筋规则配筋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsCalcLagou()
        {
            // Returns false only when the setting equals the literal 不计算; any other text,
            // including empty, turns the rule on.
            return HookStraightRebarList != "不计算";
        }

        /// <summary>
        /// 获取拉筋直径
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Getlagou_jbzj(int Height, int Width, JB_ZJ jz)
        {
            return GetHookCoverSpec(Height, Width, jz.ToString());
        }
        public bool IsMiLeGarvoria
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GJ_MiLeGarvoria;
            }
        }
        /// <summary>
        /// 内箍箍筋1，2，3 1，2（对角）
        /// </summary>
        public int NeiGuType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return InnerBoneDivision;
            }
        }
        /// <summary>
        /// 拉筋筋分
        /// </summary>
        public int GuJinZJ_ZjBj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MainStepSize;
            }
        }

        public int NeiGu_AddWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GJ_NG_WidthAdd;
            }
        }

        public int[] GuJinQuZheng
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GJ_NG_QuZhengMoShu;
            }
        }
        
        /// <summary>
        /// 梁加掖加密钩方式 5D 弯曲角度 + 平直段长
        /// </summary>
        public string OverlapRebar
        {
            // Fixed values, not read from the stored settings, unlike the neighbouring members.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "5D135+100"; }
        }
        /// <summary>
        /// 梁加掖箍筋间距
        /// </summary>
        public int JiaYeJianJu
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
        }

        /// <summary>
        /// 大截面梁箍筋间距
        /// </summary>
        public int LapJointSpacing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RebarSpacing; }
        }

        /// <summary>
        /// 梁大截面加箍
        /// </summary>
        public bool AutoDaJieJiaGu
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GJ_AutoDaJie; }
        }
        /// <summary>
        /// 计算梁加腋上部筋接头长度
        /// </summary>
        /// <param name="IsN">左/右</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetYJJieTouLen(BeamType GarvoriaType, bool IsN, JB_ZJ jz)
        {
            // Always uses the 搭接 joint type with the first flag true; IsN selects the left or
            // right end.
            return GetJointLength(BeamJieTouEnum.搭接, GarvoriaType, true, IsN, jz);
        }


        #endregion

        /// <summary>
        /// Sets the per-call context read by TopDiff, TopSide and IsCalcJCL; callers run it before
        /// the calculations that depend on these values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Prepare(int side, int diff, bool isJcl)
        {
            TopDiff = diff;
            TopSide = side;
            // The only place here that sets the flag to true, so IsCalcJCL reports whatever the
            // last Prepare call passed.
            isJclCalculated = isJcl;
        }
    }
}
