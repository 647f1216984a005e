using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Protocols;
using RenveVo.Data;
using RenveVo.DataEngine;
using Xunit;

namespace RenveVo.Tests
{
    /// <summary>
    /// The data requester, recorder and data groups on WebTool connected to the simulated vehicle
    /// interface.
    /// </summary>
    public class DataItemTests
    {
        private static IDataRequester Requester
        {
            get
            {
                // The first caller connects; later tests reuse the same connection.
                if (WebTool.Instance.Engine == null)
                    WebTool.Instance.Connect(-1);
                return WebTool.Instance.DataRequester;
            }
        }

        /// <summary>
        /// Requests the item and returns the first one received, with the values that
        /// convert gives for the raw bytes 1 and 2 of each packet (CAN id 0x5A0, first byte filter).
        /// </summary>
        private static RequesterDataItem ReceiveItem(string tag, byte filter, Func<int, double> convert, List<double> expected)
        {
            IDataRequester requester = Requester;
            EventHandler<PacketReceivedEventArgs> capture = (sender, e) =>
            {
                var frame = e.Data as CANPacket;
                // Bytes 0x01 0x00 give raw 256; for V_TCO_BSW that is 256 * 5 / 1024 = 1.25.
                if (frame != null && frame.StandardId == 0x5A0 && frame.Payload[0] == filter)
                    lock (expected) expected.Add(convert((frame.Payload[1] << 8) + frame.Payload[2]));
            };
            RequesterDataItem received = null;
            var got = new ManualResetEventSlim();
            RequesterDataItemReceivedDelegate handler = item =>
            {
                // Only the first matching item is kept; later ones do not replace it.
                if (item.Tag == tag && !got.IsSet)
                {
                    received = item;
                    got.Set();
                }
            };
            // Both handlers are added before the request, so no early reply is missed.
            WebTool.Instance.Engine.PacketReceived += capture;
            requester.DataItemReceived += handler;
            requester.RequestItemByTag(tag, 100);

            Assert.True(got.Wait(3000));
            // Stopping and unsubscribing before the return keeps this request out of the next
            // test.
            requester.StopAllRequests();
            requester.DataItemReceived -= handler;
            WebTool.Instance.Engine.PacketReceived -= capture;
            return received;
        }

        [Fact]
        public void RequestedItemCarriesConvertedValueOfPacket()
        {
            // PacketType 3 (Filter 3 on 0x5A0) carries V_TCO_BSW: bytes 1 and 2 times 5/1024.
            var expected = new List<double>();
            RequesterDataItem item = ReceiveItem("V_TCO_BSW", 3, raw => raw * 5.0 / 1024, expected);
            // Contains rather than Equal: the item may come from any captured packet.
            lock (expected) Assert.Contains(item.Value, expected);
        }

        [Fact]
        public void ScaledItemShowsTheNumberOfItsScale()
        {
            // ENG_HOUR (Filter 9) is the raw count times 360 in seconds; its modifier's HOURS scale shows hours.
            var expected = new List<double>();
            // Raw 10 is 3600 s, shown as 1 h.
            RequesterDataItem item = ReceiveItem("ENG_HOUR", 9, raw => raw * 360.0 / 3600.0, expected);
            Assert.Equal("h", item.Unit.ToString(item.UnitAbbreviate));
            // GetValue turns the seconds into the hours of the scale.
            lock (expected) Assert.Contains(item.Unit.GetValue(item.Value), expected);
        }

        [Fact]
        public void PacketIsAskedForAtTheFastestIntervalOfItsItems()
        {
            IDataRequester requester = Requester;
            int replies = 0;
            EventHandler<PacketReceivedEventArgs> count = (sender, e) =>
            {
                var frame = e.Data as CANPacket;
                if (frame != null && frame.StandardId == 0x5A0 && frame.Payload[0] == 3)
                    Interlocked.Increment(ref replies);
            };
            WebTool.Instance.Engine.PacketReceived += count;
            // Both items read PacketType 3; the second, slower one must not slow the first.
            requester.RequestItemByTag("V_TCO_BSW", 100);
            requester.RequestItemByTag("V_VBR_BSW", 3000);
            Thread.Sleep(2000);
            requester.StopAllRequests();
            WebTool.Instance.Engine.PacketReceived -= count;
            // At 100 ms, 2000 ms gives about 20 replies; at 3000 ms alone there would be none, so
            // 5 leaves margin.
            Assert.True(replies >= 5, replies + " replies");
        }

        [Fact]
        public void RecordingReplaysItsValues()
        {
            IDataRequester requester = Requester;
            requester.PlayBackTickStep = 50;
            requester.PlayBackSpeed = 4;
            requester.RequestItemByTag("TCO", 100);
            requester.StartRecording(new RecordingProperties { Name = "test" });
            Thread.Sleep(1500);
            requester.StopDataRecorder();
            // Read before playback starts, so replayed values cannot mix in.
            List<double> recorded = requester.LoadedRecording.Activities.OfType<DataItemReceivedActivity>().Select(a => a.Value).ToList();

            var replayed = new List<double>();
            var stopped = new ManualResetEventSlim();
            RequesterDataItemReceivedDelegate collect = item => replayed.Add(item.Value);
            DataRecorderEventDelegate end = e => stopped.Set();
            requester.DataItemReceived += collect;
            requester.RecordingStopped += end;
            requester.PlayRecording();
            // Playback of the 1500 ms recording must end within this wait.
            bool ended = stopped.Wait(3000);
            requester.DataItemReceived -= collect;
            requester.RecordingStopped -= end;
            requester.StopAllRequests();

            Assert.True(ended);
            Assert.True(recorded.Count > 5);
            // Same values in the same count and order.
            Assert.Equal(recorded, replayed);
        }

        [Fact]
        public void SavedGroupIsReloaded()
        {
            // Removed first so a group left by an earlier failed run does not meet the Add.
            DataGroupConfig.DataGroups.Remove("Test group");
            var group = new DataGroupConfig.DataGroup("Test group", false);
            group.DataItems.Add(new DataGroupConfig.DataItem(group.Name, "N"));
            group.DataItems.Add(new DataGroupConfig.DataItem(group.Name, "TCO"));
            DataGroupConfig.DataGroups.Add(group.Name, group);
            DataGroupConfig.SaveChanges();

            // Refresh reloads from what SaveChanges wrote, so reloaded comes from the store, not
            // from the group added.
            DataGroupConfig.Refresh(WebTool.Instance.SelectedEcu);
            DataGroupConfig.DataGroup reloaded = DataGroupConfig.DataGroups["Test group"];
            // Removed and saved before the asserts, so a failing assert leaves no test group
            // behind.
            DataGroupConfig.DataGroups.Remove("Test group");
            DataGroupConfig.SaveChanges();
            DataGroupConfig.Refresh(WebTool.Instance.SelectedEcu);

            Assert.Equal(new[] { "N", "TCO" }, reloaded.DataItems.Select(i => i.TagName));
            Assert.False(DataGroupConfig.DataGroups.ContainsKey("Test group"));
        }
    }
}
