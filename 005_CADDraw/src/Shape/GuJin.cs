/*
 * Models a stirrup run along a straight line and keeps its settings in the XData of a plain
 * AutoCAD Line, so it can be saved and rebuilt. The first constructor adds such a line to the
 * working database. The second reads one back and runs 计算 to get the stirrup count and layout.
 * Draw renders the centre line, stirrup ticks and labels either live through WorldDraw or as
 * entities in a DBObjectCollection. GetEngineeringQuantity turns Data into quantity-table rows and
 * uses FP for parts whose spec begins with L or Z.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Attributes;
using CADDraw.Tool;
using Polyline = Autodesk.AutoCAD.DatabaseServices.Polyline;

namespace CADDraw.Shape
{

    /// <summary>
    /// 箍筋
    /// </summary>
    public partial class GuJin : ShapeBase
    {
        /// <summary>
        /// 箍筋基础线
        /// </summary>
        Line jiChuXian = null;

        /// <summary>
        /// 钢筋起点
        /// </summary>
        internal Point3d pt_intStart;
        /// <summary>
        /// 钢筋终点
        /// </summary>
        internal Point3d pt_intEnd;
        /// <summary>
        /// 箍筋规格
        /// </summary>
        GangJinS gang中;
        /// <summary>
        /// 加密区长度
        /// </summary>
        double _qbjQbj;
        /// <summary>
        /// 每端加密区箍筋个数
        /// </summary>
        int qb_bzJm;
        /// <summary>
        /// 中部按第二间距布置的箍筋个数
        /// </summary>
        int zzGs2 = 0;
        /// <summary>
        /// 钢筋总数
        /// </summary>
        public int SL;
        /// <summary>
        /// 编号
        /// </summary>
        public string BH;
        /// <summary>
        /// 配筋
        /// </summary>
        public string PJ;
        /// <summary>
        /// 截面
        /// </summary>
        public string JieM;
        /// <summary>
        /// 加密区
        /// </summary>
        public string JMQ;
        /// <summary>
        /// 数据
        /// </summary>
        public string Data;
        /// <summary>
        /// 起步距
        /// </summary>
        public int QBJ = 50;//起步距
        /// <summary>
        /// 字高
        /// </summary>
        public string ZG;

        public int bh_int = 0;
        /// <summary>
        /// 长度
        /// </summary>
        public double len = 0;
        /// <summary>
        /// Multiplier appended as "*count" to the quantity text of every row that
        /// GetEngineeringQuantity and FP produce, once it is above 1.
        /// </summary>
        public int count = 1;

        /// <summary>
        /// Builds a new stirrup from two points and its text settings and adds the XData line to
        /// the GuJin layer at once. 计算 is not called here, so SL, qb_bzJm and zzGs2 stay 0 and len
        /// stays 0 on this instance.
        /// </summary>
        public GuJin(Point3d spt, Point3d ept, string bh, string pj, string jiem, string jmq, string data)
        {
            BH = "";
            PJ = "";
            JieM = "";
            JMQ = "";
            Data = "";
            jiChuXian = null;
            pt_intStart = spt;
            pt_intEnd = ept;
            BH = bh;
            PJ = pj;
            JieM = jiem;
            JMQ = jmq;
            Data = data;
            // The start distance comes from the current menu setting as adjusted by Tools.QiBuJu
            // for this spec. It is stored in the XData so a rebuilt stirrup keeps it.
            QBJ = Tools.QiBuJu(EMenu.Current.QBJ, pj);
            ZG = EMenu.Current.ZG.ZG;
            gang中 = new GangJinS(PJ);

            // AddXData calls SaveXData, so ShapeType and Version are set before the line is
            // committed.
            using (Transaction trans = Tools.WorkingTransaction())
            {
                Tools.AddEntity(trans, AddXData(), AutoDraw.LayerName_GuJin);
                trans.Commit();
            }

        }
        /// <summary>
        /// 由图中的线及其扩展数据还原箍筋
        /// </summary>
        /// <param name="line">原始线</param>
        public GuJin(Line line, TypedValue[] xData)
        {
            BH = "";
            PJ = "";
            JieM = "";
            JMQ = "";
            Data = "";
            try
            {
                jiChuXian = line;
                len = line.Length;
                pt_intStart = line.StartPoint;
                pt_intEnd = line.EndPoint;

                // The indices follow the order that SaveXData writes: 0 is the app name, 1 the
                // shape type, and 2 to 9 are read here. A shorter or reordered buffer throws, and
                // the catch only prints the message, leaving later fields at their defaults.
                Version = (short)xData[2].Value;
                BH = (string)xData[3].Value;
                PJ = (string)xData[4].Value;
                JieM = (string)xData[5].Value;
                JMQ = (string)xData[6].Value;
                Data = (string)xData[7].Value;
                QBJ = (int)xData[8].Value;
                ZG = (string)xData[9].Value;

                gang中 = new GangJinS(PJ);

                // Only rebuilt stirrups get a layout. Draw and GetEngineeringQuantity depend on
                // the SL, qb_bzJm and zzGs2 values set here.
                计算(gang中);
            }
            catch (Exception ex)
            {

                Tools.WorkingEditor.WriteMessage(ex.Message);
            }


        }

        /// <summary>
        /// Computes SL, and for a spec with a second spacing also the densified-zone length, the
        /// stirrups per end and the middle count. It writes these fields and returns SL, which is
        /// why GetEngineeringQuantity saves and restores them around a call.
        /// </summary>
        int 计算(GangJinS gang中)
        {
            double zgLen;
            Vector3d v = pt_intStart - pt_intEnd;
            // Clear length between the two start distances, rounded by Tools.ceiling. For a 3100
            // line with QBJ 50 this is 3000.
            zgLen = Tools.ceiling(v.Length - QBJ * 2, 0);
            //计算长度
            SL = (int)(zgLen / gang中.jj1 + 2.001 - EMenu.Current.Gssr);
            if (gang中.jj2 > 0)
            {
                int lenGjLen;
                // A JMQ of digits only is the densified-zone length itself. Otherwise it is
                // evaluated as an expression, but only when JieM passes the length and pattern
                // test. If neither case applies, _qbjQbj keeps its previous value.
                if (Regex.IsMatch(JMQ, @"^\d+$"))
                {
                    _qbjQbj = int.Parse(JMQ);
                }
                else if (JieM.Length > 4
                    && Regex.IsMatch(JieM, @"^\D+[^=]"))
                {
                    string ss = Regex.Match(JieM, @"@\d+").Value;
                    string jmq = JMQ;
                    if (jmq.Contains("-")
                        && !jmq.Contains("*"))
                    {
                        // The "@spacing" taken from JieM is inserted after each "-" unless JMQ
                        // already has a "*". This is done on a copy, so the stored text is kept.
                        jmq = jmq.Replace("-", "-" + ss);
                    }

                    // Each uppercase letter-dash-letter group is replaced by the spacing digits
                    // taken from JieM. Tools.CalcByJs then evaluates the result as an arithmetic
                    // expression.
                    _qbjQbj = Tools.CalcByJs(Regex.Replace(jmq, @"([A-Z]-[A-Z])", ss.TrimStart('@')));
                }
                // Stirrups in one densified zone, counted like SL. Example: zone 800, QBJ 50, jj1
                // 100, Gssr 0 gives (int)(7.5 + 2.001) = 9.
                qb_bzJm = (int)((_qbjQbj - QBJ) / gang中.jj1 + 2.001 - EMenu.Current.Gssr);
                // Length left for the middle after both zones. Each zone spans (qb_bzJm - 1)
                // spaces of jj1, so 3000 - 8*100*2 = 1400.
                lenGjLen = (int)zgLen - (qb_bzJm - 1) * gang中.jj1 * 2;

                // The middle must hold about two second spacings. Otherwise the single-spacing SL
                // stands and qb_bzJm is cleared.
                if (lenGjLen >= gang中.jj2 * (2.001 - EMenu.Current.Gssr))
                {
                    // With jj2 200 and Gssr 0, zzGs2 = 1400/200 = 7, and SL becomes 9*2 + 7 = 25.
                    zzGs2 = (int)(lenGjLen / gang中.jj2 + EMenu.Current.Gssr);
                    SL = qb_bzJm * 2 + zzGs2;
                }
                else
                {
                    // zzGs2 is not reset here, so Draw's choice of layout still depends on its
                    // earlier value.
                    qb_bzJm = 0;
                }
            }

            return SL;
        }
        /// <summary>
        /// 配置XData文本
        /// </summary>
        public void SaveXData(List<TypedValue> bs)
        {
            try
            {
                // ShapeType 18 and Version 1 are forced on every save, so a Version read from
                // older XData is overwritten the next time it is saved.
                ShapeType = 18;
                Version = 1;
                // The order of the values must match the indices that the restoring constructor
                // reads.
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, ShapeType));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, Version));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, BH));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, PJ));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, JieM));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, JMQ));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, Data));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, QBJ));
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, ZG));
            }
            catch (Exception ex)
            {
                Tools.WorkingEditor.WriteMessage(ex.Message);
            }

        }

        /// <summary>
        /// 生成带扩展数据的箍筋原始线
        /// </summary>
        public Line AddXData()
        {
            // A rebuilt stirrup reuses its original line, so its existing XData is replaced rather
            // than a second line being created.
            Line line = jiChuXian;
            if (line == null)
            {
                line = new Line(pt_intStart, pt_intEnd);
            }
            List<TypedValue> bs = new List<TypedValue>();
            SaveXData(bs);
            ResultBuffer rb = new ResultBuffer(bs.ToArray());
            line.XData = rb;
            return line;
        }
        /// <summary>
        /// 判斷兩個箍筋是否相同
        /// </summary>
        /// <param name="gj"></param>
        /// <returns></returns>
        internal bool IsSame(GuJin gj)
        {
            // Lengths may differ by up to 50 drawing units. BH, QBJ and ZG are not compared, so
            // differently numbered stirrups can still match.
            if (Math.Abs(len - gj.len) > 50 || Data != gj.Data)
            {
                return false;
            }
            if (PJ != gj.PJ
                || JieM != gj.JieM
                || JMQ != gj.JMQ)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 在AutoCAD中顯示這個對象
        /// </summary>
        /// <param name="wd"></param>
        /// <returns></returns>
        public override bool WorldDraw(WorldDraw wd)
        {
            return Draw(wd);
        }
        /// <summary>
        /// 顯示在 AutoCAD 中
        /// </summary>
        /// <param name="container"></param>
        internal void DrawAutoCAD(DBObjectCollection container)
        {
            Draw(null, container);
        }

        /// <summary>
        /// 顯示在 AutoCAD 中。如果 WorldDraw 参数不等于 Null ，该构件正被 AutoCAD 在屏幕上显示；如果 WorldDraw 参数等于 Null ，该操作将在一个临时集合中产生一个图形
        /// </summary>
        /// <param name="wd">用于指示正在屏幕上绘制构件</param>
        /// <param name="container">用于产生不在屏幕上显示的临时集合</param>
        bool Draw(WorldDraw wd, DBObjectCollection container = null)
        {
            // vNom is the unit direction from start to end. vNom2 is that direction turned 90°
            // about Z and gives the direction of each tick across the line.
            Vector3d v = pt_intEnd - pt_intStart;
            Vector3d vNom = v.GetNormal();
            Vector3d vNom2 = vNom.RotateBy(Math.PI / 2, Vector3d.ZAxis);
            // The first and last stirrups sit QBJ inside each end. Every tick is 160 long, centred
            // on the line.
            Point3d p1d = pt_intStart + vNom * QBJ;
            Point3d p2d = pt_intEnd - vNom * QBJ;
            //梁中线
            if (container == null)
            {
                wd.Geometry.WorldLine(pt_intStart, pt_intEnd);
                wd.Geometry.WorldLine(p1d + vNom2 * 80, p1d - vNom2 * 80);
                wd.Geometry.WorldLine(p2d + vNom2 * 80, p2d - vNom2 * 80);
            }
            else
            {
                exPoly(container, pt_intStart, pt_intEnd);
                exPoly(container, p1d + vNom2 * 80, p1d - vNom2 * 80);
                exPoly(container, p2d + vNom2 * 80, p2d - vNom2 * 80);
            }
            //均匀布置的箍筋
            if (zzGs2 == 0 && SL > 2)
            {
                // Even layout: SL counts both end ticks, so SL - 2 more ticks follow p1d at steps
                // of jj1.
                for (int i = 0; i < SL - 2; i++)
                {
                    p1d += vNom * gang中.jj1;
                    if (container == null)
                    {
                        wd.Geometry.WorldLine(p1d + vNom2 * 80, p1d - vNom2 * 80);
                    }
                    else
                    {
                        exPoly(container, p1d + vNom2 * 80, p1d - vNom2 * 80);
                    }
                }
            }
            else if (zzGs2 > 0)
            {
                //两端加密区的箍筋
                for (int i = 1; i < qb_bzJm; i++)
                {
                    // The loop starts at 1 because the end ticks were already drawn, giving
                    // qb_bzJm ticks per zone in total. Both cursors move inward, which leaves p1d
                    // at the inner edge of the start zone.
                    p1d += vNom * gang中.jj1;
                    p2d -= vNom * gang中.jj1;
                    if (container == null)
                    {
                        wd.Geometry.WorldLine(p1d + vNom2 * 80, p1d - vNom2 * 80);
                        wd.Geometry.WorldLine(p2d + vNom2 * 80, p2d - vNom2 * 80);
                    }
                    else
                    {
                        exPoly(container, p1d + vNom2 * 80, p1d - vNom2 * 80);
                        exPoly(container, p2d + vNom2 * 80, p2d - vNom2 * 80);
                    }
                }
                //中部非加密区的箍筋
                for (int i = 0; i < zzGs2; i++)
                {
                    // Middle ticks continue from where the start zone ended, stepping by the
                    // second spacing.
                    p1d += vNom * gang中.jj2;
                    if (container == null)
                    {
                        wd.Geometry.WorldLine(p1d + vNom2 * 80, p1d - vNom2 * 80);
                    }
                    else
                    {
                        exPoly(container, p1d + vNom2 * 80, p1d - vNom2 * 80);
                    }
                }
            }
            // tsArr holds the styles for BH, PJ and Data at indices 0, 1 and 2. A label is skipped
            // when its text height is 10 or less.
            TextStyle[] tsArr = Tools.ZiGao(ZG);
            Point3d midPoit = Tools.MidPoint(pt_intStart, pt_intEnd);//线中点

            //编号
            if (BH.Length > 0 && tsArr[0].TextSize > 10)
            {
                // The number sits on the same side as the spec but further out by the spec's text
                // height, so the two do not overlap. Data goes on the opposite side.
                LText lt3 = new LText(midPoit + vNom2 * (100 + tsArr[1].TextSize), BH, vNom, TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                if (container == null)
                {
                    lt3.DrawText(wd, tsArr[0], 10);
                }
                else
                {
                    lt3.DrawText(container, tsArr[0], 10);
                }
            }

            //配筋
            if (PJ.Length > 0 && tsArr[1].TextSize > 10)
            {
                LText lt3 = new LText(midPoit + vNom2 * 100, PJ, vNom, TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                if (container == null)
                {
                    lt3.DrawText(wd, tsArr[1], 10);
                }
                else
                {
                    lt3.DrawText(container, tsArr[1], 10);
                }
            }
            //数据
            if (Data.Length > 0 && tsArr[2].TextSize > 10)
            {
                LText lt5 = new LText(midPoit - vNom2 * (100 + tsArr[2].TextSize), Data, vNom, TextHorizontalMode.TextMid, TextVerticalMode.TextBase);
                if (container == null)
                {
                    lt5.DrawText(wd, tsArr[2], 10);
                }
                else
                {
                    lt5.DrawText(container, tsArr[2], 10);
                }
            }
            return true;
        }

        /// <summary>
        /// 在临时集合中加入一条两点多段线
        /// </summary>
        void exPoly(DBObjectCollection container, Point3d p1, Point3d p2)
        {
            // Both vertices are inserted at index 0, so p2 ends up as the first vertex and p1 as
            // the second.
            Polyline pl = new Polyline(2);
            pl.AddVertexAt(0, Tools.ToPoint2d(p1), 0, 0, 0);
            pl.AddVertexAt(0, Tools.ToPoint2d(p2), 0, 0, 0);
            container.Add(pl);
        }

        /// <summary>
        /// 返回构件的工程量
        /// </summary>
        /// <param name="gcl"></param>
        internal void GetEngineeringQuantity(ArrayList gcl)
        {
            // Each comma-separated part of Data becomes one table row. Inside a part, "_" splits
            // the size from the spec. An empty part gives a row with an empty size.
            string[] gsArr = Data.Split(',');//按","分钢筋
            // A row is added for every comma-separated part, and only the first row carries BH.
            for (int i = 0; i < gsArr.Length; i++)
            {
                GangJinS g1 = null;
                string[] gj = Regex.Split(gsArr[i], @"_");//按钢筋和名称标号
                // The part needs a second piece, and one of its first two pieces must start with a
                // digit that is not followed by an x, X, comma or full-width X. Other parts fall
                // through to the main spec.
                if (gj.Length > 1
                    && (Regex.IsMatch(gj[0], @"^\d[^xX,ＸＸ]") || Regex.IsMatch(gj[1], @"^\d[^xX,ＸＸ]")))
                {
                    // The character class [L,Z] also accepts a comma. A spec in the first piece
                    // sends the whole part to FP, which writes its own row.
                    if (Regex.IsMatch(gj[0], @"^[L,Z]\d"))
                    {
                        FP(gcl, i, gj);
                        continue;
                    }
                    else if (Regex.IsMatch(gj[1], @"^[L,Z]\d"))
                    {
                        g1 = new GangJinS(gj[1].Trim());
                        if (g1.gs == 0)
                        {
                            // 计算 overwrites the layout fields, so they are saved and restored
                            // here. That way this extra spec only gets a count and the drawn
                            // stirrup is unchanged.
                            int sl = SL, zz = zzGs2, qb = qb_bzJm;
                            double qq = _qbjQbj;
                            g1.gs = 计算(g1);
                            SL = sl; zzGs2 = zz; qb_bzJm = qb; _qbjQbj = qq;
                        }
                    }
                }
                if (g1 == null)
                {
                    // No separate spec means the row uses the main spec with SL as its count. This
                    // writes gs into the shared gang中 object.
                    g1 = gang中;
                    g1.gs = SL;
                }

                string fLev = "";
                // A leading L or Z becomes a table marker and is removed from the size text.
                if (gj[0].Length > 0 && (gj[0][0] == 'L' || gj[0][0] == 'Z'))
                {
                    if (gj[0][0] == 'L') fLev = "├";
                    else fLev = "┼";
                    gj[0] = gj[0].Substring(1);
                }
                string g = gj[0];
                string sArg = "";
                // Text after the first "*" is moved into the quantity column behind "【". Only l[1]
                // is used, so further "*" pieces are dropped.
                if (Regex.IsMatch(g, @"\*"))
                {
                    string[] l = g.Split('*');
                    g = l[0];
                    sArg = "【" + l[1];
                }
                //乘以构件数量
                if (count > 1)
                {
                    sArg = sArg + "*" + count.ToString();
                }
                // All whitespace and every lowercase c are removed from the size text.
                g = Regex.Replace(g, @"\s+|c", "");
                // Columns: number (first row only), marker, size, length, count with suffix,
                // spacing text, and an empty cell. The spacing text is jj1 followed by "@jj2" only
                // when jj2 is above 2.
                gcl.Add(new string[]{
                        (i == 0 ? BH : ""),
                        fLev,
                        g,
                        g1.GetLength(),
                        g1.gs + sArg,
                        string.Format(    "{0}{1}",g1.jj1, g1.jj2 <= 2 ? "" : "@" + g1.jj2.ToString()   ),
                        ""
                    });
            }
        }

        /// <summary>
        /// 返回构件的工程量(两种钢筋级)
        /// </summary>
        /// <param name="gcl"></param>
        private void FP(ArrayList gcl, int i, string[] gj)
        {
            // After "+" splitting, the bar spec is the second piece when there is one, otherwise
            // the only piece. The pieces before and after it override the two defaults of 15 ×
            // zj1.
            string[] ggj = gj[1].Split('+');
            string gg = ggj.Length > 1 ? ggj[1] : ggj[0];
            var gang1 = new GangJin(gg);

            int Gjd = gang1.zj1 * 15;
            int Jj = gang1.zj1 * 15;

            if (ggj.Length > 1)
            {
                // A piece of three or more characters that starts with a digit uses its leading
                // digits times zj1. A shorter piece is parsed as a whole integer. So "10d" with
                // zj1 8 gives 80, and "80" gives 80.
                if (Regex.IsMatch(ggj[0], @"^\d.{2}"))
                {
                    Gjd = int.Parse(Regex.Match(ggj[0], @"\d+").Value) * gang1.zj1;
                }
                else
                {
                    Gjd = int.Parse(ggj[0]);
                }
                if (ggj.Length > 2)
                {
                    if (Regex.IsMatch(ggj[2], @"^\d.{2}"))
                    {
                        Jj = int.Parse(Regex.Match(ggj[2], @"\d+").Value) * gang1.zj1;
                    }
                    else
                    {
                        Jj = int.Parse(ggj[2]);
                    }
                }
            }

            // gj[2] made of digits replaces the 100 deducted from the line length. Any other gj[2]
            // becomes the note text, and gj[3] overrides that note.
            int qbdQbjQb2 = 100;
            string qbdQbjQb = "";
            if (gj.Length > 2)
            {
                if (Regex.IsMatch(gj[2], @"^\d+$"))
                { qbdQbjQb2 = int.Parse(gj[2]); }
                else
                {
                    qbdQbjQb = gj[2];
                }
                if (gj.Length > 3)
                {
                    qbdQbjQb = gj[3];
                }
            }

            //数量
            Vector3d v = pt_intStart - pt_intEnd;
            // Example: a 3000 line with the default 100 gives ceiling(2900, 10).
            int qbjQbj2 = Tools.ceiling(v.Length - qbdQbjQb2, 10);


            // After its leading letter, gj[0] must have two digits. A nonzero first pair adds the
            // hook prefix, and a nonzero rest adds the "급" part.
            string GjLx = ((int.Parse(gj[0].Substring(1, 2)) > 0) ? $"{Gjd}¢" : "") + qbjQbj2;
            if (int.Parse(gj[0].Substring(3)) > 0)
            {
                GjLx += $"급{Jj}";
            }

            // The count comes from the bar spec itself, not from SL, and is multiplied by count
            // just like the main rows.
            string gs = gang1.gs.ToString();
            if (count > 1)
            {
                gs = gs + "*" + count.ToString();
            }
            gcl.Add(new string[]{
                        (i == 0 ? BH : "")
                        ,gj[0]
                        ,GjLx
                        ,gang1.GetLength()
                        ,gs
                        ,qbdQbjQb
                        ,""});
        }

    }
}
