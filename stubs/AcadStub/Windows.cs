// Stand-in for AutoCAD's Autodesk.AutoCAD.Windows and Colors namespaces (application and document windows as real
// WinForms forms, the colour dialog and colours), and for the namespaces the plug-in imports without using a member of
// them (GraphicsInterface, BoundaryRepresentation, DatabaseServices.Filters, Interop).
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;

[assembly: InternalsVisibleTo("AcadHost")]

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A window of the application: a form created on first use on the calling (UI) thread.</summary>
    public class Window : IWin32Window
    {
        private readonly string title;
        private readonly Document document;
        private Form form;
        private IntPtr handle;

        internal Window(string title, Document document) { this.title = title; this.document = document; }

        /// <summary>Set by the host: runs the creation on its UI thread.</summary>
        internal static Func<Func<Form>, Form> OnUiThread;

        internal Form Form
        {
            get
            {
                if (form != null) return form;
                return form = OnUiThread != null ? OnUiThread(Create) : Create();
            }
        }

        private Form Create()
        {
            var f = new Form { Text = title, ShowInTaskbar = document == null, Width = 800, Height = 600 };
            if (document != null)
                f.FormClosing += (s, e) =>
                {
                    if (!document.IsDisposed) ApplicationServices.Application.DocumentManager.Close(document);
                };
            handle = f.Handle;
            return f;
        }

        /// <summary>Readable from any thread, as a window handle is.</summary>
        public IntPtr Handle => form != null || Form != null ? handle : IntPtr.Zero;
        public string Text { get => Form.Text; set => Form.Text = value; }
        public bool Visible { get => Form.Visible; set => Form.Visible = value; }
        public System.Drawing.Point Location { get => Form.Location; set => Form.Location = value; }
        public System.Drawing.Size Size { get => Form.Size; set => Form.Size = value; }
        public void Focus() => Form.Focus();

        internal void Destroy()
        {
            if (form == null) return;
            Form f = form;
            form = null;
            if (f.IsDisposed) return;
            if (f.InvokeRequired) f.BeginInvoke(new Action(f.Dispose)); else f.Dispose();
        }
    }

    /// <summary>AutoCAD's colour dialog, shown as the WinForms colour dialog.</summary>
    public class ColorDialog
    {
        public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7);

        public DialogResult ShowDialog()
        {
            using (var dialog = new System.Windows.Forms.ColorDialog { Color = Color.ColorValue, FullOpen = true })
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK) Color = Colors.Color.FromColor(dialog.Color);
                return result;
            }
        }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, None = 200 }

    public class Color
    {
        private static readonly System.Drawing.Color[] basic =
        {
            System.Drawing.Color.Black, System.Drawing.Color.Red, System.Drawing.Color.Yellow, System.Drawing.Color.Lime,
            System.Drawing.Color.Cyan, System.Drawing.Color.Blue, System.Drawing.Color.Magenta, System.Drawing.Color.White,
            System.Drawing.Color.FromArgb(128, 128, 128), System.Drawing.Color.FromArgb(192, 192, 192)
        };

        private Color(ColorMethod method, short index, System.Drawing.Color value) { ColorMethod = method; ColorIndex = index; ColorValue = value; }
        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public System.Drawing.Color ColorValue { get; }
        public byte Red => ColorValue.R;
        public byte Green => ColorValue.G;
        public byte Blue => ColorValue.B;

        public static Color FromColorIndex(ColorMethod method, short index) =>
            new Color(method, index, index >= 0 && index < basic.Length ? basic[index] : System.Drawing.Color.White);
        public static Color FromColor(System.Drawing.Color value) => new Color(ColorMethod.ByColor, 256, value);
    }
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>Base of what AutoCAD can draw.</summary>
    public abstract class Drawable : Runtime.DisposableWrapper { }
}

namespace Autodesk.AutoCAD.BoundaryRepresentation
{
    /// <summary>A solid's boundary representation (not modelled in the stand-in).</summary>
    public class Brep : Runtime.DisposableWrapper { }
}

namespace Autodesk.AutoCAD.DatabaseServices.Filters
{
    /// <summary>A block reference's clipping boundary, as XCLIP records it (in the block's coordinates).</summary>
    public class SpatialFilter : DBObject
    {
        public Geometry.Point2dCollection Boundary { get; } = new Geometry.Point2dCollection();
        public bool Enabled { get; set; } = true;
    }
}

namespace Autodesk.AutoCAD.Interop
{
    /// <summary>The COM application object (not modelled in the stand-in).</summary>
    public interface AcadApplication { }
}
