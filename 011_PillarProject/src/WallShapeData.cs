/*
 * Holds one wall's settings and reinforcement rows, for editing in a property grid and for saving
 * to a SnowFile. The rows are kept in two forms. One is mJbArray, a list of WallXJin entries shown
 * and edited through JbArray. The other is the grid form: up to two WallGrid rows in mGridInOut,
 * with any further rows in mGridMid. Setting JbArray calls ConverToGrid to rebuild the grids,
 * while the full constructor and ReadFile call ConvertToJBArray to rebuild the list from the
 * grids. GetString and the HorJB/VertJB properties read only the grid form, and WriteFile stores
 * only the grid form with the scalar settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Snow;
using Grand;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace PillarProject
{
    internal class WallShapeData
    {
        //楼板柱
        private PillarFloor mFloor;

        //墙宽
        private int mWallWidth = 200;
        //保护层
        private int mBaoHu = 25;
        //墙名
        private string mName = "";
        //拉钩
        private string mLaGou = "拉0.内0";
        //插筋
        private string mChaJin = "";
        //立筋长度
        private string mVertAppear = "";

        //配肋配筋
        private WallGrid[] mGridInOut;
        //中间排水平筋
        private List<WallGrid> mGridMid = new List<WallGrid>();

        /// <summary>
        /// Starts with one entry, which the constructors set again; ConverToGrid and
        /// ConvertToJBArray keep it matching the grid rows.
        /// </summary>
        private WallXJin[] mJbArray = new WallXJin[]{new WallXJin(JB_2ZJ_JJ.C16PX200)};
        /// <summary>
        /// mHorJbArray and mVertJbArray are neither written by WriteFile nor restored by ReadFile,
        /// so after a load they hold the one default entry set by the constructor.
        /// </summary>
        private string[] mHorJbArray = new string[] { "C16PX200-1" };
        private string[] mVertJbArray = new string[] {"C16PX200-1"};

        internal PillarFloor Floor
        {
            get { return mFloor; }
        }
        internal WallGrid[] GridInOut
        {
            get
            {
                return mGridInOut;
            }
        }
        /// <summary>
        /// A first entry with Pai above 1 counts as Pai rows, and each later entry adds one: Pai 4
        /// plus one more entry gives 4 + 2 - 1 = 5. Otherwise each entry is one row, with a minimum
        /// of 2, so one entry with Pai 0 or 1 still gives 2. A null or empty list gives 0. The
        /// result matches Columns after ConverToGrid.
        /// </summary>
        public int PaiCount()
        {
            if (mJbArray == null || mJbArray.Length == 0)
                return 0;
            if (mJbArray[0].Pai > 1)
                return mJbArray[0].Pai + mJbArray.Length - 1;

        
            return   mJbArray.Length > 2 ? mJbArray.Length : 2;
        }
       
        /// <summary>
        /// The mGridInOut set here does not last, because ConverToGrid replaces it with rows built
        /// from the single mJbArray entry.
        /// </summary>
        public WallShapeData()
        {
           
            mJbArray = new WallXJin[] { new WallXJin(JB_2ZJ_JJ.C16PX200) };

            mHorJbArray = new string[] { "C16PX200-1" };

            mVertJbArray = new string[] { "C16PX200-1" };
            mGridInOut = new WallGrid[] { new WallGrid(JB_2ZJ_JJ.C16PX200, JB_2ZJ_JJ.C16ZX200)};
            ConverToGrid();
        }

        /// <summary>
        /// Takes the grid form as given, keeping the inOut array by reference, and derives mJbArray
        /// from it. A null mid leaves mGridMid as the empty list from its initializer.
        /// </summary>
        internal WallShapeData(string name, int width, int baohu, string lagou, WallGrid[] inOut, WallGrid[] mid, PillarFloor floor) 
        {
            
            mHorJbArray = new string[] { "C16PX200-1" };
            mJbArray = new WallXJin[] { new WallXJin(JB_2ZJ_JJ.C16PX200) };
             mVertJbArray = new string[] { "C16PX200-1" };
             mFloor = floor;
            mName = name;
            mWallWidth = width;
            mBaoHu = baohu;
            mLaGou = lagou;
            mGridInOut = inOut;
            if (mid != null)
                mGridMid = mid.ToList();
            ConvertToJBArray();
        }
        [Category("墙")]
        [Browsable(false)]
        [DisplayName("名称")]
        public string Name
        {
            get { return mName; }
            set
            {
                // Blank or whitespace-only text is ignored and the old name stays; otherwise the
                // trimmed text is stored.
                string ms = value.Trim();
                if (ms == "")
                    return;

                mName = ms;
            }
        }
        [DisplayName("墙厚")]
        [Category("墙")]
        public int WallWidth
        {
            get { return mWallWidth; }
            set 
            { 
                mWallWidth = value; 
               
              
            }
        }
        [DisplayName("配筋")]
        [Category("墙")]
        [TypeConverter(typeof(System.ComponentModel.ArrayConverter))]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string[] JbArray
        {
            get
            {
                // Each entry is shown by its ToString text, and the setter parses such texts back.
                return mJbArray.Select(a => a.ToString()).ToArray();
            }
            set
            {
                // Texts that WallXJin.Extract cannot parse are dropped. Only the first kept entry
                // may carry a Pai count; a Pai above 0 on any later entry is reset to 0, because
                // ConverToGrid and PaiCount read Pai only from the first entry.
                List<WallXJin> ary = new List<WallXJin>();
                for (int i = 0; i < value.Length; i++)
                {
                    WallXJin? x = WallXJin.Extract(value[i]);
                    if (x != null)
                    {
                        WallXJin tp = x.Value;
                        if (tp.Pai > 0 && ary.Count>0)
                            tp.Pai = 0;
                        ary.Add(tp);
                    }
                }
                mJbArray = ary.ToArray();
              

                // If no text parses, mJbArray becomes empty and ConverToGrid returns at once, so
                // the grids keep their earlier rows while JbArray shows nothing.
                ConverToGrid();
              
            }
        }
        [DisplayName("立筋长度")]
        [Category("立筋")]
        public string VertAppear
        {
            get
            {
                return mVertAppear;
            }
            set
            {
               
             
                mVertAppear = value;
              

            }
        }
        [DisplayName("拉钩")]
        [Category("墙")]
        public string LaGou
        {
            get { return mLaGou; }
            set 
            {
               
                mLaGou = value;
              
            }
        }
        [DisplayName("插筋")]
        [Category("立筋")]
        public string ChaJin
        {
            get { return mChaJin; }
            set
            {

                mChaJin = value;

            }
        }
        [DisplayName("保护层")]
        [Category("墙")]
        internal int BaoHu
        {
            get { return mBaoHu; } 
            set 
            {
                mBaoHu = value; 
             
            }
        }        
        [TypeConverter(typeof(ConverterStringArray))]
        [Category("水平筋")]
        [DisplayName("配筋")]
        [Editor(typeof(HorRichText), typeof(UITypeEditor))]
        public string[] HorJbArray
        {
            get
            {
                return mHorJbArray;
            }
            set
            {
              
                mHorJbArray = value;
                
            }
        }

        
        [Editor(typeof(VertRichText), typeof(UITypeEditor))]
        [Category("立筋")]
        [TypeConverter(typeof(ConverterStringArray))]
        [DisplayName("配筋")]
        public string[] VertJbArray
        {
            get
            {
                return mVertJbArray;
            }
            set
            {

                mVertJbArray = value;
               
            }
        }

        private void SetGridData()
        {
            if (mHorJbArray.Length == 1)
            {
                mGridInOut = new WallGrid[1];
                WallGrid grid = new WallGrid((JB_2ZJ_JJ)mHorJbArray[0]);
               
                mGridInOut[0] = grid;
            }
            else
            {
                mGridInOut = new WallGrid[mHorJbArray.Length];
                //第一列和第二列 内侧筋
                for (int i = 0; i < 2; i++)
                {
                    mGridInOut[i] = new WallGrid((JB_2ZJ_JJ)mHorJbArray[i]);
                }

                //第三列开始中间部分 水平筋
                mGridMid.Clear();

                for (int i = 2; i < mHorJbArray.Length; i++)
                {
                        mGridMid.Add(new WallGrid((JB_2ZJ_JJ)mHorJbArray[i]));
                   
                }
            }

            //垂直筋
            if (mVertJbArray.Length == 1)
            {
                for (int i = 0; i < mGridInOut.Length; i++)
                {
                    mGridInOut[i].Vertical = (JB_2ZJ_JJ)mVertJbArray[0];
                }
            }
        }
        //最外部水平筋 最外部垂直筋 最内部水平筋 。。最内部垂直筋
        internal int Columns
        {
            // Gives 2 plus the middle rows whether mGridInOut holds one row or two. For example,
            // Pai 4 followed by one more entry leaves three middle rows, so this returns 5, the
            // same as PaiCount.
            get
            {
                if (mGridMid == null)
                    return 2;

                return 2 + mGridMid.Count;
            }
        }
        
        /// <summary>
        /// Each row's count is length divided by the bar's JJ value, truncated toward zero, and is
        /// written directly before the bar's text. tp 1 uses Horizon, tp 2 uses Vertical, and any
        /// other tp gives an empty string. For length 3000 and JJ 200 the count is 15; two rows are
        /// joined with '+'.
        /// </summary>
        string GetInOutString(double length,int tp)
        {
            if (mGridInOut.Length == 1)//一排筋
            {
                if (tp == 1)//水平
                {
                   int a = (int)(length / mGridInOut[0].Horizon.JJ);
                    return a + "" + mGridInOut[0].Horizon;
                   
                }
                else if(tp==2)
                {
                    int a = (int)(length / mGridInOut[0].Vertical.JJ);
                   return a + "" + mGridInOut[0].Vertical;
                  
                }
            }
            else
            {
                if (tp == 1)//水平
                {
                    int an =(int)(length / mGridInOut[0].Horizon.JJ);
                    int an2 = (int)(length / mGridInOut[1].Horizon.JJ);
                    return   an + "" + mGridInOut[0].Horizon + "+" + an2 + "" + mGridInOut[1].Horizon;
                }
                else if(tp==2)
                {
                   int an =(int)(length / mGridInOut[0].Vertical.JJ);
                   int an2 =(int)(length / mGridInOut[1].Vertical.JJ);
                  return  an + "" + mGridInOut[0].Vertical + "+" + an2 + "" + mGridInOut[1].Vertical;
                 
                }
            }
            return "";
        }
       
        /// <summary>
        /// Each middle row adds '+', then its own count and bar text, so the result can be appended
        /// straight after GetInOutString's text. No middle rows, or a tp other than 1 or 2, gives
        /// an empty string.
        /// </summary>
        string GetMidString(double length,int tp)
        {
            if (mGridMid.Count == 0)
                return "";
            string rt ="";
            for (int i = 0; i <mGridMid.Count ; i++)
            {
               int an=0;
                if(tp ==1)
                {
                    an = (int)(length / mGridMid[i].Horizon.JJ);
                    rt += "+" + an + "" + mGridMid[i].Horizon;
                }
                else if(tp==2)
                {
                    an=(int)(length/ mGridMid[i].Vertical.JJ);
                    rt += "+" + an+"" + mGridMid[i].Vertical;
                }
               
            }
            return rt;
        }
        internal string GetString(double length,int tp)
        {
            // For example, two rows plus one middle row, each with JJ 200, at length 3000 give
            // three terms, each starting with 15, joined by '+'.
            return GetInOutString(length, tp) + GetMidString(length,tp);
        }

        //最外
        internal JB_2ZJ_JJ HorJBOut
        {
            get
            {
            
                // Index 0 is the outermost row; mGridInOut must hold at least one row here and in
                // the properties below.
                return mGridInOut[0].Horizon;
            }
        }

        //次外
        internal JB_2ZJ_JJ HorJBIner
        {
            get
            {
                // With a single row there is no second one, so the inner value falls back to row
                // 0, as VertJBIner does too.
                if (mGridInOut.Length == 1)
                    return mGridInOut[0].Horizon;
                return mGridInOut[1].Horizon;
            }
            
        }

        internal JB_2ZJ_JJ VertJBOut
        {
            get
            {
                return mGridInOut[0].Vertical;
            }
        }
        internal JB_2ZJ_JJ VertJBIner
        {
            get
            {
                if (mGridInOut.Length == 1)
                    return mGridInOut[0].Vertical;
                return mGridInOut[1].Vertical;
            }
        }


        #region 读写文件
        internal void WriteFile(SnowFile f)
        {
            // ReadFile reads this leading byte and discards it. Every field after it must be
            // written in the same order ReadFile reads them.
            f.WriteByte(0);
            
            f.WriteText(mName,Encoding.UTF8);
            f.WriteInt32(mWallWidth);
            f.WriteInt32(mBaoHu);
            //拉钩
            f.WriteText(mLaGou, Encoding.UTF8);
           
            //立筋长度
            f.WriteText(mVertAppear, Encoding.UTF8);
            //插筋
            f.WriteText(mChaJin, Encoding.UTF8);
            // A null array or list is written as count 0.
            int size = mGridInOut == null ? 0 : mGridInOut.Length;
            f.WriteInt32(size);
            for (int i = 0; i < size; i++)
            {
                mGridInOut[i].WriteFile(f);
            }
            size = mGridMid == null ? 0 : mGridMid.Count;
            f.WriteInt32(size);
            for (int i = 0; i < size; i++)
            {
                mGridMid[i].WriteFile(f);
            }
        }
        internal void ReadFile(SnowFile f,PillarFloor floor)
        {
            f.ReadByte();
            // The floor comes from the caller, not from the file.
            mFloor = floor;
            mName = f.ReadText(Encoding.UTF8);
            mWallWidth = f.ReadInt32();
            mBaoHu = f.ReadInt32();
            //拉钩
            mLaGou = f.ReadText(Encoding.UTF8);
            //立筋长度
            mVertAppear = f.ReadText(Encoding.UTF8);
            //插筋
            mChaJin = f.ReadText(Encoding.UTF8);
            int size = f.ReadInt32();
            // A count of 0 leaves mGridInOut as it was before the call instead of clearing it; the
            // same holds for mGridMid below.
            if (size > 0)
            {
                mGridInOut = new WallGrid[size];
                for (int i = 0; i < size; i++)
                {
                    mGridInOut[i] = new WallGrid();
                    mGridInOut[i].ReadFile(f);
                }
            }
            size = f.ReadInt32();
            if (size > 0)
            {
                // A fresh list replaces mGridMid, so no middle rows from before the read are kept.
                mGridMid = new List<WallGrid>();
                for (int i = 0; i < size; i++)
                {
                    WallGrid tp= new WallGrid();
                    tp.ReadFile(f);
                    mGridMid.Add(tp);
                }
            }
            // mJbArray is rebuilt from the loaded grids because the file holds only the grid form.
            ConvertToJBArray();

        }
        #endregion


        internal void SetDataReadOnly(bool readOnly)
        {
            // Properties are named by string, so these names must stay in step with the property
            // declarations above. Name is not in this list.
            Utilty.SetReadOnly(this, "ChaJin", readOnly);
            Utilty.SetReadOnly(this, "HorJbArray", readOnly);
            Utilty.SetReadOnly(this, "VertJbArray", readOnly);
            Utilty.SetReadOnly(this, "VertAppear", readOnly);
            Utilty.SetReadOnly(this, "JbArray", readOnly);
            Utilty.SetReadOnly(this, "WallWidth", readOnly);
            Utilty.SetReadOnly(this, "BaoHu", readOnly);
            Utilty.SetReadOnly(this, "LaGou", readOnly);
           

        }
        internal void SetDataVisual(string name,bool visual)
        {
            // Passes the property name and flag straight to Utilty.SetVisual.
            Utilty.SetVisual(this, name, visual);
         
        }

        void ConvertToJBArray()//生成列表
        {
            List<WallXJin> ary = new List<WallXJin>();
            // With no grid rows the method returns before assigning, so mJbArray keeps its old
            // entries.
            if (mGridInOut == null)
                return;
            // One row whose horizontal and vertical bars differ becomes two equal entries, each
            // carrying the vertical bar in VJ. One row with equal bars becomes a single entry with
            // Pai 2 plus the number of leading middle rows that copy it.
            int start = 0;
            if (mGridInOut.Length == 1)
            {
                WallXJin tp = new WallXJin(mGridInOut[0].Horizon);
                if (mGridInOut[0].Vertical != mGridInOut[0].Horizon)
                {
                    tp.VJ = (JB_ZJ_JJ)(""+mGridInOut[0].Vertical);
                    ary.Add(tp);
                    ary.Add(tp);
                }
                else
                {
                    tp.Pai = 2;
                    // The loop counts leading middle rows whose horizontal and vertical bars both
                    // equal the single row's. For example, with middle rows A, A, B where A
                    // matches, Pai ends at 4 and start at 2, so only B gets its own entry below.
                    while (start < mGridMid.Count && !(mGridMid[start].Horizon != mGridInOut[0].Horizon || mGridMid[start].Vertical != mGridInOut[0].Vertical))
                    {
                        tp.Pai++;
                        start++;
                    }
                    ary.Add(tp);
                 
                }
            }
            else
            {
                // With two or more rows, each row becomes its own entry, with Pai left as the
                // WallXJin constructor sets it and VJ filled only when the vertical bar differs.
                for (int i = 0; i < mGridInOut.Length; i++)
                {
                    WallXJin tp = new WallXJin(mGridInOut[i].Horizon);
                    if (mGridInOut[i].Vertical != mGridInOut[i].Horizon)
                    {
                        tp.VJ =(JB_ZJ_JJ)(""+ mGridInOut[i].Vertical);                     
                    }
                    ary.Add(tp);
                }
            }
            // The middle rows follow, less those the single row took in.
            for (int i = start; i < mGridMid.Count; i++)
            {
                WallXJin tp = new WallXJin(mGridMid[i].Horizon);
                if (mGridMid[i].Vertical != mGridMid[i].Horizon)
                {
                    tp.VJ = (JB_ZJ_JJ)(""+mGridMid[i].Vertical);
                }
                ary.Add(tp);
            }

            mJbArray = ary.ToArray();
        }
      
        //配筋在Grid里存储 显示的时候
        internal void ConverToGrid()
        {
            // A null or empty list leaves both grid fields untouched, since this return comes
            // before mGridMid is cleared.
            if (mJbArray == null || mJbArray.Length == 0)
                return;
            // Old middle rows are dropped before the rebuild.
            mGridMid.Clear();
            if(mJbArray.Length==1)//1c12或4c12
            {
              WallGrid tp=mJbArray[0].ChangeToGrid();
              mGridInOut= new WallGrid[] { tp};
              // The loop starts at 2, so Pai 4 adds two copies of the row to mGridMid and any Pai
              // up to 2 adds none. This undoes ConvertToJBArray's counting, where one row plus two
              // matching middle rows became Pai 4.
              for (int i = 2; i < mJbArray[0].Pai;i++ )
              {
                  mGridMid.Add(tp);
              }         
               
            }
            else if(mJbArray[0].Pai >0)//2c10+c12 或 4c10+c12
            {
                // The copies for the first entry's Pai go first, then one middle row for each
                // later entry. Pai 4 followed by one more entry gives one outer row and three
                // middle rows.
                WallGrid tp = mJbArray[0].ChangeToGrid();
                mGridInOut = new WallGrid[] { tp};
                for (int i = 2; i < mJbArray[0].Pai; i++)
                {
                    mGridMid.Add(tp);
                }
                for (int i = 1; i < mJbArray.Length; i++)
                {
                    mGridMid.Add(mJbArray[i].ChangeToGrid());
                }
            }
            else//c10+c12
            {
                // The first entry has Pai 0 here, so the first two entries become the two outer
                // rows and the rest become middle rows. There are at least two entries, since the
                // single-entry case is handled above.
                WallGrid tp = mJbArray[0].ChangeToGrid();
                WallGrid tp2 = mJbArray[1].ChangeToGrid();
                mGridInOut = new WallGrid[] {tp, tp2 };//2
                for (int i = 2; i < mJbArray.Length; i++)//3,4
                {
                    mGridMid.Add(mJbArray[i].ChangeToGrid());
                }
            }
        }

        WallGrid GetWallGridFromString(string str)
        {
            WallGrid grid = new WallGrid();
            if (str.Contains(','))
            {
                string[] sary = str.Split(',');
                grid.Horizon = (JB_2ZJ_JJ)sary[0];
                grid.Vertical = (JB_2ZJ_JJ)sary[1];
            }
            else
            {
                grid.Horizon = grid.Vertical = (JB_2ZJ_JJ)str;
            }
            return grid;
        }

        void SetWallGrid(string str,int count)
        {

            WallGrid gird=GetWallGridFromString(str);
           if(count <=2)
           {
               mGridInOut = new WallGrid[] { gird };
           }
           else
           {
               mGridInOut = new WallGrid[] { gird };
               for(int i=2;i<count;i++)
               {
                mGridMid.Add(gird);
               }
           }
        }

        
    }
}
