/*
 * Starts a child process through the Win32 CreateProcess call, with its STARTUPINFO naming a
 * separate desktop, so any windows the child opens appear on that desktop and not on the caller's.
 * Start first calls EnsureDesktop, which creates the desktop under a lock and keeps its handle in
 * a static field that all later calls share. Start then builds a Unicode environment block from
 * the ProcessStartInfo variables and assembles a command line. It creates the process and returns
 * a Process object looked up by the new process id. Of the ProcessStartInfo, Start reads only
 * FileName, Arguments, WorkingDirectory and EnvironmentVariables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace GALDALOR.Obrezo.Hull.SpreadsheetLauncher
{
    /// <summary>
    /// Starts a process on an isolated Windows Desktop so it cannot raise
    /// UI windows (MessageBox, dialogs) that would block an automated test
    /// runner running in a different desktop context.
    /// </summary>
    static class IsolatedDesktopProcess
    {
        /// <summary>
        /// The same constant is passed to CreateDesktop and to STARTUPINFO.lpDesktop, so the child
        /// starts on the desktop created here.
        /// </summary>
        private const string DesktopName = "HullSpreadsheetTestDesktop";
        /// <summary>
        /// Tells CreateProcess that the environment block is UTF-16, which matches the string
        /// marshalled through the CharSet.Unicode import.
        /// </summary>
        private const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;

        /// <summary>
        /// Zero means the desktop has not been created yet. Once it is set, the handle is kept for
        /// the life of the process and reused by every Start. Reads and writes happen only under
        /// _lock.
        /// </summary>
        private static IntPtr _desktopHandle = IntPtr.Zero;
        private static readonly object _lock = new object();

        // DESKTOP_ACCESS flags
        private const uint DESKTOP_CREATEWINDOW = 0x0002;
        /// <summary>
        /// These bits are OR-ed into the access mask requested from CreateDesktop: 0x0002 | 0x0001
        /// | 0x0080 | 0x0100 = 0x0183.
        /// </summary>
        private const uint DESKTOP_READOBJECTS = 0x0001;
        private const uint DESKTOP_WRITEOBJECTS = 0x0080;
        private const uint DESKTOP_SWITCHDESKTOP = 0x0100;

        /// <summary>
        /// Sequential layout keeps the fields in native order, so the out parameter of
        /// CreateProcess fills them correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        /// <summary>
        /// With CharSet.Unicode, the string fields marshal as wide-character pointers. This matches
        /// the Unicode CreateProcess entry point selected by the import's CharSet.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct STARTUPINFO
        {
            /// <summary>
            /// Must hold the size of the structure. Start sets it with Marshal.SizeOf before the
            /// call.
            /// </summary>
            public int cb;
            public string lpReserved;
            public string lpDesktop;       // Set to our isolated desktop name
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars;
            public int dwFillAttribute;
            public int dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error return the native error code after a failed
        /// call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateProcess(
            string lpApplicationName,
            string lpCommandLine,
            IntPtr lpProcessAttributes,
            IntPtr lpThreadAttributes,
            bool bInheritHandles,
            uint dwCreationFlags,
            string lpEnvironment,
            string lpCurrentDirectory,
            [In] ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Returns a zero handle on failure. EnsureDesktop checks for that.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateDesktop(
            string lpszDesktop,
            string lpszDevice,
            IntPtr pDevmode,
            uint dwFlags,
            uint dwDesiredAccess,
            IntPtr lpsa);

        /// <summary>
        /// Starts the specified process on an isolated desktop.
        /// The child process and any UI it creates will live on this
        /// separate desktop instead of the parent's interactive desktop.
        /// </summary>
        public static Process Start(ProcessStartInfo startInfo)
        {
            // Must run before CreateProcess, because lpDesktop refers to the desktop only by name.
            EnsureDesktop();

            var si = new STARTUPINFO();
            si.cb = Marshal.SizeOf(si);
            si.lpDesktop = DesktopName;

            // ProcessStartInfo.EnvironmentVariables starts from the current process environment
            // plus any additions. The child receives exactly this set.
            string envBlock = CreateEnvironmentBlock(startInfo.EnvironmentVariables);
            uint flags = CREATE_UNICODE_ENVIRONMENT;

            // The file name is quoted so a path with spaces stays one token, and the arguments
            // follow unchanged. For example, C:\Program Files\x.exe with /x "a.xlsm" gives
            // "C:\Program Files\x.exe" /x "a.xlsm". lpApplicationName is null, so CreateProcess
            // takes the executable from this first token.
            string commandLine = "\"" + startInfo.FileName + "\" " + startInfo.Arguments;

            // Handles are not inherited. An empty working directory becomes null, and the child
            // then uses the caller's current directory.
            if (!CreateProcess(
                null,
                commandLine,
                IntPtr.Zero,
                IntPtr.Zero,
                false,
                flags,
                envBlock,
                string.IsNullOrEmpty(startInfo.WorkingDirectory) ? null : startInfo.WorkingDirectory,
                ref si,
                out var pi))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(),
                    "Failed to create process on isolated desktop.");
            }

            // Only the process is needed, so the primary thread handle is closed at once.
            CloseHandle(pi.hThread);
            var proc = Process.GetProcessById(pi.dwProcessId);
            // Reading Handle makes the Process object open its own handle while pi.hProcess still
            // holds the child. Only then is the CreateProcess handle closed.
            _ = proc.Handle;
            CloseHandle(pi.hProcess);
            return proc;
        }

        private static void EnsureDesktop()
        {
            lock (_lock)
            {
                // Only the first successful call creates the desktop. If creation fails, the
                // handle stays zero and the next Start tries again.
                if (_desktopHandle == IntPtr.Zero)
                {
                    _desktopHandle = CreateDesktop(
                        DesktopName, null, IntPtr.Zero, 0,
                        DESKTOP_CREATEWINDOW | DESKTOP_READOBJECTS | DESKTOP_WRITEOBJECTS | DESKTOP_SWITCHDESKTOP,
                        IntPtr.Zero);
                    if (_desktopHandle == IntPtr.Zero)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error(),
                            "Failed to create isolated desktop for spreadsheet tests.");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the double-NUL-terminated block. Each entry is written as KEY=VALUE followed by
        /// NUL, in ordinal case-insensitive key order, and one extra NUL ends the block. For
        /// example, {B=2, a=1} becomes "a=1\0B=2\0\0".
        /// </summary>
        private static string CreateEnvironmentBlock(System.Collections.Specialized.StringDictionary vars)
        {
            var sorted = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in vars.Keys)
            {
                // Keys that differ only in case collapse into one entry, and the later one wins. A
                // null value appends nothing, which yields "KEY=".
                sorted[key] = vars[key]!;
            }

            var sb = new StringBuilder();
            foreach (var kv in sorted)
            {
                sb.Append(kv.Key);
                sb.Append('=');
                sb.Append(kv.Value);
                sb.Append('\0');
            }
            sb.Append('\0'); // extra terminator
            return sb.ToString();
        }
    }
}
