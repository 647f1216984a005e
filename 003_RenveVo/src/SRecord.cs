/*
 * Merges a calibration S-record file into a template S-record file, recomputes a CRC stored inside
 * the template image, and writes the result out as S3 records. PreProcess scans each input once
 * for its lowest and highest S3 addresses. MergeMOTFiles then loads both files into single-page
 * HexFile images of those spans, copies the calibration bytes into the template at a given offset,
 * and chains a CRC over the sections listed in a table at CRCOffset. BinToSRec and SRecEntry turn
 * the finished page back into text, which SaveHexToBin writes. Only page 0 of each HexFile is
 * used.
 */
namespace RenveVo
{
    using System;
    using System.Linq;
    using System.Text;
    using System.IO;

    /// <summary>
    /// Defines the <see cref="SRecord" />
    /// </summary>
    internal static class SRecord
    {
        /// <summary>
        /// Defines the CRCOffset
        /// </summary>
        private const int CRCOffset = 0x304;

        /// <summary>
        /// The MergeMOTFiles
        /// </summary>
        /// <param name="template">The <see cref="string"/></param>
        /// <param name="cal">The <see cref="string"/></param>
        /// <param name="srecordOut">The <see cref="string"/></param>
        public static void MergeMOTFiles(string template, string cal, string srecordOut, uint relocationBaseAddress, uint numCrcSections)
        {
            // pull the cal offsets from the cal SRecord
            uint calLowAddress = 0;
            uint calHighAddress = 0;
            uint templateLowAddress = 0;
            uint templateHighAddress = 0;
            // Each call reads its whole file; high is one past the last data byte, so high - low
            // is the span in bytes.
            PreProcess(cal, out calLowAddress, out calHighAddress);
            PreProcess(template, out templateLowAddress, out templateHighAddress);

            uint templateStartAddress = templateLowAddress;
            uint templateLength = templateHighAddress - templateLowAddress;

            uint calStartAddress = calLowAddress;
            uint calLength = calHighAddress - calLowAddress;

            // relocationBaseAddress is an index into the template page, not an absolute address:
            // with a template span of 0x100000 bytes, a base of 0x20000 and a calibration of
            // 0x8000 bytes pass, since 0x28000 is not above 0x100000.
            if (relocationBaseAddress + calLength > templateLength)
            {
                throw new Exception("The calibration is too large to fit into the designated memory space");
            }

            // Each image is one page covering exactly the span PreProcess found, built before
            // LoadFile reads the same file into it; 255 is passed as the page's third argument.
            HexFile templateHex = new HexFile();
            templateHex.AddPage(new MemoryPage(templateStartAddress, templateLength, 255));
            templateHex.LoadFile(template);
            HexFile calHex = new HexFile();
            calHex.AddPage(new MemoryPage(calStartAddress, calLength, 255));
            calHex.LoadFile(cal);

            uint crc;
            uint crcLength;

            // Template index i and calibration index j advance together, so calibration byte 0
            // lands at template index relocationBaseAddress; this copy comes before the CRC pass
            // so the CRC covers the merged bytes.
            for (uint i = relocationBaseAddress, j = 0; i < relocationBaseAddress + calLength; ++i)
            {
                templateHex.Pages[0].Data[i] = calHex.Pages[0].Data[j++];
            }

            // The CRC starts at 0xFFFFFFFF and each section's result is passed as the seed of the
            // next, so the sections are hashed as one chained stream in table order.
            crc = 0xFFFFFFFF;
            // The table at CRCOffset is read as big-endian dwords: the stored CRC at +0, the
            // section count at +4, then one pair per section, an address at +8 and a length field
            // at +12, the next pair at +16 and +20, and so on.
            int offsetBase = 8;
            int offsetLength = 12;

            // A caller value of 0 means the count is taken from the template's own table; any
            // other value overrides it.
            if (numCrcSections == 0)
            {
                numCrcSections = DwordFromByteArray(CRCOffset + 4, templateHex.Pages[0].Data);
            }
            for (int i = 0; i < numCrcSections; ++i)
            {
                // Both dwords have templateStartAddress subtracted to turn them into page indexes;
                // e.g. a template starting at 0x80000000 with a stored base of 0x80010000 gives
                // index 0x10000.
                uint crcBase = DwordFromByteArray(CRCOffset + offsetBase, templateHex.Pages[0].Data) - templateStartAddress;
                crcLength = DwordFromByteArray(CRCOffset + offsetLength, templateHex.Pages[0].Data) - templateStartAddress;
                offsetBase += 8;
                offsetLength += 8;
                crc = CRC32IEEE.GetCRC((int)crcBase, (int)crcLength, templateHex.Pages[0].Data, crc);
            }

            // The final CRC overwrites the first table dword at CRCOffset, most significant byte
            // first, after all sections have been read.
            CopyDwordToByteArray(crc, CRCOffset, templateHex.Pages[0].Data);

            SaveHexToBin(templateHex, srecordOut);
        }

