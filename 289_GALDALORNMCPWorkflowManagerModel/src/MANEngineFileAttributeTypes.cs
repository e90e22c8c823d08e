/*
 * String constants naming the attributes of a MAN engine file. Each value equals its constant's
 * name and matches a property of IMANMassElasticFile or IToolFile.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// The constants are read through the type name, so no instance is ever needed.
    /// </summary>
    public struct MANEngineFileAttributeTypes
    {
        /// <summary>
        /// Matches IToolFile.ID, which is a Guid, though the constant itself is a string.
        /// </summary>
        public const string ID = "ID";
        public const string DataFormat = "DataFormat";
        public const string EngineType = "EngineType";
        public const string CrankThrow = "CrankThrow";
        public const string CrankpinBore = "CrankpinBore";
        public const string Cylinders = "Cylinders";
        public const string FiringId = "FiringId";
        public const string FileName = "FileName";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string LastModifiedDate = "LastModifiedDate";
    }
}
