namespace EvroZo
{
    /// <summary>A bar joint. Stored in files as one byte; ChineJointType has the same values under the names the panels show.</summary>
    public enum JointType : byte
    {
        Nothing = 0,
        /// <summary>Lap joint (tied).</summary>
        Daje = 1,
        /// <summary>Single-sided weld.</summary>
        Danmian = 2,
        /// <summary>Double-sided weld.</summary>
        Shuangmian = 3,
        /// <summary>Butt weld.</summary>
        Duihan = 4,
        /// <summary>Threaded sleeve.</summary>
        Taotong = 5,
        /// <summary>Reverse-thread sleeve.</summary>
        Fantao = 6,
    }

    /// <summary>JointType under its display names; a cast between the two keeps the meaning.</summary>
    public enum ChineJointType : byte
    {
        无 = JointType.Nothing,
        绑扎连接 = JointType.Daje,
        单面焊 = JointType.Danmian,
        双面焊 = JointType.Shuangmian,
        对焊 = JointType.Duihan,
        套筒 = JointType.Taotong,
        反丝套筒 = JointType.Fantao,
    }

    /// <summary>The unit lengths are typed and shown in, as its size in mm.</summary>
    public enum UNTI
    {
        mm = 1,
    }

    /// <summary>Ids of a stair's editable labels: pN is id N (see StairsMember_AT.ReceiveInput).</summary>
    public enum PropID
    {
        p1 = 1, p2, p3, p4, p5, p6, p7, p8, p9, p10, p11, p12, p13, p14, p15
    }

    /// <summary>Raised when a drawing is added to a project.</summary>
    public delegate void AddDrawingEvent();

    /// <summary>Where a mesh triangle lies against the other solid. Bit flags: the INV_ values are masks for "not inside" / "not outside".</summary>
    [System.Flags]
    public enum FaceStatus
    {
        UNKNOWN = 0,
        INSIDE = 1,
        OUTSIDE = 2,
        /// <summary>Coplanar with a face of the other solid, same normal.</summary>
        SAME = 4,
        /// <summary>Coplanar with a face of the other solid, opposite normal.</summary>
        OPPOSITE = 8,
        INV_INSIDE = OUTSIDE | SAME,
        INV_OUTSIDE = INSIDE | SAME,
    }

    /// <summary>Where a mesh vertex lies against the other solid.</summary>
    public enum PointStatus
    {
        UNKNOWN,
        INSIDE,
        OUTSIDE,
        BOUNDARY,
    }

    /// <summary>What an end or the middle of a cut segment lies on in a triangle.</summary>
    public enum SegmentStatus
    {
        VERTEX,
        EDGE,
        FACE,
    }
}
