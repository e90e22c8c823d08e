using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel.CustomControllers
{
    /// <summary>
    /// The template of a grid cell that shows its row's value of the cell's column (the column's SortMemberPath) in a box the user
    /// can type in: the grillage tab's input columns share one cell template through it.
    /// </summary>
    public class CompCellSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DependencyObject cell = container;
            while (cell != null && !(cell is DataGridCell))
                cell = VisualTreeHelper.GetParent(cell);
            string column = (cell as DataGridCell)?.Column?.SortMemberPath;
            if (string.IsNullOrEmpty(column))
                return null;
            var box = new FrameworkElementFactory(typeof(TextBox));
            box.SetValue(Control.BorderThicknessProperty, new Thickness(0));
            box.SetBinding(TextBox.TextProperty, new Binding(column) { Mode = BindingMode.TwoWay });
            return new DataTemplate { VisualTree = box };
        }
    }
}
