using System;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.Sesam.Commons.RAO.IO.Tests
{
    /// <summary>
    /// A temp folder addressed the way the code builds its paths (folder + "\" + name): with
    /// MONO_IOMAP=all that is a file in the folder, without it a file beside it; either way the
    /// test reads and deletes what the code wrote.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        private readonly List<string> files = new List<string>();

        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rao" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        public string At(string name)
        {
            string file = Path + "\\" + name;
            files.Add(file);
            return file;
        }

        public string[] ReadLines(string name)
        {
            // The code leaves its files open: let the finalizers close those no longer reachable
            // (Mono opens a write-only FileStream unshared), then read with sharing.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            using (var reader = new StreamReader(new FileStream(At(name), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd().Replace("\r", string.Empty).TrimEnd('\n').Split('\n');
            }
        }

        public void Dispose()
        {
            foreach (string file in files)
            {
                File.Delete(file);
            }
            Directory.Delete(Path, true);
        }
    }
}
