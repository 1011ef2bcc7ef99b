/*
 * Shows a building's floors in a four-column grid, one FloorRow per PillarFloor, with the top
 * floor in row 0 and the bottom floor in the last row, and holds the building-wide reinforcement
 * settings that WriteDire writes and OpenFile reads back. Elevations are built from the bottom row
 * upward, starting at the base level mLevel and adding each lower floor's height, and edits to a
 * height or to the bottom level are pushed to the rows above through FloorRow.ChangeTop. Adding or
 * inserting rows calls SetUpDown so that each PillarFloor is linked to its neighbours. GetJieTou
 * finds splice data for a bar at a height in three steps: GetFloorFromY picks the floor, Find
 * matches a label against SignalSteels, and the result is looked up in that floor's LinkDatas,
 * with default long and short lengths as the fallback. SaveFile writes each floor to its own file,
 * and OpenFile expects those files in a folder named after the XML file.
 */
using Grand;
using PillarOper;
using static PillarOper.ShapeWare;
using Snow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Row indexes run top-down while floor lists such as mFloors run bottom-up, so check which
    /// order a method uses before indexing.
    /// </summary>
    internal class FloorGridView : DataGridView
    {
        /// <summary>
        /// Raised by OnRowHeaderMouseDoubleClick with the floor of the double-clicked row.
        /// </summary>
        public event DoubleClickFloorEventHandler DoubleClickFloor;

        /// <summary>
        /// Raised by OnMouseClick when the left button is clicked on a row, with that row's floor
        /// and row index.
        /// </summary>
        public event RightClickFloorEventHandler RightClickFloor;

        /// <summary>
        /// Invoked by the Internal setter with the new interval value.
        /// </summary>
        public event ChangeTimerEventHandler ChangeTimer;

        /// <summary>
        /// Supplied by the host to report the current floor; when it is null, OnCellPainting draws
        /// no lock or open icon and the double-click handler has no previous row to compare
        /// against.
        /// </summary>
        public Func<PillarFloor> GetCurFloor;

        internal Matrax3d? DisplayMat = null;//通过设置显示块体矩阵变换实现柱子离心效果

        /// <summary>
        /// Label and position pairs that Find searches to choose a key into a floor's LinkDatas.
        /// WriteDire writes them only when the list is non-empty, and OpenFile clears the list
        /// before reading.
        /// </summary>
        internal List<JB_ZJ_X> SignalSteels = new List<JB_ZJ_X>();

        internal Color mColor = Color.White;

        /// <summary>
        /// Written as "Thick". When the key is missing, OpenFile reads 500 rather than this initial
        /// 700, and files older than version 211025 store it as a formula.
        /// </summary>
        internal int mThick       = 700;

        /// <summary>
        /// Hook formula for the lower end, evaluated by GetGouLen with ZJ, LAE and LAG bound.
        /// AddFloor also sets it on the first floor of a new building.
        /// </summary>
        internal string mBotGou   = "10*LAE";

        /// <summary>
        /// Hook formula for the upper end, evaluated by GetGouLen when fUp is true.
        /// </summary>
        internal string mTopGou   = "500-10";

        /// <summary>
        /// Becomes mHighLength of the splices built by GetUndefineJieTou and of the fallback splice
        /// in GetJieTou.
        /// </summary>
        internal int mChangZhuang = 1500;

        /// <summary>
        /// Becomes mLowLength of the same splices that mChangZhuang feeds.
        /// </summary>
        internal int mDuanZhuang  = 750;

        /// <summary>
        /// Passed as the length string to the FloorJieTou created by GetUndefineJieTou.
        /// </summary>
        internal string mDaJieLength = "0.5*LAE";

        /// <summary>
        /// Read through DuiHanLength, which GetJieTouData uses as the splice length when it has no
        /// floor.
        /// </summary>
        internal string mDuiHanLength = "LAE+20";

        internal string mTaoTongLength = "900";

        internal int mChangDuRound = 10;

        /// <summary>
        /// Comma-separated splice rules parsed by GetUndefineJieTou. Any '&lt;' is stored as '#' in
        /// the file and turned back on load.
        /// </summary>
        internal string mJieTouString = "C-18-3,C-20-3,L-16-2,L-18-2,L-20-2,L-22-3,L-25-3";

        internal string mTopJiaMi = "5";

        internal string mBotJiaMi = "5";

        internal int mBeamHeight = 500;//梯柱高度

        internal int mTextHeight = 100;//梯柱文本高度

        internal int mZhuDingBaoHu = 50;//柱顶保护层

        /// <summary>
        /// OpenFile reads false when the key is missing, so this true default holds only until a
        /// file is loaded.
        /// </summary>
        internal bool fQiShiChang = true;//起始长

        internal bool fDaJieJiaGu = false;//大节柱主筋加固

        /// <summary>
        /// GetJiaGuJianju reads this as a list of alternatives when it contains "LD", and as a
        /// single value otherwise.
        /// </summary>
        internal string mJiaGuJianJu = "4*2^(1/2)*LAE";

        internal bool mLuoXuan = false;//螺旋箍

        //是否角纵筋或中部之间核心区的小箍不设小箍焊接段,使小箍螺旋通过,又名不分两段
        //一般中间纵筋直径小于20时,旋转到下层焊接钢筋最小角度大于45度可以不分段(45度时恰好是下层焊接纵筋的直径-角纵筋的直径)
        internal bool fHeXinNoLuoXuan = false;

        internal int mLaGouBigDiameter = 8;

        /// <summary>
        /// Saved and loaded under the key "LaGouSX".
        /// </summary>
        internal bool fLaGouSXing = false;

        internal string mFBGJ = "";//复杂构件

        internal bool fGuJinTiaoZheng = false; // 箍筋调整 固定 等分 自动
        internal bool fChaJinNoYanShen = false; // 插筋不下延伸 固定 等分 自动
        /// <summary>
        /// OpenFile replaces this with a new instance before reading, and WriteDire always writes
        /// its node.
        /// </summary>
        internal WallSetting mWallSetting = new WallSetting();
        /// <summary>
        /// Stays -1 until OpenFile stores the file's version or SaveFile sets it to 211025.
        /// </summary>
        internal int Version = -1;

        /// <summary>
        /// The Internal property notifies ChangeTimer when it sets this value, but OpenFile assigns
        /// the field directly, so loading a file raises no ChangeTimer.
        /// </summary>
        private int mInternal = 60;//搜索尖头的一个间隔

        internal bool SmallToLarge = false;

        internal FloorJieTou.List mJieTous = new FloorJieTou.List();//该层的所有接头参数

        /// <summary>
        /// Holds one list per "JTs" node. WriteDire stores the number of lists as JieTouListCount,
        /// and OpenFile uses that number to read the lists back.
        /// </summary>
        internal List<FloorJieTou.List> mJieTouList = new List<FloorJieTou.List>();

        /// <summary>
        /// Its integer value indexes the string table in QuakeString. Index 0 is the empty string.
        /// </summary>
        internal QuakeType mQuake = QuakeType.Three;
        /// <summary>
        /// Its integer value indexes the string table in ConcreteString. For example, C35 is index
        /// 2.
        /// </summary>
        internal ConcreteType mConcrete = ConcreteType.C35;

        internal string mJiZhiMao = "0.85*LAE";//计轴毛长度
        internal string mZhiMaoChangDu = "SLD+2*LAG-30";//钢筋下料长度公式

        /// <summary>
        /// Formula evaluated by GetLianJieDis, with both Z and H bound to the height.
        /// </summary>
        internal string mLianJieDis = PillarStudio.RSty.Z20L14;

        internal bool fFindBotBig = false;//寻找底下更大钢筋

        internal int mBotTopCha = 5;

        /// <summary>
        /// Numeral characters for CalculateStringNum. Indexes 0–9 and 10–19 both map to the values
        /// 1–10.
        /// </summary>
        char[] chars = new char[] { '壹', '贰', '叁', '肆', '伍', '陆', '柒', '捌', '玖', '拾', '一', '二', '三', '四', '五', '六', '七', '八', '九', '十' };

        /// <summary>
        /// Base elevation of the bottom floor. The level column shows it divided by 1000, and
        /// FloorRow.GetLevel reads it through Building.Level.
        /// </summary>
        private int mLevel;

        String mName;

        private double mPrec = 0.3; //计算结果除数

        /// <summary>
        /// Default layout at the origin, 255 wide and 30 high, which gives one header row and no
        /// floors.
        /// </summary>
        public FloorGridView()
        {
            InitTable(0, 0, 255, 30);
        }

        public FloorGridView(int x, int y, int w, int h)
        {
            InitTable(x, y, w, h);
        }

        /// <summary>
        /// Builds four columns in this order: floor name, level, height and floor count (Num).
        /// FloorRow.SetFloor and the edit handlers address the columns by these indexes, so keep
        /// the order.
        /// </summary>
        void InitTable(int x, int y, int w, int h)
        {
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            RowTemplate.Height = 30;
            MultiSelect = false;
            AllowUserToAddRows = false;
            AllowUserToResizeRows = false;
            AllowUserToResizeColumns = false;
            BackgroundColor = SystemColors.ButtonHighlight;
            BorderStyle = BorderStyle.None;
            Location = new Point(x, y);
            Size = new Size(w, h);
            ColumnHeadersHeight = 30;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            RowHeadersDefaultCellStyle.Padding = new Padding(RowHeadersWidth);
            AllowUserToDeleteRows = false;

            // Column 0 holds the floor name. It is editable, and OnCellEndEdit rejects duplicate
            // names.
            DataGridViewColumn col = new DataGridViewTextBoxColumn
            {
                HeaderText = "Ãû³Æ",
                Width = 70,
                SortMode = DataGridViewColumnSortMode.NotSortable,
            };
            Columns.Add(col);

            // Column 1 holds the level. It is read-only except in the bottom row, whose cell sets
            // the building's base level.
            col = new DataGridViewTextBoxColumn
            {
                HeaderText = "À×·å½ÖÇ¿",
                Width = 70,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                ReadOnly = true
            };
            Columns.Add(col);

            // Column 2 holds the floor height in thousandths, and editing it goes through
            // FloorRow.ChangeData.
            col = new DataGridViewTextBoxColumn
            {
                HeaderText = "²ã¸ß",
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Width = 70
            };
            Columns.Add(col);

            // Column 3 holds PillarFloor.Num, which GetLevel multiplies by the height.
            col = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                HeaderText = "²ã½Ú",
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Width = 70,
            };

            Columns.Add(col);
            // The template must be a FloorRow so that every Rows.Insert creates FloorRow objects,
            // because the casts with "as FloorRow" throughout the class depend on it.
            RowTemplate = new FloorRow();

            // With Dock set to Fill, the control's bounds follow its parent's client area.
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Proposes the next floor name from the existing names. For each name it takes the first
        /// run of digits or numeral characters, converts the run with CalculateStringNum, and keeps
        /// the name with the largest number, replacing that run with the number plus one. For
        /// example, "3000-1" gives the run "3000", so the proposal is "3001-1". It returns "3000-1"
        /// for an empty grid and "" when no name has a number above zero.
        /// </summary>
        internal string GetNewFloorName()
        {
            if (Rows.Count == 0)
            {
                return "3000-1";
            }

            string filename = "";
            int num = 0;
            for (int i = 0; i < Rows.Count; i++)
            {

                // start counts the characters before the first numeric run, and end marks the
                // first character after it. Together they cut out the prefix and the suffix.
                int start = 0;
                int end = 0;

                if ((Rows[i] as FloorRow).mFloor != null)
                {
                    string strName = (Rows[i] as FloorRow).mFloor.Name;

                    string str = "";

                    for (int j = 0; j < strName.Length; j++)
                    {
                        if (Char.IsDigit(strName[j]) || chars.Contains(strName[j]))
                        {
                            str += strName[j];
                        }
                        else
                        {
                            if (str != "")
                            {
                                end = j;
                                break;
                            }
                            start++;
                        }
                    }

                    // end is still 0 when the numeric run reaches the end of the name, or when the
                    // name has no run at all, so the suffix is empty.
                    if (end == 0) { // 全是数字
                        end = strName.Length;
                    }

                    int nstr = CalculateStringNum(str);

                    // Only a strictly larger number replaces the choice, so on ties the row
                    // nearest the top wins.
                    if (nstr > num)
                    {
                        num = nstr;
                        filename = strName.Substring(0, start) + (num + 1) + strName.Substring(end);
                    }

                }
                
            }
            return filename;
        }

        /// <summary>
        /// Pushes one value per digit or numeral character, then pops the values and weights them
        /// by powers of ten, so the last value pushed becomes the units. For example, "12" pushes 1
        /// and 2 and gives 2·1 + 1·10 = 12.
        /// </summary>
        int CalculateStringNum(string str)
        {
            Stack<int> nums = new Stack<int>();
            for (int i = 0; i < str.Length; i++)
            {
                if (Char.IsDigit(str[i]))
                {
                    nums.Push(Int32.Parse(str[i].ToString()));
                }
                else if (chars.Contains(str[i]))
                {
                    for (int j = 0; j < chars.Length; j++)
                    {
                        if (chars[j] == str[i])
                        {
                            // Index j maps to j + 1 in the first half of chars and to j − 9 in the
                            // second half, which gives values from 1 to 10.
                            int k = j > 9 ? (j - 10 + 1) : j + 1;
                            nums.Push(k);
                            // When two numeral characters are adjacent, only the first is pushed
                            // and the second is skipped. For example, "十二" gives 10.
                            if (i + 1 < str.Length && chars.Contains(str[i + 1]))
                            {
                                i++; break;
                            }
                            break;
                        }
                    }
                }
            }
            int result = 0;
            int length = nums.Count;
            for (int i = 0; i < length; i++)
            {
                result += (int)(nums.Pop() * Math.Pow(10, i));
            }
            return result;
        }

        internal double Prec {
            get => mPrec;
            set => mPrec = value;
        }

        /// <summary>
        /// Used with a building name and base level, and sized 225 by 300.
        /// </summary>
        public FloorGridView(String text, int lev = 0)
        {
            mName = text;
            mLevel = lev;
            InitTable(0, 1, 225, 300);
        }

        /// <summary>
        /// Declared on this class, so code that references the object as a Control reads the base
        /// Name property instead of mName.
        /// </summary>
        public String Name
        {
            get=> mName;
            set=> mName=value;
        }

        internal int Level
        {
            get => mLevel;
            set => mLevel = value;
        }

        /// <summary>
        /// Row 0 is the top floor.
        /// </summary>
        internal PillarFloor this[int i] => (Rows[i] as FloorRow).mFloor;

        /// <summary>
        /// Counts from the bottom: with 3 rows, i = 0 returns row 2. It returns null when the grid
        /// is empty.
        /// </summary>
        internal PillarFloor GetFloor(int i)
        {
            if (Count == 0) return null;
            int j = Count - 1 - i;
            return (Rows[j] as FloorRow).mFloor;
        }

        /// <summary>
        /// Finds a floor by reference and returns null when no row holds it.
        /// </summary>
        internal FloorRow this[PillarFloor f]
        {
            get
            {
                for (int i = 0; i < RowCount; i++)
                {
                    if ((Rows[i] as FloorRow).mFloor == f)
                    {
                        return Rows[i] as FloorRow;
                    }
                }
                return null;
            }
        }

        public int Count => RowCount;

        /// <summary>
        /// Only the first selected row is reported, since MultiSelect is off. It returns -1 when
        /// nothing is selected.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                if (SelectedRows.Count == 0)
                {
                    return -1;
                }
                return SelectedRows[0].Index;
            }
        }

        /// <summary>
        /// Each read builds a new list ordered bottom floor first.
        /// </summary>
        List<PillarFloor> mFloors {

            get {
                List<PillarFloor> floors = new List<PillarFloor>();
                for (int i = 0; i < RowCount; i++)
                {
                    floors.Add(this[i]);
                }
                floors.Reverse();
                return floors;
            }

        }

        /// <summary>
        /// Collects the sticks of all floors, starting with the top floor's.
        /// </summary>
        internal List<StickEntity> GetAllStickEnts() // 获取所有的柱子
        {
            List<StickEntity> ents = new List<StickEntity>();
            for (int i = 0; i < Count; i++)
            {
                ents.AddRange(this[i].Ents.GetStickEnts());
            }
            return ents;
        }

        /// <summary>
        /// Walks up from the bottom row starting at mLevel and returns the floor whose range, from
        /// its bottom up to but not including its top, contains the level. With base 0 and two
        /// floors of 3000, level 4500 returns the second floor. It uses Height alone, not
        /// Height·Num, and returns null below the base or above the top.
        /// </summary>
        internal PillarFloor GetPillarFloorAt(int level)
        {
            int lev = mLevel;
            for (int i = Count - 1; i >= 0; i--)
            {
                int y = lev + this[i].Height;
                if (lev <= level && lev + this[i].Height > level)
                {
                    return this[i];
                }
                lev = y;
            }
            return null;
        }

        /// <summary>
        /// Returns the sticks on every other floor whose plan bounds overlap those of ent. Bounds
        /// that only touch also count, because the rejection test uses strict comparisons.
        /// </summary>
        internal List<StickEntity> GetDuiYingEnts(StickEntity ent)
        {
            List<StickEntity> ents = new List<StickEntity>();
            Bound2d b = ent.Bound;
            for (int i = 0; i < Count; i++)
            {
                PillarFloor floor = this[i];
                if (floor == ent.Floor)
                {
                    continue;
                }
                List<StickEntity> stickEnts = floor.Ents.GetStickEnts();
                for (int j = 0; j < stickEnts.Count; j++)
                {
                    StickEntity ent1 = stickEnts[j];
                    Bound2d b1 = ent1.Bound;
                    if (b.X1 > b1.X2 || b.X2 < b1.X1 || b.Y1 > b1.Y2 || b.Y2 < b1.Y1)
                    {
                        continue;
                    }
                    ents.Add(stickEnts[j]);
                }
            }
            return ents;
        }

        /// <summary>
        /// Returns the sticks from lower floors whose top, given by the floor level plus mDisFloor
        /// plus Height, lies within 50 of ent.Level and whose plan bounds overlap. For example,
        /// floor level 3000, mDisFloor 0 and Height 2950 against ent.Level 6000 gives a difference
        /// of 50, so the stick is kept.
        /// </summary>
        internal List<StickEntity> GetDownEnts(StickEntity ent)
        {
            List<StickEntity> ents = new List<StickEntity>();
            List<PillarFloor> floors = GetFloorsBelowLev(ent.Floor.Level);

            Bound2d b = ent.Bound;

            for (int i = 0; i < floors.Count; i++)
            {
                List<StickEntity> stickEnts = floors[i].Ents.GetStickEnts();
                int h = floors[i].Level;
                for (int j = 0; j < stickEnts.Count; j++)
                {
                    StickEntity ent1 = stickEnts[j];
                    if (Math.Abs(h + stickEnts[j].mDisFloor + stickEnts[j].Height - ent.Level) > 50)
                    {
                        continue;
                    }
                    Bound2d b1 = ent1.Bound;
                    if (b.X1 > b1.X2 || b.X2 < b1.X1 || b.Y1 > b1.Y2 || b.Y2 < b1.Y1)
                    {
                        continue;
                    }
                    ents.Add(stickEnts[j]);
                }
            }
            return ents;
        }

        /// <summary>
        /// A floor is included when its bottom is strictly above the level, so a floor that starts
        /// exactly at the level is left out. The result is ordered bottom first.
        /// </summary>
        internal List<PillarFloor> GetFloorsAboveLev(int level)
        {
            List<PillarFloor> floors = new List<PillarFloor>();
            int h = mLevel;
            for (int i = Count - 1; i >= 0; i--)
            {
                if (h > level)
                {
                    floors.Add(this[i]);
                }
                h += this[i].Height;
            }
            return floors;
        }

        /// <summary>
        /// A floor is included when its bottom is strictly below the level, so this also returns
        /// the floor that contains the level. With base 0 and floors of 3000, level 3000 returns
        /// only the bottom floor.
        /// </summary>
        internal List<PillarFloor> GetFloorsBelowLev(int level)
        {
            List<PillarFloor> floors = new List<PillarFloor>();
            int h = mLevel;
            for (int i = Count - 1; i >= 0; i--)
            {
                if (h < level)
                {
                    floors.Add(this[i]);
                }
                h += this[i].Height;
            }
            return floors;
        }

        /// <summary>
        /// Links each floor to the floors above and below it, working bottom-up, and then clears
        /// the down link of the bottom floor and the up link of the top floor. With a single floor
        /// the loop is skipped and both links are cleared.
        /// </summary>
        internal void SetUpDown()
        {
            if (mFloors.Count <= 0) return;
            for (int i = 0; i < mFloors.Count - 1; i++)
            {
                mFloors[i].SetUpFloor(mFloors[i + 1]);
                mFloors[i + 1].SetDownFloor(mFloors[i]);
            }
            mFloors[0].SetDownFloor(null);
            mFloors[mFloors.Count - 1].SetUpFloor(null);
        }

        internal void SetFloor() // 将所有的楼层设置到实体中   
        {
            for (int i = 0; i < mFloors.Count; i++)
            {
                mFloors[i].Ents.SetFloor(mFloors[i]);
            }
        }

        /// <summary>
        /// Compares every pair of floor names exactly, skipping null floors. OnCellEndEdit calls it
        /// after assigning a new name, so the edited floor itself is part of the comparison.
        /// </summary>
        internal bool HasRepeatFName()
        {
            for (int i = 0; i < mFloors.Count; i++)
            {
                if (mFloors[i] == null) continue;
                for (int j = i + 1; j < mFloors.Count; j++)
                {
                    if (mFloors[j] == null) continue;
                    if (mFloors[i].Name == mFloors[j].Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks at names longer than two characters that start with "新层", reads the number after
        /// that prefix with Val, and returns the prefix with the highest number plus one. For
        /// example, "新层3" gives "新层4", and with no such names the result is "新层1".
        /// </summary>
        internal string GetNewFloorString()
        {
            int max = 0;
            for (int i = 0; i < mFloors.Count; i++)
            {
                if (mFloors[i] == null) continue;
                if (mFloors[i].Name.Length <= 2) continue;
                if (mFloors[i].Name[0] == '新' && mFloors[i].Name[1] == '层')
                {
                    string str = mFloors[i].Name.Substring(2);
                    int n = (int)str.Val();
                    if (n > max) max = n;
                }
            }
            return "新层" + (max + 1);
        }

        /// <summary>
        /// Writes the building header, then one "Floors" node per floor holding only the name and
        /// height, ordered bottom-first, then the "Sets" node, the optional "SignalSteels" node and
        /// the "WallSetting" node. OpenFile reads the nodes back by name, and because AddFloor
        /// inserts each floor at the top, reading in bottom-first order rebuilds the same row
        /// order.
        /// </summary>
        internal void WriteDire(XmlWriteNode pNode, string name)
        {
            pNode.Add("Version", 211025u); // 只有更改文件版本后,才能添加新的属性
            pNode.Add("CreateVersion", PillarForm.CreateVersion); // 只有更改文件版本后,才能添加新的属性

            // An empty name argument falls back to the trimmed mName.
            pNode.Add("Name", name == "" ? mName.Trim() : (name));
            pNode.Add("Level", mLevel);
            pNode.Add("FName", name == "" ? mName.Trim() : (name));
            for (int i = 0; i < mFloors.Count; i++)
            {//每一层只保存名字和高度
                XmlWriteNode node = new XmlWriteNode("Floors");
                node.Add("FName", mFloors[i].Name.Trim());
                node.Add("Height", mFloors[i].Height);
                pNode.Add(node);
            }

            XmlWriteNode setNode = new XmlWriteNode("Sets");
            setNode.Add("Quake", (int)mQuake);
            setNode.Add("Concrete", (int)mConcrete);
            setNode.Add("Thick", mThick);
            setNode.Add("JiZhiMao", mJiZhiMao);
            setNode.Add("BotGou", mBotGou);
            setNode.Add("TopGou", mTopGou);
            setNode.Add("TopJiaMi", mTopJiaMi);
            setNode.Add("BotJiaMi", mBotJiaMi);
            setNode.Add("GuJinBaoHu", mGuJinBaoHu);
            setNode.Add("LaGouBaoHu", mLaGouBaoHu);
            setNode.Add("BeamHeight", mBeamHeight);
            setNode.Add("TextHeight", mTextHeight);

            setNode.Add("JieTouListCount", mJieTouList.Count);

            setNode.Add("ZhiMaoChangDu", mZhiMaoChangDu);
            setNode.Add("LianJieDis", mLianJieDis);
            setNode.Add("FindBotBig", fFindBotBig);
            setNode.Add("BotTopCha", mBotTopCha);

            setNode.Add("ZhuDingBaoHu", mZhuDingBaoHu);
            setNode.Add("QiShiChang", fQiShiChang);

            setNode.Add("ChangZhuang", mChangZhuang);
            setNode.Add("DuanZhuang", mDuanZhuang);
            setNode.Add("DaJieLength", mDaJieLength);
            setNode.Add("DuiHanLength", mDuiHanLength);
            setNode.Add("TaoTongLength", mTaoTongLength);

            setNode.Add("ChangDuRound", mChangDuRound);
            // '<' is written as '#', and OpenFile restores it.
            string temp = mJieTouString.Replace('<', '#');
            setNode.Add("JieTouString", temp);
            // NeiGuQuZheng, mWidthChange and the cover values are kept in ShapeWareSet rather than
            // in this object, so they are read through the properties at the end of the class.
            setNode.Add("NeiGuQuZheng", PillarForm.FloorGridView.NeiGuQuZheng.ToString());
            setNode.Add("mWidthChange", mWidthChange);

            setNode.Add("DaJieJiaGu", fDaJieJiaGu);
            setNode.Add("JiaGuJianJu", mJiaGuJianJu);
            setNode.Add("LuoXuan", mLuoXuan);
            setNode.Add("LuoXuanNoQuZheng", fHeXinNoLuoXuan);
            setNode.Add("SmallToLarge", SmallToLarge);

            setNode.Add("GuJinTiaoZheng", fGuJinTiaoZheng);
            setNode.Add("ChaJinNoYanShen", fChaJinNoYanShen);
            setNode.Add("LaGouBigDiameter", mLaGouBigDiameter);
            setNode.Add("LaGouSX", fLaGouSXing);
            setNode.Add("FBGJ", mFBGJ);
            setNode.Add("mInternal", mInternal);


            pNode.Add(setNode);

            for (int i = 0; i < mJieTouList.Count; i++)
            {
                XmlWriteNode nodes = new XmlWriteNode("JTs");
                nodes.Add("Count", mJieTouList[i].Count);
                for (int j = 0; j < mJieTouList[i].Count; j++)
                {
                    XmlWriteNode node = new XmlWriteNode("JT");
                    mJieTouList[i][j].WriteDire(node);
                    nodes.Add(node);
                }
                setNode.Add(nodes);
            }

            // 保存墙标识构件
            if (SignalSteels.Count > 0)
            {
                XmlWriteNode signalNode = new XmlWriteNode("SignalSteels");
                for (int i = 0; i < SignalSteels.Count; i++)
                {
                    XmlWriteNode node = new XmlWriteNode("JB_ZJ");
                    node.Add("JB", SignalSteels[i].JB);
                    node.Add("X", SignalSteels[i].X);
                    signalNode.Add(node);
                }
                pNode.Add(signalNode);
            }

            // 保存墙柱插筋设置
            XmlWriteNode wallNode = new XmlWriteNode("WallSetting");
            mWallSetting.WriteXml(wallNode);
            pNode.Add(wallNode);
        }

        /// <summary>
        /// Writes each floor to its own file in pathName, named after the trimmed floor name plus
        /// Subfix. At the first failure it shows a message and returns, so floors written before
        /// that stay on disk. The building XML itself comes from WriteDire.
        /// </summary>
        internal void SaveFile(string pathName)
        {

            Version = 211025; // 这个应和下面的一致
            for (int i = 0; i < mFloors.Count; i++)
            {
                SnowFile file = new SnowFile();
                mFloors[i].WriteFile(file);

                if (!Helper.SaveFile(file, pathName + @"\" + mFloors[i].Name.Trim() + PillarFileHelper.Subfix))
                {
                    MessageBox.Show(this, "层文件保存失败，请检查相应硬盘是否有可用空间。", "错误");
                    return;
                };
            }
        }

        /// <summary>
        /// Loads a building XML. Floors are added above any rows already in the grid. Settings are
        /// replaced from the Sets node, and the floor files are read from the folder next to the
        /// XML.
        /// </summary>
        internal void OpenFile(string pathName) 
        {
            XmlReadNode node = XmlReadNode.OpenFile(pathName);
            if (node == null)
            {
                throw new Exception("解析文件格式失败！");
            }
            if (node.Name != "PillarBuilding")
            {
                throw new Exception("文件格式错误！");
            }

            // A missing Version reads as -1 and is accepted. Only versions above 211025 are
            // rejected.
            int version = node.Read<int>("Version", -1);
            if (version != -1)
            {
                if (version > 211025)
                {
                    throw new Exception(String.Format("文件格式版本号为{0}，当前软件支持的版本号为{1}以下，请下载支持此格式的最新软件版本。", version, 211025));
                }
            }

            // A missing CreateVersion reads as 0, which makes GetJieTou use
            // SearchJieTou.FindJieTou.
            PillarForm.CreateVersion = node.Read<int>("CreateVersion", 0);

            Version = version;
            mName = node.Read<string>("Name", "");
            mLevel = node.Read<int>("Level", 0);
            // The floor files are in the folder named like the XML, where PillarForm.SaveFile puts them.
            string  dir = System.IO.Path.ChangeExtension(pathName, null) + @"\"; //一个层文件所在的目录

            // Clearing here means that a file without a SignalSteels node leaves no labels from
            // the previous building.
            SignalSteels.Clear();
            mWallSetting = new WallSetting(); // a file without the WallSetting node keeps the defaults, not the last project's

            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].Name == "Floors")
                {
                    string fname = node[i].Read<string>("FName", "");
                    // The floor file name is the trimmed floor name plus Subfix, in that folder.
                    // SaveFile must build the same name.
                    string fname1 = dir + fname.Trim() + PillarFileHelper.Subfix;
                    PillarFloor floor = new PillarFloor();
                    // Building is set before ReadFile so that the floor refers to this grid.
                    floor.Building = this;
                    try
                    {
                        SnowFile f = SnowFile.OpenFile(fname1);
                        floor.ReadFile(f);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(floor.Name + ex.ToString());
                        // The continue skips only this floor, so later floors and any Sets,
                        // SignalSteels or WallSetting nodes are still read.
                        continue;
                    }

                    // fNew is false, so a loaded bottom floor keeps its own BotGou and Thick.
                    AddFloor(floor);
                }
                else if (node[i].Name == "Sets")
                {
                    // Missing keys fall back to the defaults passed to Read, which do not always
                    // match the field initializers. For example, Quake and Concrete read 1, BotGou
                    // reads empty and Thick reads 500.
                    mQuake = (QuakeType)node[i].Read<int>("Quake", 1);
                    mConcrete = (ConcreteType)node[i].Read<int>("Concrete", 1);
                    string str;
                    // Files older than 211025 hold Thick as a formula string evaluated through
                    // Exp.Eval, while newer files hold a plain integer.
                    if (version < 211025)
                    {
                        // thick
                        str = node[i].Read<string>("Thick", "600");
                        mThick = (int)Exp.Eval(str, false, "ABC", 20, "*", 740, "*", 740);
                    }
                    else {
                        mThick = node[i].Read<int>("Thick", 500);
                    }
                    
                    // jiZhiMao
                    mJiZhiMao = node[i].Read<string>("JiZhiMao", "0.85*LAE");
                    // botGou
                    mBotGou = node[i].Read<string>("BotGou", "");
                    // topGou
                    mTopGou = node[i].Read<string>("TopGou", "");
                    // topJiaMi
                    mTopJiaMi = node[i].Read<string>("TopJiaMi", "");
                    // mBotJiaMi
                    mBotJiaMi = node[i].Read<string>("BotJiaMi", "");
                    // 复杂构件
                    mFBGJ = node[i].Read<string>("FBGJ", "");
                    // 钢筋下料长度公式
                    mZhiMaoChangDu = node[i].Read<string>("ZhiMaoChangDu", "SLD+2*LAG-30");

                    mLianJieDis = node[i].Read<string>("LianJieDis", PillarStudio.RSty.Z20L14);

                    fFindBotBig = node[i].Read<bool>("FindBotBig", false);
                    mBotTopCha = node[i].Read<int>("BotTopCha", 5);

                    // 古箍保护层
                    mGuJinBaoHu = node[i].Read<int>("GuJinBaoHu", 25);
                    // 拉钩保护层
                    mLaGouBaoHu = node[i].Read<int>("LaGouBaoHu", 15); 
                    // 梁高
                    mBeamHeight = node[i].Read<int>("BeamHeight", 0); 
                    // 上下标签高
                    mTextHeight = node[i].Read<int>("TextHeight", 100);

                    // 柱顶保护层
                    mZhuDingBaoHu = node[i].Read<int>("ZhuDingBaoHu", 50);
                    // 起始长
                    fQiShiChang = node[i].Read<bool>("QiShiChang", false);
                    // 长柱高度
                    mChangZhuang = node[i].Read<int>("ChangZhuang", 1500);
                    // 短柱高度
                    mDuanZhuang = node[i].Read<int>("DuanZhuang", 750);
                    // 大箍筋长度
                    mDaJieLength = node[i].Read<string>("DaJieLength", "0.5*LAE");
                    // 对焊长度
                    mDuiHanLength = node[i].Read<string>("DuiHanLength", "LAE+20");
                    // 套筒长度
                    mTaoTongLength = node[i].Read<string>("TaoTongLength", "900");
                    // 长度取整
                    mChangDuRound = node[i].Read<int>("ChangDuRound", 10);
                    // 接头设置
                    mJieTouString = node[i].Read<string>("JieTouString", "C-18-6,C-20-6,L-16-2,L-18-2,L-20-2,L-22-6,L-25-6");
                    // Reverses the '<' to '#' substitution done in WriteDire.
                    mJieTouString = mJieTouString.Replace('#', '<');

                    //矩形箍筋内部箍自动生成方式
                    str = node[i].Read<string>("NeiGuQuZheng", "");
                    // Applied to the grid held by PillarForm.FloorGridView, not necessarily this
                    // instance.
                    PillarForm.FloorGridView.NeiGuQuZheng.SetValue(str);

                    // 宽度调整
                    mWidthChange = node[i].Read<int>("mWidthChange", 0);
                    // 大箍筋加固
                    fDaJieJiaGu = node[i].Read<bool>("DaJieJiaGu", false);
                    // 加固间距
                    mJiaGuJianJu = node[i].Read<string>("JiaGuJianJu", "4*2^(1/2)*LAE");
                    // 螺旋箍
                    mLuoXuan = node[i].Read<bool>("LuoXuan", false);
                    // 螺旋箍筋不去整
                    fHeXinNoLuoXuan = node[i].Read<bool>("LuoXuanNoQuZheng", false);

                    // 拉钩大小直径
                    mLaGouBigDiameter = node[i].Read<int>("LaGouBigDiameter", 8);
                    // 梅花状设置拉钩
                    fLaGouSXing = node[i].Read<bool>("LaGouSX", false);
                    //由小到大
                    SmallToLarge = node[i].Read<bool>("SmallToLarge", false);

                    // 箍筋调整格柱高度设置
                    fGuJinTiaoZheng = node[i].Read<bool>("GuJinTiaoZheng", false);
                    // 插筋调整格柱高度设置
                    fChaJinNoYanShen = node[i].Read<bool>("ChaJinNoYanShen", false);
                    // 尖周期
                    mInternal = node[i].Read<int>("mInternal", 60);

                    // The JTs lists are read as the first count children of the Sets node, each
                    // one holding Count JT children.
                    int count = node[i].Read<int>("JieTouListCount", 0);
                    mJieTouList = new List<FloorJieTou.List>();
                    for (int j = 0; j < count; j++)
                    {
                        XmlReadNode temp = node[i][j];
                        int n = temp.Read<int>("Count", 0);
                        FloorJieTou[] jts = new FloorJieTou[n];
                        for (int k = 0; k < n; k++)
                        {
                            jts[k] = new FloorJieTou();
                            jts[k].ReadFromXml(temp[k]);
                        }
                        FloorJieTou.List jt = new FloorJieTou.List();
                        jt.SetJieTous(jts);
                        mJieTouList.Add(jt);
                    }
                }
                else if (node[i].Name == "SignalSteels")
                {
                    SignalSteels.Clear();
                    for (int j = 0; j < node[i].Count; j++)
                    {
                        var item = node[i][j];
                        // The stored string is converted to JB_ZJ, and entries whose ZJ is zero
                        // are dropped.
                        JB_ZJ jb = (JB_ZJ)item.Read<string>("JB", ""); // 类型为JB_ZJ
                        if (jb.ZJ.IsZero) continue;
                        int x = item.Read<int>("X", 0);
                        SignalSteels.Add(new JB_ZJ_X(jb, x));
                    }
                }
                else if (node[i].Name == "WallSetting")
                {
                    mWallSetting.ReadXml(node[i]);
                }
            }
        }

        /// <summary>
        /// Inserts at row 0, so the added floor becomes the top floor. The height is 30 per row
        /// plus 20, for example 110 for three rows. On the first row of a new building, fNew seeds
        /// BotGou and Thick.
        /// </summary>
        public void AddFloor(PillarFloor f, bool fNew = false)
        {
            Rows.Insert(0, 1);
            FloorRow row = Rows[0] as FloorRow;
            Size = new Size(255, 30 * Rows.Count + 20);
            // Setting the column to read-only locks every level cell, and then only the bottom
            // row's cell is unlocked, because that cell holds the base level.
            Columns[1].ReadOnly = true;
            Rows[RowCount - 1].Cells[1].ReadOnly = false;
            if (Rows.Count == 1) 
            {
                if (fNew) 
                {
                    f.BotGou = "10*LAE"; // 最底下的
                    f.Thick = 500;
                }
            }
            row.SetFloor(f);
            SetUpDown();
        }

        /// <summary>
        /// Inserts at index and then calls ChangeTop on the row below to refresh the levels above
        /// it. This needs a row at index + 1, so it cannot append below the bottom row.
        /// </summary>
        public void InsertFloor(PillarFloor f, int index)
        {
            Rows.Insert(index, 1);
            FloorRow row = Rows[index] as FloorRow;
            Size = new Size(255, 30 * Rows.Count + 20);
            Columns[1].ReadOnly = true;
            Rows[RowCount - 1].Cells[1].ReadOnly = false;
            row.SetFloor(f);
            SetUpDown();
            (Rows[index + 1] as FloorRow).ChangeTop();
        }

        /// <summary>
        /// Removes the row that holds f. It does nothing when f is absent, and stops when the grid
        /// becomes empty.
        /// </summary>
        internal void RemoveFloor(PillarFloor f)
        {
            for (int i = 0; i < RowCount; i++)
            {
                if (this[i] == f)
                {
                    Rows.RemoveAt(i);
                    if (RowCount <= 0) // 一层都不能少
                    {
                        break;
                    }
                    // The removed floor may have been the bottom one, so the new bottom row gets
                    // the editable base-level cell, its level is shown as mLevel, and the rows
                    // above are refreshed from there.
                    Rows[RowCount - 1].Cells[1].ReadOnly = false;
                    Rows[RowCount - 1].Cells[1].Value = (mLevel / 1000d).FormatDouble2String();
                    (Rows[RowCount - 1] as FloorRow).ChangeTop();
                    return;
                }
            }
        }

        /// <summary>
        /// Only the row header of the floor returned by GetCurFloor is painted here. The default
        /// painting runs first, then the Open or Lock image is drawn 8 pixels up and left of the
        /// centre, depending on mLock, and Handled stops a second default paint.
        /// </summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (e.RowIndex >= 0 && e.ColumnIndex == -1 && GetCurFloor != null && this[e.RowIndex] == GetCurFloor())
            {
                PillarFloor f = this[e.RowIndex];
                Rectangle rect = e.CellBounds;
                PointF pos = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                e.Paint(e.CellBounds, e.PaintParts);
                if (!f.mLock)
                {
                    e.Graphics.DrawImage(Properties.Resources.Open, pos.X - 8, pos.Y - 8);
                }
                else
                {
                    e.Graphics.DrawImage(Properties.Resources.Lock, pos.X - 8, pos.Y - 8);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Records the current floor's row before raising the event. If the clicked row differs
        /// from it, the grid is invalidated so the header icons are redrawn against whatever
        /// GetCurFloor returns afterwards.
        /// </summary>
        protected override void OnRowHeaderMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnRowHeaderMouseDoubleClick(e);
            if (e.RowIndex == -1)
            {
                return;
            }
            FloorRow preRow = null;
            if (GetCurFloor != null)
            {
                preRow = this[GetCurFloor()];
            }
            FloorRow row = Rows[e.RowIndex] as FloorRow;
            DoubleClickFloor?.Invoke(row.mFloor);
            if (row != preRow)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// HitTest gives -1 for headers and empty space, and no event is raised for those.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left)
            {
                DataGridView.HitTestInfo hitInfo = HitTest(e.X, e.Y);
                if (hitInfo.RowIndex == -1)
                {
                    return;
                }
                FloorRow row = Rows[hitInfo.RowIndex] as FloorRow;
                RightClickFloor?.Invoke(row.mFloor, hitInfo.RowIndex);
            }
        }

        /// <summary>
        /// The setter forwards the new value to ChangeTimer, but OpenFile bypasses it by assigning
        /// mInternal directly.
        /// </summary>
        internal int Internal
        {
            get => mInternal;
            set
            {
                mInternal = value;
                ChangeTimer(mInternal);
            }
        }

        /// <summary>
        /// A grid row bound to one PillarFloor, which fills the name, level, height and Num cells
        /// from it.
        /// </summary>
        internal class FloorRow : DataGridViewRow
        {
            internal PillarFloor mFloor;

            public FloorRow()
            {
                Height = 30;
            }

            /// <summary>
            /// The level cell comes from GetLevel, so the rows below this one must already be bound
            /// to floors.
            /// </summary>
            internal void SetFloor(PillarFloor floor)
            {
                mFloor = floor;
                Cells[0].Value = floor.Name;
                Cells[1].Value = (GetLevel() / 1000d).FormatDouble2String();
                Cells[2].Value = (floor.Height / 1000d).FormatDouble2String();
                Cells[3].Value = floor.Num;
            }

            /// <summary>
            /// Recurses down to the bottom row, which returns Building.Level, and adds each lower
            /// row's Height·Num. For example, base 0 with a bottom floor of height 3000 and Num 2
            /// puts the next row at 6000. It returns 0 when the row is not in a grid.
            /// </summary>
            int GetLevel()
            {
                if (DataGridView == null)
                {
                    return 0;
                }
                if (Index == DataGridView.RowCount - 1)
                {
                    return mFloor.Building.Level;
                }
                else
                {
                    FloorRow reRow = DataGridView.Rows[Index + 1] as FloorRow;
                    return reRow.GetLevel() + reRow.mFloor.Height * reRow.mFloor.Num;
                }
            }

            /// <summary>
            /// 改变水平（楼层修改）
            /// </summary>
            internal void ChangeData(int columnIndex, string value) // 更改层高
            {
                // Column 2 converts the typed value to an integer height: "3.05" becomes 3050.3
                // before truncation, so the result is 3050. Column 1 on the bottom row sets the
                // base level. In both cases the cell is rewritten from the stored value, so text
                // that does not parse restores the old number, and the rows above are then
                // refreshed. Other columns are ignored.
                bool parsed = double.TryParse(value, out var outLen);
                if (columnIndex == 2) // 层高
                {
                    if (parsed)
                    {
                        mFloor.Height = (int)(outLen * 1000 + 0.3);
                    }
                    Cells[columnIndex].Value = (mFloor.Height / 1000d).FormatDouble2String();
                    ChangeTop();
                }
                else if (columnIndex == 1 && Index == DataGridView.RowCount - 1) // 1 对应是标高
                {
                    if (parsed)
                    {
                        double level = outLen * 1000;
                        mFloor.Building.Level = Utilty.DoubleToInt(level);
                    }
                    Cells[columnIndex].Value = (mFloor.Building.Level / 1000d).FormatDouble2String();
                    ChangeTop();
                }
            }

            /// <summary>
            /// Rewrites the level and height of the row above and recurses upward until it reaches
            /// row 0 or a row without a floor.
            /// </summary>
            internal void ChangeTop()
            {
                if (Index == 0)
                {
                    return;
                }
                FloorRow row = DataGridView.Rows[Index - 1] as FloorRow;
                if (row.mFloor == null)
                {
                    return;
                }
                row.Cells[1].Value = (row.GetLevel() / 1000d).FormatDouble2String();
                row.Cells[2].Value = (row.mFloor.Height / 1000d).FormatDouble2String();
                row.ChangeTop();
            }
        }

        /// <summary>
        /// Column 0 renames the floor and reverts to the old name if it duplicates another. Column
        /// 3 sets Num, and ushort.Parse accepts only whole numbers from 0 to 65535, with other text
        /// throwing. Columns 1 and 2 go to ChangeData.
        /// </summary>
        protected override void OnCellEndEdit(System.Windows.Forms.DataGridViewCellEventArgs e)
        {     // 双击时改变层名和层高的响应事件，用于重置层名和层高
            base.OnCellEndEdit(e);
            var r = Rows[e.RowIndex] as FloorRow;
            var newName = r.Cells[e.ColumnIndex].Value + "";
            if (e.ColumnIndex == 0)
            { // 层名
                var oldName = r.mFloor.Name;
                r.mFloor.Name = newName.Trim();
                bool hasRepeat = HasRepeatFName();
                if (hasRepeat)
                {
                    r.mFloor.Name = oldName;
                    MessageBox.Show("层名不能重复");
                }
                r.Cells[e.ColumnIndex].Value = r.mFloor.Name;
            }
            else if (e.ColumnIndex == 3) //楼层号
            {
                r.mFloor.Num = ushort.Parse(newName.Trim());
                r.ChangeTop();
            }
            else
            {
                r.ChangeData(e.ColumnIndex, newName);
            }
        }

        /// <summary>
        /// Creates a 3000-high floor named by GetNewFloorString and inserts it at index, which is
        /// above the row that was there because rows run top-down. ChangeTop on that displaced row
        /// then refreshes the new row and the rows above it.
        /// </summary>
        internal void AddUpFloor(int index)
        {
            string floorName = GetNewFloorString();
            PillarFloor f = new PillarFloor(floorName, 3000);
            f.Building = this;

            Rows.Insert(index, 1);
            FloorRow row = Rows[index] as FloorRow;
            Size = new Size(255, 30 * Rows.Count + 20);
            Columns[1].ReadOnly = true;
            Rows[RowCount - 1].Cells[1].ReadOnly = false;
            row.SetFloor(f);
            SetUpDown();
            (Rows[index + 1] as FloorRow).ChangeTop();

        }

        /// <summary>
        /// Inserts the new 3000-high floor at index + 1, below the row at index. ChangeTop is
        /// called on the new row, so only the rows above it are refreshed.
        /// </summary>
        internal void AddDnFloor(int index)
        {
            string floorName = GetNewFloorString();
            PillarFloor f = new PillarFloor(floorName, 3000);
            f.Building = this;

            Rows.Insert(index + 1, 1);
            FloorRow row = Rows[index + 1] as FloorRow;
            Size = new Size(255, 30 * Rows.Count + 20);
            Columns[1].ReadOnly = true;
            Rows[RowCount - 1].Cells[1].ReadOnly = false;
            row.SetFloor(f);
            SetUpDown();
            (Rows[index + 1] as FloorRow).ChangeTop();
        }

        /// <summary>
        /// Stored in ShapeWareSet.G_BF, with the setter keeping only the absolute value: -25 is
        /// stored as 25.
        /// </summary>
        internal int mGuJinBaoHu {
            get => PillarOper.ShapeWare.ShapeWareSet.G_BF;
            set => PillarOper.ShapeWare.ShapeWareSet.G_BF = Math.Abs(value);
        }

        /// <summary>
        /// Stored in ShapeWareSet.L_BF as an absolute value, like mGuJinBaoHu.
        /// </summary>
        internal int mLaGouBaoHu{
            get => PillarOper.ShapeWare.ShapeWareSet.L_BF;
            set => PillarOper.ShapeWare.ShapeWareSet.L_BF = Math.Abs(value);
        }

        /// <summary>
        /// Stored in ShapeWareSet.IN_ROU. WriteDire saves it as text and OpenFile restores it with
        /// SetValue.
        /// </summary>
        internal Rounding NeiGuQuZheng {
            get => PillarOper.ShapeWare.ShapeWareSet.IN_ROU;
            set => PillarOper.ShapeWare.ShapeWareSet.IN_ROU= value;
        }

        /// <summary>
        /// Stored in ShapeWareSet.IN_ADJ as an absolute value.
        /// </summary>
        internal int mWidthChange{
            get => PillarOper.ShapeWare.ShapeWareSet.IN_ADJ;
            set => PillarOper.ShapeWare.ShapeWareSet.IN_ADJ= Math.Abs(value);
        }

        /// <summary>
        /// Passes the first character of QuakeString together with ConcreteString. This needs
        /// mQuake to be between 1 and 4, because QuakeString is empty for 0 and Substring(0, 1)
        /// then throws.
        /// </summary>
        internal string GetLabString()
        {
            return Etable.Dgv.GetLab(QuakeString.Substring(0, 1), ConcreteString);
        }
        /// <summary>
        /// Looks up the anchorage length from the grade character, the concrete grade and the bar's
        /// string form. GetGouLen, GetJiChaJin and GetZhiMaoLength use it to bind LAE.
        /// </summary>
        internal int GetMaoGuLength(JB_ZJ jb)
        {
            return Etable.Dgv.GetLae_Lie(QuakeString.Substring(0, 1), ConcreteString, jb.ToString(), 0f);
        }

        /// <summary>
        /// The same lookup as GetMaoGuLength, but with "LAG" in place of the grade character. The
        /// formulas use it to bind LAG.
        /// </summary>
        internal int GetLaLength(JB_ZJ jb)
        {
            return Etable.Dgv.GetLae_Lie("LAG", ConcreteString, jb.ToString(), 0f);
        }

        /// <summary>
        /// Evaluates mZhiMaoChangDu with LD bound to the diameter and LAE and LAG bound to the two
        /// lookups.
        /// </summary>
        internal int GetZhiMaoLength(JB_ZJ jb)
        {
            return (int)Exp.Eval(mZhiMaoChangDu, false, "LD", jb.ZJ, "LAE", GetMaoGuLength(jb), "LAG", GetLaLength(jb));
        }
        /// <summary>
        /// Binds both Z and H to the same height, so the formula can use either name.
        /// </summary>
        internal int GetLianJieDis(int height)
        {
            return (int)Exp.Eval(mLianJieDis, false, "Z", height, "H", height);
        }

        /// <summary>
        /// Evaluates mJiZhiMao with LAE looked up for the bar. The overload below takes LAE from
        /// the caller and also binds ZJ.
        /// </summary>
        internal int GetJiChaJin(JB_ZJ jb)
        {
            int lae = GetMaoGuLength(jb);
            return (int)Exp.Eval(mJiZhiMao, false, "LAE", lae, "LAG", GetLaLength(jb));
        }

        internal int GetJiChaJin(JB_ZJ jb, int lae)
        {
            return (int)Exp.Eval(mJiZhiMao, false, "ZJ", jb.ZJ, "LAE", lae, "LAG", GetLaLength(jb));
        }

        /// <summary>
        /// The getter indexes the table by the enum value. The setter accepts only an exact match
        /// from "一级" to "四级" and leaves mQuake unchanged for any other text.
        /// </summary>
        internal String QuakeString
        {
            get
            {
                string[] strs = new string[]{"","一级","二级","三级","四级"};
                return strs[(int)mQuake];
            }
            set
            {
                string[] strs = new string[] { "", "一级", "二级", "三级", "四级" };
                for (int i = 1; i < strs.Length; i++)
                {
                    if (value == strs[i])
                    {
                        mQuake = (QuakeType)i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps by table position in both directions, so "C40" sets index 3. Text that matches no
        /// entry leaves mConcrete unchanged.
        /// </summary>
        internal String ConcreteString
        {
            get
            {
                string[] strs = new string[] { "", "C30", "C35", "C40", "C45", "C50", "C55", "C60", "C65", "C70" };
                return strs[(int)mConcrete];
            }
            set
            {
                string[] strs = new string[] { "", "C30", "C35", "C40", "C45", "C50", "C55", "C60", "C65", "C70" };
                for (int i = 1; i < strs.Length; i++)
                {
                    if (value == strs[i])
                    {
                        mConcrete = (ConcreteType)i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the absolute value, so a negative thickness becomes positive.
        /// </summary>
        internal int Thick { get => mThick; set => mThick = Math.Abs(value); }

        // 对焊长度是 val
        internal int DuiHanLength => (int)mDuiHanLength.Val();
    
        internal int TaoTongLength => (int)mTaoTongLength.Val();

        /// <summary>
        /// Splits mJieTouString on commas, hyphens and spaces, and keeps each token containing
        /// digits followed by C or L as a pair of threshold and type, where C is 3 and L is 1.
        /// After sorting by threshold, it takes the first threshold strictly above the diameter.
        /// For example, with the tokens 20C and 25L, diameter 22 gives type 1, while 25 matches
        /// nothing and the method returns null.
        /// </summary>
        internal FloorJieTou GetUndefineJieTou(int diameter)
        {
            string[] nums = mJieTouString.Split(new char[] { ',', '-', ' ' });
            List<Tuple<int, int>> jieTouList = new List<Tuple<int, int>>();
            for (int i = 0; i < nums.Length; i++)
            {
                Regex regex = new Regex(@"(\d{1,})([C|L])");
                if (regex.IsMatch(nums[i]))
                {
                    var matched = regex.Match(nums[i]);
                    int n = int.Parse(matched.Groups[1].ToString());
                    string str = matched.Groups[2].ToString();
                    int t = 0;
                    if (str == "C")
                    {
                        t = 3;
                    }
                    else if (str == "L")
                    {
                        t = 1;
                    }
                    else if (str == "D")
                    {
                        t = 2;
                    }
                    else if (str == "G")
                    {
                        t = 4;
                    }
                    else if (str == "E")
                    {
                        t = 5;
                    }
                    jieTouList.Add(new Tuple<int, int>(n, t));
                }
            }
            // Sorting lets the scan below stop at the smallest threshold that is above the
            // diameter.
            jieTouList.Sort((a, b) => { return a.Item1.CompareTo(b.Item1); });
            int type = -1;
            for (int i = 0; i < jieTouList.Count; i++)
            {
                if (diameter < jieTouList[i].Item1)
                {
                    type = jieTouList[i].Item2;
                    break;
                }
            }
            if (type != -1)
            {
                FloorJieTou fjt = new FloorJieTou(new int[] { diameter }, type, mDaJieLength);
                fjt.mHighLength = mChangZhuang.ToString();
                fjt.mLowLength = mDuanZhuang.ToString();
                return fjt;
            }
            return null;
        }


        /// <summary>
        /// Selects mTopGou for the upper end and mBotGou for the lower end, with ZJ, LAE and LAG
        /// bound from the bar.
        /// </summary>
        internal int GetGouLen(JB_ZJ jb, bool fUp)
        {
            if (fUp)
            {
                return (int)Exp.Eval(mTopGou, false, "ZJ", jb.ZJ, "LAE", GetMaoGuLength(jb), "LAG", GetLaLength(jb));
            }
            else // 这是有锚固
            {
                return (int)Exp.Eval(mBotGou, false, "ZJ", jb.ZJ, "LAE", GetMaoGuLength(jb), "LAG", GetLaLength(jb));
            }
        }

        /// <summary>
        /// Returns the long and short lengths of the bar's splice as a two-element array, evaluated
        /// without variables, so they must be plain numeric expressions.
        /// </summary>
        internal int[] GetZhuangLength(int yValue, JB_ZJ jb)
        {
            FloorJieTou jietou = GetJieTou(yValue, jb);
            int highLen = (int)Exp.Eval(jietou.mHighLength, false, null);
            int lowLen = (int)Exp.Eval(jietou.mLowLength, false, null);
            return new int[] { highLen, lowLen };
        }

        internal int GetGuJinBaoHu()
        {
            return mGuJinBaoHu;
        }
        internal int GetLaGouBaoHu()
        {
            return mLaGouBaoHu;
        }


        /// <summary>
        /// When the value contains "LD", the first four characters and the last character are
        /// removed, the rest is split on comma, hyphen, underscore and space, and the smallest
        /// result evaluated with LD bound to zj is returned. Otherwise the value is read with Val.
        /// </summary>
        internal int GetJiaGuJianju(int zj)
        {
            if (mJiaGuJianJu.Contains("LD"))
            {
                string str = mJiaGuJianJu.Substring(4, mJiaGuJianJu.Length - 5);
                string[] strs = str.Split(new char[] { ',','-','_',' '});
                if (strs == null)
                {
                    return 100;
                }
                int minValue = int.MaxValue;
                for (int i = 0; i < strs.Length; i++)
                {
                    double tempValue = Exp.Eval(strs[i], false, "LD", zj, "LAE");
                    if (tempValue < minValue)
                    {
                        minValue = (int)tempValue;
                    }
                }
                return minValue;
            }
            else
            {
                return (int)mJiaGuJianJu.Val();
            }
        }

        internal FloorJieTou GetJieTou(int yVal, JB_ZJ jb)
        {
            // A CreateVersion of 0 comes from files that carry no CreateVersion, and these keep
            // the older search.
            if (PillarForm.CreateVersion == 0)
            {
                return SearchJieTou.FindJieTou(yVal, jb); // new 之前的搜搜接头的方法
            }
            else {
                // Finds the bar's floor, then the floor's LinkData through Find. A positive JtType
                // gives that type and length, and any other value gives type 1 with an empty
                // length.
                PillarFloor floor = GetFloorFromY(yVal);
                if (floor != null)
                {
                    LinkData data = Find(jb, floor);
                    if (data != null)
                    {
                        FloorJieTou jietou = null;
                        if (data.JtType > 0)
                        {
                            jietou = new FloorJieTou(null, data.JtType, data.JLenght);
                        }
                        else
                        {
                            jietou = new FloorJieTou(null, 1, "");
                        }

                        // A long or short length of zero or less falls back to the defaults held
                        // by PillarForm.FloorGridView.
                        jietou.mHighLength = data.HLenght <= 0 ? PillarForm.FloorGridView.mChangZhuang.ToString() : data.HLenght.ToString();
                        jietou.mLowLength = data.LLenght <= 0 ? PillarForm.FloorGridView.mDuanZhuang.ToString() : data.LLenght.ToString();
                        return jietou;
                    }
                }
            }

            {
                // Used when there is no floor or no LinkData, so with a non-zero CreateVersion the
                // result is never null.
                FloorJieTou jietou = new FloorJieTou(null, 1, "");
                jietou.mHighLength = PillarForm.FloorGridView.mChangZhuang.ToString();
                jietou.mLowLength = PillarForm.FloorGridView.mDuanZhuang.ToString();
                return jietou;
            }

        }

        /// <summary>
        /// Types 0, 1 and 2 have no splice length. Other types compute it from the diameter, LAE
        /// and LAG.
        /// </summary>
        internal int GetJieTouLen(FloorJieTou jietou, JB_ZJ jb)
        {
            int zj = (int)jb.ZJ;
            if (jietou.Type == 0 || jietou.Type == 1 || jietou.Type == 2)
            {
                return 0;
            }
            return jietou.GetJieTouLen(zj, GetMaoGuLength(jb), GetLaLength(jb));
        }

        /// <summary>
        /// Walks up from the base level of PillarForm.FloorGridView using Height·Num per floor, and
        /// returns the first floor whose top is at or above yValue + 100. With base 0 and two
        /// floors of 3000, yValue 2900 gives the bottom floor and 2950 gives the second. The grid
        /// must contain at least one row.
        /// </summary>
        internal PillarFloor GetFloorFromY(int yValue)
        {
            int bottom = PillarForm.FloorGridView.Level;
            int y = yValue + 100;
            for (int i = Count - 1; i >= 0; i--)
            {
                int top = bottom + this[i].Height * this[i].Num;
                if (y <= top)
                {
                    return this[i];
                }
                bottom = top;
            }
            // Past the top: below the bottom floor's Level it returns the bottom floor, and
            // otherwise row 0, the top floor.
            if (yValue < this[Count - 1].Level)
            {
                return this[Count - 1];
            }
            return this[0];
        }

        // 返回 插筋长度, 下弯钩, 上弯钩, 接头类型, 接头长度
        internal int[] GetJieTouData(int yValue, JB_ZJ jb, int mZ, int chalen, int gouLen, int gouLen2)
        {
            // The packed arguments carry overrides in their high bits, and each value falls back
            // to the floor's formula when its flag is clear.
            int zj = (int)jb.ZJ;
            PillarFloor floor = GetFloorFromY(yValue);

            int chaJin = 0;
            // When bit 28 of chalen is clear, the dowel length is the floor Thick plus mZ. When it
            // is set, the low 28 bits give the length directly.
            int flag = chalen >> 28;
            if ((flag & 1) == 0)
            {
                chaJin = floor.Thick + mZ;
            }
            else
            {
                chaJin = chalen & 0x0FFFFFFF;
            }

            int botGou = 0;
            // Bits 14–15 select the hook: 0 uses the floor formula, 1 uses the low 14 bits, 2 uses
            // their negative and 3 means none. For example, (1 << 14) | 300 gives 300.
            flag = gouLen >> 14;
            int gouValue = gouLen & 0x3FFF;
            switch (flag & 3)
            {
                case 0: botGou = floor.GetGouLen(jb, false); break;
                case 1: botGou = gouValue; break;
                case 2: botGou = -gouValue; break;
                default: botGou = 0; break;
            }

            // Decoded the same way as the lower hook, but with the top formula.
            int topGou = 0;
            flag = gouLen2 >> 14;
            gouValue = gouLen2 & 0x3FFF;
            switch (flag & 3)
            {
                case 0: topGou = floor.GetGouLen(jb, true); break;
                case 1: topGou = gouValue; break;
                case 2: topGou = -gouValue; break;
                default: topGou = 0; break;
            }

            // Type and length come from GetJieTou, with the floor's LAE and LAG passed to
            // FloorJieTou.GetJieTouLen.
            int type = 0;
            int jieTouLen = 0;
            if (floor == null)
            {
                type = 1;
                jieTouLen = PillarForm.FloorGridView.DuiHanLength;
            }
            else
            {
                FloorJieTou jietou = GetJieTou(yValue, jb);
                type = jietou.Type;
                jieTouLen = jietou.GetJieTouLen(zj, floor.GetMaoGuLength(jb), floor.GetLaLength(jb));
            }
            return new int[] { chaJin, botGou, topGou, type, jieTouLen };
        }

        internal int GetJieTouType(int yValue, JB_ZJ jb)
        {
            return GetJieTou(yValue, jb).Type;
        }

        /// <summary>
        /// Unlike GetJieTouLen above, this passes every type to FloorJieTou.GetJieTouLen. It
        /// returns 0 only when no floor is found.
        /// </summary>
        internal int GetJieTouLength(int yValue, JB_ZJ jb)
        {
            int zj = (int)jb.ZJ;
            PillarFloor floor = GetFloorFromY(yValue);
            if (floor == null)
            {
                return 0;
            }
            FloorJieTou jietou = GetJieTou(yValue, jb);
            return jietou.GetJieTouLen(zj, floor.GetMaoGuLength(jb), floor.GetLaLength(jb));
        }

        /// <summary>
        /// Pairs a bar label with an X value, both read from and written to the SignalSteels node.
        /// </summary>
        internal struct JB_ZJ_X
        {
            internal JB_ZJ JB;
            internal int X;

            internal JB_ZJ_X(JB_ZJ jb, int x)
            {
                JB = jb;
                X = x;
            }
        }

        // 标签的偏移 误差检查
        internal LinkData Find(JB_ZJ jb, PillarFloor floor)  // 直接按按上下标签 柱径配对 没有比较柱名同名
        {
            // An exact label match wins. Otherwise, among labels with the same JB, it tracks the
            // nearest ZJ below and the nearest ZJ above, preferring the one above. For example,
            // with ZJ 18 and 25 against 20, the 25 entry is used.
            byte? mbjb = null; // 标签的索引 相同
            byte? mbjb1 = null; // 标签的索引 下面
            byte? mbjb2 = null; // 标签的索引 上面
            int mZjbDis1 = 0;
            int mZjbDis2 = 0;

            // The (byte) cast keeps the low 8 bits of the hash code in an unchecked context, and
            // the result is the key looked up in LinkDatas.
            for (int i = 0; i < SignalSteels.Count; i++)
            {
                if (SignalSteels[i].JB == jb)
                {
                    mbjb = (byte)SignalSteels[i].JB.GetHashCode();
                    break;
                }
                else
                {  // 旁边的轴线也进行判定
                   //同柱径
                    if (SignalSteels[i].JB.JB == jb.JB)
                    {
                        ZJ temp = SignalSteels[i].JB.ZJ;
                        int tempInt = temp.ToInt32();
                        int tempData = jb.ZJ.ToInt32();
                        int zCha = Math.Abs(tempInt - tempData);
                        if (tempInt < tempData)
                        {
                            if (mbjb1 == null || zCha < mZjbDis1)
                            { // 在yval下面的
                                mbjb1 = (byte)SignalSteels[i].JB.GetHashCode();
                                mZjbDis1 = zCha;
                            }
                        }
                        else if (tempInt > tempData)
                        {
                            if (mbjb2 == null || zCha < mZjbDis2)
                            {   // 在yval上面的
                                mbjb2 = (byte)SignalSteels[i].JB.GetHashCode();
                                mZjbDis2 = zCha;
                            }
                        }
                    }
                }
            }

            // Without an exact match the nearest higher label is used, and the nearest lower one
            // is the fallback.
            if (mbjb == null)
            {
                mbjb = mbjb2 == null ? mbjb1 : mbjb2;
            }

            if (mbjb == null)
            {
                return null;
            }

            // A key missing from the floor's LinkDatas gives null, which sends GetJieTou to its
            // default splice.
            if (floor.LinkDatas.TryGetValue(mbjb.Value, out var Edata))
            {
                return Edata;
            }
            return null;
        }
    }
}
