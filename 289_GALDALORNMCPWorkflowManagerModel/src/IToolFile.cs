/*
 * Common base for engine tool files: a Guid ID, the original content as bytes, format, name, type,
 * engine type and last-modified details.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IToolFile
    {
        Guid ID { get; }
        byte[] OriginalContent { get; set; }
        string DataFormat { get; set; }
        string FileName { get; set; }
        string FileType { get; set; }
        string LastModifiedBy { get; set; }
        DateTime LastModifiedDate { get; set; }
        string EngineType { get; set; }
    }
}
