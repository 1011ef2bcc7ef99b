/*
 * Turns polygon contours into triangular Faces through the GLU tessellator, called by P/Invoke.
 * The constructor creates the tessellator and registers the begin, vertex, end and error
 * callbacks. The caller then runs BeginPolygon, AddContour for each contour and EndPolygon. GLU
 * calls back with the stored vertex indices, and OnVertex turns the triangles, strips and fans it
 * reports into Faces added to the shared list; Dispose frees the native tessellator.
 */
using System;
using System.Collections.Generic;
using Grand;
using System.Runtime.InteropServices;

namespace EvroZo
{
    /// <summary>利用GLU将多边形剖分为三角面</summary>
    public class Subdivision : IDisposable
    {
        #region 本地方法
        /// <summary>
        /// GLU passes back the data pointer that was given to gluTessVertex, which here holds a
        /// point index.
        /// </summary>
        private delegate void VertexCallback(IntPtr dt);
        [DllImport("Glu32.dll", EntryPoint = "gluNewTess")]
        private static extern IntPtr NewTess();
        private delegate void EndCallback();
        private delegate void ModeCallback(uint mode);
        [DllImport("Glu32.dll", EntryPoint = "gluDeleteTess")]
        private static extern void DeleteTess(IntPtr p0);
        [DllImport("Glu32.dll", EntryPoint = "gluTessBeginPolygon")]
        private static extern void TessBeginPolygon(IntPtr p0, IntPtr p1);
        [DllImport("Glu32.dll", EntryPoint = "gluTessBeginContour")]
        private static extern void TessBeginContour(IntPtr p0);
        [DllImport("Glu32.dll", EntryPoint = "gluTessVertex")]
        private static extern void TessVertex(IntPtr p0, double[] p1, IntPtr p2);
        [DllImport("Glu32.dll", EntryPoint = "gluTessEndContour")]
        private static extern void TessEndContour(IntPtr p0);
        [DllImport("Glu32.dll", EntryPoint = "gluTessEndPolygon")]
        private static extern void TessEndPolygon(IntPtr p0);
        [DllImport("Glu32.dll", EntryPoint = "gluTessNormal")]
        private static extern void TessNormal(IntPtr p0, double p1, double p2, double p3);
        [DllImport("Glu32.dll", EntryPoint = "gluTessCallback")]
        private static extern void TessCallbackMode(IntPtr p0, int p1, ModeCallback p2);
        [DllImport("Glu32.dll", EntryPoint = "gluTessCallback")]
        private static extern void TessCallbackEnd(IntPtr p0, int p1, EndCallback p2);
        [DllImport("Glu32.dll", EntryPoint = "gluTessCallback")]
        private static extern void TessCallbackVertex(IntPtr p0, int p1, VertexCallback p2);
        #endregion

        /// <summary>
        /// The handle is zero when gluNewTess failed or after Dispose.
        /// </summary>
        IntPtr tess = IntPtr.Zero;
        private FacePointList points;
        private List<Face> faces;
        private uint mode;
        /// <summary>
        /// The array holds the previous two vertex indices of the current primitive; count says how
        /// many are cached and, for strips, which winding the next triangle takes.
        /// </summary>
        private int[] cache = new int[2];
        private int count;

        /// <summary>
        /// The delegates are kept in fields so the garbage collector does not reclaim them while
        /// native GLU still holds their function pointers.
        /// </summary>
        private ModeCallback beginCallback;
        private VertexCallback vertexCallback;
        private EndCallback endCallback;
        private ModeCallback errorCallback;

        internal Subdivision(FacePointList list, List<Face> fs)
        {
            this.points = list;
            this.faces = fs;
            this.tess = NewTess();
            if (this.tess == IntPtr.Zero) return;
            this.beginCallback = new ModeCallback(this.OnBegin);
            this.vertexCallback = new VertexCallback(this.OnVertex);
            this.endCallback = new EndCallback(this.OnEnd);
            this.errorCallback = new ModeCallback(this.OnError);
            // The values 100100 to 100103 are GLU_TESS_BEGIN, GLU_TESS_VERTEX, GLU_TESS_END and
            // GLU_TESS_ERROR.
            TessCallbackMode(this.tess, 100100, this.beginCallback);
            TessCallbackVertex(this.tess, 100101, this.vertexCallback);
            TessCallbackEnd(this.tess, 100102, this.endCallback);
            TessCallbackMode(this.tess, 100103, this.errorCallback);
        }
        internal void BeginPolygon()
        {
            TessBeginPolygon(this.tess, IntPtr.Zero);
        }

        internal void EndPolygon()
        {
            TessEndPolygon(this.tess);
        }

        internal void SetNormal(Grand.Vector3d a)
        {
            TessNormal(this.tess, a.X, a.Y, a.Z);
        }

        internal void AddContour(IList<Grand.Point3d> pts)
        {
            if (this.tess == IntPtr.Zero) return;
            TessBeginContour(tess);
            foreach (Grand.Point3d pt in pts)
            {
                // Each contour point is added to the shared list, and its index goes to GLU as the
                // vertex's data pointer instead of an address.
                int num = points.Add(pt, PointStatus.UNKNOWN);
                TessVertex(this.tess, new double[] { pt.X, pt.Y, pt.Z }, new IntPtr(num));
            }
            TessEndContour(tess);
        }
        #region 回调函数
        private void OnBegin(uint a)
        {
            // GLU reports the primitive type here, and each new primitive starts with an empty
            // cache.
            this.count = 0;
            this.mode = a;
        }

        private void OnEnd()
        {
            this.count = 0;
            this.mode = 0u;
        }

        private void OnVertex(IntPtr a)
        {
            // The index that AddContour packed into the pointer is read back here.
            int num = a.ToInt32();
            if (this.count < 2)
            {
                this.cache[this.count++] = num;
                return;
            }
            // The value 4 is GL_TRIANGLES: each group of three vertices makes one face, and the
            // cache is then cleared.
            if (this.mode == 4u)
            {
                this.faces.Add(new Face(this.points, this.cache[0], this.cache[1], num));
                this.count = 0;
                return;
            }
            // The value 5 is GL_TRIANGLE_STRIP: the order of the last two vertices alternates to
            // keep one winding. For vertices a,b,c,d the faces are (a,b,c) and then (b,d,c).
            if (this.mode == 5u)
            {
                if (this.count == 2)
                {
                    this.faces.Add(new Face(this.points, this.cache[0], this.cache[1], num));
                    this.count = 3;
                }
                else
                {
                    this.faces.Add(new Face(this.points, this.cache[0], num, this.cache[1]));
                    this.count = 2;
                }
                this.cache[0] = this.cache[1];
                this.cache[1] = num;
                return;
            }
            // The value 6 is GL_TRIANGLE_FAN: cache[0] stays fixed as the hub while cache[1]
            // advances, so a,b,c,d give (a,b,c) and (a,c,d).
            if (this.mode == 6u)
            {
                this.faces.Add(new Face(this.points, this.cache[0], this.cache[1], num));
                this.cache[1] = num;
            }
        }

        /// <summary>
        /// Tessellator errors are ignored, and whatever faces were already added stay in the list.
        /// </summary>
        private void OnError(uint a)
        {
        }
        #endregion
        public void Dispose()
        {
            // After the first call the handle is zero, so a later call returns at once.
            if (tess == IntPtr.Zero)  return;
            DeleteTess(this.tess);
            this.tess = IntPtr.Zero;
        }
    }
}
