/*
 * Wraps native AutoCAD exports and a native data library so the rest of the add-in can call them
 * without knowing the host's release or process bitness. The wrappers that dispatch on bitness
 * pick a 32-bit or 64-bit import by IntPtr.Size, and where exports differ by release they also
 * switch on CadSession.SessionState.AcadRelease. When no case matches, they return 0 or
 * IntPtr.Zero. On later releases the current view is read and written through reflection on the
 * Editor instead of the native exports. SendCopyData sends a marker-suffixed string to the
 * controller window with WM_COPYDATA, and LoadPlotSettings reads one settings-file section into
 * the shared session state, stripping that same marker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;
using acApp = Autodesk.AutoCAD.ApplicationServices.Application;
namespace AcadPlotSettings
{
    internal partial class AcadInterop
    {
        /// <summary>
        /// Message id that SendCopyData uses. The receiver gets a COPYDATASTRUCT, and the system
        /// copies cbData bytes from lpData into the receiving process.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;
        private static object PlaceholderA;
        private static object PlaceholderB;
        private static object PlaceholderC;
        private static object PlaceholderD;
        /// <summary>
        /// Same export built once per bitness; CallBelrevelData picks between the two.
        /// CharSet.Unicode marshals the command StringBuilder as a wide string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BelrevelData32.dll", EntryPoint = "BelrevelDataFunc", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static nint BelrevelDataFunc(System.Text.StringBuilder command, nint arguments, int count);
        [System.Runtime.InteropServices.DllImport("BelrevelData64.dll", EntryPoint = "BelrevelDataFunc", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static nint BelrevelDataFunc64(System.Text.StringBuilder command, nint arguments, int count);
        /// <summary>
        /// One acdbSetDbmod import per acdb release DLL. The PAV mangled form is the 32-bit export
        /// and the PEAV form (next import of each pair) is the 64-bit one.
        /// SuppressUnmanagedCodeSecurity skips the code-access security stack walk on each call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("acdb16.dll", EntryPoint = "?acdbSetDbmod@@YAJPAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod16(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb16.dll", EntryPoint = "?acdbSetDbmod@@YAJPEAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod16X64(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb17.dll", EntryPoint = "?acdbSetDbmod@@YAJPAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod17(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb17.dll", EntryPoint = "?acdbSetDbmod@@YAJPEAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod17X64(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb18.dll", EntryPoint = "?acdbSetDbmod@@YAJPAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod18(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb18.dll", EntryPoint = "?acdbSetDbmod@@YAJPEAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod18X64(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb19.dll", EntryPoint = "?acdbSetDbmod@@YAJPAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod19(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb19.dll", EntryPoint = "?acdbSetDbmod@@YAJPEAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod19X64(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb20.dll", EntryPoint = "?acdbSetDbmod@@YAJPAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod20(nint database, int value);
        [System.Runtime.InteropServices.DllImport("acdb20.dll", EntryPoint = "?acdbSetDbmod@@YAJPEAVAcDbDatabase@@J@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private extern static int AcdbSetDbmod20X64(nint database, int value);
        /// <summary>
        /// The mangled names declare a CView pointer return; the two forms differ only in 32-bit
        /// versus 64-bit pointer mangling.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedGetAcadDwgView@@YAPAVCView@@XZ")]
        private extern static nint AcedGetAcadDwgView();
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedGetAcadDwgView@@YAPEAVCView@@XZ")]
        private extern static nint AcedGetAcadDwgView64();
        /// <summary>
        /// These view imports carry only the 32-bit mangled names. GetCurrentView and
        /// SetCurrentView use them only when AcadRelease is 162 or lower, passing IntPtr.Zero for
        /// the viewport.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedGetCurrentView@@YA?AW4ErrorStatus@Acad@@AAVAcDbViewTableRecord@@@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private extern static int AcedGetCurrentView(nint viewRecord, nint viewport);
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedSetCurrentView@@YA?AW4ErrorStatus@Acad@@PAVAcDbViewTableRecord@@PAVAcDbViewport@@@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private extern static int AcedSetCurrentView(nint viewRecord, nint viewport);
        /// <summary>
        /// Narrow-string form; the 64-bit narrow import below gives no calling convention, and on
        /// x64 there is only one, so that makes no difference there.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedPostCommand@@YAHPBD@Z", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private extern static int AcedPostCommand(System.Text.StringBuilder command);
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedPostCommand@@YAHPEBD@Z", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static int AcedPostCommand64(System.Text.StringBuilder command);
        /// <summary>
        /// Wide-string acad.exe forms. CharSet.Auto marshals the StringBuilder as UTF-16 on
        /// Windows.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedPostCommand@@YAHPB_W@Z", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private extern static int AcedPostCommandW(System.Text.StringBuilder command);
        [System.Runtime.InteropServices.DllImport("acad.exe", EntryPoint = "?acedPostCommand@@YAHPEB_W@Z", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private extern static int AcedPostCommandW64(System.Text.StringBuilder command);
        /// <summary>
        /// Wide-string forms exported from accore.dll instead of acad.exe; PostCommand uses them
        /// above release 182.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("accore.dll", EntryPoint = "?acedPostCommand@@YAHPB_W@Z", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private extern static int AcedPostCommandAccore(System.Text.StringBuilder command);
        [System.Runtime.InteropServices.DllImport("accore.dll", EntryPoint = "?acedPostCommand@@YAHPEB_W@Z", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private extern static int AcedPostCommandAccore64(System.Text.StringBuilder command);
        /// <summary>
        /// NoInlining, repeated on every public wrapper, keeps each one as its own frame so callers
        /// never absorb it and it shows in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static nint CallBelrevelData(System.Text.StringBuilder command, ref object[] arguments, int count)
        {
            // The pointer size selects the 32-bit or 64-bit native library. Any other size returns
            // IntPtr.Zero without calling either one. The arguments travel as a native array of
            // VARIANTs, 16 bytes each in a 32-bit process and 24 in a 64-bit one.
            nint native = Marshal.AllocCoTaskMem(arguments.Length * (8 + 2 * IntPtr.Size));
            // Each object becomes a VARIANT at index times stride. For example, in a 64-bit
            // process element 2 lands at offset 48. The native side receives the separate count
            // argument, not arguments.Length.
            for (int i = 0; i < arguments.Length; i++) Marshal.GetNativeVariantForObject(arguments[i], native + i * (8 + 2 * IntPtr.Size));
            if (System.IntPtr.Size == 4)
            {
                return BelrevelDataFunc(command, native, count);
            }
            else if (System.IntPtr.Size == 8)
            {
                return BelrevelDataFunc64(command, native, count);
            }
            return System.IntPtr.Zero;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SetDatabaseModified(ref Autodesk.AutoCAD.DatabaseServices.Database database, int value)
        {
            // UnmanagedObject is the native AcDbDatabase pointer. The ref parameter is never
            // reassigned here, and value is forwarded unchanged.
            if (System.IntPtr.Size == 4)
            {
                // AcadRelease divided by ten gives the host's major release, e.g. 182 / 10 = 18,
                // which picks the acdb18 entry point. A value outside 160 to 209 matches no case
                // and falls through to return 0 without calling into the host.
                int majorVersion = (CadSession.SessionState.AcadRelease / 10);
                switch (majorVersion)
                {
                    case 16:
                        return AcdbSetDbmod16(database.UnmanagedObject, value);
                    case 17:
                        return AcdbSetDbmod17(database.UnmanagedObject, value);
                    case 18:
                        return AcdbSetDbmod18(database.UnmanagedObject, value);
                    case 19:
                        return AcdbSetDbmod19(database.UnmanagedObject, value);
                    case 20:
                        return AcdbSetDbmod20(database.UnmanagedObject, value);
                    default:
                        break;
                }
            }
            else if (System.IntPtr.Size == 8)
            {
                // Same release-to-DLL mapping as the 32-bit branch, using the PEAV 64-bit exports.
                switch ((CadSession.SessionState.AcadRelease / 10))
                {
                    case 16:
                        return AcdbSetDbmod16X64(database.UnmanagedObject, value);
                    case 17:
                        return AcdbSetDbmod17X64(database.UnmanagedObject, value);
                    case 18:
                        return AcdbSetDbmod18X64(database.UnmanagedObject, value);
                    case 19:
                        return AcdbSetDbmod19X64(database.UnmanagedObject, value);
                    case 20:
                        return AcdbSetDbmod20X64(database.UnmanagedObject, value);
                    default:
                        break;
                }
            }
            // Reached when bitness or release matches no case. A 0 result therefore does not by
            // itself show that a native call was made.
            return 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static nint GetAcadDwgView()
        {
            if (System.IntPtr.Size == 4)
            {
                return AcedGetAcadDwgView();
            }
            else if (System.IntPtr.Size == 8)
            {
                return AcedGetAcadDwgView64();
            }
            // A pointer size other than 4 or 8 yields a null pointer without calling the host.
            return System.IntPtr.Zero;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Autodesk.AutoCAD.DatabaseServices.ViewTableRecord GetCurrentView(Autodesk.AutoCAD.EditorInput.Editor editor)
        {
            // On the native path this record is filled in place through its unmanaged pointer. On
            // the reflection path it is discarded and replaced by the returned record.
            Autodesk.AutoCAD.DatabaseServices.ViewTableRecord view = new Autodesk.AutoCAD.DatabaseServices.ViewTableRecord();
            // The branch depends only on release, not on pointer size. The bound is inclusive, so
            // release 162 takes the native path and 170 takes reflection.
            if (CadSession.SessionState.AcadRelease <= 162)
            {
                // The returned status is ignored, so the caller gets the record whatever the call
                // reported.
                AcedGetCurrentView(view.UnmanagedObject, System.IntPtr.Zero);
            }
            else
            {
                // The method name comes from the string table and is looked up as a public member
                // with no arguments. If the editor type has no such method, method is null and
                // Invoke throws a NullReferenceException.
                System.Reflection.MethodInfo method = editor.GetType().GetMethod(ResourceStrings.StringTable.Get(7080));
                // A null return passes the cast as null; any other non-record type throws
                // InvalidCastException.
                view = (Autodesk.AutoCAD.DatabaseServices.ViewTableRecord)(method.Invoke(editor, null));
            }
            return view;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetCurrentView(Autodesk.AutoCAD.EditorInput.Editor editor, Autodesk.AutoCAD.DatabaseServices.ViewTableRecord view)
        {
            // Same inclusive 162 threshold as GetCurrentView, so a view read through one path is
            // written back through the matching path.
            if (CadSession.SessionState.AcadRelease <= 162)
            {
                // The native status is discarded, and there is no way for the caller to see a
                // failure.
                AcedSetCurrentView(view.UnmanagedObject, System.IntPtr.Zero);
            }
            else
            {
                // GetMethod by name alone throws AmbiguousMatchException if the editor type has
                // overloads with that name.
                System.Reflection.MethodInfo method = editor.GetType().GetMethod(ResourceStrings.StringTable.Get(7112));
                // The record is passed as the only argument.
                method.Invoke(editor, new object[] { view });
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int PostCommand(string command)
        {
            // A fresh StringBuilder each call gives the marshaler a buffer to convert into the
            // narrow or wide form the selected import declares.
            if (System.IntPtr.Size == 4)
            {
                // There are three native entry points by release. Up to 162 it is the narrow ANSI
                // acad.exe export, up to 182 the wide-string acad.exe export, and above that the
                // export in accore.dll. For example, AcadRelease 175 uses AcedPostCommandW.
                if (CadSession.SessionState.AcadRelease <= 162)
                {
                    return AcedPostCommand(new System.Text.StringBuilder(command));
                }
                else if (CadSession.SessionState.AcadRelease <= 182)
                {
                    return AcedPostCommandW(new System.Text.StringBuilder(command));
                }
                else
                {
                    return AcedPostCommandAccore(new System.Text.StringBuilder(command));
                }
            }
            else if (System.IntPtr.Size == 8)
            {
                // Same inclusive thresholds as the 32-bit branch. For example, AcadRelease 190
                // goes to AcedPostCommandAccore64.
                if (CadSession.SessionState.AcadRelease <= 162)
                {
                    return AcedPostCommand64(new System.Text.StringBuilder(command));
                }
                else if (CadSession.SessionState.AcadRelease <= 182)
                {
                    return AcedPostCommandW64(new System.Text.StringBuilder(command));
                }
                else
                {
                    return AcedPostCommandAccore64(new System.Text.StringBuilder(command));
                }
            }
            // Unknown pointer size returns 0 without posting anything.
            return 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SendCopyData(nint data, string message)
        {
            // Appends the same string-table entry that LoadPlotSettings strips as its marker.
            message = (message + ResourceStrings.StringTable.Get(7144));
            CalsaTra.COPYDATASTRUCTW  COPYDATASTRUCTW = new CalsaTra.COPYDATASTRUCTW();
            // dwData carries the caller's value unchanged for the receiver to interpret.
            COPYDATASTRUCTW.dwData = data;
            // Counts UTF-16 bytes with no terminator; a message plus marker of 12 characters gives
            // 24.
            COPYDATASTRUCTW.cbData = System.Text.Encoding.Unicode.GetBytes(message).Length;
            // A BSTR pointer addresses the first UTF-16 character, after the length prefix, so the
            // receiver reads cbData bytes of plain text from it.
            COPYDATASTRUCTW.lpData = System.Runtime.InteropServices.Marshal.StringToBSTR(message);
            // SendMessage returns only after the controller window has processed the message.
            WindowMessaging.NativeMethods.SendMessage(CadSession.SessionState.ControllerWindowHandle, WM_COPYDATA, System.IntPtr.Zero, ref COPYDATASTRUCTW);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void LoadPlotSettings()
        {
            // Every value below is read from this one section. A key that is missing gets the
            // default given as the last argument.
            var ini = CadSession.SessionState.SettingsFile;
            string section = ResourceStrings.StringTable.Get(4954);
            // This marker is the suffix SendCopyData appends. String values here have it removed
            // before use.
            string marker = ResourceStrings.StringTable.Get(7144);

            // Copies default to 1. Printer name defaults to empty, and color and duplex default to
            // 0.
            CadSession.SessionState.PrintJob.PrintCopies = ini.ReadInteger(section, ResourceStrings.StringTable.Get(7150), 1);
            CadSession.SessionState.PrintSettings.PrintToFile = ini.ReadBool(section, ResourceStrings.StringTable.Get(7176), false);
            CadSession.SessionState.PrintJob.PrinterName = ini.ReadString(section, ResourceStrings.StringTable.Get(7202), "");
            CadSession.SessionState.PrintJob.PrinterColor = ini.ReadInteger(section, ResourceStrings.StringTable.Get(7228), 0);
            CadSession.SessionState.PrintJob.PrinterDuplex = ini.ReadInteger(section, ResourceStrings.StringTable.Get(7256), 0);
            // The paper default comes from the string table and is cleaned of the marker like a
            // stored value.
            CadSession.SessionState.PrintJob.PaperName = ini.ReadString(section, ResourceStrings.StringTable.Get(7286), ResourceStrings.StringTable.Get(7308)).Replace(marker, "");

            // Unlike the other string values, the marker here is replaced by another string-table
            // entry rather than removed.
            CadSession.SessionState.PrintSettings.PlotStyle = ini.ReadString(section, ResourceStrings.StringTable.Get(7316), "").Replace(marker, ResourceStrings.StringTable.Get(7338));
            CadSession.SessionState.PrintSettings.DefaultPlotStyle = ini.ReadBool(section, ResourceStrings.StringTable.Get(7358), false);
            CadSession.SessionState.PrintSettings.PrintScaleWay = ini.ReadInteger(section, ResourceStrings.StringTable.Get(7394), 0);
            // Convert.ToSingle parses with the current culture and throws FormatException on text
            // it cannot read, so a malformed stored value stops the whole load here.
            CadSession.SessionState.PrintSettings.PrintScaleModify = System.Convert.ToSingle(ini.ReadString(section, ResourceStrings.StringTable.Get(7424), ResourceStrings.StringTable.Get(7460)).Replace(marker, ""));
            CadSession.SessionState.PrintSettings.PrintSortWay = ini.ReadInteger(section, ResourceStrings.StringTable.Get(7466), 0);

            // Only TkBlock defaults to true; the other three flags default to false.
            CadSession.SessionState.PrintSettings.TkBlock = ini.ReadBool(section, ResourceStrings.StringTable.Get(7494), true);
            CadSession.SessionState.PrintSettings.TkPLine = ini.ReadBool(section, ResourceStrings.StringTable.Get(7512), false);
            CadSession.SessionState.PrintSettings.TkLine = ini.ReadBool(section, ResourceStrings.StringTable.Get(7530), false);
            CadSession.SessionState.PrintSettings.TkNoName = ini.ReadBool(section, ResourceStrings.StringTable.Get(7546), false);
            // The stored name keeps line breaks as a token, which is turned back into
            // Environment.NewLine. This lets a multi-line name live in one settings value.
            CadSession.SessionState.PrintSettings.TkName = ini.ReadString(section, ResourceStrings.StringTable.Get(7566), ResourceStrings.StringTable.Get(7582))
                .Replace(marker, "")
                .Replace(ResourceStrings.StringTable.Get(7606), System.Environment.NewLine);
            CadSession.SessionState.PrintSettings.TkIdentifyWay = ini.ReadInteger(section, ResourceStrings.StringTable.Get(7622), 0);

            CadSession.SessionState.PrintSettings.SavePath = ini.ReadString(section, ResourceStrings.StringTable.Get(7652), CadSession.SessionState.DefaultSavePath);
            // Trailing backslashes are trimmed before the suffix is appended, so a path stored
            // with or without them gives the same result, as does one with several.
            CadSession.SessionState.PrintSettings.SavePath = CadSession.SessionState.PrintSettings.SavePath.TrimEnd(new char[] { '\\' }) + ResourceStrings.StringTable.Get(7680);

            CadSession.SessionState.PrintSettings.TkSetWay = ini.ReadInteger(section, ResourceStrings.StringTable.Get(4976), 0);
            CadSession.SessionState.PrintSettings.TkSetReference = ini.ReadInteger(section, ResourceStrings.StringTable.Get(4996), 0);
            // Paper length and width default to 420 and 297.
            CadSession.SessionState.PrintSettings.TkSetPaperLenght = ini.ReadInteger(section, ResourceStrings.StringTable.Get(5028), 420);
            CadSession.SessionState.PrintSettings.TkSetPaperWidth = ini.ReadInteger(section, ResourceStrings.StringTable.Get(5064), 297);

            // Each load replaces these arrays, so earlier entries are discarded. There are four
            // slots, indexed 0 to 3.
            CadSession.SessionState.PrintSettings.TkSetPoint = new CalsaTra.TSetPoint[4];
            CadSession.SessionState.PrintSettings.TkSetName = new CalsaTra.TSetName[4];
            CadSession.SessionState.PrintSettings.TkPageMargin = new int[4];
            for (int index = 0; index < 4; index++)
            {
                // The key is a prefix plus the slot index. Index 2 gives prefix followed by 2, and
                // each coordinate key then adds its own suffix.
                string pointKey = ResourceStrings.StringTable.Get(5098) + index;
                // Point2d takes X then Y, so the first read of each pair is the X coordinate.
                // Every coordinate defaults to 0.
                CadSession.SessionState.PrintSettings.TkSetPoint[index].MinPoint = new Autodesk.AutoCAD.Geometry.Point2d(
                    ini.ReadDouble(section, pointKey + ResourceStrings.StringTable.Get(5122), 0d),
                    ini.ReadDouble(section, pointKey + ResourceStrings.StringTable.Get(5134), 0d));
                CadSession.SessionState.PrintSettings.TkSetPoint[index].MaxPoint = new Autodesk.AutoCAD.Geometry.Point2d(
                    ini.ReadDouble(section, pointKey + ResourceStrings.StringTable.Get(5146), 0d),
                    ini.ReadDouble(section, pointKey + ResourceStrings.StringTable.Get(5158), 0d));
                // Name keys use a different prefix plus the index with no suffix, defaulting to an
                // empty name.
                CadSession.SessionState.PrintSettings.TkSetName[index].Name = ini.ReadString(section, ResourceStrings.StringTable.Get(5170) + index, "");
                // Margins use a third prefix plus the index and default to 0.
                CadSession.SessionState.PrintSettings.TkPageMargin[index] = ini.ReadInteger(section, ResourceStrings.StringTable.Get(7686) + index, 0);
            }
        }
    }
}
