/*
 * Shows the general ship data of a RuNavalPt3Ch1GeneralDataModel as one group of read-only numeric
 * entries, an RSA table, and a separate rule-message table. The model comes either from the
 * constructor or from a matching SelectionChanged message. DoInit, the post-initialization hook,
 * calls RulesData.GetCsisData and then builds the property list. When a SelectedEntry change
 * reaches DoPropertyChanged, it becomes a Refresh. DoRefresh rebuilds the general ship data list,
 * re-announces PropertyList and runs validation only when RulesData.Refresh reports a change. On
 * both paths of GeneratePropertyList, the string from CreateItemList is stored in
 * RulesData.ActualItemList.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// The view model for the RU NAVAL Pt.3 Ch.1 General
    /// </summary>
    public class RuNavalPt3Ch1GeneralDataViewModel : RulesBaseViewModel<RuNavalPt3Ch1GeneralDataModel>
    {
        #region Fields

        /// <summary>
        /// Backing store for SelectedEntry. It is null until a row is chosen, and the getter turns
        /// that null into DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;

        #endregion

        #region OVERRIDES

        /// <summary>
        /// If a selection message is sent, then initialize this view model
        /// with the new model in the message.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selections of any other model type are ignored, so this view keeps its current
            // model. The is-check also guarantees that the as-cast below never yields null.
            if (selMessage.Selected is RuNavalPt3Ch1GeneralDataModel)
            {
                Init(selMessage.Selected as RuNavalPt3Ch1GeneralDataModel);
            }
        }

        /// <summary>
        /// Handles any plugin specific actions after the initialization is done.
        /// </summary>
        protected override void DoInit()
        { 
            // Order matters here. The view is updated from the model data and CSIS data is fetched
            // before GeneratePropertyList builds entries bound to RulesData, and the base hook
            // runs last. The bool returned by GeneratePropertyList is not used.
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        /// Property changed method.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedEntry changes trigger a refresh; every other property name passes
            // through with no effect. The name is forwarded so that RulesData.Refresh and
            // validation know which property changed.
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
        }

        /// <summary>
        /// Refreshes the plugin data.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs first. The plugin work below happens only when
            // RulesData.Refresh returns true for this model and property. A false result leaves
            // the general ship data list and the PropertyList notification untouched.
            base.DoRefresh(propertyName);

            if (RulesData.Refresh(thisModel, propertyName))
            {
                GenerateGeneralShipDataList();
                base.RaisePropertyChanged("PropertyList");

                // Validation is optional and runs after the list is rebuilt. It matches errors
                // against the property name that triggered the refresh.
                if (RulesData.IsPerformValidation)
                {
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }

        /// <summary>
        /// Creates a list of variables defining the general ship data
        /// </summary>
       private void GenerateGeneralShipDataList()
        {
            // Clearing first keeps repeated refreshes from stacking duplicate entries. After this
            // method the list holds exactly the five values added below, in this order.
            RulesData.RulesGeneralShipDataList.Clear();

            // Each call pairs a field name written as a string with that field's current value, so
            // the string must be kept in step with the field it names.
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mScantLen", RulesData.mScantLen);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mCB", RulesData.mCB);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mBreadth", RulesData.mBreadth);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mV0", RulesData.mV0);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRSA", RulesData.mRSA);
        }

        /// <summary>
        /// Builds the item list as semicolon-separated label-&gt;field pairs; for example,
        /// L-&gt;mScantLen pairs the label L with the field mScantLen. This plugin's eleven pairs
        /// come first, after a leading semicolon, and the base list is appended unchanged at the
        /// end.
        /// </summary>
        protected override string CreateItemList()
        {
            string baseItemList = base.CreateItemList();
            var selectedItems = ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ;RSA->mRSA";
            return selectedItems + baseItemList;
        }

        /// <summary>
        /// Generates the property list for this plugin
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // When the base declines to build the list, ActualItemList is still set and false is
            // returned without adding any groups.
            bool result = base.GeneratePropertyList();
            if (!result)
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            //OverAllScantlings properties
            var oacOverAllScantlings = new ItemGroup { GroupHeader = " " };

            // Every numeric entry in this group is bound by its RulesData path and marked
            // read-only, so the user can see these values but not edit them here.
            var ieLScantLen = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mScantLen") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(ieLScantLen);

            var ieFCb = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mCB") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(ieFCb);

            var ieFVoDefinition = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mV0") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(ieFVoDefinition);

            var mBreadth= new DataEntry(Properties.Resources.ResourceManager, "RulesData.mBreadth") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression};
            oacOverAllScantlings.ItemsCollection.Add(mBreadth);

            var mRuNaval_T= new DataEntry(Properties.Resources.ResourceManager, "RulesData.mRuNaval_T") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(mRuNaval_T);

            var delta= new DataEntry(Properties.Resources.ResourceManager, "RulesData.mDelta") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression};
            oacOverAllScantlings.ItemsCollection.Add(delta);

            var mN_years= new DataEntry(Properties.Resources.ResourceManager, "RulesData.mN_years") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression};
            oacOverAllScantlings.ItemsCollection.Add(mN_years);

            var mRSA= new DataEntry(Properties.Resources.ResourceManager, "RulesData.mRSA") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(mRSA);

            var ieCv = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mCv") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(ieCv);

            var ieC0 = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mC0") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(ieC0);
            
            var ieCHS = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mCHS") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(ieCHS);
            
            var ieCLC = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mCLC") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(ieCLC);

            // The RSA table is non-interactive and declares three children. Exactly three entries
            // with a TableColumnWidth follow it, so adding or dropping a column means changing
            // this count as well.
            var ieRSATable = new DataEntry(Properties.Resources.ResourceManager, "RulesData.RSATable");
            ieRSATable.NumberOfChilds = 3;
            ieRSATable.PropertyType = DataEntry.EPropertyType.Table;
            ieRSATable.TableIsInteractive = false;
            oacOverAllScantlings.ItemsCollection.Add(ieRSATable);

            // The three RSA columns get widths of 240, 10 and 240, which leaves the middle column
            // narrow.
            var rsaNH20 = new DataEntry(Properties.Resources.ResourceManager, "RSA_NH20") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 240, IsReadOnly = ItemGroup.trueExpression};
            oacOverAllScantlings.ItemsCollection.Add(rsaNH20);
            
            var rsaEquate = new DataEntry(Properties.Resources.ResourceManager, "RSA_Equate") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 10, IsReadOnly = ItemGroup.trueExpression }; 
            oacOverAllScantlings.ItemsCollection.Add(rsaEquate);
            
            var rsaNavy = new DataEntry(Properties.Resources.ResourceManager, "RSA_Navy") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth = 240, IsReadOnly = ItemGroup.trueExpression };
            oacOverAllScantlings.ItemsCollection.Add(rsaNavy);
            
            // The group is added to PropertyList only after it is fully populated. The
            // rule-message table then goes into its own group after it.
            PropertyList.Add(oacOverAllScantlings);

            // RuleInfo
            var ruleInfo  = new ItemGroup { GroupHeader = Properties.Resources.ResourceManager.GetString("GH_RuleInfo")};
            var ruleMessages = new DataEntry(Properties.Resources.ResourceManager, "RulesData.RuleMessages")
                {PropertyType = DataEntry.EPropertyType.Table, IsReadOnly = ItemGroup.trueExpression};
            ruleInfo.ItemsCollection.Add(ruleMessages);
            PropertyList.Add(ruleInfo);
            
            // ActualItemList is set after both groups are in PropertyList, and true is returned to
            // report that the list was built.
            RulesData.ActualItemList = CreateItemList();
            return true;
        }

        #endregion

        #region CONSTRUCTORS

        public RuNavalPt3Ch1GeneralDataViewModel()
            : base()
        { }

        /// <summary>
        /// Calls Init with the given model at once. The parameterless constructor calls no Init, so
        /// it relies on a later matching SelectionChanged message.
        /// </summary>
        public RuNavalPt3Ch1GeneralDataViewModel(RuNavalPt3Ch1GeneralDataModel model)
            : base()
        {
            Init(model);
        }

        #endregion

        #region PROPERTIES

        public object SelectedEntry
        {
            get
            {
                // Returning DependencyProperty.UnsetValue instead of null lets a WPF binding treat
                // a missing selection as unset rather than as a null item.
                return _selectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                // The comparison is by reference. CollectionView.NewItemPlaceholder is never
                // stored, so choosing the new-item row keeps the previous selection.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }

                // The notification is raised on every set, even when the value was unchanged or
                // was the placeholder. So each assignment produces a SelectedEntry change, which
                // DoPropertyChanged answers with Refresh.
                RaisePropertyChanged("SelectedEntry");
            }
        }

        #endregion
    }
}
