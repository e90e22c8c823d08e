namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// This message is a place holder to signal something changed.
    /// </summary>
    public class JournalChangedMessage
    {
        /// <summary>
        /// Carries no data; receivers only learn that a change happened.
        /// </summary>
        public JournalChangedMessage() { }
    }

}
