/*
 * Builds the editing view for a yacht hull-girder loads rule check: an input group, two line
 * charts, a read-only results group and a rule-message box, all bound to the model's RulesData.
 * Initialisation creates both chart data holders, fills them from RulesData's two graph lists,
 * loads data and then builds the property list that references those holders. On each refresh that
 * RulesData reports as effective, the general-ship-data list and both charts are rebuilt and
 * bindings are notified. Chart series and chart data are bound by property name strings, so those
 * property names must stay in step with the strings used in GeneratePropertyList.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Specialises RulesBaseViewModel for RuYachtPt3Ch3Sect3HullGirderLoadsModel and adds chart
    /// collections that the generic data control finds by property name.
    /// </summary>
    public class RuYachtPt3Ch3Sect3HullGirderLoadsViewModel : RulesBaseViewModel<RuYachtPt3Ch3Sect3HullGirderLoadsModel>
    {
        #region PROPERTIES
        public RuYachtPt3Ch3Sect3HullGirderLoadsViewModel()
            : base()
        {
        }

        /// <summary>
        /// Starts initialisation right away with the given model; the parameterless constructor
        /// leaves that to a later Init call, for example from a selection change.
        /// </summary>
        public RuYachtPt3Ch3Sect3HullGirderLoadsViewModel(RuYachtPt3Ch3Sect3HullGirderLoadsModel model)
            : base()
        {
            Init(model);
        }

        #region Overrideables

        /// <summary>
        /// Re-initialises only when the selected object is this model type, so selections of any
        /// other kind leave the current view unchanged.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RuYachtPt3Ch3Sect3HullGirderLoadsModel)
            {
                this.Init(selMessage.Selected as RuYachtPt3Ch3Sect3HullGirderLoadsModel);
            }
        }
        /// <summary>
        /// Backing field for SelectedEntry; null means nothing is selected.
        /// </summary>
        private object _selectedEntry;

        /// <summary>
        /// The order matters: both chart data holders must exist before the graphs are built,
        /// because CreateMomentsGraph calls Reset on them, and before GeneratePropertyList, which
        /// reads their GetTooltipFunc.
        /// </summary>
        protected override void DoInit()
        {
           
            MomentsChartData = new XYChartData();
            CreateMomentsGraph(RulesData);

            VerticalMomentsChartData = new XYChartData();
            CreateVerticalMomentsGraph(RulesData);

            UpdateModelViewDependingOnData();

            RulesData.GetCsisData();

            // Runs after the charts and data are loaded, so the chart entries it creates point at
            // populated holders.
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        /// Only a change to SelectedEntry causes a refresh; other property changes are ignored
        /// here.
        /// </summary>
        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEntry")
            {
                this.Refresh(e.PropertyName);
            }
        }

        /// <summary>
        /// The base refresh runs first; the charts and lists are rebuilt only when
        /// RulesData.Refresh returns true for this model and property.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            if (RulesData.Refresh(this.thisModel, propertyName))
            {
                // Rebuilt on every effective refresh so the ship data summary shows the current
                // values.
                GenerateGeneralShipDataList();

                CreateMomentsGraph(thisModel.RulesData);
                CreateVerticalMomentsGraph(thisModel.RulesData);

                RaisePropertyChanged("PropertyList");

                // Error matching runs only when validation is switched on, and always after the
                // new results are in place.
                if (this.RulesData.IsPerformValidation)
                {
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }
        /// <summary>
        /// Clears the list first, so repeated refreshes replace the five entries instead of adding
        /// them again.
        /// </summary>
        private void GenerateGeneralShipDataList()
        {
            RulesData.RulesGeneralShipDataList.Clear();
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mScantLen", RulesData.mScantLen);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mCB", RulesData.mCB);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mBreadth", RulesData.mBreadth);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mV0", RulesData.mV0);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRSA", RulesData.mRSA);
        }
        /// <summary>
        /// Returns a semicolon-separated list of "label-&gt;member" pairs, such as
        /// "L-&gt;mScantLen", with a leading ";" so the base class list can be appended directly.
        /// </summary>
        protected override string CreateItemList()
        {
            return
                ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ;RSA->mRSA"
                + base.CreateItemList();

        }
        /// <summary>
        /// When the base call returns false, only ActualItemList is set and no groups are added.
        /// Otherwise four groups are added in a fixed order: inputs, charts, results and rule
        /// messages.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            // The two inputs use AutoPropertyChangeRefresh, so changing the position selection or
            // the step count triggers a recalculation.
            ItemGroup group = new ItemGroup { GroupHeader = Resources.GH_Dummy }; 
            DataEntry entry = new DataEntry(Resources.ResourceManager, "RulesData.mXPos");
            entry.PropertyType = DataEntry.EPropertyType.ComboBox;
            entry.AutoPropertyChangeRefresh = "true";
            group.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuYacht_SLSteps");
            entry.PropertyType = DataEntry.EPropertyType.Numeric;
            entry.AutoPropertyChangeRefresh = "true";
            group.ItemsCollection.Add(entry);

            PropertyList.Add(group);

            // Graphs
            group = new ItemGroup { GroupHeader = Resources.GH_Chart };
            // The chart entry gives its ChartData and curve collections by property name, so
            // renaming MomentsChartData or the XYChart collections breaks the binding.
            entry = new DataEntry(Resources.ResourceManager, "RulesData.RuYacht_MomentsList");
            entry.ChartData = "MomentsChartData";
            entry.TooltipFunc = MomentsChartData.GetTooltipFunc;
            entry.PropertyType = DataEntry.EPropertyType.Chart;
            entry.LegendHorizontalPosition = LegendHorizontalPosition.Right;
            entry.LegendVerticalPosition = LegendVerticalPosition.Bottom;
            entry.ShowTopTitle = false;
            // The hog and sag series share the left Y axis and the horizontal moment series uses
            // the right one; this matches the true flag passed for that series in
            // CreateMomentsGraph.
            entry.LeftYCurves = "XYChartWhoggCollection;XYChartWsaggCollection";
            entry.RightYCurves = "XYChartWHCollection";
            group.ItemsCollection.Add(entry);
            //An increased wide for M0 chart
            _momentsChartWidth = 600;

            entry = new DataEntry(Resources.ResourceManager, "RulesData.RuYacht_VerticalMomentsList");
            entry.ChartData = "VerticalMomentsChartData";
            entry.TooltipFunc = VerticalMomentsChartData.GetTooltipFunc;
            entry.PropertyType = DataEntry.EPropertyType.Chart;
            entry.LegendHorizontalPosition = LegendHorizontalPosition.Right;
            entry.LegendVerticalPosition = LegendVerticalPosition.Bottom;
            entry.ShowTopTitle = false;
            entry.LeftYCurves = "XYChartVerticalWhoggCollection;XYChartVerticalWsaggCollection";
            entry.RightYCurves = "XYChartVerticalWHCollection";
            group.ItemsCollection.Add(entry);
            //An increased wide for vertical M0 chart
            _momentsChartWidth = 600;

            PropertyList.Add(group);

            //Result
            group = new ItemGroup { GroupHeader = Resources.GH_Result };
            // Every result is read-only and computed by RulesData; the user cannot edit it.
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mXdL");
            entry.PropertyType = DataEntry.EPropertyType.Numeric;
            entry.IsReadOnly = "true";
            group.ItemsCollection.Add(entry);
            // A two-column separator, so the entries that follow are placed by DataColumn: 0 for
            // hog or positive values, 1 for sag or negative values.
            entry = new DataEntry(""); entry.PropertyType = DataEntry.EPropertyType.Separator; entry.NumberOfDataColumns = 2; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "TX_HogMax"); entry.PropertyType = DataEntry.EPropertyType.Notice; entry.DataColumn = 0; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "TX_SagMin"); entry.PropertyType = DataEntry.EPropertyType.Notice; entry.DataColumn = 1; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mMWVhog"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 0; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mMWVsag"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 1; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mMWVfhog"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 0; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mMWVfsag"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 1; group.ItemsCollection.Add(entry);
            // Without a DataColumn, the horizontal value takes the full row under the two columns.
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mMWH"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; group.ItemsCollection.Add(entry);
            entry = new DataEntry(); entry.PropertyType = DataEntry.EPropertyType.Separator; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mQWVpos"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 0; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mQWVneg"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 1; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mQWVfpos"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 0; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mQWVfneg"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; entry.DataColumn = 1; group.ItemsCollection.Add(entry);
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mQWH"); entry.PropertyType = DataEntry.EPropertyType.Numeric; entry.IsReadOnly = "true"; group.ItemsCollection.Add(entry);
            PropertyList.Add(group);

            //Rule Messages
            group = new ItemGroup { GroupHeader = Resources.GH_RuleInfo };
            // Rule messages are shown as a read-only comment box in their own group.
            entry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages");
            entry.PropertyType = DataEntry.EPropertyType.Comment;
            entry.IsReadOnly = "true";
            group.ItemsCollection.Add(entry);
            PropertyList.Add(group);

            // Set on both the success path and the early-return path, so the item list is always
            // up to date.
            RulesData.ActualItemList = CreateItemList();

            return true;
        }
        #endregion
        #region Published Properties

        /// <summary>
        /// The selected entry
        /// </summary>
        public object SelectedEntry
        {
            // Returns DependencyProperty.UnsetValue instead of null, so WPF bindings treat "no
            // selection" as an unset value.
            get { return _selectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // The new-item placeholder row of a CollectionView is never stored as a selection.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                //fix for not reaching valueconverter value where no itemproperties
                RaisePropertyChanged("SelectedEntry");
            }
        }
        public bool MCREnabled { get; set; }
        public bool MbEnabled { get; set; }

        #endregion PROPERTIES
        #region Charts        
        /// <summary>
        /// MomentsChartData
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartData MomentsChartData { get; set; }
        /// <summary>
        /// XYChartWhoggCollection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartWhoggCollection { get; set; } = new XYChartCollection("hogg [MNm]", ChartMarkerShapeKind.Circle);
        /// <summary>
        /// XYChartWsaggCollection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartWsaggCollection { get; set; } = new XYChartCollection("sag [MNm]", ChartMarkerShapeKind.Circle);
        /// <summary>
        /// XYChartWHCollection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartWHCollection { get; set; } = new XYChartCollection("MWH [MNm]", ChartMarkerShapeKind.Circle);
        /// <summary>
        /// VerticalMomentsChartData
        /// </summary>
        public XYChartData VerticalMomentsChartData { get; set; }
        /// <summary>
        /// XYChartVerticalWhoggCollection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartVerticalWhoggCollection { get; set; } = new XYChartCollection("pos [MNm]", ChartMarkerShapeKind.Circle);
        /// <summary>
        /// XYChartVerticalWsaggCollection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartVerticalWsaggCollection { get; set; } = new XYChartCollection("neg [MNm]", ChartMarkerShapeKind.Circle);
        /// <summary>
        /// XYChartVerticalWHCollection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartVerticalWHCollection { get; set; } = new XYChartCollection("QWH [MNm]", ChartMarkerShapeKind.Circle);

        #endregion Charts
        
        /// <summary>
        /// Rebuilds the hog, sag and horizontal moment series from RulesData.RuYacht_MomentsGraph,
        /// one point per graph entry in each series.
        /// </summary>
        private void CreateMomentsGraph(RulesData rulesData)
        {
            // Reset and Clear both run before the entries are added, so a rebuild never keeps
            // points from an earlier calculation.
            MomentsChartData.Reset();
            MomentsChartData.XTitle = "X/L- position";
            MomentsChartData.YTitle = "MWV hog [MNm]";
            MomentsChartData.YTitleRight = "MWH [MNm]";
            MomentsChartData.Width = _momentsChartWidth;
            MomentsChartData.Height = 400;

            // Placeholders are section, X/L and value; for example, X/L 0.4567 and hog 123.6 show
            // as "0.46" and "124".
            string toolTipWhogg = "{0}\nX/L-Pos: {1:F2} [X/L]\nhogg: {2:F0} [MNm]";
            string toolTipWsagg = "{0}\nX/L-Pos: {1:F2} [X/L]\nsag: {2:F0} [MNm]";
            string toolTipWfhog = "{0}\nX/L-Pos: {1:F2} [X/L]\nMWH: {2:F0} [MNm]";

            XYChartWhoggCollection.Clear();
            XYChartWsaggCollection.Clear();
            XYChartWHCollection.Clear();

            foreach (RulesData.RuYacht_MomentsGraphEntry entry in RulesData.RuYacht_MomentsGraph)
            {
                MomentsChartData.AddXYChartEntry(XYChartWhoggCollection, entry.Section, entry.XdL, entry.Whogg, toolTipWhogg, false);
                MomentsChartData.AddXYChartEntry(XYChartWsaggCollection, entry.Section, entry.XdL, entry.Wsagg, toolTipWsagg, false);
                // The final true puts the horizontal moment on the right axis, which matches
                // RightYCurves in GeneratePropertyList.
                MomentsChartData.AddXYChartEntry(XYChartWHCollection, entry.Section, entry.XdL, entry.WH, toolTipWfhog, true);
            }

            // Intervals are calculated for both flag values before the left and right Y axes are
            // synchronised, so the axes are scaled from the new data.
            MomentsChartData.CalcInterval(false, true);
            MomentsChartData.CalcInterval(true, true);
            MomentsChartData.SynchronizeLeftRightY();

            // Notifications are raised after all points are added, so bound charts redraw once
            // with the full data.
            this.RaisePropertyChanged("XYChartWhoggCollection");
            this.RaisePropertyChanged("XYChartWsaggCollection");
            this.RaisePropertyChanged("XYChartWHCollection");
            this.RaisePropertyChanged("MomentsChartData");
        }

        /// <summary>
        /// Same steps as CreateMomentsGraph, but it reads RulesData.RuYacht_VerticalMomentsGraph
        /// and fills the three vertical collections.
        /// </summary>
        private void CreateVerticalMomentsGraph(RulesData rulesData)
        {
            VerticalMomentsChartData.Reset();
            VerticalMomentsChartData.XTitle = "X/L- position";
            VerticalMomentsChartData.YTitle = "QWV pos [MNm]";
            VerticalMomentsChartData.YTitleRight = "QWH [MNm]";
            VerticalMomentsChartData.Width = _momentsChartWidth;
            VerticalMomentsChartData.Height = 400;

            // Values are shown with three decimals, for example 0.12345 shows as "0.123", and X/L
            // has no unit suffix here.
            string toolTipWhogg = "{0}\nX/L-Pos: {1:F2}\npos: {2:F3} [MNm]";
            string toolTipWsagg = "{0}\nX/L-Pos: {1:F2}\nneg: {2:F3} [MNm]";
            string toolTipWfhog = "{0}\nX/L-Pos: {1:F2}\nQWH: {2:F3} [MNm]";

            XYChartVerticalWhoggCollection.Clear();
            XYChartVerticalWsaggCollection.Clear();
            XYChartVerticalWHCollection.Clear();

            foreach (RulesData.RuYacht_VerticalMomentsGraphEntry entry in RulesData.RuYacht_VerticalMomentsGraph)
            {
                VerticalMomentsChartData.AddXYChartEntry(XYChartVerticalWhoggCollection, entry.Section, entry.XdL, entry.Whogg, toolTipWhogg, false);
                VerticalMomentsChartData.AddXYChartEntry(XYChartVerticalWsaggCollection, entry.Section, entry.XdL, entry.Wsagg, toolTipWsagg, false);
                // The QWH series is the right-axis curve, as given by RightYCurves for the
                // vertical chart.
                VerticalMomentsChartData.AddXYChartEntry(XYChartVerticalWHCollection, entry.Section, entry.XdL, entry.WH, toolTipWfhog, true);
            }

            VerticalMomentsChartData.CalcInterval(false, true);
            VerticalMomentsChartData.CalcInterval(true, true);
            VerticalMomentsChartData.SynchronizeLeftRightY();

            this.RaisePropertyChanged("XYChartVerticalWhoggCollection");
            this.RaisePropertyChanged("XYChartVerticalWsaggCollection");
            this.RaisePropertyChanged("XYChartVerticalWHCollection");
            this.RaisePropertyChanged("VerticalMomentsChartData");
        }

        /// <summary>
        /// Chart width in pixels, copied into both chart data holders on each rebuild;
        /// GeneratePropertyList sets it to 600.
        /// </summary>
        private long _momentsChartWidth;
        #endregion
    }
}
