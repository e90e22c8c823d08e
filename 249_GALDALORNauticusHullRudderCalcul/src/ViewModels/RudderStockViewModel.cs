/*
 * Backs the rudder stock page. It builds a generic property list with a material table,
 * bending-moment inputs, a stock table with four columns, a two-axis chart and rule messages. On
 * refresh it recalculates the model, updates the flags that the entries name as strings, and
 * rebuilds the chart from the stock graph rows. The table columns add their widths into
 * _chartWidth while the list is built, and the chart reads that width, so the list must be
 * generated before the graph is drawn. A selection message reinitialises the view model only when
 * it carries a RudderStockModel.
 */
using System;
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using System.Xml.Serialization;
using System.Windows.Data;
using System.Collections.ObjectModel;
using static GALDALOR.Nauticus.ShipData.Plugin.Model.Materials;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    internal class RudderStockViewModel : RudderBaseViewModel<RudderStockModel>
    {
        /// <summary>
        /// The chart entry made in GeneratePropertyList and exposed through getChartProperty. It
        /// stays null until the list has been generated with a positive base result.
        /// </summary>
        private DataEntry _chartProperty;
        /// <summary>
        /// The table row selected in the stock list, bound through the entry's TableSelectedItem
        /// name "SelectedEntry".
        /// </summary>
        private object _selectedEntry;

        // A visszajelzett méretek összegével mondjuk meg, hogy mekkora legyen X tengely mérete.
        private Int64 _chartWidth = 0;

        public DataEntry getChartProperty => _chartProperty;

        /// <summary>
        /// Other selected objects are ignored, so a selection elsewhere leaves this view model
        /// unchanged.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RudderStockModel)
            {
                Init(selMessage.Selected as RudderStockModel);
            }
        }

        protected override void DoInit()
        {
            // ChartData is created before GeneratePropertyList because the chart entry reads
            // ChartData.GetTooltipFunc, which needs an existing instance.
            ChartData = new XYChartData(null);
            GeneratePropertyList();

            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a new table selection triggers a refresh here; every other property name is
            // ignored.
            switch (e.PropertyName)
            {
                case "SelectedEntry":
                    Refresh(e.PropertyName);
                    break;
            }
        }

        protected override bool GeneratePropertyList()
        {
            // When the base list is not generated, only the item list is rebuilt and no groups are
            // added.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;             
            }

            ItemGroup item = new ItemGroup { GroupHeader = "Material" };
            PropertyList.Add(AddMaterialTable(item));

            item = new ItemGroup { GroupHeader = Resources.GH_Stock };

            DataEntry noteEntry = new DataEntry(Resources.ResourceManager, "TX_StockNote")
            {
                PropertyType = DataEntry.EPropertyType.Text
            };
            item.ItemsCollection.Add(noteEntry);

            // Strings such as "NoSimplifiedMethodAvailable" name view-model properties. Here they
            // make the manual Mb switch read-only when no simplified method exists.
            DataEntry mbInputFlagEntry = new DataEntry(Resources.ResourceManager, "StockMbInputFlag")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,    
                IsReadOnly = "NoSimplifiedMethodAvailable",
                AutoPropertyChangeRefresh = "true"
            };
            item.ItemsCollection.Add(mbInputFlagEntry);

            // The three Mb values are bound read-only to StockMbInputFlagInverse, so they are
            // editable only while StockMbInputFlag is set.
            DataEntry mbUpperEntry = new DataEntry(Resources.ResourceManager, "RudderData.StockMbUpper")
            { 
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "StockMbInputFlagInverse",
                AutoPropertyChangeRefresh = "true"
            };
            item.ItemsCollection.Add(mbUpperEntry);

            DataEntry mbNeckEntry = new DataEntry(Resources.ResourceManager, "RudderData.StockMbNeck")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "StockMbInputFlagInverse",
                AutoPropertyChangeRefresh = "true"
            };
            item.ItemsCollection.Add(mbNeckEntry);

            DataEntry mbCouplingEntry = new DataEntry(Resources.ResourceManager, "RudderData.StockMbCoupling")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "StockMbInputFlagInverse",
                AutoPropertyChangeRefresh = "true"
            };
            item.ItemsCollection.Add(mbCouplingEntry);

            // Shown only when DoRefresh sets Show_TX_StockNote_AppA.
            var noteEntry2024 = new DataEntry(Resources.ResourceManager, "TX_StockNote_AppA")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsVisible = "Show_TX_StockNote_AppA"
            };
            item.ItemsCollection.Add(noteEntry2024);

            // Separator.
            var separatorEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Separator
            };
            item.ItemsCollection.Add(separatorEntry);

            // With NumberOfChilds = 4, the four numeric entries added next act as this table's
            // columns.
            DataEntry stockListEntry = new DataEntry(Resources.ResourceManager, "RudderData.StockList")
            {
                TableIsInteractive = true,
                TableSelectedItem = "SelectedEntry",
                NumberOfChilds = 4,
                PropertyType = DataEntry.EPropertyType.Table
            };
            item.ItemsCollection.Add(stockListEntry);
            // The width is reset so that generating the list again does not add to the old sum.
            // The four columns give 120 + 120 + 180 + 180 = 600.
            _chartWidth = 0;

            DataEntry xEntry = new DataEntry(Resources.ResourceManager, "Section")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120
            };
            _chartWidth += xEntry.TableColumnWidth;
            item.ItemsCollection.Add(xEntry);

            DataEntry yEntry = new DataEntry(Resources.ResourceManager, "Height")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120
            };
            _chartWidth += yEntry.TableColumnWidth;

            item.ItemsCollection.Add(yEntry);

            DataEntry dsEntry = new DataEntry(Resources.ResourceManager, "Ds")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 180
            };
            _chartWidth += dsEntry.TableColumnWidth;

            item.ItemsCollection.Add(dsEntry);

            DataEntry mbEntry = new DataEntry(Resources.ResourceManager, "SMb")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 180
            };
            _chartWidth += mbEntry.TableColumnWidth;
            item.ItemsCollection.Add(mbEntry);

            // The ds values go on the left axis and Mb on the right, both found by property name.
            _chartProperty = new DataEntry(Resources.ResourceManager, "GH_StockBendingGraph")
            {
                ChartData = "ChartData",
                TooltipFunc = ChartData.GetTooltipFunc,
                PropertyType = DataEntry.EPropertyType.Chart,                
                ShowTopTitle = false,
                LeftYCurves = "XYChartDsCollection",
                RightYCurves = "XYChartMbCollection"
            };
            item.ItemsCollection.Add(_chartProperty);

            PropertyList.Add(item);

            // Rule messages are left out of reports and are visible only while
            // RudderData.DisplayRuleInfo is set.
            item = new ItemGroup { GroupHeader = Resources.GH_RuleInfo, Reportable = false, IsVisible = "RudderData.DisplayRuleInfo" };
            var entry = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = "true"
            };
            item.ItemsCollection.Add(entry);

            PropertyList.Add(item);

            // The item list is built after every group is added, so it covers them all.
            RudderData.ActualItemList = CreateItemList();

            return true;
        }

        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            // The flags, errors and graph are updated only when RudderData.Refresh reports success
            // for this model.
            if (RudderData.Refresh(thisModel))
            {
                // A simplified method exists only for Spade and TrunkExtended rudders. For any
                // other type the flag is true, which locks the manual Mb switch.
                this.NoSimplifiedMethodAvailable = RudderData.RudderTypeEnum != Rudder.ERudderType.Spade &&
                    RudderData.RudderTypeEnum != Rudder.ERudderType.TrunkExtended;

                // For example, a TrunkExtended rudder with Is202407 set shows the appendix note,
                // while a Spade rudder never shows it.
                this.Show_TX_StockNote_AppA = RudderData.Is202407 && (RudderData.RudderTypeEnum == Rudder.ERudderType.TrunkExtended);

                // Both flags are plain auto-properties that raise no notification of their own, so
                // it is raised here.
                RaisePropertyChanged("NoSimplifiedMethodAvailable");
                RaisePropertyChanged("Show_TX_StockNote_AppA");

                RaisePropertyChanged("PropertyList");
                ErrorMatching(RudderData, propertyName);
                CreateStockGraph(thisModel.RudderData);        
            }
        }

        // Az X tengely kozos.
        [XmlIgnore]
        public XYChartCollection XYChartDsCollection { get; set; } = new XYChartCollection("ds [mm]", ChartMarkerShapeKind.Circle);

        [XmlIgnore]
        public XYChartCollection XYChartMbCollection { get; set; } = new XYChartCollection("Mb [Nm]", ChartMarkerShapeKind.Circle);

        public RudderStockViewModel() { }

        public RudderStockViewModel(RudderStockModel model)
        {
            Init(model);
        }

        /// <summary>
        /// Returns DependencyProperty.UnsetValue rather than null when nothing is selected, so the
        /// WPF binding sees an unset value.
        /// </summary>
        public object SelectedEntry
        {
            get { return _selectedEntry != null ? _selectedEntry : DependencyProperty.UnsetValue; }
            set
            {
                // The grid's new-item placeholder row is never stored. The notification is raised
                // in every case, even when the value is unchanged or rejected.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }

        /// <summary>
        /// Writes through to RudderData and also notifies the two derived flags, which depend on
        /// this value.
        /// </summary>
        public bool StockRvRotaryVane
        {
            get { return RudderData.StockRvRotaryVane; }
            set
            {
                if (RudderData.StockRvRotaryVane == value)
                {
                    return;
                }
                RudderData.StockRvRotaryVane = value;
                RaisePropertyChanged("StockRvRotaryVane");
                RaisePropertyChanged("StockRvUseRulesFlag");
                RaisePropertyChanged("StockRvNotUseRulesFlag");
            }
        }

        public bool StockRvUseRules
        {
            get { return RudderData.StockRvUseRules; }
            set
            {
                if (RudderData.StockRvUseRules == value)
                {
                    return;
                }
                RudderData.StockRvUseRules = value;
                RaisePropertyChanged("StockRvUseRulesFlag");
                RaisePropertyChanged("StockRvNotUseRulesFlag");
            }
        }

        /// <summary>
        /// Without a rotary vane both flags are true. With one, they are opposites: UseRules true
        /// gives true and false.
        /// </summary>
        public bool StockRvUseRulesFlag => StockRvRotaryVane ? StockRvUseRules : true;

        public bool StockRvNotUseRulesFlag => StockRvRotaryVane ? !StockRvUseRules : true;

        public bool NoSimplifiedMethodAvailable { get; set; }

        public bool Show_TX_StockNote_AppA { get; set; }

        /// <summary>
        /// Only the inverse is notified, because that is the property the three Mb entries bind for
        /// their read-only state.
        /// </summary>
        public bool StockMbInputFlag
        {
            get { return RudderData.StockMbInputFlag; }
            set
            {
                if (RudderData.StockMbInputFlag == value)
                {
                    return;
                }
                RudderData.StockMbInputFlag = value;
                RaisePropertyChanged("StockMbInputFlagInverse");
            }
        }
        public bool StockMbInputFlagInverse => !RudderData.StockMbInputFlag;

        [XmlIgnore]
        public XYChartData ChartData { get; set; }

        /// <summary>
        /// Rebuilds the chart from RudderData.RudderStockGraph. Each row adds a ds point and an Mb
        /// point at height h, labelled with its section, and the tooltips print both values to zero
        /// decimals. The chart is sized from _chartWidth and a fixed height of 400.
        /// </summary>
        private void CreateStockGraph(RudderData rudderData)
        {
            ChartData.Reset();
            ChartData.Width = _chartWidth;
            ChartData.Height = 400;
            ChartData.XTitle = "Height [mm]";
            ChartData.YTitle = "ds [mm]";
            ChartData.YTitleRight = "Mb [Nm]";

            ChartData.Width = _chartWidth;
            ChartData.Height = 400;

            var Tooltip = "{0}\nHeight: {1:F0} [mm]\nds: {2:F0} [mm]";
            var TooltipRight = "{0}\nHeight: {1:F0} [mm]\nMb: {2:F0} [Nm]";

            // The collections are cleared so that points from an earlier refresh do not remain.
            XYChartDsCollection.Clear();
            XYChartMbCollection.Clear();

            foreach (var row in RudderData.RudderStockGraph)
            {
                ChartData.AddXYChartEntry(XYChartDsCollection, row.Section, row.h, row.dc, Tooltip);
                ChartData.AddXYChartEntry(XYChartMbCollection, row.Section, row.h, row.Mb, TooltipRight, true);                 
            }

            // The axis intervals are calculated after all points are in place.
            ChartData.CalcInterval(false, false);
            ChartData.CalcInterval(true, false);

            // Each collection is notified first, then the chart data.
            RaisePropertyChanged("XYChartDsCollection");
            RaisePropertyChanged("XYChartMbCollection");

            RaisePropertyChanged("ChartData");
        }

        /// <summary>
        /// Creates one material, whose option, yield, K and REH values are bound to the RudderData
        /// stock properties by path. It is then registered through RudderDataAutoPropertyAdd.
        /// </summary>
        protected override void OnInitMaterial()
        {
            MaterialList = new ObservableCollection<RudderMaterial>();

            var material = new RudderMaterial(this, "Rudder Stock", "RudderData.StockOption", "RudderData.StockYield", "RudderData.StockK", "RudderData.StockREH", MaterialSelectionList);
            MaterialList.Add(material);

            RudderDataAutoPropertyAdd(material);
        }
    }
}
