// The gdi32/user32 functions the native part of the module called to draw the renderer's overlay
// (DraleTix.VideoPlayer: DrawLine, DrawArc, FillPie, DrawString, GetOverlayDC).

internal partial class Module1
{
    /// <summary>
    /// Each import below sets SetLastError, so Marshal.GetLastWin32Error can read the Win32 error
    /// after a failed call. SuppressUnmanagedCodeSecurity skips the code-access security stack walk
    /// on every call. The uint colour is a COLORREF laid out as 0x00BBGGRR, so pure red is
    /// 0x000000FF. The pen handle must be released with DeleteObject once it is no longer selected
    /// into a DC.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreatePen", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe DraleTix.HPEN__* CreatePen(int style, int width, uint color);

    /// <summary>
    /// The brush fills the interior of shapes such as Pie. Like a pen, it must be selected out of
    /// every DC before DeleteObject can free it.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateSolidBrush", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe DraleTix.HBRUSH__* CreateSolidBrush(uint color);

    /// <summary>
    /// faceName must point to a null-terminated UTF-16 string, which matches the W entry point and
    /// the 16-bit C# char. A negative height asks for a character height rather than a cell height.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateFontW", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe DraleTix.HFONT__* CreateFontW(int height, int width, int escapement, int orientation, int weight, uint italic, uint underline, uint strikeOut, uint charSet, uint outPrecision, uint clipPrecision, uint quality, uint pitchAndFamily, char* faceName);

    /// <summary>
    /// Returns the object that was selected before, so a caller can select it back before deleting
    /// its own pen, brush or font. A selected object cannot be freed.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "SelectObject", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* SelectObject(DraleTix.HDC__* dc, void* gdiObject);

    /// <summary>
    /// Returns nonzero on success. It fails while the object is still selected into a DC.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int DeleteObject(void* gdiObject);

    /// <summary>
    /// Sets the current position that LineTo starts from. previousPoint may be null when the old
    /// position is not wanted.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "MoveToEx", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int MoveToEx(DraleTix.HDC__* dc, int x, int y, void* previousPoint);

    /// <summary>
    /// Draws with the selected pen from the current position up to the end point, without that
    /// point, and then moves the current position there.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "LineTo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int LineTo(DraleTix.HDC__* dc, int x, int y);

    /// <summary>
    /// Chooses the direction in which Arc and Pie run from the start radial to the end radial.
    /// Returns the previous direction, so the caller can restore it.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "SetArcDirection", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int SetArcDirection(DraleTix.HDC__* dc, int direction);

    /// <summary>
    /// Draws part of the ellipse that fits the bounding rectangle. It starts where the line from
    /// the centre through (xStart, yStart) meets the ellipse and ends at the matching point for
    /// (xEnd, yEnd).
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "Arc", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int Arc(DraleTix.HDC__* dc, int left, int top, int right, int bottom, int xStart, int yStart, int xEnd, int yEnd);

    /// <summary>
    /// Draws the wedge between the two radials with the selected pen and fills it with the selected
    /// brush. FillPie depends on selecting a brush first.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "Pie", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int Pie(DraleTix.HDC__* dc, int left, int top, int right, int bottom, int xRadial1, int yRadial1, int xRadial2, int yRadial2);

    /// <summary>
    /// Returns the previous background colour, which is used behind text when the background mode
    /// is opaque.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "SetBkColor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint SetBkColor(DraleTix.HDC__* dc, uint color);

    /// <summary>
    /// Returns the previous text colour, so the caller can put it back after drawing.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "SetTextColor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint SetTextColor(DraleTix.HDC__* dc, uint color);

    /// <summary>
    /// length counts UTF-16 characters and the text need not be null-terminated. The selected font,
    /// text colour and background colour apply.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "TextOutW", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int TextOutW(DraleTix.HDC__* dc, int x, int y, char* text, int length);

    /// <summary>
    /// Creates a memory DC matching the given DC. Drawing on it goes to whatever bitmap is selected
    /// into it.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe DraleTix.HDC__* CreateCompatibleDC(DraleTix.HDC__* dc);

    /// <summary>
    /// Pass the screen or window DC here, not a fresh memory DC. A new memory DC holds a one-by-one
    /// monochrome bitmap, so a bitmap made from it would be monochrome.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe DraleTix.HBITMAP__* CreateCompatibleBitmap(DraleTix.HDC__* dc, int width, int height);

    /// <summary>
    /// A null window gives the DC of the whole screen. Every DC taken here must be given back with
    /// ReleaseDC.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDC", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe DraleTix.HDC__* GetDC(DraleTix.HWND__* window);

    /// <summary>
    /// Frees a DC from GetDC; the window must be the same one that was passed to GetDC. Returns 1
    /// when the DC was released.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ReleaseDC", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int ReleaseDC(DraleTix.HWND__* window, DraleTix.HDC__* dc);
}
