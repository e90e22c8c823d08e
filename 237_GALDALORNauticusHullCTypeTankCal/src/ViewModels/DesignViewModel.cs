/*
 * Presents a DesignModel's tank data as a grouped property list for a generic data control, and
 * keeps the tank-type and end-type selections in step with the model's integer fields. A
 * SelectionChanged message carrying a DesignModel starts initialisation. DoInit turns the stored
 * integers into entries from the TankType and EndType lists, builds the property list and then
 * hands over to the base class. Setting either type writes its integer back into CTypeTankData and
 * raises change notifications. It refreshes the tree only when the enum value really changed.
 * DoRefresh calls CTypeTankData.Refresh on the model and republishes PropertyList only when that
 * call returns true.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Helpers;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Properties;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model;
using Material = GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Helpers.Material;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.ViewModels
{
    /// <summary>
    /// Design view model; the generic argument ties the base class's thisModel to a DesignModel.
    /// </summary>
    public class DesignViewModel : CTypeTankBaseViewModel<DesignModel>
    {
        #region Private Member

        /// <summary>
        /// Cached selections mirroring the integer TankType and EndType fields of
        /// thisModel.CTypeTankData. DoInit fills them with the matching entries taken from each
        /// type's list.
        /// </summary>
        private TankType _tankType;
        private EndType _endType;

        #endregion Private Member
        
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        protected override void DoRefresh(string propertyName)
        {
            // Only a true result from Refresh re-raises PropertyList and runs error matching, so a
            // refresh that reports no change triggers no rebinding.
            if (CTypeTankData.Refresh(thisModel))
            {
                RaisePropertyChanged("PropertyList");
                // Runs after PropertyList is re-raised and passes the name of the property that
                // caused the refresh.
                ErrorMatching(CTypeTankData, propertyName);
            }
        }

        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Messages carrying any other model type are ignored. Because the as cast follows a
            // successful is test, Init never receives null here.
            if (selMessage.Selected is DesignModel)
            {
                Init(selMessage.Selected as DesignModel);
            }
        }

        #region Override Property MaterialGroup

        public TankType TankType
        {
            get
            {
                return _tankType;
            }
            set
            {
                bool isRefreshed = false;
                // The setter compares the enum values rather than the instances before overwriting
                // the field. Reselecting the same type therefore still writes the model and raises
                // notifications, but it skips RefreshTree.
                if (_tankType.Value != value.Value) isRefreshed = true;
                _tankType = value;
                TankTypeChanged(_tankType);
                RaisePropertyChanged("TankType");
                // Example: changing from one tank type to another updates the model integer,
                // raises CTypeTankData and then TankType, and finally calls RefreshTree. Setting
                // the same value again stops before RefreshTree.
                if (isRefreshed == true) { RefreshTree(); }
            }
        }


        private void TankTypeChanged(TankType tankType)
        {
            // The model stores the type as an int. Here the enum value is cast to that int; DoInit
            // casts it back to the enum when loading.
            thisModel.CTypeTankData.TankType = (int)tankType.Value;
            RaisePropertyChanged("CTypeTankData");
        }

        public EndType EndType
        {
            get
            {
                return _endType;
            }
            set
            {
                bool isRefreshed = false;
                // Same pattern as TankType: write the model, notify, and refresh the tree only on
                // a real change of the enum value.
                if (_endType.Value != value.Value) isRefreshed = true;
                _endType = value;
                EndTypeChanged(_endType);
                RaisePropertyChanged("EndType");
                if (isRefreshed == true) { RefreshTree(); }
            }
        }


        private void EndTypeChanged(EndType endType)
        {
            // The end type is kept as an int in the model, just like the tank type.
            thisModel.CTypeTankData.EndType = (int)endType.Value;
            RaisePropertyChanged("CTypeTankData");
        }

        /// <summary>
        /// Returns false without adding any groups when the base generation fails. Otherwise it
        /// appends four groups in order (ship data, tank type, general tank data, tank location)
        /// and returns true.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (!base.GeneratePropertyList())
                return false;

            // Ship Data
            var itemGroup = new ItemGroup
            {
                GroupHeader = Properties.Resources.GH_ShipData
            };

            // The leading header entry declares two data columns. The entries below use DataColumn
            // 0 for the read-only proposed value and DataColumn 1 for the editable override.
            var itemEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.DataColumnHeader,
                NumberOfDataColumns = 2
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CH_Proposed")
            {
                PropertyType = DataEntry.EPropertyType.DataColumnHeader,
                DataColumn = 0
            };
            itemGroup.ItemsCollection.Add(itemEntry);
            
            itemEntry = new DataEntry(Resources.ResourceManager,"CH_Override")
            {
                PropertyType = DataEntry.EPropertyType.DataColumnHeader,
                DataColumn = 1
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            // Each ship dimension appears as a pair: the read-only value from
            // ShipData.MainDimensions in column 0, followed by the editable CTypeTankData
            // counterpart in column 1.
            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ShipData.MainDimensions.Lbp")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 0,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.Lpp")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 1,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ShipData.MainDimensions.L")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 0,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ScantLen")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 1,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ShipData.MainDimensions.B")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 0,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.B")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 1,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ShipData.MainDimensions.Cb")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 0,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.Cb")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 1,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ShipData.MainDimensions.D")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 0,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.D")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 1,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            // GM has no proposed ship value, so it occupies only column 1.
            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.GM")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 1,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            // Service speed is read from GeneralShipData rather than MainDimensions, but it
            // follows the same proposed/override pairing.
            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ShipData.GeneralShipData.ServiceSpeed")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 0,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ServiceSpeed")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                DataColumn = 1,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            // The separator closes the ship data group before the group is added to PropertyList.
            itemEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Separator
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            PropertyList.Add(itemGroup);


            //-----------------------------------------------------------------------------
            // Tank type group
            itemGroup = new ItemGroup
            {
                GroupHeader = Properties.Resources.GH_TankType
            };

            // This entry goes into ItemsCollectionRight, the group's second collection, rather
            // than ItemsCollection. Its image is bound to the path TankType.ImageDimension, and it
            // is marked not reportable.
            itemEntry = new DataEntry
            {
                Image = "TankType.ImageDimension",
                DataTitle = new DataEntry(Resources.ResourceManager,"GH_DesignOfRudder", null),
                Reportable = false
            };
            itemGroup.ItemsCollectionRight.Add(itemEntry);


            // The combo box binds to the TankType property of this view model. Its items come from
            // TankType.TankTypeList and are matched and shown by Name. The tooltip binds to the
            // selected type's Name.
            itemEntry = new DataEntry(Resources.ResourceManager,"TankType")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "TankType.TankTypeList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "TankType.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            // The end type combo box is built the same way, from EndType.EndTypeList.
            itemEntry = new DataEntry(Resources.ResourceManager,"EndType")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "EndType.EndTypeList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "EndType.Name",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            PropertyList.Add(itemGroup);


            //-----------------------------------------------------------------------------
            // Tank group
            itemGroup = new ItemGroup
            {
                GroupHeader = Properties.Resources.GH_GeneralTankData
            };
            // Material rows are added to the group before its title entry and its numeric entries.
            AddMaterialTable(itemGroup);

            itemEntry = new DataEntry
            {
                PropertyType = DataEntry.EPropertyType.Title
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.V")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager, "CTypeTankData.Rho")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };

            itemEntry = new DataEntry(Resources.ResourceManager, "CTypeTankData.TankL")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };

            itemEntry = new DataEntry(Resources.ResourceManager, "CTypeTankData.TankB")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };

            itemEntry = new DataEntry(Resources.ResourceManager, "CTypeTankData.TankH")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.P0Spec")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            // The enabled state of Pvacuum is bound to CTypeTankData.PVacuumEnabled. The other
            // numeric entries in this group carry no IsEnabled binding.
            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.Pvacuum")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsEnabled = "CTypeTankData.PVacuumEnabled",
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            // P0 is display-only. It has no refresh flag, unlike the editable entries around it.
            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.P0")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.SigmaF")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);
            
            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.SigmaB")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            PropertyList.Add(itemGroup);


            //-----------------------------------------------------------------------------
            // Tank Location
            itemGroup = new ItemGroup
            {
                GroupHeader = Properties.Resources.GH_TankLocation
            };

            // Tank location entries are listed in the order XG, ZG, YG.
            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.XG")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.ZG")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            itemEntry = new DataEntry(Resources.ResourceManager,"CTypeTankData.YG")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            itemGroup.ItemsCollection.Add(itemEntry);

            PropertyList.Add(itemGroup);

            return true;
        }



        /// <summary>
        /// Both cached types are rebuilt from the model before the property list is generated. That
        /// way the TankType and EndType bindings already show the stored values, and base.DoInit
        /// runs last.
        /// </summary>
        protected override void DoInit()
        {
            // Convert integer to enum value
            _tankType = new TankType((TankType.ETankType)thisModel.CTypeTankData.TankType);

            //Replace Enum with the reference in the List;; allow comparison with "=="
            _tankType = TankType.GetTankTypeFromList(_tankType.Value);


            // Convert integer to enum value
            _endType = new EndType((EndType.EEndType)thisModel.CTypeTankData.EndType);

            //Replace Enum with the reference in the List;; allow comparison with "=="
            _endType = EndType.GetEndTypeFromList(_endType.Value);

            UpdateModelViewDependingOnData();

            GeneratePropertyList();        

            base.DoInit();
        }


        /// <summary>
        /// Replaces MaterialList with a new collection on each call. The collection holds a single
        /// material, the tank shell, whose option, yield, K and ReH are bound to the four
        /// CTypeTankData paths and chosen from Materials.MaterialSelectionList.
        /// </summary>
        protected override void OnInitMaterial()
        {
            MaterialList = new ObservableCollection<Material>();

            var tankMaterial = new Material(this, Properties.Resources.RH_Tank,
                "CTypeTankData.TankShellOption", "CTypeTankData.TankShellYield",
                "CTypeTankData.TankShellK", "CTypeTankData.TankShellReH",
                Materials.MaterialSelectionList);
            MaterialList.Add(tankMaterial);
            // Registers the tank shell material through the base helper once it is already in
            // MaterialList.
            CTypeTankDataAutoPropertyAdd(tankMaterial);
        }

        #endregion Override Property MaterialGroup
    }
}
