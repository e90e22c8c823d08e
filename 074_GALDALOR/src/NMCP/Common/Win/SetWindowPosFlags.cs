/*
 * Flag values for the uFlags argument of Win32 SetWindowPos. Flags combine with the | operator;
 * for example, SWP_NOSIZE | SWP_NOMOVE = 0x0003 keeps the window's size and position and changes
 * only z-order or visibility.
 */
using System;
namespace GALDALOR.NMCP.Common.Win
{
    [Flags]
    internal enum SetWindowPosFlags : int
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
        SWP_NOZORDER = 0x0004,
        SWP_NOREDRAW = 0x0008,
        SWP_NOACTIVATE = 0x0010,
        SWP_FRAMECHANGED = 0x0020,
        SWP_SHOWWINDOW = 0x0040,
        SWP_HIDEWINDOW = 0x0080,
        SWP_NOCOPYBITS = 0x0100,
        SWP_NOOWNERZORDER = 0x0200,
        SWP_NOSENDCHANGING = 0x0400,
        SWP_DEFERERASE = 0x2000,
        SWP_ASYNCWINDOWPOS = 0x4000
    }
}
