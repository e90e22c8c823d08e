/*
 * Shows the inputs and results of a RuNavalPt3Ch1GirderAsWelModel. Editable numeric and combo-box
 * inputs are marked for automatic refresh, and read-only results include a four-column stiffener
 * table, additional rule results and rule messages. The model comes from the constructor or a
 * matching SelectionChanged message. DoInit then recreates ChartData, selects the ProfileType
 * matching RulesData.mProfileType, calls RulesData.GetCsisData and builds the property list. A
 * SelectedEntry change becomes a Refresh, and DoRefresh acts only when RulesData.Refresh reports a
 * change. UpdateModelViewDependingOnData and the ProfileType setter keep ProfileType and
 * mProfileType in step.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// The view model for the RU NAVAL Pt.3 Ch.1 Girder As Wel
    /// </summary>
    public class RuNavalPt3Ch1GirderAsWelViewModel : RulesBaseViewModel<RuNavalPt3Ch1GirderAsWelModel>
    {
        #region Fields

        /// <summary>
        /// Backing store for SelectedEntry. It is null until a row is chosen, and the getter maps
        /// that null to DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// Current profile type choice. It is written only by the ProfileType setter, which also
        /// copies the choice into the model's mProfileType.
        /// </summary>
        private ProfileTypeClass _profileType;

        #endregion

        #region OVERRIDES

        /// <summary>
        /// If a selection message is sent, then initialize this view model
        /// with the new model in the message.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Messages carrying any other model type leave this view untouched. The is-check makes
            // the as-cast below non-null.
            if (selMessage.Selected is RuNavalPt3Ch1GirderAsWelModel)
            {
                Init(selMessage.Selected as RuNavalPt3Ch1GirderAsWelModel);
            }
        }

        /// <summary>
        /// Handles any plugin specific actions after the initialization is done.
        /// </summary>
        protected override void DoInit()
        {        
            // ChartData is replaced with a new XYChartData built from null on every
            // initialization, before any model data is read.
            ChartData = new XYChartData(null);           
            // Runs before GetCsisData and GeneratePropertyList. A matching ProfileType is
            // therefore assigned, and mProfileType written back through its setter, before the
            // entries bound to RulesData are built.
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
            // Only SelectedEntry leads to a refresh here; every other property name is ignored by
            // this method.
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
            base.DoRefresh(propertyName);

            // Nothing below runs unless RulesData.Refresh returns true for this model and property
            // name. In that case the general ship data list is cleared, PropertyList is
            // re-announced, and validation runs if enabled.
            if (RulesData.Refresh(thisModel, propertyName))
            {
                GenerateGeneralShipDataList();
                base.RaisePropertyChanged("PropertyList");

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
            // This view adds no general ship data entries, so after each successful refresh the
            // list is left empty.
            RulesData.RulesGeneralShipDataList.Clear();
        }

        /// <summary>
        /// Generates the property list for this plugin
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // If the base declines, ActualItemList is still set from the inherited CreateItemList,
            // which this class does not override. No groups are added and false is returned.
            bool result = base.GeneratePropertyList();
            if (!result)
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            //Properties group
            var propertiesGroup = new ItemGroup { GroupHeader = Properties.Resources.ResourceManager.GetString("") };

            // Input entries are numeric values carrying AutoPropertyChangeRefresh. Unlike the
            // result groups below, none of them is marked read-only.
            var mRy = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mRy") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mRy);
            
            var mRm = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mRm") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mRm);
                
            var mUnsupportedSpan = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mUnsupportedSpan") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mUnsupportedSpan);

            var mSpacing = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mSpacing") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mSpacing);

            var mKsp = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mKsp") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mKsp);
                
            // The two restraint settings for ends A and B use ComboBox entries rather than numeric
            // ones. They sit next to the numeric mPAtA and mPAtB inputs for the same ends.
            var isRestrainedAtA = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mIsRestrainedAtA") { PropertyType = DataEntry.EPropertyType.ComboBox, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(isRestrainedAtA);
            
            var isRestrainedAtB = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mIsRestrainedAtB") { PropertyType = DataEntry.EPropertyType.ComboBox, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(isRestrainedAtB);
            
            var mPAtA = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mPAtA") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mPAtA);
            
            var mPAtB = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mPAtB") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mPAtB);
            
            var mSigmaL = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mSigmaL") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mSigmaL);

            var mRuNaval_GammaM = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mRuNaval_GammaM")
                { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mRuNaval_GammaM);
            
            var mnk = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mnk")
                { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = ItemGroup.trueExpression };
            propertiesGroup.ItemsCollection.Add(mnk);

            PropertyList.Add(propertiesGroup);

            //Result items
            var resultItems = new ItemGroup { GroupHeader = Properties.Resources.ResourceManager.GetString("GH_Result") };

            // Result entries are all read-only. mFA/mFB and mAwA/mAwB come as A and B pairs,
            // matching the A and B inputs above.
            var mFA = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mFA") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            resultItems.ItemsCollection.Add(mFA);

            var mFB = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mFB") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            resultItems.ItemsCollection.Add(mFB);
            
            var mAwA = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mAwA") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            resultItems.ItemsCollection.Add(mAwA);

            var mAwB = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mAwB") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            resultItems.ItemsCollection.Add(mAwB);

            // The stiffener table is non-interactive and declares four children. The four entries
            // after it carry widths of 240, 120, 120 and 120, so the count must change together
            // with them.
            var stiffenerTable = new DataEntry(Properties.Resources.ResourceManager, "RulesData.StiffenerTable");
            stiffenerTable.NumberOfChilds = 4;
            stiffenerTable.PropertyType = DataEntry.EPropertyType.Table;
            stiffenerTable.TableIsInteractive = false;
            resultItems.ItemsCollection.Add(stiffenerTable);

            var position = new DataEntry(Properties.Resources.ResourceManager, "Position") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth=240, IsReadOnly = ItemGroup.trueExpression};
            resultItems.ItemsCollection.Add(position);

            var positionA = new DataEntry(Properties.Resources.ResourceManager, "PositionA") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth=120, IsReadOnly = ItemGroup.trueExpression }; 
            resultItems.ItemsCollection.Add(positionA);

            var positionMaxDeflection = new DataEntry(Properties.Resources.ResourceManager, "MaxDeflection") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth=120, IsReadOnly = ItemGroup.trueExpression }; 
            resultItems.ItemsCollection.Add(positionMaxDeflection);

            var positionB = new DataEntry(Properties.Resources.ResourceManager, "PositionB") { PropertyType = DataEntry.EPropertyType.Numeric, TableColumnWidth=120, IsReadOnly = ItemGroup.trueExpression }; 
            resultItems.ItemsCollection.Add(positionB);

            PropertyList.Add(resultItems);

            //RuleAdditionalResults properties group
            var ruleAdditionalResultsGroup = new ItemGroup { GroupHeader = Properties.Resources.ResourceManager.GetString("GH_RuleAdditionalResults") };

            // Additional results get their own read-only group, placed between the main results
            // and the rule messages.
            var mFm = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mFm") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            ruleAdditionalResultsGroup.ItemsCollection.Add(mFm);

            var mfL = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mfL") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            ruleAdditionalResultsGroup.ItemsCollection.Add(mfL);
            
            var mMa2 = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mMa2") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = ItemGroup.trueExpression };
            ruleAdditionalResultsGroup.ItemsCollection.Add(mMa2);

            PropertyList.Add(ruleAdditionalResultsGroup);
            
            // RuleInfo
            var ruleInfo  = new ItemGroup { GroupHeader = Properties.Resources.ResourceManager.GetString("GH_RuleInfo")};
            var ruleMessages = new DataEntry(Properties.Resources.ResourceManager, "RulesData.RuleMessages")
                {PropertyType = DataEntry.EPropertyType.Table, IsReadOnly = ItemGroup.trueExpression};
            ruleInfo.ItemsCollection.Add(ruleMessages);
            PropertyList.Add(ruleInfo);

            // On success, ActualItemList is set after all four groups are in PropertyList, and
            // true is returned.
            RulesData.ActualItemList = CreateItemList();
            return true;
        }

        #endregion

        #region CONSTRUCTORS

        public RuNavalPt3Ch1GirderAsWelViewModel()
            : base()
        { }

        /// <summary>
        /// Calls Init with the given model at once. The parameterless constructor calls no Init, so
        /// it relies on a later matching SelectionChanged message.
        /// </summary>
        public RuNavalPt3Ch1GirderAsWelViewModel(RuNavalPt3Ch1GirderAsWelModel model)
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
                // Returning UnsetValue instead of null lets a WPF binding treat a missing
                // selection as unset.
                return _selectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                // The comparison is by reference. The CollectionView.NewItemPlaceholder row is
                // never stored, so the previous selection stays in place.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }

                // The notification is raised on every set, including unchanged values and the
                // placeholder, so each assignment gives DoPropertyChanged a SelectedEntry change
                // to refresh on.
                RaisePropertyChanged("SelectedEntry");
            }
        }

        #endregion

        /// <summary>
        /// Scans ProfileTypeClass.ProfileTypeList for the first entry whose ProfileType equals
        /// RulesData.mProfileType and assigns it through the setter. With no match, ProfileType
        /// keeps its previous value, which is null on a fresh instance.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            foreach (var profileType in ProfileTypeClass.ProfileTypeList)
            {
                if (profileType.ProfileType == thisModel.RulesData.mProfileType)
                {
                    ProfileType = profileType;
                    // Returning at the first match means a later entry with the same ProfileType
                    // is never chosen.
                    return;
                }
            }
        }

        public ProfileTypeClass ProfileType
        {
            get { return _profileType; }
            // The value must not be null, because its ProfileType is read at once to overwrite
            // RulesData.mProfileType. The change notification follows that write.
            set
            {
                _profileType = value;
                thisModel.RulesData.mProfileType = _profileType.ProfileType;
                RaisePropertyChanged("ProfileType");
            }
        }
        
        /// <summary>
        /// MCREnabled and MbEnabled are plain auto-properties that raise no change notification, so
        /// later assignments are not announced to bindings.
        /// </summary>
        public bool MCREnabled { get; set; }
        
        public bool MbEnabled { get; set; }

        /// <summary>
        /// XmlIgnore keeps ChartData out of XmlSerializer output. DoInit recreates it on every
        /// initialization.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }
    }
}
