/*
 * Managed copy of the shell's file information record; sequential layout and Unicode strings let
 * the wide SHGetFileInfo fill it.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// The shell's file information record that SHGetFileInfo fills.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct SHFILEINFO
    {
        public IntPtr HIcon;
        public IntPtr IIcon;
        public uint DwAttributes;

        /// <summary>
        /// Fixed 260-character buffer, the MAX_PATH size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SzDisplayName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string SzTypeName;
    }
}
