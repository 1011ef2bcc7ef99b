/*
 * Draws a chain of points as filled circles with crosshairs, plus an editable label and a length
 * line, and edits the chain through grips. The grips drag vertices, move the label end point, or
 * use a crosshair marker to add a vertex or space vertices evenly along the parent frame's
 * outline. Each grip edit writes the end point back as the label offset and refreshes with false;
 * construction refreshes with true.
 */
namespace GalriLio
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Drawing;
  using Grand;
  using Forming;
  using PolylineModel;
  using CrosshairMarkers;
  using App.Geometry.Extensions;

  /// <summary>
  /// 钢筋绘图
  /// </summary>
  public class GangJinGDI : Figure, IFileObject
  {
    internal PointChain Model;
    public GangJinGDI()
    {
      Model = null;
      Color = VerClass.MagentaHighlight;
    }

    /// <summary>
    /// 获取父集合
    /// </summary>
    /// <returns></returns>
    internal FigureList GetEntityList() { return Doc == null ? null : Doc.Entitys as FigureList; }

    //创建构造钢筋
    public GangJinGDI(IList<Pointf> p1, BaseStruct baseStruct)
    {
      Model = null;
      Model = new PointChain(p1.ToArray(), baseStruct);
      Color = VerClass.MagentaHighlight;
      Model.Refresh(true);
    }
    //重写自定义绘图
    protected override void Draw(Monitor g)
    {
      foreach (Pointf p in Model.Points)
      {
        g.SetColor(Color);
        g.FillCircle(p, 11);
        g.SetColor(VerClass.TextRed);
        g.DrawLine(p + Vectorf.XAxis * 15, p - Vectorf.XAxis * 15);
        g.DrawLine(p + Vectorf.YAxis * 15, p - Vectorf.YAxis * 15);
      }
      //绘制标注
      if (GetEntityList() != null && !GetEntityList().IsExporting)
      {
        // Reached only inside a FigureList that is not exporting. The label goes 30 units above
        // the midpoint of the two arrow points.
        Point2d[] ws = Model.GetArrowPoints();
        Pointf mp = ws[0].Mid(ws[1]).ToPointf();  //标注点
        g.SetColor(VerClass.WarningRed);
        g.SetEdit(Model.BuildLabel());     //标注编辑
        g.DrawText(Model.BuildLabel(), mp + Vectorf.YAxis * 30, (float)VerClass.MaxTextHeight, 0, 1, 1);  //标注尺寸值
        g.SetColor(VerClass.NeutralGray);
        g.DrawLine(ws[0].ToPointf(), ws[1].ToPointf());  //标注长度
      }
    }

    //夹点操作
    protected override void GetGrips(List<Grip> gs)
    {
      //添加顶点夹点
      for (int i = 0; i < Model.Points.Length; i++)
      {
        // Grip data is {this, kind, index}: kind 0 is a vertex, 1 the end point, 2 the marker.
        // MoveGrip switches on the kind.
        gs.Add(new Grip(Model.Points[i], new object[] { this, 0, i }, false));    //各个顶点夹点
      }
      Pointf ep = Model.GetArrowPoints()[0].ToPointf();
      gs.Add(new Grip(ep, new object[] { this, 1 }, false));  //终点夹点
      gs.Add(new CrosshairMarker(ep + Vectorf.YAxis * 30, new object[] { this, 2 }));  //长度移动文本夹点
    }

    protected override void MoveGrip(Grip gp, Vectorf v)
    {
      Pointf p = gp.Point + v;
      object[] d = (object[])gp.Data;
      // Starts as the current end point, so the offset is kept unless the kind 1 grip moved.
      Pointf ep = Model.GetArrowPoints()[0].ToPointf();
      switch ((int)d[1])
      {
        case 0:
          int index = (int)d[2];
          Model.Points[index] = p; break;
        case 1: ep = p; break;
        case 2:
          Model.FixedLength = -1;
          // The marker starts 30 units above ep. Dropping it within 5 units of ep aligns the
          // vertices when there are more than two; dropping it anywhere else appends p as a
          // vertex.
          if (p.Equals(ep,5) && Model.Points.Length>2) { AlignPoints(); }   //点合并
          else GeometryHelpers.AppendItem(ref Model.Points, p);                       //点增加
          break;
      }
      Model.SetOffsetFrom(ep.X, ep.Y);
      Model.Refresh(false);
    }
    /// <summary>
    /// 智能调整多点线
    /// </summary>
    internal void AlignPoints()
    {
        FigureList father = GetEntityList();
        if (father == null) return;
        var segs = father.Frame.Outline.GetSegments();
        List<Tuple<Segment,List<Tuple<Pointf,int>>>> uz = new List<Tuple<Segment,List<Tuple<Pointf,int>>>>();
        //获取每段链接的点
        foreach (var s in segs)
        {
          List<Tuple<Pointf,int>> pk = new List<Tuple<Pointf,int>>();
          for (int  i = 0;  i < Model.Points.Length;  i++)
          { 
            Pointf p = Model.Points[i];
            Vectorf n = s.Vector.Normal();              //单位向量
            Vectorf v = p - s.Start;
            double rv = n * v;
            // Skips vertices whose projection lies more than 5 units beyond either end of the
            // segment, or whose perpendicular distance exceeds 10.
            if (rv < -5 || rv > s.Vector.Length() + 5) continue;           //胡乱一段为了忽略斜的点
            if (Math.Abs(v * n.R90) > 10) continue;
            pk.Add(new Tuple<Pointf, int>(p,i));                 //添加
          }
        // Segments with fewer than three nearby vertices are left unchanged.
        if (pk.Count < 3) { continue; }
        uz.Add(new Tuple<Segment, List<Tuple<Pointf, int>>>(s, pk));
      }
      //进行分段调整
      foreach (var u in uz)
      {
        Segment s = u.Item1;
        Vectorf v = s.Vector.Normal();
        List<Tuple<Pointf, int>> pts = u.Item2.ToList();
        pts.Sort((a, b) =>
         {
           Vectorf av = a.Item1 - s.Start;
           float af = av.Length();
           return af.CompareTo((b.Item1 - s.Start).Length());
         });
        Pointf sp = pts[0].Item1;
        Pointf ep = pts.Last().Item1;
        v = (ep - sp).Normal();
        // Respaces vertices evenly between the nearest and the farthest from the segment start;
        // distances 0, 30 and 100 become 0, 50 and 100. A vertex near two segments is moved by
        // each, and the later segment wins.
        Vectorf ts = (ep - sp).Length()/(pts.Count-1) * v;
        for (int i = 0; i < pts.Count; i++)
        {
          var k = pts[i];
          Model.Points[k.Item2] = sp + ts * i;
        }
      }

    }

    //输入
    protected override bool ReceiveInput(string edit, string value)
    {
      // Hands any value to ParseSpec, refreshes, and always reports the input as accepted.
      Model.ParseSpec(value);
      Model.Refresh(false);
      return true;
    }

    //拉钩示意
    internal void DrawDragLine(Monitor g)
    {
      Point2d[] ps = Model.GetArrowPoints();
      // Picks the first arrow point when IsForward is set, otherwise the second, and draws to the
      // vertex at SelectedIndex.
      Pointf ep = ps[Model.IsForward ? 0 : 1].ToPointf();
      g.DrawLine(ep, Model.Points[Model.SelectedIndex]);  //标注线
    }

    //文件IO
    public override void WriteFile(FStream f)
    {
      base.WriteFile(f);
      // ReadFile consumes this byte right after the base data, so both methods must keep this
      // order.
      f.WriteByte(0);
      Model.ReadFrom(f);
    }
    public override void ReadFile(FStream f)
    {
      base.ReadFile(f);
      f.ReadByte();
      Model = new PointChain();
      Model.WriteTo(f);
    }

    // IFileObject 成员
    public void Read(IReadObject f) { ReadFile((FStream)f); }
    /// <summary>
    /// Read above and this method cast to FStream, so any other reader or writer type throws
    /// InvalidCastException.
    /// </summary>
    public void Write(IWriteObject f) { WriteFile((FStream)f); }
  }
}
