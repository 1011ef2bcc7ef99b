namespace PillarProject
{
    /// <summary>
    /// Splice types as bars store them (JieType, FloorJieTou.mType: 1 对焊, 2 套筒, 3 搭接).
    /// </summary>
    internal enum Jie_Type
    {
        /// <summary>搭接: the bars overlap over JieLength below the splice point.</summary>
        Through = 3,
    }
}
