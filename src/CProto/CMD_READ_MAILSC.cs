/*
 * Packs and unpacks a reply whose whole body is one nested Mail record. No flat fields come first,
 * so the Mail encodes or decodes itself right at startIndex + 13. The value it hands back goes to
 * SetPointOffset so the body size covers it, and Len and the header follow from that size plus 13.
 */
namespace CProto
{
    public class CMD_READ_MAILSC : ProtocolHead
    {
        public Mail m_mail;

        public CMD_READ_MAILSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tPackBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + 13);
            int currentPosition = tPackBuffer.GetCurrentPosition();
            // Nothing is packed yet, so number begins as all the room the packer was given, and
            // Mail.Encode updates it by ref.
            int number = buffersize - tPackBuffer.GetSize();
            this.m_mail.Encode(ref buffer, ref number, currentPosition);
            tPackBuffer.SetPointOffset(number);
            buffersize = tPackBuffer.GetSize();
            this.Len = (ushort)(buffersize + 13);
            int num = 13;
            buffersize += 13;
            base.Encode(ref buffer, ref num, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tUnpackBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex + 13, tailIndex);
            this.m_mail = new Mail();
            int currentPosition = tUnpackBuffer.GetCurrentPosition();
            int pointOffset = this.m_mail.Decode(ref buffer, currentPosition, tailIndex);
            tUnpackBuffer.SetPointOffset(pointOffset);
            int size = tUnpackBuffer.GetSize();
            this.Len = (ushort)(size + 13);
            int num = 13;
            base.Decode(ref buffer, 0, num);
            return size;
        }
    }
}
