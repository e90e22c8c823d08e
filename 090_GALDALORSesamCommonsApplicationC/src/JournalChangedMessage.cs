namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Event to signal that something has been written to the journal.
    /// </summary>
    /// <remarks>
    /// There is currently no support for a filtered notification about changes to the journal.
    /// This means that subscribers need to keep track of the change themselves usually accomplished via keeping track of the 
    /// size(length) of the journal string.
    /// </remarks>
    public class JournalChangedMessage
    {
    }
}
