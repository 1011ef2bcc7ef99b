namespace JiChu
{
    /// <summary>
    /// Mesh data handed to the Arend.dll solid kernel. Only the face record is declared: the
    /// face/loop exports the TestEntity* callers name (GetFace, GetLoop, ...) are not known.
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
    }
}
