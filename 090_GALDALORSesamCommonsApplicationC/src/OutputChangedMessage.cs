namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Event to signal that something has been written to the output stream.
    /// </summary>
    /// <remarks>
    /// There is currently no support for a filtered notification about changes to the output stream.
    /// This means that subscribers need to keep track of the change themselves usually accomplished via keeping track of the 
    /// size(length) of the output string.
    /// </remarks>
    public class OutputChangedMessage
    {
        /// <summary>
        /// activateOutputView tells subscribers whether the output view should be brought forward
        /// when this change is shown.
        /// </summary>
        public OutputChangedMessage(OutputChangeType type, bool activateOutputView = true)
        {
            this.OutputChangeType = type;
            this.ActivateOutputView = activateOutputView;
        }

        public OutputChangeType OutputChangeType { get; private set; }

        public bool ActivateOutputView { get; private set; }
    }
}
