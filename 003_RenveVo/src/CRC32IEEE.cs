namespace RenveVo
{
    /// <summary>
    /// IEEE 802.3 CRC-32 (reflected polynomial 0xEDB88320), table driven.
    /// </summary>
    internal static class CRC32IEEE
    {
        private static readonly uint[] Table = MakeTable();

        private static uint[] MakeTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        /// <summary>
        /// Runs the CRC register over data[start] up to, not including, data[end] (end is
        /// exclusive, as SRecord's high addresses are) and returns the register with no final
        /// XOR, so the result can be passed in again for the next section. Starting from
        /// 0xFFFFFFFF, the standard CRC-32 of the bytes is the complement of the result.
        /// </summary>
        public static uint GetCRC(int start, int end, byte[] data, uint crc)
        {
            for (int i = start; i < end; i++)
            {
                crc = Table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }
}
