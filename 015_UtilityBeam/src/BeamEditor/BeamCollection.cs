/*
 * Keeps an ordered list of beam entries, each wrapping a RooGarvoria detail record, and loads,
 * saves and recalculates them as one set. A collection starts empty, is filled from a byte buffer
 * or a list of records (both sorted on arrival), or has beams appended from a file by LoadFile.
 * The file holds a "DLIANG" text header, one byte, an Int32 count and then each entry's own
 * record, and WriteFile writes that same layout back. CalculateAll shares state with the rest of
 * the program through VerClass.CurrentSelection and GarvoriaFrom.CurrentView, and it sets and
 * restores both around its loop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System;

namespace BeamEditor
{
    internal class BeamCollection
    {
        /// <summary>
        /// Set once by the static constructor to a folder under the application's startup path;
        /// used only as the save dialog's starting folder.
        /// </summary>
        internal static readonly string StartupDirectory;
        /// <summary>
        /// Order here is the order WriteFile stores the beams in.
        /// </summary>
        internal List<UtilityBeam.EModel> Beams;
        /// <summary>
        /// Null or blank means SaveWithDialog must ask the user for a path first.
        /// </summary>
        internal string FilePath;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal UtilityBeam.EModel GetBeamAt(int index)
        {
            // Uses List<T> indexing, so an index outside 0..Count-1 throws
            // ArgumentOutOfRangeException.
            return Beams[index];
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetBeamAt(int index, UtilityBeam.EModel value)
        {
            Beams[index] = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BeamCollection()
        {
            Beams = new List<UtilityBeam.EModel>();
            FilePath = null;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal BeamCollection(byte[] data)
        {
            Beams = new List<UtilityBeam.EModel>();
            FilePath = null;
            // This buffer carries no "DLIANG" header: it starts straight at the leading byte, then
            // the count, then one text-form record per beam.
            Snow.SnowFile file = new Snow.SnowFile(data);
            // Read only to move past it; its value does not change how the records are parsed.
            int version = file.ReadByte();
            int count = file.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                UtilityBeam.RooGarvoria garvoria = new UtilityBeam.RooGarvoria();
                garvoria.ReadFromText(file);
                Beams.Add(new UtilityBeam.EModel
                {
                    IsActive = false,
                    Details = garvoria
                });
            }
            // The reader is closed before sorting, because sorting needs only the list.
            file.Close();
            SortBeams();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal BeamCollection(List<UtilityBeam.RooGarvoria> garvoria)
        {
            Beams = new List<UtilityBeam.EModel>();
            FilePath = null;
            // Each record becomes a new entry with IsActive left at its default.
            Beams = garvoria.Select(V => new UtilityBeam.EModel { Details = V }).ToList();
            SortBeams();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SortBeams()
        {
            // Beams with a code come first, ordered by Grand.Text.SortText on that code; List.Sort
            // does not keep the original order of equal codes.
            List<UtilityBeam.EModel> withCode = Beams.Where(V => !string.IsNullOrEmpty(V.Details.BianHao)).ToList();
            // The Count > 1 checks skip sorting when there is nothing to order.
            if (withCode.Count > 1) withCode.Sort((a, b) => Grand.Text.SortText(a.Details.BianHao, b.Details.BianHao));
            List<UtilityBeam.EModel> withoutCode = Beams.Where(V => string.IsNullOrEmpty(V.Details.BianHao)).ToList();
            if (withoutCode.Count > 1)
                withoutCode = withoutCode.OrderBy(V => V.Details.beamFocus.GetSortKey()).ToList();
            withCode.AddRange(withoutCode);
            // The list is replaced, not changed in place, so a caller holding the old list
            // reference does not see the new order.
            Beams = withCode.ToList();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadFile(string path)
        {
            Snow.SnowFile file = Snow.SnowFile.OpenFile(path);
            // A file with a different header is ignored: nothing is added and FilePath keeps its
            // value.
            if (file.ReadText(UtilityBeam.VerClass.TextEncoding) != "DLIANG")
            {
                return;
            }
            // Skips the byte that WriteFile always writes as 0.
            file.ReadByte();
            int count = file.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Appends to any beams already present; loaded beams are not re-sorted.
                Beams.Add(UtilityBeam.EModel.Read(file));
            }
            file.Close();
            // Set only after every record has been read, so later saves overwrite this file
            // without a dialog.
            FilePath = path;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SaveWithDialog()
        {
            // With a known path the dialog is skipped and the file is overwritten directly.
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "冬梁文件(*.dliang)|*.dliang|所有文件|*.*";
                dialog.DefaultExt = ".dliang";
                dialog.InitialDirectory = StartupDirectory;
                dialog.RestoreDirectory = true;
                dialog.FileName = GetDefaultFileName();
                dialog.Title = "梁文件保存为";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    // True means the user cancelled and nothing was written; false means the file
                    // was saved.
                    return true;
                }
                FilePath = dialog.FileName.ToString();
            }
            WriteFile();
            return false;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetDefaultFileName()
        {
            DateTime now = DateTime.Now;
            string period = null;
            int hour = now.Hour;
            // The hour ranges touch at 4, 9 and 19, and each later check overwrites the earlier
            // one, so hour 4 gets the second label, 9 the third and 19 the last. Hour 14 matches
            // only the 13–19 check.
            if (0 <= hour && hour <= 4) period = @"夜 ";
            if (4 <= hour && hour <= 9) period = @"晨 ";
            if (9 <= hour && hour <= 11) period = @"上午 ";
            if (12 <= hour && hour <= 12) period = @"中午 ";
            if (13 <= hour && hour <= 19) period = @"下午 ";
            if (19 <= hour && hour <= 23) period = "傍晚 ";
            return period + now.ToString("MM-dd HH时mm分") + "梁集";
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void WriteFile()
        {
            // Writes the layout LoadFile expects: header text, a 0 byte, the count, then each
            // beam's own Save output.
            Snow.SnowFile file = new Snow.SnowFile();
            file.WriteText("DLIANG", UtilityBeam.VerClass.TextEncoding);
            file.WriteByte(0);
            file.WriteInt32(Beams.Count);
            foreach (var beam in Beams) beam.Save(file);
            file.SaveFile(FilePath);
            file.Close();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CalculateAll()
        {
            // A fresh reporter is installed first because the error handler and GetBufferForView
            // both read it through VerClass.CurrentSelection.
            UtilityBeam.VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();
            UtilityBeam.UtilityViewBase previousView = UtilityBeam.GarvoriaFrom.CurrentView;
            foreach (UtilityBeam.EModel beam in Beams)
            {
                UtilityBeam.RooGarvoria garvoria = beam.Details;
                try
                {
                    // If the open drawing window shows the same view as this beam, it is closed
                    // and disposed. previousView is then cleared so the end of the method does not
                    // restore a view whose window is gone.
                    if (UtilityBeam.VerClass.BeamDrawFormWindow != null && previousView != null && previousView.Equals(garvoria))
                    {
                        UtilityBeam.VerClass.BeamDrawFormWindow.Close();
                        UtilityBeam.VerClass.BeamDrawFormWindow.Dispose();
                        previousView = null;
                    }
                    // Order matters: the edit entities are built, then the beam becomes the
                    // current view, then its reinforcement is recalculated.
                    garvoria.GetEditEntitys(UtilityBeam.IGarvoriaType.常规梁);
                    UtilityBeam.GarvoriaFrom.CurrentView = garvoria;
                    UtilityBeam.BeamCalc.RecalculateBeamGangJin(garvoria);
                }
                catch (Exception ex)
                {
                    // A failing beam is logged with the current method name and committed, and the
                    // loop moves on to the next beam.
                    UtilityBeam.VerClass.CurrentSelection.AddErrors("计算", garvoria, "出结果出错：" + ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    UtilityBeam.VerClass.CurrentSelection.CommitBuffer();
                }
                // Runs for failed beams too, so each entry takes whatever the reporter buffered
                // for its view.
                beam.LoadFrom(UtilityBeam.VerClass.CurrentSelection.GetBufferForView(garvoria));
            }
            // The result is ignored: the errors are shown whether or not the user cancels the
            // save.
            SaveWithDialog();
            UtilityBeam.VerClass.CurrentSelection.ShowErrors(false);

            // Puts back the view that was current before the loop and removes the shared reporter.
            UtilityBeam.GarvoriaFrom.CurrentView = previousView;
            UtilityBeam.VerClass.CurrentSelection = null;
        }
        static BeamCollection()
        {
            StartupDirectory = Application.StartupPath + "\\梁\\";
        }
    }
}
