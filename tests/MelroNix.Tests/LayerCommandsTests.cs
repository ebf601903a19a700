using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AcadHost;
using AcadStub;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix.Tests
{
    // The layer commands typed at the host's command line on data/layers.dxf, whose layers start as
    // "0: A: B:L C:OF D:O E:L F:L" (O off, F frozen, L locked; A is current; one line on each layer, at y = 0, 10, ... 60).
    public class LayerCommandsTests
    {
        private static string Drawing => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "layers.dxf");

        // Opens the drawing, runs the command with its typed answers, saves it and returns the layer states of the saved file.
        private static string Run(string command, params string[] answers)
        {
            Host.Reset();
            if (!Host.Commands.ContainsKey(command)) Host.NetLoad(typeof(MelroNix.Main).Assembly.Location);
            string saved = Path.Combine(Path.GetTempPath(), "layers-" + Guid.NewGuid().ToString("N") + ".dxf");
            Host.Execute("OPEN \"" + Drawing + "\"");
            CommandLine.Type(answers);
            Host.Execute(command);
            Host.Execute("SAVEAS \"" + saved + "\"");
            Host.Reset();
            Host.Execute("OPEN \"" + saved + "\"");
            File.Delete(saved);
            Database db = AcadApp.DocumentManager.MdiActiveDocument.Database;
            using (Transaction t = db.TransactionManager.StartTransaction())
                return string.Join(" ", ((LayerTable)t.GetObject(db.LayerTableId, OpenMode.ForRead)).Cast<ObjectId>()
                    .Select(id => (LayerTableRecord)t.GetObject(id, OpenMode.ForRead))
                    .Select(l => l.Name + ":" + (l.IsOff ? "O" : "") + (l.IsFrozen ? "F" : "") + (l.IsLocked ? "L" : "")));
        }

        [Fact]
        public void TurnAllLayersOn()
        {
            Assert.Equal("0: A: B:L C:F D: E:L F:L", Run("TurnAllLayersOn"));
        }

        [Fact]
        public void TurnOffEntityLayer()
        {
            Assert.Equal("0:O A: B:OL C:OF D:O E:L F:L", Run("TurnOffEntityLayer", "5,20", "5,0", ""));
            Assert.Equal("0:O A:O B:OL C:OF D:O E:OL F:OL", Run("TurnOffEntityLayer", ""));
        }

        [Fact]
        public void UnlockEntityLayer()
        {
            Assert.Equal("0: A: B: C:OF D:O E: F:L", Run("UnlockEntityLayer", "5,20", "5,50", ""));
            Assert.Equal("0: A: B: C:OF D:O E: F:", Run("UnlockEntityLayer", ""));
        }

        [Fact]
        public void LockEntityLayer()
        {
            Assert.Equal("0:L A:L B:L C:OF D:O E:L F:L", Run("LockEntityLayer", "5,0", "5,10", ""));
            Assert.Equal("0:L A:L B:L C:OFL D:OL E:L F:L", Run("LockEntityLayer", ""));
        }

        [Fact]
        public void ThawAllLayers()
        {
            Assert.Equal("0: A: B:L C:O D:O E:L F:L", Run("ThawAllLayers"));
        }

        [Fact]
        public void FreezeEntityLayer()
        {
            // The warning about the current layer is a modal message box on the host's UI thread: a timer there closes it.
            var shown = new List<string>();
            Timer timer = Host.Invoke(() => new Timer { Interval = 100 });
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => { shown.Add(f.Text); f.Close(); });
            Host.Invoke(timer.Start);
            try
            {
                Assert.Equal("0:F A: B:L C:OF D:O E:L F:L", Run("FreezeEntityLayer", "5,10", "5,0", ""));
                Assert.Equal(new[] { "Caution" }, shown);
                Assert.Equal("0:F A: B:FL C:OF D:OF E:FL F:FL", Run("FreezeEntityLayer", ""));
            }
            finally { Host.Invoke(timer.Dispose); }
        }
    }
}
