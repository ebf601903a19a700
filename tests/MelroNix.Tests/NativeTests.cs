using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AcadHost;
using AcadTextTools;
using Autodesk.AutoCAD.DatabaseServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Xunit;

namespace MelroNix.Tests
{
    public class NativeTests
    {
        private class Receiver : Form
        {
            public string Received;
            public IntPtr Tag;

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 0x4A)
                {
                    var data = (CalsaTra.COPYDATASTRUCTW)m.GetLParam(typeof(CalsaTra.COPYDATASTRUCTW));
                    Received = Marshal.PtrToStringUni(data.lpData, data.cbData / 2);
                    Tag = data.dwData;
                    m.Result = (IntPtr)7;
                    return;
                }
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void CopyDataReachesTheOtherWindowAndAnswers()
        {
            Host.Reset();
            using (var sender = new Form())
            using (var receiver = new Receiver())
            {
                BelrevelAcadSettings.AppState.AcadWindowHandle = receiver.Handle;
                AcadBridge.SendCopyDataString((IntPtr)0x1DD00, "abc");
                Assert.StartsWith("abc", receiver.Received);
                Assert.Equal((IntPtr)0x1DD00, receiver.Tag);

                var data = new CalsaTra.COPYDATASTRUCTW { cbData = 2, lpData = Marshal.StringToBSTR("x") };
                Assert.Equal(7, WindowMessaging.NativeMethods.SendMessage(receiver.Handle, 0x4A, sender.Handle, ref data));
                Assert.Equal("x", receiver.Received);
            }
        }

        [Fact]
        public void PlotTargetsSortNaturally()
        {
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
            Autodesk.AutoCAD.PlottingServices.PlotConfigManager.RefreshList(Autodesk.AutoCAD.PlottingServices.RefreshCode.All);
            BelrevelAcadSettings.AppState.PrintSettings = saved;
        }

        [Fact]
        public void BelrevelDataRunsCommandsAndLispAndClearsTheModifiedFlag()
        {
            Host.Reset();
            Host.Execute("QNEW");
            Host.Execute("-LAYER New X ");
            Assert.Equal((short)1, Application.GetSystemVariable("DBMOD"));
            Host.Invoke(() => AcadBridge.ReadBelrevelInt(Application.DocumentManager.MdiActiveDocument.Database.UnmanagedObject, 0));
            Assert.Equal((short)0, Application.GetSystemVariable("DBMOD"));

            Host.Invoke(() => AcadBridge.SendBelrevelString("_qnew "));
            Host.Execute("");
            Assert.Equal(2, Application.DocumentManager.Count);

            object[] args = { "P 1" };
            Host.Invoke(() => AcadPlotSettings.AcadInterop.CallBelrevelData(new StringBuilder("(command \"-LAYER\" \"New\" \"{0}\" \"\")"), ref args, args.Length));
            Host.Execute("");
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction t = db.TransactionManager.StartTransaction())
                Assert.True(((LayerTable)t.GetObject(db.LayerTableId, OpenMode.ForRead)).Has("P 1"));
        }
    }
}
