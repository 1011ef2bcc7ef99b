/*
 * Draws a chain of dimensions for the CiviFigureList along X or Y and turns edits on them into
 * changes to that list. Draw asks the list for the split coordinates and the fixed coordinate
 * self. The split array is kept in rs and passed back on the next call. ResetSplits clears it so
 * that the next Draw hands GetDm null. ReceiveInput uses rs from the last Draw to find the edited
 * segment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;
using Forming;

namespace ZhuangGouJian
{
    public class BiaoChiFigure:Figure
    {
        bool isX = true;
        int self;
        CiviFigureList list;
        int[] rs = null;
        List<BiaoChi> bclist = null;
        public BiaoChiFigure()
        {
            isX = true;
            self = 0;
            rs = null;
            bclist = null;
            Color = DrawingDefaults.DrawingSettings.LineColor;
        }

        internal void ResetSplits()
        {
            rs = null;
        }

        public BiaoChiFigure(bool isX,CiviFigureList list)
        {
            this.isX = true;
            self = 0;
            rs = null;
            bclist = null;
            Color = DrawingDefaults.DrawingSettings.LineColor;
            this.isX = isX;
            this.list = list;
        }

        protected override void Draw(Monitor g)
        {
            if (list == null)
                return;

            rs =list.GetDm(rs,isX,ref bclist, ref self);
            if(rs==null||rs.Length==0)
                return;
            Vectorf normv = isX ? Vectorf.XAxis : Vectorf.YAxis; 

            g.SetColor(Color.White);
            // Each consecutive pair gets one dimension, so splits {0, 300, 800} give 0–300 and
            // 300–800. Each dimension line sits at the segment midpoint, offset by -200 from self
            // on the other axis.
            for (int i = 0; i < rs.Length - 1; i++)
            {
                Pointf p1 = isX ? new Pointf(rs[i], self) : new Pointf(self, rs[i]);
                Pointf p2 = isX ? new Pointf(rs[i + 1], self) : new Pointf(self, rs[i + 1]);
                Pointf pLine = isX ? new Pointf(rs[i] + (rs[i + 1] - rs[i]) * 0.5, self -200) : new Pointf(self -200, rs[i] + (rs[i + 1] - rs[i]) * 0.5	);
                g.SetEdit("003" + i.ToString());
                Monitor.DimRotated(g, DrawingDefaults.DrawingSettings.CreateDefaultDimensionStyle(), normv, p1, p2, pLine, null);
            }
        }
        protected override bool ReceiveInput(string edit, string value)
        {

            // The edit key set in Draw parses into two integers: an action selector and the
            // segment index.
            var rs = GeometryExtensions.GeometryHelpers.ParseIntegers(edit);
            if (rs.Count != 2)
                return false;
            int index = rs[1];
            if (rs[0] == 0)
            {
                rs = GeometryExtensions.GeometryHelpers.ParseIntegers(value);
                if (rs == null)
                    return false;
                if(rs.Count!=1)
                    return false;
                // A new length within 1 of the current one is rejected. Otherwise initPoints gets
                // the segment's two ends and the new length.
                if (Math.Abs(this.rs[index + 1] - this.rs[index] - rs[0]) < 1)
                    return false;
                list.initPoints(this.rs[index], this.rs[index + 1], rs[0], isX);
                return true;
            }
            else
            {
                list.SetGuJinBc(index, value,isX);
                return true;
            }
        }
    }
}
