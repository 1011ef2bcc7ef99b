/*
 * Edits settings through one SettingFloor shown in a property grid. Values are written back only
 * when OK is pressed, and cancel closes without touching the floor or the building. Which target
 * OK writes to depends on the constructor used, since exactly one of mFloor and mBuilding is set.
 */
using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Settings of one floor (the floor list's 属性) or of the whole building (项目→设置), shown
    /// as a SettingFloor in a property grid. A floor takes the values through SettingFloor.SetValue
    /// on OK. For the building, the grid starts from a blank floor of that building (so every value
    /// is the building's own) and OK writes the values into the building's defaults.
    /// </summary>
    internal class SettingFormA : Form
    {
        /// <summary>
        /// Exactly one of these two fields is non-null, and button1_Click tests mFloor to choose
        /// the write-back path.
        /// </summary>
        private readonly PillarFloor mFloor;
        private readonly FloorGridView mBuilding;
        private readonly SettingFloor mSetting;
        private PropertyGrid propertyGrid1;
        private Button button1;
        private Button button2;

        internal SettingFormA(PillarFloor floor)
        {
            InitializeComponent();
            mFloor = floor;
            mSetting = new SettingFloor(floor);
            Text = floor.Name;
            propertyGrid1.SelectedObject = mSetting;
        }

        internal SettingFormA(FloorGridView building)
        {
            InitializeComponent();
            mBuilding = building;
            mSetting = new SettingFloor(new PillarFloor { Building = building });
            Text = building.Name;
            propertyGrid1.SelectedObject = mSetting;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (mFloor != null)
            {
                mSetting.SetValue(mFloor);
            }
            else
            {
                // Building defaults are copied field by field, so a SettingFloor property left out
                // of this list can be edited in the grid but is never saved for the building.
                // Maogu supplies both Quake and Concrete.
                mBuilding.mQuake = mSetting.Maogu.Quake;
                mBuilding.mConcrete = mSetting.Maogu.Concrete;
                mBuilding.mZhiMaoChangDu = mSetting.Lae;
                mBuilding.mJiZhiMao = mSetting.Lae2;
                mBuilding.mTopGou = mSetting.TopWg;
                mBuilding.mBotGou = mSetting.BotWg;
                mBuilding.mThick = mSetting.InLenght;
                mBuilding.mBeamHeight = mSetting.BeamHeight;
                mBuilding.mTopJiaMi = mSetting.TopJm;
                mBuilding.mBotJiaMi = mSetting.BotJm;
                mBuilding.mGuJinBaoHu = mSetting.Bfgu;
                mBuilding.mLaGouBaoHu = mSetting.Bfla;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            propertyGrid1 = new PropertyGrid();
            button1 = new Button();
            button2 = new Button();
            SuspendLayout();
            propertyGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            propertyGrid1.Location = new System.Drawing.Point(0, 0);
            propertyGrid1.Size = new System.Drawing.Size(384, 420);
            propertyGrid1.ToolbarVisible = false;
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1.Location = new System.Drawing.Point(216, 428);
            button1.Size = new System.Drawing.Size(76, 28);
            button1.Text = "确定";
            button1.Click += button1_Click;
            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button2.DialogResult = DialogResult.Cancel;
            button2.Location = new System.Drawing.Point(300, 428);
            button2.Size = new System.Drawing.Size(76, 28);
            button2.Text = "取消";
            AcceptButton = button1;
            CancelButton = button2;
            ClientSize = new System.Drawing.Size(384, 464);
            Controls.Add(propertyGrid1);
            Controls.Add(button1);
            Controls.Add(button2);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
