/*
 * Converts arena and ladder-battle messages to and from a byte buffer, with one ProtocolHead
 * subclass per message. Every Encode packs its fields into a body that starts 13 bytes past
 * startIndex. It then sets Len to the body size plus 13 and calls base.Encode for that 13-byte
 * region at offset 0. Every Decode does the reverse: it reads the body from startIndex + 13 up to
 * tailIndex, sets Len the same way and returns the body size alone. Lists go out as an Int16 count
 * and then that many elements. Nested records pack themselves at the packer's current position,
 * and the packer then skips ahead by the size they report. Nothing on the wire names a field, so
 * Decode must read fields in exactly the order Encode writes them.
 */
using UnityEngine;
using System;
namespace CProto
{
    /// <summary>
    /// Its body is one int, m_reserve, and nothing else; several other classes here use this same
    /// single-int body.
    /// </summary>
    public class CMD_ARENA_INFO_SYNCCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_ARENA_INFO_SYNCCS()
        {

        }
        /// <summary>
        /// buffersize goes to the packer along with the body offset. When the method returns,
        /// buffersize has been replaced by the body size plus 13.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The packer starts 13 bytes past startIndex, which leaves the header region free.
            // base.Encode runs only at the end, after Len has been set from the packed size.
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            // GetSize counts body bytes only. For example, if the one int takes 4 bytes,
            // buffersize becomes 4 here and Len becomes 17.
            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            // base.Encode gets 13 by reference as the header size and 0 as the start index,
            // whatever startIndex was. buffersize has already been raised by 13, so the caller
            // gets the header-inclusive length.
            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        /// <summary>
        /// Returns the body's byte count only, without the 13 header bytes. The header-inclusive
        /// figure is left in Len.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Body reading is bounded by tailIndex and starts 13 bytes past startIndex, mirroring
            // the offset Encode used.
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            // The header is decoded from offset 0 over 13 bytes, regardless of startIndex, and
            // only after the body has been parsed.
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The body is three ints, then the m_listChooseMers list as an Int16 count followed by that
    /// many MercenarySyncData records.
    /// </summary>
    public class CMD_ARENA_INFO_SYNCSC:ProtocolHead
    {
        public int m_nWinNum;
        public int m_nLoseNum;
        public int m_nStat;
        /// <summary>
        /// Encode loops on this count, not on m_listChooseMers.Length. The count must not exceed
        /// the array's length or indexing throws; with a count of 0 the array is never touched and
        /// may be null.
        /// </summary>
        public Int16 m_listChooseMers_arraylen;
        public MercenarySyncData[] m_listChooseMers;
        #region api
        public CMD_ARENA_INFO_SYNCSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);


            // These three ints come first, in this order, so their offsets are fixed. The list
            // begins only after them.
            _pb.PackInt(m_nWinNum);
            _pb.PackInt(m_nLoseNum);
            _pb.PackInt(m_nStat);
            _pb.PackShort(m_listChooseMers_arraylen);
            for (int i = 0; i < m_listChooseMers_arraylen; i++)
            {
                MercenarySyncData _packdata = m_listChooseMers[i];

                // Each record is written in place at the packer's current position. _size starts
                // as the caller's buffersize minus the bytes packed so far; with buffersize 1024
                // and 14 bytes already packed, _size is 1010.
                int _index = _pb.GetCurrentPosition();
                int _size = buffersize - _pb.GetSize();
                // The record's Encode writes back through _size, and SetPointOffset moves the
                // packer on by that value. If the reported size differs from the bytes actually
                // written, every later record would be misplaced.
                _packdata.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }

            buffersize = _pb.GetSize();
            // Len is a ushort, and this cast wraps any total above 65535. A 65530-byte body gives
            // 65543, which is stored as 7.
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_nWinNum = _unpk.UnPackInt();
            m_nLoseNum = _unpk.UnPackInt();
            m_nStat = _unpk.UnPackInt();
            // The array is sized directly from the wire count. A count of 0 gives an empty array,
            // not null, and a negative Int16 makes the allocation throw OverflowException.
            m_listChooseMers_arraylen = _unpk.UnPackShort();
            m_listChooseMers = new MercenarySyncData[m_listChooseMers_arraylen];
            for (int i = 0; i < m_listChooseMers_arraylen; i++)
            {
                // Each record decodes itself from the unpacker's current position, within the same
                // tailIndex. It returns the bytes it consumed, and SetPointOffset advances the
                // unpacker by that amount.
                int _index = _unpk.GetCurrentPosition();
                MercenarySyncData _packdata = new MercenarySyncData();

                int _size = _packdata.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
                m_listChooseMers[i] = _packdata;
            }


