/*
 * Runs as the AutoCAD plug-in's entry point. When the assembly loads, Initialize prepares the
 * working document's layers and registrations, and it repeats that preparation each time a
 * document is activated. It then starts each overrule once per session through the static fields,
 * and it adds the ribbon tabs last. Terminate hands clean-up to Tools.OnUnload.
 */
using Autodesk.AutoCAD.Runtime;
using CADDraw.Tool;
using Autodesk.AutoCAD.DatabaseServices;
using CADDraw.DrawRule;
using CADDraw.Attributes;
using CADDraw.MoBan;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace CADDraw
{
    /// <summary>
    /// AutoCAD calls Initialize when the assembly is loaded and Terminate when it is unloaded,
    /// because the class implements IExtensionApplication.
    /// </summary>
    public class AutoDraw : IExtensionApplication
    {
        #region 规则

        /// <summary>
        /// The overrule fields are static and checked for null in Initialize, so each overrule is
        /// created and started at most once, even if Initialize runs again.
        /// </summary>
        public static DrawRuleLine lineOverrule = null;
        #region gripRule
        private static DrawRuleGrip gripOverrule = null;
        #endregion
        private static DrawRulePolyline polylineverrule = null;
        private static ExplodeOverRule OverruleExplode = null;
        private static DrawRuleText TextOverrule = null;
        private static BlockRefOverRule DBRefrule = null;
        private static DrawRuleSolid3D solid3drule = null;
        /// <summary>
        /// Regist creates a layer for every LayerName field, each with colour 0. The FaBan layer
        /// from DefaultFaBanLayer is not among them.
        /// </summary>
        public static string LayerName = "AI_板材";//一般图元
        public static string LayerName_FB_X = "AI_分布筋_X";
        public static string LayerName_FB_Y = "AI_分布筋_Y";
        public static string LayerName_JK_X = "AI_加劲筋_X";
        public static string LayerName_JK_Y = "AI_加劲筋_Y";
        public static string LayerName_FB_XW = "AI_分布筋_X_虚显";
        public static string LayerName_FB_YW = "AI_分布筋_Y_虚显";
        public static string LayerName_CT = "AI_窗" +
            "体";
        public static string LayerName_QiangSPJ = "AI_墙身拉筋";//墙身拉筋
        public static string LayerName_QiangLJ = "AI_墙梁箍筋";//墙梁箍筋
        public static string LayerName_DiJin = "AI_底筋";
        public static string LayerName_JiaYeJin = "AI_加腋筋";
        /// <summary>
        /// The field takes LayerMoBan.DefaultBanBorder once, when the class's static fields
        /// initialize. A later change to that source does not reach this field.
        /// </summary>
        public static string LayerName_BanBorder = LayerMoBan.DefaultBanBorder;

        public static string LayerName_GaiJin = "AI_盖筋";
        public static string LayerName_FenBuJin = "AI_分布筋";
        public static string LayerName_WenDuJin = "AI_温度筋";
        /// <summary>Layer of the raft plate (筏板) that FaBan_Line makes sure of, named as the others (AI_ + what it holds), no colour of its own.</summary>
        public static (string Name, short ColorIndex) DefaultFaBanLayer() => ("AI_筏板", 0);
        /// <summary>
        /// AppName is passed to every StartOverRule call and to ShapeBase.Register. FaBanAppName is
        /// only registered, in Regist.
        /// </summary>
        public static string AppName = "AI_AutoCAD应用";//某些元素注册用的
        public static string FaBanAppName = "AI_AutoCAD发板元素";//发板成功生成的元素注册ID
        public static string LayerName_GuJin = "AI_剖切标高";
        public static string LayerName_3d = "AI_3d图形元素";
        public static bool BoBaoYY = false;
        /// <summary>The plug-in's version, shown by the 信息 button.</summary>
        public static string AppVersion => typeof(AutoDraw).Assembly.GetName().Version.ToString();
        #endregion
        public void Initialize()
        {
            // The handler reruns Regist on every activation, so a document that is opened or
            // switched to gets the layers, registrations and cleared lists too.
            CoreApp.DocumentManager.DocumentActivated += (a, b) =>
            {
                Regist();
            };
            // This call covers the document that is already active at load, which the activation
            // handler does not reach.
            Regist();//每次CAD启动时执行
            // The if guards only the locked block. With no working document, registration is
            // skipped here, and overrules and the ribbon are still set up.
            if (Tools.WorkingDocument != null)
            using (Tools.WorkingDocument.LockDocument())
            using (var lk = Tools.WorkingTransaction())
            {
                CADDraw.Shape.ShapeBase.Register(AppName);
                lk.Commit();
            }
            //类型放着，实例化规则
            if (lineOverrule == null)
            {
                lineOverrule = new DrawRuleLine();
                Tools.StartOverRule(typeof(Line), lineOverrule, AppName);
            }
            if (gripOverrule == null)
            {
                // One grip overrule instance is attached to four entity types. Line and Polyline
                // also get their own overrules, so several overrules apply to the same class.
                gripOverrule = new DrawRuleGrip();
                Tools.StartOverRule(typeof(Line), gripOverrule, AppName);
                Tools.StartOverRule(typeof(Polyline), gripOverrule, AppName);
                Tools.StartOverRule(typeof(BlockReference), gripOverrule, AppName);
                Tools.StartOverRule(typeof(Solid3d), gripOverrule, AppName);
            }
            if (polylineverrule == null)
            {
                polylineverrule = new DrawRulePolyline();
                Tools.StartOverRule(typeof(Polyline), polylineverrule, AppName);
            }
            if (OverruleExplode == null)
            {
                OverruleExplode = new ExplodeOverRule();
                Tools.StartOverRule(typeof(Line), OverruleExplode, AppName);
                Tools.StartOverRule(typeof(Polyline), OverruleExplode, AppName);
                Tools.StartOverRule(typeof(DBText), OverruleExplode, AppName);
            }
            if (TextOverrule == null)
            {
                TextOverrule = new DrawRuleText();
                Tools.StartOverRule(typeof(DBText), TextOverrule, AppName);
            }
            if (DBRefrule == null)
            {
                DBRefrule = new BlockRefOverRule();
                Tools.StartOverRule(typeof(BlockReference), DBRefrule, AppName);
            }
            if (solid3drule == null)
            {
                solid3drule = new DrawRuleSolid3D();
                Tools.StartOverRule(typeof(Solid3d), solid3drule, AppName);
            }
            // AddRibbon comes after all overrules are started, so the ribbon commands find them
            // already running.
            Tools.AddModuleFinishHandle();
            AddRibbon();
        }
        /// <summary>
        /// cad启动时执行
        /// </summary>
        void Regist()
        {
            // With no working document, for example when no drawing is open, nothing is created or
            // cleared.
            if (Tools.WorkingDocument != null)
            {
                // The document is locked because this also runs from the DocumentActivated event,
                // outside any command, and changes to the database need that lock.
                using (Tools.WorkingDocument.LockDocument())
                using (var lk = Tools.WorkingTransaction())
                {
                    LayerTools.CreateLayer(LayerName, 0);
                    LayerTools.CreateLayer(LayerName_FB_X, 0);
                    LayerTools.CreateLayer(LayerName_FB_Y, 0);
                    LayerTools.CreateLayer(LayerName_JK_X, 0);
                    LayerTools.CreateLayer(LayerName_JK_Y, 0);
                    LayerTools.CreateLayer(LayerName_FB_XW, 0);
                    LayerTools.CreateLayer(LayerName_FB_YW, 0);
                    LayerTools.CreateLayer(LayerName_CT, 0);
                    LayerTools.CreateLayer(LayerName_QiangSPJ, 0);
                    LayerTools.CreateLayer(LayerName_QiangLJ, 0);
                    LayerTools.CreateLayer(LayerName_DiJin, 0);
                    LayerTools.CreateLayer(LayerName_JiaYeJin, 0);
                    LayerTools.CreateLayer(LayerName_GaiJin, 0);
                    LayerTools.CreateLayer(LayerName_FenBuJin, 0);
                    LayerTools.CreateLayer(LayerName_BanBorder, 0);
                    LayerTools.CreateLayer(LayerName_WenDuJin, 0);
                    LayerTools.CreateLayer(LayerName_GuJin, 0);
                    LayerTools.CreateLayer(LayerName_3d, 0);


                    CADDraw.Shape.ShapeBase.Register(AppName);
                    CADDraw.Shape.ShapeBase.Register(FaBanAppName);
                    // These static lists are emptied on every call, so any names they held before
                    // the activation are dropped.
                    Control.Ban.layerNames.Clear();
                    Control.Ban.DJlayerNames.Clear();
                    Control.DwgTool.QingLayer.Clear();
                    Control.DwgTool.ZhuLayer.Clear();
                    lk.Commit();
                }
            }
        }
        /// <summary>
        /// Stopping the overrules leaves the static fields set. Initialize's null checks therefore
        /// will not start them again.
        /// </summary>
        [CommandMethod("EndOverRule")]
        public void EndOverRule()
        {
            Tools.EndOverRule();
        }

        public void Terminate()
        {
            Tools.OnUnload();
        }

        /// <summary>
        /// AddRibbon is also a command, so it can be run again by hand, and each run calls AddTab
        /// again.
        /// </summary>
        [CommandMethod("AddRibbon")]
        public void AddRibbon()
        {
            var ribbon = RibbonTool.GetRibbon();
            // The 数字BIM tab is added only when MuBan.Current.ShowEJTool equals Bool.是. Its two
            // buttons take their labels and command names from EStr.
            if (MuBan.Current.ShowEJTool == Bool.是)
            {
                var AiTab = ribbon.AddTab("数字BIM");
                AiTab.JhSysButtonLargeShowStyle(0, EStr.板件策划规则, EStr.板件策划规则_Command);
                AiTab.JhSysButtonLargeShowStyle(1, EStr.墙梁策划规则, EStr.墙梁策划规则_Command);
                AiTab.SetIndex(ribbon.Count + 1);
            }
            // The MB设计 tab depends on a separate switch, EMenu.Current.ShowMBSH. Its command names
            // BeamSummary and CheckPointPipeise are written as plain strings.
            if (EMenu.Current.ShowMBSH == isDel.是)
            {
                var AiTab = ribbon.AddTab("MB设计");
                AiTab.JhSysButtonLargeShowStyle(0, "模型汇总表", "BeamSummary");
                AiTab.JhSysButtonLargeShowStyle(1, "3D模型排查", "CheckPointPipeise");
                AiTab.SetIndex(ribbon.Count + 1);
            }
        }
    }

}
