namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides the ModelView for a toolbar item in the MVVM pattern.
    /// </summary>
    public abstract class ToolBarItemViewModel
    {
        /// <summary>
        /// Gets or sets the description for the toolbar item. The description will be used in a automation UI like
        /// Squish.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the AutomationId that is used for to get the automation element identifier for the element.
        /// </summary>
        public string AutomationId { get; set; }

        /// <summary>
        /// Only derived types can be created. The separator subclass adds no members and is
        /// recognised purely by its type.
        /// </summary>
        protected ToolBarItemViewModel()
        {
        }
    }
}
