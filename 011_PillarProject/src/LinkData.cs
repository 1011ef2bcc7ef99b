/*
 * Stores the per-ID settings of a link bar (lengths, a type, a length text and two hook values)
 * and saves them in two formats, a binary FStream and an XML node tree. GetState turns the set
 * fields into a bit mask. Both writers use that mask so that only set fields are stored, and skip
 * the record entirely when nothing is set. The binary reader mirrors the writer's field order,
 * while the XML reader rebuilds a new instance and rejects empty or out-of-range records.
 */
using Grand;
using PillarOper;
using System.Text;

namespace PillarProject
{
    class LinkData
    {
        /// <summary>Values of GetState().</summary>
        internal static class State
        {
            /// <summary>Nothing set.</summary>
            internal const int None = 0;
        }

        public byte ID;
        public int LLenght;
        public int HLenght;
        private int mJType;
        public string JLenght;
        public int JLenghtValue;
        public string BWg;        //底筋弯钩
        public int TWg;         //头筋弯钩

        /// <summary>
        /// Changing the type clears the length text and its parsed value, because that text only
        /// counts for types above 2 (see GetState).
        /// </summary>
        public int JtType { get { return mJType; } set { mJType = value; JLenght = ""; JLenghtValue = -1; } }

        public LinkData(byte id)   //构造
        {
            LLenght = -1;
            HLenght = -1;
            mJType = 1;
            JLenght = "";
            JLenghtValue = -1;
            BWg = "";
            TWg = -1;
            ID = id;
        }

        /// <summary>
        /// Copies every setting except ID. JLenghtValue is reset to -1 rather than copied, so it
        /// has to be worked out again from JLenght.
        /// </summary>
        public void SetData(LinkData data)
        {
            LLenght = data.LLenght;
            HLenght = data.HLenght;
            mJType = data.mJType;
            JLenght = data.JLenght;
            JLenghtValue = -1;
            BWg = data.BWg;
            TWg = data.TWg;
        }
        /// <summary>
        /// Each bit marks one set field. For example, LLenght=300 and mJType=3 with an empty
        /// JLenght give 0x01|0x04 = 0x05.
        /// </summary>
        public int GetState()
        {
            int state = 0;  //0是没有任何设置;  有任设置之一，就存储
            if (LLenght > 0) state |= 0x01;
            if (HLenght > 0) state |= 0x02;
            if (mJType > 0) state |= 0x04;
            // The length text is only stored for types above 2, so a text left over with type 1 or
            // 2 is dropped on save.
            if (mJType > 2 && JLenght != "") state |= 0x08;
            if (BWg != "") state |= 0x10;
            if (TWg > 0) state |= 0x20;
            return state;
        }
        /// <summary>
        /// Unlike the constructor, this also sets ID to 0, so ReadFile must read the ID back
        /// afterwards.
        /// </summary>
        public void SetDefault() //重置
        {
            ID = 0;
            LLenght = -1;
            HLenght = -1;
            mJType = 1;
            JLenght = "";
            JLenghtValue = -1;
            BWg = "";
            TWg = -1;
        }

        public void WriteFile(FStream f)
        {
            int state = GetState();
            if (state != 0) //其中一项被设置，都要存
            {
                // Leading zero byte. ReadFile reads and discards it, so both methods must keep it
                // in the same position.
                f.WriteByte(0);

                f.WriteByte(ID);
                f.WriteByte((byte)state);

                // The fields are written in bit order, and ReadFile reads them in the same order.
                // Reordering either method would misalign the stream.
                if ((state & 0x01) == 0x01) f.WriteInt32(LLenght);
                if ((state & 0x02) == 0x02) f.WriteInt32(HLenght);
                if ((state & 0x04) == 0x04) f.WriteByte((byte)mJType);
                if ((state & 0x08) == 0x08) f.WriteText(JLenght, Encoding.UTF8);
                if ((state & 0x10) == 0x10) f.WriteText(BWg, Encoding.UTF8);
                if ((state & 0x20) == 0x20) f.WriteInt32(TWg);
            }
        }
        public void ReadFile(FStream f)
        {
            // Clearing first means any field whose bit is off in the stored mask ends up with its
            // default value rather than a stale one.
            SetDefault();
            f.ReadByte();
            ID = f.ReadByte();
            int state = f.ReadByte();
            if ((state & 0x01) == 0x01) LLenght = f.ReadInt32();
            if ((state & 0x02) == 0x02) HLenght = f.ReadInt32();
            if ((state & 0x04) == 0x04) mJType = f.ReadByte();
            if ((state & 0x08) == 0x08) JLenght = f.ReadText(Encoding.UTF8);
            if ((state & 0x10) == 0x10) BWg = f.ReadText(Encoding.UTF8);
            if ((state & 0x20) == 0x20) TWg = f.ReadInt32();
        }

