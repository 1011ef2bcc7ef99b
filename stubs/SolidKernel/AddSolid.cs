// Stand-in for the managed wrapper AddSolid around the native solid kernel Arend.dll (not in the
// project): its face record and the face/loop readers 004_JiChu calls (TestEntity, TestEntityNew
// GetFaces2) on a solid from SolidKernel. Face and loop handles belong to their solid and are freed with it.
using System;
using Grand;

namespace JiChu
{
    /// <summary>
    /// Mesh data handed to the Arend.dll solid kernel, and the face/loop readers of a kernel solid.
    /// </summary>
    public static class AddSolid
    {
        /// <summary>One face: its vertex indices into the point array, and two kernel flags.</summary>
        public struct Face
        {
            public uint[] Indices;
            public int Flag1, Flag2;

            public Face(uint[] indices, int flag1, int flag2)
            {
                Indices = indices;
                Flag1 = flag1;
                Flag2 = flag2;
            }
        }

        sealed class FaceRef
        {
            internal Polyhedron Solid;
            internal int[][] Loops;
        }

        sealed class LoopRef
        {
            internal Polyhedron Solid;
            internal int[] Loop;
        }

        public static int GetFaceCount(IntPtr solid) => KernelHandles.Get<Polyhedron>(solid).Faces.Count;

        public static IntPtr GetFace(IntPtr solid, int i)
        {
            Polyhedron s = KernelHandles.Get<Polyhedron>(solid);
            return KernelHandles.Add(new FaceRef { Solid = s, Loops = s.Faces[i] }, s);
        }

        public static int GetLoopCount(IntPtr face) => KernelHandles.Get<FaceRef>(face).Loops.Length;

        public static IntPtr GetLoop(IntPtr face, int j)
        {
            FaceRef f = KernelHandles.Get<FaceRef>(face);
            return KernelHandles.Add(new LoopRef { Solid = f.Solid, Loop = f.Loops[j] }, f.Solid);
        }

        public static int GetPointCount(IntPtr loop) => KernelHandles.Get<LoopRef>(loop).Loop.Length;

        public static void GetLoopPoint(IntPtr loop, int k, ref double x, ref double y, ref double z)
        {
            LoopRef l = KernelHandles.Get<LoopRef>(loop);
            Point3d p = l.Solid.Vertices[l.Loop[k]];
            x = p.X;
            y = p.Y;
            z = p.Z;
        }

        public static void ReleaseSolid(IntPtr solid) => KernelHandles.Free(solid);
    }
}
