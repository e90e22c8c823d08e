/*
 * Presents one plate-thickness rules calculation for editing and viewing, as a grouped list of
 * input, result and message entries bound to member paths under RulesData. The view model is bound
 * to a model through Init, either from the model-taking constructor or from a selection message
 * carrying a model of the matching type. DoInit creates empty chart data, maps the integer shape
 * and structure codes stored on the model to selector objects, fetches data and builds the entry
 * list. On refresh the calculation goes through RulesData.Refresh, and only when that reports a
 * change are the general ship data rebuilt, PropertyList re-announced and, if validation is on,
 * errors matched.
 */
using GALDALOR.Commons.GenericDataControl;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using GALDALOR.Commons.GenericDataControl.Helpers;
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// The base class is typed on the model, and it supplies thisModel, RulesData, PropertyList and
    /// the refresh and init plumbing used throughout.
    /// </summary>
    public class RuNavalPt3Ch1PlateThicknessViewModel : RulesBaseViewModel<RuNavalPt3Ch1PlateThicknessModel>
    {
        /// <summary>
        /// Backing store for SelectedEntry; null means nothing is selected, which the getter
        /// reports as DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// Backing fields for the two selector properties; each stays null until
        /// UpdateModelViewDependingOnData finds a list item matching the stored code.
        /// </summary>
        private RuNavalShapeTypeClass _ruNavalShapeType;
        private RuNavalStructureTypeClass _ruNavalStructureType;
        
        /// <summary>
        /// Selection messages carrying any other type are ignored, so the current model stays bound
        /// when something unrelated is selected.
        /// </summary>
        protected override void DoSelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
        {
            if (selMessage.Selected is RuNavalPt3Ch1PlateThicknessModel)
            {
                base.Init(selMessage.Selected as RuNavalPt3Ch1PlateThicknessModel);
            }
        }
        
        /// <summary>
        /// The selectors are matched before the entry list is built, and base.DoInit runs last,
        /// after this view model's own setup.
        /// </summary>
        protected override void DoInit()
        {
            ChartData = new XYChartData(null);
            // The selector setters write the matched enum back into the model as an int, so the
            // stored code is unchanged, but a property change is raised for each selector that
            // matched.
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();
            base.DoInit();
        }
        
        /// <summary>
        /// Only a change of SelectedEntry leads to a refresh from here; every other property name
        /// falls through this override without action.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEntry")
                Refresh(e.PropertyName);
        }
        
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);
            // Refresh returns whether anything was recalculated; on false the ship data list,
            // PropertyList notification and validation are all skipped.
            if (this.RulesData.Refresh(thisModel, propertyName))
            {
                GenerateGeneralShipDataList();
                RaisePropertyChanged("PropertyList");
                if (this.RulesData.IsPerformValidation)
                {
                    // RulesData is cast to the generic data base model type that ErrorMatching
                    // takes, together with the property name that triggered the refresh.
                    base.ErrorMatching((GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel)this.RulesData, propertyName);
                }
            }
        }
        
        /// <summary>
        /// The list is cleared first so that repeated refreshes do not pile up duplicates;
        /// afterwards it holds exactly the two entries keyed "mScantLen" and "mRuNaval_T" with
        /// their current values.
        /// </summary>
        private void GenerateGeneralShipDataList()
        {
            RulesData.RulesGeneralShipDataList.Clear();
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mScantLen", RulesData.mScantLen);
            RulesInfoViewModel.AddGeneralShipDataToList(RulesData, "mRuNaval_T", RulesData.mRuNaval_T);
        }

        /// <summary>
        /// When the base declines to build the list, only ActualItemList is set and false is
        /// returned. Otherwise five groups are appended in order: editable inputs, minimum
        /// thicknesses, nominal thicknesses, additional results and rule messages. Each entry's
        /// path names a RulesData member, and the property type picks the editor kind.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (!base.GeneratePropertyList())
            {
                // ActualItemList is still assigned on this early return, so the model gets an item
                // list even when no groups were added.
                RulesData.ActualItemList = CreateItemList();
                return false;
            }

            var itemGroup = new ItemGroup { GroupHeader = Resources.GH_Input };
            DataEntry entry;

            // Every input entry carries AutoPropertyChangeRefresh "true", given as a string, as
            // are IsReadOnly and the other flags on these entries.
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mRy")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mRm")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mIsShellOrStrengthDeck")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mIsLongitudinalStiffened")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mBreadthPlateParallelSigL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mBreadthPlateTransverseSigL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mRplate")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuNaval_GammaM")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mPin")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mSigmaL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTauL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            // A separator has no resource manager or path; it only splits the plate inputs above
            // from the wheel-related inputs that follow.
            entry = new DataEntry 
            {
               PropertyType = DataEntry.EPropertyType.Separator
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mFETWheel")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mFootPrint")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mIsCalcFootPrint")
            {
                PropertyType = DataEntry.EPropertyType.Boolean,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mPtyre")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mFEstatWheel")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            PropertyList.Add(itemGroup);

            //Calculation Result Minimum Thicknesses
            itemGroup = new ItemGroup { GroupHeader = Resources.GH_Result + " Minimum thicknesses" };
            // This group's header is the shared result header with a suffix appended; the entries
            // in it, like every result entry, are read-only.
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTminFlatPlateKeel")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTminShellZLowerzC0")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTminShellZGreaterzC0")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTminChainLocker")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTminOther")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            PropertyList.Add(itemGroup);

            //Nominal Thicknesses
            itemGroup = new ItemGroup { GroupHeader = Resources.GH_Result + " Nominal thicknesses" };

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTnet")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mTnetWheel")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            PropertyList.Add(itemGroup);

            //Calculation intermediate results
            itemGroup = new ItemGroup { GroupHeader = Resources.GH_RuleAdditionalResults };
            entry = new DataEntry(Resources.ResourceManager, "RulesData.mFm")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mRuNaval_Alpha")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mCa")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mfL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mPlateField")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mWheel_C")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);

            entry = new DataEntry(Resources.ResourceManager, "RulesData.mZC0")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            PropertyList.Add(itemGroup);

            //RuleMessages
            itemGroup = new ItemGroup { GroupHeader = Resources.GH_RuleInfo };
            // Rule messages use the Comment property type, so they appear as text rather than as a
            // numeric field.
            entry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Comment,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(entry);
            PropertyList.Add(itemGroup);
            
            // Assigned only after all groups are added, so the item list covers the complete entry
            // set.
            RulesData.ActualItemList = CreateItemList();
            return true;
        }

        #region ConstructionDestruction

        /// <summary>
        /// Leaves the model unbound; a later selection message carrying a matching model binds it
        /// through DoSelectionChanged.
        /// </summary>
        public RuNavalPt3Ch1PlateThicknessViewModel()
        {
        }

        public RuNavalPt3Ch1PlateThicknessViewModel(RuNavalPt3Ch1PlateThicknessModel model)
        {
            base.Init(model);
        }

        #endregion

        /// <summary>
        /// To handle the unset value exception
        /// </summary>
        public object SelectedEntry
        {
            get
            {
                // A null backing field is reported as UnsetValue rather than null.
                return _selectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                // The new-row placeholder is refused, so it never becomes the stored selection.
                // The change notification is raised even when the value is equal or refused, so a
                // binding re-reads the getter and shows the value actually kept.
                if(_selectedEntry != value && value != System.Windows.Data.CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }

        /// <summary>
        /// For each type list, the first item whose enum equals the stored int is taken, and the
        /// loop stops there. For example, a stored shape code of 2 selects the item whose shape
        /// enum casts to 2. If nothing matches, the field keeps its previous value, null on first
        /// initialisation.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            {
                foreach (RuNavalShapeTypeClass value in RuNavalShapeTypeClass.RuNavalShapeTypeList)
                    if (value.RuNavalShapeType == (RuNavalShapeTypeClass.ERuNavalShapeType)thisModel.RulesData.mRuNaval_ShapeType)
                    {
                        RuNaval_ShapeType = value;
                        break;
                    }
            }
            foreach (RuNavalStructureTypeClass value in RuNavalStructureTypeClass.RuNavalStructureTypeList)
                if (value.RuNavalStructureType == (RuNavalStructureTypeClass.ERuNavalStructureType)thisModel.RulesData.mRuNaval_StructureType)
                {
                    RuNaval_StructureType = value;
                    break;
                }
            
        }

        public RuNavalShapeTypeClass RuNaval_ShapeType
        {
            set 
            {
                _ruNavalShapeType = value;
                // The setter dereferences value to write its enum back as an int, so it expects a
                // non-null list item.
                thisModel.RulesData.mRuNaval_ShapeType = (int)_ruNavalShapeType.RuNavalShapeType;
                RaisePropertyChanged("RuNaval_ShapeType");
            }
            get { return _ruNavalShapeType; }
        }

        public RuNavalStructureTypeClass RuNaval_StructureType
        {
            set
            {
                _ruNavalStructureType = value;
                // As with the shape type, the model's integer code and this field are kept in step
                // on every assignment.
                thisModel.RulesData.mRuNaval_StructureType = (int)_ruNavalStructureType.RuNavalStructureType;
                RaisePropertyChanged("RuNaval_StructureType");
            }
            get { return _ruNavalStructureType; }
        }

        public bool MCREnabled { get; set; }

        public bool MbEnabled { get; set; }

        /// <summary>
        /// Excluded from XML serialization; DoInit recreates it empty each time the view model
        /// initialises.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }
    }
}
