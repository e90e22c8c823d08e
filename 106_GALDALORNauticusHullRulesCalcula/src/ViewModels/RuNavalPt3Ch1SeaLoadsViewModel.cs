/*
 * Connects a sea-loads rule calculation model to a generic property grid and keeps the two in
 * step. When initialisation reaches DoInit, it creates empty chart data, sets the two type
 * selections from integer codes stored in RulesData, loads CSIS data, and builds the grouped input
 * and result entries. A change to SelectedEntry triggers a refresh. The refresh lets RulesData
 * decide whether anything was recalculated, and only then rebuilds the general ship data list,
 * announces a new PropertyList and runs validation if it is enabled. The two type properties write
 * their integer codes back into RulesData, so the model stores only the codes.
 */
using System;
using System.Data;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class RuNavalPt3Ch1SeaLoadsViewModel : RulesBaseViewModel<RuNavalPt3Ch1SeaLoadsModel>
    {
        #region private fields

        /// <summary>
        /// Backing store for the row selected in either result table; it stays null until a row is
        /// chosen.
        /// </summary>
        private object _selectedEntry;

        #endregion

        #region REGION InitData

        /// <summary>
        /// Acts only when the selected object is this model type; any other selection is ignored,
        /// and the current model stays bound.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RuNavalPt3Ch1SeaLoadsModel)
            {
                Init(selMessage.Selected as RuNavalPt3Ch1SeaLoadsModel);
            }
        }

        /// <summary>
        /// Leaves the view model without a model; a later selection message of the matching type is
        /// what initialises it.
        /// </summary>
        public RuNavalPt3Ch1SeaLoadsViewModel()
        {
        }

        public RuNavalPt3Ch1SeaLoadsViewModel(RuNavalPt3Ch1SeaLoadsModel model)
        {
            Init(model);
        }

        /// <summary>
        /// Order matters: the combo selections are set from stored codes before
        /// GeneratePropertyList creates the entry that binds to RuNaval_CPType, and CSIS data is
        /// fetched before the list is built.
        /// </summary>
        protected override void DoInit()
        {
            this.ChartData = new XYChartData(null);
            UpdateModelViewDependingOnData();
            thisModel.RulesData.GetCsisData();
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        /// Returns DependencyProperty.UnsetValue instead of null when nothing is selected, so a WPF
        /// binding sees an unset value rather than a null item.
        /// </summary>
        public object SelectedEntry
        {
            get => _selectedEntry ?? DependencyProperty.UnsetValue;
            set
            {
                // Rejects the new-item placeholder row and unchanged values, but the change
                // notification below is raised on every set, even when the value was not taken.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged(nameof(SelectedEntry));
            }
        }

        /// <summary>
        /// Only the SelectedEntry name leads to a refresh here; this override ignores every other
        /// property name.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEntry") Refresh(e.PropertyName);
        }

        /// <summary>
        /// The base refresh runs first; RulesData.Refresh then reports whether anything was
        /// recalculated, and when it returns false the ship list, PropertyList notification and
        /// validation are all skipped.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            if (RulesData.Refresh(thisModel, propertyName))
            {
                GenerateGeneralShipDataList();

                RaisePropertyChanged("PropertyList");

                // Error matching runs only when RulesData has validation switched on, and it uses
                // the same property name that triggered the refresh.
                if (RulesData.IsPerformValidation)
                    ErrorMatching(RulesData, propertyName);
            }
        }

        /// <summary>
        /// Clears the list before adding its six entries, so repeated refreshes never pile up
        /// duplicates; the order of the calls gives the order of the entries.
        /// </summary>
        private void GenerateGeneralShipDataList()
        {
            RulesData.RulesGeneralShipDataList.Clear();
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mScantLen", RulesData.mScantLen);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mCB", RulesData.mCB);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mV0", RulesData.mV0);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRuNaval_T", RulesData.mRuNaval_T);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRSA", RulesData.mRSA);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mN_years", RulesData.mN_years);
        }

        #endregion REGION InitData

        #region REGION CreateViewDataItems

        /// <summary>
        /// Builds a semicolon-separated list of "label-&gt;member" pairs with a leading semicolon
        /// and the base list appended; for example, "L-&gt;mScantLen" pairs label L with member
        /// mScantLen.
        /// </summary>
        protected override string CreateItemList()
        {
            return ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ" +
                base.CreateItemList();
        }

        #region REGION GeneratePropertyList

        /// <summary>
        /// Generate the RuNavalPt3Ch1SeaLoads property groups and items
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // When the base refuses to build the list, ActualItemList is still updated and no
            // groups are added; false tells the caller that nothing was generated.
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }
            ItemGroup lItemGroup;
            DataEntry lData;

            #region Main input

            // Four groups are built in turn: main input, calculation result, additional results
            // and rule info. Each is added to PropertyList only after its entries are filled.
            lItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("") };
            {
                // The numeric inputs use AutoPropertyChangeRefresh "true", while the combo entry
                // below passes the member name "mRuNaval_CPType" instead.
                lData = new DataEntry(Resources.ResourceManager, "RulesData.mXPos")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mZPos")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                // Binds to the RuNaval_CPType property of this view model. Items come from
                // RuNavalCPTypeList, are matched and displayed by Name, and the tooltip shows the
                // Name of the current choice.
                lData = new DataEntry(Resources.ResourceManager, "RuNaval_CPType")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "RuNaval_CPType.RuNavalCPTypeList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "RuNaval_CPType.Name", 
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    AutoPropertyChangeRefresh = "mRuNaval_CPType"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mAlpha")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mLength")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mBsuperstructure")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mBslash")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);
            }
            PropertyList.Add(lItemGroup);

            #endregion

            #region Calculation result

            lItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") };
            {
                // NumberOfChilds matches the five entries added right after it (Name, P, Pstat,
                // Pdyn, PGamma), which carry column widths. Its selection binds to SelectedEntry,
                // and the table is not interactive.
                lData = new DataEntry(Resources.ResourceManager, "RulesData.SeaPressureTable")
                {
                    NumberOfChilds = 5,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "SelectedEntry",
                    TableIsInteractive = false
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "Name")
                {
                    PropertyType = DataEntry.EPropertyType.Text,
                    TableColumnWidth = 160,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "P", "Sea")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "Pstat", "Sea")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "Pdyn", "Sea")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "PGamma", "Sea")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);
            }
            PropertyList.Add(lItemGroup);

            #endregion

            #region Rule Additional Results

            lItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleAdditionalResults") };
            {
                // The five entries that follow (Name, N1, N2, N3, Cf) match NumberOfChilds, and
                // the separator and scalars after them come outside that count. The selection
                // shares SelectedEntry with the pressure table.
                lData = new DataEntry(Resources.ResourceManager, "RulesData.SeaPressureSurfaceCoefficientsTable")
                {
                    NumberOfChilds = 5,
                    PropertyType = DataEntry.EPropertyType.Table,
                    TableSelectedItem = "SelectedEntry",
                    TableIsInteractive = false
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "Name")
                {
                    PropertyType = DataEntry.EPropertyType.Text,
                    TableColumnWidth = 160,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "N1")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "N2")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "N3")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "Cf")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    TableColumnWidth = 120,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                // Has no resource key; it only divides the coefficient table from the three
                // read-only scalar results below.
                lData = new DataEntry
                {
                    PropertyType = DataEntry.EPropertyType.Separator
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mN4")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mCP")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

                lData = new DataEntry(Resources.ResourceManager, "RulesData.mCZ")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);

            }
            PropertyList.Add(lItemGroup);

            #endregion

            #region RuleInfo

            lItemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };
            {
                // Shows RulesData.RuleMessages as a read-only comment block, the last group in the
                // grid.
                lData = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages")
                {
                    PropertyType = DataEntry.EPropertyType.Comment,
                    IsReadOnly = "true"
                };
                lItemGroup.ItemsCollection.Add(lData);
            }
            PropertyList.Add(lItemGroup);
            #endregion
            // Set on the success path too, so ActualItemList matches CreateItemList whether or not
            // groups were built.
            RulesData.ActualItemList = CreateItemList();

            return true;
        }


        public bool MCREnabled { get; set; }

        public bool MbEnabled { get; set; }

        /// <summary>
        /// Stores the selected object and writes its integer code into RulesData.mRuNaval_CPType,
        /// so the model keeps only the code and the grid sees the object.
        /// </summary>
        public GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalCPTypeClass RuNaval_CPType
        {
            get => _ruNavalCPType;
            set
            {
                _ruNavalCPType = value;
                thisModel.RulesData.mRuNaval_CPType = (int)_ruNavalCPType.RuNavalCPType;
                RaisePropertyChanged("RuNaval_CPType");
            }
        }

        /// <summary>
        /// Works like RuNaval_CPType for the element type. It has no grid entry here, but
        /// UpdateModelViewDependingOnData sets it from the stored code.
        /// </summary>
        public GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass RuNaval_ElementType
        {
            get => _ruNavalElementType;
            set
            {
                _ruNavalElementType = value;
                thisModel.RulesData.mRuNaval_ElementType = (int)_ruNavalElementType.RuNavalElementType;
                RaisePropertyChanged("RuNaval_ElementType");
            }
        }

        private GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalCPTypeClass _ruNavalCPType;
        private GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass _ruNavalElementType;


        /// <summary>
        /// Searches each static list in turn for the first entry whose code equals the stored
        /// integer and assigns it through the property setter, which writes the same code back and
        /// raises a notification. When no entry matches, the property keeps its earlier value.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            foreach (GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalCPTypeClass lClass in GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalCPTypeClass.RuNavalCPTypeList)
            {
                if ((int)lClass.RuNavalCPType == thisModel.RulesData.mRuNaval_CPType)
                {
                    RuNaval_CPType = lClass;
                    break;
                }
            }

            foreach (GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass lClass in GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass.RuNavalElementTypeList)
            {
                if ((int)lClass.RuNavalElementType == thisModel.RulesData.mRuNaval_ElementType)
                {
                    RuNaval_ElementType = lClass;
                    break;
                }
            }
        }

        #endregion

        #endregion REGION CreateViewDataItems

        /// <summary>
        /// XmlIgnore keeps ChartData out of XML serialization; DoInit replaces it with a new
        /// XYChartData(null) on every initialisation.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }

    }
}
