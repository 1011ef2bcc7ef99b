/*
 * Groups text annotations into horizontal bands and merges their horizontal extents. Annotation
 * turns a text entity into a 2D box and a cleaned string. Band gathers annotations whose vertical
 * ranges overlap, widening its own range as each joins, and MergeSpans then folds each member's X
 * range into a shared list of spans. StyledText pairs a string with a table row, and Cell looks up
 * styled text through its owning table by its own row index and a column.
 */
using System;
using System.Collections.Generic;
using Grand;
using Snow;
using UI = System.Windows.Forms;
using GalriLio;

#region

namespace Labels
{    
    class StyledText
    {
        internal string text;
        internal RowData.TableRow style;

        internal StyledText(string i_Name, RowData.TableRow i_Structure)
        {
            style = null;
            // The row is kept by reference beside the text; ToString returns only the text.
            text = i_Name;
            style = i_Structure;    
        }
        public override string ToString()
        {
            return text;
        }  
    }
}

namespace Bands
{
    class Band : List<Annotations.Annotation>
    {
        internal double minY;
        internal double maxY;

        internal Band()
        {
            minY = 0;
            maxY = 0;
        }

        /// <summary>
        /// Seeds the band's vertical range from the first annotation, so later TryAdd calls test
        /// against that span.
        /// </summary>
        internal Band( Annotations.Annotation i_Annotation )
        {
            minY = 0;
            maxY = 0;
            minY = i_Annotation.bounds.Y1;
            maxY = i_Annotation.bounds.Y2;
            Add(i_Annotation);
        }

        /// <summary>
        /// Overlap is strict, so touching edges do not join: with a band of 0..10, an annotation of
        /// 10..15 is rejected, while 5..15 is added and maxY grows to 15.
        /// </summary>
        internal Boolean TryAdd( Annotations.Annotation di )
        {
            if( di.bounds.Y1 < maxY && di.bounds.Y2 > minY )
            {
                Add(di);
                if (minY > di.bounds.Y1) minY = di.bounds.Y1;
                if (maxY < di.bounds.Y2) maxY = di.bounds.Y2;                 
                return true;
            }
            return false;
        }
        /// <summary>
        /// For each annotation, the first span in XS that strictly overlaps it is widened in place;
        /// otherwise a new span is appended, so XS is both input and output.
        /// </summary>
        internal void MergeSpans(List<double[]> XS)
        {
            for (int a = 0; a < Count; ++a)
            {
                double dbLeft = this[a].bounds.X1;
                double dbRight = this[a].bounds.X2;

                int n = 0;
                for (; n < XS.Count; ++n)
                {
                    if (XS[n][0] < dbRight && XS[n][1] > dbLeft)
                    {
                        if (XS[n][0] > dbLeft) XS[n][0] = dbLeft;
                        if (XS[n][1] < dbRight) XS[n][1] = dbRight;
                        // -2 marks a merge so the check below skips appending; after a full loop
                        // without a match, n equals XS.Count, which is not negative. Example: XS
                        // [0,5] and an annotation 3..8 give [0,8].
                        n = -2;
                        break;
                    }
                }
                if (n > -1) XS.Add(new double[] { dbLeft, dbRight });
            }
        }
    }

}

namespace Annotations
{
    class Annotation
    {
        internal Boolean OverlapsX(Annotation di)  // X 向重叠
        {
            Bound2d T = di.bounds;
            return ( T.X1 < bounds.X2 && T.X2 > bounds.X1 );          
        }

        internal Boolean OverlapsY(Annotation di)  // Y 向重叠
        {
            Bound2d T = di.bounds;
            return (T.Y1 < bounds.Y2 && T.Y2 > bounds.Y1);
        }

        internal Annotation() { }

        internal Annotation(IText Obj )
        {
            // Obj must also be an Entity, or the cast throws InvalidCastException.
            Entity ETT = (Entity)Obj;
            Bound3d  T = ETT.BoundingBox();

            bounds = new Bound2d(T.RTPoint.To2d(), T.LBPoint.To2d());
            text = CleanText(Obj.Text);
        }
        private String CleanText( String T )  // 消除 MTEXT 冗余
        {
            T = Grand.JB.Replace( T, true );

            // The pattern comes from the resource string table and every match is removed.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(Resources.StringTable.nLo2e2GlSd(13048));
            return regex.Replace(T, "");
        }
        public override String ToString()
        {
            return text;
        }
        internal String                text;
        internal Grand.Bound2d              bounds;
    }
}



#endregion



namespace Grid
{
    [System.Reflection.DefaultMember("Item")]
    class Cell
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string title;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TableData.Table2 owner;
        #region Getset
        /// <summary>
        /// Returns null when no owner is set; otherwise the owner is indexed by this cell's row
        /// index and column a.
        /// </summary>
        internal Labels.StyledText GetStyledText(int a)
        {
            if (GetOwner() == null)
                return null;
            return GetOwner()[GetIndex(), a];
        }
        internal int GetIndex() => index;
        internal void SetIndex(int a)
        {
            index = a;
        }
        internal string GetTitle() => title;
        internal void SetTitle(string a)
        {
            title = a;
        }
        internal TableData.Table2 GetOwner() => owner;

        internal void SetOwner(TableData.Table2 a)
        {
            owner = a;
        }
        /// <summary>
        /// Always reports Unknown, whatever the cell holds.
        /// </summary>
        internal GalriLio.ColumnEnum GetColumnType()
        {
            return ColumnEnum.Unknown;
        }

        #endregion      
    }

}
