/*
 * A part record with category, model name and modification details that can be cloned and deleted,
 * and whose data is written from or read into a stream.
 */
using System;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IPart
    {
        Guid OID { get; }
        string Category { get; set; }
        DateTime LastModified { get; set; }
        string ModelName { get; set; }
        string ModifiedBy { get; set; }
        IPart ClonePart();
        void SaveDataFromStream(Stream stream);
        Stream LoadDataToStream();
        void Delete();
    }
}
