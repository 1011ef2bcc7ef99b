namespace GalriLio
{
  using System.Collections.Generic;
  using Grand;
  using Forming;
  using StructuralMembers;
  using App.Geometry.Extensions;

  /// <summary>
  /// 拉钩 (tie hook) on the template canvas: a StructuralMember drawn as a bar with its end hooks
  /// and its label, as FigureObject draws its Stretches.
  /// </summary>
  public class LaGouGDI : Figure, IFileObject
  {
    internal StructuralMember Member;
    public LaGouGDI()
    {
      Member = null;
      Color = VerClass.PrimaryRed;
    }

    internal LaGouGDI(StructuralMember member) : this()
    {
      Member = member;
      Member.UpdateLabelPlacement(true);
    }

    internal FigureList GetEntityList() { return Doc == null ? null : Doc.Entitys as FigureList; }

    protected override void Draw(Monitor g)
    {
      g.SetColor(Color);
      new Around(Member.GetEndpointVertices(), (int)Member.StartConnection, (int)Member.EndConnection, g.DrawLine).Draw(6);
      if (GetEntityList() != null && GetEntityList().IsExporting)
        return;
      Point2d[] seg = Member.GetLabelSegment();
      g.SetColor(VerClass.WarningRed);
      g.SetEdit(Member.LabelText());
      g.DrawText(Member.LabelText(), seg[0].Mid(seg[1]).ToPointf() + Vectorf.YAxis * 30, (float)VerClass.MaxTextHeight, 0, 1, 1);
      g.SetColor(VerClass.NeutralGray);
      g.DrawLine(seg[0].ToPointf(), seg[1].ToPointf());
      g.DrawLine(seg[Member.LabelOnRight ? 0 : 1].ToPointf(), Member.StartPoint);
    }

    protected override void GetGrips(List<Grip> gs)
    {
      // Grip data is { figure, kind }: kind 0 the start, 1 the end, 2 the label.
      gs.Add(new Grip(Member.StartPoint, new object[] { this, 0 }, false));
      gs.Add(new Grip(Member.EndPoint, new object[] { this, 1 }, false));
      gs.Add(new Grip(Member.GetLeaderPoints()[0].ToPointf(), new object[] { this, 2 }, false));
    }

    protected override void MoveGrip(Grip gp, Vectorf v)
    {
      Pointf p = gp.Point + v;
      switch ((int)((object[])gp.Data)[1])
      {
        case 0: Member.StartPoint = p; break;
        case 1: Member.EndPoint = p; break;
        default: Member.SetLabelPosition(p.X, p.Y); break;
      }
      Member.UpdateLabelPlacement(false);
    }

    protected override bool ReceiveInput(string edit, string value)
    {
      Member.SetSectionName(value);
      return true;
    }

    // StructuralMember's ReadFrom writes and WriteTo reads.
    public override void WriteFile(FStream f)
    {
      base.WriteFile(f);
      f.WriteByte(0);
      Member.ReadFrom(f);
    }
    public override void ReadFile(FStream f)
    {
      base.ReadFile(f);
      f.ReadByte();
      Member = new StructuralMember();
      Member.WriteTo(f);
    }

    public void Read(IReadObject f) { ReadFile((FStream)f); }
    public void Write(IWriteObject f) { WriteFile((FStream)f); }
  }
}
