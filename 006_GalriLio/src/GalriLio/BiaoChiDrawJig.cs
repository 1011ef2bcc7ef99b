/*
 * Drives interactive placement of a ruler figure. While Statu is false the cursor sets the end
 * point; after that it only moves the dimension line.
 */
namespace GalriLio
{
  using System;
  using Grand;
  using Forming;

  /// <summary>
  /// 标尺绘图jig
  /// </summary>
  public class BiaoChiDrawJig : DrawJig
  {
    //终点
    public Pointf EndPoint { get { return entity.EndPoint; } }
    public BiaoChiDrawFigure entity;
    public bool Statu;

    // 构建
    public BiaoChiDrawJig(Pointf pt)
    {
      entity = null;
      Statu = false;
      entity = new BiaoChiDrawFigure(pt, pt, pt);
    }

    //精确输入长度
    public void SetEp(int len)
    {
      Vectorf v = (entity.EndPoint - entity.StartPoint).Normal();
      // Keeps the current direction and rescales the length; for example, start (0,0), end (3,4)
      // and len 10 give (6,8).
      entity.EndPoint = entity.StartPoint + v * len;
    }

    public override void WorldDraw(Pointf pt, Monitor g)
    {
      if (Statu == false)
      {
        //正交控制
        if (Math.Abs(pt.X - entity.StartPoint.X) < 8) pt.X = entity.StartPoint.X;
        // Together with the previous line, snaps to the start point's column or row when within 8
        // units, giving orthogonal rulers.
        if (Math.Abs(pt.Y - entity.StartPoint.Y) < 8) pt.Y = entity.StartPoint.Y;
        entity.EndPoint = pt;
      }

      entity.SetPoint(pt);
      entity.DrawNow(g);
    }
  }
}
