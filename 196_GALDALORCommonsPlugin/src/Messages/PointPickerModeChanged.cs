namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

    /// <summary> Controls the change in picker mode when clicking on graphics.</summary>
    public class PointPickerModeChanged
    {
        /// <value>Gets or sets the sender.</summary>
        public object Sender { get; set; }

        /// <value>Gets or sets the picker mode.</summary>
        public PointPickerMode Mode { get; set; }

        /// <summary>
        /// Free text naming the selection; its format is up to sender and receiver.
        /// </summary>
        public string Selected { get; set; }
    }
}
