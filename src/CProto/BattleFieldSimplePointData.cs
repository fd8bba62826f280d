/*
 * Serializes and parses one battlefield point record in a fixed field order: four ints, a nested
 * buff record, a short item count, then that many reward items. Nested records are packed by their
 * own Encode or Decode at the packer's current position, and the packer is then moved on by the
 * size they report.
 */
using Protocol;

namespace CProto
{
	public class BattleFieldSimplePointData {
		public int m_nId;
		public int m_nFlag;
		public int m_nRewardType;
		public int m_nRewardFlag;
		public BattleFieldBuffData m_nRewardBuff;
		public short m_nRewardItem_arraylen;
		public RewardItem[] m_nRewardItem;


		public BattleFieldSimplePointData() {
		}
	
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			TPackBuffer bufferPacker = new TPackBuffer(ref buffer, buffersize, startIndex);
			
			bufferPacker.PackInt(m_nId);
			bufferPacker.PackInt(m_nFlag);
			bufferPacker.PackInt(m_nRewardType);
			bufferPacker.PackInt(m_nRewardFlag);
			// The buff record writes straight into the shared buffer. _left goes in as the space
			// still free and comes back as the size that Encode reports, which SetPointOffset then
			// skips.
			int _cur = bufferPacker.GetCurrentPosition();
			int _left = buffersize - _cur;
			m_nRewardBuff.Encode(ref buffer, ref _left, _cur);
			bufferPacker.SetPointOffset(_left);
			bufferPacker.PackShort(m_nRewardItem_arraylen);
			// The loop runs on m_nRewardItem_arraylen, not on the array's length, so the two must
			// agree before encoding.
			for (int __index = 0; __index < m_nRewardItem_arraylen; __index++ ) {
				RewardItem _entity   = m_nRewardItem[__index];
				int _itemCur = bufferPacker.GetCurrentPosition();
				int _itemLeft = buffersize - _itemCur;
				_entity.Encode(ref buffer, ref _itemLeft, _itemCur);
				bufferPacker.SetPointOffset(_itemLeft);
			}
			buffersize = bufferPacker.GetSize();
		}

		public int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			TUnpackBuffer bufferUnpacker = new TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_nId = bufferUnpacker.UnPackInt();
			m_nFlag = bufferUnpacker.UnPackInt();
			m_nRewardType = bufferUnpacker.UnPackInt();
			m_nRewardFlag = bufferUnpacker.UnPackInt();
			m_nRewardBuff = new BattleFieldBuffData();
			int _cur = bufferUnpacker.GetCurrentPosition();
			int _left = m_nRewardBuff.Decode(ref buffer, _cur, tailIndex);
			bufferUnpacker.SetPointOffset(_left);
			m_nRewardItem_arraylen = bufferUnpacker.UnPackShort();
			// A count of zero gives an empty array rather than null.
			m_nRewardItem = new RewardItem[m_nRewardItem_arraylen];
			for (int __index = 0; __index < m_nRewardItem_arraylen; __index++ ) {
				int _itemCur = bufferUnpacker.GetCurrentPosition();
				RewardItem _entity_lookup_ = new RewardItem();
				int _itemLeft = _entity_lookup_.Decode(ref buffer, _itemCur, tailIndex);
				bufferUnpacker.SetPointOffset(_itemLeft);
				m_nRewardItem[__index] = _entity_lookup_;
			}
			// This is the size that a parent record's Decode passes to SetPointOffset to step past
			// this record.
			int _length = bufferUnpacker.GetSize();
			return _length;
		}

	}

}
