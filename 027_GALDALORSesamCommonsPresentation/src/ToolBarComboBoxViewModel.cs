/*
 * Toolbar combo box settings. DataContext is the source object, and SelectedItemPath and
 * ItemsSourcePath are member names that ToolBarViewModel.AddComboBox takes from expressions. The
 * converter, item template, editability and minimum width are optional.
 */
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarComboBoxViewModel : ToolBarItemViewModel
    {
        public object DataContext
        {
            get;
            set;
        }

        public string SelectedItemPath
        {
            get;
            set;
        }

        public string ItemsSourcePath
        {
            get;
            set;
        }

        public IValueConverter ItemConverter
        {
            get;
            set;
        }

        public DataTemplate ItemTemplate
        {
            get;
            set;
        }

        public bool IsEditable
        {
            get;
            set;
        }

        /// <summary>
        /// Stays 0 unless set.
        /// </summary>
        public double MinWidth
        {
            get;
            set;
        }
    }
}
