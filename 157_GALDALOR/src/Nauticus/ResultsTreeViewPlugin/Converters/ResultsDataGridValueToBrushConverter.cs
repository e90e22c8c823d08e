/*
 * WPF converter that picks a cell background from the result state. It walks up the visual tree
 * from the cell to its DataGrid and reads the grid's ResultGridControlViewModel. The row type
 * comes from the first data set item, and the state comes from the result table metadata.
 * Alternating rows get a gamma-shifted shade. Whenever any link is missing it returns UnsetValue,
 * which leaves the default styling in place.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Converters
{
    public class ResultsDataGridValueToBrushConverter : IValueConverter
    {
        /// <summary>
        /// The base colours are gamma corrected once, with 0.8, when the converter is built.
        /// GetBrush applies a second correction on top.
        /// </summary>
        readonly Color _colorTargetOk = ColorExtensions.GammaCorrection(Color.FromRgb(183, 255, 183), 0.8);
        readonly Color _colorTargetNotOk = ColorExtensions.GammaCorrection(Color.FromRgb(255, 183, 183), 0.8);
        readonly Color _colorRequirement = ColorExtensions.GammaCorrection(Color.FromRgb(183,216, 255), 0.8);


        /// <summary>
        /// These are the second corrections for alternating rows. Normal rows use 1.0.
        /// </summary>
        private const double AltGammaTargetOk = 1.8;
        private const double AltGammaTargetNotOk = 1.4;
        private const double AltGammaRequirement = 1.4;
        
        /// <summary>
        /// A new brush is created on every call. Any state without its own case, including NotSet,
        /// gives UnsetValue.
        /// </summary>
        private object GetBrush(ResultState state, bool isAlternation)
        {
            switch (state)
            {
                case ResultState.Ok:
                    return
                        new SolidColorBrush(
                            _colorTargetOk.GammaCorrection(isAlternation
                                ? AltGammaTargetOk
                                : 1.0));
                case ResultState.NotOk:
                    return
                        new SolidColorBrush(
                            _colorTargetNotOk.GammaCorrection(isAlternation
                                ? AltGammaTargetNotOk
                                : 1.0));
                case ResultState.Requirement:
                    return
                        new SolidColorBrush(_colorRequirement.GammaCorrection(isAlternation ? AltGammaRequirement
                                : 1.0));
                default:
                    return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Returns the first parentcontrol that matches/inherits from the specified type <typeparamref name="T"/>
        /// </summary>
        /// <typeparam name="T">The controltype to look for</typeparam>
        /// <param name="d">The dependencyobject to start looking in</param>
        /// <returns></returns>
        private static T GetParent<T>(DependencyObject d)
            where T : class
        {
            // The start object is checked first, so if it is already a T it is returned as it is.
            // Null is returned when the root is reached without a match.
            while (d != null && !(d is T))
                d = VisualTreeHelper.GetParent(d);

            return d as T;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Verify that the input is a cell - otherwise don't manipulate the look
            if (!(value is DataGridCell))
                return DependencyProperty.UnsetValue;

            var cell = (DataGridCell)value;

            // Try to retrieve the datagrid - otherwise don't manipulate the look
            var grid = GetParent<DataGrid>(cell);
            if (grid == null)
                return DependencyProperty.UnsetValue;

            // Retrieve the viewmodel for the datagrid - allows us to know the type of each row
            var viewModel = grid.DataContext as ResultGridControlViewModel;
            if (viewModel == null)
            {
                // the grid may be placed within a container, so if the grid itself does not hold the viewmodel,
                // then check for the parent
                var parent = GetParent<DataGrid>(grid.Parent);
                viewModel = (parent?.DataContext as ResultGridControlViewModel);

                if (viewModel == null)
                    return DependencyProperty.UnsetValue;
            }

            // No data in grid
            if (!viewModel.ResultsTable.DataSet.Any())
                return DependencyProperty.UnsetValue;

            // Retrieve the "base" type for the rows in the datagrid
            var type = viewModel.ResultsTable.DataSet.First().GetType();

            var state = type.GetStateForResultType(cell, viewModel.ResultsTable.MetaData);
            // NotSet falls through to GetBrush's default case, which returns UnsetValue.
            if (state == ResultState.NotSet)
                return GetBrush(state, false);

            // if the datagrid has alternating rows enabled, we'll need to determine if this is an alternated row - and adjust the background color accordingly
            var row = GetParent<DataGridRow>(cell);
            // A row counts as alternating only when the grid alternates over exactly two rows and
            // this row has index 1. A cell with no enclosing row never counts as one.
            var isAlternation = row != null && grid.AlternationCount == 2 && (row.AlternationIndex == 1);

            return GetBrush(state, isAlternation);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter works one way only, from cell to brush.
            throw new NotSupportedException();
        }
    }
}
