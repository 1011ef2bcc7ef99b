namespace Snow
{
    /// <summary>A dimension style: sizes in drawing units, used by Geometry's dimension drawing.</summary>
    public class DimType
    {
        public static DimType Default = new DimType();

        public double TextHeight = 100;
        public double ArrowSize = 40;
        /// <summary>See DimArrowType.</summary>
        public int ArrowType;
        /// <summary>Gap between the measured point and the start of its extension line.</summary>
        public double StartOff;
        /// <summary>How far the extension lines run past the dimension line.</summary>
        public double BorderLen;
        /// <summary>When above 0, the extension lines have this fixed length up to the dimension line.</summary>
        public double LineLen;

        public DimType() { }

        public DimType(int arrowType, double arrowSize, double textHeight)
        {
            ArrowType = arrowType;
            ArrowSize = arrowSize;
            TextHeight = textHeight;
        }

        public DimType Clone() { return (DimType)MemberwiseClone(); }

        /// <summary>True when every setting equals d's.</summary>
        public bool Alike(DimType d)
        {
            return d != null && TextHeight == d.TextHeight && ArrowSize == d.ArrowSize && ArrowType == d.ArrowType
                && StartOff == d.StartOff && BorderLen == d.BorderLen && LineLen == d.LineLen;
        }

        public void WriteFiele(SnowFile f)
        {
            f.WriteDouble(TextHeight);
            f.WriteDouble(ArrowSize);
            f.WriteInt32(ArrowType);
            f.WriteDouble(StartOff);
            f.WriteDouble(BorderLen);
            f.WriteDouble(LineLen);
        }

        public void ReadFiele(SnowFile f)
        {
            TextHeight = f.ReadDouble();
            ArrowSize = f.ReadDouble();
            ArrowType = f.ReadInt32();
            StartOff = f.ReadDouble();
            BorderLen = f.ReadDouble();
            LineLen = f.ReadDouble();
        }
    }
}
