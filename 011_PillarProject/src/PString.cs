namespace PillarProject
{
    /// <summary>Names in the joint-data file 节点形状图.xml (LinkData.WriteFile / ReadFile).</summary>
    internal static class PString
    {
        internal static class JsonDef
        {
            /// <summary>A joint-data node: the name SignalForm's 读取 looks for under each floor node.</summary>
            internal const string LNKDAT = "钢筋接连数据";
            // No text exists for the attribute names: each stands as its own name.
            internal const string ID = "ID", JTYP = "JTYP", LEN = "LEN", HLEN = "HLEN", JLEN = "JLEN", BWG = "BWG", TWG = "TWG";
        }
    }
}
