/*
 * A grip that draws as a dark red square and, when selected, shows a dimension from its point to a
 * green square shifted along X by Offset, labelled with Offset times Direction. Typed input goes
 * to ApplyInput, which evaluates the expression and rounds the result. That value then trims the
 * head of a ChangGangJinView when Direction is -1, or its tail otherwise, inside one undo record.
 */
using System;
using Grand;
using Snow;
using System.Drawing;
using System.Windows.Forms; 
using BeamSettings;

namespace BeamGrips
{
    /// <summary>
    /// 简谱尺寸运算夹点
    /// </summary>
    internal class OffsetGrip : Grip
    {
        internal Int32 Direction;

        internal Int32 Offset;

        internal Int32 GetOffset()
        {
            return Offset;
        }

        /// <param name="point">世界坐标点</param>
        /// <param name="data">object类型的int，-1=左侧尺寸，1=右侧尺寸</param>
        public OffsetGrip(Point3d point, object data)
            : base(point, data)
        {
            Direction = 1;

            Offset = 0;

            // The data argument must be a boxed int; any other type makes this unboxing cast
            // throw.
            this.Direction = (Int32)data;

            // Assigning ApplyInput routes text typed for this grip through that method.
            InputString = ApplyInput;

            HideEntity = true;
        }

        public override void Draw(Geometry g, double size)
        {
            DrawSquare(g, size, Color.DarkRed, this.Point);
        }

        private void DrawSquare(Geometry g, double size, Color _color, Point3d p)
        {
            // PushMatrix and PopMatrix bracket the translate and scale, so the square is placed at
            // p and scaled by size without affecting later drawing.
            g.PushMatrix();
            g.SetColor(_color);
            g.Translated(p);
            g.Scaled(size, size, 1);
            // A 12 by 12 square from -6 to 6 is centred on the origin, so after translation it is
            // centred on p.
            g.FillRectangle(new Point2d(-6, -6), 12, 12);
            g.PopMatrix();
        }

        public override void SelectDraw(Geometry g, double size)
        {
            Int32 d = GetOffset();//尺寸，参考点到箭头顶端的距离

            // The offset point moves along X only and keeps the grip's Y.
            Point3d a = new Point3d(Point.X + d, Point.Y, 0);

            //绘制箭头
            DrawSquare(
                g,
                size,
                UtilityBeam.VerClass.GreenLine,
                a);

            //绘制尺寸线
            g.DrawLine(a.X, Point.Y - 30, a.X, Point.Y + 30);//右侧竖线
            g.DrawLine(Point.X, Point.Y, a.X, Point.Y);//横线
            // Both end ticks span 30 units above and below the dimension line.
            g.DrawLine(Point.X, Point.Y - 30, Point.X, Point.Y + 30);//左侧竖线

            //绘制文字
            Geometry.DrawLineString(g,
            //文本数字=被拖动的尺寸*方向（箭头指向和文本方向相同）
                (this.Direction * d).ToString(),
                Point.To2d(),
                new Point2d(a.X, Point.Y), 150, 20, 0.7);
        }

        private Boolean ApplyInput(Snow.Entity entity, Snow.Grip grip, String input, Grand.Point3d point)
        {
            UtilityBeam.ChangGangJinView view = (UtilityBeam.ChangGangJinView)entity;

            // Direction -1 takes the start spec, and any other direction takes GetSpec.
            Grand.JB_ZJ spec = this.Direction == -1 ?
                view.GetStartSpec() :
                view.GetSpec();

            Snow.SnowDraw doc = grip.entity.Doc();

            // The expression is evaluated with the names x and d paired to the spec's ZJ value and
            // to the Lae length from the setup, and the result passes through RoundToTenth.
            Int32 value = GeometryHelpers.RoundToTenth(Grand.Exp.Eval(
                input,
                false,
                "x",
                spec.ZJ.ToInt32(),
                "d",
                GeometryHelpers.Setup.GetLae(
                    UtilityBeam.GarvoriaFrom.CurrentView.BeamType,
                    spec,
                    view.GetCategory() == UtilityBeam.BeamGangJinType.左腰筋,
                    true,
                    false)));

            // The RevokeModify for the view is added before the trim, so the trim and its undo
            // data form one recorded step closed by EndRecord.
            doc.StartRecord();
            doc.AddRecord(new Snow.RevokeModify(view));

            if (this.Direction == -1)
            {
                // Extending an end by the negated value is trimming it by the value.
                view.TrimHead(value, true);
            }
            else
            {
                view.TrimTail(value);
            }


            doc.EndRecord();

            // It returns false after every applied input.
            return false;
        }
    }
}
