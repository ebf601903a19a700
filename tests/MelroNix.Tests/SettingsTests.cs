using System;
using System.IO;
using AcadTextTools;
using BelrevelAcadSettings;
using Xunit;

namespace MelroNix.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void PlotSettingsAreReadBackFromTheFileUnlessItsVersionDiffers()
        {
            string file = Path.Combine(Path.GetTempPath(), "melronix-" + Guid.NewGuid().ToString("N") + ".ini");
            // The settings file the later tests write through is put back at the end.
            IniFiles configFile = AppState.ConfigFile;
            try
            {
                AppState.ConfigFile = new IniFiles(file);
                AcadBridge.LoadPlotSettings();
                // The copies option, written under the key its reader uses, then read after a restart.
                AppState.ConfigFile.WriteInteger(StringTables.Get(174), StringTables.Get(400), 3);
                AppState.ConfigFile = new IniFiles(file);
                AcadBridge.LoadPlotSettings();
                Assert.Equal(3, AppState.PrintSettings.PrintCopies);

                // A file of another version is cleared, and every option falls back to its default.
                AppState.ConfigFile.WriteString(StringTables.Get(174), StringTables.Get(196), "0");
                AcadBridge.LoadPlotSettings();
                Assert.Equal(1, AppState.PrintSettings.PrintCopies);
                Assert.Equal("", new IniFiles(file).ReadString(StringTables.Get(174), StringTables.Get(400), ""));
            }
            finally
            {
                AppState.ConfigFile = configFile;
                File.Delete(file);
            }
        }
    }
}
