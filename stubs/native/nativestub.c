/*
 * Stand-in for the native DLLs the plug-in calls through DllImport: Windows' user32.dll, gdi32.dll,
 * winspool.drv and shlwapi.dll, AutoCAD's exports (acad.exe, accore.dll, acdb16.dll .. acdb20.dll) and the
 * maker's BelrevelData32.dll/BelrevelData64.dll. Mono reaches it under those names through the dllmap in
 * src/MelroNix.dll.config. Whatever needs the process's windows or the active drawing is asked of managed
 * code, which registers one callback at start (stubs/AcadStub/NativeBridge.cs). Strings are UTF-16, as the
 * callers' CharSet.Unicode sends them; CharSet.Auto and Ansi strings come as UTF-8 under Mono.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <string.h>
#include <stdio.h>
#include <dlfcn.h>
#include <link.h>

#if defined(__i386__)
#define STDCALL __attribute__((stdcall))
#else
#define STDCALL
#endif
#define ALIAS(name) __attribute__((alias(#name)))

typedef uint16_t wchar;

/* The operations the managed callback serves (NativeBridge.Op). */
enum
{
    OP_SEND, OP_POST, OP_RECT, OP_SETPOS, OP_FOCUS, OP_CAPTURE, OP_LONG, OP_KEY, OP_METRIC, OP_TOCLIENT,
    OP_PARENT, OP_GETDC, OP_FONT, OP_FONT8, OP_SELECT, OP_TEXTCOLOR, OP_BKMODE, OP_TEXT, OP_TEXT8, OP_PRINTER, OP_ADDFORM,
    OP_DELFORM, OP_COMMAND, OP_COMMAND8, OP_DBMOD, OP_GETVIEW, OP_SETVIEW, OP_DWGVIEW, OP_PLOTTER, OP_FIND, OP_OLEDIALOG,
    OP_RELEASEDC
};

typedef intptr_t (*callback_fn)(int op, intptr_t a, intptr_t b, intptr_t c, intptr_t d);
static callback_fn managed;

void NativeStub_Register(callback_fn fn) { managed = fn; }
callback_fn NativeStub_Callback(void) { return managed; }

/* Mono loads the copy beside each calling assembly (the host's, the plug-in's folder...), so a copy that was
 * not registered itself takes the callback from a copy that was. */
static int find_registered(struct dl_phdr_info *info, size_t size, void *data)
{
    void *other;
    callback_fn (*get)(void);
    if (!strstr(info->dlpi_name, "libnativestub.so") || !(other = dlopen(info->dlpi_name, RTLD_LAZY | RTLD_NOLOAD)))
        return 0;
    get = (callback_fn (*)(void))dlsym(other, "NativeStub_Callback");
    if (get) *(callback_fn *)data = get();
    dlclose(other);
    return *(callback_fn *)data != 0;
}

static intptr_t call(int op, intptr_t a, intptr_t b, intptr_t c, intptr_t d)
{
    if (!managed) dl_iterate_phdr(find_registered, &managed);
    return managed ? managed(op, a, b, c, d) : 0;
}

/* ---- user32.dll ---- */

intptr_t SendMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    return call(OP_SEND, hwnd, msg, wparam, lparam);
}
intptr_t SendMessageW(intptr_t, uint32_t, intptr_t, intptr_t) ALIAS(SendMessage);
intptr_t SendMessageA(intptr_t, uint32_t, intptr_t, intptr_t) ALIAS(SendMessage);

int PostMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    return (int)call(OP_POST, hwnd, msg, wparam, lparam);
}
int PostMessageW(intptr_t, uint32_t, intptr_t, intptr_t) ALIAS(PostMessage);
int PostMessageA(intptr_t, uint32_t, intptr_t, intptr_t) ALIAS(PostMessage);

intptr_t FindWindowW(const wchar *class_name, const wchar *title) { return call(OP_FIND, (intptr_t)class_name, (intptr_t)title, 0, 0); }

/* rect: left, top, right, bottom in screen coordinates. */
int GetWindowRect(intptr_t hwnd, int32_t *rect) { return (int)call(OP_RECT, hwnd, (intptr_t)rect, 0, 0); }

int SetWindowPos(intptr_t hwnd, intptr_t after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags)
{
    int32_t pos[5] = { x, y, cx, cy, (int32_t)flags };
    return (int)call(OP_SETPOS, hwnd, after, (intptr_t)pos, 0);
}

intptr_t SetFocus(intptr_t hwnd) { return call(OP_FOCUS, hwnd, 0, 0, 0); }
int ReleaseCapture(void) { return (int)call(OP_CAPTURE, 0, 0, 0, 0); }
intptr_t SetParent(intptr_t child, intptr_t parent) { return call(OP_PARENT, child, parent, 0, 0); }

