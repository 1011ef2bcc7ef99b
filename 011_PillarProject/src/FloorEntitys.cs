using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// The entities of one floor, as the canvas loads them: the plan drawing cut from the DWG
    /// (entities of Snow's own types) and the floor's columns, walls, roofs and terrain (this
    /// program's entity types). The dimension styles of the drawing travel with it.
    /// In the floor file: the styles (name, style), then each entity as its type name and the bytes
    /// its WriteFiele writes; an entity whose type cannot be made is skipped on reading.
    /// </summary>
    internal class FloorEntitys : List<Entity>
    {
        private PillarFloor mFloor;
        internal Dictionary<string, DimType> mDimTypes = new Dictionary<string, DimType>();
        /// <summary>The canvas view this floor was left with (kept while the program runs).</summary>
        internal Matrax3d ShowMatrax;

        internal FloorEntitys()
        {
        }

        internal FloorEntitys(PillarFloor floor)
        {
            mFloor = floor;
        }

        internal static bool IsDwg(Entity e)
        {
            return e.GetType().Assembly != typeof(FloorEntitys).Assembly;
        }

        internal List<StickEntity> GetStickEnts() { return this.OfType<StickEntity>().ToList(); }
        internal List<WallTypeBase> Walls { get { return this.OfType<WallTypeBase>().ToList(); } }
        internal List<StickRoof> Roofs { get { return this.OfType<StickRoof>().ToList(); } }
        internal List<DiXingBase> FruEnts { get { return this.OfType<DiXingBase>().ToList(); } }
        internal List<Entity> GetDwgEnts() { return this.Where(IsDwg).ToList(); }

        internal void AddDwgEnts(IEnumerable<Entity> ents) { AddRange(ents); }
        internal void ClearDwg() { RemoveAll(IsDwg); }

        internal void Transform(Matrax3d m)
        {
            for (int i = 0; i < Count; i++) this[i].Transform(m);
        }

        /// <summary>Ties the floor's columns and walls to the floor (after reading or copying).</summary>
        internal void SetFloor(PillarFloor floor)
        {
            mFloor = floor;
            foreach (StickEntity st in GetStickEnts()) st.Floor = floor;
            foreach (WallTypeBase w in Walls) w.Floor = floor;
        }

        internal void WriteFile(SnowFile f)
        {
            f.WriteInt32(mDimTypes.Count);
            foreach (KeyValuePair<string, DimType> pair in mDimTypes)
            {
                f.WriteText(pair.Key, Encoding.UTF8);
                pair.Value.WriteFiele(f);
            }
            f.WriteInt32(Count);
            for (int i = 0; i < Count; i++)
            {
                SnowFile one = new SnowFile();
                this[i].WriteFiele(one);
                byte[] bs = one.ToArray();
                f.WriteText(this[i].GetType().FullName, Encoding.UTF8);
                f.WriteInt32(bs.Length);
                f.Write(bs);
            }
        }

        internal void ReadFile(SnowFile f)
        {
            Clear();
            mDimTypes.Clear();
            int count = f.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = f.ReadText(Encoding.UTF8);
                DimType dim = new DimType();
                dim.ReadFiele(f);
                mDimTypes[name] = dim;
            }
            count = f.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string typeName = f.ReadText(Encoding.UTF8);
                byte[] bs = new byte[f.ReadInt32()];
                f.Read(bs, bs.Length);
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
                if (type == null || !typeof(Entity).IsAssignableFrom(type)) continue;
                Entity e = (Entity)Activator.CreateInstance(type, true);
                e.ReadFiele(new SnowFile(bs));
                Add(e);
            }
            if (mFloor != null) SetFloor(mFloor);
        }
    }
}
