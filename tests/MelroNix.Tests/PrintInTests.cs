using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AcadHost;
using AcadStub;
using BelrevelAcadSettings;
using Xunit;

namespace MelroNix.Tests
{
    /// <summary>
    /// The batch-plot dialog as Main creates it and the AcadPrintIn command shows it, driven through its controls
    /// on drawings made here; the stand-in's PlotEngine writes the plot files beside them.
    /// </summary>
    public class PrintInTests : IDisposable
    {
        /// <summary>
        /// A new folder name for each test instance, so plot files from one test never count in
        /// another; it is created lazily by Drawing and removed in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "printin-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The dialog instance that Main holds. It is the same object across repeated AcadPrintIn
        /// runs, which lets later tests see settings and list rows kept from an earlier showing.
        /// </summary>
        private static AcadPrintIn Dialog => Main.PrintInForm;

        /// <summary>
        /// Reads a private instance field declared on the form's runtime type; a field declared
        /// only on a base class would not be found with these flags.
        /// </summary>
        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Reads a private control of the shared dialog by its field name.
        /// </summary>
        private static T Get<T>(string name) => Field<T>(Dialog, name);

        /// <summary>
        /// Invokes a private instance method by name, so event handlers can run with a null sender
        /// and no real UI event.
        /// </summary>
        private static object Call(object form, string method, params object[] args) =>
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        /// <summary>A click as the control's own Click event raises it.</summary>
        private static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

        /// <summary>
        /// Returns the plug-in's own string for the id, so expected messages and file names match
        /// whatever the string table holds without copying its text here.
        /// </summary>
        private static string Hidden(int id) => StringTables.Get(id);

        /// <summary>A drawing of closed rectangles (x, y, width, height) in model space, plus any other entities.</summary>
        private string Drawing(string name, double[][] rects, string blocks = "", string more = "")
        {
            // Creates the folder on first use, so tests that never write a drawing never create
            // one.
            Directory.CreateDirectory(dir);
            // A BLOCKS section is written only when block text is given; the file has no HEADER or
            // TABLES section and relies on the reader's defaults.
            string text = blocks == "" ? "" : "  0\nSECTION\n  2\nBLOCKS\n" + blocks + "  0\nENDSEC\n";
            // Extra entities go before the rectangles, so they come first in entity order.
            text += "  0\nSECTION\n  2\nENTITIES\n" + more;
            // Each rectangle becomes a closed LWPOLYLINE on layer 0 with 4 vertices (group 90 = 4,
            // flag 70 = 1). The corners run counterclockwise: for {500, 0, 420, 297} they are
            // (500,0), (920,0), (920,297) and (500,297).
            foreach (double[] r in rects)
                text += string.Format(CultureInfo.InvariantCulture,
                    "  0\nLWPOLYLINE\n  8\n0\n 90\n4\n 70\n1\n 10\n{0}\n 20\n{1}\n 10\n{2}\n 20\n{1}\n 10\n{2}\n 20\n{3}\n 10\n{0}\n 20\n{3}\n",
                    r[0], r[1], r[0] + r[2], r[1] + r[3]);
            // The file name as given, extension included, decides the plot names (plan.dxf gives
            // plan_001.pdf) and whether the batch list accepts it.
            string path = Path.Combine(dir, name);
            // ENDSEC closes the ENTITIES section opened above, and EOF ends the DXF file.
            File.WriteAllText(path, text + "  0\nENDSEC\n  0\nEOF\n");
            return path;
        }

        /// <summary>Block TK: a 420 x 297 outline with the attribute NO.</summary>
        private const string TitleBlock = "  0\nBLOCK\n  8\n0\n  2\nTK\n 70\n2\n 10\n0\n 20\n0\n 30\n0\n  3\nTK\n"
            + "  0\nLWPOLYLINE\n  8\n0\n 90\n4\n 70\n1\n 10\n0\n 20\n0\n 10\n420\n 20\n0\n 10\n420\n 20\n297\n 10\n0\n 20\n297\n"
            + "  0\nATTDEF\n  8\n0\n 10\n300\n 20\n10\n 30\n0\n 40\n3.5\n  1\n\n  3\nNumber\n  2\nNO\n 70\n0\n  0\nENDBLK\n  8\n0\n";

        /// <summary>
        /// An insert of TK whose base point is at (x, 0), followed by (66 = 1) one ATTRIB NO at (x
        /// + 300, 10) and a SEQEND. With x = 500 the attribute sits at (800, 10), inside the second
        /// of ThreeFrames.
        /// </summary>
        private static string Insert(double x, string number) => string.Format(CultureInfo.InvariantCulture,
            "  0\nINSERT\n  8\n0\n 66\n1\n  2\nTK\n 10\n{0}\n 20\n0\n 30\n0\n  0\nATTRIB\n  8\n0\n 10\n{1}\n 20\n10\n 30\n0\n 40\n3.5\n  1\n{2}\n  2\nNO\n 70\n0\n  0\nSEQEND\n  8\n0\n",
            x, x + 300, number);

        /// <summary>
        /// Three 420 × 297 frames side by side at x = 0, 500 and 1000, with an 80-unit gap between
        /// each pair, all with their bottom edge on y = 0.
        /// </summary>
        private static readonly double[][] ThreeFrames = { new[] { 0d, 0, 420, 297 }, new[] { 500d, 0, 420, 297 }, new[] { 1000d, 0, 420, 297 } };

        /// <summary>The texts S1, S2 and S3, one in the middle of each of ThreeFrames.</summary>
        private static readonly string FrameTexts = string.Concat(ThreeFrames.Select((r, i) => string.Format(CultureInfo.InvariantCulture,
            "  0\nTEXT\n  8\n0\n 10\n{0}\n 20\n150\n 30\n0\n 40\n10\n  1\nS{1}\n", r[0] + 200, i + 1)));

