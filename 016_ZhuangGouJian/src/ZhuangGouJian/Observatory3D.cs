/*
 * Draws a 3D line view of a box-shaped entity: the twelve edges of an XLen by YLen by VLen box
 * from the origin, then up to three rows of shapes through Geometry.DrawGuJing, one row per flag
 * in sections. The constructor caches the rows from BuildRebarRows, and Draw reads entries 0 to 2
 * for sizes and counts. The gap and flipped locals carry over from one row to the next.
 * VGJConverter supplies a fixed pair of standard string values to a type converter.
 */
using System;
using System.Collections.Generic;
using Snow;
using Grand;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Forming;
using PointProximity;

namespace ZhuangGouJian
{
    public class Observatory3D : Entity
    {
        /// <summary>
        /// Draw needs the two-argument constructor; with the empty one these fields stay null.
        /// </summary>
        ObservatoryEntity entity;
        /// <summary>
        /// Position X and Y give each shape's extents, and Ordinal gives how many are drawn in that
        /// row.
        /// </summary>
        List<PointLabel> rebarLabels;
        /// <summary>
        /// Index 0 turns on the Y-stepped row, 1 the X-stepped row and 2 the Z-stepped row; Draw
        /// reads all three indices.
        /// </summary>
        bool[] sections;

        public Observatory3D() { }

        public Observatory3D(ObservatoryEntity general, bool[] ss)
        {
            entity = general;
            sections = ss;
            rebarLabels = general.BuildRebarRows();
        }

