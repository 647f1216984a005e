using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core.Devices;
using PRIVIVAN.DNL2.Core.EndPoints;
using Xunit;

namespace RenveVo.Tests
{
    /// <summary>
    /// Reflash over WebTool's connection to the simulated vehicle interface.
    /// </summary>
    public class ReflashTests : IDisposable
    {
        private readonly List<Reflash.ReflashStatus> _statuses = new List<Reflash.ReflashStatus>();
        private readonly Reflash _flash = new Reflash();

        public ReflashTests()
        {
            // A new connection is a new simulated ECU, so the programming changes no other test's ECU.
            WebTool.Instance.Disconnect();
            WebTool.Instance.Connect(0);
            _flash.ReflashStatusReceived += _statuses.Add;
        }

        public void Dispose()
        {
            WebTool.Instance.Disconnect();
        }

        /// <summary>
        /// Writes data at address as S3 records of 16 bytes, with CRLF line ends.
        /// </summary>
        private static string WriteSRecords(uint address, byte[] data)
        {
            var text = new StringBuilder("S00600004844521B\r\n");
            for (int i = 0; i < data.Length; i += 16)
            {
                uint at = address + (uint)i;
                var record = new List<byte> { (byte)(Math.Min(16, data.Length - i) + 5), (byte)(at >> 24), (byte)(at >> 16), (byte)(at >> 8), (byte)at };
                record.AddRange(data.Skip(i).Take(16));
                record.Add((byte)~record.Sum(b => b));
                text.Append("S3" + BitConverter.ToString(record.ToArray()).Replace("-", "") + "\r\n");
            }
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text.Append("S70500020000F8\r\n").ToString());
            return file;
        }

        [Fact]
        public void FlashHexImageWritesEveryByteOfTheFile()
        {
            // 960 bytes: whole records and an exact multiple of the 240-byte transfer chunk.
            byte[] data = Enumerable.Range(0, 960).Select(i => (byte)(i * 7 + 1)).ToArray();
            _flash.FlashHexImage(WriteSRecords(0x20000, data), "RV2001");

            Assert.Equal(Reflash.ReflashState.Finished, _statuses.Last().State);
            Assert.Equal("Reflash Successful", _statuses.Last().Message);
            Assert.InRange(_statuses[_statuses.Count - 2].Progress, 99.9f, 100.1f);
            var endPoint = (SimulatedEndPoint)typeof(CANLink).GetField("_endPoint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WebTool.Instance.Device);
            Assert.Equal(data, endPoint.FlashImage);
        }

        [Fact]
        public void FlashHexImageOfAFileThatIsNoSRecordReportsError()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not an S-record file\r\n");
            _flash.FlashHexImage(file, "RV2001");

            Assert.Equal(Reflash.ReflashState.Error, _statuses.Single().State);
            Assert.Equal("Programming failed to start", _statuses.Single().Message);
        }

        [Fact]
        public void HexFileEndAddressIsPastTheLastDataByte()
        {
            // The last record has count 0x15 at 0x1FFF0: 4 address bytes, 16 data bytes, checksum.
            string file = WriteSRecords(0x1FFF0, new byte[16]);
            Assert.Equal(0x20000u, HexFile.FindLargestAddress(file));
            // The same records with line feeds alone and no line break after the last record.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\r\n", "\n").TrimEnd());
            Assert.Equal(0x20000u, HexFile.FindLargestAddress(file));
        }

        [Fact]
        public void ProgressBarRepaintedInPartShowsTheWholeProgress()
        {
            using (var bar = new QuatazaProgressBar { Size = new Size(204, 20), Minimum = 100, Maximum = 300, Value = 200 })
            using (var image = new Bitmap(204, 20))
            using (Graphics graphics = Graphics.FromImage(image))
            {
                // Half of the range, repainted in a strip 50 pixels wide: 204 / 2 - 4 pixels of fill.
                typeof(QuatazaProgressBar).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(bar, new object[] { new PaintEventArgs(graphics, new Rectangle(0, 0, 50, 20)) });
                int filled = Enumerable.Range(0, 204).Count(x => image.GetPixel(x, 10).ToArgb() == Color.Green.ToArgb());
                Assert.Equal(98, filled);
            }
        }
    }
}
