using System.IO;
using System.Linq;
using AcadHost;
using AcadStub;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace MelroNix.Tests
{
    public class HostTests
    {
        private static string Sample => Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "sample.dxf");

        [Fact]
        public void NetLoadStartsTheProgramAndRegistersItsCommands()
        {
            Host.NetLoad(typeof(MelroNix.Main).Assembly.Location);
            Assert.Contains(Host.Applications, a => a is MelroNix.Main);
            Assert.True(Host.Invoke(() => System.Windows.Forms.Application.OpenForms.OfType<MelroNix.AcadToolBar>().Any(f => f.Visible)));
            Assert.NotNull(MelroNix.Main.PrintInForm);
            Assert.Subset(new System.Collections.Generic.HashSet<string>(Host.Commands.Keys), new System.Collections.Generic.HashSet<string> { "AcadPrintIn", "ShowAcadToolBar", "PRINTOUTLINK", "TurnAllLayersOn" });
        }

        [Fact]
        public void TypedCommandsChangeAndSaveADrawing()
        {
            Host.Reset();
            string saved = Path.Combine(Path.GetTempPath(), "hosttest-" + System.Guid.NewGuid().ToString("N") + ".dwg");
            Host.Execute("OPEN \"" + Sample + "\"");
            CommandLine.Type("420,100", "", "0,0", "@5,5");
            Host.Execute("_.MOVE");
            Host.Execute("-LAYER OFF GEOM");
            Host.Invoke(() => Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_.SAVEAS " + saved + " ", true, false, false));
            Host.Execute("");

            Host.Reset();
            Host.Execute("OPEN " + saved);
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction t = db.TransactionManager.StartTransaction())
            {
                var model = (BlockTableRecord)t.GetObject(((BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                Polyline frame = model.Cast<ObjectId>().Select(id => t.GetObject(id, OpenMode.ForRead)).OfType<Polyline>().First();
                Assert.Equal(new Point2d(5, 5), frame.GetPoint2dAt(0));
                Assert.True(((LayerTableRecord)t.GetObject(((LayerTable)t.GetObject(db.LayerTableId, OpenMode.ForRead))["GEOM"], OpenMode.ForRead)).IsOff);
                Assert.Equal(3, model.Cast<ObjectId>().Select(id => t.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>().Count());
            }
            File.Delete(saved);
        }

        [Fact]
        public void PromptsTakeTypedPointsAndEntities()
        {
            Host.Reset();
            Host.Execute("OPEN \"" + Sample + "\"");
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            CommandLine.Type("12.5,7", "420,100", "", "*Cancel*", "110,200");

            Assert.Equal(new Point3d(12.5, 7, 0), ed.GetPoint("Point:").Value);
            PromptEntityResult picked = ed.GetEntity(new PromptEntityOptions("Entity:"));
            Assert.Equal(PromptStatus.OK, picked.Status);
            Assert.Equal("FRAME", ((Entity)picked.ObjectId.GetObject(OpenMode.ForRead)).Layer);
            Assert.Equal(PromptStatus.None, ed.GetEntity(new PromptEntityOptions("Entity:") { AllowNone = true }).Status);
            Assert.Equal(PromptStatus.Cancel, ed.GetPoint("Point:").Status);
            // The line at y=200 is on a locked layer: refused, and the empty queue then reads as Cancel.
            Assert.Equal(PromptStatus.Cancel, ed.GetEntity(new PromptEntityOptions("Entity:")).Status);
        }
    }
}