            // At this point the size covers the three ints, the count and every record, and that
            // total is what Decode returns.
            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Its body layout is identical to CMD_ARENA_INFO_SYNCCS, so the packed body bytes alone cannot
    /// tell the two messages apart.
    /// </summary>
    public class CMD_ARENA_REWARDCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_ARENA_REWARDCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The body is only the m_listDrops count and its ArenaRewardItem records. With a count of 0
    /// the body is just the short count.
    /// </summary>
    public class CMD_ARENA_REWARDSC :ProtocolHead
    {
        public Int16 m_listDrops_arraylen;
        public ArenaRewardItem[] m_listDrops;
        #region api
        public CMD_ARENA_REWARDSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            // The count goes first because Decode allocates the array from it before reading any
            // item.
            _pb.PackShort(m_listDrops_arraylen);
            for (int i = 0; i < m_listDrops_arraylen; i++)
            {
                ArenaRewardItem _packdata = m_listDrops[i];

                int _index = _pb.GetCurrentPosition();
                // The room handed to each item shrinks as items are packed, because GetSize grows
                // while the caller's buffersize stays fixed until the loop ends.
                int _size = buffersize - _pb.GetSize();
                _packdata.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            // A count that has no matching item bytes before tailIndex leaves the outcome to
            // ArenaRewardItem.Decode and the unpacker.
            m_listDrops_arraylen = _unpk.UnPackShort();
            m_listDrops = new ArenaRewardItem[m_listDrops_arraylen];
            for (int i = 0; i < m_listDrops_arraylen; i++)
            {
                int _index = _unpk.GetCurrentPosition();
                ArenaRewardItem _packdata = new ArenaRewardItem();

                // Each item's returned size advances the unpacker, so the items must be read one
                // after another, in order.
                int _size = _packdata.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
                m_listDrops[i] = _packdata;
            }


            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The list holds plain ints, not nested records, so each element is a single PackInt and needs
    /// no size bookkeeping.
    /// </summary>
    public class CMD_ARENA_CHOOSE_MERSCS:ProtocolHead
    {
        public Int16 m_nChooseId_arraylen;
        public int[] m_nChooseId;
        #region api
        public CMD_ARENA_CHOOSE_MERSCS()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            // Example: a count of 3 with m_nChooseId {5, 9, 12} packs the short 3 and then 5, 9
            // and 12. The array must have at least 3 entries.
            _pb.PackShort(m_nChooseId_arraylen);
            for (int i = 0; i < m_nChooseId_arraylen; i++)
            {
                _pb.PackInt(m_nChooseId[i]);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_nChooseId_arraylen = _unpk.UnPackShort();
            // With a count of 0 this yields an empty array and the loop below reads nothing more.
            m_nChooseId = new int[m_nChooseId_arraylen];
            for (int i = 0; i < m_nChooseId_arraylen; i++)
            {
                // Ints are read back in the order they were packed, so element order is preserved
                // end to end.
                m_nChooseId[i] = _unpk.UnPackInt();
            }


            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Same layout as the list part of CMD_ARENA_INFO_SYNCSC, without the three leading ints.
    /// </summary>
    public class CMD_ARENA_CHOOSE_MERSSC:ProtocolHead
    {
        public Int16 m_listMers_arraylen;
        public MercenarySyncData[] m_listMers;
        #region api
        public CMD_ARENA_CHOOSE_MERSSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackShort(m_listMers_arraylen);
            for (int i = 0; i < m_listMers_arraylen; i++)
            {
                MercenarySyncData _packdata = m_listMers[i];

                // The position and remaining room are taken fresh on every pass, because each
                // record's reported size moves the packer.
                int _index = _pb.GetCurrentPosition();
                int _size = buffersize - _pb.GetSize();
                _packdata.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_listMers_arraylen = _unpk.UnPackShort();
            m_listMers = new MercenarySyncData[m_listMers_arraylen];
            for (int i = 0; i < m_listMers_arraylen; i++)
            {
                int _index = _unpk.GetCurrentPosition();
                MercenarySyncData _packdata = new MercenarySyncData();

                // The returned byte count is the only thing that moves the unpacker past each
                // record.
                int _size = _packdata.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
                m_listMers[i] = _packdata;
            }


            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Another single-int body, encoded exactly like CMD_ARENA_INFO_SYNCCS.
    /// </summary>
    public class CMD_ARENA_FIGHT_INTOCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_ARENA_FIGHT_INTOCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The body order is GUID, base id, name length, name bytes, enemy count, then enemy records.
    /// </summary>
    public class CMD_ARENA_FIGHT_INTOSC:ProtocolHead
    {
        public uint m_dwGUID;
        public uint m_dwBaseID;
        public Int16 m_szName_arraylen;
        public byte[] m_szName;
        public Int16 m_EnemyMers_arraylen;
        public MercenarySyncData[] m_EnemyMers;
        #region api
        public CMD_ARENA_FIGHT_INTOSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);


            // uint values are cast to int for PackInt, which keeps their bit pattern. For example,
            // 4000000000 is packed as -294967296.
            _pb.PackInt((int)m_dwGUID);
            _pb.PackInt((int)m_dwBaseID);
            // The decoder reads back m_szName_arraylen bytes for the name, so this count has to
            // equal the number of bytes PackByteArray writes for m_szName.
            _pb.PackShort(m_szName_arraylen);
            _pb.PackByteArray(ref m_szName);
            // The enemy count comes after the name bytes, so its offset depends on the name's
            // length.
            _pb.PackShort(m_EnemyMers_arraylen);
            for (int i = 0; i < m_EnemyMers_arraylen; i++)
            {
                MercenarySyncData _packdata = m_EnemyMers[i];

                int _index = _pb.GetCurrentPosition();
                int _size = buffersize - _pb.GetSize();
                _packdata.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            // Casting back to uint restores the original value: -294967296 read from the wire
            // becomes 4000000000 again.
            m_dwGUID = (uint)_unpk.UnPackInt();
            m_dwBaseID = (uint)_unpk.UnPackInt();
            // A negative name length makes the allocation on the next line throw OverflowException
            // before any bytes are read.
            m_szName_arraylen = _unpk.UnPackShort();
            m_szName = new byte[m_szName_arraylen];
            // m_szName ends up as the array returned by UnPackByteArray for that many bytes.
            m_szName = _unpk.UnPackByteArray(m_szName_arraylen);
            m_EnemyMers_arraylen = _unpk.UnPackShort();
            m_EnemyMers = new MercenarySyncData[m_EnemyMers_arraylen];
            for (int i = 0; i < m_EnemyMers_arraylen; i++)
            {
                int _index = _unpk.GetCurrentPosition();
                MercenarySyncData _packdata = new MercenarySyncData();

                int _size = _packdata.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
                m_EnemyMers[i] = _packdata;
            }


            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Single-int body, same layout as the other m_reserve messages.
    /// </summary>
    public class CMD_ARENA_REJECTCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_ARENA_REJECTCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Its body is one int, m_nResult, packed and read exactly like the m_reserve requests.
    /// </summary>
    public class CMD_ARENA_REJECTSC:ProtocolHead
    {
        public int m_nResult;
        #region api
        public CMD_ARENA_REJECTSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            // With only this int in the body, Len is simply 13 plus whatever GetSize reports for
            // one int.
            _pb.PackInt(m_nResult);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_nResult = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Single-int body; the same layout as CMD_ARENA_INFO_SYNCCS.
    /// </summary>
    public class CMD_LADDER_BATTLE_INFO_SYNCCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_LADDER_BATTLE_INFO_SYNCCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The body is four ints followed by two separate lists, each with its own Int16 count: enemies
    /// first, then fight records.
    /// </summary>
    public class CMD_LADDER_BATTLE_INFO_SYNCSC:ProtocolHead
    {
        public int m_nLeftNum;
        public int m_nFightCD;
        public int m_nScore;
        public int m_nRank;
        public Int16 m_listEnemys_arraylen;
        public LadderBattleEnemyData[] m_listEnemys;
        public Int16 m_FightRecord_arraylen;
        public LadderFightRecordData[] m_FightRecord;
        #region api
        public CMD_LADDER_BATTLE_INFO_SYNCSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);


            // These four ints come first in this order, and the decoder depends on that order.
            _pb.PackInt(m_nLeftNum);
            _pb.PackInt(m_nFightCD);
            _pb.PackInt(m_nScore);
            _pb.PackInt(m_nRank);
            _pb.PackShort(m_listEnemys_arraylen);
            for (int i = 0; i < m_listEnemys_arraylen; i++)
            {
                LadderBattleEnemyData _packdata = m_listEnemys[i];

                int _index = _pb.GetCurrentPosition();
                int _size = buffersize - _pb.GetSize();
                _packdata.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }
            // The second count is packed only after all enemy records, so where it lands depends
            // on the sizes those records reported.
            _pb.PackShort(m_FightRecord_arraylen);
            for (int i = 0; i < m_FightRecord_arraylen; i++)
            {
                LadderFightRecordData _packdata = m_FightRecord[i];

                int _index = _pb.GetCurrentPosition();
                // The room figure still uses the caller's original buffersize, reduced by
                // everything packed so far, including the whole enemy list.
                int _size = buffersize - _pb.GetSize();
                _packdata.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_nLeftNum = _unpk.UnPackInt();
            m_nFightCD = _unpk.UnPackInt();
            m_nScore = _unpk.UnPackInt();
            m_nRank = _unpk.UnPackInt();
            m_listEnemys_arraylen = _unpk.UnPackShort();
            // The enemy array is filled completely before the second count is read, because that
            // count sits after the last enemy record.
            m_listEnemys = new LadderBattleEnemyData[m_listEnemys_arraylen];
            for (int i = 0; i < m_listEnemys_arraylen; i++)
            {
                int _index = _unpk.GetCurrentPosition();
                LadderBattleEnemyData _packdata = new LadderBattleEnemyData();

                int _size = _packdata.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
                m_listEnemys[i] = _packdata;
            }
            // If any enemy record reports a wrong consumed size, this count is read from the wrong
            // place and the record list comes out garbled.
            m_FightRecord_arraylen = _unpk.UnPackShort();
            m_FightRecord = new LadderFightRecordData[m_FightRecord_arraylen];
            for (int i = 0; i < m_FightRecord_arraylen; i++)
            {
                int _index = _unpk.GetCurrentPosition();
                LadderFightRecordData _packdata = new LadderFightRecordData();

                int _size = _packdata.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
                m_FightRecord[i] = _packdata;
            }


            // The size returned covers both lists plus the four ints and two counts.
            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Single-int body, identical in layout to the other m_reserve messages.
    /// </summary>
    public class CMD_LADDER_BATTLE_REFRESH_ENEMYCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_LADDER_BATTLE_REFRESH_ENEMYCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The body is the enemy list alone: an Int16 count and then LadderBattleEnemyData records.
    /// </summary>
    public class CMD_LADDER_BATTLE_REFRESH_ENEMYSC:ProtocolHead
    {
        public Int16 m_listEnemys_arraylen;
        public LadderBattleEnemyData[] m_listEnemys;
        #region api
        public CMD_LADDER_BATTLE_REFRESH_ENEMYSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            // With a count of 0 only the short is packed, and m_listEnemys may be null.
            _pb.PackShort(m_listEnemys_arraylen);
            for (int i = 0; i < m_listEnemys_arraylen; i++)
            {
                LadderBattleEnemyData _packdata = m_listEnemys[i];

                int _index = _pb.GetCurrentPosition();
                int _size = buffersize - _pb.GetSize();
                _packdata.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_listEnemys_arraylen = _unpk.UnPackShort();
            // Each call allocates a new array, so any list held from an earlier Decode is
            // replaced.
            m_listEnemys = new LadderBattleEnemyData[m_listEnemys_arraylen];
            for (int i = 0; i < m_listEnemys_arraylen; i++)
            {
                int _index = _unpk.GetCurrentPosition();
                LadderBattleEnemyData _packdata = new LadderBattleEnemyData();

                int _size = _packdata.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
                m_listEnemys[i] = _packdata;
            }


            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Single-int body, packed like CMD_ARENA_INFO_SYNCCS.
    /// </summary>
    public class CMD_LADDER_BATTLE_RESET_CDCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_LADDER_BATTLE_RESET_CDCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Its body is one int, m_result, with no lists.
    /// </summary>
    public class CMD_LADDER_BATTLE_RESET_CDSC:ProtocolHead
    {
        public int m_result;
        #region api
        public CMD_LADDER_BATTLE_RESET_CDSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_result);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_result = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Single-int body, identical in layout to the other m_reserve requests.
    /// </summary>
    public class CMD_LADDER_BATTLE_AMOUNT_ADDCS:ProtocolHead
    {
        public int m_reserve;
        #region api
        public CMD_LADDER_BATTLE_AMOUNT_ADDCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_reserve);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_reserve = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Same one-int body as CMD_LADDER_BATTLE_RESET_CDSC, so the body bytes alone do not
    /// distinguish the two.
    /// </summary>
    public class CMD_LADDER_BATTLE_AMOUNT_ADDSC:ProtocolHead
    {
        public int m_result;
        #region api
        public CMD_LADDER_BATTLE_AMOUNT_ADDSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);

            _pb.PackInt(m_result);


            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_result = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The body is the enemy id as a uint, then two int lists, each preceded by its own Int16
    /// count.
    /// </summary>
    public class CMD_LADDER_BATTLE_FIGHT_STARTCS:ProtocolHead
    {
        public uint m_nEnemyId;
        public Int16 m_mercenaries_arraylen;
        public int[] m_mercenaries; // 我方出战伙伴
        public Int16 m_assist_arraylen;
        public int[] m_assist; // 援助伙伴id
        #region api
        public CMD_LADDER_BATTLE_FIGHT_STARTCS()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);


            // m_nEnemyId goes through an int cast, which keeps its bits; Decode casts it back to
            // uint.
            _pb.PackInt((int)m_nEnemyId);
            // Each count must not exceed its array's length. A count of 0 writes just the short
            // and leaves that array untouched.
            _pb.PackShort(m_mercenaries_arraylen);
            for (int i = 0; i < m_mercenaries_arraylen; i++)
            {
                _pb.PackInt(m_mercenaries[i]);
            }
            // The second count starts immediately after the last mercenary int. For example, 2
            // mercenaries and 1 assist pack as short 2, two ints, short 1, one int.
            _pb.PackShort(m_assist_arraylen);
            for (int i = 0; i < m_assist_arraylen; i++)
            {
                _pb.PackInt(m_assist[i]);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_nEnemyId = (uint)_unpk.UnPackInt();
            m_mercenaries_arraylen = _unpk.UnPackShort();
            // Like every list here, a negative count makes this allocation throw
            // OverflowException.
            m_mercenaries = new int[m_mercenaries_arraylen];
            for (int i = 0; i < m_mercenaries_arraylen; i++)
            {
                m_mercenaries[i] = _unpk.UnPackInt();
            }
            // This count is read only after all mercenary ints have been consumed, so the first
            // count decides where it is found.
            m_assist_arraylen = _unpk.UnPackShort();
            m_assist = new int[m_assist_arraylen];
            for (int i = 0; i < m_assist_arraylen; i++)
            {
                m_assist[i] = _unpk.UnPackInt();
            }


            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// Its body is exactly two ints, m_nLeftNum then m_nFightCD, with no lists.
    /// </summary>
    public class CMD_LADDER_BATTLE_FIGHT_STARTSC:ProtocolHead
    {
        public int m_nLeftNum;
        public int m_nFightCD;
        #region api
        public CMD_LADDER_BATTLE_FIGHT_STARTSC()
        {
        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);


            // The order matters: Decode assigns the first int to m_nLeftNum and the second to
            // m_nFightCD.
            _pb.PackInt(m_nLeftNum);
            _pb.PackInt(m_nFightCD);

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            m_nLeftNum = _unpk.UnPackInt();
            m_nFightCD = _unpk.UnPackInt();

            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
    /// <summary>
    /// The body is two nested structures with no count in front: m_stVerifyData, then
    /// m_stBattleContext.
    /// </summary>
    public class CMD_LADDER_BATTLE_FIGHT_VERIFYCS:ProtocolHead
    {
        public VerifyBattleRequest m_stVerifyData;
        public Pack_BattleContext m_stBattleContext;
        #region api
        public CMD_LADDER_BATTLE_FIGHT_VERIFYCS()
        {

        }
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _pb = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);


            {
                // Encode is called directly on each field, so both must be non-null before this
                // message is encoded.
                int _index = _pb.GetCurrentPosition();
                int _size = buffersize - _pb.GetSize();
                m_stVerifyData.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }
            {
                // The context is placed right after the verify data, at the position left by that
                // structure's reported size.
                int _index = _pb.GetCurrentPosition();
                int _size = buffersize - _pb.GetSize();
                m_stBattleContext.Encode(ref buffer, ref _size, _index);
                _pb.SetPointOffset(_size);
            }

            buffersize = _pb.GetSize();
            Len = (ushort)(buffersize + 13);

            int _startIndex = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer, ref _startIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _unpk = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);


            // Decode always creates new instances, so any objects previously held in these fields
            // are replaced, not reused.
            m_stVerifyData = new VerifyBattleRequest();
            {
                int _index = _unpk.GetCurrentPosition();
                int _size = m_stVerifyData.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
            }
            // The context is decoded only after the verify data, from the position its returned
            // size leaves the unpacker at.
            m_stBattleContext = new Pack_BattleContext();
            {
                int _index = _unpk.GetCurrentPosition();
                int _size = m_stBattleContext.Decode(ref buffer, _index, tailIndex);
                _unpk.SetPointOffset(_size);
            }


            // The returned size is the sum of both nested structures' consumed bytes, as tracked
            // by the unpacker.
            int size = _unpk.GetSize();

            Len = (ushort)(size + 13);

            int _startIndex = 13;
            base.Decode(ref buffer, 0, _startIndex);
            return size;

        }
        #endregion
    }
}
