namespace DrawShape
{
    /// <summary>
    /// A handle of a shape: its position and which of the shape's points it moves.
    /// </summary>
    public class Grip
    {
        public float X;
        public float Y;
        public int Index;

        public Grip(float x, float y, int index)
        {
            X = x;
            Y = y;
            Index = index;
        }
    }
}
