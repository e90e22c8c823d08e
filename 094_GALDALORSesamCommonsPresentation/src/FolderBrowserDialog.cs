/*
 * ShowDialog asks the user for a folder through the shell folder picker and returns the chosen
 * path. It resolves RootFolder to an item ID list, then fills a BROWSEINFO with the flags, the
 * owner window, a path buffer and the callback, and blocks in SHBrowseForFolder. While the dialog
 * is open the shell calls OnBrowseEvent, which preselects SelectedPath at start and sets OK's
 * state as the selection moves. Afterwards the picked ID list is turned into a path in the same
 * buffer, and the finally block frees the native memory whether a folder was picked or not.
 */
namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// Asks the user for a folder through the shell folder browser (SHBrowseForFolder), below RootFolder,
    /// starting at SelectedPath; OK is enabled only for items that are file system folders.
    /// </summary>
    public class FolderBrowserDialog
    {
        /// <summary>
        /// Held while the dialog is open, so the collector does not take the callback native code calls.
        /// </summary>
        private UnsafeNativeMethods.BrowseCallbackProc callback;

        public FolderBrowserDialog()
        {
            this.Description = string.Empty;
            this.SelectedPath = string.Empty;
            this.RootFolder = Environment.SpecialFolder.Desktop;
            this.ShowNewFolderButton = true;
        }

        public string Description { get; set; }

        public Environment.SpecialFolder RootFolder { get; set; }

        public string SelectedPath { get; set; }

        public bool ShowNewFolderButton { get; set; }

        /// <summary>
        /// True when a folder was chosen (SelectedPath then holds it), false when the user cancelled.
        /// </summary>
        public bool? ShowDialog()
        {
            IntPtr root = IntPtr.Zero;
            // A special folder with no location falls back to the desktop, and the dialog throws
            // only when that also fails.
            UnsafeNativeMethods.Shell32.SHGetSpecialFolderLocation(IntPtr.Zero, (int)this.RootFolder, ref root);
            if (root == IntPtr.Zero)
            {
                UnsafeNativeMethods.Shell32.SHGetSpecialFolderLocation(IntPtr.Zero, NativeMethods.CSIDL_DESKTOP, ref root);
                if (root == IntPtr.Zero)
                {
                    throw new InvalidOperationException("The root folder of the folder browser cannot be found.");
                }
            }

            int flags = UnsafeNativeMethods.BrowseInfos.NewDialogStyle;
            if (!this.ShowNewFolderButton)
            {
                flags |= UnsafeNativeMethods.BrowseInfos.HideNewFolderButton;
            }

            // With no application or no main window the owner handle stays zero.
            Window owner = Application.Current != null ? Application.Current.MainWindow : null;
            IntPtr pidl = IntPtr.Zero;
            // Room for MAX_PATH characters plus the terminator at the platform's char size; the
            // shell first writes the display name here, and SHGetPathFromIDList later overwrites
            // it with the full path.
            IntPtr buffer = Marshal.AllocHGlobal((NativeMethods.MAX_PATH + 1) * Marshal.SystemDefaultCharSize);
            try
            {
                this.callback = this.OnBrowseEvent;
                var info = new UnsafeNativeMethods.BROWSEINFO
                {
                    hwndOwner = owner != null ? new WindowInteropHelper(owner).Handle : IntPtr.Zero,
                    pidlRoot = root,
                    pszDisplayName = buffer,
                    lpszTitle = this.Description,
                    ulFlags = flags,
                    lpfn = this.callback
                };
                pidl = UnsafeNativeMethods.Shell32.SHBrowseForFolder(info);
                // A zero ID list means the user cancelled, and an item without a file system path
                // yields no path; both cases return false and leave SelectedPath unchanged.
                if (pidl == IntPtr.Zero || !UnsafeNativeMethods.Shell32.SHGetPathFromIDList(pidl, buffer))
                {
                    return false;
                }

                this.SelectedPath = Marshal.PtrToStringAuto(buffer);
                return true;
            }
            finally
            {
                UnsafeNativeMethods.CoTaskMemFree(root);
                if (pidl != IntPtr.Zero)
                {
                    UnsafeNativeMethods.CoTaskMemFree(pidl);
                }

                Marshal.FreeHGlobal(buffer);
                this.callback = null;
            }
        }

        private int OnBrowseEvent(IntPtr hwnd, int msg, IntPtr lParam, IntPtr lpData)
        {
            var handle = new HandleRef(null, hwnd);
            // A wParam of 1 tells the shell that lParam is a path string rather than an ID list.
            if (msg == NativeMethods.BFFM_INITIALIZED && !string.IsNullOrEmpty(this.SelectedPath))
            {
                UnsafeNativeMethods.SendMessage(handle, NativeMethods.BFFM_SETSELECTION, 1, this.SelectedPath);
            }
            else if (msg == NativeMethods.BFFM_SELCHANGED && lParam != IntPtr.Zero)
            {
                // The scratch buffer, freed at once, serves only to learn whether the new item has
                // a file system path; that answer enables or disables OK.
                IntPtr path = Marshal.AllocHGlobal((NativeMethods.MAX_PATH + 1) * Marshal.SystemDefaultCharSize);
                bool isFolder = UnsafeNativeMethods.Shell32.SHGetPathFromIDList(lParam, path);
                Marshal.FreeHGlobal(path);
                UnsafeNativeMethods.SendMessage(handle, NativeMethods.BFFM_ENABLEOK, 0, isFolder ? 1 : 0);
            }

            return 0;
        }
    }
}
