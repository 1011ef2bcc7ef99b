namespace GalriLio
{
  using System.Collections.Generic;
  using Grand;
  using Forming;
  using PlateProfiles;
  using App.Geometry.Extensions;

  /// <summary>
  /// 开口 (opening) on the template canvas: the rectangle of a PlateProfile with its label, as
  /// GangJinGDI shows a PointChain.
  /// </summary>
  public class KaiKouGDI : Figure, IFileObject
  {
    internal PlateProfile Profile;
    public KaiKouGDI()
    {
      Profile = null;
      Color = VerClass.PrimaryRed;
    }

    internal KaiKouGDI(PlateProfile profile) : this()
    {
      Profile = profile;
      Profile.AlignLabel(true);
    }

    internal FigureList GetEntityList() { return Doc == null ? null : Doc.Entitys as FigureList; }

    protected override void Draw(Monitor g)
    {
      g.SetColor(Color);
      g.DrawPolyline(Profile.GetOutlineVertices(), 1, true);
      // Label and leader are on-screen aids only, left out while exporting.
      if (GetEntityList() != null && GetEntityList().IsExporting)
        return;
      Point2d[] line = Profile.GetDimensionLine();
      Point2d[] leader = Profile.GetLeaderLine();
      g.SetColor(VerClass.WarningRed);
      g.SetEdit(Profile.GetLabelText());
      g.DrawText(Profile.GetLabelText(), line[0].Mid(line[1]).ToPointf() + Vectorf.YAxis * 30, (float)VerClass.MaxTextHeight, 0, 1, 1);
      g.SetColor(VerClass.NeutralGray);
      g.DrawLine(line[0].ToPointf(), line[1].ToPointf());
      g.DrawLine(leader[0].ToPointf(), leader[1].ToPointf());
    }

    protected override void GetGrips(List<Grip> gs)
    {
      // Grip data is { figure, kind, index }: kind 0 a corner, kind 1 the label.
      for (int i = 0; i < 4; i++)
        gs.Add(new Grip(Profile.GetCorner(i), new object[] { this, 0, i }, false));
      gs.Add(new Grip(Profile.GetDimensionLine()[0].ToPointf(), new object[] { this, 1 }, false));
    }

    protected override void MoveGrip(Grip gp, Vectorf v)
    {
      Pointf p = gp.Point + v;
      object[] d = (object[])gp.Data;
      if ((int)d[1] == 0)
        Profile.MoveCorner((int)d[2], p);
      else
        Profile.SetLabelShift(p.X, p.Y);
    }

    protected override bool ReceiveInput(string edit, string value)
    {
      Profile.SetModelText(value);
      return true;
    }

    // PlateProfile's ReadFrom writes and WriteTo reads (see IStreamSerializer's users).
    public override void WriteFile(FStream f)
    {
      base.WriteFile(f);
      f.WriteByte(0);
      Profile.ReadFrom(f);
    }
    public override void ReadFile(FStream f)
    {
      base.ReadFile(f);
      f.ReadByte();
      Profile = new PlateProfile();
      Profile.WriteTo(f);
    }

    public void Read(IReadObject f) { ReadFile((FStream)f); }
    public void Write(IWriteObject f) { WriteFile((FStream)f); }
  }
}
