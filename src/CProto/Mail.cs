/*
 * Serializes mail records. Attachment is a pair of ints. Mail is a full message with title and
 * content byte strings, a list of Attachment records and a sender int. MailSimpleInfo is a shorter
 * form that has only the title and an m_nHasAttachment int in place of the attachment list. Each
 * type packs its fields in declaration order, and Decode reads them back in that same order. Mail
 * writes each Attachment by calling its Encode at the current position and advancing by the size
 * it reports, and Decode does the same through Attachment.Decode.
 */
namespace CProto
{
    
    public class Attachment 
    {
	    public System.Int32		m_nItemId;		
	    public System.Int32		m_nItemNum;		
	    public Attachment()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackInt(m_nItemId);
			pack_buffer.PackInt(m_nItemNum);
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_nItemId = unpack_buffer.UnPackInt();
			m_nItemNum = unpack_buffer.UnPackInt();
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
    
    public class Mail 
    {
	    public System.UInt32		m_nId;		
	    public System.UInt32		m_nSendTime;		
	    public System.Int32		m_nReaded;		
	    public System.UInt32		m_bDelAuto;		
	    /// <summary>
	    /// Each byte string goes out as a 16-bit count from its _arraylen field followed by the
	    /// bytes. Decode reads exactly that count back, so the field must match the array's length.
	    /// </summary>
	    public System.Int16		m_szTitle_arraylen;
	    public System.Byte[]		m_szTitle;		
	    public System.Int16		m_szContent_arraylen;
	    public System.Byte[]		m_szContent;		
	    public System.Int16		m_attachment_arraylen;
	    public Attachment[]		m_attachment;		
	    public System.Int32		m_nSender;		
	    public Mail()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			// The unsigned fields are cast to int for packing. In an unchecked context the bits
			// are kept, so Decode's uint cast returns the original value; for example, 3000000000
			// travels as -1294967296.
			pack_buffer.PackInt((int)m_nId);
			pack_buffer.PackInt((int)m_nSendTime);
			pack_buffer.PackInt(m_nReaded);
			pack_buffer.PackInt((int)m_bDelAuto);
			pack_buffer.PackShort(m_szTitle_arraylen);
			pack_buffer.PackByteArray(ref m_szTitle);
			pack_buffer.PackShort(m_szContent_arraylen);
			pack_buffer.PackByteArray(ref m_szContent);
			pack_buffer.PackShort(m_attachment_arraylen);
			for (int i = 0; i < m_attachment_arraylen; i++)
				{
				Attachment objattachment = m_attachment [i];
				
				System.Int32	current_pos = pack_buffer.GetCurrentPosition();
				// buffer_left is the room left after what Mail has reported so far.
				// Attachment.Encode overwrites it with its own size, which SetPointOffset uses to
				// move past the attachment.
				System.Int32	buffer_left = buffersize - pack_buffer.GetSize();
				
				objattachment.Encode(ref buffer, ref buffer_left, current_pos);
				
				pack_buffer.SetPointOffset(buffer_left);
				}
			
			
			// m_nSender comes after the attachment list, so Decode reaches it only once every
			// attachment has been read and the cursor has moved past each one.
			pack_buffer.PackInt(m_nSender);
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_nId = (uint)unpack_buffer.UnPackInt();
			m_nSendTime = (uint)unpack_buffer.UnPackInt();
			m_nReaded = unpack_buffer.UnPackInt();
			m_bDelAuto = (uint)unpack_buffer.UnPackInt();
			m_szTitle_arraylen = unpack_buffer.UnPackShort();
			m_szTitle = new byte[(int)m_szTitle_arraylen];
			m_szTitle = unpack_buffer.UnPackByteArray(m_szTitle_arraylen);
			m_szContent_arraylen = unpack_buffer.UnPackShort();
			m_szContent = new byte[(int)m_szContent_arraylen];
			m_szContent = unpack_buffer.UnPackByteArray(m_szContent_arraylen);
			m_attachment_arraylen = unpack_buffer.UnPackShort();
			m_attachment = new Attachment[(int)m_attachment_arraylen];
			for (int i = 0; i < m_attachment_arraylen; i++)
			{
				System.Int32	current_pos = unpack_buffer.GetCurrentPosition();
				Attachment objattachment = new Attachment ();
				// Each attachment is read from the current position up to the same tailIndex as
				// the whole mail, and its returned size advances the cursor.
				System.Int32	new_pointoffset = objattachment.Decode(ref buffer, current_pos, tailIndex);
				unpack_buffer.SetPointOffset(new_pointoffset);
				m_attachment [i] = objattachment;
				}
			m_nSender = unpack_buffer.UnPackInt();
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
    
    public class MailSimpleInfo 
    {
	    public System.UInt32		m_nId;		
	    public System.UInt32		m_nSendTime;		
	    public System.Int32		m_nSender;		
	    public System.Int32		m_nReaded;		
	    public System.Int16		m_szTitle_arraylen;
	    public System.Byte[]		m_szTitle;		
	    public System.Int32		m_nHasAttachment;		
	    public MailSimpleInfo()
	    {
	    }
		
		public void Encode(ref System.Byte[] buffer, ref System.Int32 buffersize, System.Int32 startIndex)
		{
			Protocol.TPackBuffer	pack_buffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			
			pack_buffer.PackInt((int)m_nId);
			pack_buffer.PackInt((int)m_nSendTime);
			pack_buffer.PackInt(m_nSender);
			pack_buffer.PackInt(m_nReaded);
			pack_buffer.PackShort(m_szTitle_arraylen);
			pack_buffer.PackByteArray(ref m_szTitle);
			pack_buffer.PackInt(m_nHasAttachment);
			
			buffersize = pack_buffer.GetSize();
		}
	
	
		public System.Int32 Decode(ref System.Byte[] buffer, System.Int32 startIndex, System.Int32 tailIndex)
		{
			Protocol.TUnpackBuffer	unpack_buffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			
			m_nId = (uint)unpack_buffer.UnPackInt();
			m_nSendTime = (uint)unpack_buffer.UnPackInt();
			m_nSender = unpack_buffer.UnPackInt();
			m_nReaded = unpack_buffer.UnPackInt();
			m_szTitle_arraylen = unpack_buffer.UnPackShort();
			m_szTitle = new byte[(int)m_szTitle_arraylen];
			m_szTitle = unpack_buffer.UnPackByteArray(m_szTitle_arraylen);
			// m_nHasAttachment follows the title, so a title count that does not match its bytes
			// shifts this read and everything after it.
			m_nHasAttachment = unpack_buffer.UnPackInt();
			
			System.Int32 n_pointoffset = unpack_buffer.GetSize();

			return n_pointoffset;
		}
    }
}
