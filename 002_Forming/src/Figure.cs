/*
 * Defines the base of drawable, editable shapes and a list-backed container for them. FigureSet
 * wraps a List of Figure with add, remove, clear, indexed access and an early-exit ForEach. Figure
 * keeps its visibility, selection and focus state as bits in one mode byte, its color as a packed
 * ARGB uint and an optional layer name. Drawing, grip editing, dragging and input reach protected
 * virtual hooks through internal I_ wrappers, and these hooks do nothing by default. Clone copies
 * a figure by writing it to an FStream and reading that back into a new instance of the same
 * runtime type.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Forming
{
    /// <summary>
    /// 图形集合
    /// </summary>
    public class FigureSet : FigureCollection
    {
        /// <summary>
        /// Created in the constructor and not reassigned afterwards, so the members below use it
        /// without a null check.
        /// </summary>
        List<Figure> Entitys = null;
        public FigureSet()
            : base()
        {
            Entitys = new List<Figure>();
        }

        /// <summary>
        /// 增加一个图形
        /// </summary>
        /// <param name="e"></param>
        public void Add(Figure e)
        {
            Entitys.Add(e);
        }
        /// <summary>
        /// 添加一组图形
        /// </summary>
        /// <param name="es"></param>
        public void AddRange(IList<Figure> es)
        {
            Entitys.AddRange(es);
        }
        /// <summary>
        /// 删除一个图形
        /// </summary>
        /// <param name="e"></param>
        public void Remove(Figure e)
        {
            // Removes only the first matching reference; a figure that is not in the set is
            // ignored without error.
            Entitys.Remove(e);
        }

        /// <summary>
        /// 清空图形集合
        /// </summary>
        public void Clear()
        {
            Entitys.Clear();
        }

        /// <summary>
        /// 执行某个操作或遍历
        /// </summary>
        /// <param name="f">方法或者表达式</param>
        public void ForEach(Func<Figure, bool> f)
        {
            // The callback returns true to stop early: with figures A, B, C and a callback that
            // returns true on B, C is never visited. Adding or removing figures inside the
            // callback makes the List enumerator throw.
            foreach (var v in Entitys)
                if (f(v)) break;
        }

        /// <summary>
        /// 图形数量
        /// </summary>
        public int Count
        {
            get { return Entitys.Count; }
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public Figure this[int i]
        {
            // An index outside 0..Count-1 throws from the List indexer.
            get { return Entitys[i]; }
        }
    }

    /// <summary>
    /// 图像基类
    /// </summary>
    public abstract class Figure
    {
        /// <summary>
        /// Bit flags combined in m_mode: 2 marks hidden, 4 selected, 8 holding the mouse focus.
        /// </summary>
        private const byte ModeInvisible = 2;
        private const byte ModeSelect = 4;
        private const byte ModeFocus = 8;

        internal Forming m_doc;


        /// <summary>
        /// 图形的文档
        /// </summary>
        public Forming Doc
        {
            get { return m_doc; }
        }

        internal byte m_mode;

        protected Figure()
        {

            // All bits set unpacks to A=R=G=B=255, so a new figure is opaque white until its Color
            // is set.
            mColor = uint.MaxValue;
        }


        /// <summary>
        /// 选择状态发生变化的事件
        /// </summary>
        public event SelectStateChangeEventHandler SelectStateChange;
        internal void InitiationSelectStateChange()
        {
            // Raises the event with the current select bit; the null check covers the case where
            // no handler is attached.
            if (SelectStateChange != null)
                SelectStateChange(this, this.IsSelect);
        }

        private string mLayer;
        /// <summary>
        /// 图层名称
        /// </summary>
        public string Layer
        {
            get
            {
                if (mLayer != null) return mLayer;
                return "";
            }
            set
            {
                mLayer = value.Trim();
                // A blank or whitespace-only name is stored as null, and the getter then returns
                // the empty string.
                if (mLayer == "") mLayer = null;
            }
        }

        private uint mColor;
        /// <summary>
        /// 图形的颜色
        /// </summary>
        public Color Color
        {
            get
            {
                // Unpacks the ARGB word byte by byte; e.g. 0xFF102030 gives A=255, R=16, G=32,
                // B=48.
                int a = (int)(mColor >> 24);
                int r = (int)((mColor >> 16) & 0xFF);
                int g = (int)((mColor >> 8) & 0xFF);
                int b = (int)((mColor) & 0xFF);

                return Color.FromArgb(a, r, g, b);
            }
            set
            {
                mColor = (uint)value.ToArgb();
            }
        }

        /// <summary>
        /// 选择标志
        /// </summary>
        public bool IsSelect
        {
            // There is no setter here; the select bit only changes through the internal m_mode
            // field.
            get { return (m_mode & ModeSelect) == ModeSelect; }
        }

        /// <summary>
        /// 鼠标焦点状态
        /// </summary>
        public bool Focus
        {
             get { return (m_mode & ModeFocus) == ModeFocus; }
             // unchecked is needed because ~ModeFocus is the int -9, which becomes the byte 247
             // (every bit but 8); AND with it clears just the focus bit.
             set { if (value) m_mode |= ModeFocus; else m_mode &= unchecked((byte)~ModeFocus); }
        }

        /// <summary>
        /// 图形是否可见
        /// </summary>
        public bool Visible
        {
            // Visible when the hidden bit is clear, so a zero mode byte means visible, unselected
            // and unfocused.
            get { return (m_mode & ModeInvisible) == 0; }
            set { if (value) m_mode &= unchecked((byte)(~ModeInvisible)); else m_mode = ModeInvisible; }
        }

        protected virtual void Draw(Monitor g)
        {
        }

        /// <summary>
        /// The I_ methods are internal entry points that let code in this assembly call the
        /// protected virtual hooks.
        /// </summary>
        internal void I_Draw(Monitor g)
        {
            Draw(g);
        }

        /// <summary>
        /// 获取图形的编辑点
        /// </summary>
        /// <param name="gs">图形的编辑点</param>
        protected virtual void GetGrips(List<Grip> gs)
        {
        }

        internal void I_GetGrips(List<Grip> gs)
        {
            GetGrips(gs);
        }

        /// <summary>
        /// 移动编辑点
        /// </summary>
        /// <param name="gp">编辑点</param>
        /// <param name="v">夹点移动的向量值</param>
        protected virtual void MoveGrip(Grip gp, Vectorf v)
        {
        }
        internal void I_MoveGrip(Grip gp, Vectorf v)
        {
            MoveGrip(gp, v);
        }

        /// <summary>
        /// 矩阵变换
        /// </summary>
        /// <param name="m">矩阵</param>
        public virtual void Transform(MatrixF m)
        {
        }

        /// <summary>
        /// 图形拖动
        /// </summary>
        /// <param name="m">拖动矩阵</param>
        /// <param name="e">编辑器</param>
        /// <returns>返回真则是移动</returns>
        protected virtual bool Drag(MatrixF m, Editor e)
        {
            return false;
        }
        internal bool I_Drag(MatrixF m, Editor e)
        {
            return Drag(m, e);
        }

        /// <summary>
        /// 接收编辑器的输入数据
        /// </summary>
        /// <param name="edit">编辑器名字</param>
        /// <param name="value">编辑输入值</param>
        /// <returns>如果被控件接受返回真</returns>
        protected virtual bool ReceiveInput(string edit, string value)
        {
            return false;
        }
        internal bool I_ReceiveInput(string edit, string value)
        {
            return ReceiveInput(edit, value);
        }

        /// <summary>
        /// 将图形写入文件
        /// </summary>
        /// <param name="f">数据流</param>
        public virtual void WriteFile(FStream f)
        {
            // The version byte, color and layer must stay in this order, because ReadFile consumes
            // them in the same sequence.
            f.WriteByte(0); //版本
            f.WriteUInt32(mColor);
            f.WriteText(mLayer, Encoding.Default);
        }
        internal void I_WriteFile(FStream f)
        {
            WriteFile(f);
        }

        /// <summary>
        /// 从文件中读数据
        /// </summary>
        /// <param name="f">数据流</param>
        public virtual void ReadFile(FStream f)
        {
            // The version byte is read and discarded. The layer goes through the Layer setter, so
            // it is trimmed and a blank name becomes null.
            f.ReadByte(); //版本
            mColor = f.ReadUInt32();
            Layer = f.ReadText(Encoding.Default);
        }

        internal void I_ReadFile(FStream f)
        {
            ReadFile(f);
        }

        /// <summary>
        /// 图形克隆
        /// </summary>
        /// <returns></returns>
        public virtual Figure Clone()
        {
            Figure f = null;
            FStream ms = new FStream();
            WriteFile(ms);
            // Passing true lets Activator use a non-public parameterless constructor, so the
            // runtime type needs one. Only what WriteFile and ReadFile carry is copied; mode bits,
            // document and event handlers are not part of this round trip.
            f = (Figure)Activator.CreateInstance(this.GetType(), true);
            // Rewinds the stream so ReadFile starts at the version byte just written.
            ms.Position = 0;
            f.ReadFile(ms);
            return f;
        }
    }
}
