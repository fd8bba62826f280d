using System;
using System.IO;

namespace Assets.Core.DataManager
{
    /// <summary>
    /// The cells of a binary table row, as the generated rows read them: a little-endian int, or a
    /// string as a 16-bit character count followed by its UTF-16 text.
    /// </summary>
    public static class RowReader
    {
        public static int ReadInt(this MemoryStream s)
        {
            byte[] buff4 = new byte[4];
            s.Read(buff4, 0, 4);
            return BitConverter.ToInt32(buff4, 0);
        }

        public static string ReadText(this MemoryStream s)
        {
            byte[] buff2 = new byte[2];
            s.Read(buff2, 0, 2);
            byte[] text = new byte[BitConverter.ToInt16(buff2, 0) * 2];
            s.Read(text, 0, text.Length);
            return System.Text.Encoding.GetEncoding("unicode").GetString(text);
        }
    }
}
