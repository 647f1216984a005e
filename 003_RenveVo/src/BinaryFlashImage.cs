namespace RenveVo
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;

    #region CLASSES

    #region BinaryFlashImage

    /// <summary>
    /// Encapsulates a binary image that has the Quataza Calibration Interface Format.
    /// </summary>
    /// <remarks>
    /// This object can be used to write calibration data to a binary file...basically the same
    /// format as used by TunerPro. However, this can appear much differently, because the format
    /// includes a magic string signature, calcid+cvn data area, etc.
    /// </remarks>
    internal class BinaryFlashImage
    {
        // Define the magic bytes that identify this image type
        /// <summary>
        /// Define the magic bytes that identify this image type
        /// </summary>
        private static readonly byte[] MAGIC = new byte[] { 0x57, 0x45, 0x42, 0x31, 0x41 };

        #region FIELDS

        /// <summary>
        /// Gets or sets the data offset (start byte for the cal data).
        /// </summary>
        public uint DataOffset;

        /// <summary>
        /// Gets or sets the file CRC.
        /// </summary>
        public uint CRC;

        /// <summary>
        /// Gets or sets the data length.
        /// </summary>
        public uint DataLength;

        /// <summary>
        /// Gets or sets the cal id from the file.
        /// </summary>
        public byte[] CalID;

        /// <summary>
        /// Calibration data that this image file represents.
        /// </summary>
        private byte[] Data;

        /// <summary>
        /// Gets or sets the 'magic' identifier for the file type. This should identify the file as compatible with
        /// the web tool.
        /// </summary>
        private byte[] Magic;

        #endregion FIELDS

        #region METHODS

        /// <summary>
        /// Write a new image file
        /// </summary>
        /// <param name="calId">The calibration id that will be placed in the file.</param>
        /// <param name="motFile">Path of the MOT file containing the calibration data.</param>
        /// <param name="outFile">Path of the output file.</param>
        public static void Write(byte[] calId, string motFile, string outFile)
        {
            // Initialize default addresses
            uint flashStart = 0;

            // Validate parameters
            if (!File.Exists(motFile))
            {
                throw new FileNotFoundException();
            }

            // Load MOT File
            HexFile loader = new HexFile();
            uint dataLength;
            try
            {
                // Determine the length of the data from the start of the calibration area, filled with 0xFF by default
                uint flashStop = GetLargestAddressFromMOT(motFile);
                // The cal data is counted from 0x20000 up to the end of the last S3 record. For
                // example, an end address of 0x28000 gives 0x8000 bytes.
                dataLength = flashStop - 0x20000;

                // The page is added before the file is loaded and covers the whole range, so any
                // gap that no record fills stays 0xFF.
                loader.AddPage(new MemoryPage(0x20000, dataLength, 0xFF));
                loader.LoadFile(motFile);
            }
            catch (Exception)
            {
                throw;
            }

            // Calculate the length of the cal header
            uint headerLen = (uint)((calId.Length * Marshal.SizeOf(calId.GetType().GetElementType())) +
                          Marshal.SizeOf(flashStart.GetType()));

            // Create the new file.
            BinaryWriter writer = new BinaryWriter(File.Open(outFile, FileMode.Create));

            // Write the byte stream.
            writer.Write(MAGIC);
            // This value is the cal id length plus four bytes. A 6-byte cal id gives 10. Read
            // stores this slot as DataOffset.
            writer.Write(headerLen);
            // Read always takes exactly six cal id bytes, so a calId of any other length shifts
            // every field after it.
            writer.Write(calId);
            // flashStart is always 0 here, and Read loads this slot into CRC.
            writer.Write(flashStart);
            // This is written as a 4-byte int; Read reads it back as a UInt32 length.
            writer.Write(loader.Pages[0].Data.Length);
            writer.Write(loader.Pages[0].Data);
            writer.Close();
        }

        /// <summary>
        /// Read in the data from a binary stream.
        /// </summary>
        /// <param name="reader">The input stream to read the image data from.</param>
        public void Read(BinaryReader reader)
        {
            // Process the data.
            byte[] magic = new byte[MAGIC.Length];
            // The cal id is fixed at six bytes; this must match what Write puts out.
            byte[] cal_id = new byte[6];


            // Read the magic bytes from the stream.
            reader.Read(magic, 0, magic.Length);

            // Every magic byte must match before anything else is read.
            for (int i = 0; i < magic.Length; i++)
            {
                if (magic[i] != MAGIC[i])
                {
                    throw new Exception("Invalid file type. The file is not a proper binary image.");
                }
            }

            // Read the data offset
            uint dataOffset = reader.ReadUInt32();

            // Read the cal id
            reader.Read(cal_id, 0, cal_id.Length);

            // Read the file crc
            uint crc = reader.ReadUInt32();

            // Read the data length
            uint length = reader.ReadUInt32();

            // Read the data section (length bytes from the current stream offset)
            byte[] dataSegment = reader.ReadBytes((int)length);

            // Assign the data section to this instance.
            DataOffset = dataOffset;
            // The fields are set only after every read has succeeded, so an exception part way
            // through leaves this instance as it was.
            CRC = crc;
            DataLength = length;
            Magic = magic;
            CalID = cal_id;
            Data = dataSegment;
        }

        /// <summary>
        /// Open and read the file from the local file system.
        /// </summary>
        /// <param name="file">Name of the file to load.</param>
        public void Read(string file)
        {
            if (!File.Exists(file))
            {
                throw new FileNotFoundException();
            }

            // Load the file
            using (BinaryReader reader = new BinaryReader(File.Open(file, FileMode.Open)))
            {
                // Read the data from the file.
                this.Read(reader);
            }
        }

        /// <summary>
        /// Convert this object to a Intel Hex file
        /// </summary>
        /// <returns></returns>
        public HexFile ToHexFile()
        {
            HexFile hex = new HexFile();
            // The page uses the same 0x20000 base as Write, so a round trip keeps the addresses.
            MemoryPage page = new MemoryPage(0x20000, (uint)Data.Length, 0xFF);

            // Copy the data into the page
            Data.CopyTo(page.Data, 0);
            
            // Append the page to the file and return it.
            hex.AddPage(page);

            return hex;
        }
        #endregion METHODS

        #region UTILITY METHODS

        /// <summary>
        /// Extracts the largest physical address from a Motorola S Record (MOT file)
        /// </summary>
        /// <param name="filename">The name of the MOT file to open and scan.</param>
        /// <returns>The largest physical address from the S Records (data records)</returns>
        private static uint GetLargestAddressFromMOT(string filename)
        {
            StringBuilder currentRecord = new StringBuilder();

            // Load the file
            StreamReader reader = new StreamReader(File.Open(filename, FileMode.Open));

            // Read the entire contents
            string fullfile = reader.ReadToEnd();
            reader.Close();

            // The scan steps back one character at a time, so it finds the marker whatever the
            // line ends and lengths are.
            int location = fullfile.Length-2;
            // The scan walks backwards, so the first "S3" it meets belongs to the last S3 record
            // in the file. The address is the largest only when the records are in ascending
            // order.
            while (true)
            {
                // If the scan reaches the start of the file without meeting "S3", it throws
                // instead of indexing past the start.
                if (location < 0)
                    throw new InvalidDataException("The file holds no S3 record.");
                string thischr = fullfile[location].ToString() + fullfile[location + 1].ToString();
                location = location - 1;
                if (thischr == "S3")
                    break;
                // Only the second character of each pair is prepended. On exit the builder holds
                // everything after "S3" to the end of the file, including later lines, but only
                // its first ten characters are parsed.
                currentRecord.Insert(0, thischr[1]);
            }

            // Get the last S3 type record
            string s3_record = currentRecord.ToString();

            uint lineLength = uint.Parse(s3_record.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            uint startAddress = uint.Parse(s3_record.Substring(2, 8), System.Globalization.NumberStyles.HexNumber);
            // The byte count covers a 4-byte address, the data and a 1-byte checksum. For example,
            // "S315" followed by "00020000" is 0x15 = 21 bytes, so 16 data bytes, and the method
            // returns 0x20010, one past the last byte written.
            uint data_length_bytes = lineLength - 5;

            return startAddress + data_length_bytes;
        }
        #endregion UTILITY METHODS
    }

    #endregion BinaryFlashImage

    #endregion CLASSES
}
