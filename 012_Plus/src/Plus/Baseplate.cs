/*
 * Selects lines that carry a given xdata application, keeps those that line up with the first one
 * accepted, and merges runs of them in one transaction. Merge1 sorts the entries by their offset
 * from that first one and splits them into runs with an even step in rounded length. Each run goes
 * to MergeGroup, which either collapses an equal-length run into one labelled line or passes the
 * lines to the sF callback. The transaction is committed only if at least one run was handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AutoCadLabeling;

namespace Plus
{
public static class Baseplate
{
    public static void Merge1(Action<Transaction, IList<Line>> sF)
    {
      using (var transaction = Desk.Transaction())
      {
        
        // Code 0 filters by entity type and code 1001 by registered xdata application.
        var source = new TypedValue[2]
                    {
                        new TypedValue(0, Resources.StringTable.Get(8860)),
                        new TypedValue(1001, Resources.StringTable.Get(8872))
                    };

        var selection = Desk.Editor.GetSelection(new SelectionFilter(source));

        if (selection.Status == PromptStatus.OK)
        {
          var list1 = new List<LineEntry>();
          LineEntry first = null;
          foreach (SelectedObject selectedObject in selection.Value)
          {
            var openMode = (Line)transaction.GetObject(selectedObject.ObjectId, OpenMode.ForRead);
            var xdata = TextLeader.ReadXData(openMode);
            if (xdata != null)
            {
              var mi = new LineEntry(openMode, xdata);
              // The first accepted entry is the reference: TryAlignWith sets the SortKey of each
              // later entry, while the reference keeps 0.
              if (mi.Label2() == 1 && (first == null || first.TryAlignWith(mi)))
              {
                list1.Add(mi);
                if (first == null)
                  first = mi;
              }
            }
          }
          if (list1.Count > 1)
          {
            list1.Sort((a1, b) => a1.SortKey.CompareTo(b.SortKey));
            var someFlag = false;
            var list2 = new List<LineEntry>();
            for (var index = 0; index < list1.Count; ++index)
            {
              // The first two entries of a run fix its step, and each later entry joins only if
              // its gap to the run's last length equals that step. Example: lengths 100, 100, 100,
              // 250 give step 0, so the third 100 joins, and 250 closes the run of three and
              // starts a new one.
              if (list2.Count < 2)
              {
                list2.Add(list1[index]);
              }
              else
              {
                double num = Math.Abs(list1[index].RoundedLength - (double)list2[list2.Count - 1].RoundedLength);
                double y = Math.Abs((double)list2[0].RoundedLength - (double)list2[1].RoundedLength);
                if (num == y)
                {
                  list2.Add(list1[index]);
                }
                else
                {
                  if (list2.Count > 1)
                  {
                    MergeGroup(list2, transaction, sF);
                    someFlag= true;
                  }
                  list2.Clear();
                  list2.Add(list1[index]);
                }
              }
            }
            if (list2.Count > 1)
            {
              MergeGroup(list2, transaction, sF);
              someFlag= true;
            }
            if (someFlag)
              transaction.Commit();
          }
        }
      }
    }

    private static void MergeGroup(List<LineEntry> js, Transaction transaction, Action<Transaction, IList<Line>> sF)
    {
      // A zero step means every entry has the same length. The entry at index Count/2 (1 for three
      // entries) is labelled with the count and kept, and the rest are erased.
      if ((double)Math.Abs(js[0].RoundedLength - js[1].RoundedLength) == 0.0)
      {
        var index = js.Count / 2;
        js[index].Label(js.Count);
        for (int i = 0; i < js.Count; ++i)
        {
          js[i].Line.UpgradeOpen();
          if (i == index)
            js[index].Line.XData = js[index].BuildXData();
          else
            js[i].Line.Erase(true);
        }
      }
      else
      {
        var b1 = js.Select(a1 => a1.Line).ToArray();
        sF(transaction, b1);
      }
    }

    private class LineEntry: TextLeader
    {
 
      internal Line Line;
      internal int RoundedLength;
      internal double SortKey;
      internal double Tolerance;

      internal LineEntry(Line line, TypedValue[] xData) : base(line, xData)
      {
        Line = line;
        
          var v = line.EndPoint.ToPoint2d() - line.StartPoint.ToPoint2d();
          // Truncates to a multiple of 10, so a length of 127.4 gives 120.
          RoundedLength = (int)(v.Length / 10.0) * 10;
      }
    
      internal bool TryAlignWith(LineEntry other)
      {
        if (Label() != other.Label())
          return false;
        // Both entries must share FirstPoint and SecondPoint, in either order.
        if ((FirstPoint != other.FirstPoint ||
             SecondPoint != other.SecondPoint) &&
            (FirstPoint != other.SecondPoint ||
             SecondPoint != other.FirstPoint))
          return false;
        var v = EndPoint() - StartPoint();
        var normal =
          v.GetNormal();
        var vector2D2 = normal.Perpendicular();
        double num1 = vector2D2.DotProduct(other.StartPoint() -
                                            StartPoint());
        double num2 = vector2D2.DotProduct(other.EndPoint() -
                                            StartPoint());
        // num1 and num2 are the offsets of other's ends along vector2D2, and a difference over 10
        // rejects other. num1 becomes other's SortKey, which orders the runs.
        if (Math.Abs(num1 - num2) > 10.0)
          return false;
        other.SortKey = num1;
        return true;
      }
    }
}
}
