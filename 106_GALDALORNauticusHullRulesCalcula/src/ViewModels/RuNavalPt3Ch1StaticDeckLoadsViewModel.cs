/*
 * Drives the GUI for a static deck load rule calculation. It lists editable inputs (two positions,
 * take-off weight, wheel data) and read-only result groups for wheel loads, helicopter loads,
 * helicopter landing impact and rule messages. A model reaches the view model through the model
 * constructor or a matching selection message, and Init leads to DoInit. DoInit resets the chart
 * data, syncs view state, loads CSIS data and builds the property list. Later changes go through
 * DoRefresh: only when RulesData.Refresh reports true is the general ship data list cleared,
 * PropertyList re-announced and validation run.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Charts.Palettes;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary> ViewModel for the RU-NAVAL Pt.3 Ch.1 - Design Areas - Static Deck Loads </summary>
    public class RuNavalPt3Ch1StaticDeckLoadsViewModel : RulesBaseViewModel<RuNavalPt3Ch1StaticDeckLoadsModel>
    {
        /// <summary>
        /// Backing field for SelectedEntry; a null here reads back as
        /// DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// The deck-type object chosen in the view; the model receives only its integer code,
        /// written by the RuNaval_DeckType setter.
        /// </summary>
        private RuNavalDeckTypeClass _ruNavalDeckType;

        #region Init/Clean-up

        /// <summary> Process a user selection change </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selections of any other type are ignored, so the currently shown model stays in
            // place.
            if (selMessage.Selected is RuNavalPt3Ch1StaticDeckLoadsModel)
            {
                Init(selMessage.Selected as RuNavalPt3Ch1StaticDeckLoadsModel);
            }
        }

        /// <summary> Init viewmodel</summary>
        protected override void DoInit()
        {
            // A new chart container on each initialisation, so nothing from a previously selected
            // model carries over.
            ChartData = new XYChartData();
            // The order is: sync view state from the model, then GetCsisData, then build the
            // RulesData-bound entries, and run base.DoInit last.
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();

            base.DoInit();
        }

        #endregion Init/Clean-up

        #region INotifyPropertyChanged/Set/Errors/DataError/GetErrorPropertyNames

        /// <summary>
        /// Model data changed
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a SelectedEntry notice triggers a refresh here; every other property name is
            // ignored.
            switch (e.PropertyName)
            {
                case "SelectedEntry":
                    Refresh(e.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// Refresh model data properties
        /// </summary>
        /// <param name="propertyName">PropertyName string</param>
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            // Everything below runs only when RulesData.Refresh returns true. On false,
            // PropertyList is not re-announced and no validation runs.
            if (RulesData.Refresh(thisModel, propertyName))
            {

                // Update dependent (indirect) properties, and GUI
                GenerateGeneralShipDataList();
                // Tells bindings that PropertyList changed, so the grid picks up recalculated
                // values.
                RaisePropertyChanged("PropertyList");
                if (RulesData.IsPerformValidation)
                {
                    // Error matching for the changed property runs only when RulesData has
                    // IsPerformValidation set.
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }

        // specific vielModel section begin


        /// <summary> Generate properties used in general ship data part of GUI </summary>
        private void GenerateGeneralShipDataList()
        {
            // Only empties the list; no general ship data entries are added for this rule, so that
            // part of the GUI stays empty.
            RulesData.RulesGeneralShipDataList.Clear();
        }

        /// <summary> Note: Data-Entry-Unit-Text site for ACS and CSIS units </summary>
        protected override bool GeneratePropertyList()
        {
            // If the base reports false, none of the groups below are built, but ActualItemList is
            // still recreated. That way it is assigned on both return paths.
            if (!base.GeneratePropertyList())
            {
                // In case GeneratePropertyList() in the base class is not "done" and a new GeneratePropertyList()
                // is necessary, or a refresh might be necessary, due DataVisible status changes, call CreateItemList() if has 
                // has new GeneratePropertyList().  Look at this code as a start-up code.
                RulesData.ActualItemList = CreateItemList();

                return false;
            }
            // Input group of six entries, each marked AutoPropertyChangeRefresh; the two positions
            // are LengthParameter, the rest Numeric.
            var itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("") };
            DataEntry dataEntry;
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mXPos", null)
            {
                PropertyType = DataEntry.EPropertyType.LengthParameter,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mZPos", null)
            {
                PropertyType = DataEntry.EPropertyType.LengthParameter,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mMaxTakeOffWeight", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mWDeck", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mNWheels", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mPtyre", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // Result groups are IsReadOnly. Each header is the GH_Result resource text plus a
            // fixed English suffix, e.g. the GH_Result text followed by " wheel loads".
            itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") + " wheel loads" };

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFEWheel", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFEstatWheel", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFEdynWheel", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFootPrint", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);
            // Same header pattern as the wheel group, with three read-only helicopter load
            // results.
            itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") + " helicopter loads" };

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFEHelicopter", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFEstatHelicopter", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFEdynHelicopter", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // A single read-only result, under a header built the same way.
            itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") + " helicopter landing impact" };

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFEstatHelicopterLanding", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // RuleMessages appear as a read-only Comment entry in the last group.
            itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages", null)
            {
                PropertyType = DataEntry.EPropertyType.Comment,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // Assigned only after every group has been added to PropertyList.
            RulesData.ActualItemList = CreateItemList();

            return true;
        }

        #endregion INotifyPropertyChanged/Set/Errors/FileErrorValidateProperty/DataError/GetErrorPropertyNames

        #region Constructor

        /// <summary> Constructor </summary>
        public RuNavalPt3Ch1StaticDeckLoadsViewModel()
        {
        }

        /// <summary>  Constructor </summary>
        public RuNavalPt3Ch1StaticDeckLoadsViewModel(RuNavalPt3Ch1StaticDeckLoadsModel model)
        {
            // Unlike the parameterless constructor, which leaves the view model uninitialised
            // until a matching selection arrives, this one calls Init at once.
            Init(model);
        }

        #endregion Constructor

        #region Public properties

        /// <summary> Used when pressing enter or ESC in a cell on the grid in RuleCalculationsGrid  </summary>
        public object SelectedEntry
        {
            // A null field is returned as DependencyProperty.UnsetValue, which WPF bindings treat
            // as "no value" rather than as null.
            get => _selectedEntry ?? DependencyProperty.UnsetValue;
            set
            {
                // The grid's new-row placeholder is never stored, yet the change notice below is
                // raised on every set, even when the value was not stored or did not change.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }

        public RuNavalDeckTypeClass RuNaval_DeckType
        {
            get => _ruNavalDeckType;
            set
            {
                _ruNavalDeckType = value;
                // The model keeps the deck type as an int, so the enum-like RuNavalDeckType value
                // is cast here.
                thisModel.RulesData.mRuNaval_DeckType = (int)_ruNavalDeckType.RuNavalDeckType;
                RaisePropertyChanged("RuNaval_DeckType");
            }
        }

        public bool MCREnabled { get; set; }

        public bool MbEnabled { get; set; }

        /// <summary>
        /// Excluded from XmlSerializer output; it is rebuilt in DoInit instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartData ChartData { get; set; }

        #endregion Public properties
    }
}
