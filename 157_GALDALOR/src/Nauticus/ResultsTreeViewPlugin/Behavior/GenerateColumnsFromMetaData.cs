/*
 * Builds the columns of a WPF DataGrid from an IResultsTable's column metadata, driven by attached
 * properties set on the grid. Setting ResultsTable, ShowHiddenColumns or RefreshColumns runs
 * PropertyChangedCallback, which clears the columns and then either builds text and template
 * columns from the metadata or, when there is none, lets WPF auto-generate them. Metadata-built
 * grids also get a sorting handler that uses a per-column comparer and a Copy handler that puts
 * tab-separated text and a CF_HTML table on the clipboard. Rows are wrapped in a
 * ListCollectionView and can be narrowed by a RowFilterObject that is matched on script IDs. The
 * static isPlateTable flag is shared by every grid and carries over between filter calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.UserControls;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.View;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Behavior
{
    /// <summary>
    /// Static holder of attached properties; every grid that uses them shares the static handlers
    /// and the isPlateTable flag.
    /// </summary>
    public static class GenerateColumnsFromMetaData
    {
        /// <summary>
        /// Set by FilterEppStiffenerSpanRow each time the ID pair it tries first throws, so the
        /// next row starts with the pair that last could be read; it starts true, so the plate IDs
        /// are tried first.
        /// </summary>
        private static bool isPlateTable = true;

        /// <summary>
        /// Has no change callback, so setting it alone does not rebuild the grid; GenerateColumns
        /// reads it during the next rebuild and compares its runtime type name with the result type
        /// string.
        /// </summary>
        public static readonly DependencyProperty RowFilterObjectProperty =
            DependencyProperty.RegisterAttached("RowFilterObject", typeof(object),
                typeof(GenerateColumnsFromMetaData), null);

        public static void SetRowFilterObject(DependencyObject element, ITableMetaData value)
        {
            element.SetValue(RowFilterObjectProperty, value);
        }

        public static object GetRowFilterObject(DependencyObject element)
        {
            return element.GetValue(RowFilterObjectProperty);
        }

        /// <summary>
        /// A change runs PropertyChangedCallback, which rebuilds every column from the new table.
        /// </summary>
        public static readonly DependencyProperty ResultsTableProperty =
            DependencyProperty.RegisterAttached("ResultsTable", typeof(IResultsTable),
                typeof(GenerateColumnsFromMetaData),
                new PropertyMetadata(PropertyChangedCallback));

        public static void SetResultsTable(DependencyObject element, ITableMetaData value)
        {
            element.SetValue(ResultsTableProperty, value);
        }

        public static IResultsTable GetResultsTable(DependencyObject element)
        {
            return (IResultsTable)element.GetValue(ResultsTableProperty);
        }


        /// <summary>
        /// Has no change callback; each new column copies the selector when it is built, so a later
        /// change only shows after a rebuild.
        /// </summary>
        public static readonly DependencyProperty DataTemplateSelectorProperty =
            DependencyProperty.RegisterAttached("DataTemplateSelector", typeof(HeaderDataTemplateSelector),
                typeof(GenerateColumnsFromMetaData));

        public static void SetDataTemplateSelector(DependencyObject element, HeaderDataTemplateSelector value)
        {
            element.SetValue(DataTemplateSelectorProperty, value);
        }

        public static HeaderDataTemplateSelector GetDataTemplateSelector(DependencyObject element)
        {
            return (HeaderDataTemplateSelector)element.GetValue(DataTemplateSelectorProperty);
        }

        /// <summary>
        /// When true, columns marked Hidden are built as well and the special ProposedStiffSize
        /// check is skipped; a change rebuilds the columns.
        /// </summary>
        public static readonly DependencyProperty ShowHiddenColumnsProperty =
            DependencyProperty.RegisterAttached("ShowHiddenColumns", typeof(bool),
                typeof(GenerateColumnsFromMetaData),
                new PropertyMetadata(PropertyChangedCallback));

        public static void SetShowHiddenColumns(DependencyObject element, bool value)
        {
            element.SetValue(ShowHiddenColumnsProperty, value);
        }

        public static bool GetShowHiddenColumns(DependencyObject element)
        {
            return (bool)element.GetValue(ShowHiddenColumnsProperty);
        }

        /// <summary>
        /// The callback never reads this value, so any change, such as toggling it, only forces a
        /// rebuild from the current ResultsTable.
        /// </summary>
        public static readonly DependencyProperty RefreshColumnsProperty =
            DependencyProperty.RegisterAttached("RefreshColumns", typeof(bool),
                typeof(GenerateColumnsFromMetaData),
                new PropertyMetadata(PropertyChangedCallback));

        public static void SetRefreshColumns(DependencyObject element, bool value)
        {
            element.SetValue(RefreshColumnsProperty, value);
        }

        public static bool GetRefreshColumns(DependencyObject element)
        {
            return (bool)element.GetValue(RefreshColumnsProperty);
        }

        /// <summary>
        /// Shared change handler for the three properties that trigger a rebuild; any other element
        /// type is ignored.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is not DataGrid dataGrid)
            {
                return;
            }

            dataGrid.Sorting -= OnSorting;
            dataGrid.SetValue(DataGrid.AutoGenerateColumnsProperty, false);

            // Remember to clear columns or else no change will be shown
            dataGrid.Columns.Clear();
            // Read from the element rather than from the event args, so every triggering property
            // takes the same path.
            var resultsTable = GetResultsTable(dataGrid);

            // With no table the grid keeps no columns, but its ItemsSource is left as it was.
            if (resultsTable == null)
            {
                return;
            }


            if (resultsTable.MetaData.ColumnsMetaData.Any())
            {
                GenerateColumns(dataGrid, resultsTable, GetShowHiddenColumns(dataGrid));
            }
            else
            {
                // With no column metadata, the rows go to WPF auto-generation instead.
                AutoGenerateColumns(dataGrid, resultsTable.DataSet);
            }
        }

        private static void AutoGenerateColumns(DataGrid dataGrid, IEnumerable itemsSource)
        {
            dataGrid.ItemsSource = itemsSource;
            dataGrid.SetValue(DataGrid.AutoGenerateColumnsProperty, true);
        }

        /// <summary>
        /// Returns true and sets columnProperty to "ProposedStiffSize" only when hidden columns are
        /// off, the data set name starts with "Stiffener" or "Transverse stiffener", the set is
        /// exactly a MergedDataSet, the result type is one of two summaries, and the first row has
        /// a non-empty string in that property. Only the first row is checked: if it holds "" the
        /// column stays hidden even when later rows have values.
        /// </summary>
        private static bool CheckForSpecialColumnToShow(DataGrid dataGrid, IResultsTable resultsTable,
            bool showHiddenColumns, out string columnProperty)
        {
            columnProperty = "";
            if (showHiddenColumns) return false;
            if (dataGrid == null || resultsTable == null || resultsTable.DataSet == null)
                return false;

            if (resultsTable.DataSet.Name.StartsWith("Stiffener") ||
                resultsTable.DataSet.Name.StartsWith("Transverse stiffener"))
            {
                // An exact type comparison, so a subclass of MergedDataSet does not match.
                if (resultsTable.DataSet.GetType() == typeof(MergedDataSet))
                {
                    if (resultsTable.GetResultTypeString() == "PositionStiffenerSummary" ||
                        resultsTable.GetResultTypeString() == "PositionTrvStiffenerSummary")
                    {
                        var firstRow = resultsTable.DataSet.FirstOrDefault();
                        if (firstRow != null)
                        {
                            // Uses reflection on the row's runtime type, so the property must be
                            // public on the concrete row class.
                            var sizeProp = firstRow.GetType().GetProperty("ProposedStiffSize");
                            if (sizeProp != null)
                            {
                                var value = sizeProp.GetValue(firstRow);
                                if (value != null && value.GetType() == typeof(string) &&
                                    ((string)value).Count() > 0)
                                {
                                    columnProperty = "ProposedStiffSize";
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps metadata order and includes a column if it is Visible, or Hidden while
        /// showHiddenColumns is true, or is the special property found above. For example, a Hidden
        /// "ProposedStiffSize" column appears with hidden columns off once
        /// CheckForSpecialColumnToShow succeeds. Columns are added one at a time because
        /// GetDataGridTextColumn reads the current column count.
        /// </summary>
        private static void GenerateColumns(DataGrid dataGrid, IResultsTable resultsTable, bool showHiddenColumns)
        {
            bool showSpecialColumn = false;
            string specialColumnPropertyName = "";
            showSpecialColumn = CheckForSpecialColumnToShow(dataGrid, resultsTable, showHiddenColumns, out specialColumnPropertyName);
            foreach (var columnMetaData in resultsTable.MetaData.ColumnsMetaData.Where(c =>
                         c.ColumnVisibility == ColumnVisibilityEnum.Visible
                         || (showHiddenColumns && c.ColumnVisibility == ColumnVisibilityEnum.Hidden)
                         || (showSpecialColumn && c.PropertyName == specialColumnPropertyName)))
            {
                if (columnMetaData.PropertyType == typeof(TwoValues))
                {
                    // TwoValues properties get a template column that shows both values in one
                    // cell.
                    dataGrid.Columns.Add(GetDataGridTwoValueColumn(dataGrid, columnMetaData));
                }
                else
                {
                    dataGrid.Columns.Add(GetDataGridTextColumn(dataGrid, columnMetaData));
                }
            }

            // Subscribing again is safe because PropertyChangedCallback unsubscribed before this
            // rebuild.
            dataGrid.Sorting += OnSorting;
            dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            // Remove then add, so a grid rebuilt many times keeps exactly one copy handler.
            CommandManager.RemovePreviewExecutedHandler(dataGrid, OnPreviewCopyExecuted);
            CommandManager.AddPreviewExecutedHandler(dataGrid, OnPreviewCopyExecuted);

            var rowFilterObject = GetRowFilterObject(dataGrid);
            // Rows are filtered only when the filter object's runtime type name contains the
            // table's result type string; otherwise every row is shown.
            if (rowFilterObject != null)
            {
                var resultTypeName = resultsTable.GetResultTypeString();
                if (rowFilterObject.GetType().Name.Contains(resultTypeName))
                {
                    try
                    {
                        // Snapshots the matching rows with ToList; OnSorting casts ItemsSource to
                        // ListCollectionView, which is why every path here wraps the rows that
                        // way.
                        dataGrid.ItemsSource =
                            new ListCollectionView(resultsTable.DataSet.Where(c =>
                                FilterEppStiffenerSpanRow(c, rowFilterObject)).ToList());
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // No filter object or type name match; show every row unfiltered.
                    dataGrid.ItemsSource = new ListCollectionView(resultsTable.DataSet.ToList());
                    return;
                }
            }
            else
            {
                dataGrid.ItemsSource = new ListCollectionView(resultsTable.DataSet.ToList());
            }
        }

        /// <summary>
        /// Returns true when row and parent have equal PanelScriptID and also equal PlateScriptID
        /// or StiffenerScriptID, whichever pair isPlateTable says to try first. Members are bound
        /// at run time, so a missing member throws and is caught. Example: a stiffener row compared
        /// while isPlateTable is true fails to read PlateScriptID, the flag becomes false, the
        /// stiffener pair is compared, and later rows go straight to the stiffener branch. A
        /// comparison that is merely false never flips the flag.
        /// </summary>
        internal static bool FilterEppStiffenerSpanRow(dynamic row, dynamic parent)
        {
            if (parent != null && row != null)
            {
                if (isPlateTable)
                {
                    try
                    {
                        if (row.PanelScriptID == parent.PanelScriptID && row.PlateScriptID == parent.PlateScriptID)
                            return true;
                    }
                    catch
                    {
                        // Flip before retrying, so the next call starts with the stiffener pair.
                        isPlateTable = false;
                        try
                        {
                            if (row.PanelScriptID == parent.PanelScriptID && row.StiffenerScriptID == parent.StiffenerScriptID)
                                return true;
                        }
                        catch
                        {

                        }
                    }
                }
                else
                {
                    try
                    {
                        if (row.PanelScriptID == parent.PanelScriptID && row.StiffenerScriptID == parent.StiffenerScriptID)
                            return true;
                    }
                    catch
                    {
                        // Flip back so the next call starts with the plate pair.
                        isPlateTable = true;
                        try
                        {
                            if (row.PanelScriptID == parent.PanelScriptID && row.PlateScriptID == parent.PlateScriptID)
                                return true;
                        }
                        catch
                        {

                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The header is the metadata object itself, so HeaderTemplateSelector, OnSorting and the
        /// copy handler can all read it back through Header as IColumnMetaData.
        /// </summary>
        private static DataGridTextColumn GetDataGridTextColumn(DataGrid dataGrid, IColumnMetaData columnMetaData)
        {
            DataGridTextColumn dataGridTextColumn;
            // A case-sensitive, culture-aware substring test: "Buckling OK" matches, and so does
            // "LOOK", but "ok" does not.
            if (columnMetaData.DisplayName.IndexOf("OK") >= 0)
            {
                dataGridTextColumn = new DataGridTextColumn
                {
                    Binding = new Binding(columnMetaData.PropertyName)
                    {
                        Converter = new YesNoConverter()
                    },
                    Header = columnMetaData,
                    HeaderTemplateSelector = GetDataTemplateSelector(dataGrid)
                };
            }
            else
            {
                dataGridTextColumn = new DataGridTextColumn
                {
                    Binding = new Binding(columnMetaData.PropertyName),
                    Header = columnMetaData,
                    HeaderTemplateSelector = GetDataTemplateSelector(dataGrid)
                };
            }


            // Binds this column's width to the ActualWidth of a column in the nearest enclosing
            // DataGrid, at index Columns.Count + 1. When two columns already exist that is index
            // 3, so the master grid needs at least Count + 2 columns or the indexer throws. If the
            // grid is not yet in a visual tree, no master is found and no width binding is set.
            if (columnMetaData.CustomFormat == "BindParentColWidth")
            {
                var masterGrid = GetMasterDataGrid(dataGrid);
                if (masterGrid != null)
                {
                    var nextColumn = dataGrid.Columns.Count + 1;
                    var widthBinding = new Binding
                    {
                        Source =
                            masterGrid.Columns[nextColumn],
                        Path = new PropertyPath("ActualWidth"),
                        Converter = new WidthConverter()
                    };
                    BindingOperations.SetBinding(dataGridTextColumn, DataGridColumn.WidthProperty, widthBinding);
                }
            }


            //Check if number string format needs to be added

            if (columnMetaData.PropertyType == typeof(double) || columnMetaData.PropertyType == typeof(int))
            {
                if (columnMetaData.PropertyType == typeof(double))
                {
                    if (dataGridTextColumn.Binding is Binding bindingPropertyTextColumnFromDouble)
                    {
                        // A non-negative count uses grouped fixed decimals: with 2, the value
                        // 1234.5 shows as "1,234.50" under en-US, and the decimal count also goes
                        // to the rounding converter. A negative count selects scientific notation:
                        // with -3, "E3" shows 1500 as "1.500E+003".
                        if (columnMetaData.NumberOfDecimals >= 0)
                        {
                            bindingPropertyTextColumnFromDouble.StringFormat = $"N{columnMetaData.NumberOfDecimals}";
                            bindingPropertyTextColumnFromDouble.Converter = new AwayFromZeroRoundingConverter();
                            bindingPropertyTextColumnFromDouble.ConverterParameter = columnMetaData.NumberOfDecimals;
                        }
                        else
                        {
                            bindingPropertyTextColumnFromDouble.StringFormat =
                                $"E{-columnMetaData.NumberOfDecimals}";
                        }
                    }

                    // Built-in DataGrid copying formats with DisplayFormat, not NumberOfDecimals,
                    // so it can show different digits than the cell; OnPreviewCopyExecuted
                    // bypasses this binding whenever it handles the copy.
                    var bindingClipboard = new Binding(columnMetaData.PropertyName)
                    {
                        Converter = new FormattedDoubleConverter(),
                        ConverterParameter = columnMetaData.DisplayFormat,
                    };
                    dataGridTextColumn.ClipboardContentBinding = bindingClipboard;
                }

                // Based on the grid's CellStyle, so existing cell setters are kept; ints and
                // doubles are both right-aligned.
                var style = new Style(typeof(DataGridCell), dataGrid.CellStyle);
                style.Setters.Add(new Setter
                    { Property = TextBlock.TextAlignmentProperty, Value = TextAlignment.Right });
                dataGridTextColumn.CellStyle = style;
            }


            return dataGridTextColumn;
        }

        /// <summary>
        /// Walks up at most 49 visual parents, because the pre-decrement stops at 0, and returns
        /// the first DataGrid above this one; the starting grid itself is never returned.
        /// </summary>
        private static DataGrid GetMasterDataGrid(DataGrid dataGrid)
        {
            int safetyCounter = 50;
            DependencyObject parent = dataGrid;
            while (--safetyCounter > 0 && parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is DataGrid)
                {
                    return (parent) as DataGrid; // return the parent DataGrid
                }
            }

            return null; // parent DataGrid couldn't be found
        }

        /// <summary>
        /// Each cell is a DataGridTwoValuesCell whose DataContext is bound to the property, with
        /// DisplayFormat as its content format. Cell padding is set to zero and the header is
        /// centred; both styles are based on the grid's own styles.
        /// </summary>
        private static DataGridTemplateColumn GetDataGridTwoValueColumn(DataGrid dataGrid, IColumnMetaData columnMetaData)

        {
            var visualTreeFactory = new FrameworkElementFactory(typeof(DataGridTwoValuesCell));
            visualTreeFactory.SetValue(FrameworkElement.DataContextProperty, new Binding(columnMetaData.PropertyName));
            visualTreeFactory.SetValue(ContentControl.ContentStringFormatProperty, columnMetaData.DisplayFormat);

            var style = new Style(typeof(DataGridCell), dataGrid.CellStyle);
            style.Setters.Add(new Setter
                { Property = Control.PaddingProperty, Value = new Thickness(0) });
            var headerStyle = new Style(typeof(DataGridColumnHeader), dataGrid.ColumnHeaderStyle);
            headerStyle.Setters.Add(new Setter
                { Property = Control.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Center });

            var clipboardBinding = new Binding(columnMetaData.PropertyName)
            {
                Converter = new FormattedTwoValuesConverter(),
                ConverterParameter = columnMetaData.DisplayFormat,
            };

            var dataGridTemplateColumn = new DataGridTemplateColumn
            {
                CellTemplate = new DataTemplate
                    { VisualTree = visualTreeFactory },
                CellStyle = style,
                Header = columnMetaData,
                HeaderStyle = headerStyle,
                HeaderTemplateSelector = GetDataTemplateSelector(dataGrid),
                ClipboardContentBinding = clipboardBinding
            };

            return dataGridTemplateColumn;
        }

        /// <summary>
        /// Only columns whose metadata has a CustomComparer are sorted here. Any direction other
        /// than Ascending, including none, becomes Ascending: the first click sorts ascending with
        /// the comparer, and the second sorts descending through a DescendingComparer wrapper.
        /// ItemsSource must be a ListCollectionView, as GenerateColumns sets it, or the cast
        /// throws.
        /// </summary>
        private static void OnSorting(object sender, DataGridSortingEventArgs dataGridSortingEventArgs)
        {
            var comparer = (dataGridSortingEventArgs.Column.Header as IColumnMetaData)?.CustomComparer;

            if (comparer == null)
            {
                return; // let WPF sort
            }

            var dataGrid = (DataGrid)sender;
            var collection = (ListCollectionView)dataGrid.ItemsSource;

            dataGridSortingEventArgs.Handled = true;

            var direction = (dataGridSortingEventArgs.Column.SortDirection != ListSortDirection.Ascending)
                ? ListSortDirection.Ascending
                : ListSortDirection.Descending;

            dataGridSortingEventArgs.Column.SortDirection = direction;

            IComparer sortComparer = direction == ListSortDirection.Descending
                ? new DescendingComparer(comparer)
                : comparer;

            collection.CustomSort = sortComparer;
        }

        /// <summary>
        /// Handles only Copy. It writes the selected items, in the order SelectedItems returns
        /// them, across the visible columns sorted by DisplayIndex, so reordered columns copy as
        /// shown. Early returns and caught exceptions leave e.Handled false, so the DataGrid's
        /// built-in copy still runs with the ClipboardContentBinding values.
        /// </summary>
        private static void OnPreviewCopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command != ApplicationCommands.Copy)
            {
                return;
            }

            if (sender is DataGrid dataGrid)
            {
                try
                {
                    // Clears earlier messages in the same category the catch below logs to, before
                    // this attempt.
                    LogService.ClearMessageCategory("Copy results");

                    var visibleColumns = dataGrid.Columns
                        .Where(c => c.Visibility == Visibility.Visible)
                        .OrderBy(c => c.DisplayIndex)
                        .ToList();
                    if (visibleColumns.Count == 0)
                    {
                        return;
                    }

                    // Taken as a list, so the empty check and the row loop work on one fixed set
                    // of items.
                    var selectedItems = ((System.Collections.IEnumerable)dataGrid.SelectedItems)
                        .Cast<object>()
                        .ToList();
                    if (selectedItems.Count == 0)
                    {
                        return;
                    }

                    var plainTextBuilder = new StringBuilder();
                    var htmlBuilder = new StringBuilder();
                    htmlBuilder.Append("<table>");

                    // Headers
                    plainTextBuilder.AppendLine(string.Join("\t", visibleColumns.Select(c =>
                        (c.Header as IColumnMetaData)?.DisplayName ?? c.Header?.ToString() ?? string.Empty)));

                    htmlBuilder.Append("<tr>");
                    foreach (var column in visibleColumns)
                    {
                        var headerText = (column.Header as IColumnMetaData)?.DisplayName ?? column.Header?.ToString() ?? string.Empty;
                        htmlBuilder.Append("<th>").Append(System.Net.WebUtility.HtmlEncode(headerText)).Append("</th>");
                    }
                    htmlBuilder.Append("</tr>");

                    // Rows
                    foreach (var item in selectedItems)
                    {
                        var plainValues = new List<string>();

                        htmlBuilder.Append("<tr>");
                        foreach (var column in visibleColumns)
                        {
                            var meta = column.Header as IColumnMetaData;
                            string plainValue = string.Empty;
                            if (meta != null)
                            {
                                // Any value that cannot be read becomes null, which copies as an
                                // empty string.
                                if (!TryGetColumnValue(item, meta, out var value))
                                {
                                    value = null;
                                }

                                // Both numbers use DisplayFormat, or "G15" if it is null, in the
                                // current culture. With "F1", values 1.5 and 2.5 copy as "1.5|2.5"
                                // in plain text and as "1.5<br/>2.5" in HTML.
                                if (meta.PropertyType == typeof(TwoValues) && value is TwoValues tv)
                                {
                                    var format = meta.DisplayFormat ?? "G15";
                                    var s1 = tv.Item1.ToString(format, CultureInfo.CurrentCulture);
                                    var s2 = tv.Item2.ToString(format, CultureInfo.CurrentCulture);
                                    plainValue = s1 + "|" + s2;

                                    // two-line cell: "val1<br/>val2"
                                    var htmlCell = System.Net.WebUtility.HtmlEncode(s1) + "<br/>" +
                                                   System.Net.WebUtility.HtmlEncode(s2);
                                    htmlBuilder.Append("<td>").Append(htmlCell).Append("</td>");

                                    plainValues.Add(plainValue);
                                    continue;
                                }

                                // Uses the value's own ToString, not the column's StringFormat: a
                                // double shown as "1,234.57" under N2 copies as "1234.5678".
                                plainValue = value?.ToString() ?? string.Empty;
                            }

                            htmlBuilder.Append("<td>").Append(System.Net.WebUtility.HtmlEncode(plainValue)).Append("</td>");
                            plainValues.Add(plainValue);
                        }

                        htmlBuilder.Append("</tr>");
                        plainTextBuilder.AppendLine(string.Join("\t", plainValues));
                    }

                    htmlBuilder.Append("</table>");

                    var htmlFragment = htmlBuilder.ToString();
                    // Adds the CF_HTML header that the clipboard HTML format requires around the
                    // fragment.
                    var htmlCf = WrapAsCfHtml(htmlFragment);

                    var data = new DataObject();
                    data.SetData(DataFormats.Html, htmlCf);
                    // Both formats go into one DataObject, so each target can choose HTML or plain
                    // text.
                    data.SetText(plainTextBuilder.ToString(), TextDataFormat.UnicodeText);

                    // Passing true keeps the data on the clipboard after the application exits.
                    Clipboard.SetDataObject(data, true);

                    // Marking the copy handled stops the DataGrid's own copy from replacing this
                    // clipboard content.
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    LogService.Warning("Copy results", $"Failed to copy result data. {ex.Message}", ex);
                }
            }
        }

        /// <summary>
        /// The header numbers are eight-digit, zero-padded fields, so the header has the same
        /// length whether it holds zeros or the final offsets, which lets the placeholder header's
        /// length serve as StartHTML. Offsets count the string's characters from the start of the
        /// header. The header is 97 long and the markup before the fragment is 32, so StartFragment
        /// is 129; for a 100-character fragment EndFragment is 229 and EndHTML is 261.
        /// </summary>
        private static string WrapAsCfHtml(string htmlFragment)
        {
            var html =
                "<html><body><!--StartFragment-->" + htmlFragment + "<!--EndFragment--></body></html>";

            var header =
                "Version:1.0\r\n" +
                "StartHTML:{0:00000000}\r\n" +
                "EndHTML:{1:00000000}\r\n" +
                "StartFragment:{2:00000000}\r\n" +
                "EndFragment:{3:00000000}\r\n";

            // header template with placeholders
            var tempHeader = string.Format(header, 0, 0, 0, 0);
            int startHtml = tempHeader.Length;

            int startFragment = startHtml + html.IndexOf("<!--StartFragment-->", StringComparison.Ordinal)
                                + "<!--StartFragment-->".Length;

            int endFragment = startHtml + html.IndexOf("<!--EndFragment-->", StringComparison.Ordinal);

            int endHtml = startHtml + html.Length;

            var finalHeader =
                $"Version:1.0\r\nStartHTML:{startHtml:00000000}\r\nEndHTML:{endHtml:00000000}\r\nStartFragment:{startFragment:00000000}\r\nEndFragment:{endFragment:00000000}\r\n";

            return finalHeader + html;
        }


        /// <summary>
        /// A public property with PropertyName is used first and counts as success even if it holds
        /// null. Otherwise a string indexer named "Item" is tried, with one pair of surrounding
        /// brackets removed, so "[Thickness]" looks up "Thickness". That result counts only if its
        /// runtime type equals PropertyType exactly, so null or a boxed int in a double column
        /// returns false.
        /// </summary>
        private static bool TryGetColumnValue(object item, IColumnMetaData meta, out object value)
        {
            value = null;
            if (item == null || meta == null) return false;

            var t = item.GetType();

            // Try direct property first
            var prop = t.GetProperty(meta.PropertyName);
            if (prop != null)
            {
                value = prop.GetValue(item, null);
                return true;
            }

            // Try indexer
            var indexer = t.GetProperty("Item", new Type[] { typeof(string) });
            if (indexer != null)
            {
                var key = meta.PropertyName.StartsWith("[") && meta.PropertyName.EndsWith("]")
                    ? meta.PropertyName.Substring(1, meta.PropertyName.Length - 2)
                    : meta.PropertyName;

                value = indexer.GetValue(item, new object[] { key });
                if (value?.GetType() == meta.PropertyType)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
