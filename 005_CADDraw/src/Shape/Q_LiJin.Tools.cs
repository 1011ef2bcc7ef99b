using Autodesk.AutoCAD.DatabaseServices;

namespace CADDraw.Shape
{
    /// <summary>What the tool-centre commands (ToolCenter) read and change on a vertical-bar run.</summary>
    public partial class Q_LiJin
    {
        /// <summary>The run's line and its XData as read.</summary>
        public Line AssLine;
        TypedValue[] Data;

        /// <summary>The run's spec, whose outer diameter ReNumBer adds to a wall block it crosses.</summary>
        public GangJinS JuL => Spec;

        /// <summary>The rows of the run (排数), added with the diameter to a wall block it crosses.</summary>
        public int Thickness => Paishu;

        /// <summary>
        /// The run's line from Spt to Ept; save writes the data back into its XData in the layout it was read in
        /// (version 5: 4 spec, 5 arrangement, 7 upper section, 8 rows, 11 text heights; older: 9, 10, 11).
        /// </summary>
        public Line GetLiJin(bool save)
        {
            AssLine.StartPoint = Spt;
            AssLine.EndPoint = Ept;
            if (save)
            {
                var xd = (TypedValue[])Data.Clone();
                void Set(int i, object value) => xd[i] = new TypedValue(xd[i].TypeCode, value);
                if ((short)xd[2].Value >= 5)
                {
                    Set(4, Spec.ToString());
                    Set(5, Arrangement);
                    Set(7, ShangJie);
                    Set(8, Paishu);
                    Set(11, TextSpec);
                }
                else
                {
                    Set(11, Spec.ToString());
                    Set(9, ShangJie);
                    Set(10, Paishu);
                }
                AssLine.XData = new ResultBuffer(xd);
                Data = xd;
            }
            return AssLine;
        }

        /// <summary>
        /// ModifySLZJ on the run: the spec's grade and diameters and its spacing replace the run's where set, and
        /// the run is saved. The count is not taken: a run's count follows from its length and spacing.
        /// </summary>
        public void UpdateSLZJ(int count, GangJinS b)
        {
            Spec.Take(b);
            GetLiJin(true);
        }
    }
}
