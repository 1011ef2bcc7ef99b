/*
 * Draws by passing the drawing surface to the form given at construction.
 */
using Snow;
using Grand;
using System.Windows.Forms;
using System.Speech.Synthesis;
namespace UtilityBeam
{
    public class PrintFromEntity : Entity
    {
        GarvoriaFrom _liangformat;
        public PrintFromEntity(GarvoriaFrom f)
        {
            _liangformat = f;
        }
        public override void Draw(Geometry e)
        {
            // With no form, drawing silently does nothing.
            if (_liangformat == null)
                return;
            _liangformat.OnStartDraw(e);
        }
    }
}
