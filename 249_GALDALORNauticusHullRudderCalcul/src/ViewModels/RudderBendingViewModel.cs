/*
 * Builds the rudder bending page: grouped data entries for forces, moments, a bending table with a
 * chart, and rule messages, bound by property path to flags on this view model and to RudderData.
 * Init with a model reaches DoInit, which creates ChartData, draws the bending moment curve and
 * then builds the entry list, in that order. DoRefresh derives the enable and visibility flags
 * from the rudder type, announces them, and redraws the curve when RudderData.Refresh reports
 * true. Setting SelectedEntry leads to a refresh through DoPropertyChanged, and a selection
 * message that carries a RudderBendingModel restarts the whole setup.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using static GALDALOR.Commons.GenericDataControl.DataEntry;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    public class RudderBendingViewModel : RudderBaseViewModel<RudderBendingModel>
    {
        // the binding path of the rudder data that the entries name
        private const string RudderDataPrefix = "RudderData";

        #region Constructors

        /// <summary>
        /// Does not call Init, so ChartData and the property list stay unset until a model arrives,
        /// for example through DoSelectionChanged.
        /// </summary>
        public RudderBendingViewModel()
        {
        }
        public RudderBendingViewModel(RudderBendingModel model)
        {
            Init(model);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Selected row of the bending table, bound through TableSelectedItem on the BendingList
        /// entry.
        /// </summary>
        public object SelectedEntry
        {
            // A null selection is returned as DependencyProperty.UnsetValue, which WPF bindings
            // treat as having no value rather than as a null to push to the target.
            get { return _selectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // The new-row placeholder of a CollectionView is never stored, so clicking the
                // empty add-row keeps the previous selection.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                // Raised even when the value was not stored; DoPropertyChanged turns this name
                // into a Refresh, so every set attempt refreshes the view.
                RaisePropertyChanged(nameof(SelectedEntry));
            }
        }

        /// <summary>
        /// Auto-properties with no notification of their own: DoRefresh sets all of them first and
        /// then raises PropertyChanged for each, and the entries refer to them by name in IsEnabled
        /// and IsVisible.
        /// </summary>
        public bool MCREnabled { get; set; }
        public bool MbEnabled { get; set; }
        public bool BNeckEnabled { get; set; }
        public bool BHornEnabled { get; set; }
        public bool BSternEnabled { get; set; }
        public bool BHeelEnabled { get; set; }

        public bool SimplifiedMethodAvailable { get; set; }
        public bool NoSimplifiedMethodAvailable { get; set; }

        public bool DisplayRuleInfo { get; set; }

        #region Graph/Charts

        /// <summary>
        /// XYChart Collection to display graphs in Graph2D
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartBendingCollection { get; set; } =
            new XYChartCollection("Moment [Nm]", ActiproSoftware.Windows.Controls.Charts.ChartMarkerShapeKind.Cross);

        #endregion

        [System.Xml.Serialization.XmlIgnore]
        public XYChartData ChartData { get; set; }

        private DataEntry _chartProperty;
        /// <summary>
        /// Element in Property, which holds the XYChartCollection
        /// </summary>
        public DataEntry getChartProperty
        {
            get { return _chartProperty; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reuses one ChartData and one XYChartBendingCollection, so both are emptied first and old
        /// points never mix with new ones; ChartData must already exist, which DoInit ensures.
        /// </summary>
        private void CreateBendingGraph(RudderData rudderData)
        {
            ChartData.Reset();

            ChartData.XTitle = "Height above B.L. [mm]";
            ChartData.YTitle = "Moment [Nm]";
            // _chartWidth is the sum of the table column widths from GeneratePropertyList; on a
            // new instance it is still 0 here, because DoInit draws the graph before that list is
            // built.
            ChartData.Width = _chartWidth;
            ChartData.Height = 400;

            // With {1:F0} and {2:F0} both values show rounded to whole numbers, so a height of
            // 1234.6 reads "1235 [mm]".
            string toolTipFormat = "{0}\nHeight above B.L.: {1:F0} [mm]\nMoment: {2:F0} [Nm]";
            XYChartBendingCollection.Clear();
            foreach (RudderData.BendingGraphEntry entry in RudderData.BendingGraph)
            {
                // One point per bending graph entry: x is entry.hs, y is entry.M, and
                // entry.Section labels the point in the tooltip.
                ChartData.AddXYChartEntry(XYChartBendingCollection, entry.Section, entry.hs, entry.M, toolTipFormat,
                    false);
            }

            // Called only after every point has been added.
            ChartData.CalcInterval(false, false);

            // The collection and ChartData keep their identity, so these notifications are what
            // make the bound chart redraw.
            RaisePropertyChanged(nameof(XYChartBendingCollection));
            RaisePropertyChanged(nameof(ChartData));
        }

        #endregion

        #region Protected and private methods

        /// <summary>
        /// Any other kind of selected object is ignored and leaves the current model in place.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RudderBendingModel)
            {
                Init(selMessage.Selected as RudderBendingModel);
            }
        }

        /// <summary>
        /// ChartData is created before GeneratePropertyList because the chart entry takes
        /// ChartData.GetTooltipFunc from it.
        /// </summary>
        protected override void DoInit()
        {
            ChartData = new XYChartData(null);
            CreateBendingGraph(RudderData);
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        /// Only SelectedEntry causes a refresh here; changes to other properties are not handled by
        /// this override.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedEntry))
            {
                this.Refresh(e.PropertyName);
            }
        }

        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            // Worked case SemiSpade: MCR false, Mb true, BNeck true, BHorn true, BStern false,
            // BHeel false, simplified method available. Case BalancedWithHeel: BNeck and BHeel
            // true, simplified method unavailable, so DisplayRuleInfo is false whatever RudderData
            // says.
            MCREnabled = RudderData.RudderTypeEnum == Rudder.ERudderType.TrunkExtended;

            // MCR and Mb are exclusive: only TrunkExtended enables the MCR entries, and every
            // other type enables MbMax.
            MbEnabled = !MCREnabled;

            BNeckEnabled = RudderData.RudderTypeEnum == Rudder.ERudderType.SemiSpade ||
                           RudderData.RudderTypeEnum == Rudder.ERudderType.Spade ||
                           RudderData.RudderTypeEnum == Rudder.ERudderType.TrunkExtended ||
                           RudderData.RudderTypeEnum == Rudder.ERudderType.BalancedWithHeel;

            BHornEnabled = RudderData.RudderTypeEnum == Rudder.ERudderType.SemiSpade;

            BSternEnabled = RudderData.RudderTypeEnum == Rudder.ERudderType.BalancedWithSternPintle ||
                            RudderData.RudderTypeEnum == Rudder.ERudderType.BalancedWithShaft;

            BHeelEnabled = RudderData.RudderTypeEnum == Rudder.ERudderType.BalancedWithSternPintle ||
                           RudderData.RudderTypeEnum == Rudder.ERudderType.BalancedWithHeel ||
                           RudderData.RudderTypeEnum == Rudder.ERudderType.BalancedWithShaft;

            SimplifiedMethodAvailable = RudderData.RudderTypeEnum != Rudder.ERudderType.BalancedWithHeel;
            NoSimplifiedMethodAvailable = !SimplifiedMethodAvailable;

            // The view model flag is set here, but the rule info group binds its visibility to
            // RudderData.DisplayRuleInfo instead.
            DisplayRuleInfo = RudderData.DisplayRuleInfo && SimplifiedMethodAvailable;

            RaisePropertyChanged(nameof(MCREnabled));
            RaisePropertyChanged(nameof(MbEnabled));
            RaisePropertyChanged(nameof(BNeckEnabled));
            RaisePropertyChanged(nameof(BHornEnabled));
            RaisePropertyChanged(nameof(BSternEnabled));
            RaisePropertyChanged(nameof(BHeelEnabled));
            RaisePropertyChanged(nameof(SimplifiedMethodAvailable));
            RaisePropertyChanged(nameof(NoSimplifiedMethodAvailable));
            RaisePropertyChanged(nameof(DisplayRuleInfo));

            // The graph is rebuilt only when RudderData.Refresh returns true, so an unchanged
            // refresh keeps the existing points.
            if (RudderData.Refresh(thisModel))
                CreateBendingGraph(thisModel.RudderData);
        }

        /// <summary>
        /// Total width of the five bending table columns, written by GeneratePropertyList and read
        /// by CreateBendingGraph as the chart width.
        /// </summary>
        private long _chartWidth;
        protected override bool GeneratePropertyList()
        {
            // When the base declines to build, only the item list is refreshed and no groups are
            // added, so callers can tell from the false result.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            ItemGroup IG = new ItemGroup { GroupHeader = Resources.GH_Forces };
            // Force inputs: AutoPropertyChangeRefresh makes an edit refresh the view, and the
            // IsVisible paths select between the B_/B1_ pair and the BUpper to BHeel set by the
            // RudderData flags.
            DataEntry de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.B_")
            {
                PropertyType = EPropertyType.Numeric,
                IsVisible = "RudderData.IsNot202107",
                AutoPropertyChangeRefresh = "true"
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.B1_")
            {
                PropertyType = EPropertyType.Numeric,
                IsVisible = "RudderData.IsNot202107",
                AutoPropertyChangeRefresh = "true"
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.BUpper")
            {
                PropertyType = EPropertyType.Numeric,
                IsVisible = "RudderData.Is202107",
                AutoPropertyChangeRefresh = "true"
            }; IG.ItemsCollection.Add(de);
            // IsEnabled takes the name of a flag on this view model; using nameof keeps the
            // binding path in step if the flag is renamed.
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.BNeck")
            {
                PropertyType = EPropertyType.Numeric,
                IsEnabled = nameof(BNeckEnabled),
                IsVisible = "RudderData.Is202107",
                AutoPropertyChangeRefresh = "true",
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.BHorn")
            {
                PropertyType = EPropertyType.Numeric,
                IsEnabled = nameof(BHornEnabled),
                IsVisible = "RudderData.Is202107",
                AutoPropertyChangeRefresh = "true",
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.BStern")
            {
                PropertyType = EPropertyType.Numeric,
                IsEnabled = nameof(BSternEnabled),
                IsVisible = "RudderData.Is202107",
                AutoPropertyChangeRefresh = "true",
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.BHeel")
            {
                PropertyType = EPropertyType.Numeric,
                IsEnabled = nameof(BHeelEnabled),
                IsVisible = "RudderData.Is202107",
                AutoPropertyChangeRefresh = "true",
            }; IG.ItemsCollection.Add(de);

            PropertyList.Add(IG);

            IG = new ItemGroup { GroupHeader = Resources.GH_Moments };
            // Moment results are read-only and are shown only while the simplified method is
            // available; the two NoSimplifiedMethod texts use the opposite flag, so exactly one of
            // the two sets is visible.
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.MbMax")
            {
                PropertyType = EPropertyType.Numeric,
                IsEnabled = nameof(MbEnabled),
                IsReadOnly = "true",
                IsVisible = nameof(SimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.MCR1")
            {
                PropertyType = EPropertyType.Numeric,
                IsEnabled = nameof(MCREnabled),
                IsReadOnly = "true",
                IsVisible = nameof(SimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.MCR2")
            {
                PropertyType = EPropertyType.Numeric,
                IsEnabled = nameof(MCREnabled),
                IsReadOnly = "true",
                IsVisible = nameof(SimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.HMbMax")
            {
                PropertyType = EPropertyType.Numeric,
                IsReadOnly = "true",
                IsVisible = nameof(SimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.ASub")
            {
                PropertyType = EPropertyType.Numeric,
                IsReadOnly = "true",
                IsVisible = nameof(SimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.LCoGASub")
            {
                PropertyType = EPropertyType.Numeric,
                IsReadOnly = "true",
                IsVisible = nameof(SimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.NoSimplifiedMethod_1")
            {
                PropertyType = EPropertyType.Text,
                IsReadOnly = "true",
                IsVisible = nameof(NoSimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.NoSimplifiedMethod_2")
            {
                PropertyType = EPropertyType.Text,
                IsReadOnly = "true",
                IsVisible = nameof(NoSimplifiedMethodAvailable),
            }; IG.ItemsCollection.Add(de);

            // Bending graph
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.BendingList")
            {
                NumberOfChilds = 5,
                PropertyType = EPropertyType.Table,
                TableSelectedItem = nameof(SelectedEntry),
                TableIsInteractive = true,
                IsVisible = nameof(SimplifiedMethodAvailable),
            };IG.ItemsCollection.Add(de);

            // Reset before summing, so building the list again does not add to the previous total:
            // five columns of 120 give 600.
            _chartWidth = 0;
            de = new DataEntry(Resources.ResourceManager, "Section")
            {
                PropertyType = EPropertyType.Text,
                TableColumnWidth = 120,
                IsVisible = nameof(SimplifiedMethodAvailable),
            };_chartWidth += de.TableColumnWidth; IG.ItemsCollection.Add(de);
            // This column's width is added before the validation rule is attached, and the entry
            // is added to the group only after that.
            de = new DataEntry(Resources.ResourceManager, "Height")
            {
                PropertyType = EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsVisible = nameof(SimplifiedMethodAvailable),
            };_chartWidth += de.TableColumnWidth; 
            de.AddValidationRuleKind(new ValidationRuleValueKind(12, ValidationRuleValueKind.EKind.EKind_EQ, "value is eq 12"));
            IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "RBGASub")
            {
                PropertyType = EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 120,
                IsVisible = nameof(SimplifiedMethodAvailable),
            };_chartWidth += de.TableColumnWidth; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "RBGLCoGASub")
            {
                PropertyType = EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 120,
                IsVisible = nameof(SimplifiedMethodAvailable),
            };_chartWidth += de.TableColumnWidth; IG.ItemsCollection.Add(de);
            de = new DataEntry(Resources.ResourceManager, "RBGMb")
            {
                PropertyType = EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 120,
                IsVisible = nameof(SimplifiedMethodAvailable),
            };_chartWidth += de.TableColumnWidth; IG.ItemsCollection.Add(de);

            // Uses the same BendingList path as the table but as a chart; ChartData and
            // LeftYCurves name properties of this view model, and the entry is kept so
            // getChartProperty can return it.
            _chartProperty = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.BendingList")
            {
                ChartData = nameof(ChartData),
                TooltipFunc = ChartData.GetTooltipFunc,
                PropertyType = EPropertyType.Chart,
                ShowTopTitle = false,
                IsVisible = nameof(SimplifiedMethodAvailable),
                LeftYCurves = nameof(XYChartBendingCollection),
            };IG.ItemsCollection.Add(_chartProperty);

            PropertyList.Add(IG);

            // Not reportable, and its visibility follows the model's DisplayRuleInfo path rather
            // than the view model flag.
            IG = new ItemGroup
            {
                GroupHeader = Resources.GH_RuleInfo,
                Reportable = false,
                IsVisible = $"{RudderDataPrefix}.DisplayRuleInfo",
            };
            de = new DataEntry(Resources.ResourceManager, $"{RudderDataPrefix}.RuleMessages")
            {
                PropertyType = EPropertyType.Text,
                IsReadOnly = "true",
            };IG.ItemsCollection.Add(de);
            PropertyList.Add(IG);

            // Set on both exits of this method, so RudderData always holds the list that matches
            // the current PropertyList.
            RudderData.ActualItemList = CreateItemList();
            return true;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Holds the last real row selection; stays null until a row other than the placeholder is
        /// chosen.
        /// </summary>
        private object _selectedEntry;

        #endregion
    }
}