        /// <summary>Loads the plug-in (Main creates the dialog), opens the drawing and shows the dialog with the AcadPrintIn
        /// command, then chooses printer, paper and output through its controls.</summary>
        private void Open(string drawing, bool choose = true)
        {
            // Clears the host's documents and loaded commands, so NetLoad below runs Main again
            // and the dialog's saved settings are read afresh.
            Host.Reset();
            // Clears a flag that a failed or timed-out earlier test could have left set in the
            // shared AppState.
            AppState.IsPrinting = false;
            Host.NetLoad(typeof(Main).Assembly.Location);
            // With no drawing, the dialog opens with no active document; the settings and
            // batch-list tests work that way.
            if (drawing != null) Host.Execute("OPEN \"" + drawing + "\"");
            // Shows the dialog. The choices below must come after this, on the UI thread, because
            // they set the controls of the dialog it shows.
            Host.Execute("AcadPrintIn");
            // Passing false keeps what the dialog read back from the stored settings; the
            // read-back checks depend on this.
            if (!choose) return;
            Host.Invoke(() =>
            {
                // A device that plots to file, with a full-bleed A3 sheet. Plot names follow
                // {SheetSet}, only polyline frames are detected, and margins are zero, so the
                // expected windows follow from frame sizes alone.
                Get<ComboBox>("PrinterCombo").Text = "DWG To PDF.pc3";
                Get<RadioButton>("OtherPaperRadio").Checked = true;
                Get<ComboBox>("PaperSizeCombo").Text = "ISO full bleed A3 (297.00 x 420.00 MM)";
                // Index 0 of the save-path list is the choice under which the plots land beside
                // the drawing, in dir; Plots reads them there.
                Get<ComboBox>("SavePathCombo").SelectedIndex = 0;
                Get<CheckBox>("SinglePageCheck").Checked = true;
                Get<NumericUpDown>("CopiesUpDown").Value = 1;
                Get<TextBox>("PrintOutNameBox").Text = "{SheetSet}";
                Get<CheckBox>("NoTkCheck").Checked = false;
                Get<CheckBox>("PolylineCheck").Checked = true;
                Get<CheckBox>("BlockCheck").Checked = false;
                Get<CheckBox>("LineCheck").Checked = false;
                Get<CheckBox>("TkLayerCheck").Checked = false;
                Get<CheckBox>("IgnoreSmallCheck").Checked = false;
                Get<ComboBox>("SortCombo").SelectedIndex = 0;
                Get<ComboBox>("ScaleCombo").SelectedIndex = 0;
                foreach (string margin in new[] { "MarginTopBox", "MarginRightBox", "MarginBottomBox", "MarginLeftBox" })
                    Get<TextBox>(margin).Text = "0";
            });
        }

        /// <summary>
        /// Runs code on the host's UI thread and waits until it returns and, if asked, until a message box came. Each
        /// message box is answered with OK, each other dialog of the program with answer; returns the messages shown.
        /// </summary>
        private static List<string> Run(Action code, Action<Form> answer = null, bool untilMessage = false)
        {
            // Filled on the test thread but only inside Host.Invoke, so every read and write of
            // the list happens on the UI thread.
            var messages = new List<string>();
            // The code runs on the UI thread, and the task blocks until the code returns. A modal
            // dialog opened by the code keeps pumping that thread's messages, which is what lets
            // the Host.Invoke calls below still run while the dialog is up.
            Task task = Task.Run(() => Host.Invoke(code));
            DateTime end = DateTime.Now.AddSeconds(30);
            // && binds tighter than ||. The loop goes on while the code is still running, and,
            // when untilMessage is set, also after it has returned until at least one message box
            // has been answered, for a batch that shows its total later.
            while (!task.IsCompleted || untilMessage && messages.Count == 0)
            {
                // Fails the test after 30 seconds. The text lists the messages seen so far, which
                // usually explain why a dialog never closed.
                Assert.True(DateTime.Now < end, "timed out; messages: " + string.Join(" | ", messages));
                Thread.Sleep(50);
                Host.Invoke(() =>
                {
                    // A snapshot with ToList, because closing a form changes Application.OpenForms
                    // during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    {
                        // Message boxes are always answered with OK and their label text recorded;
                        // any other modal form goes to the test's callback, and is left open when
                        // there is none.
                        if (form is MsgBox)
                        {
                            messages.Add(Field<Label>(form, "messageLabel").Text);
                            Field<Button>(form, "okButton").PerformClick();
                        }
                        else answer?.Invoke(form);
                    }
                });
            }
            // Rethrows, wrapped, any exception the code raised on the UI thread, so it fails the
            // test instead of being lost.
            task.Wait();
            return messages;
        }

        /// <summary>
        /// The names of the PDF plots in dir, sorted with the default culture comparison; the
        /// indexes below rely on this order.
        /// </summary>
        private string[] Plots() => Directory.GetFiles(dir, "*.pdf").Select(Path.GetFileName).OrderBy(f => f).ToArray();

