using System;

namespace GALDALOR.NMCP.Common.Win.Interop
{
    /// <summary>
    /// Base for file lifecycle events; the subclasses add no data and differ only by type, so
    /// handlers tell events apart by type.
    /// </summary>
    public class FileEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the full path of the file associated with the event.
        /// </summary>
        public string FileFullName { get; set; }
    }
    
    public sealed class FileOpenedEventArgs : FileEventArgs
    {
    }
    
    public sealed class FileClosedEventArgs : FileEventArgs
    {
    }
    
    public sealed class FileChangedEventArgs : FileEventArgs
    {
    }
}
