/*
 * Collects text labels from a selection, either a CAD selection set or an entity array, and can
 * join their contents into one string. From a selection set, items that PickBase.ExtractTextInfo
 * cannot turn into a label are skipped. From an array, every entity is wrapped, and BeamNumber
 * entities get their content replaced by their own string form.
 */
using System.Collections.Generic;
using System.Text;
using Grand.CAD;
using Snow;
using UtilityBeam;
using Annotation;
using BeamSettings;

namespace SelectionEntities
{
    /// <summary>
    /// 梁编号拾取结果
    /// </summary>
    class EntitySelectionPick: PickBase
    {
        internal List<Label2> Entities;

        internal Label2 this[int index] { get { return Entities[index]; } }

        public EntitySelectionPick(ShiQuType type,AcadSelectionSet set):base(type)
        {
            Entities = new List<Label2>();

            for (int i = 0; i < set.Count; i++)
            {
                Label2 bn = PickBase.ExtractTextInfo(set[i]);

                // Because dropped items leave no entry, indexes here need not match the selection
                // set.
                if (bn != null) Entities.Add(bn);
            }
        }

        public EntitySelectionPick(ShiQuType type, Entity[] set) : base(type)
        {
            Entities = new List<Label2>();

            for (int i = 0; i < set.Length; i++)
            {
                // Every array entity must be castable to IText.
                Label2 bn = new Label2((IText)set[i]);

                if (set[i] is BeamNumber)
                {
                    BeamNumber mbn = (BeamNumber)set[i];

                    bn.Content = mbn.ToString();
                }

                Entities.Add(bn);
            }
        }

        public override string ToString()
        {
            StringBuilder txt = new StringBuilder();

            if (Entities != null) Entities.ForEach(F => txt.AppendLine(F.Content));

            // Contents are joined one per line before whitespace is collapsed.
            return GeometryHelpers.CollapseWhitespace(txt);
        }
    }
}
