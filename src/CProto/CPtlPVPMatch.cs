/*
 * Message types that each extend ProtocolHead and write their fields after a 13-byte header.
 * Encode packs the fields in declaration order from startIndex + 13 through a TPackBuffer, then
 * stores payload plus 13 in Len and returns that total through buffersize. Only after that does
 * the base class write the header at index 0, because the header carries Len. Decode reads the
 * same fields in the same order, rebuilds arrays and nested records, sets Len the same way, reads
 * the header from index 0 and returns only the payload size. Arrays travel as a short count
 * followed by the elements.
 */
using CProto;
using Protocol;

namespace CProto
{
    /// <summary>
    /// The payload is a single int formation index, so the whole message is the header plus that
    /// one value.
    /// </summary>
    public class CMD_PVP_MATCH_REQCS : ProtocolHead
    {
        public int m_nFormationIndex;
        public CMD_PVP_MATCH_REQCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Packing starts 13 bytes past startIndex so the header has room. On entry, buffersize
            // is the capacity handed to the packer.
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_nFormationIndex);
            // buffersize is reused as an output: it first holds the payload size, then payload
            // plus header, which is what the caller gets back. If the int is packed in 4 bytes,
            // that is 17.
            buffersize = packobj.GetSize();
            // Len is a ushort, so a payload above 65522 bytes wraps when cast.
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            // The header is written last because Len is known only once the payload is packed. It
            // goes to index 0 with a fixed size of 13.
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        /// <summary>
        /// Mirrors Encode field by field. The return value counts only payload bytes, while Len
        /// adds the 13 header bytes.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_nFormationIndex = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            // The header is read from index 0 after the payload, using a fixed length of 13.
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// Carries a formation as a short count followed by that many unsigned values, each sent as an
    /// int.
    /// </summary>
    public class CMD_PVP_MATCH_REQSC : ProtocolHead
    {
        /// <summary>
        /// Encode trusts this count rather than m_uFormation.Length. If the array is shorter, it
        /// throws IndexOutOfRangeException.
        /// </summary>
        public short m_uFormation_arraylen;
        public uint[] m_uFormation;
        public CMD_PVP_MATCH_REQSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackShort(m_uFormation_arraylen);     
            for (int i = 0; i < m_uFormation_arraylen; i++)
            {
                // In the default unchecked context, the cast keeps the bit pattern. So 4294967295
                // goes out as -1, and the (uint) cast in Decode restores 4294967295.
                packobj.PackInt((int)this.m_uFormation[i]);
            }
            
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uFormation_arraylen = unpackobj.UnPackShort();           
            // A zero count gives an empty array rather than null. A negative count read from the
            // buffer makes the allocation throw OverflowException.
            this.m_uFormation = new uint[this.m_uFormation_arraylen];
            for (int i = 0; i < m_uFormation_arraylen; i++)
            {
                this.m_uFormation[i] = (uint)unpackobj.UnPackInt();
            }
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is one int, m_reserve, which is packed and unpacked but never interpreted here.
    /// </summary>
    public class CMD_PVP_MATCH_CANCELCS : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_MATCH_CANCELCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            // GetSize is read after the last field, so the returned size covers exactly what this
            // Decode consumed.
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// Same one-int layout as the cancel request, so only the message type tells the two apart.
    /// </summary>
    public class CMD_PVP_MATCH_CANCELSC : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_MATCH_CANCELSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is two short-counted uint lists in a fixed order: the sort list, then the scroll
    /// list. Nothing on the wire marks where one list ends, so Decode must read them in this same
    /// order.
    /// </summary>
    public class CMD_PVP_FIGHT_BEGIN_CONFIRMCS : ProtocolHead
    {
        public short m_uSortList_arraylen;
        public uint[] m_uSortList;
        public short m_uScroll_arraylen;
        public uint[] m_uScroll;
        public CMD_PVP_FIGHT_BEGIN_CONFIRMCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackShort(m_uSortList_arraylen);
            for (int i = 0; i < m_uSortList_arraylen; i++)
            {
                packobj.PackInt((int)this.m_uSortList[i]);
            }
            // The second count follows straight after the last sort-list element. With 4-byte
            // ints, counts of 2 and 1 give 2+8+2+4 = 16 payload bytes.
            packobj.PackShort(m_uScroll_arraylen);
            for (int j = 0; j < m_uScroll_arraylen; j++)
            {
                packobj.PackInt((int)this.m_uScroll[j]);
            }
            
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            // Each count is read just before its list, so a wrong first count shifts the position
            // where the second count is read.
            this.m_uSortList_arraylen = unpackobj.UnPackShort();           
            this.m_uSortList = new uint[this.m_uSortList_arraylen];
            for (int i = 0; i < m_uSortList_arraylen; i++)
            {
                this.m_uSortList[i] = (uint)unpackobj.UnPackInt();
            }
            this.m_uScroll_arraylen = unpackobj.UnPackShort();           
            this.m_uScroll = new uint[this.m_uScroll_arraylen];
            for (int j = 0; j < m_uScroll_arraylen; j++)
            {
                this.m_uScroll[j] = (uint)unpackobj.UnPackInt();
            }
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is one int, carried but not interpreted here.
    /// </summary>
    public class CMD_PVP_FIGHT_BEGIN_CONFIRMSC : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_FIGHT_BEGIN_CONFIRMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// Three uint fields, then two nested PvpPlayerData records, the self record before the enemy
    /// record.
    /// </summary>
    public class CMD_PVP_FIGHT_INITSC : ProtocolHead
    {
        public uint m_uRandSeed;
        public uint m_uFlag;
        public uint m_uIsEnemyRobot;
        public PvpPlayerData m_self;
        public PvpPlayerData m_enemy;
        public CMD_PVP_FIGHT_INITSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt((int)this.m_uRandSeed);
            packobj.PackInt((int)this.m_uFlag);
            packobj.PackInt((int)this.m_uIsEnemyRobot);
            // The nested record is encoded directly into buffer at the packer's current position.
            // Its capacity is what remains after the bytes packed so far, and its reported size
            // then goes to SetPointOffset so the next record starts after it.
            int offset_m_self = packobj.GetCurrentPosition();
            // buffersize still holds the caller's capacity here. It is overwritten only after both
            // records are encoded, so moving that assignment earlier would corrupt these
            // remaining-space figures.
            int buffersize_m_self = buffersize - packobj.GetSize();
            this.m_self.Encode(ref buffer, ref buffersize_m_self, offset_m_self);
            packobj.SetPointOffset(buffersize_m_self);
            int offset_m_enemy = packobj.GetCurrentPosition();
            int buffersize_m_enemy = buffersize - packobj.GetSize();
            this.m_enemy.Encode(ref buffer, ref buffersize_m_enemy, offset_m_enemy);
            packobj.SetPointOffset(buffersize_m_enemy);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uRandSeed = (uint)unpackobj.UnPackInt();
            this.m_uFlag = (uint)unpackobj.UnPackInt();
            this.m_uIsEnemyRobot = (uint)unpackobj.UnPackInt();
            // Decode creates fresh instances, so any earlier m_self or m_enemy objects are
            // replaced, not reused.
            this.m_self = new PvpPlayerData();
            int offset_m_self = unpackobj.GetCurrentPosition();
            // The nested Decode is bounded by the same tailIndex as the outer message. Its return
            // value goes to SetPointOffset to move the reader past the record.
            int offset_m_self2 = this.m_self.Decode(ref buffer, offset_m_self, tailIndex);
            unpackobj.SetPointOffset(offset_m_self2);
            this.m_enemy = new PvpPlayerData();
            int offset_m_enemy = unpackobj.GetCurrentPosition();
            int offset_m_enemy2 = this.m_enemy.Decode(ref buffer, offset_m_enemy, tailIndex);
            unpackobj.SetPointOffset(offset_m_enemy2);
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// Layout: two uints, a nested Pack_BattleInstruction, an int, two short-counted PvpMerStatus
    /// arrays and a short-counted uint list.
    /// </summary>
    public class CMD_PVP_FIGHT_ACTIONCS : ProtocolHead
    {
        public uint m_uActionFromPlayer;
        public uint m_uActType;
        public Pack_BattleInstruction m_uAction;
        public int m_nChatItemIndex;
        /// <summary>
        /// This count and m_enemyStatus_arraylen drive the Encode loops, so each must not exceed
        /// its array's length.
        /// </summary>
        public short m_selfStatus_arraylen;
        public PvpMerStatus[] m_selfStatus;

