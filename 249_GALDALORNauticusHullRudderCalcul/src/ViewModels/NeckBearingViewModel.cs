/*
 * Drives the neck bearing page of the rudder calculation. A selection message or the model
 * constructor calls Init, and DoInit then builds PropertyList: groups of DataEntry items bound by
 * path to RudderData and captioned from resources. OnInitMaterial fills MaterialList with the
 * pintle neck and bearing materials. DoRefresh re-raises the computed caption and, when
 * RudderData.Refresh reports a change, the property list and error matching.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using System.ComponentModel;
using System.Collections.ObjectModel;


namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    public class NeckBearingViewModel : RudderBaseViewModel<NeckBearingModel>
    {
        #region Refresh related methods
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);
            // PintNeckPm's caption is bound to RudderData.PintNeckPmCaption, so it is raised on
            // every refresh to keep the label current.
            RaisePropertyChanged("PintNeckPmCaption");

            // The list notification and error matching run only when Refresh returns true for this
            // model; otherwise only the caption is raised.
            if (RudderData.Refresh(thisModel))
            {
                RaisePropertyChanged("PropertyList");
                ErrorMatching(RudderData, propertyName);
            }
        }
        #endregion

        #region Selection/Init methods

        /// <summary>
        /// Handles the SelectionChanged message.
        /// </summary>
        /// <param name="selMessage">The selection message.</param>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selections of any other model type are ignored, and the page keeps its current
            // model.
            if (selMessage.Selected is NeckBearingModel)
                Init((NeckBearingModel)selMessage.Selected);
        }

        /// <summary>
        /// Called after all the data fields are initialized.
        /// </summary>
        protected override void DoInit()
        {
            // The property list is generated before the base initialisation runs.
            GeneratePropertyList();
            base.DoInit();
        }
        #endregion

        #region Property change tracking and responding in GUI
        /// <summary>
        /// Called on any property change except thisModel change
        /// </summary>
        /// <param name="sender">Usually the NeckBearingModel object</param>
        /// <param name="e">Property changed Args containing the property calling the event</param>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Property List

        /// <summary>
        /// All DataEntry and ItemGroups are created here, using ResX properties to display captions and can be modified here with very little effort
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // When the base declines to build the list, ActualItemList is still reset from
            // CreateItemList, and none of this page's groups are added.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            #region General
            ItemGroup itemGroup = new ItemGroup()
            {
                GroupHeader = Resources.GH_Bearing,
            };

            // The third argument binds the caption to a RudderData path instead of a fixed
            // resource caption, so the label can change with the data.
            DataEntry dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.PintNeckPm", "",
                new GALDALOR.Commons.GenericDataControl.Helpers.DataEntryBindingArgs("RudderData.PintNeckPmCaption", ""))
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true",
            };
            itemGroup.ItemsCollection.Add(dataEntry);



            // PintNeckP and B_ are shown only when RudderData.IsNot202107 is true; BNeck below
            // uses RudderData.Is202107 instead.
            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.PintNeckP")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true",
                IsVisible = "RudderData.IsNot202107"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            // Read-only entries show computed values. Editable ones set AutoPropertyChangeRefresh
            // so that edits trigger a refresh.
            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.B_")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                IsVisible = "RudderData.IsNot202107"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            // The extra "_B" argument is passed to the DataEntry constructor as given.
            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.BNeck", "_B")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                IsVisible = "RudderData.Is202107"
            };
            itemGroup.ItemsCollection.Add(dataEntry);


            // The bearing diameter input also triggers a refresh when it is edited.
            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.PintNeckDb")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);

            #endregion

            #region Material
            itemGroup = new ItemGroup()
            {
                GroupHeader = Resources.GH_Material,
            };
            // AddMaterialTable fills the group from the material setup and returns the group that
            // is added to the list.
            PropertyList.Add(AddMaterialTable(itemGroup));
            #endregion

            #region Requirements


            itemGroup = new ItemGroup()
            {
                GroupHeader = Resources.GH_Requirements,
            };

            // The requirement values are all read-only outputs of the calculation.
            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.PintNeckReqAb")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            // This entry has no RudderData path; it shows resource text under the key
            // TX_BearingNote.
            dataEntry = new DataEntry(Resources.ResourceManager, "TX_BearingNote")
            {
                PropertyType = DataEntry.EPropertyType.Text
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.PintNeckReqClearance")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.PintNeckReqTv")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.PintNeckReqTgr")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            PropertyList.Add(itemGroup);
            #endregion

            #region Rule info
            // The rule info group is left out of reports and is shown only when
            // RudderData.DisplayRuleInfo is true.
            itemGroup = new ItemGroup()
            {
                GroupHeader = Resources.GH_RuleInfo,
                Reportable = false,
                IsVisible = "RudderData.DisplayRuleInfo"
            };

            dataEntry = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(dataEntry);


            PropertyList.Add(itemGroup);
            #endregion

            // The item list is rebuilt last, once every group has been added to PropertyList.
            RudderData.ActualItemList = CreateItemList();


            // Returning true tells the caller that the full list was generated.
            return true;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Normal constructor. Do not delete
        /// </summary>
        public NeckBearingViewModel() : base() { }

        /// <summary>
        /// Constructor that takes a neckBearingModel returning a NeckBearingViewModel instance initialized with that model
        /// </summary>
        /// <param name="neckBearingModel"></param>
        public NeckBearingViewModel(NeckBearingModel neckBearingModel)
        {
            // The model is set up at once, so no selection message is needed for this instance.
            Init(neckBearingModel);
        }

        protected override void OnInitMaterial()
        {
            // A new collection replaces any earlier material list, so repeated initialisation does
            // not add duplicate rows.
            MaterialList = new ObservableCollection<Helpers.RudderMaterial>();
            // Each RudderMaterial binds four RudderData paths (option, yield, K and REH) and picks
            // from the shared ship material selection list.
            Helpers.RudderMaterial neckMaterial = new Helpers.RudderMaterial(this, Resources.RH_Pintle, "RudderData.PintNeckOption",
                "RudderData.PintNeckYield", "RudderData.PintNeckK", "RudderData.PintNeckREH", GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.MaterialSelectionList);

            MaterialList.Add(neckMaterial);
            // Registering the material makes its RudderData properties part of the automatic
            // property refresh.
            RudderDataAutoPropertyAdd(neckMaterial);


            Helpers.RudderMaterial bearingMaterial = new Helpers.RudderMaterial(this, Resources.RH_Bearing, "RudderData.BearingNeckOption",
                "RudderData.BearingNeckYield", "RudderData.BearingNeckK", "RudderData.BearingNeckREH", GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.MaterialSelectionList);

            MaterialList.Add(bearingMaterial);
            // The bearing material is registered in the same way as the neck material, giving two
            // material rows in total.
            RudderDataAutoPropertyAdd(bearingMaterial);
        }
        #endregion
    }
}
