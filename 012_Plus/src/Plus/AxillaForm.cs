/*
 * Shows a modeless AutoCAD dialog for editing a shared haunch-slab specification, and draws a
 * leader annotation from the user's selected lines and text on each button press. Run groups
 * parallel selected lines into LineChain objects. It keeps two perpendicular chains of six points
 * each, orients and sorts them, and passes them to DimensionBuilder. DimensionBuilder turns the
 * line spacings into gap lengths and bar counts and builds one leader entity. The specification is
 * static, so its values and running name persist across form instances, and Run writes the next
 * name back into it after each drawing.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace Plus {
  public class AxillaForm : Form {
    /// <summary>
    /// Shared by every instance: the grid edits it directly, and Run and DimensionBuilder read it.
    /// </summary>
    private static HaunchSlab.HaunchSlabSpec oIro = new HaunchSlab.HaunchSlabSpec();
    private static AxillaForm axi = null;

    public AxillaForm() {
      InitializeComponent();
      PropertyGrid.SelectedObject = oIro;
    }

    /// <summary>
    /// Reuses the single form instance unless it has been disposed, so repeated calls bring back
    /// the same dialog.
    /// </summary>
    public static void ShowForm() {
      if (axi == null || axi.IsDisposed) {
        axi = new AxillaForm();
      }
      Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(axi);
    }

    /// <summary>
    /// Keeps calling Run until it returns false, which happens only when the selection prompt does
    /// not end with OK. A rejected selection returns true, so the user is simply prompted again.
    /// </summary>
    void button2_Click(object sender, EventArgs e) {
      var acadwin = Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle;
      Desk.AddLayer(Words.axila_layer1);
      Desk.AddLayer(Words.axila_layer2);
      Desk.GetFocus();

      while (Run()) ;
    }

    private Boolean Run() {

      // Entries with code -4 open and close a conditional group around the two entity-type entries
      // (code 0), and the last entry closes it as an OR.
      TypedValue[] aCbtypValues = new TypedValue[4];
      aCbtypValues[0] = new TypedValue(-4, Words.axila_filter0);
      aCbtypValues[1] = new TypedValue(0, Words.LINE);
      aCbtypValues[2] = new TypedValue(0, Words.TEXT);
      aCbtypValues[3] = new TypedValue(-4, "OR>");
      TypedValue[] Cbtyp = aCbtypValues;
      var selList = Desk.Editor.GetSelection(new SelectionFilter(Cbtyp));
      if (selList.Status != PromptStatus.OK) {
        return false;
      }
      int axilla = oIro.SlabThickness;
      var lines = new List<LineChain>();
      // Each line joins the first chain that accepts it as parallel, otherwise it starts a new
      // chain, so selection order decides each chain's origin and direction.
      Action<Line> com = (Line l) => {
        foreach (var item in lines) {
          if (item.TryExtend(l)) {
            return;
          }
        }
        lines.Add(new LineChain(l));
      };
      using (var trans = Desk.Transaction()) {
        foreach (SelectedObject sel in selList.Value) {
          var sdbo = trans.GetObject(sel.ObjectId, OpenMode.ForRead);
          if (sdbo is Line nowLine) {
            // Lines carrying XData under the Words.auxiliary application are not grouped.
            if (nowLine.GetXDataForApplication(Words.auxiliary) == null) {
              com(nowLine);
            }
          } else if (sdbo is DBText t) {
            var obj = new TextLabel(t);
            if (obj.mode == -1) {
              axilla = (int)obj.Value;
            }
          }
        }
        // Only chains with exactly six points survive, because DimensionBuilder reads five gaps
        // (indices 0 to 4) between consecutive points. Walking backwards keeps RemoveAt from
        // shifting indices not yet visited.
        for (int i = lines.Count - 1; i >= 0; i--) {
          if (lines[i].Count != 6) {
            lines.RemoveAt(i);
          }
        }
        // Anything other than exactly two chains whose directions are within 0.01 of perpendicular
        // draws nothing, and returning true prompts again.
        if (lines.Count != 2 || Math.Abs(lines[0].Direction.DotProduct(lines[1].Direction)) > 0.01) {
          return true;
        }
        // Orders the chains so lines[0] runs closer to the X axis (|cos| above 0.7) and points
        // toward +X. For example, if lines[1] has direction (-1,0), it is flipped to (1,0) and
        // swapped into lines[0].
        double shiftAng = Vector2d.XAxis.DotProduct(lines[1].Direction);
        if (Math.Abs(shiftAng) > 0.7) {
          if (shiftAng < 0) {
            lines[1].Direction = new Vector2d(-lines[1].Direction.X, -lines[1].Direction.Y);
          }
          var t = lines[1];
          lines[1] = lines[0];
          lines[0] = t;
        } else {
          double shiftAng2 = Vector2d.XAxis.DotProduct(lines[0].Direction);
          if (Math.Abs(shiftAng2) > 0.7 && shiftAng2 < 0) {
            lines[0].Direction = new Vector2d(-lines[0].Direction.X, -lines[0].Direction.Y);
          }

        }
        // Forces exact perpendicularity, removing the tolerated skew. Each chain is then sorted
        // along the other chain's direction, which is the direction in which its lines are spaced.
        lines[1].Direction = Extend.Perpendicular(lines[0].Direction);
        lines[0].SortAlong(lines[1].Direction);
        lines[1].SortAlong(lines[0].Direction);

        // RaiseNO returns the label for this drawing and updates sTitle through ref. The updated
        // name is stored back, and the grid is reassigned so it shows the new name.
        string sTitle = oIro.Name;
        string original = ColumnLetter.RaiseNO(ref sTitle);
        oIro.Name = sTitle;
        PropertyGrid.SelectedObject = oIro;

        // The document is locked while entities are added and committed, because the dialog is
        // modeless.
        using (Desk.LockDocument()) {
          var axillaClean = new DimensionBuilder(lines[0], lines[1], axilla, oIro.Height, original, oIro.GetHaunchOrFirstBar(), oIro.GetHaunchOrSecondBar());
          var RedDtoList = new List<Entity>();
          axillaClean.AppendTo(RedDtoList);
          Desk.AddEntity(trans, RedDtoList);
          trans.Commit();
        }
        return true;
      }
    }

    /// <summary>
    /// Counts bars after removing cover c. For example, with a=1000, b=200 and c=50: a becomes 950,
    /// 950/200+0.7 is 5.45, and adding 1 truncates to 6. With a=80 and c=50, the remainder 30 is at
    /// most c, giving 1.
    /// </summary>
    private static int BarCount(double a, int b, int c) {
      a -= c;
      if (a < 0) {
        return 0;
      } else if (a <= c) {
        return 1;
      } else if (a <= b) {
        return 2;
      } else {
        double y = (double)a / b + 0.7;
        return (int)(y + 1);
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.btnAxilla = new Button();
      this.PropertyGrid = new PropertyGrid();
      this.SuspendLayout();

      //btn

      btnAxilla.Location = new Point(7, 225);
      btnAxilla.Name = "btnAxilla";
      btnAxilla.Size = new Size(100, 36);
      btnAxilla.TabIndex = (15);
      btnAxilla.Text = "만들기";
      btnAxilla.UseVisualStyleBackColor = (true);
      btnAxilla.Click += new EventHandler(button2_Click);
      //
      // oProp
      //
      PropertyGrid.CommandsLinkColor = Color.FromArgb(255, 192, 255);
      PropertyGrid.HelpVisible = (false);
      PropertyGrid.LineColor = Color.FromArgb(192, 255, 255);
      PropertyGrid.Location = new Point(7, 2);
      PropertyGrid.Name = "oProp";
      PropertyGrid.PropertySort = PropertySort.Categorized;
      PropertyGrid.Size = new Size(150, 217);
      PropertyGrid.TabIndex = (26);
      PropertyGrid.ToolbarVisible = false;
      PropertyGrid.UseCompatibleTextRendering = (true);

      //
      // AxillaForm
      //
      this.AutoScaleDimensions = new SizeF(6F, 12F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(165, 302);
      this.Controls.Add(this.PropertyGrid);
      this.Controls.Add(this.btnAxilla);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Form9";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "겨드랑이";
      this.ResumeLayout(false);
    }

    private IContainer components = (null);
    private Button btnAxilla;
    internal PropertyGrid PropertyGrid;

    /// <summary>
    /// After ReplaceDigitsWithLetters, a match of Words.axila_key4 yields the integer from group 1
    /// with mode 1. Otherwise, one measure gives mode 1 with the text rotation as a unit Direction,
    /// two give mode 2 with both in an array, and none leaves mode 0 and Value null.
    /// </summary>
    private class TextLabel {
      public object Value;
      public Vector2d Direction;
      public int mode;

      public TextLabel(DBText t) {
        var textString = ColumnLetter.ReplaceDigitsWithLetters(t.TextString);
        Regex regex = new Regex(Words.axila_key4);
        if (regex.IsMatch(textString)) {
          var m = regex.Match(textString);
          this.Value = int.Parse(m.Groups[1].Value);
          this.mode = 1;
        } else {
          var k = Measurements.ParsedMeasure.TryParse(ref textString, true);
          if (k != null) {
            var k2 = Measurements.ParsedMeasure.TryParse(ref textString, false);
            if (k2 != null) {
              this.mode = 2;
              Value = new Measurements.ParsedMeasure[] { k.Value, k2.Value };
            } else {
              this.mode = 1;
              this.Value = k.Value;
              this.Direction = new Vector2d(Math.Cos(t.Rotation), Math.Sin(t.Rotation));
            }
          }
        }
      }
    }


    /// <summary>
    /// Holds one point per accepted line, starting with the first line's start point; Direction is
    /// that line's unit direction.
    /// </summary>
    private class LineChain : List<Point2d> {
      public Vector2d Direction;

      public LineChain(Line a) {
        var vec = Extend.ToPoint2d(a.EndPoint) - Extend.ToPoint2d(a.StartPoint);
        this.Direction = vec.GetNormal();
        this.Add(Extend.ToPoint2d(a.StartPoint));
      }

      /// <summary>
      /// Accepts a line as parallel when its ends lie at nearly the same perpendicular offset from
      /// the origin (difference under 2). Its start point is added only if that offset is at least
      /// 50. For example, with a chain along X from (0,0), a line from (10,300) to (900,301) has
      /// offsets 300 and 301 in size, so (10,300) is added.
      /// </summary>
      public bool TryExtend(Line n) {
        var v = Extend.Perpendicular(this.Direction);
        var n_sp = v.DotProduct(Extend.ToPoint2d(n.StartPoint) - this[0]);
        var n_ep = v.DotProduct(Extend.ToPoint2d(n.EndPoint) - this[0]);
        if (Math.Abs(n_sp - n_ep) < 2) {
          if (Math.Abs(n_sp) >= 50) {
            this.Add(Extend.ToPoint2d(n.StartPoint));
          }
          return true;
        }
        return false;
      }

      /// <summary>
      /// Sorts by projection onto n relative to the current first point, so points lying behind it
      /// get negative keys and move ahead of it.
      /// </summary>
      public void SortAlong(Vector2d n) {
        if (this.Count == 0) {
          return;
        }
        var pt = this[0];
        this.Sort((a, b) => {
          var t = n.DotProduct(a - pt);
          return t.CompareTo(n.DotProduct(b - pt));
        });
      }

      /// <summary>
      /// Gives the distance between points i and i+1 measured along n, truncated to int; i+1 must
      /// be less than Count.
      /// </summary>
      public int GetSpacing(Vector2d n, int i) {
        return Math.Abs((int)n.DotProduct(this[i + 1] - this[i]));
      }
    }

    /// <summary>
    /// Turns the two chains into five gap lengths each, bar counts per zone and the corner point
    /// pt00, then builds the leader from them.
    /// </summary>
    private class DimensionBuilder {
      const int space = 50;
      public DimensionBuilder(LineChain dm1, LineChain dm2, int axilla, int height, string title, Measurements.ParsedMeasure unit, Measurements.ParsedMeasure hw) {
        this.axilla = axilla;
        this.height = height;
        this.sTitle = title;
        this.textStyle = unit;
        this.hWStyle = hw;
        this.v2 = dm1.Direction;
        this.v1 = dm2.Direction;
        for (int i = 0; i < 5; i++) {
          // dm1Dist holds the gaps between dm2's points measured along dm1's direction, and
          // dm2Dist the converse.
          this.dm1Dist[i] = dm2.GetSpacing(dm1.Direction, i);
          this.dm2Dist[i] = dm1.GetSpacing(dm2.Direction, i);
        }
        // The middle count first covers gaps 1 to 3 via BarCount, and the outer counts are then
        // subtracted from it. For example, dm2Dist[1]=450 with an amount of 200 gives 400/200+1 =
        // 3 for rawXPoints[0].
        this.rawXPoints[1] = BarCount(dm2Dist[1] + dm2Dist[2] + dm2Dist[3], textStyle.GetAmount(), space);
        this.rawXPoints[0] = (int)((double)(dm2Dist[1] - space) / textStyle.GetAmount()) + 1;
        this.rawXPoints[2] = (int)((double)(dm2Dist[3] - space) / textStyle.GetAmount()) + 1;
        this.rawYPoints[1] = BarCount(dm1Dist[1] + dm1Dist[2] + dm1Dist[3], hw.GetAmount(), space);
        this.rawYPoints[0] = (int)((double)(dm1Dist[1] - space) / hw.GetAmount()) + 1;
        this.rawYPoints[2] = (int)((double)(dm1Dist[3] - space) / hw.GetAmount()) + 1;
        this.rawXPoints[1] -= this.rawXPoints[0] + rawXPoints[2];
        this.rawYPoints[1] -= this.rawYPoints[0] + rawYPoints[2];
        // Slides from dm1[1] along dm1's direction by the projection of dm2[1], reaching the
        // crossing of the lines through both chains' second points.
        this.pt00 = dm1[1] + dm1.Direction * (dm1.Direction.DotProduct(dm2[1] - dm1[1]));
      }

      public void AppendTo(List<Entity> puEntity) {
        var res = Ents();
        if (res != null) {
          puEntity.AddRange(res);
        }
      }
      Entity[] Ents() {
        // Anchor point: from the corner along dm2's direction, past gap 1 and half of gap 2
        // (halved as an integer).
        var pt = this.pt00 + this.v1 * (dm2Dist[1] + dm2Dist[2] / 2);
        var outLine = new Point3d();;
        // a1 is the sloped haunch length from run dm1Dist[1] and the spec height, and ad1 scales
        // gap 0 onto that slope by the same ratio.
        var a1 = Math.Sqrt(this.dm1Dist[1] * this.dm1Dist[1] + oIro.Height * oIro.Height);
        var ad1 = (double)dm1Dist[0] / dm1Dist[1] * a1;

        string above = oIro.SupportAnchorage;
        var atd1 = ExpressionEvaluator.Evaluate(above, new NamedValue[] {
            new NamedValue(Words.axila_font, dm1Dist[0]),
            new NamedValue(Words.axila_height, (int)textStyle.Diameter)
            });
        // ad1 is capped at the evaluated support anchorage. When it is shorter, ad1 is recomputed
        // from gap 0 minus 30 and atd1 becomes the shortfall. A shortfall above 40, taken as a
        // fraction of a1, sets outLine; otherwise outLine stays at the origin.
        if (ad1 > atd1) {
          ad1 = atd1;
        } else if (ad1 < atd1) {
          ad1 = (double)(dm1Dist[0] - 30) / dm1Dist[1] * a1;
          atd1 = atd1 - ad1;
          if (atd1 > 40) {
            var g1 = atd1 / a1;
            outLine = new Point3d(g1 * height, g1 * dm1Dist[1], 0);
          }
        }

        string under = oIro.MidSlabAnchorage;
        var atd2 = ExpressionEvaluator.Evaluate(under, new NamedValue[] { new NamedValue(Words.axila_height, (int)textStyle.Diameter) });


        // The leader runs along dm1's direction, from ad1 behind the anchor to the slope length
        // plus mid-slab anchorage ahead. It carries the middle X bar count and the title.
        AutoCadLabeling.TextLeader leader = new AutoCadLabeling.TextLeader(pt - this.v2 * ad1, pt + this.v2 * (a1 + atd2), this.rawXPoints[1], (Cells.CellRange)this.textStyle, sTitle);
        leader.FirstPoint = outLine;
        return new Entity[] { leader.ToLine() };
      }

      private Vector2d v2;
      private Vector2d v1;
      private int[] dm1Dist = new int[5];
      private int[] dm2Dist = new int[5];
      private int[] rawYPoints = new int[3];
      private int[] rawXPoints = new int[3];
      private Point2d pt00;
      private int axilla;
      private int height;
      private string sTitle;
      private Measurements.ParsedMeasure textStyle;
      private Measurements.ParsedMeasure hWStyle;
    }
  }
}
