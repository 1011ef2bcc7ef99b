/*
 * Builds a panel of 27 buttons with tooltips, and holds static settings plus a wrapper that reads
 * a text entity's size, rotation and extents once. InitializeComponent creates and places every
 * control between SuspendLayout and ResumeLayout, so layout runs once at the end. The static
 * fields live as long as the loaded assembly.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CADDraw.Control
{
    public partial class DwgTool : UserControl
    {
        // The handlers these buttons were wired to are lost (no DwgTool command matches their captions), so they are left unwired.
        private System.ComponentModel.IContainer qGYlt7DTxw;
        /// <summary>
        /// Created with qGYlt7DTxw as its container, so disposing that container also disposes the
        /// tooltip.
        /// </summary>
        private ToolTip Ucto6f4PBT;
        private Button hFhlm1UGnS, cKZlDfgLu9, xXnlz1jaC5, vy0o1Id9U4, Ak3oZ6vq8K, sK3oOymXkM, v8loixVISm, wO6oAvrPxN, AlTopIL7Bu, PWto82UJDJ, RYmo3JxQ47, QOooqMQYV9, R46o5tpZI1, aOpobr4ole, alwoSxoYpr, cZ2oJacYu8, TbioI93jGb, aINowUWo4g, gKRof5hWbf, AEIolsL4ls, aRDo4wmPZO, Ls7o9tJ37V, oJfoEQ7MIJ, c42o0MXK9P, TlyorkdNtp, ub6ojRMtwT, rYCoklMbgu;

        /// <summary>
        /// Buttons sit in columns at x 3 and 86, each 78×25 pixels on a 31-pixel row pitch, with
        /// three 48-pixel buttons along the bottom at y 405. Dpi auto-scaling from 96 DPI enlarges
        /// them on higher-DPI screens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.qGYlt7DTxw = new System.ComponentModel.Container();
            this.hFhlm1UGnS = new System.Windows.Forms.Button();
            this.cKZlDfgLu9 = new System.Windows.Forms.Button();
            this.xXnlz1jaC5 = new System.Windows.Forms.Button();
            this.vy0o1Id9U4 = new System.Windows.Forms.Button();
            this.Ak3oZ6vq8K = new System.Windows.Forms.Button();
            this.sK3oOymXkM = new System.Windows.Forms.Button();
            this.v8loixVISm = new System.Windows.Forms.Button();
            this.wO6oAvrPxN = new System.Windows.Forms.Button();
            this.AlTopIL7Bu = new System.Windows.Forms.Button();
            this.PWto82UJDJ = new System.Windows.Forms.Button();
            this.RYmo3JxQ47 = new System.Windows.Forms.Button();
            this.QOooqMQYV9 = new System.Windows.Forms.Button();
            this.R46o5tpZI1 = new System.Windows.Forms.Button();
            this.aOpobr4ole = new System.Windows.Forms.Button();
            this.Ucto6f4PBT = new System.Windows.Forms.ToolTip(this.qGYlt7DTxw);
            this.alwoSxoYpr = new System.Windows.Forms.Button();
            this.cZ2oJacYu8 = new System.Windows.Forms.Button();
            this.TbioI93jGb = new System.Windows.Forms.Button();
            this.aINowUWo4g = new System.Windows.Forms.Button();
            this.gKRof5hWbf = new System.Windows.Forms.Button();
            this.AEIolsL4ls = new System.Windows.Forms.Button();
            this.aRDo4wmPZO = new System.Windows.Forms.Button();
            this.Ls7o9tJ37V = new System.Windows.Forms.Button();
            this.oJfoEQ7MIJ = new System.Windows.Forms.Button();
            this.c42o0MXK9P = new System.Windows.Forms.Button();
            this.TlyorkdNtp = new System.Windows.Forms.Button();
            this.ub6ojRMtwT = new System.Windows.Forms.Button();
            this.rYCoklMbgu = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.hFhlm1UGnS.Location = new System.Drawing.Point(3, 257);
            this.hFhlm1UGnS.Name = "fScbWCauef";
            this.hFhlm1UGnS.Size = new System.Drawing.Size(78, 25);
            this.hFhlm1UGnS.TabIndex = 81;
            this.hFhlm1UGnS.Text = "移位行名";
            this.hFhlm1UGnS.UseVisualStyleBackColor = true;
            this.cKZlDfgLu9.Location = new System.Drawing.Point(86, 195);
            this.cKZlDfgLu9.Name = "isSbKt2Off";
            this.cKZlDfgLu9.Size = new System.Drawing.Size(78, 25);
            this.cKZlDfgLu9.TabIndex = 80;
            this.cKZlDfgLu9.Text = "全体删除";
            this.Ucto6f4PBT.SetToolTip(this.cKZlDfgLu9, "全体删除");
            this.cKZlDfgLu9.UseVisualStyleBackColor = true;
            this.xXnlz1jaC5.Location = new System.Drawing.Point(86, 164);
            this.xXnlz1jaC5.Name = "wM8bEdiaXT";
            this.xXnlz1jaC5.Size = new System.Drawing.Size(78, 25);
            this.xXnlz1jaC5.TabIndex = 79;
            this.xXnlz1jaC5.Text = "共线校正";
            this.Ucto6f4PBT.SetToolTip(this.xXnlz1jaC5, "共线校正");
            this.xXnlz1jaC5.UseVisualStyleBackColor = true;
            this.vy0o1Id9U4.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.vy0o1Id9U4.Location = new System.Drawing.Point(86, 71);
            this.vy0o1Id9U4.Name = "tX2bKqZh7a";
            this.vy0o1Id9U4.Size = new System.Drawing.Size(78, 25);
            this.vy0o1Id9U4.TabIndex = 78;
            this.vy0o1Id9U4.Text = "到闭点均";
            this.Ucto6f4PBT.SetToolTip(this.vy0o1Id9U4, "到闭点均");
            this.vy0o1Id9U4.UseVisualStyleBackColor = false;
            this.Ak3oZ6vq8K.Location = new System.Drawing.Point(86, 40);
            this.Ak3oZ6vq8K.Name = "FxbbcwENok";
            this.Ak3oZ6vq8K.Size = new System.Drawing.Size(78, 25);
            this.Ak3oZ6vq8K.TabIndex = 77;
            this.Ak3oZ6vq8K.Text = "坐标定位";
            this.Ak3oZ6vq8K.UseVisualStyleBackColor = true;
            this.sK3oOymXkM.Location = new System.Drawing.Point(87, 133);
            this.sK3oOymXkM.Name = "r9SbfMMv7v";
            this.sK3oOymXkM.Size = new System.Drawing.Size(78, 25);
            this.sK3oOymXkM.TabIndex = 76;
            this.sK3oOymXkM.Text = "字串分割";
            this.sK3oOymXkM.UseVisualStyleBackColor = true;
            this.v8loixVISm.Location = new System.Drawing.Point(87, 226);
            this.v8loixVISm.Name = "wBlb1PX5AW";
            this.v8loixVISm.Size = new System.Drawing.Size(78, 25);
            this.v8loixVISm.TabIndex = 75;
            this.v8loixVISm.Text = "夹点编辑";
            this.Ucto6f4PBT.SetToolTip(this.v8loixVISm, "夹点编辑");
            this.v8loixVISm.UseVisualStyleBackColor = true;
            this.wO6oAvrPxN.BackColor = System.Drawing.Color.FromArgb(255, 192, 255);
            this.wO6oAvrPxN.Location = new System.Drawing.Point(86, 9);
            this.wO6oAvrPxN.Name = "hCcbJBnyDQ";
            this.wO6oAvrPxN.Size = new System.Drawing.Size(78, 25);
            this.wO6oAvrPxN.TabIndex = 74;
            this.wO6oAvrPxN.Text = "本色显示";
            this.wO6oAvrPxN.UseVisualStyleBackColor = false;
            this.AlTopIL7Bu.Location = new System.Drawing.Point(3, 164);
            this.AlTopIL7Bu.Name = "bx7bfTqKst";
            this.AlTopIL7Bu.Size = new System.Drawing.Size(78, 25);
            this.AlTopIL7Bu.TabIndex = 73;
            this.AlTopIL7Bu.Text = "连线转弧";
            this.Ucto6f4PBT.SetToolTip(this.AlTopIL7Bu, "连线转弧");
            this.AlTopIL7Bu.UseVisualStyleBackColor = true;
            this.PWto82UJDJ.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.PWto82UJDJ.Location = new System.Drawing.Point(3, 71);
            this.PWto82UJDJ.Name = "bpSbZIoVyY";
            this.PWto82UJDJ.Size = new System.Drawing.Size(78, 25);
            this.PWto82UJDJ.TabIndex = 72;
            this.PWto82UJDJ.Text = "到开点均";
            this.Ucto6f4PBT.SetToolTip(this.PWto82UJDJ, "到开点均");
            this.PWto82UJDJ.UseVisualStyleBackColor = false;
            this.RYmo3JxQ47.Location = new System.Drawing.Point(3, 40);
            this.RYmo3JxQ47.Name = "sHabXHNWCa";
            this.RYmo3JxQ47.Size = new System.Drawing.Size(78, 25);
            this.RYmo3JxQ47.TabIndex = 71;
            this.RYmo3JxQ47.Text = "增量定位";
            this.Ucto6f4PBT.SetToolTip(this.RYmo3JxQ47, "增量定位");
            this.RYmo3JxQ47.UseVisualStyleBackColor = true;
            this.QOooqMQYV9.BackColor = System.Drawing.Color.FromArgb(255, 192, 255);
            this.QOooqMQYV9.Location = new System.Drawing.Point(3, 9);
            this.QOooqMQYV9.Name = "gTpbH4XZUp";
            this.QOooqMQYV9.Size = new System.Drawing.Size(78, 25);
            this.QOooqMQYV9.TabIndex = 70;
            this.QOooqMQYV9.Text = "特色显示";
            this.Ucto6f4PBT.SetToolTip(this.QOooqMQYV9, "特色显示");
            this.QOooqMQYV9.UseVisualStyleBackColor = false;
            this.R46o5tpZI1.Location = new System.Drawing.Point(3, 133);
            this.R46o5tpZI1.Name = "jO5bIsPNYL";
            this.R46o5tpZI1.Size = new System.Drawing.Size(78, 25);
            this.R46o5tpZI1.TabIndex = 69;
            this.R46o5tpZI1.Text = "关高程点";
            this.Ucto6f4PBT.SetToolTip(this.R46o5tpZI1, "关高程点");
            this.R46o5tpZI1.UseVisualStyleBackColor = true;
            this.aOpobr4ole.Location = new System.Drawing.Point(86, 102);
            this.aOpobr4ole.Name = "gQnbmxHyto";
            this.aOpobr4ole.Size = new System.Drawing.Size(78, 25);
            this.aOpobr4ole.TabIndex = 68;
            this.aOpobr4ole.Text = "实地长宽";
            this.Ucto6f4PBT.SetToolTip(this.aOpobr4ole, "工具箱另加了此窗口所有数值自动换点面积周长软件界面最小化到工具栏快捷键p");
            this.aOpobr4ole.UseVisualStyleBackColor = true;
            this.alwoSxoYpr.Location = new System.Drawing.Point(86, 257);
            this.alwoSxoYpr.Name = "VT5bxykoTh";
            this.alwoSxoYpr.Size = new System.Drawing.Size(78, 25);
            this.alwoSxoYpr.TabIndex = 82;
            this.alwoSxoYpr.Text = "图纸倾斜";
            this.Ucto6f4PBT.SetToolTip(this.alwoSxoYpr, "图纸倾斜");
            this.alwoSxoYpr.UseVisualStyleBackColor = true;
            this.cZ2oJacYu8.Location = new System.Drawing.Point(3, 195);
            this.cZ2oJacYu8.Name = "bz5bvFU65S";
            this.cZ2oJacYu8.Size = new System.Drawing.Size(78, 25);
            this.cZ2oJacYu8.TabIndex = 83;
            this.cZ2oJacYu8.Text = "集成面板";
            this.Ucto6f4PBT.SetToolTip(this.cZ2oJacYu8, "集成面板");
            this.cZ2oJacYu8.UseVisualStyleBackColor = true;
            this.TbioI93jGb.Location = new System.Drawing.Point(3, 102);
            this.TbioI93jGb.Name = "ASXb5prVe9";
            this.TbioI93jGb.Size = new System.Drawing.Size(78, 25);
            this.TbioI93jGb.TabIndex = 89;
            this.TbioI93jGb.Text = "集多多段";
            this.Ucto6f4PBT.SetToolTip(this.TbioI93jGb, "集多多段");
            this.TbioI93jGb.UseVisualStyleBackColor = true;
            this.aINowUWo4g.Location = new System.Drawing.Point(86, 288);
            this.aINowUWo4g.Name = "NtjbcqgGpb";
            this.aINowUWo4g.Size = new System.Drawing.Size(78, 25);
            this.aINowUWo4g.TabIndex = 90;
            this.aINowUWo4g.Text = "比例校正";
            this.Ucto6f4PBT.SetToolTip(this.aINowUWo4g, "比例校正");
            this.aINowUWo4g.UseVisualStyleBackColor = true;
            this.gKRof5hWbf.Location = new System.Drawing.Point(86, 319);
            this.gKRof5hWbf.Name = "XLCbPsqVS2";
            this.gKRof5hWbf.Size = new System.Drawing.Size(78, 25);
            this.gKRof5hWbf.TabIndex = 92;
            this.gKRof5hWbf.Text = "插点校正";
            this.Ucto6f4PBT.SetToolTip(this.gKRof5hWbf, "插点校正");
            this.gKRof5hWbf.UseVisualStyleBackColor = true;
            this.AEIolsL4ls.Location = new System.Drawing.Point(85, 350);
            this.AEIolsL4ls.Name = "iQsbdQkKGX";
            this.AEIolsL4ls.Size = new System.Drawing.Size(78, 25);
            this.AEIolsL4ls.TabIndex = 94;
            this.AEIolsL4ls.Text = "点分布图";
            this.Ucto6f4PBT.SetToolTip(this.AEIolsL4ls, "点分布图");
            this.AEIolsL4ls.UseVisualStyleBackColor = true;
            this.aRDo4wmPZO.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.aRDo4wmPZO.Location = new System.Drawing.Point(58, 405);
            this.aRDo4wmPZO.Name = "TI5bLiC0HY";
            this.aRDo4wmPZO.Size = new System.Drawing.Size(48, 25);
            this.aRDo4wmPZO.TabIndex = 86;
            this.aRDo4wmPZO.Text = "TINLIN";
            this.aRDo4wmPZO.UseVisualStyleBackColor = false;
            this.Ls7o9tJ37V.Location = new System.Drawing.Point(111, 405);
            this.Ls7o9tJ37V.Name = "b1bbUCOgnQ";
            this.Ls7o9tJ37V.Size = new System.Drawing.Size(48, 25);
            this.Ls7o9tJ37V.TabIndex = 85;
            this.Ls7o9tJ37V.Text = "插点";
            this.Ls7o9tJ37V.UseVisualStyleBackColor = true;
            this.oJfoEQ7MIJ.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.oJfoEQ7MIJ.Location = new System.Drawing.Point(4, 405);
            this.oJfoEQ7MIJ.Name = "GCIbvyhtqI";
            this.oJfoEQ7MIJ.Size = new System.Drawing.Size(48, 25);
            this.oJfoEQ7MIJ.TabIndex = 84;
            this.oJfoEQ7MIJ.Text = "MANTIN";
            this.oJfoEQ7MIJ.UseVisualStyleBackColor = false;
            this.c42o0MXK9P.Location = new System.Drawing.Point(3, 226);
            this.c42o0MXK9P.Name = "s43bDsfMSr";
            this.c42o0MXK9P.Size = new System.Drawing.Size(78, 25);
            this.c42o0MXK9P.TabIndex = 87;
            this.c42o0MXK9P.Text = "附合导线";
            this.c42o0MXK9P.UseVisualStyleBackColor = true;
            this.TlyorkdNtp.Location = new System.Drawing.Point(3, 350);
            this.TlyorkdNtp.Name = "XJGboNGMF7";
            this.TlyorkdNtp.Size = new System.Drawing.Size(78, 25);
            this.TlyorkdNtp.TabIndex = 88;
            this.TlyorkdNtp.Text = "实点生成";
            this.TlyorkdNtp.UseVisualStyleBackColor = true;
            this.ub6ojRMtwT.Location = new System.Drawing.Point(3, 288);
            this.ub6ojRMtwT.Name = "H7kb3pPqE7";
            this.ub6ojRMtwT.Size = new System.Drawing.Size(78, 25);
            this.ub6ojRMtwT.TabIndex = 91;
            this.ub6ojRMtwT.Text = "求交求差";
            this.ub6ojRMtwT.UseVisualStyleBackColor = true;
            this.rYCoklMbgu.Location = new System.Drawing.Point(3, 319);
            this.rYCoklMbgu.Name = "eTHb41Akrb";
            this.rYCoklMbgu.Size = new System.Drawing.Size(78, 25);
            this.rYCoklMbgu.TabIndex = 93;
            this.rYCoklMbgu.Text = "节点添加";
            this.rYCoklMbgu.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.AEIolsL4ls);
            this.Controls.Add(this.rYCoklMbgu);
            this.Controls.Add(this.gKRof5hWbf);
            this.Controls.Add(this.ub6ojRMtwT);
            this.Controls.Add(this.aINowUWo4g);
            this.Controls.Add(this.TbioI93jGb);
            this.Controls.Add(this.TlyorkdNtp);
            this.Controls.Add(this.c42o0MXK9P);
            this.Controls.Add(this.aRDo4wmPZO);
            this.Controls.Add(this.Ls7o9tJ37V);
            this.Controls.Add(this.oJfoEQ7MIJ);
            this.Controls.Add(this.cZ2oJacYu8);
            this.Controls.Add(this.alwoSxoYpr);
            this.Controls.Add(this.hFhlm1UGnS);
            this.Controls.Add(this.cKZlDfgLu9);
            this.Controls.Add(this.xXnlz1jaC5);
            this.Controls.Add(this.vy0o1Id9U4);
            this.Controls.Add(this.Ak3oZ6vq8K);
            this.Controls.Add(this.sK3oOymXkM);
            this.Controls.Add(this.v8loixVISm);
            this.Controls.Add(this.wO6oAvrPxN);
            this.Controls.Add(this.AlTopIL7Bu);
            this.Controls.Add(this.PWto82UJDJ);
            this.Controls.Add(this.RYmo3JxQ47);
            this.Controls.Add(this.QOooqMQYV9);
            this.Controls.Add(this.R46o5tpZI1);
            this.Controls.Add(this.aOpobr4ole);
            this.Name = "DwgTool";
            this.Size = new System.Drawing.Size(230, 434);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shared static settings, visible to every panel instance.
        /// </summary>
        public static int dfs = 3;

        public static double DefaultRatio = 2.0;

        public static Dictionary<string, List<string[]>> CodeMap = new Dictionary<string, List<string[]>>();

        public static string Key_str = "";

        public static List<string> QingLayer = new List<string>();

        public static List<string> ZhuLayer = new List<string>();

        public static string Option = "";

        public static int option_join = 0;

        public static int option_area = 0;
        /// <summary>
        /// Wraps a DBText with measures copied once in the constructor, so later edits to the
        /// entity do not show in these fields.
        /// </summary>
        public class Text_Join
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Text_Join(DBText e)
            {
                this.Text = e;
                this.Height = e.Height;
                this.Rotation = e.Rotation;
                // Rotation is wrapped into a range near (-0.1, 2π-0.1]: angles above 2π-0.1 lose a
                // full turn, so 6.25 becomes about -0.033. Labels within 0.1 rad of zero then
                // compare as close angles instead of nearly 2π apart.
                if (this.Rotation > 6.183185307179587)
                {
                    this.Rotation -= 6.283185307179586;
                }
                // Bounds come from GeometricExtents, so the label must have displayable extents
                // when wrapped.
                this.MinPoint = Text.GeometricExtents.MinPoint;
                this.MaxPoint = Text.GeometricExtents.MaxPoint;
                // Center is the midpoint of the extents, taken to the plane through
                // Tools.ToPlanPoint.
                this.Center = Tools.ToPlanPoint(Tools.MidPoint(this.MinPoint, this.MaxPoint));
                // DiagonalLength is the bounds' diagonal, e.g. extents (0,0)-(3,4) give 5.
                this.DiagonalLength = (this.MinPoint - this.MaxPoint).Length;
            }
            internal DBText Text;

            internal Point3d MinPoint;

            internal Point3d MaxPoint;

            internal Point2d Center;

            internal double DiagonalLength;

            internal double Height;

            internal double Rotation;

            /// <summary>
            /// IsJoined starts false for every wrapped label.
            /// </summary>
            internal bool IsJoined;
        }
    }

}
