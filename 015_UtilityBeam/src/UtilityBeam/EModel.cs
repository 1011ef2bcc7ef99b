/*
 * Holds one record that pairs a RooGarvoria details object with an active flag, a grade byte and a
 * text summary. LoadFrom fills the grade and summary from a log buffer, and RarityBrush turns the
 * flag and grade into a display colour. Save and Read use the same field order on a SnowFile.
 */
using Etable.Model;
using Snow;
using Grand;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Speech;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
    public class EModel
    {
        internal RooGarvoria Details;
        internal bool IsActive;
        internal byte Grade;
        internal string Summary;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadFrom(App.Logging.Buffers.LogBuffer a)
        {
            // Defaults are reset first, so a null buffer leaves the record active with grade 0 and
            // an empty summary.
            IsActive = true;
            Summary = "";
            Grade = 0;


            if (a != null)
            {
                Grade = (byte)a.GetStatus();
                // Entries are joined with a separator taken from the string table.
                Summary = string.Join<App.Logging.Model.LogEntry>(StringResources.StringTable.GetString2(15082), a.GetEntries());
            }
        }
               [MethodImpl(MethodImplOptions.NoInlining)]
        internal Brush RarityBrush()
        {
            // Inactive records are always white. Active grade 1 is red, grade 2 is gold, and any
            // other grade, including 0, is light green.
            if (!IsActive)
                return Brushes.White;
            else if (Grade == 1)
                return Brushes.Red;
            else if (Grade == 2)
                return Brushes.Gold;
            else
                return Brushes.LightGreen;   
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Save(SnowFile a)
        {
            // Save writes a leading zero byte, then the details, the flag and the grade, and Read
            // must consume them in this order. Summary is not saved.
            a.WriteByte(0);
            Details.WriteBody(a, false);
            a.WriteBool(IsActive);
            a.WriteByte(Grade);            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static EModel Read(SnowFile a)
        {
            // The leading byte is read and discarded.
            a.ReadByte();
            var s = new EModel();            
            s.Details = new RooGarvoria();
            s.Details.fromText = true;
            s.Details.ReadBody(a);
            s.IsActive = a.ReadBool();
            s.Grade = a.ReadByte();
            return s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Details.BianHao + Details.GarvoriaName + StringResources.StringTable.GetString2(15090) + Details.GarvoriaSL.ToString() + StringResources.StringTable.GetString2(15096);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EModel()
        {
            // Details starts non-null so ToString and Save work on a freshly built record, while
            // Grade stays 0.
            Details = new RooGarvoria();
            IsActive = true;
            Summary = "";
        }
    }
}
