/*
 * Collects filled 3-D polygons as triangles and saves them in the binary STL layout: an 80-byte
 * header, a 32-bit triangle count, then one 50-byte record per triangle. Callers move and scale
 * geometry through a stack of transform matrices, and each FillPolyline of 3-D points is
 * transformed by the current matrix and then split into triangles by PolygonTessellator. Every
 * triangle record is written into a body buffer as it is made, and SaveToFile joins the header and
 * that buffer into the file. All the other drawing calls and colours are accepted and ignored, so
 * only 3-D polygon fills reach the mesh.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Drawing;
using Grand;
using GlApi;
using Tessellation;

namespace Export.Mesh
{
    using Snow;

    class MeshExporter : Geometry
    {
        /// <summary>
        /// Transform applied to every incoming point; each new transform is multiplied onto its
        /// right.
        /// </summary>
        private Matrax3d currentMatrix;
        private Stack<Matrax3d> matrixStack;
        /// <summary>
        /// Counts records written to body; SaveToFile writes it into the header, so it must match
        /// the records exactly.
        /// </summary>
        private UInt32 triangleCount = 0;
        private SnowFile body = new SnowFile();
        
        internal MeshExporter()
            : base(null, null)
        {
            currentMatrix = Matrax3d.Normal;
            matrixStack = new Stack<Matrax3d>();
            // Mirrors Z for everything drawn later, because this scale sits leftmost in the matrix
            // product.
            Scaled(1, 1, -1);
        }

        internal bool SaveToFile(string fileName)
        {
            // With no triangles nothing is written and the caller gets false.
            if (triangleCount==0)
            return false;
            SnowFile header = new SnowFile();
            for (int i = 0; i < 80; ++i)
                header.WriteByte((byte)' ');
            header.WriteUInt32(triangleCount);
            // The records follow the 80 padding bytes and the count, giving the STL order header,
            // count, triangles.
            this.body.WriteTo(header);
            header.SaveFile(fileName);
            return true;
        }
        
        /// <summary>
        /// The mesh records hold no colour, so the colour setters are no-ops.
        /// </summary>
        public override void SetColor(System.Drawing.Color c)
        {
        }

        public override void SetColor(byte r, byte g, byte b, byte a)
        {
        }

        public override void SetColor(byte r, byte g, byte b)
        {
        }

        public override void PushMatrix()
        {
            matrixStack.Push(currentMatrix);
        }

        public override void PopMatrix()
        {
            // Popping an empty stack is ignored and the current matrix is kept.
            if (matrixStack.Count == 0) return;
            currentMatrix = matrixStack.Pop();
        }

        public void MultiplyMatrix(Matrax3d matrix)
        {
            currentMatrix *= matrix;
        }

        public override void Translated(Point3d pt)
        {
            Vector3d vector = new Vector3d(pt.X, pt.Y, pt.Z);
            Matrax3d matrix = Matrax3d.CreateTranslated(vector);
            currentMatrix = currentMatrix * matrix;
        }

        public override void Rotated(Vector3d axis, double angle)
        {
            // A zero angle is skipped because it would not change the matrix.
            if (angle == 0) return;
            Matrax3d matrix = Matrax3d.CreateRotate(axis, angle);
            currentMatrix = currentMatrix * matrix;
        }

        public override void Scaled(double x, double y, double z)
        {
            Matrax3d matrix = Matrax3d.CreateScaled(x, y, z);
            currentMatrix = currentMatrix * matrix;
        }
        
        /// <summary>
        /// Writes 12 floats (normal, then three vertices) and a zero 16-bit attribute, 4 × 12 + 2 =
        /// 50 bytes per triangle.
        /// </summary>
        private void triangle(Vector3d n, Point3d p0, Point3d p1, Point3d p2)
        {
            body.WriteFloat((float)n.X);
            body.WriteFloat((float)n.Y);
            body.WriteFloat((float)n.Z);
            body.WriteFloat((float)p0.X);
            body.WriteFloat((float)p0.Y);
            body.WriteFloat((float)p0.Z);
            body.WriteFloat((float)p1.X);
            body.WriteFloat((float)p1.Y);
            body.WriteFloat((float)p1.Z);
            body.WriteFloat((float)p2.X);
            body.WriteFloat((float)p2.Y);
            body.WriteFloat((float)p2.Z);
            body.WriteInt16(0);
            ++triangleCount;
        }

        public override void FillPolyline(IList<Point3d> ps)
        {
            // A polygon with fewer than three points cannot make a triangle and adds nothing.
            if (ps == null || ps.Count < 3) return;
            Point3d[] pPoint3Ds = new Point3d[ps.Count];
            for (int i = 0; i < ps.Count; i++)
            {
                // Points are moved into export space before tessellation, so the normals the
                // tessellator reports belong to the transformed points.
                pPoint3Ds[i] = currentMatrix * ps[i];
            }      
            UInt32 mode = 0;
            Point3d[] pointBuffer = new Point3d[3];
            int item = 0;
            Vector3d normal = Vector3d.ZERO;
            void SetNormal( Vector3d v)
            {
                normal = v; 
            };
            void SetMode( UInt32 v)
            {
                mode = v; 
            };
            void ResetMode()
            {mode = 0;}
            void AddPoint(  Point3d pt)
            {
                    // Only points sent in GL_TRIANGLES mode are used; in any other mode they are
                    // dropped.
                    if (mode == GlImmediate.GL_TRIANGLES)
                    {
                        // Points are grouped in threes: for a, b, c, a and b are buffered and c
                        // emits triangle(a, b, c) with the normal last set.
                        if (item<2)
                        {
                            pointBuffer[item++]=pt;
                        }
                        else
                        {
                            triangle(normal, pointBuffer[0], pointBuffer[1], pt);
                                item = 0;
                        }
                    }
            };
            PolygonTessellator tessellator = new PolygonTessellator(AddPoint, SetNormal, SetMode, ResetMode);
            tessellator.Tessellate(pPoint3Ds, true);
        }

        /// <summary>
        /// Lines, text, circles, arcs, cylinders and 2-D or coloured fills make no triangles here,
        /// so they are left out of the exported mesh.
        /// </summary>
        public override void DrawLine(Point2d u, Point2d v, double w, double o)
        {
        }
        
        public override void DrawLine(Point2d u, Point2d v)
        {
        }

        public override void DrawLine(Point3d u, Point3d v)
        {
        }

        public override void DrawLine(double u, double v, double p, double o)
        {
        }

        protected virtual void OnDrawString(string s, Point3d wPos, double dXOff, double dYOff, double dAngle, int horiz)
        {
        }

        public override void DrawString(string s, Point3d p, double rx, double ry, double rz, int mode)
        {
        }

        public override void DrawMString(String s, Point3d p, double rx, double ry, double rz, int mode)
        {
        }

        public override void DrawPolyline(IList<PolyPoint> ps, double lineWidth, bool isPolyline)
        {
        }

        public override void DrawPolyline(IList<Point2d> ps, double lineWidth, bool isPolyline)
        {
        }

        public override void DrawPolyline(IList<Point2d> ps, bool isPolyline)
        {
        }

        public override void DrawPolyline(IList<Point3d> ps, bool isPolyline)
        {
        }

        public override void FillPolyline(IList<Point2d> ps)
        {
        }

        public override void FillPolyline(IList<Point2d> ps, int color, double depth)
        {
        }

        public override void FillPolyline(IList<PolyPoint> ps, int color, double depth)
        {
        }

        public override void DrawCircle(Point3d c, double r)
        {
        }

        public override void FillCircle(Point3d c, double r)
        {
        }

        public override void DrawArc(Point3d o, double a0, double a1, double r, double w = 1)
        {
        }

        public override void DrawArc(Point2d a, Point2d b, double c, double d) { }

        public override void DrawArc(Point2d a, Point2d b, double c) { }

        public override void DrawCylinder(Point3d a, Point3d b, double d, double height)
        {
        }

        public override void DrawPolygon(Polygon polygon, int color)
        {
        }

        public override void DrawPolygonList(PolygonList polygons, int color)
        {
        }
    }
}
