/*
 * Builds the drawings for one pillar detail entry from an OutTable.OutZhu: Image1 is the scaled
 * section outline with numbered circles for the longitudinal bars, Image2 is a list of bar rows
 * with hooks and lengths, Image3 is the section with stirrups, lead wires and bar dots, and Image4
 * is a list of stirrup entries. The constructor must run first, because it fixes the rotation ang
 * and the scales sc2, sc3 and sc4 and fills all four slots of mImages. GetOutPutImage asks
 * ComposeImage for a layout, and one OutPutImage method then redraws some images in columns or
 * rows. That method pastes them with PutImageH or PutImageV into one or two result images. Those
 * methods overwrite some of the stored images, so a repeated call starts from the already
 * rearranged versions.
 */
using Grand;
using PillarOper;
using Rain;
using Snowe;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace PillarProject
{
    /// <summary>
    /// 柱明细
    /// </summary>
    class TableImage
    {
        #region 变量
        /// <summary>
        /// Source data read by every drawing method: the entity with its outline, stirrup paths,
        /// vertical steel points and lead wires, the longitudinal bar groups mJins, and the stirrup
        /// entries in mGuJin.
        /// </summary>
        OutTable.OutZhu mZhu;
        /// <summary>
        /// These are the four slots behind Image1 to Image4, and the slot order matters.
        /// OutPutImageA loops over them by index 0 to 3, and GetMaxHeigth can take the whole array.
        /// </summary>
        EImage[] mImages;
        EImage Image1
        {
            get
            {
                return mImages[0];
            }
            set { mImages[0] = value; }
        }
        EImage Image2
        {
            get
            {
                return mImages[1];
            }
            set { mImages[1] = value; }
        }
        EImage Image3
        {
            get
            {
                return mImages[2];
            }
            set { mImages[2] = value; }
        }
        EImage Image4
        {
            get
            {
                return mImages[3];
            }
            set { mImages[3] = value; }
        }
        /// <summary>
        /// These scales are chosen in the constructor. The layout methods redraw Image2, Image3 and
        /// Image4 with the same values, so a rearranged image keeps the text size of the first
        /// drawing.
        /// </summary>
        float sc2;
        float sc3;
        float sc4;
        /// <summary>
        /// Rotation in radians applied to Image1 and Image3. It is 0, π/2 or the negated entity
        /// rotation.
        /// </summary>
        float ang;
        bool mFanSi;
        int mFanSiLen;
        /// <summary>
        /// Text height of the bar length label drawn by DrawZhuJinText.
        /// </summary>
        const float wordHeight = 10;

        /// <summary>
        /// 巷道布置图柱的最小半径
        /// </summary>
        float minRaidus = 7.5f;
        #endregion

        #region 构造
        /// <summary>
        /// Each image is drawn once at a trial scale, measured, and drawn again at the scale that
        /// maps its width to a target. The targets are 120 for Image1, 100 for Image2, Image1's
        /// final width for Image3 and 130 for Image4.
        /// </summary>
        internal TableImage(OutTable.OutZhu zu, bool fFanSi, int fanSiLen, bool fRotate)
        {
            mImages = new EImage[4];
            mZhu = zu;
            mFanSi = fFanSi;
            mFanSiLen = fanSiLen;

            Image1 = DrawImage1b(1, 0);//原始大小生成
            float sc = 120 / Image1.Width;//超过带表格的画图界限后等比例缩放
            // With fRotate the section is turned only when it is tall. An outline 300 wide and 500
            // high gives 500/300 ≈ 1.67 > 1.2, so ang = π/2. Without fRotate the drawing applies
            // the negated rotation of the entity.
            if (fRotate)
            {
                //计算角度
                ang = Image1.Height / Image1.Width > 1.2 ? (float)Math.PI / 2 : 0;
                
            }
            else
            {
                //计算角度
                ang = -(float)this.mZhu.mEnt.AngRotate;
            }
            // A rotated outline is drawn again at scale 1 so that sc comes from the width measured
            // with the rotation applied.
            if (ang != 0)
            {
                Image1 = DrawImage1b(1, ang);//原始大小生成
                sc = 120 / Image1.Width;//超过带表格的画图界限后等比例缩放
            }
            Image1 = DrawImage1b(sc, ang); ;

            // GetSuitImage may pick a different scale and adds the bar circles and numbers, so
            // Image1's final width can differ from 120. Image3 is scaled from that final width
            // below, so it follows any change.
            Image1 = GetSuitImage(Image1, sc, ang);


            Image2 = DrawImage2(1f);//不放缩生成
            sc2 = 100 / Image2.Width;//缩放倍数
            Image2 = DrawImage2(sc2);


            Image3 = DrawImage3(mZhu.mEnt, 1, ang);

            sc3 = Image1.Width / Image3.Width;
            Image3 = DrawImage3(mZhu.mEnt, sc3, ang);
            Image4 = DrawImage4(1f, false);

            // Natural widths under 50 are treated as 50, so sc4 never exceeds 130/50 = 2.6 and a
            // short list is not blown up.
            float width = Image4.Width;
            if (width < 50)
            {
                width = 50;
            }

            sc4 = 130 / width;
            Image4 = DrawImage4(sc4, false);

        }
        #endregion

        #region 根据柱截面重新Draw Image1
        /// <summary>
        /// Chooses the bar circle radius (in unscaled units) and possibly a new scale, from the
        /// smallest spacing between vertical steel points. The goal is circles that stay readable
        /// but do not cover each other.
        /// </summary>
        EImage GetSuitImage(EImage image, float sc, float ang)
        {
            VertSteel[] verts = mZhu.mEnt.Shape.mVerts;
            var mps = verts.Select(p => new Pointf(p.Point.X, p.Point.Y)).ToArray();
            //最小尺寸
            float dmin = float.MaxValue;
            for (int i = 0; i < mps.Length; i++) {
                for (int j = i + 1; j < mps.Length; j++)
                {
                    float length = (mps[i] - mps[j]).Length();
                    if (length < dmin)
                    {
                        dmin = length;
                    }
                }
            }
            // dmin is converted to drawing units. A result below 1 means coincident points, and
            // dmin then falls back to minRaidus.
            dmin *= sc;
            if (dmin < 1) //去掉相同的点
            {
                dmin = minRaidus;
            }

            //等比例缩小后不能小于最小半径的，直接按最小半径绘图
            if (32 * sc < minRaidus)
            {
                // When a 32-unit radius would be drawn smaller than 7.5, the scale is raised to
                // 7.5/32 ≈ 0.234. The radius 28 passed on is also the floor that DrawImage1
                // applies.
                sc = minRaidus / 32;
                return DrawImage1(null, sc, 28, ang);
            }
            //比例后的直径大于最小尺寸，使用等比缩放
            if (64 * sc > dmin)
            {
                // A 64-unit circle at this scale would be wider than the closest spacing. The
                // radius therefore becomes half the spacing minus a 2-unit gap, converted back to
                // model units: sc = 0.5 and a scaled dmin of 20 give (10 − 2)/0.5 = 16.
                float raidus = (float)((dmin * 0.5 - 2) / sc);//取出缩放轮廓线外一半的最小值
                // A negative radius means the scaled spacing is below 4, so the scale is raised
                // until that spacing becomes 19 drawing units. A scaled dmin of 2 at sc = 0.5
                // gives sc = 19/2 × 0.5 = 4.75.
                if (raidus < 0)
                {
                    sc = 19f / dmin * sc;//19/dmin要是大于最小半径
                    raidus = minRaidus / sc;
                }
                else if (raidus < minRaidus)
                {
                    raidus = 9;
                    // A radius under minRaidus resets the scale to 3.5/dmin and the radius to
                    // minRaidus/sc. For example, sc = 1 with a scaled dmin of 18 gives radius 7,
                    // then sc ≈ 0.194 and radius ≈ 38.6.
                    sc = 3.5f / dmin;
                    raidus = minRaidus * (1/sc);
                }
                // DrawImage1 still raises any radius below 28 to 28.
                return DrawImage1(null, sc, raidus,ang);
            }
            //最小尺寸过小
            if (ang == 0)
            {
                // When there is no overlap, an unrotated image takes the circles directly. A
                // rotated one is redrawn from the outline at sc and ang.
                return DrawImage1(image, sc, 28, ang);//不做任何变换
            }
            else
            {
                return DrawImage1(null, sc, 28, ang);//根据角度重新画图
            }
            
            
        }
        /// <summary>
        /// Draws only the section outline: each side line becomes a closed polyline whose bulge
        /// values give its arc segments. Scale(sc, −sc) flips the Y axis, and the flip and rotation
        /// are set before any line is drawn so they apply to every line.
        /// </summary>
        EImage DrawImage1b(float sc, float ang)
        {
            var image = new EImage();
            image.SetColor(Color.Black);
            image.Scale(sc, -sc);
            image.Rotate(ang);
            for (int i = 0; i < mZhu.mEnt.Shape.mLines.Length; i++)
            {
                SideLine2 line = mZhu.mEnt.Shape.mLines[i];
                Pointf[] ps = new Pointf[line.Length];
                float[] bs = new float[line.Length];
                for (int j = 0; j < line.Length; j++)
                {
                    Point2d pd = line[j];
                    ps[j] = new Pointf((float)pd.X, (float)pd.Y);
                    bs[j] = line.GetBulge(j);
                }
                image.DrawLines(ps, bs, true);
            }
            return image;
        }

        /// <summary>
        /// Adds one circle per bar point, plus a group number beside each point, to e. When e is
        /// null, it first draws a fresh outline at sc and ang.
        /// </summary>
        EImage DrawImage1(EImage e, float sc, float r, float ang)
        {
            if (e == null)
            {
                e = this.DrawImage1b(sc, ang);
            }
            
            // 28 is the smallest radius ever drawn, whatever GetSuitImage asks for.
            if (r < 28)
            {
                r = 28;
            }
            // index numbers only groups with a positive Length. Zero-length groups still get
            // circles but take no number, and every point of a group shares one number. This
            // matches the numbering of the rows in DrawImage2 and DrawImage2b.
            int index = 0;
            for (int i = 0; i < mZhu.mJins.Count; i++)
            {
                var pts = mZhu.mJins[i].GetVertPoints();
                if (mZhu.mJins[i].Length > 0)
                {
                    index++;
                }
                for (int j = 0; j < pts.Count; j++)
                {
                    // Groups with a nonzero top hook get a circle 1.5 times larger, drawn with
                    // style argument 4 instead of 0.
                    if (Math.Abs(mZhu.mJins[i].TopGou) != 0)
                    {
                        e.DrawCircle(pts[j], r * 1.5f, 4);

                    }
                    else
                    {
                        e.DrawCircle(pts[j], r, 0);
                    }

                    if (mZhu.mJins[i].Length > 0)
                    {
                        // Label height is 1.5r, and the angle −ang is the opposite of the image
                        // rotation.
                        TextStyle.DrawString(e, index.ToString(), pts[j], (float)(1.5d * r), -ang, 0.7f, 5);
                    }
                }

            }

            return e;
        }
        #endregion

        #region draw 2

        /// <summary>
        /// Draws one bar row at ptText. The row holds the label "index#: count+grade" and a 30-unit
        /// bar line whose start depends on the label length. It also holds hook ticks and hook
        /// values at either end, connection marks for type 2 ends, and the rounded bar length.
        /// </summary>
        private void DrawZhuJinText(EImage image, int num, Pointf ptText, int index)
        {
            // Number of decimal places for hook and length values, read from the grid setting.
            int digit = PillarForm.FloorGridView.mChangDuRound;//长度精度
            var text = index + "#: " + mZhu.mJins[num].Verts.Count + mZhu.mJins[num].mJb.RepString;
            TextStyle.DrawString(image, text, ptText, 15, 0, 0.7f, 4);
            Pointf ptLineShort = ptText;
            ;
            if(text.Length <= 5)
            {
                ptLineShort.X = ptLineShort.X + 45;
            }
            else if (text.Length == 6)
            {
                ptLineShort.X = ptLineShort.X + 50;
            }
            else if (text.Length == 7)
            {
                ptLineShort.X = ptLineShort.X + 55;
            }
            else
            {
                ptLineShort.X = ptLineShort.X + 65;
            }
            // A bottom hook longer than 10 shifts the line a further 10 units right and draws a
            // vertical tick at its start, with the hook value just left of it. A value that rounds
            // to "0" prints nothing.
            if (Math.Abs(mZhu.mJins[num].BotGou) > 10)
            {
                ptLineShort.X = ptLineShort.X + 10;
                image.DrawLine(ptLineShort.X, ptLineShort.Y + 5, ptLineShort.X, ptLineShort.Y - 5);

                Pointf ptGouL = new Pointf(ptLineShort.X - 2, ptLineShort.Y);

                string topGouLeftString = Rounding.Round(mZhu.mJins[num].BotGou, digit).ToString();
                if (topGouLeftString == "0")
                {
                    topGouLeftString = "";
                }
                TextStyle.DrawString(image, topGouLeftString, ptGouL, 8f, 0, 0.7f, 6);
            }
            // The bar itself: 30 units long, drawn 5 units off the text point in Y.
            image.DrawLine(ptLineShort.X, ptLineShort.Y + 5, ptLineShort.X + 30, ptLineShort.Y + 5);
            //画连接
            if (this.mZhu.mJins[num].BotType == 2)
            {
                // A type 2 end is marked by three short ticks 2 units apart, just inside that end
                // of the line.
                image.DrawLine(ptLineShort.X, ptLineShort.Y + 7, ptLineShort.X, ptLineShort.Y + 3);
                image.DrawLine(ptLineShort.X + 2, ptLineShort.Y + 7, ptLineShort.X + 2, ptLineShort.Y + 3);
                image.DrawLine(ptLineShort.X + 4, ptLineShort.Y + 7, ptLineShort.X + 4, ptLineShort.Y + 3);
            }
            if (this.mZhu.mJins[num].TopType == 2)
            {
                image.DrawLine(ptLineShort.X + 30, ptLineShort.Y + 7, ptLineShort.X + 30, ptLineShort.Y + 3);
                image.DrawLine(ptLineShort.X + 28, ptLineShort.Y + 7, ptLineShort.X + 28, ptLineShort.Y + 3);
                image.DrawLine(ptLineShort.X + 26, ptLineShort.Y + 7, ptLineShort.X + 26, ptLineShort.Y + 3);
            }
            // The hook value is printed without its sign, and the sign picks the direction. A
            // positive hook ticks to Y − 5 with its text level with ptText. A negative hook ticks
            // to Y + 15 with its text 10 units off in Y.
            if (Math.Abs(mZhu.mJins[num].TopGou) > 10)
            {
                string topGouRightString = Rounding.Round(Math.Abs(mZhu.mJins[num].TopGou), digit).ToString();
                if (topGouRightString == "0")
                {
                    topGouRightString = "";
                }
                if (mZhu.mJins[num].TopGou > 0)
                {
                    image.DrawLine(ptLineShort.X + 30, ptLineShort.Y + 5, ptLineShort.X + 30, ptLineShort.Y - 5);
                    Pointf ptGouR = new Pointf(ptLineShort.X + 32, ptLineShort.Y);
                    TextStyle.DrawString(image, topGouRightString, ptGouR, 9f, 0, 0.7f, 4);
                }
                else
                {
                    image.DrawLine(ptLineShort.X + 30, ptLineShort.Y + 5, ptLineShort.X + 30, ptLineShort.Y + 15);
                    Pointf ptGouL = new Pointf(ptLineShort.X + 32, ptLineShort.Y + 10);
                    TextStyle.DrawString(image, topGouRightString, ptGouL, 9f, 0, 0.7f, 4);
                }
            }
            // The length text sits 4 units right and 1 unit off in Y from the line start, after
            // any bottom-hook shift.
            ptLineShort = ptLineShort + Vectorf.XAxis * 4 - Vectorf.YAxis * 1;
            string strchangdu = Rounding.Round(mZhu.mJins[num].Length, digit).ToString();
            TextStyle.DrawString(image, strchangdu,
                ptLineShort, wordHeight, 0f, 0.7f, 4);
        }
        /// <summary>
        /// Lays the bar rows out in blocks of count entries of mJins. With fShu, rows stack 25
        /// apart and each block starts a new column 115 further right. Otherwise rows run 115 apart
        /// and each block starts a new row 30 lower. Zero-length entries draw nothing and take no
        /// position but still count toward the block, and the method returns once every entry has
        /// been visited.
        /// </summary>
        EImage DrawImage2b(float sc, bool fShu, int count)
        {
           
            EImage image = new EImage();
            image.Scale(sc, -sc);
            image.SetColor(Color.Black);
            
            Pointf ptText = new Pointf();
            int op = 0;
            float dx = 0, dy = 0;
            int colIndex = 0;
            int mm = 0;
            while (true)
            {
                for (int i = 0; i < count; i++)
                {
                    if (mZhu.mJins[op].Length > 0)
                    {
                        // mm numbers the rows the same way DrawImage1 numbers the circles.
                        mm++;
                        DrawZhuJinText(image, op, ptText, mm);
                        if (fShu)//竖排
                        {
                            ptText.Y -= 25;

                        }
                        else
                        {
                            ptText.X = ptText.X + 115;
                        }
                    }
                   
                    op++;
                    if (op == mZhu.mJins.Count)
                    {
                        return image;
                    }
                }
                
                // Block origins are absolute, so in vertical mode the third block (colIndex 2)
                // starts at (230, 0).
                colIndex++;
                if (fShu)
                {
                    dx = colIndex * 115;
                    dy = 0;
                }
                else
                {
                    dx = 0;
                    dy = colIndex * -30;
                }
                
                ptText = new Pointf(dx, dy);
            }
        }

        /// <summary>
        /// 非异型柱截面
        /// </summary>
        EImage DrawImage2(float sc, bool fText = false)
        {
            // Bar rows are stacked 25 apart in one column on image1, which carries the scale.
            // image1 is then drawn into the unscaled image, after the optional entity header.
            EImage image = new EImage();
            EImage image1 = new EImage();
            image1.Scale(sc, -sc);
            image1.SetColor(Color.Black);
           
            Pointf ptText = new Pointf();

            EImage e;
            float scale;
            if (fText)
            {
                // The header scale is its natural width divided by 120.
                e = DrawText(mZhu.mEnt, 1);
                scale = e.Width / 120;
                e = DrawText(mZhu.mEnt, scale);
                e.Draw(image);
                image.Translate(0, e.Height + 10);
            }
            int index = 0;
            for (int i = 0; i < mZhu.mJins.Count; i++)
            {
                if (mZhu.mJins[i].Length > 0)
                {
                    index++;
                    DrawZhuJinText(image1, i, ptText, index);
                    // Resetting X keeps every row on the same left edge.
                    ptText.X = 0;
                    ptText.Y -= 25;
                }
            }
            image1.Draw(image);


            return image;
        }
        #endregion

        #region draw 3

        /// <summary>
        /// Draws the full section under scale sc, a flipped Y axis and rotation ang: the outline,
        /// stirrup and tie paths at line width 2, lead wires with their text, and filled dots for
        /// the vertical steel. With fText an entity header is centred above the drawing.
        /// </summary>
        internal EImage DrawImage3(StickEntity ent, float sc, float ang, bool fText = true)
        {
            //图形
            List<Arounds2> aros = new List<Arounds2>();
            // Stirrups come from the shape's own list, plus one for each side line that yields a
            // circular around.
            if (ent.Shape.mAros != null)
            {
                aros = ent.Shape.mAros.ToList();
            }

            EImage image1 = new EImage();
            image1.SetColor(Color.Black);
            image1.Scale(sc, -sc);
            image1.Rotate(ang);

            bool fOnly = false;
            foreach (var line in ent.Shape.mLines)
            {
                var aro = line.GetCircleAround(false);
                if (aro != null)
                {
                    aros.Add(aro);
                    // fOnly marks a shape whose single side line yields a circular around. It
                    // decides how two-point arounds are widened below.
                    fOnly = ent.Shape.mLines.Length == 1;
                }

                List<Pointf> pts = new List<Pointf>();
                List<float> bulges = new List<float>();
                for (int i = 0; i < line.Length; i++)
                {
                    Point2d p = line[i];
                    pts.Add(new Pointf(p.X, p.Y));
                    bulges.Add(line.GetBulge(i));
                }
                image1.DrawLines(pts, bulges, true);
            }
            // Width 2 is used for the stirrup paths and set back to 1 before the lead wires.
            image1.LineWidth(2);
            for (int i = 0; i < aros.Count; i++)
            {
                VertexF[] vers = new VertexF[aros[i].Length];
                for (int j = 0; j < aros[i].Length; j++)
                {
                    VertexF vf = aros[i][j];
                    Pointf pt = new Pointf(vf.X, aros[i][j].Y);
                    vers[j] = new VertexF(pt, aros[i][j].Bulge);
                }
                Forming.Around2 ar = null;
                //一条边圆角
                if (vers.Length == 2)
                {
                    // Two vertices whose bulges are both 1 or both −1 form a full circle from two
                    // half arcs.
                    if ((vers[0].Bulge.Equals(1f) && vers[1].Bulge.Equals(1f)) || (vers[0].Bulge.Equals(-1f) && vers[1].Bulge.Equals(-1f)))
                    {
                        if (fOnly)//只有一个圆边，S
                        {
                            // With a single circular side line, the two points are pushed apart
                            // along their chord by dis.Normal() × 12.
                            Vectorf dis = vers[1].Point - vers[0].Point;
                            Vectorf toMove = dis.Normal() * (12f);
                            var pt1 = vers[0].Point - toMove;
                            var pt2 = vers[1].Point + toMove;
                            vers[0] = new VertexF(pt1, vers[0].Bulge);
                            vers[1] = new VertexF(pt2, vers[1].Bulge);
                        }
                        // The first vertex is appended again so the two arcs close, and this path
                        // gets no hooks.
                        Overt.ArrayLastAdd(ref vers, vers[0]);
                        ar = new Forming.Around2(vers, 0, 0, 4);
                    }
                    else if ((vers[0].Bulge.Equals(0f) && vers[1].Bulge.Equals(0f)) && !aros[i].SHook.Equals(0) && !aros[i].EHook.Equals(0))//一条边无圆角
                    {
                        // A straight two-point tie with hooks at both ends is lengthened by normal
                        // × 12 at each end and shifted by normal.R90 × 4. This is skipped in the
                        // single circular line case.
                        if (!fOnly)
                        {
                            var normal = (vers[1].Point - vers[0].Point).Normal();
                            var pt1 = vers[0].Point + (-normal * 12 + normal.R90 * 4);
                            var pt2 = vers[1].Point + (normal * 12 + normal.R90 * 4);
                            vers[0] = new VertexF(pt1, 0f);
                            vers[1] = new VertexF(pt2, 0f);
                        }
                        ar = new Forming.Around2(vers, aros[i].SHook, aros[i].EHook, 4);
                    }

                }
                if (ar == null)
                {
                    // Every other around keeps its vertices and its own start and end hooks.
                    ar = new Forming.Around2(vers, aros[i].SHook, aros[i].EHook, 4);
                }
                Shape.ArosInOut(ent.Shape.mLines.Select(p => (PillarOper.SideLines)p).ToArray(), new PillarOper.Arounds[] { (PillarOper.Arounds)aros[i] });
                // GraphicsPath holds unmanaged resources, so each path is disposed right after it
                // is drawn.
                GraphicsPath gPath = ar.GetPath();
                if (gPath != null)
                {
                    image1.DrawPath(gPath);
                    gPath.Dispose();
                }

            }
            image1.LineWidth(1);
            // Each wire's text is drawn first at height 80, because the returned width tells Draw
            // how long the leader lines must be. The callback draws each resulting segment on
            // image1.
            var leadWires = ent.Shape.mWires;
            if (leadWires != null)
            {
                for (int i = 0; i < leadWires.Length; i++)
                {
                    var ptw = leadWires[i].Point;

                    var tWidth = TextStyle.DrawString(image1,  leadWires[i].TextRep, ptw, 80, 0f, 0.7f, 4);
                    leadWires[i].Draw(tWidth,
                       (p1, p2) =>
                       {
                           image1.DrawLine(p1.X, p1.Y, p2.X, p2.Y);
                       });

                    // Each point of a wire gets a filled dot of radius 3.
                    for (int j = 0; j < leadWires[i].Count; j++)
                    {
                        image1.FillCircle(leadWires[i][j], 3);
                    }

                }
            }


            VertSteel[] vertSteels = ent.Shape.mVerts;
            //最小边长
            float radius = 4f;
            // Bar dots have radius 4 unless sc < 0.5, where the radius grows to 3/sc. For example,
            // sc = 0.25 gives radius 12, which is 3 after scaling.
            if (6 * sc < 3)
            {
                radius = 3 / sc;
            }
            for (int i = 0; i < vertSteels.Length; i++)
            {
                var ptcenter = new Pointf(vertSteels[i].mPoint.X, vertSteels[i].mPoint.Y);
                image1.FillCircle(ptcenter, radius);
            }

            EImage image = new EImage();
            // The header scale is its natural width divided by 160. PushMatrix and PopMatrix limit
            // the centring shift to the header, while the later translation by header height + 10
            // stays in effect for image1.
            if (fText)
            {
                EImage e = DrawText(ent, 1);
                float scf = e.Width / 160;
                e = DrawText(ent, scf);
                image.PushMatrix();
                image.Translate((float)((image1.Width - e.Width) * 0.5), 0);
                e.Draw(image);
                image.PopMatrix();
                image.Translate(0, e.Height + 10);
                image1.Draw(image);
            }
            else
            {
                image1.Draw(image);
            }


            return image;
        }
        /// <summary>
        /// Header text is the name, prefixed by BianHao and "#" when BianHao is not empty, followed
        /// by five spaces and the grade string. The text height is 20/sc.
        /// </summary>
        EImage DrawText(StickEntity ent, float sc)
        {
            EImage image = new EImage();
            image.Scale(sc, -sc);
            image.SetColor(Color.Black);
            string name = ent.Name;
            if (ent.BianHao != "")
            {
                name = ent.BianHao + "#" + name;
            }
            TextStyle.DrawString(image, name + "     " + ent.Shape.mJB.RepString,
                 new Pointf(), 20 / sc, 0f, 0.7f, 5);
            return image;
        }
        #endregion

        #region draw4
        /// <summary>
        /// 非异型柱截面
        /// </summary>
        EImage DrawImage4b(float sc,bool fshu, int count)
        {
            // Lays the stirrup rows out in blocks of count. With fshu, rows stack 25 apart and
            // each block starts a new column 130 further right. Otherwise rows run 130 apart and
            // each block starts a new row 30 lower. Unlike DrawImage2b, every entry takes a
            // position.
            EImage image = new EImage();
            image.SetColor(Color.Black);
            image.Scale(sc, -sc);

            Pointf ptText = new Pointf();
            int op = 0;
            int cols = 0;
            

            // The shape grade's JJString. An entry's mBeiZhu is appended only when it differs from
            // this value.
            string JJ = mZhu.mEnt.Shape.mJB.JJString();
            while (true)
            {
                for (int i = 0; i < count; i++)
                {
                    // Text depends on the entry type. A gives count, grade and length, B uses its
                    // own GetOutString, and C gives count, grade and 拐筋. An entry of any other
                    // type draws nothing but still advances the position.
                    if (mZhu.mGuJin.mGuJins[op] is OutTable.GuJinOut_A)
                    {
                        var a = mZhu.mGuJin.mGuJins[op] as OutTable.GuJinOut_A;
                        string text = a.mNum + a.mJb.RepString + "  /  " + a.mLength;
                        if (a.mBeiZhu != JJ)
                            text = text + "  /  " + a.mBeiZhu;
                        TextStyle.DrawString(image, text,
                                ptText, 15, 0, 0.7f, 4);
                    }
                    else if (mZhu.mGuJin.mGuJins[op] is OutTable.GuJinOut_B)
                    {
                        var b = mZhu.mGuJin.mGuJins[op] as OutTable.GuJinOut_B;
                        string text = b.GetOutString();
                        if (b.mBeiZhu != JJ)
                            text = text + "  /  " + b.mBeiZhu;
                        TextStyle.DrawString(image, text,
                            ptText, 15, 0, 0.7f, 4);
                    }
                    else if (mZhu.mGuJin.mGuJins[op] is OutTable.GuJinOut_C)
                    {
                        var c = mZhu.mGuJin.mGuJins[op] as OutTable.GuJinOut_C;
                        string text = c.mNum + c.mJb.RepString + " 拐筋";
                        if (c.mBeiZhu != JJ)
                            text = text + "  /  " + c.mBeiZhu;
                        TextStyle.DrawString(image, text,
                                ptText, 15, 0, 0.7f, 4);
                    }
               
                    if (fshu)//竖排
                    {
                        ptText.Y -= 25;
                       
                    }
                    else
                    {
                        ptText.X = ptText.X + 130;
                    }
                    op++;
                    if (op == mZhu.mGuJin.mGuJins.Count)
                    {
                        return image;
                    }
                }
                
                cols++;
                if (fshu)
                {
                    // Block origins are absolute, so in vertical mode the third block (cols 2)
                    // starts at (260, 0).
                    ptText.X = cols * 130;
                    ptText.Y =0;
                }
                else
                {
                    ptText.X = 0;
                    ptText.Y = -30 * cols;
                }
            }
        }
        /// <summary>
        /// Draws a single column of stirrup rows 25 apart. With fText the header is drawn first,
        /// scaled by its natural width divided by 120. The list is then placed after it, offset by
        /// header height + 10, in the returned image.
        /// </summary>
        internal EImage DrawImage4(float sc, bool fText)
        {
            EImage image = new EImage();
            image.SetColor(Color.Black);
            image.Scale(sc, -sc);

            Pointf ptText = new Pointf();

            string JJ = mZhu.mEnt.Shape.mJB.JJString();
            for(int i = 0; i < mZhu.mGuJin.mGuJins.Count; i++)
            {
                if (mZhu.mGuJin.mGuJins[i] is OutTable.GuJinOut_A)
                {
                    var a = mZhu.mGuJin.mGuJins[i] as OutTable.GuJinOut_A;
                    string text = a.mNum + a.mJb.RepString + "  /  " + a.mLength;
                    if (a.mBeiZhu != JJ )
                        text = text + "  /  " + a.mBeiZhu;
                    TextStyle.DrawString(image, text,
                            ptText, 15, 0, 0.7f, 4);
                }
                else if (mZhu.mGuJin.mGuJins[i] is OutTable.GuJinOut_B)
                {
                    var b = mZhu.mGuJin.mGuJins[i] as OutTable.GuJinOut_B;
                    string text = b.GetOutString();
                    if (b.mBeiZhu != JJ )
                        text = text + "  /  " + b.mBeiZhu;
                    TextStyle.DrawString(image, text,
                        ptText, 15, 0, 0.7f, 4);
                }
                else if (mZhu.mGuJin.mGuJins[i] is OutTable.GuJinOut_C)
                {
                    var c = mZhu.mGuJin.mGuJins[i] as OutTable.GuJinOut_C;
                    string text = c.mNum + c.mJb.RepString + " 拐筋";
                    if (c.mBeiZhu != JJ )
                        text = text + "  /  " + c.mBeiZhu;
                    TextStyle.DrawString(image, text,
                            ptText, 15, 0, 0.7f, 4);
                }
                ptText.Y -= 25;
            }
            if (fText)
            {
                EImage image1 = new EImage();
                
                EImage e = DrawText(mZhu.mEnt, 1);
                float scf = e.Width / 120;
                e = DrawText(mZhu.mEnt, scf);
                e.Draw(image1);
                image1.Translate(0, e.Height + 10);
                image.Draw(image1);
                return image1;
            }

            return image;
        }
        #endregion

        #region Image最后的拼接
        /// <summary>
        /// 选择输出哪种图
        /// </summary>
        /// <returns>1横排，2纵向叠放，3竖排</returns>
        int ComposeImage()
        {

            // width1 estimates how wide the bar list becomes once it is split into columns no
            // taller than Image1.
            float width1 = Image2.Width;
            if (Image2.Height > Image1.Height)//高度不够插入转接符(是柱截面尺寸)
            {
                // Row height is the list height divided by mJins.Count. For example, height 250
                // with 10 entries gives 25 per row, and an Image1 height of 100 fits 4 rows. Then
                // 10/4 truncates to 2, plus 1 gives 3 columns, so width1 = 3 × Image2.Width.
                float add = Image2.Height / mZhu.mJins.Count;
                int colAdd = (int)(mZhu.mJins.Count / (Image1.Height / add)) + 1;
                width1 = colAdd * Image2.Width;
            }
            
            //横排超出宽度一半爆框就用竖排
            if (Image1.Width + width1 > 650)
            {
                // Returns 3 when the outline and bar list alone are wider than 650, and 2 when
                // adding the section drawing goes past 650. Otherwise it returns 1.
                return 3;
            }
            else if (Image1.Width + width1 + Image3.Width > 650)//截面和柱明细比纵向放置布局
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 获取图形中最高的image
        /// </summary>
        float GetMaxHeigth(params EImage[] ims)
        {
            // With no images the result stays float.MinValue.
            float max = float.MinValue;
            for (int i = 0; i < ims.Length; i++)
            {
                if (ims[i].Height > max)
                {
                    max = ims[i].Height;
                }
            }
            return max;
        }

        //截面,柱明细(横排)
        List<EImage> OutPutImageA(bool fJieJinTu)
        {
            // Layout 1 puts everything in one row, returned as a single image.
            List<EImage> images = new List<EImage>();
            EImage image = new EImage();
            images.Add(image);

            //要是大的话减小字体
            bool fBreak = false;
            // A stirrup list taller than Image3 minus 30 is broken into columns of as many rows as
            // fit Image3's height. For example, Image4 height 200 with 8 entries gives 25 per row,
            // so an Image3 height of 110 fits 4 rows per column.
            if (Image4.Height > Image3.Height - 30)
            {
                float add = Image4.Height / mZhu.mGuJin.mGuJins.Count;
                int rowAdd = (int)(Image3.Height / add);

                if (rowAdd > 0)
                {
                    Image4 = DrawImage4b(sc4,true, rowAdd);
                }
            }
            else//要是小的话增加字体
            {
                // Otherwise the header moves from Image3 to Image4. fBreak then keeps the later
                // branch from redrawing Image3 with its header again.
                fBreak = true;
                Image3 = DrawImage3(mZhu.mEnt, sc3, ang, false);
                Image4 = DrawImage4(sc4, true);
            }

            if (Image2.Height > Image1.Height)
            {
                // The bar list is broken up the same way, against Image1's height but never less
                // than 120.
                float add = Image2.Height / mZhu.mJins.Count;
                float maxHeight2 = Math.Max(Image1.Height, 120);
                int colAdd = (int)(maxHeight2 / add);
                if (colAdd > 0)
                {
                    Image2 = DrawImage2b(sc2, true, colAdd);
                }
            }
            else if (Image2.Height < Image1.Height - 30 && !fBreak)
            {
                // A bar list clearly shorter than Image1 gets the header when fJieJinTu is true.
                // Image3 gets the header only when Image1 and Image2 are left out, so the header
                // appears once.
                Image2 = DrawImage2(sc2, fJieJinTu);
                Image3 = DrawImage3(mZhu.mEnt, sc3, ang, !fJieJinTu);
            }

            // Shared row height: all four images count when fJieJinTu is true, otherwise only
            // Image3 and Image4.
            float maxheight = GetMaxHeigth(this.mImages);
            if (!fJieJinTu)
            {
                maxheight = GetMaxHeigth(Image3, Image4);
            }

            //各图横向拼接
            float xMove = 0;

            // Images are placed left to right with a 30-unit gap. Without fJieJinTu only slots 2
            // and 3 are placed, starting at x = 0.
            for (int i = 0; i < 4; i++)
            {
                if (fJieJinTu)
                {
                    PutImageH(mImages[i], image, maxheight, xMove, 0);
                    xMove += mImages[i].Width + 30;
                }
                else
                {
                    if (i >= 2)
                    {
                        maxheight = GetMaxHeigth(Image3, Image4);
                        PutImageH(mImages[i], image, maxheight, xMove, 0);
                        xMove += mImages[i].Width + 30;
                    }
                }
            }
            return images;
        }

        //截面,柱明细(纵向叠放)
        List<EImage> OutPutImageB(bool fJieJinTu)
        {
            // Layout 2 puts Image1 and Image2 in a first row, only when fJieJinTu is true, and
            // Image3 and Image4 in a second row.
            List<EImage> images = new List<EImage>();
            EImage image = new EImage();
            images.Add(image);

            // The bar list is broken into columns that fit max(Image1 height, 120). The stirrup
            // list is broken up only when it is taller than Image3.
            if (Image2.Height > Image1.Height)
            {
                float add = Image2.Height / mZhu.mJins.Count;
                float max = Math.Max(Image1.Height, 120);
                int colAdd = (int)(max / add);
                Image2 = DrawImage2b(sc2, true, colAdd);
            }

            if (Image4.Height > Image3.Height)
            {
                float add = Image4.Height / mZhu.mGuJin.mGuJins.Count;
                int rowAdd = (int)(Image3.Height / add);
                if (rowAdd > 0)
                {
                    Image4 = DrawImage4b(sc4, true,rowAdd);
                }
            }

            EImage[] first = new EImage[] { Image1, Image2 };
            float maxheight = GetMaxHeigth(first);
            float xMove = 0;
            for (int i = 0; i < first.Length; i++)
            {
                if (fJieJinTu)
                {
                    PutImageH(first[i], image, maxheight, xMove, 0);
                    xMove += first[i].Width + 30;
                }
            }
            // maxheight 0 marks a missing first row, so the second row starts at y = 0 rather than
            // 20 past the first.
            if (!fJieJinTu)
            {
                maxheight = 0;
            }
            EImage[] second = new EImage[] { Image3, Image4 };
            // A first row taller than 1000 pushes the second row into its own image, the second
            // entry of the returned list.
            if (maxheight > 1000)//布置图+截面尺寸表>柱子一半，右侧表格横向展出
            {
                EImage imageSecond = new EImage();
                maxheight = GetMaxHeigth(second);
                xMove = 0;
                for (int i = 0; i < second.Length; i++)
                {
                    PutImageH(second[i], imageSecond, maxheight, xMove, 0);
                    xMove += second[i].Width + 30;
                }
                images.Add(imageSecond);
            }
            else
            {
                // Otherwise the second row goes in the same image, offset by the first row's
                // height plus 20.
                float height = maxheight + 20;
                if (maxheight == 0)
                    height = 0;
                maxheight = GetMaxHeigth(second);
                xMove = 0;
                for (int i = 0; i < second.Length; i++)
                {
                    PutImageH(second[i], image, maxheight, xMove, height);
                    xMove += second[i].Width + 30;
                }
            }


            return images;
        }

        //透视图，截面尺寸图，布置图(横排)
        List<EImage> OutPutImageC(bool fJieJinTu)
        {
            // Layout 3 stacks the images vertically, each centred in a 710-unit width with 20
            // units between them.
            List<EImage> images = new List<EImage>();
            EImage image = new EImage();
            images.Add(image);

            // Both lists are redrawn as horizontal rows holding as many entries as fit in 710. An
            // Image2 width of 100 gives 7 entries per row.
            if (Image2.Width > 0 && Image2.Height > 0)
            {
                int colAdd = (int)(710 / Image2.Width);
                Image2 = DrawImage2b(sc2, false, colAdd);
            }

            if (Image4.Width > 0 && Image4.Height > 0)
            {
                int rowAdd = (int)(710 / Image4.Width);
                Image4 = DrawImage4b(sc4, false, rowAdd);
            }

            EImage[] all = new EImage[] { Image1, Image2, Image3, Image4 };
            // When Image1 and Image2 together are taller than 1000, Image3 and Image4 move to a
            // second result image, and the first image stays empty when fJieJinTu is false.
            // Otherwise all images go into one, with Image1 and Image2 left out unless fJieJinTu
            // is true.
            if ((Image1.Height + Image2.Height) > 1000)
            {
                float yMove = 0;
                for (int i = 0; i < 2; i++)
                {
                    if (fJieJinTu)
                    {
                        PutImageV(all[i], image, 710, yMove);
                        yMove += all[i].Height + 20;
                    }
                }
                EImage image1 = new EImage();
                yMove = 0;
                for (int i = 2; i < 4; i++)
                {
                    PutImageV(all[i], image1, 710, yMove);
                    yMove += all[i].Height + 20;
                }
                images.Add(image1);
            }
            else
            {
                float yMove = 0;
                for (int i = 0; i < all.Length; i++)
                {
                    if (fJieJinTu || i >= 2)
                    {
                        PutImageV(all[i], image, 710, yMove);
                        yMove += all[i].Height + 20;
                    }
                }
            }
            return images;
        }
        /// <summary>
        /// 获取输出图片
        /// </summary>
        internal List<EImage> GetOutPutImage(bool fJieJinTu)
        {
            // fJieJinTu decides whether Image1 and Image2 appear in the result. Image3 and Image4
            // are placed in every layout.
            List<EImage> ims = new List<EImage>();
            int type = ComposeImage();
            if (type == 1)
            {
                ims = OutPutImageA(fJieJinTu);
            }
            else if (type == 2)
            {
                ims = OutPutImageB(fJieJinTu);
            }
            else if (type == 3)
            {
                ims = OutPutImageC(fJieJinTu);
            }
            return ims;
        }

        /// <summary>
        /// 水平放置
        /// </summary>
        void PutImageH(EImage image, EImage desImage, float maxheight, float xMove, float yMove)
        {
            // The image is shifted in Y by 0.6 of the spare row height plus yMove. For example,
            // maxheight 200 and image height 100 give 60. PushMatrix and PopMatrix keep this
            // translation from affecting later placements.
            desImage.PushMatrix();
            float yMove1 = (maxheight - image.Height) * 0.6f + yMove;
            desImage.Translate(xMove, yMove1);
            image.Draw(desImage);
            desImage.PopMatrix();
        }
        /// <summary>
        /// 垂直放置
        /// </summary>
        void PutImageV(EImage image, EImage desImage, float maxwidth, float yMove)
        {
            desImage.PushMatrix();
            // Centres the image horizontally in maxwidth. An image wider than maxwidth, such as
            // 800 in 710, gets an offset of −45, which is clamped to 0 so it starts at the left
            // edge.
            float xMove1 = (maxwidth - image.Width) * 0.5f;
            if (xMove1 < 0)
            {
                xMove1 = 0;
            }
            desImage.Translate(xMove1, yMove);

            image.Draw(desImage);
            desImage.PopMatrix();
        }
        #endregion
    }
}
