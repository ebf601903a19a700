/*
 * Connects AutoCAD plugin code to a native data library and to AutoCAD's view functions. Every
 * native data call goes through CallBelrevelData, which packs managed arguments into native
 * VARIANTs and calls the 32-bit or 64-bit export. The public helpers name a function, build an
 * argument array and read a 32-bit integer at the returned pointer. The view helpers fetch the
 * current view and use it to map UCS points to display coordinates. SendCopyDataString posts a
 * string to the window in AppState.ControllerWindowHandle.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using MelroNix;
using BelrevelAcadSettings;

namespace AcadTextTools
{
    internal partial class AcadBridge
    {
        /// <summary>
        /// Both imports bind the same entry point in separate libraries, and CallBelrevelData calls
        /// only the one whose bitness matches the process.
        /// </summary>
        [DllImport("BelrevelData32.dll", EntryPoint = "BelrevelDataFunc", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, SetLastError = false)]
        extern private static System.IntPtr BelrevelDataFunc32([MarshalAs(UnmanagedType.LPWStr)] String funcname, int count, IntPtr arguments);
        [DllImport("BelrevelData64.dll", EntryPoint = "BelrevelDataFunc", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, SetLastError = false)]
        extern private static System.IntPtr BelrevelDataFunc64([MarshalAs(UnmanagedType.LPWStr)] String funcname, int count, IntPtr arguments);
        private static object SavedSysVarOne;
        private static object SavedSysVarTwo;
        private static object SavedSysVarThree;
        private static object SavedSysVarFour;
        private static object SavedSysVarFive;
        private static AcadPrintInPrintProgress ActivePrintProgress;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IntPtr CallBelrevelData(String functionName, int count, ref object[] args)
        {
            // The library whose bitness matches the process is chosen. Any other pointer size
            // returns IntPtr.Zero, which the Read helpers pass straight to Marshal.ReadInt32. The arguments
            // travel as a native array of VARIANTs, 16 bytes each in a 32-bit process and 24 in a 64-bit one.
            IntPtr variants = Marshal.AllocCoTaskMem(args.Length * (8 + 2 * IntPtr.Size));
            // Each argument is written at k times the VARIANT stride, so in a 64-bit process the
            // third argument (k = 2) starts 48 bytes into the block.
            for (int k = 0; k < args.Length; k++) Marshal.GetNativeVariantForObject(args[k], variants + k * (8 + 2 * IntPtr.Size));
            if (System.IntPtr.Size == 4)
            {
                return BelrevelDataFunc32(functionName, count, variants);
            }
            else if (System.IntPtr.Size == 8)
            {
                return BelrevelDataFunc64(functionName, count, variants);
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Used only when AppState.AcadRelease is 162 or lower. The viewport argument is always
        /// passed as IntPtr.Zero.
        /// </summary>
        [DllImport("acad.exe", EntryPoint = "?acedGetCurrentView@@YA?AW4ErrorStatus@Acad@@AAVAcDbViewTableRecord@@@Z", CallingConvention = CallingConvention.Cdecl)]
        extern private static int AcedGetCurrentView(IntPtr viewRecord, IntPtr viewport);
        [DllImport("acad.exe", EntryPoint = "?acedSetCurrentView@@YA?AW4ErrorStatus@Acad@@PAVAcDbViewTableRecord@@PAVAcDbViewport@@@Z", CallingConvention = CallingConvention.Cdecl)]
        extern private static int AcedSetCurrentView(IntPtr viewRecord, IntPtr viewport);
        [DllImport("acad.exe", EntryPoint = "?acedGetAcadDwgView@@YAPAVCView@@XZ")]
        extern private static IntPtr AcedGetAcadDwgView();
        [DllImport("acad.exe", EntryPoint = "?acedGetAcadDwgView@@YAPEAVCView@@XZ")]
        extern private static IntPtr AcedGetAcadDwgViewAlt();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int ReadBelrevelInt(IntPtr i, int o)
        {
            // The pointer goes across as its decimal text, so 0x1000 is sent as "4096", and the
            // offset goes as a plain int.
            object[] p = new object[2] { i.ToString(), o };
            return System.Runtime.InteropServices.Marshal.ReadInt32(CallBelrevelData("GetCombineMode", p.Length, ref p));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ViewTableRecord GetCurrentView(Editor editor)
        {
            ViewTableRecord view = new ViewTableRecord();
            // Releases at or below 162 fill a freshly created record through the native import.
            // Later releases look up Editor.GetCurrentView by name at run time, and Invoke throws
            // NullReferenceException if GetMethod finds no such method.
            if (AppState.AcadRelease <= 162)
            {
                AcedGetCurrentView(view.UnmanagedObject, IntPtr.Zero);
            }
            else
            {
                view = (ViewTableRecord)editor.GetType().GetMethod("GetCurrentView").Invoke(editor, null);
            }
            return view;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetCurrentView(Editor editor, ViewTableRecord view)
        {
            // This uses the same release split as GetCurrentView, so both directions use one
            // mechanism on any given release.
            if (AppState.AcadRelease <= 162)
            {
                AcedSetCurrentView(view.UnmanagedObject, IntPtr.Zero);
            }
            else
            {
                editor.GetType().GetMethod("SetCurrentView").Invoke(editor, new object[] { view });
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SendBelrevelString(String i)
        {
            object[] o = new object[1] { i };
            return System.Runtime.InteropServices.Marshal.ReadInt32(CallBelrevelData("GetDefCharset", o.Length, ref o));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetBelrevelStatus()
        {
            // The status check sends a single integer argument of zero.
            object[] i = new object[1] { 0 };
            return System.Runtime.InteropServices.Marshal.ReadInt32(CallBelrevelData("CheckAutoCADSoft", i.Length, ref i));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Autodesk.AutoCAD.Geometry.Point2d ConvertUcsPointToView(Point2d ucsPoint)
        {
            Editor editor = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            // The UCS point is lifted to z = 0 and moved into world coordinates, and Convert2d on
            // the default world XY plane then drops Z. With an identity UCS, (3, 4) stays (3, 4).
            Point3d worldPoint = new Point3d(ucsPoint.X, ucsPoint.Y, 0.0).TransformBy(editor.CurrentUserCoordinateSystem);
            return WorldToDisplay(worldPoint.Convert2d(new Autodesk.AutoCAD.Geometry.Plane()));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Point2d WorldToDisplay(Point2d worldPoint)
        {
            ViewTableRecord view = GetCurrentView(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor);
            // These steps build the display-to-world transform. PreMultiplyBy puts the new matrix
            // on the left, so the plane orientation is applied first, then the shift to the
            // target, then the rotation by minus the twist.
            Matrix3d p = Matrix3d.PlaneToWorld(view.ViewDirection);
            Matrix3d s = Matrix3d.Displacement(view.Target - Point3d.Origin);
            Matrix3d x = p.PreMultiplyBy(s);
            Matrix3d y = Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target);
            Matrix3d z = x.PreMultiplyBy(y);
            // Inverting the matrix turns it into world-to-display. For a top view (direction
            // 0,0,1) with target (10, 5, 0) and no twist, only the shift remains, so world (12, 5)
            // maps to display (2, 0).
            z = z.Inverse();
            Point3d w = new Point3d(worldPoint.X, worldPoint.Y, 0.0).TransformBy(z);
            return w.Convert2d(new Autodesk.AutoCAD.Geometry.Plane());
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SendCopyDataString(IntPtr data, string message)
        {
            // The suffix is appended before the byte count is taken, so it is included in cbData.
            message += ("6xE2A9154F7FB22FD6AAF4491");
            COPYDATASTRUCTW copyData = new COPYDATASTRUCTW();
            // The caller's value travels in dwData. The receiving window is always
            // AppState.ControllerWindowHandle.
            copyData.dwData = data;
            // cbData is the UTF-16 byte count without a terminating null, at two bytes per
            // character. A 40-character message, suffix included, gives 80.
            copyData.cbData = System.Text.Encoding.Unicode.GetBytes(message).Length;
            // lpData receives the BSTR pointer, which addresses the first character of the string.
            copyData.lpData = System.Runtime.InteropServices.Marshal.StringToBSTR(message);
            // 0x4a is WM_COPYDATA. SendMessage waits for the receiver to return, so the buffer
            // stays valid while it is being read.
            WindowMessaging.NativeMethods.SendMessage(AppState.ControllerWindowHandle, 0x4a, IntPtr.Zero, ref copyData);
        }

    }
}
