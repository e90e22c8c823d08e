/*
 * Builds the grouped rows that the view shows for a horn pintle bearing rudder check and refreshes
 * them from the shared RudderData object. GeneratePropertyList lets the base class decide first,
 * then adds bearing, material, requirements and rule-info groups. Some bearing rows are switched
 * by the RudderData.Is202107 and IsNot202107 flags, so only one of each pair is visible. DoRefresh
 * runs base refresh and always signals the PintHornPm caption; it signals the whole list and
 * matches rule messages only when RudderData.Refresh returns true. OnInitMaterial sets up two
 * material rows, for pintle and bearing.
 */
using System.ComponentModel;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    /// <summary>
    ///   The class acts as a datacontext for the HornPintleBearingControl
    ///   and DescriptionTabView. The View calls the properties in the class
    ///   and the properties call and update properties in the HornPintleBearingModel
    ///   class.
    /// </summary>
    public class HornPintleBearingViewModel : RudderBaseViewModel<HornPintleBearingModel>
    {
        /// <summary>
        ///   Does the refresh.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            // Base refresh runs first, and the caption notification follows on every call, whether
            // or not a recalculation happens.
            base.DoRefresh(propertyName);
            RaisePropertyChanged("PintHornPmCaption");
            // Only a true result from Refresh leads to list notification and rule message
            // matching.
            if (RudderData.Refresh(thisModel))
            {
                RaisePropertyChanged("PropertyList");
                ErrorMatching(RudderData, propertyName);
            }
        }

        /// <summary>
        ///   Does the selection changed.
        /// </summary>
        /// <param name = "selMessage">The sel message.</param>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Any other selected type leaves the current model untouched.
            if (selMessage.Selected is HornPintleBearingModel)
            {
                // initialize only if new model selected
                Init(selMessage.Selected as HornPintleBearingModel);
            }
        }

        /// <summary>
        ///   Does the property changed.
        /// </summary>
        /// <param name = "sender">The sender.</param>
        /// <param name = "e">The <see cref = "System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void DoInit()
        {
            // The list is built before base.DoInit, the same order as in the other rudder view
            // models shown.
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        ///   Generates the property list.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // On refusal only the item list is recorded, with no extra paths appended.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }
            //Ratio Pintle/Horn
            ItemGroup myItemGroup = new ItemGroup() { GroupHeader = Resources.GH_Bearing };
            //criteria PintHornPm
            DataEntry myItem = new DataEntry( Resources.ResourceManager, "RudderData.PintHornPm", "", new DataEntryBindingArgs( "RudderData.PintHornPmCaption", "") ) { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            // The PintHornPm entry just built takes its caption from RudderData.PintHornPmCaption
            // through DataEntryBindingArgs, which is why DoRefresh raises that caption name.
            myItemGroup.ItemsCollection.Add(myItem);
            // PintHornP and B_ show only when IsNot202107 is true, and BHorn only when Is202107 is
            // true, so the B value appears in one form at a time.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.PintHornP") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true", IsVisible = "RudderData.IsNot202107" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.B_") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", IsVisible = "RudderData.IsNot202107" };
            myItemGroup.ItemsCollection.Add(myItem);
            // The third argument "_B" is passed to DataEntry together with the BHorn path.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.BHorn", "_B") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", IsVisible = "RudderData.Is202107" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.PintHornDb") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            PropertyList.Add(myItemGroup);

            //Materials
            myItemGroup = new ItemGroup { GroupHeader = Resources.GH_Material };
            // In this view model the material group comes second, after the bearing group.
            PropertyList.Add(AddMaterialTable(myItemGroup));

            //Requirements
            myItemGroup = new ItemGroup { GroupHeader = Resources.GH_Requirements };
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.PintHornReqAb") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            //bearing note
            myItem = new DataEntry(Resources.ResourceManager, "TX_BearingNote") { PropertyType = DataEntry.EPropertyType.Comment };
            myItemGroup.ItemsCollection.Add(myItem);
            // Clearance and the two thickness requirements are read-only results.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.PintHornReqClearance") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.PintHornReqTv") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.PintHornReqTgr") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            PropertyList.Add(myItemGroup);

            //RuleInfo
            myItemGroup = new ItemGroup { GroupHeader = Resources.GH_RuleInfo, Reportable = false, IsVisible = "RudderData.DisplayRuleInfo" };
            // Rule info is hidden unless RudderData.DisplayRuleInfo is true, and it is left out of
            // reports.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages") { PropertyType = DataEntry.EPropertyType.Notice, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            PropertyList.Add(myItemGroup);

            // Recorded after all four groups have been added.
            RudderData.ActualItemList = CreateItemList();

            return true;
        }

        /// <summary>
        ///   The empty constructor is required by Hullpart bideling. Do not remove it!
        /// </summary>
        public HornPintleBearingViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HornPintleBearingViewModel"/> class.
        /// </summary>
        /// <param name="hornPintleBearingModel">The horn pintle bearing model.</param>
        public HornPintleBearingViewModel(HornPintleBearingModel hornPintleBearingModel) 
        {
            // Init loads the given model; the parameterless constructor leaves this to a later
            // selection change.
            Init(hornPintleBearingModel);
        }
        
        /// <summary>
        ///   Initializes the material.
        /// </summary>
        protected override void OnInitMaterial()
        {
            // The type is written fully qualified because this file has no using for
            // System.Collections.ObjectModel. The collection is replaced on each call.
            MaterialList = new System.Collections.ObjectModel.ObservableCollection<RudderMaterial>();
            // Pintle material binds the PintHorn option, yield, K and REH paths on RudderData.
            RudderMaterial tempMaterial = new RudderMaterial(this, Resources.RH_Pintle, "RudderData.PintHornOption", "RudderData.PintHornYield", "RudderData.PintHornK", "RudderData.PintHornREH", Materials.MaterialSelectionList);
            MaterialList.Add(tempMaterial);
            RudderDataAutoPropertyAdd(tempMaterial);
            // Bearing material uses the BearingHorn* paths and is the second and last row.
            tempMaterial = new RudderMaterial(this, Resources.RH_Bearing, "RudderData.BearingHornOption", "RudderData.BearingHornYield", "RudderData.BearingHornK", "RudderData.BearingHornREH",Materials.MaterialSelectionList);
            MaterialList.Add(tempMaterial);
            RudderDataAutoPropertyAdd(tempMaterial);
        }
    }
}
