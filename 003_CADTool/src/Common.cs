/*
 * Collects rows in the shared static list arrL and sends the whole list to another local process
 * over a named pipe with BinaryFormatter, then clears it; some send methods first rewrite string[]
 * rows. Other methods wrap ToCAD calls to connect, pick points, entities and text, draw text,
 * lines and polylines, and create layers and a text style. Regular-expression parsers read rebar
 * annotation strings, and text tables supply anchorage multipliers. PickShape_Info ties these
 * together: it speaks prompts, reads dimension and text selections, fills arrL with Hashtables and
 * sends them through 写入料表2020. Static state carries across calls: str stays switched after one
 * failed send, speech works only after VoicePlayback() has run, and sw is valid only inside
 * SaveSetup, which with ReadSetup stores form control values as Name=value lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Principal;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Reflection;
using ToCAD;

using System.Speech.Synthesis;
using System.Media;//用来读声音文件

namespace CADTool
{
    public class Common
    {
        /// <summary>
        /// Rows waiting to be sent. Entries are ArrayList (passed through untouched), string[]
        /// (kind at index 1, data at index 2) or, from PickShape_Info, Hashtable. Each send method
        /// serializes the list as a whole and then clears it whether or not the send worked, so
        /// rows from a failed send are gone.
        /// </summary>
        public static ArrayList arrL = new ArrayList();
        /// <summary>
        /// Pipe name used only by 写入料表. After a first failed attempt it becomes "CADToolPipe_2010"
        /// and is never set back, so later calls in the same process start on that name.
        /// </summary>
        private static string str = "CADToolPipe";
        /// <summary>
        /// Attempt counter for 写入料表, reset to 1 at each call; 写入料表2020 uses a local of the same
        /// name instead.
        /// </summary>
        private static int writeCount;
        /// <summary>
        /// Created by VoicePlayback(); it stays null until then, and VoicePlayback(string) uses it
        /// only while isSpeech is true.
        /// </summary>
        private static SpeechSynthesizer reader;
        /// <summary>
        /// One SoundPlayer is reused for every wav prompt; each prompt replaces its SoundLocation.
        /// </summary>
        private static SoundPlayer player = new SoundPlayer();
        /// <summary>
        /// True only after VoicePlayback() created the synthesizer and started speaking without an
        /// exception; while false, every prompt goes to the wav path.
        /// </summary>
        private static bool isSpeech;
        /// <summary>
        /// Writer shared by SaveSetup and the recursive ControlGetValue. It is opened and closed
        /// inside SaveSetup, so ControlGetValue cannot run on its own.
        /// </summary>
        private static StreamWriter sw;

        /// <summary>
        /// Rewrites some string[] rows of arrL in place, sends arrL over the pipe named by str, and
        /// clears it. The loop makes at most two attempts. A failure on the first switches str and
        /// retries, and a failure on the second shows the exception text. The rewriting runs inside
        /// the try, so an exception while rewriting also counts as a failed attempt.
        /// </summary>
        public static void 写入料表()
        {
            writeCount = 1;
            while (true)
            {
                try
                {
                    // Client end of an outbound pipe on the local machine. Connect(1000) throws a
                    // TimeoutException after one second when no server is listening, and that
                    // lands in the catch below.
                    using (var pipeStream = new NamedPipeClientStream("localhost", str, PipeDirection.Out,
                        PipeOptions.None, TokenImpersonationLevel.Impersonation))
                    {
                        pipeStream.Connect(1000);
                        var bf = new BinaryFormatter();
                        for (int i = 0; i < arrL.Count; i++)
                        {
                            // ArrayList entries stay as they are. Every other entry is cast to
                            // string[], and its kind text at index 1 picks the rewrite.
                            if (arrL[i] is ArrayList)
                            {
                            }
                            else
                            {
                                var s = (string[])arrL[i];
                                // Plain renames of the kind text; the data at index 2 is kept.
                                if (s[1] == "平板")
                                {
                                    s[1] = "板";
                                    arrL[i] = s;
                                }
                                else if (s[1] == "楼梯")
                                {
                                    s[1] = "梯板";
                                    arrL[i] = s;
                                }
                                else if (s[1] == "板侧" || s[1] == "单筋" ||
                                         s[1] == "钢筋" && s[2].Contains("XS"))
                                {
                                    // The && in the condition above binds tighter than the ||s, so
                                    // this branch takes 板侧, 单筋, or 钢筋 whose data contains "XS". 板侧
                                    // data needs at least four ';' fields and 单筋 at least six,
                                    // because a[3] and a[5] are read.
                                    var a = s[2].Split(';');
                                    if (s[1] == "板侧")
                                    {
                                        s[1] = "侧脚";
                                        // Appends "方向;" and a copy of the fourth field: "a;b;c;d"
                                        // becomes "a;b;c;d方向;d".
                                        s[2] += "方向;" + a[3];
                                    }
                                    else if (s[1] == "单筋")
                                    {
                                        s[1] = "下部钢筋";
                                        // Appends a copy of the sixth field: "1;2;3;4;5;6" becomes
                                        // "1;2;3;4;5;6;6".
                                        s[2] += ";" + a[5];
                                    }
                                    else if (s[1] == "钢筋")
                                    {
                                        // Turns both brackets into field separators and puts a ';'
                                        // before every lowercase 'a'. "C12(2)a200" becomes
                                        // "C12;2;a200" after the brackets and "C12;2;;a200" after
                                        // the last step.
                                        s[2] = s[2].Replace("(", ";");
                                        s[2] = s[2].Replace(")", ";");
                                        s[2] = s[2].Replace("a", ";a");
                                    }

                                    arrL[i] = s;
                                }
                                else if ("墙身;墙柱;墙梁;暗梁;梁".Contains(s[1]) && s[2].Contains("侧面"))
                                {
                                    // Reached for kinds that occur as a substring of
                                    // "墙身;墙柱;墙梁;暗梁;梁" and whose data contains "侧面". 梁 needs six
                                    // fields and gets a copy of the sixth appended. The other
                                    // kinds keep only their first three fields, with "侧面" inserted
                                    // after the first, so "X;Y;Z;W" becomes "X;侧面;Y;Z".
                                    var a = s[2].Split(';');
                                    if (s[1] == "梁")
                                        s[2] += ";" + a[5];
                                    else
                                        s[2] = a[0] + ";侧面;" + a[1] + ";" + a[2];
                                    // Same bracket and 'a' splitting as the 钢筋 case. s is the very
                                    // array held in arrL, so these edits take effect without
                                    // writing it back.
                                    s[2] = s[2].Replace("(", ";");
                                    s[2] = s[2].Replace(")", ";");
                                    s[2] = s[2].Replace("a", ";a");
                                }
                            }
                        }

                        // The whole list goes out as one BinaryFormatter graph with the ArrayList
                        // as its root, the ArrayList entries and the rewritten arrays included.
                        bf.Serialize(pipeStream, arrL);
                        // Blocks until the server has read every byte, so disposing the stream at
                        // the end of the using block does not cut the data short.
                        pipeStream.WaitForPipeDrain();
                    }
                }
                catch (Exception ex)
                {
                    // Only the first failure retries. writeCount is 2 after that, so a second
                    // failure falls through to the message box.
                    if (writeCount == 1)
                    {
                        writeCount += 1;
                        str = "CADToolPipe_2010";
                        // continue skips the break below and opens a new pipe under the switched
                        // name.
                        continue;
                    }

                    MessageBox.Show(ex.Message);
                }

                // Reached after a successful send or after the second failure has been shown.
                break;
            }

            // Runs after success and failure alike, so arrL is always empty when this returns.
            arrL.Clear();
        }

        /// <summary>
        /// The order matters: GeShiZhuanHuan first moves the data text into index 2, the slot that
        /// 写入料表 reads and rewrites.
        /// </summary>
        public static void 写入料表A()
        {
            GeShiZhuanHuan();
            写入料表();
        }

        /// <summary>
        /// Sends arrL as it is to the fixed pipe "CADToolPipe_XS" in a single attempt, without
        /// rewriting rows. A failure shows the exception text with the class and method name, and
        /// arrL is cleared either way.
        /// </summary>
        public static void 写入料表B()
        {
            try
            {
                using (var pipeStream = new NamedPipeClientStream("localhost", "CADToolPipe_XS", PipeDirection.Out,
                    PipeOptions.None, TokenImpersonationLevel.Impersonation))
                {
                    pipeStream.Connect(1000);
                    var bf = new BinaryFormatter();
                    bf.Serialize(pipeStream, arrL);
                    pipeStream.WaitForPipeDrain();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "  in " + MethodBase.GetCurrentMethod().DeclaringType.FullName +
                                " , " + MethodBase.GetCurrentMethod().Name);
            }

            arrL.Clear();
        }

        /// <summary>
        /// 格式转换
        /// </summary>
        private static void GeShiZhuanHuan()
        {
            // Reshapes each string[] row longer than one element into seven slots. Elements 0 and
            // 1 stay, elements 2 to 5 move up to slots 3 to 6, and element 6 plus every later
            // element are joined into slot 2. ArrayList entries and one-element rows are kept as
            // they are.
            for (int i = 0; i < arrL.Count; i++)
            {
                if (arrL[i] is ArrayList)
                {
                    continue;
                }

                var strs = (string[])arrL[i];
                // Rows taken here need at least seven elements, because strs[6] is always read.
                if (strs.Length > 1)
                {
                    string[] newStr = { "", "", "", "", "", "", "" };
                    newStr[0] = strs[0];
                    newStr[1] = strs[1];
                    for (int j = 2; j < 6; j++)
                    {
                        newStr[j + 1] = strs[j];
                    }

                    // For {k,t,p2,p3,p4,p5,p6,p7} the row becomes {k,t,"p6止p7",p2,p3,p4,p5}; with
                    // exactly seven elements slot 2 is just p6.
                    newStr[2] = strs[6];
                    for (int j = 7; j < strs.Length; j++)
                    {
                        newStr[2] += '止' + strs[j];
                    }

                    arrL[i] = newStr;
                }
            }
        }

        //定义写入料表类
        public static void 写入料表2020()
        {
            // Sends arrL unchanged, first to "CADToolPipe_2020" and, after one failure, to
            // "CADToolPipe_2010". The name is a local, so every call starts again at the 2020
            // pipe, unlike 写入料表, whose switch persists in str. A second failure shows the
            // exception text with the class and method name, and arrL is cleared either way.
            int writeCount = 1;
            string PipeName = "CADToolPipe_2020";
            while (true)
            {
                try
                {
                    using (var pipeStream = new NamedPipeClientStream("localhost", PipeName, PipeDirection.Out,
                        PipeOptions.None, TokenImpersonationLevel.Impersonation))
                    {
                        pipeStream.Connect(1000);
                        var bf = new BinaryFormatter();
                        bf.Serialize(pipeStream, arrL);
                        pipeStream.WaitForPipeDrain();
                    }
                }
                catch (Exception ex)
                {
                    if (writeCount == 1)
                    {
                        writeCount += 1;
                        PipeName = "CADToolPipe_2010";
                        continue;
                    }

                    MessageBox.Show(ex.Message + "  in " + MethodBase.GetCurrentMethod().DeclaringType.FullName +
                                    " , " + MethodBase.GetCurrentMethod().Name);
                }

                break;
            }

            arrL.Clear();
        }

        public static bool 连接CAD()
        {
            // Returns true when ToCAD.Apption.Connect completes. Any exception of any kind is
            // replaced by a fixed message box and a false result, so callers never see the
            // exception detail.
            try
            {
                ToCAD.Apption.Connect(true, true);
                return true;
            }
            catch
            {
                MessageBox.Show("CAD初始化失败，请重新启动CAD程序试试！", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            return false;
        }

        public static void 窗体小化()
        {
            // Any exception from minimizing is swallowed, so this call never reports a failure.
            try
            {
                ToCAD.Apption.MinWindow();
            }
            catch
            {
            }
        }

        public static void 创建图层(string layerName, int color)
        {
            // Adds the layer by name, sets its color, then makes that same name the active layer.
            var lay = Layers.Add(layerName);
            lay.Color = color;
            Document.ActiveLayer(layerName);
        }

        public static double[] 获取坐标(string info = "")
        {
            // Pass-through to Utility.GetPoint with only a prompt. The overload below also hands
            // on a base point.
            return Utility.GetPoint(info);
        }

        /// <summary>
        /// 获取坐标
        /// </summary>
        /// <param name="pt">第一个点坐标值</param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static double[] 获取坐标(double[] pt, string info)
        {
            // pt is passed on as the base point of the pick; 逐一量取 and 连续量取 measure from it this
            // way.
            return Utility.GetPoint(pt, info);
        }

        /// <summary>
        /// 拾取文字
        /// </summary>
        /// <param name="info"></param>
        /// <param name="sqhwzys">为-1不变，否则更改颜色</param>
        public static string 拾取文字(string info, int sqhwzys = -1)
        {
            try
            {
                // Any exception while picking or reading TextString makes the method return "", so
                // a failed pick looks the same as empty text. Text that is read goes through
                // ReplaceGJFH before it is returned.
                Entity ent = Utility.GetEntity(info);
                // Negative values leave the color alone; 0 and above recolor the picked entity.
                if (sqhwzys >= 0)
                    ent.Color = sqhwzys;
                return ReplaceGJFH(ent.TextString);
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// 栏选文字
        /// </summary>
        /// <param name="color">为-1不变，否则更改颜色</param>
        /// <returns></returns>
        public static string[] 栏选文字(int color)
        {
            // Screen selection of TEXT entities on any layer. Each text is trimmed, has its grade
            // symbol mapped by ReplaceGJFH, and is stored at its selection index. Every selected
            // entity then gets color. An empty selection gives an empty array.
            var ss = mySelectionSets("TEXT", "");
            int num = ss.Count;
            var sArr = new string[num];
            for (int i = 0; i < num; i++)
            {
                var ent = ss[i];
                sArr[i] = ReplaceGJFH(ent.TextString.Trim());
                ss[i].Color = color;
            }

            return sArr;
        }

        public static SelectionSet mySelectionSets(string entity, string layer)
        {
            // Builds the selection filter as DXF group codes: code 0 filters by entity type and
            // code 8 by layer name. With layer "" the arrays hold one pair; otherwise they hold
            // two, and an entity must match both.
            var sSet = new SelectionSet();
            int num = 1;
            if (layer != "") num++;
            System.Int16[] fType = new System.Int16[num];
            object[] oData = new object[num];
            fType[0] = 0;
            oData[0] = entity;
            if (layer != "")
            {
                fType[1] = 8;
                oData[1] = layer;
            }

            sSet.SelectOnScreen(fType, oData);
            return sSet;
        }

        /// <summary>
        /// 逐一量取，得出查量的结果
        /// </summary>
        /// <param name="info"></param>
        /// <param name="fzjb">为true时取水平或竖向的较大值，否则取斜边</param>
        /// <returns></returns>
        public static double[] 逐一量取(string info, bool fzjb = true)
        {
            // Collects up to 100 distances, each from a pair of picks, with the second point
            // picked against the first as base point. The loop ends at the first exception from
            // GetPoint. That exception is swallowed, so the values gathered before it are kept.
            var list = new List<double>();
            try
            {
                for (int i = 0; i < 100; i++)
                {
                    double[] pt = Utility.GetPoint(info);
                    double[] pt2 = Utility.GetPoint(pt, "");
                    double dx = Math.Abs(pt[0] - pt2[0]);
                    double dy = Math.Abs(pt[1] - pt2[1]);
                    // With fzjb false the value is the diagonal, with 0.05 added under the root.
                    // Otherwise it is the larger axis difference plus 0.05. Points (0,0) and
                    // (300,400) give about 500.00005 or 400.05.
                    if (!fzjb)
                        list.Add(Math.Sqrt(dx * dx + dy * dy + 0.05)); //斜边
                    else
                        list.Add(Math.Max(dx + 0.05, dy + 0.05));
                }
            }
            catch
            {
            }

            // Returns null, not an empty array, when no pair was completed.
            double[] ds = null;
            if (list.Count > 0)
            {
                ds = new double[list.Count];
                list.CopyTo(ds);
            }

            return ds;
        }

        /// <summary>
        /// 连续量取，首尾相连
        /// </summary>
        /// <param name="info"></param>
        /// <param name="fzjb">为true时取水平或竖向的较大值，否则取斜边</param>
        /// <returns></returns>
        public static int[] 连续量取(string info, bool fzjb = true)
        {
            // Chains the picks: each new point is measured from the previous one and then becomes
            // the base, so n picked points give n−1 lengths, at most 98. Prompts are numbered from
            // 1. Each value gets 0.05 added and is then truncated to int, so 999.96 gives 1000 and
            // 999.94 gives 999.
            var list = new List<int>();
            try
            {
                double[] p0 = Utility.GetPoint(info + "中的第" + 1);
                for (int i = 2; i < 100; i++)
                {
                    double[] p1 = Utility.GetPoint(p0, info + "中的第" + i);
                    double dx = Math.Abs(p0[0] - p1[0]);
                    double dy = Math.Abs(p0[1] - p1[1]);
                    if (!fzjb)
                        list.Add((int)Math.Sqrt(dx * dx + dy * dy + 0.05)); //斜边
                    else
                        list.Add((int)Math.Max(dx + 0.05, dy + 0.05));
                    p0 = p1;
                }
            }
            catch
            {
            }

            // Returns null when fewer than two points were picked.
            int[] ds = null;
            if (list.Count > 0)
            {
                ds = new int[list.Count];
                list.CopyTo(ds);
            }

            return ds;
        }

        public static void 标注文字(string txt, float fontH, double fontR)
        {
            // Prompts for the insertion point and adds the text on the current layer. fontR
            // becomes the text's Rotation after the text is created.
            double[] p1 = Utility.GetPoint("文字标注点：");
            var txts = Document.AddText(txt, p1, fontH);
            txts.Rotation = fontR;
        }

        public static void 标注文字(string layerName, string txt, double[] pt, float fontHeight, double radian)
        {
            // An empty layer name keeps the current layer active.
            if (layerName != "") Document.ActiveLayer(layerName);
            var txts = Document.AddText(txt, pt, fontHeight);
            txts.Rotation = radian;
        }

        /// <summary>
        /// 画直线
        /// </summary>
        /// <param name="ptSt">起点</param>
        /// <param name="ptEd">终点</param>
        /// <param name="color">颜色</param>
        public static void 画直线(double[] ptSt, double[] ptEd, int color)
        {
            // The color is always applied here, unlike the polyline helpers, where -1 keeps the
            // color the entity was created with.
            var objLine = Document.AddLine(ptSt, ptEd);
            objLine.Color = color;
        }

        public static void 画多段线(double[] pt, float width, int color = -1)
        {
            // pt is a flat coordinate array handed straight to AddLightWeightPolyline. Every
            // segment gets the same width, and the color changes only for values of 0 or more.
            var obj = Document.AddLightWeightPolyline(pt);
            obj.ConstantWidth = width;
            if (color > -1) obj.Color = color;
        }

        public static void 画多段线(string layerName, double[] pt, float width, int color = -1)
        {
            // Same as the overload above, except that a non-empty layerName is activated first.
            if (layerName != "") Document.ActiveLayer(layerName);
            var obj = Document.AddLightWeightPolyline(pt);
            obj.ConstantWidth = width;
            if (color > -1) obj.Color = color;
        }

        public static string[] 钢筋数组(string pj)
        {
            // Parses the first "count letter number @ number" group. "2C12@200" gives
            // {"2","C","12","200","2C12@200","2C12@200"}, so the last two slots both hold the
            // whole match. Without a match all six slots are "".
            string[] strs = { "", "", "", "", "", "" };
            string pattern = @"(\d+)([A-Z])(\d+)@(\d+)";
            if (Regex.IsMatch(pj, pattern))
            {
                var m = Regex.Match(pj, pattern);
                strs[0] = m.Groups[1].Value;
                strs[1] = m.Groups[2].Value;
                strs[2] = m.Groups[3].Value;
                strs[3] = m.Groups[4].Value;
                strs[4] = m.Groups[0].Value;
                strs[5] = m.Groups[0].Value;
            }

            return strs;
        }

        /// <summary>
        /// 加工尺寸分解，左侧（长度），右侧（长边或根数），斜筋（另外角），偏移角度
        /// </summary>
        /// <param name="pj"></param>
        /// <returns>板钢筋分解</returns>
        public static string[] 板筋数组(string pj)
        {
            // The pattern needs a count, a capital letter, a 3–4 digit number, '/' then PY or a
            // number, '@' and a number, then two '-'-separated values, the last of which may be
            // negative or PY. "10C1500/300@200-100-PY" gives
            // {"10","C","1500","300","200","100","PY"}. Empty or non-matching input leaves seven
            // "" slots.
            string[] arr = { "", "", "", "", "", "", "" };
            string pattern = @"(\d+)([A-Z])(\d{3,4})/(PY|\d+)@(\d+)-(\d+)-([-]?\d+|PY)";
            if (pj != "" && Regex.IsMatch(pj, pattern))
            {
                var m = Regex.Match(pj, pattern);
                arr[0] = m.Groups[1].Value;
                arr[1] = m.Groups[2].Value;
                arr[2] = m.Groups[3].Value;
                arr[3] = m.Groups[4].Value;
                arr[4] = m.Groups[5].Value;
                arr[5] = m.Groups[6].Value;
                arr[6] = m.Groups[7].Value; //偏移角度及另外角度数据
            }

            return arr;
        }

        /// <summary>
        /// 按抗震等级及砼强度查表计算锚固长度
        /// </summary>
        /// <param name="pj"></param>
        /// <param name="kzdj">抗震等级 D1-D5</param>
        /// <param name="tqd">砼强度</param>
        /// <returns></returns>
        public static int 锚固长度(string pj, string kzdj, string tqd)
        {
            // Uses 锚固倍数's default table version "11G101" and 锚固长度's default minimum of 250. kzdj +
            // tqd must match a row key; otherwise the multiplier text is "" and the parse inside
            // 锚固长度 throws.
            var mgcs = 锚固倍数(kzdj, tqd);
            return 锚固长度(pj, mgcs);
        }

        /// <summary>
        /// 锚固长度倍数，如：35,29,25,30,35,40,33,29,34,40
        /// </summary>
        /// <param name="kzdj"></param>
        /// <param name="tqd"></param>
        /// <param name="tjbb">图集版本</param>
        /// <returns></returns>
        public static string 锚固倍数(string kzdj, string tqd, string tjbb = "11G101")
        {
            // Returns the values after the key of the first row that matches, in table order, with
            // "-1" entries kept as they are.
            string mgcs = "";
            string[] cs = null;
            // "18G101" selects rows of 11 values. Any other tjbb text, the default included,
            // selects rows of 14 values. Both tables hold keys from D1B20@C20 to D5B25@C45.
            if (tjbb == "18G101")
            {
                cs = new[]
                {
                    "D1B20@C20;35;32;29;28;27;26;26;25;25;24;24",
                    "D1B20@C25;29;26;24;23;23;21;21;21;21;20;20",
                    "D1B20@C30;25;23;21;20;20;18;18;18;18;17;17",
                    "D1B20@C35;23;21;19;18;18;17;16;16;16;-1;-1",
                    "D1B20@C40;21;19;18;17;17;-1;-1;-1;-1;-1;-1",
                    "D1B20@C45;20;18;17;16;16;-1;-1;-1;-1;-1;-1",
                    "D1B25@C20;40;36;33;32;30;29;29;28;28;27;27",
                    "D1B25@C25;33;30;27;26;25;24;23;23;23;22;22",
                    "D1B25@C30;29;26;24;23;22;21;20;20;20;19;19",
                    "D1B25@C35;27;24;22;21;20;19;18;18;18;-1;-1",
                    "D1B25@C40;25;22;20;19;19;-1;-1;-1;-1;-1;-1",
                    "D1B25@C45;23;21;19;18;18;-1;-1;-1;-1;-1;-1",
                    "D2B20@C20;35;32;29;28;27;26;26;25;25;24;24",
                    "D2B20@C25;29;26;24;23;23;21;21;20;-1;-1;-1",
                    "D2B20@C30;25;23;21;20;20;18;18;18;-1;-1;-1",
                    "D2B20@C35;23;21;19;18;18;16;16;16;-1;-1;-1",
                    "D2B20@C40;21;19;17;17;16;-1;-1;-1;-1;-1;-1",
                    "D2B20@C45;20;18;16;16;16;-1;-1;-1;-1;-1;-1",
                    "D2B25@C20;40;37;34;32;31;30;29;29;28;28;27",
                    "D2B25@C25;34;31;28;27;26;24;23;23;23;22;22",
                    "D2B25@C30;30;27;24;23;22;21;20;20;-1;-1;-1",
                    "D2B25@C35;27;25;22;21;21;19;18;18;-1;-1;-1",
                    "D2B25@C40;25;22;20;19;19;-1;-1;-1;-1;-1;-1",
                    "D2B25@C45;23;21;19;18;18;-1;-1;-1;-1;-1;-1",
                    "D3B20@C20;33;30;28;26;25;24;24;23;23;22;22",
                    "D3B20@C25;27;24;22;21;21;19;19;19;18;18;18",
                    "D3B20@C30;24;21;19;19;18;17;17;16;16;16;16",
                    "D3B20@C35;21;19;17;17;16;15;15;-1;-1;-1;-1",
                    "D3B20@C40;19;18;16;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B20@C45;19;17;15;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B25@C20;38;35;32;30;29;27;27;26;26;25;25",
                    "D3B25@C25;31;28;26;24;23;21;21;21;20;20;20",
                    "D3B25@C30;27;25;22;21;20;19;19;18;-1;-1;-1",
                    "D3B25@C35;25;22;21;19;19;17;17;-1;-1;-1;-1",
                    "D3B25@C40;22;20;19;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B25@C45;21;19;17;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C20;31;28;26;25;24;23;23;22;-1;-1;-1",
                    "D4B20@C25;26;23;21;20;19;18;17;17;17;17;17",
                    "D4B20@C30;22;20;18;17;16;15;15;-1;-1;-1;-1",
                    "D4B20@C35;20;18;15;15;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C40;18;16;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C45;17;15;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C20;35;32;29;27;26;25;24;24;23;23;22",
                    "D4B25@C25;30;26;24;22;21;20;19;19;-1;-1;-1",
                    "D4B25@C30;25;23;21;19;18;17;-1;-1;-1;-1;-1",
                    "D4B25@C35;23;20;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C40;21;18;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C45;19;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C20;30;28;26;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C25;25;23;21;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C30;21;19;18;17;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C35;19;18;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C40;18;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C45;16;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C20;34;31;28;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C25;30;26;24;22;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C30;24;22;20;19;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C35;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C40;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C45;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1"
                };
            }
            else
            {
                cs = new string[]
                {
                    "D1B20@C20;40;37;34;32;31;30;29;29;28;28;27;27;26;26",
                    "D1B20@C25;35;32;29;28;27;26;26;25;25;24;24;24;23;23",
                    "D1B20@C30;31;29;26;25;24;23;23;22;22;21;21;21;20;20",
                    "D1B20@C35;28;26;24;23;22;21;21;20;20;19;19;-1;-1;-1",
                    "D1B20@C40;26;24;22;21;20;20;19;19;-1;-1;-1;-1;-1;-1",
                    "D1B20@C45;25;23;21;20;20;19;18;18;-1;-1;-1;-1;-1;-1",
                    "D1B25@C20;41;36;33;32;31;30;29;29;28;28;27;27;26;26",
                    "D1B25@C25;36;32;29;28;27;26;26;25;25;24;24;24;23;23",
                    "D1B25@C30;32;29;26;25;24;23;23;22;22;21;21;21;20;20",
                    "D1B25@C35;28;26;24;23;22;21;21;20;20;19;19;-1;-1;-1",
                    "D1B25@C40;-1;24;22;21;20;20;19;19;-1;-1;-1;-1;-1;-1",
                    "D1B25@C45;25;23;21;20;20;19;18;18;-1;-1;-1;-1;-1;-1",
                    "D2B20@C20;36;33;30;29;27;27;26;26;25;25;24;24;24;-1",
                    "D2B20@C25;30;28;25;24;23;23;22;22;21;21;21;20;20;-1",
                    "D2B20@C30;26;24;22;21;20;20;19;19;18;18;18;18;18;-1",
                    "D2B20@C35;24;22;20;19;18;-1;-1;18;-1;-1;-1;-1;-1;-1",
                    "D2B20@C40;22;20;18;18;18;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D2B20@C45;21;19;18;17;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D2B25@C20;42;38;35;33;32;31;30;29;29;28;28;27;27;-1",
                    "D2B25@C25;37;33;30;29;28;26;26;25;25;24;24;24;24;-1",
                    "D2B25@C30;33;30;27;26;24;23;23;-1;-1;-1;-1;-1;-1;-1",
                    "D2B25@C35;29;26;24;23;23;21;21;-1;-1;-1;-1;-1;-1;-1",
                    "D2B25@C40;26;24;22;21;21;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D2B25@C45;25;23;21;20;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B20@C20;33;31;29;28;27;26;25;25;24;-1;-1;-1;-1;-1",
                    "D3B20@C25;28;25;23;22;21;20;20;19;19;19;19;19;-1;-1",
                    "D3B20@C30;24;21;20;19;18;17;17;-1;-1;-1;-1;-1;-1;-1",
                    "D3B20@C35;22;19;17;17;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B20@C40;-1;20;18;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B20@C45;20;18;17;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B25@C20;38;36;33;31;30;29;28;27;27;27;-1;-1;-1;-1",
                    "D3B25@C25;32;29;27;25;25;23;23;23;23;23;-1;-1;-1;-1",
                    "D3B25@C30;28;25;24;23;21;20;20;-1;-1;-1;-1;-1;-1;-1",
                    "D3B25@C35;26;23;22;21;20;18;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B25@C40;-1;21;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D3B25@C45;22;20;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C20;32;30;28;26;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C25;27;25;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C30;23;21;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C35;21;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C40;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B20@C45;18;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C20;35;32;29;28;27;26;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C25;30;28;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C30;26;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C35;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C40;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D4B25@C45;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C20;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C25;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C30;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C35;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C40;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B20@C45;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C20;37;35;32;30;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C25;31;29;27;26;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C30;27;25;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C35;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C40;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1",
                    "D5B25@C45;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1;-1"
                };
            }

            for (int i = 0; i < cs.Length; i++)
            {
                // Each row is a key followed by ';'-separated values. The first row whose text
                // contains kzdj + tqd wins, and all values after the key are returned joined by ','. If
                // no row matches, the result is an empty string.
                if (cs[i].Contains((kzdj + tqd)))
                {
                    // With the 18G101 table, kzdj + tqd = "D2B25@C30" gives
                    // "30,27,24,23,22,21,20,20,-1,-1,-1".
                    mgcs = cs[i].Substring(cs[i].IndexOf(';') + 1).Replace(';', ',');
                    break;
                }
            }

            return mgcs;
        }

        /// <summary>
        /// 计算锚固长度
        /// </summary>
        /// <param name="pj"></param>
        /// <param name="mgcs">倍数数组</param>
        /// <param name="zxcd">最小长度</param>
        /// <returns></returns>
        public static int 锚固长度(string pj, string mgcs, int zxcd = 250)
        {
            // Only the first capital letter followed by digits in pj counts: the letter picks the
            // column in mgcs (A is 0, B is 1, C is 2), and the digits give the diameter. Text
            // without such a group makes float.Parse throw.
            string pattern = @"([A-Z])(\d+)";
            Match m = Regex.Match(pj, pattern);
            string jg = m.Groups[1].Value;
            float gjzj = float.Parse(m.Groups[2].Value); //钢筋直径
            float l1 = 1; //倍数
            // Diameters above 25 get a factor of 1.1; 25 itself keeps 1.
            if (gjzj > 25) l1 = 1.1f;
            // Zero is read as the 250 default; negative values are kept as given.
            if (zxcd == 0) zxcd = 250;
            string[] cs = mgcs.Split(',');
            // The result is max(multiplier × diameter × factor, zxcd), truncated to int. With mgcs
            // "35,32,29" and pj "C25": 29 × 25 = 725. With "C28": 29 × 28 × 1.1 = 893.2, giving
            // 893. A -1 entry makes the product negative, so zxcd is returned. A letter past the
            // end of the list throws IndexOutOfRangeException.
            int lx = (int)Math.Max((int.Parse(cs[char.Parse(jg) - 65]) * gjzj * l1), zxcd);
            return lx;
        }

        public static int TextToInt(object obj)
        {
            // null, "" or text without digits gives 0. The check allows a '-', but only the first
            // digit run is parsed, so "-12" gives 12 and "L=300mm" gives 300. A digit run beyond
            // int range throws OverflowException.
            if (obj != null)
            {
                string txt = obj.ToString();
                if (txt != "" && Regex.IsMatch(txt, @"(-?)(\d+)"))
                {
                    var m = Regex.Match(txt, @"(\d+)");
                    return int.Parse(m.Value);
                }
            }

            return 0;
        }

        public static float TextToNum(object obj, int len = 0)
        {
            // Takes the first unsigned decimal number in the text: "-3.5" gives 3.5, "12a" gives
            // 12, and text without digits gives 0. A len above 0 rounds to that many decimals, so
            // "1.26" with len 1 gives 1.3. float.Parse follows the current culture's number
            // format.
            if (obj != null)
            {
                string txt = obj.ToString();
                if (txt != "" && Regex.IsMatch(txt, @"\d+(\.\d+)?"))
                {
                    var m = Regex.Match(txt, @"\d+(\.\d+)?");
                    float num = float.Parse(m.Value);
                    if (len > 0) num = (float)Math.Round(num, len);
                    return num;
                }
            }

            return 0;
        }

        //判断字符串是否为数字
        public static int IsNumeric(string str)
        {
            // Returns the first signed number as an int rather than a yes/no answer. "-12" gives
            // -12. "2.5" goes through Round and gives 3, and "-2.5" gives -2. Text without a
            // number gives 0. A whole number beyond int range throws OverflowException.
            var m = Regex.Match(str, @"-?\d+(\.\d+)?");
            if (m.Success)
            {
                if (m.Value.Contains("."))
                    return Round(float.Parse(m.Value));
                return int.Parse(m.Value);
            }
            else
                return 0;
        }

        /// <summary>
        /// 四舍五入
        /// </summary>
        /// <param name="num">数值</param>
        /// <param name="multiple">进位倍数</param>
        /// <returns></returns>
        public static int Round(double num, int multiple = 1)
        {
            // Adding 0.001 before Math.Round moves exact halves up, where Math.Round alone rounds
            // to even: 2.5 gives 3, not 2. With multiple above 1 the value is rounded to the
            // nearest multiple: 1232.5 with 5 is 246.5 → 246.501 → 247 → 1235. A multiple of 1 or
            // less is ignored.
            if (multiple > 1)
                return (int)(Math.Round(num / multiple + 0.001) * multiple);
            return (int)Math.Round(num + 0.001);
        }

        public static string ReplaceGJFH(string pj)
        {
            // Maps the first Roman-numeral symbol found, checked in order Ⅰ to Ⅸ, to the capital
            // letter at the same index counted from 'A' (Ⅰ→A, Ⅲ→C, Ⅸ→I), and replaces every
            // occurrence of that one symbol. "3Ⅲ18" becomes "3C18". Because of the break, other
            // symbols in the same text stay as they are.
            string[] gjfh = { "Ⅰ", "Ⅱ", "Ⅲ", "Ⅳ", "Ⅴ", "Ⅵ", "Ⅶ", "Ⅷ", "Ⅸ" }; //钢筋符号
            for (int i = 0; i < gjfh.Length; i++)
            {
                if (pj.Contains(gjfh[i]))
                {
                    pj = pj.Replace(gjfh[i], ((char)(i + 65)).ToString());
                    break;
                }
            }

            return pj;
        }

        public static string ReplaceGJFH_(string pj)
        {
            // Same single-symbol replacement as ReplaceGJFH, but taken from a fixed list: Ⅰ to Ⅶ
            // map to A to G as there, while Ⅷ maps to J and Ⅸ to Y instead of H and I.
            string[] gjfh = { "Ⅰ", "Ⅱ", "Ⅲ", "Ⅳ", "Ⅴ", "Ⅵ", "Ⅶ", "Ⅷ", "Ⅸ" }; //钢筋符号
            string[] gjfh1 = { "A", "B", "C", "D", "E", "F", "G", "J", "Y" };
            for (int i = 0; i < gjfh.Length; i++)
            {
                if (pj.Contains(gjfh[i]))
                {
                    pj = pj.Replace(gjfh[i], gjfh1[i]);
                    break;
                }
            }

            return pj;
        }

        /// <summary>
        /// 钢筋规格直径，公母竖梯，根数
        /// </summary>
        /// <param name="pj">如：3ⅡG18</param>
        /// <returns>G</returns>
        public static string ExtractSpecification(string pj)
        {
            // .NET's \d matches any Unicode decimal digit, and ASCII digits are never above '9'.
            // So this branch runs only when pj starts with a non-ASCII digit, such as a full-width
            // one, and then only that first character is dropped.
            if (Regex.IsMatch(pj, @"^\d+[A-Z]") && pj[0] > '9')
            {
                pj = pj.Substring(1);
            }

            // Returns whichever comes first: a run of capitals, optionally a comma-separated list
            // of runs such as "A,B,C", or an "n×m", "n*m" or "n×#" group. "3G18" gives "G", and
            // text with neither gives "".
            return Regex.Match(pj, @"(([A-Z]+,)*[A-Z]+)|(\d+[×*](#|\d+))").Value; //如，几条板筋分布
        }

        /// <summary>
        /// 钢筋规格科比，公母竖梯，根数
        /// </summary>
        /// <param name="pj">如：3ⅡG18</param>
        /// <returns>Ⅱ</returns>
        public static string ExtractGradeText(string pj)
        {
            // The leftmost match wins. ASCII 'I', Ⅱ to Ⅷ, 'A' and 'C' match through the first
            // alternative only when followed by '@' or the end, and then the '@' is part of the
            // result. Otherwise the first plain capital is returned. "4Ⅲ@100" gives "Ⅲ@",
            // "C12@200" gives "C", and text with no match gives "".
            Regex reg = new Regex(@"([IⅡⅢⅣⅤⅥⅦⅧAC](@|$))|[A-Z]");
            return reg.Match(pj).Value;
        }

        /// <summary>
        /// 钢筋规格直径，公母竖梯，根数
        /// </summary>
        /// <param name="pj">如：3ⅡG18</param>
        /// <returns>18</returns>
        public static float ExtractSpacingValue(string pj)
        {
            // Same leading non-ASCII digit rule as in ExtractSpecification.
            if (Regex.IsMatch(pj, @"^\d+[A-Z]") && pj[0] > '9')
                pj = pj.Substring(1);
            // Takes the first number that follows a character other than a digit, '.' or '@'. A
            // number at the very start or right after '@' is skipped, so "3G18" gives 18 and
            // "C12@200" gives 12. If there is no such number the result is 0.
            Match mt = Regex.Match(pj, @"[^\d.@](\d+\.?\d*)");
            if (mt.Groups[1].Value.Length > 0)
                return float.Parse(mt.Groups[1].Value);
            return 0;
        }

        /// <summary>
        /// 计算公式中的钢筋数量
        /// </summary>
        /// <param name="pj"></param>
        /// <returns></returns>
        public static int SumCountValues(string pj)
        {
            // Adds up every digit run that directly precedes a capital. "2C12+3C14" gives 2 + 3 =
            // 5; the 12 and 14 are not counted because '+' or the end follows them.
            int num = 0;
            Regex reg = new Regex(@"(\d+)[A-Z]");
            //获取字符串中全部匹配项
            for (Match mt = reg.Match(pj); mt.Success; mt = mt.NextMatch()) //从pj字符串的第一个位置开始依次找符合规则
            {
                num += TextToInt(mt.Groups[1].Value);
            }

            return num;
        }

        public static int ParseBarCount(string pj)
        {
            // "3G12/1" gives 3. Without a match Groups[1] is "", and int.Parse throws
            // FormatException.
            string pattern = @"(\d+)([A-Z])(\d+)/(\d+)";
            Match m = Regex.Match(pj, pattern);
            return int.Parse(m.Groups[1].Value);
        }

        /// <summary>
        /// 返回如3G12/1
        /// </summary>
        /// <param name="pj"></param>
        /// <returns></returns>
        public static string ExtractCountSpecParts(string pj)
        {
            string strJian = pj;
            string pattern = @"(\d+)([A-Z])(\d+)/(\d+)";
            // Drops the middle number: "3G12/1" becomes "3G/1". Text without the pattern is
            // returned unchanged.
            if (Regex.IsMatch(pj, pattern))
            {
                var m = Regex.Match(pj, pattern);
                strJian = m.Groups[1].Value + m.Groups[2].Value + "/" + m.Groups[4].Value;
            }

            return strJian;
        }

        public static int[] Width_Height(string str)
        {
            var res = new int[2];
            // Reads the first "a*b" or "a×b" pair: "300×500" gives {300, 500}, and empty or
            // non-matching text gives {0, 0}.
            string pattern = @"(\d+)[*×](\d+)";
            if (str.Length > 0 && Regex.IsMatch(str, pattern))
            {
                Match m = Regex.Match(str, pattern);
                res[0] = int.Parse(m.Groups[1].Value);
                res[1] = int.Parse(m.Groups[2].Value);
            }

            return res;
        }

        public static void CreateTextStyle()
        {
            try
            {
                // Creates text style "wqsj" with the two font files, sets its width factor and
                // makes it the active style. Any exception is shown in a message box with the
                // class and method name instead of being thrown.
                var txtStyle = Document.AddTextStyle("wqsj");
                txtStyle.FontFile = @"gbeitc.shx";
                txtStyle.BigFontFile = @"HZTXT.SHX";
                txtStyle.Width = 0.699999988079071;
                Document.ActiveTextStyle("wqsj");
            }
            catch (Exception ex)
            {
                MessageBox.Show("文字样式创建失败，请检查CAD模板属性。" + ex.Message + "  in " +
                                MethodBase.GetCurrentMethod().DeclaringType.FullName + " , " +
                                MethodBase.GetCurrentMethod().Name);
            }
        }

        public static string PromptInputString(string info, string str)
        {
            // An empty answer returns the default str.
            string jsg = Utility.GetString(false, info);
            if (jsg == "") jsg = str;
            return jsg;
        }

        public static int PromptInputNumber(string info, int num)
        {
            // A result of -1 is replaced by num, so -1 itself can never be returned.
            int jsg = Utility.GetInteger(info);
            if (jsg == -1) jsg = num;
            return jsg;
        }

        public static float GetNumeric(ToCAD.Entity ent)
        {
            // Reads a number from the entity according to its ObjectName, and unlisted types give
            // 0. Values found through IsNumeric come back rounded to whole numbers, so an override
            // "L=2.5" gives 3. The Measurement() path keeps decimals.
            float s = 0;
            if (ent.ObjectName == "AcDbBlockReference" || ent.ObjectName == "AcDbRotatedDimension" ||
                ent.ObjectName == "AcDbAlignedDimension")
            {
                //标注单独设置后
                var obj = ent;
                string txt = obj.TextOverride;
                // The override is used only when it contains a digit. An empty override, or one
                // without digits, falls back to Measurement().
                if (txt != "" && Regex.IsMatch(txt, @"\d"))
                {
                    s = IsNumeric(txt);
                }
                else
                {
                    s = (float)obj.Measurement();
                }
            }
            else if (ent.ObjectName == "AcDbMText")
            {
                // MText follows the same override-or-measurement rule as the dimension types
                // above.
                var obj = ent;
                string txt = obj.TextOverride;
                if (txt != "" && Regex.IsMatch(txt, @"\d"))
                {
                    s = IsNumeric(txt);
                }
                else
                {
                    s = (float)obj.Measurement();
                }
            }
            else if (ent.ObjectName == "AcDbText")
            {
                var obj = ent;
                string txt = obj.TextString.Trim();
                // Plain text gives the first signed number in its trimmed string.
                s = IsNumeric(txt);
            }
            else if (ent.ObjectName == "TCH_DIMENSION")
            {
                var obj = ent;
                // Only the last ';' field is used: "1200;1250" gives 1250, and text without ';' is
                // used whole.
                string[] txt = obj.TextString.Split(';');
                string txtres = txt[txt.Length - 1]; //上次经过设置的标注数值
                s = IsNumeric(txtres);
            }

            return s;
        }

        /// <summary>
        /// 顺时针移动坐标
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="r">角度</param>
        /// <param name="up_l">上偏移</param>
        /// <param name="left_l">左偏移</param>
        /// <returns></returns>
        public static double[] CalTranslatedPoint(double[] point1, double r, double up_l, double left_l)
        {
            // The result has three slots, and the z slot stays 0 whatever point1 holds. At r = 0,
            // up_l moves +y and left_l moves −x, so (100,100) with up_l 10 and left_l 5 gives
            // (95,110).
            double[] point2 = new double[3];

            // Exact comparisons: only values equal to Math.PI / 2 or Math.PI * 3 / 2 as doubles
            // take these branches. At π/2 the same inputs give (90,95).
            if (r == Math.PI / 2)
            {
                point2[0] = point1[0] - up_l;
                point2[1] = point1[1] - left_l;
            }
            else if (r == Math.PI * 3 / 2)
            {
                point2[0] = point1[0] + up_l;
                point2[1] = point1[1] + left_l;
            }
            else
            {
                // Angles of π and above are reduced by π once, so π gives the same point as 0;
                // 3π/2 was already handled above.
                if (r >= Math.PI) r -= Math.PI;
                if (r < Math.PI / 2)
                {
                    point2[0] = point1[0] - up_l * Math.Sin(r) - left_l * Math.Cos(r);
                    point2[1] = point1[1] + up_l * Math.Cos(r) - left_l * Math.Sin(r);
                }
                else
                {
                    // Angles between π/2 and π are mirrored to π − r before the sines and cosines
                    // are taken, which changes the sign with which up_l moves x and left_l moves
                    // y.
                    r = Math.PI - r;
                    point2[0] = point1[0] + up_l * Math.Sin(r) - left_l * Math.Cos(r);
                    point2[1] = point1[1] + up_l * Math.Cos(r) + left_l * Math.Sin(r);
                }
            }

            return point2;
        }

        /// <summary>
        /// Repeats selection rounds until an empty selection is answered with something other than
        /// -1, then sends arrL through 写入料表2020 if anything was added. Each round selects DIMENSION
        /// entities. When a TCH_DIMENSION is among them, the method measures that shape, then
        /// selects texts for the bar data and adds one Hashtable with keys f, r, g, w, m, n and s.
        /// Otherwise each matching text becomes its own Hashtable.
        /// </summary>
        public static void PickShape_Info()
        {
            Hashtable hsTableS = null;
            int reSet = -1;
            do
            {
                float[] n0 = null, n2 = null;
                string[] n1 = null;
                var x4x5 = new List<string>();
                VoicePlayback("请栏选周长标注数据！");
                var ss = mySelectionSets("DIMENSION", "");

                if (ss.Count > 0)
                {
                    for (int i = 0; i < ss.Count; i++)
                    {
                        // Only a TCH_DIMENSION fills x4x5, so every entity after the first one is
                        // skipped, and n0 and n2 describe that single shape.
                        if (x4x5.Count > 0)
                        {
                            //-有X尺寸-停止
                            break;
                        }

                        double[] pts = null;

                        if (ss[i].ObjectName == "TCH_DIMENSION")
                        {
                            var obj = ss[i];
                            // A closed shape repeats its first point at the end, so the closing
                            // edge is measured and its corners also get angles.
                            if (obj.Closed)
                            {
                                double[] cds = obj.Coordinates;
                                pts = new double[cds.Length + 2];

                                cds.CopyTo(pts, 0);
                                pts[cds.Length] = cds[0];
                                pts[cds.Length + 1] = cds[1];
                            }
                            else
                                pts = obj.Coordinates;

                            double d_x, d_y, d_hypotenuse;
                            d_x = 0.0;
                            d_y = 0.0;

                            // Coordinates are read as flat x,y pairs, one entry per edge. Each
                            // edge length is rounded to a multiple of 5: points [0,0, 1002,0,
                            // 1002,500] give "1000" and "500".
                            for (int j = 0; j < pts.Length - 3; j += 2)
                            {
                                d_x = Math.Abs(pts[j + 2] - pts[j]);
                                d_y = Math.Abs(pts[j + 3] - pts[j + 1]);
                                d_hypotenuse = Math.Sqrt(d_x * d_x + d_y * d_y);
                                x4x5.Add(Round(d_hypotenuse, 5).ToString());
                            }

                            // Each processed entity is recolored to 0, here and for every text
                            // read later in the round.
                            ss[i].Color = 0;
                        }

                        if (pts != null)
                        {
                            n0 = new float[pts.Length];
                            for (int kk = 0; kk < pts.Length; kk++)
                            {
                                // Odd indices hold y values, which are negated, so [0,0, 1002,0,
                                // 1002,500] becomes [0,0,1002,0,1002,-500] as floats.
                                if (kk % 2 > 0)
                                    n0[kk] = (float)pts[kk] * (-1f); //y 坐标反转
                                else
                                    n0[kk] = (float)pts[kk];
                            }
                        }

                        if (pts != null && pts.Length > 5)
                        {
                            // Each run of three consecutive points gives the angle at the middle
                            // one, in degrees rounded to a multiple of 5. Three points give one
                            // angle, four give two, and fewer than three leave n2 null.
                            n2 = new float[(pts.Length - 4) / 2];
                            double[] p1 = new double[3];
                            double[] p2 = new double[3];
                            double[] p3 = new double[3];
                            int j = 0;
                            for (int k = 0; k < pts.Length - 5; k += 2)
                            {
                                p1[0] = pts[k];
                                p1[1] = pts[k + 1];

                                p2[0] = pts[k + 2];
                                p2[1] = pts[k + 3];

                                p3[0] = pts[k + 4];
                                p3[1] = pts[k + 5];

                                // jisuanneijiao turns the two edge directions at the middle point
                                // into the angle between the edges.
                                double hd = jisuanneijiao(Utility.AngleFromXAxis(p1, p2), Utility.AngleFromXAxis(p2, p3));
                                n2[j] = Round((hd / Math.PI * 180), 5);
                                j += 1;
                            }
                        }
                    }

                    string jsgX = "", jsgBj = "", jsgGG = "", jsgBz = ""; //层筋标注分解
                    int jsgGS = 0;

                    if (x4x5.Count > 0)
                    {
                        //自动识别最值
                        var x6L = new List<string>();
                        bool fbx = false;
                        // Gathers the trimmed texts of all selected TCH_DIMENSION entities. If any
                        // of them holds "FB@", these texts replace the measured lengths.
                        for (int i = 0; i < ss.Count; i++)
                        {
                            if (ss[i].ObjectName == "TCH_DIMENSION")
                            {
                                var ent = ss[i];
                                x6L.Add(ent.TextString.Trim());
                                if (ent.TextString.Trim().Contains("FB@"))
                                {
                                    fbx = true;
                                }

                                ss[i].Color = 0;
                            }
                        }

                        // & evaluates both sides. n1 ends up holding either those texts or the
                        // rounded edge lengths.
                        if (x6L.Count > 0 & fbx) x4x5 = x6L;

                        if (x4x5.Count > 0)
                        {
                            n1 = new string[x4x5.Count];
                            for (int i = 0; i < x4x5.Count; i++) n1[i] = x4x5[i];
                        }
                    }
                    else
                    {
                        // No TCH_DIMENSION was found. Each selected dimension whose text, after
                        // ReplaceGJFH, starts with digits and a capital gets its own Hashtable:
                        // "f" is the absolute value of GangJinS.fjgs, "g" joins three of its
                        // fields, and "j" is added only when jj1 is positive.
                        for (int it = 0; it < ss.Count; it++)
                        {
                            var ent = ss[it];
                            string str = Common.ReplaceGJFH(ent.TextString.Trim());
                            if (Regex.IsMatch(str, "^\\d+[A-Z]"))
                            {
                                var g = new GangJinS(str);
                                hsTableS = new Hashtable();
                                hsTableS.Add("f", Math.Abs(g.fjgs).ToString()); //发筋数

                                hsTableS.Add("g", (g.gs + g.jb + g.zj)); //钢筋规格
                                if (g.jj1 > 0)
                                    hsTableS.Add("j", ("@"+g.jj1));
                                arrL.Add(hsTableS);
                                ss[it].Color = 0;
                            }
                        }

                        // In a do-while, continue jumps to the condition. reSet is still -1, so a
                        // new round starts without the text prompt.
                        continue;
                    }

                    VoicePlayback("请栏选钢筋标注数据");
                    ss = Common.mySelectionSets("TEXT", ""); //栏选层筋数据
                    for (int it = 0; it < ss.Count; it++)
                    {
                        var ent = ss[it];
                        string str = Common.ReplaceGJFH(ent.TextString.Trim());
                        // With exactly one selected text that matches an optional count, a
                        // capital, a number, an optional "@number" and a final 布 or 均, that text
                        // fills jsgX (up to its first space) and the bar fields.
                        if (ss.Count == 1 && Regex.IsMatch(str, @"^(\d+)?[A-Z](\d+)(@\d+)?[布均]$"))
                        {
                            jsgX += str.Split(' ')[0]; //排除右侧布距
                            var g = new GangJinS(str);
                            jsgBj = g.jb + g.zj;
                            jsgGS = g.gs;

                            if (g.jj1 > 0)
                                jsgGG = g.jj1 + (g.jj2 > 0 ? "/" + g.jj2 : "");
                        }
                        else
                        {
                            //排除文字干扰
                            if (it < 2 && Regex.IsMatch(str, "^\\d+(@\\d+)*$"))
                            {
                                //板筋间距，数量
                                jsgX += str.Split(' ')[0];
                            }
                            else
                            {
                                // Only the first two texts can be taken into jsgX as numbers with
                                // optional "@number" parts. The first bar-like text sets jsgBj,
                                // jsgGS and jsgGG once. Every other text is appended to jsgBz with
                                // no separator.
                                if (jsgBj == "" && Regex.IsMatch(str, @"^(\d+)?[A-Z](\d+)([×*+]H?\d+)?"))
                                {
                                    var g = new GangJinS(str);
                                    jsgBj = g.jb + g.zj;
                                    jsgGS = g.gs;
                                    if (g.jj1 > 0)
                                        jsgGG = g.jj1 + (g.jj2 > 0 ? "/" + g.jj2 : "");
                                }
                                else
                                    jsgBz += str;
                            }
                        }

                        ss[it].Color = 0;
                    }

                    // n2 stays null for shapes of fewer than three points, and is stored as null.
                    hsTableS = new Hashtable();
                    hsTableS.Add("f", jsgX);
                    hsTableS.Add("r", n0);
                    hsTableS.Add("g", n2);
                    hsTableS.Add("w", n1);

                    hsTableS.Add("m", jsgBj);

                    // A count of 0 from the texts is stored as "1".
                    hsTableS.Add("n", (jsgGS > 0 ? jsgGS : 1).ToString()); //钢筋根数
                    var isTrue = false;
                    // Angles go into the notes only if some angle is neither 0 nor 90. Angles
                    // {90,135} with notes "X" give "90;135;X", followed by ";" and jsgGG when one
                    // was found.
                    if (n2 != null)
                    {
                        for (int i = 0; i < n2.Length; i++)
                        {
                            if (n2[i] != 0 && n2[i] != 90)
                            {
                                isTrue = true;
                            }
                        }
                    }

                    if (isTrue)
                        jsgBz = string.Join(";", n2) + ";" + jsgBz;
                    if (jsgGG != "")
                        jsgBz = jsgBz + ";" + jsgGG;
                    hsTableS.Add("s", jsgBz); //说明

                    arrL.Add(hsTableS);
                }
                else
                {
                    // The loop runs again while this returns -1; any other value ends it.
                    reSet = Utility.GetInteger("请选择对象或按Enter键退出!");
                }
            } while (reSet == -1);

            //---写入数据---
            if (arrL.Count > 0) 写入料表2020();
        }

        private static double jisuanneijiao(double hd1, double hd2)
        {
            // For directions 0 and π/2: |π − 0 + π/2| = 3π/2, which is above π, so it becomes
            // −π/2, and the result is π/2, which the caller turns into 90. The range noted below
            // holds when both inputs lie in [0, 2π).
            double angle = Math.Abs(Math.PI - hd1 + hd2);
            if (angle > Math.PI) angle -= 2 * Math.PI; // 确保夹角在[0, π]范围内
            return Math.Abs(angle);
        }

        /// <summary>
        /// 初始化语音播放
        /// </summary>
        public static void VoicePlayback()
        {
            // Creates the synthesizer and speaks an empty string. isSpeech turns true only if both
            // calls succeed. Any exception is swallowed and leaves prompts on the wav path.
            try
            {
                //初始化实例
                reader = new SpeechSynthesizer();
                //播放提示音
                reader.SpeakAsync("");
                isSpeech = true;
            }
            catch
            {
            }
        }

        public static void VoicePlayback(string txt)
        {
            // With speech on, queued speech is cancelled first, so a new prompt cuts off the
            // previous one. The texts "提示" and "请重试！" always take the wav path, even when speech
            // is on.
            try
            {
                //播放一段文本
                if (isSpeech && txt != "提示" && txt != "请重试！")
                {
                    reader.SpeakAsyncCancelAll();
                    reader.SpeakAsync(txt);
                }
                else
                {
                    //首先判断wav文件位置
                    var soundLocation = Application.StartupPath + @"\Sounds\" + txt + ".wav";
                    //如果可以访问
                    if (File.Exists(soundLocation))
                    {
                        //设置播放位置
                        player.SoundLocation = soundLocation;
                        //播放音频
                        player.LoadAsync();
                        // The file must be named after the prompt text and sit in the Sounds
                        // folder under the startup path. A missing file plays nothing, and every
                        // exception in this method is swallowed.
                        player.Play();
                    }
                }
            }
            catch
            {
            }
        }

        public static void SaveSetup(Control.ControlCollection Controls, string filePath)
        {
            // The file is overwritten, not appended to, as UTF-8. sw must be assigned before
            // ControlGetValue runs, because that method writes through it.
            sw = new StreamWriter(filePath, false, System.Text.Encoding.UTF8);

            ControlGetValue(Controls);
            sw.Close();
        }

        private static void ControlGetValue(Control.ControlCollection Controls)
        {
            foreach (Control ctrl in Controls)
            {
                // Only TabControl, GroupBox and TabPage are searched recursively, so controls
                // inside any other container, such as a Panel, are not saved.
                if (ctrl is TabControl || ctrl is GroupBox || ctrl is TabPage)
                    ControlGetValue(ctrl.Controls);
                else
                {
                    // Lines take the form Name=value. bool values are written as "True" or
                    // "False", which bool.Parse in ControlSetValue reads back. Other control types
                    // are skipped.
                    if (ctrl is CheckBox)
                        sw.WriteLine(ctrl.Name + '=' + ((CheckBox)ctrl).Checked.ToString());
                    else if (ctrl is RadioButton)
                        sw.WriteLine(ctrl.Name + '=' + ((RadioButton)ctrl).Checked.ToString());
                    else if (ctrl is TextBox || ctrl is ComboBox)
                        sw.WriteLine(ctrl.Name + '=' + ctrl.Text);
                }
            }
        }

        public static void ReadSetup(Control.ControlCollection Controls, string filePath)
        {
            // If the file is missing, the controls are left unchanged.
            if (!File.Exists(filePath)) return;

            List<string> data = new List<string>();
            using (StreamReader sr = new StreamReader(filePath, System.Text.Encoding.UTF8))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line != "") data.Add(line);
                }

                sr.Close();
                sr.Dispose();
            }

            if (data.Count > 0)
            {
                foreach (string s in data)
                {
                    // Each line is split at its first '=', so a value may itself contain '='. A
                    // non-empty line without '=' makes Substring throw. Lines with an empty value
                    // are skipped, so a TextBox saved empty keeps its current text.
                    int indexstr = s.IndexOf('=');
                    var ts = new[] { s.Substring(0, indexstr), s.Length > indexstr ? s.Substring(indexstr + 1) : "" };
                    if (ts.Length > 1 && ts[1].Length > 0)
                        ControlSetValue(Controls, ts);
                }
            }
        }

        private static void ControlSetValue(Control.ControlCollection Controls, string[] ts)
        {
            // The whole control tree is searched again for every line. Containers are descended
            // before the name check, and break only ends the scan of the current collection, so
            // same-named controls in different containers are each set.
            foreach (Control ctrl in Controls)
            {
                if (ctrl is TabControl || ctrl is GroupBox || ctrl is TabPage)
                    ControlSetValue(ctrl.Controls, ts);
                else if (ts[0] == ctrl.Name)
                {
                    // A matching control that is neither CheckBox nor RadioButton, a Label or
                    // Button included, gets its Text set. bool.Parse accepts "True" and "False" in
                    // any letter case and throws on other text.
                    if (ctrl is CheckBox)
                        ((CheckBox)ctrl).Checked = bool.Parse(ts[1]);
                    else if (ctrl is RadioButton)
                        ((RadioButton)ctrl).Checked = bool.Parse(ts[1]);
                    else
                        ctrl.Text = ts[1];
                    break;
                }
            }
        }
    }
}
