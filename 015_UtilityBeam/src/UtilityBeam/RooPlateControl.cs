/*
 * A ribbon panel control for roof-slab work. Its text boxes and editable combo boxes write their
 * values into the static RooBuJinData settings when they are validated. Most buttons and the two
 * view combo boxes look up the drawing host through GetSnowDraw and send it a single PlateCommands
 * command. Several handlers first copy a combo box index into a static mode field on
 * PlateCommands, so the command reads the choice made in the panel. When no matching host is
 * found, those handlers return without doing anything.
 */
using System;
using System.Windows.Forms;

using Grand;

using RoofPlanning.Commands;

using Snow;

namespace UtilityBeam
{
    [RibbonPanel("屋面板", "屋面板", 6)]
    public class RooPlateControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox plateGroupBox;
        private Label slabNumberLabel;
        private Label topBarLabel;
        private ComboBox topBarComboBox;
        private TextBox thicknessTextBox;
        private Label thicknessLabel;
        private ComboBox bottomBarComboBox;
        private Label bottomBarLabel;
        private TextBox slabNumberTextBox;
        private Button rebuildBeamsButton;
        private Button editGangJinButton;
        private Button exportBooksButton;
        private Button setModelButton;
        private Button beamLinesButton;
        private ComboBox sideModeComboBox;
        private Button trimButton;
        private ComboBox trimModeComboBox;
        private GroupBox coverGroupBox;
        private Label coverLabel;
        private Button selectionButton;
        private GroupBox lineGroupBox;
        private Button areaReportButton;
        private Button coverBarButton;
        private TextBox coverTextBox;
        private TextBox beamWidthTextBox;
        private Label beamWidthLabel;
        private Button areaTotalButton;
        private GroupBox toolsGroupBox;
        private GroupBox viewGroupBox;
        private ComboBox visibilityComboBox;
        private ComboBox viewSideComboBox;
        private Button groupNumberButton;
        private Button rebuildGangJinButton;
        private Button plateDrawingButton;
        private Button setupButton;

        public RooPlateControl()
        {
            // This must run first, because every later line dereferences controls that
            // InitializeComponent creates; otherwise they throw NullReferenceException.
            InitializeComponent();

            // Hands the slab-number box to PlateCommands through a member accessed by type name,
            // so each newly constructed panel replaces the previous one.
            PlateCommands.TagBox = slabNumberTextBox;

            topBarComboBox.Tag = HorizontalAlignment.Center;
            bottomBarComboBox.Tag = HorizontalAlignment.Center;
            sideModeComboBox.Tag = HorizontalAlignment.Center;
            trimModeComboBox.Tag = HorizontalAlignment.Center;
            viewSideComboBox.Tag = HorizontalAlignment.Center;
            visibilityComboBox.Tag = HorizontalAlignment.Center;

            // Only item 0 is replaced with the stored bar specification; item 1, the custom entry,
            // stays and is what the SelectedIndexChanged handlers react to.
            topBarComboBox.Items[0] = RooBuJinData.BanMianJin;
            bottomBarComboBox.Items[0] = RooBuJinData.SlabBottomCover;

            // Initial indices are set before the SelectedIndexChanged handlers are attached below,
            // so start-up does not send view or visibility commands to the host.
            sideModeComboBox.SelectedIndex = 0;
            trimModeComboBox.SelectedIndex = 0;
            visibilityComboBox.SelectedIndex = 0;
            viewSideComboBox.SelectedIndex = 0;

            viewSideComboBox.SelectedIndexChanged += ViewSideComboBox_SelectedIndexChanged;
            visibilityComboBox.SelectedIndexChanged += VisibilityComboBox_SelectedIndexChanged;

            sideModeComboBox.SelectedIndexChanged += SideModeComboBox_SelectedIndexChanged;

            topBarComboBox.SelectedIndexChanged += TopBarComboBox_SelectedIndexChanged;
            topBarComboBox.Validated += TopBarComboBox_Validated;

            bottomBarComboBox.SelectedIndexChanged += BottomBarComboBox_SelectedIndexChanged;
            bottomBarComboBox.Validated += BottomBarComboBox_Validated;

            // Replaces the designer defaults ("XXBAN", "0", empty) with the current stored
            // settings.
            slabNumberTextBox.Text = RooBuJinData.BanBianHao;
            thicknessTextBox.Text = RooBuJinData.SlabThickness.ToString();
            coverTextBox.Text = RooBuJinData.CoverThickness;
            beamWidthTextBox.Text = RooBuJinData.GarvoriaWidth.ToString();

            slabNumberTextBox.Validated += TextBox_Validated;
            thicknessTextBox.Validated += TextBox_Validated;
            coverTextBox.Validated += TextBox_Validated;
            beamWidthTextBox.Validated += TextBox_Validated;
        }

