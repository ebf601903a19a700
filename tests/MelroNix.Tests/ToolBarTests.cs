using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AcadHost;
using AcadStub;
using AcadStub.Native;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using BelrevelAcadSettings;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix.Tests
{
    /// <summary>The drawing-tab toolbar as Main makes it at NETLOAD, driven through its own items in the host.</summary>
    public class ToolBarTests : IClassFixture<ToolBarTests.Folder>
    {
        /// <summary>
        /// Static so the fixture and the static helpers share it; it is created once, when the
        /// class is first used.
        /// </summary>
        private static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "toolbar-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>Deletes Dir after the class's last test.</summary>
        public sealed class Folder : IDisposable
        {
            public void Dispose() => Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Null until the first NETLOAD, which Start checks before loading.
        /// </summary>
        private static AcadToolBar Bar => (AcadToolBar)typeof(Main).GetField("toolBar", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        /// <summary>
        /// Reads from whatever Bar is current, so after the OLE test reloads the plug-in it sees
        /// the new bar's items.
        /// </summary>
        private static T Field<T>(string name) => (T)typeof(AcadToolBar).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bar);
        private static ToolStripItemCollection Tabs => Field<ToolStrip>("documentToolStrip").Items;
        private static Document Active => Application.DocumentManager.MdiActiveDocument;
        /// <summary>For each tab, whether it has the highlight colour.</summary>
        private static bool[] Lit => Tabs.Cast<ToolStripItem>().Select(i => i.BackColor == Color.FromArgb(194, 224, 255)).ToArray();

        /// <summary>Clicks an item of the bar, then runs what it sent to the command line.</summary>
        private static void Click(string item, params string[] answers)
        {
            // Queued before the click, so the prompts the item's command raises take these answers
            // in order.
            CommandLine.Type(answers);
            Host.Invoke(() => Field<ToolStripItem>(item).PerformClick());
            Host.Execute("");
        }

        /// <summary>Opens the tab menu over a tab (or beside the tabs for -1) and clicks one of its items.</summary>
        private static void MenuClick(int tab, string item, params string[] answers)
        {
            Host.Invoke(() =>
            {
                ToolStrip strip = Field<ToolStrip>("documentToolStrip");
                // For -1 a 1 by 1 area 3 pixels in from the strip's right edge, past the last tab.
                Rectangle r = tab < 0 ? new Rectangle(strip.Width - 3, 0, 1, 1) : strip.Items[tab].Bounds;
                // Shown 2 pixels inside the area, so the point lies over the chosen tab or over
                // the empty strip.
                Field<ContextMenuStrip>("documentContextMenu").Show(strip, r.X + 2, r.Y + 2);
            });
            Click(item, answers);
            // Closed after each use so the next MenuClick opens it over a new point.
            Host.Invoke(() => Field<ContextMenuStrip>("documentContextMenu").Close());
        }

        /// <summary>Starts the host with the plug-in and opens the drawings, each a DXF with the given entities.</summary>
        private static void Start(params string[] drawings)
        {
            Host.Reset();
            if (Bar == null) Host.NetLoad(typeof(Main).Assembly.Location);
            // Another test may have hidden the bar with hideButton, and clicks on a hidden bar
            // would not reach the tools.
            if (!Bar.Visible) Host.Execute("ShowAcadToolBar");
            foreach (string d in drawings) Host.Execute("OPEN \"" + d + "\"");
        }

        private static string Drawing(string name, params string[] entities)
        {
            string path = Path.Combine(Dir, name + ".dxf");
            // The LAYER table defines layers 0 and L1, so the layer tools have a second layer to
            // pick entities from.
            File.WriteAllText(path, "0\nSECTION\n2\nTABLES\n0\nTABLE\n2\nLAYER\n0\nLAYER\n2\n0\n70\n0\n62\n7\n0\nLAYER\n2\nL1\n70\n0\n62\n1\n0\nENDTAB\n0\nENDSEC\n"
                + "0\nSECTION\n2\nENTITIES\n" + string.Concat(entities) + "0\nENDSEC\n0\nEOF\n");
            return path;
        }

        /// <summary>
        /// Invariant formatting writes "." decimals whatever the test culture is, as DXF needs.
        /// </summary>
        private static string Line(string layer, double x1, double y1, double x2, double y2) =>
            FormattableString.Invariant($"0\nLINE\n8\n{layer}\n10\n{x1}\n20\n{y1}\n30\n0\n11\n{x2}\n21\n{y2}\n31\n0\n");

        private static string Point(double x, double y) => FormattableString.Invariant($"0\nPOINT\n8\n0\n10\n{x}\n20\n{y}\n30\n0\n");

        private static List<Entity> Entities(Document doc)
        {
            using (Transaction t = doc.Database.TransactionManager.StartTransaction())
            {
                var model = (BlockTableRecord)t.GetObject(((BlockTable)t.GetObject(doc.Database.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                // Erased entities are dropped, so a deleted point or line no longer counts.
                return model.Cast<ObjectId>().Select(id => (Entity)t.GetObject(id, OpenMode.ForRead)).Where(e => !e.IsErased).ToList();
            }
        }

        /// <summary>The linetype scale a saved drawing file holds.</summary>
        private static string LtScale(string file) => File.ReadAllLines(file).SkipWhile(l => l != "$LTSCALE").Skip(2).First().Trim();

        /// <summary>
        /// Compared as full paths because a document's Name holds the full path of its file.
        /// </summary>
        private static Document Doc(string path) => Application.DocumentManager.Cast<Document>().First(d => d.Name == Path.GetFullPath(path));

        [Fact]
        public void TabsFollowTheDrawings()
        {
            string a = Drawing("ta"), b = Drawing("tb"), c = Drawing("tc");
            Start(a, b, c);
            Assert.Equal(new[] { "ta", "tb", "tc" }, Tabs.Cast<ToolStripItem>().Select(i => i.Text));
            // The last drawing opened becomes the active one.
            Assert.Equal(new[] { false, false, true }, Lit);

            Host.Invoke(() => Tabs[0].PerformClick());
            Assert.Equal(Doc(a), Active);
            Assert.Equal(new[] { true, false, false }, Lit);

            Host.Execute("SAVEAS \"" + Path.Combine(Dir, "ta-renamed.dxf") + "\"");
            Assert.Equal("ta-renamed", Tabs[0].Text);
            string moved = Path.Combine(Directory.CreateDirectory(Path.Combine(Dir, "moved")).FullName, "ta-renamed.dxf");
            Host.Execute("SAVEAS \"" + moved + "\"");
            // The tooltip shows the full path, so a save into another folder is visible even when
            // the name is unchanged.
            Assert.Equal(moved, Tabs[0].ToolTipText);
            Host.Invoke(() => Doc(b).CloseAndDiscard());
            Assert.Equal(new[] { "ta-renamed", "tc" }, Tabs.Cast<ToolStripItem>().Select(i => i.Text));

            Host.Reset();
            Assert.Empty(Tabs);
            // With no drawing open the tools drop-down is disabled; QNEW enables it again.
            Assert.False(Field<ToolStripItem>("toolsDropDown").Enabled);
            Host.Execute("QNEW");
            Assert.Single(Tabs.Cast<ToolStripItem>());
            Assert.True(Field<ToolStripItem>("toolsDropDown").Enabled);
        }

        [Fact]
        public void ButtonsOpenNewAndDroppedDrawingsCollapseAndHide()
        {
            string a = Drawing("ba"), b = Drawing("bb"), c = Drawing("bc");
            Start(a);
            Click("newDrawingButton");
            Assert.Equal(2, Tabs.Count);
            // An empty file name shows the new drawing is unsaved.
            Assert.Equal("", Active.Database.Filename);

            // While a drawing is open this button prompts for a file and opens it; with none open
            // it hides the bar, as tested at the end.
            Click("hideButton", b);
            Assert.Equal(Path.GetFullPath(b), Active.Name);

            string text = Path.Combine(Dir, "notes.txt");
            File.WriteAllText(text, "");
            // The drop carries a DXF and a text file; only the DXF is opened, giving four
            // documents: a, the new one, b and c.
            Host.Invoke(() => typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Bar,
                new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { c, text }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) }));
            Assert.Equal(Path.GetFullPath(c), Active.Name);
            Assert.Equal(4, Application.DocumentManager.Count);

            int full = Bar.Height;
            Click("collapseButton");
            Assert.True(Bar.Height < full);
            // Each ReadBool default is the opposite of the value expected, so a missing Dock key
            // would fail the check.
            Assert.False(AppState.ConfigFile.ReadBool("Acad", "Dock", true));
            Click("collapseButton");
            Assert.Equal(full, Bar.Height);
            Assert.True(AppState.ConfigFile.ReadBool("Acad", "Dock", false));

            Host.Invoke(() =>
            {
                Application.MainWindow.Visible = true;
                Bar.Focus();
                // Activating the bar while the main window is visible hands focus back to that
                // window.
                typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Bar, new object[] { EventArgs.Empty });
                Assert.True(Control.FromHandle(Application.MainWindow.Handle).Focused);
            });

            Host.Reset();
            Click("hideButton");
            Assert.False(Bar.Visible);
            Host.Execute("ShowAcadToolBar");
            Assert.True(Bar.Visible);
        }

        [Fact]
        public void TabMenuSavesAndClosesTheDrawings()
        {
            string a = Drawing("ma", Line("0", 0, 0, 10, 0)), b = Drawing("mb"), c = Drawing("mc");
            string opened = UseOpener("opened.log");
            Start(a, b);
            // The change goes to mb, the active drawing, so the tab 1 save must write it to mb's
            // file.
            Host.Invoke(() => Application.SetSystemVariable("LTSCALE", 3.0));
            MenuClick(1, "saveDocumentMenuItem");
            Assert.Contains("$LTSCALE", File.ReadAllText(b));
            MenuClick(0, "openFolderMenuItem");
            Assert.Equal("Explorer.exe " + Dir, Recorded(opened, 1).Single());

            string renamed = Path.Combine(Dir, "ma-as.dxf");
            MenuClick(0, "saveDocumentAsMenuItem", renamed);
            Assert.True(File.Exists(renamed));
            Assert.Equal("ma-as", Tabs[0].Text);
            // A drawing opened from tab 1's menu gets its tab after the others.
            MenuClick(1, "openInDocumentMenuItem", c);
            Assert.Equal(new[] { "ma-as", "mb", "mc" }, Tabs.Cast<ToolStripItem>().Select(i => i.Text));

            MenuClick(-1, "newFileMenuItem");
            string unnamed = Path.Combine(Dir, "new.dxf");
            // Tab 3 is the unnamed drawing just made, so saving it asks for a name and closing it
            // leaves three tabs.
            MenuClick(3, "saveAndCloseDocumentMenuItem", unnamed);
            Assert.True(File.Exists(unnamed));
            Assert.Equal(3, Tabs.Count);
            MenuClick(2, "discardDocumentMenuItem");
            Assert.Equal(new[] { "ma-as", "mb" }, Tabs.Cast<ToolStripItem>().Select(i => i.Text));

            Host.Invoke(() => Application.SetSystemVariable("LTSCALE", 5.0));
            // The answer "" accepts the prompt, saving the active drawing mb with LTSCALE 5.
            MenuClick(-1, "saveMenuItem", "");
            Assert.Equal("5", LtScale(b));
            foreach (string f in new[] { renamed, b })
                Host.Invoke(() => { Application.DocumentManager.MdiActiveDocument = Doc(f); Application.SetSystemVariable("LTSCALE", 6.0); });
            MenuClick(-1, "saveAllMenuItem");
            Assert.Equal(new[] { "6", "6" }, new[] { LtScale(renamed), LtScale(b) });
            MenuClick(-1, "closeAllMenuItem");
            Assert.Empty(Application.DocumentManager);

            Start(renamed, b);
            Host.Invoke(() => Application.SetSystemVariable("LTSCALE", 7.0));
            MenuClick(-1, "saveAndCloseAllMenuItem");
            Assert.Empty(Application.DocumentManager);
            Assert.Equal("7", LtScale(b));

            Start(renamed, b);
            MenuClick(-1, "discardAllMenuItem");
            Assert.Empty(Tabs);
            Start(renamed);
            Host.Invoke(() => Application.SetSystemVariable("LTSCALE", 8.0));
            // Erasing the line at 5,0 leaves the drawing modified, so exiting must answer a save
            // prompt.
            CommandLine.Type("5,0", "");
            Host.Execute("ERASE");
            // Answering Yes saves before quitting, so the file holds LTSCALE 8.
            MenuClick(-1, "exitMenuItem", "Yes");
            Assert.True(Host.QuitRequested);
            Assert.Equal("8", LtScale(renamed));
            // Reset after the quit request so later tests start a live host.
            Host.Reset();
        }

        [Fact]
        public void ToolsMenuRunsTheToolCommands()
        {
            string a = Drawing("ca", Line("L1", 0, 0, 10, 0), Line("0", 0, 20, 10, 20));
            Start(a);
            // Picking the line at 5,0, which lies on L1, makes L1 the current layer.
            Click("currentLayerMenuItem", "5,0");
            Assert.Equal("L1", Application.GetSystemVariable("CLAYER"));
            // The line at 5,20 lies on layer 0 and is moved to the current layer, leaving every
            // entity on L1.
            Click("entityLayerMenuItem", "5,20");
            Assert.All(Entities(Active), e => Assert.Equal("L1", e.Layer));
            Click("toggleSnapMenuItem");
            Assert.Equal((short)1, Application.GetSystemVariable("SNAPMODE"));
            Click("gridStyleMenuItem");
            // Only the low bit of GRIDSTYLE is checked; the others may vary.
            Assert.Equal(1, Convert.ToInt32(Application.GetSystemVariable("GRIDSTYLE")) & 1);
            Assert.Equal((short)1, Application.GetSystemVariable("GRIDMODE"));
            Host.Invoke(() => Application.SetSystemVariable("LTSCALE", 2.5));
            Click("saveConfigMenuItem");

            Host.Invoke(() => Application.SetSystemVariable("SNAPMODE", (short)0));
            // The new drawing takes the saved configuration: SNAPMODE comes back as 1 though it
            // was turned off after saving.
            Click("initNewMenuItem");
            Assert.Equal(2, Tabs.Count);
            Assert.Equal("", Active.Database.Filename);
            Assert.Equal("L1", Application.GetSystemVariable("CLAYER"));
            Assert.Equal((short)1, Application.GetSystemVariable("SNAPMODE"));
            Assert.Equal(2.5, Application.GetSystemVariable("LTSCALE"));
        }

        [Fact]
        public void DrawingToolsMoveDeleteAndClip()
        {
            string a = Drawing("da", Line("0", 0, 0, 10, 0), Point(1, 1), Point(2, 2)), b = Drawing("db", Line("0", 0, 0, 10, 0));
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.dxf");
            Start(a, b);
            // The active drawing is db. Pick at 5,0, an empty answer to end the selection, base
            // 0,0, displacement @0,5.
            Click("moveMenuItem", "5,0", "", "0,0", "@0,5");
            Assert.Equal(new Point3d(0, 5, 0), ((Line)Entities(Doc(b)).Single()).StartPoint);
            Assert.Equal((short)1, Application.GetSystemVariable("DBMOD"));
            // The move repeats once per open drawing. The first four answers move da's line to y
            // 10; in db the pick 5,5 finds the line already at y 5 and lifts it to 15.
            Click("moveAllMenuItem", "5,0", "", "0,0", "@0,10", "5,5", "", "0,0", "@0,10");
            Assert.Equal(new Point3d(0, 10, 0), ((Line)Entities(Doc(a)).OfType<Line>().Single()).StartPoint);
            Assert.Equal(new Point3d(0, 15, 0), ((Line)Entities(Doc(b)).Single()).StartPoint);

            Host.Invoke(() => Application.DocumentManager.MdiActiveDocument = Doc(a));
            Click("deletePointsMenuItem");
            // Both POINT entities are removed and only the line is left.
            Assert.IsType<Line>(Entities(Doc(a)).Single());

            Click("drawLineMenuItem", "3,4");
            Assert.Equal(new Point3d(3, 4, 0), ((Line)Entities(Doc(a)).Last()).StartPoint);

            Host.Execute("OPEN \"" + sample + "\"");
            BlockReference title = Entities(Active).OfType<BlockReference>().First();
            Point3d at = title.Position;
            // Picks the title block at its insertion point, takes the defaults of three prompts,
            // then clips to the window from 0,0 to 1000,1000.
            Click("clipMenuItem", FormattableString.Invariant($"{at.X},{at.Y}"), "", "", "", "0,0", "1000,1000");
            Assert.NotNull(typeof(BlockReference).GetField("Clip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(title));
        }

        [Fact]
        public void LinksAndHelpUseTheOpenerAndTheOleSetting()
        {
            string opened = UseOpener("help.log");
            Start(Drawing("ha"));
            Click("techSupportMenuItem");
            Recorded(opened, 1);
            Click("trainingMenuItem");
            // Recorded returns every logged line, so the tech-support launch is first and training
            // adds the second, with an empty argument after Wps.exe.
            Assert.Equal(new[] { "IEXPLORE.EXE -nofullscreen http://www.zwsoft.cn/zh/support/techsupport/techsupport_1.aspx", "Wps.exe " }, Recorded(opened, 2));

            bool was = AppState.UsingOleDialog;
            // Toggling twice ends on the starting value, so the shared setting is left as it was
            // found.
            foreach (bool on in new[] { !was, was })
            {
                Click("oleDialogMenuItem");
                Assert.Equal(on, NativeBridge.UsingOleDialog);
                Assert.Equal(on, AppState.CommandConfigFile.ReadBool("Cmd", "Using_OLE_dialog", !on));
                // A restart: the setting and the flag start off, and NETLOAD makes a new bar.
                AppState.UsingOleDialog = NativeBridge.UsingOleDialog = false;
                Host.Invoke(() => Bar.Dispose());
                Host.NetLoad(typeof(Main).Assembly.Location);
                Assert.Equal(on, NativeBridge.UsingOleDialog);
                Assert.Equal(on, AppState.UsingOleDialog);
                Assert.Equal(on, Field<ToolStripMenuItem>("oleDialogMenuItem").Checked);
            }
        }

        /// <summary>The lines the opener stand-in wrote (it runs in its own process), once there are as many as expected.</summary>
        private static string[] Recorded(string log, int count)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!File.Exists(log) || File.ReadAllLines(log).Length < count)
            {
                Assert.True(DateTime.Now < end, "fewer than " + count + " lines in " + log);
                System.Threading.Thread.Sleep(50);
            }
            return File.ReadAllLines(log);
        }

        /// <summary>Puts the opener stand-in first on PATH (once) and has it record into the given log of Dir; returns the log's path.</summary>
        private static string UseOpener(string log)
        {
            string opened = Path.Combine(Dir, log);
            Environment.SetEnvironmentVariable("MELRONIX_OPENED", opened);
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepends only once, so repeated calls don't grow PATH.
            if (!path.StartsWith(Opener + Path.PathSeparator, StringComparison.Ordinal)) Environment.SetEnvironmentVariable("PATH", Opener + Path.PathSeparator + path);
            return opened;
        }

        /// <summary>The opener stand-in (stubs/opener) of this source tree.</summary>
        private static string Opener
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs", "opener"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                return Path.Combine(dir, "stubs", "opener");
            }
        }
    }
}
