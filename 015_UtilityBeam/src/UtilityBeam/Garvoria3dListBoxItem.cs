/*
 * Wraps a 3D focus entity as a list box item whose display text combines its owner's fields with
 * the beam type's description.
 */
using System;
using Grand;
namespace UtilityBeam
{
    public class Garvoria3dListBoxItem : IDisposable
    {
        BaseFocusEntity3D model;

        public BaseFocusEntity3D Model
        {
            get { return model; }
            set { model = value; }
        }

        public string ShowTip
        {
            get { return String.Empty; }
        }
        public Garvoria3dListBoxItem(BaseFocusEntity3D m)
        {
            Model = m;
        }

        public override string ToString()
        {
            // Needs a non-null Model and Owner; BianHao and GarvoriaName are joined without a
            // separator.
            return Model.Owner.BianHao + Model.Owner.GarvoriaName + "==" + Model.Owner.MaxWidth.ToString()+ "----" + EnumHelper.GetDescription(Model.BeamType) + String.Empty;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Only drops this reference; the entity itself is not disposed.
            model = null;
        }
        #endregion
    }
}
