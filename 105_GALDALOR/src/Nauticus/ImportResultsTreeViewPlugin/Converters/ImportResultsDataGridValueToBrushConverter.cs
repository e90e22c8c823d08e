/*
 * Chooses a background brush for a data grid cell from its import result state, as a one-way WPF
 * value converter. Convert climbs from the cell to its DataGrid and takes that grid's view model,
 * or one from an enclosing DataGrid. ImportResultStateHelper then gives the state from the type of
 * the first result row, the cell and the table metadata. GetBrush maps the state to one of five
 * base colours and applies a second gamma factor on alternate rows, so those rows differ in shade.
 * Anything unresolved returns DependencyProperty.UnsetValue, letting the binding fall back to its
 * default.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Converters
{
    /// <summary>
    /// Converts a data grid cell to its corresponding background brush
    /// </summary>
    public class ImportResultsDataGridValueToBrushConverter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// Each base colour is passed through GammaCorrection(0.8) once, when the converter is
        /// built; brushes then apply a second factor on top.
        /// </summary>
        private readonly Color _colorTargetOk = Color.FromRgb(183, 255, 183).GammaCorrection(0.8);
        private readonly Color _colorTargetNotOk = Color.FromRgb(255, 183, 183).GammaCorrection(0.8);

        private readonly Color _colorRequirement = Color.FromRgb(183, 216, 255).GammaCorrection(0.8);

        private readonly Color _colorTargetRoot = Colors.Firebrick.GammaCorrection(0.8);
        private readonly Color _colorTargetNoRoot = Colors.SlateBlue.GammaCorrection(0.8);

        /// <summary>
        /// Factors for alternate rows; Root reuses the Ok factor and NoRoot the NotOk factor, so
        /// three constants serve five states.
        /// </summary>
        private const double AltGammaTargetOk = 1.8;
        private const double AltGammaTargetNotOk = 1.4;
        private const double AltGammaRequirement = 1.4;

        #endregion Fields

        /// <summary>
        /// Gets a brush corresponding the specified result state
        /// </summary>
        /// <param name="state">the result state</param>
        /// <param name="isAlternation">is alternation row colour enabled</param>
        /// <returns> </returns>
        private object GetBrush(ImportResultState state, bool isAlternation)
        {
            // A new brush is created on every call; any state without a case, NotSet included,
            // yields UnsetValue.
            switch (state)
            {
                case ImportResultState.Ok:
                    return new SolidColorBrush(_colorTargetOk.GammaCorrection(isAlternation ? AltGammaTargetOk : 1.0));
                case ImportResultState.NotOk:
                    return new SolidColorBrush(_colorTargetNotOk.GammaCorrection(isAlternation ? AltGammaTargetNotOk : 1.0));
                case ImportResultState.Root:
                    return new SolidColorBrush(_colorTargetRoot.GammaCorrection(isAlternation ? AltGammaTargetOk : 1.0));
                case ImportResultState.NoRoot:
                    return new SolidColorBrush(_colorTargetNoRoot.GammaCorrection(isAlternation ? AltGammaTargetNotOk : 1.0));
                case ImportResultState.Requirement:
                    return new SolidColorBrush(_colorRequirement.GammaCorrection(isAlternation ? AltGammaRequirement : 1.0));
                default:
                    return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Walk up the visual tree
        /// </summary>
        /// <param name="d"></param>
        private static T GetParent<T>(DependencyObject d) where T : class
        {
            // Starts at d itself, so a d already of type T is returned as is; passing the top of
            // the visual tree gives null.
            while (d != null && !(d is T))
                d = VisualTreeHelper.GetParent(d);

            return d as T;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DataGridCell))
            {
                return DependencyProperty.UnsetValue;
            }

            var cell = (DataGridCell)value;

            var grid = GetParent<DataGrid>(cell);
            if (grid == null) return DependencyProperty.UnsetValue;

            // Without a view model on this grid, the search restarts from the grid's logical
            // parent to find an enclosing DataGrid; a null parent leads to UnsetValue.
            var dataGridControlViewModel = grid.DataContext as ImportResultGridControlViewModel;
            if (dataGridControlViewModel == null)
            {
                var grandParent = GetParent<DataGrid>(grid.Parent);
                dataGridControlViewModel = grandParent?.DataContext as ImportResultGridControlViewModel;
                if (dataGridControlViewModel == null) return DependencyProperty.UnsetValue;
            }
            // First() throws InvalidOperationException when the results table has no rows, and the
            // first row's type is used for every cell.
            var importResultState = ImportResultStateHelper.GetStateForResultType(dataGridControlViewModel.ResultsTable.DataSet.First().GetType(), cell, dataGridControlViewModel.ResultsTable.MetaData);

            if (importResultState == ImportResultState.NotSet)
            {
                // NotSet has no case in GetBrush, so this returns UnsetValue without looking at
                // row alternation.
                return GetBrush(importResultState, false);
            }

            var rowItem = GetParent<DataGridRow>(cell);
            // With AlternationCount 2, rows 0, 1, 2 and 3 get indices 0, 1, 0 and 1, so rows 1 and
            // 3 use the alternate factors; with any other count no row alternates.
            var isAlternation = rowItem != null && grid.AlternationCount == 2 && rowItem.AlternationIndex == 1;
            return GetBrush(importResultState, isAlternation);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target conversion is supported.
            throw new NotSupportedException();
        }
    }
}
