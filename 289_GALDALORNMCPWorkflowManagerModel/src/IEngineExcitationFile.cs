/*
 * Extends IToolFile with engine excitation details: engine family and mark, firing type, fuel
 * mode, the original file's name and type, and a NauticusFile string, alongside redeclared common
 * file properties.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IEngineExcitationFile : IToolFile
    {
        string FileType { get; set; }
        string FileName { get; set; }
        string DataFormat { get; set; }
        string EngineType { get; set; }
        string LastModifiedBy { get; set; }
        DateTime LastModifiedDate { get; set; }

        string EngineFamily { get; set; }
        string EngineMark { get; set; }
        string FileNameOriginal { get; set; }
        string FileTypeOriginal { get; set; }
        string FiringType { get; set; }
        string FuelMode { get; set; }
        /// <summary>
        /// Unlike the settable original file name and type, IDOriginal has only a getter.
        /// </summary>
        Guid IDOriginal { get; }
        string NauticusFile { get; set; }
    }
}