        public short m_enemyStatus_arraylen;
        public PvpMerStatus[] m_enemyStatus;
        
        public short m_uSortList_arraylen;
        public uint[] m_uSortList;
        public CMD_PVP_FIGHT_ACTIONCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt((int)this.m_uActionFromPlayer);
            packobj.PackInt((int)this.m_uActType);
            // The instruction is encoded in place at the current position, and the size it reports
            // goes to SetPointOffset before m_nChatItemIndex is packed after it.
            int offset_m_uAction = packobj.GetCurrentPosition();
            int buffersize_m_uAction = buffersize - packobj.GetSize();
            this.m_uAction.Encode(ref buffer, ref buffersize_m_uAction, offset_m_uAction);
            packobj.SetPointOffset(buffersize_m_uAction);
            packobj.PackInt(this.m_nChatItemIndex);
            packobj.PackShort(m_selfStatus_arraylen);
            // Each status is encoded in place like a nested record. Its offset comes from the
            // packer, its capacity is the caller's buffersize minus the bytes packed so far, and
            // its size is fed back through SetPointOffset.
            for (int i = 0; i < m_selfStatus_arraylen; i++)
            {
                PvpMerStatus tmp = m_selfStatus[i];
                int offset = packobj.GetCurrentPosition();
                int size = buffersize - packobj.GetSize();
                tmp.Encode(ref buffer, ref size, offset);
                packobj.SetPointOffset(size);
            }
            packobj.PackShort(m_enemyStatus_arraylen);
            for (int i = 0; i < m_enemyStatus_arraylen; i++)
            {
                PvpMerStatus tmp = m_enemyStatus[i];
                int offset = packobj.GetCurrentPosition();
                int size = buffersize - packobj.GetSize();
                tmp.Encode(ref buffer, ref size, offset);
                packobj.SetPointOffset(size);
            }
            // The uint list is packed last. A status array that encoded more bytes than expected
            // therefore moves where this count lands.
            packobj.PackShort(m_uSortList_arraylen);
            for (int j = 0; j < m_uSortList_arraylen; j++)
            {
                packobj.PackInt((int)this.m_uSortList[j]);
            }
            // buffersize is replaced only here; every nested encode above still needed the
            // caller's original capacity.
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uActionFromPlayer = (uint)unpackobj.UnPackInt();
            this.m_uActType = (uint)unpackobj.UnPackInt();
            // A new instruction object is created before decoding, so the decoded value never
            // shares state with a previous one.
            this.m_uAction = new Pack_BattleInstruction();
            int offset_m_uAction = unpackobj.GetCurrentPosition();
            int offset_m_uAction2 = this.m_uAction.Decode(ref buffer, offset_m_uAction, tailIndex);
            unpackobj.SetPointOffset(offset_m_uAction2);
            this.m_nChatItemIndex = unpackobj.UnPackInt();
            this.m_selfStatus_arraylen = unpackobj.UnPackShort();           
            this.m_selfStatus = new PvpMerStatus[this.m_selfStatus_arraylen];
            // Elements are decoded one at a time at the current position. Each status's length
            // comes from its own Decode, not from a fixed stride.
            for(int i=0;i< m_selfStatus_arraylen;i++)
            {
                int offset = unpackobj.GetCurrentPosition();
                PvpMerStatus ele = new PvpMerStatus();
                int tmpOffset = ele.Decode(ref buffer, offset, tailIndex);
                unpackobj.SetPointOffset(tmpOffset);
                this.m_selfStatus[i] = ele;
            }
            // The enemy count is read right where the last self status ended. The self array must
            // therefore be fully consumed before this line.
            this.m_enemyStatus_arraylen = unpackobj.UnPackShort();           
            this.m_enemyStatus = new PvpMerStatus[this.m_enemyStatus_arraylen];
            for (int i = 0; i < m_enemyStatus_arraylen; i++)
            {
                int offset = unpackobj.GetCurrentPosition();
                PvpMerStatus ele = new PvpMerStatus();
                int tmpOffset = ele.Decode(ref buffer, offset, tailIndex);
                unpackobj.SetPointOffset(tmpOffset);
                this.m_enemyStatus[i] = ele;
            }
            this.m_uSortList_arraylen = unpackobj.UnPackShort();           
            this.m_uSortList = new uint[this.m_uSortList_arraylen];
            for (int j = 0; j < m_uSortList_arraylen; j++)
            {
                this.m_uSortList[j] = (uint)unpackobj.UnPackInt();
            }
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is one int, m_reserve, with no further structure.
    /// </summary>
    public class CMD_PVP_FIGHT_ACTIONSC : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_FIGHT_ACTIONSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// Same body as the action request, except that the leading fields are m_uStatus, m_uFlag and
    /// m_uActType. That adds one int before the nested instruction, and both Encode and Decode must
    /// keep that order.
    /// </summary>
    public class CMD_PVP_FIGHT_SYNCSC : ProtocolHead
    {
        public uint m_uStatus;
        public uint m_uFlag;
        public uint m_uActType;
        public Pack_BattleInstruction m_uAction;
        public int m_nChatItemIndex;
        public short m_selfStatus_arraylen;
        public PvpMerStatus[] m_selfStatus;
        public short m_enemyStatus_arraylen;
        public PvpMerStatus[] m_enemyStatus;
        public short m_uSortList_arraylen;
        public uint[] m_uSortList;
        public CMD_PVP_FIGHT_SYNCSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt((int)this.m_uStatus);
            packobj.PackInt((int)this.m_uFlag);
            packobj.PackInt((int)this.m_uActType);
            int offset_m_uAction = packobj.GetCurrentPosition();
            // The capacity for the instruction is the caller's buffersize minus the three ints
            // already packed.
            int buffersize_m_uAction = buffersize - packobj.GetSize();
            this.m_uAction.Encode(ref buffer, ref buffersize_m_uAction, offset_m_uAction);
            packobj.SetPointOffset(buffersize_m_uAction);
            packobj.PackInt(this.m_nChatItemIndex);
            packobj.PackShort(m_selfStatus_arraylen);
            for (int i = 0; i < m_selfStatus_arraylen; i++)
            {
                PvpMerStatus tmp = m_selfStatus[i];
                int offset = packobj.GetCurrentPosition();
                int size = buffersize - packobj.GetSize();
                tmp.Encode(ref buffer, ref size, offset);
                packobj.SetPointOffset(size);
            }
            packobj.PackShort(m_enemyStatus_arraylen);
            // The enemy statuses use the same in-place pattern as the self statuses, and their
            // offset follows the last self status.
            for (int i = 0; i < m_enemyStatus_arraylen; i++)
            {
                PvpMerStatus tmp = m_enemyStatus[i];
                int offset = packobj.GetCurrentPosition();
                int size = buffersize - packobj.GetSize();
                tmp.Encode(ref buffer, ref size, offset);
                packobj.SetPointOffset(size);
            }
            packobj.PackShort(m_uSortList_arraylen);
            for (int j = 0; j < m_uSortList_arraylen; j++)
            {
                packobj.PackInt((int)this.m_uSortList[j]);
            }
            // This assignment comes after all nested encodes, because each of them needed the
            // caller's original capacity.
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uStatus = (uint)unpackobj.UnPackInt();
            this.m_uFlag = (uint)unpackobj.UnPackInt();
            this.m_uActType = (uint)unpackobj.UnPackInt();
            // A fresh instruction is created here; its Decode return value advances the reader
            // past it.
            this.m_uAction = new Pack_BattleInstruction();
            int offset_m_uAction = unpackobj.GetCurrentPosition();
            int offset_m_uAction2 = this.m_uAction.Decode(ref buffer, offset_m_uAction, tailIndex);
            unpackobj.SetPointOffset(offset_m_uAction2);
            this.m_nChatItemIndex = unpackobj.UnPackInt();
            this.m_selfStatus_arraylen = unpackobj.UnPackShort();
            this.m_selfStatus = new PvpMerStatus[this.m_selfStatus_arraylen];
            for (int i = 0; i < m_selfStatus_arraylen; i++)
            {
                int offset = unpackobj.GetCurrentPosition();
                PvpMerStatus ele = new PvpMerStatus();
                int tmpOffset = ele.Decode(ref buffer, offset, tailIndex);
                unpackobj.SetPointOffset(tmpOffset);
                this.m_selfStatus[i] = ele;
            }
            // A negative enemy count read here makes the array allocation throw OverflowException.
            this.m_enemyStatus_arraylen = unpackobj.UnPackShort();
            this.m_enemyStatus = new PvpMerStatus[this.m_enemyStatus_arraylen];
            for (int i = 0; i < m_enemyStatus_arraylen; i++)
            {
                int offset = unpackobj.GetCurrentPosition();
                PvpMerStatus ele = new PvpMerStatus();
                int tmpOffset = ele.Decode(ref buffer, offset, tailIndex);
                unpackobj.SetPointOffset(tmpOffset);
                this.m_enemyStatus[i] = ele;
            }
            this.m_uSortList_arraylen = unpackobj.UnPackShort();
            this.m_uSortList = new uint[this.m_uSortList_arraylen];
            for (int j = 0; j < m_uSortList_arraylen; j++)
            {
                this.m_uSortList[j] = (uint)unpackobj.UnPackInt();
            }
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is one int, m_uSuc, packed and unpacked without any cast.
    /// </summary>
    public class CMD_PVP_FIGHT_VERIFYCS : ProtocolHead
    {
        public int m_uSuc;
        public CMD_PVP_FIGHT_VERIFYCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_uSuc);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uSuc = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// Three ints, then a nested PvpFightSimpleRecord. m_uWiner and m_uKillScoreChg are unsigned,
    /// and m_nScoreChg is signed.
    /// </summary>
    public class CMD_PVP_FIGHT_VERIFYSC : ProtocolHead
    {
        public uint m_uWiner;
        public int m_nScoreChg;
        public uint m_uKillScoreChg;
        public PvpFightSimpleRecord m_stSimpleFightRec;
        public CMD_PVP_FIGHT_VERIFYSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt((int)this.m_uWiner);
            // m_nScoreChg is packed without a cast, so a negative change such as -15 goes out and
            // comes back as -15.
            packobj.PackInt(this.m_nScoreChg);
            packobj.PackInt((int)this.m_uKillScoreChg);
            // The locals are named FightRecord, but the value encoded is m_stSimpleFightRec. Its
            // size goes to SetPointOffset after it is encoded.
            int offset_m_FightRecord = packobj.GetCurrentPosition();
            int buffersize_m_FightRecord = buffersize - packobj.GetSize();
            this.m_stSimpleFightRec.Encode(ref buffer, ref buffersize_m_FightRecord, offset_m_FightRecord);
            packobj.SetPointOffset(buffersize_m_FightRecord);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_uWiner = (uint)unpackobj.UnPackInt();
            this.m_nScoreChg = unpackobj.UnPackInt();
            this.m_uKillScoreChg = (uint)unpackobj.UnPackInt();
            // Decode always builds a new record before reading, so m_stSimpleFightRec is never
            // left holding an earlier message's data.
            this.m_stSimpleFightRec = new PvpFightSimpleRecord();
            int offset_m_FightRecord = unpackobj.GetCurrentPosition();
            int offset_m_FightRecord2 = this.m_stSimpleFightRec.Decode(ref buffer, offset_m_FightRecord, tailIndex);
            unpackobj.SetPointOffset(offset_m_FightRecord2);
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is one int, m_reserve.
    /// </summary>
    public class CMD_PVP_FIGHT_STATUS_REQCS : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_FIGHT_STATUS_REQCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is only a nested PvpFightStatus, so the message size is whatever that record
    /// reports plus the 13 header bytes.
    /// </summary>
    public class CMD_PVP_FIGHT_STATUS_REQSC : ProtocolHead
    {
        public PvpFightStatus m_stStatus;
        public CMD_PVP_FIGHT_STATUS_REQSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The position is taken before anything is packed, so the record starts right after
            // the header gap. Its capacity is the caller's whole capacity minus the packer's size
            // at that point.
            int offset_m_stStatus = packobj.GetCurrentPosition();
            int buffersize_m_stStatus = buffersize - packobj.GetSize();
            this.m_stStatus.Encode(ref buffer, ref buffersize_m_stStatus, offset_m_stStatus);
            packobj.SetPointOffset(buffersize_m_stStatus);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            // The record is created before decoding. Its Decode result moves the reader so that
            // GetSize includes the record's bytes.
            this.m_stStatus = new PvpFightStatus();
            int offset_m_stStatus = unpackobj.GetCurrentPosition();
            int offset_m_stStatus2 = this.m_stStatus.Decode(ref buffer, offset_m_stStatus, tailIndex);
            unpackobj.SetPointOffset(offset_m_stStatus2);
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// An int formation index, then two short-counted uint lists: the formation first, then the
    /// scrolls.
    /// </summary>
    public class CMD_PVP_SET_FORMATIONCS : ProtocolHead
    {
        public int m_nFormationIndex;
        public short m_uFormation_arraylen;
        public uint[] m_uFormation;