        /// <summary>
        /// xUnit calls this after each test. Reset closes the drawings, so the folder can then be
        /// deleted along with its plots.
        /// </summary>
        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void SettingsAreKeptAndReadBackByTheNextDialog()
        {
            // No drawing: only settings are set here, then read back by the next showing.
            Open(null);
            Host.Invoke(() =>
            {
                // A device that may plot to file leaves the box free; one that must plot to file ticks and locks it.
                Get<ComboBox>("PrinterCombo").Text = "Office Laser";
                // The dialog answers printer changes at once: the check box is unlocked for a
                // device that may plot to file, and ticked and disabled for the PDF device.
                Assert.True(Get<CheckBox>("NoneCheck").Enabled);
                Get<ComboBox>("PrinterCombo").Text = "DWG To PDF.pc3";
                Assert.True(Get<CheckBox>("NoneCheck").Checked);
                Assert.False(Get<CheckBox>("NoneCheck").Enabled);
                Get<NumericUpDown>("CopiesUpDown").Value = 3;
                Get<RadioButton>("PaperRadio").Checked = true;
                // A blank line between the two sheet names; the read-back shows it is dropped once
                // the Leave handler has stored the list.
                Get<TextBox>("PaperNameListBox").Text = "ISO A4 (210.00 x 297.00 MM)\r\n\r\nISO A3 (297.00 x 420.00 MM)";
                Call(Dialog, "PaperListTextBox_Leave", null, EventArgs.Empty);
                // Sort way 8 is the one that enables ExtraCheck.
                Get<ComboBox>("SortCombo").SelectedIndex = 8;
                Assert.True(Get<CheckBox>("ExtraCheck").Enabled);
                Get<CheckBox>("ReplaceFontCheck").Checked = true;
                Assert.True(Get<Label>("BigFontLabel").Enabled);
                Get<CheckBox>("LineCheck").Checked = true;
                Get<CheckBox>("IgnoreSmallCheck").Checked = true;
                Get<TextBox>("IgnoreSmallRecBox").Text = "25";
                // The blank line is dropped by SaveTextLines, called below as the text box's own
                // handler would be.
                Get<TextBox>("NameBox").Text = "TK\r\n\r\nA3TK";
                Call(Dialog, "SaveTextLines", null, EventArgs.Empty);
                Get<ComboBox>("ScaleCombo").SelectedIndex = 1;
                // Scale index 1 disables the custom scale box.
                Assert.False(Get<MaskedTextBox>("ScaleBox").Enabled);
                Assert.Equal("$t6744$", Get<ToolTip>("PathToolTip").GetToolTip(Get<ComboBox>("PaperSizeCombo")));
                Get<ComboBox>("PaperIdentifyCombo").SelectedIndex = 2;
                Get<ComboBox>("PlotStyleCombo").Text = "monochrome.ctb";
                Get<CheckBox>("DefaultStyleCheck").Checked = true;
                Get<CheckBox>("AutoLayerCheck").Checked = true;
                Get<TextBox>("AutoLayerNameBox").Text = "PLOTS";
                Get<CheckBox>("TkLayerCheck").Checked = true;
                Get<TextBox>("TkLayerNameBox").Text = "FRAME";
                Get<ComboBox>("BlockSubCombo").SelectedIndex = 3;
                // Save path index 1 enables the browse button, unlike index 0 chosen in Open.
                Get<ComboBox>("SavePathCombo").SelectedIndex = 1;
                Assert.True(Get<Button>("BrowseSavePathButton").Enabled);
                // Choosing to plot without frames disables the frame-kind boxes, starting with
                // PolylineCheck.
                Get<CheckBox>("NoTkCheck").Checked = true;
                Assert.False(Get<CheckBox>("PolylineCheck").Enabled);
                Get<TextBox>("MarginTopBox").Text = "5";
                Get<TextBox>("MarginRightBox").Text = "6";
                Get<TextBox>("MarginBottomBox").Text = "7";
                Get<TextBox>("MarginLeftBox").Text = "8";
                Get<TextBox>("PrintOutNameBox").Text = "{SheetSet}-{SheetCodings}";
                // The printer's media names, shown and hidden by the same button.
                Get<Button>("AddButton").PerformClick();
                // The button toggles ProgressBox, filling it with the media names of the chosen
                // printer; the same sheet chosen in Open must be among them.
                Assert.True(Get<TextBox>("ProgressBox").Visible);
                Assert.Contains("ISO full bleed A3 (297.00 x 420.00 MM)", Get<TextBox>("ProgressBox").Lines);
                Get<Button>("AddButton").PerformClick();
                Assert.False(Get<TextBox>("ProgressBox").Visible);
            });

            // Shown again without choosing, so every value below comes from what the first showing
            // stored.
            Open(null, false);
            Host.Invoke(() =>
            {
                Assert.Equal("DWG To PDF.pc3", Get<ComboBox>("PrinterCombo").Text);
                // Copies read back as 3, although Open normally sets 1; this shows choose = false
                // left it alone.
                Assert.Equal(3, Get<NumericUpDown>("CopiesUpDown").Value);
                Assert.True(Get<RadioButton>("PaperRadio").Checked);
                Assert.Equal(new[] { "ISO A4 (210.00 x 297.00 MM)", "ISO A3 (297.00 x 420.00 MM)" }, Get<TextBox>("PaperNameListBox").Lines);
                Assert.Equal(8, Get<ComboBox>("SortCombo").SelectedIndex);
                Assert.True(Get<CheckBox>("ReplaceFontCheck").Checked);
                Assert.True(Get<CheckBox>("LineCheck").Checked);
                Assert.Equal("25", Get<TextBox>("IgnoreSmallRecBox").Text);
                Assert.Equal(new[] { "TK", "A3TK" }, Get<TextBox>("NameBox").Lines);
                Assert.Equal(1, Get<ComboBox>("ScaleCombo").SelectedIndex);
                Assert.Equal(2, Get<ComboBox>("PaperIdentifyCombo").SelectedIndex);
                Assert.Equal("monochrome.ctb", Get<ComboBox>("PlotStyleCombo").Text);
                Assert.True(Get<CheckBox>("DefaultStyleCheck").Checked);
                Assert.Equal(new[] { true, true }, new[] { Get<CheckBox>("AutoLayerCheck").Checked, Get<CheckBox>("TkLayerCheck").Checked });
                Assert.Equal(new[] { "PLOTS", "FRAME" }, new[] { Get<TextBox>("AutoLayerNameBox").Text, Get<TextBox>("TkLayerNameBox").Text });
                Assert.Equal(3, Get<ComboBox>("BlockSubCombo").SelectedIndex);
                Assert.Equal(1, Get<ComboBox>("SavePathCombo").SelectedIndex);
                Assert.True(Get<CheckBox>("NoTkCheck").Checked);
                Assert.Equal(new[] { "5", "6", "7", "8" }, new[] { "MarginTopBox", "MarginRightBox", "MarginBottomBox", "MarginLeftBox" }.Select(m => Get<TextBox>(m).Text));
                Assert.Equal("{SheetSet}-{SheetCodings}", Get<TextBox>("PrintOutNameBox").Text);
            });
        }

        [Fact]
        public void AllFramesButtonPlotsEachFrameOnItsOwnSheet()
        {
            // A fourth frame stands upright: the view is turned for it.
            Open(Drawing("plan.dxf", ThreeFrames.Concat(new[] { new[] { 1500d, 0, 297, 420 } }).ToArray(), "", FrameTexts + "  0\nTEXT\n  8\n0\n 10\n1600\n 20\n200\n 30\n0\n 40\n10\n  1\nS4\n"));

            // An empty list means no message box came up during the plot.
            Assert.Empty(Run(() => Get<Button>("PreviewButton").PerformClick()));

            // One plot file per frame, numbered in frame order, with a three-digit counter after
            // the drawing's name.
            Assert.Equal(new[] { "plan_001.pdf", "plan_002.pdf", "plan_003.pdf", "plan_004.pdf" }, Plots());
            string first = File.ReadAllText(Path.Combine(dir, "plan_001.pdf"));
            Assert.Contains("Device: DWG To PDF.pc3", first);
            // The window is the first frame widened by one ten-thousandth of its size on each
            // side: 420 × 0.0001 = 0.042 and 297 × 0.0001 = 0.0297, giving -0.042 to 420.042
            // across.
            Assert.Contains("Window: -0.042,-0.0297 - 420.042,297.0297", first);
            for (int i = 0; i < 4; i++)
            {
                string plot = File.ReadAllText(Path.Combine(dir, Plots()[i]));
                // The upright fourth frame also goes on the same A3 sheet; the media name is
                // written with underscores for spaces.
                Assert.Contains("Media: ISO_full_bleed_A3_(297.00_x_420.00_MM)", plot);
                // Each file holds its own frame's text and no other.
                Assert.Equal(new[] { "S" + (i + 1) }, new[] { "S1", "S2", "S3", "S4" }.Where(s => plot.Contains("\"" + s + "\"")).ToArray());
            }
            // The dialog hides itself once the plot is done.
            Assert.False(Dialog.Visible);
        }

