// Stand-in for the PropertyTools library (PropertyTools.Wpf.DataGrid): a grid over a list of items, one row per item and
// one column per column definition (or one column per item and one row per row definition); it holds what is set on it,
// reads and writes its cells through the items' properties, and inserts and deletes items. It draws a plain WPF grid of
// header and cell controls (made by its control factory), in a horizontally scrolling frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PropertyTools.Wpf
{
    public class DataGrid : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(DataGrid), new PropertyMetadata(null, (d, e) => ((DataGrid)d).OnItemsSourceChanged(e)));

        public static readonly DependencyProperty RowHeadersSourceProperty = DependencyProperty.Register(
            "RowHeadersSource", typeof(IList), typeof(DataGrid));

        public static readonly DependencyProperty ColumnHeadersSourceProperty = DependencyProperty.Register(
            "ColumnHeadersSource", typeof(IList), typeof(DataGrid));

        public static readonly ICommand InsertRowsCommand = new RoutedCommand("InsertRows", typeof(DataGrid));

        public static readonly ICommand DeleteRowsCommand = new RoutedCommand("DeleteRows", typeof(DataGrid));

        private static readonly IDataGridControlFactory DefaultControlFactory = new DataGridControlFactory();

        private ScrollViewer cells;

        private bool generatingColumns;

        public DataGrid()
        {
            this.ColumnDefinitions = new PropertyDefinitionCollection();
            this.RowDefinitions = new PropertyDefinitionCollection();
            this.ColumnDefinitions.CollectionChanged += (s, e) => this.UpdateDescriptors();
            this.RowDefinitions.CollectionChanged += (s, e) => this.UpdateDescriptors();
            this.CanInsert = true;
            this.CanDelete = true;
            this.CommandBindings.Add(new CommandBinding(InsertRowsCommand, (s, e) => this.InsertItem(this.ItemIndex(this.CurrentCell), true), (s, e) => e.CanExecute = this.CanInsert));
            this.CommandBindings.Add(new CommandBinding(DeleteRowsCommand, (s, e) => this.DeleteSelectedItems(), (s, e) => e.CanExecute = this.CanDelete));
            var frame = new FrameworkElementFactory(typeof(ScrollViewer), "PART_Cells");
            frame.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            frame.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            this.Template = new ControlTemplate(typeof(DataGrid)) { VisualTree = frame };
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        public IList RowHeadersSource
        {
            get { return (IList)this.GetValue(RowHeadersSourceProperty); }
            set { this.SetValue(RowHeadersSourceProperty, value); }
        }

        public IList ColumnHeadersSource
        {
            get { return (IList)this.GetValue(ColumnHeadersSourceProperty); }
            set { this.SetValue(ColumnHeadersSourceProperty, value); }
        }

        public PropertyDefinitionCollection ColumnDefinitions { get; private set; }

        public PropertyDefinitionCollection RowDefinitions { get; private set; }

        public IDataGridControlFactory ControlFactory { get; set; }

        public ContextMenu ColumnsContextMenu { get; set; }

        public ContextMenu RowsContextMenu { get; set; }

        public GridLength RowHeaderWidth { get; set; }

        public string RowHeadersFormatString { get; set; }

        public string ColumnHeadersFormatString { get; set; }

        public bool AutoGenerateColumns { get; set; }

        public bool AutoSizeColumns { get; set; }

        public bool AutoInsert { get; set; }

        public bool EasyInsert { get; set; }

        public bool CanInsert { get; set; }

        public bool CanDelete { get; set; }

        public bool WrapItems { get; set; }

        public bool MultiChangeInChangedColumnOnly { get; set; }

        public bool IsMoveAfterEnterEnabled { get; set; } = true;

        public InputDirection InputDirection { get; set; }

        public Func<object> CreateItem { get; set; }

        public CellRef CurrentCell { get; set; }

        public CellRef SelectionCell { get; set; }

        /// <summary>The items in the selected rows (or columns, when items run along the columns).</summary>
        public IEnumerable SelectedItems
        {
            get
            {
                var items = this.Items;
                var first = Math.Min(this.ItemIndex(this.CurrentCell), this.ItemIndex(this.SelectionCell));
                var last = Math.Max(this.ItemIndex(this.CurrentCell), this.ItemIndex(this.SelectionCell));
                return items.Skip(Math.Max(first, 0)).Take(last - Math.Max(first, 0) + 1).ToList();
            }
        }

        protected virtual bool CanInsertColumns
        {
            get { return this.ItemsInColumns; }
        }

        protected virtual bool CanDeleteColumns
        {
            get { return this.ItemsInColumns; }
        }

        private bool ItemsInColumns
        {
            get { return this.ColumnDefinitions.Count == 0 && this.RowDefinitions.Count > 0; }
        }

        private List<object> Items
        {
            get { return this.ItemsSource == null ? new List<object>() : this.ItemsSource.Cast<object>().ToList(); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.cells = this.GetTemplateChild("PART_Cells") as ScrollViewer;
            this.UpdateCells();
        }

        public object GetCellValue(CellRef cell)
        {
            var item = this.Items.ElementAtOrDefault(this.ItemIndex(cell));
            var pd = this.Definition(cell);
            if (item == null || pd == null || string.IsNullOrEmpty(pd.PropertyName))
            {
                return item;
            }

            var descriptor = TypeDescriptor.GetProperties(item)[pd.PropertyName];
            return descriptor != null ? descriptor.GetValue(item) : null;
        }

        public string GetCellString(CellRef cell)
        {
            var value = this.GetCellValue(cell);
            return value == null ? null : this.FormatCellString(cell, value);
        }

        /// <summary>The cell's value as text, through the format string of its definition.</summary>
        protected virtual string FormatCellString(CellRef cell, object value)
        {
            var pd = this.Definition(cell);
            var formattable = value as IFormattable;
            return formattable != null && pd != null && !string.IsNullOrEmpty(pd.FormatString)
                ? formattable.ToString(pd.FormatString, CultureInfo.CurrentCulture)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Moves the current cell by the given columns and rows, staying inside the grid.</summary>
        public void ChangeCurrentCell(int deltaColumns, int deltaRows)
        {
            var items = this.Items.Count;
            var rows = this.ItemsInColumns ? this.RowDefinitions.Count : items;
            var columns = this.ItemsInColumns ? items : this.ColumnDefinitions.Count;
            var row = Math.Max(0, Math.Min(rows - 1, this.CurrentCell.Row + deltaRows));
            var column = Math.Max(0, Math.Min(columns - 1, this.CurrentCell.Column + deltaColumns));
            this.CurrentCell = new CellRef(row, column);
            this.SelectionCell = this.CurrentCell;
        }

        /// <summary>Sets the cell's property (or the list element itself) from the value, converted to the property's type.</summary>
        public virtual bool TrySetCellValue(CellRef cell, object value)
        {
            var index = this.ItemIndex(cell);
            var list = this.ItemsSource as IList;
            var pd = this.Definition(cell);
            if (list == null || index < 0 || index >= list.Count || pd == null || pd.IsReadOnly)
            {
                return false;
            }

            var item = list[index];
            if (string.IsNullOrEmpty(pd.PropertyName))
            {
                var elementType = TypeHelper.GetListElementType(list.GetType()) ?? typeof(object);
                object converted;
                if (!TryConvert(value, elementType, out converted))
                {
                    return false;
                }

                list[index] = converted;
                return true;
            }

            var descriptor = item == null ? null : TypeDescriptor.GetProperties(item)[pd.PropertyName];
            object newValue;
            if (descriptor == null || descriptor.IsReadOnly || !TryConvert(value, descriptor.PropertyType, out newValue))
            {
                return false;
            }

            descriptor.SetValue(item, newValue);
            return true;
        }

        /// <summary>Inserts a new item at the index (at the end for -1); false when no item can be made or the list is fixed.</summary>
        public bool InsertItem(int index, bool updateCurrentCell = true)
        {
            var list = this.ItemsSource as IList;
            if (list == null || list.IsFixedSize || list.IsReadOnly)
            {
                return false;
            }

            var item = this.CreateItem != null ? this.CreateItem() : this.CreateInstance(list);
            if (item == null)
            {
                return false;
            }

            if (index < 0 || index >= list.Count)
            {
                index = list.Count;
                list.Add(item);
            }
            else
            {
                list.Insert(index, item);
            }

            if (updateCurrentCell)
            {
                this.CurrentCell = this.ItemsInColumns ? new CellRef(this.CurrentCell.Row, index) : new CellRef(index, this.CurrentCell.Column);
                this.SelectionCell = this.CurrentCell;
            }

            this.UpdateCells();
            return true;
        }

        private void DeleteSelectedItems()
        {
            var list = this.ItemsSource as IList;
            if (list == null || list.IsFixedSize || list.IsReadOnly)
            {
                return;
            }

            foreach (var item in this.SelectedItems.Cast<object>().ToList())
            {
                list.Remove(item);
            }

            this.UpdateCells();
        }

        private object CreateInstance(IList list)
        {
            var type = TypeHelper.GetListElementType(list.GetType());
            if (type == null || type.IsAbstract || type.IsInterface)
            {
                return null;
            }

            return type == typeof(string) ? string.Empty : Activator.CreateInstance(type);
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || target.IsInstanceOfType(value))
            {
                return true;
            }

            try
            {
                var converter = TypeDescriptor.GetConverter(target);
                var text = Convert.ToString(value, CultureInfo.CurrentCulture);
                result = string.IsNullOrEmpty(text) && target != type ? null : converter.ConvertFromString(null, CultureInfo.CurrentCulture, text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private int ItemIndex(CellRef cell)
        {
            return this.ItemsInColumns ? cell.Column : cell.Row;
        }

        private PropertyDefinition Definition(CellRef cell)
        {
            return this.ItemsInColumns
                ? this.RowDefinitions.ElementAtOrDefault(cell.Row)
                : this.ColumnDefinitions.ElementAtOrDefault(cell.Column);
        }

        private void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            // Items added to or removed from the list show (the handler weakly held, so the list does not keep the grid).
            if (e.OldValue is INotifyCollectionChanged)
            {
                CollectionChangedEventManager.RemoveHandler((INotifyCollectionChanged)e.OldValue, this.OnItemsChanged);
            }

            if (e.NewValue is INotifyCollectionChanged)
            {
                CollectionChangedEventManager.AddHandler((INotifyCollectionChanged)e.NewValue, this.OnItemsChanged);
            }

            this.UpdateDescriptors();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An item replaced (as a cell of the item itself sets it) is shown by its cell already.
            if (e.Action != NotifyCollectionChangedAction.Replace)
            {
                this.Dispatcher.BeginInvoke(new Action(this.UpdateCells));
            }
        }

        /// <summary>Points each definition at the descriptor of its property in the items' type (a read-only property makes a
        /// read-only definition; one without a property name stands for the item itself, of the items' type), after making a
        /// column for each browsable property of the type (for the item itself when it is a value or text) if it is to
        /// generate them and has none; then shows the cells.</summary>
        private void UpdateDescriptors()
        {
            if (this.generatingColumns)
            {
                return;
            }

            var type = this.ItemsSource != null ? TypeHelper.GetItemType(this.ItemsSource) : null;
            if (type != null && this.AutoGenerateColumns && this.ColumnDefinitions.Count == 0 && this.RowDefinitions.Count == 0)
            {
                var browsable = type.IsValueType || type == typeof(string)
                    ? new PropertyDescriptor[0]
                    : TypeDescriptor.GetProperties(type).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).ToArray();
                this.generatingColumns = true;
                foreach (var column in browsable.Length == 0
                    ? new[] { new ColumnDefinition { PropertyName = string.Empty } }
                    : browsable.Select(p => new ColumnDefinition { PropertyName = p.Name, Header = p.DisplayName }))
                {
                    this.ColumnDefinitions.Add(column);
                }

                this.generatingColumns = false;
            }

            if (type != null)
            {
                var properties = TypeDescriptor.GetProperties(type);
                foreach (var pd in this.ColumnDefinitions.Concat(this.RowDefinitions))
                {
                    if (!string.IsNullOrEmpty(pd.PropertyName))
                    {
                        pd.Descriptor = properties[pd.PropertyName];
                        pd.IsReadOnly |= pd.Descriptor != null && pd.Descriptor.IsReadOnly;
                    }
                    else
                    {
                        pd.ItemType = type;
                    }
                }
            }

            this.UpdateCells();
        }

        /// <summary>Lays out a header for each definition and each item and a cell for each item and definition: the
        /// definitions along the top and the items down the side (the other way round when the items run along the
        /// columns). A cell is the factory's edit control for its property, bound to its item (to its place in the list
        /// for the item itself), or its display control when it is read-only or has no edit control; a cell focused is
        /// the current cell. A header on top holds the columns' context menu, one at the side the rows', a click on it
        /// focusing the grid (and its item's row or column), where the menu's insert and delete commands run.</summary>
        private void UpdateCells()
        {
            if (this.cells == null)
            {
                return;
            }

            var items = this.Items;
            var inColumns = this.ItemsInColumns;
            var definitions = inColumns ? this.RowDefinitions : this.ColumnDefinitions;
            var table = new Grid();
            for (var i = 0; i <= (inColumns ? definitions.Count : items.Count); i++)
            {
                var definition = inColumns ? definitions.ElementAtOrDefault(i - 1) as RowDefinition : null;
                table.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = definition != null ? definition.Height : GridLength.Auto });
            }

            for (var i = 0; i <= (inColumns ? items.Count : definitions.Count); i++)
            {
                var definition = inColumns ? null : definitions.ElementAtOrDefault(i - 1) as ColumnDefinition;
                table.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = definition != null ? definition.Width : GridLength.Auto });
            }

            var headers = inColumns ? this.ColumnHeadersSource : this.RowHeadersSource;
            var headersFormat = inColumns ? this.ColumnHeadersFormatString : this.RowHeadersFormatString;
            for (var j = 0; j < definitions.Count; j++)
            {
                this.AddHeader(table, inColumns ? new CellRef(j, -1) : new CellRef(-1, j), definitions[j].Header ?? definitions[j].PropertyName, -1);
            }

            var factory = this.ControlFactory ?? DefaultControlFactory;
            for (var i = 0; i < items.Count; i++)
            {
                var header = headers != null && i < headers.Count ? headers[i] : i + 1;
                this.AddHeader(table, inColumns ? new CellRef(-1, i) : new CellRef(i, -1), Format(headersFormat, header), i);
                for (var j = 0; j < definitions.Count; j++)
                {
                    var pd = definitions[j];
                    var itself = string.IsNullOrEmpty(pd.PropertyName);
                    var path = itself ? "[" + i + "]" : pd.PropertyName;
                    var control = (pd.IsReadOnly ? null : factory.CreateEditControl(pd, path)) ?? factory.CreateDisplayControl(pd, path);
                    var cell = inColumns ? new CellRef(j, i) : new CellRef(i, j);
                    control.DataContext = itself ? this.ItemsSource : items[i];
                    control.Margin = new Thickness(1);
                    control.GotKeyboardFocus += (s, e) => this.CurrentCell = this.SelectionCell = cell;
                    Grid.SetRow(control, cell.Row + 1);
                    Grid.SetColumn(control, cell.Column + 1);
                    table.Children.Add(control);
                }
            }

            this.cells.Content = table;
        }

        private void AddHeader(Grid table, CellRef place, object header, int item)
        {
            var text = new TextBlock
            {
                Text = Convert.ToString(header, CultureInfo.CurrentCulture),
                Padding = new Thickness(4, 1, 4, 1),
                Background = SystemColors.ControlBrush,
                ContextMenu = place.Row < 0 ? this.ColumnsContextMenu : this.RowsContextMenu
            };
            text.MouseRightButtonDown += (s, e) =>
            {
                if (item >= 0)
                {
                    this.CurrentCell = this.SelectionCell = this.ItemsInColumns ? new CellRef(0, item) : new CellRef(item, 0);
                }

                this.Focus();
            };
            Grid.SetRow(text, place.Row + 1);
            Grid.SetColumn(text, place.Column + 1);
            table.Children.Add(text);
        }

        private static string Format(string format, object value)
        {
            return string.IsNullOrEmpty(format)
                ? Convert.ToString(value, CultureInfo.CurrentCulture)
                : string.Format(CultureInfo.CurrentCulture, format.Contains("{0") ? format : "{0:" + format + "}", value);
        }
    }
}
