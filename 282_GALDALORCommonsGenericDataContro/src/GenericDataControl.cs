/*
 * Builds a WPF data-entry form in code from a list of item groups, each holding data entries that
 * name the control to create, the view-model path to bind and the rules to validate it.
 * OnApplyTemplate fills a toolbar from the first toolbar group and a title, then adds a header row
 * and a data row for each group. Each entry's PropertyType picks a Left* builder that places
 * caption, symbol, input and unit in a seven-column inner grid. A table entry turns the entries
 * after it into data grid columns, and right-hand entries become images, canvases or charts. Rows
 * are addressed as loop index k plus a running offset j that the builders adjust by reference, and
 * the DataColumnMode fields carry state between entries so several inputs can share one row.
 * Inputs built by LeftStdInput are registered in ErrorCaseSource for Validate, and user actions
 * are forwarded to a DataContext that implements the matching view-model interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows.Controls.Charts;
using ActiproSoftware.Windows.Controls.Charts.Primitives;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.GenericDataControl.Messages;
using GALDALOR.Commons.GenericDataControl.PrintOut;
using GALDALOR.Commons.GenericDataControl.UserControls;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using ActiproSoftware.Windows.Themes;
using GALDALOR.Commons.GenericDataControl.Interface;

namespace GALDALOR.Commons.GenericDataControl
{
    /// <summary>
    /// Items control whose visible content is generated in code: the template only supplies the
    /// named grids, and OnApplyTemplate fills their children from ItemsSourceData and
    /// ToolbarItemsSourceData rather than from item containers.
    /// </summary>
    public class GenericDataControl : ItemsControl, IGenericToolbarBaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor. It is used both to subscribe to print and validate
        /// messages and to publish this control's own print requests.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        public static bool DebugFlag = false;                       // Debug info

        /// <summary>
        /// Bubbling routed event behind the ItemsSourceDataChanged CLR event below.
        /// OnItemsSourceDataChanged raises it with an ItemsSourceDataChangedEventArgs instance.
        /// </summary>
        public static readonly RoutedEvent ItemsSourceDataChangedEvent = EventManager.RegisterRoutedEvent("ItemsSourceDataChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GenericDataControl));

        // Event definition
        public event RoutedEventHandler ItemsSourceDataChanged
        {
            add { AddHandler(ItemsSourceDataChangedEvent, value); }
            remove { RemoveHandler(ItemsSourceDataChangedEvent, value); }
        }

        /// <summary>
        /// Template part PART_GRID_TOP. DoApplyTopTemplate gives it the OuterGrid style and adds
        /// the title text block to it.
        /// </summary>
        private Grid _gridTop;
        /// <summary>
        /// Template part PART_GRID_CONTENT. It receives one row per group header and one per group
        /// data area, and GridContent exposes it.
        /// </summary>
        private Grid _gridContent;
        /// <summary>
        /// Template part PART_GRID. OnApplyTemplate only changes the widths of its columns.
        /// </summary>
        private Grid _gridPart;
        /// <summary>
        /// Template part TOOLBAR_GRID. It holds a single bordered horizontal panel built from the
        /// first toolbar group.
        /// </summary>
        private System.Windows.Controls.Grid _gridToolbar = null;

        /// <summary>
        /// Number of fixed inner-grid columns that come before the debug text. An entry's debug
        /// text goes to column 6 + DataColumn, so DataColumn 0 uses the Debug column (index 6), and
        /// higher data columns make OnApplyTemplate append Auto columns.
        /// </summary>
        private const int DefaultModelColumnsCount = 6;

        // for report
        private bool ReportMode = false;

        // for Data in columns
        private int NumberOfDataColumns = 1;
        /// <summary>
        /// True between a StartDataColumns and an EndDataColumns entry. While it is set, inputs go
        /// into a shared per-row grid at column DataColumn instead of the Value column of their own
        /// row. As a field it keeps its value from one group to the next.
        /// </summary>
        private bool DataColumnMode = false;
        /// <summary>
        /// Data column of the last entry placed in data column mode. StartDataColumns sets it to
        /// int.MaxValue, so the next entry always opens a new row. Afterwards, an entry whose
        /// DataColumn is not greater than this value starts a new row, and a greater one joins the
        /// current row.
        /// </summary>
        private int ActualDataColumn = 0;

        public static string notValidValue = "-1";

        /// <summary>
        /// Prefix that marks Title as a binding path instead of literal text. The trailing space is
        /// part of the prefix, so a Title of "GDCTitleBinding Caption" binds the top title to the
        /// path Caption.
        /// </summary>
        public static string GDCTitleBinding = "GDCTitleBinding ";

        /// <summary>
        /// Display values for every BooleanString combo box. BooleanToStringConverter translates
        /// between these strings and the bound bool. The list is static, so all instances share it.
        /// </summary>
        public static List<string> YesNoItems = new List<string> { "yes", "no" };

        /// <summary>
        /// Columns of each group's inner grid: Caption 0, Symbol 1, Value 2, Unit 3, Table 4, Max
        /// 5, Debug 6. OnApplyTemplate creates one column for each value from Caption through
        /// Debug, seven in all.
        /// </summary>
        enum EColDataGrid { Caption = 0, Symbol, Value, Unit, Table, Max, Debug }
        /// <summary>
        /// Columns of each group grid: Left 0 holds the inner grid, Splitter 1 the splitter, Right
        /// 2 the right-hand panel. Max (3) doubles as the column count when any group has
        /// right-hand items, and Splitter (1) when none has.
        /// </summary>
        enum EColGroupGrid { Left = 0, Splitter, Right, Max }

        /// <summary>
        /// Heading shown in the top grid and passed to the print paginator. A value that starts
        /// with GDCTitleBinding is read as a binding path.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(GenericDataControl), new FrameworkPropertyMetadata((null)));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// The collection of items source.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceDataProperty = DependencyProperty.Register("ItemsSourceData", typeof(ObservableList<ItemGroup>), typeof(GenericDataControl), new FrameworkPropertyMetadata((new ObservableList<ItemGroup>()), ItemsSourceProperyChangedCallback));

        /// <summary>
        /// Groups that describe the form. They are read only inside OnApplyTemplate, and the change
        /// callback is empty, so a new value shows only after the template is applied again. The
        /// default list comes from the property metadata, so every control that never sets its own
        /// list shares that one instance.
        /// </summary>
        public ObservableList<ItemGroup> ItemsSourceData
        {
            get { return (ObservableList<ItemGroup>)GetValue(ItemsSourceDataProperty); }
            set { SetValue(ItemsSourceDataProperty, value); }
        }

        private static void ItemsSourceProperyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The collection of items for the toolbar
        /// </summary>
        public static readonly DependencyProperty ToolbarItemsSourceDataProperty = DependencyProperty.Register("ToolbarItemsSourceData", typeof(ObservableList<ToolbarItemGroup>), typeof(GenericDataControl), new FrameworkPropertyMetadata((new ObservableList<ToolbarItemGroup>()), ToolbarItemsSourceProperyChangedCallback));

        /// <summary>
        /// Toolbar description. DoApplyToolbarTemplate reads only the first group of this list, and
        /// the metadata default is a shared empty list.
        /// </summary>
        public ObservableList<ToolbarItemGroup> ToolbarItemsSourceData
        {
            get { return (ObservableList<ToolbarItemGroup>)GetValue(ToolbarItemsSourceDataProperty); }
            set { SetValue(ToolbarItemsSourceDataProperty, value); }
        }

        private static void ToolbarItemsSourceProperyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Collection of ErrorEntry records that link each standard text input to its property key.
        /// It is registered with AffectsMeasure, so assigning a new collection triggers a layout
        /// measure pass.
        /// </summary>
        public static readonly DependencyProperty ErrorCaseSourceProperty = DependencyProperty.Register("ErrorCaseSource", typeof(ObservableList<ErrorEntry>), typeof(GenericDataControl),
                     new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, OnErrorCaseSourceChanged));

        /// <summary>
        /// The collection of error cases
        /// </summary>
        public ObservableList<ErrorEntry> ErrorCaseSource
        {
            get { return (ObservableList<ErrorEntry>)GetValue(ErrorCaseSourceProperty); }
            set { SetValue(ErrorCaseSourceProperty, value); }
        }

        private static void OnErrorCaseSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Each instance subscribes to print and validate messages on the shared aggregator. Every
        /// live control therefore receives every such message and decides for itself whether it
        /// applies.
        /// </summary>
        public GenericDataControl()
        {
            // The service container must already hold an IEventAggregator when the control is
            // created, because the resolved value is used right away.
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // PrintCommand only publishes a print message that carries this control. The printing
            // itself happens in the subscriber Print(GenericDataControlPrint).
            PrintCommand = new DelegateCommand(Print);
            _eventAggregator.Subscribe<GenericDataControlPrint>(Print);
            _eventAggregator.Subscribe<GenericDataControlValidate>(Validate);
        }

        /// <summary>
        /// Points the default style key at this type, so the theme's style for GenericDataControl
        /// supplies the template with its named grid parts.
        /// </summary>
        static GenericDataControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GenericDataControl), new FrameworkPropertyMetadata(typeof(GenericDataControl)));
        }

        /// <summary>
        /// Lets outside code reach the content grid. It stays null until OnApplyTemplate has found
        /// a PART_GRID_CONTENT part.
        /// </summary>
        public Grid GridContent
        {
            get { return _gridContent; }
            set { _gridContent = value; }
        }

        /// <summary>
        /// Every read returns a new command. Executing it removes the string parameter from
        /// ItemsSource, so ItemsSource has to be an IList&lt;string&gt; for the command to do
        /// anything.
        /// </summary>
        public System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    ((ItemsSource as IList<string>)).Remove((string)x);
                }, null);
            }
        }

        /// <summary>
        /// Sets ReportMode by climbing from the visual parent and checking whether any ancestor was
        /// created by the template of a GenericDataControlPrintPreview. When one is found, the form
        /// is built for the print preview.
        /// </summary>
        private void GetReportMode()
        {
            bool bFound = false;

            FrameworkElement fe = VisualParent as FrameworkElement;
            while (!bFound && fe != null)
            {
                if (fe.TemplatedParent is GenericDataControlPrintPreview)
                {
                    bFound = true;
                }
                // VisualTreeHelper climbs the visual tree, not the logical one. The loop stops at
                // the root, where the parent is null or not a FrameworkElement.
                fe = VisualTreeHelper.GetParent(fe) as FrameworkElement;
            }
            ReportMode = bFound;
        }

        /// <summary>
        /// Creates a combo box using the shared field input style.
        /// </summary>
        private static ComboBox CreateThemedComboBox()
        {
            return new ComboBox { Style = new StyleClone("FieldComboBoxInput").Style };
        }

        /// <summary>
        /// Rebuilds the whole form each time the template is applied. Report mode is detected
        /// first, then the toolbar, the title and the groups are built, and base.OnApplyTemplate
        /// and the view-model hook OnTemplateApplyPost run last, after all controls exist.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Row offset for the current group. It is lowered when an entry adds no inner-grid row
            // and raised when a builder adds an extra one, so k + j is the inner-grid row of entry
            // k.
            int j;
            // Index of the entry being processed. LeftTable advances it past the table's child
            // entries through its ref parameter.
            int k;

            DataEntry dataEntry;
            ObservableList<DataEntry> dataBlock;

            // ReportMode has to be known before anything is built, because the toolbar and every
            // group and entry filter read it.
            GetReportMode();

            _gridPart = this.GetTemplateChild("PART_GRID") as Grid;
            _gridContent = this.GetTemplateChild("PART_GRID_CONTENT") as Grid;
            // Without a content grid nothing can be built. The method then returns without calling
            // base.OnApplyTemplate or OnTemplateApplyPost.
            if (_gridContent == null)
            {
                return;
            }

            // The toolbar is built before the top grid is checked, so it still appears when
            // PART_GRID_TOP is missing and the groups are skipped.
            DoApplyToolbarTemplate();

            ////------------------------------ data area ------------------------------//
            if (!DoApplyTopTemplate()) return;

            // When the control's HorizontalAlignment is Stretch, every PART_GRID column becomes a
            // 10* star column so the form fills the width; any other alignment sizes the columns
            // to content. The alignment is then forced to Stretch, so a later template pass always
            // takes the star branch.
            foreach (ColumnDefinition c in _gridPart.ColumnDefinitions)
            {
                if (HorizontalAlignment == HorizontalAlignment.Stretch)
                {
                    c.Width = new GridLength(10, GridUnitType.Star);
                }
                else
                {
                    c.Width = GridLength.Auto;
                }
            }
            HorizontalAlignment = HorizontalAlignment.Stretch;

            // remove all old registrations from setCaseSource
            ErrorCaseSource?.Clear();

            // LeftStdInput registers the inputs again during this pass, after the registrations of
            // the previous pass were cleared just above. Nothing is built when ItemsSourceData is
            // null.
            if (ItemsSourceData != null)
            {
                // Computed once for all groups, so every group grid gets the same column count:
                // three when any group has right-hand items, otherwise one.
                EColGroupGrid ColMax = TestColumnCount(this.ItemsSourceData);

                // Counts the header rows added so far. The header and data rows of group i go to
                // row i + AddTextRows of the content grid. Example: two groups with headers use
                // rows 0 (header), 1 (data), 2 (header) and 3 (data).
                int AddTextRows = 0;
                for (int i = 0; i < ItemsSourceData.Count; i++)
                {
                    ItemGroup itemGroup = ItemsSourceData.ElementAt(i);
                    // In report mode only groups flagged Reportable are built. Outside report mode
                    // every group is built.
                    if (ReportMode == false || itemGroup.Reportable == true)
                    {
                        // Created before the header because the separator receives this grid. The
                        // grid itself is placed after the header row.
                        Grid grpGrid = new Grid();

                        //------------------------------ group title area ------------------------------//
                        if (!string.IsNullOrEmpty(itemGroup.GroupHeader) && itemGroup.GroupSeparatorAppearance != ItemGroup.EGroupSeparatorAppearance.blank)
                        {
                            // A header row is added only when the group has header text and its
                            // appearance is not blank. Its height may later follow IsVisible.
                            RowDefinition rowDef4 = new RowDefinition { Height = GridLength.Auto };
                            _gridContent.RowDefinitions.Add(rowDef4);

                            // The separator uses the ContentSeparator style and shows the group
                            // header text.
                            UserControlSeparator UCSep = new UserControlSeparator(grpGrid)
                            {
                                Style = new StyleClone("ContentSeparator").Style,
                                Description = itemGroup.GroupHeader
                            };
                            // GroupSeparatorAppearance is a flag set. Border, Expander and Header
                            // are tested separately, so any combination of the three separator
                            // parts can be shown.
                            if ((itemGroup.GroupSeparatorAppearance & ItemGroup.EGroupSeparatorAppearance.Border) == ItemGroup.EGroupSeparatorAppearance.Border)
                                UCSep.TheBorder.Visibility = Visibility.Visible;
                            else
                                UCSep.TheBorder.Visibility = Visibility.Collapsed;
                            if ((itemGroup.GroupSeparatorAppearance & ItemGroup.EGroupSeparatorAppearance.Expander) == ItemGroup.EGroupSeparatorAppearance.Expander)
                                UCSep.TheExpander.Visibility = Visibility.Visible;
                            else
                                UCSep.TheExpander.Visibility = Visibility.Collapsed;
                            if ((itemGroup.GroupSeparatorAppearance & ItemGroup.EGroupSeparatorAppearance.Header) == ItemGroup.EGroupSeparatorAppearance.Header)
                                UCSep.TheDescription.Visibility = Visibility.Visible;
                            else
                                UCSep.TheDescription.Visibility = Visibility.Collapsed;

                            UCSep.DataContext = this.DataContext;

                            // The header goes to the row added just above. AddTextRows has not
                            // been raised yet, so the header and the data row of the previous
                            // group do not collide.
                            Grid.SetRow(UCSep, i + AddTextRows);
                            _gridContent.Children.Add(UCSep);

                            // IsVisible is a string. "true" or "false", in any letter case, fix
                            // the row height to 1* or 0. Any other text is a binding path whose
                            // bool result BooleanToGridRowHeightConverter turns into a height.
                            if (!string.IsNullOrEmpty(itemGroup.IsVisible))
                            {
                                if (itemGroup.IsVisible.ToLower() == "true")
                                    rowDef4.Height = new GridLength(1, GridUnitType.Star);
                                else if (itemGroup.IsVisible.ToLower() == "false")
                                    rowDef4.Height = new GridLength(0);
                                else
                                {
                                    Binding VisibilityBinding = new Binding(itemGroup.IsVisible);
                                    VisibilityBinding.Converter = new BooleanToGridRowHeightConverter();

                                    rowDef4.SetBinding(RowDefinition.HeightProperty, VisibilityBinding);
                                }
                            }

                            // Raised only when a header row was actually added, which keeps the
                            // row indices of later groups aligned.
                            AddTextRows++;
                        }

                        //------------------------------ group data area ------------------------------//
                        RowDefinition rowDef = new RowDefinition { Height = System.Windows.GridLength.Auto };
                        // Every group gets a data row, even when both of its item collections are
                        // empty.
                        _gridContent.RowDefinitions.Add(rowDef);

                        ColumnDefinition colDef;
                        // All columns are Auto except the last, which takes a 10* star share. With
                        // three columns the right-hand panel absorbs spare width; with one column
                        // the inner grid does.
                        for (int col = 0; col < (int)ColMax; col++)
                        {
                            colDef = new ColumnDefinition { Width = System.Windows.GridLength.Auto };
                            if (col == (int)ColMax - 1) colDef.Width = new GridLength(10, GridUnitType.Star);
                            grpGrid.ColumnDefinitions.Add(colDef);
                        }
                        // The group grid takes the data row, which is one below the header row
                        // when a header was added.
                        Grid.SetRow(grpGrid, i + AddTextRows);
                        _gridContent.Children.Add(grpGrid);



                        // The left side is built only when the group has entries. The inner grid
                        // then receives one row for each entry that needs one.
                        if (itemGroup.ItemsCollection.Count > 0)
                        {
                            RowDefinition rowDef2 = new RowDefinition { Height = System.Windows.GridLength.Auto };
                            grpGrid.RowDefinitions.Add(rowDef2);

                            // Inner grid with the seven EColDataGrid columns. The caption, symbol,
                            // value and unit of entry k go into these columns on row k + j.
                            Grid glgrid = new Grid
                            {
                                Style = new StyleClone("InnerGrid").Style
                            };
                            Grid.SetColumn(glgrid, (int)EColGroupGrid.Left);

                            // The loop runs over the enum bounds to create one column per
                            // EColDataGrid value. Only Table gets a 4* star width, so wide content
                            // such as tables takes the spare room.
                            for (EColDataGrid x = EColDataGrid.Caption; x <= EColDataGrid.Debug; x++)
                            {
                                ColumnDefinition coldef;
                                if (x == EColDataGrid.Table)
                                    coldef = new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) };
                                else
                                    coldef = new ColumnDefinition { Width = GridLength.Auto };
                                glgrid.ColumnDefinitions.Add(coldef);
                            }

                            grpGrid.Children.Add(glgrid);

                            // j starts at 0 for each group, and so does ActualDataGrid.
                            // DataColumnMode and ActualDataColumn are fields and keep their values
                            // from the previous group.
                            j = 0;
                            dataBlock = itemGroup.ItemsCollection;
                            Grid ActualDataGrid = null;
                            for (k = 0; k < dataBlock.Count; k++)
                            {
                                dataEntry = dataBlock.ElementAt(k);
                                // An entry gets its own inner-grid row unless it is a
                                // StartDataColumns or EndDataColumns marker, or, in data column
                                // mode, it continues the current row because its DataColumn
                                // exceeds ActualDataColumn. Such entries decrement j, so k + j
                                // keeps pointing at the last row added. Example: a normal entry, a
                                // StartDataColumns marker and another normal entry at k = 0, 1, 2
                                // give row 0, no row (j = -1), then row 2 + (-1) = 1.
                                if ((dataEntry.PropertyType != DataEntry.EPropertyType.StartDataColumns && dataEntry.PropertyType != DataEntry.EPropertyType.EndDataColumns) && (!DataColumnMode || dataEntry.DataColumn <= ActualDataColumn))
                                {
                                    rowDef = new System.Windows.Controls.RowDefinition { Height = System.Windows.GridLength.Auto };
                                    glgrid.RowDefinitions.Add(rowDef);
                                }
                                else
                                {
                                    j--;
                                }
                                // In data column mode a new per-row grid is created whenever the
                                // entry opens a new row, or when this group has none yet. Example:
                                // DataColumn values 0, 1, 2, 0, 1, 2 give two rows, each with one
                                // grid that holds three inputs.
                                if (DataColumnMode)
                                {
                                    if (dataEntry.DataColumn <= ActualDataColumn || ActualDataGrid == null)
                                    {
                                        if (dataEntry.PropertyType != DataEntry.EPropertyType.StartDataColumns && dataEntry.PropertyType != DataEntry.EPropertyType.EndDataColumns)
                                        {
                                            // The per-row grid is created only for real entries.
                                            // The markers never get one.
                                            ActualDataGrid = new Grid { Style = new StyleClone("DataColumnModeGrid").Style };

                                            Grid.SetColumn(ActualDataGrid, (int)EColGroupGrid.Right);
                                            // Column 2 of the inner grid is its Value column, so
                                            // the per-row grid takes the place of a single value
                                            // box. Row k + j is the row just added.
                                            Grid.SetRow(ActualDataGrid, k + j);

                                            // One styled column for each data column announced by
                                            // the StartDataColumns entry.
                                            for (int colId = 0; colId < NumberOfDataColumns; colId++)
                                            {
                                                colDef = new ColumnDefinition { Style = new StyleClone("DataColumnModeColumnDefinition").Style };
                                                ActualDataGrid.ColumnDefinitions.Add(colDef);
                                            }

                                            glgrid.Children.Add(ActualDataGrid);
                                        }
                                    }
                                }
                                //------------------------------ Caption, Symbol, Data, Value, Unit ------------------------------//
                                if (ReportMode == false || dataEntry.Reportable == true)
                                {
                                    // PropertyType selects the builder, and every builder receives
                                    // k and j by reference. Types that are not listed here, such
                                    // as Button or Hyperlink, draw nothing on the left side.
                                    switch (dataEntry.PropertyType)
                                    {
                                        case DataEntry.EPropertyType.Numeric:
                                        case DataEntry.EPropertyType.Text:
                                        case DataEntry.EPropertyType.LengthParameter:
                                            // Numeric, Text and LengthParameter share the text-box
                                            // builder, which also registers the box in
                                            // ErrorCaseSource.
                                            LeftStdInput(dataEntry, glgrid, ref k, ref j, ActualDataGrid);
                                            break;

                                        case DataEntry.EPropertyType.Comment:
                                            LeftComment(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.Boolean:
                                            LeftBoolean(dataEntry, glgrid, ref k, ref j, ActualDataGrid);
                                            break;

                                        case DataEntry.EPropertyType.BooleanString:
                                            LeftBooleanString(dataEntry, glgrid, ref k, ref j, ActualDataGrid);
                                            break;

                                        case DataEntry.EPropertyType.Table:
                                            // LeftTable also receives dataBlock, because it uses
                                            // the next NumberOfChilds entries as table columns and
                                            // moves k past them.
                                            LeftTable(dataEntry, glgrid, dataBlock, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.ComboBox:
                                            LeftComboBox(dataEntry, glgrid, ref k, ref j, ActualDataGrid);
                                            break;

                                        case DataEntry.EPropertyType.RadioButton:
                                            LeftRadioButton(dataEntry, glgrid, ref k, ref j, ActualDataGrid);
                                            break;

                                        case DataEntry.EPropertyType.Separator:
                                            LeftSeparator(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.Title:
                                            LeftTitle(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.Notice:
                                            LeftNotice(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.Object:
                                            LeftObject(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.Chart:
                                        case DataEntry.EPropertyType.Chart2Y:
                                            // Chart and Chart2Y are built the same way. Whether a
                                            // second Y axis appears depends on RightYCurves, not
                                            // on the type.
                                            LeftChart(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.StartDataColumns:
                                            // The Start and End markers only change the
                                            // column-mode fields. They place nothing and got no
                                            // row above.
                                            LeftStartDataColumMode(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.EndDataColumns:
                                            LeftEndDataColumnMode(dataEntry, glgrid, ref k, ref j);
                                            break;

                                        case DataEntry.EPropertyType.DataColumnHeader:
                                            LeftDataColumnHeader(dataEntry, glgrid, ref k, ref j, ActualDataGrid);
                                            break;

                                        default:
                                            break;
                                    }

                                    // Every entry except the column-mode markers gets a debug text
                                    // block. It is shown only as the data context's
                                    // DebugInfoVisibility allows.
                                    if (dataEntry.PropertyType != DataEntry.EPropertyType.StartDataColumns && dataEntry.PropertyType != DataEntry.EPropertyType.EndDataColumns)
                                    {
                                        // add debug info
                                        string debugInfo = "not set";

                                        // The debug text is PropertyName;Alias, followed by the
                                        // tooltip caption when that differs from the caption or
                                        // when there is no caption. Example: name Draft, alias T,
                                        // tooltip caption "Design draft" and caption "Draft" give
                                        // "Draft;T; Tooltip: Design draft". An entry without
                                        // PropertyName shows "not set".
                                        if (dataEntry.PropertyName != null)
                                        {
                                            debugInfo = dataEntry.PropertyName;
                                            debugInfo += ";" + dataEntry.Alias;

                                            if (dataEntry != null)
                                            {
                                                if (dataEntry.TooltipCaption?.ToString()?.Length > 0)
                                                {
                                                    if (dataEntry.Caption?.ToString()?.Length > 0)
                                                    {
                                                        if (dataEntry?.TooltipCaption?.ToString() != dataEntry.Caption?.ToString())
                                                        {
                                                            debugInfo += "; Tooltip: " + dataEntry.TooltipCaption.ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        debugInfo += "; Tooltip: " + dataEntry.TooltipCaption.ToString();
                                                    }
                                                }
                                            }
                                        }

                                        TextBlock debugInfoTextBlock = new TextBlock
                                        {
                                            Text = debugInfo,
                                            VerticalAlignment = VerticalAlignment.Center,
                                            FontFamily = new FontFamily("Comic Sans MS")
                                        };

                                        // Appends Auto columns until the column 6 + DataColumn
                                        // exists. For DataColumn 2 the grid grows from 7 to 9
                                        // columns, and the debug text goes to column 8.
                                        for (; glgrid.ColumnDefinitions.Count <= DefaultModelColumnsCount + dataEntry.DataColumn;)
                                        {
                                            colDef = new ColumnDefinition { Width = System.Windows.GridLength.Auto };
                                            glgrid.ColumnDefinitions.Add(colDef);
                                        }

                                        // The path is resolved against the DataContext that the
                                        // text block inherits from the grid.
                                        Binding binding = new Binding("DebugInfoVisibility");
                                        debugInfoTextBlock.SetBinding(VisibilityProperty, binding);

                                        // The debug text sits in the entry's current row. Builders
                                        // that add rows have already moved k + j to their last
                                        // row.
                                        Grid.SetColumn(debugInfoTextBlock, DefaultModelColumnsCount + dataEntry.DataColumn);
                                        Grid.SetRow(debugInfoTextBlock, k + j);

                                        glgrid.Children.Add(debugInfoTextBlock);
                                    }

                                    // The IsVisible rule used for group headers, applied here to
                                    // the entry's own row k + j.
                                    if (!string.IsNullOrEmpty(dataEntry.IsVisible))
                                    {
                                        if (dataEntry.IsVisible.ToLower() == "true")
                                            glgrid.RowDefinitions[k + j].Height = new GridLength(1, GridUnitType.Star);
                                        else if (dataEntry.IsVisible.ToLower() == "false")
                                            glgrid.RowDefinitions[k + j].Height = new GridLength(0);
                                        else
                                        {
                                            Binding VisibilityBinding = new Binding(dataEntry.IsVisible);
                                            VisibilityBinding.Converter = new BooleanToGridRowHeightConverter();

                                            glgrid.RowDefinitions[k + j].SetBinding(RowDefinition.HeightProperty, VisibilityBinding);
                                        }
                                    }
                                }
                            }
                        }

                        //------------------------------ Right Site ------------------------------//

                        if (itemGroup.ItemsCollectionRight.Count > 0)
                        {
                            // Right-hand items are stacked vertically in one panel in group column
                            // 2. That column exists because TestColumnCount returned Max when any
                            // group has such items.
                            StackPanel RsidesPanel = new StackPanel();
                            foreach (DataEntry itemr in itemGroup.ItemsCollectionRight)
                            {
                                // The report-mode filter also applies to right-hand items.
                                if (ReportMode == false || itemr.Reportable == true)
                                {
                                    //------------------------------ Image, Canvas or Chart ------------------------------//
                                    GridSplitter VerticalSplitter = new GridSplitter { Style = new StyleClone("VerticalSplitter").Style };
                                    // Splitter in column 1, between the inner grid and the right
                                    // panel. One splitter is added for each reportable right-hand
                                    // item, all in the same cell.
                                    Grid.SetColumn(VerticalSplitter, 1);
                                    grpGrid.Children.Add(VerticalSplitter);

                                    StackPanel tStack = null;
                                    // When the item has a DataTitle, its element is wrapped in a
                                    // panel under a SubTitle text block built from the title's
                                    // caption list.
                                    if (itemr.DataTitle != null)
                                    {
                                        tStack = new StackPanel();
                                        GenericTextBlock tageTitle = GenericTextBlock.Create(itemr.DataTitle.Caption.List, "SubTitle", false);
                                        tStack.Children.Add(tageTitle);
                                    }

                                    UIElement element = null; // Image, Chart or Canvas
                                    // The element is chosen in this order: an Image path first,
                                    // then DrawingCanvases, then ChartData. An item with none of
                                    // these adds nothing, and its title panel is dropped as well.
                                    if (!string.IsNullOrEmpty(itemr.Image))
                                        element = RightImage(itemr);
                                    else if (!string.IsNullOrEmpty(itemr.DrawingCanvases))
                                        element = RightCanvas(itemr);
                                    else if (itemr.ChartData != null)
                                        element = RightChart(itemr);
                                    if (element != null)
                                    {
                                        if (tStack != null)
                                        {
                                            tStack.Children.Add(element);
                                            // The title panel joins the stack only together with
                                            // its element.
                                            RsidesPanel.Children.Add(tStack);
                                        }
                                        else
                                        {
                                            RsidesPanel.Children.Add(element);
                                        }
                                    }
                                }
                            }

                            // The right panel takes group column 2.
                            Grid.SetColumn(RsidesPanel, 2);
                            grpGrid.Children.Add(RsidesPanel);
                        }
                    }
                }
            }
            // Called only after the groups are built. The early returns above skip it.
            base.OnApplyTemplate();

            // Lets the view model act once the controls exist. It does nothing when DataContext
            // does not implement IGenericGlobalDataBaseViewModel.
            OnTemplateApplyPost();
        }

        /// <summary>
        /// Styles PART_GRID_TOP and adds the title. It returns false when the part is missing, and
        /// OnApplyTemplate then stops before building any group.
        /// </summary>
        private bool DoApplyTopTemplate()
        {
            _gridTop = this.GetTemplateChild("PART_GRID_TOP") as Grid;
            if (_gridTop == null)
            {
                return false;
            }

            _gridTop.Style = new StyleClone("OuterGrid").Style;

            // An empty Title adds neither a row nor a text block.
            if (!string.IsNullOrEmpty(this.Title))
            {
                RowDefinition rowDef4 = new RowDefinition();
                _gridTop.RowDefinitions.Add(rowDef4);

                // The text starts as the literal title and is replaced by a binding when Title
                // carries the GDCTitleBinding prefix.
                GenericTextBlock gelabel = new GenericTextBlock("TopTitle");
                gelabel.Text = this.Title;
                if (Title.StartsWith(GDCTitleBinding))
                {
                    // Title is overwritten with the part after the prefix, so "GDCTitleBinding
                    // Header.Text" becomes "Header.Text", and the text block binds to that path in
                    // the DataContext.
                    Title = Title.Substring(Title.IndexOf(GDCTitleBinding) + GDCTitleBinding.Length);
                    Binding titleBinding = new Binding(Title);
                    gelabel.SetBinding(TextBlock.TextProperty, titleBinding);
                }
                Grid.SetRow(gelabel, 1);
                _gridTop.Children.Add(gelabel);
            }

            return true;
        }

        /// <summary>
        /// Makes TOOLBAR_GRID visible and, outside report mode, fills it with combo boxes and
        /// buttons from the first toolbar group. It returns false only when the part is missing,
        /// and OnApplyTemplate does not use that result.
        /// </summary>
        private bool DoApplyToolbarTemplate()
        {
            ToolbarItemGroup toolbarItemGroup;
            DataEntry dataEntry;

            _gridToolbar = this.GetTemplateChild("TOOLBAR_GRID") as Grid;

            if (_gridToolbar == null)
            {
                return false;
            }

            _gridToolbar.Style = new StyleClone("ToolbarGrid").Style;
            // The toolbar grid is made visible on every pass, even when no content is added.
            _gridToolbar.Visibility = Visibility.Visible;

            // Report mode gets no toolbar content. ToolbarItemsSourceData must not be null here,
            // because its Count is read directly.
            if (ReportMode == false && ToolbarItemsSourceData.Count > 0)
            {
                // Only the first toolbar group is used. Any further groups are ignored.
                toolbarItemGroup = ToolbarItemsSourceData.FirstOrDefault<ToolbarItemGroup>();

                RowDefinition rowDef4 = new RowDefinition();
                _gridToolbar.RowDefinitions.Add(rowDef4);

                StackPanel stackPanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal
                };
                // The border wraps the horizontal panel that the loop below fills.
                System.Windows.Controls.Border toolbarBorder = new System.Windows.Controls.Border 
                {
                    Style = new StyleClone("ToolbarBorder").Style,
                    Child = stackPanel
                };
                // Only ComboBox and Button entries produce toolbar controls. Other types are
                // skipped.
                for (int i = 0; i < toolbarItemGroup.ItemsCollection.Count; i++)
                {
                    dataEntry = toolbarItemGroup.ItemsCollection.ElementAt(i);

                    switch (dataEntry.PropertyType)
                    {
                        case DataEntry.EPropertyType.ComboBox:
                            // Each toolbar combo box is preceded by its own label text.
                            GenericTextBlock toolbarText = GenericTextBlock.CreateToolbarText(dataEntry);
                            stackPanel.Children.Add(toolbarText);

                            ComboBox combobox = CreateThemedComboBox();
                            combobox.Margin = new Thickness(2, 2, 5, 2);

                            // A null tooltip leaves the combo box without one.
                            object Tooltip1 = Tooltip(dataEntry);
                            if (Tooltip1 != null) combobox.ToolTip = Tooltip1;

                            Binding bindingvalue;
                            // The PropertyChanged trigger writes the selection back as soon as it
                            // changes. A read-only entry downgrades the binding to OneWay, so the
                            // source is never written.
                            bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay };
                            if (dataEntry.IsReadOnly == "true")
                                bindingvalue.Mode = BindingMode.OneWay;

                            combobox.SetBinding(ComboBox.SelectedItemProperty, bindingvalue);

                            Binding bindingcbisource;
                            // The items come from the path in ComboBoxItemsSource and bind one
                            // way, because the list is only displayed.
                            bindingcbisource = new Binding(dataEntry.ComboBoxItemsSource);
                            bindingcbisource.Mode = BindingMode.OneWay;
                            combobox.SetBinding(ComboBox.ItemsSourceProperty, bindingcbisource);

                            combobox.SelectedValuePath = dataEntry.ComboBoxSelectedValuePath;
                            combobox.DisplayMemberPath = dataEntry.ComboBoxDisplayMemberPath;

                            // IsReadOnly is applied first and IsEnabled second, so when both are
                            // given, the IsEnabled value or binding wins. A literal "true" or
                            // "false" sets the state directly; any other non-empty text is a
                            // binding path, negated when it comes from IsReadOnly. Example:
                            // IsReadOnly "true" and IsEnabled "true" leave the combo box enabled.
                            if (dataEntry.IsReadOnly == "true")
                                combobox.IsEnabled = false;
                            else if (dataEntry.IsReadOnly == "false")
                                combobox.IsEnabled = true;
                            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
                            {
                                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                                bindingReadOnly.Converter = new NegateBoolConverter();
                                combobox.SetBinding(ComboBox.IsEnabledProperty, bindingReadOnly);
                            }
                            if (dataEntry.IsEnabled == "true")
                                combobox.IsEnabled = true;
                            else if (dataEntry.IsEnabled == "false")
                                combobox.IsEnabled = false;
                            else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                            {
                                Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                                combobox.SetBinding(ComboBox.IsEnabledProperty, bindingEnabled);
                            }

                            stackPanel.Children.Add(combobox);
                            break;

                        case DataEntry.EPropertyType.Button:
                            Button button = new Button();

                            // FrameworkElement.SetBinding with a string uses IsEnabled as a
                            // binding path on the DataContext.
                            button.SetBinding(Button.IsEnabledProperty, dataEntry.IsEnabled);
                            button.Margin = new Thickness(2, 2, 2, 2);
                            // Caption and Tooltip are used as they are, without the Tooltip helper
                            // or GenericTextBlock formatting.
                            button.Content = dataEntry.Caption;
                            button.ToolTip = dataEntry.Tooltip;
                            // Removing the handler before adding it keeps exactly one
                            // ToolbarButton_Click subscription on the button.
                            button.Click -= ToolbarButton_Click;
                            button.Click += ToolbarButton_Click;

                            stackPanel.Children.Add(button);
                            break;
                        default:
                            break;
                    }
                }
                // The bordered panel occupies the single row added above.
                Grid.SetRow(toolbarBorder, 0);
                _gridToolbar.Children.Add(toolbarBorder);
            }

            return true;
        }
        /// <summary>
        /// Number of columns for current item group
        /// </summary>
        /// <param name="itemsSourceData">item group</param>
        /// <returns>number of columns</returns>
        private EColGroupGrid TestColumnCount(ObservableList<ItemGroup> itemsSourceData)
        {
            for (int ix = 0; ix < itemsSourceData.Count; ix++)
            {
                if (ItemsSourceData.ElementAt(ix).ItemsCollectionRight.Count > 0)
                {
                    return EColGroupGrid.Max;
                }
            }
            return EColGroupGrid.Splitter;
        }
        /// <summary>
        /// Create scatter chart plot in the state column border
        /// </summary>
        /// <param name="dataEntry">data entry</param>
        /// <param name="dataGrid">data grid</param>
        /// <param name="j">data block</param>
        /// <param name="k">data grid row</param>
        private void LeftChart(DataEntry dataEntry, Grid dataGrid, ref int j, ref int k)
        {
            if (dataEntry.ShowTopTitle)
            {
                GenericTextBlock architectureTitle = new GenericTextBlock("SubTitle");
                Binding sourceBinding = new Binding("Caption") { Source = dataEntry };
                architectureTitle.SetBinding(TextBlock.TextProperty, sourceBinding);
                Grid.SetColumnSpan(architectureTitle, 5);
                Grid.SetColumn(architectureTitle, (int)EColDataGrid.Caption);
                Grid.SetRow(architectureTitle, j + k);
                dataGrid.Children.Add(architectureTitle);

                // IsVisible is applied here to the title row. After this method returns, the
                // caller applies it again to row k + j, which is then the chart row.
                if (!string.IsNullOrEmpty(dataEntry.IsVisible))
                {
                    if (dataEntry.IsVisible.ToLower() == "true")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(1, GridUnitType.Star);
                    else if (dataEntry.IsVisible.ToLower() == "false")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(0);
                    else
                    {
                        Binding VisibilityBinding = new Binding(dataEntry.IsVisible);
                        VisibilityBinding.Converter = new BooleanToGridRowHeightConverter();

                        dataGrid.RowDefinitions[j + k].SetBinding(RowDefinition.HeightProperty, VisibilityBinding);
                    }
                }

                RowDefinition rowDef = new RowDefinition { Height = System.Windows.GridLength.Auto };
                dataGrid.RowDefinitions.Add(rowDef);
                k++;
            }

            // RightChart builds the chart itself. The cast holds because RightChart always returns
            // an XYChart.
            Grid tmg = new Grid();
            XYChart xyChart1 = RightChart(dataEntry) as XYChart;
            // The top padding drops to 0 under a title and is 10 otherwise.
            xyChart1.Padding = new Thickness(5, dataEntry.ShowTopTitle ? 0 : 10, 0, 10);
            ColumnDefinition colDef = new ColumnDefinition { Width = GridLength.Auto };
            tmg.ColumnDefinitions.Add(colDef);

            Grid.SetColumn(xyChart1, 0);
            Grid.SetRow(xyChart1, 0);
            tmg.Children.Add(xyChart1);

            // The chart's wrapper grid spans Caption through Table, like tables and images.
            Grid.SetColumnSpan(tmg, 5);
            Grid.SetColumn(tmg, (int)EColDataGrid.Caption);
            Grid.SetRow(tmg, j + k);
            dataGrid.Children.Add(tmg);
        }

        /// <summary>
        /// Create scatter chart plot for diagram or end state conditions
        /// </summary>
        /// <param name="dataEntry">data entry</param>
        /// <returns>chart</returns>
        private UIElement RightChart(DataEntry dataEntry)
        {
            // Width, height and series style selector all come from ChartData, so the view model
            // sizes the chart.
            XYChart xyChart1 = new XYChart { Style = new StyleClone("Chart").Style };

            xyChart1.SetBinding(XYChart.SeriesStyleSelectorProperty, new Binding(dataEntry.ChartData + ".SeriesStyleSelector"));
            xyChart1.SetBinding(XYChart.WidthProperty, new Binding(dataEntry.ChartData + ".Width"));
            xyChart1.SetBinding(XYChart.HeightProperty, new Binding(dataEntry.ChartData + ".Height"));
            // No extra padding around the plotted data range.
            xyChart1.PaddingPercentage = new Thickness(0);

            // Create chart X-axis binding
            XYDoubleAxis xAxis = new XYDoubleAxis();
            // The X axis baseline is fixed at 0.
            xAxis.Baseline = 0;

            // Create a range marking zero on the x Axis
            XYRange xRange0 = new XYRange
            {
                Background = Brushes.Gray,
                Orientation = Orientation.Vertical
            };
            // A vertical gray band on the X axis spans the bound values Y0Min to Y0Max.
            xRange0.SetBinding(XYRange.MinimumProperty, new Binding(dataEntry.ChartData + ".Y0Min"));
            xRange0.SetBinding(XYRange.MaximumProperty, new Binding(dataEntry.ChartData + ".Y0Max"));

            xAxis.Ranges.Add(xRange0);

            xAxis.SetBinding(XYDoubleAxis.TitleProperty, new Binding(dataEntry.ChartData + ".XTitle"));

            // für X vom State
            Binding bindingXmax = new Binding(dataEntry.ChartData + ".XMax") { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, Mode = BindingMode.TwoWay };
            // The X axis limits bind two way, so a change made on the axis is written back to
            // ChartData. A read-only entry makes them one way.
            if (dataEntry.IsReadOnly == "true")
                bindingXmax.Mode = BindingMode.OneWay;
            Binding bindingXmin = new Binding(dataEntry.ChartData + ".XMin") { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, Mode = BindingMode.TwoWay };
            if (dataEntry.IsReadOnly == "true")
                bindingXmin.Mode = BindingMode.OneWay;

            xAxis.SetBinding(XYDoubleAxis.MaximumProperty, bindingXmax);
            xAxis.SetBinding(XYDoubleAxis.MinimumProperty, bindingXmin);

            // Tick visibility and tick intervals come from separate members. IsXMaxInterval
            // controls the major ticks and IsXMinInterval the minor ones.
            xAxis.SetBinding(XYAxisBase.AreMajorTicksVisibleProperty, new Binding(dataEntry.ChartData + ".IsXMaxInterval"));
            xAxis.SetBinding(XYAxisBase.AreMinorTicksVisibleProperty, new Binding(dataEntry.ChartData + ".IsXMinInterval"));

            xAxis.SetBinding(XYDoubleAxis.TickMajorIntervalProperty, new Binding(dataEntry.ChartData + ".XMaxInterVal"));
            xAxis.SetBinding(XYDoubleAxis.TickMinorIntervalProperty, new Binding(dataEntry.ChartData + ".XMinInterVal"));

            // Add the X axis
            xyChart1.XAxes.Add(xAxis);


            // LeftYCurves is a list of binding paths separated by ';'. Each path names a point
            // collection with X and Y members plus CollectionName, VisibilityLine,
            // VisibilityScatter, MarkerVisibility and MarkerStyle. Example: "A;B" gives one left
            // axis and four series.
            if (!string.IsNullOrEmpty(dataEntry.LeftYCurves))
            {
                List<string> LCurves = dataEntry.LeftYCurves.Split(';').ToList<string>();
                if (LCurves.Count > 0)
                {
                    XYDoubleAxis yAxis1 = CreateYAxis(dataEntry);
                    xyChart1.YAxes.Add(yAxis1);

                    // Make a line for each data set
                    foreach(string curve in LCurves)
                    {
                        // A single binding instance feeds both the line series and the scatter
                        // series of this curve.
                        Binding bindChartData = new Binding(curve);

                        // The line series reads each point's X and Y members and is drawn against
                        // the left axis created above.
                        LineSeries lineSeries1 = new LineSeries { Style = new StyleClone("ChartSeries").Style };
                        lineSeries1.XPath = "X";
                        lineSeries1.YPath = "Y";
                        lineSeries1.YAxis = yAxis1;

                        lineSeries1.SetBinding(XYSeriesBase.DescriptionProperty, new Binding(curve + ".CollectionName"));
                        // Line and scatter visibility bind to different members, so each curve can
                        // show as a line, as points, or both.
                        lineSeries1.SetBinding(XYSeriesBase.VisibilityProperty, new Binding(curve + ".VisibilityLine"));
                        lineSeries1.SetBinding(LineSeriesBase.MarkerVisibilityProperty, new Binding(curve + ".MarkerVisibility"));
                        lineSeries1.SetBinding(XYSeriesBase.MarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        lineSeries1.SetBinding(XYSeriesBase.LegendMarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        lineSeries1.SetBinding(SeriesBase.ItemsSourceProperty, bindChartData);
                        // The entry's TooltipFunc formats the labels of both series.
                        lineSeries1.LabelFunc = dataEntry.TooltipFunc;
                        xyChart1.Series.Add(lineSeries1);

                        // Make a scatter for each data set
                        ScatterSeries scatterSeries1 = new ScatterSeries { Style = new StyleClone("ChartScatter").Style };
                        scatterSeries1.XPath = "X";
                        scatterSeries1.YPath = "Y";
                        scatterSeries1.YAxis = yAxis1;

                        scatterSeries1.SetBinding(XYSeriesBase.DescriptionProperty, new Binding(curve + ".CollectionName"));
                        scatterSeries1.SetBinding(XYSeriesBase.VisibilityProperty, new Binding(curve + ".VisibilityScatter"));
                        scatterSeries1.SetBinding(LineSeriesBase.MarkerVisibilityProperty, new Binding(curve + ".MarkerVisibility"));
                        scatterSeries1.SetBinding(XYSeriesBase.MarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        scatterSeries1.SetBinding(XYSeriesBase.LegendMarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        scatterSeries1.SetBinding(XYSeriesBase.ItemsSourceProperty, bindChartData);
                        scatterSeries1.LabelFunc = dataEntry.TooltipFunc;
                        xyChart1.Series.Add(scatterSeries1);
                    }
                }
            }
            // Right curves work the same way but share a second axis on the right, whose bound
            // members carry the Right suffix.
            if (!string.IsNullOrEmpty(dataEntry.RightYCurves))
            {
                List<string> RCurves = dataEntry.RightYCurves.Split(';').ToList<string>();
                if (RCurves.Count > 0)
                {
                    XYDoubleAxis yAxis1 = CreateYAxis(dataEntry, true);
                    xyChart1.YAxes.Add(yAxis1);

                    // Make a line for each data set
                    foreach (string curve in RCurves)
                    {
                        Binding bindChartData = new Binding(curve);

                        LineSeries lineSeries1 = new LineSeries { Style = new StyleClone("ChartSeries").Style };
                        lineSeries1.XPath = "X";
                        lineSeries1.YPath = "Y";
                        lineSeries1.YAxis = yAxis1;

                        lineSeries1.SetBinding(XYSeriesBase.DescriptionProperty, new Binding(curve + ".CollectionName"));
                        lineSeries1.SetBinding(XYSeriesBase.VisibilityProperty, new Binding(curve + ".VisibilityLine"));
                        lineSeries1.SetBinding(LineSeriesBase.MarkerVisibilityProperty, new Binding(curve + ".MarkerVisibility"));
                        lineSeries1.SetBinding(XYSeriesBase.MarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        lineSeries1.SetBinding(XYSeriesBase.LegendMarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        lineSeries1.SetBinding(SeriesBase.ItemsSourceProperty, bindChartData);
                        lineSeries1.LabelFunc = dataEntry.TooltipFunc;
                        xyChart1.Series.Add(lineSeries1);

                        // Make a scatter for each data set
                        ScatterSeries scatterSeries1 = new ScatterSeries { Style = new StyleClone("ChartScatter").Style };
                        scatterSeries1.XPath = "X";
                        scatterSeries1.YPath = "Y";
                        scatterSeries1.YAxis = yAxis1;

                        scatterSeries1.SetBinding(XYSeriesBase.DescriptionProperty, new Binding(curve + ".CollectionName"));
                        scatterSeries1.SetBinding(XYSeriesBase.VisibilityProperty, new Binding(curve + ".VisibilityScatter"));
                        scatterSeries1.SetBinding(LineSeriesBase.MarkerVisibilityProperty, new Binding(curve + ".MarkerVisibility"));
                        scatterSeries1.SetBinding(XYSeriesBase.MarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        scatterSeries1.SetBinding(XYSeriesBase.LegendMarkerStyleProperty, new Binding(curve + ".MarkerStyle"));
                        scatterSeries1.SetBinding(XYSeriesBase.ItemsSourceProperty, bindChartData);
                        scatterSeries1.LabelFunc = dataEntry.TooltipFunc;
                        xyChart1.Series.Add(scatterSeries1);
                    }
                }
            }

            // Each curve adds two series, so the legend appears as soon as one curve exists. A
            // chart without curves has no series and no legend.
            if (xyChart1.Series.Count > 1)
            {
                xyChart1.IsLegendVisible = true;
                // The legend position is copied from the entry as it is.
                xyChart1.LegendHorizontalPosition = dataEntry.LegendHorizontalPosition;
                xyChart1.LegendVerticalPosition = dataEntry.LegendVerticalPosition;
            }
            return xyChart1;
        }

        /// <summary>
        /// Creates the Y axis for a chart.
        /// </summary>
        /// <param name="dataEntry">the data entry whose chart data provides the axis values.</param>
        /// <param name="iRightYAxis">true for the right Y axis, false for the left one.</param>
        /// <returns>the Y axis</returns>        
        private XYDoubleAxis CreateYAxis(DataEntry dataEntry, bool iRightYAxis = false)
        {
            string suffix = "";
            if (iRightYAxis)
                suffix = "Right";

            XYDoubleAxis yAxis = new XYDoubleAxis
            {
                Baseline = 0
            };
            // The side of the axis follows the flag, and the chart lays out the left and right
            // axes accordingly.
            if (iRightYAxis)
                yAxis.Position = AxisPosition.Right;
            else
                yAxis.Position = AxisPosition.Left;

            yAxis.SetBinding(XYAxisBase.TitleProperty, new Binding(dataEntry.ChartData + ".YTitle" + suffix));

            // hier kommt Y vom State
            Binding bindingYmax = new Binding(dataEntry.ChartData + ".YMax" + suffix) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, Mode = BindingMode.TwoWay };
            Binding bindingYmin = new Binding(dataEntry.ChartData + ".YMin" + suffix) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, Mode = BindingMode.TwoWay };
            // A read-only entry turns both Y limit bindings into one-way bindings.
            if (dataEntry.IsReadOnly == "true")
                bindingYmax.Mode = BindingMode.OneWay;
            if (dataEntry.IsReadOnly == "true")
                bindingYmin.Mode = BindingMode.OneWay;

            yAxis.SetBinding(XYDoubleAxis.MaximumProperty, bindingYmax);
            yAxis.SetBinding(XYDoubleAxis.MinimumProperty, bindingYmin);

            yAxis.SetBinding(XYAxisBase.AreMajorTicksVisibleProperty, new Binding(dataEntry.ChartData + ".IsYMaxInterval" + suffix));
            yAxis.SetBinding(XYAxisBase.AreMinorTicksVisibleProperty, new Binding(dataEntry.ChartData + ".IsYMinInterval" + suffix));

            yAxis.SetBinding(XYDoubleAxis.TickMajorIntervalProperty, new Binding(dataEntry.ChartData + ".YMaxInterVal" + suffix));
            yAxis.SetBinding(XYDoubleAxis.TickMinorIntervalProperty, new Binding(dataEntry.ChartData + ".YMinInterVal" + suffix));

            return yAxis;
        }

        private void LeftCanvas(DataEntry dataEntry, Grid dataGrid, ref int j, ref int k)
        {
            if (dataEntry.ShowTopTitle)
            {
                GenericTextBlock architectureTitle = new GenericTextBlock("SubTitle");
                Binding sourceBinding = new Binding("Caption") { Source = dataEntry };
                architectureTitle.SetBinding(TextBlock.TextProperty, sourceBinding);
                Grid.SetColumnSpan(architectureTitle, 5);
                Grid.SetColumn(architectureTitle, (int)EColDataGrid.Caption);
                Grid.SetRow(architectureTitle, j + k);
                dataGrid.Children.Add(architectureTitle);

                if (!string.IsNullOrEmpty(dataEntry.IsVisible))
                {
                    if (dataEntry.IsVisible.ToLower() == "true")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(1, GridUnitType.Star);
                    else if (dataEntry.IsVisible.ToLower() == "false")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(0);
                    else
                    {
                        Binding VisibilityBinding = new Binding(dataEntry.IsVisible);
                        VisibilityBinding.Converter = new BooleanToGridRowHeightConverter();

                        dataGrid.RowDefinitions[j + k].SetBinding(RowDefinition.HeightProperty, VisibilityBinding);
                    }
                }

                RowDefinition rowDef = new RowDefinition { Height = System.Windows.GridLength.Auto };
                dataGrid.RowDefinitions.Add(rowDef);
                k++;
            }

            UIElement canvas = RightCanvas(dataEntry);
            Grid.SetColumnSpan(canvas, 5);
            Grid.SetColumn(canvas, (int)EColDataGrid.Caption);
            Grid.SetRow(canvas, j + k);
            dataGrid.Children.Add(canvas);
        }

        /// <summary>
        /// Shows DrawingCanvases as an ItemsControl whose layout comes from the CanvasStyle style.
        /// The path is resolved against the DataContext.
        /// </summary>
        private UIElement RightCanvas(DataEntry dataEntry)
        {
            System.Windows.Controls.ItemsControl c6 = new System.Windows.Controls.ItemsControl() { Style = new StyleClone("CanvasStyle").Style };
            Binding b6 = new Binding(dataEntry.DrawingCanvases);
            c6.SetBinding(ItemsControl.ItemsSourceProperty, b6);

            return c6;
        }

        private void LeftImage(DataEntry dataEntry, Grid dataGrid, ref int j, ref int k)
        {
            if (dataEntry.ShowTopTitle)
            {
                GenericTextBlock architectureTitle = new GenericTextBlock("SubTitle");
                Binding sourceBinding = new Binding("Caption") { Source = dataEntry };
                architectureTitle.SetBinding(TextBlock.TextProperty, sourceBinding);
                Grid.SetColumnSpan(architectureTitle, 5);
                Grid.SetColumn(architectureTitle, (int)EColDataGrid.Caption);
                Grid.SetRow(architectureTitle, j + k);
                dataGrid.Children.Add(architectureTitle);

                if (!string.IsNullOrEmpty(dataEntry.IsVisible))
                {
                    if (dataEntry.IsVisible.ToLower() == "true")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(1, GridUnitType.Star);
                    else if (dataEntry.IsVisible.ToLower() == "false")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(0);
                    else
                    {
                        Binding VisibilityBinding = new Binding(dataEntry.IsVisible);
                        VisibilityBinding.Converter = new BooleanToGridRowHeightConverter();

                        dataGrid.RowDefinitions[j + k].SetBinding(RowDefinition.HeightProperty, VisibilityBinding);
                    }
                }

                RowDefinition rowDef = new RowDefinition { Height = System.Windows.GridLength.Auto };
                dataGrid.RowDefinitions.Add(rowDef);
                k++;
            }

            UIElement image = RightImage(dataEntry);
            Grid.SetColumnSpan(image, 5);
            Grid.SetColumn(image, (int)EColDataGrid.Caption);
            Grid.SetRow(image, j + k);
            dataGrid.Children.Add(image);
        }

        /// <summary>
        /// Image whose Source binds to the path held in the entry's Image field.
        /// </summary>
        private UIElement RightImage(DataEntry dataEntry)
        {
            System.Windows.Controls.Image c6 = new System.Windows.Controls.Image() { Style = new StyleClone("ImageStyle").Style };
            Binding b6 = new Binding(dataEntry.Image);
            c6.SetBinding(Image.SourceProperty, b6);

            return c6;
        }

        /// <summary>
        /// Notice text box spanning the caption, symbol and value columns. Edits are written back
        /// on LostFocus. A dynamic IsReadOnly binding goes straight to TextBox.IsReadOnly without
        /// negation, so its path must yield true for read-only.
        /// </summary>
        private void LeftNotice(DataEntry dataEntry, Grid dataGrid, ref int j, ref int k)
        {

            GenericTextBox ErrortextBox1 = new GenericTextBox
            {
                Style = new StyleClone("FieldNotice").Style
            };

            object Tooltip1 = Tooltip(dataEntry);
            if (Tooltip1 != null) ErrortextBox1.ToolTip = Tooltip1;

            Binding bindingvalue;
            bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, Mode = BindingMode.TwoWay };
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            ErrortextBox1.SetBinding(TextBox.TextProperty, bindingvalue);

            // NoticeNoWrap keeps each line unwrapped and shows a horizontal scroll bar when
            // needed.
            if(dataEntry.NoticeNoWrap)
            {
                ErrortextBox1.TextWrapping = TextWrapping.NoWrap;
                ErrortextBox1.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }

            if (dataEntry.IsReadOnly == "true")
                ErrortextBox1.IsReadOnly = true;
            else if (dataEntry.IsReadOnly == "false")
                ErrortextBox1.IsReadOnly = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                ErrortextBox1.SetBinding(TextBox.IsReadOnlyProperty, bindingReadOnly);
            }


            Grid.SetColumn(ErrortextBox1, (int)EColDataGrid.Caption);
            Grid.SetColumnSpan(ErrortextBox1, 3);
            Grid.SetRow(ErrortextBox1, j + k);
            dataGrid.Children.Add(ErrortextBox1);
        }

        /// <summary>
        /// Builds caption, symbol, text box and unit for a Numeric, Text or LengthParameter entry.
        /// Outside data column mode everything goes into row k + j of the inner grid. Inside that
        /// mode the text box goes to row 0, column DataColumn of the per-row grid, and caption,
        /// symbol and unit are drawn only for the entry that opens the row.
        /// </summary>
        private void LeftStdInput(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j, Grid dataEntryGrid)
        {
            int row;
            int column;
            // The per-row grid has a single row, so in data column mode only the column varies.
            if (DataColumnMode)
            {
                row = 0;
                column = dataEntry.DataColumn;
            }
            else
            {
                row = k + j;
                column = (int)EColDataGrid.Value;
            }

            // column <= ActualDataColumn holds exactly when this entry starts a new row, because
            // ActualDataColumn still holds the previous entry's column here and is updated only at
            // the end.
            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                GenericTextBlock genericTextBlock = GenericTextBlock.CreateCaption(dataEntry);
                // CreateCaption may return null, and then no caption is placed. The enabled state
                // follows the same "true", "false" or binding-path rule as the input.
                if (genericTextBlock != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlock.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlock.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlock.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // A BindingCaption path replaces the caption text with a live binding.
                    if (dataEntry.BindingArgs != null && !string.IsNullOrEmpty(dataEntry.BindingArgs.BindingCaption))
                    {
                        Binding bindingBinding = new Binding(dataEntry.BindingArgs.BindingCaption);
                        genericTextBlock.SetBinding(TextBlock.TextProperty, bindingBinding);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlock, (int)EColDataGrid.Caption);
                    Grid.SetRow(genericTextBlock, k + j);
                    dataGrid.Children.Add(genericTextBlock);
                }

                // The symbol follows the same rules as the caption and goes into the Symbol
                // column.
                GenericTextBlock genericTextBlockSymbol = GenericTextBlock.CreateSymbol(dataEntry);
                if (genericTextBlockSymbol != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockSymbol.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockSymbol.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockSymbol.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // A BindingSymbol path replaces the symbol text with a live binding.
                    if (dataEntry.BindingArgs != null && !string.IsNullOrEmpty(dataEntry.BindingArgs.BindingSymbol))
                    {
                        Binding bindingBinding = new Binding(dataEntry.BindingArgs.BindingSymbol);
                        genericTextBlockSymbol.SetBinding(TextBlock.TextProperty, bindingBinding);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockSymbol, (int)EColDataGrid.Symbol);
                    Grid.SetRow(genericTextBlockSymbol, k + j);
                    dataGrid.Children.Add(genericTextBlockSymbol);
                }
            }

            //------------------------------ data ------------------------------//
            GenericTextBox textBox1 = new GenericTextBox();

            // The tooltip goes on the text box only, not on the caption.
            object Tooltip1 = Tooltip(dataEntry);
            if (Tooltip1 != null) textBox1.ToolTip = Tooltip1;

            Binding bindingvalue;
            // LengthParameter binds to the property's Expression member and, for unit m or mm,
            // formats it through LengthExpressionConverter. With m the default format is 0.000,
            // with mm it is 0.0, and PropertyDecimals overrides both, so 2 gives 0.00. Other units
            // leave the binding without a converter.
            if (dataEntry.PropertyType == DataEntry.EPropertyType.LengthParameter)
            {
                bindingvalue = new Binding(dataEntry.PropertyName + ".Expression");

                // Both the plain and the bracketed spelling of the unit are accepted.
                if (dataEntry.PropertyUnit.ToString() == "m" || dataEntry.PropertyUnit.ToString() == "[m]")
                {
                    string StringFormat;
                    if (!dataEntry.PropertyDecimals.HasValue)
                        StringFormat = "0.000";
                    else
                        StringFormat = "0." + new string('0', dataEntry.PropertyDecimals.Value);

                    bindingvalue.Converter = new LengthExpressionConverter
                    {
                        StringFormat = StringFormat,
                        DisplayUnit = "m"
                    };
                }
                if (dataEntry.PropertyUnit.ToString() == "mm" || dataEntry.PropertyUnit.ToString() == "[mm]")
                {
                    string StringFormat;
                    if (!dataEntry.PropertyDecimals.HasValue)
                        StringFormat = "0.0";
                    else
                        StringFormat = "0." + new string('0', dataEntry.PropertyDecimals.Value);

                    bindingvalue.Converter = new LengthExpressionConverter
                    {
                        StringFormat = StringFormat,
                        DisplayUnit = "mm"
                    };
                }
            }
            else
            {
                // Numeric and Text entries bind to the property itself.
                bindingvalue = new Binding(dataEntry.PropertyName);

                // A Numeric entry with PropertyDecimals gets a fixed-decimal format, so 3 gives
                // "0.000". Text entries are never formatted.
                if (dataEntry.PropertyDecimals.HasValue && dataEntry.PropertyType == DataEntry.EPropertyType.Numeric)
                    bindingvalue.StringFormat = "0." + new string('0', dataEntry.PropertyDecimals.Value);

                // Every Numeric and Text value passes through InfiniteValueConverter.
                bindingvalue.Converter = new InfiniteValueConverter();
            }

            // Errors are reported from exceptions, IDataErrorInfo and INotifyDataErrorInfo, and
            // the source is updated only when the box loses focus.
            bindingvalue.NotifyOnSourceUpdated = true;
            bindingvalue.NotifyOnTargetUpdated = true;
            bindingvalue.NotifyOnValidationError = true;
            bindingvalue.ValidatesOnExceptions = true;
            bindingvalue.ValidatesOnDataErrors = true;
            bindingvalue.ValidatesOnNotifyDataErrors = true;
            bindingvalue.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            bindingvalue.Mode = BindingMode.TwoWay;
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            // The fixed range and NaN rules come first, then the entry's own rules, and the rule
            // tied to ErrorCaseSource last.
            AddValidationRules(bindingvalue, dataEntry);

            // ValidatesOnTargetUpdated makes the rule also run when a value arrives from the
            // source, not only on user edits.
            ValidationRuleList validationRule0 = new ValidationRuleList(ErrorCaseSource, "wrong value", GetColorMissing())
            {
                ValidatesOnTargetUpdated = true
            };
            bindingvalue.ValidationRules.Add(validationRule0);

            // All binding settings, including the rules, are complete before the binding is
            // attached.
            textBox1.SetBinding(TextBox.TextProperty, bindingvalue);

            // The background highlight watches the same path that the text binds to.
            if (dataEntry.HighlightDefaultValue)
            {
                if (dataEntry.PropertyType == DataEntry.EPropertyType.LengthParameter)
                    ApplyDefaultValueColor(textBox1, dataEntry, dataEntry.PropertyName + ".Expression");
                else
                    ApplyDefaultValueColor(textBox1, dataEntry, dataEntry.PropertyName);
            }

            // Restores the model's default value when the user leaves the box empty.
            if (dataEntry.ResetToDefaultWhenEmpty)
                ApplyResetToDefaultWhenEmpty(textBox1, dataEntry);

            // Registers the box under its PropertyName so Validate can find its binding later.
            // ErrorCaseSource must not be null here, and it is null unless set. A repeated
            // property name adds another entry, and each one is validated separately.
            ErrorCaseSource.Add(new ErrorEntry { Key = dataEntry.PropertyName, Flag = false, TextBox = textBox1, LengthParameter = dataEntry.PropertyType == DataEntry.EPropertyType.LengthParameter });

            // Enabled state: a literal "true" or "false", otherwise a binding path.
            if (dataEntry.IsEnabled == "true")
                textBox1.IsEnabled = true;
            else if (dataEntry.IsEnabled == "false")
                textBox1.IsEnabled = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
            {
                Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                textBox1.SetBinding(TextBox.IsEnabledProperty, bindingEnabled);
            }
            // A dynamic IsReadOnly path binds to TextBox.IsReadOnly directly, without negation.
            if (dataEntry.IsReadOnly == "true")
                textBox1.IsReadOnly = true;
            else if (dataEntry.IsReadOnly == "false")
                textBox1.IsReadOnly = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                textBox1.SetBinding(TextBox.IsReadOnlyProperty, bindingReadOnly);
            }

            // Row and column were chosen at the start of the method for the current mode.
            Grid.SetRow(textBox1, row);
            Grid.SetColumn(textBox1, column);
            // In data column mode the box goes into the per-row grid passed in as dataEntryGrid.
            if (DataColumnMode)
                dataEntryGrid.Children.Add(textBox1);
            else
                dataGrid.Children.Add(textBox1);

            //------------------------------ unit ------------------------------//
            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                // The unit is drawn under the same condition as the caption and goes into the Unit
                // column of the inner grid.
                GenericTextBlock genericTextBlockUnit = GenericTextBlock.CreateUnit(dataEntry);
                if (genericTextBlockUnit != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockUnit.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockUnit.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockUnit.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockUnit, (int)EColDataGrid.Unit);
                    Grid.SetRow(genericTextBlockUnit, k + j);
                    dataGrid.Children.Add(genericTextBlockUnit);
                }
            }

            // Remembering the column lets the next entry decide whether it continues this row.
            if (DataColumnMode)
            {
                ActualDataColumn = column;
            }
        }

        /// <summary>
        /// Same layout as LeftStdInput, with a check box 100 units wide as the input. A check box
        /// has no read-only state, so IsReadOnly maps onto IsEnabled through NegateBoolConverter,
        /// and a later IsEnabled setting overrides it.
        /// </summary>
        private void LeftBoolean(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j, Grid dataEntryGrid)
        {
            int row;
            int column;
            if (DataColumnMode)
            {
                row = 0;
                column = dataEntry.DataColumn;
            }
            else
            {
                row = k + j;
                column = (int)EColDataGrid.Value;
            }

            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                GenericTextBlock genericTextBlock = GenericTextBlock.CreateCaption(dataEntry);
                if (genericTextBlock != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlock.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlock.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlock.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlock, (int)EColDataGrid.Caption);
                    Grid.SetRow(genericTextBlock, k + j);
                    dataGrid.Children.Add(genericTextBlock);
                }

                GenericTextBlock genericTextBlockSymbol = GenericTextBlock.CreateSymbol(dataEntry);
                if (genericTextBlockSymbol != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockSymbol.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockSymbol.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockSymbol.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockSymbol, (int)EColDataGrid.Symbol);
                    Grid.SetRow(genericTextBlockSymbol, k + j);
                    dataGrid.Children.Add(genericTextBlockSymbol);
                }
            }

            //------------------------------ data ------------------------------//
            System.Windows.Controls.CheckBox checkBox1 = new System.Windows.Controls.CheckBox
            {
                Width = 100,
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };

            Binding bindingvalue;
            // The PropertyChanged trigger writes each click straight to the source.
            bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay };
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            checkBox1.SetBinding(CheckBox.IsCheckedProperty, bindingvalue);

            object Tooltip1 = Tooltip(dataEntry);
            if (Tooltip1 != null) checkBox1.ToolTip = Tooltip1;

            // A literal "true" disables the box, and a path binds IsEnabled to the negated value.
            if (dataEntry.IsReadOnly == "true")
                checkBox1.IsEnabled = false;
            else if (dataEntry.IsReadOnly == "false")
                checkBox1.IsEnabled = true;
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly) { Converter = new NegateBoolConverter() };
                checkBox1.SetBinding(CheckBox.IsEnabledProperty, bindingReadOnly);
            }

            // IsEnabled is applied after IsReadOnly and therefore takes precedence.
            if (dataEntry.IsEnabled == "true")
                checkBox1.IsEnabled = true;
            else if (dataEntry.IsEnabled == "false")
                checkBox1.IsEnabled = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
            {
                Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                checkBox1.SetBinding(CheckBox.IsEnabledProperty, bindingEnabled);
            }

            // Same placement rule as the text input: the inner grid row, or row 0 of the per-row
            // grid.
            Grid.SetColumn(checkBox1, column);
            Grid.SetRow(checkBox1, row);
            if (DataColumnMode)
                dataEntryGrid.Children.Add(checkBox1);
            else
                dataGrid.Children.Add(checkBox1);

            //------------------------------ unit ------------------------------//
            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                GenericTextBlock genericTextBlockUnit = GenericTextBlock.CreateUnit(dataEntry);
                if (genericTextBlockUnit != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockUnit.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockUnit.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockUnit.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockUnit, (int)EColDataGrid.Unit);
                    Grid.SetRow(genericTextBlockUnit, k + j);
                    dataGrid.Children.Add(genericTextBlockUnit);
                }
            }

            if (DataColumnMode)
            {
                ActualDataColumn = column;
            }
        }

        /// <summary>
        /// Boolean field represented by a themed combo box offering "yes" / "no" as displayed values.
        /// The underlying bool property is converted via <see cref="BooleanToStringConverter"/>.
        /// </summary>
        private void LeftBooleanString(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j, Grid dataEntryGrid)
        {
            int row;
            int column;
            if (DataColumnMode)
            {
                row = 0;
                column = dataEntry.DataColumn;
            }
            else
            {
                row = k + j;
                column = (int)EColDataGrid.Value;
            }

            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                GenericTextBlock genericTextBlock = GenericTextBlock.CreateCaption(dataEntry);
                if (genericTextBlock != null)
                {
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlock.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlock.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlock.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    Grid.SetColumn(genericTextBlock, (int)EColDataGrid.Caption);
                    Grid.SetRow(genericTextBlock, k + j);
                    dataGrid.Children.Add(genericTextBlock);
                }

                GenericTextBlock genericTextBlockSymbol = GenericTextBlock.CreateSymbol(dataEntry);
                if (genericTextBlockSymbol != null)
                {
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockSymbol.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockSymbol.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockSymbol.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    Grid.SetColumn(genericTextBlockSymbol, (int)EColDataGrid.Symbol);
                    Grid.SetRow(genericTextBlockSymbol, k + j);
                    dataGrid.Children.Add(genericTextBlockSymbol);
                }
            }

            //------------------------------ data ------------------------------//
            ComboBox comboBox1 = CreateThemedComboBox();

            object Tooltip1 = Tooltip(dataEntry);
            if (Tooltip1 != null) comboBox1.ToolTip = Tooltip1;

            // The converter maps the bool to one of the strings in YesNoItems and back again.
            Binding bindingvalue = new Binding(dataEntry.PropertyName)
            {
                Converter = new BooleanToStringConverter(),
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
                NotifyOnValidationError = true,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Mode = BindingMode.TwoWay
            };
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            // SelectedValue is bound rather than SelectedItem. The items are plain strings, so the
            // selected value is the string itself.
            comboBox1.SetBinding(ComboBox.SelectedValueProperty, bindingvalue);
            // The static list is shared by all BooleanString combo boxes.
            comboBox1.ItemsSource = YesNoItems;

            // IsReadOnly maps onto IsEnabled through negation, and IsEnabled below overrides it.
            if (dataEntry.IsReadOnly == "true")
                comboBox1.IsEnabled = false;
            else if (dataEntry.IsReadOnly == "false")
                comboBox1.IsEnabled = true;
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly) { Converter = new NegateBoolConverter() };
                comboBox1.SetBinding(ComboBox.IsEnabledProperty, bindingReadOnly);
            }

            if (dataEntry.IsEnabled == "true")
                comboBox1.IsEnabled = true;
            else if (dataEntry.IsEnabled == "false")
                comboBox1.IsEnabled = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
            {
                Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                comboBox1.SetBinding(ComboBox.IsEnabledProperty, bindingEnabled);
            }

            // Same placement rule as the other inputs.
            Grid.SetColumn(comboBox1, column);
            Grid.SetRow(comboBox1, row);
            if (DataColumnMode)
                dataEntryGrid.Children.Add(comboBox1);
            else
                dataGrid.Children.Add(comboBox1);

            //------------------------------ unit ------------------------------//
            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                GenericTextBlock genericTextBlockUnit = GenericTextBlock.CreateUnit(dataEntry);
                if (genericTextBlockUnit != null)
                {
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockUnit.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockUnit.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockUnit.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    Grid.SetColumn(genericTextBlockUnit, (int)EColDataGrid.Unit);
                    Grid.SetRow(genericTextBlockUnit, k + j);
                    dataGrid.Children.Add(genericTextBlockUnit);
                }
            }

            if (DataColumnMode)
            {
                ActualDataColumn = column;
            }
        }

        /// <summary>
        /// Bold comment text spanning the caption, symbol and value columns, with the entry's
        /// tooltip. Nothing is placed when CreateComment returns null.
        /// </summary>
        private void LeftComment(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j)
        {
            //------------------------------ caption ------------------------------//
            GenericTextBlock genericTextBlock = GenericTextBlock.CreateComment(dataEntry);
            if (genericTextBlock != null)
            {
                object Tooltip1 = Tooltip(dataEntry);
                if (Tooltip1 != null) genericTextBlock.ToolTip = Tooltip1;

                genericTextBlock.FontWeight = FontWeights.Bold;

                // The span starts at Caption and covers three columns.
                Grid.SetColumnSpan(genericTextBlock, 3);
                Grid.SetColumn(genericTextBlock, (int)EColDataGrid.Caption);
                Grid.SetRow(genericTextBlock, k + j);
                dataGrid.Children.Add(genericTextBlock);
            }
        }

        /// <summary>
        /// Title caption spanning four columns, Caption through Unit. No input is created.
        /// </summary>
        private void LeftTitle(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j)
        {
            //------------------------------ caption ------------------------------//
            GenericTextBlock genericTextBlock = GenericTextBlock.CreateCaption(dataEntry);
            if (genericTextBlock != null)
            {
                Grid.SetColumnSpan(genericTextBlock, 4);
                Grid.SetColumn(genericTextBlock, (int)EColDataGrid.Caption);
                Grid.SetRow(genericTextBlock, k + j);
                dataGrid.Children.Add(genericTextBlock);
            }
        }

        /// <summary>
        /// Hosts the entry's DisplayObject across five columns in a ContentPresenter. A null object
        /// leaves the row empty.
        /// </summary>
        private void LeftObject(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j)
        {
            //------------------------------ content ------------------------------//
            if (dataEntry.DisplayObject != null)
            {
                ContentPresenter userContent = new ContentPresenter
                {
                    Content = dataEntry.DisplayObject,
                    Style = new StyleClone("ContentPresenter").Style
                };
                Grid.SetColumnSpan(userContent, 5);
                Grid.SetColumn(userContent, (int)EColDataGrid.Caption);
                Grid.SetRow(userContent, k + j);
                dataGrid.Children.Add(userContent);
            }
        }

        /// <summary>
        /// Horizontal separator across Caption through Unit in the entry's row.
        /// </summary>
        private void LeftSeparator(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j)
        {
            //------------------------------ separator ------------------------------//
            Separator separator = new Separator { VerticalAlignment = System.Windows.VerticalAlignment.Center };
            Grid.SetColumnSpan(separator, 4);
            Grid.SetColumn(separator, (int)EColDataGrid.Caption);
            Grid.SetRow(separator, k + j);
            dataGrid.Children.Add(separator);
        }

        /// <summary>
        /// Enters data column mode, so the following entries fill per-row grids with
        /// NumberOfDataColumns columns.
        /// </summary>
        private void LeftStartDataColumMode(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j)
        {
            DataColumnMode = true;
            NumberOfDataColumns = dataEntry.NumberOfDataColumns;
            // int.MaxValue makes the next entry's DataColumn smaller or equal, so that entry opens
            // a new row.
            ActualDataColumn = int.MaxValue;
        }

        /// <summary>
        /// Leaves data column mode and restores the defaults of one column and column 0.
        /// </summary>
        private void LeftEndDataColumnMode(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j)
        {
            DataColumnMode = false;
            NumberOfDataColumns = 1;
            ActualDataColumn = 0;
        }

        /// <summary>
        /// Header text for one data column. In data column mode it goes to row 0, column DataColumn
        /// of the per-row grid and updates ActualDataColumn like an input does, so headers with
        /// columns 0, 1, 2 form one row.
        /// </summary>
        private void LeftDataColumnHeader(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j, Grid dataEntryGrid)
        {
            int row;
            int column;
            if (DataColumnMode)
            {
                row = 0;
                column = dataEntry.DataColumn;
            }
            else
            {
                row = k + j;
                column = (int)EColDataGrid.Value;
            }


            // CreateDataColumnHeader may return null, and then nothing is placed, although the
            // column is still recorded below.
            GenericTextBlock genericTextBlock = GenericTextBlock.CreateDataColumnHeader(dataEntry);
            if (genericTextBlock != null)
            {
                Grid.SetColumn(genericTextBlock, column);
                Grid.SetRow(genericTextBlock, row);
                if (DataColumnMode)
                    dataEntryGrid.Children.Add(genericTextBlock);
                else
                    dataGrid.Children.Add(genericTextBlock);
            }

            if (DataColumnMode)
            {
                ActualDataColumn = column;
            }
        }

        /// <summary>
        /// Builds tooltip content according to TooltipKind. Text shows the Tooltip string in a
        /// styled TextBlock; TextBinding and ImageBinding treat Tooltip as a binding path for text
        /// or an image source; None falls back to TooltipCaption as a plain string. Returns null
        /// when there is nothing to show, and callers then leave ToolTip unset.
        /// </summary>
        private object Tooltip(DataEntry dataEntry)
        {
            object tooltipObject = null;

            switch (dataEntry.TooltipKind)
            {
                case DataEntry.ETooltipKind.Text:
                    TextBlock tb = new TextBlock
                    {
                        Text = dataEntry.Tooltip,
                        Style = new StyleClone("FieldTooltip").Style
                    };
                    tooltipObject = tb;
                    break;
                case DataEntry.ETooltipKind.TextBinding:
                    TextBlock tb2 = new TextBlock
                    {
                        Style = new StyleClone("FieldTooltip").Style
                    };
                    Binding tb2_binding = new Binding(dataEntry.Tooltip);
                    tb2.SetBinding(TextBlock.TextProperty, tb2_binding);
                    tooltipObject = tb2;
                    break;
                case DataEntry.ETooltipKind.ImageBinding:
                    System.Windows.Controls.Image tb3 = new System.Windows.Controls.Image
                    {
                        Style = new StyleClone("ImageStyle").Style
                    };
                    Binding tb3_binding = new Binding(dataEntry.Tooltip);
                    tb3.SetBinding(System.Windows.Controls.Image.SourceProperty, tb3_binding);
                    tooltipObject = tb3;
                    break;
                case DataEntry.ETooltipKind.None:
                    // TooltipCaption is converted to a string, and an empty result means no
                    // tooltip.
                    string tbx_caption = dataEntry.TooltipCaption.ToString();
                    if (!string.IsNullOrEmpty(tbx_caption)) tooltipObject = tbx_caption;
                    break;
                default:
                    break;
            }

            return tooltipObject;
        }

        /// <summary>
        /// Same layout rules as LeftStdInput, with a themed combo box bound to SelectedItem.
        /// ComboBoxItemsSource is a path to the item list, and the value and display member paths
        /// are copied as given.
        /// </summary>
        private void LeftComboBox(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j, Grid dataEntryGrid)
        {
            int row;
            int column;
            if (DataColumnMode)
            {
                row = 0;
                column = dataEntry.DataColumn;
            }
            else
            {
                row = k + j;
                column = (int)EColDataGrid.Value;
            }

            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                GenericTextBlock genericTextBlock = GenericTextBlock.CreateCaption(dataEntry);
                if (genericTextBlock != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlock.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlock.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlock.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlock, (int)EColDataGrid.Caption);
                    Grid.SetRow(genericTextBlock, k + j);
                    dataGrid.Children.Add(genericTextBlock);
                }

                GenericTextBlock genericTextBlockSymbol = GenericTextBlock.CreateSymbol(dataEntry);
                if (genericTextBlockSymbol != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockSymbol.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockSymbol.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockSymbol.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockSymbol, (int)EColDataGrid.Symbol);
                    Grid.SetRow(genericTextBlockSymbol, k + j);
                    dataGrid.Children.Add(genericTextBlockSymbol);
                }
            }

            //------------------------------ data ------------------------------//
            ComboBox comboBox1 = CreateThemedComboBox();

            object Tooltip1 = Tooltip(dataEntry);
            if (Tooltip1 != null) comboBox1.ToolTip = Tooltip1;

            Binding bindingvalue;
            // The selection is written to the source at once; a read-only entry binds one way.
            bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay };
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            // SelectedItem is bound, so the source receives the item object itself.
            comboBox1.SetBinding(ComboBox.SelectedItemProperty, bindingvalue);

            Binding bindingcbisource;
            // The item list binds one way from the ComboBoxItemsSource path.
            bindingcbisource = new Binding(dataEntry.ComboBoxItemsSource);
            bindingcbisource.Mode = BindingMode.OneWay;

            comboBox1.SetBinding(ComboBox.ItemsSourceProperty, bindingcbisource);

            comboBox1.SelectedValuePath = dataEntry.ComboBoxSelectedValuePath;
            comboBox1.DisplayMemberPath = dataEntry.ComboBoxDisplayMemberPath;

            // IsReadOnly maps onto IsEnabled through negation, and IsEnabled below overrides it.
            if (dataEntry.IsReadOnly == "true")
                comboBox1.IsEnabled = false;
            else if (dataEntry.IsReadOnly == "false")
                comboBox1.IsEnabled = true;
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                bindingReadOnly.Converter = new NegateBoolConverter();
                comboBox1.SetBinding(ComboBox.IsEnabledProperty, bindingReadOnly);
            }
            if (dataEntry.IsEnabled == "true")
                comboBox1.IsEnabled = true;
            else if (dataEntry.IsEnabled == "false")
                comboBox1.IsEnabled = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
            {
                Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                comboBox1.SetBinding(ComboBox.IsEnabledProperty, bindingEnabled);
            }

            Grid.SetColumn(comboBox1, column);
            Grid.SetRow(comboBox1, row);
            if (DataColumnMode)
                dataEntryGrid.Children.Add(comboBox1);
            else
                dataGrid.Children.Add(comboBox1);


            //------------------------------ unit ------------------------------//
            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                GenericTextBlock genericTextBlockUnit = GenericTextBlock.CreateUnit(dataEntry);
                if (genericTextBlockUnit != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockUnit.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockUnit.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockUnit.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockUnit, (int)EColDataGrid.Unit);
                    Grid.SetRow(genericTextBlockUnit, k + j);
                    dataGrid.Children.Add(genericTextBlockUnit);
                }
            }

            if (DataColumnMode)
            {
                ActualDataColumn = column;
            }
        }

        /// <summary>
        /// Shows the choices of ComboBoxItemsSource as radio buttons: a ListBox whose item
        /// containers render as RadioButtons. Outside data column mode the list spans the Value,
        /// Unit and Table columns. Inside that mode it is 100 wide in its data column cell.
        /// </summary>
        private void LeftRadioButton(DataEntry dataEntry, Grid dataGrid, ref int k, ref int j, Grid dataEntryGrid)
        {
            int row;
            int column;
            if (DataColumnMode)
            {
                row = 0;
                column = dataEntry.DataColumn;
            }
            else
            {
                row = k + j;
                column = (int)EColDataGrid.Value;
            }

            if ((!DataColumnMode) || (column <= ActualDataColumn))
            {
                // this defines the text element positions in a column grid
                GenericTextBlock genericTextBlock = GenericTextBlock.CreateCaption(dataEntry);
                if (genericTextBlock != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlock.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlock.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlock.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlock, (int)EColDataGrid.Caption);
                    Grid.SetRow(genericTextBlock, k + j);
                    dataGrid.Children.Add(genericTextBlock);
                }

                GenericTextBlock genericTextBlockSymbol = GenericTextBlock.CreateSymbol(dataEntry);
                if (genericTextBlockSymbol != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockSymbol.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockSymbol.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockSymbol.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockSymbol, (int)EColDataGrid.Symbol);
                    Grid.SetRow(genericTextBlockSymbol, k + j);
                    dataGrid.Children.Add(genericTextBlockSymbol);
                }
            }

            //------------------------------ data ------------------------------//
            System.Windows.Controls.ListBox listBox1 = new System.Windows.Controls.ListBox
            {
                BorderBrush = System.Windows.Media.Brushes.Transparent
            };
            // The fixed width keeps the list inside a single data column cell.
            if (DataColumnMode)
                listBox1.Width = 100;

            object Tooltip1 = Tooltip(dataEntry);
            if (Tooltip1 != null) listBox1.ToolTip = Tooltip1;

            Binding bindingvalue;
            // Changes are written back at once unless the entry is read-only.
            bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay };
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            // SelectedItem carries the chosen item to the source.
            listBox1.SetBinding(ListBox.SelectedItemProperty, bindingvalue);

            Binding bindingcbisource;
            bindingcbisource = new Binding(dataEntry.ComboBoxItemsSource);
            bindingcbisource.Mode = BindingMode.OneWay;

            listBox1.SetBinding(ListBox.ItemsSourceProperty, bindingcbisource);

            listBox1.SelectedValuePath = dataEntry.ComboBoxSelectedValuePath;
            listBox1.DisplayMemberPath = dataEntry.ComboBoxDisplayMemberPath;

            if (dataEntry.IsReadOnly == "true")
                listBox1.IsEnabled = false;
            else if (dataEntry.IsReadOnly == "false")
                listBox1.IsEnabled = true;
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                bindingReadOnly.Converter = new NegateBoolConverter();
                listBox1.SetBinding(ListBox.IsEnabledProperty, bindingReadOnly);
            }
            if (dataEntry.IsEnabled == "true")
                listBox1.IsEnabled = true;
            else if (dataEntry.IsEnabled == "false")
                listBox1.IsEnabled = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
            {
                Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                listBox1.SetBinding(ListBox.IsEnabledProperty, bindingEnabled);
            }

            // Item container style with a template built in code: each ListBoxItem renders only a
            // RadioButton. IsChecked binds to the item's IsSelected through TemplatedParent and
            // binds two way by default, so checking a button selects its item.
            Style style = new Style(typeof(ListBoxItem));

            ControlTemplate ct = new ControlTemplate() { TargetType = typeof(ListBoxItem) };

            FrameworkElementFactory felement = new FrameworkElementFactory(typeof(RadioButton));

            // The button text binds to the display member path, relative to each item.
            felement.SetValue(RadioButton.ContentProperty, new Binding(dataEntry.ComboBoxDisplayMemberPath));
            Binding Bind = new Binding("IsSelected")
            {
                RelativeSource = RelativeSource.TemplatedParent
            };
            felement.SetValue(RadioButton.IsCheckedProperty, Bind);
            ct.VisualTree = felement;
            style.Setters.Add(new Setter(Control.TemplateProperty, ct));
            listBox1.ItemContainerStyle = style;

            Grid.SetColumn(listBox1, column);
            Grid.SetRow(listBox1, row);
            if (DataColumnMode)
                dataEntryGrid.Children.Add(listBox1);
            else
            {
                // Outside data column mode the list spans three columns starting at Value.
                Grid.SetColumnSpan(listBox1, 3);
                dataGrid.Children.Add(listBox1);
            }

            //------------------------------ unit ------------------------------//
            if (DataColumnMode && column <= ActualDataColumn)
            {
                // The unit is created here only in data column mode and only for the entry that
                // opens a row.
                GenericTextBlock genericTextBlockUnit = GenericTextBlock.CreateUnit(dataEntry);
                if (genericTextBlockUnit != null)
                {
                    // prepare enable
                    if (dataEntry.IsEnabled == "true")
                        genericTextBlockUnit.IsEnabled = true;
                    else if (dataEntry.IsEnabled == "false")
                        genericTextBlockUnit.IsEnabled = false;
                    else if (!string.IsNullOrEmpty(dataEntry.IsEnabled))
                    {
                        Binding bindingEnabled = new Binding(dataEntry.IsEnabled);
                        genericTextBlockUnit.SetBinding(TextBlock.IsEnabledProperty, bindingEnabled);
                    }
                    // and place on the grid
                    Grid.SetColumn(genericTextBlockUnit, (int)EColDataGrid.Unit);
                    Grid.SetRow(genericTextBlockUnit, k + j);
                    dataGrid.Children.Add(genericTextBlockUnit);
                }
            }

            // Records the column for the next entry's row decision.
            if (DataColumnMode)
            {
                ActualDataColumn = column;
            }
        }

        /// <summary>
        /// Creates a themed data grid bound to the collection at PropertyName and turns the next
        /// NumberOfChilds entries of dataBlock into its columns. The caller passes (ref k, ref j),
        /// so here j is the entry index and k the row offset.
        /// </summary>
        private void LeftTable(DataEntry dataEntry, Grid dataGrid, ObservableList<DataEntry> dataBlock, ref int j, ref int k)
        {


            // An optional SubTitle row above the table, handled as in LeftChart: k is raised so
            // the table lands in the row added here.
            if (dataEntry.ShowTopTitle)
            {
                GenericTextBlock architectureTitle = new GenericTextBlock("SubTitle");
                Binding sourceBinding = new Binding("Caption") { Source = dataEntry };
                architectureTitle.SetBinding(TextBlock.TextProperty, sourceBinding);
                Grid.SetColumnSpan(architectureTitle, 5);
                Grid.SetColumn(architectureTitle, (int)EColDataGrid.Caption);
                Grid.SetRow(architectureTitle, j + k);
                dataGrid.Children.Add(architectureTitle);

                if (!string.IsNullOrEmpty(dataEntry.IsVisible))
                {
                    if (dataEntry.IsVisible.ToLower() == "true")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(1, GridUnitType.Star);
                    else if (dataEntry.IsVisible.ToLower() == "false")
                        dataGrid.RowDefinitions[j + k].Height = new GridLength(0);
                    else
                    {
                        Binding VisibilityBinding = new Binding(dataEntry.IsVisible);
                        VisibilityBinding.Converter = new BooleanToGridRowHeightConverter();

                        dataGrid.RowDefinitions[j + k].SetBinding(RowDefinition.HeightProperty, VisibilityBinding);
                    }
                }

                RowDefinition rowDef = new RowDefinition { Height = System.Windows.GridLength.Auto };
                dataGrid.RowDefinitions.Add(rowDef);
                k++;
            }

         // The column width cap is the largest child TableColumnWidth, but never below 200. Widths
         // 150 and 320 give 320; widths 100 and 150 give 200. The child entries must follow the
         // table entry in dataBlock.
         int numberOfChildElements = dataEntry.NumberOfChilds;
            long maxWidth = 200;
            int i = j;
            for (int x = 0; x < numberOfChildElements; x++)
            {
                i++;
                maxWidth = Math.Max(dataBlock.ElementAt(i).TableColumnWidth, maxWidth);
            }

            Style themedGridRowStyle = new StyleClone("ThemedGridRowStyle").Style;
            // The grid name is the last segment of the property path, so "Hull.Sections" gives
            // "Sections".
            string themedGridName = dataEntry.PropertyName.Split('.').LastOrDefault<string>();
            GenericThemedDataGrid themedDataGrid = new GenericThemedDataGrid
            {
                Style = new StyleClone("ThemedGridStyle").Style,
                AutoGenerateColumns = false,
                MaxColumnWidth = maxWidth,
                RowStyle = themedGridRowStyle,
                CanUserDeleteRows = false,
                CanUserAddRows = false,
                Name = themedGridName
            };

            // Interactive tables can add and delete rows, get the context menu and the NewTableRow
            // command binding, have sorting disabled and forward selection changes to the view
            // model.
            bool dynamicRows = dataEntry.TableIsInteractive;
            if (dynamicRows)
            {
                themedDataGrid.ContextMenu = ContextMenu4Table();
                // The command is bound on the grid, so the New menu item reaches
                // Command_NewTableRow through command routing.
                themedDataGrid.CommandBindings.Add(new CommandBinding(GlobalCommands.NewTableRow, Command_NewTableRow, Command_CanNewTableRow));

                themedDataGrid.CanUserDeleteRows = true;
                themedDataGrid.CanUserAddRows = true;
                themedDataGrid.CanUserSortColumns = false;
                // The grid itself is skipped when tabbing.
                themedDataGrid.IsTabStop = false;

                themedDataGrid.SelectionChanged -= DataGrid_SelectionChanged;
                themedDataGrid.SelectionChanged += DataGrid_SelectionChanged;
            }

            // With TableRefreshOnLostFocus the view model is told whenever the grid loses focus.
            if (dataEntry.TableRefreshOnLostFocus)
            {
                themedDataGrid.LostFocus -= DataGrid_LostFocus;
                themedDataGrid.LostFocus += DataGrid_LostFocus;
            }

            // The row collection comes from PropertyName in the DataContext.
            Binding themedDataGridSource = new Binding(dataEntry.PropertyName);
            themedDataGrid.SetBinding(ItemsControl.ItemsSourceProperty, themedDataGridSource);

            // A literal read-only setting also paints the table gray. A binding path makes
            // read-only follow the view model without the color change.
            if (dataEntry.IsReadOnly == "true")
            {
                themedDataGrid.IsReadOnly = true;
                themedDataGrid.Background = Brushes.Gray;
            }
            else if (dataEntry.IsReadOnly == "false")
                themedDataGrid.IsReadOnly = false;
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                themedDataGrid.SetBinding(DataGrid.IsReadOnlyProperty, bindingReadOnly);
            }

            // Row style triggers bind to the IsEnabled path of each row's data item and set the
            // row's IsEnabled to true or false when the path yields that value. Other values leave
            // rows unchanged.
            DataTrigger trigger1 = new DataTrigger()
            {
                Binding = new Binding(dataEntry.IsEnabled),
                Value = true
            };
            Setter setter1 = new Setter
            {
                Property = Control.IsEnabledProperty,
                Value = true,
            };
            trigger1.Setters.Add(setter1);
            themedGridRowStyle.Triggers.Add(trigger1);

            DataTrigger trigger2 = new DataTrigger()
            {
                Binding = new Binding(dataEntry.IsEnabled),
                Value = false
            };
            Setter setter2 = new Setter
            {
                Property = Control.IsEnabledProperty,
                Value = false,
            };
            trigger2.Setters.Add(setter2);
            themedGridRowStyle.Triggers.Add(trigger2);


            // The table spans five columns from Caption in its row.
            Grid.SetColumnSpan(themedDataGrid, 5);
            Grid.SetColumn(themedDataGrid, (int)EColDataGrid.Caption);
            Grid.SetRow(themedDataGrid, j + k);
            dataGrid.Children.Add(themedDataGrid);

            // TableSelectedItem, when given, binds the grid's selected row to that path.
            if (!string.IsNullOrEmpty(dataEntry.TableSelectedItem))
            {
                Binding SelectItemBinding = new Binding(dataEntry.TableSelectedItem);
                themedDataGrid.SetBinding(Selector.SelectedItemProperty, SelectItemBinding);
            }

            // Walks the child entries: each j++ moves to the next entry and each k-- cancels it in
            // j + k, because children become columns and add no rows. The outer loop then resumes
            // after the last child.
            numberOfChildElements = dataEntry.NumberOfChilds;
            for (int x = 0; x < numberOfChildElements; x++)
            {
                j++;
                k--;
                dataEntry = dataBlock.ElementAt(j);

                // Comment and Table children throw ArgumentOutOfRangeException. Other unlisted
                // types are skipped without adding a column.
                switch (dataEntry.PropertyType)
                {
                    case DataEntry.EPropertyType.Numeric:
                    case DataEntry.EPropertyType.Text:
                        // The dynamicRows flag switches each column builder between plain text
                        // columns and template columns.
                        TableStdInput(dataEntry, themedDataGrid, dynamicRows);
                        break;

                    case DataEntry.EPropertyType.LengthParameter:
                        TableLengthParameter(dataEntry, themedDataGrid, dynamicRows);
                        break;

                    case DataEntry.EPropertyType.Boolean:
                        TableBoolean(dataEntry, themedDataGrid);
                        break;

                    case DataEntry.EPropertyType.ComboBox:
                        TableComboBox(dataEntry, themedDataGrid, dynamicRows);
                        break;

                    case DataEntry.EPropertyType.Hyperlink:
                        TableHyperlink(dataEntry, themedDataGrid);
                        break;

                    case DataEntry.EPropertyType.Comment:
                    case DataEntry.EPropertyType.Table:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Menu for interactive tables. Delete, Copy and Select All use the standard application
        /// commands, which the data grid handles itself.
        /// </summary>
        private ContextMenu ContextMenu4Table()
        {
            // New is handled by Command_NewTableRow and Command_CanNewTableRow, bound on each
            // interactive table in LeftTable.

            var contextMenu = new ContextMenu();

            var button_new = CreateMenuItem(GlobalCommands.NewTableRow, "New", @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/New16.png");
            contextMenu.Items.Add(button_new);

            var button_del = CreateMenuItem(ApplicationCommands.Delete, "Delete", @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/Delete16.png");
            contextMenu.Items.Add(button_del);
            contextMenu.Items.Add(new Separator());

            var button_copy = CreateMenuItem(ApplicationCommands.Copy, "Copy", @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/Copy16.png");
            contextMenu.Items.Add(button_copy);
            contextMenu.Items.Add(new Separator());

            var button_selall = CreateMenuItem(ApplicationCommands.SelectAll, "Select All");
            contextMenu.Items.Add(button_selall);

            return contextMenu;
        }

        /// <summary>
        /// Marks CanExecute as handled so outer elements do not decide it. New is allowed only when
        /// the sender is a themed grid, the selected row is not the new-item placeholder and the
        /// IGenericBaseViewModel in DataContext agrees; every other case yields false.
        /// </summary>
        private void Command_CanNewTableRow(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true; // Stop propagating CanExecute

            if (sender is GenericThemedDataGrid grid)
            {
                if (DataContext is IGenericBaseViewModel viewModel)
                {
                    e.CanExecute = grid.SelectedItem != CollectionView.NewItemPlaceholder
                        && viewModel.CanNewTableRow(sender);
                    return;
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Forwards the command to the view model. Without an IGenericBaseViewModel nothing
        /// happens.
        /// </summary>
        private void Command_NewTableRow(object sender, ExecutedRoutedEventArgs e)
        {
            if (sender is GenericThemedDataGrid)
            {
                if (DataContext is IGenericBaseViewModel viewModel)
                {
                    viewModel.NewTableRow(sender, e);
                    return;
                }
            }
        }

        /// <summary>
        /// Menu item with a 16 by 16 icon. The image stays empty when no icon path is given.
        /// </summary>
        private MenuItem CreateMenuItem(RoutedUICommand command, string headerText, string iconPath = null)
        {
            var icon = new Image { Width = 16, Height = 16 };
            if (!string.IsNullOrEmpty(iconPath))
            {
                // The path must be an absolute URI, because UriKind.Absolute is required here.
                icon.Source = new BitmapImage(new Uri(iconPath, UriKind.Absolute));
            }

            return new MenuItem
            {
                Icon = icon,
                Header = headerText,
                Command = command
            };
        }

        /// <summary>
        /// Hyperlink column bound to PropertyName. A cell style routes every Hyperlink.Click inside
        /// its cells to Hyperlink_Click, which forwards it to the view model.
        /// </summary>
        private void TableHyperlink(DataEntry dataEntry, GenericThemedDataGrid themedDataGrid)
        {
            Style hyperLinkStyle = new Style
            {
                Setters =
                {
                    new EventSetter(Hyperlink.ClickEvent, new RoutedEventHandler(Hyperlink_Click))
                }
            };
            DataGridHyperlinkColumn hyperlinkColumn = new DataGridHyperlinkColumn
            {
                Binding = new Binding(dataEntry.PropertyName),
                CellStyle = hyperLinkStyle
            };
            // A width of zero or less keeps the column's default width.
            if (dataEntry.TableColumnWidth > 0) hyperlinkColumn.Width = dataEntry.TableColumnWidth;
            themedDataGrid.Columns.Add(hyperlinkColumn);
        }

        /// <summary>
        /// Combo box column built from a FrameworkElementFactory, so each row gets its own combo
        /// box bound to its row item. In interactive tables the column is marked read-only and the
        /// combo box is not a tab stop.
        /// </summary>
        private void TableComboBox(DataEntry dataEntry, GenericThemedDataGrid themedDataGrid, bool dynamicRows)
        {
            //------------------------------ data ------------------------------//
            FrameworkElementFactory comboBoxTemplate = new FrameworkElementFactory(typeof(ComboBox));
            comboBoxTemplate.SetValue(
            FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            comboBoxTemplate.SetValue(
                Control.VerticalContentAlignmentProperty, VerticalAlignment.Center);

            object tooltip1 = Tooltip(dataEntry);
            if (tooltip1 != null) comboBoxTemplate.SetValue(FrameworkElement.ToolTipProperty, tooltip1);

            Binding bindingvalue;
            bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay };
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            // The selection binds to PropertyName on the row item and is written at once, unless
            // the entry is read-only.
            comboBoxTemplate.SetBinding(ComboBox.SelectedItemProperty, bindingvalue);

            Binding bindingcbisource;
            bindingcbisource = new Binding(dataEntry.ComboBoxItemsSource);
            bindingcbisource.Mode = BindingMode.OneWay;
            comboBoxTemplate.SetBinding(ComboBox.ItemsSourceProperty, bindingcbisource);

            // Selected value, value path and display path are set only when given, leaving the
            // combo box defaults otherwise.
            if (dataEntry.ComboBoxSelectedValue != null) comboBoxTemplate.SetValue(ComboBox.SelectedValueProperty, dataEntry.ComboBoxSelectedValue);
            if (dataEntry.ComboBoxSelectedValuePath != null) comboBoxTemplate.SetValue(ComboBox.SelectedValuePathProperty, dataEntry.ComboBoxSelectedValuePath);
            if (dataEntry.ComboBoxDisplayMemberPath != null) comboBoxTemplate.SetValue(ComboBox.DisplayMemberPathProperty, dataEntry.ComboBoxDisplayMemberPath);
            if (dynamicRows) comboBoxTemplate.SetValue(Control.IsTabStopProperty, false);

            // Read-only state maps onto IsEnabled. A binding path is negated.
            if (dataEntry.IsReadOnly == "true")
                comboBoxTemplate.SetValue(UIElement.IsEnabledProperty, false);
            else if (dataEntry.IsReadOnly == "false")
                comboBoxTemplate.SetValue(UIElement.IsEnabledProperty, true);
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly) { Converter = new NegateBoolConverter() };
                comboBoxTemplate.SetBinding(UIElement.IsEnabledProperty, bindingReadOnly);
            }

            if (dynamicRows)
            {
                // Both branches use the same header and cell template. Only the column's
                // IsReadOnly differs.
                DataGridTemplateColumn comboBoxColumn = new DataGridTemplateColumn
                {
                    HeaderTemplate = new DataTemplate { VisualTree = GenericTextBlock.TextBlockFactory(GenericTextBlock.CreateCaptionWithTooltip(dataEntry)) },
                    CellTemplate = new DataTemplate { VisualTree = comboBoxTemplate },
                    IsReadOnly = true
                };

                if (dataEntry.TableColumnWidth > 0) comboBoxColumn.Width = dataEntry.TableColumnWidth;
                themedDataGrid.Columns.Add(comboBoxColumn);
            }
            else
            {
                DataGridTemplateColumn comboBoxColumn = new DataGridTemplateColumn
                {
                    HeaderTemplate = new DataTemplate { VisualTree = GenericTextBlock.TextBlockFactory(GenericTextBlock.CreateCaptionWithTooltip(dataEntry)) },
                    CellTemplate = new DataTemplate { VisualTree = comboBoxTemplate }
                };

                if (dataEntry.TableColumnWidth > 0) comboBoxColumn.Width = dataEntry.TableColumnWidth;
                themedDataGrid.Columns.Add(comboBoxColumn);
            }
        }

        /// <summary>
        /// Check box column. IsReadOnly maps onto IsEnabled through NegateBoolConverter, because a
        /// check box has no read-only state, and every click is also forwarded through
        /// CheckBox_Click.
        /// </summary>
        private void TableBoolean(DataEntry dataEntry, GenericThemedDataGrid themedDataGrid)
        {
            //------------------------------ data ------------------------------//
            FrameworkElementFactory checkBoxTemplate = new FrameworkElementFactory(typeof(CheckBox));

            Binding bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay };
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            // Two-way with an immediate update, so a click reaches the row item at once.
            checkBoxTemplate.SetBinding(CheckBox.IsCheckedProperty, bindingvalue);

            checkBoxTemplate.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            // CheckBox derives from ButtonBase, so the ButtonBase click event exposed as
            // Button.ClickEvent catches its clicks.
            checkBoxTemplate.AddHandler(Button.ClickEvent, new RoutedEventHandler(CheckBox_Click));

            if (dataEntry.IsReadOnly == "true")
                checkBoxTemplate.SetValue(UIElement.IsEnabledProperty, false);
            else if (dataEntry.IsReadOnly == "false")
                checkBoxTemplate.SetValue(UIElement.IsEnabledProperty, true);
            else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
            {
                Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly) { Converter = new NegateBoolConverter() };
                checkBoxTemplate.SetBinding(UIElement.IsEnabledProperty, bindingReadOnly);
            }

            GenericTextBlock.CreateCaption(dataEntry);
            Tooltip(dataEntry);

            // The header shows the caption and its tooltip.
            DataGridTemplateColumn checkBoxColumn = new DataGridTemplateColumn
            {
                HeaderTemplate = new DataTemplate { VisualTree = GenericTextBlock.TextBlockFactory(GenericTextBlock.CreateCaptionWithTooltip(dataEntry)) },
                CellTemplate = new DataTemplate { VisualTree = checkBoxTemplate }
            };

            if (dataEntry.TableColumnWidth > 0) checkBoxColumn.Width = dataEntry.TableColumnWidth;
            themedDataGrid.Columns.Add(checkBoxColumn);
        }

        /// <summary>
        /// Length column whose binding comes from LengthParameterUnit. Interactive tables use a
        /// text column with the TableDynamicColumn cell style; other tables use a template column
        /// with a styled TextBox in each cell.
        /// </summary>
        private void TableLengthParameter(DataEntry dataEntry, GenericThemedDataGrid themedDataGrid, bool dynamicRows)
        {
            Binding bindingvalue;
            bindingvalue = LengthParameterUnit(dataEntry);

            DataGridColumn numericColumn = null;
            if (dynamicRows)
            {
                numericColumn = new DataGridTextColumn
                {
                    HeaderTemplate = new DataTemplate { VisualTree = GenericTextBlock.TextBlockFactory(GenericTextBlock.CreateCaptionWithTooltip(dataEntry)) },
                    Binding = bindingvalue,
                    ElementStyle = new StyleClone("ElementStyleNumeric").Style,
                    CellStyle = new StyleClone("TableDynamicColumn").Style
                };
                if (dataEntry.IsReadOnly == "true")
                    numericColumn.IsReadOnly = true;
                else if (dataEntry.IsReadOnly == "false")
                    numericColumn.IsReadOnly = false;
                else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
                {
                    // A DataGridColumn is not in the visual tree and has no DataContext, so the
                    // binding goes through this control: Source = this with the path
                    // "DataContext." + IsReadOnly, so "IsLocked" becomes DataContext.IsLocked.
                    Binding binding = new Binding("DataContext." + dataEntry.IsReadOnly) { Source = this };
                    BindingOperations.SetBinding(numericColumn, DataGridColumn.IsReadOnlyProperty, binding);
                }
            }
            else
            {
                // In template columns the text box is always shown, so the cell needs no separate
                // edit mode.
                FrameworkElementFactory numericTemplate = new FrameworkElementFactory(typeof(TextBox));
                numericTemplate.SetValue(FrameworkElement.StyleProperty, new StyleClone("TableTextBoxNumeric").Style);

                numericTemplate.SetBinding(TextBox.TextProperty, bindingvalue);


                if (dataEntry.IsReadOnly == "true")
                    numericTemplate.SetValue(TextBoxBase.IsReadOnlyProperty, true);
                else if (dataEntry.IsReadOnly == "false")
                    numericTemplate.SetValue(TextBoxBase.IsReadOnlyProperty, false);
                else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
                {
                    Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                    // Here the binding is on the cell's TextBox and resolves against the row item.
                    numericTemplate.SetBinding(TextBoxBase.IsReadOnlyProperty, bindingReadOnly);
                }

                numericColumn = new DataGridTemplateColumn
                {
                    HeaderTemplate = new DataTemplate { VisualTree = GenericTextBlock.TextBlockFactory(GenericTextBlock.CreateCaptionWithTooltip(dataEntry)) },
                    CellTemplate = new DataTemplate { VisualTree = numericTemplate },
                    CellStyle = new StyleClone("TableCellColumn").Style
                };
            }

            // A width of zero or less keeps the column's default width.
            if (dataEntry.TableColumnWidth > 0) numericColumn.Width = dataEntry.TableColumnWidth;
            themedDataGrid.Columns.Add(numericColumn);
        }

        /// <summary>
        /// Numeric or Text column. Interactive tables get a text column that cannot be reordered,
        /// resized or sorted, with the numeric element style for Numeric. Other tables get a
        /// template column whose TextBox style depends on the type. Both bind with LostFocus
        /// updates and the standard validation rules.
        /// </summary>
        private void TableStdInput(DataEntry dataEntry, GenericThemedDataGrid themedDataGrid, bool dynamicRows)
        {
            //------------------------------ data ------------------------------//
            DataGridColumn numericColumn = null;
            if (dynamicRows)
            {
                numericColumn = new DataGridTextColumn
                {
                    HeaderTemplate = new DataTemplate { VisualTree = GenericTextBlock.TextBlockFactory(GenericTextBlock.CreateCaptionWithTooltip(dataEntry)) },
                    CanUserReorder = false,
                    CanUserResize = false,
                    CanUserSort = false,
                    CellStyle = new StyleClone("TableDynamicColumn").Style,
                };
                if (dataEntry.PropertyType == DataEntry.EPropertyType.Numeric)
                    ((DataGridBoundColumn)numericColumn).ElementStyle = new StyleClone("ElementStyleNumeric").Style;

                Binding bindingvalue;
                bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, ValidatesOnExceptions = true, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, Mode = BindingMode.TwoWay };
                if (dataEntry.IsReadOnly == "true")
                    bindingvalue.Mode = BindingMode.OneWay;

                AddValidationRules(bindingvalue, dataEntry);

                // Only Numeric entries get the fixed-decimal format, so 2 gives "0.00".
                if (dataEntry.PropertyDecimals.HasValue && dataEntry.PropertyType == DataEntry.EPropertyType.Numeric)
                    bindingvalue.StringFormat = "0." + new string('0', dataEntry.PropertyDecimals.Value);

                ((DataGridBoundColumn)numericColumn).Binding = bindingvalue;

                if (dataEntry.IsReadOnly == "true")
                    numericColumn.IsReadOnly = true;
                else if (dataEntry.IsReadOnly == "false")
                    numericColumn.IsReadOnly = false;
                else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
                {
                    // The same DataContext route through this control as in TableLengthParameter,
                    // for the same reason.
                    Binding bindingReadOnly = new Binding("DataContext." + dataEntry.IsReadOnly) { Source = this };
                    BindingOperations.SetBinding(numericColumn, DataGridColumn.IsReadOnlyProperty, bindingReadOnly);
                }
            }
            else
            {
                // The TextBox style differs for numeric and text cells.
                FrameworkElementFactory numericTemplate = new FrameworkElementFactory(typeof(TextBox));
                if (dataEntry.PropertyType == DataEntry.EPropertyType.Numeric)
                    numericTemplate.SetValue(FrameworkElement.StyleProperty, new StyleClone("TableTextBoxNumeric").Style);
                else
                    numericTemplate.SetValue(FrameworkElement.StyleProperty, new StyleClone("TableTextBoxText").Style);

                Binding bindingvalue;
                bindingvalue = new Binding(dataEntry.PropertyName) { NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, NotifyOnValidationError = true, ValidatesOnExceptions = true, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, Mode = BindingMode.TwoWay };
                if (dataEntry.IsReadOnly == "true")
                    bindingvalue.Mode = BindingMode.OneWay;

                if (dataEntry.PropertyDecimals.HasValue && dataEntry.PropertyType == DataEntry.EPropertyType.Numeric)
                    bindingvalue.StringFormat = "0." + new string('0', dataEntry.PropertyDecimals.Value);


                // The rules are added before the binding is attached to the template.
                AddValidationRules(bindingvalue, dataEntry);

                numericTemplate.SetBinding(TextBox.TextProperty, bindingvalue);


                if (dataEntry.IsReadOnly == "true")
                    numericTemplate.SetValue(TextBoxBase.IsReadOnlyProperty, true);
                else if (dataEntry.IsReadOnly == "false")
                    numericTemplate.SetValue(TextBoxBase.IsReadOnlyProperty, false);
                else if (!string.IsNullOrEmpty(dataEntry.IsReadOnly))
                {
                    Binding bindingReadOnly = new Binding(dataEntry.IsReadOnly);
                    numericTemplate.SetBinding(TextBoxBase.IsReadOnlyProperty, bindingReadOnly);
                }

                numericColumn = new DataGridTemplateColumn
                {
                    HeaderTemplate = new DataTemplate { VisualTree = GenericTextBlock.TextBlockFactory(GenericTextBlock.CreateCaptionWithTooltip(dataEntry)) },
                    CellTemplate = new DataTemplate { VisualTree = numericTemplate },
                    CellStyle = new StyleClone("TableCellColumn").Style,
                };
            }

            // A width of zero or less keeps the column's default width.
            if (dataEntry.TableColumnWidth > 0) numericColumn.Width = dataEntry.TableColumnWidth;
            themedDataGrid.Columns.Add(numericColumn);
        }

        /// <summary>
        /// Builds the two-way Expression binding for length columns. Units m, [m], mm and [mm] get
        /// LengthExpressionConverter with format 0.000 unless PropertyDecimals sets the digits, so
        /// 1 gives 0.0; other units get no converter. The standard validation rules are added last.
        /// </summary>
        private Binding LengthParameterUnit(DataEntry dataEntry)
        {
            Binding bindingvalue = new Binding(dataEntry.PropertyName + ".Expression");

            if (dataEntry.PropertyUnit.ToString() == "m" || dataEntry.PropertyUnit.ToString() == "[m]")
            {
                string StringFormat;
                if (!dataEntry.PropertyDecimals.HasValue)
                    StringFormat = "0.000";
                else
                    StringFormat = "0." + new string('0', dataEntry.PropertyDecimals.Value);

                bindingvalue.Converter = new LengthExpressionConverter
                {
                    StringFormat = StringFormat,
                    DisplayUnit = "m"
                };
            }
            if (dataEntry.PropertyUnit.ToString() == "mm" || dataEntry.PropertyUnit.ToString() == "[mm]")
            {
                string StringFormat;
                if (!dataEntry.PropertyDecimals.HasValue)
                    StringFormat = "0.000";
                else
                    StringFormat = "0." + new string('0', dataEntry.PropertyDecimals.Value);

                bindingvalue.Converter = new LengthExpressionConverter
                {
                    StringFormat = StringFormat,
                    DisplayUnit = "mm"
                };
            }

            // Errors from exceptions are reported, and the source is updated on LostFocus. A
            // read-only entry binds one way.
            bindingvalue.NotifyOnSourceUpdated = true;
            bindingvalue.NotifyOnTargetUpdated = true;
            bindingvalue.NotifyOnValidationError = true;
            bindingvalue.ValidatesOnExceptions = true;
            bindingvalue.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            bindingvalue.Mode = BindingMode.TwoWay;
            if (dataEntry.IsReadOnly == "true")
                bindingvalue.Mode = BindingMode.OneWay;

            AddValidationRules(bindingvalue, dataEntry);
            return bindingvalue;
        }

        /// <summary>
        /// Highlight color handed to the validation rules. A fixed RGB value is passed through
        /// ColorExtensions.GammaCorrection with factor 0.8, and the color is computed again on each
        /// call.
        /// </summary>
        public static Color GetColorMissing()
        {
            return ColorExtensions.GammaCorrection(Color.FromRgb(255, 183, 183), 0.8);
        }

        /// <summary>
        /// Binds the background of the control to a color showing whether the value equals its default.
        /// </summary>
        private void ApplyDefaultValueColor(Control control, DataEntry dataEntry, string valuePath)
        {
            // Nothing is bound without a control, an entry or a value path.
            if (control == null || dataEntry == null || string.IsNullOrEmpty(valuePath))
                return;

            // The converter receives the model, the current value and PropertyNameKey as its
            // parameter. An empty PropertyModelPath uses ".", the DataContext itself, as the
            // model.
            MultiBinding colorBinding = new MultiBinding
            {
                Converter = new DefaultValueColorConverter(),
                ConverterParameter = dataEntry.PropertyNameKey,
                Mode = BindingMode.OneWay
            };
            string modelPath = dataEntry.PropertyModelPath;
            colorBinding.Bindings.Add(new Binding(string.IsNullOrEmpty(modelPath) ? "." : modelPath) { Mode = BindingMode.OneWay });
            colorBinding.Bindings.Add(new Binding(valuePath) { Mode = BindingMode.OneWay });
            // The background is bound one way, so the color only follows the model and the value.
            control.SetBinding(Control.BackgroundProperty, colorBinding);

            // refresh the color when the theme changes
            EventHandler themeChangedHandler = (s, e) =>
            {
                // Re-runs the converter through the control's dispatcher, so the color is
                // recomputed after a theme change.
                control.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BindingOperations.GetMultiBindingExpression(control, Control.BackgroundProperty)?.UpdateTarget();
                }));
            };
            // ThemeManager's event is static and would keep the control referenced, so the handler
            // is removed when the control unloads.
            ThemeManager.CurrentThemeChanged += themeChangedHandler;
            control.Unloaded += (s, e) =>
            {
                ThemeManager.CurrentThemeChanged -= themeChangedHandler;
            };
        }

        /// <summary>
        /// Puts the default value back into the text box when it is left empty.
        /// </summary>
        private void ApplyResetToDefaultWhenEmpty(TextBox control, DataEntry dataEntry)
        {
            if (control == null || dataEntry == null)
                return;

            // PreviewLostKeyboardFocus fires before the box loses focus, so the default text is in
            // place when the LostFocus binding update writes to the source.
            control.PreviewLostKeyboardFocus += (sender, e) =>
            {
                TextBox textBox = sender as TextBox;
                if (textBox == null)
                    return;
                // Only an empty or whitespace-only text is replaced.
                if (!string.IsNullOrWhiteSpace(textBox.Text))
                    return;

                // The model is found from the text box's DataContext along PropertyModelPath. A
                // missing model or a null default leaves the text unchanged.
                GenericDataBaseModel.GenericDataBaseModel model = ResolveModel(textBox.DataContext, dataEntry.PropertyModelPath);
                if (model == null)
                    return;

                string defaultValue = model.GetDefaultValue(dataEntry.PropertyNameKey);
                if (defaultValue == null)
                    return;

                textBox.Text = defaultValue;
            };
        }

        /// <summary>
        /// Follows a dot-separated path of public properties by reflection, so "Design.Hull" reads
        /// DataContext.Design.Hull. Any null step or unknown property returns null, as does a final
        /// object that is not a GenericDataBaseModel. An empty path returns the DataContext itself
        /// when it is one.
        /// </summary>
        private static GenericDataBaseModel.GenericDataBaseModel ResolveModel(object dataContext, string modelPath)
        {
            if (dataContext == null)
                return null;

            object current = dataContext;
            if (!string.IsNullOrEmpty(modelPath))
            {
                foreach (string part in modelPath.Split('.'))
                {
                    if (current == null)
                        return null;

                    // GetProperty looks up a public instance property by exact name.
                    PropertyInfo property = current.GetType().GetProperty(part);
                    if (property == null)
                        return null;

                    current = property.GetValue(current, null);
                }
            }
            return current as GenericDataBaseModel.GenericDataBaseModel;
        }

        /// <summary>
        /// Adds three fixed rules first, flagging values at or above 1e99, values at or below -1e99
        /// and NaN. It then adds one rule for each item in the entry's ValidationRuleValueKindList.
        /// Every rule also runs when the source updates the target.
        /// </summary>
        private void AddValidationRules(Binding binding, DataEntry dataEntry)
        {
            ValidationRuleValue validationRule2 = new ValidationRuleValue(new ValidationRuleValueKind(1e99, ValidationRuleValueKind.EKind.EKind_GE, "input value infinite"), GetColorMissing())
            {
                ValidatesOnTargetUpdated = true
            };
            binding.ValidationRules.Add(validationRule2);

            ValidationRuleValue validationRule3 = new ValidationRuleValue(new ValidationRuleValueKind(-1e99, ValidationRuleValueKind.EKind.EKind_LE, "input value infinite"), GetColorMissing())
            {
                ValidatesOnTargetUpdated = true
            };
            binding.ValidationRules.Add(validationRule3);

            ValidationRuleValue validationRule4 = new ValidationRuleValue(new ValidationRuleValueKind(double.NaN, ValidationRuleValueKind.EKind.EKind_NaN, "input value NaN"), GetColorMissing())
            {
                ValidatesOnTargetUpdated = true
            };
            binding.ValidationRules.Add(validationRule4);

            // The entry's own rules run after the fixed ones, in list order.
            foreach (var ValidationRule in dataEntry.ValidationRuleValueKindList)
            {
                ValidationRuleValue validationRule = new ValidationRuleValue(ValidationRule, GetColorMissing())
                {
                    ValidatesOnTargetUpdated = true
                };
                binding.ValidationRules.Add(validationRule);
            }
        }

        /// <summary>
        /// Forwards check box clicks from table cells when DataContext implements
        /// IGenericGlobalDataBaseViewModel. Otherwise nothing happens.
        /// </summary>
        public void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is IGenericGlobalDataBaseViewModel viewModel)
                viewModel.CheckBox_Click(sender, e);
        }

        /// <summary>
        /// Forwards hyperlink clicks from table cells in the same way.
        /// </summary>
        public void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is IGenericGlobalDataBaseViewModel viewModel)
                viewModel.Hyperlink_Click(sender, e);
        }

        /// <summary>
        /// Called at the end of OnApplyTemplate. It does nothing without an
        /// IGenericGlobalDataBaseViewModel DataContext.
        /// </summary>
        public void OnTemplateApplyPost()
        {
            if (DataContext is IGenericGlobalDataBaseViewModel viewModel)
                viewModel.OnTemplateApplyPost();
        }

        private static bool ValidateItemsSourceDataChanged(object value)
        {
            return true;
        }

        private void OnItemsSourceDataChanged(DependencyPropertyChangedEventArgs args)
        {
            RaiseEvent(new ItemsSourceDataChangedEventArgs(ItemsSourceDataChangedEvent));
        }

        public System.Windows.Input.ICommand PrintCommand { get; private set; }

        /// <summary>
        /// Publishes a print request that names this control as the ancestor. Every
        /// GenericDataControl receives it, and those for which this control is themselves or a
        /// logical ancestor print themselves.
        /// </summary>
        public void Print()
        {
            _eventAggregator.Publish(new GenericDataControlPrint(this));
        }

        /// <summary>
        /// Walks the logical Parent chain from this control. When the message's Ancestor is neither
        /// this control nor any parent, the message is ignored.
        /// </summary>
        public void Print(GenericDataControlPrint genericDataControlPrint)
        {
            FrameworkElement parent = this;
            bool found = parent == genericDataControlPrint.Ancestor;
            while (!found && parent != null)
            {
                found = parent == genericDataControlPrint.Ancestor;
                parent = parent.Parent as FrameworkElement;
            }
            if (!found) return;

            // A cancelled dialog ends printing.
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == false) return;

            // Pages use the printer's printable area, with margins of 30 left and right and 20 top
            // and bottom.
            Size scaledPrintableArea = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
            GenericDataControlDocumentPaginator dataControlDocumentPaginator = new GenericDataControlDocumentPaginator(this, Title, scaledPrintableArea, new Thickness(30, 20, 30, 20));

            // The order is fixed: GeneratePrintData runs before PrintDocument, and
            // ReconnectElements after it.
            dataControlDocumentPaginator.GeneratePrintData();
            printDialog.PrintDocument(dataControlDocumentPaginator, Title);
            dataControlDocumentPaginator.ReconnectElements();
        }

        /// <summary>
        /// Acts only while the control is loaded and has an ErrorCaseSource. For each registered
        /// input whose Key is in the message's dictionary, status Validate re-runs the rules on the
        /// current text without writing it, and any other status ordered at or below UpdateSource
        /// pushes the text to the source, which validates as well. Keys missing from the dictionary
        /// are left alone.
        /// </summary>
        public void Validate(GenericDataControlValidate genericDataControlValidate)
        {
            if (IsLoaded && ErrorCaseSource != null)
            {
                foreach (ErrorEntry errorEntry in ErrorCaseSource)
                {
                    GenericDataControlValidate.ValidateStatus validateStatus = GenericDataControlValidate.ValidateStatus.None;
                    if (genericDataControlValidate.ValidateDictonary.TryGetValue(errorEntry.Key, out validateStatus))
                    {
                        // The expression belongs to the text binding that LeftStdInput set up for
                        // this entry.
                        BindingExpression bindingExpression = errorEntry.TextBox.GetBindingExpression(TextBox.TextProperty);
                        if (validateStatus == GenericDataControlValidate.ValidateStatus.Validate)
                            bindingExpression.ValidateWithoutUpdate();
                        else if (validateStatus <= GenericDataControlValidate.ValidateStatus.UpdateSource)
                            bindingExpression.UpdateSource();
                    }
                        
                }
            }
        }

        /// <summary>
        /// Forwards toolbar button clicks when DataContext implements IGenericToolbarBaseViewModel.
        /// </summary>
        public void ToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is IGenericToolbarBaseViewModel viewModel)
                viewModel.ToolbarButton_Click(sender, e);
        }

        /// <summary>
        /// Forwards selection changes of interactive themed grids to an IGenericBaseViewModel
        /// DataContext.
        /// </summary>
        public void DataGrid_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (sender is GenericThemedDataGrid grid)
            {
                if (DataContext is IGenericBaseViewModel viewModel)
                    viewModel.TableSelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Forwards lost-focus events of themed grids that have TableRefreshOnLostFocus set to an
        /// IGenericBaseViewModel DataContext.
        /// </summary>
        public void DataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is GenericThemedDataGrid grid)
            {
                if (DataContext is IGenericBaseViewModel viewModel)
                    viewModel.TableLostFocus(sender, e);
            }
        }
    }
}
