/*
 * Wraps a structural member between two points, drawn with markers at both ends and an editable
 * label on a leader line. Grips move either end, the leader, or the start and end offsets. Each
 * edit writes the leader point back as the label position and updates placement with false;
 * construction updates with true.
 */
namespace GalriLio
{
  using System.Collections.Generic;
  using System.Drawing;
  using Grand;
  using Forming;
  using StructuralMembers;
  using Grips;
  using App.Geometry.Extensions;

  /// <summary>
  /// 拉钩绘图
  /// </summary>
  public class StructuredLineFigure : Figure, IFileObject
  {
    internal StructuralMember Model;
    public StructuredLineFigure()
    {
      Model = null;
      Color = VerClass.PrimaryRed;
    }
    /// <summary>
    /// Rebuilds the two vertices from the model's end points on each call, so drawing follows grip
    /// edits.
    /// </summary>
    VertexF[] htvertexList() { return new VertexF[] { new VertexF(Model.StartPoint.X, Model.StartPoint.Y), new VertexF(Model.EndPoint.X, Model.EndPoint.Y) }; }

    /// <summary>
    /// 获取父集合
    /// </summary>
    /// <returns></returns>
    internal FigureList GetEntityList() { return Doc == null ? null : Doc.Entitys as FigureList; }

    public StructuredLineFigure(Pointf sp, Pointf ep, short slen, short elen, StructModel baseStruct)
    {
      Model = null;
      Model = new StructuralMember(sp, ep, slen, elen, baseStruct);
      Color = VerClass.PrimaryRed;
      Model.UpdateLabelPlacement(true);
    }
    /// <summary>
    /// 构建单次创建
    /// </summary>
    /// <param name="model"></param>
    internal StructuredLineFigure(StructuralMember model)
    {
      Model = null;
      Model = model;
      Color = VerClass.PrimaryRed;
      Model.UpdateLabelPlacement(true);
    }

    //自定义绘图
    protected override void Draw(Monitor g)
    {
      g.SetColor(Color);
      g.Around(htvertexList(), (int)Model.StartConnection, (int)Model.EndConnection, 5, 8);

      //绘制标注
      if (GetEntityList() != null && !GetEntityList().IsExporting)
      {
        // Drawn only inside a FigureList that is not exporting. The label sits 30 units above the
        // leader's midpoint.
        Point2d[] ps = Model.GetLeaderPoints();
        g.SetColor(VerClass.NeutralGray);
        g.DrawLine(ps[0].ToPointf(), ps[1].ToPointf());  //标注长度
        g.SetColor(VerClass.WarningRed);
        g.SetEdit(Model.LabelText());     //编辑名称
        g.DrawText(Model.LabelText(), ps[0].Mid(ps[1]).ToPointf() + Vectorf.YAxis * 30, (float)VerClass.MaxTextHeight, 0, 1, 1);  //标注尺寸值
      }
    }

    //输入
    protected override bool ReceiveInput(string edit, string value)
    {
      // Takes any value as the section name and always returns true.
      Model.SetSectionName(value);
      Model.UpdateLabelPlacement(false);
      return true;
    }

    // 实时跟新数据
    protected override void GetGrips(List<Grip> gs)
    {
      // Grip data is {this, kind, end}: kind 0 moves an end point, 1 the leader, 2 an offset. An
      // end of 0 means the start and 1 the end.
      gs.Add(new Grip(Model.StartPoint, new object[] { this, 0 , 0}, false));      //头点
      gs.Add(new Grip(Model.EndPoint, new object[] { this, 0 , 1}, false));      //底部点
      Point2d[] ps = Model.GetLeaderPoints();
      gs.Add(new PointGrip(ps[0].ToPointf(), new object[] { this, 1 , 0}));        //长度
      gs.Add(new Grip(Model.StartOffsetMidpoint(), new object[] { this, 2 , 0}, false));         //左尺寸
      gs.Add(new Grip(Model.EndOffsetMidpoint(), new object[] { this, 2 , 1}, false));         //右尺寸
    }
    protected override void MoveGrip(Grip gp, Vectorf v)
    {
      Pointf p = gp.Point + v;
      object[] d = (object[])gp.Data;
      // Starts as the current leader point, so SetLabelPosition leaves the label in place unless
      // the leader grip moved.
      Pointf ep = Model.GetLeaderPoints()[0].ToPointf();
      switch ((int)d[1])
      {
        case 0: if ((int)d[2] == 0) { Model.StartPoint = p; } else { Model.EndPoint = p; }; break;
        case 1: ep = p; break;
        case 2:
            if ((int)d[2] == 0) { Model.SetStartOffset(p); } else { Model.SetEndOffset(p); }
            break;
      }
      Model.SetLabelPosition(ep.X, ep.Y);
      Model.UpdateLabelPlacement(false);
    }

    //绘制拉钩渲染
    internal void DrawExtension(Monitor g)
    {
      Point2d[] ps = Model.GetLeaderPoints();
      Pointf bz = Model.GetLabelAnchor().ToPointf();
      // Runs from the label anchor to the first leader point when LabelOnRight is set, otherwise
      // to the second.
      g.DrawLine(bz, Model.LabelOnRight ? ps[0].ToPointf() : ps[1].ToPointf());  //标注线
    }

    //文件IO
    public override void WriteFile(FStream f)
    {
      base.WriteFile(f);
      // ReadFile discards this byte right after the base data, so the two methods must stay in
      // step.
      f.WriteByte(0);
      Model.ReadFrom(f);
    }
    public override void ReadFile(FStream f)
    {
      base.ReadFile(f);
      f.ReadByte();
      Model = new StructuralMember();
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
