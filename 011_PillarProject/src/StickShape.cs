/*
 * Holds the section data of one stick entity: side lines, vertical steels, arounds, lead wires and
 * figures, plus the text and the two JB values. A shape is built from a PillarOper.Shape, read
 * from a SnowFile or cloned, and its lines, verts and arounds carry the owning StickEntity, which
 * SetStickEntity reassigns. The geometry queries treat each side line as a closed polygon whose
 * last vertex joins back to the first. WriteFile and ReadFile must keep the same field order, and
 * the vertical-steel edits work through the stick's floor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grand;
using PillarOper;
using Snow;
using Forming;
namespace PillarProject
{
  
    public class StickShape
    {
        /// <summary>
        /// Zero when mVerts was never created, which happens when the source shape had no verts or
        /// a file stored a count of zero.
        /// </summary>
        internal int VertCount
        {
            get
            {
                if (mVerts != null)
                {
                    return mVerts.Length;
                }
                return 0;
            }
        }
        /// <summary>
        /// A vertex that is not Jao never counts, and with no side lines every Jao vertex counts.
        /// </summary>
        internal bool IsYangJao(VertSteel v)
        {
            if (!v.IsJao) { return false; }
            if (mLines == null || mLines.Length == 0) { return true; }

            for (int i = 0; i < mLines.Length; i++)
            {
                int code=mLines[i].IsYangJao(v);
                if (code == 0) { return true; }
                return code == 1;
            }
            return false;
        }
        internal Grand.JB_2ZJ_2JJ_BTE mJB;
        internal Grand.JB_ZJ_JJ? mJB2;
        /// <summary>
        /// Null when there are no arounds; every loop over it checks for null first.
        /// </summary>
        internal Arounds2[] mAros;
        internal SideLine2[] mLines;
        internal VertSteel[] mVerts;
        internal PillarOper.LeadWire[] mWires;
        /// <summary>
        /// Null unless at least one figure exists; the constructor, ReadFile and Clone all leave it
        /// null for an empty set.
        /// </summary>
        internal Forming.Figure[] Figures;
        internal string mGuJinText;
        
        
        /// <summary>
        /// Absolute start level is the floor level plus the stick's offset, e.g. floor level 3000
        /// and mDisFloor 200 give 3200; setting it stores the difference back into mDisFloor.
        /// </summary>
        internal int Start
        {
            get
            {
                return Stick.Floor.Level + Stick.mDisFloor;
            }
            set
            {
                Stick.mDisFloor = value - Stick.Floor.Level;
            }
        }
        /// <summary>
        /// Getter adds the stick height to Start, while the setter stores DisFloorTop measured from
        /// the floor's top, e.g. level 3000, floor height 3600 and End 7000 give 400.
        /// </summary>
        internal int End
        {
            get
            {
                return Start + Stick.Height;
            }
            set
            {
                Stick.DisFloorTop = value - Stick.Floor.Level - Stick.Floor.Height;
            }
        }
        internal string Name
        {
            get
            {
                return Stick.Name;
            }
            set
            {
                Stick.Name = value;
            }
        }
        /// <summary>
        /// Returns the largest JB.ZJ among the verts, never below the starting value 10; with no
        /// verts array the result is 20.
        /// </summary>
        internal int GetBigZj()
        {
            if (mVerts == null) { return 20; }
            int r = 10;
            for (int i = 0; i < mVerts.Length; i++)
            {
                if (mVerts[i].JB.ZJ > r)
                {
                    r = mVerts[i].JB.ZJ;
                }
            }
            return r;
        }
        /// <summary>
        /// Without mJB2 the larger of mJB's two ZJ values is used, otherwise mJB2's ZJ.
        /// </summary>
        internal int GetOutGuJinZj()
        {
            if (mJB2.HasValue == false)
            {
                return Math.Max(mJB.ZJ1,mJB.ZJ2);
            }
            return mJB2.Value.ZJ;
        }
        internal StickShape()
        {
        }
        /// <summary>
        /// SetJao runs on the source shape before anything is copied, so the converted lines and
        /// verts see its result.
        /// </summary>
        internal StickShape(StickEntity ent,PillarOper.Shape shape)
        {
          
            shape.SetJao(); 
           
            
            mGuJinText = shape.GuJinText;
            mJB = shape.mJB;
            mJB2 = shape.mJB2;
            this.Stick = ent;
            mLines = new SideLine2[shape.LineCount];
            // With no lines the constructor stops here, leaving verts, arounds, wires and figures
            // null.
            if (mLines == null || mLines.Length == 0) { return; }
            for (int i = 0; i < shape.Lines.Length; i++)
            {
                mLines[i] = new SideLine2(ent,shape.Lines[i]);
            }
            mVerts = null;
            if (shape.VertCount > 0)
            {
                mVerts = new VertSteel[shape.VertCount];
                for (int i = 0; i < shape.Verts.Length; i++)
                {
                    mVerts[i] = new VertSteel(ent,shape.Verts[i]);
                }
            }
            mAros = null;
            
            if (shape.AroCount > 0)
            {
                mAros = new Arounds2[shape.AroCount];
                for (int i = 0; i < shape.AroCount; i++)
                {
                    mAros[i] = new Arounds2(ent,shape.Aros[i]);
                }
            }
            if (shape.Wires != null)
            {
                mWires = new LeadWire[shape.Wires.Length];
                for (int i = 0; i < mWires.Length; i++)
                {
                    mWires[i] = (LeadWire)shape.Wires[i].Clone();
                }
            }
            if (shape.Figures.Count > 0)
            {
                Figures = new Forming.Figure[shape.Figures.Count];
                for (int i=0;i<shape.Figures.Count;i++)
                {
                    Figures[i] = shape.Figures[i].Clone();
                }
            }
        }
        internal StickEntity Stick;


        /// <summary>
        /// Reassigns the owner on this shape and on every around, line and vertical steel; wires
        /// and figures are not touched.
        /// </summary>
        internal void SetStickEntity(StickEntity ent)
        {
            Stick = ent;
            if (mAros != null)
            {
                foreach (var v in mAros)
                {
                    v.SetStickEntity(ent);
                }
            }
            if (mLines != null)
            {
                foreach (var v in mLines)
                {
                    v.SetStickEntity(ent);
                }
            }
            if (mVerts != null)
            {
                foreach (var v in mVerts)
                {
                    v.SetStickEntity(ent);
                }
            }
        }

        /// <summary>
        /// Rotates every side-line vertex about the Z axis by angle and collects it; for a segment
        /// whose bulge exceeds 0.001 in magnitude the arc midpoint is also added so the box reaches
        /// the arc's bulge.
        /// </summary>
        internal Bound2d Bound(double angle)
        {
            List<Point2d> pts = new List<Point2d>();
            Matrax3d mat = Matrax3d.CreateRotate(Vector3d.ZAxis, angle);
            for (int i = 0; i < mLines.Length; i++)
            {
                for (int j = 0; j < mLines[i].Length; j++)
                {
                    Point2d pt = mat * mLines[i][j];
                    double b=mLines[i].GetBulge(j);
                    
                    if (Math.Abs(b) > 0.001)
                    {
                        // The last vertex closes the polygon by joining vertex 0.
                        int endIndex = j == mLines[i].Length - 1 ? 0 : j + 1;
                        Point2d endpt = mat * mLines[i][endIndex];
                        // When no arc can be formed only the vertex is kept.
                        Arc2d? arc = Arc2d.CreatorArc(pt, endpt, b);
                        if (arc != null)
                        {
                            pts.Add(arc.Value.MidPoint);
                        }
                    }
                    pts.Add(pt);
                }
            }
            return new Bound2d(pts);
        }
        /// <summary>
        /// Finds the leftmost vertex, treating X values within 1 unit as a tie that the lower Y
        /// wins; e.g. from (0,50), (0.5,10) is chosen, and (-2,80) would then replace it. With
        /// mLines null it returns the default point.
        /// </summary>
        internal Point2d GetMinPoint()
        {
            if (mLines != null)
            {
                // When mLines is not null it must hold at least one line with one vertex.
                Point2d ptmin = (mLines[0][0]);
                for (int i = 0; i < mLines.Length; i++)
                {
                    for (int j = 0; j < mLines[i].Length; j++)
                    {
                        Point2d pt = (mLines[i][j]);
                        double dis = pt.X - ptmin.X;
                        if (dis < -1)
                        {
                            ptmin = pt;
                        }
                        else if (dis >= -1 && dis <= 1)
                        {
                            ptmin = pt.Y < ptmin.Y ? pt : ptmin;
                        }
                    }
                }
                return ptmin;
            }
            return new Point2d();
        }
        
        /// <summary>
        /// Flattens all side lines into one list, each point carrying the bulge of the segment that
        /// starts at it; nothing marks where one line ends and the next begins.
        /// </summary>
        internal List<Snow.PolyPoint> GetLinePoints()
        {
            List<Snow.PolyPoint> pts = new List<PolyPoint>();
            for (int i = 0; i < mLines.Length; i++)
            {
                for (int j = 0; j < mLines[i].Length; j++)
                {
                    Point2d pt = mLines[i][j];
                    double b = mLines[i].GetBulge(j);
                    PolyPoint pp = new PolyPoint(pt.X, pt.Y, b);
                    pts.Add(pp);
                }
            }
            return pts;          
        }
        /// <summary>
        /// Writes format version 4, then the text, mJB and mJB2 as UTF-8 strings, then each
        /// collection as a UInt16 count followed by its items, and finally the figures; ReadFile
        /// must read in exactly this order.
        /// </summary>
        internal void WriteFile(SnowFile f)
        {
            f.WriteByte(4);
            f.WriteText(mGuJinText, Encoding.UTF8);
            f.WriteText(mJB.ToString(),Encoding.UTF8);
           
            if (mJB2.HasValue == false)
            {
                // An empty string stands for a missing mJB2, and ReadFile tests for it.
                f.WriteText("",Encoding.UTF8);
            }
            else
            {
                f.WriteText(mJB2.Value.ToString(), Encoding.UTF8);
            }
            // Counts are stored as UInt16, so each collection must stay at or below 65535 items.
            f.WriteUInt16(mLines == null ? (ushort)0 : (ushort)mLines.Length);
            if (mLines != null)
            {
                for (int i = 0; i < mLines.Length; i++)
                {
                    mLines[i].WriteFile(f);
                }
            }
            f.WriteUInt16(mVerts == null ? (ushort)0 : (ushort)mVerts.Length);
            if (mVerts != null)
            {
                for (int i = 0; i < mVerts.Length; i++)
                {
                    mVerts[i].WriteFile(f);
                }
            }          
            f.WriteUInt16(mAros == null ? (ushort)0 : (ushort)mAros.Length);
            if (mAros != null)
            {
                for (int i=0;i<mAros.Length;i++)
                {
                    mAros[i].WriteFile(f);
                }
            }
            f.WriteUInt16(mWires == null ? (ushort)0 : (ushort)mWires.Length);
            if (mWires != null)
            {
                for (int i = 0; i < mWires.Length; i++)
                {
                    mWires[i].WriteFile(f);
                }
            }
            Shape.WriteFigures(f, Figures);
        }
        /// <summary>
        /// Versions above 4 throw. Versions below 3 stored strings in the system default encoding
        /// instead of UTF-8, and only version 4 carries figures, so older files load with Figures
        /// null.
        /// </summary>
        internal void ReadFile(StickEntity ent,SnowFile f)
        {
            int ver= f.ReadByte();
            if (ver > 4)
            {
                throw new Exception("版本有差异!");
            }
            mGuJinText = f.ReadText(ver < 3 ? Encoding.Default : Encoding.UTF8);
            mJB = (JB_2ZJ_2JJ_BTE)f.ReadText(ver<3?Encoding.Default:Encoding.UTF8);
            this.Stick = ent;
            string s= f.ReadText(ver < 3 ? Encoding.Default : Encoding.UTF8);
            // An empty string means no mJB2; mJB2 then keeps whatever value it already had.
            if (s != "")
            {
                mJB2 = new JB_ZJ_JJ(s);
            }
            // A zero count leaves the matching array as it was instead of clearing it.
            int count = (f).ReadUInt16();
            if (count > 0)
            {
                mLines = new SideLine2[count];
                for (int i = 0; i < count; i++)
                {
                    mLines[i] = new SideLine2(ent,f);
                }
            }
            count = (f).ReadUInt16();
            if (count > 0)
            {
                mVerts = new VertSteel[count];
                for (int i = 0; i < count; i++)
                {
                    mVerts[i] = new VertSteel(ent,f);
                }
            }
            count = (f).ReadUInt16();
            if (count > 0)
            {
                mAros = new Arounds2[count];
                for (int i = 0; i < count; i++)
                {
                    mAros[i] = new Arounds2(ent,f);
                }
            }
            count = f.ReadUInt16();
            if (count > 0)
            {
                mWires = new PillarOper.LeadWire[count];
                for (int i = 0; i < count; i++)
                {
                    mWires[i] = new PillarOper.LeadWire();
                    mWires[i].ReadFile(f);
                }
            }

            Figures = null;
            if (ver == 4)
            {
                List<Forming.Figure> figs = Shape.ReadFigures(f);
                if (figs.Count > 0)
                {
                    Figures = figs.ToArray();
                }
            }
        }

        /// <summary>
        /// First tries the nearest vertex: the distance is the length of p - pm, and when it lies
        /// strictly between 50 and 60 the unit vector from pm toward that vertex is returned.
        /// </summary>
        internal Vector2d GetWanGouDirection(Point2d pm)
        {

            double mindis = double.MaxValue;
            Vector2d result = new Vector2d();
            for (int i = 0; i < mLines.Length; i++)
            {
                for (int j = 0; j < mLines[i].Length; j++)
                {
                    var p = mLines[i][j];
                    Vector2d normal = (p-pm).Normal();
                    double dis = Math.Abs((p - pm) * normal);
                    if (dis < mindis)
                    {
                        mindis = dis;
                        result = normal;
                    }
                }
            }
            if (mindis < 60 && mindis > 50)
            {
                return result;
            }
           // Otherwise picks the edge whose infinite line is closest to pm, using the edge's unit
           // perpendicular, and negates that normal when (pm - pt1) % normal is positive.
           mindis = double.MaxValue;
            for (int i = 0; i < mLines.Length; i++)
            {
                for (int j = 0; j < mLines[i].Length;j++)
                {
                    int indexEnd = j == mLines[i].Length - 1 ? 0 : j + 1;
                    Point2d pt1 = mLines[i][j];
                    Point2d pt2 = mLines[i][indexEnd];
                    Vector2d normal=(pt2-pt1).Normal().Rotate90();
                    double dis = Math.Abs((pm-pt1)*normal);
                    if (dis < mindis)
                    {
                        mindis = dis;
                       result = normal;
                       if ((pm - pt1) % normal > 0)
                       {
                           result = -result;
                       }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Intersects the infinite line through p1 and p2 with every side-line segment and returns
        /// the smallest distance from p1 to a hit, or double.MaxValue when nothing is hit. E.g. p1
        /// (0,0), p2 (10,0) and segment (5,-1)-(5,1) meet at (5,0), giving 5.
        /// </summary>
        internal double GetMinLenToLine(Point2d p1, Point2d p2)
        {
            double result = double.MaxValue;
            Line2d ll = new Line2d(p1, p2);
            for (int i = 0; i < mLines.Length; i++)
            {
                SideLine2 sl = mLines[i];
                for (int j = 0; j < sl.Length; j++)
                {
                    int indexend = j == sl.Length - 1 ? 0 : j + 1;
                    Point2d start = sl[j];
                    Point2d end = sl[indexend];
                    Line2d la = new Line2d(start,end);
                    // Segments whose direction has a dot product above 0.999 in magnitude with the
                    // line are skipped as parallel, since they give no usable intersection.
                    if (Math.Abs(la.Vector * ll.Vector) > 0.999)
                    {
                        continue;
                    }
                    Point2d ptitem = la.IntersectPoint(ll);
                    // A positive dot product means both ends lie on the same side of the hit, so
                    // the hit is outside the segment.
                    if ((ptitem - start) * (ptitem - end) > 0)
                    {
                        continue;
                    }
                    double tmp = (p1 - ptitem).Length();
                    if (tmp < result)
                    {
                        result = tmp;
                    }
                }
            }
            return result;
        }
        private void TransFormLines(MatrixF mat)
        {
            if (mLines != null)
            {
                for (int i = 0; i < mLines.Length; i++)
                {
                    mLines[i].Transform(mat);
                }
            }
        }
        private void TransFormVerts(MatrixF mat)
        {
            if (mVerts != null)
            {
                for (int i = 0; i < mVerts.Length; i++)
                {
                    mVerts[i].Transform(mat);
                }
            }
        }
        private void TransFormArounds(MatrixF mat)
        {
            if (mAros != null)
            {
                for (int i = 0; i < mAros.Length; i++)
                {
                    mAros[i].Transform(mat);
                }
            }
        }

        private void TransFormLeadWires(MatrixF mat)
        {
            if (mWires != null)
            {
                for (int i = 0; i < mWires.Length; i++)
                {
                    mWires[i].Transform(mat);
                }
            }
        }

        /// <summary>
        /// Applies mat to lines, verts, arounds, wires and figures, skipping any collection that is
        /// null.
        /// </summary>
        internal void TransForm(MatrixF mat)
        {
            TransFormLines(mat);
            TransFormVerts(mat);
            TransFormArounds(mat);
            TransFormLeadWires(mat);

            if (Figures != null)
            {
                for (int i = 0; i < Figures.Length; i++)
                {
                    Figures[i].Transform(mat);
                }
            }
        }

        /// <summary>
        /// Picks the leftmost vertical steel, treating X within 5 units of the current pick as the
        /// same column where the lower Y wins, and returns its IsGao; with no verts the result is
        /// true. E.g. (0,100), then (3,20) wins on Y, then (-10,500) wins on X.
        /// </summary>
        internal bool IsLeftBotGao()
        {
            if (mVerts == null || mVerts.Length == 0) { return true; }
            int capindex = 0;
            Pointf ptcap = mVerts[0].mPoint;
            for (int i = 1; i < mVerts.Length; i++)
            {
                if (Math.Abs(mVerts[i].mPoint.X - ptcap.X) < 5)
                {
                    if (mVerts[i].mPoint.Y < ptcap.Y)
                    {
                        ptcap = mVerts[i].mPoint;
                        capindex = i;
                    }
                    
                }
                else if (mVerts[i].mPoint.X < ptcap.X)
                {
                    ptcap = mVerts[i].mPoint;
                    capindex = i;
                }
            }
            return mVerts[capindex].IsGao;
        }

        /// <summary>
        /// Flips IsGao on every vertical steel, so calling it twice restores the original state.
        /// </summary>
        internal void ChangeLongShort()
        {
            if (mVerts == null) { return; }
            for (int i = 0; i < mVerts.Length; i++)
            {
                mVerts[i].IsGao = !mVerts[i].IsGao;
            }
        }

        /// <summary>
        /// Copies the text and JB values and clones each non-empty collection item by item; empty
        /// or null collections stay null, and Stick is left unset until SetStickEntity assigns it.
        /// </summary>
        internal StickShape Clone()
        {
            StickShape r = new StickShape();
            r.mJB = mJB;
            r.mJB2 = mJB2;
            r.mGuJinText = mGuJinText;
            if (mLines != null && mLines.Length > 0)
            {
                r.mLines = mLines.Select(a => a.Clone()).ToArray();
            }
            if (mVerts != null && mVerts.Length > 0)
            {
                r.mVerts = mVerts.Select(a => a.Clone()).ToArray();
            }
            if (mAros != null && mAros.Length > 0)
            {
                r.mAros = mAros.Select(a => a.Clone()).ToArray();
            }
            if (mWires != null && mWires.Length > 0)
            {
                r.mWires = mWires.Select(a => (LeadWire)a.Clone()).ToArray();
            }
            if (Figures != null && Figures.Length > 0)
            {
                r.Figures = Figures.Select(a=>a.Clone()).ToArray();
            }
            return r;
        }

        /// <summary>
        /// Adds each new (JJ1, JJ2) pair to js: from mJB only when its Seat is 0 and ZJ1 is
        /// non-zero, and from each around whose JBZJ.ZJ1 is non-zero.
        /// </summary>
        internal void GetGuJinDatas(List<Pair<int, int>> js)
        {
            if (mJB.Seat == 0)
            {
                var zj = mJB.ZJ1;
                if (zj.IsZero == false)
                {
                    Pair<int, int> p = new Pair<int, int>(mJB.JJ1, mJB.JJ2);
                    if (js.Contains(p) == false)
                    {
                        js.Add(p);
                    }
                }
            }

            if (mAros == null) { return; }
            for (int i = 0; i < mAros.Length; i++)
            {
                Pair<int, int> p = new Pair<int, int>(mAros[i].JBZJ.JJ1,mAros[i].JBZJ.JJ2);
                if (mAros[i].JBZJ.ZJ1.IsZero == false && js.Contains(p)==false)
                {
                    js.Add(p);
                }
            }

        }

        /// <summary>
        /// The row for mJB is always first; each around adds a row only when its mJJ1 is non-zero
        /// and IsEqual matches no row already in the list.
        /// </summary>
        internal List<GuJinNumChangeForm.RowData> GetGuJinDatas()
        {
            List<GuJinNumChangeForm.RowData> result = new List<GuJinNumChangeForm.RowData>();
            var rowjb= GuJinNumChangeForm.RowData.GetRowData(mJB);
            result.Add(rowjb);

            if (mAros == null) { return result; }
            for (int i = 0; i < mAros.Length; i++)
            {
                var rowaro=GuJinNumChangeForm.RowData.GetRowData(mAros[i].JBZJ);
                if (rowaro.mJJ1 != 0)
                {
                    bool isexist = false;
                    for (int j = 0; j < result.Count; j++)
                    {
                        if (result[j].IsEqual(rowaro))
                        {
                            isexist = true;
                            break;
                        }
                    }
                    if (isexist == false)
                    {
                        result.Add(rowaro);

                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Moves each vertical steel's DisBot by dis before GetChaJin runs, so GetChaJin sees the
        /// new DisBot.
        /// </summary>
        internal void ChangeVertJieTouPos(int dis)
        {
            if (mVerts == null) { return; }
            var floor = Stick.Floor;
            for (int i = 0; i < mVerts.Length; i++)
            {
                mVerts[i].DisBot += dis;
                int chajin = mVerts[i].GetChaJin(floor);
                // The shift by 28 brings the flag bits down, and the test below checks bit 28 of
                // ChaLen.
                int fangxiang = mVerts[i].ChaLen >> 28;
                if (chajin != 0)
                {
                    // Only when that bit is set and ChaJin is non-zero does ChaJin move by the
                    // same dis.
                    if ((fangxiang & 0x1) != 0)
                    {
                        chajin += dis;
                        mVerts[i].SetChaLen(floor, chajin);
                    }
                }
            }
        }

        /// <summary>
        /// Adds dis to every non-zero ChaJin and tracks the largest ChaJin minus DisBot; verts
        /// whose ChaJin is zero are left alone.
        /// </summary>
        internal void ChangeVertChaLen(int dis)
        {
            if (mVerts == null) { return; }
            var floor = Stick.Floor;
            int maxchajin = int.MinValue;
            for (int i = 0; i < mVerts.Length; i++)
            {
                int chajin = mVerts[i].GetChaJin(floor);
                int chafangxiang = mVerts[i].ChaLen;
                chafangxiang = chafangxiang >> 28;

                if (chajin != 0)
                {
                    chajin += dis;
                    if (maxchajin < chajin - mVerts[i].DisBot)
                    {
                        maxchajin = chajin - mVerts[i].DisBot;
                    }
                    mVerts[i].SetChaLen(floor, chajin);
                }
            }
            // When the low 16 bits of mGuJinDis exceed 50 and some ChaJin was changed, those bits
            // are replaced by the tracked maximum and the high 16 bits are kept, e.g. 0x00030064
            // with maximum 120 becomes 0x00030078.
            int wstickassemblestyle = (int)Stick.mGuJinDis & 0xffff;
            if (wstickassemblestyle > 50 && maxchajin != int.MinValue)
            {
                int  num= ((int)Stick.mGuJinDis & -65536) + (maxchajin & 0xffff);
                Stick.mGuJinDis = (uint)num;
            }
        }

        /// <summary>
        /// Moves only DisTop of each vertical steel by dis; ChaLen and mGuJinDis are not touched.
        /// </summary>
        internal void ChangeVertLength(int dis)
        {
            if (mVerts == null) { return; }
            for (int i = 0; i < mVerts.Length; i++)
            {
                mVerts[i].DisTop += dis;
            }
        }
    }
}
