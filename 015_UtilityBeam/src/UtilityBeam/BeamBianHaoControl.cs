/*
 * Hosts a ribbon panel control that numbers beam texts and column marks in a drawing. The
 * constructor fills the beam and column fields from Setup and then attaches change handlers, so
 * each later edit writes one Setup field and saves at once. The two buttons pass a static editor
 * callback to the active drawing editor. Those callbacks read Setup and the static text-box fields
 * that the constructor assigns. OnBeamCommand is registered as a Snow command and opens either a
 * beam edit form for one string or an export form for a list of strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Snow;
using Grand;
using UtilityBeam;
using BeamTools;
using BeamRebarDrawing;
using static BeamTools.BeamCommands;
using static BeamSettings.GeometryHelpers;

namespace UtilityBeam
{
    [RibbonPanel("梁编号", "梁拾取", 4)]
    public partial class BeamBianHaoControl : UserControl
    {
        public BeamBianHaoControl()
        {
            InitializeComponent();
            columnAngleComboBox.Tag = HorizontalAlignment.Center;
            beamPrefixComboBox.Tag = HorizontalAlignment.Center;
            beamOrderComboBox.Tag = HorizontalAlignment.Center;
            // Setup paths are refreshed before Setup is read below, so the controls show current
            // values.
            RooFingSetup.RefreshSetupPaths();
            Snow.SnowAttribute.Command(StringResources.StringTable.GetString2(8566), new Action<object>(OnBeamCommand));
            // Values are assigned before their handlers are attached, so filling the controls does
            // not trigger saves. If Setup is null, no field is filled, no handler is attached and
            // both static box fields keep whatever they held before.
            if (Setup != null)
            {
                beamPrefixComboBox.Text = Setup.From_LBH_ZF;
                beamPrefixComboBox.SelectedIndexChanged += OnBeamPrefixChanged;
                beamOrderComboBox.Text = Setup.From_LBH_SX;
                beamOrderComboBox.SelectedIndexChanged += OnBeamOrderChanged;
                beamStartNumberTextBox.Text = Setup.From_LBH_QSH;
                beamStartNumberTextBox.Validated += OnBeamStartNumberValidated;
                beamPositionHeightTextBox.Text = Setup.From_LBH_WZG + "";
                beamPositionHeightTextBox.Validated += OnBeamPositionHeightValidated;
                // The field is static so the static SelectBeamTexts can reach this box. Each new
                // instance overwrites it, so the last constructed control is the one used.
                activeStartNumberBox = beamStartNumberTextBox;

                columnAngleComboBox.Text = Setup.From_LDZBH_WZJD + "";
                columnAngleComboBox.SelectedIndexChanged += OnColumnAngleChanged;
                columnHeightTextBox.Text = Setup.From_LDZBH_WZG + "";
                columnHeightTextBox.Validated += OnColumnHeightValidated;
                columnPrefixTextBox.Text = Setup.From_LDZBH_QZ;
                columnPrefixTextBox.Validated += OnColumnPrefixValidated;
                columnSuffixTextBox.Text = Setup.From_LDZBH_HZ;
                columnSuffixTextBox.Validated += OnColumnSuffixValidated;
                columnStartNumberTextBox.Text = Setup.FromColumnBarStartNo + "";
                columnStartNumberTextBox.Validated += OnColumnStartNumberValidated;
                columnCountTextBox.Text = Setup.From_LDZBH_DZL + "";
                columnCountTextBox.Validated += OnColumnCountValidated;

                columnEndNumberTextBox.Text = StringResources.StringTable.GetString2(8580);
                // NumberColumns reads index 1, the end-number box, to build its parameters.
                // InsertMarkText receives the whole array.
                activeColumnNumberBoxes = new TextBox[] { columnStartNumberTextBox, columnEndNumberTextBox };
                    
            }
        }

        #region 编号


        /// <summary>
        /// A single string is parsed into one beam; if parsing gives null, nothing happens. A list
        /// of strings becomes an export form instead.
        /// </summary>
        private void OnBeamCommand(object a)
        {
            if (a is string)
            {
                RooFingSetup.RefreshSetupPaths();
                RooGarvoria beam = BeamDrawing2.ParseGarvoria((string)a);
                if (beam == null) return;
                beam.ShowEditForm(beam.editor.BeamType, 0, false);
            }
            else if (a is List<string>)
            {
                List<string> ary = (List<string>)a;
                List<RooGarvoria> beams = new List<RooGarvoria>();
                string txt = null;
                // An empty list throws here because ary[0] is read first. A first item not
                // starting with "=" is a title: it is removed from the caller's list and used as
                // the default file name. For example, ["A：B", "=x"] gives the name "AB" and parses
                // only "=x".
                if (txt == null && !ary[0].StartsWith("="))
                {
                    txt = ary[0];
                    ary.RemoveAt(0);
                    txt = txt.Replace("：", "")
                        .Replace(":", "")
                        .Replace("；", "")
                        .Replace(";", "")
                        .Replace("，", "")
                        .Replace(",", "")
                        .Replace("。", "")
                        .Replace(".", "")
                        .Replace("、", "")
                        .Replace("/", "");
                    // Names longer than 255 characters keep only their first 254.
                    if (txt.Length > 255)
                        txt = txt.Substring(0, 254);
                }

                foreach (var i in ary)
                {
                    // Items that fail to parse are skipped, so the form may get fewer beams than
                    // items.
                    RooGarvoria beam = BeamDrawing2.ParseGarvoria(i);
                    if (beam == null) continue;
                    beams.Add(beam);
                }
                var fm = new DwgExportForm(beams, "从表格汇出填写梁编号");
                if (txt != null) fm.DefaultFileName = txt;
                fm.Show();
                fm.TopMost = true;
                fm.Focus();
                
                Snow.SnowAttribute.Command(StringResources.StringTable.GetString2(8548), null);
            }
        }



        static TextBox activeStartNumberBox;


        /// <summary>
        /// ary[0] picks the text pattern. Both listed cases replace it with the same ending
        /// pattern, and the second case also rejects texts containing any listed substring. Any
        /// other value is used as regex text unchanged, so regex metacharacters in it act as
        /// pattern syntax.
        /// </summary>
        internal static void SelectBeamTexts(Editor a)
        {
            string[] ary = Setup.GetNumberingParams();
            var zf = ary[0];
            string[] fzf = null;
            switch (zf)
            {
                case "卧室":
                    {
                        zf = $"(次|梁|主|简)$";
                        break;
                    }
                case "餐厨":
                    {
                        zf = $"(次|梁|主|简)$";
                        fzf = new string[] {
                            "2P",
                            "4P",
                            "5P",
                            "3P",
                        };
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            var FF= new Func<Entity, bool>((Entity ent) =>
             {
                 if (ent is IText)
                 {
                     var text = (IText)ent;
                     // The regex is anchored at the start and tested against the upper-cased text.
                     // The fzf entries are already upper case, so a text containing "2p" is
                     // rejected as well.
                     var reg = new Regex(@"^"+zf + StringResources.StringTable.GetString2(86108), RegexOptions.IgnoreCase);
                     var s = text.Text.ToUpper();
                     if (!reg.IsMatch(s)) return false;

                     if (fzf != null)
                     {
                         foreach (var i in fzf)
                         {
                             if (s.Contains(i)) return false;
                         }
                     }
                     return true;
                 }
                 return false;
             });
            PromptEntitySResult prom = a.SelectEntityS("选择梁文字", (ent) => FF(ent));
            // If the selection is cancelled, nothing is exported. Otherwise every selected entity
            // passed the filter, so the cast to IText holds.
            if (prom.Status != PromptStatus.OK) return;
            List<IText> list = new List<IText>();
            prom.Value.ToList().ForEach(F => list.Add((IText)F));


            BeamCommands.ExportTextTable(list, ary, a, activeStartNumberBox);
        }

        private void OnNumberBeamsClick(object a, EventArgs b)
        {
            // When GetDrawOrWarn returns null, the click does nothing. Otherwise SelectBeamTexts
            // runs with that editor.
            SnowDraw snowEditor = BeamControl.GetDrawOrWarn();
            if (snowEditor == null) return;
            snowEditor.Command(SelectBeamTexts, true);
        }
        #endregion

        #region 连带柱
        private void OnColumnAngleChanged(object a, EventArgs b)
        {
            // int.Parse throws on non-numeric text. The combo box is a DropDownList, so its text
            // comes from the listed items.
            Setup.From_LDZBH_WZJD = int.Parse(columnAngleComboBox.Text);
            Setup.Save();
        }

        private void OnColumnHeightValidated(object a, EventArgs b)
        {
            // The text goes through Grand.Exp.Eval and is stored as an int. Every handler below
            // saves the whole Setup right after one field changes.
            Setup.From_LDZBH_WZG = (int)Grand.Exp.Eval(columnHeightTextBox.Text);
            Setup.Save();
        }

        private void OnColumnPrefixValidated(object a, EventArgs b)
        {
            Setup.From_LDZBH_QZ = columnPrefixTextBox.Text;
            Setup.Save();
        }

        private void OnColumnSuffixValidated(object a, EventArgs b)
        {
            Setup.From_LDZBH_HZ = columnSuffixTextBox.Text;
            Setup.Save();
        }

        private void OnColumnStartNumberValidated(object a, EventArgs b)
        {
            Setup.FromColumnBarStartNo = (int)Grand.Exp.Eval(columnStartNumberTextBox.Text);
            Setup.Save();
        }

        private void OnColumnCountValidated(object a, EventArgs b)
        {
            Setup.From_LDZBH_DZL = (int)Grand.Exp.Eval(columnCountTextBox.Text);
            Setup.Save();
        }

        private void OnBeamPrefixChanged(object a, EventArgs b)
        {
            Setup.From_LBH_ZF = beamPrefixComboBox.Text;
            Setup.Save();
        }

        private void OnBeamOrderChanged(object a, EventArgs b)
        {
            Setup.From_LBH_SX = beamOrderComboBox.Text;
            Setup.Save();
        }

        private void OnBeamStartNumberValidated(object a, EventArgs b)
        {
            // The evaluated integer is stored back as text, not the text the user typed.
            Setup.From_LBH_QSH =
                    ((int)Grand.Exp.Eval(beamStartNumberTextBox.Text)) + "";
            Setup.Save();
        }

        private void OnBeamPositionHeightValidated(object a, EventArgs b)
        {
            Setup.From_LBH_WZG =
                (int)Grand.Exp.Eval(beamPositionHeightTextBox.Text);
            Setup.Save();
        }


        private void OnNumberColumnsClick(object a, EventArgs b)
        {
            SnowDraw snowEditor = BeamControl.GetDrawOrWarn();
            if (snowEditor == null) return;
            snowEditor.Command(NumberColumns, true);
        }
        static TextBox[] activeColumnNumberBoxes;

        /// <summary>
        /// Loops until a prompt ends without OK. In point mode (first false) each picked point gets
        /// a new mark. In entity mode an existing UtilityViewBase is renumbered and a mark is
        /// placed beside it.
        /// </summary>
        static void NumberColumns(Editor a)
        {
            string[] ary = Setup.BuildFromColumnParams(activeColumnNumberBoxes[1].Text);
            bool first = false;
            while (true)
            {
                PromptResult prom = null;
                if (first)
                    prom = a.SelectEntity("", (F) => F is UtilityViewBase);
                else
                    prom = a.GetPoint("选择矩形第一个角点或:[修改(G|g)]");
                // A keyword reply only switches mode and prompts again. A matching reply whose
                // match is lowercase "g" selects entity mode; any other match, such as "G",
                // returns to point mode. Replies that do not match leave the mode unchanged.
                if (prom.StringResult != ""&& prom.StringResult != null)//判断修改编号
                {
                    var reg = new Regex("^[Gg|(g|G)]");
                    var match = reg.Match(prom.StringResult);
                    if (match.Success)
                        first = match.Value == "g";
                    continue;
                }
                if(prom.Status != PromptStatus.OK) break;
                var pt = new Point3d();
                string zh=ary[0];
                if (first)
                {
                    var mobj = ((UtilityViewBase)((PromptEntityResult)prom).Value);
                    // The offset is built from origin.Z, rotated 90 degrees and scaled by
                    // TextHeight. The mark therefore sits one text height to the side of the head
                    // start, shifted by origin X and Y.
                    var vec = new Vector2d(mobj.origin.Z).Rotate90() * mobj.TextHeight;
                    // The new number is assembled from entries 2, 5 and 3 of the column
                    // parameters.
                    mobj.BianHao = ary[2] + ary[5] + ary[3];
                    pt = mobj.head.Start.To3d()+ new Vector3d(mobj.origin.X + vec.X, mobj.origin.Y + vec.Y, 0);
                    ary[0] = StaticDebugClass.ToDegrees(mobj.origin.Z) + "";
                }
                else
                    pt = ((PromptPointResult)prom).Value;
                InsertMarkText(pt, ary, a, activeColumnNumberBoxes);
                ary[0] = zh;
            }
            a.Created(null);
            a.ClearSeleEntityS();
        }
        

        #endregion

    }

}
