/*
 * Represents a plain segment from Start to End, drawn in the error color and editable through two
 * grips. It is stored as a marker byte followed by both points.
 */
using System.Collections.Generic;
using Grand;
using Forming;
using DrawingDefaults;

namespace ZhuangGouJian
{

    public class LineFigure : Figure
    {
        #region =================【数据】================================
        internal Pointf Start, End;
        internal CiviFigureList AttachedLinks;
        #endregion

        public LineFigure() { Color = DrawingSettings.ErrorColor; }
        /// <summary>
        /// Only the first two vertices are used, and an array with fewer than two throws
        /// IndexOutOfRangeException.
        /// </summary>
        public LineFigure(VertexF[] pts)
        {
            Start = pts[0].Point;
            End = pts[1].Point;
            Color = DrawingSettings.ErrorColor;
        }

        #region ====================【虚方法实现】===============================
        protected override void Draw(Monitor g)
        {
            g.SetColor(Color);
            g.DrawLine(Start, End);
        }
        protected override void GetGrips(List<Grip> gs)
        {
            // Grip data is just the endpoint index, 0 for Start and 1 for End, which MoveGrip
            // switches on.
            gs.Add(new Grip(Start, 0));
            gs.Add(new Grip(End, 1));
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            Pointf pt = gp.Point + v;
            switch ((int)gp.Data)
            {
                case 0:
                    Start = pt;
                    break;
                case 1:
                    End = pt;
                    break;
            }
        }
        #endregion

        #region =========【读写文件】====================
        public override void WriteFile(FStream f)
        {
            f.WriteByte(0);
            f.WritePointf(Start);
            f.WritePointf(End);
        }

        public override void ReadFile(FStream f)
        {
            // Skips the marker byte without checking it, then reads Start and End in the order
            // WriteFile wrote them.
            f.ReadByte();
            Start = f.ReadPointf();
            End = f.ReadPointf();
        }
        #endregion
        #region ==============【方面】===============
        /// <summary>
        /// Normalizes End minus Start and returns R90 of that unit direction.
        /// </summary>
        internal Vectorf PerpendicularDirection()
        {
            Vectorf v = End - Start;
            v = v.Normal();
            return v.R90;
        }
        #endregion
    }
}
