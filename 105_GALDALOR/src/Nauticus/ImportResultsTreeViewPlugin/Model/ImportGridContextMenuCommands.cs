/*
 * Registers four routed commands for the import grid's context menu on a view and routes them to
 * one shared grid view model. The can-execute handlers look at the view model's current column to
 * decide which plot entries are enabled. The color plot entries call ColorPlot with a flag that
 * tells value plots from result plots.
 */
using System.Windows;
using System.Windows.Input;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Defines commands used in the context menu of the Import Results Tree View grid.
    /// </summary>
    public class ImportGridContextMenuCommands
    {
        /// <summary>
        /// Static and overwritten by each BindCommands call, so every bound view's handlers act on
        /// the most recently bound view model. BindCommands must run before any handler is queried,
        /// or the handlers dereference null.
        /// </summary>
        private static ImportResultGridControlViewModel _viewModel;

        /// <summary>
        /// Menu item for color plotting of value.
        /// </summary>
        public static RoutedCommand ValueColorPlotPropertyCommand { get; } = new RoutedCommand();

        /// <summary>
        /// Menu item for color plotting of result.
        /// </summary>
        public static RoutedCommand ResultColorPlotPropertyCommand { get; } = new RoutedCommand();
        
        /// <summary>
        /// Menu item for profile plotting.
        /// </summary>
        public static RoutedCommand ProfilePlotPropertyCommand { get; } = new RoutedCommand();
        
        /// <summary>
        /// Menu item for percentage profile plotting.
        /// </summary>
        public static RoutedCommand ProfilePercentPlotPropertyCommand { get; } = new RoutedCommand();

        /// <summary>
        /// Binds the model's behaviour.
        /// </summary>
        public static void BindCommands(UIElement view, ImportResultGridControlViewModel viewModel)
        {
            _viewModel = viewModel;
            view.CommandBindings.Add(new CommandBinding(ValueColorPlotPropertyCommand, ValueColorPlotPropertyCommandExecute, ValueColorPlotPropertyCommandCanExecute));
            view.CommandBindings.Add(new CommandBinding(ResultColorPlotPropertyCommand, ResultColorPlotPropertyCommandExecute, ResultColorPlotPropertyCommandCanExecute));
            view.CommandBindings.Add(new CommandBinding(ProfilePlotPropertyCommand, ProfilePlotPropertyCommandExecute, ProfilePlotPropertyCommandCanExecute));
            // The percent profile command reuses the profile can-execute handler, so both entries
            // are enabled under the same rule.
            view.CommandBindings.Add(new CommandBinding(ProfilePercentPlotPropertyCommand, ProfilePercentPlotPropertyCommandExecute, ProfilePlotPropertyCommandCanExecute));
        }

        private static void ValueColorPlotPropertyCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Value plotting is refused when no column is current, and for string columns of
            // Result type. A string column that is not a Result column still falls through to
            // IsColorPlottable.
            if (_viewModel.CurrentColumn == null ||
                (_viewModel.CurrentColumn.PropertyType == typeof (string) &&
                _viewModel.CurrentColumn.ColumnType == ColumnTypeEnum.Result))
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = _viewModel.CurrentColumn.IsColorPlottable;
        }

        private static void ValueColorPlotPropertyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // False selects a value plot. The column is read when the command runs, not when the
            // menu opened.
            _viewModel.ColorPlot(_viewModel.CurrentColumn, false);
        }

        private static void ResultColorPlotPropertyCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike the value plot, this entry requires a Result column and has no special rule
            // for string types.
            e.CanExecute = _viewModel.CurrentColumn != null && _viewModel.CurrentColumn.IsColorPlottable &&
                           _viewModel.CurrentColumn.ColumnType == ColumnTypeEnum.Result;
        }

        private static void ResultColorPlotPropertyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            _viewModel.ColorPlot(_viewModel.CurrentColumn, true);
        }
        
        /// <summary>
        /// Only needs a current column that reports itself as profile plottable; the column type is
        /// not checked.
        /// </summary>
        private static void ProfilePlotPropertyCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _viewModel.CurrentColumn != null && _viewModel.CurrentColumn.IsProfilePlottable;
        }

        private static void ProfilePlotPropertyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private static void ProfilePercentPlotPropertyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
        }
    }
}
