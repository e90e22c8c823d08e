/*
 * Builds a read-only grid description for the current concept when it is an ITable. The table's
 * visible columns become column definitions, or row definitions when the table is flipped, and the
 * data source's items, followed by any total rows, become the grid's items. A full rebuild runs
 * when the concept changes, when the number format changes, and when a refresh message names the
 * displayed table. One shared converter holds the number formatter, which is taken first from the
 * workspace and then from number-format messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using PropertyTools.Wpf;
using ConceptModel = GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    public class TableViewModel : DocumentViewModel
    {
        /// <summary>
        /// Title is the fallback caption used whenever no concept is shown.
        /// </summary>
        public enum LocalizationKeys
        {
            Title
        }

        #region Fields
        /// <summary>
        /// Contains the data of the grid
        /// </summary>
        private IList itemsSource;
        /// <summary>
        /// In the normal layout each visible table column becomes a grid column; only one of these
        /// two collections is filled on each rebuild.
        /// </summary>
        private ObservableCollection<ColumnDefinition> dataGridColumns;
        /// <summary>
        /// Used instead of the column collection when the table is flipped, with one row per
        /// visible table column.
        /// </summary>
        private ObservableCollection<RowDefinition> dataGridRows;
        /// <summary>
        /// Contains the column headers to be copied to clipboard.
        /// </summary>
        private IList headers;
        /// <summary>
        /// Responsible for formatting the data in the grid
        /// </summary>
        readonly TableViewValueConverter converter = new TableViewValueConverter();

        #endregion

        #region Construction
        /// <summary>
        /// The number format is read from the current workspace once here; after that only
        /// NumberFormatChangedMessage changes it.
        /// </summary>
        public TableViewModel(ILocalizationService localizationService, IEventAggregator eventAggregator, IViewManager viewManager,
            IWorkspaceService workspaceService, IDispatcherService dispatcherService)
            : base(localizationService, viewManager, eventAggregator)
        {
            this.dispatcherService = dispatcherService;
            Title = this.GetLocalizedString(LocalizationKeys.Title);
            Subscribe<ConceptModel.RefreshTableViewMessage>(HandleRefreshTableView);
            Subscribe<NumberFormatChangedMessage>(HandleNumberFormatChanged);
            // If the workspace is not a WorkspaceBase, the converter keeps whatever formatter it
            // was constructed with.
            InitializeNumberFormat(workspaceService.GetCurrentWorkspace());
        }

        private readonly IDispatcherService dispatcherService;

        #endregion

        #region Properties

        public IList ItemsSource
        {
            get { return itemsSource; }
            set { SetValue(ref itemsSource, value, () => ItemsSource); }
        }

        public ObservableCollection<ColumnDefinition> DataGridColumns
        {
            // Created lazily, so the Clear calls in UpdateTableView never see null; the setter
            // swaps in a whole new collection instead.
            get { return dataGridColumns ?? (dataGridColumns = new ObservableCollection<ColumnDefinition>()); }
            set { SetValue(ref dataGridColumns, value, () => DataGridColumns); }
        }

        public ObservableCollection<RowDefinition> DataGridRows
        {
            get { return dataGridRows ?? (dataGridRows = new ObservableCollection<RowDefinition>()); }
            set { SetValue(ref dataGridRows, value, () => DataGridRows); }
        }

        /// <summary>
        /// Holds formatted header texts in column order, but only for the non-flipped layout; a
        /// flipped table leaves it empty.
        /// </summary>
        public IList Headers
        {
            get { return headers ?? (headers = new List<string>()); }
            set { SetValue(ref headers, value, () => Headers); }
        }

        /// <summary>
        /// Every column and row definition is given this same instance, so replacing its
        /// NumberFormatter affects all cells.
        /// </summary>
        public TableViewValueConverter Converter
        {
            get { return converter; }
        }
        #endregion

        #region Methods

        protected override void OnConceptChanged(IConcept oldValue, IConcept newValue)
        {
            base.OnConceptChanged(oldValue, newValue);
            // With no concept the caption falls back to the localized Title text.
            Title = Concept != null ? Concept.Name : this.GetLocalizedString(LocalizationKeys.Title);
            UpdateTableView();
        }

        /// <summary>
        /// Throws away the previous definitions and items and rebuilds them from the table's
        /// current data source.
        /// </summary>
        private void UpdateTableView()
        {
            DataGridColumns.Clear();
            DataGridRows.Clear();
            Headers.Clear(); // ej nödvändig men för ordning skull
            // Everything is cleared before the checks below, so each early return leaves an empty
            // grid and not stale data.
            ItemsSource = null;

            var tableConcept = Concept as ITable;
            if (tableConcept == null)
            {
                ItemsSource = null;
                return;
            }

            DataSource resultDataSource = tableConcept.GetActualDataSource();
            if (resultDataSource == null || resultDataSource.Items == null)
            {
                ItemsSource = null;
                return;
            }

            // The descriptors are materialised once, so every column searches the same array; a
            // column whose PropertyName matches none gets a null Descriptor.
            var properties = resultDataSource.GetPropertyDescriptors().ToArray();

            // Columns keep their table order; IsColumnVisible drops columns with blank or splitter
            // data fields.
            foreach (var column in tableConcept.GetColumns().Where(IsColumnVisible))
            {
                var dataField = column.PropertyName;
                // Flipped tables turn each table column into a grid row, so the items run across
                // and the fields run down.
                if (tableConcept.IsFlipped)
                {
                    DataGridRows.Add(new RowDefinition()
                    {
                        Header = column.GetFormattedHeader(),
                        PropertyName = column.PropertyName,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        MaxLength = column.Width.HasValue ? (int)column.Width.Value : (int)System.Windows.GridLength.Auto.Value,
                        Converter = this.Converter,
                        ConverterParameter = column,
                        Descriptor = properties.FirstOrDefault(p => p.Name == dataField),
                        IsReadOnly = true
                    });
                }
                else
                {
                    DataGridColumns.Add(new ColumnDefinition()
                    {
                        Header = column.GetFormattedHeader(),
                        PropertyName = column.PropertyName,
                        Width = column.Width.HasValue ? new System.Windows.GridLength(
                           column.Width.Value) : System.Windows.GridLength.Auto,
                        Converter = this.Converter,
                        ConverterParameter = column,
                        Descriptor = properties.FirstOrDefault(p => p.Name == dataField),
                        IsReadOnly = true
                    });

                    Headers.Add(column.GetFormattedHeader());
                }
            }

            // Total rows go after the normal items, so 10 items and 1 total row give 11 entries
            // with the total last.
            IList list = resultDataSource.Items;
            // Both branches copy into a new List, so the grid holds a snapshot; later changes to
            // the data source appear only after the next rebuild.
            ItemsSource = resultDataSource.TotalItems != null ?
                list.Cast<object>().Concat(resultDataSource.TotalItems.Cast<object>()).ToList() :
                list.Cast<object>().ToList();
        }

        /// <summary>
        /// The formatter is replaced first, so the rebuild that follows creates definitions and
        /// items under the new format.
        /// </summary>
        private void HandleNumberFormatChanged(NumberFormatChangedMessage message)
        {
            converter.NumberFormatter = new DoubleFormatter(message.ShowScientificNotationGreaterThanOrEqualTo, message.ShowScientificNotationLessThan, message.NumberOfDigits);
            UpdateTableView();
        }

        private void InitializeNumberFormat(IWorkspace theWorkspace)
        {
            var workspaceBase = theWorkspace as GALDALOR.Sesam.Commons.ConceptCore.WorkspaceBase;
            if (workspaceBase == null)
                return;

            converter.NumberFormatter = new DoubleFormatter(
                workspaceBase.ShowScientificNotationGreaterThanOrEqualTo,
                workspaceBase.ShowScientificNotationLessThan,
                workspaceBase.NumberOfDigits);
        }

        /// <summary>
        /// Filters on DataField while the definitions bind to PropertyName; a DataField of null,
        /// whitespace or exactly "Splitter" hides the column.
        /// </summary>
        private bool IsColumnVisible(ITableColumn column)
        {
            return !string.IsNullOrWhiteSpace(column.DataField) && // ignore empty data fields
                 !string.Equals(column.DataField, "Splitter"); // ignore splitter columns, since they are a UI only artifact
        }

        private void HandleRefreshTableView(ConceptModel.RefreshTableViewMessage msg)
        {
            // Messages about other tables, or with no table, are ignored; the match is by
            // reference, not by equality.
            if (msg.Table != null && ReferenceEquals(msg.Table, Concept))
            {
                // The rebuild runs through the dispatcher service, so the bound collections are
                // changed on the dispatcher's thread.
                dispatcherService.Invoke(() => UpdateTableView());
            }
        }
        #endregion
    }
}
