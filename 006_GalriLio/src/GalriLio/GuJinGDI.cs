namespace GalriLio
{
  using System.Collections.Generic;
  using Grand;
  using Forming;
  using StructureLines;
  using App.Geometry.Extensions;

  /// <summary>
  /// 箍筋 (hooped bar) on the template canvas: a StructureLine drawn with its end hooks and its
  /// label, as FigureObject draws its Arcs.
  /// </summary>
  public class GuJinGDI : Figure, IFileObject
  {
    internal StructureLine Polyline;
    public GuJinGDI()
    {
      Polyline = null;
      Color = VerClass.PrimaryRed;
    }

    internal GuJinGDI(Pointf[] pts, StructModel model) : this()
    {
      Polyline = new StructureLine(pts, model);
      Polyline.SetTruss(true);
    }

    internal FigureList GetEntityList() { return Doc == null ? null : Doc.Entitys as FigureList; }

    protected override void Draw(Monitor g)
    {
      g.SetColor(Color);
      new Around(Polyline.VertexArray, (int)Polyline.StartKind, (int)Polyline.EndKind, g.DrawLine).Draw(6);
      if (GetEntityList() != null && GetEntityList().IsExporting)
        return;
      Point2d[] l = Polyline.LeaderPoints;
      g.SetColor(VerClass.WarningRed);
      g.SetEdit(Polyline.Label);
      g.DrawText(Polyline.Label, l[0].Mid(l[1]).ToPointf() + Vectorf.YAxis * 30, (float)VerClass.MaxTextHeight, 0, 1, 1);
      g.SetColor(VerClass.NeutralGray);
      g.DrawLine(l[0].ToPointf(), l[1].ToPointf());
    }

    protected override void GetGrips(List<Grip> gs)
    {
      // Grip data is { figure, kind, index }: kind 0 a vertex, kind 1 the label.
      for (int i = 0; i < Polyline.Vertices.Length; i++)
        gs.Add(new Grip(Polyline.Vertices[i], new object[] { this, 0, i }, false));
      gs.Add(new Grip(Polyline.EndPoints[0].ToPointf(), new object[] { this, 1 }, false));
    }

    protected override void MoveGrip(Grip gp, Vectorf v)
    {
      Pointf p = gp.Point + v;
      object[] d = (object[])gp.Data;
      if ((int)d[1] == 0)
        Polyline.MoveVertex(p, (int)d[2]);
      else
        Polyline.SetAnchor(p.X, p.Y);
    }

    protected override bool ReceiveInput(string edit, string value)
    {
      Polyline.Label = value;
      return true;
    }

    // StructureLine's ReadFrom writes and WriteTo reads.
    public override void WriteFile(FStream f)
    {
      base.WriteFile(f);
      f.WriteByte(0);
      Polyline.ReadFrom(f);
    }
    public override void ReadFile(FStream f)
    {
      base.ReadFile(f);
      f.ReadByte();
      Polyline = new StructureLine();
      Polyline.WriteTo(f);
    }

    public void Read(IReadObject f) { ReadFile((FStream)f); }
    public void Write(IWriteObject f) { WriteFile((FStream)f); }
  }
}
