/*
 * Exercises the batch-plot link between an outside controller and the plug-in, entirely through
 * the test host's command line. The constructor redirects the console into a buffer, resets the
 * host and loads the plug-in once and the controller assembly. It then opens a new drawing, sets
 * the batch options and links the controller. Tests issue BATCH commands against throwaway DXF
 * drawings in a per-instance temp folder. They read the controller's replies back from the console
 * lines prefixed "Controller <- ", polling with WaitFor because jobs finish on the host's timers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AcadHost;
using BelrevelAcadSettings;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix.Tests
{
    /// <summary>
    /// The batch controller stand-in drives the hidden AcadPrintOut window through the host, as the outside program does.
    /// </summary>
    public class PrintOutTests : IDisposable
    {
        /// <summary>
        /// Every console write lands here; Replies parses it afresh on each call, so it holds all
        /// replies since the constructor.
        /// </summary>
        private readonly StringWriter replies = new StringWriter();
        /// <summary>
        /// Kept so Dispose can put the real console back before the next test class writes to it.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own empty folder and its PDF
        /// counts see only its own output.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "melronix-printout-" + Guid.NewGuid().ToString("N"));

        public PrintOutTests()
        {
            Directory.CreateDirectory(folder);
            // The synchronized wrapper serializes writes that come from more than one thread while
            // jobs run.
            Console.SetOut(TextWriter.Synchronized(replies));
            Host.Reset();
            // Skips a second load when an earlier test already registered the plug-in's
            // PRINTOUTLINK command.
            if (!Host.Commands.ContainsKey("PRINTOUTLINK"))
            {
                Host.NetLoad(typeof(Main).Assembly.Location);
            }
            Host.NetLoad(typeof(BatchController.ControllerWindow).Assembly.Location);
            // This drawing stays open throughout, which is why the tests expect one document left
            // after a job closes its own.
            Host.Execute("QNEW");
            // The options a job start reads: the frame block's attribute that sorts frames, and the plot file name.
            Host.Execute("BATCHOPTIONS TkAttrName0=NO;PrintOutName={SheetSet}_{SheetCode1}");
            // Replies go only to the linked controller; OnlyTheLinkedControllerIsAnswered relinks
            // to another id and gets none.
            Host.Execute("BATCHLINK");
        }

        public void Dispose()
        {
            Console.SetOut(console);
            // A stopped job leaves the stop flag set until the next job starts.
            AppState.IsPaperLandscape = false;
            Host.Reset();
            Directory.Delete(folder, true);
        }

        /// <summary>A drawing of A3 frame blocks (a closed 420 x 297 polyline), each insert with the given NO attribute.</summary>
        private string Drawing(string name, params string[] numbers)
        {
            // The BLOCKS section defines block TB as a closed four-vertex polyline, 420 by 297,
            // plus an ATTDEF tagged NO at 305,10.
            StringBuilder dxf = new StringBuilder("0\nSECTION\n2\nBLOCKS\n0\nBLOCK\n8\n0\n2\nTB\n70\n2\n10\n0\n20\n0\n30\n0\n3\nTB\n");
            dxf.Append("0\nLWPOLYLINE\n8\n0\n90\n4\n70\n1\n10\n0\n20\n0\n10\n420\n20\n0\n10\n420\n20\n297\n10\n0\n20\n297\n");
            dxf.Append("0\nATTDEF\n8\n0\n10\n305\n20\n10\n30\n0\n40\n3.5\n1\n\n3\nNo\n2\nNO\n70\n0\n0\nENDBLK\n8\n0\n0\nENDSEC\n0\nSECTION\n2\nENTITIES\n");
            for (int i = 0; i < numbers.Length; i++)
            {
                // Each insert sits 500 units right of the last, so A3 frames never overlap, and
                // its NO attribute carries numbers[i]; for ("A-2", "A-1") the A-1 frame is at
                // 500,0.
                dxf.AppendFormat("0\nINSERT\n8\n0\n66\n1\n2\nTB\n10\n{0}\n20\n0\n30\n0\n0\nATTRIB\n8\n0\n10\n{1}\n20\n10\n30\n0\n40\n3.5\n1\n{2}\n2\nNO\n70\n0\n0\nSEQEND\n", i * 500, i * 500 + 305, numbers[i]);
            }
            dxf.Append("0\nENDSEC\n0\nEOF\n");
            string path = Path.Combine(folder, name + ".dxf");
            File.WriteAllText(path, dxf.ToString());
            return path;
        }

        private void StartJob(string settings)
        {
            // The caller's settings are appended after the fixed pairs, so they must start with
            // ";". The error test repeats PaperName and PrinterName this way and expects the later
            // value to take effect.
            Host.Execute("BATCHSTART PrinterName=DWG To PDF.pc3;PaperWay=1;PaperName=ISO full bleed A3 (297.00 x 420.00 MM);PlotStyle=monochrome.ctb;"
                + "PrintToFile=true;SinglePage=true;SavePathWay=1;SavePath=" + folder + "/;TkBlock=true;TkName=TB;PrintSortWay=8;TkSetWay=1;PrintScaleModify=1;PrintCopies=1" + settings);
        }

        /// <summary>The replies the controller printed, once the given one has come so often (the jobs run on the host's timers).</summary>
        private string[] WaitFor(string reply, int times = 1)
        {
            // Polls at most 300 times 100 ms, about 30 seconds, until the reply has arrived the
            // given number of times.
            for (int i = 0; i < 300 && Replies().Count(r => r == reply) < times; i++)
            {
                Thread.Sleep(100);
            }
            // The count must match exactly, so a reply that arrives too often fails as well as one
            // that never comes.
            Assert.True(Replies().Count(r => r == reply) == times, reply + " not in: " + string.Join(" | ", Replies()));
            return Replies();
        }

        private string[] Replies()
        {
            // Drops the 14-character "Controller <- " prefix and any trailing carriage return left
            // by splitting Windows line ends on '\n'.
            return replies.ToString().Split('\n').Where(l => l.StartsWith("Controller <- ")).Select(l => l.Substring(14).TrimEnd('\r')).ToArray();
        }

        [Fact]
        public void DeviceListNamesEachDeviceWithItsFileCapability()
        {
            Host.Execute("BATCHDEVICES");
            Assert.Equal(new[] { "120102 是文件|DWG To PDF.pc3|是文件|DWF6 ePlot.pc3| 打印|Office Laser" }, Replies());
        }

        [Fact]
        public void OnlyTheLinkedControllerIsAnswered()
        {
            Host.Execute("PRINTOUTLINK 1");
            Host.Execute("BATCHDEVICES");
            Assert.Empty(Replies());
        }

        [Fact]
        public void MediaListNamesADevicesMedia()
        {
            Host.Execute("BATCHMEDIA Office Laser");
            Assert.Equal(new[] { "120103 A4||A3||Letter" }, Replies());
        }

        [Fact]
        public void FileIsPlottedAndAnsweredWithCountAndPageSize()
        {
            StartJob("");
            // Cleared first, so the NotEqual below proves this job itself recorded a progress
            // window handle.
            AcadPrintInPrintProgress.PrintProgressHandle = IntPtr.Zero;
            Host.Execute("BATCHFILE " + Drawing("a", "A-2", "A-1"));
            // Reply 130101 gives the sheet count, then 130102 the paper size, here 297 wide by 420
            // high.
            Assert.Equal(new[] { "130101 2", "130102 PaperWidth=297 PaperHeight=420" }, WaitFor("130102 PaperWidth=297 PaperHeight=420"));
            // A-1 gets sequence 001 although its frame is the second insert, so frames are ordered
            // by the NO attribute set in TkAttrName0.
            Assert.Equal(new[] { "a_A-1_001.pdf", "a_A-2_002.pdf" }, Directory.GetFiles(folder, "*.pdf").Select(Path.GetFileName).OrderBy(f => f).ToArray());
            Assert.Contains("INSERT layer=0 500,0", File.ReadAllText(Path.Combine(folder, "a_A-1_001.pdf")));
            // The drawing was closed again, and the progress window was shown while plotting and closed after.
            Assert.Equal(1, Application.DocumentManager.Count);
            Assert.NotEqual(IntPtr.Zero, AcadPrintInPrintProgress.PrintProgressHandle);
            // Control.FromHandle finds no live control for the handle, so the progress window was
            // destroyed after plotting.
            Assert.Null(Host.Invoke(() => Control.FromHandle(AcadPrintInPrintProgress.PrintProgressHandle)));
        }

        [Fact]
        public void FileErrorsAreAnsweredWithTheirCodes()
        {
            StartJob("");
            Host.Execute("BATCHFILE " + Path.Combine(folder, "missing.dxf"));
            WaitFor("130101 -1");
            Host.Execute("BATCHFILE " + Drawing("empty"));
            WaitFor("130101 -888");
            File.WriteAllText(Path.Combine(folder, "text.dxf"), "not a\ndrawing\n");
            Host.Execute("BATCHFILE " + Path.Combine(folder, "text.dxf"));
            // An unreadable file is reported twice: a 130103 message, then code -2 as the last
            // reply, which Reverse().Skip(1) steps past.
            Assert.StartsWith("130103 ", WaitFor("130101 -2").Reverse().Skip(1).First());
            StartJob(";PaperName=No Such Paper");
            Host.Execute("BATCHFILE " + Drawing("b", "B-1"));
            WaitFor("130101 -4");
            StartJob(";PrinterName=No Such Plotter.pc3");
            Host.Execute("BATCHFILE " + Drawing("b", "B-1"));
            WaitFor("130101 -3");
            // None of the failed files, including a bad paper or plotter, leaves a PDF behind.
            Assert.Empty(Directory.GetFiles(folder, "*.pdf"));
        }

        [Fact]
        public void SortedJobPlotsTheFramesOfAllFilesInOrderWithProgressAndTotal()
        {
            StartJob(";AllAcadSort=true");
            Host.Execute("BATCHFILE " + Drawing("a", "S3", "S1"));
            // With AllAcadSort a file is only collected, answered with 130104 and its frame count;
            // nothing is plotted yet.
            WaitFor("130104 2");
            Host.Execute("BATCHFILE " + Drawing("b", "S2", "S4"));
            // The second file also has two frames, so the same reply must now appear exactly
            // twice.
            WaitFor("130104 2", 2);
            Assert.Empty(Directory.GetFiles(folder, "*.pdf"));
            Host.Execute("BATCHSORTPRINT");
            // Skip(2) drops the two collection replies. Each of the four sheets then gets a
            // progress line with n/4 and two 140101 replies, followed by the job total and the
            // paper size.
            Assert.Equal(new[] { "130105 正在打印圖檔1/4張圖…", "140101 ", "140101 ", "130105 正在打印圖檔2/4張圖…", "140101 ", "140101 ",
                "130105 正在打印圖檔3/4張圖…", "140101 ", "140101 ", "130105 正在打印圖檔4/4張圖…", "140101 ", "140101 ",
                "130101 4", "130102 PaperWidth=297 PaperHeight=420" }, WaitFor("130102 PaperWidth=297 PaperHeight=420").Skip(2).ToArray());
            // Write order proves frames of both files are interleaved by NO value, S1 to S4, with
            // one sequence running across files.
            Assert.Equal(new[] { "a_S1_001.pdf", "b_S2_002.pdf", "a_S3_003.pdf", "b_S4_004.pdf" },
                new DirectoryInfo(folder).GetFiles("*.pdf").OrderBy(f => f.LastWriteTimeUtc).Select(f => f.Name).ToArray());
            // The next job counts its own sheets only.
            StartJob(";AllAcadSort=true");
            Host.Execute("BATCHFILE " + Drawing("c", "S5"));
            WaitFor("130104 1");
            Host.Execute("BATCHSORTPRINT");
            // The total is exactly 1, so the counters of the previous job were reset by
            // BATCHSTART.
            WaitFor("130101 1");
        }

        [Fact]
        public void StopEndsSortedPrintingWithTheTotal()
        {
            StartJob(";AllAcadSort=true");
            Host.Execute("BATCHFILE " + Drawing("a", "S2", "S1"));
            WaitFor("130104 2");
            // Stop arrives before the first timer tick.
            Host.Invoke(() => { Host.Execute("BATCHSORTPRINT"); Host.Execute("BATCHSTOP"); });
            Assert.Equal(new[] { "130104 2", "130105 正在打印圖檔1/2張圖…", "140101 ", "130101 0" }, WaitFor("130101 0"));
            // Gives any late timer time to fire; still four replies means the job really ended.
            Thread.Sleep(500);
            Assert.Equal(4, Replies().Length);
            Assert.Empty(Directory.GetFiles(folder, "*.pdf"));
            Assert.Equal(1, Application.DocumentManager.Count);
        }

        [Fact]
        public void QuitClosesEveryDrawingAndTheHost()
        {
            Host.Execute("OPEN \"" + Drawing("a", "S1") + "\"");
            Host.Execute("OPEN \"" + Drawing("b", "S2") + "\"");
            Host.Execute("BATCHQUIT");
            // The two opened drawings and the constructor's new drawing are all closed.
            Assert.Equal(0, Application.DocumentManager.Count);
            Assert.True(Host.QuitRequested);
        }
    }
}
