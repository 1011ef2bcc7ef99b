/*
 * Holds one beam record in a struct, with two boolean flags and a 6-bit handrail value packed into
 * the flg byte, next to ids, an angle, a slide value and two measured quantities. The bit
 * accessors and both Tesuri properties share flg, so each setter must leave the other bits alone.
 * CalUp derives Slide from Length, TryMerge folds a matching record into this one, and Write and
 * Read keep one fixed field order behind a version byte.
 */
using Snow;
using Grand;
using Etable;

namespace UtilityBeam
{
    public struct BeamKou : IFileObject
    {
        /// <summary>
        /// Bit 7 of flg, with MASK_YEI at bit 6 and Tesuri in bits 0–5, so the three fields never
        /// overlap.
        /// </summary>
        const int MASK_RESTRAINT = 0x80;
        const int MASK_YEI = 0x40;

        private byte flg; // bits 76543210
                          //      m y hhhhhh
                          //     hhhhhh: 手摺区分
                          //     y:  0 = 60,  1 = 45
                          //     m:  長さあり

        internal int dibaTheta;
        internal ushort Id;
        internal ushort pangId;
        internal ushort Slide;
        internal SL_JB_ZJ Length;
        internal JB_ZJ Repellent;
        /// <summary>
        /// 角度
        /// </summary>
        internal int AngleCor
        {
            get
            {
                return (IsYei()) ? 45 : 60;
            }
        }

        internal bool IsRestraint()
        {
            return (flg & MASK_RESTRAINT) == MASK_RESTRAINT;
        }

        internal void SetRestraint(bool value)
        {
            // Clearing the bit first makes false turn it off; it is set again only for true.
            flg &= unchecked((byte)~MASK_RESTRAINT);
            if(value) flg |= (byte)MASK_RESTRAINT;
        }

        internal bool IsYei()
        {
            return (flg & MASK_YEI) == MASK_YEI;
        }

        internal void SetYei(bool value)
        {
            flg &= unchecked((byte)~MASK_YEI);
            if(value) flg |= (byte)MASK_YEI;
        }
        
        /// <summary>
        /// 手摺区分
        /// </summary>
        internal int Tesuri
        {
            get
            {
                return flg & 63;
            }
            set
            {
                // Keep the top two flag bits (192 = 0xC0) and replace the low six, so values wrap
                // modulo 64: flg 0xC5 with value 10 gives 0xCA, and 70 is stored as 6.
                value &= 63;
                flg &= 192;
                flg |= (byte)value;
            }
        }

        /// <summary>
        /// 表示文字列
        /// </summary>
        internal string Tesuri1
        {
            get
            {
                // The Repellent suffix is shown only when its ZJ part is nonzero.
                if(Repellent.ZJ == 0)
                    return Tesuri.ToString() ?? "";
                else
                    return Tesuri.ToString() + Repellent.RepString;
            }
            set
            {
                // The input is parsed together with a fixed table string; its SL part becomes the
                // 6-bit Tesuri and its JB and ZJ parts become Repellent.
                SL_JB_ZJ a = new SL_JB_ZJ(value + StringResources.StringTable.GetString2(45648));
                Tesuri = a.SL;
                Repellent = new JB_ZJ(a.JB, a.ZJ);
            }
        }

        internal void CalUp()
        {
            // Slide is recomputed only for restrained records; otherwise it keeps its stored
            // value.
            if(!IsRestraint()) return;
            Slide = BeamSettings.GeometryHelpers.UserSettings.ToSlide((JB_ZJ)Length);
        }

        internal bool TryMerge(BeamKou a)
        {
            // 内容を比較する
            if(flg != a.flg) return false;
            if(pangId != a.pangId) return false;
            if(Id != a.Id) return false;
            if(Length != a.Length) return false;

            // Only records equal in flags, ids and Length merge; the handrail values and Length.SL
            // are summed, and Length is copied out and written back because it is a struct.
            Tesuri += a.Tesuri;
            var b = Length;
            b.SL += a.Length.SL;
            Length = b;
            return true;
        }

        public void Write(IWriteObject file)
        {
            // Read must take the fields in this same order; the version byte lets it skip
            // Repellent for version 0 data.
            file.WriteByte(1); // Ver
            file.WriteByte(flg);
            file.WriteInt32(dibaTheta);
            file.WriteUInt16(Id);
            file.WriteUInt16(pangId);
            file.WriteUInt16(Slide);
            Length.Write(file);
            Repellent.Write(file); 
        }

        public void Read(IReadObject file)
        {
            var Ver = file.ReadByte();
            flg = file.ReadByte();
            dibaTheta = file.ReadInt32();
            Id = file.ReadUInt16();
            pangId = file.ReadUInt16();
            Slide = file.ReadUInt16();
            Length = file.ReadObject<SL_JB_ZJ>();
            // Version 0 data carries no Repellent, so the field keeps its default value.
            if(Ver > 0) Repellent = file.ReadObject<JB_ZJ>();
        }

        public override string ToString()
        {
            string tx = "";
            // Only restrained records include the Length text.
            if(IsRestraint()) {
                tx = StringResources.StringTable.GetString2(45656) + Length.ToString() + StringResources.StringTable.GetString2(45668);
            } else tx = StringResources.StringTable.GetString2(45676);

            return tx + StringResources.StringTable.GetString2(45686) + Id.ToString() + StringResources.StringTable.GetString2(45696) + pangId.ToString() + StringResources.StringTable.GetString2(45710);
        }
    }
}
