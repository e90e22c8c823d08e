/*
 * Drives the editor screen for a tank-load rules calculation bound to a
 * RuNavalPt3Ch1TankLoadsModel. DoInit resets the chart and maps the model's stored factor code to
 * a factor object. It then loads data and builds the grouped property list: editable tank inputs,
 * a read-only pressure result table, derived values and rule messages. A SelectedEntry change
 * calls Refresh. DoRefresh rebuilds the general ship data list and re-raises PropertyList only
 * when RulesData.Refresh reports that it handled the change, and validates only in that case.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;
using ActiproSoftware.Windows.Controls.Charts.Palettes;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class RuNavalPt3Ch1TankLoadsViewModel : RulesBaseViewModel<RuNavalPt3Ch1TankLoadsModel>
    {
        /// <summary>
        /// Holds the current table selection; null means nothing is selected and is exposed as
        /// DependencyProperty.UnsetValue by the getter.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// The chosen factor entry. Its setter keeps it in step with the integer mRuNaval_fQSect5
        /// stored on the model.
        /// </summary>
        private RuNavalPropFactor5_2Class _ruNavalPropFactor5_2;

        /// <summary>
        /// Only selections carrying a model of this exact type rebind the view model; any other
        /// selected object is ignored and the current model stays bound.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RuNavalPt3Ch1TankLoadsModel)
                Init(selMessage.Selected as RuNavalPt3Ch1TankLoadsModel);
        }

        protected override void DoInit()
        {
            // The chart data starts empty on every initialisation, so earlier chart content is not
            // carried over.
            ChartData = new XYChartData(null);
            // Runs before the property list is built, so the factor selection already reflects the
            // integer stored in the model.
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();
            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedEntry changes trigger a refresh here; every other property name is
            // ignored by this override.
            if (e.PropertyName == "SelectedEntry")
                Refresh(e.PropertyName);
        }

        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs first. After that, the rules data decides whether anything was
            // recalculated.
            base.DoRefresh(propertyName);

            // When RulesData.Refresh returns false, the ship data list, the PropertyList
            // notification and validation are all skipped.
            if (RulesData.Refresh(thisModel, propertyName))
            {
                GenerateGeneralShipDataList();
                RaisePropertyChanged("PropertyList");

                //Check validation rule:
                if (RulesData.IsPerformValidation)
                    this.ErrorMatching(RulesData, propertyName);
            }
        }

        /// <summary>
        /// Clearing first means repeated refreshes replace the entries instead of appending
        /// duplicates. The nine values are then added in the order written below.
        /// </summary>
        private void GenerateGeneralShipDataList()
        {
            RulesData.RulesGeneralShipDataList.Clear();

            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mScantLen", RulesData.mScantLen);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mCB", RulesData.mCB);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mBreadth", RulesData.mBreadth);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mDepth", RulesData.mDepth);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mV0", RulesData.mV0);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mIsBilgeKeel", RulesData.mIsBilgeKeel);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRSA", RulesData.mRSA);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mN_years", RulesData.mN_years);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mDelta", RulesData.mDelta);
        }

        protected override string CreateItemList()
        {
            // A semicolon-separated list of "label->field" pairs, so "L->mScantLen" pairs the
            // label L with mScantLen. It starts with a semicolon, and the base class list is
            // appended at the end.
            return ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ;RSA->mRSA" + base.CreateItemList();
        }

        protected override bool GeneratePropertyList()
        {
            // When the base declines to build the list, only the item list is stored and false is
            // returned, so none of the groups below are added.
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            // This group holds ten editable numeric tank inputs. Each is flagged with
            // AutoPropertyChangeRefresh so that editing it triggers a recalculation.
            ItemGroup ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("") };
            DataEntry de = new DataEntry(Resources.ResourceManager, "RulesData.mXPos", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mZPos", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mRhoTank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mH1SlashTank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mH2SlashTank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mH3SlashTank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mBTank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mYTank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mDeltaPTank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mTDammage", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            // The input group is added first, so it appears ahead of the results.
            this.PropertyList.Add(ig);

            // The header is the localised result text with " design pressure" appended.
            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_Result") + " design pressure" };
            // A non-interactive table bound to TankLoadTable. NumberOfChilds is 5 because the five
            // "Tank" column entries that follow (Name, P, Pstat, Pdyn, PGamma) are its columns.
            de = new DataEntry(Resources.ResourceManager, "RulesData.TankLoadTable", null)
            {
                NumberOfChilds = 5,
                PropertyType = DataEntry.EPropertyType.Table,
                TableIsInteractive = false,
            };
            ig.ItemsCollection.Add(de);

            // The name column is the widest at 300. The four pressure columns that follow are each
            // 120 wide, and all five are read-only.
            de = new DataEntry(Resources.ResourceManager, "Name", "Tank")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                TableColumnWidth = 300,
                IsReadOnly = "true",
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "P", "Tank")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsReadOnly = "true",
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "Pstat", "Tank")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsReadOnly = "true",
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "Pdyn", "Tank")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsReadOnly = "true",
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "PGamma", "Tank")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsReadOnly = "true",
            };
            ig.ItemsCollection.Add(de);

            this.PropertyList.Add(ig);

            // These are derived values the user cannot edit: x/L, the bilge keel flag, mAz and the
            // three tank heights mH1Tank to mH3Tank.
            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_RuleAdditionalResults") };
            de = new DataEntry(Resources.ResourceManager, "RulesData.mXdL", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mIsBilgeKeel", null)
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);
            
            de = new DataEntry(Resources.ResourceManager, "RulesData.mAz", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mH1Tank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mH2Tank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mH3Tank", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            this.PropertyList.Add(ig);

            // The final group shows the rule messages text as read-only.
            ig = new ItemGroup() { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };
            de = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages", null)
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            this.PropertyList.Add(ig);

            // The item list is stored on both return paths, so RulesData always carries it after
            // this method runs.
            RulesData.ActualItemList = CreateItemList();

            return true;
        }

        /// <summary>
        /// This constructor does not call Init, so no model is bound until Init runs, for example
        /// from DoSelectionChanged when a matching model is selected.
        /// </summary>
        public RuNavalPt3Ch1TankLoadsViewModel()
        {

        }

        /// <summary>
        /// Binds the given model immediately through Init.
        /// </summary>
        public RuNavalPt3Ch1TankLoadsViewModel(RuNavalPt3Ch1TankLoadsModel model)
        {
            Init(model);
        }


        /// <summary>
        /// Declared with new, which hides the base class member of the same name for callers typed
        /// as this class.
        /// </summary>
        public new object SelectedEntry
        {
            // Returning UnsetValue instead of null makes a WPF binding treat the selection as
            // unset.
            get { return _selectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // The placeholder row of a DataGrid's new-item line is never stored as the
                // selection. The change notification is raised even when the value did not change.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }

        protected override void UpdateModelViewDependingOnData()
        {
            // A linear search for the entry whose enum value, cast to int, equals the stored
            // integer. If none matches, the property keeps its previous value, which is null on
            // first use.
            foreach (RuNavalPropFactor5_2Class type in RuNavalPropFactor5_2Class.RuNavalPropFactor5_2List)
                if ((int)type.RuNavalPropFactor5_2Type == thisModel.RulesData.mRuNaval_fQSect5)
                {
                    // Assigning through the property rather than the field also writes the code
                    // back to the model and raises the change notification.
                    RuNavalPropFactor5_2 = type;
                    break;
                }
        }

        public RuNavalPropFactor5_2Class RuNavalPropFactor5_2
        {
            get { return _ruNavalPropFactor5_2; }
            // The value must not be null, because its enum type is read straight away to update
            // the model.
            set
            {
                _ruNavalPropFactor5_2 = value;
                // The enum is stored on the model as an int. For example, an entry whose type
                // casts to 2 sets mRuNaval_fQSect5 to 2.
                thisModel.RulesData.mRuNaval_fQSect5 = (int)_ruNavalPropFactor5_2.RuNavalPropFactor5_2Type;
                RaisePropertyChanged("RuNavalPropFactor5_2");
            }
        }

        public bool MCREnabled { get; set; }

        public bool MbEnabled { get; set; }

        /// <summary>
        /// XmlIgnore keeps the chart data out of XmlSerializer output, so it is rebuilt empty by
        /// DoInit rather than restored.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }
    }
}
