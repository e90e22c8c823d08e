/*
 * Builds the sole-piece page: a material table, the required-section table and a chart of its
 * section modulus along the sole piece. Init from a selected SolePieceModel runs DoInit, which
 * creates ChartData, builds the property grid and then calls the base. A refresh runs only when
 * RudderData.Refresh reports a change; it then matches errors, redraws the chart from
 * RudderData.SolePieceGraph and re-raises every bound property. The chart width comes from the
 * summed table column widths recorded while the grid is built, so the chart lines up with the
 * table.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using static GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model.RudderData;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using static GALDALOR.Nauticus.ShipData.Plugin.Model.Materials;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Data;
using static GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model.RudderData.SolePieceGraphEntry;
using ActiproSoftware.Windows.Controls.Charts.Palettes;
using GALDALOR.Commons.GenericDataControl.Helpers;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    /// <summary>
    /// View model for SolePieceModel; grid entries bind to RudderData paths and to the chart
    /// properties declared here.
    /// </summary>
    internal class SolePieceViewModel1 : RudderBaseViewModel<SolePieceModel>
    {
        #region local class vars

        private DataEntry _chartProperty;

        
        #endregion
        /// <summary>
        /// Gives access to the chart entry; it stays null until GeneratePropertyList has run with
        /// the base succeeding.
        /// </summary>
        public DataEntry getChartProperty
        {
            get { return _chartProperty; }
        }
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selections of any other type are ignored, and the current model stays loaded.
            if (selMessage.Selected is SolePieceModel)
            {
                this.Init(selMessage.Selected as SolePieceModel);
            }
        }

        protected override void DoInit()
        {

            // ChartData must exist before GeneratePropertyList, which reads
            // ChartData.GetTooltipFunc for the chart entry.
            ChartData = new XYChartData(null);


            GeneratePropertyList();

            base.DoInit();
               
        }


        protected override void OnPropertyChangedAll()
        {
            // Adds the free length and the sole-piece table to the properties the base re-raises.
            RaisePropertyChanged("SoleFreeLength");
            RaisePropertyChanged("SolePieceList");
            base.OnPropertyChangedAll();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of table row triggers a refresh; other view-model property changes are
            // ignored here.
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
        }

       

        protected override bool GeneratePropertyList()
        {
            // Set up the tree of properties as an ItemCollection which is a equired to fit the 
            // PropertyGrid layout. We create a group for every property we want sbown in the Grid
            if (base.GeneratePropertyList())
            {
                // Create a new group in the grid
                ItemGroup lItemGroup1 = new ItemGroup() { GroupHeader = Resources.GH_Material };

                DataEntry de;
                // The weld-condition checkbox is shown only when RudderData.RuleStartWith201907 is
                // true, and any change refreshes the page.
                de = new DataEntry(Resources.ResourceManager, "RudderData.SoleWeldedButJointCondition", null) { PropertyType = DataEntry.EPropertyType.Boolean, AutoPropertyChangeRefresh = "true", IsVisible = "RudderData.RuleStartWith201907" };
                lItemGroup1.ItemsCollection.Add(de);
                 
                PropertyList.Add(AddMaterialTable(lItemGroup1));

                // Create a new group in the grid
                ItemGroup lItemGroup2 = new ItemGroup() { GroupHeader = Resources.GH_Requirements };

                DataEntry dataEntry;
                dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.SoleFreeLength", null) { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
                lItemGroup2.ItemsCollection.Add(dataEntry);

                // Read-only and shown only when RudderData.Is202107 is true; "_B1" is passed as
                // the entry's extra argument.
                dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.BHeel", "_B1") { PropertyType = DataEntry.EPropertyType.Numeric, IsVisible= "RudderData.Is202107", IsReadOnly = "true" };
                lItemGroup2.ItemsCollection.Add(dataEntry);

                // Interactive table whose five columns are the Section, Ls, Z1, Z2 and As entries
                // that follow; the selected row binds to SelectedEntry.
                dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.SolePieceList", null) { NumberOfChilds = 5, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = true, TableSelectedItem = "SelectedEntry" };
                lItemGroup2.ItemsCollection.Add(dataEntry);


                // Reset before summing so a rebuild does not add to the previous width; the
                // columns add up to 140 + 4 × 110 = 580.
                _chartWidth = 0;
                dataEntry = new DataEntry(Resources.ResourceManager, "Section", null) { PropertyType = DataEntry.EPropertyType.Text, TableColumnWidth = 140};
     
                _chartWidth = _chartWidth + dataEntry.TableColumnWidth;
                lItemGroup2.ItemsCollection.Add(dataEntry);

                dataEntry = new DataEntry(Resources.ResourceManager, "Ls", null) { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 110 };
                _chartWidth = _chartWidth + dataEntry.TableColumnWidth;
                lItemGroup2.ItemsCollection.Add(dataEntry);


                dataEntry = new DataEntry(Resources.ResourceManager, "Z1", null) { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 110 };
                _chartWidth = _chartWidth + dataEntry.TableColumnWidth;
                lItemGroup2.ItemsCollection.Add(dataEntry);

                dataEntry = new DataEntry(Resources.ResourceManager, "Z2", null) { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 110 };
                _chartWidth = _chartWidth + dataEntry.TableColumnWidth;
                lItemGroup2.ItemsCollection.Add(dataEntry);

                dataEntry = new DataEntry(Resources.ResourceManager, "As", null) { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 110 };
                _chartWidth = _chartWidth + dataEntry.TableColumnWidth;
                lItemGroup2.ItemsCollection.Add(dataEntry);

                // Add the chart control
                _chartProperty = new DataEntry(Resources.ResourceManager, "RudderData.SolePieceList", null)
                { ChartData = "ChartData", PropertyType = DataEntry.EPropertyType.Chart, TooltipFunc = ChartData.GetTooltipFunc,
                    ShowTopTitle = false, LeftYCurves = "XYChartSolePieceCollection" };
                
                lItemGroup2.ItemsCollection.Add(_chartProperty);

                PropertyList.Add(lItemGroup2);

          

                // Create a new group in the grid
                ItemGroup lItemGroup3 = new ItemGroup() { GroupHeader = Resources.GH_RuleInfo, Reportable = false, IsVisible = "RudderData.DisplayRuleInfo" };

                de = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages", null) { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
                lItemGroup3.ItemsCollection.Add(de);

                PropertyList.Add(lItemGroup3);
            }

            // Runs even when the base returned false, and the method reports true in both cases.
            RudderData.ActualItemList = CreateItemList();
            return true;
        }

        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            // Errors, the chart and notifications are updated only when RudderData.Refresh for
            // this model reports true.
            if (RudderData.Refresh(thisModel))
            {

                base.ErrorMatching(RudderData, propertyName);
                CreateSolePieceGraph(thisModel.RudderData);

                OnPropertyChangedAll();
            }
        }

        #region Properties referring to RudderDataModel

        /// <summary>
        /// One series, labelled "Zz [cm3]" with diamond markers, filled by CreateSolePieceGraph.
        /// </summary>
        [XmlIgnore]
        public XYChartCollection XYChartSolePieceCollection { get; set; } = new XYChartCollection("Zz [cm3]", ActiproSoftware.Windows.Controls.Charts.ChartMarkerShapeKind.Diamond);

        #endregion
        public SolePieceViewModel1()
        { }

        public SolePieceViewModel1(SolePieceModel model)
        {
            Init(model);
        }




        private object _selectedEntry;
        public object SelectedEntry
        {
            // Gives DependencyProperty.UnsetValue instead of null, so WPF bindings treat "no
            // selection" as unset.
            get { return _selectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // The DataGrid's blank new-row placeholder is never stored, so the last real row
                // stays selected.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
   
                // Raised even when the value did not change; DoPropertyChanged refreshes on this
                // name.
                RaisePropertyChanged("SelectedEntry");
            }

        }
        
      
        #region Chart Classes and Parameters

        [XmlIgnore]
        public XYChartData ChartData { get; set; }
        
        #endregion
        
        /// <summary>
        /// Summed from the table column widths in GeneratePropertyList and used as the chart width.
        /// </summary>
        private long _chartWidth;

        #region Material Handling

        protected override void OnInitMaterial()
        {
            // Replaces the whole list, so the sole piece has exactly one material, bound to the
            // SoleOption, SoleYield, SoleF1 and SoleREH paths of RudderData.
            MaterialList = new ObservableCollection<RudderMaterial>();
            RudderMaterial material;

            material = new RudderMaterial(this, "Sole Piece", "RudderData.SoleOption", "RudderData.SoleYield", "RudderData.SoleF1", "RudderData.SoleREH", Materials.MaterialSelectionList);
            MaterialList.Add(material);
            // Registers the material so its bound RudderData properties take part in automatic
            // change handling.
            RudderDataAutoPropertyAdd(material);
        }

        #endregion

        public void CreateSolePieceGraph(RudderData rudderData)
        {
            // Cleared first so each refresh redraws from scratch instead of adding points to the
            // old chart.
            ChartData.Reset();

            ChartData.XTitle = "Distance from C.L.of stock.Ls [mm]";
            ChartData.YTitle = "Zz [cm3]";
            // Uses the summed column width, 580 with the current columns, so the chart matches the
            // table above it.
            ChartData.Width = _chartWidth;
            ChartData.Height = 400;

            // Tooltip text: the section name, then Ls and Zz rounded to whole numbers, for example
            // "Ls: 1250 [mm]".
            string pattern = "{0}\nLs: {1:F0} [mm]\nZz: {2:F0} [cm3]";
            XYChartSolePieceCollection.Clear();
            // One point per graph entry, with Ls on the x-axis and Z1 as the plotted Zz value.
            foreach (SolePieceGraphEntry entry in RudderData.SolePieceGraph)
            {
                ChartData.AddXYChartEntry(XYChartSolePieceCollection, entry.Section, entry.ls, entry.Z1, pattern, false);
            }
            // Axis intervals are computed only after all points are added, so the ranges cover the
            // full data.
            ChartData.CalcInterval(false, false);

            RaisePropertyChanged("XYChartSolePieceCollection");
            RaisePropertyChanged("ChartData");
        }


    }
}
