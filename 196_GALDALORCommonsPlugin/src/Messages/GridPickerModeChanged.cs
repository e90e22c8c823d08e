namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Represents the changed mode of the grid picker.
    /// </summary>
    public class GridPickerModeChanged
    {
        /// <summary>
        /// Gets or sets the sender object.
        /// </summary>
        public object Sender { get; set; }

        /// <summary>
        /// Gets or sets the current mode of the grid picker.
        /// </summary>
        public GridPickerMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the selected item's name.
        /// </summary>
        public string Selected { get; set; }

        /// <summary>
        /// Gets or sets the selected object.
        /// </summary>
        public object SelectedObject { get; set; }
    }
}