int32_t GetWindowLong(intptr_t hwnd, int32_t index) { return (int32_t)call(OP_LONG, hwnd, index, 0, 0); }
int32_t GetWindowLongW(intptr_t, int32_t) ALIAS(GetWindowLong);
int32_t GetWindowLongA(intptr_t, int32_t) ALIAS(GetWindowLong);

int16_t GetAsyncKeyState(int32_t key) { return (int16_t)call(OP_KEY, key, 0, 0, 0); }
int32_t GetSystemMetrics(int32_t index) { return (int32_t)call(OP_METRIC, index, 0, 0, 0); }

/* point: x, y; screen coordinates in, client coordinates of hwnd out. */
int ScreenToClient(intptr_t hwnd, int32_t *point) { return (int)call(OP_TOCLIENT, hwnd, (intptr_t)point, 0, 0); }

/* ---- gdi32.dll: a device context and a font are handles that managed code keeps ---- */

intptr_t GetDC(intptr_t hwnd) { return call(OP_GETDC, hwnd, 0, 0, 0); }
int ReleaseDC(intptr_t hwnd, intptr_t dc) { return (int)call(OP_RELEASEDC, hwnd, dc, 0, 0); }

/* The W forms take UTF-16 text and count characters; the plain (ANSI) forms take UTF-8 under Mono and count its
 * bytes. */
int32_t CreateFontW(int32_t height, int32_t width, int32_t escapement, int32_t orientation, int32_t weight,
                    uint32_t italic, uint32_t underline, uint32_t strikeout, uint32_t charset, uint32_t outprecision,
                    uint32_t clipprecision, uint32_t quality, uint32_t pitch, const wchar *face)
{
    return (int32_t)call(OP_FONT, height, weight, italic, (intptr_t)face);
}

int32_t CreateFont(int32_t height, int32_t width, int32_t escapement, int32_t orientation, int32_t weight,
                   uint32_t italic, uint32_t underline, uint32_t strikeout, uint32_t charset, uint32_t outprecision,
                   uint32_t clipprecision, uint32_t quality, uint32_t pitch, const char *face)
{
    return (int32_t)call(OP_FONT8, height, weight, italic, (intptr_t)face);
}
int32_t CreateFontA(int32_t, int32_t, int32_t, int32_t, int32_t, uint32_t, uint32_t, uint32_t, uint32_t, uint32_t,
                    uint32_t, uint32_t, uint32_t, const char *) ALIAS(CreateFont);

intptr_t SelectObject(intptr_t dc, intptr_t object) { return call(OP_SELECT, dc, object, 0, 0); }
int32_t SetTextColor(intptr_t dc, int32_t color) { return (int32_t)call(OP_TEXTCOLOR, dc, color, 0, 0); }
int32_t SetBkMode(intptr_t dc, int32_t mode) { return (int32_t)call(OP_BKMODE, dc, mode, 0, 0); }

int TextOutW(intptr_t dc, int32_t x, int32_t y, const wchar *text, int32_t length)
{
    int32_t n = 0, xy[2] = { x, y };
    while (n < length && text[n]) n++;
    return (int)call(OP_TEXT, dc, (intptr_t)xy, (intptr_t)text, n);
}

int TextOut(intptr_t dc, int32_t x, int32_t y, const char *text, int32_t length)
{
    int32_t xy[2] = { x, y };
    return (int)call(OP_TEXT8, dc, (intptr_t)xy, (intptr_t)text, length);
}
int TextOutA(intptr_t, int32_t, int32_t, const char *, int32_t) ALIAS(TextOut);

/* ---- winspool.drv: printers and their forms are the AutoCAD stand-in's plot devices and media ---- */

#define MAX_PRINTERS 16
static wchar printers[MAX_PRINTERS][260];

int OpenPrinter(const wchar *name, intptr_t *handle, void *defaults)
{
    int i, n = 0;
    *handle = 0;
    if (!name || !call(OP_PRINTER, (intptr_t)name, 0, 0, 0)) return 0;
    for (i = 0; i < MAX_PRINTERS && printers[i][0]; i++) ;
    if (i == MAX_PRINTERS) return 0;
    while (name[n] && n < 259) { printers[i][n] = name[n]; n++; }
    printers[i][n] = 0;
    *handle = i + 1;
    return 1;
}
int OpenPrinterW(const wchar *, intptr_t *, void *) ALIAS(OpenPrinter);

static const wchar *printer(intptr_t handle)
{
    return handle > 0 && handle <= MAX_PRINTERS && printers[handle - 1][0] ? printers[handle - 1] : 0;
}

int ClosePrinter(intptr_t handle)
{
    if (!printer(handle)) return 0;
    printers[handle - 1][0] = 0;
    return 1;
}

/* FORM_INFO_1: flags, name, size and imageable area in thousandths of a millimetre. */
typedef struct { uint32_t flags; const wchar *name; int32_t width, height; int32_t area[4]; } form_info;

