namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>Represents the function that will be available to use in the message box.</summary>
    public enum MessageBoxButtons
    {
        /// <summary>Shows only ok button in the message box.</summary>
        OK,

        /// <summary>Shows ok and cancel button in the message box.</summary>
        OKCancel,

        /// <summary>Shows yes, no and cancel button in the message box.</summary>
        YesNoCancel,

        /// <summary>Shows yes and no button in the message box.</summary>
        YesNo
    }


    /// <summary>Represents the icons that are showed in the message box.</summary>
    public enum MessageBoxIcon
    {
        /// <summary>Shows no icon in the message box.</summary>
        None,

        /// <summary>Shows Hand icon in the message box.</summary>
        Hand,

        /// <summary>Shows a question mark in the message box.</summary>
        Question,

        /// <summary>Shows a exclamation mark in the message box.</summary>
        Exclamation,

        /// <summary>Shows an asterisk in the message box.</summary>
        Asterisk,

        /// <summary>Shows a stop sign in the message box.</summary>
        Stop,

        /// <summary>Shows an error sign in the message box.</summary>
        Error,

        /// <summary>Shows a warning sign in the message box.</summary>
        Warning,

        /// <summary>Shows information in the message box.</summary>
        Information
    }

    /// <summary>
    /// Kind of change made to an output collection: entries were added, or the whole output was
    /// cleared.
    /// </summary>
    public enum OutputChangeType
    {
        /// <summary>
        /// One or more entries were appended to the output.
        /// </summary>
        Added,
        /// <summary>
        /// All entries were removed, so listeners should reset any view of the output.
        /// </summary>
        Cleared,
        /// <summary>
        /// An error was traced to the output (after its text was added).
        /// </summary>
        Error
    }


    /// <summary>Represents the serialization format.</summary>
    public enum SerializationFormat
    {
        /// <summary>Serialization in to XML format.</summary>
        XML = 0,

        /// <summary>Serialization in to JSON format.</summary>
        JSON = 1
    }

    /// <summary>Represents the change action on the workspace.</summary>
    public enum WorkspaceChangeAction
    {
        /// <summary>Workspace is opened.</summary>
        Opened = 0,

        /// <summary>Workspace is closing.</summary>
        Closing = 1,

        /// <summary>Workspace is closed.</summary>
        Closed = 2,

        /// <summary>Workspace is saved.</summary>
        Saved = 3,

        /// <summary>Workspace is modified.</summary>
        Modified = 4,

        /// <summary>Workspace is loaded.</summary>
        Loaded = 5,

        /// <summary>Workspace's modified state has changed.</summary>
        ModifiedStateChanged = 6,

        /// <summary>Workspace is removed.</summary>
        Removed = 7
    }
}
