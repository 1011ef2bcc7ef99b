namespace CADDraw.Control
{
    /// <summary>
    /// 模板执行工具
    /// </summary>
    public partial class MuBanTool : System.Windows.Forms.UserControl
    {
        private sealed partial class SortSelectors
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int ComparePointX(Autodesk.AutoCAD.Geometry.Point2d a, Autodesk.AutoCAD.Geometry.Point2d b)
            {
                double d = a.X;
                return d.CompareTo(b.X);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int ComparePointY(Autodesk.AutoCAD.Geometry.Point2d a, Autodesk.AutoCAD.Geometry.Point2d b)
            {
                double d = a.Y;
                return d.CompareTo(b.Y);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int ComparePointXSecond(Autodesk.AutoCAD.Geometry.Point2d a, Autodesk.AutoCAD.Geometry.Point2d b)
            {
                double d = a.X;
                return d.CompareTo(b.X);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int ComparePointYSecond(Autodesk.AutoCAD.Geometry.Point2d a, Autodesk.AutoCAD.Geometry.Point2d b)
            {
                double d = a.Y;
                return d.CompareTo(b.Y);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int GetBH2(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.BH2;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal string GetBH1(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.BH1;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal double GetLength(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.Outline.Length;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int GetVertexCount(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.Outline.NumberOfVertices;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool GetFlag(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.Flag;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal double GetArea(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.Outline.Area;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int GetId(CADDraw.MoBan.MuBanSolid3d x)
            {
                return x.ID;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int GetSign(CADDraw.MoBan.MuBanSolid3d x)
            {
                return x.Sign;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal double GetAnchorY(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.AnchorPoint.Y;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal double GetAnchorX(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.AnchorPoint.X;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal int GetBH2Second(CADDraw.MoBan.MuBanPolyline x)
            {
                return x.BH2;
            }
        } // End of class SortSelectors

        // Closure class
        private sealed class ByteSumState
        {
            // Fields
            public float num;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddByte(byte i)
            {
                num += i;
            }
        } // End of class ByteSumState
    }
}
