/*
 * Drives a grouped property grid for a hull girder stress rules model that uses CSIS data. A
 * selection message carrying this model type re-initialises the view model through the base Init.
 * DoInit then replaces the chart data, loads CSIS input into RulesData and builds the entry
 * groups. When the SelectedEntry property changes, a refresh runs; if RulesData reports a change,
 * the general ship data rows are rebuilt, PropertyList is re-raised and, if enabled, error
 * matching runs. After the groups are built, the label-to-field map from CreateItemList is stored
 * on RulesData, including when the base list generation fails.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;

using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;

using GALDALOR.Commons.GenericDataControl.Helpers;

using System.Diagnostics.CodeAnalysis;


using ActiproSoftware.Windows.Controls.Charts.Palettes;
using GALDALOR.Nauticus.Hull.CsisModel;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// View model for  RuNavalPt3Ch1HGStressModel
    /// </summary>
    public class RuNavalPt3Ch1HGStressViewModel : RulesBaseViewModel<RuNavalPt3Ch1HGStressModel>
    {
        /// <summary>
        /// Backing field for SelectedEntry; it stays null until a value other than the new-item
        /// placeholder is assigned.
        /// </summary>
        private object _selectedEntry;

        /// <summary>
        /// The message handling method to be called when the current selected object changes
        /// </summary>
        /// <param name="selMessage"></param>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Messages carrying any other type are ignored, so the current model stays bound; the
            // type test guarantees that the following `as` cast is not null.
            if (selMessage.Selected is RuNavalPt3Ch1HGStressModel)
            {
                //Calling Init on the new Model. 
                base.Init(selMessage.Selected as RuNavalPt3Ch1HGStressModel);
            }
        }

        /// <summary>
        /// Documentation from base class
        /// </summary>		
        protected override void DoInit()
        {
            // A fresh empty chart object on every init keeps values from a previously selected
            // model out of the chart.
            ChartData = new XYChartData();

            UpdateModelViewDependingOnData();

            // The CSIS data is loaded before the property list is generated and before the base
            // init step runs.
            RulesData.GetCsisData();

            GeneratePropertyList();
            
            // The base step runs last, after the property list has been filled.
            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedEntry triggers a refresh here; this override does not pass other
            // property names on to the base.
            if (e.PropertyName == "SelectedEntry")
            {
                this.Refresh(e.PropertyName);
            }
        }

        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs first; RulesData.Refresh then gets the model and property
            // name, and its true result gates all the rebuilding below.
            base.DoRefresh(propertyName);

            if (RulesData.Refresh(base.thisModel, propertyName))
            {
                // if changes in general ship data
                GenerateGeneralShipDataList();

                // The bound view is told to re-read the whole entry list, because the ship data
                // rows have just been rebuilt.
                RaisePropertyChanged("PropertyList");

                if (RulesData.IsPerformValidation)
                {
                    // Error matching only runs when RulesData has validation switched on.
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }

        private void GenerateGeneralShipDataList()
        {
            // The list is cleared first so that repeated refreshes do not append duplicate rows;
            // seven rows are then added in a fixed order, each name matching the field passed with
            // it.
            RulesData.RulesGeneralShipDataList.Clear();
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mScantLen", RulesData.mScantLen);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mCB", RulesData.mCB);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mBreadth", RulesData.mBreadth);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mDepth", RulesData.mDepth);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mV0", RulesData.mV0);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRSA", RulesData.mRSA);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mN_years", RulesData.mN_years);
        }


        protected override string CreateItemList()
        {
            // Each entry has the form "label->fieldName" and entries are separated by ';'. For
            // example, the ";L->mScantLen" segment maps the label L to mScantLen. The base class
            // list is appended after the mGZ entry.
            return ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0"
                + ";n->mN_years;Delta->mDelta;T->mRuNaval_T;GZ->mGZ" + base.CreateItemList();

        }

        /// <summary>
        /// Adds the input, result, intermediate-result and rule-info groups to PropertyList and
        /// returns true; when the base generation returns false, it adds no groups.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // if base class will generate items first then they will be placed on bottom instead of top
            if (!base.GeneratePropertyList())
            {
                // The item list is still stored on RulesData in the failure case, so the label map
                // is set on both paths.
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            #region * Input data from CSIS *

            ItemGroup ig = new ItemGroup() {GroupHeader = Resources.ResourceManager.GetString("")};

            // Each input entry is numeric and binds to the RulesData field named in its key;
            // AutoPropertyChangeRefresh is set so edits can trigger a refresh.
            var dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mXPos")
            {
               PropertyType = DataEntry.EPropertyType.Numeric,
               AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mIy")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mZNeutral")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mIz")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            // Separators take no resource key; this one and the one after the notice frame the
            // still-water note inside the input group.
            dataEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Separator,
            };
            ig.ItemsCollection.Add(dataEntry);

            // Shows the text stored under the TX_StillWaterNote resource key as a notice, not as
            // an editable value.
            dataEntry = new DataEntry(Resources.ResourceManager, "TX_StillWaterNote")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Separator,
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mYPos")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mZPos")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFshear")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            PropertyList.Add(ig);
            #endregion

            #region * Result Area *

            // The result group holds the read-only x/L value followed by the two design stress
            // tables.
            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_Result") };

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mXdL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            /////////////////////////////////////////////
            // DataEntry : Design Stresses - table 1
            /////////////////////////////////////////////
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuNaval_DesignStressesTable1")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                NumberOfChilds = 3, // Einträge = Anzahl Zeilen in Tabelle
                TableIsInteractive = false,
            };
            // The table entry is followed in the group by its column entries: a read-only Name
            // text column 80 wide, then read-only numeric hogging and sagging columns 140 wide
            // each.
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "Name")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                TableColumnWidth = 80,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "IntactHogging")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 140,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "IntactSagging")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 140,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            PropertyList.Add(ig);
            /////////////////////////////////////////////
            // DataEntry : Design Stresses - table 2
            /////////////////////////////////////////////
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuNaval_DesignStressesTable2")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                NumberOfChilds = 2, // Einträge = Anzahl Zeilen in Tabelle
                TableIsInteractive = false,
            };
            // The second design stress table has two rows, a Name column and a single Intact
            // numeric column.
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "Name")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                TableColumnWidth = 80,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "Intact")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 140,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);
            #endregion

            #region * Rule Intermediate Results *

            // The intermediate group repeats table 1's layout for the hull girder loads: three
            // rows with Name, hogging and sagging columns.
            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_RuleIntermediateResults") };


            ///////////////////////////////////
            // DataEntry : Hull Girder Loads
            ///////////////////////////////////
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuNaval_HullGirderLoadsTable")
            {
                
                PropertyType = DataEntry.EPropertyType.Table,
                NumberOfChilds = 3, // Einträge = Anzahl Zeilen in Tabelle
                TableIsInteractive = false,
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "Name")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                TableColumnWidth = 80,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "IntactHogging")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 140,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "IntactSagging")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 140,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            PropertyList.Add(ig);
            #endregion

            #region * Rule Info *

            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };

            // The rule messages are shown read-only as a comment entry in their own group.
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Comment,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(dataEntry);

            PropertyList.Add(ig);
            #endregion
            
            // The item list is stored only after all groups have been added, and the true result
            // reports that they were built.
            RulesData.ActualItemList = CreateItemList();
            return true;
        }

        /// <summary>
        /// No model is set here; the view model gets one later through a selection message.
        /// </summary>
        public RuNavalPt3Ch1HGStressViewModel()
        {

        }

        /// <summary>
        /// Initialises at once with the given model through the same Init path that
        /// DoSelectionChanged uses.
        /// </summary>
        public RuNavalPt3Ch1HGStressViewModel(RuNavalPt3Ch1HGStressModel model)
        {
                Init(model);
        }

        public object SelectedEntry
        {
            get 
            {
                // With nothing selected, this returns DependencyProperty.UnsetValue instead of
                // null, which WPF bindings treat as "no value".
                return _selectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                if (_selectedEntry !=value)
                {
                    // CollectionView.NewItemPlaceholder (the grid's new-row item) is never stored,
                    // so selecting that row keeps the previous selection.
                    if (value != CollectionView.NewItemPlaceholder)
                        _selectedEntry = value;
                }                
                
                // The notification is raised on every set, including unchanged or rejected values,
                // so the view re-reads the getter; DoPropertyChanged reacts to this name with a
                // refresh.
                RaisePropertyChanged("SelectedEntry");
            }
        }

     
        /// <summary>
        /// These are plain auto-properties, so changing them raises no change notification.
        /// </summary>
        public bool MCREnabled { get; set; }
        public bool MbEnabled { get; set; }
       

        #region *** Chart data ***


       

        /// <summary>
        /// XmlIgnore keeps the chart data out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }
        #endregion
    }
}
