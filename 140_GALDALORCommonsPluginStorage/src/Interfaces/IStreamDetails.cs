/*
 * Metadata about a stored stream: timestamps, existence, read-only state and any access error.
 */
using System;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public interface IStreamDetails
    {
        DateTime LastAccessTime { get; set; }
        DateTime LastWriteTime { get; set; }
        bool StreamDoExist { get; set; }
        bool ErrorAccessing { get; set; }
        string ErrorMessage { get; set; }
        bool IsReadOnly { get; set; }
    }
}
