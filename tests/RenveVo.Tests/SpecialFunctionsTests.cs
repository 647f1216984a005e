using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace RenveVo.Tests
{
    public class SpecialFunctionsTests
    {
        [Fact]
        public void RpmProfileIsTheSimulatedEcusProfile()
        {
            IList<WebTool.RPMProfile> profile = WebToolTests.Connected().GetRPMProfileData(WebTool.Clients.ENG);
            Assert.Equal(new[] { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000 }, profile.Select(range => range.C_N_OP_LIM));
            // The simulated engine runs a quarter of its time in each of the second and third ranges.
            Assert.Equal(profile[1].N_OP_RG_MIN, profile[2].N_OP_RG_MIN);
            Assert.True(profile[1].N_OP_RG_MIN > profile[0].N_OP_RG_MIN);
        }
    }
}
