/*
 * Shows a rule table from the BRIX design model as a WPF grid of read-only text boxes, and lets
 * the user restructure and edit it through context menus and modal dialogs. Setting Table builds
 * the grid with CreateGridFromTable and fills the variable list. After each structural edit the
 * table is changed first, and then ClearMainGrid and CreateMainGrid rebuild the grid from it. A
 * right-click stores the clicked range and the matching model objects in public fields, attaches a
 * menu for that kind of box and briefly flashes the box; the menu actions and dialogs then work
 * from those fields. ProjectDirectory and TableFile must be set before Table.
 */
using System;
using System.CodeDom;
using System.Windows.Input;
using System.Windows.Threading;
using GALDALOR.BRIX.Rules.Design;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using GALDALOR.BRIX.Rules;
using System.IO;
using System.Linq;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for TableEditorControl.xaml
    /// </summary>
    public partial class TableEditorControl : UserControl
    {
        /// <summary>
        /// Root folder that picture paths are resolved against; it is joined with the directory
        /// part of TableFile to form absPath.
        /// </summary>
        public string ProjectDirectory { get; set; }
        /// <summary>
        /// Directory part of TableFile, set by CreateGridFromTable. CreateMainGrid computes its own
        /// local copy instead, so this keeps the value from the first build.
        /// </summary>
        public string relativePath { get; set; }
        /// <summary>
        /// Folder that holds the table's pictures, formed as ProjectDirectory joined with
        /// relativePath. It is set in CreateGridFromTable and later read by the right-click
        /// handlers to build Picturestring.
        /// </summary>
        public string absPath { get; set; }
        /// <summary>
        /// Full path of the picture file most recently resolved while CreateGridFromTable runs.
        /// Every premise and cell rule overwrites it, so after the build it holds only the last
        /// one.
        /// </summary>
        public string abFileNameAndPath { get; set; }
        /// <summary>
        /// Path of the table file relative to ProjectDirectory; only its directory part is used in
        /// this control.
        /// </summary>
        public string TableFile { get; set; }
        /// <summary>
        /// Text of the box most recently right-clicked. Grid building also writes the text of each
        /// non-empty cell rule here, so until the first right-click it holds the last such rule's
        /// text.
        /// </summary>
        public string textValue { get; set; }
        /// <summary>
        /// Tag of the premise box most recently right-clicked, which is the predicate text the box
        /// was given when the grid was built.
        /// </summary>
        public string textValue2 { get; set; }
        /// <summary>
        /// Action expressions of the cell rule most recently right-clicked, joined back to back
        /// with no separator.
        /// </summary>
        public string textValue3 { get; set; }
        /// <summary>
        /// Dialog windows opened from the menus. Each field gets a new Window every time its menu
        /// item is clicked, so it refers only to the latest dialog of that kind.
        /// </summary>
        public Window windowWidth;
        public Window windowHeight;
        public Window windowGrayText;
        public Window windowPremise;
        public Window windowResult;
        public Window exampleWindow;
        public Window windowProperty;
        /// <summary>
        /// Set to "LightGray" when a gray text panel is right-clicked; no other code in this
        /// control changes it.
        /// </summary>
        public string color;
        /// <summary>
        /// Number of actions in the cell rule handled last, either while the grid was built or when
        /// a cell was right-clicked.
        /// </summary>
        public int count;
        /// <summary>
        /// Selected range in grid coordinates, inclusive at both ends. The start values are the
        /// clicked box's Grid row and column; each end value adds the span minus one. The split and
        /// delete calls on the table receive these four values.
        /// </summary>
        public int startRow { get; set; }
        public int endRow { get; set; }
        public int startColumn { get; set; }
        public int endColumn { get; set; }
        /// <summary>
        /// Height and Width of the box read last. A box created in code with no explicit size
        /// reports NaN for both, as WPF does for any unset size.
        /// </summary>
        public double tHeight { get; set; }
        public double tWidth { get; set; }
        /// <summary>
        /// Model objects looked up at the start cell of the last right-click. All three lookups are
        /// refreshed on every right-click, whatever kind of box was clicked.
        /// </summary>
        public Premise _selectedPremise;
        public CellRule _selectedRule;
        public CellRange _selectedGray;
        /// <summary>
        /// Snapshot of the table's variables as name and declaration pairs, taken by
        /// CreateTableVariables. Its order sets the order of dataSourceList and of the names shown
        /// in List.
        /// </summary>
        public List<KeyValuePair<string, Vardec>> variables;
        /// <summary>
        /// Box that received the last right button press; it is stored before any other handling
        /// runs.
        /// </summary>
        public TextBox textselected { get; set; }
        /// <summary>
        /// Full path of the picture behind the box most recently right-clicked, or empty when that
        /// box shows solid colour. The right-click handlers skip the selection flash when this is
        /// not empty, because the flash ends by painting a solid background over the picture brush.
        /// </summary>
        public string Picturestring { get; set; }
        public EditPremiseControl EditPremiseCtrl { get; set; }
        /// <summary>
        /// A new menu is built on every right-click and attached to the clicked box, so each box
        /// carries the menu made for its latest click.
        /// </summary>
        public ContextMenu contextMenu = new ContextMenu();
        /// <summary>
        /// Variable declarations in table order, kept parallel to List.Items: entry i here matches
        /// name i in the list box.
        /// </summary>
        public List<Vardec> dataSourceList = new List<Vardec>();
        /// <summary>
        /// List box of variable names, created in code. CreateTableVariables adds names to it and
        /// ClearTableVariables empties it.
        /// </summary>
        public ListBox List = new ListBox();

        /// <summary>
        /// Model currently on screen. Assign it through the Table property so that the grid and the
        /// variable list are built. Menu handlers change this object and then rebuild the grid from
        /// it.
        /// </summary>
        public Table _table;
        public TableEditorControl _TableEditorControl;

        public TableEditorControl()
        {
            // Loads the XAML part, which provides mainGrid and txtProjectName used throughout this
            // control.
            InitializeComponent();
        }


        public void DeleteRows()
        {
            int row = mainGrid.RowDefinitions.Count;
            if (row != 0)
            {
                List<UIElement> toDelete = new System.Collections.Generic.List<UIElement>();
                foreach (UIElement child in mainGrid.Children)
                {
                    if (Grid.GetRow(child) == row)
                        toDelete.Add(child);
                }
                foreach (UIElement toDel in toDelete)
                {
                    mainGrid.Children.Remove(toDel);
                    mainGrid.RowDefinitions.RemoveAt(row);
                }
            }
        }
        public void DeleteColumns()
        {
            int column = mainGrid.ColumnDefinitions.Count;
            if (column != 0)
            {
                List<UIElement> toDelete = new System.Collections.Generic.List<UIElement>();
                foreach (UIElement child in mainGrid.Children)
                {
                    if (Grid.GetColumn(child) == column)
                        toDelete.Add(child);
                }
                foreach (UIElement toDel in toDelete)
                {
                    mainGrid.Children.Remove(toDel);
                    mainGrid.ColumnDefinitions.RemoveAt(column);
                }
            }
        }
        /// <summary>
        /// Removes row and column definitions from mainGrid, taking the last definition on each
        /// pass. It runs one more pass than the table has columns or rows, so it also covers a grid
        /// that is one larger than the edited table. Example: the grid has 3 columns and
        /// DeleteColumn leaves the table with 2, so 3 passes remove all 3 definitions. After an
        /// insert the table count already exceeds the grid's, and the spare passes do nothing
        /// because of the zero check. It must run after the table edit and before CreateMainGrid,
        /// which only appends definitions.
        /// </summary>
        public void ClearMainGrid()
        {
            for (int i = 0; i < _table.Columns.Count + 1; i++)
            {
                int column = mainGrid.ColumnDefinitions.Count;
                if (column != 0)
                {
                    List<UIElement> toDelete = new System.Collections.Generic.List<UIElement>();
                    foreach (UIElement child in mainGrid.Children)
                    {
                        if (Grid.GetColumn(child) == column)
                            toDelete.Add(child);
                    }
                    foreach (UIElement toDel in toDelete)
                    {
                        mainGrid.Children.Remove(toDel);

                    }
                    // Count minus one is the index of the last definition; when there are no
                    // definitions left the guard above skips the removal.
                    mainGrid.ColumnDefinitions.RemoveAt(column - 1);
                }
            }
            //Delete all Rows:
            for (int i = 0; i < _table.Rows.Count + 1; i++)
            {
                // Same approach for rows: one definition per pass, taken from the end, with as
                // many passes as the table's row count plus one.
                int row = mainGrid.RowDefinitions.Count;
                if (row != 0)
                {
                    List<UIElement> toDelete = new System.Collections.Generic.List<UIElement>();
                    foreach (UIElement child in mainGrid.Children)
                    {
                        if (Grid.GetRow(child) == row)
                            toDelete.Add(child);
                    }
                    foreach (UIElement toDel in toDelete)
                    {
                        mainGrid.Children.Remove(toDel);
                    }
                    mainGrid.RowDefinitions.RemoveAt(row - 1);
                }
            }
        }
        /// <summary>
        /// Rebuilds the grid from _table after a structural edit. Column widths and row heights
        /// come first. Boxes are then added for column premises, row premises, cell rules and gray
        /// panels, in that order, so where ranges overlap the later kinds are drawn on top. Unlike
        /// CreateGridFromTable, it leaves the header text alone, never initializes an empty table,
        /// tags cell boxes with the string form of their action list and gives them no tooltip.
        /// </summary>
        public void CreateMainGrid()
        {

            //Set Column Definition for default columns
            string relativePath = System.IO.Path.GetDirectoryName(TableFile);
            string absPath = System.IO.Path.Combine(ProjectDirectory, relativePath);
            for (int i = 0; i < _table.Columns.Count; i++)
            {

                Column column = _table.Columns[i];
                ColumnDefinition _columnCollection = new ColumnDefinition();
                // A GridLength built from a plain number is a fixed size in device-independent
                // units, so the model's widths and heights are applied exactly as stored.
                _columnCollection.Width = new GridLength(column.Width);
                mainGrid.ColumnDefinitions.Add(_columnCollection);
            }



            //Set Row Definition for default rows
            for (int i = 0; i < _table.Rows.Count; i++)
            {
                Row row = _table.Rows[i];
                RowDefinition _rowCollection = new RowDefinition();
                _rowCollection.Height = new GridLength(row.Height);
                mainGrid.RowDefinitions.Add(_rowCollection);
            }


            //Create new premise textboxes (column and row)
            for (int i = 0; i < _table.ColumnPremises.Count; i++)
            {
                // Column premises are shown in solid blue, read-only, with no wrapping, and never
                // with a picture. The visible label is the range text, while Tag and ToolTip both
                // carry the predicate text.
                Premise colpremise = _table.ColumnPremises[i];
                TextBox boxCol = new TextBox();
                boxCol.Background = new SolidColorBrush(Colors.LightSteelBlue);
                boxCol.VerticalContentAlignment = VerticalAlignment.Center;
                boxCol.HorizontalContentAlignment = HorizontalAlignment.Center;
                boxCol.Text = colpremise.CellRange.Text;
                boxCol.Tag = colpremise.Predicate.PredicateText;
                boxCol.ToolTip = colpremise.Predicate.PredicateText;
                boxCol.IsReadOnly = true;
                boxCol.TextWrapping = TextWrapping.NoWrap;
                boxCol.BorderThickness = new Thickness(0.5);
                boxCol.BorderBrush = new SolidColorBrush(Colors.Black);
                // Premise boxes send right button presses to RightMouseDownHandler, which records
                // the selection and builds the premise menu.
                boxCol.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandler);


                Grid.SetColumn(boxCol, colpremise.CellRange.StartColumn);
                Grid.SetRow(boxCol, colpremise.CellRange.StartRow);
                // Span is End minus Start plus one because both ends are inclusive. Example: a
                // range from row 1 to row 3 covers 3 grid rows, and a single cell with equal start
                // and end has span 1.
                Grid.SetRowSpan(boxCol, (colpremise.CellRange.EndRow - colpremise.CellRange.StartRow) + 1);
                Grid.SetColumnSpan(boxCol, (colpremise.CellRange.EndColumn - colpremise.CellRange.StartColumn) + 1);

                mainGrid.Children.Add(boxCol);

            }
            // Row premises are built like column premises, but they may show a picture in place of
            // text.
            for (int i = 0; i < _table.RowPremises.Count; i++)
            {
                Premise rowpremise = _table.RowPremises[i];
                TextBox boxRow = new TextBox();
                boxRow.Background = new SolidColorBrush(Colors.LightSteelBlue);
                boxRow.Text = rowpremise.CellRange.Text;
                boxRow.Tag = rowpremise.Predicate.PredicateText;
                boxRow.ToolTip = rowpremise.Predicate.PredicateText;
                boxRow.TextWrapping = TextWrapping.NoWrap;
                boxRow.IsReadOnly = true;
                boxRow.VerticalContentAlignment = VerticalAlignment.Center;
                boxRow.HorizontalContentAlignment = HorizontalAlignment.Center;
                boxRow.BorderThickness = new Thickness(0.5);
                boxRow.BorderBrush = new SolidColorBrush(Colors.Black);
                string imageRow = rowpremise.CellRange.PictureFile;
                // The picture name is joined with absPath before use. A relative name therefore
                // resolves inside the table's folder, while a rooted name replaces the folder,
                // because Path.Combine keeps the second part when that part is rooted.
                string fileRow = System.IO.Path.Combine(absPath, imageRow);
                ImageBrush imageBrushLRow = null;
                // An ImageBrush is created only when a picture file is named; otherwise the brush
                // stays null.
                if (!string.IsNullOrEmpty(imageRow))
                {
                    imageBrushLRow = new ImageBrush();
                    imageBrushLRow.ImageSource = new BitmapImage(new Uri(fileRow, UriKind.RelativeOrAbsolute));
                }


                boxRow.VerticalContentAlignment = VerticalAlignment.Center;
                boxRow.TextWrapping = TextWrapping.NoWrap;
                // The picture replaces the blue background only when the premise has no text. A
                // premise with text, or with neither text nor picture, keeps solid blue. This
                // brush later decides which branch TextBox_RightSelectText takes.
                if (boxRow.Text == "")
                {
                    if (imageBrushLRow != null)
                    {
                        boxRow.Background = imageBrushLRow;
                        boxRow.BorderThickness = new Thickness(0.5);
                        boxRow.BorderBrush = new SolidColorBrush(Colors.Black);
                    }
                }
                else if (boxRow.Text != "")
                {
                    boxRow.BorderThickness = new Thickness(0.5);
                    boxRow.BorderBrush = new SolidColorBrush(Colors.Black);
                }

                boxRow.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandler);

                Grid.SetColumn(boxRow, rowpremise.CellRange.StartColumn);
                Grid.SetRow(boxRow, rowpremise.CellRange.StartRow);
                Grid.SetRowSpan(boxRow, (rowpremise.CellRange.EndRow - rowpremise.CellRange.StartRow) + 1);
                Grid.SetColumnSpan(boxRow, (rowpremise.CellRange.EndColumn - rowpremise.CellRange.StartColumn) + 1);

                mainGrid.Children.Add(boxRow);

            }

            //Add the cell rules

            for (int i = 0; i < _table.CellRules.Count; i++)
            {
                // Cell rule boxes wrap and centre their text. The background is white when the
                // rule has text, the picture when it has no text and names a file, and otherwise
                // the TextBox default.
                CellRule cellrule = _table.CellRules[i];
                TextBox boxCell = new TextBox();
                boxCell.TextWrapping = TextWrapping.Wrap;
                boxCell.VerticalContentAlignment = VerticalAlignment.Center;
                boxCell.TextAlignment = TextAlignment.Center;
                boxCell.Text = cellrule.CellRange.Text;
                // Tag holds the string form of the action collection here; CreateGridFromTable
                // leaves Tag unset for cells and builds a tooltip from the actions instead.
                boxCell.Tag = cellrule.Actions.ToString();
                boxCell.IsReadOnly = true;
                string imageCell = cellrule.CellRange.PictureFile;
                string fileCell = System.IO.Path.Combine(absPath, imageCell);
                ImageBrush imageBrushLCell = null;
                if (!string.IsNullOrEmpty(imageCell))
                {
                    imageBrushLCell = new ImageBrush();
                    imageBrushLCell.ImageSource = new BitmapImage(new Uri(fileCell, UriKind.RelativeOrAbsolute));
                }
                if (boxCell.Text == "")
                {
                    if (imageBrushLCell != null)
                    {
                        boxCell.Background = imageBrushLCell;
                    }
                    boxCell.BorderThickness = new Thickness(0.5);
                    boxCell.BorderBrush = new SolidColorBrush(Colors.Black);
                }
                else if (boxCell.Text != "")
                {
                    // Each non-empty rule writes its text to the shared textValue field, so after
                    // the loop the field holds the last one.
                    textValue = cellrule.CellRange.Text;
                    boxCell.Background = new SolidColorBrush(Colors.White);
                    boxCell.BorderThickness = new Thickness(0.5);
                    boxCell.BorderBrush = new SolidColorBrush(Colors.Black);

                }


                // Cell boxes use their own right-click handler, which offers only the result
                // action editor.
                boxCell.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandlerCell);

                Grid.SetColumn(boxCell, cellrule.CellRange.StartColumn);
                Grid.SetRow(boxCell, cellrule.CellRange.StartRow);
                Grid.SetRowSpan(boxCell, (cellrule.CellRange.EndRow - cellrule.CellRange.StartRow) + 1);
                Grid.SetColumnSpan(boxCell, (cellrule.CellRange.EndColumn - cellrule.CellRange.StartColumn) + 1);

                mainGrid.Children.Add(boxCell);
            }

            //Add the gray text panels
            for (int i = 0; i < _table.TextPanels.Count; i++)
            {
                // Gray text panels are plain cell ranges with no predicate and no actions. They
                // are always light gray, never show a picture, and use the gray right-click
                // handler.
                CellRange panel = _table.TextPanels[i];

                TextBox boxCell = new TextBox();
                boxCell.Background = new SolidColorBrush(Colors.LightGray);
                boxCell.Text = panel.Text;
                boxCell.IsReadOnly = true;
                boxCell.TextWrapping = TextWrapping.NoWrap;
                boxCell.BorderThickness = new Thickness(0.5);
                boxCell.BorderBrush = new SolidColorBrush(Colors.Black);
                boxCell.VerticalContentAlignment = VerticalAlignment.Center;
                boxCell.HorizontalContentAlignment = HorizontalAlignment.Center;

                boxCell.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandlerGray);

                Grid.SetColumn(boxCell, panel.StartColumn);
                Grid.SetRow(boxCell, panel.StartRow);
                Grid.SetRowSpan(boxCell, (panel.EndRow - panel.StartRow) + 1);
                Grid.SetColumnSpan(boxCell, (panel.EndColumn - panel.StartColumn) + 1);


                mainGrid.Children.Add(boxCell);

            }
        }
        /// <summary>
        /// Setting the table builds the grid at once, so ProjectDirectory and TableFile must
        /// already be set, since Path.Combine throws on a null argument. The variable list is built
        /// next. Both CreateGridFromTable and CreateTableVariables only append to mainGrid and
        /// List, so before a second table is assigned, ClearMainGrid and ClearTableVariables are
        /// needed to avoid leftover rows, columns and names.
        /// </summary>
        public GALDALOR.BRIX.Rules.Design.Table Table
        {
            get
            {
                return _table;
            }
            set
            {
                _table = value;
                CreateGridFromTable();
                dataSourceList = new List<Vardec>();
                variables = _table.Variables.ToList();
                CreateTableVariables();
            }
        }
        public void Initialize()
        {
            var _rows = new List<Row>();
            var _columns = new List<Column>();
            var _columnpremises = new List<Premise>();
            var _rowpremises = new List<Premise>();
            var _cellrules = new List<CellRule>();
            var _textpanels = new List<CellRange>();

            _rows.Add(new Row(50, Table));
            _rows.Add(new Row(50, Table));
            _columns.Add(new Column(50, Table));
            _columns.Add(new Column(50, Table));
            _columnpremises.Add(new Premise(0, 0, 1, 1, Table));
            _rowpremises.Add(new Premise(1, 1, 0, 0, Table));
            _cellrules.Add(new CellRule(1, 1, 1, 1, Table));
            _textpanels.Add(new CellRange(0, 0, 0, 0, Table));

        }
        /// <summary>
        /// Adjusts the loaded ToolBar's template: the template part named OverflowGrid is
        /// collapsed, and the part named MainPanelBorder loses its margin. FindName returns null
        /// when the template has no part with that name, and that part is then left unchanged.
        /// </summary>
        public void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }
            var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
            {
                mainPanelBorder.Margin = new Thickness(0);
            }
        }

        /// <summary>
        /// Removes only the names on display; dataSourceList and variables keep their entries until
        /// CreateTableVariables replaces them.
        /// </summary>
        public void ClearTableVariables()
        {
            List.Items.Clear();
        }
        /// <summary>
        /// Copies the table's variables into a list, then adds each declaration to dataSourceList
        /// and its VarName to List, so index i refers to the same variable in both. Example:
        /// variables a and b give dataSourceList [a, b], and the names "a" and "b" are appended
        /// after whatever List already holds.
        /// </summary>
        public void CreateTableVariables()
        {
            dataSourceList = new List<Vardec>();
            variables = _table.Variables.ToList();
            for (int i = 0; i < variables.Count; i++)
            {
                KeyValuePair<string, Vardec> item = variables[i];
                Vardec vardec = item.Value;
                dataSourceList.Add(vardec);
                List.Items.Add(dataSourceList[i].VarName);
            }
        }
        /// <summary>
        /// Builds the grid the first time a table is shown. It sets the header, resolves the
        /// picture folder into relativePath and absPath, then adds definitions and boxes to
        /// mainGrid without removing any existing ones. A table that has neither columns nor rows
        /// is first asked to Initialize itself, and the layout then comes from whatever that
        /// creates. Unlike CreateMainGrid, it puts the concatenated action expressions into each
        /// cell's tooltip.
        /// </summary>
        public void CreateGridFromTable()
        {
            // The header shows the table name; a table named Fuel gives "Table: Fuel " with a
            // trailing space.
            txtProjectName.Text = "Table: " + _table.Name + " ";
            relativePath = System.IO.Path.GetDirectoryName(TableFile);
            // The folder is ProjectDirectory joined with the directory of TableFile. Example:
            // TableFile tables\a.tbl under project folder P gives relativePath tables and absPath
            // P\tables.
            absPath = System.IO.Path.Combine(ProjectDirectory, relativePath);
            mainGrid.ShowGridLines = false;
            // The table is initialized only when both collections are empty; a table with only one
            // of them empty is laid out as stored.
            if (_table.Columns.Count == 0 && _table.Rows.Count == 0)
            {
                _table.Initialize();
                //Set column definitions
                for (int i = 0; i < _table.Columns.Count; i++)
                {

                    Column column = _table.Columns[i];
                    ColumnDefinition _columnCollection = new ColumnDefinition();
                    _columnCollection.Width = new GridLength(column.Width);
                    mainGrid.ColumnDefinitions.Add(_columnCollection);
                }


                for (int i = 0; i < _table.Rows.Count; i++)
                {
                    Row row = _table.Rows[i];
                    RowDefinition _rowCollection = new RowDefinition();
                    _rowCollection.Height = new GridLength(row.Height);
                    mainGrid.RowDefinitions.Add(_rowCollection);
                }
            }
            else
            {
                // Stored layout: one column definition per model column and one row definition per
                // model row, in model order, so model index i becomes grid index i.
                for (int i = 0; i < _table.Columns.Count; i++)
                {

                    Column column = _table.Columns[i];
                    ColumnDefinition _columnCollection = new ColumnDefinition();
                    _columnCollection.Width = new GridLength(column.Width);
                    mainGrid.ColumnDefinitions.Add(_columnCollection);
                }


                for (int i = 0; i < _table.Rows.Count; i++)
                {
                    Row row = _table.Rows[i];
                    RowDefinition _rowCollection = new RowDefinition();
                    _rowCollection.Height = new GridLength(row.Height);
                    mainGrid.RowDefinitions.Add(_rowCollection);
                }
            }


            //Create new premise textboxes (column and row)
            for (int i = 0; i < _table.ColumnPremises.Count; i++)
            {
                // Column premise boxes match those made by CreateMainGrid: solid blue, read-only,
                // with predicate text in Tag and ToolTip.
                Premise colpremise = _table.ColumnPremises[i];
                TextBox boxCol = new TextBox();
                boxCol.Background = new SolidColorBrush(Colors.LightSteelBlue);
                tHeight = boxCol.Height;
                boxCol.VerticalContentAlignment = VerticalAlignment.Center;
                boxCol.HorizontalContentAlignment = HorizontalAlignment.Center;
                boxCol.Text = colpremise.CellRange.Text;
                boxCol.Tag = colpremise.Predicate.PredicateText;
                boxCol.ToolTip = colpremise.Predicate.PredicateText;
                boxCol.TextWrapping = TextWrapping.NoWrap;
                boxCol.BorderThickness = new Thickness(0.5);
                boxCol.BorderBrush = new SolidColorBrush(Colors.Black);
                boxCol.IsReadOnly = true;

                boxCol.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandler);


                Grid.SetColumn(boxCol, colpremise.CellRange.StartColumn);
                Grid.SetRow(boxCol, colpremise.CellRange.StartRow);
                Grid.SetRowSpan(boxCol, (colpremise.CellRange.EndRow - colpremise.CellRange.StartRow) + 1);
                Grid.SetColumnSpan(boxCol, (colpremise.CellRange.EndColumn - colpremise.CellRange.StartColumn) + 1);

                mainGrid.Children.Add(boxCol);



            }


            for (int i = 0; i < _table.RowPremises.Count; i++)
            {

                // Row premise boxes may show a picture, using the same rule as in CreateMainGrid:
                // the picture is used only when the premise has no text.
                Premise rowpremise = _table.RowPremises[i];
                TextBox boxRow = new TextBox();
                boxRow.Background = new SolidColorBrush(Colors.LightSteelBlue);
                tHeight = boxRow.Height;
                boxRow.Text = rowpremise.CellRange.Text;
                boxRow.Tag = rowpremise.Predicate.PredicateText;
                boxRow.ToolTip = rowpremise.Predicate.PredicateText;
                boxRow.TextWrapping = TextWrapping.NoWrap;
                boxRow.IsReadOnly = true;
                boxRow.VerticalContentAlignment = VerticalAlignment.Center;
                boxRow.HorizontalContentAlignment = HorizontalAlignment.Center;
                boxRow.BorderThickness = new Thickness(0.5);
                boxRow.BorderBrush = new SolidColorBrush(Colors.Black);

                string imageRow = rowpremise.CellRange.PictureFile;
               // The shared abFileNameAndPath field is written here instead of a local variable,
               // so each premise and cell rule overwrites it in turn.
               abFileNameAndPath = System.IO.Path.Combine(absPath, imageRow);
                ImageBrush imageBrushLRow = null;
                if (!string.IsNullOrEmpty(imageRow))
                {
                    imageBrushLRow = new ImageBrush();
                    imageBrushLRow.ImageSource = new BitmapImage(new Uri(abFileNameAndPath, UriKind.RelativeOrAbsolute));
                }


                boxRow.VerticalContentAlignment = VerticalAlignment.Center;
                boxRow.TextWrapping = TextWrapping.NoWrap;
                if (boxRow.Text == "")
                {
                    if (imageBrushLRow != null)
                    {
                        boxRow.Background = imageBrushLRow;
                        boxRow.BorderThickness = new Thickness(0.5);
                        boxRow.BorderBrush = new SolidColorBrush(Colors.Black);
                    }
                }
                else if (boxRow.Text != "")
                {
                    boxRow.BorderThickness = new Thickness(0.5);
                    boxRow.BorderBrush = new SolidColorBrush(Colors.Black);

                }


                boxRow.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandler);

                Grid.SetColumn(boxRow, rowpremise.CellRange.StartColumn);
                Grid.SetRow(boxRow, rowpremise.CellRange.StartRow);
                Grid.SetRowSpan(boxRow, (rowpremise.CellRange.EndRow - rowpremise.CellRange.StartRow) + 1);
                Grid.SetColumnSpan(boxRow, (rowpremise.CellRange.EndColumn - rowpremise.CellRange.StartColumn) + 1);

                mainGrid.Children.Add(boxRow);

            }

            // Cell rule boxes get the same background rule as in CreateMainGrid: white with text,
            // picture without text, otherwise the TextBox default.
            for (int i = 0; i < _table.CellRules.Count; i++)
            {
                CellRule cellrule = _table.CellRules[i];

                TextBox boxCell = new TextBox();
                boxCell.TextWrapping = TextWrapping.Wrap;
                boxCell.VerticalContentAlignment = VerticalAlignment.Center;
                boxCell.HorizontalContentAlignment = HorizontalAlignment.Center;
                boxCell.TextAlignment = TextAlignment.Center;
                boxCell.Text = cellrule.CellRange.Text;
                boxCell.IsReadOnly = true;
                boxCell.IsReadOnly = true;
                String imageCell = cellrule.CellRange.PictureFile;
                abFileNameAndPath = System.IO.Path.Combine(absPath, imageCell);
                ImageBrush imageBrushLCell = null;
                if (!string.IsNullOrEmpty(imageCell))
                {
                    imageBrushLCell = new ImageBrush();
                    imageBrushLCell.ImageSource = new BitmapImage(new Uri(abFileNameAndPath, UriKind.RelativeOrAbsolute));
                    boxCell.BorderThickness = new Thickness(0.5);
                    boxCell.BorderBrush = new SolidColorBrush(Colors.Black);
                }


                if (boxCell.Text == "")
                {
                    if (imageBrushLCell != null)
                    {
                        boxCell.Background = imageBrushLCell;
                    }
                    boxCell.BorderThickness = new Thickness(0.5);
                    boxCell.BorderBrush = new SolidColorBrush(Colors.Black);
                }
                else if (boxCell.Text != "")
                {
                    textValue = cellrule.CellRange.Text;
                    boxCell.Background = new SolidColorBrush(Colors.White);
                    boxCell.BorderThickness = new Thickness(0.5);
                    boxCell.BorderBrush = new SolidColorBrush(Colors.Black);

                }
                // Action expressions are appended back to back with no separator; two actions x=1
                // and y=2 give the tooltip x=1y=2. An empty action list gives an empty tooltip. An
                // ArgumentOutOfRangeException from the action list is caught and leaves that cell
                // with no tooltip.
                try
                {
                    StringBuilder expressions = new StringBuilder();
                    count = cellrule.Actions.Count;
                    if (count != 0)
                    {
                        for (int j = 0; j < count; j++)
                        {

                            expressions.Append(cellrule.Actions[j].ActionExpression.Expression.ToString());
                        }
                    }

                    boxCell.ToolTip = expressions.ToString();

                }
                catch (System.ArgumentOutOfRangeException)
                {
                }


                boxCell.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandlerCell);

                Grid.SetColumn(boxCell, cellrule.CellRange.StartColumn);
                Grid.SetRow(boxCell, cellrule.CellRange.StartRow);
                Grid.SetRowSpan(boxCell, (cellrule.CellRange.EndRow - cellrule.CellRange.StartRow) + 1);
                Grid.SetColumnSpan(boxCell, (cellrule.CellRange.EndColumn - cellrule.CellRange.StartColumn) + 1);

                mainGrid.Children.Add(boxCell);
            }
            //Create The Gray Text Boxes
            for (int i = 0; i < _table.TextPanels.Count; i++)
            {
                // Gray panels are built exactly as in CreateMainGrid: light gray, read-only,
                // centred text, gray right-click handler.
                CellRange panel = _table.TextPanels[i];

                TextBox boxCell = new TextBox();
                boxCell.Background = new SolidColorBrush(Colors.LightGray);
                boxCell.Text = panel.Text;
                boxCell.VerticalContentAlignment = VerticalAlignment.Center;
                boxCell.HorizontalContentAlignment = HorizontalAlignment.Center;
                boxCell.TextWrapping = TextWrapping.NoWrap;
                boxCell.BorderThickness = new Thickness(0.5);
                boxCell.BorderBrush = new SolidColorBrush(Colors.Black);
                boxCell.IsReadOnly = true;
                boxCell.PreviewMouseRightButtonDown += new MouseButtonEventHandler(RightMouseDownHandlerGray);

                Grid.SetColumn(boxCell, panel.StartColumn);
                Grid.SetRow(boxCell, panel.StartRow);
                Grid.SetRowSpan(boxCell, (panel.EndRow - panel.StartRow) + 1);
                Grid.SetColumnSpan(boxCell, (panel.EndColumn - panel.StartColumn) + 1);


                mainGrid.Children.Add(boxCell);

            }
        }
        /// <summary>
        /// Paints the box salmon and makes it unfocusable, whether or not it has text. It provides
        /// the highlight for the right-click flash and for single clicks in the left mouse
        /// handlers.
        /// </summary>
        public void TextBox_Select(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text == "")
            {
                textBox.Background = new SolidColorBrush(Colors.Salmon);
                textBox.IsReadOnly.Equals(true);
                textBox.Focusable = false;
            }
            else
            {
                textBox.Background = new SolidColorBrush(Colors.Salmon);
            }
            textBox.IsReadOnly.Equals(true);
            textBox.Focusable = false;


        }
        /// <summary>
        /// Records a right-clicked premise box as the current selection and attaches the premise
        /// context menu. The range comes from the box's Grid attached properties, the model objects
        /// at its start cell are looked up, and the box's size, text and Tag are copied into the
        /// shared fields.
        /// </summary>
        public void TextBox_RightSelectText(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            Boolean found;
            Boolean foundg;

            Boolean foundr;
            // Example: a box at row 2 with row span 3 and column 1 with column span 1 gives
            // startRow 2, endRow 4, startColumn 1 and endColumn 1.
            int Row = (int)textBox.GetValue(Grid.RowProperty);
            int rowSpan = (int)textBox.GetValue(Grid.RowSpanProperty);
            int Column = (int)textBox.GetValue(Grid.ColumnProperty);
            int columnSpan = (int)textBox.GetValue(Grid.ColumnSpanProperty);

            this.startColumn = Column;
            this.startRow = Row;
            this.endRow = Row + (rowSpan - 1);
            this.endColumn = Column + (columnSpan - 1);

            _selectedPremise = TableHelper.FindPremise(_table, startColumn, startRow, out found);
            _selectedRule = TableHelper.FindCellRule(_table, startColumn, startRow, out foundr);
            _selectedGray = TableHelper.FindTextPanel(_table, startColumn, startRow, out foundg);
            tHeight = textBox.Height;
            tWidth = textBox.Width;
            textValue = textBox.Text;
            // Premise boxes receive their predicate text as Tag when the grid is built, and that
            // text is copied here.
            textValue2 = textBox.Tag.ToString();



            // The branch is chosen by the background brush's text form. A solid brush prints as an
            // ARGB string, while an ImageBrush prints its type name and so never matches. A
            // premise drawn with a picture therefore takes this first branch, and Picturestring
            // becomes its picture path under absPath. A box whose solid brush prints exactly this
            // string takes the second branch and clears Picturestring.
            if (textBox.Background.ToString() != "#FFB0C4DE")
            {
                //Read in file name from properties
                Picturestring = absPath + "\\" + this._selectedPremise.CellRange.PictureFile.ToString();


                // Both branches build the same nine-item menu in four groups, separated by
                // separators: edit premise, column insert and delete, row insert and delete, then
                // height and width. The only difference between the branches is Picturestring.
                contextMenu = new ContextMenu();

                MenuItem menuItem2 = new MenuItem();
                menuItem2.Header = "Edit Premise...";

                MenuItem menuItem3 = new MenuItem();
                menuItem3.Header = "Insert Column Before";

                MenuItem menuItem4 = new MenuItem();
                menuItem4.Header = "Insert Column After";

                MenuItem menuItem5 = new MenuItem();
                menuItem5.Header = "Delete Column";

                MenuItem menuItem6 = new MenuItem();
                menuItem6.Header = "Insert Row Before";

                MenuItem menuItem7 = new MenuItem();
                menuItem7.Header = "Insert Row After";

                MenuItem menuItem8 = new MenuItem();
                menuItem8.Header = "Delete Row";

                MenuItem menuItem9 = new MenuItem();
                menuItem9.Header = "Edit Height";

                MenuItem menuItem10 = new MenuItem();
                menuItem10.Header = "Edit Width";





                //Event Handler for MenuItem
                menuItem2.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem2_PreviewMouseLeftButtonDown);

                menuItem3.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem3_PreviewMouseLeftButtonDown);

                menuItem4.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem4_PreviewMouseLeftButtonDown);

                menuItem5.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem5_PreviewMouseLeftButtonDown);

                menuItem6.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem6_PreviewMouseLeftButtonDown);

                menuItem7.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem7_PreviewMouseLeftButtonDown);

                menuItem8.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem8_PreviewMouseLeftButtonDown);

                menuItem9.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem9_PreviewMouseLeftButtonDown);

                menuItem10.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem10_PreviewMouseLeftButtonDown);




                contextMenu.Items.Add(menuItem2);
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(menuItem3);
                contextMenu.Items.Add(menuItem4);
                contextMenu.Items.Add(menuItem5);
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(menuItem6);
                contextMenu.Items.Add(menuItem7);
                contextMenu.Items.Add(menuItem8);
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(menuItem9);
                contextMenu.Items.Add(menuItem10);

                // Assigning the menu to the clicked box replaces whatever menu the box had from an
                // earlier right-click.
                textBox.ContextMenu = contextMenu;


            }
            else if (textBox.Background.ToString() == "#FFB0C4DE")
            {
                Picturestring = "";
                contextMenu = new ContextMenu();

                MenuItem menuItem2 = new MenuItem();
                menuItem2.Header = "Edit Premise...";

                MenuItem menuItem3 = new MenuItem();
                menuItem3.Header = "Insert Column Before";

                MenuItem menuItem4 = new MenuItem();
                menuItem4.Header = "Insert Column After";

                MenuItem menuItem5 = new MenuItem();
                menuItem5.Header = "Delete Column";

                MenuItem menuItem6 = new MenuItem();
                menuItem6.Header = "Insert Row Before";

                MenuItem menuItem7 = new MenuItem();
                menuItem7.Header = "Insert Row After";

                MenuItem menuItem8 = new MenuItem();
                menuItem8.Header = "Delete Row";

                MenuItem menuItem9 = new MenuItem();
                menuItem9.Header = "Edit Height";

                MenuItem menuItem10 = new MenuItem();
                menuItem10.Header = "Edit Width";





                //Event Handler for MenuItem
                menuItem2.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem2_PreviewMouseLeftButtonDown);

                menuItem3.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem3_PreviewMouseLeftButtonDown);

                menuItem4.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem4_PreviewMouseLeftButtonDown);

                menuItem5.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem5_PreviewMouseLeftButtonDown);

                menuItem6.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem6_PreviewMouseLeftButtonDown);

                menuItem7.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem7_PreviewMouseLeftButtonDown);

                menuItem8.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem8_PreviewMouseLeftButtonDown);

                menuItem9.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem9_PreviewMouseLeftButtonDown);

                menuItem10.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem10_PreviewMouseLeftButtonDown);




                contextMenu.Items.Add(menuItem2);
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(menuItem3);
                contextMenu.Items.Add(menuItem4);
                contextMenu.Items.Add(menuItem5);
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(menuItem6);
                contextMenu.Items.Add(menuItem7);
                contextMenu.Items.Add(menuItem8);
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(menuItem9);
                contextMenu.Items.Add(menuItem10);

                textBox.ContextMenu = contextMenu;


            }

        }

        /// <summary>
        /// Records a right-clicked cell rule as the selection and gives the box a one-item menu
        /// that opens the result action editor. Picturestring stays empty unless the rule has no
        /// text and names a picture file, in which case it becomes that picture's path under
        /// absPath. The rule's action expressions are joined into textValue3 the same way the
        /// tooltips are built, with no separator.
        /// </summary>
        public void TextBox_RightSelectTextCell(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            Boolean founds;
            Boolean foundg;
            Boolean foundr;
            int Row = (int)textBox.GetValue(Grid.RowProperty);
            int rowSpan = (int)textBox.GetValue(Grid.RowSpanProperty);
            int Column = (int)textBox.GetValue(Grid.ColumnProperty);
            int columnSpan = (int)textBox.GetValue(Grid.ColumnSpanProperty);

            this.startColumn = Column;
            this.startRow = Row;
            this.endRow = Row + (rowSpan - 1);
            this.endColumn = Column + (columnSpan - 1);
            textValue = textBox.Text;

            _selectedPremise = TableHelper.FindPremise(_table, startColumn, startRow, out foundr);
            _selectedRule = TableHelper.FindCellRule(_table, startColumn, startRow, out founds);
            _selectedGray = TableHelper.FindTextPanel(_table, startColumn, startRow, out foundg);

            if (_selectedRule.CellRange.Text != "")
            {

                Picturestring = "";
            }
            else if (_selectedRule.CellRange.Text == "")
            {
                // An empty picture name also yields an empty Picturestring, so a cell with neither
                // text nor picture still flashes.
                if (_selectedRule.CellRange.PictureFile.ToString() == "")
                {
                    Picturestring = "";
                }
                else
                {
                    Picturestring = absPath + "\\" + this._selectedRule.CellRange.PictureFile.ToString();
                }
            }

            // If the action list throws ArgumentOutOfRangeException, the catch leaves textValue3
            // holding the value from the previous right-click.
            try
            {
                StringBuilder expressions = new StringBuilder();
                count = this._selectedRule.Actions.Count;
                if (count != 0)
                {
                    for (int j = 0; j < count; j++)
                    {

                        expressions.Append(_selectedRule.Actions[j].ActionExpression.Expression.ToString());
                    }
                }
                textValue3 = expressions.ToString();

            }
            catch (System.ArgumentOutOfRangeException)
            {
            }
            try
            {
                textValue = textBox.Text;
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }
            // The cell menu holds a single item, which opens the Edit Cell Rule dialog.
            contextMenu = new ContextMenu();
            MenuItem menuItem1 = new MenuItem();
            menuItem1.Header = "Edit ResultAction";
            menuItem1.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem1Cell_PreviewMouseLeftButtonDown);

            contextMenu.Items.Add(menuItem1);
            textBox.ContextMenu = contextMenu;
        }
        /// <summary>
        /// Records a right-clicked gray text panel as the selection, sets color to "LightGray" and
        /// attaches a menu. The menu holds a text editor followed by the same column, row, height
        /// and width actions as the premise menu.
        /// </summary>
        public void TextBox_RightSelectTextGray(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            Boolean founds;
            Boolean foundg;
            Boolean foundr;
            int Row = (int)textBox.GetValue(Grid.RowProperty);
            int rowSpan = (int)textBox.GetValue(Grid.RowSpanProperty);
            int Column = (int)textBox.GetValue(Grid.ColumnProperty);
            int columnSpan = (int)textBox.GetValue(Grid.ColumnSpanProperty);

            this.color = "LightGray";
            this.startColumn = Column;
            this.startRow = Row;
            this.endRow = Row + (rowSpan - 1);
            this.endColumn = Column + (columnSpan - 1);


            _selectedPremise = TableHelper.FindPremise(_table, startColumn, startRow, out founds);
            _selectedRule = TableHelper.FindCellRule(_table, startColumn, startRow, out foundr);

            _selectedGray = TableHelper.FindTextPanel(_table, startColumn, startRow, out foundg);


            tHeight = textBox.Height;
            tWidth = textBox.Width;
            try
            {
                textValue = textBox.Text;
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }

            // Gray menu items are numbered one lower than the premise handlers they call: item 2
            // uses menuItem3's handler, item 3 uses menuItem4's, and so on up to item 9, which
            // uses menuItem10's.
            contextMenu = new ContextMenu();
            MenuItem menuItem1 = new MenuItem();
            menuItem1.Header = "Edit Text...";

            MenuItem menuItem2 = new MenuItem();
            menuItem2.Header = "Insert Column Before";

            MenuItem menuItem3 = new MenuItem();
            menuItem3.Header = "Insert Column After";

            MenuItem menuItem4 = new MenuItem();
            menuItem4.Header = "Delete Column";

            MenuItem menuItem5 = new MenuItem();
            menuItem5.Header = "Insert Row Before";

            MenuItem menuItem6 = new MenuItem();
            menuItem6.Header = "Insert Row After";

            MenuItem menuItem7 = new MenuItem();
            menuItem7.Header = "Delete Row";

            MenuItem menuItem8 = new MenuItem();
            menuItem8.Header = "Edit Height";

            MenuItem menuItem9 = new MenuItem();
            menuItem9.Header = "Edit Width";

            //Event Handler for MenuItem

            menuItem1.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem1Gray_PreviewMouseLeftButtonDown);

            menuItem2.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem3_PreviewMouseLeftButtonDown);

            menuItem3.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem4_PreviewMouseLeftButtonDown);

            menuItem4.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem5_PreviewMouseLeftButtonDown);

            menuItem5.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem6_PreviewMouseLeftButtonDown);

            menuItem6.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem7_PreviewMouseLeftButtonDown);

            menuItem7.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem8_PreviewMouseLeftButtonDown);

            menuItem8.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem9_PreviewMouseLeftButtonDown);

            menuItem9.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.menuItem10_PreviewMouseLeftButtonDown);

            contextMenu.Items.Add(menuItem1);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(menuItem2);
            contextMenu.Items.Add(menuItem3);
            contextMenu.Items.Add(menuItem4);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(menuItem5);
            contextMenu.Items.Add(menuItem6);
            contextMenu.Items.Add(menuItem7);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(menuItem8);
            contextMenu.Items.Add(menuItem9);

            textBox.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Restores the solid premise background after the premise flash, and on a double click in
        /// MouseDownHandler.
        /// </summary>
        public void TextBox_Deselect(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            textBox.Background = new SolidColorBrush(Colors.LightSteelBlue);
        }
        /// <summary>
        /// Restores the panel background after the gray flash.
        /// </summary>
        public void TextBoxGray_Deselect(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            textBox.Background = new SolidColorBrush(Colors.LightGray);
        }
        /// <summary>
        /// Restores a cell box to white and makes it unfocusable, so a cell with no text and no
        /// picture also ends up white after a flash.
        /// </summary>
        public void TextBoxCell_Deselect(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            textBox.Background = new SolidColorBrush(Colors.White);
            textBox.IsReadOnly.Equals(true);
            textBox.Focusable = false;

        }
        /// <summary>
        /// Left-click logic for premise boxes. A single click paints the box salmon and returns at
        /// once, skipping the focus code below. A double click restores the blue background and
        /// then focuses the box. Any other click count skips both colour changes and only focuses.
        /// </summary>
        public void MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                TextBox_Select(sender, new RoutedEventArgs());
                return;
            }
            else if (e.ClickCount == 2)
            {
                TextBox_Deselect(sender, new RoutedEventArgs());
            }
            // OriginalSource is often an element inside the TextBox template, so the visual tree
            // is walked upward until a TextBox is found or the root is passed. The box is focused
            // only if focus is not already inside it, and only in that case is the event marked
            // handled.
            DependencyObject targetItem = e.OriginalSource as UIElement;
            while (targetItem != null && !(targetItem is TextBox))
            {
                targetItem = System.Windows.Media.VisualTreeHelper.GetParent(targetItem);
            }
            if (targetItem != null && targetItem is TextBox)
            {
                TextBox textBox = (TextBox)targetItem;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Works like MouseDownHandler but focuses first and never returns early. A single click
        /// focuses and then paints salmon; a double click focuses and then restores the white cell
        /// background.
        /// </summary>
        public void MouseDownHandlerCell(object sender, MouseButtonEventArgs e)
        {
            DependencyObject targetItem = e.OriginalSource as UIElement;
            while (targetItem != null && !(targetItem is TextBox))
            {
                targetItem = System.Windows.Media.VisualTreeHelper.GetParent(targetItem);
            }
            if (targetItem != null && targetItem is TextBox)
            {
                TextBox textBox = (TextBox)targetItem;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    e.Handled = true;
                }
            }

            if (e.ClickCount == 1)
            {
                this.TextBox_Select(sender, new RoutedEventArgs());
            }
            else if (e.ClickCount == 2)
            {
                this.TextBoxCell_Deselect(sender, new RoutedEventArgs());

            }
        }
        /// <summary>
        /// Right-press handler for premise boxes. It focuses the box, then on a single click
        /// records the selection and builds the menu through TextBox_RightSelectText. When
        /// Picturestring is empty, the box flashes: TextBox_Select paints it salmon, and after 50
        /// ms a DispatcherTimer restores the blue background. Boxes that show a picture skip the
        /// flash, because the restore would paint solid blue over the picture brush.
        /// </summary>
        public void RightMouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            textselected = sender as TextBox;
            DependencyObject targetItem = e.OriginalSource as UIElement;
            while (targetItem != null && !(targetItem is TextBox))
            {
                targetItem = System.Windows.Media.VisualTreeHelper.GetParent(targetItem);
            }
            if (targetItem != null && targetItem is TextBox)
            {
                TextBox textBox = (TextBox)targetItem;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    e.Handled = true;
                }
            }

            if (e.ClickCount == 1)
            {
                TextBox textBox = sender as TextBox;
                textBox.IsReadOnly.Equals(true);
                // This must run before the Picturestring check below, because this call is what
                // sets Picturestring for the clicked box.
                this.TextBox_RightSelectText(sender, new RoutedEventArgs());

                //Flash the cell being selected
                if (Picturestring == "")
                {
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Interval = TimeSpan.FromSeconds(.05);
                    // The lambda captures sender and the timer itself, so each click gets its own
                    // timer, which stops after its first tick.
                    dispatcherTimer.Tick += (a, p) =>
                    {


                        this.TextBox_Deselect(sender, new RoutedEventArgs());

                        dispatcherTimer.Stop();
                    };
                    this.TextBox_Select(sender, new RoutedEventArgs());
                    dispatcherTimer.Start();
                }
            }
        }
        /// <summary>
        /// Right-press handler for gray panels. Panels never carry a picture, so every single click
        /// flashes, and light gray is restored after 50 ms.
        /// </summary>
        public void RightMouseDownHandlerGray(object sender, MouseButtonEventArgs e)
        {
            textselected = sender as TextBox;
            DependencyObject targetItem = e.OriginalSource as UIElement;
            while (targetItem != null && !(targetItem is TextBox))
            {
                targetItem = System.Windows.Media.VisualTreeHelper.GetParent(targetItem);
            }
            if (targetItem != null && targetItem is TextBox)
            {
                TextBox textBox = (TextBox)targetItem;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    e.Handled = true;
                }
            }

            if (e.ClickCount == 1)
            {
                this.TextBox_RightSelectTextGray(sender, new RoutedEventArgs());

                //Flash the cell being selected

                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Interval = TimeSpan.FromSeconds(.05);
                dispatcherTimer.Tick += (a, o) =>
                {


                    this.TextBoxGray_Deselect(sender, new RoutedEventArgs());

                    dispatcherTimer.Stop();
                };
                this.TextBox_Select(sender, new RoutedEventArgs());
                dispatcherTimer.Start();
            }
        }
        /// <summary>
        /// Right-press handler for cell rule boxes. The flash is skipped for cells that show a
        /// picture, and the restore paints the box white.
        /// </summary>
        public void RightMouseDownHandlerCell(object sender, MouseButtonEventArgs e)
        {
            textselected = sender as TextBox;
            DependencyObject targetItem = e.OriginalSource as UIElement;
            while (targetItem != null && !(targetItem is TextBox))
            {
                targetItem = System.Windows.Media.VisualTreeHelper.GetParent(targetItem);
            }
            if (targetItem != null && targetItem is TextBox)
            {
                TextBox textBox = (TextBox)targetItem;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    e.Handled = true;
                }
            }

            if (e.ClickCount == 1)
            {
                this.TextBox_RightSelectTextCell(sender, new RoutedEventArgs());

                //Flash the cell being selected

                if (Picturestring == "")
                {
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Interval = TimeSpan.FromSeconds(.05);
                    dispatcherTimer.Tick += (a, o) =>
                    {
                        this.TextBoxCell_Deselect(sender, new RoutedEventArgs());
                        dispatcherTimer.Stop();
                    };
                    this.TextBox_Select(sender, new RoutedEventArgs());
                    dispatcherTimer.Start();
                }
            }
        }
        /// <summary>
        /// Opens the modal Edit Text dialog hosting EditGrayTextControl. The control receives this
        /// editor through its constructor, ParentCtrl and DataContext, which gives it access to the
        /// public selection fields. Equal minimum, maximum and actual sizes plus NoResize fix the
        /// dialog at 395 by 175. With an Owner and CenterOwner the window is centred on the owner,
        /// so the Left and Top values do not set its position. ShowDialog blocks until the dialog
        /// closes.
        /// </summary>
        public void menuItem1Gray_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {


            if (e.ClickCount == 1)
            {
                windowGrayText = new Window() { Title = "Edit Text" };
                EditGrayTextControl editGTextControl = new EditGrayTextControl(this);
                editGTextControl.ParentCtrl = this;

                editGTextControl.DataContext = this;
                windowGrayText.Content = editGTextControl;
                windowGrayText.Width = 395;
                windowGrayText.MaxWidth = 395;
                windowGrayText.MinWidth = 395;
                windowGrayText.Height = 175;
                windowGrayText.MaxHeight = 175;
                windowGrayText.MinHeight = 175;
                windowGrayText.WindowStyle = WindowStyle.SingleBorderWindow;
                windowGrayText.ResizeMode = ResizeMode.NoResize;
                windowGrayText.Left = 500;
                windowGrayText.Top = 300;
                Uri icon = new Uri("pack://application:,,,/App.ico", UriKind.RelativeOrAbsolute);
                windowGrayText.Icon = BitmapFrame.Create(icon);
                windowGrayText.Owner = Window.GetWindow(this);
                windowGrayText.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                windowGrayText.ShowDialog();

            }
        }
        /// <summary>
        /// Opens the modal Edit Premise dialog, 620 by 530 and centred on the owning window. It
        /// hosts an EditPremiseControl that receives this editor and so has access to
        /// _selectedPremise and the other selection fields.
        /// </summary>
        public void menuItem2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {



            if (e.ClickCount == 1)
            {
                windowPremise = new Window() { Title = "Edit Premise" };
                EditPremiseControl editPremiseControl = new EditPremiseControl(this);
                editPremiseControl.ParentCtrl = this;

                editPremiseControl.DataContext = this;
                windowPremise.Content = editPremiseControl;
                windowPremise.Width = 620;
                windowPremise.MaxWidth = 620;
                windowPremise.MinWidth = 620;
                windowPremise.Height = 530;
                windowPremise.MaxHeight = 530;
                windowPremise.MinHeight = 530;
                windowPremise.WindowStyle = WindowStyle.SingleBorderWindow;
                windowPremise.ResizeMode = ResizeMode.NoResize;
                windowPremise.Left = 500;
                windowPremise.Top = 300;
                Uri icon = new Uri("pack://application:,,,/App.ico", UriKind.RelativeOrAbsolute);
                windowPremise.Icon = BitmapFrame.Create(icon);
                windowPremise.Owner = Window.GetWindow(this);
                windowPremise.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                windowPremise.ShowDialog();


            }
        }

        /// <summary>
        /// Opens the Edit Cell Rule dialog. Unlike the other dialogs it has no fixed size;
        /// SizeToContent makes it take the size of its EditResultActionControl.
        /// </summary>
        public void menuItem1Cell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                windowResult = new Window() { Title = "Edit Cell Rule" };
                EditResultActionControl editResultControl = new EditResultActionControl(this);
                editResultControl.ParentCtrl = this;

                editResultControl.DataContext = this;
                windowResult.Content = editResultControl;
				windowResult.WindowStyle = WindowStyle.SingleBorderWindow;
                windowResult.ResizeMode = ResizeMode.NoResize;

                Uri icon = new Uri("pack://application:,,,/App.ico", UriKind.RelativeOrAbsolute);
                windowResult.Icon = BitmapFrame.Create(icon);
                windowResult.Owner = Window.GetWindow(this);
                windowResult.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                windowResult.SizeToContent = SizeToContent.WidthAndHeight;
                windowResult.ShowDialog();



            }
        }

        /// <summary>
        /// Insert Column Before: asks the table to split the selected range's column, passing true
        /// as the last argument, then rebuilds the grid. ClearMainGrid must run before
        /// CreateMainGrid, because the rebuild only appends definitions and boxes.
        /// </summary>
        public void menuItem3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {


                this._table.SplitColumn(this.startRow, this.endRow, this.startColumn, this.endColumn, true);
                this.ClearMainGrid();
                this.CreateMainGrid();

            }
        }
        /// <summary>
        /// Insert Column After: the same split, with false as the last argument.
        /// </summary>
        public void menuItem4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {
                this._table.SplitColumn(this.startRow, this.endRow, this.startColumn, this.endColumn, false);
                this.ClearMainGrid();
                this.CreateMainGrid();
            }
        }
        /// <summary>
        /// Delete Column: start column 0, the premise column according to the warning text, is
        /// refused with a warning. Otherwise only startColumn is removed, even when the selected
        /// box spans several columns. An exception from DeleteColumn skips both rebuild calls, so
        /// the grid stays as it was and the message is shown in an error box.
        /// </summary>
        public void menuItem5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {
                try
                {
                    if (this.startColumn == 0)
                    {
                        string messageBoxText = "Illegal to delete the premise column";
                        string caption = "Illegal operation";
                        MessageBoxButton button = MessageBoxButton.OK;
                        MessageBoxImage icon = MessageBoxImage.Warning;
                        MessageBox.Show(messageBoxText, caption, button, icon);
                    }
                    else
                    {

                        this._table.DeleteColumn(this.startColumn);
                        this.ClearMainGrid();
                        this.CreateMainGrid();

                    }
                }

                catch (ApplicationException er)
                {
                    string messageBoxText = er.Message.ToString();
                    string caption = "Error - OutOfRangeException";
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Error;
                    MessageBox.Show(messageBoxText, caption, button, icon);
                }
                catch (ArgumentOutOfRangeException er)
                {
                    string messageBoxText = er.Message.ToString();
                    string caption = "Error - OutOfRangeException";
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Error;
                    MessageBox.Show(messageBoxText, caption, button, icon);
                }
            }

        }
        /// <summary>
        /// Insert Row Before: SplitRow with true as the last argument, then a full rebuild.
        /// </summary>
        public void menuItem6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {


                this._table.SplitRow(this.startRow, this.endRow, this.startColumn, this.endColumn, true);
                this.ClearMainGrid();
                this.CreateMainGrid();
            }
        }
        /// <summary>
        /// Insert Row After: SplitRow with false as the last argument, then a full rebuild.
        /// </summary>
        public void menuItem7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {
                this._table.SplitRow(this.startRow, this.endRow, this.startColumn, this.endColumn, false);
                this.ClearMainGrid();
                this.CreateMainGrid();
            }
        }
        /// <summary>
        /// Delete Row: start row 0, the premise row according to the warning text, is refused.
        /// Otherwise only startRow is removed, and exceptions from the table are reported without
        /// rebuilding the grid.
        /// </summary>
        public void menuItem8_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {
                try
                {
                    if (this.startRow == 0)
                    {
                        string messageBoxText = "Illegal to delete the premise row";
                        string caption = "Illegal operation";
                        MessageBoxButton button = MessageBoxButton.OK;
                        MessageBoxImage icon = MessageBoxImage.Warning;
                        MessageBox.Show(messageBoxText, caption, button, icon);
                    }
                    else
                    {

                        this._table.DeleteRow(this.startRow);
                        this.ClearMainGrid();
                        this.CreateMainGrid();
                    }
                }

                catch (ApplicationException er)
                {
                    string messageBoxText = er.Message.ToString();
                    string caption = "Error - OutOfRangeException";
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Error;
                    MessageBox.Show(messageBoxText, caption, button, icon);
                }
                catch (ArgumentOutOfRangeException er)
                {
                    string messageBoxText = er.Message.ToString();
                    string caption = "Error - OutOfRangeException";
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Error;
                    MessageBox.Show(messageBoxText, caption, button, icon);
                }
            }
        }
        /// <summary>
        /// Opens a fixed 135 by 115 Edit Height dialog hosting EditHeightControl. No Owner is set,
        /// so the window opens at screen position 500, 300 and is not centred. The table and grid
        /// are not rebuilt here after the dialog closes.
        /// </summary>
        public void menuItem9_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {
                windowHeight = new Window() { Title = "Edit Height" };
                EditHeightControl editHeightControl = new EditHeightControl(this);
                editHeightControl.ParentCtrl = this;

                editHeightControl.DataContext = this;
                windowHeight.Content = editHeightControl;
                windowHeight.Width = 135;
                windowHeight.MaxWidth = 135;
                windowHeight.MinWidth = 135;
                windowHeight.Height = 115;
                windowHeight.MaxHeight = 115;
                windowHeight.MinHeight = 115;
                windowHeight.WindowStyle = WindowStyle.SingleBorderWindow;
                windowHeight.ResizeMode = ResizeMode.NoResize;
                windowHeight.Left = 500;
                windowHeight.Top = 300;
                Uri icon = new Uri("pack://application:,,,/App.ico", UriKind.RelativeOrAbsolute);
                windowHeight.Icon = BitmapFrame.Create(icon);
                windowHeight.ShowDialog();

            }
        }
        /// <summary>
        /// Width version of the height dialog, with the same size, placement and missing rebuild.
        /// </summary>
        public void menuItem10_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mainGrid.ShowGridLines = false;
            if (e.ClickCount == 1)
            {
                windowWidth = new Window() { Title = "Edit Width" };
                EditWidthControl editWidthControl = new EditWidthControl(this);
                editWidthControl.ParentCtrl = this;

                editWidthControl.DataContext = this;
                windowWidth.Content = editWidthControl;
                windowWidth.Width = 135;
                windowWidth.MaxWidth = 135;
                windowWidth.MinWidth = 135;
                windowWidth.Height = 115;
                windowWidth.MaxHeight = 115;
                windowWidth.MinHeight = 115;
                windowWidth.WindowStyle = WindowStyle.SingleBorderWindow;
                windowWidth.ResizeMode = ResizeMode.NoResize;
                windowWidth.Left = 500;
                windowWidth.Top = 300;
                Uri icon = new Uri("pack://application:,,,/App.ico", UriKind.RelativeOrAbsolute);
                windowWidth.Icon = BitmapFrame.Create(icon);
                windowWidth.ShowDialog();

            }
        }
        /// <summary>
        /// Opens the fixed 600 by 270 Properties dialog with a PropertiesControl tied to this
        /// editor. Like the height and width dialogs it has no Owner and opens at the fixed screen
        /// position.
        /// </summary>
        private void btnProperties_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {

                windowProperty = new Window() { Title = "Properties" };
                PropertiesControl properties = new PropertiesControl(this);
                properties.ParentCtrl = this;

                properties.DataContext = this;
                windowProperty.Content = properties;
                windowProperty.Width = 600;
                windowProperty.MaxWidth = 600;
                windowProperty.MinWidth = 600;
                windowProperty.Height = 270;
                windowProperty.MaxHeight = 270;
                windowProperty.MinHeight = 270;
                windowProperty.WindowStyle = WindowStyle.SingleBorderWindow;
                windowProperty.ResizeMode = ResizeMode.NoResize;
                windowProperty.Left = 500;
                windowProperty.Top = 300;
                Uri icon = new Uri("pack://application:,,,/App.ico", UriKind.RelativeOrAbsolute);
                windowProperty.Icon = BitmapFrame.Create(icon);
                windowProperty.ShowDialog();


            }
        }

        /// <summary>
        /// Runs the table's own validation, passing true, and reports the result in a message box:
        /// information on success, warning on failure. The grid does not change in either case.
        /// </summary>
        private void btnValidate_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (e.ClickCount == 1)
            {
                if (this._table.Validate(true))
                {
                    string messageBoxText = "Table validation successful.";
                    string caption = "Validate Table";
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Information;
                    MessageBox.Show(messageBoxText, caption, button, icon);
                }
                else
                {
                    string messageBoxText = "Table validation failed. Log is not yet supported";
                    string caption = "Validate Table";
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Warning;
                    MessageBox.Show(messageBoxText, caption, button, icon);
                }

            }
        }
    }
}