        [Fact]
        public void BlockAttributeTokensNameThePlotsAfterTheInsertInsideEachFrame()
        {
            // Block TK holds only the attribute NO; it is inserted inside the first two frames.
            string block = "  0\nBLOCK\n  8\n0\n  2\nTK\n 70\n2\n 10\n0\n 20\n0\n 30\n0\n"
                + "  0\nATTDEF\n  8\n0\n 10\n0\n 20\n0\n 30\n0\n 40\n3\n  1\n\n  3\nNo\n  2\nNO\n 70\n0\n  0\nENDBLK\n  8\n0\n";
            // The attribute value is "A" plus the frame's x, so A0 and A500 show which frame each
            // plot came from. The insert and its attribute both sit at x + 300, y = 10, inside the
            // frame.
            string inserts = string.Concat(new[] { 0, 500 }.Select(x => "  0\nINSERT\n  8\n0\n 66\n1\n  2\nTK\n 10\n" + (x + 300) + "\n 20\n10\n 30\n0\n"
                + "  0\nATTRIB\n  8\n0\n 10\n" + (x + 300) + "\n 20\n10\n 30\n0\n 40\n3\n  1\nA" + x + "\n  2\nNO\n 70\n0\n  0\nSEQEND\n  8\n0\n"));
            Open(Drawing("frames.dxf", ThreeFrames, block, inserts + FrameTexts));
            // The attribute tag is written as No, while the drawing's tag is NO; the expected
            // names show that the token still picks the value up.
            Host.Invoke(() => Get<TextBox>("PrintOutNameBox").Text = "{tk:No/}-{SheetSet}");

            Assert.Empty(Run(() => Get<Button>("PreviewButton").PerformClick()));

            // Ordinal order puts '-' before 'A'. The third frame has no insert inside it, so its
            // name starts with the empty token.
            Assert.Equal(new[] { "-frames_003.pdf", "A0-frames_001.pdf", "A500-frames_002.pdf" },
                Directory.GetFiles(dir, "*.pdf").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray());
        }

        [Fact]
        public void SortedByTitleBlockAttributesFramesThatAreNoInsertsArePlotted()
        {
            // Sort way 8 reads the title-block attributes of inserted frames; polyline frames
            // have none and keep empty texts.
            Open(Drawing("frames.dxf", ThreeFrames, "", FrameTexts));
            // Sort way 8 reads title-block attributes, and TkSetWay 1 selects the reading that
            // uses them; polyline frames have none.
            Host.Invoke(() => Get<ComboBox>("SortCombo").SelectedIndex = 8);
            AppState.PrintSettings.TkSetWay = 1;

            // No error message, and all three frames plotted, even though their sort texts are
            // empty.
            Assert.Empty(Run(() => Get<Button>("PreviewButton").PerformClick()));

            Assert.Equal(3, Plots().Length);
        }

        [Fact]
        public void WithoutFramesTheDrawnAreasArePlotted()
        {
            // TkNoTk: the boxes of what is drawn, merged where they touch, stand for frames; here
            // the areas are only spanned by a diagonal line.
            string lines = string.Concat(ThreeFrames.Select(r => string.Format(CultureInfo.InvariantCulture,
                "  0\nLINE\n  8\n0\n 10\n{0}\n 20\n0\n 30\n0\n 11\n{1}\n 21\n297\n 31\n0\n", r[0], r[0] + r[2])));
            // The last area drawn lies on the layout Layout1; the areas before it, on another tab, are kept too.
            string paperLine = "  0\nLINE\n 67\n1\n410\nLayout1\n  8\n0\n 10\n10\n 20\n10\n 30\n0\n 11\n430\n 21\n307\n 31\n0\n";
            // No rectangles at all, so only the drawn areas can stand for frames.
            Open(Drawing("frames.dxf", new double[0][], "", lines + FrameTexts + paperLine));
            Host.Invoke(() => Get<CheckBox>("NoTkCheck").Checked = true);

            Assert.Empty(Run(() => Get<Button>("PreviewButton").PerformClick()));

            // Three model-space areas and the one on Layout1.
            Assert.Equal(4, Directory.GetFiles(dir, "frames_*.pdf").Length);
        }

        [Fact]
        public void WithoutRegistrationAtMostTenFramesOfADrawingArePlotted()
        {
            // Twelve frames at x = 0, 500, 1000 and so on, up to 5500.
            Open(Drawing("twelve.dxf", Enumerable.Range(0, 12).Select(i => new[] { i * 500d, 0, 420, 297 }).ToArray()));

            // The messages are not checked here; Run still answers any box, so the plot can
            // finish.
            Run(() => Get<Button>("PreviewButton").PerformClick());

            Assert.Equal(10, Plots().Length);
        }

        [Fact]
        public void ModelAndPaperSpaceButtonsPlotOnlyTheFramesOfTheirSpace()
        {
            // Three frames in model space and one on the layout Layout1.
            string paperFrame = "  0\nLWPOLYLINE\n 67\n1\n410\nLayout1\n  8\n0\n 90\n4\n 70\n1\n 10\n10\n 20\n10\n 10\n430\n 20\n10\n 10\n430\n 20\n307\n 10\n10\n 20\n307\n";
            Open(Drawing("plan.dxf", ThreeFrames, "", paperFrame));

            // ExportButton takes the layout's frame only; a single frame is plotted under the bare
            // drawing name, with no counter.
            Assert.Empty(Run(() => Get<Button>("ExportButton").PerformClick()));
            Assert.Equal(new[] { "plan.pdf" }, Plots());
            Assert.Contains("Layout: Layout1", File.ReadAllText(Path.Combine(dir, "plan.pdf")));
            // Removed so the next Plots() counts only the model-space plots.
            File.Delete(Path.Combine(dir, "plan.pdf"));
            // The dialog hid after the first plot, so it is shown again before the next click.
            Host.Execute("AcadPrintIn");
            Assert.Empty(Run(() => Get<Button>("PlotButton").PerformClick()));
            Assert.Equal(3, Plots().Length);
            Assert.All(Plots(), f => Assert.Contains("Layout: Model", File.ReadAllText(Path.Combine(dir, f))));
        }

        [Fact]
        public void PickedFramesArePlottedOncePickedTwiceOrNot()
        {
            Open(Drawing("plan.dxf", ThreeFrames));

            // The left edges of the first and third frame, the first again (already chosen), then Enter.
            CommandLine.Type("0,100", "1000,100", "0,100", "");
            Assert.Empty(Run(() => Get<Button>("PrintButton").PerformClick()));

            Assert.Equal(2, Plots().Length);
            // plan_002 holds the third frame: 1000 − 0.042 = 999.958.
            Assert.Contains("Window: 999.958,", File.ReadAllText(Path.Combine(dir, Plots()[1])));

            // Esc after a pick drops the picks: the dialog comes back with its message and nothing is plotted.
            foreach (string plot in Plots()) File.Delete(Path.Combine(dir, plot));
            Host.Execute("AcadPrintIn");
            // This typed answer stands for Esc at the second pick prompt, after one frame was
            // already picked.
            CommandLine.Type("0,100", "*Cancel*");
            // Exactly one message box, and no plots, which shows the earlier pick was dropped as
            // well.
            Assert.Single(Run(() => Get<Button>("PrintButton").PerformClick()));
            Assert.Empty(Plots());
        }

