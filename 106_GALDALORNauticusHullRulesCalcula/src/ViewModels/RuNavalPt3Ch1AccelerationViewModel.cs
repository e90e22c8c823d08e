/*
 * Presents a ship's acceleration results as an editable property grid plus a chart of the Ax, Ay
 * and Az curves against X/L position. A model handed to the constructor or arriving through a
 * selection message goes to the base Init, which leads to DoInit: it creates ChartData, draws the
 * curves, picks the combo box entry matching the stored factor and builds the grid groups. After
 * that, DoRefresh redraws the chart and rebuilds the general ship data list, but only when
 * RulesData.Refresh reports that the property change needs it. The combo box selection and
 * RulesData.mRuNaval_fQSect5 stay in step through the RuNavalPropFactor5_2 setter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Messages;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.GenericDataControl;
using ActiproSoftware.Windows.Data;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// The base class supplies thisModel, RulesData, PropertyList and the Init/Refresh plumbing
    /// that calls the Do* overrides below.
    /// </summary>
    public class RuNavalPt3Ch1AccelerationViewModel:RulesBaseViewModel<RuNavalPt3Ch1AccelerationModel>
    {
        /// <summary>
        /// Leaves the view model without a model; nothing is built until Init runs, for example
        /// from DoSelectionChanged.
        /// </summary>
        public RuNavalPt3Ch1AccelerationViewModel()
        {
        }

        /// <summary>
        /// Constructor that calls the Init method.
        /// </summary>
        /// <param name="model">Model containing the data that is presented in View</param>
        public RuNavalPt3Ch1AccelerationViewModel(RuNavalPt3Ch1AccelerationModel model)
        {
            // Init is what eventually calls DoInit, so the chart and property list exist only
            // after this constructor returns.
            Init(model);
        }

        /// <summary>
        /// Null here means no grid row is selected.
        /// </summary>
        private object _selectedEntry;

        // Indicates which entry is selected in the grid
        public object SelectedEntry
        {
            // Hands bindings WPF's UnsetValue sentinel instead of null while nothing is selected.
            get { return (_selectedEntry == null ? DependencyProperty.UnsetValue : _selectedEntry); }
            set
            {
                if (_selectedEntry != value)
                {
                    // The grid's blank new-row placeholder is never stored, so choosing it keeps
                    // the previous selection.
                    if (value != CollectionView.NewItemPlaceholder)
                    {
                        _selectedEntry = value;
                    }
                }
                // Raised even when the value was unchanged or rejected, so the view re-reads the
                // kept selection; DoPropertyChanged reacts to this name.
                RaisePropertyChanged("SelectedEntry");
            }
        }

        /// <summary>
        /// Backing field for the combo box choice; it stays null until
        /// UpdateModelViewDependingOnData finds a match.
        /// </summary>
        RuNavalPropFactor5_2Class _ruNavalPropFactor5_2;

        /// <summary>
        /// Maps the stored integer back to a list item: the first entry whose enum value cast to
        /// int equals mRuNaval_fQSect5 wins. If none matches, the current selection is left
        /// untouched.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            foreach (RuNavalPropFactor5_2Class fn in RuNavalPropFactor5_2Class.RuNavalPropFactor5_2List)
            {
                if ((int)fn.RuNavalPropFactor5_2Type == thisModel.RulesData.mRuNaval_fQSect5)
                {
                    // Goes through the setter, which writes the same integer back and raises the
                    // change notification for the combo box.
                    RuNavalPropFactor5_2 = fn;
                    return;
                }
            }

        }

        public RuNavalPropFactor5_2Class RuNavalPropFactor5_2
        {
            get { return _ruNavalPropFactor5_2; }
            set
            {
                _ruNavalPropFactor5_2 = value;
                // The setter dereferences the new value, so it needs a non-null item; the enum is
                // stored as its integer value.
                thisModel.RulesData.mRuNaval_fQSect5 = (int)_ruNavalPropFactor5_2.RuNavalPropFactor5_2Type;
                RaisePropertyChanged("RuNavalPropFactor5_2");
            }
        }

        public bool MCREnabled { get; set; }

        public bool MbEnabled { get; set; }

        #region Chart

        #region Properties

        /// <summary>
        /// XmlIgnore keeps the chart collections out of XML serialization, so they are always
        /// rebuilt from the rules data.
        /// </summary>
        [XmlIgnore]
        public XYChartCollection XYChartAxCollection { get; set; } = new XYChartCollection("Ax", ChartMarkerShapeKind.Circle);

        [XmlIgnore]
        public XYChartCollection XYChartAyCollection { get; set; } = new XYChartCollection("Ay", ChartMarkerShapeKind.Circle);

        [XmlIgnore]
        public XYChartCollection XYChartAzCollection { get; set; } = new XYChartCollection("Az", ChartMarkerShapeKind.Circle);

        /// <summary>
        /// ChartData for plotting All-GraghData
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Set to 600 in GeneratePropertyList and read when the chart is drawn, so only draws after
        /// that call use it.
        /// </summary>
        private long _chartWidth;

        #region Methods

        /// <summary>
        /// Method for creating the acceleration curves
        /// </summary>
        private void CreateAccelerationGraph(RulesData rulesData)
        {
            // ChartData must already exist; DoInit creates it before the first draw.
            ChartData.Reset();
            ChartData.XTitle = @"X/L- position";
            ChartData.YTitle = @"Ax/Az";
            ChartData.YTitleRight = @"Ay";
            ChartData.Width = _chartWidth;
            // Height is fixed while the width comes from _chartWidth.
            ChartData.Height = 400;
            // The X/L position is shown to two decimals and the acceleration to three, so an Az of
            // 0.41237 shows as 0.412.
            string tooltipForAzCurveString = "{0}\nX-Pos: {1:F2} [X/L]\nAz: {2:F3} ";
            string tooltipForAxCurveString = "{0}\nX-Pos: {1:F2} [X/L]\nAx: {2:F3} ";
            string tooltipForAyCurveString = "{0}\nX-Pos: {1:F2} [X/L]\nAy: {2:F3} ";

            // Emptied before refilling so that repeated refreshes don't pile up duplicate points.
            XYChartAxCollection.Clear();
            XYChartAyCollection.Clear();
            XYChartAzCollection.Clear();

            // Each graph entry adds one point to each of the three curves, keyed by its section
            // and X/L position.
            foreach (RulesData.AccelerationGraphEntry dataEntry in RulesData.AccelerationGraph)
            {
                ChartData.AddXYChartEntry(XYChartAzCollection, dataEntry.Section, dataEntry.XdL, dataEntry.Az,
                    tooltipForAzCurveString);
                ChartData.AddXYChartEntry(XYChartAxCollection, dataEntry.Section, dataEntry.XdL, dataEntry.Ax,
                    tooltipForAxCurveString);
                // Only the Ay call passes true; Ay is also the curve placed on the right axis in
                // the chart entry.
                ChartData.AddXYChartEntry(XYChartAyCollection, dataEntry.Section, dataEntry.XdL, dataEntry.Ay,
                    tooltipForAyCurveString, true);
            }
            // Axis intervals are computed after all points have been added, so this must follow
            // the loop.
            ChartData.CalcInterval(false, true);
            ChartData.CalcInterval(true, true);
            // Bindings are told only after all three collections and ChartData are complete.
            RaisePropertyChanged("XYChartAxCollection");
            RaisePropertyChanged("XYChartAzCollection");
            RaisePropertyChanged("XYChartAyCollection");
            RaisePropertyChanged("ChartData");
        }
        #endregion
        #endregion
        #endregion
        #region Methods

        /// <summary>
        /// Called when selection has changed
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Check type of selection
            if (selMessage.Selected is RuNavalPt3Ch1AccelerationModel)
            {
                // Yes it was, call base Init method
                Init(selMessage.Selected as RuNavalPt3Ch1AccelerationModel);
            }
        }

        /// <summary>
        /// Initializes the ViewModel
        /// </summary>
        protected override void DoInit()
        {
            // Created first because both the graph and the chart entry in GeneratePropertyList
            // read ChartData.
            ChartData = new XYChartData(null);
            CreateAccelerationGraph(RulesData);
            // Runs after the model is set, so the combo box reflects the stored factor.
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            // The grid groups are built before base.DoInit finishes initialization.
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        /// Method called when the active property changes
        /// </summary>
        /// <param name="sender">The object that has raised the event</param>
        /// <param name="e">The event args which contains the data</param>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selected entry changed, update element so it will be rendered
            if (e.PropertyName == "SelectedEntry")
            {
                // Only a change of the selected grid row triggers a refresh here; other property
                // names are ignored.
                Refresh(e.PropertyName);
            }
        }

        /// <summary>
        /// Refreshes the data on screen
        /// </summary>
        /// <param name="propertyName">The property name that has changed</param>
        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs first; RulesData.Refresh then decides whether the dependent
            // views need rebuilding.
            base.DoRefresh(propertyName);
            if (RulesData.Refresh(thisModel, propertyName))
            {
                // The ship data list, chart and PropertyList notification are only redone when
                // Refresh returns true.
                GenerateGeneralShipDataList();
                CreateAccelerationGraph(thisModel.RulesData);
                RaisePropertyChanged("PropertyList");
                if (RulesData.IsPerformValidation)
                {
                    // Validation errors are matched against the changed property only when
                    // RulesData asks for validation.
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }

        /// <summary>
        /// Creates the overview list for presentation in the gridview
        /// </summary>
        void GenerateGeneralShipDataList()
        {
            // Cleared first so that each refresh lists the seven general ship values exactly once.
            RulesData.RulesGeneralShipDataList.Clear();
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mScantLen", RulesData.mScantLen);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mCB", RulesData.mCB);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mDelta", RulesData.mDelta);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mBreadth", RulesData.mBreadth);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mV0", RulesData.mV0);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRSA", RulesData.mRSA);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mN_years", RulesData.mN_years);
        }

        /// <summary>
        /// Creates the list of input/output data
        /// </summary>
        protected override string CreateItemList()
        {
            // Builds semicolon-separated "Label->field" pairs, giving
            // ";L->mScantLen;Depth->mDepth;..." with the base class list appended at the end.
            return ";" + "L->mScantLen" +
                ";" + "Depth->mDepth" +
                ";" + "x/L->mXdL" +
                ";" + "CB->mCB" +
                ";" + "Breadth->mBreadth" +
                ";" + "V0->mV0" +
                ";" + "n->mN_years" +
                ";" + "Delta->mDelta" +
                ";" + "TH->mRuYacht_TH" +
                ";" + "GZ->mGZ" +
                ";" + "RSA->mRSA" +
                base.CreateItemList();
        }

        /// <summary>
        /// Builds four groups in display order: inputs, chart, read-only results and rule messages.
        /// When the base generation fails, only the item list is set and false is returned without
        /// adding any groups.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // Create the actual item list for input/output of data (this has to be early)
            if (!base.GeneratePropertyList())
            {
                // Base generation failed, set the item list
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            // The input group uses the same result header resource as the later result group.
            ItemGroup g = new ItemGroup() { GroupHeader = Properties.Resources.GH_Result};

            DataEntry e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mXPos")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            
            g.ItemsCollection.Add(e);

            e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mZPos")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            
            g.ItemsCollection.Add(e);

            // Bound by name to the RuNavalPropFactor5_2 property, so a pick in the combo box goes
            // through its setter into mRuNaval_fQSect5.
            e = new DataEntry(Properties.Resources.ResourceManager, "RuNavalPropFactor5_2")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "RuNavalPropFactor5_2.RuNavalPropFactor5_2List",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "RuNavalPropFactor5_2.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "mRuNaval_fQSect5"
            };
            g.ItemsCollection.Add(e);          
            PropertyList.Add(g);

            g = new ItemGroup() { GroupHeader = Properties.Resources.GH_Chart };

            // Curve collections are named by property name: Ax and Az on the left axis, Ay on the
            // right, matching the Y titles set in CreateAccelerationGraph.
            e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.AccelerationList")
            {
                ChartData = "ChartData",
                TooltipFunc = ChartData.GetTooltipFunc,
                PropertyType = DataEntry.EPropertyType.Chart,
                LegendHorizontalPosition = LegendHorizontalPosition.Left,
                LegendVerticalPosition = LegendVerticalPosition.Bottom,
                ShowTopTitle = false,
                LeftYCurves= "XYChartAxCollection;XYChartAzCollection",
                RightYCurves="XYChartAyCollection"
            };
            g.ItemsCollection.Add(e);
            // Takes effect at the next CreateAccelerationGraph call, such as the one in DoRefresh.
            _chartWidth = 600;
            PropertyList.Add(g);

            g = new ItemGroup() { GroupHeader = Properties.Resources.GH_Result };

            // The computed values for the chosen position are shown read-only.
            e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mXdL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            g.ItemsCollection.Add(e);

            e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mAx")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            g.ItemsCollection.Add(e);

            e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mAy")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            g.ItemsCollection.Add(e);

            e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mAz")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            g.ItemsCollection.Add(e);

            PropertyList.Add(g);

            g = new ItemGroup(){GroupHeader = Properties.Resources.GH_RuleInfo};

            e = new DataEntry(Properties.Resources.ResourceManager, "RulesData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                IsReadOnly = "true"
            };
            g.ItemsCollection.Add(e);
            PropertyList.Add(g);

            // The item list is set on both the success path and the failure path.
            RulesData.ActualItemList = CreateItemList();


            return true;
        }
        #endregion
    }
}
