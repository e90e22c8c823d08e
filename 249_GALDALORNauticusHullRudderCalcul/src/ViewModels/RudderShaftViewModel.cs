/*
 * Builds the property sheet for a rudder shaft: a material table, the shaft inputs beside a
 * reference image, read-only diameters with a note, and a rule-message group. DoInit generates
 * these groups before deferring to the base. Only a selection message carrying a RudderShaftModel,
 * or the model constructor, hands a new model to Init. Recalculation runs in DoRefresh through
 * RudderData.Refresh and notifies PropertyList and matches errors only when that returns true.
 * Unlike the horn view there is no chart or table selection, and DoPropertyChanged reacts to
 * nothing.
 */
using System;
using System.Windows.Media.Imaging;

using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Messages;

using System.Xml.Serialization;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    class RudderShaftViewModel : RudderBaseViewModel<RudderShaftModel>
    {
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RudderShaftModel)
            {
                Init(selMessage.Selected as RudderShaftModel);
            }
        }

        /// <summary>
        /// Left empty: no property change of this view model triggers extra work here.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }
        protected override void DoInit()
        {
            GeneratePropertyList();
            base.DoInit();
        }
        /// <summary>
        /// PropertyList is notified before error matching, and both are skipped when
        /// RudderData.Refresh returns false.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            if (RudderData.Refresh(this.thisModel))
            {
                RaisePropertyChanged("PropertyList");
                base.ErrorMatching(RudderData, propertyName);
            }
        }

        /// <summary>
        /// When the base call returns false, only ActualItemList is rebuilt and none of the groups
        /// below is added.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (base.GeneratePropertyList() == false)
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            var ig = new ItemGroup
            {
                GroupHeader = "Material",
            };

            // The value returned by AddMaterialTable is what goes into PropertyList, so the
            // Material group is added in one step.
            PropertyList.Add(AddMaterialTable(ig));

            ig = new ItemGroup
            {
                GroupHeader = "Data",
            };

            // add a item for shaft data image
            DataEntry de = new DataEntry { Image = "ShaftImage" };
            // The image goes in the right-hand collection and refers by name to ShaftImage, so
            // that property name must stay in step with this string.
            ig.ItemsCollectionRight.Add(de);

            // A, B and L are the editable inputs flagged for automatic refresh on change, while Dl
            // and Df below are read-only results.
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.ShaftA")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.ShaftB")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.ShaftL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            ig.ItemsCollection.Add(de);
            de = new DataEntry { PropertyType = DataEntry.EPropertyType.Object };

            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.ShaftDl")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.ShaftDf")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            ig.ItemsCollection.Add(de);

            // Text entry keyed only by its resource name, with no RudderData path.
            de = new DataEntry(Properties.Resources.ResourceManager, "TX_ShaftNote")
            {
                PropertyType = DataEntry.EPropertyType.Text,
            };

            ig.ItemsCollection.Add(de);
            PropertyList.Add(ig);

            //Create and add information group about all hull rule checks
            ig = new ItemGroup
            {
                GroupHeader = Resources.GH_RuleInfo,
                Reportable = false,
                IsVisible = "RudderData.DisplayRuleInfo",
            };
            //Rule check messages
            de = new DataEntry(Properties.Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = "true"
            };
            // Rule messages stay out of reports and appear only when RudderData.DisplayRuleInfo
            // allows.
            ig.ItemsCollection.Add(de);
            PropertyList.Add(ig);

            RudderData.ActualItemList = CreateItemList();
            return true;
        }

        public RudderShaftViewModel()
        {
        }
        public RudderShaftViewModel(RudderShaftModel rudderShaftModel)
        {
            Init(rudderShaftModel);
        }

        /// <summary>
        /// Same pattern as the horn view, with one shaft material bound to the RudderData shaft
        /// paths.
        /// </summary>
        protected override void OnInitMaterial()
        {
            MaterialList = new();

            var rm = new RudderMaterial(this, ("Rudder Shaft"), 
                "RudderData.ShaftOption", "RudderData.ShaftYield", 
                "RudderData.ShaftF1", "RudderData.ShaftREH", ShipData.Plugin.Model.Materials.MaterialSelectionList);
            MaterialList.Add(rm);
            RudderDataAutoPropertyAdd(rm);
        }

        /// <summary>
        /// Loaded once from an application pack resource when the type is first initialised, and
        /// shared by every instance.
        /// </summary>
        private static readonly BitmapImage BitmapShaft = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/RudderShaft.png"));
        /// <summary>
        /// Image for the shaft
        /// </summary>
        public BitmapImage ShaftImage
        {
            get => BitmapShaft;
            // The setter does nothing, so any assignment, including one from a binding, leaves the
            // image unchanged.
            private set { }
        }
    }
}
