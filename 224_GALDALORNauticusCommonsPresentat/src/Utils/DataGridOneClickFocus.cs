using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

/// <summary>
///     Makes a cell that contains a given element become focused once the user left clicks inside the cell. (By default -
///     focus occurs only after the user left clicked a second time).
/// </summary>
public class DataGridOneClickFocus
{
    /// <summary>
    /// Preview handler for cells: it focuses and selects on the first click instead of the second.
    /// Cells that are editing or read-only are left to default handling.
    /// </summary>
    public static void PreviewMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
    {
        var cell = sender as DataGridCell;

        if (cell != null && !cell.IsEditing && !cell.IsReadOnly)

        {
            if (!cell.IsFocused)

            {
                cell.Focus();
            }

            var dataGrid = FindVisualParent<DataGrid>(cell);

            if (dataGrid != null)

            {
                // In cell selection the cell itself is selected. In full-row mode the whole row
                // must be selected instead.
                if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)

                {
                    if (!cell.IsSelected)

                    {
                        cell.IsSelected = true;
                    }
                }
                else

                {
                    var row = FindVisualParent<DataGridRow>(cell);

                    if (row is not null && !row.IsSelected)

                    {
                        row.IsSelected = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks up the visual tree from the element itself, so a match on the start element is
    /// returned. It stops at the first non-UIElement parent and returns null.
    /// </summary>
    private static T FindVisualParent<T>(UIElement element)
        where T : UIElement

    {
        var parent = element;

        while (parent is not null)

        {
            if (parent is T correctlyTyped)

            {
                return correctlyTyped;
            }

            parent = VisualTreeHelper.GetParent(parent) as UIElement;
        }

        return null;
    }
}
