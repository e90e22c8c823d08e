/*
 * Finds and kills Windows process trees by reading parent process ids from a Toolhelp snapshot,
 * because Process exposes no parent id. EnumerateChildProcesses and KillRecursively both scan
 * Process.GetProcesses and call GetParentProcess for each entry, and each of those calls takes a
 * fresh snapshot. KillRecursively works depth first, killing descendants before the given process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public static class ProcessUtilities
    {
        /// <summary>
        /// Snapshot flag that makes CreateToolhelp32Snapshot include every process in the system.
        /// </summary>
        private const uint TH32CS_SNAPPROCESS = 0x00000002;

        /// <summary>
        /// Lazily yields only direct children, not grandchildren. A process whose parent cannot be
        /// read gets parent id 0 here.
        /// </summary>
        public static IEnumerable<Process> EnumerateChildProcesses(Process proc)
        {
            Process[] processes = Process.GetProcesses();

            foreach (var p in processes)
            {
                if (GetParentProcess(p.Id) == proc.Id)
                    yield return p;
            }
            
        }

        public static double GetMemoryUsage(Process p)
        {
            // Virtual memory in bytes is divided twice by 1024, so 2,147,483,648 bytes gives
            // 2048.0.
            return p.VirtualMemorySize64 / 1024.0 / 1024.0;
        }

        public static void KillRecursively(int processId)
        {
            Process process = Process.GetProcessById(processId);
            KillRecursively(process);
        }

        /// <summary>
        /// Each child is killed through the id overload, which looks it up again and recurses, so
        /// the whole tree below is killed before this process's own Kill.
        /// </summary>
        public static void KillRecursively(Process process)
        {
            Process[] processes = Process.GetProcesses();

            foreach (var p in processes)
            {
                if (GetParentProcess(p.Id) == process.Id)
                    KillRecursively(p.Id);
            }

            process.Kill();
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr CreateToolhelp32Snapshot([In] uint dwFlags, [In] uint th32ProcessID);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern bool Process32First([In] IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern bool Process32Next([In] IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle([In] IntPtr hObject);

        private static int GetParentProcess(Int32 currentProcessId)
        {
            Int32 ParentPid = 0;
            // A zero handle means the snapshot failed, and 0 is then returned as the parent id.
            IntPtr hSnapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
            if (hSnapshot == IntPtr.Zero)
                return 0;

            try
            {
                // dwSize must hold the struct size before Process32First is called, or the call
                // fails.
                PROCESSENTRY32 procEntry = new PROCESSENTRY32 {dwSize = (uint) Marshal.SizeOf(typeof (PROCESSENTRY32))};
                if (!Process32First(hSnapshot, ref procEntry))
                    return 0;
                do
                {
                    if (currentProcessId == procEntry.th32ProcessID)
                        ParentPid = (int) procEntry.th32ParentProcessID;
                } while (ParentPid == 0 && Process32Next(hSnapshot, ref procEntry));
            }
            finally
            {
                CloseHandle(hSnapshot);
            }

            return ParentPid;
        }

        public struct PROCESSENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessID;
            public IntPtr th32DefaultHeapID;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessID;
            public int pcPriClassBase;
            public uint dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExeFile;
        }
    }
}
