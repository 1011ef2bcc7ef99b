/*
 * Draws a beam dimension figure as a row of filled dots between two points, plus, when not
 * exporting, a gray dimension line, a red editable label and cross marks at both ends. A
 * BeamDimension holds the points, label offset and layout; the grip, input and file methods each
 * change it and then call UpdateLayout so the next draw reflects it.
 */
namespace GalriLio
{
  using System.Drawing;
  using System.Collections.Generic;
  using Grand;
  using Forming;
  using DimensionDrafting;
  using App.Geometry.Extensions;
  
  public class GangJinJJGDI : Figure, IFileObject
  {
    internal BeamDimension dimensionData;
    public GangJinJJGDI()
    {
      this.dimensionData = null;
      this.Color = VerClass.MagentaHighlight;
    }
    /// <summary>
    /// Returns null when the figure is not attached to a document, so callers must check before
    /// using it.
    /// </summary>
    internal FigureList FigureEntities()
    {
      return base.Doc == null ? null : (FigureList)base.Doc.Entitys;
    }
    public GangJinJJGDI(Pointf p1, Pointf p2, StructModel model)
    {
      this.dimensionData = null;
      dimensionData = new BeamDimension(p1, p2, model);
      base.Color = Color.FromArgb(172, 0, 172);
      dimensionData.UpdateLayout(true);
    }
    protected override void Draw(Monitor g)
    {
      g.SetColor(base.Color);
      // Dots step from the start by the spacing and stop once less than one spacing is left, so
      // none lands on the end. Example: length 100, spacing 30 gives dots at 30, 60 and 90, with
      // 10 left over.
      int spacing = dimensionData.GetTickSpacing();
      Pointf point = dimensionData.StartPoint;
      Vectorf step = (dimensionData.EndPoint - point).Normal();
      double remaining = step * (dimensionData.EndPoint - point);
      step *= (float)spacing;
      while(remaining > spacing)
      {
        point += step;
        g.FillCircle(point, 5f);
        remaining -= spacing;
      }
      // Helper graphics are skipped during export so that only the dots are output.
      if(this.FigureEntities() != null && !this.FigureEntities().IsExporting)
      {
        g.SetColor(VerClass.NeutralGray);
        Point2d[] P = dimensionData.GetDimensionPoints();
        g.DrawLine(GeometryHelpers.ToPointf(P[0]), GeometryHelpers.ToPointf(P[1]));
        Pointf M = GeometryHelpers.ToPointf(P[0].Mid(P[1]));
        g.SetColor(VerClass.WarningRed);
        g.SetEdit(dimensionData.GetLabelText());
        g.DrawText(dimensionData.GetLabelText(),
          M + Vectorf.YAxis * 30f, (float)VerClass.MaxTextHeight, 0f, 1, 1f);
        g.DrawLine(dimensionData.StartPoint + Vectorf.XAxis * 15f,
          dimensionData.StartPoint - Vectorf.XAxis * 15f);
        g.DrawLine(dimensionData.StartPoint + Vectorf.YAxis * 15f,
          dimensionData.StartPoint - Vectorf.YAxis * 15f);
        g.DrawLine(dimensionData.EndPoint + Vectorf.XAxis * 15f,
          dimensionData.EndPoint - Vectorf.XAxis * 15f);
        g.DrawLine(dimensionData.EndPoint + Vectorf.YAxis * 15f,
          dimensionData.EndPoint - Vectorf.YAxis * 15f);
      }
    }
    protected override void GetGrips(List<Grip> gs)
    {
      // Grip data is {figure, 0, end index} for an endpoint, or {figure, 1} for the label point;
      // MoveGrip reads these slots.
      gs.Add(new Grip(dimensionData.StartPoint, new object[] { this, 0, 0 }, false));
      gs.Add(new Grip(dimensionData.EndPoint, new object[] { this, 0, 1 }, false));
      gs.Add(new Grip(GeometryHelpers.ToPointf(dimensionData.GetDimensionPoints()[0]), new object[] { this, 1 }, false));
    }
    protected override void MoveGrip(Grip gp, Vectorf v)
    {
      Pointf p = gp.Point + v;
      object[] dt = (object[])gp.Data;
      // The current label point is read first so that moving an endpoint keeps the label where it
      // was.
      Pointf O = GeometryHelpers.ToPointf(dimensionData.GetDimensionPoints()[0]);
      switch((int)dt[1])
      {
        case 0:
          int i = (int)dt[2];
          if(i == 0) dimensionData.StartPoint = p;
          else dimensionData.EndPoint = p;
          break;
        case 1:
          O = p;
          break;
      }
      // The offset is applied before the layout update, which uses it.
      dimensionData.SetLabelOffset(O.X, O.Y);
      dimensionData.UpdateLayout(false);
    }
    protected override bool ReceiveInput(string edit, string value)
    {
      // The edited text is passed to LoadModel whole, whichever field was edited.
      dimensionData.LoadModel(value);
      dimensionData.UpdateLayout(false);
      return true;
    }
    internal void DrawReferenceLines(Monitor g)
    {
      // Index 0 is used when reversed and index 1 otherwise.
      Pointf P = GeometryHelpers.ToPointf(dimensionData.GetDimensionPoints()[dimensionData.IsReversed ? 0 : 1]);
      g.DrawLine(P, dimensionData.StartPoint);
      g.DrawLine(P, dimensionData.EndPoint);
    }
    public override void WriteFile(FStream f)
    {
      base.WriteFile(f);
      ((ArrayStream)f).WriteByte((byte)0);
      dimensionData.ReadFrom(f);
    }
    public override void ReadFile(FStream f)
    {
      base.ReadFile(f);
      ((ArrayStream)f).ReadByte();
      dimensionData = new BeamDimension();
      dimensionData.WriteTo(f);
    }
    public void Read(IReadObject f) { ReadFile((FStream)f); }
    public void Write(IWriteObject f) { WriteFile((FStream)f); }
  }
}
