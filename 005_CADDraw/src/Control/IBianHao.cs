namespace CADDraw.Control
{
    /// <summary>An item with a number (编号, e.g. "A12"), as sorted and counted on by BianHaoKey and SerialNumberKey.</summary>
    public interface IBianHao
    {
        string BaiHao { get; }
    }
}
