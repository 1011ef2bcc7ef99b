using System.Text;

namespace Grand
{
    /// <summary>
    /// An object that stores itself in an <see cref="FStream"/>. Read must take the fields back in
    /// the order and format Write stored them; nothing marks where an object starts or ends.
    /// </summary>
    public interface IFileObject
    {
        void Read(IReadObject f);
        void Write(IWriteObject f);
    }

    /// <summary>The reading side of <see cref="FStream"/> handed to <see cref="IFileObject.Read"/>.</summary>
    public interface IReadObject
    {
        byte ReadByte();
        bool ReadBool();
        ushort ReadUInt16();
        int ReadInt32();
        uint ReadUInt32();
        float ReadFloat();
        double ReadDouble();
        string ReadText(Encoding encoding);
        T ReadObject<T>() where T : IFileObject, new();
    }

    /// <summary>The writing side of <see cref="FStream"/> handed to <see cref="IFileObject.Write"/>.</summary>
    public interface IWriteObject
    {
        void WriteByte(byte value);
        void WriteBool(bool value);
        void WriteUInt16(ushort value);
        void WriteInt32(int value);
        void WriteUInt32(uint value);
        void WriteFloat(float value);
        void WriteDouble(double value);
        void WriteText(string text, Encoding encoding);
        void WriteObject<T>(T value) where T : IFileObject;
    }
}
