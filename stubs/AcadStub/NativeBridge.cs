// Stand-in glue, not part of AutoCAD: the managed side of stubs/native/libnativestub.so, the stand-in for Windows'
// DLLs, AutoCAD's native exports and the BelrevelData DLL. The C side calls back here for what needs this process's
// windows (Windows Forms controls, found by handle) or the stand-in's active drawing. Register runs by itself when
// this assembly loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcadStub.Native
{
    public static class NativeBridge
    {
        // The operations of nativestub.c, in its order.
        private enum Op
        {
            Send, Post, Rect, SetPos, Focus, Capture, Long, Key, Metric, ToClient, Parent, GetDC, Font, Font8, Select,
            TextColor, BkMode, Text, Text8, Printer, AddForm, DelForm, Command, Command8, DbMod, GetView, SetView,
            DwgView, Plotter, Find, OleDialog, ReleaseDC
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr Callback(Op op, IntPtr a, IntPtr b, IntPtr c, IntPtr d);

        [DllImport("nativestub")]
        private static extern void NativeStub_Register(Callback callback);

        // Mono's own window system: messages go through its queue and window procedures as on Windows.
        private static readonly Assembly Forms = typeof(Control).Assembly;
        private static readonly Type XplatUI = Forms.GetType("System.Windows.Forms.XplatUI");
        private static readonly Type Msg = Forms.GetType("System.Windows.Forms.Msg");
        private static readonly Type X11 = Forms.GetType("System.Windows.Forms.XplatUIX11");
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        // Its message calls, looked up once (null under another runtime, where a message then fails as it did).
        private static readonly MethodInfo SendMessage = XplatUI?.GetMethod("SendMessage", Any, null, new[] { typeof(IntPtr), Msg, typeof(IntPtr), typeof(IntPtr) }, null);
        private static readonly MethodInfo PostMessage = XplatUI?.GetMethod("PostMessage", Any, null, new[] { typeof(IntPtr), Msg, typeof(IntPtr), typeof(IntPtr) }, null);

        private static Callback callback;
        private static readonly Dictionary<IntPtr, object> GdiObjects = new Dictionary<IntPtr, object>();
        private static int nextGdiObject;

        private class DeviceContext
        {
            public Control Window;
            public Font Font;
            public int Color;
            public int BkMode = 2;
        }

        /// <summary>AutoCAD's setting whether pasting an OLE object shows its dialog (acedSetUsingOleDlg).</summary>
        public static bool UsingOleDialog = true;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            callback = Call;
            NativeStub_Register(callback);
        }

        private static IntPtr Call(Op op, IntPtr a, IntPtr b, IntPtr c, IntPtr d)
        {
            // An exception must not unwind into the native frames that called.
            try { return Serve(op, a, b, c, d); }
            catch (System.Exception e) { Console.Error.WriteLine("native " + op + ": " + (e.InnerException ?? e).Message); return IntPtr.Zero; }
        }

        private static IntPtr Serve(Op op, IntPtr a, IntPtr b, IntPtr c, IntPtr d)
        {
            Control window = op <= Op.GetDC ? Control.FromHandle(a) : null;
            switch (op)
            {
                case Op.Send:
                    // A Windows combo box handles CB_SETDROPPEDWIDTH itself; Mono's does not.
                    if ((int)(long)b == 0x160 && window is ComboBox box) return OnUi(box, () => (IntPtr)(box.DropDownWidth = (int)(long)c));
                    // A message sent from another thread waits for the window's own thread to handle it.
                    Func<IntPtr> send = () => (IntPtr)SendMessage.Invoke(null, new object[] { a, Enum.ToObject(Msg, (int)(long)b), c, d });
                    IntPtr result = window == null ? send() : OnUi(window, send);
                    // WM_SYSCOMMAND SC_MOVE: where Windows' default window procedure lets the mouse drag the window,
                    // X11 asks the window manager to (_NET_WM_MOVERESIZE_MOVE, 8).
                    if ((int)(long)b == 0x112 && ((int)(long)c & 0xFFF0) == 0xF010 && window != null) OnUi(window, () => MoveResize(window.TopLevelControl ?? window, 8));
                    return result;
                case Op.Post:
                    return (bool)PostMessage.Invoke(null, new object[] { a, Enum.ToObject(Msg, (int)(long)b), c, d }) ? (IntPtr)1 : IntPtr.Zero;
                case Op.Find:
                    return FindWindow(Marshal.PtrToStringUni(a), Marshal.PtrToStringUni(b));
                case Op.Capture:
                    object[] grab = { IntPtr.Zero, false, Rectangle.Empty };
                    XplatUI.GetMethod("GrabInfo", Any).Invoke(null, grab);
                    if (Control.FromHandle((IntPtr)grab[0]) is Control captured) OnUi(captured, () => { captured.Capture = false; return IntPtr.Zero; });
                    return (IntPtr)1;
                case Op.Key:
                    return (IntPtr)(KeyDown((int)(long)a) ? 0x8000 : 0);
                case Op.Metric:
                    switch ((int)(long)a)
                    {
                        case 0: return (IntPtr)Screen.PrimaryScreen.Bounds.Width;
                        case 1: return (IntPtr)Screen.PrimaryScreen.Bounds.Height;
                        case 2: return (IntPtr)SystemInformation.VerticalScrollBarWidth;
                        case 3: return (IntPtr)SystemInformation.HorizontalScrollBarHeight;
                        case 4: return (IntPtr)SystemInformation.CaptionHeight;
                    }
                    return IntPtr.Zero;
                case Op.Font:
                case Op.Font8:
                    string face = op == Op.Font ? Marshal.PtrToStringUni(d) : Marshal.PtrToStringAnsi(d);
                    FontStyle style = ((int)(long)b >= 700 ? FontStyle.Bold : FontStyle.Regular) | (c != IntPtr.Zero ? FontStyle.Italic : FontStyle.Regular);
                    return AddGdiObject(new Font(face, Math.Max(1, Math.Abs((int)(long)a)), style, GraphicsUnit.Pixel));
                case Op.Select:
                case Op.TextColor:
                case Op.BkMode:
                case Op.Text:
                case Op.Text8:
                    return Draw(op, GdiObjects.TryGetValue(a, out object dc) ? dc as DeviceContext : null, b, c, d);
                case Op.ReleaseDC:
                    lock (GdiObjects) return GdiObjects.Remove(b) ? (IntPtr)1 : IntPtr.Zero;
            }
            if (op <= Op.GetDC)
            {
                if (window == null) return IntPtr.Zero;
                return OnUi(window, () => ServeWindow(op, window, b, c));
            }
            return ServeDrawing(op, a, b, c, d);
        }

        private static IntPtr ServeWindow(Op op, Control window, IntPtr b, IntPtr c)
        {
            switch (op)
            {
                case Op.Rect:
                    // A child's bounds count from its parent's client area (the parent SetParent gave it, too).
                    Control holder = Control.FromHandle((IntPtr)XplatUI.GetMethod("GetParent", Any).Invoke(null, new object[] { window.Handle, false })) ?? window.Parent;
                    Rectangle r = holder == null ? window.Bounds : holder.RectangleToScreen(window.Bounds);
                    Marshal.Copy(new[] { r.Left, r.Top, r.Right, r.Bottom }, 0, b, 4);
                    return (IntPtr)1;
                case Op.SetPos:
                    int[] pos = new int[5];
                    Marshal.Copy(c, pos, 0, 5);
                    // SWP_NOSIZE 1, SWP_NOMOVE 2, SWP_NOZORDER 4, SWP_SHOWWINDOW 0x40, SWP_HIDEWINDOW 0x80; b is
                    // HWND_TOP 0, HWND_BOTTOM 1, HWND_TOPMOST -1 or HWND_NOTOPMOST -2.
                    if ((pos[4] & 2) == 0) window.Location = new Point(pos[0], pos[1]);
                    if ((pos[4] & 1) == 0) window.Size = new Size(pos[2], pos[3]);
                    if ((pos[4] & 4) == 0)
                    {
                        if ((int)(long)b == 0)
                        {
                            window.BringToFront();
                            RaiseOwned(window);
                        }
                        else if ((int)(long)b == 1) window.SendToBack();
                        else if (window is Form form) form.TopMost = (int)(long)b == -1;
                    }
                    if ((pos[4] & 0x40) != 0) window.Visible = true;
                    if ((pos[4] & 0x80) != 0) window.Visible = false;
                    return (IntPtr)1;
                case Op.Focus:
                    IntPtr previous = Form.ActiveForm?.ActiveControl?.Handle ?? IntPtr.Zero;
                    window.Focus();
                    RaiseOwned(window);
                    return previous;
                case Op.Long:
                    // GWL_STYLE -16 and GWL_EXSTYLE -20 are the styles the control creates its window with.
                    CreateParams cp = (CreateParams)typeof(Control).GetProperty("CreateParams", Any).GetValue(window);
                    return (IntPtr)((int)(long)b == -20 ? cp.ExStyle : (int)(long)b == -16 ? cp.Style : 0);
                case Op.ToClient:
                    int[] xy = new int[2];
                    Marshal.Copy(b, xy, 0, 2);
                    Point p = window.PointToClient(new Point(xy[0], xy[1]));
                    Marshal.Copy(new[] { p.X, p.Y }, 0, b, 2);
                    return (IntPtr)1;
                case Op.Parent:
                    // SetParent: the window keeps its handle and now lies in the other one (its position counts from
                    // that window's corner); as on Windows the controls' own Parent stays as it was.
                    return (IntPtr)XplatUI.GetMethod("SetParent", Any).Invoke(null, new object[] { window.Handle, b });
                case Op.GetDC:
                    return AddGdiObject(new DeviceContext { Window = window });
            }
            return IntPtr.Zero;
        }

        /// <summary>Windows keeps owned windows above their owner when the owner is raised or focused.</summary>
        private static void RaiseOwned(Control window)
        {
            if (window is Form owner) foreach (Form owned in owner.OwnedForms) owned.BringToFront();
        }

        private static IntPtr Draw(Op op, DeviceContext dc, IntPtr b, IntPtr c, IntPtr d)
        {
            if (dc == null) return IntPtr.Zero;
            switch (op)
            {
                case Op.Select:
                    IntPtr previousFont = IntPtr.Zero;
                    foreach (KeyValuePair<IntPtr, object> o in GdiObjects) if (o.Value == dc.Font && dc.Font != null) previousFont = o.Key;
                    if (GdiObjects.TryGetValue(b, out object font) && font is Font) dc.Font = (Font)font;
                    return previousFont;
                case Op.TextColor:
                    int color = dc.Color;
                    dc.Color = (int)(long)b;
                    return (IntPtr)color;
                case Op.BkMode:
                    int mode = dc.BkMode;
                    dc.BkMode = (int)(long)b;
                    return (IntPtr)mode;
            }
            int[] xy = new int[2];
            Marshal.Copy(b, xy, 0, 2);
            string text = op == Op.Text ? Marshal.PtrToStringUni(c, (int)(long)d) : Marshal.PtrToStringAnsi(c, (int)(long)d);
            return OnUi(dc.Window, () =>
            {
                // COLORREF is 0x00BBGGRR; background mode 1 is TRANSPARENT, 2 OPAQUE (on white).
                using (Graphics g = dc.Window.CreateGraphics())
                using (Brush brush = new SolidBrush(Color.FromArgb(dc.Color & 0xFF, (dc.Color >> 8) & 0xFF, (dc.Color >> 16) & 0xFF)))
                {
                    Font f = dc.Font ?? Control.DefaultFont;
                    if (dc.BkMode == 2) g.FillRectangle(Brushes.White, new RectangleF(new PointF(xy[0], xy[1]), g.MeasureString(text, f)));
                    g.DrawString(text, f, brush, xy[0], xy[1]);
                }
                return (IntPtr)1;
            });
        }

        private static IntPtr ServeDrawing(Op op, IntPtr a, IntPtr b, IntPtr c, IntPtr d)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            switch (op)
            {
                case Op.Command:
                case Op.Command8:
                    // GetDefCharset, the LISP strings and acedPostCommand: the text runs on the active drawing's command line.
                    if (doc == null) return IntPtr.Zero;
                    doc.SendStringToExecute(op == Op.Command ? Marshal.PtrToStringUni(a) : Marshal.PtrToStringAnsi(a), true, false, false);
                    return (IntPtr)1;
                case Op.DbMod:
                    // acdbSetDbmod: sets the drawing's modified flag and answers the former one.
                    if (!(DisposableWrapper.FromUnmanaged(a) is Database db)) return IntPtr.Zero;
                    bool modified = db.Modified;
                    db.Modified = b != IntPtr.Zero;
                    return (IntPtr)(modified ? 1 : 0);
                case Op.GetView:
                    // acedGetCurrentView fills the given record in place; 0 is Acad::eOk.
                    if (doc == null || !(DisposableWrapper.FromUnmanaged(a) is ViewTableRecord view)) return (IntPtr)(-1);
                    ViewTableRecord current = doc.Editor.GetCurrentView();
                    view.CenterPoint = current.CenterPoint;
                    view.Height = current.Height;
                    view.Width = current.Width;
                    view.Target = current.Target;
                    view.ViewDirection = current.ViewDirection;
                    view.ViewTwist = current.ViewTwist;
                    return IntPtr.Zero;
                case Op.SetView:
                    if (doc == null || !(DisposableWrapper.FromUnmanaged(a) is ViewTableRecord newView)) return (IntPtr)(-1);
                    doc.Editor.SetCurrentView(newView);
                    return IntPtr.Zero;
                case Op.DwgView:
                    // Read as memory is read on Windows: from any thread, without waiting for the window's own.
                    return doc == null ? IntPtr.Zero : ((NativeWindow)typeof(Control).GetField("window", Any).GetValue(doc.Window.Form)).Handle;
                case Op.Printer:
                    return (IntPtr)(PlotterSettings.Device(Marshal.PtrToStringUni(a)) != null ? 1 : 0);
                case Op.AddForm:
                case Op.DelForm:
                    // A printer's forms are its media; sizes come in thousandths of a millimetre.
                    DeviceInfo device = PlotterSettings.Device(Marshal.PtrToStringUni(a));
                    string form = Marshal.PtrToStringUni(b);
                    MediaInfo media = device?.MediaList.Find(m => m.Canonical.Equals(form, StringComparison.OrdinalIgnoreCase) || m.Local.Equals(form, StringComparison.OrdinalIgnoreCase));
                    if (device == null || (op == Op.AddForm) == (media != null)) return IntPtr.Zero;
                    if (op == Op.DelForm) device.MediaList.Remove(media);
                    else device.MediaList.Add(new MediaInfo { Canonical = form, Local = form, Width = (int)(long)c / 1000.0, Height = (int)(long)d / 1000.0 });
                    return (IntPtr)1;
                case Op.Plotter:
                    // A PC3 file's device drives the plotter of its own name.
                    string path = Marshal.PtrToStringUni(a);
                    DeviceInfo pc3 = PlotterSettings.Devices.FirstOrDefault(x => x.Name.Equals(Path.GetFileName(path), StringComparison.OrdinalIgnoreCase));
                    string name = pc3 == null ? "" : Path.GetFileNameWithoutExtension(pc3.Name);
                    Marshal.Copy((name + "\0").ToCharArray(), 0, b, Math.Min(name.Length + 1, (int)(long)c));
                    return (IntPtr)1;
                case Op.OleDialog:
                    bool was = UsingOleDialog;
                    UsingOleDialog = a != IntPtr.Zero;
                    return (IntPtr)(was ? 1 : 0);
            }
            return IntPtr.Zero;
        }

        private static IntPtr AddGdiObject(object o)
        {
            lock (GdiObjects)
            {
                IntPtr handle = (IntPtr)(0x1000 + nextGdiObject++);
                GdiObjects[handle] = o;
                return handle;
            }
        }

        private static IntPtr OnUi(Control control, Func<IntPtr> f)
        {
            return control.InvokeRequired ? (IntPtr)control.Invoke(f) : f();
        }

        private static bool KeyDown(int key)
        {
            // VK_LBUTTON 1, VK_RBUTTON 2, VK_MBUTTON 4; VK_SHIFT 0x10, VK_CONTROL 0x11, VK_MENU 0x12; any other key
            // as Mono's X11 keyboard last saw it.
            switch (key)
            {
                case 1: return (Control.MouseButtons & MouseButtons.Left) != 0;
                case 2: return (Control.MouseButtons & MouseButtons.Right) != 0;
                case 4: return (Control.MouseButtons & MouseButtons.Middle) != 0;
                case 0x10: return (Control.ModifierKeys & Keys.Shift) != 0;
                case 0x11: return (Control.ModifierKeys & Keys.Control) != 0;
                case 0x12: return (Control.ModifierKeys & Keys.Alt) != 0;
            }
            object driver = X11Driver;
            object keyboard = driver == null ? null : X11.GetField("Keyboard", Any).GetValue(driver);
            return keyboard != null && key >= 0 && key < 256 && (((byte[])keyboard.GetType().GetField("key_state_table", Any).GetValue(keyboard))[key] & 0x80) != 0;
        }

        /// <summary>Mono's X11 window driver (null when another one runs).</summary>
        private static object X11Driver => X11.GetField("Instance", Any)?.GetValue(null);

        private static IntPtr MoveResize(Control window, int direction)
        {
            object driver = X11Driver;
            if (driver == null) return IntPtr.Zero;
            object hwnd = Forms.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle", Any).Invoke(null, new object[] { window.Handle });
            Point p = Cursor.Position;
            X11.GetMethod("SendNetWMMessage", Any, null, new[] { typeof(IntPtr), typeof(IntPtr), typeof(IntPtr), typeof(IntPtr), typeof(IntPtr), typeof(IntPtr) }, null)
                .Invoke(driver, new object[] { hwnd.GetType().GetField("whole_window", Any).GetValue(hwnd), X11.GetField("_NET_WM_MOVERESIZE", Any).GetValue(null), (IntPtr)p.X, (IntPtr)p.Y, (IntPtr)direction, (IntPtr)1 });
            return IntPtr.Zero;
        }

        private static IntPtr FindWindow(string className, string title)
        {
            // Every window of the process, shown or not, as Mono keeps them.
            Hashtable windows = (Hashtable)Forms.GetType("System.Windows.Forms.Hwnd").GetField("windows", Any).GetValue(null);
            lock (windows)
            {
                foreach (object handle in windows.Keys)
                {
                    Control window = Control.FromHandle((IntPtr)handle);
                    if (window != null && window.Parent == null && (title == null || window.Text == title)
                        && (className == null || window.GetType().Name == className))
                        return window.Handle;
                }
            }
            return IntPtr.Zero;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // The attribute C# compiles a module initializer from; .NET Framework 4.8 does not have it.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
