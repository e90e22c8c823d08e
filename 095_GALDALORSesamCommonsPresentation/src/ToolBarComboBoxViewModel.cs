using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides the ModelView for a toolbar combobox in the MVVM pattern.
    /// </summary>
    public class ToolBarComboBoxViewModel : ToolBarItemViewModel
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
        /// Gets or sets the selected item path inside the data context.
        /// </summary>
        public string SelectedItemPath { get; set; }

        /// <summary>
        /// Gets or sets the items source path inside the data context.
        /// </summary>
        public string ItemsSourcePath { get; set; }

        /// <summary>
        /// Gets or sets the item converter. This property could be used to specify how to display the item in the
        /// ComboBox.
        /// </summary>
        public IValueConverter ItemConverter { get; set; }

        /// <summary>
        /// Gets or sets the template for item of the combobox.
        /// </summary>
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this combobox can be edited.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the minimum width of the combobox.
        /// </summary>
        public double MinWidth { get; set; }
    }
}
