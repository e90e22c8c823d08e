namespace GALDALOR.Commons.Plugin.Messages
{
    public class SettingsVisibleChanged
    {
        /// <value>Gets or sets the sender.</summary>
        public object Sender { get; set; }

        /// <summary>
        /// True when the settings view is shown.
        /// </summary>
        public bool IsShown { get; set; }

        /// <value>Gets or sets the Selected.</summary>
        public string Selected { get; set; }
    }
}
