/*
 * Loads the MelroNix assembly into the test host the way NETLOAD does, then checks that its Main
 * application object is registered, an AcadToolBar form is visible on the host's UI thread, the
 * batch-plot dialog exists and the four commands are registered.
 */
using System.Linq;
using AcadHost;
using Xunit;

namespace MelroNix.Tests
{
    public class HostTests
    {
        [Fact]
        public void NetLoadStartsTheProgramAndRegistersItsCommands()
        {
            Host.NetLoad(typeof(MelroNix.Main).Assembly.Location);
            Assert.Contains(Host.Applications, a => a is MelroNix.Main);
            Assert.True(Host.Invoke(() => System.Windows.Forms.Application.OpenForms.OfType<MelroNix.AcadToolBar>().Any(f => f.Visible)));
            Assert.NotNull(MelroNix.Main.PrintInForm);
            Assert.Subset(new System.Collections.Generic.HashSet<string>(Host.Commands.Keys), new System.Collections.Generic.HashSet<string> { "AcadPrintIn", "ShowAcadToolBar", "PRINTOUTLINK", "TurnAllLayersOn" });
        }
    }
}
