using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Grand;

namespace Snow
{
    /// <summary>
    /// A drawable object of a SnowDraw document. It draws itself into any Geometry (screen, print,
    /// bounds, explode, pick), saves its data through WriteFiele/ReadFiele, and is edited through
    /// grips, grip panels, typed input and double clicks. Subclasses need a parameterless
    /// constructor: files, Copy and undo records make them by type and then read their data.
    /// </summary>
    public abstract partial class Entity
    {
        /// <summary>The colour new entities start with; the hosts let the user pick it.</summary>
        public static Color DefaultColor = Color.White;

        /// <summary>
        /// Raised by a file writer that stores each entity's colour and layer in its own record
        /// header (014 Drawing); while it is true, WriteFiele and ReadFiele leave them out.
        /// </summary>
        public static bool WriteBase;

        public Color Color { get; set; }
        public string Layer { get; set; }
        /// <summary>Not saved: hiding is a view state that commands switch for a while.</summary>
        public bool Visible { get; set; }

        /// <summary>The document the entity belongs to; set by the SnowDraw that holds it.</summary>
        internal SnowDraw Document;

        protected Entity()
        {
            Color = DefaultColor;
            Layer = "";
            Visible = true;
        }

        public SnowDraw Doc()
        {
            return Document;
        }

        public abstract void Draw(Geometry g);

        /// <summary>Moves, rotates, scales or mirrors the entity. The base data has no geometry.</summary>
        public virtual void Transform(Matrax3d m)
        {
        }

        /// <summary>Call after changing the entity: rebuilds what subclasses derive and marks the document changed.</summary>
        public void Created()
        {
            CreatedEvent();
            if (Document != null)
                Document.IsChange = true;
        }

        /// <summary>Override to rebuild data derived from the saved data (faces, outlines...).</summary>
        public virtual void CreatedEvent()
        {
        }

        public virtual void WriteFiele(SnowFile f)
        {
            if (WriteBase)
                return;
            f.WriteColor(Color);
            f.WriteText(Layer ?? "", Encoding.UTF8);
        }

        public virtual void ReadFiele(SnowFile f)
        {
            if (WriteBase)
                return;
            Color = f.ReadColor();
            Layer = f.ReadText(Encoding.UTF8);
        }

        /// <summary>A new entity of the same type with the same saved data, made by writing and reading it back
        /// (a subclass adds what the data leaves out).</summary>
        public virtual Entity Copy()
        {
            Entity e = (Entity)Activator.CreateInstance(GetType(), true);
            e.FromBytes(ToBytes());
            e.Created();
            return e;
        }

        internal byte[] ToBytes()
        {
            SnowFile f = new SnowFile();
            WriteFiele(f);
            return f.ToArray();
        }

        internal void FromBytes(byte[] bs)
        {
            ReadFiele(new SnowFile(bs));
        }

        /// <summary>Adds the grips shown when the entity is selected; none by default.</summary>
        public virtual void GetGripPoints(List<Grip> grips)
        {
        }

        /// <summary>Applies a grip dragged by offset; by default the whole entity follows it.</summary>
        public virtual void MoveGripPoints(Grip g, Vector3d offset)
        {
            Transform(Matrax3d.CreateTranslated(offset));
        }

        /// <summary>Adds the small in-canvas panels shown when the entity is selected; none by default.</summary>
        public virtual void GetGripPanels(List<GripPanel> panels)
        {
        }

        /// <summary>Takes a value typed into text the entity marked with Geometry.EditText(key); true when taken.</summary>
        public virtual bool ReceiveInput(string key, object value)
        {
            return false;
        }

        /// <summary>True when the entity handled the double click itself.</summary>
        public virtual bool DoubleClickEdit(DoubleClickEntity e)
        {
            return false;
        }

        /// <summary>Extends the entity to the boundary of e; true when it changed.</summary>
        public virtual bool Extend(ExtendEntity e)
        {
            return false;
        }
    }
}
