/*
 * Shared constants and enums for the workflow manager models: key strings, default names, a date
 * format, a history limit, and enums for actions, calculation statuses, library kinds and drawing
 * orientations. The structs hold only const strings, so they are used through the type name and
 * carry no instance data.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public static class Const
    {
        public const string NauticusCalculationPrefix = "NauticusCalc_";
        /// <summary>
        /// A custom DateTime format string: four-digit year, two-digit month and day, then hh,
        /// which gives hours 01 to 12, then minutes and seconds.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd hh:mm:ss";
        /// <summary>
        /// Each of these key constants holds a string equal to its own member name.
        /// </summary>
        public const string ToolVersions = "ToolVersions";
        public const string DefaultProjectName = "New Project";
        /// <summary>
        /// As a const, the 10 is copied into each referencing assembly at compile time, so changing
        /// it needs those assemblies rebuilt.
        /// </summary>
        public const int MaxCalculationHistoryCount = 10;
        public const string DownloadAndUpdateServer = "DownloadAndUpdateServer";
        public const string BrixCOMExecutablePath = "BrixCOMExecutablePath";
        public const string BrixNet10ExecutablePath = "BrixNet10ExecutablePath";
        public const string BrixCOMProfilePath = "BrixCOMProfilePath";
        public const string BrixNet10ProfilePath = "BrixNet10ProfilePath";
        public const string ConnectionString = "ConnectionString";
    }

    /// <summary>
    /// With no explicit values, members number from 0 in order, from EditWithAdd = 0 to Revision =
    /// 19, so Unknown is 7, and inserting or reordering shifts every later number.
    /// </summary>
    public enum ActionType
    {
        EditWithAdd,
        Add,
        EditFile,
        EditInformation,
        EditRevisionInfo,
        Checkout,
        Delete,
        Unknown,
        CreateCopy,
        Rename,
        CancelCheckout,
        Version,
        StoreUncShot,
        Revise,
        Contribute,
        Propose,
        Update,
        CheckIn,
        CheckedIn,
        Revision
    }

    /// <summary>
    /// Values start at 1, so default(CalculationStatus), which is 0, matches no named member.
    /// </summary>
    public enum CalculationStatus
    {
        Draft = 1,
        Commented = 2,
        NotApplicable = 3,
        NotOK = 4,
        OK = 5,
        Unknown = 6,
        CalculationActive = 7,
    }

    public struct DefaultExcitationFile
    {
        public const string FileType = "EngineExcitationFile";
        public const string FileName = "Nauticus Engine excitation file";
        public const string FileNameOriginal = "Other Engine excitation file";
    }

    public struct DefaultMANMassElasticFile
    {
        public const string FileType = "MANMassElasticFile";
        public const string FileName = "MAN engine mass elastic file";
    }

    public struct DefaultCrankShaftFile
    {
        public const string FileType = "CrankShaftFile";
    }

    /// <summary>
    /// ID, LastModifiedBy and LastModifiedDate hold the same strings as the matching
    /// CrankshaftFileAttributeTypes members.
    /// </summary>
    public struct ExcitationFileAttributeTypes
    {
        public const string ID = "ID";
        public const string DataFormat = "DataFormat";
        public const string EngineType = "EngineType";
        public const string EngineMark = "EngineMark";
        public const string EngineFamily = "EngineFamily";
        public const string FiringType = "FiringType";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string LastModifiedDate = "LastModifiedDate";
        public const string FileNameOriginal = "FileNameOriginal";
        public const string FileTypeOriginal = "FileTypeOriginal";
    }

    public struct CrankshaftFileAttributeTypes
    {
        public const string ID = "ID";
        public const string CrankShaftType = "CrankShaftType";
        public const string FileName = "FileName";
        public const string DrawingNo = "DrawingNo";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string LastModifiedDate = "LastModifiedDate";
    }

    /// <summary>
    /// Unknown comes first, so it is 0 and the enum's default value.
    /// </summary>
    public enum ExcitationLibraryType
    {
        Unknown,
        EngineExcitation,
        MANMassElastic,
        CrankShaft
    }

    /// <summary>
    /// Normal is 0 and the default; NA is 4.
    /// </summary>
    public enum DrawingOrientation
    {
        Normal,
        Rot90,
        Rot180,
        Rot270,
        NA
    }
}
