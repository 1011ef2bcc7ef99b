namespace Etable
{
    /// <summary>
    /// The schedule document shown in a grid: its file and whether it has unsaved edits.
    /// </summary>
    public class E_Table
    {
        public string Path = "";
        public bool Modified;
    }
}
