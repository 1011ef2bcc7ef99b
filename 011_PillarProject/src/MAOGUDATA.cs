using System.ComponentModel;

namespace PillarProject
{
    /// <summary>
    /// The anchorage grades of a floor in the settings grid: seismic grade and concrete grade,
    /// the two values the anchorage length Lae is looked up by. Shown expanded as two rows.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MAOGUDATA
    {
        public MAOGUDATA(QuakeType quake, ConcreteType concrete)
        {
            Quake = quake;
            Concrete = concrete;
        }

        [DisplayName("抗震等级")]
        public QuakeType Quake { get; set; }

        [DisplayName("混凝土等级")]
        public ConcreteType Concrete { get; set; }

        public override string ToString()
        {
            return Quake + ", " + Concrete;
        }
    }
}
