namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides the ModelView for a toolbar radio button in the MVVM pattern.
    /// </summary>
    public class ToolBarRadioButtonViewModel : ToolBarToggleButtonViewModel
    {
        /// <summary>
        /// Gets or sets a value identifying the group to which this button belongs.
        /// </summary>
        /// <value>The name of the group.</value>
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the value why this toolbar item is checked.
        /// </summary>
        public object CheckedValue { get; set; }
    }
}
