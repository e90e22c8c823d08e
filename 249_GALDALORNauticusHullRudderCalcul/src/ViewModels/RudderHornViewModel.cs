/*
 * Builds the editable property sheet, results table and section-modulus chart for a rudder horn,
 * and keeps them in step with the underlying rudder data. A selection message carrying a
 * RudderHornModel, or the model constructor, hands the model to Init. DoInit creates ChartData,
 * fills the chart and then generates the property groups before deferring to the base. A change of
 * the selected table row ends in DoRefresh, which recalculates through RudderData.Refresh. Only
 * when that reports true does it match errors, redraw the chart and re-raise notifications.
 * GeneratePropertyList sums the table column widths in _chartWidth, and CreateHornGraph reads that
 * value as the chart width.
 */
using System;

using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Messages;

using System.Xml.Serialization;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    class RudderHornViewModel : RudderBaseViewModel<RudderHornModel>
    {
        /// <summary>
        /// Chart entry built by GeneratePropertyList and exposed through getChartProperty; it stays
        /// null until that method has run past its base check at least once.
        /// </summary>
        private DataEntry _chartProperty;
        public DataEntry getChartProperty
        {
            get { return _chartProperty; }
        }

        /// <summary>
        /// Selections of any other model type are ignored, so the view keeps the horn it already
        /// shows.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RudderHornModel)
            {
                Init(selMessage.Selected as RudderHornModel);
            }
        }

        /// <summary>
        /// ChartData must be created first: CreateHornGraph resets it, and GeneratePropertyList
        /// reads its GetTooltipFunc for the chart entry, so either call would fail on a null
        /// ChartData.
        /// </summary>
        protected override void DoInit()
        {
            ChartData = new XYChartData();
            CreateHornGraph(RudderData);
            GeneratePropertyList();
            base.DoInit();
        }
        /// <summary>
        /// Raises the two horn-specific names before the base notifications.
        /// </summary>
        protected override void OnPropertyChangedAll()
        {
            RaisePropertyChanged("HornHeight");
            RaisePropertyChanged("HornList");
            base.OnPropertyChangedAll();
        }

        /// <summary>
        /// Only a change of the selected table row triggers a recalculation in this override; every
        /// other property name is ignored here.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
        }

        /// <summary>
        /// Builds four groups in order: General inputs with the material table, read-only results,
        /// the horn table with its chart, and rule messages. It finishes by storing the item list
        /// on RudderData. When the base call returns false none of these groups is added, but
        /// ActualItemList is still rebuilt so RudderData receives a fresh list either way.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (base.GeneratePropertyList() == false)
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            var ig = new ItemGroup
            {
                GroupHeader = "General",
            };
            var de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornHeight")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };

            ig.ItemsCollection.Add(de);
            // A key-less Object entry sits between clusters of inputs; the same pattern recurs
            // further down.
            de = new DataEntry { PropertyType = DataEntry.EPropertyType.Object };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.B1AccordingRules")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornB1")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsEnabled = "RudderData.B1AccordingRulesInverse",
                AutoPropertyChangeRefresh = "true"
            };

            ig.ItemsCollection.Add(de);
            de = new DataEntry { PropertyType = DataEntry.EPropertyType.Object };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornIs2Conjugate")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };

            ig.ItemsCollection.Add(de);
            // Lambda and B2 both take HornIs2Conjugate, the property edited by the checkbox just
            // above, as their enable condition, so the two inputs switch together when it is
            // toggled.
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornLambda")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsEnabled = "RudderData.HornIs2Conjugate",
                AutoPropertyChangeRefresh = "true"
            };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornB2")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsEnabled = "RudderData.HornIs2Conjugate",
                AutoPropertyChangeRefresh = "true"
            };

            ig.ItemsCollection.Add(de);
            de = new DataEntry { PropertyType = DataEntry.EPropertyType.Object };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornWeldedButJointCondition")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true",
                IsVisible = "RudderData.RuleStartWith201907"
            };

            ig.ItemsCollection.Add(de);

            //Materialtab
            AddMaterialTable(ig);

            // The General group is added only after the material table has been appended to it.
            PropertyList.Add(ig);

            /**************************************
             * Result
             *************************************/
            ig = new ItemGroup
            {
                GroupHeader = "Results",
            };

            // Result entries are read-only and carry no auto refresh; they are filled by the
            // recalculation rather than edited.
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornB1Calc")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornModulus")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornShear")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornT")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };

            ig.ItemsCollection.Add(de);
            PropertyList.Add(ig);

            ig = new ItemGroup
            {
                GroupHeader = Resources.GH_Results,
            };

            // Table rows bind to SelectedEntry, so picking a row passes through that setter and on
            // to DoRefresh. NumberOfChilds is 4, matching the four column entries added in the
            // block below.
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornList")
            {
                NumberOfChilds = 4,
                PropertyType = DataEntry.EPropertyType.Table,
                TableSelectedItem = "SelectedEntry",
                TableIsInteractive = true,
            };

            ig.ItemsCollection.Add(de);
            {
                // _chartWidth is reset and then summed over the column widths: four columns of 120
                // give 480, the width CreateHornGraph assigns to the chart.
                _chartWidth = 0;
                de = new DataEntry(Properties.Resources.ResourceManager, "Section")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120
                };
                _chartWidth += de.TableColumnWidth;
                ig.ItemsCollection.Add(de);
                de = new DataEntry(Properties.Resources.ResourceManager, "Height")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120
                };
                _chartWidth += de.TableColumnWidth;
                de.AddValidationRuleKind(new ValidationRuleValueKind(12, ValidationRuleValueKind.EKind.EKind_EQ, "value is eq 12"));
                ig.ItemsCollection.Add(de);
                de = new DataEntry(Properties.Resources.ResourceManager, "MbHorn")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                    TableColumnWidth = 120
                };
                _chartWidth += de.TableColumnWidth;
                ig.ItemsCollection.Add(de);
                de = new DataEntry(Properties.Resources.ResourceManager, "Zx")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                    TableColumnWidth = 120
                };
                _chartWidth += de.TableColumnWidth;
                ig.ItemsCollection.Add(de);
            }
            // The chart entry reuses the table's HornList key. ChartData and LeftYCurves hold the
            // names of this class's ChartData and XYChartHornCollection properties, so renaming
            // either property means changing these strings.
            _chartProperty = new DataEntry(Properties.Resources.ResourceManager, "RudderData.HornList")
            {
                ChartData = "ChartData",
                TooltipFunc = ChartData.GetTooltipFunc,
                PropertyType = DataEntry.EPropertyType.Chart,
                ShowTopTitle = false,
                LeftYCurves = "XYChartHornCollection"
            };

            ig.ItemsCollection.Add(_chartProperty);
            PropertyList.Add(ig);

            /*****
             * End of Chart definition 
             ******/

            ig = new ItemGroup
            {
                GroupHeader = Resources.GH_RuleInfo,
                Reportable = false,
                IsVisible = "RudderData.DisplayRuleInfo",
            };

            //Rule check messages
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = "true"
            };

            // Rule information is kept out of reports and shown only when
            // RudderData.DisplayRuleInfo allows it.
            ig.ItemsCollection.Add(de);
            PropertyList.Add(ig);

            // Runs after every group has been added, so the item list covers all entries built
            // above.
            RudderData.ActualItemList = CreateItemList();
            return true;
        }

        /// <summary>
        /// When RudderData.Refresh returns false nothing else happens, and errors, chart and
        /// bindings stay as they were. Otherwise the chart is rebuilt before OnPropertyChangedAll,
        /// so listeners re-read data that is already updated.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            if (RudderData.Refresh(this.thisModel))
            {
                base.ErrorMatching(RudderData, propertyName);
                CreateHornGraph(this.thisModel.RudderData);
                OnPropertyChangedAll();
            }
        }

        /// <summary>
        /// Sum of the result table column widths, set in GeneratePropertyList and used as the chart
        /// width.
        /// </summary>
        private long _chartWidth;
        /// <summary>
        /// Graphdata used for section modulus
        /// Variables for X-axel data
        /// </summary>
        [XmlIgnore]
        public XYChartCollection XYChartHornCollection { get; set; } =
            new XYChartCollection("Zx [cm3]", ActiproSoftware.Windows.Controls.Charts.ChartMarkerShapeKind.Circle);

        public RudderHornViewModel()
        {
        }
        /// <summary>
        /// Initialises directly from a model; the parameterless constructor leaves initialisation
        /// to a later selection message.
        /// </summary>
        public RudderHornViewModel(RudderHornModel model)
        {
            this.Init(model);
        }

        /// <summary>
        /// This and the next two properties pass straight through to RudderData, skip equal values
        /// and raise no change notification of their own.
        /// </summary>
        public string HornOption
        {
            get=>RudderData.HornOption;
            set
            {
                if (RudderData.HornOption == value) return;
                RudderData.HornOption = value;
            }
        }
        public string HornYield
        {
            get=>RudderData.HornYield;
            set
            {
                if (RudderData.HornYield == value) return;
                RudderData.HornYield = value;
            }
        }
        public double HornF1
        {
            get=>RudderData.HornF1;
            set
            {
                if (RudderData.HornF1 == value) return;
                RudderData.HornF1 = value;
            }
        }

        /// <summary>
        /// Backing field for the selected row; null means nothing is selected.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// Selected table entry. Used to highlith value in the graph.
        /// Selected property will be updated by binding direct to the object in table
        /// </summary>
        public object SelectedEntry
        {
            // Returns DependencyProperty.UnsetValue rather than null when nothing is selected, so
            // a WPF binding treats the value as unset.
            get
            {
                if (_selectedEntry != null) return _selectedEntry;
                return DependencyProperty.UnsetValue;
            }
            // The placeholder row WPF shows for adding new items is never stored, but the
            // notification is always raised. DoPropertyChanged answers this name with Refresh, so
            // even re-selecting the same row recalculates.
            set
            {
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }
        /// <summary>
        /// ChartData used in Chart in GUI. Set data, axis titles and chart size.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }
        /// <summary>
        /// Replaces the material list with a single horn entry whose option, yield, F1 and REH
        /// values are bound by path to RudderData, then passes it to RudderDataAutoPropertyAdd.
        /// </summary>
        protected override void OnInitMaterial()
        {
            MaterialList = new();

            var rm = new RudderMaterial(this, ("Rudder horn"), 
                "RudderData.HornOption", "RudderData.HornYield", 
                "RudderData.HornF1", "RudderData.HornREH",
                 ShipData.Plugin.Model.Materials.MaterialSelectionList);
            MaterialList.Add(rm);
            RudderDataAutoPropertyAdd(rm);
        }

        /// <summary>
        /// Rebuilds the chart from scratch on each call. It sets titles, a fixed height of 400 and
        /// the width from _chartWidth, then adds one point per HornListGraph item with height on X
        /// and Zx on Y. CalcInterval runs once, after all points are in.
        /// </summary>
        private void CreateHornGraph(RudderData rudderData)
        {
            ChartData.Reset();
            ChartData.XTitle = "Height [mm]";
            ChartData.YTitle = "Zx [cm3]";
            ChartData.Width = _chartWidth;
            ChartData.Height = 400;

            // Tooltip text per point; F0 rounds, so a point named S1 at height 1234.6 and Zx 87.2
            // reads S1, Height: 1235 [mm], Zx: 87 [cm3] on three lines.
            const string fmt = "{0}\nHeight: {1:F0} [mm]\nZx: {2:F0} [cm3]";
            XYChartHornCollection.Clear();
            foreach (var item in RudderData.HornListGraph)
            {
                ChartData.AddXYChartEntry(XYChartHornCollection, item.Name, item.Height, item.Zx, fmt);
            }
            ChartData.CalcInterval();

            // Both names are raised so bindings to the curve collection and to the chart settings
            // pick up the rebuilt data.
            RaisePropertyChanged("XYChartHornCollection");
            RaisePropertyChanged("ChartData");
        }

    }
}
