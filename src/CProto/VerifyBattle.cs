/*
 * Serializes a battle verification exchange. VerifyBattleRequest carries two bytes, a
 * length-prefixed byte string, a level, a list of MercenarySyncData records, an int list, the
 * m_Crc32Chk value, a list of BattleRecData records and a final int list. VerifyBattleResponse
 * carries two bytes. Nested records are encoded in place in the shared buffer at the parent's
 * position, and the parent advances by the size each child reports. A BattleRecData with its own
 * SkillActionData entries therefore nests two levels deep. Decode reads the same fields in the
 * same order.
 */
namespace CProto
{
    
    public class VerifyBattleRequest 
    {
	    public System.Byte		m_bWin;		
	    public System.Byte		m_bBattleType;		
	    /// <summary>
	    /// Count written before m_szBattleData. Decode reads this many bytes back, so it must equal
	    /// the array's length.
	    /// </summary>
	    public System.Int16		m_szBattleData_arraylen;
	    public System.Byte[]		m_szBattleData;		
	    public System.Int32		m_nLevel;		
	    public System.Int16		m_mercenaries_arraylen;
	    public MercenarySyncData[]		m_mercenaries;		
	    public System.Int16		m_assist_arraylen;
	    public System.Int32[]		m_assist;		
	    public System.UInt32		m_Crc32Chk;		
	    public System.Int16		m_battleRec_arraylen;
	    public BattleRecData[]		m_battleRec;		
	    public System.Int16		m_nScrollUse_arraylen;
	    public System.Int32[]		m_nScrollUse;		
	    public VerifyBattleRequest()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackByte(m_bWin);
			pack_buffer.PackByte(m_bBattleType);
			pack_buffer.PackShort(m_szBattleData_arraylen);
			pack_buffer.PackByteArray(ref m_szBattleData);
			pack_buffer.PackInt(m_nLevel);
			pack_buffer.PackShort(m_mercenaries_arraylen);
			for (int i = 0; i < m_mercenaries_arraylen; i++)
				{
				MercenarySyncData objmercenaries = m_mercenaries [i];
				
				System.Int32	current_pos = pack_buffer.GetCurrentPosition();
				// Each mercenary gets the room left after what the request has reported so far.
				// Its Encode overwrites buffer_left with its own size for SetPointOffset.
				System.Int32	buffer_left = buffersize - pack_buffer.GetSize();
				
				objmercenaries.Encode(ref buffer, ref buffer_left, current_pos);
				
				pack_buffer.SetPointOffset(buffer_left);
				}
			
			
			pack_buffer.PackShort(m_assist_arraylen);
			for (int i = 0; i < m_assist_arraylen; i++)
			{
				pack_buffer.PackInt(m_assist[i]);
			}
			
			// m_Crc32Chk is only copied here: cast to int for packing and back to uint on reading,
			// with the bits unchanged. Encode and Decode neither compute nor check it.
			pack_buffer.PackInt((int)m_Crc32Chk);
			pack_buffer.PackShort(m_battleRec_arraylen);
			for (int i = 0; i < m_battleRec_arraylen; i++)
				{
				BattleRecData objbattleRec = m_battleRec [i];
				
				System.Int32	current_pos = pack_buffer.GetCurrentPosition();
				// The same sizing applies to each BattleRecData. Its own Encode advances past its
				// SkillActionData entries before it reports its size.
				System.Int32	buffer_left = buffersize - pack_buffer.GetSize();
				
				objbattleRec.Encode(ref buffer, ref buffer_left, current_pos);
				
				pack_buffer.SetPointOffset(buffer_left);
				}
			
			
			pack_buffer.PackShort(m_nScrollUse_arraylen);
			for (int i = 0; i < m_nScrollUse_arraylen; i++)
			{
				pack_buffer.PackInt(m_nScrollUse[i]);
			}
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_bWin = unpack_buffer.UnPackByte();
			m_bBattleType = unpack_buffer.UnPackByte();
			m_szBattleData_arraylen = unpack_buffer.UnPackShort();
			m_szBattleData = new byte[(int)m_szBattleData_arraylen];
			m_szBattleData = unpack_buffer.UnPackByteArray(m_szBattleData_arraylen);
			m_nLevel = unpack_buffer.UnPackInt();
			m_mercenaries_arraylen = unpack_buffer.UnPackShort();
			m_mercenaries = new MercenarySyncData[(int)m_mercenaries_arraylen];
			for (int i = 0; i < m_mercenaries_arraylen; i++)
			{
				System.Int32	current_pos = unpack_buffer.GetCurrentPosition();
				MercenarySyncData objmercenaries = new MercenarySyncData ();
				System.Int32	new_pointoffset = objmercenaries.Decode(ref buffer, current_pos, tailIndex);
				unpack_buffer.SetPointOffset(new_pointoffset);
				m_mercenaries [i] = objmercenaries;
				}
			m_assist_arraylen = unpack_buffer.UnPackShort();
			m_assist = new int[(int)m_assist_arraylen];
			for (int i = 0; i < m_assist_arraylen; i++)
			{
				m_assist[i] = unpack_buffer.UnPackInt();
			}
			m_Crc32Chk = (uint)unpack_buffer.UnPackInt();
			m_battleRec_arraylen = unpack_buffer.UnPackShort();
			m_battleRec = new BattleRecData[(int)m_battleRec_arraylen];
			for (int i = 0; i < m_battleRec_arraylen; i++)
			{
				System.Int32	current_pos = unpack_buffer.GetCurrentPosition();
				BattleRecData objbattleRec = new BattleRecData ();
				// Each BattleRecData is decoded from the current position up to the request's
				// tailIndex. Its returned size moves the cursor, so m_nScrollUse is read after the
				// last record.
				System.Int32	new_pointoffset = objbattleRec.Decode(ref buffer, current_pos, tailIndex);
				unpack_buffer.SetPointOffset(new_pointoffset);
				m_battleRec [i] = objbattleRec;
				}
			m_nScrollUse_arraylen = unpack_buffer.UnPackShort();
			// A negative count here makes the allocation throw, and 0 ends the request with an
			// empty m_nScrollUse.
			m_nScrollUse = new int[(int)m_nScrollUse_arraylen];
			for (int i = 0; i < m_nScrollUse_arraylen; i++)
			{
				m_nScrollUse[i] = unpack_buffer.UnPackInt();
			}
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
    
    public class VerifyBattleResponse 
    {
	    public System.Byte		m_bResult;		
	    public System.Byte		m_bStar;		
	    public VerifyBattleResponse()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackByte(m_bResult);
			pack_buffer.PackByte(m_bStar);
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_bResult = unpack_buffer.UnPackByte();
			m_bStar = unpack_buffer.UnPackByte();
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
}
