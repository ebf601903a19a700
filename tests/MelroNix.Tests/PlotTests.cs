using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using AcadHost;
using AcadTextTools;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using BelrevelAcadSettings;
using Xunit;

namespace MelroNix.Tests
{
    public class PlotTests
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "melronix-plot-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Opens a model space of three 420 x 297 areas, each holding one text: outlined by a closed
        /// polyline (frames), or only spanned by a diagonal line (no frames). Then sets what Main
        /// sets at start (settings file and folder, host release, a registration block that holds
        /// no registration) and what the batch-plot dialog chooses.
        /// </summary>
        private Document Open(bool frames, string blocks = "", string inserts = "")
        {
            StringBuilder dxf = new StringBuilder(blocks + "0\nSECTION\n2\nENTITIES\n" + inserts);
            for (int i = 0; i < 3; i++)
            {
                int x = i * 500;
                if (frames)
                {
                    dxf.Append("0\nLWPOLYLINE\n8\n0\n90\n4\n70\n1\n");
                    dxf.AppendFormat("10\n{0}\n20\n0\n10\n{1}\n20\n0\n10\n{1}\n20\n297\n10\n{0}\n20\n297\n", x, x + 420);
                }
                else
                {
                    dxf.AppendFormat("0\nLINE\n8\n0\n10\n{0}\n20\n0\n30\n0\n11\n{1}\n21\n297\n31\n0\n", x, x + 420);
                }
                dxf.AppendFormat("0\nTEXT\n8\n0\n10\n{0}\n20\n150\n30\n0\n40\n10\n1\nS{1}\n", x + 200, i + 1);
            }
            dxf.Append("0\nENDSEC\n0\nEOF\n");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "frames.dxf");
            File.WriteAllText(path, dxf.ToString());
            Host.Reset();
            Host.Execute("OPEN \"" + path + "\"");

            AppState.ConfigFile = new IniFiles(Path.Combine(folder, "MelroNix.ini"));
            AppState.LayerName = folder;
            AppState.PageIndex = 200;
            AppState.DrawingWindowHandle = Marshal.AllocHGlobal(52);
            Marshal.Copy(new byte[52], 0, AppState.DrawingWindowHandle, 52);
            AcadBridge.LoadPlotSettings();
            AppState.PrintSettings.TkNoTk = !frames;
            AppState.PrintSettings.PrinterName = "DWG To PDF.pc3";
            AppState.PrintSettings.PaperWay = 1;
            AppState.PrintSettings.PaperName = "ISO full bleed A3 (297.00 x 420.00 MM)";
            AppState.PrintSettings.PlotStyle = "monochrome.ctb";
            AppState.PrintSettings.PrintToFile = true;
            AppState.PrintSettings.SinglePage = true;
            AppState.PrintSettings.SavePathWay = 1;
            AppState.PrintSettings.SavePath = folder + Path.DirectorySeparatorChar;
            AppState.PrintSettings.PrintOutName = "{SheetSet}";
            return Application.DocumentManager.MdiActiveDocument;
        }

        /// <summary>
        /// The dialog's "all frames" job, on the host's UI thread like the dialog: find the frames,
        /// then sort and plot them.
        /// </summary>
        private int PlotAll(Document document, int expectedFrames)
        {
            Assert.True(AcadBridge.TryApplyPrinterConfig());
            MelroNix.TPaperData papers = AcadBridge.GetAvailablePaperSizes();
            List<CalsaTra.TkStruct> frames = Host.Invoke(() => AcadBridge.CollectRegions(document, papers, true, default, default, new TypedValue[0]));
            Assert.Equal(expectedFrames, frames.Count);
            return Host.Invoke(() => AcadBridge.PrintSheets(document, frames));
        }

        [Fact]
        public void FramesFoundInADrawingArePlottedOneFilePerSheet()
        {
            Assert.Equal(3, PlotAll(Open(true), 3));

            string[] plots = Directory.GetFiles(folder, "frames_*.pdf").OrderBy(f => f).ToArray();
            Assert.Equal(3, plots.Length);
            for (int i = 0; i < 3; i++)
            {
                string plot = File.ReadAllText(plots[i]);
                Assert.Contains("Media: ISO_full_bleed_A3_(297.00_x_420.00_MM)", plot);
                // Each file holds its own frame's text and no other.
                Assert.Equal(new[] { "S" + (i + 1) }, new[] { "S1", "S2", "S3" }.Where(s => plot.Contains("\"" + s + "\"")).ToArray());
            }
            Host.Reset();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void BlockAttributeTokensNameThePlotsAfterTheInsertInsideEachFrame()
        {
            string block = "0\nSECTION\n2\nBLOCKS\n0\nBLOCK\n8\n0\n2\nTK\n70\n2\n10\n0\n20\n0\n30\n0\n"
                + "0\nATTDEF\n8\n0\n10\n0\n20\n0\n30\n0\n40\n3\n1\n\n3\nNo\n2\nNO\n70\n0\n0\nENDBLK\n8\n0\n0\nENDSEC\n";
            string inserts = "";
            foreach (int x in new[] { 0, 500 })
            {
                inserts += "0\nINSERT\n8\n0\n66\n1\n2\nTK\n10\n" + (x + 300) + "\n20\n10\n30\n0\n"
                    + "0\nATTRIB\n8\n0\n10\n" + (x + 300) + "\n20\n10\n30\n0\n40\n3\n1\nA" + x + "\n2\nNO\n70\n0\n0\nSEQEND\n8\n0\n";
            }
            Document document = Open(true, block, inserts);
            AppState.PrintSettings.PrintOutName = "{tk:No/}-{SheetSet}";
            Assert.Equal(3, PlotAll(document, 3));
            Assert.Equal(new[] { "-frames_003.pdf", "A0-frames_001.pdf", "A500-frames_002.pdf" },
                Directory.GetFiles(folder, "*.pdf").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray());
            Host.Reset();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SortedByTitleBlockAttributesFramesThatAreNoInsertsArePlotted()
        {
            // Sort way 8 reads the title-block attributes of inserted frames; polyline frames
            // have none and keep empty texts.
            Document document = Open(true);
            AppState.PrintSettings.PrintSortWay = 8;
            AppState.PrintSettings.TkSetWay = 1;
            Assert.Equal(3, PlotAll(document, 3));
            Host.Reset();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void WithoutFramesTheDrawnAreasArePlotted()
        {
            // TkNoTk: the boxes of what is drawn, merged where they touch, stand for frames.
            Assert.Equal(3, PlotAll(Open(false), 3));
            Assert.Equal(3, Directory.GetFiles(folder, "frames_*.pdf").Length);
            Host.Reset();
            Directory.Delete(folder, true);
        }
    }
}