        public short m_uScroll_arraylen;
        public uint[] m_uScroll;
        public CMD_PVP_SET_FORMATIONCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_nFormationIndex);
            // The formation count sits between the index and the list. With 4-byte ints and three
            // entries, the payload so far is 4+2+12 = 18 bytes.
            packobj.PackShort(m_uFormation_arraylen);
            for (int i = 0; i < m_uFormation_arraylen; i++)
            {
                packobj.PackInt((int)this.m_uFormation[i]);
            }
            packobj.PackShort(m_uScroll_arraylen);
            for (int j = 0; j < m_uScroll_arraylen; j++)
            {
                packobj.PackInt((int)this.m_uScroll[j]);
            }
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_nFormationIndex = unpackobj.UnPackInt();
            this.m_uFormation_arraylen = unpackobj.UnPackShort();
            this.m_uFormation = new uint[this.m_uFormation_arraylen];
            for (int i = 0; i < m_uFormation_arraylen; i++)
            {
                this.m_uFormation[i] = (uint)unpackobj.UnPackInt();
            }
            // The scroll count is read straight after the last formation entry, so the first count
            // must be right for this one to line up.
            this.m_uScroll_arraylen = unpackobj.UnPackShort();
            this.m_uScroll = new uint[this.m_uScroll_arraylen];
            for (int i = 0; i < m_uScroll_arraylen; i++)
            {
                this.m_uScroll[i] = (uint)unpackobj.UnPackInt();
            }
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is one int, m_reserve.
    /// </summary>
    public class CMD_PVP_SET_FORMATIONSC : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_SET_FORMATIONSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// The payload is one int, m_reserve. Decode therefore returns the size of that single packed
    /// int.
    /// </summary>
    public class CMD_PVP_FIGHT_PREPAREDCS : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_FIGHT_PREPAREDCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }

    /// <summary>
    /// Same one-int layout as the request just above it. The value is packed and read back without
    /// interpretation.
    /// </summary>
    public class CMD_PVP_FIGHT_PREPAREDSC : ProtocolHead
    {
        public int m_reserve;
        public CMD_PVP_FIGHT_PREPAREDSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer packobj = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            packobj.PackInt(this.m_reserve);
            buffersize = packobj.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int headSize = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref headSize, 0);
        }
        
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer unpackobj = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_reserve = unpackobj.UnPackInt();
            int size = unpackobj.GetSize();
            this.Len = (ushort)(size + 13);
            int startIndex2 = 0;
            base.Decode(ref buffer, startIndex2, 13);
            return size;
        }
    }
}
