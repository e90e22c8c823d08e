/*
 * Extends IToolFile with MAN fields, all strings: crank throw, crankpin bore, cylinders and firing
 * ID. MANEngineFileAttributeTypes holds string constants with these same property names.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IMANMassElasticFile : IToolFile
    {
        string FileType { get; set; }
        string FileName { get; set; }
        string DataFormat { get; set; }
        string EngineType { get; set; }
        string LastModifiedBy { get; set; }
        DateTime LastModifiedDate { get; set; }

        //MAN Extra Attributes
        string CrankThrow { get; set; }
        string CrankpinBore { get; set; }
        string Cylinders { get; set; }
        string FiringId { get; set; }
    }
}
