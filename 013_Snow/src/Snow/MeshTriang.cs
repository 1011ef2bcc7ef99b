/*
 * Holds three mesh points as one triangle, kept in P0, P1, P2 in the order given to the
 * constructor.
 */
using Grand;
using Grand.Ectric;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Snow
{
    public struct MeshTriang
    {
        public IMeshPoint P0;
        public IMeshPoint P1;
        public IMeshPoint P2;

        /// <summary>
        /// NoInlining keeps this constructor a separate call, never inlined into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MeshTriang(IMeshPoint p0, IMeshPoint p1, IMeshPoint p2)
        {
            P0 = p0;
            P1 = p1;
            P2 = p2;
        }
    }
}
