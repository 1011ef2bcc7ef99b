/*
 * Stores a code and a text, writes the code as one byte and then the text, and reads them back in
 * that same order.
 */
using Grand;

internal class FileRecord : IFileObject
{
    internal int Code;
    internal string Text;
    internal bool IsFlagged;

    public FileRecord(int code, string text)
    {
        IsFlagged = false;
        Code = code;
        Text = text;
    }

    public FileRecord()
    {
        IsFlagged = false;
    }

    public void Write(IWriteObject writer)
    {
        // Only the low eight bits are kept, so a code of 300 reads back as 44.
        writer.WriteByte((byte)Code);
        writer.WriteText(Text, GalriLio.VerClass.TextEncoding);
    }

    public void Read(IReadObject reader)
    {
        Code = reader.ReadByte();
        Text = reader.ReadText(GalriLio.VerClass.TextEncoding);
    }
}
