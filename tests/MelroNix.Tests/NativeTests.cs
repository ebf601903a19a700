/*
 * Checks two AcadBridge helpers. PlotTargetComparer must order plot targets by their first text,
 * comparing numbers by value and ignoring case. GetAvailablePaperSizes, with a system printer set
 * in the global print settings, must end its list with an 841 by 0 size.
 */
using System.Linq;
using AcadTextTools;
using Xunit;

namespace MelroNix.Tests
{
    public class NativeTests
    {
        [Fact]
        public void PlotTargetsSortNaturally()
        {
            // Each target carries six texts and the first is the one compared. The expected order
            // A2, a9, a10 holds only if 2 < 9 < 10 is compared by value and the letter's case
            // decides nothing; a plain ordinal sort would put "A2" first but "a10" before "a9".
            var targets = new[] { "a10", "A2", "a9" }.Select(s => new CalsaTra.TkStruct { TkSetStr = new[] { s, "", "", "", "", "" } }).ToList();
            targets.Sort(new AcadBridge.PlotTargetComparer());
            Assert.Equal(new[] { "A2", "a9", "a10" }, targets.Select(t => t.TkSetStr[0]));
        }

        [Fact]
        public void ASystemPrinterTakingTheFullRollFormOffersIt()
        {
            CalsaTra.TPrintSet saved = BelrevelAcadSettings.AppState.PrintSettings;
            BelrevelAcadSettings.AppState.PrintSettings.PrinterName = "Office Laser";
            BelrevelAcadSettings.AppState.PrintSettings.PaperWay = 1;
            BelrevelAcadSettings.AppState.PrintSettings.PaperName = MelroNix.StringTables.StringTable.GetString(1646);
            MelroNix.TPaperData papers = AcadBridge.GetAvailablePaperSizes();
            Assert.Equal(new MelroNix.TPaperSize(841, 0), papers.PaperSizeLst.Last());
            // The form added to the printer stays there.
            var laser = Autodesk.AutoCAD.PlottingServices.PlotConfigManager.SetCurrentConfig("Office Laser");
            Assert.Contains(MelroNix.StringTables.StringTable.GetString(1578), laser.CanonicalMediaNames.Cast<string>());
            // Rereads plotters.ini, so later tests start from the file's device list rather than
            // the one cached and changed here.
            Autodesk.AutoCAD.PlottingServices.PlotConfigManager.RefreshList(Autodesk.AutoCAD.PlottingServices.RefreshCode.All);
            BelrevelAcadSettings.AppState.PrintSettings = saved;
        }
    }
}
