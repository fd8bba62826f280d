/*
 * Serializes one battle record and its skill actions. BattleRecData holds five int lists and one
 * single int, followed by a list of SkillActionData entries, each with its own Encode and Decode.
 * Every list goes on the wire as a 16-bit count and then its elements, and that count is taken
 * from the matching _arraylen field, not from the array's Length. To write a skill action,
 * BattleRecData calls the child's Encode at its own current position and then moves its cursor by
 * the size the child reports. Decode mirrors this in the same field order.
 */
namespace CProto
{
    
    public class SkillActionData 
    {
	    public System.Byte		m_nType;		
	    public System.Byte		m_nPhase;		
	    public System.Byte		m_nTeamID;		
	    public System.Byte		m_nActorID;		
	    /// <summary>
	    /// Count written before m_nTargets. Decode reads exactly this many bytes back, so it must
	    /// equal the number of bytes in m_nTargets.
	    /// </summary>
	    public System.Int16		m_nTargets_arraylen;
	    public System.Byte[]		m_nTargets;		
	    public System.Int32		m_nNum;		
	    public System.Int32		m_nHp;		
	    public SkillActionData()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackByte(m_nType);
			pack_buffer.PackByte(m_nPhase);
			pack_buffer.PackByte(m_nTeamID);
			pack_buffer.PackByte(m_nActorID);
			pack_buffer.PackShort(m_nTargets_arraylen);
			pack_buffer.PackByteArray(ref m_nTargets);
			pack_buffer.PackInt(m_nNum);
			pack_buffer.PackInt(m_nHp);
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_nType = unpack_buffer.UnPackByte();
			m_nPhase = unpack_buffer.UnPackByte();
			m_nTeamID = unpack_buffer.UnPackByte();
			m_nActorID = unpack_buffer.UnPackByte();
			m_nTargets_arraylen = unpack_buffer.UnPackShort();
			m_nTargets = new byte[(int)m_nTargets_arraylen];
			m_nTargets = unpack_buffer.UnPackByteArray(m_nTargets_arraylen);
			m_nNum = unpack_buffer.UnPackInt();
			m_nHp = unpack_buffer.UnPackInt();
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
    
    public class BattleRecData 
    {
	    /// <summary>
	    /// Each _arraylen field is the count that Encode writes and loops over. The array beside it
	    /// must hold at least that many elements, and any extra elements are not sent.
	    /// </summary>
	    public System.Int16		m_ownTeam_arraylen;
	    public System.Int32[]		m_ownTeam;		
	    public System.Int16		m_ownTeamHp_arraylen;
	    public System.Int32[]		m_ownTeamHp;		
	    public System.Int16		m_ownTeamEngry_arraylen;
	    public System.Int32[]		m_ownTeamEngry;		
	    public System.Int32		m_nFightMer;		
	    public System.Int16		m_enemyTeam_arraylen;
	    public System.Int32[]		m_enemyTeam;		
	    public System.Int16		m_enemyTeamHp_arraylen;
	    public System.Int32[]		m_enemyTeamHp;		
	    public System.Int16		m_skillActions_arraylen;
	    public SkillActionData[]		m_skillActions;		
	    public BattleRecData()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackShort(m_ownTeam_arraylen);
			// With a count of 0 only the 16-bit prefix is written and the array is never touched.
			for (int i = 0; i < m_ownTeam_arraylen; i++)
			{
				pack_buffer.PackInt(m_ownTeam[i]);
			}
			
			pack_buffer.PackShort(m_ownTeamHp_arraylen);
			for (int i = 0; i < m_ownTeamHp_arraylen; i++)
			{
				pack_buffer.PackInt(m_ownTeamHp[i]);
			}
			
			pack_buffer.PackShort(m_ownTeamEngry_arraylen);
			for (int i = 0; i < m_ownTeamEngry_arraylen; i++)
			{
				pack_buffer.PackInt(m_ownTeamEngry[i]);
			}
			
