using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;

namespace RenveVo
{
    internal class BitLocker : IDisposable
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct IndexEntry
        {
            public int Size;
            public int Location;
        }
        [Flags]
        public enum OpenOption
        {
            None = 0x01, // No option
            ReuseIndex = 0x02, // Reuse the index when writing to a file. Make sure you know how much space you'll need in the bucket associated with the index before writing.
        }
        public enum Slot
        {
            EncryptionPassword = 0,
            EncryptionSalt = 1,
            ReflashKey = 2,
            MDB_Password = 3,
            UploadSvcUser = 4,
            UploadSvcPass = 5, 
            DealerId = 6
        }

        IndexEntry[] _index;
        OpenOption _options = OpenOption.None;
        Random _random;
        string _filename;
        private MemoryStream _fileData = null;
        private Bitmap _image = null;
        private BitmapData _bitmapData = null;


        const int INDEX_START = 90;
        const int INDEX_MAX_ENTRY = 10;

        private BitLocker(string filename, Bitmap bitmap)
        {
            this._options = OpenOption.None;
            this._random = new Random(Environment.TickCount);
            this._index = new IndexEntry[INDEX_MAX_ENTRY];
            _filename = filename;

            _image = bitmap;
            if (_image != null)
            {
                _bitmapData = _image.LockBits(new Rectangle(new Point(0, 0), _image.Size), ImageLockMode.ReadWrite, _image.PixelFormat);
                var data = new byte[_bitmapData.Stride * _bitmapData.Height];
                Marshal.Copy(_bitmapData.Scan0, data, 0, data.Length);
                _fileData = new MemoryStream(data);
                _fileData.Seek(0, SeekOrigin.Begin);
            }
            else
                throw new NotSupportedException("The file type specified is not supported");
        }
        private BitLocker(string filename) : this(filename, System.Drawing.Image.FromFile(filename) as Bitmap)
        { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        public static BitLocker Open(string filename, OpenOption options = OpenOption.None)
        {
            var b = new BitLocker(filename) {_options = options };
            b.ReadIndex();
            return b;
        }
        public static BitLocker Open(Bitmap bitmap, OpenOption options = OpenOption.None)
        {
            var b = new BitLocker("", bitmap) { _options = options };
            b.ReadIndex();
            return b;
        }
        public static BitLocker Create(string filename)
        {
            var b = new BitLocker(filename);
            b.CreateIndex();
            return b;
        }


        public byte[] ReadValue(int indexNum)
        {
            var buf = new byte[_index[indexNum].Size];

            _fileData.Seek(_index[indexNum].Location, SeekOrigin.Begin);
            _fileData.Read(buf, 0, buf.Length);

            return buf;
        }
        public byte[] ReadValue(Slot slot)
        {
            return ReadValue((int)slot);
        }
        public void WriteValue(int indexNum, byte[] value)
        {
            long location;
            var reuseIndex = (_options & OpenOption.ReuseIndex) == OpenOption.ReuseIndex;
            do
            {
                if (reuseIndex)
                    location = _index[indexNum].Location;
                else
                    location = GetRandomFileLocation();

                _index[indexNum].Size = value.Length;
                _index[indexNum].Location = (int)location;

            } while (!reuseIndex && !DoesIndexHaveValidLocation(indexNum));
            
                _fileData.Seek(location, SeekOrigin.Begin);
                _fileData.Write(value, 0, value.Length);
        }
        public void WriteValue(Slot slot, byte[] value)
        {
            WriteValue((int)slot, value);
        }

        private void Close()
        {
            if(_filename != string.Empty)
            {
                WriteIndex();
                Marshal.Copy(_fileData.ToArray(), 0, _bitmapData.Scan0, (int)_fileData.Length);
                _image.UnlockBits(_bitmapData);

                var tempFilename = Path.GetTempFileName();
                _image.Save(tempFilename);
                
                _fileData.Dispose();
                _image.Dispose();
                
                File.Delete(_filename);
                File.Move(tempFilename, _filename);
                
            }
            _image = null;
        }
        private void CreateIndex()
        {
            var message = Encoding.ASCII.GetBytes("quataza1.0");

            _fileData.Seek(0, SeekOrigin.Begin);
            _fileData.Write(message, 0, message.Length);

            _fileData.Seek(INDEX_START, SeekOrigin.Begin);
            var buffer = new byte[INDEX_MAX_ENTRY * Marshal.SizeOf(_index[0])];
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = 0;
            }
            _fileData.Write(buffer, 0, buffer.Length);
        }

        private string ReadHeader()
        {
            try
            {
                byte[] buf = new byte[8];
                _fileData.Seek(0, SeekOrigin.Begin);
                _fileData.Read(buf, 0, buf.Length);

                return Encoding.ASCII.GetString(buf);
            }
            catch(Exception ex)
            {
                Program.Log.ErrorException("Failed to read file header.", ex);
                return null;
            }
        }
        const string VERSION = "1.0";
        private void ReadIndex()
        {
            var message = ReadHeader();
            if(message == null)
                throw new InvalidDataException();
            if (message.Substring(0, 5) != "quataza")
                throw new InvalidDataException("Incorrect type");

            var version = message.Substring(5, 3);

            var structSize = Marshal.SizeOf(_index[0]);
            for (int i = 0; i < _index.Length; i++)
            {
                _fileData.Seek(INDEX_START + (i * structSize), SeekOrigin.Begin);
                var rawIndex = new byte[structSize];
                _fileData.Read(rawIndex, 0, rawIndex.Length);
                _index[i].Size = (rawIndex[0] << 24) + (rawIndex[1] << 16) + (rawIndex[2] << 8) + rawIndex[3];
                _index[i].Location = (rawIndex[4] << 24) + (rawIndex[5] << 16) + (rawIndex[6] << 8) + rawIndex[7];
            }
        }
        private void WriteIndex()
        {
            var structSize = Marshal.SizeOf(_index[0]);
            for (int i = 0; i < _index.Length; i++)
            {
                _fileData.Seek(INDEX_START + (i * structSize), SeekOrigin.Begin);
                var rawIndex = new byte[8];
                rawIndex[0] = (byte)((_index[i].Size & 0xff000000) >> 24);
                rawIndex[1] = (byte)((_index[i].Size & 0x00ff0000) >> 16);
                rawIndex[2] = (byte)((_index[i].Size & 0x0000ff00) >> 8);
                rawIndex[3] = (byte)((_index[i].Size & 0x000000ff) >> 0);
                rawIndex[4] = (byte)((_index[i].Location & 0xff000000) >> 24);
                rawIndex[5] = (byte)((_index[i].Location & 0x00ff0000) >> 16);
                rawIndex[6] = (byte)((_index[i].Location & 0x0000ff00) >> 8);
                rawIndex[7] = (byte)((_index[i].Location & 0x000000ff) >> 0);
                _fileData.Write(rawIndex, 0, rawIndex.Length);
            }
        }
        private bool disposed = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Close();
                }                
                // Note disposing has been done.
                disposed = true;
            }
        }
        private long GetRandomFileLocation()
        {
            return ((long)_random.Next() % ((long)_fileData.Length)) + INDEX_START + (80);
        }
        private bool DoesIndexHaveValidLocation(int indexNum)
        {
            for(int i = 0; i < _index.Length; i++)
            {
                if (i != indexNum)
                {
                    if (_index[i].Size + _index[i].Location >= _index[indexNum].Location &&
                    _index[indexNum].Location + _index[indexNum].Size > _index[i].Location)
                        return false;
                }
            }
            return true;
        }
    }
}
