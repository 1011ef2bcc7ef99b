/*
 * Describes one beam connection point: a joint type and a "has fitting" flag packed into one byte,
 * plus a length, a span and an optional fitting. The joint type can be set directly, parsed from
 * text with ParseJointType, or shown by name through GetJointTypeName and ToString.
 * GetRequiredLength derives a length from the type, and ResolveFitting returns the fitting only
 * when the flag is set. Write and Read use the same field order, and the fitting is stored only
 * when the flag is set, so the two must stay in step.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using Grand;
namespace UtilityBeam {
public struct ConnPoint : IFileObject {
    /// <summary>
    /// Bit 7 (value 128) is the "has fitting" flag; bits 0 to 6 hold the BeamJieTouEnum value.
    /// </summary>
    byte jointFlags;
    internal ushort Length;
    internal uint Span;
    internal JB_ZJ Fitting;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal int GetRequiredLength() {
        var type = GetJointType();
        if (type == BeamJieTouEnum.套筒 || type == BeamJieTouEnum.反丝套筒) return 75;
        else if (type == BeamJieTouEnum.对焊) return 30;
        else return Math.Max(75, Length / 2);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal JB_ZJ ResolveFitting(JB_ZJ a) {
        return HasFitting()? Fitting:a;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal bool HasFitting() {
        return (jointFlags & 128) == 128;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void SetHasFitting(bool value) {
        // The index is 7, the top bit of a byte, so the clear mask is 0x7F. The other bits are
        // kept and only bit 7 is replaced.
        var index = (byte)(sizeof(byte) * 8 - 1);
        var clearMask = (byte)~(1 << index);
        var mask1 = (byte)(jointFlags & clearMask);
        var mask2 = (byte)((value)? 1 << index:0);
        jointFlags = (byte)(mask1 | mask2);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal BeamJieTouEnum GetJointType() {
        // Masking with 127 drops the fitting flag, so only bits 0 to 6 reach the enum.
        return (BeamJieTouEnum)(byte)(jointFlags & 127);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void SetJointType(BeamJieTouEnum value) {
        // Assigning the whole byte would overwrite bit 7, so the flag is saved first and put back
        // afterwards. Any high bit in the enum value is lost.
        var f = HasFitting();
        jointFlags = (byte)value;
        SetHasFitting(f);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal string GetJointTypeName() {
        var type = GetJointType();
        // Each known type maps to its own string-table entry. Any other value, including
        // BeamJieTouEnum.无, gives null.
        switch (type) {
            case BeamJieTouEnum.搭接: {
                return StringResources.StringTable.GetString2(52428);
            }
            case BeamJieTouEnum.单面焊: {
                return StringResources.StringTable.GetString2(52434);
            }
            case BeamJieTouEnum.对焊: {
                return StringResources.StringTable.GetString2(52440);
            }
            case BeamJieTouEnum.反丝套筒: {
                return StringResources.StringTable.GetString2(52446);
            }
            case BeamJieTouEnum.双面焊: {
                return StringResources.StringTable.GetString2(52452);
            }
            case BeamJieTouEnum.套筒: {
                return StringResources.StringTable.GetString2(52458);
            }
            default: {
                return null;
            }
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override string ToString() {
        // A null name is treated as empty by the concatenation. Length is appended only when it is
        // positive, so a zero length shows just the name.
        return (GetJointTypeName() +
               ((Length > 0)? Length.ToString() ?? "":
                                   ""));
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public ConnPoint(BeamJieTouEnum cType, ushort cLen, uint len) {
        // Every field of the struct is assigned before SetJointType is called, as C# requires
        // before an instance method runs in a struct constructor. As a result the fitting flag
        // starts cleared.
        jointFlags = byte.MinValue;
        Length = cLen;
        Span = len;
        Fitting = default(JB_ZJ);
        SetJointType(cType);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal bool MatchesPoint(ConnPoint a) {
        // Comparing the raw byte checks both the joint type and the fitting flag, but the Fitting
        // value itself is not compared.
        return (jointFlags == a.jointFlags &&
                Span == a.Span && Length == a.Length);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static BeamJieTouEnum ParseJointType(string a) {
        // Input is upper-cased before the comparisons, so matching ignores case. The argument must
        // not be null, since ToUpper is called on it.
        a = a.ToUpper();
        if (a == StringResources.StringTable.GetString2(52494) ||
           a == StringResources.StringTable.GetString2(52486) ||
           a == StringResources.StringTable.GetString2(52480) ||
           a == StringResources.StringTable.GetString2(52472) ||
           a == StringResources.StringTable.GetString2(52464)) return BeamJieTouEnum.搭接;
        else if (a == StringResources.StringTable.GetString2(52538) ||
                a == StringResources.StringTable.GetString2(52530) ||
                a == StringResources.StringTable.GetString2(52524) ||
                a == StringResources.StringTable.GetString2(52518) ||
                a == StringResources.StringTable.GetString2(52510) ||
                a == StringResources.StringTable.GetString2(52500)) return BeamJieTouEnum.对焊;
        else if (a == StringResources.StringTable.GetString2(52582) ||
                a == StringResources.StringTable.GetString2(52574) ||
                a == StringResources.StringTable.GetString2(52568) ||
                a == StringResources.StringTable.GetString2(52562) ||
                a == StringResources.StringTable.GetString2(52554) ||
                a == StringResources.StringTable.GetString2(52544)) return BeamJieTouEnum.套筒;
        else if (a == StringResources.StringTable.GetString2(52638) ||
                a == StringResources.StringTable.GetString2(52626) ||
                a == StringResources.StringTable.GetString2(52618) ||
                a == StringResources.StringTable.GetString2(52612) ||
                a == StringResources.StringTable.GetString2(52604) ||
                a == StringResources.StringTable.GetString2(52598) ||
                a == StringResources.StringTable.GetString2(52588)) return BeamJieTouEnum.反丝套筒;
        else if (a == StringResources.StringTable.GetString2(52696) ||
                a == StringResources.StringTable.GetString2(52686) ||
                a == StringResources.StringTable.GetString2(52678) ||
                a == StringResources.StringTable.GetString2(52672) ||
                a == StringResources.StringTable.GetString2(52662) ||
                a == StringResources.StringTable.GetString2(52654) ||
                a == StringResources.StringTable.GetString2(52644)) return BeamJieTouEnum.单面焊;
        else if (a == StringResources.StringTable.GetString2(52778) ||
                a == StringResources.StringTable.GetString2(52766) ||
                a == StringResources.StringTable.GetString2(52756) ||
                a == StringResources.StringTable.GetString2(52746) ||
                a == StringResources.StringTable.GetString2(52740) ||
                a == StringResources.StringTable.GetString2(52732) ||
                a == StringResources.StringTable.GetString2(52724) ||
                a == StringResources.StringTable.GetString2(52718) ||
                a == StringResources.StringTable.GetString2(52702)) return BeamJieTouEnum.双面焊;
        else return BeamJieTouEnum.无;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Write(IWriteObject f) {
        // Writes the flag byte first, then 16-bit Length, then 32-bit Span, with the fitting last
        // and only when bit 7 is set.
        f.WriteByte(jointFlags);
        f.WriteUInt16(Length);
        f.WriteUInt32(Span);
        if (HasFitting()) Fitting.Write(f);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Read(IReadObject f) {
        // The flags are read before anything else because the fitting bit decides whether a
        // fitting follows. This order must mirror Write. When the bit is clear, Fitting is not
        // read and keeps its previous value.
        jointFlags = f.ReadByte();
        Length = f.ReadUInt16();
        Span = f.ReadUInt32();
        if (HasFitting()) Fitting = f.ReadObject<JB_ZJ>();
    }
}
}