int AddForm(intptr_t handle, uint32_t level, const form_info *form)
{
    if (!printer(handle) || level != 1 || !form->name) return 0;
    return (int)call(OP_ADDFORM, (intptr_t)printer(handle), (intptr_t)form->name, form->width, form->height);
}
int AddFormW(intptr_t, uint32_t, const form_info *) ALIAS(AddForm);

int DeleteForm(intptr_t handle, const wchar *name)
{
    if (!printer(handle) || !name) return 0;
    return (int)call(OP_DELFORM, (intptr_t)printer(handle), (intptr_t)name, 0, 0);
}
int DeleteFormW(intptr_t, const wchar *) ALIAS(DeleteForm);

#define DEVMODEW_SIZE 220
#define DM_OUT_BUFFER 2

/* Mode 0 asks for the DEVMODEW size; with DM_OUT_BUFFER the device's name and size are written out.
 * The stand-in devices have no driver dialog, so a prompt is answered as confirmed (IDOK). */
int32_t DocumentProperties(intptr_t hwnd, intptr_t handle, const wchar *name, uint8_t *out, void *in, uint32_t mode)
{
    int n;
    if (!printer(handle)) return -1;
    if (mode == 0) return DEVMODEW_SIZE;
    if ((mode & DM_OUT_BUFFER) && out)
    {
        memset(out, 0, DEVMODEW_SIZE);
        for (n = 0; n < 31 && printer(handle)[n]; n++) memcpy(out + 2 * n, printer(handle) + n, 2);
        out[68] = DEVMODEW_SIZE;
    }
    return 1;
}
int32_t DocumentPropertiesW(intptr_t, intptr_t, const wchar *, uint8_t *, void *, uint32_t) ALIAS(DocumentProperties);

/* ---- shlwapi.dll ---- */

static wchar lower(wchar c) { return c >= 'A' && c <= 'Z' ? c + 32 : c; }
static int digit(wchar c) { return c >= '0' && c <= '9'; }

/* Compares as Explorer sorts names: runs of digits by their value ("a2" before "a10"), the rest without case. */
int StrCmpLogicalW(const wchar *a, const wchar *b)
{
    while (*a && *b)
    {
        if (digit(*a) && digit(*b))
        {
            const wchar *x = a, *y = b;
            int lx, ly, d = 0;
            while (*x == '0') x++;
            while (*y == '0') y++;
            for (lx = 0; digit(x[lx]); lx++) ;
            for (ly = 0; digit(y[ly]); ly++) ;
            if (lx != ly) return lx < ly ? -1 : 1;
            for (int i = 0; i < lx && !d; i++) d = x[i] - y[i];
            if (d) return d < 0 ? -1 : 1;
            a = x + lx;
            b = y + ly;
        }
        else
        {
            if (lower(*a) != lower(*b)) return lower(*a) < lower(*b) ? -1 : 1;
            a++;
            b++;
        }
    }
    return *a ? 1 : *b ? -1 : 0;
}

/* ---- acad.exe, accore.dll, acdbNN.dll (the dllmap gives the mangled names these short ones) ---- */

int acedGetCurrentView(intptr_t view, intptr_t viewport) { return (int)call(OP_GETVIEW, view, 0, 0, 0); }
int acedSetCurrentView(intptr_t view, intptr_t viewport) { return (int)call(OP_SETVIEW, view, viewport, 0, 0); }

/* The drawing's view object; callers read the window handle at offset 32. */
static intptr_t dwg_view[16];

intptr_t acedGetAcadDwgView(void)
{
    dwg_view[32 / sizeof(intptr_t)] = call(OP_DWGVIEW, 0, 0, 0, 0);
    return (intptr_t)dwg_view;
}

int acedPostCommand(const char *command) { return (int)call(OP_COMMAND8, (intptr_t)command, 0, 0, 0); }
int32_t acdbSetDbmod(intptr_t database, int32_t value) { return (int32_t)call(OP_DBMOD, database, value, 0, 0); }

/* ---- BelrevelData32.dll / BelrevelData64.dll ---- */

/* An OLE VARIANT: its type, then the value at offset 8 (16 bytes in all on 32-bit, 24 on 64-bit). */
typedef struct
{
    uint16_t vt, reserved[3];
    union { int8_t i1; uint8_t u1; int16_t i2; uint16_t u2; int32_t i4; uint32_t u4; int64_t i8; uint64_t u8;
            float r4; double r8; const wchar *bstr; void *record[2]; };
} variant;

enum { VT_I2 = 2, VT_I4 = 3, VT_R4 = 4, VT_R8 = 5, VT_BSTR = 8, VT_BOOL = 11, VT_I1 = 16, VT_UI1, VT_UI2, VT_UI4,
       VT_I8, VT_UI8, VT_INT, VT_UINT };

