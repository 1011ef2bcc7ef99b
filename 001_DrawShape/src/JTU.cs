namespace DrawShape
{
    /// <summary>
    /// A splice item chosen on the drawing: its kind and how many there are, passed to a table
    /// through <see cref="DelToTable"/>.
    /// </summary>
    public class JTU
    {
        public JtType Type;
        public int Count;

        public JTU(JtType type, int count)
        {
            Type = type;
            Count = count;
        }

        /// <summary>
        /// Kind and count as written in a schedule cell, e.g. "套2"; a count of 1 shows the kind alone.
        /// </summary>
        public override string ToString()
        {
            return Count > 1 ? Type.ToString() + Count : Type.ToString();
        }
    }
}
