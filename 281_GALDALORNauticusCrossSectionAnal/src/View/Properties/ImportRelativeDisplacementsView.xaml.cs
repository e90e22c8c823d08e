/*
 * Shows relative displacements in a data grid with one column per loading condition of the given
 * view model. The columns are built in code after InitializeComponent, so the grid already exists.
 * Dispose disposes the view model passed in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View.Properties
{
    public partial class ImportRelativeDisplacementsView : IDisposable
    {
        private readonly ImportRelativeDisplacementsViewModel _viewModel;
        public ImportRelativeDisplacementsView(ImportRelativeDisplacementsViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            AddColumns();

            DataContext = _viewModel;
        }

        private void AddColumns()
        {
            foreach (var lc in _viewModel.LoadingConditions)
            {
                FrameworkElementFactory feFactory = new FrameworkElementFactory(typeof(ContentControl));
                // In a WPF binding path a comma separates indexer arguments, so commas are escaped
                // with ^; for example "LC1,a" binds to "[LC1^,a]".
                var escapedContent = lc.Replace(",", "^,");
                feFactory.SetBinding(ContentControl.ContentProperty,
                    new Binding($@"[{escapedContent}]")
                    { Mode = BindingMode.OneWay });

                // Each column's cell style is based on the grid's existing cell style, with only
                // the padding changed to zero.
                var cellStyle = new Style(typeof(DataGridCell), LoadCasesDataGrid.CellStyle);
                cellStyle.Setters.Add(new Setter
                {
                    Property = PaddingProperty,
                    Value = new Thickness(0)
                });

                var cols = LoadCasesDataGrid.Columns;
                cols.Add(new DataGridTemplateColumn
                {
                    CellTemplate = new DataTemplate { VisualTree = feFactory },
                    CellStyle = cellStyle,
                    Header = lc
                });
            }
        }

        public void Dispose()
        {
            _viewModel.Dispose();
        }
    }
}
