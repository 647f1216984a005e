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
                if (WebTool.Instance.Engine == null)
                    WebTool.Instance.Connect(-1);
                return WebTool.Instance.DataRequester;
            }
        }

        [Fact]
        public void RequestedItemCarriesConvertedValueOfPacket()
        {
            IDataRequester requester = Requester;
            // PacketType 3 (Filter 3 on 0x5A0) carries V_TCO_BSW: bytes 1 and 2 times 5/1024.
            var expected = new List<double>();
            EventHandler<PacketReceivedEventArgs> capture = (sender, e) =>
            {
                var frame = e.Data as CANPacket;
                if (frame != null && frame.StandardId == 0x5A0 && frame.Payload[0] == 3)
                    lock (expected) expected.Add(((frame.Payload[1] << 8) + frame.Payload[2]) * 5.0 / 1024);
            };
            double value = double.NaN;
            var received = new ManualResetEventSlim();
            RequesterDataItemReceivedDelegate handler = item =>
            {
                if (item.Tag == "V_TCO_BSW" && !received.IsSet)
                {
                    value = item.Value;
                    received.Set();
                }
            };
            WebTool.Instance.Engine.PacketReceived += capture;
            requester.DataItemReceived += handler;
            requester.RequestItemByTag("V_TCO_BSW", 100);

            bool got = received.Wait(3000);
            requester.StopAllRequests();
            requester.DataItemReceived -= handler;
            WebTool.Instance.Engine.PacketReceived -= capture;

            Assert.True(got);
            lock (expected) Assert.Contains(value, expected);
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
            List<double> recorded = requester.LoadedRecording.Activities.OfType<DataItemReceivedActivity>().Select(a => a.Value).ToList();

            var replayed = new List<double>();
            var stopped = new ManualResetEventSlim();
            RequesterDataItemReceivedDelegate collect = item => replayed.Add(item.Value);
            DataRecorderEventDelegate end = e => stopped.Set();
            requester.DataItemReceived += collect;
            requester.RecordingStopped += end;
            requester.PlayRecording();
            bool ended = stopped.Wait(3000);
            requester.DataItemReceived -= collect;
            requester.RecordingStopped -= end;
            requester.StopAllRequests();

            Assert.True(ended);
            Assert.True(recorded.Count > 5);
            Assert.Equal(recorded, replayed);
        }

        [Fact]
        public void SavedGroupIsReloaded()
        {
            DataGroupConfig.DataGroups.Remove("Test group");
            var group = new DataGroupConfig.DataGroup("Test group", false);
            group.DataItems.Add(new DataGroupConfig.DataItem(group.Name, "N"));
            group.DataItems.Add(new DataGroupConfig.DataItem(group.Name, "TCO"));
            DataGroupConfig.DataGroups.Add(group.Name, group);
            DataGroupConfig.SaveChanges();

            DataGroupConfig.Refresh(WebTool.Instance.SelectedEcu);
            DataGroupConfig.DataGroup reloaded = DataGroupConfig.DataGroups["Test group"];
            DataGroupConfig.DataGroups.Remove("Test group");
            DataGroupConfig.SaveChanges();
            DataGroupConfig.Refresh(WebTool.Instance.SelectedEcu);

            Assert.Equal(new[] { "N", "TCO" }, reloaded.DataItems.Select(i => i.TagName));
            Assert.False(DataGroupConfig.DataGroups.ContainsKey("Test group"));
        }
    }
}
