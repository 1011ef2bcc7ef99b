/*
 * Lets a user pick a drawing file and writes the drawing through DwgWriter to a new path beside
 * it, with its version set to Dxf21 and unrecognised font files swapped for a replacement.
 * UpgradeSelectedFile drives the whole path: dialog, FileOccupy check, CadReader.Read, version
 * check, GetOutputPath, ReplaceMissingFonts, then DwgWriter.Write. It stops with a message box at
 * the first step that fails. GetOutputPath relies on RemoveExtension, and ReplaceMissingFonts
 * relies on GetExtension, FontHash and the read-only KnownFontHashes table. All user-facing text
 * comes from StringTable.StringLookup.kKFohySiAA by number.
 */
namespace DwgConverter
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Cad.Geom;
    using Cad.IO;
    using Cad.Model;
    using Cad.Model.Tables;
    using Cad.Model.Entities;
    using System.Runtime.CompilerServices;

    internal static class DxfUpgrader
    {
        /// <summary>
        /// Blocks on the dialog and on each message box. Any exception other than
        /// NotSupportedException from reading or writing is not caught here and leaves this method.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void UpgradeSelectedFile()
        {
            var sfd = new OpenFileDialog();
            sfd.Filter = StringTable.StringLookup.kKFohySiAA(340);
            sfd.Title = StringTable.StringLookup.kKFohySiAA(404);
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // A true result from FileOccupy stops here, before the file is read.
                if (Snow.Utility.FileOccupy(sfd.FileName))
                {
                    MessageBox.Show(StringTable.StringLookup.kKFohySiAA(412));
                    return;
                }

                DxfModel model;
                try
                {
                    model = CadReader.Read(sfd.FileName);
                }
                catch (NotSupportedException ex)
                {
                    // The drawing library reads ASCII DXF only: a binary DWG is refused with its reason.
                    MessageBox.Show(ex.Message);
                    return;
                }

                // Only models newer than Dxf21 go on. A file already at Dxf21 or older is refused
                // with a message, and nothing is written for it.
                if (model.Header.AcadVersion <= DxfVersion.Dxf21)
                {
                    MessageBox.Show(StringTable.StringLookup.kKFohySiAA(440));
                    return;
                }

                // The output path is picked from the selected file name alone, before the model is
                // changed, so it does not depend on what the file holds.
                string path = GetOutputPath(sfd.FileName);
                model.Header.AcadVersion = DxfVersion.Dxf21;
                // Fonts are checked after the version is set and before writing, so the written
                // file carries any replaced names.
                ReplaceMissingFonts(model);
                try
                {
                    DwgWriter.Write(path, model);
                }
                catch (NotSupportedException ex)
                {
                    // The drawing library can't write DWG: nothing is written, the user is told why.
                    MessageBox.Show(ex.Message);
                    return;
                }

                // Shown only after DwgWriter.Write returns, with the chosen path appended to the
                // message.
                MessageBox.Show(StringTable.StringLookup.kKFohySiAA(470) + path);
            }
        }

        /// <summary>
        /// Builds a name beside the input: the path without its extension plus one suffix. If that
        /// file exists, it tries numbered variants with the number running 1, 2 and so on, and
        /// returns the first that does not exist.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static string GetOutputPath(string path)
        {
            string f = RemoveExtension(path);
            string s = f + StringTable.StringLookup.kKFohySiAA(492);
            if (!File.Exists(s))
            {
                return s;
            }

            // number and i rise together, so at most 100 numbered names are tried.
            int number = 1;
            for (int i = 0; i < 100; ++i)
            {
                s = f + StringTable.StringLookup.kKFohySiAA(512) + number + StringTable.StringLookup.kKFohySiAA(524);
                if (!File.Exists(s))
                {
                    return s;
                }

                ++number;
            }

            return s;
        }


        /// <summary>
        /// Cuts the path at its last '.', so plan.v2.dxf gives plan.v2. A path with no '.' comes
        /// back unchanged.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static string RemoveExtension(string path)
        {
            int i = path.Length - 1;
            for (; i >= 0; --i)
            {
                if (path[i] == '.')
                {
                    break;
                }
            }

            if (i < 0)
            {
                return path;
            }

            return path.Substring(0, i);
        }

        /// <summary>
        /// Returns the text after the last '.', without the dot: plan.v2.dxf gives dxf. Both name.
        /// and a name with no '.' give an empty string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static string GetExtension(string path)
        {
            int i = path.Length - 1;
            for (; i >= 0; --i)
            {
                if (path[i] == '.')
                {
                    break;
                }
            }

            if (i < 0)
            {
                return "";
            }

            ++i;
            return path.Substring(i, path.Length - i);
        }

        /// <summary>
        /// For each text style, the normal font and the big font are handled the same way. Only
        /// names with no extension or with one listed suffix are checked, and names with any other
        /// extension are left as they are.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void ReplaceMissingFonts(DxfModel model)
        {
            foreach (var textStyle in model.TextStyles)
            {
                string font = textStyle.FontFilename;
                if (font != "")
                {
                    string suffix = GetExtension(font).ToLower();
                    if (suffix == "" || suffix == StringTable.StringLookup.kKFohySiAA(538))
                    {
                        // A bare name gets a default extension appended to the local copy only, so
                        // the hash is taken on the full name. The style keeps its bare name unless
                        // it is replaced below.
                        if (suffix == "")
                        {
                            font += StringTable.StringLookup.kKFohySiAA(548);
                        }

                        // Entries in KnownFontHashes only match if they were made by this same
                        // FontHash on lower-case names that include the extension.
                        int code = FontHash(font.ToLower());
                        // Any name whose hash is not in the table is overwritten with one fixed
                        // replacement name. Since only hashes are compared, two names with the
                        // same hash count as the same font.
                        if (!KnownFontHashes.Contains(code))
                        {
                            textStyle.FontFilename = StringTable.StringLookup.kKFohySiAA(560);
                        }
                    }
                }

                string bigfont = textStyle.BigFontFilename;
                if (bigfont != "")
                {
                    string suffix = GetExtension(bigfont).ToLower();
                    if (suffix == "" || suffix == StringTable.StringLookup.kKFohySiAA(586))
                    {
                        if (suffix == "")
                        {
                            bigfont += StringTable.StringLookup.kKFohySiAA(596);
                        }

                        // Same check as for the normal font, with its own suffix,
                        // default-extension and replacement strings.
                        int code = FontHash(bigfont.ToLower());
                        if (!KnownFontHashes.Contains(code))
                        {
                            textStyle.BigFontFilename = StringTable.StringLookup.kKFohySiAA(608);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The string hash that KnownFontHashes was made with: the .NET Framework's in a 32-bit
        /// process, which hashes the characters in pairs as 32-bit words, low half first.
        /// string.GetHashCode differs between runtimes and between 32- and 64-bit processes.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static int FontHash(string s)
        {
            // Both 16-bit halves of each accumulator start at 5381.
            int hash1 = (5381 << 16) + 5381, hash2 = hash1;
            // Each pass takes four characters: s[i] and s[i+1] feed hash1, and s[i+2] and s[i+3]
            // feed hash2, the second of each pair as the high 16 bits. For a 5-character string
            // the loop runs at i = 0 and i = 4. At i = 4 only hash1 changes, with s[4] in the low
            // half and 0 in the high half.
            for (int i = 0; i < s.Length; i += 4)
            {
                hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ (s[i] | (i + 1 < s.Length ? s[i + 1] : 0) << 16);
                if (i + 2 < s.Length)
                    hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ (s[i + 2] | (i + 3 < s.Length ? s[i + 3] : 0) << 16);
            }
            // The two accumulators are merged into one int. Any change to the seeds, the pairing
            // or this multiplier would stop every table entry from matching.
            return hash1 + hash2 * 1566083941;
        }

        /// <summary>
        /// Hashes of accepted font file names, searched with Enumerable.Contains, so the order of
        /// entries does not matter. A name is kept only if its FontHash appears here.
        /// </summary>
        private static int[] KnownFontHashes = new[]
        {
            545446035,
            -1300532325,
            -397045106,
            1333766988,
            2001641648,
            -439061210,
            1958002140,
            115277477,
            -949552830,
            1577357473,
            306515887,
            1984454816,
            995073414,
            1602195650,
            1385066386,
            844439536,
            -251696811,
            60358669,
            1579532142,
            -259596523,
            1004611446,
            1697127521,
            430732168,
            1061268949,
            1415688412,
            2062206511,
            -479918437,
            247755677,
            1495376089,
            1673695556,
            551302094,
            -1445175896,
            1742057809,
            1774563665,
            350122037,
            1092328201,
            1612634434,
            -139863742,
            1944377666,
            2015667733,
            1876915419,
            930823610,
            916078010,
            1876915047,
            930823270,
            916077670,
            -523863475,
            784122261,
            2033865132,
            -500411671,
            208894034,
            1777020511,
            1852983296,
            1855014912,
            1820477440,
            1822509056,
            2112710389,
            1501264549,
            2087330499,
            737774335,
            -1066413677,
            755468493,
            -1191248452,
            -974528177,
            -701280374,
            90620851,
            1571578817,
            -1580866242,
            2084691131,
            545446035,
            -2122400945,
            380120959,
            -1075696421,
            -633707386,
            799564934,
        };
    }
}
