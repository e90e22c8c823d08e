/*
 * Drives the blade-plating page for a RudderBladePlatingModel. It lays out a plating image, one
 * material, the smallest and greatest width inputs, the minimum thickness result and the rule
 * messages. DoInit generates the property list before the base initialization. DoRefresh re-raises
 * PropertyList and matches errors only when RudderData.Refresh succeeds.
 */
using System;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    internal class RudderBladePlatingViewModel : RudderBaseViewModel<RudderBladePlatingModel>
    {
        /// <summary>
        /// Loaded once from the plugin's resources into a static field and shared by every
        /// instance; PlatingImage returns this same object.
        /// </summary>
        private static readonly BitmapImage BitmapPlating = new BitmapImage(
            new Uri(
                "pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/Plating.png",
                UriKind.Absolute));

        protected override void DoSelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
        {
            if (selMessage.Selected is RudderBladePlatingModel)
                Init(selMessage.Selected as RudderBladePlatingModel);
        }

        /// <summary>
        /// No view-model property names need handling on this page.
        /// </summary>
        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        protected override void DoInit()
        {
            // The property list is built before base.DoInit runs.
            GeneratePropertyList();
            base.DoInit();
        }

        protected override bool GeneratePropertyList()
        {
            // When the base declines to build the list, ActualItemList is still reassigned from
            // CreateItemList before returning false.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            ItemGroup itemGroup = new ItemGroup();
            itemGroup.GroupHeader = null;
            // The image goes in the group's right-hand column and is bound by the name of the
            // PlatingImage property.
            itemGroup.ItemsCollectionRight.Add(new DataEntry
            {
                Image = "PlatingImage"
            });
            AddMaterialTable(itemGroup);
            DataEntry itemListEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Separator
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            // Both width inputs carry AutoPropertyChangeRefresh, unlike the read-only minimum
            // thickness result further down.
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BladePlatingSmallestWidth")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BladePlatingGreatestWidth")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            PropertyList.Add(itemGroup);

            itemGroup = new ItemGroup();
            itemGroup.GroupHeader = Properties.Resources.GH_Requirements;
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "TX_RudderPlatingNote")
            {
                PropertyType = DataEntry.EPropertyType.Text
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.BladePlatingMinThick")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            PropertyList.Add(itemGroup);

            itemGroup = new ItemGroup();
            // The rule-info group is excluded from reports and shown only while
            // RudderData.DisplayRuleInfo is true.
            itemGroup.GroupHeader = Properties.Resources.GH_RuleInfo;
            itemGroup.Reportable = false;
            itemGroup.IsVisible = "RudderData.DisplayRuleInfo";
            itemListEntry = new DataEntry(Properties.Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = ("true"),
            };
            itemGroup.ItemsCollection.Add(itemListEntry);
            PropertyList.Add(itemGroup);

            // Reassigned after every group is added, so RudderData's item list covers the whole
            // page.
            RudderData.ActualItemList = CreateItemList();

            return true;
        }

        protected override void DoRefresh(string propertyName)
        {
            // When the recalculation returns false, PropertyList is not re-raised and errors are
            // not matched.
            if (RudderData.Refresh(thisModel))
            {
                RaisePropertyChanged(nameof(PropertyList));
                ErrorMatching(RudderData, propertyName);
            }
        }

        public RudderBladePlatingViewModel()
        {
        }

        public RudderBladePlatingViewModel(RudderBladePlatingModel rudderBladePlatingModel)
        {
            Init(rudderBladePlatingModel);
        }

        protected override void OnInitMaterial()
        {
            // The list is replaced on each call rather than appended to, and it holds only the
            // rudder plating, with IsRudderMaterialk false.
            MaterialList = new System.Collections.ObjectModel.ObservableCollection<RudderMaterial>();

            RudderMaterial rudderMaterial = new RudderMaterial(this, "Rudder plating",
                "RudderData.BladePlatingOption",
                "RudderData.BladePlatingYield",
                "RudderData.BladePlatingF1",
                "RudderData.BladePlatingREH",
                Materials.MaterialSelectionList)
            {
                IsRudderMaterialk = false
            };
            MaterialList.Add(rudderMaterial);
            RudderDataAutoPropertyAdd(rudderMaterial);
        }

        public BitmapImage PlatingImage
        {
            get { return BitmapPlating; }
            // The empty private setter discards any value, so the shared image cannot be replaced
            // through this property.
            private set { }
        }
    }
}
