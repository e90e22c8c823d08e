/*
 * Contract for a stored file with metadata: callers read or replace Data, save new bytes
 * asynchronously, get a FileInfo from Download, or start a Process through Open, which also
 * returns a watch file path and a message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IAttachment
    {
        byte[] Data { get; set; }
        string Description { get; set; }
        string DisplayName { get; set; }
        string FileName { get; set; }
        string FilePath { get; }
        bool IsOpen { get; set; }
        DateTime LastModified { get; set; }
        string ModifiedBy { get; set; }
        Guid OID { get; }
        bool ReadOnly { get; set; }
        string ToString();
        FileInfo Download();
        Process Open(out string watchfile, out string message);
        Task SaveDataAsync(byte[] data);
    }
}
