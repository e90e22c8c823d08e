/*
 * Answers the scripting layer's file queries by passing each path unchanged to the local file
 * system.
 */
using System;
using System.IO;

namespace OBBEBEX.One.Scripting.NET
{
    [Obsolete("Use the FileProvider in OBBEBEX.Sigma.Scripting.Core")]
    public class FileProvider : Sigma.Scripting.IFileProvider
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public Stream OpenRead(string path)
        {
            // Returns a read-only stream that the caller must dispose.
            return File.OpenRead(path);
        }
    }
}
