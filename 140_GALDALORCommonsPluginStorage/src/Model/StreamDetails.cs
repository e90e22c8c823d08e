/*
 * Plain settable holder for stream metadata returned by IClientAdapter.GetStreamDetails; nothing
 * is computed here.
 */
using System;
using GALDALOR.Commons.Plugin.Storage.Interfaces;

namespace GALDALOR.Commons.Plugin.Storage.Model
{
    public class StreamDetails : IStreamDetails
    {
        public DateTime LastAccessTime { get; set; }
        public DateTime LastWriteTime { get; set; }
        public bool StreamDoExist { get; set; }
        public bool ErrorAccessing { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
