/*
 * Serializes one building's rewards: a 32-bit building ID and a counted list of RewardItem
 * records, each encoded and decoded by its own methods inside the same byte buffer. The parent
 * hands each child its current position and moves its own cursor by the size the child reports.
 */
namespace CProto
{
    
    public class ResBuildingItem 
    {
	    public System.Int32		m_nBuildingID;		// 建筑id
	    public System.Int16		m_rgRewardItem_arraylen;
	    public RewardItem[]		m_rgRewardItem;		// 奖励物品
	    public ResBuildingItem()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackInt(m_nBuildingID);		// 建筑id
			pack_buffer.PackShort(m_rgRewardItem_arraylen);		// 奖励物品
			for (int i = 0; i < m_rgRewardItem_arraylen; i++)
				{
				RewardItem objrgRewardItem = m_rgRewardItem [i];
				
				System.Int32	current_pos = pack_buffer.GetCurrentPosition();
				// buffer_left is the room left after what this record has reported.
				// RewardItem.Encode replaces it with its own size before SetPointOffset uses it.
				System.Int32	buffer_left = buffersize - pack_buffer.GetSize();
				
				objrgRewardItem.Encode(ref buffer, ref buffer_left, current_pos);
				
				pack_buffer.SetPointOffset(buffer_left);
				}
			
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_nBuildingID = unpack_buffer.UnPackInt();		// 建筑id
			m_rgRewardItem_arraylen = unpack_buffer.UnPackShort();		// 奖励物品
			// A negative count makes this allocation throw. A count of 0 gives an empty list, and
			// nothing more is read.
			m_rgRewardItem = new RewardItem[(int)m_rgRewardItem_arraylen];
			for (int i = 0; i < m_rgRewardItem_arraylen; i++)
			{
				System.Int32	current_pos = unpack_buffer.GetCurrentPosition();
				RewardItem objrgRewardItem = new RewardItem ();
				System.Int32	new_pointoffset = objrgRewardItem.Decode(ref buffer, current_pos, tailIndex);
				unpack_buffer.SetPointOffset(new_pointoffset);
				m_rgRewardItem [i] = objrgRewardItem;
				}
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
}
