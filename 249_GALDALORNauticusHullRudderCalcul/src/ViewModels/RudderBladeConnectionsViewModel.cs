/*
 * Drives the blade-connections page of the rudder calculation for a RudderBladeConnectionsModel.
 * It builds the grouped list of inputs and results, a section table with a matching chart of Ws
 * over height, and the material list. DoInit creates ChartData first and derives PintleIsVisible
 * from the semi-spade rudder type. It then draws the chart and generates the property list and
 * materials, so the tooltip delegate and pintle visibility exist before the entries that use them.
 * Edits to certain inputs, a table row change or a selection message lead to Refresh. DoRefresh
 * redraws the chart only when RudderData's recalculation reports success. _chartWidth is shared
 * state: GeneratePropertyList sums the table column widths into it and CreateBladeConnectionsGraph
 * reads it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    internal class RudderBladeConnectionsViewModel : RudderBaseViewModel<RudderBladeConnectionsModel>
    {
        /// <summary>
        /// Chart entry created in GeneratePropertyList and exposed through getChartProperty; it
        /// stays null until the property list has been generated once with the base allowing it.
        /// </summary>
        private DataEntry _chartProperty;
        /// <summary>
        /// Pintle housing material, created on first need in InitMaterial and kept across
        /// re-initializations, so each new MaterialList gets the same instance back.
        /// </summary>
        private RudderMaterial _pintleMaterial;
        /// <summary>
        /// Sum of the table column widths: 170 + 4 × 120 = 650. It is recomputed on each full
        /// GeneratePropertyList and becomes the chart width, so the chart matches the table.
        /// </summary>
        private long _chartWidth;
        private bool _pintleIsVisible;
        /// <summary>
        /// Currently selected table row; null means no selection, which SelectedEntry reports as
        /// DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;

        public DataEntry getChartProperty
        {
            get { return _chartProperty; }
        }

        protected override void DoSelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
        {
            // Only messages carrying this page's model type re-initialize the view model; other
            // selections are ignored.
            if (selMessage.Selected is RudderBladeConnectionsModel)
                Init(selMessage.Selected as RudderBladeConnectionsModel);
        }

        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The table binds its selected row to SelectedEntry through TableSelectedItem, so a
            // row change arrives under this name and triggers a recalculation; every other name is
            // ignored.
            if (e.PropertyName == "SelectedEntry")
                Refresh(e.PropertyName);
        }

        protected override void DoInit()
        {
            RaisePropertyChanged(nameof(thisModel));
            // A fresh XYChartData must exist before GeneratePropertyList runs, because the chart
            // entry captures ChartData.GetTooltipFunc from whatever instance is current at that
            // moment.
            ChartData = new XYChartData();
            // Set before the property list and materials are built, so the pintle group's
            // visibility binding and InitMaterial both see the current rudder type.
            PintleIsVisible = (RudderData.RudderTypeEnum == Rudder.ERudderType.SemiSpade);
            // Drawn before GeneratePropertyList sums the widths. The width used here is the value
            // _chartWidth kept from an earlier generation, which is 0 for a new instance.
            // DoRefresh later redraws with the summed width.
            CreateBladeConnectionsGraph(thisModel.RudderData);

            GeneratePropertyList();
            InitMaterial(PintleIsVisible);
            base.DoInit();
        }

        protected override void ModelDataPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // These three names get a full Refresh, and the return keeps them from also reaching
            // the base handler; any other name goes to the base.
            if (e.PropertyName == "Solid_NoSections" || e.PropertyName == "StockSolid_Opening" || e.PropertyName == "PintleSolid_Opening")
            {
                Refresh(e.PropertyName);
                return;
            }
            base.ModelDataPropertyChanged(sender, e);
        }

        protected override bool GeneratePropertyList()
        {
            // When the base declines to build the list, ActualItemList is still reassigned from
            // CreateItemList before returning false, so RudderData's item list is updated on both
            // paths.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            ItemGroup itemGroup = new ItemGroup();
            itemGroup.GroupHeader = "Material";
            AddMaterialTable(itemGroup);
            PropertyList.Add(itemGroup);

            itemGroup = new ItemGroup();
            itemGroup.GroupHeader = "Minimum section modulus of the connection with rudder stock housing";
            DataEntry itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.StockSolid_Opening")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.StockSolid_HE")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.StockSolid_dc")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Separator
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            // NumberOfChilds is 5, matching the five column entries added right after it: Section,
            // Height, Hx, B and Ws. Keep the count and those entries in step. The selected row is
            // bound to SelectedEntry.
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BladeConnectionsList")
            {
                NumberOfChilds = 5,
                PropertyType = DataEntry.EPropertyType.Table,
                TableIsInteractive = true,
                TableSelectedItem = "SelectedEntry",
                ShowTopTitle = false,
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            // Reset before summing, so repeated generations do not accumulate widths; after the
            // five columns below it ends at 650.
            _chartWidth = 0;
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "Section")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                TableColumnWidth = 170,
            };
            _chartWidth += itemListEntry.TableColumnWidth;
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "Height")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
            };
            _chartWidth += itemListEntry.TableColumnWidth;
            itemGroup.ItemsCollection.Add(itemListEntry);
            // Hx, B and Ws are read-only columns; only Section and Height are left editable.
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "Hx")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 120,
            };
            _chartWidth += itemListEntry.TableColumnWidth;
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "B")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 120,
            };
            _chartWidth += itemListEntry.TableColumnWidth;
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "Ws")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 120,
            };
            _chartWidth += itemListEntry.TableColumnWidth;
            itemGroup.ItemsCollection.Add(itemListEntry);
            // Chart entry that shares the BladeConnectionsList key with the table and binds
            // ChartData and the XYChartBladeCollection curves by name. The tooltip delegate comes
            // from the ChartData instance current now, which is why DoInit replaces ChartData
            // first.
            _chartProperty = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BladeConnectionsList")
            {
                ChartData = "ChartData",
                PropertyType = DataEntry.EPropertyType.Chart,
                TooltipFunc = ChartData.GetTooltipFunc,
                ShowTopTitle = false,
                LeftYCurves = "XYChartBladeCollection"
            };
            itemGroup.ItemsCollection.Add(_chartProperty);
            PropertyList.Add(itemGroup);

            itemGroup = new ItemGroup();
            itemGroup.GroupHeader = "Plate thickness in way of stock housing";
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.Solid_plate_tStock")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.StockSolid_SV")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.StockSolid_SH")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Separator
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BC_MinThickplate")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BC_MinThickWeb")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BC_MinThickSidePlate")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            PropertyList.Add(itemGroup);

            // The pintle-housing group is added only when RudderType is 3, and even then it is
            // shown only while PintleIsVisible is true.
            if (RudderData.RudderType == 3)
            {
                itemGroup = new ItemGroup();
                itemGroup.GroupHeader = "Plate thickness in way of pintle housing";
                itemGroup.IsVisible = "PintleIsVisible";
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.PintleSolid_Opening")
                {
                    PropertyType = DataEntry.EPropertyType.Boolean,
                    AutoPropertyChangeRefresh = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.PintleSolid_HE")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.PintleSolid_dp")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.Solid_plate_tPintle")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.PintleSolid_SV")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.PintleSolid_SH")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry
                {
                    PropertyType = DataEntry.EPropertyType.Separator
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BCS_MinThickplate")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BCS_MinThickWeb")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BCS_MinThickSidePlate")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = ("true"),
                };
                itemGroup.ItemsCollection.Add(itemListEntry);
                PropertyList.Add(itemGroup);
            }

            // The rule-info group is excluded from reports and shown only while
            // RudderData.DisplayRuleInfo is true.
            itemGroup = new ItemGroup();
            itemGroup.GroupHeader = Properties.Resources.GH_RuleInfo;
            itemGroup.Reportable = false;
            itemGroup.IsVisible = "RudderData.DisplayRuleInfo";
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            PropertyList.Add(itemGroup);

            // Reassigned after every group is added, so RudderData's item list covers the whole
            // page.
            RudderData.ActualItemList = CreateItemList();

            return true;
        }

        protected override void DoRefresh(string propertyName)
        {
            // RudderData.Refresh recalculates against thisModel. When it returns false, the
            // redraw, the PropertyList notification and the error matching are all skipped and the
            // previous display stays.
            if (RudderData.Refresh(thisModel))
            {
                // The graph is rebuilt from the recalculated sections before PropertyList is
                // re-raised.
                CreateBladeConnectionsGraph(thisModel.RudderData);
                RaisePropertyChanged(nameof(PropertyList));
                // Error matching receives the name of the property that triggered this refresh.
                ErrorMatching(RudderData, propertyName);
            }
        }

        /// <summary>
        /// The single curve collection named in the chart entry's LeftYCurves, drawn with cross
        /// markers. Like ChartData, it is excluded from XML serialization, and it is emptied and
        /// refilled on every redraw.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartCollection XYChartBladeCollection { get; set; } = new XYChartCollection("Ws [cm3]", ChartMarkerShapeKind.Cross);

        #region Initialize

        public RudderBladeConnectionsViewModel()
        {
            // No pintle material yet; InitMaterial creates it when a pintle is shown.
            _pintleMaterial = null;
        }

        public RudderBladeConnectionsViewModel(RudderBladeConnectionsModel model)
        {
            _pintleMaterial = null;
            // Constructing with a model initializes immediately, the same path a matching
            // selection message takes.
            Init(model);
        }

        #endregion

        #region Properties
        [System.Xml.Serialization.XmlIgnore]
        public XYChartData ChartData { get; set; }

        public bool PintleIsVisible
        {
            get { return _pintleIsVisible; }
            // Raises PropertyChanged even when the value is unchanged.
            set
            {
                _pintleIsVisible = value;
                RaisePropertyChanged("PintleIsVisible");
            }
        }

        public object SelectedEntry
        {
            get
            {
                // Null is reported as DependencyProperty.UnsetValue, which WPF bindings treat as
                // no value rather than as a null item.
                return _selectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                // The collection view's new-item placeholder row and repeated values are not
                // stored. The change notification is still raised on every set, including when the
                // value is rejected.
                if (_selectedEntry != value && value != System.Windows.Data.CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged(nameof(SelectedEntry));
            }
        }

        #endregion

        #region Private methods

        private void InitMaterial(bool forcePintleMaterial)
        {
            // A new collection on each call, so re-initializing never duplicates entries. Plating
            // and stock housing are always added; pintle housing is added only while
            // PintleIsVisible is true.
            MaterialList = new ObservableCollection<RudderMaterial>();

            // Each material gets its option, yield, F1 and REH property paths on RudderData and is
            // registered through RudderDataAutoPropertyAdd; only the plating sets
            // IsRudderMaterialk to false.
            RudderMaterial rudderMaterial = new RudderMaterial(this, "Rudder plating",
                "RudderData.PlatingSolidOption",
                "RudderData.PlatingSolidYield",
                "RudderData.PlatingSolidF1",
                "RudderData.PlatingSolidREH",
                Materials.MaterialSelectionList)
            {IsRudderMaterialk = false};
            MaterialList.Add(rudderMaterial);
            RudderDataAutoPropertyAdd(rudderMaterial);

            rudderMaterial = new RudderMaterial(this, "Stock housing",
                "RudderData.StockSolidOption",
                "RudderData.StockSolidYield",
                "RudderData.StockSolidF1",
                "RudderData.StockSolidREH",
                Materials.MaterialSelectionList);

            MaterialList.Add(rudderMaterial);
            RudderDataAutoPropertyAdd(rudderMaterial);

            if (PintleIsVisible)
            {
                // Created once and kept in _pintleMaterial, so a later re-initialization with a
                // pintle reuses the same object and its selections.
                if (_pintleMaterial == null)
                {
                    _pintleMaterial = new RudderMaterial(this, "Pintle housing",
                        "RudderData.PintleSolidOption",
                        "RudderData.PintleSolidYield",
                        "RudderData.PintleSolidF1",
                        "RudderData.PintleSolidREH",
                        Materials.MaterialSelectionList);
                }
                MaterialList.Add(_pintleMaterial);
                RudderDataAutoPropertyAdd(_pintleMaterial);
            }
        }

        /// <summary>
        /// Used with the section, height and Ws passed next to it in CreateBladeConnectionsGraph.
        /// F0 rounds to whole numbers, so height 1234.6 and Ws 56.2 show as "Height: 1235 [mm]" and
        /// "Ws: 56 [cm3]".
        /// </summary>
        private const string TooltipFormat = "{0}\n" +
                                         "Height: {1:F0} [mm]\n" +
                                         "Ws: {2:F0} [cm3]";

        private void CreateBladeConnectionsGraph(RudderData rudderData)
        {
            // Reset here and Clear below keep points from a previous draw out of the new chart.
            ChartData.Reset();
            ChartData.XTitle = "Height [mm]";
            ChartData.YTitle = "Ws [cm3]";
            // Width follows the table's summed column width, so it is 0 until a property list has
            // been generated; height is fixed at 400.
            ChartData.Width = _chartWidth;
            ChartData.Height = 400;

            XYChartBladeCollection.Clear();
            foreach (RudderData.BladeConnectionsGraphEntry entry in RudderData.BladeConnectionsListGraph)
            {
                // One point per graph entry, with x as Hx, y as Ws and the section name as its
                // label.
                ChartData.AddXYChartEntry(XYChartBladeCollection, entry.Section, entry.Hx, entry.Ws, TooltipFormat);
            }
            // Called after every point is added, so the intervals are computed over the complete
            // set of points.
            ChartData.CalcInterval();

            // Both notifications are raised because the chart entry binds the curves and the chart
            // data under separate names.
            RaisePropertyChanged("XYChartBladeCollection");
            RaisePropertyChanged(nameof(ChartData));
        }


        #endregion
    }
}
