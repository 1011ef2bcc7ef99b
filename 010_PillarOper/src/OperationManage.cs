namespace PillarOper
{
    /// <summary>
    /// Undo/redo of the detail editor's canvas: turns on the canvas's own history and steps it.
    /// </summary>
    class OperationManage
    {
        readonly Forming.Forming mForming;

        internal OperationManage(Forming.Forming f)
        {
            mForming = f;
            f.EnableRevoke = true;
        }

        internal void Undo()
        {
            mForming.Revoke();
        }

        internal void Mredo()
        {
            mForming.Redo();
        }

        /// <summary>Empties the history once the shown detail was swapped or replaced: setting the collection pops it.</summary>
        internal void Clear()
        {
            mForming.Entitys = mForming.Entitys;
        }
    }
}
