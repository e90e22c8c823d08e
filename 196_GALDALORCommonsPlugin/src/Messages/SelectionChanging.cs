namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>Describes the change in kind of object currently selected.</summary>
    public class SelectionChanging
    {
        /// <summary>
        /// Sent before the selection changes; unlike SelectionChanged it has no ForceRedraw2D flag.
        /// </summary>
        public object Sender { get; set; }

        public object Selected { get; set; }

        /// <value>Gets or sets the selected item.</value>
        public IWorkspaceItem Item { get; set; }
    }
}
