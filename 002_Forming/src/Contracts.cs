using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;

namespace Forming
{
    /// <summary>
    /// How an Editor request ended: a value was given, it was cancelled, or text was typed instead.
    /// Other (also spelt None) is no value: the state before an answer, and a click that hit no figure.
    /// </summary>
    public enum ResultStatus { OK, Cancel, Keyword, Other, None = Other }

    /// <summary>Monitor.DrawText alignment codes: bits 1/2 centre/right, 4/8 middle/top (0 is left on the base line).</summary>
    public static class TextAlignment
    {
        public const int Left = 0, Center = 1, Right = 2, Middle = 4, Top = 8;
        public const int BottomLeft = Left, BottomRight = Right;
    }

    /// <summary>Mode bits for Monitor.SetMode that callers name.</summary>
    public static class SceneMode
    {
        /// <summary>
        /// Scenery: what is drawn while this bit is set is shown as drawn, but MonitorBound leaves it out,
        /// so ShowAll frames the rest.
        /// </summary>
        public const uint IdentityPV = 16;
    }

    /// <summary>Mode bits of a Figure (Figure.m_mode).</summary>
    public enum emObject : byte { Select = 4 }

    /// <summary>Clipboard keys passed to the text being edited in place.</summary>
    public enum TEXTEDIT_ACTION { COPY, PASTE, CUT }

    public delegate void SelectStateChangeEventHandler(Figure sender, bool isSelect);
    public delegate void SelectionClearEventHandler(Forming control);
    public delegate void FormingSoonDeleteEventHandler(IList<Figure> es);
    public delegate void FormingFinishDeleteEventHandler(IList<Figure> es);
    public delegate void FigureClickEventHandler(Forming control, Figure sender, Pointf pt);
    /// <summary>Raised before the figures change; m is the view transform, cause 0 for edits.</summary>
    public delegate void ContentEventHandler(Forming control, MatrixF m, FigureCollection es, int cause);

    /// <summary>The figures a Forming shows. ForEach stops when the callback returns true.</summary>
    public interface FigureCollection
    {
        int Count { get; }
        Figure this[int i] { get; }
        void Add(Figure e);
        void AddRange(IList<Figure> es);
        void Remove(Figure e);
        void Clear();
        void ForEach(Func<Figure, bool> f);
    }

    /// <summary>A line or arc piece (SLine, SArc) that can be crossed with another.</summary>
    public abstract class Linear
    {
        public abstract Boundf Bound { get; }
        /// <summary>The crossing points with s, or null when there are none.</summary>
        public abstract Pointf[] Intersect(Linear s);
    }

    /// <summary>The end marks of a dimension line (Monitor.DimRotated).</summary>
    public enum ArrowType
    {
        FilledArrow, OpenArrow, Tick, ArchTick, SmallTick, ObliqueArrow, 小斜线,
        Origin, DimensionOrigin, DotSmallBlank, Conch
    }

    /// <summary>Sizes and colours of a dimension drawn by Monitor.DimRotated, in drawing units.</summary>
    public class DimensionStyle
    {
        public float TextHeight = 100f;
        public float ArrowSize = 40f;
        public ArrowType ArrowType = ArrowType.FilledArrow;
        public Color DimensionLineColor = Color.White;
        public Color ExtensionLineColor = Color.White;
        public Color TextColor = Color.White;
        /// <summary>Gap between the measured point and the start of its extension line.</summary>
        public float StartOff;
        /// <summary>How far the extension lines run past the dimension line.</summary>
        public float BorderLen;
        /// <summary>When above 0, the extension lines have this fixed length up to the dimension line.</summary>
        public float LineLen;
        /// <summary>Gap between the dimension line and its text.</summary>
        public float TextOff = 10f;
        public float XScale = 1f;
        /// <summary>Drawing scale of the style (kept with it; the measured text is not multiplied by it).</summary>
        public double ScaleFactor = 1.0;
    }
}
