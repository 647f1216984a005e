using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Collections;
using PRIVIVAN.DNL2.Core.EndPoints;
using Xunit;

namespace RenveVo.Tests
{
    public class CoreTests
    {
        [Fact]
        public void CircularBufferOverwritesOldestWhenFull()
        {
            var buffer = new CircularBuffer<byte>(3, true);
            // Four bytes into three slots: the 1 is overwritten.
            buffer.Put(new byte[] { 1, 2, 3, 4 });
            var got = new byte[4];
            // Get returns how many it read, 3 of the 4 asked, and leaves the last slot of got at
            // 0.
            Assert.Equal(3, buffer.Get(got, 0, 4));
            Assert.Equal(new byte[] { 2, 3, 4, 0 }, got);
            // Reading takes the values out, leaving the buffer empty.
            Assert.Equal(0, buffer.Size);
        }

        [Fact]
        public void LogsAskedForFromManyThreadsAreOneForEachName()
        {
            // Names new to the log registry, so the four threads race to create each log.
            string[] names = Enumerable.Range(0, 2000).Select(i => "Test log " + Guid.NewGuid()).ToArray();
            var logs = new PRIVIVANLog[4][];
            Parallel.For(0, logs.Length, t => logs[t] = names.Select(Log.GetLog).ToArray());
            for (int t = 1; t < logs.Length; t++)
                Assert.Equal(logs[0], logs[t]);
        }

        /// <summary>
        /// An end point with no device behind it, so a test can raise DataAvailable on its own thread.
        /// </summary>
        private class PlainEndPoint : BaseEndPoint
        {
            public override bool Connected => _dataBuffer != null;
            public override void Connect(EndPointInfo endPointInfo) { PreConnect(endPointInfo); PostConnect(endPointInfo); }
            public override void Disconnect() { PreDisconnect(); PostDisconnect(); }
            public override void Send(byte[] data) { }
            public override void Send(byte[] data, int timeout) { }
            public override void FlushReceiveBuffers() { }
            public void RaiseDataAvailable() { OnDataAvailable(this, new EndPointDataAvailableEventArgs(null)); }
        }

        [Fact]
        public void DisconnectWhileAHandlerRunsLongLeavesItsSlotToTheHandler()
        {
            var endPoint = new PlainEndPoint();
            endPoint.Connect(null);
            var running = new ManualResetEvent(false);
            endPoint.DataAvailable += (sender, e) => { running.Set(); Thread.Sleep(2000); };
            Exception thrown = null;
            var handler = new Thread(() => { try { endPoint.RaiseDataAvailable(); } catch (Exception ex) { thrown = ex; } });
            handler.Start();
            // Disconnect only once the handler runs, so it lands in the middle of the handler's
            // sleep.
            running.WaitOne();
            endPoint.Disconnect();
            handler.Join();
            // Disconnecting must not make the raising thread throw.
            Assert.Null(thrown);
        }
    }
}
