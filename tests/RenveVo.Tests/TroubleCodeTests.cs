using System;
using System.Linq;
using Xunit;

namespace RenveVo.Tests
{
    /// <summary>
    /// Trouble codes through WebTool and the simulated ECU.
    /// </summary>
    public class TroubleCodeTests
    {
        /// <summary>
        /// Runs test on a new connection, that is a new simulated vehicle with its three codes.
        /// </summary>
        private static void OnNewVehicle(Action<WebTool> test)
        {
            WebTool tool = WebTool.Instance;
            tool.Disconnect();
            // A new connection is a new ECU, so a clear in one test does not empty the codes
            // another reads.
            tool.Connect(0);
            try
            {
                test(tool);
            }
            finally
            {
                // In finally, so a failed assert still leaves no cleared ECU to the next test.
                tool.Disconnect();
            }
        }

        [Fact]
        public void ReadCodesAreDescribedFromTheDatabase()
        {
            OnNewVehicle(tool =>
            {
                var codes = tool.RequestTroubleCodes(WebTool.Clients.ENG, 0x03, WebTool.TroubleCodeGroup.AllGroups);
                Assert.Equal(new[] { "P0217", "P0562", "P1699" }, codes.Select(code => code.PCode));
                Assert.Equal("Engine Overtemperature Condition", codes[0].Description);
                // A code not in the database is described as Unavailable.
                Assert.Equal("Unavailable", codes[2].Description);
                // The freeze frame reply starts with the code's two bytes: P0217 gives 0x02 0x17.
                Assert.Equal(new byte[] { 0x02, 0x17 }, tool.RequestFreezeFrame(WebTool.Clients.ENG, codes[0]).ResponsePacket.Payload.Take(2));
            });
        }

        [Fact]
        public void ClearLeavesNoCodes()
        {
            OnNewVehicle(tool =>
            {
                tool.ClearDiagnosticInformation(WebTool.Clients.ENG, WebTool.TroubleCodeGroup.AllGroups);
                Assert.Empty(tool.RequestTroubleCodes(WebTool.Clients.ENG, 0x03, WebTool.TroubleCodeGroup.AllGroups));
            });
        }

        [Theory]
        [InlineData("M3D", 0x60, "Active")]
        [InlineData("M3D", 0x21, "Historic")]
        [InlineData("Other", 0x01, "Active")]
        [InlineData("Other", 0x60, "Historic")]
        public void ActiveStatusFollowsTheEcuRule(string ecu, byte status, string expected)
        {
            var descriptor = WebTool.Instance.SelectedEcu.Descriptor;
            string name = descriptor.Name;
            // The shared descriptor's name picks the rule; finally puts the real name back for
            // other tests.
            descriptor.Name = ecu;
            try
            {
                Assert.Equal(expected, new TroubleCode(new byte[] { 0x02, 0x17, status }).ActiveStatus);
            }
            finally
            {
                descriptor.Name = name;
            }
        }
    }
}
