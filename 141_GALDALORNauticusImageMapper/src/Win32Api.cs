/*
 * Declares the user32 and gdi32 entry points used here and the two structs they exchange.
 * WindowFromPoint takes a Win32Point by value, GetWindowRect fills a Win32Rect through an out
 * parameter, SetForegroundWindow acts on a window handle and DeleteObject releases a GDI handle.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.ImageMapper.Win32Api
{
    /// <summary>
    /// Sequential layout passes X then Y as two 4-byte ints, in declared order, to the native call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32Point
    {
        public int X;
        public int Y;

        public Win32Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// The native call fills these fields by position, so the order Left, Top, Right, Bottom must
    /// stay as declared.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// The user32 window calls used when capturing the screen.
    /// </summary>
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(Win32Point point);

        /// <summary>
        /// MarshalAs Bool converts the 4-byte Win32 BOOL result to a .NET bool.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(IntPtr hWnd, out Win32Rect rect);
    }
}

namespace GALDALOR.Nauticus.ImageMapper.Win32Api
{
    public static class Gdi32
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
