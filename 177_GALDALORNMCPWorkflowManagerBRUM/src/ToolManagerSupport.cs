using System;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// Current status of the Tool.
    /// </summary>
    public enum ToolStatus
    {
        /// <summary>
        /// We could not tell
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The most recent version
        /// </summary>
        UpToDate = 1,

        /// <summary>
        /// A new version is available
        /// </summary>
        OutOfDate = 2,

        /// <summary>
        /// Version is being updated
        /// </summary>
        InProgress = 3,
    }

    /// <summary>
    /// Type of which this Tool Manager is managing
    /// </summary>
    public enum ToolType
    {
        /// <summary>
        /// An unset ToolType defaults to 0, so it reads as this member, not as Undefined.
        /// </summary>
        Nauticus = 0,
        Library = 1,
        Attachment = 2,
        /// <summary>
        /// Undefined is 3, not 0, so it must be set explicitly; it is never the default.
        /// </summary>
        Undefined = 3,
    }
}
