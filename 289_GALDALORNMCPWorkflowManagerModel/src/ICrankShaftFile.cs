/*
 * Extends IToolFile with a drawing number and a crankshaft type, and redeclares the common file
 * properties such as name, format and engine type.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ICrankShaftFile : IToolFile
    {
        string FileType { get; set; }
        string FileName { get; set; }
        string DataFormat { get; set; }
        string EngineType { get; set; }
        string LastModifiedBy { get; set; }
        DateTime LastModifiedDate { get; set; }

        string DrawingNo { get; set; }
        string CrankShaftType { get; set; }
    }
}
