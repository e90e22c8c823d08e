using System.IO;

namespace GALDALOR.Nauticus.Hull.FileHandler
{
    /// <summary>
    /// Constants used by File Handler
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Hull file tyope name
        /// </summary>
        public const string HullFileType = "Nauticus Hull";

        /// <summary>
        /// Attribute type names
        /// </summary>
        public const string AttributeType_Comment = "Comment";
        /// <summary>
        /// Attribute names are plain strings, so lookups match only on exact spelling and case.
        /// </summary>
        public const string AttributeType_Checksum = "Checksum";
        public const string AttributeType_CompressionType = "CompressionType";
        public const string AttributeType_Client = "Client";
        public const string AttributeType_OriginalSize = "OriginalSize";
        /// <summary>
        /// Holds the user who has the file checked out, and relates to the Edit states of
        /// FileStatus.
        /// </summary>
        public const string AttributeType_CheckedOutBy = "CheckedOutBy";

        /// <summary>
        /// File repository file name extensions
        /// </summary>
        public const string HullFileV1 = "HullFile";
        /// <summary>
        /// Two repository extensions exist side by side, so code reading files may meet either one.
        /// </summary>
        public const string HullFileV2 = "DBFile";
    }
}
