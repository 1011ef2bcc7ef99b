// Stand-in for the managed wrapper SolidKernel around the native solid kernel Arend.dll (not in the
// project). Only the members 004_JiChu calls (TestEntity, TestEntityNew, SolidPlines, SolidBase.Dispose), and 011_PillarProject the same way. A solid and a
// boolean result are both a managed Polyhedron behind an IntPtr handle; every handle has to be released.
using System;
using Grand;

namespace JiChu
{
    public static class SolidKernel
    {
        /// <summary>Solid swept between the top and bottom outlines (count points each).</summary>
        public static IntPtr CreateSolid(Point3d[] tops, Point3d[] bots, int count)
        {
            return KernelHandles.Add(Polyhedron.Extrude(tops, bots, count));
        }

        /// <summary>Boolean result of two solids: oper 0 = union, 1 = a minus b; any other value gives no result (zero).</summary>
        public static IntPtr BooleanOp(IntPtr a, IntPtr b, int oper)
        {
            if (oper != 0 && oper != 1) return IntPtr.Zero;
            return KernelHandles.Add(Csg.Run(KernelHandles.Get<Polyhedron>(a), KernelHandles.Get<Polyhedron>(b), oper == 1));
        }

        /// <summary>A new solid holding a copy of a boolean result, to feed the next boolean.</summary>
        public static IntPtr CreateFromResult(IntPtr result)
        {
            return KernelHandles.Add(new Polyhedron(KernelHandles.Get<Polyhedron>(result).Polygons()));
        }

        public static void ReleaseSolid(IntPtr solid) => KernelHandles.Free(solid);

        public static void ReleaseResult(IntPtr result) => KernelHandles.Free(result);

        // Names SolidPlines uses for the same calls.
        public static IntPtr BooleanOperate(IntPtr a, IntPtr b, int oper) => BooleanOp(a, b, oper);
        public static IntPtr CopySolid(IntPtr result) => CreateFromResult(result);
        public static void DeleteSolid(IntPtr solid) => KernelHandles.Free(solid);

        public static int GetVertexCount(IntPtr solid) => KernelHandles.Get<Polyhedron>(solid).Vertices.Count;

        public static void GetVertex(IntPtr solid, int index, ref double x, ref double y, ref double z)
        {
            Point3d p = KernelHandles.Get<Polyhedron>(solid).Vertices[index];
            x = p.X;
            y = p.Y;
            z = p.Z;
        }

        public static int GetFaceCount(IntPtr solid) => KernelHandles.Get<Polyhedron>(solid).Faces.Count;

        /// <summary>Vertex count of the face's outer loop.</summary>
        public static int GetFaceVertexCount(IntPtr solid, int face) => KernelHandles.Get<Polyhedron>(solid).Faces[face][0].Length;

        /// <summary>Index into the vertex table of the j-th vertex of the face's outer loop.</summary>
        public static int GetFaceVertex(IntPtr solid, int face, int j) => KernelHandles.Get<Polyhedron>(solid).Faces[face][0][j];

        // The outline reads of a boolean result (SolidPlines): its loops face by face, each face whole
        // (coplanar pieces joined, outer loops before holes).
        /// <summary>Size of the result's shared point table that GetPlinesPoint reads (011's TestEntityNew).</summary>
        public static int GetPointCount(IntPtr result) => GetVertexCount(result);

        public static int GetPlineCount(IntPtr result) => KernelHandles.Get<Polyhedron>(result).Outlines().Count;

        public static int GetPlinePointCount(IntPtr result, int i) => KernelHandles.Get<Polyhedron>(result).Outlines()[i].Loop.Length;

        /// <summary>Index into the vertex table of the j-th point of loop i.</summary>
        public static int GetPlinePoint(IntPtr result, int i, int j) => KernelHandles.Get<Polyhedron>(result).Outlines()[i].Loop[j];

        public static void GetPlinesPoint(IntPtr result, int index, ref double x, ref double y, ref double z) => GetVertex(result, index, ref x, ref y, ref z);

        /// <summary>Outward unit normal of the face loop i lies on.</summary>
        public static void GetPlineNormal(IntPtr result, int i, ref double x, ref double y, ref double z)
        {
            Point3d n = KernelHandles.Get<Polyhedron>(result).Outlines()[i].Normal;
            x = n.X;
            y = n.Y;
            z = n.Z;
        }

        public static void ReleasePlines(IntPtr result) => KernelHandles.Free(result);
    }
}
