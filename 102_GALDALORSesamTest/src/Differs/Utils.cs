/*
 * Launches an executable on a newly created named desktop instead of the caller's own desktop. It
 * creates the desktop with a fixed set of access rights, opens it by name, fills a STARTUPINFO
 * whose lpDesktop names it, and calls CreateProcess with the executable and arguments joined into
 * one command line. The new process id is then wrapped in a managed Process, and the native
 * structs mirror the Win32 layouts these calls expect.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GALDALOR.Sesam.Test.Differs
{
    public class Utils
    {
        /// <summary>
        /// Sequential layout keeps the field order CreateProcess writes into: two handles, then the
        /// process and thread ids.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        /// <summary>
        /// The field order and sizes must match the Win32 STARTUPINFO layout, because it is passed
        /// by reference and marshaled field by field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX;
            public int dwY;
            public int dwXSize;
            public int dwYSize;
            public int dwXCountChars;
            public int dwYCountChars;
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
        /// This is passed as dwCreationFlags, so the child runs at normal priority.
        /// </summary>
        private const int NORMAL_PRIORITY_CLASS = 0x00000020;

        private const long DESKTOP_CREATEWINDOW = 0x0002L;
        private const long DESKTOP_ENUMERATE = 0x0040L;
        private const long DESKTOP_WRITEOBJECTS = 0x0080L;
        private const long DESKTOP_SWITCHDESKTOP = 0x0100L;
        private const long DESKTOP_CREATEMENU = 0x0004L;
        private const long DESKTOP_HOOKCONTROL = 0x0008L;
        private const long DESKTOP_READOBJECTS = 0x0001L;
        private const long DESKTOP_JOURNALRECORD = 0x0010L;
        private const long DESKTOP_JOURNALPLAYBACK = 0x0020L;

        /// <summary>
        /// The OR of all nine desktop rights is 0x1FF, and it is cast to int for both desktop
        /// calls.
        /// </summary>
        public const long AccessRights =
            DESKTOP_READOBJECTS |
            DESKTOP_CREATEWINDOW |
            DESKTOP_CREATEMENU |
            DESKTOP_HOOKCONTROL |
            DESKTOP_JOURNALRECORD |
            DESKTOP_JOURNALPLAYBACK |
            DESKTOP_ENUMERATE |
            DESKTOP_WRITEOBJECTS |
            DESKTOP_SWITCHDESKTOP;

        [DllImport("user32.dll")]
        private static extern IntPtr CreateDesktop(
            string lpszDesktop,
            IntPtr lpszDevice,
            IntPtr pDevmode,
            int dwFlags,
            int dwDesiredAccess,
            IntPtr lpsa);

        [DllImport("user32.dll")]
        private static extern bool CloseDesktop(IntPtr hDesktop);

        [DllImport("user32.dll")]
        private static extern IntPtr OpenDesktop(string lpszDesktop, int dwFlags, bool fInherit, int dwDesiredAccess);

        [DllImport("kernel32.dll")]
        private static extern bool CreateProcess(string lpApplicationName, string lpCommandLine, IntPtr lpProcessAttributes,
            IntPtr lpThreadAttributes, bool bInheritHandles, int dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory,
            ref STARTUPINFO lpStartupInfo, ref PROCESS_INFORMATION lpProcessInformation);

        /// <summary>
        /// Start a new process on a temporary desktop.
        /// This way we avoid the WindowMustBeNonNull failure caused by SifDif.exe
        /// </summary>
        /// <param name="workingDirectory">process working directory</param>
        /// <param name="exePath">exe full path</param>
        /// <param name="args">exe arguments</param>
        /// <returns>Started process, null if failed</returns>
        public static Process CreateAndRunProcessOnTempDesktop(string workingDirectory, string exePath, string args)
        {
            // The same name goes to CreateDesktop, OpenDesktop and STARTUPINFO.lpDesktop, so all
            // three refer to one desktop.
            const string tempDesktopName = "tempDesktop";

            // create desktop
            var tempDesktop = CreateDesktop(tempDesktopName, IntPtr.Zero, IntPtr.Zero, 0, (int)AccessRights, IntPtr.Zero);
            // IntPtr.Zero signals failure, and nothing has been allocated yet, so null is
            // returned.
            if (IntPtr.Zero == tempDesktop)
                return null;

            // open desktop
            var tempNonInheritingDesktop = OpenDesktop(tempDesktopName, 0, true, (int)AccessRights);
            if (IntPtr.Zero == tempNonInheritingDesktop)
                return null;

            try
            {
                // start the external process (which will be hosted by the temporary desktop)
                var startupInfo = new STARTUPINFO();
                // cb must hold the marshaled size of the struct so the API can interpret it.
                startupInfo.cb = Marshal.SizeOf(startupInfo);
                // Setting lpDesktop places the child's windows on the temporary desktop.
                startupInfo.lpDesktop = tempDesktopName;

                var processInformation = new PROCESS_INFORMATION();
                // With lpApplicationName null, the executable comes from the first token of the
                // command line, for example "C:\x\sifdif.exe /NAME=a:b", and handle inheritance is
                // enabled.
                if (CreateProcess(null, exePath + " " + args, IntPtr.Zero, IntPtr.Zero, true,
                                  NORMAL_PRIORITY_CLASS, IntPtr.Zero, workingDirectory, ref startupInfo, ref processInformation))
                {
                    // GetProcessById throws if the process has already exited, and that exception
                    // goes through the catch below.
                    return Process.GetProcessById(processInformation.dwProcessId);
                }

                // CreateProcess returned false, so no process exists and null is returned.
                return null;
            }
            catch (Exception)
            {
                // The desktop handle is closed only on the exception path, and the exception is
                // then rethrown to the caller.
                CloseDesktop(tempDesktop);
                throw;
            }
        }
    }
}
