/*
 * Draws a label with an arrow for a pair of annotated points and saves it to a stream. The label's
 * start point is kept as an offset (mKM) from the MPoint of the box spanned by the two nodes, so
 * the label follows the nodes when they move. GetEndpoints sizes the label from the label text,
 * and GetArrowPoints attaches an arrow to one end, chosen by IsFlipped. UpdateOrientation can
 * reset the offset and then recomputes IsFlipped. WriteFields and ReadFields must keep the same
 * field order.
 */
#pragma warning disable CA1806

namespace ZhuangGouJian;

public class LiJinJJMiddle : Grand.IFileObject
{
    internal Markers.AnnotatedPoint StartNode = new Markers.AnnotatedPoint();

    internal Markers.AnnotatedPoint EndNode = new Markers.AnnotatedPoint();

    /// <summary>
    /// The initial style comes from an application setting, cast to the style type.
    /// </summary>
    internal Grand.JB_ZJ_JJ Style = (Grand.JB_ZJ_JJ)Properties.Settings.Default.FenBuJinJJ;

    internal bool IsFlipped;

    private Grand.Vector2d mKM;

    public LiJinJJMiddle()
    {
    }

    public LiJinJJMiddle(Grand.Pointf s, Grand.Pointf e)
    {
        StartNode = (Markers.AnnotatedPoint)s;
        EndNode = (Markers.AnnotatedPoint)e;
        UpdateOrientation(UpdatedPosition: true);
    }

    internal string GetLabelText()
    {
        return Style.RepString;
    }

    internal void SetLabelText(string value)
    {
        string value2 = Grand.JB.Replace(value, true);
        // Style changes only when extraction yields a value; otherwise the previous style is kept.
        Grand.JB_ZJ_JJ? jb_ZJ_JJ = Grand.JB_ZJ_JJ.Extract(ref value2, false);
        if (jb_ZJ_JJ.HasValue)
        {
            Style = jb_ZJ_JJ.Value;
        }
    }

    internal string GetStyleName()
    {
        return Style.ToString();
    }

    private Grand.Bound2d BoundingBox => new Grand.Bound2d(StartNode.ToPoint2d(), EndNode.ToPoint2d());

    internal Grand.Point2d[] GetEndpoints()
    {
        Grand.Point2d start = BoundingBox.MPoint + mKM;
        // The label runs along +X at 55 units per character, so 4-character text ends 220 units
        // right of start.
        Grand.Point2d end = start + Grand.Vector2d.XAxis * (double)GetLabelText().Length * 55.0;
        return new Grand.Point2d[] { start, end };
    }

    internal Grand.Point2d[] GetArrowPoints()
    {
        Grand.Point2d[] endpoints = GetEndpoints();
        // When flipped, the arrow is anchored at the label start and points +X; otherwise it is
        // anchored at the end and points -X.
        Grand.Vector2d direction = IsFlipped ? Grand.Vector2d.XAxis : new Grand.Vector2d(-1.0, 0.0);
        Grand.Point2d anchor = endpoints[IsFlipped ? 0 : 1];
        // The arrow length is 40 per character of the style name, so a 5-character name gives 200.
        double length = 40 * GetStyleName().Length;
        Grand.Point2d tip = anchor + direction * length;
        if (IsFlipped)
        {
            return new Grand.Point2d[] { anchor, tip };
        }

        // Both branches return the points in order of increasing X.
        return new Grand.Point2d[] { tip, anchor };
    }

    internal void UpdateOrientation(bool UpdatedPosition = false)
    {
        Grand.Bound2d boundingBox = BoundingBox;
        if (UpdatedPosition)
        {
            // Only when the position has changed is the label moved to a fixed offset from the
            // box's X2/Y2 corner.
            SetOffsetTo(boundingBox.X2 + 165.9588, boundingBox.Y2 + 255.27105712890625);
        }

        Grand.Point2d[] endpoints = GetEndpoints();
        Grand.Point2d mPoint = boundingBox.MPoint;
        Grand.Point2d mid = endpoints[0].Mid(endpoints[1]);
        // Flipped when the label's midpoint lies to the right of the box's MPoint.
        IsFlipped = mid.X > mPoint.X;
    }

    internal void SetOffsetTo(double codeX, double codeY)
    {
        // Storing the offset relative to MPoint keeps the label in place relative to the nodes
        // after they move.
        mKM = new Grand.Point2d(codeX, codeY) - BoundingBox.MPoint;
    }

    public void Read(Grand.IReadObject f)
    {
        ReadFields((Grand.FStream)f);
    }

    private void ReadFields(Grand.FStream f)
    {
        // Discards the leading byte that WriteFields writes as 0.
        f.ReadByte();
        StartNode = f.ReadObject<Markers.AnnotatedPoint>()!;
        EndNode = f.ReadObject<Markers.AnnotatedPoint>()!;
        Style = f.ReadObject<Grand.JB_ZJ_JJ>()!;
        IsFlipped = f.ReadBool();
        mKM = f.ReadVector2d();
    }

    public void Write(Grand.IWriteObject f)
    {
        WriteFields((Grand.FStream)f);
    }

    private void WriteFields(Grand.FStream f)
    {
        f.WriteByte(0);
        f.WriteObject(StartNode);
        f.WriteObject(EndNode);
        f.WriteObject(Style);
        f.WriteBool(IsFlipped);
        f.WriteVector2d(mKM);
    }
}
