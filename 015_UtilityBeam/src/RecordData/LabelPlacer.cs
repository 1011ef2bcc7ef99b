/*
 * Turns a set of text entities into editable label records, then scans their contents for a prefix
 * ending in '#', an anchor placement, and a total count, rewriting some contents along the way.
 * LoadEntities must run first: it fills the list and calls ParseLabels, after which Prefix,
 * AnchorPoint, TextHeight, Angle and TotalCount hold the results. BuildText then joins the edited
 * contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using StringResources;
using Grand;
using RecordData;
using BeamSettings;
using Annotation;
using Snow;
using System.Text.RegularExpressions;

namespace RecordData
{
    internal class LabelPlacer
    {
        List<Label2> labels;
        internal int TotalCount;
        internal string Prefix;
        internal Grand.Point3d AnchorPoint;
        internal double TextHeight;
        internal double Angle;
        internal LabelPlacer()
        {
            labels = new List<Label2>();
            TotalCount = 0;
            Prefix = "";
            AnchorPoint = new Point3d();
        }
        /// <summary>
        /// Every entity is cast to IText, so a non-text entity throws InvalidCastException. Returns
        /// the tallest text height, or 150 when the list is empty or every height is zero.
        /// </summary>
        internal double LoadEntities(IList<Entity> data)
        {
            double maxHeight = 0.0;
            foreach(var ele in data)
            { 
                IText e = (IText)ele;
                labels.Add(new Label2(e));
                maxHeight = Math.Max(e.Height, maxHeight);
            }
            ParseLabels();
            return maxHeight == 0.0 ? 150 : maxHeight;
        }
        void ParseLabels()
        {
            if (labels.Count == 0) return;
            Regex pattern = new Regex(StringTable.GetString2(82258));

            bool anchorFound = false;
            for (int i = 0; i < labels.Count; ++i)
            {
                if (Prefix == "")
                {
                    for (int j = 0; j < labels[i].Content.Length; ++j)
                        if (labels[i].Content[j] == '#')
                        {
                            // The prefix is everything up to and including the first '#' of the
                            // first label holding one, minus leading '<'; e.g. "<AB# 3" gives
                            // "AB#".
                            Prefix = labels[i].Content.Substring(0, j + 1).TrimStart('<');
                            labels[i].Content = labels[i].Content.Replace(Prefix, StringTable.GetString2(82276));
                            Prefix = Prefix.Trim();
                            break;
                        }
                }
                // A marker label sets the anchor; if none is found, the last label is used so the
                // placement fields are always filled for a non-empty list.
                if (labels[i].Content.Contains(StringTable.GetString2(82282)) || (!anchorFound && i == labels.Count - 1))
                {
                // Shifts perpendicular to the text direction by 0.4 times the first label's
                // height.
                Point2d offsetPoint = labels[i].Anchor +labels[i].Direction.Rotate90() * labels[0].Height * 0.4;
               AnchorPoint = GeometryHelpers.ToPoint3d(offsetPoint, labels[i].Angle);
                TextHeight = labels[i].Height;
                Angle = labels[i].Angle;
                    anchorFound = true;
                }

                if (TotalCount == 0 && pattern.IsMatch(labels[i].Content))
                {
                    Match match = pattern.Match(labels[i].Content);
                    labels[i].Content = pattern.Replace(labels[i].Content, StringTable.GetString2(82288), 1);
                    int temp = GeometryHelpers.ParseFirstInt(match.Groups[1].Value);
                    if (temp > 0) TotalCount = temp;
                }
                // Stops once prefix, count and anchor are all known.
                if (Prefix != "" && TotalCount != 0 && anchorFound) break;
            }
            // No explicit count was found, so matching labels are counted instead; matches after
            // the first are rewritten.
            if (TotalCount > 0) return;
            pattern = new Regex(StringTable.GetString2(82294));
            for (int i = 0; i < labels.Count; ++i)
                if (pattern.IsMatch(labels[i].Content))
                {
                    Match match = pattern.Match(labels[i].Content);
                    if (TotalCount > 0) labels[i].Content = pattern.Replace(labels[i].Content, StringTable.GetString2(82336), 1);
                    TotalCount++;
                }
            // Ensures a count of at least 1.
            if (TotalCount == 0) TotalCount = 1;
        }
        internal string BuildText()
        {
            StringBuilder txt = new StringBuilder();
            labels.ForEach(e => txt.AppendLine(e.Content));
            return GeometryHelpers.CollapseWhitespace(txt);
        }
    }
}