			pack_buffer.PackInt(m_nFightMer);
			pack_buffer.PackShort(m_enemyTeam_arraylen);
			for (int i = 0; i < m_enemyTeam_arraylen; i++)
			{
				pack_buffer.PackInt(m_enemyTeam[i]);
			}
			
			pack_buffer.PackShort(m_enemyTeamHp_arraylen);
			for (int i = 0; i < m_enemyTeamHp_arraylen; i++)
			{
				pack_buffer.PackInt(m_enemyTeamHp[i]);
			}
			
			pack_buffer.PackShort(m_skillActions_arraylen);
			for (int i = 0; i < m_skillActions_arraylen; i++)
				{
				SkillActionData objskillactions = m_skillActions [i];
				
				System.Int32	current_pos = pack_buffer.GetCurrentPosition();
				// The child encodes straight into the shared buffer at the parent's current
				// position. buffer_left is the room left after what the parent has reported so
				// far: with buffersize 256 and 40 already reported, the child gets 216.
				System.Int32	buffer_left = buffersize - pack_buffer.GetSize();
				
				objskillactions.Encode(ref buffer, ref buffer_left, current_pos);
				
				// The child's Encode replaced buffer_left with its own reported size. Passing that
				// value here moves the parent's cursor past the nested record, so the next field
				// follows it.
				pack_buffer.SetPointOffset(buffer_left);
				}
			
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_ownTeam_arraylen = unpack_buffer.UnPackShort();
			// The count comes straight from the buffer. A negative value makes this allocation
			// throw, and 0 gives an empty array.
			m_ownTeam = new int[(int)m_ownTeam_arraylen];
			for (int i = 0; i < m_ownTeam_arraylen; i++)
			{
				m_ownTeam[i] = unpack_buffer.UnPackInt();
			}
			
			m_ownTeamHp_arraylen = unpack_buffer.UnPackShort();
			m_ownTeamHp = new int[(int)m_ownTeamHp_arraylen];
			for (int i = 0; i < m_ownTeamHp_arraylen; i++)
			{
				m_ownTeamHp[i] = unpack_buffer.UnPackInt();
			}
			m_ownTeamEngry_arraylen = unpack_buffer.UnPackShort();
			m_ownTeamEngry = new int[(int)m_ownTeamEngry_arraylen];
			for (int i = 0; i < m_ownTeamEngry_arraylen; i++)
			{
				m_ownTeamEngry[i] = unpack_buffer.UnPackInt();
			}
			m_nFightMer = unpack_buffer.UnPackInt();
			m_enemyTeam_arraylen = unpack_buffer.UnPackShort();
			m_enemyTeam = new int[(int)m_enemyTeam_arraylen];
			for (int i = 0; i < m_enemyTeam_arraylen; i++)
			{
				m_enemyTeam[i] = unpack_buffer.UnPackInt();
			}
			m_enemyTeamHp_arraylen = unpack_buffer.UnPackShort();
			m_enemyTeamHp = new int[(int)m_enemyTeamHp_arraylen];
			for (int i = 0; i < m_enemyTeamHp_arraylen; i++)
			{
				m_enemyTeamHp[i] = unpack_buffer.UnPackInt();
			}
			m_skillActions_arraylen = unpack_buffer.UnPackShort();
			m_skillActions = new SkillActionData[(int)m_skillActions_arraylen];
			for (int i = 0; i < m_skillActions_arraylen; i++)
			{
				System.Int32	current_pos = unpack_buffer.GetCurrentPosition();
				SkillActionData objskillactions = new SkillActionData ();
				// Each SkillActionData decodes from the parent's current position up to the same
				// tailIndex. The size it returns goes to SetPointOffset so the parent resumes
				// after it.
				System.Int32	new_pointoffset = objskillactions.Decode(ref buffer, current_pos, tailIndex);
				unpack_buffer.SetPointOffset(new_pointoffset);
				m_skillActions [i] = objskillactions;
				}
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
}
