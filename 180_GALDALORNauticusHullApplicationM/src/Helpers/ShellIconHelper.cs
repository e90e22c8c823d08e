/*
 * Asks the Windows shell, through SHGetFileInfo, for the small icon of a path and turns it into a
 * WPF BitmapSource for the browse tree. The native icon handle lives only inside the one call: it
 * is converted and then destroyed before the method returns, so callers hold only the managed
 * bitmap.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    /// <summary>
    /// The shell's small icon of a drive, folder or file, shown beside it in the browse tree.
    /// </summary>
    public static class ShellIconHelper
    {
        /// <summary>
        /// Field order, field types and the fixed inline string sizes must match the native shell
        /// structure, because SHGetFileInfo writes into it by layout. CharSet.Auto here and on the
        /// import keeps the string width of both in step.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_SMALLICON = 0x1;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO info, uint infoSize, uint flags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr icon);

        /// <summary>
        /// Null when the shell has no icon for the path.
        /// </summary>
        public static BitmapSource GetSystemImageSource(string path)
        {
            var info = new SHFILEINFO();
            // A zero return and a zero handle both mean no icon, so both are tested. Only the icon
            // flags are passed, so the other fields of info are never read.
            if (SHGetFileInfo(path, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_SMALLICON) == IntPtr.Zero || info.hIcon == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                return Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                // The caller of SHGetFileInfo must free the icon handle; the finally releases it
                // even when the conversion throws.
                DestroyIcon(info.hIcon);
            }
        }
    }
}
