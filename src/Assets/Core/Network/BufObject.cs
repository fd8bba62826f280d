/*
 * A reusable fixed-size byte buffer tagged with a message id and a count of bytes in use.
 */
namespace Assets.Core.Network
{
    public class BufObject
    {
        public int UseLength { get; set; }
        public int MsgId { get; set; }
        public byte[] Buf = new byte[20500];
    };
}
