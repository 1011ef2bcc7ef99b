/*
 * Exports the vertical bar layout of selected column sticks to a JSON-shaped text file, and reads
 * an edited copy back to correct the model. SelectEntity fills the shared static Sticks list and
 * notifies the pillar form. WriteTable checks the numbers in that list, sorts it and writes it.
 * Read parses a document with a small hand-written cursor parser, matches each column entry to
 * floor sticks by BianHao, and only then applies measured heights through Zhu.Modify. The parsing
 * helpers all advance one int position passed by ref, so each call starts where the previous one
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Snow;
using Grand;
using Forming;
using Editor = Snow.Editor;
using System.IO;


namespace PillarProject
{
    // 导出刚筋长度表，钢筋长度量测表
    // 输出为JSON格式
    // 柱号
    //   名称
    //      钢筋位置，距离
    class MeasureTable
    {
        /// <summary>
        /// Refilled by SelectEntity and consumed by WriteTable, which clears it on every exit after
        /// the empty check except a completed write; that list stays filled until the next
        /// selection.
        /// </summary>
        static internal List<StickEntity> Sticks = new List<StickEntity>();
        static internal void WriteTable(PillarFloor floor, IWin32Window owner)
        {
            if (Sticks.Count == 0)
            {
                return;
            }
            // Numbers seen so far, so a repeat is caught in one pass; two sticks both numbered A
            // stop the export at the second one.
            List<string> BianHaos = new List<string>();
            int i;
            for (i = 0; i < Sticks.Count; i++)
            {
                if (Sticks[i].BianHao == "")
                {
                    MessageBox.Show(string.Format("构件{0}没有编号，设置编号再导出。", Sticks[i].Name), "柱校对");
                    Sticks.Clear();
                    return;
                }
                if (BianHaos.Contains(Sticks[i].BianHao))
                {
                    MessageBox.Show(string.Format("构件编号{0}重复，删除重复编号再导出。", Sticks[i].BianHao), "柱校对");
                    Sticks.Clear();
                    return;
                }
                BianHaos.Add(Sticks[i].BianHao);
            }
            // Sorting runs after validation, so the comparer only sees unique, non-empty numbers.
            Sticks.Sort((a, b) => { return Grand.Text.SortText(a.BianHao, b.BianHao); });

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = floor.Name + "柱箍筋用量表.txt";
            sfd.Filter = "序列化文件(*.txt)|*.txt|所有文件|*.*";
            sfd.InitialDirectory = Application.StartupPath;
            if (sfd.ShowDialog(owner) != DialogResult.OK)
            {
                Sticks.Clear();
                return;
            }

            // Counts entries actually written, separately from i, because sticks without vertices
            // are skipped; the comma goes before every written entry but the first, so a skipped
            // stick never leaves a stray comma.
            int count = 0;
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append(string.Format("\"DocName\" : \"{0}\"", floor.Name));
            builder.Append(",\"data\" : [");
            for (i = 0; i < Sticks.Count; i++)
            {
                StickEntity stick = Sticks[i];
                // 构件外形为空。
                if (stick.Shape.mVerts == null || stick.Shape.mVerts.Length == 0)
                {
                    continue;
                }
                // 逗号分割元素
                if (count > 0)
                {
                    builder.Append(",");
                }
                builder.Append("{");
                builder.Append(string.Format("\"No\" : \"{0}\"", stick.BianHao));
                builder.Append(string.Format(",\"Name\" : \"{0}\"", stick.Name));
                builder.Append(",\"JinSu\" : [");

                // Bars are written in mVerts order, and Read pairs the i-th object with the i-th
                // vertex by that same order.
                for (int j = 0; j < stick.Shape.mVerts.Length; j++)
                {
                    VertSteel vert = stick.Shape.mVerts[j];
                    // 逗号分割节点
                    if (j > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append("{");
                    // Height is the stored DisBot. Read later compares the measured value against
                    // this field for the same bar position. The size is quoted and Length (the bar's
                    // length, which Read takes and does not use) follows, as JIN.Read reads them.
                    builder.Append(string.Format("\"ZhenJin\" : \"{0}\",\"Height\" : {1},\"Length\" : {2}", vert.JB, vert.DisBot, vert.GetLength(stick)));
                    builder.Append("}");
                }
                builder.Append("]");
                builder.Append("}");
                count++;
            }
            builder.Append("]");
            builder.Append("}");
            builder.Append("\r\n");
            string text = builder.ToString();
            // Passing false overwrites an existing file instead of appending, and the text is
            // written as UTF-8.
            using (StreamWriter sw = new StreamWriter(sfd.FileName, false, Encoding.UTF8))
            {
                sw.Write(builder);
            }

        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SelectEntity(Editor e)
        {
            // Each selection starts fresh, so a cancelled or empty pick leaves the list empty and
            // WriteTable then returns at once.
            Sticks.Clear();
            // The filter passes only StickEntity objects, so each as-cast below yields a stick.
            PromptEntitySResult retc = e.SelectEntityS("\n校对柱钢筋量测表", (p) => { return p is StickEntity; });
            if (retc.Status == PromptStatus.OK)
            {
                for (int i = 0; i < retc.Value.Length; i++)
                {
                    StickEntity stick = retc.Value[i] as StickEntity;
                    Sticks.Add(stick);
                }
            }
            if (Sticks.Count() > 0)
            {
                // The form is notified by a posted window message only when something was picked.
                API.PostMessage(PillarForm.Hwnd, 1036, 1, 0);
            }
        }

        /// <summary>
        /// Leaves start on the first non-whitespace character, or at doc.Length if only whitespace
        /// remains.
        /// </summary>
        static void SkipWhite(string doc, ref int start)
        {
            while (start < doc.Length)
            {
                if (!char.IsWhiteSpace(doc[start]))
                {
                    break;
                }
                start++;
            }
        }
        /// <summary>
        /// Consumes one expected character with whitespace skipped on both sides, leaving start on
        /// the next token; ReadString and ReadInt skip no whitespace themselves and rely on this.
        /// </summary>
        static void ReadSymbol(string doc, ref int start, char symbol)
        {
            SkipWhite(doc, ref start);
            if (doc[start++] != symbol)
            {
                throw new Exception("ReadSymbol");
            }
            SkipWhite(doc, ref start);
        }
        /// <summary>
        /// The value ends at the first double quote after the opening one; at "A1" the call returns
        /// A1 and leaves start just past the closing quote.
        /// </summary>
        static string ReadString(string doc, ref int start)
        {
            if (doc[start++] != '\"')
            {
                throw new Exception("ReadString");
            }
            StringBuilder builder = new StringBuilder();
            while (start < doc.Length)
            {
                if (doc[start] == '\"')
                {
                    break;
                }
                builder.Append(doc[start]);
                start++;
            }
            if (doc[start++] != '\"')
            {
                throw new Exception("ReadString");
            }
            return builder.ToString();
        }
        /// <summary>
        /// Accumulates decimal digits left to right: for 650 it builds 6, then 65, then 650. A
        /// leading minus sign throws.
        /// </summary>
        static int ReadInt(string doc, ref int start)
        {
            if (!char.IsNumber(doc[start]))
            {
                throw new Exception("ReadInt");
            }
            int result = doc[start++] - '0';
            while (start < doc.Length)
            {
                if (!char.IsNumber(doc[start]))
                {
                    break;
                }
                result = result * 10 + doc[start] - '0';
                start++;
            }
            return result;
        }
        /// <summary>
        /// Reads a "key" : "value" pair and returns the value, throwing when the key differs from
        /// name, so keys must come in the order WriteTable writes them.
        /// </summary>
        static string ReadTextNode(string doc, ref int start, string name)
        {
            string nodeName = ReadString(doc, ref start);
            if (nodeName != name)
            {
                throw new Exception("ReadTextNode");
            }
            ReadSymbol(doc, ref start, ':');
            return ReadString(doc, ref start);
        }
        /// <summary>
        /// Parses the whole document, validates every entry against the floor, and only if all pass
        /// applies changes; a parse error throws before any stick is touched.
        /// </summary>
        static internal void Read(PillarFloor floor, string doc)
        {
            int start = 0;
            ReadSymbol(doc, ref start, '{');

            // DocName is read only to move past it and is not compared with the floor name.
            ReadTextNode(doc, ref start, "DocName");
            ReadSymbol(doc, ref start, ',');
            string str = ReadString(doc, ref start);
            if (str != "data")
            {
                throw new Exception("ReadElems 1");
            }
            ReadSymbol(doc, ref start, ':');
            ReadSymbol(doc, ref start, '[');
            List<Zhu> zhus = new List<Zhu>();
            // The closing ReadSymbol of each entry has already skipped whitespace, so doc[start]
            // is either ']' ending the list or a comma before the next '{'. An empty data array
            // leaves at once, since its first character is ']'.
            while (start < doc.Length)
            {
                if (doc[start] != '{')
                {
                    break;
                }
                Zhu zhu = new Zhu();
                zhu.Read(doc, ref start);
                zhus.Add(zhu);
                if (doc[start] == ']')
                {
                    break;
                }
                ReadSymbol(doc, ref start, ',');
            }
            ReadSymbol(doc, ref start, ']');
            ReadSymbol(doc, ref start, '}');

            // 编号相同的构件分配到一起
            List<StickEntity> All = floor.Ents.GetStickEnts();
            // Every floor stick with the same BianHao is collected, so duplicates in the model
            // show up as several matches.
            foreach (Zhu zhu in zhus)
            {
                foreach (var stick in All)
                {
                    if (zhu.Number == stick.BianHao)
                    {
                        zhu.Sticks.Add(stick);
                    }
                }
            }

            StringBuilder tip = new StringBuilder();
            int ErrCount = 0;
            foreach (Zhu zhu in zhus)
            {
                // The check runs before each entry, so at most six problems are listed.
                if (ErrCount > 5)
                {
                    break;
                }
                if (zhu.Sticks.Count == 0)
                {
                    ErrCount++;
                    tip.Append(string.Format("未查到与柱号  {0} 相关的构件。\n", zhu.Number));
                    continue;
                }
                if (zhu.Sticks.Count > 1)
                {
                    ErrCount++;
                    tip.Append(string.Format("保存的钢筋中存在多个重复的构件编号 {0} \n", zhu.Number));
                    continue;
                }
                // Counts must match because Modify pairs measurements with vertices by index.
                if (zhu.Sticks[0].Shape.VertCount != zhu.Verts.Count)
                {
                    ErrCount++;
                    tip.Append(string.Format("构件编号 {0} 的“节点数”与文档不符。\n", zhu.Number));
                    continue;
                }
            }
            // One failure cancels the run, so nothing is modified unless every entry matched
            // exactly one stick with the same vertex count.
            if (ErrCount > 0)
            {
                MessageBox.Show(tip.ToString(), "校验失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int count = 0;
            foreach (Zhu zhu in zhus)
            {
                // count goes by ref so each Zhu adds the bars it changed, giving the total in the
                // message.
                zhu.Modify(ref count);
            }
            MessageBox.Show(string.Format("校对完毕，校对竖筋构件 {0} 个，", count), "柱校对结果");
        }

        /// <summary>
        /// One bar entry; Measure holds the value written under Height, the DisBot stored at export
        /// time.
        /// </summary>
        private struct JIN
        {
            public JB_ZJ ZJ;
            public int Length;
            public int Measure;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Read(string doc, ref int start)
            {
                MeasureTable.ReadSymbol(doc, ref start, '{');
                // The ZhenJin text becomes a JB_ZJ through that type's explicit conversion from
                // string.
                ZJ = (JB_ZJ)MeasureTable.ReadTextNode(doc, ref start, "ZhenJin");
                MeasureTable.ReadSymbol(doc, ref start, ',');
                string str = MeasureTable.ReadString(doc, ref start);
                if (str != "Height")
                {
                    throw new Exception("Read@JIN");
                }
                ReadSymbol(doc, ref start, ':');
                Measure = ReadInt(doc, ref start);
                ReadSymbol(doc, ref start, ',');
                str = MeasureTable.ReadString(doc, ref start);
                if (str != "Length")
                {
                    throw new Exception("Read@JIN");
                }
                ReadSymbol(doc, ref start, ':');
                Length = ReadInt(doc, ref start);
                ReadSymbol(doc, ref start, '}');
            }
        }

        /// <summary>
        /// One column entry, holding its bars in file order and the floor sticks whose BianHao
        /// equals Number.
        /// </summary>
        private class Zhu
        {
            public string Number;
            public string Name;
            public List<JIN> Verts = new List<JIN>();

            public List<StickEntity> Sticks = new List<StickEntity>();
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Read(string doc, ref int start)
            {
                MeasureTable.ReadSymbol(doc, ref start, '{');
                Number = MeasureTable.ReadTextNode(doc, ref start, "No");
                MeasureTable.ReadSymbol(doc, ref start, ',');
                Name = MeasureTable.ReadTextNode(doc, ref start, "Name");
                MeasureTable.ReadSymbol(doc, ref start, ',');
                string str = MeasureTable.ReadString(doc, ref start);
                if (str != "JinSu")
                {
                    throw new Exception("Read@Zhu");
                }
                ReadSymbol(doc, ref start, ':');
                ReadSymbol(doc, ref start, '[');
                // Uses the same list scheme as Read: '{' starts a bar, ']' ends the list, and
                // anything else must be a comma.
                while (start < doc.Length)
                {
                    if (doc[start] != '{')
                    {
                        break;
                    }
                    JIN jin = new JIN();
                    jin.Read(doc, ref start);
                    Verts.Add(jin);
                    if (doc[start] == ']')
                    {
                        break;
                    }
                    ReadSymbol(doc, ref start, ',');
                }
                ReadSymbol(doc, ref start, ']');
                ReadSymbol(doc, ref start, '}');
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Modify(ref int count)
            {
                // Repeats the checks made in Read, so an entry without exactly one matching stick
                // of the same vertex count changes nothing.
                if (Sticks.Count != 1)
                {
                    return;
                }
                var stick = Sticks[0];
                // The sticks below are fetched once and reused for every bar lookup in the loop.
                var downs = stick.DownStickEnts();
                StickShape shape = stick.Shape;
                if (Verts.Count != shape.VertCount)
                {
                    return;
                }
                var shpverts = shape.mVerts;
                for (int i = 0; i < Verts.Count; i++)
                {
                    // Only a positive measurement that differs from the current DisBot changes a
                    // bar; zero or an unchanged height leaves the bar and the count alone.
                    if (Verts[i].Measure > 0 && shpverts[i].DisBot != Verts[i].Measure)
                    {
                        // The difference is taken before DisBot is overwritten; for a DisBot of
                        // 500 and a measured 650 it is 150.
                        int changeHeight = Verts[i].Measure - shpverts[i].DisBot;

                        shpverts[i].DisBot = Verts[i].Measure;
                        // When GetDnSteel returns a bar from the lower sticks, its DisTop is set
                        // to the same measured height as this bar's new DisBot. Otherwise the
                        // difference goes into this vertex's ChaLen, so with the numbers above a
                        // ChaLen of 300 becomes 450.
                        VertSteel dnValue = shpverts[i].GetDnSteel(downs, 5.0);
                        if (dnValue != null)
                        {
                            dnValue.DisTop = Verts[i].Measure;
                        }
                        else
                        {
                            // 对柱内建模错误的修改。
                            int chaLen = shpverts[i].GetChaJin(stick.Floor);
                            shpverts[i].SetChaLen(stick.Floor, chaLen + changeHeight);
                        }
                        count++;
                    }
                }
            }
        }
    }
}
