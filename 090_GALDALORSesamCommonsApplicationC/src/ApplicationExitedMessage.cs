namespace GALDALOR.Sesam.Commons.ApplicationCore {
    /// <summary>
    ///     Represents an event sent when the application has exited.
    /// </summary>
    public class ApplicationExitedMessage {
        /// <summary>
        ///     Gets or sets the exit code that application is going to return.
        /// </summary>
        public int ExitCode { get; set; }
    }
}