        public override void Draw(Snow.Geometry g)
        {
            g.SetColor(System.Drawing.Color.White);

            // Three edges leave the origin, three leave the far corner, and the six below close
            // the box.
            g.DrawLine(new Point3d(), new Point3d(0, entity.YLen, 0));
            g.DrawLine(new Point3d(), new Point3d(0, 0, entity.VLen));
            g.DrawLine(new Point3d(), new Point3d(entity.XLen, 0, 0));

            g.DrawLine(new Point3d(entity.XLen, entity.YLen, entity.VLen), new Point3d(entity.XLen, 0, entity.VLen));
            g.DrawLine(new Point3d(entity.XLen, entity.YLen, entity.VLen), new Point3d(entity.XLen, entity.YLen, 0));
            g.DrawLine(new Point3d(entity.XLen, entity.YLen, entity.VLen), new Point3d(0, entity.YLen, entity.VLen));


            g.DrawLine(new Point3d(0, 0, entity.VLen), new Point3d(entity.XLen, 0, entity.VLen));
            g.DrawLine(new Point3d(entity.XLen, entity.YLen, 0), new Point3d(entity.XLen, 0, 0));
            g.DrawLine(new Point3d(0, entity.YLen, entity.VLen), new Point3d(0, entity.YLen, 0));
            g.DrawLine(new Point3d(entity.XLen, 0, 0), new Point3d(entity.XLen, 0, entity.VLen));
            g.DrawLine(new Point3d(0, 0, entity.VLen), new Point3d(0, entity.YLen, entity.VLen));
            g.DrawLine(new Point3d(0, entity.YLen, 0), new Point3d(entity.XLen, entity.YLen, 0));


            // When bearInside is false, the first two rows move inward by the horizontal rebar
            // size.
            int horizontalOffset = entity.bearInside ? 0 : entity.horizontalRebar.RoundToFive();
            // For example, XLen 1000 with cover 50 gives 900.
            int innerWidth = entity.XLen - entity.CoverThickness * 2;
            int innerDepth = entity.YLen - entity.CoverThickness * 2;
            int baseHeight = entity.PileHeadDepth + Math.Max(entity.xRebar.RoundToFive(), entity.horizontalRebar.RoundToFive()) + horizontalOffset;
            int offset = (entity.CoverThickness + horizontalOffset);

            int gap = entity.yRebar.Level;
            bool flipped = false;

            if (sections[0])
            {
                g.PushMatrix();
                {
                    // Each Translated inside the loop adds to this base, so shapes step
                    // cumulatively until PopMatrix.
                    g.Translated(new Point3d(offset, offset, baseHeight - horizontalOffset + (entity.bearInside ? 0 : -10)));
                    Point3d center = new Point3d(0, 0, rebarLabels[0].Position.Y);
                    // The first shape sits 30 in from the start, and the others sit gap apart.
                    for (int i = 0; i < rebarLabels[0].Ordinal; i++)
                    {
                        g.Translated(new Point3d(0, i == 0 ? 30 : gap, 0));
                        // Each pass toggles flipped, which switches between drawing from the
                        // origin and drawing from center with a reversed vector. This gives
                        // alternating orientations.
                        if (flipped) Geometry.DrawGuJing(g, new Point3d(), new Vector3d(rebarLabels[0].Position.X, 0, 0), new Vector3d(0, 0, rebarLabels[0].Position.Y), 120, 10, 20);
                        else Geometry.DrawGuJing(g, center, new Vector3d(0, 0, -rebarLabels[0].Position.Y), new Vector3d(rebarLabels[0].Position.X, 0, 0), 120, 10, 20);

                        // Before the last step, gap is widened so the last shape lands 30 short of
                        // the far side. With innerDepth 900, Level 200 and Ordinal 5, the shapes
                        // land at 30, 230, 430, 630 and then 630 + 240 = 870. With Ordinal 1 this
                        // never runs.
                        if (i == rebarLabels[0].Ordinal - 2) gap = innerDepth - entity.yRebar.Level * i - 60;
                        flipped = !flipped;
                    }
                }
                g.PopMatrix();
            }
            if (sections[1])
            {
                g.PushMatrix();
                {
                    g.Translated(new Point3d(offset, offset, entity.PileHeadDepth));
                    // This resets the gap left by the Y row, but flipped is not reset, so the
                    // alternation goes on from the previous row.
                    gap = entity.xRebar.Level;
                    Point3d center = new Point3d(0, 0, rebarLabels[1].Position.Y);

                    for (int i = 0; i < rebarLabels[1].Ordinal; i++)
                    {
                        g.Translated(new Point3d(i == 0 ? 30 : gap, 0, 0));
                        if (flipped) Geometry.DrawGuJing(g, new Point3d(), new Vector3d(0, rebarLabels[1].Position.X, 0), new Vector3d(0, 0, rebarLabels[1].Position.Y), 120, 10, 20);
                        else Geometry.DrawGuJing(g, center, new Vector3d(0, rebarLabels[1].Position.X, 0), new Vector3d(0, 0, -rebarLabels[1].Position.Y), 120, 10, 20);
                        // This uses the same rule as the Y row, applied along the inner width.
                        if (i == rebarLabels[1].Ordinal - 2) gap = innerWidth - entity.xRebar.Level * i - 60;
                        flipped = !flipped;
                    }
                }
                g.PopMatrix();
            }
            if (sections[2])
            {
                // This offset replaces the earlier one. When bearInside is true, it moves in by
                // twice the larger of the two rounded rebar sizes.
                offset = entity.CoverThickness + (entity.bearInside ? Math.Max(entity.xRebar.RoundToFive(), entity.horizontalRebar.RoundToFive()) * 2 : 0);

                g.PushMatrix();
                {
                    g.Translated(new Point3d(offset, offset, entity.PileHeadDepth));
                    gap = entity.horizontalRebar.Level;
                    Point3d center = new Point3d(rebarLabels[2].Position.X, 0, 0);

                    for (int i = 0; i < rebarLabels[2].Ordinal; i++)
                    {
                        // The shapes stack upward, 7 above the pile head first and then one
                        // horizontal rebar level apart.
                        g.Translated(new Point3d(0, 0, i == 0 ? 7 : entity.horizontalRebar.Level));
                        if (flipped) Geometry.DrawGuJing(g, new Point3d(), new Vector3d(rebarLabels[2].Position.X, 0, 0), new Vector3d(0, rebarLabels[2].Position.Y, 0), 120, 10, 20);
                        else Geometry.DrawGuJing(g, center, new Vector3d(-rebarLabels[2].Position.X, 0, 0), new Vector3d(0, rebarLabels[2].Position.Y, 0), 120, 10, 20);
                        flipped = !flipped;
                    }
                }
                g.PopMatrix();
            }
        }
    }

    public class VGJConverter : StringConverter
    {
        /// <summary>
        /// These two resource strings are the choices offered.
        /// </summary>
        public static string[] StandardValues = new string[] { StringTable.ResourceStrings.phdteOv8Jp(8022), StringTable.ResourceStrings.phdteOv8Jp(8036) };

        /// <summary>  
        /// 设置此字符串转换器支持从上下文中提供一组标准值。  
        /// </summary>  
        /// <param name="context">一个 TypeDescriptorContext，它提供格式上下文</param>  
        /// <returns>true，如果应调用GetStandardValues 来查找一组标准值可以从中选择；否则，false</returns>  
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>  
        /// 获取一组在指定格式化上下文中， 可以作为指定类型使用的标准值。  
        /// </summary>  
        /// <param name="context">一个 TypeDescriptorContext，它提供格式上下文</param>  
        /// <returns>TypeConverter.StandardValues，该值包含指定的上下文和类型的标准</returns>  
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A new collection is built on every call from the shared static array.
            return new TypeConverter.StandardValuesCollection(StandardValues);
        }
    }

}
