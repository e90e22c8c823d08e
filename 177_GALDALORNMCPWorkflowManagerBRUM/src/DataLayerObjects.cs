/*
 * Collects fixed string keys and display texts as const members of field-less structs, which act
 * only as named groups, alongside two small enums for drawing rotation and the live/historic
 * project choice. Nothing here holds state or runs logic. Some groups pair up only by matching
 * member names: HistoricEnum with HistoricConstants, and CalculationStatusTypeLongName with
 * CalculationStatusTypeShortName, where a status such as NotOK is "Not OK" in the long form and
 * "XX" in the short form while OK reads "OK" in both. No code in this file converts between any
 * paired sets.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// Members take the default underlying values 0 to 3 in quarter-turn order, so the ordinal
    /// times 90 gives the angle in each name, for example Rot180 is 2 and 2 × 90 = 180. Inserting
    /// or reordering members would shift these values.
    /// </summary>
    public enum DrawingOrientation
    {
        /// <summary>
        /// Being 0, this is also the value of default(DrawingOrientation) and of an unset field of
        /// this type.
        /// </summary>
        Normal,
        Rot90,
        Rot180,
        Rot270
    }

    /// <summary>
    /// HistoricOnly is 0 and so is the default value. The three names match the members of
    /// HistoricConstants, which hold the display text, but nothing in this file links the two sets.
    /// </summary>
    public enum HistoricEnum
    {
        HistoricOnly,
        LiveOnly,
        Both
    }

    // Only used to Distinguish Crankshaft Files and Excitation Files with with an initial BrixId of 1.
    public struct CrankshaftFileAttributeTypes
    {
        /// <summary>
        /// Const string members are implicitly static and are compiled into the code that uses
        /// them, so changing a value here takes effect only after every referencing assembly is
        /// rebuilt.
        /// </summary>
        public const string ID = "ID";
        public const string CrankShaftType = "CrankShaftType";
        public const string FileName = "FileName";
        public const string DrawingNo = "DrawingNo";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string LastModifiedDate = "LastModifiedDate";
    }

    // Only used to Distinguish Crankshaft Files and Excitation Files with with an initial BrixId of 1.
    public struct ExcitationFileAttributeTypes
    {
        /// <summary>
        /// ID, LastModifiedBy and LastModifiedDate carry the same text as their namesakes in the
        /// crankshaft and MAN engine sets, so a key string alone does not reveal which of these
        /// groups it came from.
        /// </summary>
        public const string ID = "ID";
        public const string DataFormat = "DataFormat";
        public const string EngineType = "EngineType";
        public const string EngineMark = "EngineMark";
        public const string EngineFamily = "EngineFamily";
        public const string FiringType = "FiringType";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string LastModifiedDate = "LastModifiedDate";
    }

    /// <summary>
    /// Shares ID, DataFormat, EngineType and the two LastModified keys with the excitation set and
    /// FileName with the crankshaft set. CrankThrow, CrankpinBore, Cylinders and FiringId appear
    /// only here.
    /// </summary>
    public struct MANEngineFileAttributeTypes
    {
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

    /// <summary>
    /// This and the other single-member structs below each hold one key whose text equals its
    /// member name.
    /// </summary>
    public struct ComponentConstants
    {
        public const string Component = "Component";
    }

    public struct CalculationConstants
    {
        public const string Calculation = "Calculation";
    }

    public struct FunctionConstants
    {
        public const string Function = "Function";
        /// <summary>
        /// FunctionInTemplate and FunctionTemplate are separate keys with different text, so one
        /// does not stand in for the other.
        /// </summary>
        public const string FunctionInTemplate = "FunctionInTemplate";
        public const string FunctionTemplate = "FunctionTemplate";
        public const string FreehandFunction = "FreehandFunction";
    }

    public struct DesignCodeConstants
    {
        public const string DesignCodeLibrary = "DesignCodeLibrary";
        public const string DesignCode = "DesignCode";
    }

    public struct CalculationToolLibraryConstants
    {
        /// <summary>
        /// All members but CheckedOutBy carry the CalculationTool prefix in both name and value,
        /// and CheckedOutBy has no prefix in either.
        /// </summary>
        public const string CalculationToolRuleEdition = "CalculationToolRuleEdition";
        public const string CalculationToolResponsibleUnit = "CalculationToolResponsibleUnit";
        public const string CalculationToolLibrary = "CalculationToolLibrary";
        public const string CalculationToolType = "CalculationToolType";
        public const string CalculationToolCategory = "CalculationToolCategory";
        public const string CalculationToolRuleReference = "CalculationToolRuleReference";
        public const string CalculationToolDescription = "CalculationToolDescription";
        public const string CalculationToolToolType = "CalculationToolToolType";
        public const string CalculationToolApplication = "CalculationToolApplication";
        public const string CalculationToolRevisionDescription = "CalculationToolRevisionDescription";
        public const string CalculationToolRevisionAction = "CalculationToolRevisionAction";
        public const string CalculationToolRevisionResponsible = "CalculationToolRevisionResponsible";
        public const string CheckedOutBy = "CheckedOutBy";
    }

    public struct EmployeeConstants
    {
        public const string Employee = "Employee";
        /// <summary>
        /// The two administrator keys sit beside Employee as separate strings. Nothing here ties
        /// one to another.
        /// </summary>
        public const string OrganisationAdministrator = "OrganisationAdministrator";
        public const string ToolAdministrator = "ToolAdministrator";
    }

    public struct IconLibraryConstants
    {
        public const string IconLibrary = "IconLibrary";
        public const string IconInLibrary = "IconInLibrary";
        /// <summary>
        /// The Default keys name a project, function, component and calculation, one per item kind,
        /// next to the library and icon keys.
        /// </summary>
        public const string DefaultProject = "DefaultProject";
        public const string DefaultFunction = "DefaultFunction";
        public const string DefaultComponent = "DefaultComponent";
        public const string DefaultCalculation = "DefaultCalculation";
    }

    public struct MaterialConstants
    {
        public const string Material = "Material";
    }

    public struct DepartmentConstants
    {
        public const string Department = "Department";
    }

    public struct ProjectConstants
    {
        public const string Project = "Project";
    }

    public struct AttachmentConstants
    {
        /// <summary>
        /// Drawing and Attachment are kept as two distinct keys in one group.
        /// </summary>
        public const string Drawing = "Drawing";
        public const string Attachment = "Attachment";
    }

    public struct CategoryConstants
    {
        public const string CategoryLibrary = "CategoryLibrary";
    }

    public struct CalculationContextProperty
    {
        /// <summary>
        /// Unlike most keys in this file, these values carry an NM prefix that the member names
        /// lack, so searching for the member name will not find the stored text.
        /// </summary>
        public const string CalculationOID = "NMCalculationOID";
        public const string ActiveCalculationOID = "NMActiveCalculationOID";
    }

    public struct HistoricConstants
    {
        /// <summary>
        /// These values are user-facing sentences rather than keys. Both is wrapped in parentheses,
        /// which sets it apart from the two narrower choices.
        /// </summary>
        public const string HistoricOnly = "Only historic projects";
        public const string LiveOnly = "Only live projects";
        public const string Both = "(All projects)";
    }

    public struct DepartmentWorklistFilterTypes
    {
        /// <summary>
        /// Like HistoricConstants, these are display phrases for a filter choice, with the own-unit
        /// and all-units options as the only two.
        /// </summary>
        public const string MyUnitsJobs = "My own unit";
        public const string AllUnitsJobs = "All units";
    }

    public struct PartConstants
    {
        public const string Part = "Part";
    }

    /// <summary>
    /// Application-specific literals.
    /// </summary>
    public struct ApplicationConstants
    {
        /// <summary>
        /// When Toolbar Tool Type was Analysis
        /// </summary>
        public const string ToolVersions = "ToolVersions";

        /// <summary>
        /// When Toolbar Tool Type was Download and Update
        /// </summary>
        public const string DownloadAndUpdateServer = "DownloadAndUpdateServer";

        /// <summary>
        /// Path of Brix Com Executable
        /// </summary>
        public const string BrixCOMExecutablePath = "BrixCOMExecutablePath";

        /// <summary>
        /// Path of Brix .Net 10.0 Executable
        /// </summary>
        public const string BrixNet10ExecutablePath = "BrixNet10ExecutablePath";

        /// <summary>
        /// Path of Brix Com Profile
        /// </summary>
        public const string BrixCOMProfilePath = "BrixCOMProfilePath";

        /// <summary>
        /// Path of Brix .Net 10.0 Profile
        /// </summary>
        public const string BrixNet10ProfilePath = "BrixNet10ProfilePath";

        /// <summary>
        /// Connection string
        /// </summary>
        public const string ConnectionString = "ConnectionString";
    }

    /// <summary>
    /// Defines the string identifiers for calculation result status types.
    /// </summary>
    public struct CalculationStatusTypeLongName
    {
        /// <summary>
        /// type OK
        /// </summary>
        public const string OK = "OK";
        /// <summary>
        /// type NotOK
        /// </summary>
        public const string NotOK = "Not OK";
        /// <summary>
        /// type Commented
        /// </summary>
        public const string Commented = "Commented";
        /// <summary>
        /// type Draft
        /// </summary>
        public const string Draft = "Draft";
        /// <summary>
        /// type Not Applicable
        /// </summary>
        public const string NotApplicable = "Not Applicable";
    }

    /// <summary>
    /// Define the Status Type of Calculation
    /// </summary>
    public struct CalculationStatusTypeShortName
    {
        /// <summary>
        /// type OK
        /// </summary>
        public const string OK = "OK";
        /// <summary>
        /// type NotOK
        /// </summary>
        public const string NotOK = "XX";
        /// <summary>
        /// type Commented
        /// </summary>
        public const string Commented = "CO";
        /// <summary>
        /// type Draft
        /// </summary>
        public const string Draft = "DR";
        /// <summary>
        /// type Not Applicable
        /// </summary>
        public const string NotApplicable = "NA";
    }
}
