namespace RenveVo
{
    /// <summary>
    /// Class to abstract MemoryPages.  MemoryPage keep track of the data, starting address and length (in bytes)
    /// of each page of memory.
    /// </summary>
    public class MemoryPage
    {
        /// <summary>
        /// Start address of memory page.
        /// </summary>
        private uint start_addr;

        /// <summary>
        /// Data of memory page (pass by reference to hex file).
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Fill byte for memory page.
        /// </summary>
        private byte fill;

        /// <summary>
        /// Retrieve data of memory page.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
        }

        /// <summary>
        /// Retrieve starting address of memory page.
        /// </summary>
        public uint StartAddress
        {
            get { return start_addr; }
        }

        /// <summary>
        /// Get length of memory page.
        /// </summary>
        public uint Length
        {
            // Length is taken from the array, so it always matches the buffer size.
            get { return (uint)data.Length; }
        }

        /// <summary>
        /// Get fill byte of memory page.
        /// </summary>
        public byte FillByte
        {
            get { return fill; }
        }

        /// <summary>
        /// Create a new MemoryPage.
        /// </summary>
        /// <param name="start">Starting address of memory page.</param>
        /// <param name="len">Length of memory page (in bytes).</param>
        /// <param name="fillByte">Fill byte of memory page.</param>
        public MemoryPage(uint start, uint len, byte fillByte)
        {
            start_addr = start;
            // A length above int.MaxValue becomes negative when cast, so the allocation throws.
            data = new byte[(int)len];
            fill = fillByte;

            // A new array is already zeroed, so only a nonzero fill byte needs an explicit fill.
            if (fill != 0x00)
            {
                for (uint i = 0; i < len; ++i)
                    data[i] = fill;
            }
        }
    }
}
