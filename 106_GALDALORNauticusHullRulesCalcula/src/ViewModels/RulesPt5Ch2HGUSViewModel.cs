/*
 * Builds a grouped property grid for a RulesPt5Ch2Model and keeps it in step with the model's
 * calculations. A model arrives through the constructor or a selection message and is passed to
 * Init; the DoInit override builds the property list before running the base initialization.
 * GeneratePropertyList fills PropertyList with four groups of DataEntry rows, each bound by a
 * "RulesData.member" path, then stores CreateItemList's result in RulesData.ActualItemList. A
 * change to SelectedEntry reaches DoPropertyChanged, which calls Refresh. DoRefresh then lets
 * RulesData recompute, announces a new PropertyList and, if enabled, matches errors.
 */
using System.Text;
#region Using directives

using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System.Windows.Data;
using System.Windows;
using System.ComponentModel;
using System.Resources;

#endregion

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class RulesPt5Ch2HGUSViewModel : RulesBaseViewModel<RulesPt5Ch2Model>
    {
        #region Message Implementation

        /// <summary>
        /// Reacts only when the selected object is a RulesPt5Ch2Model; any other type, or null,
        /// fails the type test and leaves the current model in place.
        /// </summary>
        protected override void DoSelectionChanged (GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
        {
            if (selMessage.Selected is RulesPt5Ch2Model)
            {
                Init(selMessage.Selected as RulesPt5Ch2Model);
            }
        }
        #endregion

        /// <summary>
        /// Holds the current grid selection and stays null until a real entry is chosen.
        /// </summary>
        object _selectedEntry;
        public object SelectedEntry
        {
            get
            {
                // With no selection the getter returns DependencyProperty.UnsetValue, so a WPF
                // binding sees an unset value rather than null.
                return _selectedEntry != null ? _selectedEntry : DependencyProperty.UnsetValue;
            }
            set
            {
                // Rejects the NewItemPlaceholder row that a CollectionView adds for new-item
                // entry, and skips storing an unchanged value. The notification below is raised
                // even when the value was rejected, so bound controls re-read the stored
                // selection.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                    _selectedEntry = value;
                RaisePropertyChanged("SelectedEntry");
            }
        }

        #region Constructors

        /// <summary>
        /// Leaves the view model without a model until a SelectionChanged message supplies one.
        /// </summary>
        public RulesPt5Ch2HGUSViewModel ()
        {
        }

        public RulesPt5Ch2HGUSViewModel (RulesPt5Ch2Model model)
        {
            Init(model);
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// The list is generated before base.DoInit runs, so the base initialization sees the
        /// groups already built.
        /// </summary>
        protected override void DoInit ()
        {
            GeneratePropertyList();

            base.DoInit();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only a SelectedEntry change triggers a refresh here; every other property name is
        /// ignored.
        /// </summary>
        protected override void DoPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
        }

        protected override void DoRefresh (string propertyName)
        {
            // RulesData.Refresh reports whether anything needs updating; on false, no notification
            // is raised and no validation runs.
            if( RulesData.Refresh( thisModel, propertyName ) )
            {
                RaisePropertyChanged( "PropertyList" );

                // Error matching runs only when the rules data has validation switched on, and
                // only after PropertyList has been announced.
                if( RulesData.IsPerformValidation )
                    ErrorMatching( RulesData, propertyName );

            }
        }
        #region GeneratePropertyList



        /// <summary>
        /// Turns the flags into the "true"/"false" strings that DataEntry takes. Auto refresh
        /// applies only to editable rows: with iReadOnly true and iAutoRefresh left at its default
        /// true, lAutoRefresh stays "false".
        /// </summary>
        public void InsertProperty(ResourceManager iResourceManager, string iName, ref ItemGroup uItemGroup,
                                   DataEntry.EPropertyType iType, bool iReadOnly = false, bool iAutoRefresh = true)
        {
            string lReadOnly = "false";
            string lAutoRefresh = "false";
            if (iReadOnly) lReadOnly = "true";
            if (iAutoRefresh && !iReadOnly) lAutoRefresh = "true";

            DataEntry PropertyEntry;

            // When auto refresh is off, AutoPropertyChangeRefresh is not set at all and keeps
            // whatever default DataEntry gives it.
            if (lAutoRefresh == "true")
            {
                PropertyEntry = new DataEntry(iResourceManager, iName) { PropertyType = iType, IsReadOnly = lReadOnly, AutoPropertyChangeRefresh = lAutoRefresh };

                uItemGroup.ItemsCollection.Add(PropertyEntry);
            }
            else
            {
                PropertyEntry = new DataEntry(iResourceManager, iName) { PropertyType = iType, IsReadOnly = lReadOnly };

                uItemGroup.ItemsCollection.Add(PropertyEntry);
            }
        }


        /// <summary>
        /// Adds a separator spanning two data columns, then one column header for column 0 and one
        /// for column 1, so the two-column rows that follow line up under them.
        /// </summary>
        public void Insert2FieldHeader(ResourceManager iResourceManager, string iName0, string iName1, ref ItemGroup uItemGroup)
        {
            DataEntry PropertyEntry;

            PropertyEntry = new DataEntry("")
            {
                PropertyType = DataEntry.EPropertyType.Separator,
                NumberOfDataColumns = 2
            };
            uItemGroup.ItemsCollection.Add(PropertyEntry);

            // The header text keys are looked up through the plugin's Resources.ResourceManager,
            // with null as the third constructor argument.
            PropertyEntry = new DataEntry(Resources.ResourceManager, iName0, null)
            {
                PropertyType = DataEntry.EPropertyType.DataColumnHeader,
                DataColumn = 0
            };
            uItemGroup.ItemsCollection.Add(PropertyEntry);

            PropertyEntry = new DataEntry(Resources.ResourceManager, iName1, null)
            {
                PropertyType = DataEntry.EPropertyType.DataColumnHeader,
                DataColumn = 1
            };
            uItemGroup.ItemsCollection.Add(PropertyEntry);
        }
        /// <summary>
        /// Follows the same flag rules as InsertProperty but adds two entries with the same type
        /// and flags, one in DataColumn 0 and one in DataColumn 1. This matches the layout made by
        /// Insert2FieldHeader.
        /// </summary>
        public void Insert2FieldProperty(ResourceManager iResourceManager, string iName0, string iName1, ref ItemGroup uItemGroup,
                                         DataEntry.EPropertyType iType, bool iReadOnly = false, bool iAutoRefresh = true)
        {
            string lReadOnly = "false";
            string lAutoRefresh = "false";
            if (iReadOnly) lReadOnly = "true";
            if (iAutoRefresh && !iReadOnly) lAutoRefresh = "true";

            DataEntry PropertyEntry;

            if (lAutoRefresh == "true")
            {
                PropertyEntry = new DataEntry(iResourceManager, iName0) { PropertyType = iType, IsReadOnly = lReadOnly, AutoPropertyChangeRefresh = lAutoRefresh, DataColumn = 0 };

                uItemGroup.ItemsCollection.Add(PropertyEntry);

                PropertyEntry = new DataEntry(iResourceManager, iName1) { PropertyType = iType, IsReadOnly = lReadOnly, AutoPropertyChangeRefresh = lAutoRefresh, DataColumn = 1 };

                uItemGroup.ItemsCollection.Add(PropertyEntry);
            }
            else
            {
                PropertyEntry = new DataEntry(iResourceManager, iName0) { PropertyType = iType, IsReadOnly = lReadOnly, DataColumn = 0 };

                uItemGroup.ItemsCollection.Add(PropertyEntry);

                PropertyEntry = new DataEntry(iResourceManager, iName1) { PropertyType = iType, IsReadOnly = lReadOnly, DataColumn = 1 };

                uItemGroup.ItemsCollection.Add(PropertyEntry);
            }
        }


        /// <summary>
        /// If the base list generation returns false, no groups are built here, but ActualItemList
        /// is still rebuilt before returning false.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (base.GeneratePropertyList() == false)
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            // Every row in this group is read-only, so none of them refreshes automatically on
            // change.
            ItemGroup ltempItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("General Ship Parameter") };
            // Passing only iReadOnly = true leaves iAutoRefresh at true, but InsertProperty still
            // turns auto refresh off, which matches the explicit false on the rows below.
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mScantLen), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mV0), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mCN_WIV), ref ltempItemGroup, DataEntry.EPropertyType.Boolean, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mCN_HMONG), ref ltempItemGroup, DataEntry.EPropertyType.Boolean, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_V), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_Alpha), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_UseGammaDU), ref ltempItemGroup, DataEntry.EPropertyType.Boolean, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_GammaDU), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            PropertyList.Add(ltempItemGroup);

            // The input group mixes editable rows, which get auto refresh, with the read-only mXdL
            // row.
            ltempItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Input") };
            // Editable with iAutoRefresh defaulting to true, so this row is marked for automatic
            // refresh when its value changes.
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mXPos), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mXdL), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_MSW), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_MWV), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, false);
            // An empty name with the Separator type gives a visual break between the moment inputs
            // and the WIV level-2 options.
            InsertProperty(Resources.ResourceManager, "", ref ltempItemGroup, DataEntry.EPropertyType.Separator, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_UseWIVLevel2), ref ltempItemGroup, DataEntry.EPropertyType.Boolean, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_MD), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, false);
            PropertyList.Add(ltempItemGroup);

            // Every result row is read-only and displays values computed by the rules data.
            ltempItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") };
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mPt5Ch2_GammaW), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mPt5Ch2_GammaWH), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mPt5Ch2_GammaWH_general), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mPt5Ch2_GammaWH_HMON), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mPt5Ch2_GammadU), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mPt5Ch2_GammaW2), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            // Separates the gamma factors from the WIV moment results below.
            InsertProperty(Resources.ResourceManager, "", ref ltempItemGroup, DataEntry.EPropertyType.Separator, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_M), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            InsertProperty(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.mWIV_MR), ref ltempItemGroup, DataEntry.EPropertyType.Numeric, true, false);
            PropertyList.Add(ltempItemGroup);

            ltempItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };
            // RuleMessages appears as a read-only Comment row, built with the same three-argument
            // constructor used for column headers.
            DataEntry Property = new DataEntry(Resources.ResourceManager, nameof(RulesData) + "." + nameof(RulesData.RuleMessages), null)
            {
                PropertyType = DataEntry.EPropertyType.Comment,
                IsReadOnly = "true"
            };
            ltempItemGroup.ItemsCollection.Add(Property);

            PropertyList.Add(ltempItemGroup);

            // ActualItemList is assigned after all four groups are in PropertyList, as on the
            // early-return path above.
            RulesData.ActualItemList = CreateItemList();

            return true;
        }

        #endregion


        #endregion
    }
}
