/*
 * Builds up to four drawings of the Pillar held in mZhu and arranges them on one or two output
 * pages. The drawings are a section with its steels, a steel table, a shape drawing with its
 * loops, and a stirrup table. The constructor must run first. It draws each image at scale 1 to
 * measure it, then redraws it at a scale that hits a target width, and keeps those scales and the
 * rotation in fields. GetOutPutImage then picks one of three layouts from the measured widths. The
 * chosen layout may redraw Image2 to Image4 as columns or rows before placing every image on the
 * pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using System.Drawing;
using System.Drawing.Drawing2D;
using static PillarProject.OutBook;
using Forming;
using PillarOper;

namespace PillarProject
{
    /// <summary>
    /// 输出图
    /// </summary>
    class BookImage
    {
        /// <summary>
        /// Source of all geometry, steels, stirrups and title text; every drawing method reads it.
        /// </summary>
        Pillar mZhu;
        /// <summary>
        /// Backing store for Image1 to Image4 in slots 0 to 3. The constructor fills all four, and
        /// the layout methods may later overwrite slots 1 to 3.
        /// </summary>
        EImage[] mImages;

        /// <summary>
        /// Scales and rotation fixed by the constructor, so the layout methods can redraw the
        /// tables and the shape at the same size.
        /// </summary>
        float sc2, sc3, sc4, ang;
        bool mFanSi;
        int mFanSiLen;
        /// <summary>
        /// Lower bound that GetSuitImage uses both for the scale and for the steel radius.
        /// </summary>
        float minRaidus = 7.5f;
        /// <summary>
        /// 图片1
        /// </summary>
        EImage Image1
        {
            get { return mImages[0]; }
            set { mImages[0] = value; }
        }
        /// <summary>
        /// 图片2
        /// </summary>
        EImage Image2
        {
            get { return mImages[1]; }
            set { mImages[1] = value; }
        }
        /// <summary>
        /// 图片3
        /// </summary>
        EImage Image3
        {
            get { return mImages[2]; }
            set { mImages[2] = value; }
        }
        /// <summary>
        /// 图片4
        /// </summary>
        EImage Image4
        {
            get { return mImages[3]; }
            set { mImages[3] = value; }
        }
        /// <summary>
        /// Each image is sized by drawing it once at scale 1 and dividing a target width by the
        /// measured width. For example, an outline 240 wide gives sc = 120/240 = 0.5, so Image1
        /// comes out about 120 wide.
        /// </summary>
        internal BookImage(Pillar zu, bool fFanSi, int fanSiLen)
        {
            mImages = new EImage[4];
            mZhu = zu;
            mFanSi = fFanSi;
            mFanSiLen = fanSiLen;
            Image1 = DrawImage1b(1, 0);
            float sc = 120f / Image1.Width;
            // With the global rotate flag set, the outline turns a quarter turn only when it is
            // more than 1.2 times taller than wide. Otherwise the pillar's own Rotate value is
            // applied with its sign reversed.
            if (OutBook.__ImageRotate)
            {
                ang = ((Image1.Height / Image1.Width) > 1.2) ? (float)(Math.PI / 2) : 0;
            }
            else
            {
                ang = -(float)mZhu.Rotate;
            }
            // A rotated outline has a different width, so it is measured again with the rotation
            // applied before the scale is recomputed.
            if (ang != 0)
            {
                Image1 = DrawImage1b(1, ang);
                sc = 120 / Image1.Width;
            }
            Image1 = DrawImage1b(sc, ang);
            // GetSuitImage may return this image or a newly drawn one, so the figures are drawn
            // again on whatever it returns.
            mZhu.DrawFigures(Image1);
            Image1 = GetSuitImage(Image1, sc, ang);
            mZhu.DrawFigures(Image1);

            Image2 = DrawImage2(1, false);
            // The steel table is scaled to about 100 units wide.
            sc2 = 100f / Image2.Width;
            Image2 = DrawImage2(sc2);
            Image3 = DrawImage3(1, ang);
            // The shape drawing is scaled to match the width of Image1, so the two line up in the
            // layouts.
            sc3 = Image1.Width / Image3.Width;
            Image3 = DrawImage3(sc3, ang);
            Image4 = DrawImage4(1, false);
            float w = Image4.Width;
            // Narrow stirrup tables are treated as 50 wide, which caps sc4 at 130/50 = 2.6.
            if (w < 50) w = 50;
            sc4 = 130 / w;
            Image4 = DrawImage4(sc4, false);
        }

        /// <summary>
        /// Chooses the final scale and steel radius from the smallest distance between any two
        /// vertex steels, measured after scaling. With no vertex list, the radius is 28.
        /// </summary>
        EImage GetSuitImage(EImage image, float sc, float ang)
        {
            if (mZhu.Shape.mVerts == null)
                return DrawImage1(null, sc, 28, ang);
            Pointf[] ps = mZhu.Shape.mVerts.Select(p => new Pointf(p.Point.X, p.Point.Y)).ToArray();
            float min = float.MaxValue;
            for (int i = 0; i < ps.Length; i++)
            {
                for (int j = i + 1; j < ps.Length; j++)
                {
                    float l = (ps[i] - ps[j]).Length();
                    if (l < min)
                        min = l;
                }
            }
            min *= sc;
            // A spacing below 1 after scaling, for example from coinciding vertices, is replaced
            // by minRaidus.
            if (min < 1)
                min = minRaidus;
            // A scale below 7.5/32 = 0.234375 is raised to that value, and the default radius is
            // used.
            if (32 * sc < minRaidus)
            {
                sc = minRaidus / 32;
                return DrawImage1(null, sc, 28, ang);
            }
            // When 64*sc exceeds the spacing, the steels would crowd, so the radius becomes half
            // the spacing minus 2, in model units. For example, sc 0.5 and min 20 give n =
            // (10-2)/0.5 = 16. DrawImage1 then raises any radius below 28 to 28.
            if (64 * sc > min)
            {
                float n = (float)((min * 0.5 - 2) / sc);
                if (n < 0)
                {
                    sc = 19 / min * sc;
                    n = minRaidus / sc;
                }
                else if (n < minRaidus)
                {
                    n = 9;
                    sc = 3.5f / min;
                    n = minRaidus * 1 / sc;
                }
                // With enough room and no rotation, the image passed in is reused. When rotated,
                // the outline is drawn again.
                return DrawImage1(null, sc, n, ang);
            }
            else if (ang == 0)
                return DrawImage1(image, sc, 28, ang);
            else
                return DrawImage1(null, sc, 28, ang);
        }
        EImage DrawImage1b(float sc, float ang)
        {
            EImage image = new EImage();
            image.SetColor(Color.Black);
            // The negative Y scale flips the vertical axis of everything drawn afterwards.
            image.Scale(sc, -sc);
            image.Rotate(ang);
            mZhu.DrawLines(image);
            return image;
        }
        /// <summary>
        /// 绘制主筋
        /// </summary>
        /// <returns></returns>
        EImage DrawImage1(EImage e, float sc, float r, float ang)
        {
            // With no image passed in, a fresh outline is drawn at the given scale and rotation.
            if (e == null)
                e = DrawImage1b(sc, ang);
            // The steel radius never goes below 28.
            if (r < 28)
                r = 28;
            mZhu.DrawSteels(e, r, ang);
            return e;
        }
        void DrawZhuJinText(EImage image, int num, Pointf ptText, int index)
        {
            // Draws the table entry of steel number num at ptText.
            mZhu.DrawSteelBook(image, num, ptText);
        }
        /// <summary>
        /// 绘制主筋表Draw the main steel schedule
        /// </summary>
        /// <param name="sc">Ratio 比例</param>
        /// <returns></returns>
        EImage DrawImage2b(float sc, bool fShu, int count)
        {
            EImage image = new EImage();
            image.Scale(sc, -sc);
            image.SetColor(Color.Black);
            Pointf ptText = new Pointf();
            // v counts steels drawn in total, and n counts completed columns (fShu) or rows. With
            // fShu, entries go down in steps of 25, and each new column starts at x = n*115.
            // Otherwise entries go right in steps of 115, and each new row starts at y = -30n. For
            // example, 7 steels with count 3 and fShu give columns of 3, 3 and 1.
            int v = 0;
            float x = 0, y = 0;
            int n = 0, k = 0;
            while (true)
            {
                for (int i = 0; i < count; i++)
                {
                    k++;
                    DrawZhuJinText(image, v, ptText, k);
                    if (fShu)
                        ptText.Y -= 25;
                    else
                        ptText.X += 115;
                    v++;
                    // The method returns right after the last steel, so the final column or row
                    // may be partial.
                    if (v == mZhu.SteelCount) return image;
                }
                n++;
                if (fShu)
                {
                    x = n * 115;
                    y = 0;
                }
                else
                {
                    x = 0;
                    y = n * (-30);
                }
                ptText = new Pointf(x, y);
            }
        }
        /// <summary>
        /// 绘制主筋表
        /// </summary>
        /// <returns></returns>
        EImage DrawImage2(float sc, bool fText = false)
        {
            // p is the outer canvas. With fText, a title goes on top, and p is shifted by the
            // title height plus 10 before the table is drawn onto it.
            EImage p = new EImage();
            EImage image = new EImage();
            image.Scale(sc, -sc);
            image.SetColor(Color.Black);
            Pointf ptText = new Pointf();
            if (fText)
            {
                EImage tt = DrawText(1);
                // The title is measured at scale 1, then redrawn at a scale equal to its measured
                // width divided by 120.
                float ratio = tt.Width / 120;
                tt = DrawText(ratio);
                tt.Draw(p);
                p.Translate(0, tt.Height + 10);
            }
            // A single column with each steel 25 units below the previous one.
            for (int i = 0, num = 0; i < mZhu.SteelCount; i++)
            {
                num++;
                DrawZhuJinText(image, i, ptText, num);
                ptText.X = 0;
                ptText.Y -= 25;
            }
            image.Draw(p);
            return p;
        }
        /// <summary>
        /// 绘制异形图
        /// </summary>
        /// <returns></returns>
        internal EImage DrawImage3(float sc, float ang, bool fText = true)
        {
            List<Arounds2> arounds = new List<Arounds2>();
            // The shape's loops are copied into a list so that circle loops produced by the side
            // lines can be added.
            if (mZhu.Shape.mAros != null)
                arounds = mZhu.Shape.mAros.ToList();
            EImage image = new EImage();
            image.SetColor(Color.Black);
            image.Scale(sc, -sc);
            image.Rotate(ang);
            // mfSi ends up true only when the shape has exactly one side line and that line yields
            // a circle loop.
            bool mfSi = false;
            mZhu.DrawFigures(image);
            //绘制线
            SideLine2[] ls = mZhu.Shape.mLines;
            for (int i = 0; i < ls.Length; i++)
            {
                // A side line that yields a circle loop adds it to the loops drawn below.
                Arounds2 p = ls[i].GetCircleAround(false);
                if (p != null)
                {
                    arounds.Add(p);
                    mfSi = ls.Length == 1;
                }
                List<Pointf> ps = new List<Pointf>();
                List<float> bs = new List<float>();
                // Each side line is drawn through its points with the bulge value of each point.
                for (int j = 0; j < ls[i].Length; j++)
                {
                    Point2d pp = ls[i][j];
                    ps.Add(new Pointf(pp.X, pp.Y));
                    bs.Add(ls[i].GetBulge(j));
                }
                image.DrawLines(ps, bs, true);
            }
            // Loops are drawn at width 2; the width returns to 1 before the leader wires.
            image.LineWidth(2);
            //添加箍筋
            for (int i = 0; i < arounds.Count; i++)
            {
                VertexF[] vs = new VertexF[arounds[i].Length];
                for (int j = 0; j < arounds[i].Length; j++)
                {
                    VertexF v = arounds[i][j];
                    Pointf p = new Pointf(v.X, arounds[i][j].Y);
                    vs[j] = new VertexF(p, arounds[i][j].Bulge);
                }
                Forming.Around2 around = null;
                if (vs.Length == 2)
                {
                    // A two-vertex loop whose bulges are both 1 or both -1 is closed by repeating
                    // its first vertex and gets hook values of 1536 at both ends. In the
                    // single-line case, both ends are first moved 12 units outward along the
                    // chord.
                    if ((vs[0].Bulge == 1 && vs[1].Bulge == 1) || (vs[0].Bulge == -1 && vs[1].Bulge == -1))
                    {
                        if (mfSi)
                        {
                            Vectorf vxy = vs[1].Point - vs[0].Point;
                            Vectorf mm = vxy.Normal() * 12;
                            Pointf p1 = vs[0].Point - mm;
                            Pointf p2 = vs[1].Point + mm;
                            vs[0] = new VertexF(p1, vs[0].Bulge);
                            vs[1] = new VertexF(p2, vs[1].Bulge);
                        }
                        Overt.ArrayLastAdd(ref vs, vs[0]);
                        around = new Around2(vs, 1536, 1536, 4f);
                    }
                    else if (vs[0].Bulge == 0 && vs[1].Bulge == 0 && arounds[i].SHook != 0 && arounds[i].EHook != 0)
                    {
                        if (!mfSi)
                        {
                            Vectorf n = (vs[1].Point - vs[0].Point).Normal();
                            Pointf p1 = vs[0].Point + (-n * 12 + n.R90 * 4);
                            Pointf p2 = vs[1].Point + (n * 12 + n.R90 * 4);
                            vs[0] = new VertexF(p1, 0);
                            vs[1] = new VertexF(p2, 0);
                        }
                        around = new Around2(vs, arounds[i].SHook + 1536, arounds[i].EHook + 1536, 4f);
                    }
                }
                // Any other loop uses its own hook values, each offset by 1536.
                if (around == null)
                    around = new Around2(vs, arounds[i].SHook + 1536, arounds[i].EHook + 1536, 4f);
                PillarOper.Shape.ArosInOut(ls.Select(p => (SideLines)p).ToArray(), new Arounds[] { (Arounds)arounds[i] });

                // A GraphicsPath holds GDI+ resources, so it is disposed once drawn. A null path
                // is skipped.
                GraphicsPath path = around.GetPath();
                if (path != null)
                {
                    image.DrawPath(path);
                    path.Dispose();
                }
            }
            image.LineWidth(1);
            LeadWire[] wires = mZhu.Shape.mWires;
            if (wires != null)
            {
                for (int i = 0; i < wires.Length; i++)
                {
                    // The label is drawn first, and its returned length goes to the wire's Draw.
                    // Draw calls back once per segment to draw that line. Each wire point is then
                    // marked with a filled circle of radius 3.
                    Pointf p2 = wires[i].Point;
                    ///绘制名称
                    double len = Rain.TextStyle.DrawString(image, wires[i].TextRep, p2, 80, 0, 0.7f, 4);
                    wires[i].Draw(len, (p1, p22) =>
                    {
                        image.DrawLine(p1.X, p1.Y, p22.X, p22.Y);
                    });
                    for (int j = 0; j < wires[i].Count; j++)
                    {
                        image.FillCircle(wires[i][j], 3);
                    }
                }
            }
            //绘制顶点
            VertSteel[] verts = mZhu.Shape.mVerts;
            // The vertex dot radius is 4, enlarged when the scale is below 0.5. For example, sc
            // 0.25 gives ro = 12, which renders as 3.
            float ro = 4;
            if (6 * sc < 3)
            {
                ro = 3 / sc;
            }
            for (int i = 0; i < (verts == null ? 0 : verts.Length); i++)
            {
                Pointf p = new Pointf(verts[i].mPoint.X, verts[i].mPoint.Y);
                image.FillCircle(p, ro);
            }
            // With fText, the title is centred over the shape by half the width difference. Push
            // and Pop keep that horizontal shift off the shape, which is only moved down by the
            // title height plus 10.
            EImage im = new EImage();

            if (fText)
            {
                EImage tt = DrawText(1);
                float ratio = tt.Width / 160;
                tt = DrawText(ratio);
                im.PushMatrix();
                im.Translate((float)(.5 * (image.Width - tt.Width)), 0);
                tt.Draw(im);
                im.PopMatrix();
                im.Translate(0, tt.Height + 10);
                image.Draw(im);
            }
            else
                image.Draw(im);
            return im;
        }
        EImage DrawText(float sc)
        {
            EImage image = new EImage();
            image.Scale(sc, -sc);
            image.SetColor(Color.Black);
            // The title joins BianHao, when not empty, the name and the mJB text, each separated
            // by two spaces.
            string s = mZhu.Name;
            if (mZhu.BianHao != "")
            {
                s = mZhu.BianHao + "  " + s;
            }
            s = s + "  " + mZhu.Shape.mJB.RepString;
            // The font size is 20/sc.
            Rain.TextStyle.DrawString(image, s, new Pointf(), 20 / sc, 0, 0.7f, 5);
            return image;
        }
        /// <summary>
        /// 绘制箍筋表
        /// </summary>
        /// <param name="sc"></param>
        /// <returns></returns>
        EImage DrawImage4b(float sc, bool fshu, int count)
        {
            EImage image = new EImage();
            image.SetColor(Color.Black);
            image.Scale(sc, -sc);
            // Works like DrawImage2b for stirrups: entries step 25 down or 130 right, and new
            // columns start at x = 130n or new rows at y = -30n. The method returns once
            // GuJinCount entries are drawn.
            Pointf pt = new Pointf();
            int v = 0, n = 0;
            var s = mZhu.Shape.mJB.JJString();
            while (true)
            {
                for (int i = 0; i < count; i++)
                {
                    mZhu.DrawGuJinBook(image, v, pt);
                    if (fshu)
                        pt.Y -= 25;
                    else
                        pt.X += 130;
                    v++;
                    if (v == mZhu.GuJinCount) return image;
                }
                n++;
                if (fshu)
                {
                    pt.X = n * 130;
                    pt.Y = 0;
                }
                else
                {
                    pt.X = 0;
                    pt.Y = -30 * n;
                }
            }
        }
        internal EImage DrawImage4(float sc, bool fText)
        {
            EImage image = new EImage();
            image.SetColor(Color.Black);
            image.Scale(sc, -sc);
            Pointf pt = new Pointf();
            var s = mZhu.Shape.mJB.JJString();
            // A single column with stirrups 25 apart. With fText, a title sits above, as in
            // DrawImage2.
            for (int i = 0; i < mZhu.GuJinCount; i++)
            {
                mZhu.DrawGuJinBook(image, i, pt);
                pt.Y -= 25;
            }
            if (fText)
            {
                EImage ims = new EImage();
                EImage tt = DrawText(1);
                float ratio = tt.Width / 120;
                tt = DrawText(ratio);
                tt.Draw(ims);
                ims.Translate(0, tt.Height + 10);
                image.Draw(ims);
                return ims;
            }
            else
                return image;
        }
        /// <summary>
        /// 计算组合模式
        /// </summary>
        /// <returns></returns>
        int ComposeImage()
        {
            // h1 estimates the steel table's width once it is split into columns that fit beside
            // Image1. For example, height 200 with 10 steels gives 20 per row. If Image1 is 120
            // tall, 6 rows fit, so count = (int)(10/6)+1 = 2 and h1 = 2*Image2.Width.
            float h1 = Image2.Width;
            if (Image2.Height > Image1.Height)
            {
                float he = Image2.Height / mZhu.SteelCount;
                int count = (int)(mZhu.SteelCount / (Image1.Height / he)) + 1;
                h1 = count * Image2.Width;
            }

            float h2 = Image4.Height;
            if (Image4.Height > Image3.Height)
            {
                float he = Image4.Height / mZhu.GuJinCount;
                int count = (int)(mZhu.GuJinCount / (Image3.Height / he)) + 1;
                h2 = Image4.Width;
            }

            // Layout 3 stacks images vertically when Image1 and the table are wider than 650
            // together. Layout 2 uses two rows when adding the shape drawing passes 650. Otherwise
            // layout 1 puts everything in one row.
            if (Image1.Width + h1 > 650)
                return 3;
            else if (Image1.Width + h1 + Image3.Width > 650)
                return 2;
            else
                return 1;
        }
        float GetMaxHeigth(params EImage[] ims)
        {
            // Returns the largest height, or float.MinValue when no images are passed.
            float max = float.MinValue;
            for (int i = 0; i < ims.Length; i++)
            {
                if (ims[i].Height > max)
                    max = ims[i].Height;
            }
            return max;
        }
        /// <summary>
        /// 第一种组合模式
        /// </summary>
        List<EImage> OutPutImageA(bool fJieJinTu)
        {
            // Layout 1 places all images in a single row on one page.
            List<EImage> ls = new List<EImage>();
            EImage des = new EImage();
            ls.Add(des);

            bool fflag = false;
            // A stirrup table taller than the shape minus 30 is split into columns that fit the
            // shape's height. Otherwise fflag marks that the title moves from the shape onto the
            // stirrup table.
            if (Image4.Height > Image3.Height - 30)
            {
                float he = Image4.Height / (float)mZhu.GuJinCount;
                int count = (int)(Image3.Height / he);
                if (count > 0)
                    Image4 = DrawImage4b(sc4, true, count);
            }
            else
            {
                fflag = true;
                Image3 = DrawImage3(sc3, ang, false);
                Image4 = DrawImage4(sc4, true);
            }
            // A steel table taller than Image1 is split into columns that fit the larger of
            // Image1's height and 120. When the table is more than 30 shorter and the title has
            // not moved, it gets the title when fJieJinTu is set, and the shape gets it otherwise.
            if (Image2.Height > Image1.Height)
            {
                float he = Image2.Height / (float)mZhu.SteelCount;
                float h1 = Math.Max(Image1.Height, 120);
                int count = (int)(h1 / he);
                if (count > 0)
                    Image2 = DrawImage2b(sc2, true, count);
            }
            else if (Image2.Height < Image1.Height - 30 && !fflag)
            {
                Image2 = DrawImage2(sc2, fJieJinTu);
                Image3 = DrawImage3(sc3, ang, !fJieJinTu);
            }
            // Without fJieJinTu, only Image3 and Image4 are placed, so only their heights set the
            // row height.
            float maxHeight = GetMaxHeigth(mImages);
            if (!fJieJinTu)
                maxHeight = GetMaxHeigth(Image3, Image4);

            float moveX = 0;
            // Images go left to right with a 30-unit gap.
            for (int i = 0; i < 4; i++)
            {
                if (!fJieJinTu && i < 2) continue;
                PutImageH(mImages[i], des, maxHeight, moveX, 0);
                moveX += mImages[i].Width + 30;
            }
            return ls;
        }
        /// <summary>
        /// 第二种组合模式
        /// </summary>
        List<EImage> OutPutImageB(bool fJieJinTu)
        {
            // Layout 2 places Image1 and Image2 in one row, then Image3 and Image4 in a second
            // row.
            List<EImage> ls = new List<EImage>();
            EImage des = new EImage();
            ls.Add(des);
            if (Image2.Height > Image1.Height)
            {
                float he = (float)Image2.Height / mZhu.SteelCount;
                float h1 = Math.Max(Image1.Height, 120);
                int count = (int)(h1 / he);
                // The steel table is split into columns that fit the larger of Image1's height and
                // 120.
                Image2 = DrawImage2b(sc2, true, count);
            }
            if (Image4.Height > Image3.Height)
            {
                float he = (float)Image4.Height / mZhu.GuJinCount;
                int count = (int)(Image3.Height / he);
                if (count > 0)
                    Image4 = DrawImage4b(sc4, true, count);
            }
            EImage[] ims = new[] { Image1, Image2 };
            float maxHeight = GetMaxHeigth(ims);
            float moveX = 0;
            for (int i = 0; i < ims.Length; i++)
            {
                if (!fJieJinTu) continue;
                PutImageH(ims[i], des, maxHeight, moveX, 0);
                moveX += ims[i].Width + 30;
            }
            // Without fJieJinTu, the first row is not drawn, so the second row starts at the top
            // of the page.
            if (!fJieJinTu) maxHeight = 0;
            ims = new[] { Image3, Image4 };
            // If the first row is taller than 1000, the second row goes on a new page. Otherwise
            // it sits on the same page, 20 below the first row.
            if (maxHeight > 1000)
            {
                EImage d2 = new EImage();
                ls.Add(d2);
                maxHeight = GetMaxHeigth(ims);
                moveX = 0;
                for (int i = 0; i < ims.Length; i++)
                {
                    PutImageH(ims[i], d2, maxHeight, moveX, 0);
                    moveX += ims[i].Width + 30;
                }
            }
            else
            {
                float h1 = maxHeight + 20;
                if (maxHeight == 0) h1 = 0;
                maxHeight = GetMaxHeigth(ims);
                moveX = 0;
                for (int i = 0; i < ims.Length; i++)
                {
                    PutImageH(ims[i], des, maxHeight, moveX, h1);
                    moveX += ims[i].Width + 30;
                }
            }
            return ls;
        }

        /// <summary>
        /// Third composite model
        /// </summary>
        List<EImage> OutPutImageC(bool fJieJinTu)
        {
            // Layout 3 redraws both tables as horizontal rows and centres every image within a
            // width of 710, stacking them 20 apart.
            List<EImage> ls = new List<EImage>();
            EImage des = new EImage();
            ls.Add(des);
            int count;
            if (Image2.Width > 0 && Image2.Height > 0)
            {
                // Entries per row are 710 divided by the table width; for example, width 100 gives
                // 7.
                count = (int)(710 / Image2.Width);
                Image2 = DrawImage2b(sc2, false, count);
            }
            if (Image4.Width > 0 && Image4.Height > 0)
            {
                count = (int)(710 / Image4.Width);
                Image4 = DrawImage4b(sc4, false, count);
            }
            EImage[] ims = new[] { Image1, Image2, Image3, Image4 };
            // If Image1 and Image2 together are taller than 1000, Image3 and Image4 go on a second
            // page.
            if (Image1.Height + Image2.Height > 1000)
            {
                float moveY = 0;
                for (int i = 0; i < 2; i++)
                {
                    if (!fJieJinTu) continue;
                    PutImageV(ims[i], des, 710, moveY);
                    moveY += ims[i].Height + 20;
                }
                EImage d2 = new EImage();
                moveY = 0;
                for (int i = 2; i < 4; i++)
                {
                    PutImageV(ims[i], d2, 710, moveY);
                    moveY += ims[i].Height + 20;
                }
                ls.Add(d2);
            }
            else
            {
                float moveY = 0;
                for (int i = 0; i < ims.Length; i++)
                {
                    if (!fJieJinTu && i < 2) continue;
                    PutImageV(ims[i], des, 710, moveY);
                    moveY += ims[i].Height + 20;
                }
            }
            return ls;
        }
        internal List<EImage> GetOutPutImage(bool fJieJinTu)
        {
            List<EImage> ls = new List<EImage>();
            // ComposeImage returns only 1, 2 or 3, so one of the branches always replaces the
            // empty list.
            int typeNum = ComposeImage();
            ///输出东西
            if (typeNum == 1)
                ls = OutPutImageA(fJieJinTu);
            else if (typeNum == 2)
                ls = OutPutImageB(fJieJinTu);
            else if (typeNum == 3)
                ls = OutPutImageC(fJieJinTu);

            return ls;
        }
        void PutImageH(EImage image, EImage desImage, float maxheight, float xMove, float yMove)
        {
            desImage.PushMatrix();
            // The image is offset by 0.6 of the height difference plus yMove. For example,
            // maxheight 200 and image height 100 give 60 + yMove. Push and Pop stop the offsets
            // from adding up between placements.
            float real = (maxheight - image.Height) * .6f + yMove;
            desImage.Translate(xMove, real);
            image.Draw(desImage);
            desImage.PopMatrix();
        }
        void PutImageV(EImage image, EImage desImage, float maxwidth, float yMove)
        {
            desImage.PushMatrix();
            // The image is centred within maxwidth, and wider images start at 0. For example, 710
            // and a width of 310 give 200.
            float real = (maxwidth - image.Width) * .5f;
            if (real < 0) real = 0;
            desImage.Translate(real, yMove);
            image.Draw(desImage);
            desImage.PopMatrix();
        }
    }
}
