namespace PillarProject
{
    /// <summary>
    /// A stirrup-count modifier of the schedule's settings (OutBook.__NotHeXin_Count, the values of
    /// OutBook.__GuJinList): up to three ints, Size of them given. The first is added to a count (a
    /// negative one takes stirrups off); the second and third, when given, are the least and the
    /// most count kept. The default (Size 0) changes nothing and converts to 0.
    /// </summary>
    internal struct ThreeInt
    {
        internal int Size;
        internal int First;
        internal int Second;
        internal int Third;

        internal int Modify(int count)
        {
            if (Size > 0) count += First;
            if (Size > 1 && count < Second) count = Second;
            if (Size > 2 && count > Third) count = Third;
            return count;
        }

        public static explicit operator int(ThreeInt t)
        {
            return t.Size > 0 ? t.First : 0;
        }
    }
}
