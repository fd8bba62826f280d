/*
 * Serializes and parses role-info, attribute, quest, reward, sign-in, role-name, base-id,
 * first-battle and ping messages, each a ProtocolHead subclass with paired Encode and Decode
 * overrides. Encode packs the payload 13 bytes past startIndex, sets Len to payload size plus 13,
 * returns that total in buffersize and lets the base class write the header from offset 0. Decode
 * mirrors this and returns the payload size alone. Nested structures encode and decode themselves
 * at the cursor's position, and the outer cursor then skips the size they report. Arrays travel as
 * a 16-bit count followed by the elements, and the count field, not the array's Length, drives
 * every loop.
 */
using Protocol;

namespace CProto
{
    /// <summary>
    /// 玩家角色信息请求
    /// Cli->Svr
    /// </summary>
    public class CMD_ROLE_INFOCS : ProtocolHead
    {
        /// <summary>
        /// The request has no other field, so its whole payload is this one int and Encode and
        /// Decode each handle exactly one value.
        /// </summary>
        public int m_reserve;//uint_32 

        public CMD_ROLE_INFOCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Packing starts past the 13 header bytes at startIndex, and buffersize limits how far
            // the pack buffer may write.
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_reserve);
            buffersize = _buffer.GetSize();
            // Len includes the header: a payload the pack buffer reports as 4 bytes gives Len 17,
            // and buffersize also leaves this method as 17. The ushort cast wraps totals above
            // 65535.
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            // The header goes in last, at offset 0 with index 13, once Len holds the final length.
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_reserve = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            // Returns the payload size only; the 13 header bytes show up in Len, not in the return
            // value.
            return _len;
        }
    }
    /// <summary>
    /// 玩家角色信息响应
    /// Svr->Cli
    /// </summary>
    public class CMD_ROLE_INFOSC : ProtocolHead
    {
        /// <summary>
        /// Decode replaces this with a fresh RoleSyncData before filling it, so nothing from an
        /// earlier decode is kept.
        /// </summary>
        public RoleSyncData m_stMasterData;//结构体RoleSyncData(玩家角色信息) 

        public CMD_ROLE_INFOSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The nested structure is written in place at the pack cursor rather than through a
            // Pack call, so the cursor position is captured first and handed to its Encode.
            int _currentpos = _buffer.GetCurrentPosition();
            // Remaining capacity is the total buffersize minus what the pack buffer has used so
            // far, e.g. 512 - 0 = 512 here. It is passed by ref, and whatever value the call
            // leaves in it is treated as the number of bytes written.
            int _struct_size = buffersize - _buffer.GetSize();
            m_stMasterData.Encode(ref buffer, ref _struct_size, _currentpos);
            // Moves the pack cursor by the size the nested Encode left in _struct_size, so the
            // payload size read next includes the structure.
            _buffer.SetPointOffset(_struct_size);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_stMasterData = new RoleSyncData();
            int _currentpos = _buffer.GetCurrentPosition();
            // The nested Decode reads from the current unpack position, bounded by the same
            // tailIndex, and returns how many bytes it consumed.
            int _struct_size = m_stMasterData.Decode(ref buffer, _currentpos, tailIndex);
            // Skips the unpack cursor over those bytes so that GetSize below counts them as part
            // of the payload.
            _buffer.SetPointOffset(_struct_size);
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 属性改变通知
    /// Svr->Cli
    /// </summary>
    public class CMD_ATT_CHANGESC : ProtocolHead
    {
        public uint m_dwObjectID;//对象ID uint_32 
        public byte m_byObjectType;//ENUM_RESULT_TYPE 
        public short m_stAttr_arraylen;
        public PROPERTY[] m_stAttr;//对象属性列表 

        public CMD_ATT_CHANGESC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The unsigned ID is cast to int for packing. In C#'s default unchecked context this
            // keeps all 32 bits, so 4294967295 goes out as -1 and Decode's cast back restores
            // 4294967295.
            _buffer.PackInt((int)(m_dwObjectID));
            _buffer.PackByte(m_byObjectType);
            // The count is written from m_stAttr_arraylen, not m_stAttr.Length. m_stAttr must hold
            // at least that many entries or the loop throws IndexOutOfRangeException, and any
            // extra entries are not sent.
            _buffer.PackShort(m_stAttr_arraylen);
            for (int m_stAttr_i = 0; m_stAttr_i < m_stAttr_arraylen; m_stAttr_i++)
            {
                PROPERTY m_struct = m_stAttr[m_stAttr_i];
                int _currentpos = _buffer.GetCurrentPosition();
                // Each iteration recomputes the space left, because earlier properties have
                // already consumed part of buffersize.
                int _struct_size = buffersize - _buffer.GetSize();
                // The property writes itself at the captured position. _struct_size enters as the
                // remaining space, and what it holds afterwards is taken as the bytes written.
                m_struct.Encode(ref buffer, ref _struct_size, _currentpos);
                _buffer.SetPointOffset(_struct_size);
            }
            // Read after the loop, so the payload size covers the ID, the type byte, the count and
            // every property.
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_dwObjectID = (uint)(_buffer.UnPackInt());
            m_byObjectType = _buffer.UnPackByte();
            m_stAttr_arraylen = _buffer.UnPackShort();
            // The array is sized from the wire count. A count of 0 yields an empty array and skips
            // the loop, while a negative count makes this allocation throw OverflowException.
            m_stAttr = new PROPERTY[m_stAttr_arraylen];
            for (int m_stAttr_i = 0; m_stAttr_i < m_stAttr_arraylen; m_stAttr_i++)
            {
                int _currentpos = _buffer.GetCurrentPosition();
        	    // A new PROPERTY is created for each element before its Decode fills it.
        	    PROPERTY _struct = new PROPERTY ();
                // Every element decodes against the same tailIndex bound, starting where the
                // previous one ended.
                int _struct_size = _struct.Decode(ref buffer, _currentpos, tailIndex);
                _buffer.SetPointOffset(_struct_size);
                m_stAttr[m_stAttr_i] = _struct;
            }
            // By now the cursor has passed the ID, the type byte, the count and all properties, so
            // this is the full payload size.
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 请求初始化同步玩家任务信息
    /// Cli->Svr
    /// </summary>
    public class CMD_SYNC_QUESTCS : ProtocolHead
    {
        public int m_reserve;//uint_32 

        public CMD_SYNC_QUESTCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_reserve);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_reserve = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 同步玩家任务信息
    /// Svr->Cli
    /// </summary>
    public class CMD_SYNC_QUESTSC : ProtocolHead
    {
        /// <summary>
        /// Count written before m_stQuestData; Encode loops on it, so it must not exceed the
        /// array's length.
        /// </summary>
        public short m_stQuestData_arraylen;
        public QuestCliInfo[] m_stQuestData;//完成任务列表以及完成附加任务列表，QuestId为0时为附加任务,附加任务的QuestId固定为0，基本任务的QuestId从1开始编号 
        public short m_stQuestOverList_arraylen;
        public int[] m_stQuestOverList;//完成任务ID列表 

        public CMD_SYNC_QUESTSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackShort(m_stQuestData_arraylen);
            for (int m_stQuestData_i = 0; m_stQuestData_i < m_stQuestData_arraylen; m_stQuestData_i++)
            {
                QuestCliInfo m_struct = m_stQuestData[m_stQuestData_i];
                // Each QuestCliInfo is written in place at the cursor, and the cursor then moves
                // by the size left in _struct_size.
                int _currentpos = _buffer.GetCurrentPosition();
                int _struct_size = buffersize - _buffer.GetSize();
                m_struct.Encode(ref buffer, ref _struct_size, _currentpos);
                _buffer.SetPointOffset(_struct_size);
            }
            // The completed-ID list follows the quest structures directly, so a reader can locate
            // its count only after decoding every QuestCliInfo; Decode keeps the same order.
            _buffer.PackShort(m_stQuestOverList_arraylen);
            for (int i = 0; i < m_stQuestOverList_arraylen; i++)
            {
                // Each completed quest ID is packed as a plain int with no per-item size field.
                _buffer.PackInt(m_stQuestOverList[i]);
            }
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            // The order must match Encode exactly: the quest-structure count and items first, then
            // the completed-ID count and IDs.
            m_stQuestData_arraylen = _buffer.UnPackShort();
            m_stQuestData = new QuestCliInfo[m_stQuestData_arraylen];
            for (int m_stQuestData_i = 0; m_stQuestData_i < m_stQuestData_arraylen; m_stQuestData_i++)
            {
                int _currentpos = _buffer.GetCurrentPosition();
        	    QuestCliInfo _struct = new QuestCliInfo ();
                int _struct_size = _struct.Decode(ref buffer, _currentpos, tailIndex);
                _buffer.SetPointOffset(_struct_size);
                m_stQuestData[m_stQuestData_i] = _struct;
            }
            m_stQuestOverList_arraylen = _buffer.UnPackShort();
            // Allocated from the second wire count; a negative value throws OverflowException here
            // before any ID is read.
            m_stQuestOverList = new int[m_stQuestOverList_arraylen];
            for (int i = 0; i < m_stQuestOverList_arraylen; i++)
            {
                m_stQuestOverList[i] = _buffer.UnPackInt();
            }
            // Covers both counts and both lists; Len then adds the 13-byte header.
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 任务信息改变通知
    /// Svr->Cli
    /// </summary>
    public class CMD_QUEST_CHANGESC : ProtocolHead
    {
        /// <summary>
        /// Same wire layout as the quest sync reply: a count and QuestCliInfo items, then a count
        /// and int IDs.
        /// </summary>
        public short m_stQuestData_arraylen;
        public QuestCliInfo[] m_stQuestData;//更新或者添加任务列表以及添加完成附加任务，QuestId为0时为附加任务,附加任务的QuestId固定为0，基本任务的QuestId从1开始编号 
        public short m_stQuestOverList_arraylen;
        public int[] m_stQuestOverList;//更新完成任务ID列表 

        public CMD_QUEST_CHANGESC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackShort(m_stQuestData_arraylen);
            for (int m_stQuestData_i = 0; m_stQuestData_i < m_stQuestData_arraylen; m_stQuestData_i++)
            {
                QuestCliInfo m_struct = m_stQuestData[m_stQuestData_i];
                int _currentpos = _buffer.GetCurrentPosition();
                // Space left for this quest item is buffersize minus bytes already packed, e.g.
                // with 200 available and 30 used, the item may use 170.
                int _struct_size = buffersize - _buffer.GetSize();
                m_struct.Encode(ref buffer, ref _struct_size, _currentpos);
                _buffer.SetPointOffset(_struct_size);
            }
            _buffer.PackShort(m_stQuestOverList_arraylen);
            for (int i = 0; i < m_stQuestOverList_arraylen; i++)
            {
                // IDs follow in array order, so with m_stQuestOverList_arraylen of 3 the list adds
                // three packed ints after its count.
                _buffer.PackInt(m_stQuestOverList[i]);
            }
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_stQuestData_arraylen = _buffer.UnPackShort();
            m_stQuestData = new QuestCliInfo[m_stQuestData_arraylen];
            for (int m_stQuestData_i = 0; m_stQuestData_i < m_stQuestData_arraylen; m_stQuestData_i++)
            {
                int _currentpos = _buffer.GetCurrentPosition();
        	    QuestCliInfo _struct = new QuestCliInfo ();
                int _struct_size = _struct.Decode(ref buffer, _currentpos, tailIndex);
                _buffer.SetPointOffset(_struct_size);
                m_stQuestData[m_stQuestData_i] = _struct;
            }
            // Read only after the cursor has passed every QuestCliInfo, since the ID list's
            // position depends on their decoded sizes.
            m_stQuestOverList_arraylen = _buffer.UnPackShort();
            m_stQuestOverList = new int[m_stQuestOverList_arraylen];
            for (int i = 0; i < m_stQuestOverList_arraylen; i++)
            {
                m_stQuestOverList[i] = _buffer.UnPackInt();
            }
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 请求领取任务奖励
    /// Cli->Svr
    /// </summary>
    public class CMD_QUEST_AWARDCS : ProtocolHead
    {
        public int m_questID;//任务ID uint_32 

        public CMD_QUEST_AWARDCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // A single-int request: the pack buffer's reported size for this int, plus 13, becomes
            // Len.
            _buffer.PackInt(m_questID);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_questID = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 服务器返回领取任务奖励结果
    /// Svr->Cli
    /// </summary>
    public class CMD_QUEST_AWARDSC : ProtocolHead
    {
        public int m_result;//0表示请求成功获取奖励，1表示领取奖励过程中出错 uint_32 

        public CMD_QUEST_AWARDSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_result);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_result = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 请求每日签到信息
    /// Cli->Svr
    /// </summary>
    public class CMD_SIGN_INCS : ProtocolHead
    {
        public int m_signType;//0:请求签到奖励 1:请求补签 2:重新请求当前签到信息 uint_32 

        public CMD_SIGN_INCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The request type goes out as given; Encode does not limit it to the values listed on
            // the field.
            _buffer.PackInt(m_signType);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_signType = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 返回玩家签到结果及签到信息
    /// Svr->Cli
    /// </summary>
    public class CMD_SIGN_INSC : ProtocolHead
    {
        public int m_nSignAllNum;//累计签到天数 uint_32 
        public int m_nSignMonthNum;//本月签到次数 uint_32 
        public int m_nSignDayNum;//当前连续签到天数 uint_32 
        public int m_nCurSignMonth;//当前月份签到结果 uint_32 
        public uint m_nNextSignTime;//下次可以签到的时间 uint_32 

        public CMD_SIGN_INSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The field order here is the wire order. Decode reads the same five ints in the same
            // sequence, so reordering one side alone shifts every later value.
            _buffer.PackInt(m_nSignAllNum);
            _buffer.PackInt(m_nSignMonthNum);
            _buffer.PackInt(m_nSignDayNum);
            _buffer.PackInt(m_nCurSignMonth);
            // The unsigned next-sign time is cast to int for packing and cast back in Decode. The
            // unchecked casts keep its bit pattern, so values above 2147483647 survive the round
            // trip.
            _buffer.PackInt((int)(m_nNextSignTime));
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nSignAllNum = _buffer.UnPackInt();
            m_nSignMonthNum = _buffer.UnPackInt();
            m_nSignDayNum = _buffer.UnPackInt();
            m_nCurSignMonth = _buffer.UnPackInt();
            m_nNextSignTime = (uint)(_buffer.UnPackInt());
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 请求随机角色名
    /// Cli->Svr
    /// </summary>
    public class CMD_RAND_ROLE_NAMECS : ProtocolHead
    {
        public int m_nLanguage;//参考Util::LoadLanguageIDs中的取值 uint_32 

        public CMD_RAND_ROLE_NAMECS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_nLanguage);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_nLanguage = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 获取随机角色名回应
    /// Svr->Cli
    /// </summary>
    public class CMD_RAND_ROLE_NAMESC : ProtocolHead
    {
        /// <summary>
        /// Wire length of m_szName. Encode writes this count and then the array separately, so the
        /// two must agree; a 12-byte name needs 12 here.
        /// </summary>
        public short m_szName_arraylen;
        public byte[] m_szName;//角色名 char[MAX_ROLE_NAME_SIZE] 

        public CMD_RAND_ROLE_NAMESC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackShort(m_szName_arraylen);
            _buffer.PackByteArray(ref m_szName);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            // The count read first tells UnPackByteArray how many bytes form the name; a count of
            // 0 yields an empty name.
            m_szName_arraylen = _buffer.UnPackShort();
            m_szName = new byte[m_szName_arraylen];
            m_szName = _buffer.UnPackByteArray(m_szName_arraylen);
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 请求设置角色名
    /// Cli->Svr
    /// </summary>
    public class CMD_SET_ROLE_NAMECS : ProtocolHead
    {
        /// <summary>
        /// Same count-then-bytes layout as the random-name reply, so this count must match
        /// m_szName's byte length.
        /// </summary>
        public short m_szName_arraylen;
        public byte[] m_szName;//角色名 char[MAX_ROLE_NAME_SIZE] 

        public CMD_SET_ROLE_NAMECS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackShort(m_szName_arraylen);
            _buffer.PackByteArray(ref m_szName);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_szName_arraylen = _buffer.UnPackShort();
            m_szName = new byte[m_szName_arraylen];
            m_szName = _buffer.UnPackByteArray(m_szName_arraylen);
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 设置角色名回应
    /// Svr->Cli
    /// </summary>
    public class CMD_SET_ROLE_NAMESC : ProtocolHead
    {
        public int m_result;//0表示设置成功,1为玩家名字非法 uint_32 

        public CMD_SET_ROLE_NAMESC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_result);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_result = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 请求设置角色BASE ID
    /// Cli->Svr
    /// </summary>
    public class CMD_SET_BASE_IDCS : ProtocolHead
    {
        /// <summary>
        /// Sent as one int with PackInt and read back with UnPackInt; no range check is applied
        /// before packing.
        /// </summary>
        public int m_szBaseId;//角色Base int_32 

        public CMD_SET_BASE_IDCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_szBaseId);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_szBaseId = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 设置角色BASE ID回应
    /// Svr->Cli
    /// </summary>
    public class CMD_SET_BASE_IDSC : ProtocolHead
    {
        public int m_result;//0表示设置成功,1为玩家BaseId非法 int_32 

        public CMD_SET_BASE_IDSC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackInt(m_result);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_result = _buffer.UnPackInt();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// A request whose only payload is one reserved byte, packed with PackByte and read back with
    /// UnPackByte.
    /// </summary>
    public class CMD_FINISH_FIRST_BATTLECS : ProtocolHead
    {
        public byte m_bReserve;//预留 uint_8 

        public CMD_FINISH_FIRST_BATTLECS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackByte(m_bReserve);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_bReserve = _buffer.UnPackByte();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// A reply carrying a single result byte, packed and read the same way as the reserved byte of
    /// the request.
    /// </summary>
    public class CMD_FINISH_FIRST_BATTLESC : ProtocolHead
    {
        public byte m_bResult;//0 成功 uint_8 

        public CMD_FINISH_FIRST_BATTLESC()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            _buffer.PackByte(m_bResult);
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            m_bResult = _buffer.UnPackByte();
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            return _len;
        }
    }
    /// <summary>
    /// 心跳
    /// Ger->Svr
    /// </summary>
    public class CMD_PINGCS : ProtocolHead
    {
        public ushort m_nSeq;//客户端自增序列:协议架构定义，0x1起始, 依次增1，发完最大值再从0x1开始 uint_16 

        public CMD_PINGCS()
        {

        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer _buffer = new TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The unsigned sequence is packed through a short cast. The unchecked conversion keeps
            // all 16 bits, so 65535 goes out as -1.
            _buffer.PackShort((short)(m_nSeq));
            buffersize = _buffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int index = 13;
            buffersize = buffersize + 13;
            base.Encode(ref buffer,  ref  index,  0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer _buffer = new TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            // Casting the unpacked short back to ushort restores the full range, turning -1 back
            // into 65535.
            m_nSeq = ((ushort)_buffer.UnPackShort());
            int _len = _buffer.GetSize();
            this.Len = (ushort)(_len + 13);
            int index = 13;
            base.Decode(ref buffer,  0,  index);
            // As in every message here, only the payload size is returned, not the 13 header
            // bytes.
            return _len;
        }
    }
}
