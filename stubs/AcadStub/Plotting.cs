// Stand-in for AutoCAD's plotting (Autodesk.AutoCAD.PlottingServices and the plot settings of DatabaseServices):
// devices, media and plot style tables come from plotters.ini beside this assembly; PlotEngine writes each plotted page
// as a plain-text plot file instead of rendering it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum PlotType { Display = 0, Extents = 1, Limits = 2, View = 3, Window = 4, Layout = 5 }
    /// <summary>
    /// Only ScaleToFit and 1:1 exist in this stub; AutoCAD's StdScaleType also names the other
    /// standard scales.
    /// </summary>
    public enum StdScaleType { ScaleToFit = 0, StdScale1To1 = 16 }
    public enum PlotRotation { Degrees000 = 0, Degrees090 = 1, Degrees180 = 2, Degrees270 = 3 }
    public enum PlotPaperUnit { Inches = 0, Millimeters = 1, Pixels = 2 }

    public struct CustomScale
    {
        public CustomScale(double numerator, double denominator) { Numerator = numerator; Denominator = denominator; }
        public double Numerator { get; }
        public double Denominator { get; }
    }

    public class PlotSettings : DBObject
    {
        public PlotSettings(bool modelType) { ModelType = modelType; }
        public bool ModelType { get; private set; }
        public string PlotSettingsName { get; set; } = "";
        public string PlotConfigurationName { get; internal set; } = "None";
        public string CanonicalMediaName { get; internal set; } = "";
        public string CurrentStyleSheet { get; internal set; } = "";
        public bool PlotPlotStyles { get; set; } = true;
        public PlotPaperUnit PlotPaperUnits { get; internal set; } = PlotPaperUnit.Millimeters;
        public Extents2d PlotWindowArea { get; internal set; }
        public PlotType PlotType { get; internal set; } = PlotType.Layout;
        public bool PlotCentered { get; internal set; }
        public bool UseStandardScale { get; internal set; } = true;
        public StdScaleType StdScaleType { get; internal set; } = StdScaleType.StdScale1To1;
        public CustomScale CustomPrintScale { get; internal set; } = new CustomScale(1, 1);
        public PlotRotation PlotRotation { get; internal set; }

        public Point2d PlotPaperSize
        {
            get
            {
                PlottingServices.MediaInfo m = PlottingServices.PlotterSettings.Device(PlotConfigurationName)?.Media(CanonicalMediaName);
                return m == null ? new Point2d(0, 0) : new Point2d(m.Width, m.Height);
            }
        }

        public void CopyFrom(DBObject other)
        {
            var o = (PlotSettings)other;
            ModelType = o.ModelType; PlotSettingsName = o.PlotSettingsName; PlotConfigurationName = o.PlotConfigurationName;
            CanonicalMediaName = o.CanonicalMediaName; CurrentStyleSheet = o.CurrentStyleSheet; PlotPlotStyles = o.PlotPlotStyles;
            PlotPaperUnits = o.PlotPaperUnits; PlotWindowArea = o.PlotWindowArea; PlotType = o.PlotType; PlotCentered = o.PlotCentered;
            UseStandardScale = o.UseStandardScale; StdScaleType = o.StdScaleType; CustomPrintScale = o.CustomPrintScale; PlotRotation = o.PlotRotation;
        }
    }

    public class Layout : PlotSettings
    {
        public Layout() : base(false) { }
        internal Layout(bool model) : base(model) { }
        public string LayoutName { get; set; } = "";
        public int TabOrder { get; set; }
        public ObjectId BlockTableRecordId { get; internal set; }
    }

    public class PlotSettingsValidator : DisposableWrapper
    {
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();

        private static PlottingServices.DeviceInfo DeviceOf(PlotSettings ps) =>
            PlottingServices.PlotterSettings.Device(ps.PlotConfigurationName) ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No device " + ps.PlotConfigurationName);

        public void SetPlotConfigurationName(PlotSettings plotSet, string plotDeviceName, string mediaName)
        {
            PlottingServices.DeviceInfo d = PlottingServices.PlotterSettings.Device(plotDeviceName) ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No device " + plotDeviceName);
            plotSet.PlotConfigurationName = d.Name;
            if (mediaName != null) SetCanonicalMediaName(plotSet, mediaName);
            else if (d.Media(plotSet.CanonicalMediaName) == null) plotSet.CanonicalMediaName = d.MediaList.Select(m => m.Canonical).FirstOrDefault() ?? "";
        }

        public void SetCanonicalMediaName(PlotSettings plotSet, string mediaName)
        {
            if (DeviceOf(plotSet).Media(mediaName) == null) throw new Runtime.Exception(ErrorStatus.InvalidInput, "No media " + mediaName);
            plotSet.CanonicalMediaName = mediaName;
        }

        public void RefreshLists(PlotSettings plotSet) { PlottingServices.PlotterSettings.Reload(); }

        public StringCollection GetCanonicalMediaNameList(PlotSettings plotSet)
        {
            var list = new StringCollection();
            list.AddRange(DeviceOf(plotSet).MediaList.Select(m => m.Canonical).ToArray());
            return list;
        }

        public string GetLocaleMediaName(PlotSettings plotSet, string canonicalName) =>
            DeviceOf(plotSet).Media(canonicalName)?.Local ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No media " + canonicalName);

        public string GetLocaleMediaName(PlotSettings plotSet, int index) => DeviceOf(plotSet).MediaList[index].Local;

        public StringCollection GetPlotStyleSheetList()
        {
            var list = new StringCollection();
            list.AddRange(PlottingServices.PlotterSettings.StyleTables.ToArray());
            return list;
        }

        public void SetCurrentStyleSheet(PlotSettings plotSet, string styleSheetName)
        {
            if (!string.IsNullOrEmpty(styleSheetName) && !PlottingServices.PlotterSettings.StyleTables.Contains(styleSheetName, StringComparer.OrdinalIgnoreCase))
                throw new Runtime.Exception(ErrorStatus.InvalidInput, "No plot style table " + styleSheetName);
            plotSet.CurrentStyleSheet = styleSheetName ?? "";
        }

        public void SetUseStandardScale(PlotSettings plotSet, bool useStandard) => plotSet.UseStandardScale = useStandard;
        public void SetPlotPaperUnits(PlotSettings plotSet, PlotPaperUnit units) => plotSet.PlotPaperUnits = units;
        public void SetPlotWindowArea(PlotSettings plotSet, Extents2d area) => plotSet.PlotWindowArea = area;
        public void SetPlotType(PlotSettings plotSet, PlotType plotType) => plotSet.PlotType = plotType;
        public void SetPlotCentered(PlotSettings plotSet, bool isCentered) => plotSet.PlotCentered = isCentered;
        public void SetStdScaleType(PlotSettings plotSet, StdScaleType scaleType) { plotSet.StdScaleType = scaleType; plotSet.UseStandardScale = true; }
        public void SetCustomPrintScale(PlotSettings plotSet, CustomScale scale) { plotSet.CustomPrintScale = scale; plotSet.UseStandardScale = false; }
        public void SetPlotRotation(PlotSettings plotSet, PlotRotation rotation) => plotSet.PlotRotation = rotation;
    }
}

