/*
 * Declares Win32 Toolhelp bindings for listing running processes: CreateToolhelp32Snapshot takes a
 * snapshot, then Process32First and Process32Next walk it one PROCESSENTRY32 at a time. Each entry
 * carries the process id and its parent's id.
 */
using System.Runtime.InteropServices;
using GALDALOR.Sesam.Commons.IO;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
    public static class ProcessUtilities
    {
        /// <summary>
        /// On failure this returns INVALID_HANDLE_VALUE; SetLastError lets
        /// Marshal.GetLastWin32Error read the cause.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, EntryPoint = "CreateToolhelp32Snapshot")]
        private static extern IntPtr CreateToolhelp32Snapshot(uint dwFlags, uint th32ProcessID);

        /// <summary>
        /// dwSize must hold the struct's size before this call, or Windows rejects the entry.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "Process32First")]
        private static extern bool Process32First(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        /// <summary>
        /// Returns false once no entries remain, which ends the walk.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "Process32Next")]
        private static extern bool Process32Next(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        public static IEnumerable<Process> EnumerateChildProcesses(Process proc) { return default(IEnumerable<Process>); }

        public static double GetMemoryUsage(Process p) { return default(double); }

        public static void KillRecursively(int processId) { }

        public static void KillRecursivelyAsync(Process process) { }

        public static void KillRecursively(Process process) { }

        private static int GetParentProcess(int currentProcessId) { return default(int); }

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
            /// <summary>
            /// Inlines a 260-character buffer so the managed layout matches the native struct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExeFile;
        }
    }
}
