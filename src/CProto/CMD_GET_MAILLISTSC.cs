/*
 * Packs and unpacks a list of MailSimpleInfo records. A short count goes first, then each record
 * encodes or decodes itself in the shared buffer at the packer's current position. The value each
 * record returns moves the outer offset past it. Len and the 13-byte header are set from the final
 * body size.
 */
namespace CProto
{
    public class CMD_GET_MAILLISTSC : ProtocolHead
    {
        public short m_mails_arraylen;

        public MailSimpleInfo[] m_mails;

        public CMD_GET_MAILLISTSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            // The count comes from m_mails_arraylen, not m_mails.Length. A shorter array makes the
            // loop throw IndexOutOfRangeException, and a longer one has its tail left off.
            tPackBuffer.PackShort(this.m_mails_arraylen);
            for (int i = 0; i < (int)this.m_mails_arraylen; i++)
            {
                MailSimpleInfo mailSimpleInfo = this.m_mails[i];
                int currentPosition = tPackBuffer.GetCurrentPosition();
                int number = buffersize - tPackBuffer.GetSize();
                mailSimpleInfo.Encode(ref buffer, ref number, currentPosition);
                tPackBuffer.SetPointOffset(number);
            }

            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_mails_arraylen = tUnpackBuffer.UnPackShort();
            // A count of zero gives an empty array and skips the loop. A negative short makes this
            // allocation throw OverflowException.
            this.m_mails = new MailSimpleInfo[(int)this.m_mails_arraylen];
            for (int i = 0; i < (int)this.m_mails_arraylen; i++)
            {
                // The position is read fresh on each pass, so every record starts where the
                // previous SetPointOffset left off.
                int currentPosition = tUnpackBuffer.GetCurrentPosition();
                MailSimpleInfo mailSimpleInfo = new MailSimpleInfo();
                int pointOffset = mailSimpleInfo.Decode(ref buffer, currentPosition, tailIndex);
                tUnpackBuffer.SetPointOffset(pointOffset);
                this.m_mails[i] = mailSimpleInfo;
            }

            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
