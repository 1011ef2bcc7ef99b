/*
 * A plain two-point line drawn in its Color, with one grip per end, saved as a zero byte followed
 * by both points.
 */
namespace GalriLio
{
  using System.Collections.Generic;
  using System.Drawing;
  using Grand;
  using Forming;

  public class LineFigure : Figure
  {
    internal Pointf StartPoint;
    internal Pointf EndPoint;

    //父对象
    internal FigureList GetEntityList() { return Doc == null ? null : Doc.Entitys as FigureList; }
    //取单位法向量
    internal Vectorf GetPerpendicular()
    {
      // Normalises the start-to-end direction before applying R90, so the result depends on
      // orientation, not length.
      Vectorf v = EndPoint - StartPoint;
      v = v.Normal();
      return v.R90;
    }

    //实例化
    public LineFigure() { Color = Color.White; }
    /// <summary>
    /// Uses only the first two vertices; an array shorter than two throws IndexOutOfRangeException.
    /// </summary>
    public LineFigure(VertexF[] pts)
    {
      StartPoint = pts[0].Point;
      EndPoint = pts[1].Point;
      Color = Color.White;
    }
    //绘制
    protected override void Draw(Monitor g)
    {
      g.SetColor(Color);
      g.DrawLine(StartPoint, EndPoint);
    }
    //夹点操作
    protected override void GetGrips(List<Grip> gs)
    {
      // Grip data is a boxed int, 0 for the start and 1 for the end, which MoveGrip unboxes.
      gs.Add(new Grip(StartPoint, 0, false));
      gs.Add(new Grip(EndPoint, 1, false));
    }
    protected override void MoveGrip(Grip gp, Vectorf v)
    {
      Pointf p = gp.Point + v;
      switch ((int)gp.Data)
      {
        case 0: StartPoint = p; break;
        case 1: EndPoint = p; break;
      }
    }

    //文件IO
    public override void WriteFile(FStream f)
    {
      // No base data is written here. ReadFile reads the same byte and then the two points in this
      // order.
      f.WriteByte(0);
      f.WritePointf(StartPoint);
      f.WritePointf(EndPoint);
    }
    public override void ReadFile(FStream f)
    {
      f.ReadByte();
      StartPoint = f.ReadPointf();
      EndPoint = f.ReadPointf();
    }
  }
}