        /// <summary>
        /// The BinToSRec
        /// </summary>
        /// <param name="bin">The <see cref="HexFile"/></param>
        /// <returns>The <see cref="string"/></returns>
        private static string BinToSRec(HexFile bin)
        {
            StringBuilder sb = new StringBuilder();
            // Each line carries 20 data bytes; a 0x100000-byte page gives 52428 full lines
            // (1048560 bytes) and one last line of the remaining 16 bytes. Only S3 data records
            // are written.
            byte numBytesPerLine = 20;
            int lastLineOffset = 0;

            // build the complete 20-byte line for each line.
            int numFullSrecordLines = bin.Pages[0].Data.Length / numBytesPerLine;
            int offset = 0;

            for (int i = 0; i < numFullSrecordLines; ++i)
            {
                sb.Append(SRecEntry(bin, offset, numBytesPerLine));
                offset += numBytesPerLine;
            }

            lastLineOffset = bin.Pages[0].Data.Length % numBytesPerLine;
            if (lastLineOffset != 0)
            {
                sb.Append(SRecEntry(bin, offset, lastLineOffset));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The SRecEntry
        /// </summary>
        /// <param name="bin">The <see cref="HexFile"/></param>
        /// <param name="offset">The <see cref="int"/></param>
        /// <param name="numDataBytes">The <see cref="int"/></param>
        /// <returns>The <see cref="string"/></returns>
        private static string SRecEntry(HexFile bin, int offset, int numDataBytes)
        {
            StringBuilder sb = new StringBuilder();
            int cs = 0;
            int count = numDataBytes + 5; // 4 address bytes + 1 checksum byte
            for (int j = offset; j < offset + numDataBytes; ++j)
            {
                cs += bin.Pages[0].Data[j];
            }

            // The checksum adds the count byte, the four address bytes and every data byte, then
            // keeps the low byte of the complement; e.g. a sum of 0x1234 gives 0xCB.
            cs += count;
            cs += (int)((bin.Pages[0].StartAddress + offset) & 0xFF000000) >> 24;
            cs += (int)((bin.Pages[0].StartAddress + offset) & 0x00FF0000) >> 16;
            cs += (int)((bin.Pages[0].StartAddress + offset) & 0x0000FF00) >> 8;
            cs += (int)((bin.Pages[0].StartAddress + offset) & 0x000000FF);
            cs = ~cs & 0xFF;

            // The count is two hex digits and the address eight, the address being the page start
            // plus the line's byte offset; for 20 data bytes the count is 25, written as 19.
            sb.Append("S3" + string.Format("{0:X2}", count) + string.Format("{0:X8}", (bin.Pages[0].StartAddress + offset)));
            for (int j = 0; j < numDataBytes; ++j)
            {
                // offset is a local copy, so advancing it here leaves the caller's offset alone;
                // BinToSRec moves its own offset on by the line size.
                sb.Append(string.Format("{0:X2}", bin.Pages[0].Data[offset++]));
            }

            sb.Append(string.Format("{0:X2}", cs));
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// The SaveHexToBin
        /// </summary>
        /// <param name="hex">The <see cref="HexFile"/></param>
        /// <param name="filename">The <see cref="string"/></param>
        private static void SaveHexToBin(HexFile hex, string filename)
        {
            // The whole text is built in memory before the file is opened.
            string output = BinToSRec(hex);

            StreamWriter writer = null;
            try
            {
                // FileMode.Create replaces any existing file; the writer is closed in finally
                // whether or not writing fails.
                writer = new StreamWriter(File.Open(filename, FileMode.Create));
                writer.Write(output);
                writer.Flush();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// The PreProcess
        /// </summary>
        /// <param name="srec">The <see cref="string"/></param>
        /// <param name="lowAddress">The <see cref="uint"/></param>
        /// <param name="highAddress">The <see cref="uint"/></param>
        private static void PreProcess(string srec, out uint lowAddress, out uint highAddress)
        {
            StreamReader reader = new StreamReader(srec);
            uint top = 0;
            // bottom starts at the largest uint and top at 0, so the first S3 line sets both; a
            // file with no S3 lines returns low 0xFFFFFFFF and high 0. Lines of any other record
            // type are skipped.
            uint bottom = 0xFFFFFFFF;

            try
            {
                while (!reader.EndOfStream)
                {
                    string strEntry = reader.ReadLine();

                    if (strEntry.StartsWith("S3", StringComparison.Ordinal))
                    {
                        byte[] ascii = Encoding.Default.GetBytes(strEntry);
                        // Two characters per byte plus the two-letter S3 prefix means a
                        // well-formed line has an even length.
                        if ((ascii.Length % 2) != 0)
                        {
                            throw new Exception("Invalid calibration. An odd number of characters was detected on a line entry.");
                        }

                        // convert the incoming ascii data to byte numbers
                        byte[] data = new byte[(ascii.Length - 1) / 2]; // ignore the first S3 and subract the checksum byte, and divide by two because 2 ASCII characters results in 1 byte numerical value
                        int entry = 0;
                        // Decoding starts after "S3": a 22-character line (S3, count 09, an
                        // 8-digit address, 4 data bytes, a checksum) yields (22 - 1) / 2 = 10
                        // bytes, namely the count, four address bytes, four data bytes and the
                        // checksum.
                        for (int i = 2; i < ascii.Length - 1; i += 2)
                        {
                            data[entry] = (byte)(AscForByte(ascii[i]) << 4);
                            data[entry++] += AscForByte(ascii[i + 1]);
                        }

                        // The address is big-endian in bytes 1 to 4, and the count in byte 0
                        // includes four address bytes and one checksum byte, so count 9 means 4
                        // data bytes and top becomes one past the last of them.
                        uint address = (uint)((data[1] << 24) + (data[2] << 16) + (data[3] << 8) + data[4]);
                        byte length = (byte)(data[0] - 5);

                        if (address < bottom)
                        {
                            bottom = address;
                        }

                        if ((address + length) > top)
                        {
                            top = address + length;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                // Assigned in finally so both out values are set before the method returns
                // normally.
                lowAddress = bottom;
                highAddress = top;
            }
        }

        /// <summary>
        /// The AscForByte
        /// </summary>
        /// <param name="ascii">The <see cref="byte"/></param>
        /// <returns>The <see cref="byte"/></returns>
        private static byte AscForByte(byte ascii)
        {
            // Only uppercase hex digits are accepted; any other character, lowercase a to f
            // included, throws.
            if ((ascii >= '0') && (ascii <= '9'))
            {
                return (byte)(ascii - '0');
            }
            else if ((ascii >= 'A') && (ascii <= 'F'))
            {
                // '7' has code 55, so 'A' (65) maps to 10 and 'F' (70) to 15.
                return (byte)(ascii - '7');
            }

            throw new Exception("Invalid character detected.");
        }

        /// <summary>
        /// The DwordFromByteArray
        /// </summary>
        /// <param name="offset">The <see cref="int"/></param>
        /// <param name="buffer">The <see cref="byte[]"/></param>
        /// <returns>The <see cref="uint"/></returns>
        private static uint DwordFromByteArray(int offset, byte[] buffer)
        {
            // Reads four bytes big-endian: bytes 12 34 56 78 give 0x12345678.
            return (uint)(buffer[offset] << 24) + (uint)(buffer[offset + 1] << 16) + (uint)(buffer[offset + 2] << 8) + buffer[offset + 3];
        }

        /// <summary>
        /// The CopyDwordToByteArray
        /// </summary>
        /// <param name="value">The <see cref="uint"/></param>
        /// <param name="offset">The <see cref="int"/></param>
        /// <param name="buffer">The <see cref="byte[]"/></param>
        private static void CopyDwordToByteArray(uint value, int offset, byte[] buffer)
        {
            // The reverse of DwordFromByteArray, most significant byte at offset.
            buffer[offset] = (byte)((value & 0xFF000000) >> 24);
            buffer[offset + 1] = (byte)((value & 0x00FF0000) >> 16);
            buffer[offset + 2] = (byte)((value & 0x0000FF00) >> 8);
            buffer[offset + 3] = (byte)(value & 0x000000FF);
        }
    }
}
