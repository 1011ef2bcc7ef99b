using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>
    /// A hook (拉钩) outline: a polyline (type code 19) with its number BH and spec PJ, the layout
    /// choices of LaGouForm (BJFS, ZYQD, SXQD), the form's style data, the label direction Vector2
    /// (IsJX: the outline was picked as a rectangle) and the label's offset from the outline's
    /// first vertex. XData: 0 app, 1 code 19, 2 version, 3 BH, 4 PJ, 5 BJFS, 6 ZYQD, 7 SXQD,
    /// 8 Data, 9 Vector2, 10 IsJX, 11 label offset.
    /// </summary>
    public partial class LaGou : ShapeBase
    {
        const short version = 1;
        public string BH = "";
        public string PJ = "";
        public string BJFS = "";
        public string ZYQD = "";
        public string SXQD = "";
        public string Data = "";
        public Vector2d Vector2 = new Vector2d(1, 0);
        public bool IsJX;
        public Vector3d TextVec;
        public Polyline Outline;

        public LaGou(string bh, string pj, string data, string bjfs, string zyqd, string sxqd)
        {
            ShapeType = (short)CommandEnum.拉钩;
            Version = version;
            BH = bh; PJ = pj; Data = data; BJFS = bjfs; ZYQD = zyqd; SXQD = sxqd;
        }

        public LaGou(Polyline polyline, TypedValue[] xData) : this((string)xData[3].Value, (string)xData[4].Value, (string)xData[8].Value,
            (string)xData[5].Value, (string)xData[6].Value, (string)xData[7].Value)
        {
            Outline = polyline;
            Version = (short)xData[2].Value;
            var v = (Point3d)xData[9].Value;
            Vector2 = new Vector2d(v.X, v.Y);
            IsJX = (short)xData[10].Value != 0;
            TextVec = ((Point3d)xData[11].Value).GetAsVector();
        }

        /// <summary>
        /// The style data as LaGouForm's edit load reads it: 0 the style code, 1 and 2 empty (read by nothing), then the
        /// style's values in the order Data (LaGouForm.GetData) holds them.
        /// </summary>
        public string[] StyleFields
        {
            get
            {
                string[] d = Data.Split(',');
                return new[] { d[0], "", "" }.Concat(d.Skip(1)).ToArray();
            }
        }

        /// <summary>Where the label sits: the first vertex of the outline plus the offset.</summary>
        public Point3d TextPoint => Outline.GetPoint3dAt(0) + TextVec;

        /// <summary>Writes the data to the outline's XData (the outline must be open for write).</summary>
        public void SaveXData()
        {
            var bs = new List<TypedValue>();
            GetBuffer(bs);
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, ShapeType));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, version));
            foreach (var s in new[] { BH, PJ, BJFS, ZYQD, SXQD, Data })
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, s ?? ""));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, new Point3d(Vector2.X, Vector2.Y, 0)));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, (short)(IsJX ? 1 : 0)));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, Point3d.Origin + TextVec));
            Outline.XData = new ResultBuffer(bs.ToArray());
        }

        /// <summary>Draws the outline and, along Vector2, the number above the label point and the spec below it.</summary>
        public override bool WorldDraw(WorldDraw wd) => Draw(wd, null);

        /// <summary>The outline and the labels as entities added to the set (the exploded outline).</summary>
        public void Lg(DBObjectCollection set) => Draw(null, set);

        bool Draw(WorldDraw wd, DBObjectCollection set)
        {
            var styles = Tools.ZiGao("");
            var dir = new Vector3d(Vector2.X, Vector2.Y, 0);
            var up = dir.RotateBy(System.Math.PI / 2, Vector3d.ZAxis);
            var labels = new[]
            {
                new LText(TextPoint + up * 50, BH, dir, TextHorizontalMode.TextMid, TextVerticalMode.TextBottom),
                new LText(TextPoint - up * 50, PJ, dir, TextHorizontalMode.TextMid, TextVerticalMode.TextTop),
            };
            if (set != null)
            {
                var copy = (Polyline)Outline.Clone();
                copy.XData = null;
                set.Add(copy);
                for (int i = 0; i < 2; i++)
                    labels[i].AddToEntities(set, styles[i], 10);
            }
            else
            {
                wd.Geometry.Polyline(Outline, 0, Outline.NumberOfVertices);
                for (int i = 0; i < 2; i++)
                    labels[i].DrawText(wd, styles[i], 10);
            }
            return true;
        }

        #region Quantity export (sendm)

        /// <summary>Sort key of the export: the section height read off BH ("1200-800mm" gives 1200).</summary>
        public int SortNum;
        /// <summary>How many hooks the row stands for: one outline is one, equal outlines merged add up.</summary>
        public int SL = 1;

        /// <summary>The spec PJ read as a bar spec.</summary>
        public GangJinS Gjs => new GangJinS(PJ);

        /// <summary>Same hook: the same spec, layout choices and style data.</summary>
        public bool IsSame(LaGou o) => PJ == o.PJ && BJFS == o.BJFS && ZYQD == o.ZYQD && SXQD == o.SXQD && Data == o.Data;

        /// <summary>
        /// Adds the hook's quantity row, keyed by the same lookups as PolyLineShape.CollectData for the same columns:
        /// number (when set), spec and count.
        /// </summary>
        public void ToTable(ArrayList a)
        {
            var ht = new Hashtable();
            if (BH != "")
                ht.Add(Menu.OwB5N7S9Ch("8案"), BH);
            ht.Add(Menu.OwB5N7S9Ch("9案"), PJ);
            ht.Add(Menu.OwB5N7S9Ch("10案"), SL.ToString());
            a.Add(ht);
        }

        #endregion

        /// <summary>A grip of its own on the label point (Tag "BZ").</summary>
        public void GetGripPoints(GripDataCollection grips)
        {
            grips.Add(new EGrip { Tag = "BZ", GripPoint = TextPoint });
        }

        /// <summary>A dragged label grip moves the label; the outline's XData is saved.</summary>
        public void MoveGripPointsAt(GripDataCollection grips, Vector3d offset)
        {
            foreach (var g in grips)
            {
                if (g is EGrip eg && eg.Tag == "BZ")
                {
                    TextVec += offset;
                    SaveXData();
                }
            }
        }
    }
}
