/*
 * Computes a table-driven 32-bit CRC over the first size bytes of a buffer, filling the shared
 * 256-entry lookup table on the first call and then folding in each byte with one table lookup and
 * an 8-bit shift.
 */
namespace Assets.Core.Crc32
{
    public class CRC
    {
        public static uint[] crc_table = new uint[256];

        private static uint crc_init = 0;


        static void init_crc_table()
        {
            uint c;
            for (uint i = 0; i < 256; i++)
            {
                c = (uint)i;
                for (uint j = 0; j < 8; j++)
                {
                    if (c % 2 == 1)
                        c = 0xEDB88320 ^ (c >> 1);
                    else
                        c = c >> 1;

                }
                crc_table[i] = c;
            }
            crc_init = 1;
        }

        public static uint crc32(uint crc, byte[] buffer, uint size)
        {
            if (crc_init != 1) init_crc_table();
            uint c = 0;
            for (uint n = 0; n < size; n++)
                c = (crc_table[(c ^ buffer[n]) & 0xff]) ^ (c >> 8);
            return c;
        }
    }
}
