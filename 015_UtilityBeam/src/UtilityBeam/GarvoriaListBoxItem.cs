namespace UtilityBeam
{
    /// <summary>
    /// One beam of the beam list (EGarvoriaList). The owner-drawn list paints Model's text and
    /// grade colour and shows ShowTip, the beam's check summary, as the tooltip.
    /// </summary>
    public class GarvoriaListBoxItem
    {
        public EModel Model { get; set; }

        public string ShowTip
        {
            get { return Model == null ? "" : Model.Summary; }
        }

        public GarvoriaListBoxItem(EModel m)
        {
            Model = m;
        }

        public override string ToString()
        {
            return Model.ToString();
        }
    }
}