        /// <summary>
        /// Returns true at the first SignalSteels entry whose truncated hash equals ID. It returns
        /// false if there is none, including when the list is empty.
        /// </summary>
        public bool IsUseless()
        {
            foreach (var steel in PillarForm.FloorGridView.SignalSteels)
            {
                // The bar group's hash code cut to a byte, as it keys LinkDatas, is compared with the ID.
                if ((byte)steel.JB.GetHashCode() == ID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when a node was added, which happens when at least one field is set.
        /// </summary>
        public bool WriteFile(XmlWriteNode node)
        {
            int state = GetState();
            if (state != 0) //其中一项被设置，都要存
            {
                var temp = new XmlWriteNode(PString.JsonDef.LNKDAT);
                temp.Add(PString.JsonDef.ID, (object)ID);
                if ((state & 0x04) == 0x04) temp.Add(PString.JsonDef.JTYP, (object)mJType);
                if ((state & 0x01) == 0x01) temp.Add(PString.JsonDef.LEN, (object)LLenght);
                if ((state & 0x02) == 0x02) temp.Add(PString.JsonDef.HLEN, (object)HLenght);
                if ((state & 0x08) == 0x08) temp.Add(PString.JsonDef.JLEN, (object)JLenght);
                if ((state & 0x10) == 0x10) temp.Add(PString.JsonDef.BWG, (object)BWg);
                if ((state & 0x20) == 0x20) temp.Add(PString.JsonDef.TWG, (object)TWg);
                node.Add(temp);
                return true;
            }
            return false;
        }
        public static LinkData ReadFile(XmlReadNode node)
        {
            int id = node.Read<int>(PString.JsonDef.ID, 0);
            // The ID must fit in the byte field. 0 is rejected along with values above 255.
            if (id == 0 || id > 255) return null;

            LinkData ln = new LinkData((byte)id);
            ln.LLenght = node.Read<int>(PString.JsonDef.LEN, -1);
            ln.HLenght = node.Read<int>(PString.JsonDef.HLEN, -1);
            // The type defaults to 0 here rather than 1, so that a missing type does not set bit
            // 0x04 and make an empty record look set.
            ln.mJType = node.Read<int>(PString.JsonDef.JTYP, 0);
            ln.JLenght = node.Read<string>(PString.JsonDef.JLEN, "");
            ln.BWg = node.Read<string>(PString.JsonDef.BWG, "");
            ln.TWg = node.Read<int>(PString.JsonDef.TWG, -1);
            // For example, a node holding only ID=5 gives state 0 and yields null.
            if (ln.GetState() == 0) return null;
            // After the emptiness check, a missing type is restored to the constructor default of
            // 1.
            if (ln.mJType == 0) ln.mJType = 1;
            return ln;
        }

        /// <summary>
        /// JLenghtValue is not copied, so the clone keeps the constructor's -1.
        /// </summary>
        public LinkData Clone()
        {
            return new LinkData(ID)
            {
                LLenght = this.LLenght,
                HLenght = this.HLenght,
                mJType = this.mJType,
                JLenght = this.JLenght,
                BWg = this.BWg,
                TWg = this.TWg,
            };
        }
    }
}
