/*
 * Drives the GUI for a stiffener weld rule calculation. It shows twelve editable inputs (material
 * values, span, spacing, end restraint flags and end loads, stress and factors). It also shows
 * read-only results, a four-column position table, additional results and rule messages. A model
 * arrives through the model constructor or a matching selection message, and Init leads to DoInit.
 * DoInit resets chart data, matches the model's stored profile type to an entry of
 * ProfileTypeClass.ProfileTypeList, loads CSIS data and builds the property list. Afterwards each
 * refresh recalculates through RulesData.Refresh, and only on success clears the general ship data
 * list, re-announces PropertyList and validates.
 */
using System;
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;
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
    /// <summary> ViewModel for the RU-NAVAL Pt.3 Ch.1 - Stiffeners as Wel </summary>
    public class RuNavalPt3Ch1StiffenerAsWelViewModel : RulesBaseViewModel<RuNavalPt3Ch1StiffenerAsWelModel>
    {
        /// <summary>
        /// Backing field for SelectedEntry; null reads back as DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// The profile type object bound to the view; the model stores only its ProfileType value,
        /// written by the ProfileType setter.
        /// </summary>
        private ProfileTypeClass _profileType;

        #region Init/Clean-up

        /// <summary> Process a user selection change </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Other selection types are ignored, leaving the current model in place.
            if (selMessage.Selected is RuNavalPt3Ch1StiffenerAsWelModel)
            {
                Init(selMessage.Selected as RuNavalPt3Ch1StiffenerAsWelModel);
            }
        }

        /// <summary> Init viewmodel</summary>
        protected override void DoInit()
        {
            // A new chart container on each initialisation, so chart data from an earlier model is
            // dropped.
            ChartData = new XYChartData();
            // Runs the override below, so ProfileType is matched to the model before CSIS data is
            // loaded and the property list is built; base.DoInit comes last.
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
            // Only SelectedEntry notices cause a refresh; other property names pass through with
            // no action.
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
            // The base refresh runs before the rule recalculation below.
            base.DoRefresh(propertyName);

            // Follow-up work happens only when RulesData.Refresh returns true for this model and
            // property name; a false result leaves the GUI list and validation untouched.
            if (RulesData.Refresh(thisModel, propertyName))
            {

                // Update dependent (indirect) properties, and GUI
                GenerateGeneralShipDataList();
                // Re-announces PropertyList so bound grids show the recalculated values.
                RaisePropertyChanged("PropertyList");
                if (RulesData.IsPerformValidation)
                {
                    // Validation is skipped unless RulesData has IsPerformValidation set.
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }

        // specific vielModel section begin


        /// <summary> Generate properties used in general ship data part of GUI </summary>
        private void GenerateGeneralShipDataList()
        {
            // This rule contributes no general ship data, so the list is only cleared and that GUI
            // section stays empty.
            RulesData.RulesGeneralShipDataList.Clear();
        }

        /// <summary> Note: Data-Entry-Unit-Text site for ACS and CSIS units </summary>
        protected override bool GeneratePropertyList()
        {
            // When the base reports false, the groups below are not built, but ActualItemList is
            // still recreated so it is set on both return paths.
            if (!base.GeneratePropertyList())
            {
                // In case GeneratePropertyList() in the base class is not "done" and a new GeneratePropertyList()
                // is necessary, or a refresh might be necessary, due DataVisible status changes, call CreateItemList() if has 
                // has new GeneratePropertyList().  Look at this code as a start-up code.
                RulesData.ActualItemList = CreateItemList();

                return false;
            }

            // Input group of twelve AutoPropertyChangeRefresh entries. Span and spacing are
            // LengthParameter, the restraint flags at A and B are Boolean, and the rest are
            // Numeric.
            var itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("") };
            DataEntry dataEntry;

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRy", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRm", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mUnsupportedSpan", null)
            {
                PropertyType = DataEntry.EPropertyType.LengthParameter,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mSpacing", null)
            {
                PropertyType = DataEntry.EPropertyType.LengthParameter,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mKsp", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mIsRestrainedAtA", null)
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mIsRestrainedAtB", null)
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mPAtA", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mPAtB", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mSigmaL", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mRuNaval_GammaM", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mnk", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // Read-only results: four values, then a table made of the next five entries.
            itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") };

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFA", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFB", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mAwA", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mAwB", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            // NumberOfChilds = 4 matches the four entries added right after it (Position,
            // PositionA, MaxDeflection, PositionB). Adding or removing a column means changing
            // this count too. TableIsInteractive = false keeps the table display-only.
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.StiffenerTable", null)
            {
                NumberOfChilds = 4,
                PropertyType = DataEntry.EPropertyType.Table,
                TableIsInteractive = false
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            // The title column is 240 wide and each of the three value columns is 120, so the
            // table spans 240 + 3 × 120 = 600.
            dataEntry = new DataEntry(Resources.ResourceManager, "Position", null)
            {
                PropertyType = DataEntry.EPropertyType.Title,
                TableColumnWidth = 240,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "PositionA", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "MaxDeflection", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);
            dataEntry = new DataEntry(Resources.ResourceManager, "PositionB", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                TableColumnWidth = 120,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // A second read-only group, under the GH_RuleAdditionalResults header.
            itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleAdditionalResults") };

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mFm", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mfL", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mMa2", null)
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // RuleMessages appear as a read-only Comment entry in the final group.
            itemGroup = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages", null)
            {
                PropertyType = DataEntry.EPropertyType.Comment,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            // Assigned only once every group, including the table columns, is in PropertyList.
            RulesData.ActualItemList = CreateItemList();

            return true;
        }

        #endregion INotifyPropertyChanged/Set/Errors/FileErrorValidateProperty/DataError/GetErrorPropertyNames

        #region Constructor

        /// <summary> Constructor </summary>
        public RuNavalPt3Ch1StiffenerAsWelViewModel()
        {
        }

        /// <summary>  Constructor </summary>
        public RuNavalPt3Ch1StiffenerAsWelViewModel(RuNavalPt3Ch1StiffenerAsWelModel model)
        {
            // The parameterless constructor does nothing; this one initialises with the given
            // model immediately.
            Init(model);
        }

        #endregion Constructor

        #region Public properties

        /// <summary> Used when pressing enter or ESC in a cell on the grid in RuleCalculationsGrid  </summary>
        public object SelectedEntry
        {
            // Returning DependencyProperty.UnsetValue instead of null tells WPF bindings there is
            // no value.
            get => _selectedEntry ?? DependencyProperty.UnsetValue;
            set
            {
                // The grid's new-row placeholder is never stored, but the SelectedEntry notice
                // below is raised on every set, even for an unchanged value or the placeholder.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }


        /// <summary>
        /// Picks the entry of ProfileTypeClass.ProfileTypeList whose ProfileType equals the model's
        /// mProfileType.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            foreach (var profileTypeItem in ProfileTypeClass.ProfileTypeList)
            {
                if (profileTypeItem.ProfileType == thisModel.RulesData.mProfileType)
                {
                    // Going through the setter writes the same value back to the model and raises
                    // the ProfileType change notice.
                    ProfileType = profileTypeItem;
                    // Stops at the first match. If nothing matches or the list is empty,
                    // ProfileType keeps its previous value (null on a first init) and the model is
                    // not touched.
                    return;
                }
            }
        }

        public ProfileTypeClass ProfileType
        {
            get => _profileType;
            set
            {
                _profileType = value;
                // The model and the view model share the same ProfileType value, with no
                // conversion, unlike the int cast used for deck types.
                thisModel.RulesData.mProfileType = _profileType.ProfileType;
                RaisePropertyChanged("ProfileType");
            }
        }

        public bool MCREnabled { get; set; }

        public bool MbEnabled { get; set; }

        /// <summary>
        /// Left out of XmlSerializer output; DoInit recreates it each time.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartData ChartData { get; set; }

        #endregion Public properties
    }
}