namespace Autodesk.AutoCAD.PlottingServices
{
    public enum PlotToFileCapability { NoPlotToFile = 0, PlotToFileAllowed = 1, MustPlotToFile = 2 }
    public enum MatchingPolicy { MatchDisabled = 0, MatchEnabled = 1, MatchEnabledCustom = 2, MatchEnabledTmpCustom = 3 }
    public enum ProcessPlotState { NotPlotting = 0, ForegroundPlotting = 1, BackgroundPlotting = 2 }

    internal class MediaInfo
    {
        public string Canonical, Local;
        public double Width, Height, Left, Bottom, Right, Top;
    }

    internal class DeviceInfo
    {
        public string Name, Driver = "", Extension = "";
        public int Type;
        public PlotToFileCapability PlotToFile;
        public List<MediaInfo> MediaList = new List<MediaInfo>();
        public MediaInfo Media(string canonical) => MediaList.FirstOrDefault(m => m.Canonical.Equals(canonical ?? "", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The stand-in's plot configuration: plotters.ini beside this assembly.</summary>
    internal static class PlotterSettings
    {
        private static List<DeviceInfo> devices;
        private static List<string> styles;
        private static string spool;

        internal static string File => Path.Combine(Path.GetDirectoryName(new Uri(typeof(PlotterSettings).Assembly.CodeBase).LocalPath), "plotters.ini");

        internal static void Reload() { devices = null; }

        private static void Load()
        {
            if (devices != null) return;
            devices = new List<DeviceInfo>();
            styles = new List<string>();
            spool = "plots";
            DeviceInfo device = null;
            foreach (string raw in System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File) : new string[0])
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string section = line.Substring(1, line.Length - 2);
                    device = section.StartsWith("Device:") ? new DeviceInfo { Name = section.Substring(7) } : null;
                    if (device != null) devices.Add(device);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                if (device == null)
                {
                    if (key == "SpoolFolder") spool = value;
                    else if (key == "StyleTable") styles.Add(value);
                }
                else if (key == "Driver") device.Driver = value;
                else if (key == "Type") device.Type = int.Parse(value);
                else if (key == "PlotToFile") device.PlotToFile = (PlotToFileCapability)Enum.Parse(typeof(PlotToFileCapability), value);
                else if (key == "Extension") device.Extension = value;
                else if (key == "Media")
                {
                    string[] f = value.Split('|');
                    double[] n = f.Skip(2).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                    device.MediaList.Add(new MediaInfo { Canonical = f[0], Local = f[1], Width = n[0], Height = n[1], Left = n[2], Bottom = n[3], Right = n[4], Top = n[5] });
                }
            }
        }

        internal static IList<DeviceInfo> Devices { get { Load(); return devices; } }
        internal static IList<string> StyleTables { get { Load(); return styles; } }
        internal static string SpoolFolder
        {
            get { Load(); return Path.Combine(Path.GetDirectoryName(File), spool); }
        }
        internal static DeviceInfo Device(string name) =>
            Devices.FirstOrDefault(d => d.Name.Equals(name ?? "", StringComparison.OrdinalIgnoreCase)
                                     || Path.GetFileNameWithoutExtension(d.Name).Equals(name ?? "", StringComparison.OrdinalIgnoreCase));
    }

