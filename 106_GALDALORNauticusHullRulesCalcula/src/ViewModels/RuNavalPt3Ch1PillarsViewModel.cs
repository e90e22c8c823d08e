/*
 * A view model for a pillar rule calculation. It wraps a RuNavalPt3Ch1PillarsModel, lays out its
 * inputs and results as grouped entries for a generic data control, and reruns the rules when
 * something changes. DoInit builds fresh chart data and copies the stored pillar type code into
 * the combo selection. It then loads Csis data through RulesData and builds the property list. A
 * refresh goes through RulesData.Refresh, and only a true result clears the general ship data
 * list, re-announces PropertyList and runs validation if RulesData asks for it. A selection
 * message carrying another model of this type re-initialises the view model on that model.
 */
using System;
using System.Windows;
using GALDALOR.Commons.Plugin.Messages;
using System.Windows.Data;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class RuNavalPt3Ch1PillarsViewModel : RulesBaseViewModel<RuNavalPt3Ch1PillarsModel>
    {
        /// <summary>
        /// Backing field for the grid selection; null means nothing is selected.
        /// </summary>
        private object _selectedEntry;
        /// <summary>
        /// No model is attached here, so thisModel stays unset until Init runs or a matching
        /// selection message arrives.
        /// </summary>
        public RuNavalPt3Ch1PillarsViewModel()
        {
        }

        public RuNavalPt3Ch1PillarsViewModel(RuNavalPt3Ch1PillarsModel model)
        {
            // Attaches the model through the base Init.
            Init(model);
        }

        public object SelectedEntry
        {
            // Null becomes DependencyProperty.UnsetValue, so a WPF binding sees "no value" instead
            // of a null item.
            get { return _selectedEntry ?? DependencyProperty.UnsetValue; }
            set
            {
                // The grid's new-item placeholder row is never stored, so SelectedEntry only ever
                // holds a real entry.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                // Raised even when nothing was stored, so the binding reads the property again and
                // the UI drops back to the kept entry after the placeholder row is picked.
                RaisePropertyChanged("SelectedEntry");
            }
        }

        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Messages whose selected object is another type are ignored, and this view keeps its
            // current model.
            if (selMessage.Selected is RuNavalPt3Ch1PillarsModel)
            {
                base.Init(selMessage.Selected as RuNavalPt3Ch1PillarsModel);
            }
        }

        
        protected override void DoInit()
        {
            // A new XYChartData replaces any earlier chart data on each initialisation.
            ChartData = new XYChartData();

            // The combo selection is synced from the stored integer before the property list is
            // built, so the ComboBox entry binds to the right item. base.DoInit runs last, after
            // all local setup.
            UpdateModelViewDependingOnData();
            RulesData.GetCsisData();
            GeneratePropertyList();

            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a SelectedEntry change starts a refresh from here; other property names are
            // ignored.
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
        }

        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);
            // RulesData.Refresh reports whether anything changed. When it returns false, the
            // lists, notifications and validation below are all skipped.
            if (RulesData.Refresh(thisModel, propertyName))
            {
                GenerateGeneralShipDataList();
                RaisePropertyChanged("PropertyList");
                // ErrorMatching runs only when RulesData turns on validation.
                if (RulesData.IsPerformValidation)
                {
                    ErrorMatching(RulesData, propertyName);
                }
            }
        }

        private void GenerateGeneralShipDataList()
        {
            // Only clears the shared list; no entries are added back.
            RulesData.RulesGeneralShipDataList.Clear();
        }


        protected override void UpdateModelViewDependingOnData()
        {
            // Linear search through the static list. The first entry whose enum value cast to int
            // equals the stored code is chosen, and the loop stops there. For example, a stored 2
            // selects the entry whose RuNavalPillarType casts to 2. If nothing matches,
            // RuNaval_PillarType keeps its previous value.
            foreach (var i in RuNavalPillarTypeClass.RuNavalPillarTypeList)
            {
                if ((int)i.RuNavalPillarType == thisModel.RulesData.mRuNaval_PillarType)
                {
                    RuNaval_PillarType = i;
                    return;
                }
            }
        }

        protected override bool GeneratePropertyList()
        {
            // When the base declines to build groups, the flat item list from CreateItemList is
            // used instead and false is returned without adding any groups.
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                return false;
            }
            // Parameters
            ItemGroup ig = new ItemGroup { GroupHeader = Resources.GH_SummaryGeneralShipData };

            // The string is a binding path on this view model, and the resource manager supplies
            // the label. AutoPropertyChangeRefresh "true" makes editing this numeric input trigger
            // a refresh.
            DataEntry de = new DataEntry(Resources.ResourceManager, "RulesData.mRy")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mRm")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mEModPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            // This entry binds to RuNaval_PillarType on the view model and not through RulesData.
            // Its items come from the static list reached through the current selection, matched
            // and shown by Name, and the tooltip is bound to the selected name.
            de = new DataEntry(Resources.ResourceManager, "RuNaval_PillarType")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "RuNaval_PillarType.RuNavalPillarTypeList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "RuNaval_PillarType.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "mRuNaval_PillarType"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mLsPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mAeffPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mWsPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mIsPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mFPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mKsPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);

            // Add data
            PropertyList.Add(ig);

            // Additional results
            ig = new ItemGroup { GroupHeader = Resources.GH_Result + " buckling criterion" };

            // Result entries are read-only and have no AutoPropertyChangeRefresh, so they only
            // show values computed by RulesData.
            de = new DataEntry(Resources.ResourceManager, "RulesData.mSigmaX")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mSigmaXmax")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mFmax")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);


            // Add data
            PropertyList.Add(ig);


            // Additional results
            ig = new ItemGroup { GroupHeader = Resources.GH_Result + " stress criterion" };

            // A single read-only result makes up the stress criterion group.
            de = new DataEntry(Resources.ResourceManager, "RulesData.mMbMax")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            // Add data
            PropertyList.Add(ig);


            // Additional results
            ig = new ItemGroup {GroupHeader = Resources.GH_RuleAdditionalResults};

            // The last group holds intermediate values of the buckling calculation, all of them
            // read-only.
            de = new DataEntry(Resources.ResourceManager, "RulesData.mLambda0")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mEtaP")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mSigmaKi")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mLambda")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mPhiPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mKappaPillar")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            de = new DataEntry(Resources.ResourceManager, "RulesData.mCki")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            // Add data
            PropertyList.Add(ig);
            // True tells the caller that all four groups were appended: the inputs, the buckling
            // results, the stress result and the additional results.
            return true;
        }

        /// <summary>
        /// The selected pillar type object that the combo box binds to.
        /// </summary>
        public RuNavalPillarTypeClass RuNaval_PillarType
        {
            get { return _ruNavalPillarType; }
            set
            {
                _ruNavalPillarType = value;
                // The setter reads value without a null check, so the value must not be null. Its
                // enum cast to int is written back to the model, which is the code
                // UpdateModelViewDependingOnData matches on.
                thisModel.RulesData.mRuNaval_PillarType = (int)_ruNavalPillarType.RuNavalPillarType;
                RaisePropertyChanged("RuNaval_PillarType");
            }
        }

        public bool MCREnabled { get; set; }
        public bool MbEnabled { get; set; }
        /// <summary>
        /// Excludes ChartData from XML serialization, so chart data is rebuilt in DoInit and never
        /// saved.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public XYChartData ChartData { get; set; }

        /// <summary>
        /// Backing field for RuNaval_PillarType; it stays null until a matching type is found or
        /// set.
        /// </summary>
        private RuNavalPillarTypeClass _ruNavalPillarType;
    }
}
