using AcadHost;
using Xunit;

namespace MelroNix.Tests
{
    public class HostTests
    {
        [Fact]
        public void NetLoadCallsInitialize()
        {
            Host.NetLoad(typeof(MelroNix.Main).Assembly.Location);
            Assert.Contains(Host.Applications, a => a is MelroNix.Main);
        }
    }
}
