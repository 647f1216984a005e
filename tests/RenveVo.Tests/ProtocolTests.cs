using System;
using System.Threading;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Devices;
using PRIVIVAN.DNL2.Core.EndPoints;
using PRIVIVAN.DNL2.Core.Protocols;
using PRIVIVAN.DNL2.Core.Protocols.Iso15765;
using Xunit;

namespace RenveVo.Tests
{
    /// <summary>
    /// The real device and Iso15765Engine over the simulated vehicle interface.
    /// </summary>
    public class ProtocolTests : IDisposable
    {
        private readonly CANLink _link;
        private readonly Iso15765Engine _engine;

        public ProtocolTests()
        {
            var endPoint = new SimulatedEndPoint();
            // xUnit makes a new instance for each test, so each test has its own simulated ECU.
            endPoint.Connect(EndPoint.QueryEndPointLocation(typeof(SimulatedEndPoint))[0]);
            _link = new CANLink(endPoint);
            _engine = new Iso15765Engine(_link);
        }

        public void Dispose()
        {
            _link.Close();
        }

        [Fact]
        public void SingleFrameRequestGetsSingleFrameReply()
        {
            Iso15765Packet reply = _engine.Request(0x21, new byte[] { 0x01 }, 1, 1000);
            // A positive reply is the request service plus 0x40: 0x21 gives 0x61.
            Assert.Equal(0x61, reply.Service);
            Assert.Equal(3, reply.Payload.Length);
            Assert.Equal(0x01, reply.Payload[0]);
        }

        [Fact]
        public void MultiFrameRequestAndReplyRoundTrip()
        {
            // The session and the security access must come before the write, which is refused
            // otherwise.
            _engine.Request(0x10, new byte[] { 0x85 }, 1, 1000);
            byte[] seed = _engine.Request(0x27, new byte[] { 0x01 }, 1, 1000).Payload;
            int s = seed[1] << 8 | seed[2];
            // The 16-bit seed rotated left by 5, then xored; seed 0x0001 gives 0x0020 ^ 0x5AA5 =
            // 0x5A85.
            int key = ((s << 5 | s >> 11) & 0xFFFF) ^ 0x5AA5;
            _engine.Request(0x27, new byte[] { 0x02, (byte)(key >> 8), (byte)key }, 1, 1000);

            // Service and 9 bytes are 10, more than one single frame holds, so the request goes as
            // several frames.
            Iso15765Packet written = _engine.Request(0x3B, new byte[] { 0xA3, 0, 0, 0x52, 0x56, 0x31, 0x30, 0x30, 0x32 }, 1, 1000);
            Assert.Equal(new byte[] { 0xA3 }, written.Payload);
            Iso15765Packet read = _engine.Request(0x1A, new byte[] { 0xA3 }, 1, 1000);
            // One identifier byte and 20 records of 8 bytes, so the reply also spans several
            // frames.
            Assert.Equal(1 + 20 * 8, read.Payload.Length);
        }

        [Fact]
        public void NegativeReplyThrowsNackWithReason()
        {
            // Without security access the ECU refuses this request.
            var nack = Assert.Throws<NackException>(() => _engine.Request(0x31, new byte[] { 0xB0 }, 1, 1000));
            Assert.Equal(NackException.NackReason.SecurityAccessDenied, nack.Reason);
        }

        [Fact]
        public void RequestTimesOutWhileEcuRestarts()
        {
            // After the reset the ECU does not answer in time, so 200 ms is too short.
            _engine.Request(0x11, new byte[] { 0x01 }, 1, 1000);
            Assert.Throws<TimeoutException>(() => _engine.Request(0x21, new byte[] { 0x01 }, 1, 200));
        }

        [Fact]
        public void DataRequestIsAnsweredOnPacketCanIdWithFilterFirst()
        {
            // PacketType 1 of WebTool.db: Message 1, reply on 0x5A0 with Filter 1 at offset 0.
            CANPacket answer = null;
            var received = new ManualResetEventSlim();
            _engine.PacketReceived += (sender, e) =>
            {
                var frame = e.Data as CANPacket;
                if (frame != null && frame.StandardId == 0x5A0)
                {
                    answer = frame;
                    received.Set();
                }
            };
            // Send waits for no reply; the answer only shows as PacketReceived.
            _engine.Send(0x500, new byte[] { 1 });
            Assert.True(received.Wait(2000));
            Assert.Equal(1, answer.Payload[0]);
        }
    }
}
