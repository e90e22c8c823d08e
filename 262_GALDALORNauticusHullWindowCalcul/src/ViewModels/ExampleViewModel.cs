/*
 * Drives a calculation view for an ExampleModel. A selection message carrying such a model leads
 * to Init, and DoInit sets up an empty chart, loads data through WindowData and builds the
 * property list before the base initialisation runs. The list has three groups: inputs, a
 * read-only result and rule messages, each entry addressed by a path string into WindowData.
 * Refreshes go through WindowData.Refresh, and only a reported change rebuilds the general ship
 * data summary, re-announces the list and, if enabled, runs validation.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels
{
    public class ExampleViewModel : WindowBaseViewModel<ExampleModel>
    {
        private object _selectedEntry;

        /// <summary>
        /// Selections of any other type are ignored, so the view keeps its current model.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is ExampleModel)
            {
                Init(selMessage.Selected as ExampleModel);
            }
        }

        protected override void DoInit()
        {
            // The chart starts with no data. The steps below run in this order, and base.DoInit
            // comes only after the property list exists.
            ChartData = new XYChartData(null);
            UpdateModelViewDependingOnData();
            WindowData.GetCsisData();
            GeneratePropertyList();
            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change named SelectedEntry causes a refresh; every other property name is
            // ignored here.
            if (e.PropertyName == "SelectedEntry")
                Refresh(e.PropertyName);
        }

        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs first. Nothing else is updated unless WindowData.Refresh
            // returns true for this model and property name.
            base.DoRefresh(propertyName);

            if (WindowData.Refresh(thisModel, propertyName))
            {
                GenerateGeneralShipDataList();
                RaisePropertyChanged(()=> PropertyList);
                if (WindowData.IsPerformValidation)
                    ErrorMatching(WindowData, propertyName);
            }
        }

        private void GenerateGeneralShipDataList()
        {
            // The list is cleared before the ScantLen row is added, so after each call it holds
            // just that one row.
            WindowData.RulesGeneralShipDataList.Clear();
            RulesInfoViewModel.AddGeneralShipDataToList(WindowData, @"ScantLen", WindowData.ScantLen);
        }

        protected override string CreateItemList()
        {
            // Pairs have the form 'label->member', separated by ';', and the string starts with
            // one. The base list's string is appended unchanged.
            return ";L->mScantLen;Depth->mDepth;x/L->mXdL;CB->mCB;Breadth->mBreadth;V0->mV0;n->mN_years;Delta->mDelta;TH->mRuYacht_TH;GZ->mGZ" + base.CreateItemList();
        }

        protected override bool GeneratePropertyList()
        {
            // When the base declines to build the list, ActualItemList is still set, but no groups
            // are added and false is returned.
            if (!base.GeneratePropertyList())
            {
                WindowData.ActualItemList = CreateItemList();
                return false;
            }

            var new_group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("") };
            // L is display-only, while HN and Cb are editable and set AutoPropertyChangeRefresh.
            var newItem = new DataEntry(Resources.ResourceManager, @"WindowData.ShipData.MainDimensions.L") 
                { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"WindowData.HN")
                { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"WindowData.Cb")
                { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            new_group.ItemsCollection.Add(newItem);
            
            PropertyList.Add(new_group);

            new_group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") };
            // The result group shows B read-only.
            newItem = new DataEntry(Resources.ResourceManager, @"WindowData.B")
                { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            new_group.ItemsCollection.Add(newItem);
            PropertyList.Add(new_group);

            new_group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };
            // Rule messages appear as a read-only comment entry.
            newItem = new DataEntry(Resources.ResourceManager, @"WindowData.RuleMessages")
                { PropertyType = DataEntry.EPropertyType.Comment, IsReadOnly = "true" };
            new_group.ItemsCollection.Add(newItem);
            PropertyList.Add(new_group);

            // Set on this path too, so ActualItemList is filled whichever way the method returns.
            WindowData.ActualItemList = CreateItemList();
            return true;
        }

        /// <summary>
        /// Performs no Init; a model can arrive later through DoSelectionChanged.
        /// </summary>
        public ExampleViewModel()
        {

        }

        public ExampleViewModel(ExampleModel model)
        {
            Init(model);
        }

        /// <summary>
        /// Excluded from XML serialization.
        /// </summary>
        [XmlIgnore]
        public XYChartData ChartData { get; set; }

        public object SelectedEntry
        {
            get
            {
                // Returns DependencyProperty.UnsetValue instead of null when nothing is selected,
                // so WPF bindings see an unset value.
                return _selectedEntry ?? System.Windows.DependencyProperty.UnsetValue;
            }
            set
            {
                // The grid's new-row placeholder is never stored. The change notification is
                // raised even when nothing was stored.
                if ((_selectedEntry != value) && (value != System.Windows.Data.CollectionView.NewItemPlaceholder))
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged(()=> SelectedEntry);
            }
        }

        /// <summary>
        /// Plain auto-properties that raise no change notification.
        /// </summary>
        public bool MCREnabled { get; set; }

        public bool MbEnabled { get; set; }


    }
}
