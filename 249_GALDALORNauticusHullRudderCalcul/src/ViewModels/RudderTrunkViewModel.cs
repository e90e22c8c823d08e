/*
 * Backs the rudder trunk page, whose property list holds only a descriptive text and the
 * rule-message group. On refresh it recalculates RudderData for this model and matches errors. It
 * has no editable fields, so property changes are ignored, and a selection message reinitialises
 * it only when it carries a RudderTrunkModel.
 */
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    class RudderTrunkViewModel : RudderBaseViewModel<RudderTrunkModel>
    {
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RudderTrunkModel)
            {
                Init(selMessage.Selected as RudderTrunkModel);
            }
        }

        /// <summary>
        /// Left empty because no entry on this page needs to react to a change.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void DoInit()
        {
            GeneratePropertyList();
            base.DoInit();
        }

        protected override bool GeneratePropertyList()
        {
            // When the base list is not generated, only the item list is rebuilt.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            ItemGroup item = new ItemGroup { GroupHeader = "Information for Trunk" };

            DataEntry noteEntry = new DataEntry(Resources.ResourceManager, "TX_TrunkDescription")
            {
                PropertyType = DataEntry.EPropertyType.Text
            };
            item.ItemsCollection.Add(noteEntry);

            PropertyList.Add(item);

            // Rule messages are left out of reports and are visible only while
            // RudderData.DisplayRuleInfo is set.
            item = new ItemGroup { GroupHeader = Resources.GH_RuleInfo, Reportable = false, IsVisible = "RudderData.DisplayRuleInfo" };
            var entry = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = "true"
            };
            item.ItemsCollection.Add(entry);

            PropertyList.Add(item);

            RudderData.ActualItemList = CreateItemList();

            return true;
        }

        /// <summary>
        /// Unlike the stock page, this does not call base.DoRefresh. It notifies and matches errors
        /// only when Refresh succeeds.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            if (RudderData.Refresh(thisModel))
            {
                RaisePropertyChanged("PropertyList");
                ErrorMatching(RudderData, propertyName);               
            }
        }

        public RudderTrunkViewModel() { }

        public RudderTrunkViewModel(RudderTrunkModel model)
        {
            Init(model);
        }
    }
}