    public class PlotConfigInfo
    {
        /// <summary>
        /// FullPath is just the device name in this stub, whereas AutoCAD gives the full path of
        /// the device's configuration file; PlotConfig.FullPath below instead joins the name to the
        /// folder of plotters.ini.
        /// </summary>
        internal PlotConfigInfo(DeviceInfo d) { DeviceName = d.Name; FullPath = d.Name; DeviceType = d.Type; }
        public string DeviceName { get; }
        public string FullPath { get; }
        public int DeviceType { get; }
    }

    public class MediaBounds
    {
        internal MediaBounds(MediaInfo m)
        {
            PageSize = new Point2d(m.Width, m.Height);
            LowerLeftPrintableArea = new Point2d(m.Left, m.Bottom);
            UpperRightPrintableArea = new Point2d(m.Width - m.Right, m.Height - m.Top);
        }
        public Point2d PageSize { get; }
        public Point2d LowerLeftPrintableArea { get; }
        public Point2d UpperRightPrintableArea { get; }
    }

    public class PlotConfig : DisposableWrapper
    {
        internal readonly DeviceInfo device;
        internal PlotConfig(DeviceInfo device) { this.device = device; }
        public string DeviceName => device.Name;
        public string FullPath => Path.Combine(Path.GetDirectoryName(PlotterSettings.File), device.Name);
        public string DriverName => device.Driver;
        public int DeviceType => device.Type;
        public PlotToFileCapability PlotToFileCapability => device.PlotToFile;
        public string DefaultFileExtension => device.Extension;
        public StringCollection CanonicalMediaNames
        {
            get { var s = new StringCollection(); s.AddRange(device.MediaList.Select(m => m.Canonical).ToArray()); return s; }
        }
        /// <summary>
        /// Does nothing in this stub, while AutoCAD rereads the device's media names; here the
        /// media lists are rebuilt when plotters.ini is reread through
        /// PlotConfigManager.RefreshList or PlotSettingsValidator.RefreshLists.
        /// </summary>
        public void RefreshMediaNameList() { }
        public string GetLocalMediaName(string canonicalName) => device.Media(canonicalName)?.Local ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, canonicalName);
        public MediaBounds GetMediaBounds(string canonicalName) => new MediaBounds(device.Media(canonicalName) ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, canonicalName));
    }

    public static class PlotConfigManager
    {
        public static IEnumerable<PlotConfigInfo> Devices => PlotterSettings.Devices.Select(d => new PlotConfigInfo(d)).ToList();
        public static StringCollection ColorDependentPlotStyles
        {
            get { var s = new StringCollection(); s.AddRange(PlotterSettings.StyleTables.Where(x => x.EndsWith(".ctb", StringComparison.OrdinalIgnoreCase)).ToArray()); return s; }
        }
        public static PlotConfig CurrentConfig { get; private set; }

        public static PlotConfig SetCurrentConfig(string deviceName)
        {
            DeviceInfo d = PlotterSettings.Device(deviceName) ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No plot device " + deviceName);
            return CurrentConfig = new PlotConfig(d);
        }

        public static void RefreshList(RefreshCode code) => PlotterSettings.Reload();
    }

    public enum RefreshCode { All = 0, AllDoIdleNow = 1 }

    public class PlotInfo : DisposableWrapper
    {
        public ObjectId Layout { get; set; }
        public PlotSettings OverrideSettings { get; set; }
        public bool IsValidated { get; internal set; }
        internal PlotSettings Effective => OverrideSettings ?? (PlotSettings)Layout.GetObject(OpenMode.ForRead);
    }

    public class PlotInfoValidator : DisposableWrapper
    {
        /// <summary>
        /// Validate never reads this policy, unlike AutoCAD, where it decides how a media name the
        /// device lacks is matched to one it has; here such a name always throws InvalidInput.
        /// </summary>
        public MatchingPolicy MediaMatchingPolicy { get; set; }

        public void Validate(PlotInfo info)
        {
            PlotSettings s = info.Effective;
            DeviceInfo d = PlotterSettings.Device(s.PlotConfigurationName) ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No plot device " + s.PlotConfigurationName);
            if (d.Media(s.CanonicalMediaName) == null) throw new Runtime.Exception(ErrorStatus.InvalidInput, "No media " + s.CanonicalMediaName);
            if (s.PlotType == PlotType.Window && (s.PlotWindowArea.MaxPoint.X <= s.PlotWindowArea.MinPoint.X || s.PlotWindowArea.MaxPoint.Y <= s.PlotWindowArea.MinPoint.Y))
                throw new Runtime.Exception(ErrorStatus.InvalidPlotArea);
            info.IsValidated = true;
        }
    }

    public class PlotPageInfo : DisposableWrapper { }

    public class PlotProgressDialog : DisposableWrapper { }

    public static class PlotFactory
    {
        private static PlotEngine active;
        public static ProcessPlotState ProcessPlotState => active != null ? ProcessPlotState.ForegroundPlotting : ProcessPlotState.NotPlotting;
        public static PlotEngine CreatePublishEngine()
        {
            if (active != null) throw new Runtime.Exception(ErrorStatus.NotApplicable, "A plot is in progress");
            return active = new PlotEngine();
        }
        internal static void Ended(PlotEngine e) { if (active == e) active = null; }
    }

    /// <summary>Renderer stand-in: each page becomes a text record of what would be plotted, written to the
    /// plot-to-file name or to the spool folder.</summary>
    public class PlotEngine : DisposableWrapper
    {
        private string target;
        private PlotInfo page;
        private readonly StringBuilder text = new StringBuilder();
        private int pageCount;

        /// <summary>Files written by plot engines, newest last.</summary>
        public static readonly List<string> WrittenFiles = new List<string>();

        /// <summary>
        /// The progress dialog and the parameters are ignored; PlotProgressDialog is an empty class
        /// in this stub, unlike AutoCAD's, which shows the progress of the plot.
        /// </summary>
        public void BeginPlot(PlotProgressDialog progress, object parameters) { pageCount = 0; }

        public void BeginDocument(PlotInfo plotInfo, string documentName, object parameters, int copies, bool plotToFile, string fileName)
        {
            if (plotToFile && !string.IsNullOrEmpty(fileName)) target = fileName;
            else target = Path.Combine(PlotterSettings.SpoolFolder, Path.GetFileName(documentName) + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".plt");
            text.Clear();
            text.AppendLine("PLOT " + documentName).AppendLine("Copies: " + copies);
        }

        public void BeginPage(PlotPageInfo pageInfo, PlotInfo plotInfo, bool lastPage, object parameters)
        {
            if (!plotInfo.IsValidated) throw new Runtime.Exception(ErrorStatus.NotApplicable, "PlotInfo not validated");
            page = plotInfo;
            pageCount++;
            PlotSettings s = plotInfo.Effective;
            var layout = (Layout)plotInfo.Layout.GetObject(OpenMode.ForRead);
            CultureInfo c = CultureInfo.InvariantCulture;
            Extents2d w = s.PlotWindowArea;
            text.AppendLine("PAGE " + pageCount)
                .AppendLine("Layout: " + layout.LayoutName)
                .AppendLine("Device: " + s.PlotConfigurationName)
                .AppendLine("Media: " + s.CanonicalMediaName + " (" + s.PlotPaperSize.X.ToString(c) + " x " + s.PlotPaperSize.Y.ToString(c) + " " + s.PlotPaperUnits + ")")
                .AppendLine("Plot type: " + s.PlotType)
                .AppendLine(string.Format(c, "Window: {0},{1} - {2},{3}", w.MinPoint.X, w.MinPoint.Y, w.MaxPoint.X, w.MaxPoint.Y))
                .AppendLine("Scale: " + (s.UseStandardScale ? s.StdScaleType.ToString() : s.CustomPrintScale.Numerator.ToString(c) + ":" + s.CustomPrintScale.Denominator.ToString(c)))
                .AppendLine("Rotation: " + s.PlotRotation)
                .AppendLine("Centered: " + s.PlotCentered)
                .AppendLine("Style table: " + (s.PlotPlotStyles ? s.CurrentStyleSheet : ""));
            var space = (BlockTableRecord)layout.BlockTableRecordId.GetObject(OpenMode.ForRead);
            // The window is in display coordinates of the current view, which may be twisted: world to display.
            ViewTableRecord v = ApplicationServices.Application.DocumentManager.GetDocument(layout.Database)?.Editor.GetCurrentView() ?? new ViewTableRecord();
            Matrix3d toView = (Matrix3d.Rotation(-v.ViewTwist, v.ViewDirection, v.Target) * Matrix3d.Displacement(v.Target - Point3d.Origin) * Matrix3d.PlaneToWorld(v.ViewDirection)).Inverse();
            foreach (ObjectId id in space)
            {
                if (!(id.GetObject(OpenMode.ForRead) is Entity e) || !(e.Bounds is Extents3d b)) continue;
                Extents3d d = e.BoundsIn(toView).Value;
                // A window plot lists an entity whole as soon as its view-space box touches the
                // window, whereas AutoCAD clips plotted geometry at the window's edge.
                if (s.PlotType == PlotType.Window && (d.MaxPoint.X < w.MinPoint.X || d.MinPoint.X > w.MaxPoint.X || d.MaxPoint.Y < w.MinPoint.Y || d.MinPoint.Y > w.MaxPoint.Y)) continue;
                if (e.LayerRecord is LayerTableRecord l && (l.IsOff || l.IsFrozen || !l.IsPlottable)) continue;
                text.AppendLine(string.Format(c, "  {0} layer={1} {2},{3} - {4},{5}{6}", e.DxfName, e.Layer, b.MinPoint.X, b.MinPoint.Y, b.MaxPoint.X, b.MaxPoint.Y,
                    e is DBText t ? " \"" + t.TextString + "\"" : e is MText m ? " \"" + m.Text + "\"" : e is BlockReference r ? " " + r.Name : ""));
            }
        }

        public void BeginGenerateGraphics(object parameters) { if (page == null) throw new Runtime.Exception(ErrorStatus.NotApplicable); }
        public void EndGenerateGraphics(object parameters) { }
        public void EndPage(object parameters) { text.AppendLine("END PAGE"); page = null; }

        public void EndDocument(object parameters)
        {
            if (target == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(target));
            Directory.CreateDirectory(dir);
            File.WriteAllText(target, text.ToString());
            WrittenFiles.Add(Path.GetFullPath(target));
            target = null;
        }

        public void EndPlot(object parameters) { PlotFactory.Ended(this); }

        protected override void Dispose(bool disposing)
        {
            PlotFactory.Ended(this);
            base.Dispose(disposing);
        }
    }
}
