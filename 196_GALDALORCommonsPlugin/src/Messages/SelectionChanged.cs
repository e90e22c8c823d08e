namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>Describes the change in kind of object currently selected.</summary>
    public class SelectionChanged
    {
        /// <summary>
        /// Lets a receiver ignore messages it sent itself.
        /// </summary>
        public object Sender { get; set; }

        public object Selected { get; set; }

        /// <value>Gets or sets the selected item.</value>
        public IWorkspaceItem Item { get; set; }

        /// <summary>
        /// Asks 2D views to redraw even when the selection looks unchanged.
        /// </summary>
        public bool ForceRedraw2D { get; set; }
    }
}
