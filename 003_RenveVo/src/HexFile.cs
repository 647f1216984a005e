using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace RenveVo
{
    /// <summary>
    /// A HexFile handles all the actions associated with loading a Hex File (SRecorder format)
    /// from disk. MemoryPages are created from the process of loading the Hex File.
    /// </summary>
    public class HexFile
    {
        /// <summary>
        /// List of memory pages.
        /// </summary>
        private List<MemoryPage> pages;

        public List<MemoryPage> Pages
        {
            get { return pages; }
        }

        /// <summary>
        /// Create hex file from disk.
        /// </summary>
        /// <param name="FileName">Filename and path to hex file.</param>
        /// <param name="BinaryLen">Length (in bytes) of hex file.</param>
        /// <param name="fill">Byte to fill the ported file with.</param>
        public HexFile(string FileName, uint BinaryLen, byte fill)
        {
            pages = new List<MemoryPage>();
            pages.Add(new MemoryPage(0x00000000,BinaryLen,fill));
            LoadFile(FileName);
        }

        /// <summary>
        /// Create a new Hex File.
        /// </summary>
        public HexFile()
        {
            pages = new List<MemoryPage>();
        }

        /// <summary>
        /// Load the hex file from disk.
        /// </summary>
        /// <param name="FileName">Filename to path of hex file.</param>
        public void LoadFile(string FileName)
        {
            StreamReader reader = null;
            try
            {
                reader = new StreamReader(new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read));
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    process_line(line);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a malformed record, aborts the whole load, but bytes
                // already written to the pages stay written.
                throw new Exception("Could not parse file: " + e.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Add page to hex file.
        /// </summary>
        /// <param name="page">MemoryPage to be added to list of pages.</param>
        public void AddPage(MemoryPage page)
        {
            pages.Add( page );
        }

        /// <summary>
        /// Method to find the largest memory address of a binary file
        /// </summary>
        /// <param name="filename">File to look through</param>
        /// <returns>Largest memory address</returns>
        public static uint FindLargestAddress(string filename)
        {
            string line;
            StringBuilder s = new StringBuilder();
            StreamReader sr = new StreamReader(File.Open(filename, FileMode.Open, FileAccess.Read));
            string file_bytes = sr.ReadToEnd();
            sr.Close();

            // Trailing line breaks after the last record are collected into the buffer too. The scan
            // steps back one character at a time, so it finds the marker whatever the line ends
            // and lengths are.
            int position = file_bytes.Length - 2;

            while (true)
            {
                if (position < 0) { throw new InvalidDataException("The file holds no S3 record."); }
                line = file_bytes[position].ToString() + file_bytes[position + 1].ToString();
                position -= 1;
                if (line == "S3") { break; }
                s.Insert(0, line[1]);
            }

            string record = s.ToString();
            uint byte_count = uint.Parse(record.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);

            uint addr = uint.Parse(record.Substring(2, 8), System.Globalization.NumberStyles.HexNumber);

            // The count field here is the S3 byte count, which covers 4 address bytes, data and
            // checksum.
            byte_count -= 5;

            return (byte_count + addr);
        }

        /// <summary>
        /// Static method to determine if this is a hex file
        /// </summary>
        /// <param name="filename">Hex file to test</param>
        /// <returns>boolean as to whether this is a hex file or not</returns>
        public static bool IsHexFile(string filename)
        {
            bool returnBool = false;

            StreamReader sr = new StreamReader(File.Open(filename, FileMode.Open, FileAccess.Read));
            string file_bytes = sr.ReadToEnd();
            sr.Close();

            char[] file_bytearray = file_bytes.ToCharArray();

            int pos = 0;

            for (; pos < file_bytearray.Length; pos++)
            {
                if (file_bytearray[pos] != ' ' && file_bytearray[pos] != '\n' && file_bytearray[pos] != '\r')
                {
                    break;
                }
            }

            if (pos < file_bytearray.Length && file_bytearray[pos] == '\n')
            {
                pos++;
            }

            if (pos < file_bytearray.Length)
            {
                if (file_bytearray[pos] == 's' || file_bytearray[pos] == 'S')
                {
                    pos++;
                    // S9 is not accepted as the first record because the loop stops at digit 8.
                    for (int i = 0; i < 9; i++)
                    {
                        if (file_bytearray[pos] == i.ToString()[0])
                        {
                            for (; pos < file_bytearray.Length; pos++)
                            {
                                if (file_bytearray[pos] == '\n' || file_bytearray[pos] == '\r')
                                {
                                    break;
                                }
                            }

                            // This step skips one line break character, and a following '\n' is
                            // skipped as well, so CRLF and LF endings both reach the next record.
                            pos++;
                            if (pos < file_bytearray.Length && file_bytearray[pos] == '\n')
                            {
                                pos++;
                            }
                            if (pos < file_bytearray.Length && (file_bytearray[pos] == 's' || file_bytearray[pos] == 'S'))
                            {
                                returnBool = true;
                            }
                        }
                    }
                }
            }

            return returnBool;
        }

        /// <summary>
        /// Process S-record into a MemoryPage.
        /// </summary>
        /// <param name="ln">S-Record from the hex file.</param>
        private void process_line(string ln)
        {
            if( "S" != ln.Substring( 0, 1 ) )
                return;

            string tag = ln.Substring( 2, 2 );
            tag = ln.Substring( 1, 1 );
            // The type digit is read from column 1; any type above 9 or a non-digit makes
            // Convert.ToByte throw.
            switch( System.Convert.ToByte(tag) )
            {
                case 0:
                    return;
                case 1:
                    // Address widths are 4, 6 and 8 hex digits for S1, S2 and S3, after the
                    // two-digit byte count.
                    tag = ln.Substring( 4, 4 );
                    break;
                case 2:
                    tag = ln.Substring( 4, 6 );
                    break;
                case 3:
                    tag = ln.Substring( 4, 8 );
                    break;
                case 4:
                    return;
                case 5:
                    return;
                case 6:
                    return;
                case 7:
                case 8:
                case 9:
                default:
                    return;
            }


            uint addr = uint.Parse( tag, System.Globalization.NumberStyles.HexNumber );
            MemoryPage page = GetPage( addr );
            if( page == null )
                return;

            // Data starts after the type, count and address, and stops before the final two
            // checksum digits; the checksum is never checked.
            for( uint x = (uint)( 4 + tag.Length );
                x <= (uint)(ln.Length - 4);
                x = x + 2 )
            {
                tag = ln.Substring( (int)x, 2 );
                byte val = byte.Parse( tag, System.Globalization.NumberStyles.HexNumber );

                // A record that crosses the page end keeps the bytes that fit and drops the rest
                // of the line.
                if( addr >= page.StartAddress + page.Length )
                {
                    System.Console.WriteLine( "Data in Line exceeds page boundary - Address: " +
                        addr.ToString( "X" ) );
                    return;
                }

                uint index = addr++ - page.StartAddress;
                page.Data[ index ] = val;
                
            }
        }

        /// <summary>
        /// Helper method to get MemoryPage based on address.
        /// </summary>
        /// <param name="addr">Address to get page of.</param>
        /// <returns>Page at given address.</returns>
        private MemoryPage GetPage( uint addr )
        {
            foreach( MemoryPage page in pages )
            {
                // The upper bound is inclusive, so an address exactly one past the page end still
                // selects the page, and the check at the data loop then drops it.
                if( addr >= page.StartAddress &&
                    addr <= (page.StartAddress + page.Length) )
                {
                    return page;
                }
            }
            return null;
        }
    }
}
