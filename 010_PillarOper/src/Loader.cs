namespace PillarOper
{
    /// <summary>Where the program's data lies below its start folder (the block files 图形块\*.gao/.shape).</summary>
    static class Loader
    {
        internal const string dbSeat = @"\结构电子化处理_数据存储\";
    }
}
