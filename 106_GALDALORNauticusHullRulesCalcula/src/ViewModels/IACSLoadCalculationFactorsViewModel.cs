/*
 * Backs a property-grid page for IACS load calculation factors. It builds the grid's item groups
 * from DataEntry descriptors bound by path strings. It also fills two XY charts, one for load
 * calculation factor curves and one for hull girder wave loads, from the graph lists held by
 * RulesData.IACSLoadCalculationFactorsModel. DoInit creates the chart data objects first and then
 * the property list, because the chart entries in that list read tooltip functions from those
 * objects. Later changes reach DoRefresh, which rebuilds both charts and re-raises PropertyList
 * only when RulesData.Refresh reports a change. Three combo-box properties translate between list
 * items and the selectors stored on RulesData, and two of those selectors set chart titles and
 * curve labels.
 */
using ActiproSoftware.Windows.Controls.Charts;
using ActiproSoftware.Windows.Controls.Charts.Palettes;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// The generic argument ties this view model to IACSLoadCalculationFactorsModel; RulesData and
    /// thisModel come from the base class and carry the values that every grid entry and chart
    /// reads.
    /// </summary>
    public class IACSLoadCalculationFactorsViewModel : RulesBaseViewModel<IACSLoadCalculationFactorsModel>
    {
        /// <summary>
        /// Holds the last accepted table row; it stays null until the setter accepts a real row,
        /// and the getter turns that null into DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// Set to 600 in GeneratePropertyList; both chart builders read _LCFsChartWidth for their
        /// chart Width.
        /// </summary>
        private long _LCFsChartWidth;
        private long _HullGirderChartWidth;
        /// <summary>
        /// Backing fields for the three combo-box selections; each is written only through its
        /// property setter, which also copies the selection's type into RulesData.
        /// </summary>
        private IACS_EDW_ShortComboBoxClass _IACS_EDW_ShortComboBoxType;
        private IACS_CWVetcComboBoxClass _IACS_CWVetcComboBoxType;
        private IACS_SagHogComboBoxClass _IACS_SagHogComboBoxType;

        #region Constructors

        public IACSLoadCalculationFactorsViewModel()
            : base()
        {
        }

        /// <summary>
        /// Passes the model straight to Init, so a view model built this way starts from that
        /// model's data instead of waiting for a selection message.
        /// </summary>
        public IACSLoadCalculationFactorsViewModel(IACSLoadCalculationFactorsModel model)
        {
            Init(model);
        }

        #endregion

        #region Properties

        public object SelectedEntry
        {
            // Bound as the table's TableSelectedItem in LCFTable; returning
            // DependencyProperty.UnsetValue instead of null lets a WPF binding treat "no row yet"
            // as unset rather than as a null value.
            get =>
                _selectedEntry ??
                DependencyProperty.UnsetValue;
            set
            {
                // The collection view's new-item placeholder row and null are rejected, so
                // clicking the empty row or clearing the selection keeps the previous entry.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder && value != null)
                {
                    _selectedEntry = value;
                }

                // Raised even when the value was rejected, so listeners re-read the stored entry
                // and the bound control returns to it.
                RaisePropertyChanged("SelectedEntry");
            }
        }

        /// <summary>
        /// This property contains the chart control data.
        /// </summary>
        [XmlIgnore]
        public XYChartData LCFsChartData { get; set; }
        /// <summary>
        /// As with LCFsChartData, XmlIgnore keeps the chart object out of XML serialization; DoInit
        /// replaces it with a new instance on every run.
        /// </summary>
        [XmlIgnore]
        public XYChartData HullGirderChartData { get; set; }
        

        /// <summary>
        /// The four LCF series; CreateLCFGraph overwrites these collection names with labels
        /// derived from the selected EDW short type before adding points.
        /// </summary>
        [XmlIgnore]
        public XYChartCollection XYChartLCFsCollection1 { get; set; } = new XYChartCollection("LCF1", ChartMarkerShapeKind.Diamond);
        [XmlIgnore]
        public XYChartCollection XYChartLCFsCollection2 { get; set; } = new XYChartCollection("LCF2", ChartMarkerShapeKind.Diamond);
        [XmlIgnore]
        public XYChartCollection XYChartLCFsCollection3 { get; set; } = new XYChartCollection("LCF3", ChartMarkerShapeKind.Diamond);
        [XmlIgnore]
        public XYChartCollection XYChartLCFsCollection4 { get; set; } = new XYChartCollection("LCF4", ChartMarkerShapeKind.Diamond);

        /// <summary>
        /// The hull-girder series also start with LCF names; CreateHullGirderGraph renames them
        /// MWV-lc, QWV-lc, MWH-lc and MWT-lc before adding points.
        /// </summary>
        [XmlIgnore]
        public XYChartCollection XYChartHullGirderCollection1 { get; set; } = new XYChartCollection("LCF1", ChartMarkerShapeKind.Diamond);
        [XmlIgnore]
        public XYChartCollection XYChartHullGirderCollection2 { get; set; } = new XYChartCollection("LCF2", ChartMarkerShapeKind.Diamond);
        [XmlIgnore]
        public XYChartCollection XYChartHullGirderCollection3 { get; set; } = new XYChartCollection("LCF3", ChartMarkerShapeKind.Diamond);
        [XmlIgnore]
        public XYChartCollection XYChartHullGirderCollection4 { get; set; } = new XYChartCollection("LCF4", ChartMarkerShapeKind.Diamond);

        #endregion Properties

        #region Overriden functions
        /// <summary>
        /// Only a selection of this page's own model type re-initialises it; any other selected
        /// object leaves the current data and charts in place.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is IACSLoadCalculationFactorsModel )
            {
                Init((IACSLoadCalculationFactorsModel)selMessage.Selected);
            }
        }

        protected override void DoInit()
        {
            // The chart data objects must exist before GeneratePropertyList runs, because its
            // chart entries read LCFsChartData.GetTooltipFunc and
            // HullGirderChartData.GetTooltipFunc when they are built.
            LCFsChartData = new XYChartData();
            CreateLCFGraph(RulesData);

            HullGirderChartData = new XYChartData();
            CreateHullGirderGraph(RulesData);

            // Matches the three combo-box properties to the selectors stored on RulesData before
            // the grid is generated, so the combo boxes open on the saved choices.
            UpdateModelViewDependingOnData();

            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        /// Only a SelectedEntry change is forwarded to Refresh here; this override ignores every
        /// other property name.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Make sure to refresh the property grid dynamically according to the
            // changes the user has made to the model's variables.
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
        }

        /// <summary>
        /// Receives the name of the changed property. RulesData.Refresh decides from thisModel and
        /// that name whether anything changed, and all the rebuilding below is skipped when it
        /// returns false.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            // Check if data has been changed
            if (RulesData.Refresh(thisModel, propertyName))
            {
                // Update Graph according current mIACS-table
                CreateLCFGraph(thisModel.RulesData);
                // Both charts are rebuilt on every accepted change, because the selectors on
                // RulesData drive chart titles and curve labels as well as the plotted data.
                CreateHullGirderGraph(thisModel.RulesData);

                // Call the property grid control re-populating.
                RaisePropertyChanged("PropertyList");

                //Highlight if there is error
                if (RulesData.IsPerformValidation)
                {
                    // Highlighting runs only when RulesData.IsPerformValidation is set and a
                    // change was accepted, and it receives the changed property's name.
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }

        protected override string CreateItemList()
        {
            // Returns semicolon-separated "label->field" pairs for this page, such as "CB->mCB",
            // with the base class's list appended after them; GeneratePropertyList stores the
            // result in RulesData.ActualItemList.
            return ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ" + base.CreateItemList();
        }

        #endregion

        #region protected functions

        private void CreateToolbarItem()
        {
        }

        public override void ToolbarButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Adds a read-only table entry followed by its column entries. NumberOfChilds = 23 equals
        /// the entries added after it: fxL, two each for HSM, HSA and FSM, and four each for BSR,
        /// BSP, OST and OSA (1 + 6 + 16 = 23). Adding or removing a column leaves that count out of
        /// step unless it is changed as well.
        /// </summary>
        private void LCFTable(string iName, ItemGroup itemGroup)
        {
            // TableSelectedItem names this view model's SelectedEntry property as the target for
            // the row selection.
            DataEntry entry = new DataEntry(Properties.Resources.ResourceManager, iName)
            {
                NumberOfChilds = 23,
                PropertyType = DataEntry.EPropertyType.Table,
                TableSelectedItem = "SelectedEntry",
                TableIsInteractive = false,
            };
            itemGroup.ItemsCollection.Add(entry);

            // Every column is a read-only Notice entry 60 wide; the column keys follow the same
            // load case groups that CreateLCFGraph uses for curve labels.
            entry = new DataEntry(Properties.Resources.ResourceManager, "fxL")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "HSM1")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "HSM2")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "HSA1")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "HSA2")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "FSM1")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "FSM2")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            // BSR, BSP, OST and OSA each get four columns with P and S suffixes, against two for
            // HSM, HSA and FSM, in the same way that CreateLCFGraph fills four labels only for
            // those groups.
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSR1P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSR2P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSR1S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSR2S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSP1P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSP2P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSP1S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "BSP2S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Properties.Resources.ResourceManager, "OST1P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "OST2P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "OST1S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "OST2S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "OSA1P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "OSA2P")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "OSA1S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "OSA2S")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                TableColumnWidth = 60,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
        }

        /// <summary>
        /// Fills PropertyList with four item groups in turn: the default inputs, the rule results
        /// with the one-line LCF table, the two charts with the full LCF table, and the rule
        /// messages.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // When the base class reports that it did not build its list, only the item list is
            // published, no groups are added, and false goes back to the caller.
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }
            CreateToolbarItem();
            ItemGroup itemGroup = null;
            DataEntry entry = null;

            #region Default
            itemGroup = new ItemGroup()
            {
                GroupHeader = Properties.Resources.ResourceManager.GetString("")
            };

            // Entries bind through paths that start with "RulesData."; mXPos and mTLC are editable
            // numbers. AutoPropertyChangeRefresh is set on the inputs and on the first notices,
            // while the entries from mCBLC to mTr are marked read-only instead.
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mXPos")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mXdL")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mTLC")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mDisplLC")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mAwLC")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mKrLC")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mGMLC")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mCBLC")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mCwpLC")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mfBL")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mfTLLC")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mTr")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            // The two boolean flags for strength and fatigue assessment also refresh the grid
            // automatically when they are toggled.
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mIsStrengthAssessment")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mIsFatigueAssessment")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            // Binds to the IACS_CWVetcComboBoxType property and matches and displays items by
            // Name. The items path goes through the current selection, so the list resolves only
            // once UpdateModelViewDependingOnData has set one. The chosen type becomes the LCF
            // chart's Y title.
            entry = new DataEntry(Properties.Resources.ResourceManager, "IACS_CWVetcComboBoxType")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "IACS_CWVetcComboBoxType.IACS_CWVetcComboBoxList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "IACS_CWVetcComboBoxType.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "mIACS_CWVetcType"
            };
            itemGroup.ItemsCollection.Add(entry);

            // The sag/hog selector follows the same pattern and writes mIACS_SagHogType through
            // its property setter; neither chart builder reads that value.
            entry = new DataEntry(Properties.Resources.ResourceManager, "IACS_SagHogComboBoxType")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "IACS_SagHogComboBoxType.IACS_SagHogComboBoxList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "IACS_SagHogComboBoxType.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "mIACS_SagHogType"
            };
            itemGroup.ItemsCollection.Add(entry);

            PropertyList.Add(itemGroup);

            #endregion Default

            #region ItemGroup
            // Results group: the EDW short type selector placed here picks the curve labels for
            // the LCF chart and the Y title for the hull-girder chart.
            itemGroup = new ItemGroup()
            {
                GroupHeader = Properties.Resources.ResourceManager.GetString("GH_RuleResults")
            };

            entry = new DataEntry(Properties.Resources.ResourceManager, "IACS_EDW_ShortComboBoxType")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "IACS_EDW_ShortComboBoxType.IACS_EDW_ShortComboBoxList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "IACS_EDW_ShortComboBoxType.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "mIACS_EDW_ShortType"
            };
            itemGroup.ItemsCollection.Add(entry);

            // The one-line variant of the LCF table, bound to RulesData.IACS_LCFsTableOneLine,
            // sits under the selector; the full table follows the charts in the next group.
            LCFTable("RulesData.IACS_LCFsTableOneLine", itemGroup);
            PropertyList.Add(itemGroup);

            itemGroup = new ItemGroup()
            {
                GroupHeader = Properties.Resources.ResourceManager.GetString("")
            };

            // ChartData names the property that holds the chart object, and the curve lists name
            // the series properties separated by semicolons; all four LCF series share the left Y
            // axis.
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.IACS_LCFsList")
            {
                ChartData = "LCFsChartData",
                TooltipFunc = LCFsChartData.GetTooltipFunc,
                PropertyType = DataEntry.EPropertyType.Chart,
                LegendHorizontalPosition = LegendHorizontalPosition.Right,
                LegendVerticalPosition = LegendVerticalPosition.Center,
                ShowTopTitle = true,
                LeftYCurves = "XYChartLCFsCollection1;XYChartLCFsCollection2;XYChartLCFsCollection3;XYChartLCFsCollection4",
                RightYCurves = ""
            };
            itemGroup.ItemsCollection.Add(entry);
            // Both chart builders read this width for their chart Width and pick it up the next
            // time they run.
            _LCFsChartWidth = 600;

            // Three hull-girder series go on the left axis and the QWV series (collection 2) on
            // the right. This matches the only AddXYChartEntry call in CreateHullGirderGraph that
            // passes true as its last argument.
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.IACS_HullGirderList")
            {
                ChartData = "HullGirderChartData",
                TooltipFunc = HullGirderChartData.GetTooltipFunc,
                PropertyType = DataEntry.EPropertyType.Chart,
                LegendHorizontalPosition = LegendHorizontalPosition.Right,
                LegendVerticalPosition = LegendVerticalPosition.Center,
                ShowTopTitle = true,
                LeftYCurves = "XYChartHullGirderCollection1;XYChartHullGirderCollection3;XYChartHullGirderCollection4",
                RightYCurves = "XYChartHullGirderCollection2"
            };
            itemGroup.ItemsCollection.Add(entry);
            _HullGirderChartWidth = 600;

            LCFTable("RulesData.IACS_LCFsTable", itemGroup);
            PropertyList.Add(itemGroup);

            itemGroup = new ItemGroup()
            {
                GroupHeader = Properties.Resources.ResourceManager.GetString("GH_RuleInfo")
            };

            // Rule messages are listed as a read-only table at the end of the page.
            entry = new DataEntry(Properties.Resources.ResourceManager, "RulesData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            PropertyList.Add(itemGroup);

            #endregion

            // Publishing the item list after the groups are built keeps RulesData.ActualItemList
            // set on the success path as well as the early-return path.
            RulesData.ActualItemList = CreateItemList();
            return true;
        }

        /// <summary>
        /// This function creates the chart control data.
        /// </summary>
        private void CreateHullGirderGraph(RulesData rulesData)
        {
            // Starts from Reset on the existing chart object, and the four series are cleared
            // below, so each call plots only the current graph entries.
            HullGirderChartData.Reset();
            HullGirderChartData.XTitle = "x position (x/L)";
            // The Y title is the display name of the selected EDW short type; the int stored on
            // RulesData is cast back to the enum for GetName.
            HullGirderChartData.YTitle =
                IACS_EDW_ShortComboBoxClass.GetName((IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType)rulesData.mIACS_EDW_ShortType);
            HullGirderChartData.YTitleRight = "";
            // The Width comes from _LCFsChartWidth, the same field the LCF chart uses, and the
            // height is fixed at 400.
            HullGirderChartData.Width = _LCFsChartWidth;
            HullGirderChartData.Height = 400;

            // Each format string has three placeholders, with two decimals (F2) on the fxL line
            // and three (F3) on the value line; each series labels its value with its own load
            // name.
            string lcfToolTip = "{0}\nfxL: {1:F2}\nMWV: {2:F3}";
            string structuralWaveShearForceToolTip = "{0}\nfxL: {1:F2}\nQWV: {2:F3}";
            string structuralWaveVerticalBendingHorizontalToolTip = "{0}\nfxL: {1:F2}\nMWH: {2:F3}";
            string structuralWaveTorsionalBendingToolTip = "{0}\nfxL: {1:F2}\nMWT: {2:F3}";

            // Series are cleared before they are renamed and refilled, so points from an earlier
            // selection never remain.
            XYChartHullGirderCollection1.Clear();
            XYChartHullGirderCollection2.Clear();
            XYChartHullGirderCollection3.Clear();
            XYChartHullGirderCollection4.Clear();

            XYChartHullGirderCollection1.CollectionName = "MWV-lc";
            XYChartHullGirderCollection2.CollectionName = "QWV-lc";
            XYChartHullGirderCollection3.CollectionName = "MWH-lc";
            XYChartHullGirderCollection4.CollectionName = "MWT-lc";

            // Points are read from the RulesData property, while the rulesData parameter only
            // supplies the title; DoInit passes RulesData and DoRefresh passes
            // thisModel.RulesData.
            foreach (IACSLoadCalculationFactorsModel.IACS_HullGirderGraphEntry thisEntry in RulesData.IACSLoadCalculationFactorsModel.IACS_HullGirderGraph)
            {
                // Each graph entry adds one point to each of the four series, at XdL and labelled
                // by Section, so all series keep the same point count.
                HullGirderChartData.AddXYChartEntry(XYChartHullGirderCollection1, thisEntry.Section, thisEntry.XdL, thisEntry.MWV, lcfToolTip, false);
                // Only the shear force point passes true, and this is the same series that the
                // chart entry lists under RightYCurves.
                HullGirderChartData.AddXYChartEntry(XYChartHullGirderCollection2, thisEntry.Section, thisEntry.XdL, thisEntry.QWV, structuralWaveShearForceToolTip, true);
                HullGirderChartData.AddXYChartEntry(XYChartHullGirderCollection3, thisEntry.Section, thisEntry.XdL, thisEntry.MWH, structuralWaveVerticalBendingHorizontalToolTip, false);
                HullGirderChartData.AddXYChartEntry(XYChartHullGirderCollection4, thisEntry.Section, thisEntry.XdL, thisEntry.MWT, structuralWaveTorsionalBendingToolTip, false);
            }

            // CalcInterval is called here once with each value of its first flag, whereas the LCF
            // chart calls it once with both flags false.
            HullGirderChartData.CalcInterval(false, true);
            HullGirderChartData.CalcInterval(true, true);

            // Each Y range is scaled by 1.1 at both ends. For example, YMin = -2 and YMax = 5 give
            // -2.2 to 5.5, and the right axis is scaled the same way from YMinRight and YMaxRight.
            HullGirderChartData.SetRangeY(HullGirderChartData.YMin * 1.1, HullGirderChartData.YMax * 1.1);
            HullGirderChartData.SetRangeYRight(HullGirderChartData.YMinRight * 1.1, HullGirderChartData.YMaxRight * 1.1);

            // Raising these names lets bindings on the series and on the chart data pick up the
            // rebuilt contents, since the auto-properties raise nothing themselves.
            RaisePropertyChanged("XYChartHullGirderCollection1");
            RaisePropertyChanged("XYChartHullGirderCollection2");
            RaisePropertyChanged("XYChartHullGirderCollection3");
            RaisePropertyChanged("XYChartHullGirderCollection4");
            RaisePropertyChanged("HullGirderChartData");
        }

        /// <summary>
        /// This function creates the chart control data.
        /// </summary>
        private void CreateLCFGraph(RulesData rulesData)
        {
            // Get graph labels
            string hsmIntermediateLCF = "N/A";
            // Curves 3 and 4 keep "N/A" unless the selected type belongs to a four-member group:
            // BSR, BSP, OST or OSA.
            string hsmStrengthLCF = "N/A";
            string hsaIntermediateLCF = "N/A";
            string hsaStrengthLCF = "N/A";

            LCFsChartData.Reset();
            LCFsChartData.XTitle = "x position (x/L)";
            // Unlike the hull-girder chart, the LCF chart takes its Y title from the CWVetc
            // selector on the parameter.
            LCFsChartData.YTitle = IACS_CWVetcComboBoxClass.GetName((IACS_CWVetcComboBoxClass.eIACS_CWVetcComboBoxType)rulesData.mIACS_CWVetcType);
            LCFsChartData.YTitleRight = "";
            LCFsChartData.Width = _LCFsChartWidth;
            LCFsChartData.Height = 400;

            // All four tooltips start the same; the "EDW" text in each is replaced below by that
            // curve's label.
            string LCF_1PToolTip = "{0}\nfxL: {1:F2}\nEDW: {2:F3}";
            string LCF_2PToolTip = "{0}\nfxL: {1:F2}\nEDW: {2:F3}";
            string LCF_1SToolTip = "{0}\nfxL: {1:F2}\nEDW: {2:F3}";
            string LCF_2SToolTip = "{0}\nfxL: {1:F2}\nEDW: {2:F3}";

            #region set LFC name
            // Both members of a pair give the same labels, so HSM_1 or HSM_2 labels curves 1 and 2
            // "HSM-1" and "HSM-2". A type that matches none of the branches leaves all four labels
            // as "N/A".
            if ((rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.HSM_1)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.HSM_2))
            {
                hsmIntermediateLCF = "HSM-1";
                hsmStrengthLCF = "HSM-2";
            }
            else if ((rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.HSA_1)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.HSA_2))
            {
                hsmIntermediateLCF = "HSA-1";
                hsmStrengthLCF = "HSA-2";
            }
            else if ((rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.FSM_1)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.FSM_2))
            {
                hsmIntermediateLCF = "FSM-1";
                hsmStrengthLCF = "FSM-2";
            }
            else if ((rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSR_1P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSR_2P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSR_1S)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSR_2S))
            {
                // In four-member groups the P labels go to curves 1 and 2 and the S labels to
                // curves 3 and 4; any BSR selection gives BSR-1P, BSR-2P, BSR-1S and BSR-2S.
                hsmIntermediateLCF = "BSR-1P";
                hsmStrengthLCF = "BSR-2P";
                hsaIntermediateLCF = "BSR-1S";
                hsaStrengthLCF = "BSR-2S";
            }
            else if ((rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSP_1P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSP_2P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSP_1S)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.BSP_2S))
            {
                hsmIntermediateLCF = "BSP-1P";
                hsmStrengthLCF = "BSP-2P";
                hsaIntermediateLCF = "BSP-1S";
                hsaStrengthLCF = "BSP-2S";
            }
            else if((rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OST_1P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OST_2P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OST_1S)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OST_2S))
            {
                hsmIntermediateLCF = "OST-1P";
                hsmStrengthLCF = "OST-2P";
                hsaIntermediateLCF = "OST-1S";
                hsaStrengthLCF = "OST-2S";
            }
            else if ((rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OSA_1P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OSA_2P)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OSA_1S)
                || (rulesData.mIACS_EDW_ShortType == (int)IACS_EDW_ShortComboBoxClass.eIACS_EDW_ShortComboBoxType.OSA_2S))
            {
                hsmIntermediateLCF = "OSA-1P";
                hsmStrengthLCF = "OSA-2P";
                hsaIntermediateLCF = "OSA-1S";
                hsaStrengthLCF = "OSA-2S";
            }
            #endregion

            #region Replace LCF name
            // With a BSR type, LCF_1SToolTip becomes "{0}\nfxL: {1:F2}\nBSR-1S: {2:F3}"; with an
            // HSM type, the two S tooltips read "N/A" in place of "EDW".
            LCF_1PToolTip = LCF_1PToolTip.Replace("EDW", hsmIntermediateLCF);
            LCF_2PToolTip = LCF_2PToolTip.Replace("EDW", hsmStrengthLCF);
            LCF_1SToolTip = LCF_1SToolTip.Replace("EDW", hsaIntermediateLCF);
            LCF_2SToolTip = LCF_2SToolTip.Replace("EDW", hsaStrengthLCF);
            #endregion

            XYChartLCFsCollection1.Clear();
            XYChartLCFsCollection2.Clear();
            XYChartLCFsCollection3.Clear();
            XYChartLCFsCollection4.Clear();

            // The same labels become the series names, so the legend and the tooltips always
            // agree.
            XYChartLCFsCollection1.CollectionName = hsmIntermediateLCF;
            XYChartLCFsCollection2.CollectionName = hsmStrengthLCF;
            XYChartLCFsCollection3.CollectionName = hsaIntermediateLCF;
            XYChartLCFsCollection4.CollectionName = hsaStrengthLCF;

            // As in the hull-girder chart, points come from the RulesData property while rulesData
            // only sets the title.
            foreach (IACSLoadCalculationFactorsModel.IACS_LCFsGraphEntry thisEntry in RulesData.IACSLoadCalculationFactorsModel.IACS_LCFsGraph)
            {
                LCFsChartData.AddXYChartEntry(XYChartLCFsCollection1, thisEntry.Section, thisEntry.XdL, thisEntry.LCF_1, LCF_1PToolTip, false);
                LCFsChartData.AddXYChartEntry(XYChartLCFsCollection2, thisEntry.Section, thisEntry.XdL, thisEntry.LCF_2, LCF_2PToolTip, false);

                // A third-curve value at or below -1e+65 is not plotted. Instead, the series
                // repeats LCF_1 with the first curve's tooltip, so every series still gets one
                // point per entry.
                if (thisEntry.LCF_3 > -1e+65)
                {
                    LCFsChartData.AddXYChartEntry(XYChartLCFsCollection3, thisEntry.Section, thisEntry.XdL, thisEntry.LCF_3, LCF_1SToolTip, false);
                }
                else
                {
                    LCFsChartData.AddXYChartEntry(XYChartLCFsCollection3, thisEntry.Section, thisEntry.XdL, thisEntry.LCF_1, LCF_1PToolTip, false);
                }

                // Curve 4 follows the same rule and falls back to LCF_2 with the second curve's
                // tooltip.
                if (thisEntry.LCF_4 > -1e+65)
                {
                    LCFsChartData.AddXYChartEntry(XYChartLCFsCollection4, thisEntry.Section, thisEntry.XdL, thisEntry.LCF_4, LCF_2SToolTip, false);
                }
                else
                {
                    LCFsChartData.AddXYChartEntry(XYChartLCFsCollection4, thisEntry.Section, thisEntry.XdL, thisEntry.LCF_2, LCF_2PToolTip, false);
                }
            }

            LCFsChartData.CalcInterval(false, false);

            // Only the left range is set here, scaled by 1.1 at both ends; for example, YMin -0.5
            // and YMax 1.0 become -0.55 and 1.1.
            LCFsChartData.SetRangeY(LCFsChartData.YMin * 1.1, LCFsChartData.YMax * 1.1);

            RaisePropertyChanged("XYChartLCFsCollection1");
            RaisePropertyChanged("XYChartLCFsCollection2");
            RaisePropertyChanged("XYChartLCFsCollection3");
            RaisePropertyChanged("XYChartLCFsCollection4");
            RaisePropertyChanged("LCFsChartData");
        }

        #endregion

        /// <summary>
        /// For each of the three selectors, finds the list item whose type equals the value stored
        /// on RulesData and assigns it through the property. The setter writes the same value back
        /// and raises a change. When no item matches, the property keeps whatever it held before.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            //IACS_EDW_ShortType
            foreach (IACS_EDW_ShortComboBoxClass item in IACS_EDW_ShortComboBoxClass.IACS_EDW_ShortComboBoxList)
            {
                // The EDW and CWVetc selectors are stored as int, so the enum is cast for the
                // comparison, and the first match ends the loop.
                if ((int)item.IACS_EDW_ShortComboBoxType == thisModel.RulesData.mIACS_EDW_ShortType)
                {
                    IACS_EDW_ShortComboBoxType = item;
                    break;
                }
            }

            //IACS_CWVetcType
            foreach (IACS_CWVetcComboBoxClass item1 in IACS_CWVetcComboBoxClass.IACS_CWVetcComboBoxList)
            {
                if ((int)item1.IACS_CWVetcComboBoxType == thisModel.RulesData.mIACS_CWVetcType)
                {
                    IACS_CWVetcComboBoxType = item1;
                    break;
                }
            }

            // The sag/hog value is compared and later assigned without an int cast, because the
            // setter stores the enum value directly.
            foreach (IACS_SagHogComboBoxClass item1 in IACS_SagHogComboBoxClass.IACS_SagHogComboBoxList)
            {
                if (item1.IACS_SagHogComboBoxType == thisModel.RulesData.mIACS_SagHogType)
                {
                    IACS_SagHogComboBoxType = item1;
                    break;
                }
            }
        }

        /// <summary>
        /// Hides an inherited member of the same name; the grid's combo box binds to it by name.
        /// The setter stores the chosen enum as an int in mIACS_EDW_ShortType, which the next
        /// rebuild of either chart reads for labels and title.
        /// </summary>
        public new IACS_EDW_ShortComboBoxClass IACS_EDW_ShortComboBoxType
        {
            get => _IACS_EDW_ShortComboBoxType;
            set
            {
                _IACS_EDW_ShortComboBoxType = value;
                // Written before the notification, so code that reacts to the change already sees
                // the new selector on RulesData.
                thisModel.RulesData.mIACS_EDW_ShortType = (int)_IACS_EDW_ShortComboBoxType.IACS_EDW_ShortComboBoxType;
                RaisePropertyChanged("IACS_EDW_ShortComboBoxType");
            }
        }

        /// <summary>
        /// Same pattern; the stored int in mIACS_CWVetcType becomes the LCF chart's Y title on the
        /// next rebuild.
        /// </summary>
        public new IACS_CWVetcComboBoxClass IACS_CWVetcComboBoxType
        {
            get => _IACS_CWVetcComboBoxType;
            set
            {
                _IACS_CWVetcComboBoxType = value;
                thisModel.RulesData.mIACS_CWVetcType = (int)_IACS_CWVetcComboBoxType.IACS_CWVetcComboBoxType;
                RaisePropertyChanged("IACS_CWVetcComboBoxType");
            }
        }

        /// <summary>
        /// Same pattern for sag/hog; the enum value goes into mIACS_SagHogType without conversion.
        /// </summary>
        public new IACS_SagHogComboBoxClass IACS_SagHogComboBoxType
        {
            get => _IACS_SagHogComboBoxType;
            set
            {
                _IACS_SagHogComboBoxType = value;
                thisModel.RulesData.mIACS_SagHogType = _IACS_SagHogComboBoxType.IACS_SagHogComboBoxType;
                RaisePropertyChanged("IACS_SagHogComboBoxType");
            }
        }
    }
}
