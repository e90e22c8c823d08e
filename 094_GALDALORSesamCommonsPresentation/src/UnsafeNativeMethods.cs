/*
 * Declares Win32 and COM entry points for sending window messages, freeing COM task memory and
 * browsing shell folders. It also declares the IMalloc interface, the BROWSEINFO structure and the
 * flag values used with SHBrowseForFolder. SHGetFolderPathEx is reachable only through a wrapper
 * that first checks the OS version with IsVista.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;



namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    internal class UnsafeNativeMethods
    {
        /// <summary>
        /// Signature for the folder-browser callback stored in BROWSEINFO.lpfn. lpData receives the
        /// BROWSEINFO.lParam value.
        /// </summary>
        public delegate int BrowseCallbackProc(IntPtr hwnd, int msg, IntPtr lParam, IntPtr lpData);
        private static readonly Version VistaOSVersion = new Version(6, 0);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// This overload marshals lParam as a string pointer using the CharSet.Auto encoding, which
        /// is Unicode on NT systems.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, string lParam);

        /// <summary>
        /// Frees memory from the COM task allocator, such as item ID lists returned by
        /// SHBrowseForFolder or SHILCreateFromPath.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
        public static extern void CoTaskMemFree(IntPtr pv);

        /// <summary>
        /// Returns the window holding mouse capture on the calling thread, or IntPtr.Zero if none
        /// does.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetCapture();

        /// <summary>
        /// True for any NT version of 6.0 or later, so later versions count as well. For example,
        /// version 10.0 gives true and 5.1 gives false.
        /// </summary>
        internal static bool IsVista
        {
            get
            {
                OperatingSystem system1 = Environment.OSVersion;
                return ((system1 != null)
                            && ((system1.Platform == PlatformID.Win32NT) && 
                                (system1.Version.CompareTo(VistaOSVersion) >= 0)));
            }
        }

        /// <summary>
        /// The method order must match the native vtable order. PreserveSig returns raw results
        /// instead of turning failure codes into exceptions.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00000002-0000-0000-c000-000000000046"),
            SuppressUnmanagedCodeSecurity()]
        public interface IMalloc
        {
            [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
            IntPtr Alloc(
                int cb);

            [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
            IntPtr Realloc(
                IntPtr pv,
                int cb);

            [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
            void Free(
                IntPtr pv);

            [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
            int GetSize(
                IntPtr pv);

            [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
            int DidAlloc(
                IntPtr pv);

            [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
            void HeapMinimize();
        }

        /// <summary>
        /// Values for BROWSEINFO.ulFlags, which can be combined with a bitwise OR.
        /// </summary>
        public class BrowseInfos
        {
            public const int HideNewFolderButton = 0x0200;
            public const int NewDialogStyle = 0x40;
        }

        /// <summary>
        /// Fields are laid out sequentially and must keep the native order. pszDisplayName must
        /// point to a caller-owned buffer that the shell fills with the selected item's display
        /// name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class BROWSEINFO
        {
            public IntPtr hwndOwner;
            public IntPtr pidlRoot;
            public IntPtr pszDisplayName;
            public string lpszTitle;
            public int ulFlags;
            public UnsafeNativeMethods.BrowseCallbackProc lpfn;
            public IntPtr lParam;
            public int iImage;
        }


        internal class Shell32
        {
            /// <summary>
            /// Returns an item ID list, or IntPtr.Zero if the user cancels. The caller frees the
            /// result with CoTaskMemFree.
            /// </summary>
            [DllImport("shell32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr SHBrowseForFolder([In] BROWSEINFO lpbi);

            [DllImport("shell32.dll")]
            public static extern int SHCreateShellItem(IntPtr pidlParent, IntPtr psfParent, IntPtr pidl, out FileDialogNative.IShellItem ppsi);

            /// <summary>
            /// The allocator comes back in the first element of a one-element array.
            /// </summary>
            [DllImport("shell32.dll")]
            public static extern int SHGetMalloc([Out, MarshalAs(UnmanagedType.LPArray)] IMalloc[] ppMalloc);
            
            /// <summary>
            /// Writes the file-system path into the buffer at pszPath, and returns false if the ID
            /// list is not a file-system location.
            /// </summary>
            [DllImport("shell32.dll", CharSet = CharSet.Auto)]
            public static extern bool SHGetPathFromIDList(IntPtr pidl, IntPtr pszPath);

            [DllImport("shell32.dll")]
            public static extern int SHGetSpecialFolderLocation(IntPtr hwnd, int csidl, ref IntPtr ppidl);

            [DllImport("shell32.dll", EntryPoint = "SHILCreateFromPath")]
            public static extern int SHILCreateFromPath([MarshalAs(UnmanagedType.LPWStr)]string pszPath, out IntPtr ppIdl, ref uint rgflnOut);

            /// <summary>
            /// Binding is deferred until the first call, so keeping the raw entry point private
            /// means only the version-checked wrapper can reach it.
            /// </summary>
            [DllImport("shell32.dll", EntryPoint = "SHGetFolderPathEx")]
            private static extern int SHGetFolderPathExPrivate(ref Guid rfid, uint dwFlags, IntPtr hToken, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszPath, uint cchPath);

            public static int SHGetFolderPathEx(ref Guid rfid, uint dwFlags, IntPtr hToken, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszPath, uint cchPath)
            {
                // Older systems get NotSupportedException before the entry point is resolved.
                if (!IsVista)
                {
                    throw new NotSupportedException();
                }
                return SHGetFolderPathExPrivate(ref rfid, dwFlags, hToken, pszPath, cchPath);
            }
        }
    }
}
