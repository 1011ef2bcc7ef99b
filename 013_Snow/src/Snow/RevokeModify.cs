namespace Snow
{
    /// <summary>
    /// An undo record of one entity: its saved data (WriteFiele) from before a change. Revoke puts
    /// it back and keeps the data it replaced, so a second Revoke redoes the change.
    /// </summary>
    public class RevokeModify
    {
        public readonly Entity Entity;
        byte[] data;

        public RevokeModify(Entity e) : this(e, e.ToBytes()) { }

        /// <summary>With data written by e.WriteFiele earlier (a snapshot the caller kept).</summary>
        public RevokeModify(Entity e, byte[] data)
        {
            Entity = e;
            this.data = data;
        }

        public void Revoke()
        {
            byte[] now = Entity.ToBytes();
            Entity.FromBytes(data);
            data = now;
            Entity.Created();
        }
    }
}
