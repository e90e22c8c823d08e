namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides the ModelView for a toolbar toggle button in the MVVM pattern.
    /// </summary>
    public class ToolBarToggleButtonViewModel : ToolBarButtonViewModel
    {
        /// <summary>
        /// Gets or sets the data context of the hosting window of the toolbar. The data context is the view model
        /// that provides the view with the data model. If you dont want do DataBind items for the toolbar you can use
        /// this property to find the corresponding view model. The DataContext could be compared with
        /// "MainWindow.DataContext".
        /// </summary>
        /// <value>The data context.</value>
        public object DataContext { get; set; }

        /// <summary>
        /// Gets or sets the path of the boolean value in the data context that is used to bind to the IsChecked
        /// property of the toolbar toggle button.
        /// </summary>
        /// <value>The is checked path.</value>
        public string IsCheckedPath { get; set; }
    }
}
