/*
 * Holds a ruler figure made of two measured points and a dimension-line point. It decides from
 * where the third point lies whether the dimension is horizontal, vertical or aligned, and draws
 * it as a rotated dimension. SetPoint must run after StartPoint or EndPoint change, so that rv and
 * DimensionPoint stay consistent.
 */
namespace GalriLio
{
  using System;
  using System.Linq;
  using System.Drawing;
  using Grand;
  using Forming;

  /// <summary>
  /// 标尺绘图
  /// </summary>
  public class BiaoChiDrawFigure : Figure
  {
    internal Pointf StartPoint;
    internal Pointf EndPoint;
    internal Pointf DimensionPoint;

    /// <summary>
    /// Direction the dimension measures along. Only SetPoint sets it, and Draw passes it to
    /// DimRotated.
    /// </summary>
    Vectorf rv;  //标尺方向

    //父对象
    internal FigureList GetEntityList() { return Doc == null ? null : Doc.Entitys as FigureList; }

    // 实例初始化
    public BiaoChiDrawFigure() { }
    public BiaoChiDrawFigure(Pointf p1, Pointf p2, Pointf p3) 
    {
      Color = VerClass.DimensionGreen;
      this.StartPoint = p1;
      this.EndPoint = p2;
      SetPoint(p3);
    }

    public void SetPoint(Pointf p3)
    {
      Boundf b = new Boundf(StartPoint, EndPoint);
      bool b4 = !b.Contains(p3);
      // A flat box, or a p3 outside the box but within its X span, gives a horizontal dimension;
      // for example, start (0,0) and end (100,0) stay horizontal wherever p3 is.
      if (b.Height <= 1 || (b4 && p3.X >= b.X1 && p3.X <= b.X2))
      {
        rv = Vectorf.XAxis;
        DimensionPoint = new Pointf(EndPoint.X, p3.Y);
      }
      else if (b.Width <= 1 || (b4 && p3.Y >= b.Y1 && p3.Y <= b.Y2))
      {
        // Reached for a narrow box, or for a p3 outside the box but level with it. DimensionPoint
        // takes p3's X and EndPoint's Y.
        rv = Vectorf.YAxis;
        DimensionPoint = new Pointf(p3.X, EndPoint.Y);
      }
      else
      {
        rv = (EndPoint - StartPoint).Normal();
        // f is the signed distance of p3 from the line through EndPoint along rv, so
        // DimensionPoint sits off EndPoint perpendicular to the measured segment.
        float f = rv.R90 * (p3 - this.EndPoint);
        this.DimensionPoint = this.EndPoint + rv.R90 * f;
      }
    }

    protected override void Draw(Monitor g)
    {
      // Zero-length rulers are skipped, such as a jig's first frame where all three points
      // coincide.
      if (StartPoint == EndPoint) return;
      g.SetColor(Color.White);
      Monitor.DimRotated(g, VerClass.CreateZeroScaleDimensionStyle(), rv, StartPoint, EndPoint, DimensionPoint, null);
    }

    internal void DrawNow(Monitor g)
    {
      Draw(g);
    }
  }

}