        [Fact]
        public void PickedTitleBlocksArePlottedAndTheirBlockMeasuredOnce()
        {
            // No rectangles: the frames are TK inserts, measured from the block's 420 × 297
            // outline.
            Open(Drawing("plan.dxf", new double[0][], TitleBlock, Insert(0, "S1") + Insert(500, "S2")));

            CommandLine.Type("0,100", "500,100", "");
            Assert.Empty(Run(() => Get<Button>("PrintButton").PerformClick()));

            Assert.Equal(2, Plots().Length);
            Assert.Contains("Window: 499.958,", File.ReadAllText(Path.Combine(dir, Plots()[1])));
            // Two inserts of one block leave a single entry, so the block is measured once and not
            // once per pick.
            Assert.Single(AppState.BlockAttributes);
        }

        /// <summary>
        /// Raw X11 and XTest calls, so the Shift key reaches the toolkit the way a real key press
        /// does; Control.ModifierKeys then reports it.
        /// </summary>
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] private static extern int XFlush(IntPtr display);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, UIntPtr delay);

        /// <summary>The command line, where the user presses Shift (on the X display) while the chosen prompts show.</summary>
        private class ShiftAtPrompts : StringWriter
        {
            /// <summary>
            /// The ordinal numbers of the prompts at which Shift goes down and comes back up;
            /// prompts counts prompt writes so far.
            /// </summary>
            private readonly int press, release;
            private int prompts;
            public ShiftAtPrompts(int press, int release) { this.press = press; this.release = release; }

            /// <summary>Shift was pressed and not yet released.</summary>
            public bool Held { get; private set; }

            public override void Write(string value)
            {
                base.Write(value);
                // Only writes of the frame-pick prompt are counted; all other command-line output
                // passes through unchanged.
                if (!value.Contains("图框")) return;
                prompts++;
                // With (3, 4), Shift is down from the third pick prompt until the fourth.
                if (prompts == press || prompts == release) Shift(prompts == press);
            }

            /// <summary>Presses or releases Shift on the X display, then (on the host's UI thread) waits until the program sees it so.</summary>
            public void Shift(bool down)
            {
                // IntPtr.Zero opens the display named in the DISPLAY environment variable.
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                // The keysym passed here stands for Shift. The X server turns it into this
                // display's keycode, and the delay of zero sends the event at once.
                XTestFakeKeyEvent(display, XKeysymToKeycode(display, (IntPtr)0xffe1), down, UIntPtr.Zero);
                XFlush(display);
                Held = down;
                // Up to 40 waits of 25 ms, about the 1 second in the message below. DoEvents lets
                // the toolkit take in the key event on this thread before ModifierKeys is read
                // again.
                for (int i = 0; i < 40 && ((Control.ModifierKeys & Keys.Shift) != 0) != down; i++)
                {
                    Thread.Sleep(25);
                    Application.DoEvents();
                }
                Assert.True(((Control.ModifierKeys & Keys.Shift) != 0) == down, "Shift not " + (down ? "down" : "up") + " after 1 s");
            }
        }

        [Fact]
        public void AShiftPickTakesAPickedFrameBackOut()
        {
            Open(Drawing("plan.dxf", ThreeFrames));
            // X sends the keys to the window under the pointer, and the dialog hides while frames are picked: AutoCAD's
            // window (its stand-in) is shown over the whole screen, as the user's is under the pointer.
            Autodesk.AutoCAD.Windows.Window acad = Autodesk.AutoCAD.ApplicationServices.Application.MainWindow;
            // The window's state is saved so it can be put back in finally; the later tests expect
            // it as it was.
            var before = Host.Invoke(() => Tuple.Create(acad.Visible, acad.Location, acad.Size));
            Host.Invoke(() => { acad.Location = System.Drawing.Point.Empty; acad.Size = Screen.PrimaryScreen.Bounds.Size; acad.Visible = true; });
            TextWriter console = CommandLine.Out;
            // Shift goes down at the third pick prompt, the one answered with the repeated point,
            // and up at the fourth, the one answered with Enter.
            var shift = new ShiftAtPrompts(3, 4);
            // Command-line output now goes through the counter; the original writer is put back in
            // finally.
            CommandLine.Out = shift;
            try
            {
                // The first and third frame, the first again with Shift held, then Enter.
                CommandLine.Type("0,100", "1000,100", "0,100", "");
                Assert.Empty(Run(() => Get<Button>("PrintButton").PerformClick()));
            }
            finally
            {
                // Put back first, so the Shift release below does not count as a prompt.
                CommandLine.Out = console;
                // Not left pressed for the later tests when this one failed before the fourth prompt.
                if (shift.Held) Host.Invoke(() => shift.Shift(false));
                Host.Invoke(() => { acad.Visible = before.Item1; acad.Location = before.Item2; acad.Size = before.Item3; });
            }

            Assert.Single(Plots());
            // The first frame was taken back out by the Shift pick, so the only plot is the third
            // frame's.
            Assert.Contains("Window: 999.958,", File.ReadAllText(Path.Combine(dir, Plots()[0])));
        }

        [Fact]
        public void APickedWindowIsPlottedAsOneSheet()
        {
            Open(Drawing("plan.dxf", ThreeFrames));

            // Two corners of a window that contains all three frames, from (-10,-10) to
            // (1430,310); under these settings ClearListButton plots one such window.
            CommandLine.Type("-10,-10", "1430,310");
            Assert.Empty(Run(() => Get<Button>("ClearListButton").PerformClick()));

            Assert.Equal(new[] { "plan.pdf" }, Plots());
            string plot = File.ReadAllText(Path.Combine(dir, "plan.pdf"));
            // The window starts at the picked corner. It is not widened as a frame would be, and
            // it is not split per frame.
            Assert.Contains("Window: -10.", plot);
            // The one plot holds all three rectangles.
            Assert.Equal(3, plot.Split('\n').Count(l => l.Contains("LWPOLYLINE")));
        }

        [Fact]
        public void OutputNamePatternTakesTheMenuTokensBlockAttributesAndTextPositions()
        {
            Open(Drawing("plan.dxf", new double[0][], TitleBlock, Insert(0, "S1")));
            Host.Invoke(() =>
            {
                // The caret is tracked after N; the expected result shows that each token lands at
                // that spot, so each later token ends up before the earlier ones.
                Get<TextBox>("PrintOutNameBox").Text = "N";
                Call(Dialog, "TrackCaretPosition", null, EventArgs.Empty);
                // This menu item adds {SheetSet}, which ends up last because it was added first.
                Get<ToolStripMenuItem>("RemoveMenuItem").PerformClick();
            });
            // The text-position dialog: way 1, index 3.
            Run(() => Get<ToolStripMenuItem>("ExportMenuItem").PerformClick(), form =>
            {
                // Way 1 with index 3 gives the token {Text:1:3/}.
                Field<ComboBox>(form, "comboTkTextWay").SelectedIndex = 1;
                Field<ComboBox>(form, "combAcadTkIndex").SelectedIndex = 3;
                Field<Button>(form, "buttonOK").PerformClick();
            });
            // The block-attribute dialog: the block is picked in the drawing, its tags listed.
            var blockNames = new List<string>();
            var tags = new List<string>();
            Run(() => Get<ToolStripMenuItem>("DuplicateMenuItem").PerformClick(), form =>
            {
                blockNames.AddRange(Field<ComboBox>(form, "comboBoxBlockName").Items.Cast<string>());
                // The answer is typed before the pick button is clicked, because the click waits
                // on the command line for a point. (0,100) lies on the TK insert's outline.
                CommandLine.Type("0,100");
                Field<Button>(form, "btnBlockIO").PerformClick();
                // The handler that fills the attribute list runs directly, as the drop-down would
                // run it.
                Call(form, "comboBoxLinearKind_DropDown", null, EventArgs.Empty);
                ComboBox attributes = Field<ComboBox>(form, "comboBoxAttrName");
                tags.AddRange(attributes.Items.Cast<string>());
                attributes.Text = "NO";
                Field<Button>(form, "modifyBtn").PerformClick();
            });

            Assert.Equal(new[] { "TK" }, blockNames);
            Assert.Equal(new[] { "NO" }, tags);
            Assert.Equal("N{TK:NO/}{Text:1:3/}{SheetSet}", Host.Invoke(() => Get<TextBox>("PrintOutNameBox").Text));
            // The pattern is stored in the shared settings as well as in the text box.
            Assert.Equal("N{TK:NO/}{Text:1:3/}{SheetSet}", AppState.PrintSettings.PrintOutName);
        }

        [Fact]
        public void TextPositionTokenNamesThePlotsAfterEachFramesText()
        {
            // Way 1 reads the frame block's attribute that row 3 of the frame settings names.
            Open(Drawing("plan.dxf", new double[0][], TitleBlock, Insert(0, "S1") + Insert(500, "S2") + Insert(1000, "S3")));
            Host.Invoke(() =>
            {
                // Frames are found only as inserts of the block named TK.
                Get<CheckBox>("PolylineCheck").Checked = false;
                Get<CheckBox>("BlockCheck").Checked = true;
                Get<TextBox>("NameBox").Text = "TK";
                Get<TextBox>("PrintOutNameBox").Text = "T-{Text:1:3/}";
            });
            // Row 3 of the frame settings names the attribute that {Text:1:3/} reads. The row is
            // set after the dialog's controls, so no control change replaces it before the click.
            AppState.PrintSettings.TkSetName[3].Name = "NO";

            Assert.Empty(Run(() => Get<Button>("PreviewButton").PerformClick()));

            // Each plot name carries its own frame's attribute value, followed by the counter.
            Assert.Equal(new[] { "T-S1_001.pdf", "T-S2_002.pdf", "T-S3_003.pdf" }, Plots());
        }

        [Fact]
        public void BlockAttributeDialogStaysOpenWhenANameIsMissing()
        {
            Open(Drawing("plan.dxf", ThreeFrames));
            // Shown non-modally and created directly, so the test keeps hold of the form after the
            // click.
            var form = Host.Invoke(() => { var f = new AcadPrintInBlockAttr(); f.Show(); return f; });

            // With no block name given, the click shows exactly one message box and does not close
            // the form.
            Assert.Single(Run(() => Field<Button>(form, "modifyBtn").PerformClick()));

            Assert.True(Host.Invoke(() => form.Visible));
            Assert.Equal("", form.AcadBlockName);
            Host.Invoke(form.Close);
        }

        [Fact]
        public void FrameSettingsArePickedInTheDrawingSavedToAFileAndLoadedBack()
        {
            // The callback below is a small state machine. Step 0 is the settings dialog, 1 the
            // save dialog, 2 the settings dialog after saving, 3 the open dialog, 4 the settings
            // dialog after loading, and 5 is cancelling. The file-dialog branch moves 1 to 2 and 3
            // to 4.
            Open(Drawing("plan.dxf", ThreeFrames));
            string tkg = Path.Combine(dir, "frame.tkg");
            var points = new List<object>();
            var loaded = new List<object>();
            var fileDialogs = new List<string>();
            int step = 0;
            Run(() => Get<Button>("BrowseButton").PerformClick(), form =>
            {
                if (form is AcadPrintTkSet)
                {
                    DataGridView grid = Field<DataGridView>(form, "dgvPoints");
                    DataGridView blocks = Field<DataGridView>(form, "dgvBlocks");
                    if (step == 0)
                    {
                        // On the points page: the frame, then its six areas, two corners each.
                        Field<ComboBox>(form, "cmbTkSkew").SelectedIndex = 0;
                        // The frame corners (10,20) and (430,317) give 420 × 297, and the first
                        // area's corners give (50,60) to (150,120). Stored relative to the frame's
                        // corner (10,20), that becomes 40, 40 to 140, 100, as the assertion below
                        // expects. The other five areas reuse (10,20) and (20,30).
                        CommandLine.Type("10,20", "430,317", "150,120", "50,60", "10,20", "20,30", "10,20", "20,30", "10,20", "20,30", "10,20", "20,30", "10,20", "20,30");
                        Field<Button>(form, "btnSelf").PerformClick();
                        Field<ComboBox>(form, "cmbTkSkew").SelectedIndex = 1;
                        Assert.Equal(1, Field<TabControl>(form, "tabBody").SelectedIndex);
                        points.AddRange(new[] { Field<TextBox>(form, "txbLenght").Text, Field<TextBox>(form, "txbHigh").Text, grid[1, 0].Value, grid[2, 0].Value, grid[3, 0].Value, grid[4, 0].Value });
                        blocks[1, 0].Value = "B1";
                        blocks[2, 0].Value = "V1";
                        step = 1;
                        // Mono's file dialogs start in the folder remembered from the last run, which may be gone.
                        Field<SaveFileDialog>(form, "dlgSave").InitialDirectory = dir;
                        Field<OpenFileDialog>(form, "dlgLoad").InitialDirectory = dir;
                        // Clicked after this callback returns, so the save dialog opens modally on
                        // the UI thread while Run keeps polling and can answer it.
                        form.BeginInvoke((Action)(() => Field<Button>(form, "btnSave").PerformClick()));
                    }
                    else if (step == 2)
                    {
                        // Values are changed after saving, so the load step can show they came
                        // back from the file.
                        blocks[2, 0].Value = "";
                        grid[1, 0].Value = 0d;
                        step = 3;
                        form.BeginInvoke((Action)(() => Field<Button>(form, "btnLoad").PerformClick()));
                    }
                    else if (step == 4)
                    {
                        // The grid cell is back to 40 and both block values are restored, all read
                        // from the saved file.
                        loaded.AddRange(new[] { grid[1, 0].Value, blocks[1, 0].Value, blocks[2, 0].Value });
                        // A paper box erased with backspace keeps the stored size.
                        Field<TextBox>(form, "txbHigh").Text = "";
                        step = 5;
                        // Labels have no PerformClick, so the click goes through OnClick. Closing
                        // this way keeps the settings, as the checks after Open show.
                        Click(Field<Label>(form, "lblCancel"));
                    }
                }
                else if (step == 1 || step == 3)
                {
                    // The file dialog: the file's name, then its Save or Open button.
                    fileDialogs.Add(form.Text);
                    // The file-name box is found as the dialog's only drop-down combo, and the
                    // Save or Open button by its text, as the Mono file dialogs lay them out.
                    form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = tkg;
                    step++;
                    Button button = form.Controls.OfType<Button>().First(c => c.Text == "Save" || c.Text == "Open");
                    // Deferred so this callback returns before the file dialog closes and the
                    // settings dialog reappears.
                    form.BeginInvoke((Action)button.PerformClick);
                }
            });

            Assert.Equal(new[] { "图幅属性编辑保存", "图幅属性编辑加载" }, fileDialogs);
            // Length and height as text from the frame corners, then the area's corners relative
            // to the frame, as worked out from the typed points.
            Assert.Equal(new object[] { "420", "297", 40d, 40d, 140d, 100d }, points);
            Assert.Equal(new object[] { 40d, "B1", "V1" }, loaded);
            // Closing the dialog keeps the settings, and the next start reads them back.
            Open(null, false);
            Assert.Equal(1, AppState.PrintSettings.TkSetWay);
            Assert.Equal(140d, AppState.PrintSettings.TkSetPoint[0].MaxPoint.X);
            Assert.Equal("V1", AppState.PrintSettings.TkSelfBlock[0].Value);
            // The height box was emptied at step 4, yet 297 is kept, because an empty box does not
            // replace the stored size.
            Assert.Equal(297, AppState.PrintSettings.TkSetPaperWidth);
        }

        /// <summary>Drawings the batch list takes: their names end in the drawing extension, a hidden string.</summary>
        private string ListedDrawing(string name, params double[][] rects) => Drawing(name + Hidden(3288), rects);

        /// <summary>Writes the list file and has the dialog load it into its emptied batch list, then shows the list (after
        /// loading: shown empty, the plot buttons are disabled).</summary>
        private void LoadList(IEnumerable<string> lines)
        {
            // One path per line. The batch list is loaded from this file, and blank or missing
            // entries are left out, as the first check in the list test shows.
            string listFile = Path.Combine(dir, "list.txt");
            File.WriteAllLines(listFile, lines);
            Host.Invoke(() =>
            {
                // The dialog is shared, so rows kept from an earlier test are cleared before
                // loading.
                Get<ListView>("LayoutListView").Items.Clear();
                Call(Dialog, "LoadFileList", listFile);
                // The toggle expands the dialog so the list shows; as the summary above says, the
                // plot buttons stay disabled until then.
                Click(Get<Label>("ToggleLabel"));
            });
        }

        /// <summary>
        /// Sub-item 1 holds each row's full path; only the file name is compared.
        /// </summary>
        private static string[] Rows() => Host.Invoke(() => Get<ListView>("LayoutListView").Items.Cast<ListViewItem>().Select(i => Path.GetFileName(i.SubItems[1].Text)).ToArray());

        private static void Select(params int[] rows) => Host.Invoke(() =>
        {
            ListView list = Get<ListView>("LayoutListView");
            // Selects exactly the given rows and clears every other selection.
            foreach (ListViewItem item in list.Items) item.Selected = rows.Contains(item.Index);
        });

        private static void Press(string button) => Host.Invoke(() => Get<Button>(button).PerformClick());

        [Fact]
        public void BatchListIsEditedAndKeptWithTheDialog()
        {
            // The names are out of alphabetical order, so the reverse and sort steps below each
            // give a different order.
            string[] paths = new[] { "c10", "a2", "b1" }.Select(n => ListedDrawing(n, ThreeFrames[0])).ToArray();
            string[] names = paths.Select(Path.GetFileName).ToArray();
            Open(null);
            // The blank line and the missing file are dropped, so only the three drawings are
            // listed.
            LoadList(paths.Concat(new[] { "", Path.Combine(dir, "gone" + Hidden(3288)) }));
            Assert.Equal(names, Rows());

            Select(2);
            // The selected third row moves up one place.
            Press("OkButton");
            Assert.Equal(new[] { names[0], names[2], names[1] }, Rows());
            // The selected row moves to the top.
            Press("HelpButton");
            Assert.Equal(new[] { names[2], names[0], names[1] }, Rows());
            // The selected row moves to the bottom, which gives back the order loaded.
            Press("CancelButton");
            Assert.Equal(new[] { names[0], names[1], names[2] }, Rows());
            Select(0);
            // With the first row selected, it moves down one place.
            Press("RightButton");
            Assert.Equal(new[] { names[1], names[0], names[2] }, Rows());
            // The whole list is reversed: [a2, c10, b1] becomes [b1, c10, a2].
            Press("SelectButton");
            Assert.Equal(new[] { names[2], names[0], names[1] }, Rows());
            // The list is sorted by file name: a2, b1, c10.
            Press("LeftButton");
            Assert.Equal(new[] { names[1], names[2], names[0] }, Rows());
            Host.Invoke(() =>
            {
                // A row added by hand, whose path is in another folder; after UpButton it comes
                // first.
                Get<ListView>("LayoutListView").Items.Add(Hidden(3264)).SubItems.AddRange(new[] { "/other/sub/z1" + Hidden(3288), "z1" + Hidden(3288) });
                Get<Button>("UpButton").PerformClick();
            });
            Assert.Equal("z1" + Hidden(3288), Rows()[0]);
            Select(0);
            // Removing the selected added row gives back the sorted three.
            Press("RemoveButton");
            Assert.Equal(new[] { names[1], names[2], names[0] }, Rows());
            Host.Invoke(() =>
            {
                ListView list = Get<ListView>("LayoutListView");
                // The hover handler shows a row's full path as the list's tooltip.
                Call(Dialog, "ShowItemTooltip", null, new ListViewItemMouseHoverEventArgs(list.Items[0]));
                Assert.Equal(Path.Combine(dir, names[1]), Get<ToolTip>("PathToolTip").GetToolTip(list));
                // Hides the path column (width 0) and shows column 2 in its place.
                Get<Button>("ScanButton").PerformClick();
                Assert.Equal(0, list.Columns[1].Width);
                Assert.True(list.Columns[2].Width > 0);
            });

            // Hidden by its X label, the dialog keeps the list for the next one.
            Host.Invoke(() => Click(Get<Label>("ColorPreviewLabel")));
            // Hidden, not closed: the dialog object and its list live on in Main for the next
            // AcadPrintIn.
            Assert.False(Dialog.Visible);
            Open(null, false);
            Assert.Equal(new[] { names[1], names[2], names[0] }, Rows());
            // Empties the whole list.
            Press("DeselectButton");
            Assert.Empty(Rows());
        }

        [Fact]
        public void BatchPlotPlotsEveryListedDrawingAndGivesTheTotal()
        {
            // The first drawing holds two frames and the second holds one, so the total is 3.
            string first = ListedDrawing("d1", ThreeFrames[0], ThreeFrames[1]);
            string second = ListedDrawing("d2", ThreeFrames[2]);
            Open(null);
            LoadList(new[] { first, second });

            // untilMessage, because the total arrives as a message box that the test waits for
            // even if the click returns first.
            List<string> messages = Run(() => Get<Button>("PreviewButton").PerformClick(), untilMessage: true);

            Assert.Equal(new[] { Hidden(4216) + "3" + Hidden(2332) }, messages);
            Assert.Equal(3, Plots().Length);
            // Each row's text shows that drawing's own count, 2 and 1, between the same two
            // strings.
            Assert.Equal(new[] { Hidden(4176) + "2" + Hidden(2332), Hidden(4176) + "1" + Hidden(2332) },
                Host.Invoke(() => Get<ListView>("LayoutListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
            // Every listed drawing that the batch opened is closed again.
            Assert.Empty(Host.Invoke(() => Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Cast<object>().ToArray()));
        }

        [Fact]
        public void CrossFileSortPlotsTheFramesOfAllListedDrawingsTogether()
        {
            // Title-block frames numbered by their attribute NO, which the frame settings name as the first sort key.
            string first = Drawing("d1" + Hidden(3288), new double[0][], TitleBlock, Insert(0, "S3") + Insert(500, "S1"));
            // The numbers run S3, S1 in the first drawing and S2 in the second, so only a sort
            // across both files gives S1, S2, S3.
            string second = Drawing("d2" + Hidden(3288), new double[0][], TitleBlock, Insert(1000, "S2"));
            Open(null);
            LoadList(new[] { first, second });
            Host.Invoke(() =>
            {
                Get<ComboBox>("SortCombo").SelectedIndex = 8;
                // Only enabled under sort way 8; this option gathers the frames of all listed
                // drawings before plotting.
                Get<CheckBox>("ExtraCheck").Checked = true;
                Get<CheckBox>("PolylineCheck").Checked = false;
                Get<CheckBox>("BlockCheck").Checked = true;
                Get<TextBox>("NameBox").Text = "TK";
                Call(Dialog, "SaveTextLines", null, EventArgs.Empty);
                Get<TextBox>("PrintOutNameBox").Text = "{SheetCode1}";
            });
            AppState.PrintSettings.TkSetWay = 1;
            // Row 0 names attribute NO as the first sort key; the rows are set after the controls,
            // as in the text-position test.
            AppState.PrintSettings.TkSetName[0].Name = "NO";

            int written = Autodesk.AutoCAD.PlottingServices.PlotEngine.WrittenFiles.Count;
            List<string> messages = Run(() => Get<Button>("PlotButton").PerformClick(), untilMessage: true);

            Assert.Equal(new[] { Hidden(4216) + "3" + Hidden(2332) }, messages);
            // One sorted run across both drawings: the counter goes 001 to 003 in S1, S2, S3
            // order, not per drawing.
            Assert.Equal(new[] { "S1_001.pdf", "S2_002.pdf", "S3_003.pdf" }, Autodesk.AutoCAD.PlottingServices.PlotEngine.WrittenFiles.Skip(written).Select(Path.GetFileName));
        }

        [Fact]
        public void WindowExpandsCollapsesAndHidesByTheXLabelAndEsc()
        {
            Open(null);
            Host.Invoke(() =>
            {
                // The starting width is taken after Open, which leaves the dialog collapsed.
                int collapsed = Dialog.Width;
                Click(Get<Label>("ToggleLabel"));
                Assert.True(Dialog.Width > collapsed);
                // The expanded dialog hides the plot buttons, and collapsing shows them again.
                Assert.False(Get<Button>("PrintButton").Visible);
                Click(Get<Label>("ToggleLabel"));
                Assert.Equal(collapsed, Dialog.Width);
                Assert.True(Get<Button>("PrintButton").Visible);
                // The X label hides the dialog, like closing it.
                Click(Get<Label>("ColorPreviewLabel"));
                Assert.False(Dialog.Visible);
            });
            Host.Execute("AcadPrintIn");
            // Escape goes through the form's dialog-key handling, as a key press would, and also
            // hides the dialog.
            Host.Invoke(() => typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Dialog, new object[] { Keys.Escape }));
            Assert.False(Host.Invoke(() => Dialog.Visible));
        }

        [Fact]
        public void MessageBoxShowsTheReasonAndAnswersOkOrCancel()
        {
            Host.Invoke(() =>
            {
                // A box with OK, Cancel and a reason text. Clicking the reason button puts the
                // reason text in place of the message.
                var box = new MsgBox(IntPtr.Zero, "caption", "message", true, "OK", true, "Cancel", "reason", false);
                box.Show();
                Field<Button>(box, "reasonButton").PerformClick();
                Assert.Equal("reason", Field<Label>(box, "messageLabel").Text);
                Field<Button>(box, "cancelButton").PerformClick();
                Assert.Equal(DialogResult.Cancel, box.DialogResult);
                // With an empty reason, no reason button is shown.
                box = new MsgBox(IntPtr.Zero, "caption", "message", true, "OK", true, "Cancel", "", false);
                box.Show();
                Assert.False(Field<Button>(box, "reasonButton").Visible);
                Field<Button>(box, "okButton").PerformClick();
                Assert.Equal(DialogResult.OK, box.DialogResult);
            });
        }
    }
}
