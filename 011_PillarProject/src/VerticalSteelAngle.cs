/*
 * Holds a vertical bar's angle as 360 minus its ANGLE and formats it with a "%%C" prefix.
 */
namespace PillarProject
{
    public class VerticalSteelAngle
    {
        public const string ATTCH = "角度";
        public double sAngle;

        internal VerticalSteelAngle( VertSteel s )
        {
            // A bar ANGLE of 90 is stored as 270.
            sAngle = 360.0 - s.ANGLE;
        }

        public VerticalSteelAngle(float angle)
        {
            sAngle = angle;
        }

        public override string ToString()
        {
            return "%%C" + Utilty.DoubleToString(sAngle);
        }

        public VerticalSteelAngle Clone()
        {
            return new VerticalSteelAngle( (float)sAngle );
        }

        public float GetAngle()
        {
            return (float)sAngle;
        }

    }
}
