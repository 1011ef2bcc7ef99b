namespace ZhuangGouJian
{
    /// <summary>
    /// Kind of a DuanStruct break mark, stored as one byte. 0 is "no kind" (default(LabelKind) is
    /// never stored); AnnotatedPoint.AddEntry takes only codes from 5 up. The codes of the two seat
    /// radii are not in the repo: 5 and 6 are this rebuild's choice.
    /// </summary>
    public enum LabelKind : byte
    {
        无 = 0,
        式座子外径R = 5,
        式座子内径R = 6,
    }
}