        /// <summary>
        /// One handler serves all four boxes and dispatches on Control.Name. This works only
        /// because the designer sets each Name equal to its field name, so renaming a field without
        /// its Name silently drops that case.
        /// </summary>
        private void TextBox_Validated(object sender, EventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // Trim is used only for the empty test. Whitespace-only input counts as empty, but
                // non-empty text is stored untrimmed.
                var isEmpty = string.IsNullOrEmpty(textBox.Text.Trim());
                switch (textBox.Name)
                {
                    case nameof(slabNumberTextBox):
                        if (isEmpty) textBox.Text = "XXBAN";
                        // Writes the value and reads it back, so the box shows the value as
                        // RooBuJinData holds it.
                        RooBuJinData.BanBianHao = textBox.Text;
                        textBox.Text = RooBuJinData.BanBianHao;
                        break;
                    case nameof(thicknessTextBox):
                        var thickness = 0;
                        // A failed parse leaves the setting unchanged and the next line restores
                        // its text. For example, "12a" reverts to the previous thickness and "150"
                        // stores 150. int.TryParse also accepts negatives such as "-5".
                        var thicknessParsed = int.TryParse(textBox.Text, out thickness);
                        if (thicknessParsed) RooBuJinData.SlabThickness = thickness;
                        textBox.Text = RooBuJinData.SlabThickness + "";
                        break;
                    case nameof(coverTextBox):
                        // An empty cover box reverts to the stored value. Any other text is stored
                        // as is, without parsing.
                        if (isEmpty) textBox.Text = RooBuJinData.CoverThickness;
                        RooBuJinData.CoverThickness = textBox.Text;
                        break;
                    case nameof(beamWidthTextBox):
                        var width = 0;
                        var widthParsed = int.TryParse(textBox.Text, out width);
                        if (widthParsed) RooBuJinData.GarvoriaWidth = width;
                        textBox.Text = RooBuJinData.GarvoriaWidth + "";
                        break;
                }
            }
        }

        private void ViewSideComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no host, the selection is not copied into ViewSideMode at all, so the mode and
            // the combo box can disagree.
            var draw = GetSnowDraw();
            if (draw is null) return;

            // The index is offset by one: Top (0) gives 1 and Bottom (1) gives 2. Visibility below
            // uses the same mapping.
            PlateCommands.ViewSideMode = (BanCalcEnum)(byte)(viewSideComboBox.SelectedIndex + 1);
            draw.Command(PlateCommands.SetViewBottomFlag, true);
        }

        private void VisibilityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            PlateCommands.VisibilityMode = (BanCalcEnum)(byte)(visibilityComboBox.SelectedIndex + 1);
            draw.Command(PlateCommands.SetEntityVisibility, true);
        }

        private void SideModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the view combos, there is no offset: index 0 to 2 maps to 0 to 2. This runs
            // even without a host.
            PlateCommands.SideMode = (BanCalcEnum)(byte)sideModeComboBox.SelectedIndex;
        }

        private void TopBarComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the second item does not keep it. The text and item 0 are reset to the
            // stored specification and index 0 is reselected. That reselection re-enters this
            // handler with index 0, which is ignored, and the command is then sent.
            if (topBarComboBox.SelectedIndex == 1)
            {
                topBarComboBox.Text = RooBuJinData.BanMianJin;
                topBarComboBox.Items[0] = RooBuJinData.BanMianJin;
                topBarComboBox.SelectedIndex = 0;
                var draw = GetSnowDraw();
                if (draw is null) return;
                draw.Command(PlateCommands.RunPlateAction, true);
            }
        }

        private void TopBarComboBox_Validated(object sender, EventArgs e)
        {
            // Text containing the custom item's label is never stored. Any other typed text,
            // including empty text, becomes the new specification.
            if (topBarComboBox.Text.Contains("自定义"))
                return;
            RooBuJinData.BanMianJin = topBarComboBox.Text;
        }

        /// <summary>
        /// Mirrors the top-bar handler, using SlabBottomCover and RunPlateAltAction.
        /// </summary>
        private void BottomBarComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bottomBarComboBox.SelectedIndex == 1)
            {
                bottomBarComboBox.Text = RooBuJinData.SlabBottomCover;
                bottomBarComboBox.Items[0] = RooBuJinData.SlabBottomCover;
                bottomBarComboBox.SelectedIndex = 0;
                var draw = GetSnowDraw();
                if (draw is null) return;
                draw.Command(PlateCommands.RunPlateAltAction, true);
            }
        }

        /// <summary>
        /// Mirrors TopBarComboBox_Validated for the bottom-bar setting.
        /// </summary>
        private void BottomBarComboBox_Validated(object sender, EventArgs e)
        {
            if (bottomBarComboBox.Text.Contains("自定义"))
                return;
            RooBuJinData.SlabBottomCover = bottomBarComboBox.Text;
        }

        private void AreaReportButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.CreatePlateAreaReport, true);
        }

        private void TrimButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            // CalcMode is read from the trim combo at click time (index 0 to 2, no offset), not
            // when the selection changes.
            PlateCommands.CalcMode = (BanCalcEnum)(byte)trimModeComboBox.SelectedIndex;

            draw.Command(PlateCommands.GenerateRebar, true);
        }

        private void SelectionButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.InvokeOnSelection, true);
        }

        private void RebuildBeamsButton_Click(object sender, EventArgs e)
        {
            // The host is looked up again on every click and never cached, so a host that appears
            // or changes after construction is still found.
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.RebuildRoofBeams, true);
        }

        private void RebuildGangJinButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.RebuildGangJins, true);
        }

        private void GroupNumberButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.GroupAndNumberEntities, true);
        }

        private void EditGangJinButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.EditGangJinByName, true);
        }

        private void ExportBooksButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.ExportBooks, true);
        }

        private void SetModelButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.SetEntityModel, true);
        }

        private void BeamLinesButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            // Reasserts SideMode from the combo box right before the command, so the command uses
            // the visible selection whatever last assigned the field.
            PlateCommands.SideMode = (BanCalcEnum)(byte)sideModeComboBox.SelectedIndex;
            draw.Command(PlateCommands.SetBeamDrawLines, true);
        }

        private void CoverBarButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.CreateCoverBarFromPoints, true);
        }

        private void AreaTotalButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.CreateAreaTotalText, true);
        }

        private void PlateDrawingButton_Click(object sender, EventArgs e)
        {
            var draw = GetSnowDraw();
            if (draw is null) return;

            draw.Command(PlateCommands.CreatePlateAreasFromRoofs, true);
        }

        /// <summary>
        /// Returns null unless the host returns an object named "SnowDraw" (any case: the drawing window's is "snowDraw"). Every command handler
        /// then does nothing. A non-null object of another type fails the cast and throws.
        /// </summary>
        private static SnowDraw GetSnowDraw()
        {
            var draw = (SnowDraw)SnowAttribute.Command("DrawCateTabControlHost", null);
            if (draw is null) return null;
            if (!string.Equals(draw.Name, "SnowDraw", StringComparison.OrdinalIgnoreCase)) return null;
            return draw;
        }

        /// <summary>
        /// Opens a modal dialog and blocks until it closes. Unlike the command buttons, it works
        /// without a drawing host.
        /// </summary>
        private void SetupButton_Click(object sender, EventArgs e)
        {
            var form = new SetupPlateForm();
            form.ShowDialog();
        }

        /// <summary>
        /// The standard designer dispose pattern: components are released only on an explicit
        /// Dispose, never from the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Two details matter to the handlers above: the Name values must match
        /// the field names for TextBox_Validated, and the item order fixes the index math (three
        /// trim modes, three side modes, two view sides, two visibility modes). The top and bottom
        /// bar combos keep the default DropDown style so a bar specification can be typed in. The
        /// others use DropDownList.
        /// </summary>
        private void InitializeComponent()
        {
            slabNumberTextBox = new TextBox();
            thicknessTextBox = new TextBox();
            thicknessLabel = new Label();
            slabNumberLabel = new Label();
            trimButton = new Button();
            trimModeComboBox = new ComboBox();
            beamLinesButton = new Button();
            sideModeComboBox = new ComboBox();
            plateGroupBox = new GroupBox();
            setupButton = new Button();
            plateDrawingButton = new Button();
            viewGroupBox = new GroupBox();
            visibilityComboBox = new ComboBox();
            viewSideComboBox = new ComboBox();
            exportBooksButton = new Button();
            areaReportButton = new Button();
            selectionButton = new Button();
            lineGroupBox = new GroupBox();
            bottomBarComboBox = new ComboBox();
            bottomBarLabel = new Label();
            topBarComboBox = new ComboBox();
            topBarLabel = new Label();
            toolsGroupBox = new GroupBox();
            groupNumberButton = new Button();
            rebuildGangJinButton = new Button();
            setModelButton = new Button();
            areaTotalButton = new Button();
            rebuildBeamsButton = new Button();
            editGangJinButton = new Button();
            coverGroupBox = new GroupBox();
            beamWidthTextBox = new TextBox();
            beamWidthLabel = new Label();
            coverTextBox = new TextBox();
            coverBarButton = new Button();
            coverLabel = new Label();
            plateGroupBox.SuspendLayout();
            viewGroupBox.SuspendLayout();
            lineGroupBox.SuspendLayout();
            toolsGroupBox.SuspendLayout();
            coverGroupBox.SuspendLayout();
            SuspendLayout();
            //
            // slabNumberTextBox
            //
            slabNumberTextBox.Location = new System.Drawing.Point(195, 21);
            slabNumberTextBox.Name = "slabNumberTextBox";
            slabNumberTextBox.Size = new System.Drawing.Size(48, 21);
            slabNumberTextBox.TabIndex = 3;
            slabNumberTextBox.Text = "XXBAN";
            slabNumberTextBox.TextAlign = HorizontalAlignment.Center;
            //
            // thicknessTextBox
            //
            thicknessTextBox.Location = new System.Drawing.Point(195, 50);
            thicknessTextBox.Name = "thicknessTextBox";
            thicknessTextBox.Size = new System.Drawing.Size(48, 21);
            thicknessTextBox.TabIndex = 4;
            thicknessTextBox.Text = "0";
            thicknessTextBox.TextAlign = HorizontalAlignment.Center;
            //
            // thicknessLabel
            //
            thicknessLabel.AutoSize = true;
            thicknessLabel.Location = new System.Drawing.Point(165, 56);
            thicknessLabel.Name = "thicknessLabel";
            thicknessLabel.Size = new System.Drawing.Size(29, 12);
            thicknessLabel.TabIndex = 16;
            thicknessLabel.Text = "Thk";
            //
            // slabNumberLabel
            //
            slabNumberLabel.AutoSize = true;
            slabNumberLabel.Location = new System.Drawing.Point(166, 25);
            slabNumberLabel.Name = "slabNumberLabel";
            slabNumberLabel.Size = new System.Drawing.Size(29, 12);
            slabNumberLabel.TabIndex = 6;
            slabNumberLabel.Text = "No.";
            //
            // trimButton
            //
            trimButton.Location = new System.Drawing.Point(69, 35);
            trimButton.Name = "trimButton";
            trimButton.Size = new System.Drawing.Size(61, 23);
            trimButton.TabIndex = 15;
            trimButton.Text = "Trim";
            trimButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            trimButton.UseVisualStyleBackColor = true;
            trimButton.Click += TrimButton_Click;
            //
            // trimModeComboBox
            //
            trimModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            trimModeComboBox.FormattingEnabled = true;
            trimModeComboBox.Items.AddRange(new object[] { "Mode 1", "Mode 2", "Mode 3" });
            trimModeComboBox.Location = new System.Drawing.Point(5, 37);
            trimModeComboBox.Name = "trimModeComboBox";
            trimModeComboBox.Size = new System.Drawing.Size(59, 20);
            trimModeComboBox.TabIndex = 13;
            trimModeComboBox.Tag = "";
            //
            // beamLinesButton
            //
            beamLinesButton.Location = new System.Drawing.Point(69, 9);
            beamLinesButton.Name = "beamLinesButton";
            beamLinesButton.Size = new System.Drawing.Size(61, 23);
            beamLinesButton.TabIndex = 14;
            beamLinesButton.Text = "Lines";
            beamLinesButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            beamLinesButton.UseVisualStyleBackColor = true;
            beamLinesButton.Click += BeamLinesButton_Click;
            //
            // sideModeComboBox
            //
            sideModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            sideModeComboBox.FormattingEnabled = true;
            sideModeComboBox.Items.AddRange(new object[] { "Option 1", "Option 2", "Option 3" });
            sideModeComboBox.Location = new System.Drawing.Point(5, 11);
            sideModeComboBox.Name = "sideModeComboBox";
            sideModeComboBox.Size = new System.Drawing.Size(59, 20);
            sideModeComboBox.TabIndex = 12;
            sideModeComboBox.Tag = "";
            //
            // plateGroupBox
            //
            plateGroupBox.Controls.Add(setupButton);
            plateGroupBox.Controls.Add(slabNumberTextBox);
            plateGroupBox.Controls.Add(thicknessTextBox);
            plateGroupBox.Controls.Add(plateDrawingButton);
            plateGroupBox.Controls.Add(viewGroupBox);
            plateGroupBox.Controls.Add(exportBooksButton);
            plateGroupBox.Controls.Add(areaReportButton);
            plateGroupBox.Controls.Add(selectionButton);
            plateGroupBox.Controls.Add(lineGroupBox);
            plateGroupBox.Controls.Add(bottomBarComboBox);
            plateGroupBox.Controls.Add(bottomBarLabel);
            plateGroupBox.Controls.Add(topBarComboBox);
            plateGroupBox.Controls.Add(topBarLabel);
            plateGroupBox.Controls.Add(slabNumberLabel);
            plateGroupBox.Controls.Add(thicknessLabel);
            plateGroupBox.Location = new System.Drawing.Point(0, 23);
            plateGroupBox.Name = "plateGroupBox";
            plateGroupBox.Size = new System.Drawing.Size(736, 113);
            plateGroupBox.TabIndex = 3;
            plateGroupBox.TabStop = false;
            plateGroupBox.Text = "Roof slab";
            //
            // setupButton
            //
            setupButton.Image = Properties.Resources.PlateSetup;
            setupButton.Location = new System.Drawing.Point(489, 28);
            setupButton.Name = "setupButton";
            setupButton.Size = new System.Drawing.Size(45, 52);
            setupButton.TabIndex = 27;
            setupButton.Text = "Setup";
            setupButton.UseVisualStyleBackColor = true;
            setupButton.Click += SetupButton_Click;
            //
            // plateDrawingButton
            //
            plateDrawingButton.Image = Properties.Resources.PlateDrawing;
            plateDrawingButton.Location = new System.Drawing.Point(587, 28);
            plateDrawingButton.Name = "plateDrawingButton";
            plateDrawingButton.Size = new System.Drawing.Size(45, 52);
            plateDrawingButton.TabIndex = 26;
            plateDrawingButton.Text = "Draw";
            plateDrawingButton.UseVisualStyleBackColor = true;
            plateDrawingButton.Click += PlateDrawingButton_Click;
            //
            // viewGroupBox
            //
            viewGroupBox.Controls.Add(visibilityComboBox);
            viewGroupBox.Controls.Add(viewSideComboBox);
            viewGroupBox.Location = new System.Drawing.Point(249, 14);
            viewGroupBox.Name = "viewGroupBox";
            viewGroupBox.Size = new System.Drawing.Size(93, 77);
            viewGroupBox.TabIndex = 25;
            viewGroupBox.TabStop = false;
            //
            // visibilityComboBox
            //
            visibilityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            visibilityComboBox.FormattingEnabled = true;
            visibilityComboBox.Items.AddRange(new object[] { "Show", "Hide" });
            visibilityComboBox.Location = new System.Drawing.Point(5, 37);
            visibilityComboBox.Name = "visibilityComboBox";
            visibilityComboBox.Size = new System.Drawing.Size(82, 20);
            visibilityComboBox.TabIndex = 13;
            visibilityComboBox.Tag = "";
            //
            // viewSideComboBox
            //
            viewSideComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            viewSideComboBox.FormattingEnabled = true;
            viewSideComboBox.Items.AddRange(new object[] { "Top", "Bottom" });
            viewSideComboBox.Location = new System.Drawing.Point(5, 11);
            viewSideComboBox.Name = "viewSideComboBox";
            viewSideComboBox.Size = new System.Drawing.Size(82, 20);
            viewSideComboBox.TabIndex = 12;
            viewSideComboBox.Tag = "";
            //
            // exportBooksButton
            //
            exportBooksButton.Image = Properties.Resources.ExportBooks;
            exportBooksButton.Location = new System.Drawing.Point(681, 28);
            exportBooksButton.Name = "exportBooksButton";
            exportBooksButton.Size = new System.Drawing.Size(45, 52);
            exportBooksButton.TabIndex = 17;
            exportBooksButton.Text = "Export";
            exportBooksButton.UseVisualStyleBackColor = true;
            exportBooksButton.Click += ExportBooksButton_Click;
            //
            // areaReportButton
            //
            areaReportButton.Image = Properties.Resources.PlateArea;
            areaReportButton.Location = new System.Drawing.Point(540, 28);
            areaReportButton.Name = "areaReportButton";
            areaReportButton.Size = new System.Drawing.Size(45, 52);
            areaReportButton.TabIndex = 24;
            areaReportButton.Text = "Area";
            areaReportButton.UseVisualStyleBackColor = true;
            areaReportButton.Click += AreaReportButton_Click;
            //
            // selectionButton
            //
            selectionButton.Image = Properties.Resources.PlateSelection;
            selectionButton.Location = new System.Drawing.Point(634, 28);
            selectionButton.Name = "selectionButton";
            selectionButton.Size = new System.Drawing.Size(45, 52);
            selectionButton.TabIndex = 5;
            selectionButton.Text = "Select";
            selectionButton.UseVisualStyleBackColor = true;
            selectionButton.Click += SelectionButton_Click;
            //
            // lineGroupBox
            //
            lineGroupBox.Controls.Add(beamLinesButton);
            lineGroupBox.Controls.Add(trimButton);
            lineGroupBox.Controls.Add(trimModeComboBox);
            lineGroupBox.Controls.Add(sideModeComboBox);
            lineGroupBox.Location = new System.Drawing.Point(348, 20);
            lineGroupBox.Name = "lineGroupBox";
            lineGroupBox.Size = new System.Drawing.Size(140, 72);
            lineGroupBox.TabIndex = 23;
            lineGroupBox.TabStop = false;
            //
            // bottomBarComboBox
            //
            bottomBarComboBox.FormattingEnabled = true;
            bottomBarComboBox.Items.AddRange(new object[] { "Bottom bars", "自定义" });
            bottomBarComboBox.Location = new System.Drawing.Point(37, 49);
            bottomBarComboBox.Name = "bottomBarComboBox";
            bottomBarComboBox.Size = new System.Drawing.Size(123, 20);
            bottomBarComboBox.TabIndex = 2;
            bottomBarComboBox.Text = "Bottom bars";
            //
            // bottomBarLabel
            //
            bottomBarLabel.AutoSize = true;
            bottomBarLabel.Location = new System.Drawing.Point(6, 52);
            bottomBarLabel.Name = "bottomBarLabel";
            bottomBarLabel.Size = new System.Drawing.Size(29, 12);
            bottomBarLabel.TabIndex = 18;
            bottomBarLabel.Text = "Bot";
            //
            // topBarComboBox
            //
            topBarComboBox.FormattingEnabled = true;
            topBarComboBox.Items.AddRange(new object[] { "Top bars", "自定义" });
            topBarComboBox.Location = new System.Drawing.Point(37, 22);
            topBarComboBox.Name = "topBarComboBox";
            topBarComboBox.Size = new System.Drawing.Size(123, 20);
            topBarComboBox.TabIndex = 1;
            topBarComboBox.Tag = "";
            topBarComboBox.Text = "Top bars";
            //
            // topBarLabel
            //
            topBarLabel.AutoSize = true;
            topBarLabel.Location = new System.Drawing.Point(6, 25);
            topBarLabel.Name = "topBarLabel";
            topBarLabel.Size = new System.Drawing.Size(29, 12);
            topBarLabel.TabIndex = 4;
            topBarLabel.Text = "Top";
            //
            // toolsGroupBox
            //
            toolsGroupBox.Controls.Add(groupNumberButton);
            toolsGroupBox.Controls.Add(rebuildGangJinButton);
            toolsGroupBox.Controls.Add(setModelButton);
            toolsGroupBox.Controls.Add(areaTotalButton);
            toolsGroupBox.Controls.Add(rebuildBeamsButton);
            toolsGroupBox.Controls.Add(editGangJinButton);
            toolsGroupBox.Location = new System.Drawing.Point(741, 23);
            toolsGroupBox.Name = "toolsGroupBox";
            toolsGroupBox.Size = new System.Drawing.Size(247, 113);
            toolsGroupBox.TabIndex = 23;
            toolsGroupBox.TabStop = false;
            toolsGroupBox.Text = "Tools";
            //
            // groupNumberButton
            //
            groupNumberButton.Location = new System.Drawing.Point(156, 17);
            groupNumberButton.Name = "groupNumberButton";
            groupNumberButton.Size = new System.Drawing.Size(73, 23);
            groupNumberButton.TabIndex = 23;
            groupNumberButton.Text = "Number";
            groupNumberButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            groupNumberButton.UseVisualStyleBackColor = true;
            groupNumberButton.Click += GroupNumberButton_Click;
            //
            // rebuildGangJinButton
            //
            rebuildGangJinButton.Location = new System.Drawing.Point(6, 46);
            rebuildGangJinButton.Name = "rebuildGangJinButton";
            rebuildGangJinButton.Size = new System.Drawing.Size(73, 23);
            rebuildGangJinButton.TabIndex = 23;
            rebuildGangJinButton.Text = "Rebuild bars";
            rebuildGangJinButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            rebuildGangJinButton.UseVisualStyleBackColor = true;
            rebuildGangJinButton.Click += RebuildGangJinButton_Click;
            //
            // setModelButton
            //
            setModelButton.Location = new System.Drawing.Point(81, 48);
            setModelButton.Name = "setModelButton";
            setModelButton.Size = new System.Drawing.Size(73, 23);
            setModelButton.TabIndex = 19;
            setModelButton.Text = "Model";
            setModelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            setModelButton.UseVisualStyleBackColor = true;
            setModelButton.Click += SetModelButton_Click;
            //
            // areaTotalButton
            //
            areaTotalButton.Location = new System.Drawing.Point(156, 48);
            areaTotalButton.Name = "areaTotalButton";
            areaTotalButton.Size = new System.Drawing.Size(73, 23);
            areaTotalButton.TabIndex = 22;
            areaTotalButton.Text = "Area total";
            areaTotalButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            areaTotalButton.UseVisualStyleBackColor = true;
            areaTotalButton.Click += AreaTotalButton_Click;
            //
            // rebuildBeamsButton
            //
            rebuildBeamsButton.Location = new System.Drawing.Point(81, 17);
            rebuildBeamsButton.Name = "rebuildBeamsButton";
            rebuildBeamsButton.Size = new System.Drawing.Size(73, 23);
            rebuildBeamsButton.TabIndex = 20;
            rebuildBeamsButton.Text = "Rebuild beams";
            rebuildBeamsButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            rebuildBeamsButton.UseVisualStyleBackColor = true;
            rebuildBeamsButton.Click += RebuildBeamsButton_Click;
            //
            // editGangJinButton
            //
            editGangJinButton.Location = new System.Drawing.Point(6, 17);
            editGangJinButton.Name = "editGangJinButton";
            editGangJinButton.Size = new System.Drawing.Size(73, 23);
            editGangJinButton.TabIndex = 21;
            editGangJinButton.Text = "Edit bars";
            editGangJinButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            editGangJinButton.UseVisualStyleBackColor = true;
            editGangJinButton.Click += EditGangJinButton_Click;
            //
            // coverGroupBox
            //
            coverGroupBox.Controls.Add(beamWidthTextBox);
            coverGroupBox.Controls.Add(beamWidthLabel);
            coverGroupBox.Controls.Add(coverTextBox);
            coverGroupBox.Controls.Add(coverBarButton);
            coverGroupBox.Controls.Add(coverLabel);
            coverGroupBox.Location = new System.Drawing.Point(993, 23);
            coverGroupBox.Name = "coverGroupBox";
            coverGroupBox.Size = new System.Drawing.Size(153, 113);
            coverGroupBox.TabIndex = 4;
            coverGroupBox.TabStop = false;
            coverGroupBox.Text = "Cover";
            //
            // beamWidthTextBox
            //
            beamWidthTextBox.Location = new System.Drawing.Point(42, 23);
            beamWidthTextBox.Name = "beamWidthTextBox";
            beamWidthTextBox.Size = new System.Drawing.Size(51, 21);
            beamWidthTextBox.TabIndex = 30;
            beamWidthTextBox.Text = "0";
            beamWidthTextBox.TextAlign = HorizontalAlignment.Center;
            //
            // beamWidthLabel
            //
            beamWidthLabel.AutoSize = true;
            beamWidthLabel.Location = new System.Drawing.Point(7, 28);
            beamWidthLabel.Name = "beamWidthLabel";
            beamWidthLabel.Size = new System.Drawing.Size(35, 12);
            beamWidthLabel.TabIndex = 29;
            beamWidthLabel.Text = "Beam";
            //
            // coverTextBox
            //
            coverTextBox.Location = new System.Drawing.Point(42, 47);
            coverTextBox.Name = "coverTextBox";
            coverTextBox.Size = new System.Drawing.Size(51, 21);
            coverTextBox.TabIndex = 28;
            coverTextBox.Text = "";
            coverTextBox.TextAlign = HorizontalAlignment.Center;
            //
            // coverBarButton
            //
            coverBarButton.Image = Properties.Resources.盖筋;
            coverBarButton.Location = new System.Drawing.Point(99, 19);
            coverBarButton.Name = "coverBarButton";
            coverBarButton.Size = new System.Drawing.Size(45, 52);
            coverBarButton.TabIndex = 25;
            coverBarButton.Text = "Cover bar";
            coverBarButton.UseVisualStyleBackColor = true;
            coverBarButton.Click += CoverBarButton_Click;
            //
            // coverLabel
            //
            coverLabel.AutoSize = true;
            coverLabel.Location = new System.Drawing.Point(7, 52);
            coverLabel.Name = "coverLabel";
            coverLabel.Size = new System.Drawing.Size(35, 12);
            coverLabel.TabIndex = 22;
            coverLabel.Text = "Cover";
            //
            // RooPlateControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(coverGroupBox);
            Controls.Add(plateGroupBox);
            Controls.Add(toolsGroupBox);
            Name = "RooPlateControl";
            Size = new System.Drawing.Size(1564, 154);
            plateGroupBox.ResumeLayout(false);
            plateGroupBox.PerformLayout();
            viewGroupBox.ResumeLayout(false);
            lineGroupBox.ResumeLayout(false);
            toolsGroupBox.ResumeLayout(false);
            coverGroupBox.ResumeLayout(false);
            coverGroupBox.PerformLayout();
            ResumeLayout(false);
        }
    }
}