#define TEXT_MAX 4096
static wchar text[TEXT_MAX];
static int32_t result;

static int same(const wchar *a, const char *b)
{
    while (*a && *a == (wchar)*b) { a++; b++; }
    return *a == 0 && *b == 0;
}

/* Appends the variant's value as .NET's String.Format would write it. */
static int append(wchar *out, int n, const variant *v)
{
    char s[64] = "";
    int i;
    if (v->vt == VT_BSTR)
    {
        for (i = 0; v->bstr && v->bstr[i] && n < TEXT_MAX - 1; i++) out[n++] = v->bstr[i];
        return n;
    }
    switch (v->vt)
    {
    case VT_BOOL: strcpy(s, v->i2 ? "True" : "False"); break;
    case VT_I1: sprintf(s, "%d", v->i1); break;
    case VT_UI1: sprintf(s, "%u", v->u1); break;
    case VT_I2: sprintf(s, "%d", v->i2); break;
    case VT_UI2: sprintf(s, "%u", v->u2); break;
    case VT_I4: case VT_INT: sprintf(s, "%d", v->i4); break;
    case VT_UI4: case VT_UINT: sprintf(s, "%u", v->u4); break;
    case VT_I8: sprintf(s, "%lld", (long long)v->i8); break;
    case VT_UI8: sprintf(s, "%llu", (unsigned long long)v->u8); break;
    case VT_R4: sprintf(s, "%.7g", v->r4); break;
    case VT_R8: sprintf(s, "%.15g", v->r8); break;
    }
    for (i = 0; s[i] && n < TEXT_MAX - 1; i++) out[n++] = (wchar)s[i];
    return n;
}

/* Fills a LISP expression's {n} with the arguments ({{ and }} stand for braces) and runs it in the host. */
static int32_t run_lisp(const wchar *format, const variant *args, int count)
{
    int n = 0;
    while (*format && n < TEXT_MAX - 1)
    {
        if ((format[0] == '{' && format[1] == '{') || (format[0] == '}' && format[1] == '}'))
        {
            text[n++] = *format;
            format += 2;
        }
        else if (format[0] == '{' && digit(format[1]))
        {
            int index = 0;
            for (format++; digit(*format); format++) index = index * 10 + (*format - '0');
            if (*format == '}') format++;
            if (index < count) n = append(text, n, &args[index]);
        }
        else text[n++] = *format++;
    }
    text[n] = 0;
    return (int32_t)call(OP_COMMAND, (intptr_t)text, 0, 0, 0);
}

/*
 * The maker's bridge into AutoCAD. It is declared two ways: (function name, count, arguments) by the
 * MelroNix part and (LISP expression, arguments, count) by the CalsaTra part; a LISP expression starts
 * with "(". The arguments are an array of VARIANTs. The answer is a pointer to the result.
 */
STDCALL intptr_t BelrevelDataFunc(const wchar *name, intptr_t second, intptr_t third)
{
    const variant *args;
    int count;
    if (name[0] == '(')
    {
        result = run_lisp(name, (const variant *)second, (int)third);
        return (intptr_t)&result;
    }
    count = (int)second;
    args = (const variant *)third;
    if (same(name, "GetDefCharset") && count > 0 && args[0].vt == VT_BSTR)
    {
        /* Sends a command string to the active drawing. */
        result = (int32_t)call(OP_COMMAND, (intptr_t)args[0].bstr, 0, 0, 0);
    }
    else if (same(name, "GetCombineMode") && count > 1 && args[0].vt == VT_BSTR)
    {
        /* A database, given by its pointer's decimal text, gets its modified flag set to the value. */
        long long database = 0;
        int negative = args[0].bstr[0] == '-';
        for (const wchar *c = args[0].bstr + negative; digit(*c); c++) database = database * 10 + (*c - '0');
        result = (int32_t)call(OP_DBMOD, (intptr_t)(negative ? -database : database), args[1].i4, 0, 0);
    }
    else if (same(name, "acedSetUsingOleDlg") && count > 0)
    {
        /* Switches whether pasting OLE objects shows its dialog; answers the former setting. */
        result = (int32_t)call(OP_OLEDIALOG, args[0].i2 != 0, 0, 0, 0);
    }
    else if (count == 1 && args[0].vt == VT_BSTR)
    {
        /* The plotter lookup (its name is held in the program's string table): a device's configuration
         * file gives the name of the plotter it drives. */
        memset(text, 0, sizeof text);
        call(OP_PLOTTER, (intptr_t)args[0].bstr, (intptr_t)text, TEXT_MAX - 1, 0);
        return (intptr_t)text;
    }
    else
    {
        /* CheckAutoCADSoft and any other registration query: this stand-in is not registered. */
        result = 0;
    }
    return (intptr_t)&result;
}
