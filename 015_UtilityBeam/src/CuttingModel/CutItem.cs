/*
 * Value type for one cut, holding sizes, grade, counts, texts and its queued group number.
 */
namespace CuttingModel {
//一根梁的实体对象。
internal struct CutItem
{
internal string Name;
internal string Kind;
internal int SecondWidth;
internal Grand.BeamSize Size;
internal Grand.JB_ZJ Grade;
internal string Remark;
internal int Quantity;
internal int Length;
internal string Note;
internal string Extra;
    /// <summary>
    /// True only when Kind equals one string-table entry.
    /// </summary>
    internal bool IsLinearType()
    {
        return Kind == StringResources.StringTable.GetString2(40248);
    }

internal int GroupId;
}
}
