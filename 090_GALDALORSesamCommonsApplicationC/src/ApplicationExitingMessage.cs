namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    ///     Represents an event sent when the application is going to exit.
    /// </summary>
    public class ApplicationExitingMessage
    {
        /// <summary>
        ///     Gets or sets a value indicating whether exit should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
