/*
 * Builds a WPF DataGrid's columns from results metadata through attached properties. Setting
 * ResultsTable, ShowHiddenColumns or RefreshColumns on a DataGrid runs one callback that clears
 * the columns and then either builds them from the table's column metadata or lets the grid
 * auto-generate them. Each generated column carries its IColumnMetaData as Header, which the
 * header template selector and the OnSorting handler read back. Rows are wrapped in a
 * ListCollectionView and can be narrowed by the RowFilterObject. DataTemplateSelector and
 * RowFilterObject have no change callback, so they must already be set when a triggering property
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Comparers;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.UserControls;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.View;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior
{
   /// <summary>
   /// Utility class for automatically generating a DataGrid's columns based on
   /// odysee' results meta data
   /// </summary>
   public static class GenerateColumnsFromImportMetaData
   {
      /// <summary>
      /// Object to filter the import records by.
      /// </summary>
      public static readonly DependencyProperty RowFilterObjectProperty =
         DependencyProperty.RegisterAttached("RowFilterObject",
            typeof(object),
            typeof(GenerateColumnsFromImportMetaData),
            null);

      /// <summary>
      /// Changing this value alone does not rebuild the grid; it is only read inside
      /// GenerateColumns, on the next rebuild.
      /// </summary>
      public static void SetRowFilterObject(DependencyObject element, ITableMetaData value)
      {
         element.SetValue(RowFilterObjectProperty, value);
      }
      public static object GetRowFilterObject(DependencyObject element)
      {
         return element.GetValue(RowFilterObjectProperty);
      }

      /// <summary>
      /// The results table. Contains the row data for the DataGrid
      /// </summary>
      public static readonly DependencyProperty ResultsTableProperty =
         DependencyProperty.RegisterAttached("ResultsTable",
            typeof(IImportResultsTable),
            typeof(GenerateColumnsFromImportMetaData),
            new PropertyMetadata(PropertyChangedCallback));

      /// <summary>
      /// Any change of this value runs PropertyChangedCallback; a null table clears the columns and
      /// stops there.
      /// </summary>
      public static void SetResultsTable(DependencyObject element, ITableMetaData value)
      {
         element.SetValue(ResultsTableProperty, value);
      }
      public static IImportResultsTable GetResultsTable(DependencyObject element)
      {
         return (IImportResultsTable)element.GetValue(ResultsTableProperty);
      }

      /// <summary>
      /// Header template selector given to every generated column; having no callback, it is only
      /// read when columns are regenerated.
      /// </summary>
      public static readonly DependencyProperty DataTemplateSelectorProperty =
         DependencyProperty.RegisterAttached("DataTemplateSelector",
            typeof(ImportHeaderDataTemplateSelector),
            typeof(GenerateColumnsFromImportMetaData));

      public static void SetDataTemplateSelector(DependencyObject element, ImportHeaderDataTemplateSelector value)
      {
         element.SetValue(DataTemplateSelectorProperty, value);
      }
      public static ImportHeaderDataTemplateSelector GetDataTemplateSelector(DependencyObject element)
      {
         return (ImportHeaderDataTemplateSelector)element.GetValue(DataTemplateSelectorProperty);
      }

      /// <summary>
      /// Flag for showing the hidden columns
      /// </summary>
      public static readonly DependencyProperty ShowHiddenColumnsProperty =
         DependencyProperty.RegisterAttached("ShowHiddenColumns", typeof(bool), typeof(GenerateColumnsFromImportMetaData),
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
      /// Pure trigger: the callback runs only when the stored value changes, so each flip from
      /// false to true or true to false rebuilds once, while setting the same value again does
      /// nothing.
      /// </summary>
      public static readonly DependencyProperty RefreshColumnsProperty =
         DependencyProperty.RegisterAttached("RefreshColumns", typeof(bool), typeof(GenerateColumnsFromImportMetaData)
            , new PropertyMetadata(PropertyChangedCallback));

      public static void SetRefreshColumns(DependencyObject element, bool value)
      {
         element.SetValue(RefreshColumnsProperty, value);
      }
      public static bool GetRefreshColumns(DependencyObject element)
      {
         return (bool)element.GetValue(RefreshColumnsProperty);
      }

      /// <summary>
      /// Exact, case-sensitive match on three property names; GetNodeCategoryFromDataSet uses it to
      /// find the column whose CustomFormat carries the category text.
      /// </summary>
      public static bool IsMessageColumnByName(IColumnMetaData column)
      {
         return column.PropertyName == "WarningMessage" || column.PropertyName == "ObjectSummary" ||
                column.PropertyName == "CountSummary";
      }

      /// <summary>
      /// Builds table metadata from the data set and its metadata set, takes the first column that
      /// IsMessageColumnByName matches, and maps its CustomFormat to a category. An empty data set,
      /// no such column, or a CustomFormat outside the nine listed strings all give NotSet; e.g.
      /// "Warning" gives Warning, but "warning" gives NotSet because the comparison is exact.
      /// </summary>
      public static TreeNodeCategory GetNodeCategoryFromDataSet(IDataSet dataSet, IDataSet metaDataSet)
      {

         if (dataSet.Any())
         {
            TableMetaDataImport resultTableMetaData = new TableMetaDataImport(dataSet, metaDataSet);

            TreeNodeCategory category = TreeNodeCategory.NotSet;

            ColumnMetaDataImport columnWithWarningMessage =
               resultTableMetaData.ColumnsMetaData.FirstOrDefault(column => IsMessageColumnByName(column)) as
                  ColumnMetaDataImport;

            if (columnWithWarningMessage != null)
            {
               if (columnWithWarningMessage.CustomFormat == "Information")
               {
                  category = TreeNodeCategory.Information;
               }
               else if (columnWithWarningMessage.CustomFormat == "Warning")
               {
                  category = TreeNodeCategory.Warning;
               }
               else if (columnWithWarningMessage.CustomFormat == "Error")
               {
                  category = TreeNodeCategory.Error;
               }
               else if (columnWithWarningMessage.CustomFormat == "Plate")
               {
                  category = TreeNodeCategory.Plate;
               }
               else if (columnWithWarningMessage.CustomFormat == "Stiffener")
               {
                  category = TreeNodeCategory.Stiffener;
               }
               else if (columnWithWarningMessage.CustomFormat == "Cutout")
               {
                  category = TreeNodeCategory.Cutout;
               }
               else if (columnWithWarningMessage.CustomFormat == "Compartment")
               {
                  category = TreeNodeCategory.Compartment;
               }
               else if (columnWithWarningMessage.CustomFormat == "Geometry")
               {
                  category = TreeNodeCategory.Geometry;
               }
               else if (columnWithWarningMessage.CustomFormat == "Limit")
               {
                  category = TreeNodeCategory.Limit;
               }
            }

            return category;
         }
        
         return TreeNodeCategory.NotSet;
      }

      #region Private – Methods

      /// <summary>
      /// Callback method for attached properties. Is kicked off when the results table, the hidden columns flag
      /// or the refresh flag changes. Will generate the columns needed for the results to be viewed in the DataGrid
      /// and bind the row data to the DataGrid's element
      /// </summary>
      /// <param name="dependencyObject">DataGrid element</param>
      /// <param name="dependencyPropertyChangedEventArgs">Object with fired attached property data</param>
      private static void PropertyChangedCallback(DependencyObject dependencyObject,
         DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
      {
         // Only DataGrid targets are handled; on other elements the attached values are stored but
         // have no effect.
         DataGrid dataGrid = dependencyObject as DataGrid;
         if (dataGrid is null)
            return;
         // Detaching before each rebuild keeps repeated rebuilds from stacking OnSorting handlers;
         // GenerateColumns attaches it again, while the auto-generate path does not, so those
         // grids sort the default way.
         dataGrid.Sorting -= OnSorting;
         // Auto-generation is switched off first; AutoGenerateColumns turns it back on only for
         // tables without column metadata.
         dataGrid.SetValue(DataGrid.AutoGenerateColumnsProperty, false);
         dataGrid.Columns.Clear();

         IImportResultsTable resultsTable = GetResultsTable(dataGrid);
         // With no results table the grid keeps no columns; ItemsSource is not changed here.
         if (resultsTable is null)
            return;

         //Generate the columns from the column meta data when present, otherwise let the DataGrid generate them
         if (resultsTable.MetaData.ColumnsMetaData.Any())
         {
            GenerateColumns(dataGrid, resultsTable, GetShowHiddenColumns(dataGrid));
         }
         else
         {
            AutoGenerateColumns(dataGrid, resultsTable.DataSet);
         }
      }

      private static void AutoGenerateColumns(DataGrid dataGrid, IEnumerable itemsSource)
      {
         // ItemsSource is assigned before auto-generation is enabled, and the grid then creates
         // columns from the row objects' public properties.
         dataGrid.ItemsSource = itemsSource;
         dataGrid.SetValue(DataGrid.AutoGenerateColumnsProperty, true);
      }

      /// <summary>
      /// Decides whether one otherwise hidden column is still shown: only when hidden columns are
      /// off, the data set is a MergedImportDataSet named from "Stiffener" or "Transverse
      /// stiffener", the result type is one of the two stiffener summaries, and the first row has a
      /// non-empty string ProposedStiffSize. Only the first row is inspected, so a blank value
      /// there hides the column even when later rows have values.
      /// </summary>
      private static bool CheckForSpecialColumnToShow(DataGrid dataGrid, IImportResultsTable resultsTable,
         bool showHiddenColumns, out string columnProperty)
      {
         columnProperty = "";
         // With hidden columns requested, the filter in GenerateColumns already admits every
         // Hidden column, so no special case is looked for.
         if (showHiddenColumns)
            return false;

         if (dataGrid is null || resultsTable is null || resultsTable.DataSet is null)
         {
            return false;
         }

         if (resultsTable.DataSet.Name.StartsWith("Stiffener") ||
             resultsTable.DataSet.Name.StartsWith("Transverse stiffener"))
         {
            // Exact runtime type comparison, so a subclass of MergedImportDataSet does not
            // qualify.
            if (resultsTable.DataSet.GetType() == typeof(MergedImportDataSet))
            {
               if (resultsTable.GetResultTypeString() == "PositionStiffenerSummary" ||
                   resultsTable.GetResultTypeString() == "PositionTrvStiffenerSummary")
               {
                  var firstItem = resultsTable.DataSet.FirstOrDefault();
                  if (firstItem != null)
                  {
                     // Found by reflection on the row's runtime type; rows without this property
                     // give null and the column stays hidden.
                     var proposedStiffenerSizeProperty = firstItem.GetType().GetProperty("ProposedStiffSize");
                     if (proposedStiffenerSizeProperty != null)
                     {
                        object propertyValue = proposedStiffenerSizeProperty.GetValue(firstItem);
                        if (propertyValue != null && propertyValue.GetType() == typeof(string) &&
                            ((string)propertyValue).Count() > 0)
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
      /// Generates the columns for the DataGrid made from the odysee rules. 
      /// </summary>
      /// <param name="dataGrid">The DataGrid to generate the columns for</param>
      /// <param name="resultsTable">The meta data odysee generated for the result.</param>
      private static void GenerateColumns(DataGrid dataGrid, IImportResultsTable resultsTable, bool showHiddenColumns)
      {
         string specialColumnPropertyName;
         bool showSpecialColumn = false;
         showSpecialColumn = CheckForSpecialColumnToShow(dataGrid, resultsTable, showHiddenColumns, out specialColumnPropertyName);

         // A column is kept when it is Visible, when it is Hidden and hidden columns are
         // requested, or when it is the special column found above; e.g. with showHiddenColumns
         // false, a Hidden ProposedStiffSize column appears only if the first stiffener row has a
         // value. Columns follow the metadata order.
         foreach (var columnMetaData in resultsTable.MetaData.ColumnsMetaData.Where(c =>
            c.ColumnVisibility == ColumnVisibilityEnum.Visible ||
            ((showHiddenColumns) && c.ColumnVisibility == ColumnVisibilityEnum.Hidden) || (showSpecialColumn && c.PropertyName == specialColumnPropertyName)
            ))
         {
            // TwoValues properties get a template column that shows both numbers; every other type
            // becomes a text column.
            if (columnMetaData.PropertyType == typeof(TwoValues))
            {
               dataGrid.Columns.Add(GetDataGridTwoValueColumn(dataGrid, columnMetaData));
            }
            else
            {
               dataGrid.Columns.Add(GetDataGridTextColumn(dataGrid, columnMetaData));
            }
         }

         // Attached after the columns exist; OnSorting reads each column's IColumnMetaData header
         // and casts ItemsSource to the ListCollectionView created below.
         dataGrid.Sorting += OnSorting;

         // Copied rows include the header row as well.
         dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;

         var rowFilterObject = GetRowFilterObject(dataGrid);
         if (rowFilterObject != null)
         {
            // Filtering depends on a substring test: the filter object's type name must contain
            // this result type string, otherwise all rows are shown.
            string resultTypeString = resultsTable.GetResultTypeString();

            //Filter the displayed rows in the table based on the row data's and given row filter object's type identifiers
            if (rowFilterObject.GetType().Name.Contains(resultTypeString))
            {
               // Rows are kept only when FilterChildrenObjectsSpanRow pairs them with the filter
               // object; ToList materialises the result before it is wrapped.
               try
               {
                  dataGrid.ItemsSource = new ListCollectionView(
                     resultsTable.DataSet.Where(
                        c =>
                        {
                           return FilterChildrenObjectsSpanRow(c, rowFilterObject);

                        }).ToList());
               }
               catch (Exception e)
               {
               }
            }
            else
            {
               // A filter object of another result type does not narrow this table, so every row
               // is shown.
               dataGrid.ItemsSource = new ListCollectionView(resultsTable.DataSet.ToList());
            }
         }
         else
         {
            dataGrid.ItemsSource = new ListCollectionView(resultsTable.DataSet.ToList());
         }
      }

      /// <summary>
      /// Keeps a row only when row and parent are both IImportWarningRecord objects of the
      /// identical runtime type and HasSamePanelScriptID reports a match; a null on either side, a
      /// non-warning parent, or differing types all give false.
      /// </summary>
      internal static bool FilterChildrenObjectsSpanRow(object row, object parent)
      {
         if (parent != null && row != null)
         {
            IImportWarningRecord parentWarning = parent as IImportWarningRecord;
            if (parentWarning != null)
            {
               IImportWarningRecord childWarning = row as IImportWarningRecord;

               if (childWarning != null && row.GetType() == parent.GetType() &&
                   childWarning.HasSamePanelScriptID(parentWarning))
               {
                  return true;
               }
            }
         }

         return false;
      }

      private static DataGridTextColumn GetDataGridTextColumn(DataGrid dataGrid, IColumnMetaData columnMetaData)
      {
         DataGridTextColumn headerColumn = new DataGridTextColumn();;
         // A display name containing "OK" anywhere, case-sensitively, adds YesNoConverter so a
         // "No!" value shows as "No"; other columns bind the property directly. Header holds the
         // metadata object itself so the header template selector and OnSorting can read it back.
         if (columnMetaData.DisplayName.IndexOf("OK") >= 0)
         {
            headerColumn = new DataGridTextColumn()
            {
               Binding = new Binding(columnMetaData.PropertyName)
               {
                  Converter =
                     new YesNoConverter(),
               },
               Header = columnMetaData,
               HeaderTemplateSelector = GetDataTemplateSelector(dataGrid),
            };
         }
         else
         {
            headerColumn = new DataGridTextColumn()
            {
               Binding = new Binding(columnMetaData.PropertyName),
               Header = columnMetaData,
               HeaderTemplateSelector = GetDataTemplateSelector(dataGrid),
            };
         }

         // On this CustomFormat the column width is bound to the ActualWidth of a column in the
         // nearest enclosing DataGrid, converted by WidthConverter, so the column follows that
         // parent column's width.
         if (columnMetaData.CustomFormat == "BindParentColWidth")
         {
            DataGrid parentDataGrid = GetMasterDataGrid(dataGrid);
            if (parentDataGrid != null)
            {
               string parentColumnName = columnMetaData.CustomFormat.Substring("BindParentWidth".Length + 1);
               // The parent column is picked by position: with two columns already generated here,
               // index 3 of the parent grid is used.
               int parentColumnIndex = dataGrid.Columns.Count + 1;
               Binding binding = new Binding
               {
                  Source = parentDataGrid.Columns[parentColumnIndex],
                  Path = new PropertyPath("ActualWidth"),
                  Converter = new WidthConverter()
               };
            
               BindingOperations.SetBinding(headerColumn, DataGridColumn.WidthProperty, binding);
            }
         }
         if (columnMetaData.PropertyType == typeof(double) || columnMetaData.PropertyType == typeof(int))
         {
            if (columnMetaData.PropertyType == typeof(double))
            {
               // Doubles display with the metadata's decimals: NumberOfDecimals 3 gives "N3", so
               // 1234.5678 shows as 1,234.568 in an English culture, while a negative count
               // switches to scientific notation, e.g. -2 gives "E2" and 1.23E+003.
               headerColumn.Binding.StringFormat = columnMetaData.NumberOfDecimals >= 0
                  ? $"N{columnMetaData.NumberOfDecimals}"
                  : $"E{(-columnMetaData.NumberOfDecimals)}";

               // Copied cells are formatted with DisplayFormat through FormattedDoubleConverter
               // rather than the on-screen StringFormat, so clipboard text can differ from what
               // the grid shows.
               Binding clipboardContentBinding = new Binding(columnMetaData.PropertyName)
               {
                  Converter = new FormattedDoubleConverter(),
                  ConverterParameter = columnMetaData.DisplayFormat
               };
               headerColumn.ClipboardContentBinding = clipboardContentBinding;
            }
            // Both doubles and ints are right-aligned; basing the style on the grid's CellStyle
            // keeps the existing cell settings.
            Style style = new Style(typeof(DataGridCell), dataGrid.CellStyle);
            style.Setters.Add(new Setter()
            {
               Property = TextBlock.TextAlignmentProperty,
               Value = TextAlignment.Right,
            });

            headerColumn.CellStyle = style;
         }

         return headerColumn;
      }

      /// <summary>
      /// Walks up the visual tree and returns the first ancestor DataGrid, or null. The counter
      /// starts at 50 and is decremented before each test, so at most 49 parents are examined, and
      /// a null parent ends the walk sooner.
      /// </summary>
      private static DataGrid GetMasterDataGrid(DataGrid dataGrid)
      {
         int depth = 50;
         DependencyObject parentDependencyObject = dataGrid;
         while (--depth > 0 && (parentDependencyObject != null))
         {
            parentDependencyObject = VisualTreeHelper.GetParent(parentDependencyObject);
            if (parentDependencyObject is DataGrid)
            {
               return parentDependencyObject as DataGrid;
            }
         }
         return null;
      }

      private static DataGridTemplateColumn GetDataGridTwoValueColumn(DataGrid dataGrid, IColumnMetaData columnMetaData)
      {
         // Each cell is an ImportDataGridTwoValuesCell whose DataContext is bound to the TwoValues
         // property and whose ContentStringFormat is the column's DisplayFormat.
         FrameworkElementFactory dataGridTwoValue = new FrameworkElementFactory(typeof(ImportDataGridTwoValuesCell));
         dataGridTwoValue.SetValue(FrameworkElement.DataContextProperty, new Binding(columnMetaData.PropertyName));
         dataGridTwoValue.SetValue(ContentControl.ContentStringFormatProperty, columnMetaData.DisplayFormat);

         //Remove the cell's padding
         Style cellStyle = new Style(typeof(DataGridCell), dataGrid.CellStyle);
         cellStyle.Setters.Add(new Setter()
         {
            Property = Control.PaddingProperty,
            Value = new Thickness(0)
         });

         //Center the header content
         Style headerStyle = new Style(typeof(DataGridColumnHeader), dataGrid.ColumnHeaderStyle);
         headerStyle.Setters.Add(new Setter()
         {
            Property = Control.HorizontalContentAlignmentProperty,
            Value = HorizontalAlignment.Center
         });

         // Copying goes through FormattedTwoValuesConverter with DisplayFormat as its parameter
         // instead of reading the cell's visual content.
         Binding clipboardContentBinding = new Binding(columnMetaData.PropertyName)
         {
            Converter = new FormattedTwoValuesConverter(),
            ConverterParameter = columnMetaData.DisplayFormat
         };

         // Header is the metadata object, as for text columns, so header templates and custom
         // sorting treat both column kinds alike.
         return new DataGridTemplateColumn()
         {
            CellStyle = cellStyle,
            CellTemplate = new DataTemplate { VisualTree = dataGridTwoValue },
            Header = columnMetaData,
            HeaderStyle = headerStyle,
            HeaderTemplateSelector = GetDataTemplateSelector(dataGrid),
            ClipboardContentBinding = clipboardContentBinding,
         };
      }

      /// <summary>
      /// Replaces default sorting only for columns whose metadata supplies a CustomComparer; other
      /// columns keep the grid's own sorting. The direction toggles: Ascending becomes Descending,
      /// and Descending or unset becomes Ascending, so the first click sorts ascending. Descending
      /// order wraps the comparer in DescendingComparer, and setting Handled stops the grid from
      /// applying its own sort as well.
      /// </summary>
      private static void OnSorting(object sender, DataGridSortingEventArgs dataGridSortingEventArgs)
      {
         IComparer customComparer =
            (dataGridSortingEventArgs.Column.Header as IColumnMetaData)?.CustomComparer;
         if (customComparer is null)
            return;

         var itemsSource = (ListCollectionView)((DataGrid)sender).ItemsSource;
         dataGridSortingEventArgs.Handled = true;
         dataGridSortingEventArgs.Column.SortDirection = dataGridSortingEventArgs.Column.SortDirection ==
                                                         ListSortDirection.Ascending
            ? ListSortDirection.Descending
            : ListSortDirection.Ascending;
         itemsSource.CustomSort = dataGridSortingEventArgs.Column.SortDirection == ListSortDirection.Ascending
            ? customComparer
            : new DescendingComparer(customComparer);
      }

      #endregion
   }
}
