/*
 * Builds a drag preview that summarises text entities matching a keyword. CreateForKeyword takes,
 * from each text entity, the first word containing the keyword, and counts how many entities give
 * each distinct word. It sorts those counts, wraps them in a new TotalEntity and returns a jig
 * holding a copy of it. WorldDraw then moves that copy to each point it is given and draws it.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace EntityTextSearch
{
    class MatchedTextJig:DrawJig
    {
        internal ZhuangGouJian.TotalEntity matchedEntity;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MatchedTextJig(Entity entity)
        {
            matchedEntity = null;
            matchedEntity = (ZhuangGouJian.TotalEntity)entity.Copy();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Point3d point, Geometry geometry)
        {
            // The preview follows the pointer because Origin is overwritten before each draw, so
            // the copy keeps the last point drawn.
            matchedEntity.Origin = point;
            matchedEntity.Draw(geometry);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MatchedTextJig CreateForKeyword(Entity[] entities, string keyword)
        {
            List<TextCounts.TextCount> counts=new List<TextCounts.TextCount>();
            foreach (Entity entity in entities)
            {
                bool isNew = true;

                string text = "";

                // Only IText and DbMText entities are counted; any other entity is skipped and
                // adds no count.
                if (entity is IText) text = ((IText)entity).Text;
                else if(entity is DbMText) text = ((DbMText)entity).text;
                else
                {
                    continue;
                }

                // Newlines become spaces so that words on different lines split apart. For
                // example, with keyword "A-", both "A-1 beam" and "A-1\ncol" reduce to "A-1",
                // giving one TextCount with Count 2.
                text = text.Replace('\n',' ');
                var words = text.Split(' ');
                foreach (var word in words)
                {
                    // Only the first word containing the keyword is kept. If no word matches, the
                    // whole space-joined text is counted, and an empty keyword matches the first
                    // word.
                    if (word.Contains(keyword))
                    {
                        text = word;
                        break;
                    }
                }

                for (int index = 0; index < counts.Count; index++)
                {
                    if (counts[index].Text == text)
                    {
                        // TextCount is a struct, so the list indexer returns a copy; without
                        // writing it back at the same index, the increment would be lost.
                        TextCounts.TextCount item = counts[index];
                        item.Count++;
                        counts[index] = item;
                        isNew = false;
                        break;
                    }
                }

                if (isNew) counts.Add(new TextCounts.TextCount { Count = 1, Text = text });
            }

            // Null means no entity carried text, so there is nothing to preview.
            if (counts.Count == 0) return null;
            else
            {
                if (counts.Count > 1) counts.Sort((x,y)=> Text.SortText(x.Text,y.Text));

                return new MatchedTextJig(new ZhuangGouJian.TotalEntity(counts, keyword));
            }
        }
    }
}
