/*
 * Shows the stern pintle bearing inputs and results of a rudder calculation as grouped, data-bound
 * entries. Init leads to DoInit, which builds the groups and then runs the base initialisation.
 * The groups hold bearing inputs, a material table, read-only requirement values and rule
 * messages, each entry bound by path to a RudderData property. DoRefresh asks RudderData to
 * recalculate from the model and republishes the list when that succeeds. A selection change
 * re-initialises the view model for a newly selected stern pintle bearing model.
 */
#region Using directives

using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;

#endregion

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
	public class SternPintleBearingViewModel : RudderBaseViewModel<Model.SternPintleBearingModel>
	{
		/// <summary>
		/// The caption is raised on every refresh, so its binding updates even when
		/// RudderData.Refresh returns false.
		/// </summary>
		protected override void DoRefresh(string propertyName)
		{
			base.DoRefresh(propertyName);

			RaisePropertyChanged("PintSternPmCaption");

			// The property list and error matching are updated only when RudderData.Refresh
			// returns true for the current model.
			if (RudderData.Refresh(thisModel))
			{
				RaisePropertyChanged("PropertyList");
				ErrorMatching(RudderData, propertyName);
			}
		}

		protected override void DoSelectionChanged(SelectionChanged selMessage)
		{
			// Selection messages for any other model type are ignored, which keeps the current
			// model in place.
			if (selMessage.Selected is Model.SternPintleBearingModel)
			{
				Init(selMessage.Selected as Model.SternPintleBearingModel);
			}
		}

		protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// The property list must exist before base.DoInit runs.
		/// </summary>
		protected override void DoInit()
		{
			GeneratePropertyList();

			base.DoInit();
		}

		protected override bool GeneratePropertyList()
		{
			// When the base refuses to generate, no groups are added here, but ActualItemList is
			// still rebuilt from CreateItemList before returning false.
			if (!base.GeneratePropertyList())
			{
				RudderData.ActualItemList = CreateItemList();
				return false;
			}

			var propItem = new GALDALOR.Commons.GenericDataControl.ItemGroup
			{
				GroupHeader = Properties.Resources.GH_Bearing
			};

			// The label of this entry is bound to RudderData.PintSternPmCaption, the property
			// DoRefresh raises on each refresh.
			var item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager,
				"RudderData.PintSternPm", "", new DataEntryBindingArgs("RudderData.PintSternPmCaption", ""))
			{
				AutoPropertyChangeRefresh = "true"
			};
			propItem.ItemsCollection.Add(item);

			// IsNot202107 and Is202107 choose between this entry with B_ and the BStern entry
			// below.
			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.PintSternP")
			{
				AutoPropertyChangeRefresh = "true",
				IsVisible = "RudderData.IsNot202107"
			};
			propItem.ItemsCollection.Add(item);

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.B_")
			{
				IsReadOnly = "true",
				IsVisible = "RudderData.IsNot202107"
			};
			propItem.ItemsCollection.Add(item);

			// The extra "_B" argument is passed together with the RudderData.BStern path.
			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.BStern", "_B")
			{
				IsReadOnly = "true",
				IsVisible = "RudderData.Is202107"
			};
			propItem.ItemsCollection.Add(item);

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.PintSternDb")
			{
				PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			propItem.ItemsCollection.Add(item);

			PropertyList.Add(propItem);

			propItem = new GALDALOR.Commons.GenericDataControl.ItemGroup
			{
				GroupHeader = Properties.Resources.GH_Material,
			};
			// AddMaterialTable fills the material group before it is added to the list.
			PropertyList.Add(AddMaterialTable(propItem));

			propItem = new GALDALOR.Commons.GenericDataControl.ItemGroup
			{
				GroupHeader = Properties.Resources.GH_Requirements
			};

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager,
				"RudderData.PintSternReqAb")
			{
				IsReadOnly = "true"
			};
			propItem.ItemsCollection.Add(item);

			// The key TX_BearingNote is passed where other entries pass a RudderData path, and the
			// entry's type is Text.
			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "TX_BearingNote")
			{
				PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Text
			};
			propItem.ItemsCollection.Add(item);

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager,
				"RudderData.PintSternReqClearance")
			{
				IsReadOnly = "true"
			};
			propItem.ItemsCollection.Add(item);

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager,
				"RudderData.PintSternReqTv")
			{
				IsReadOnly = "true"
			};
			propItem.ItemsCollection.Add(item);

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager,
				"RudderData.PintSternReqTgr")
			{
				IsReadOnly = "true"
			};
			propItem.ItemsCollection.Add(item);

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager,
				"RudderData.PintSternDp")
			{
				IsReadOnly = "true"
			};
			propItem.ItemsCollection.Add(item);

			PropertyList.Add(propItem);

			// Rule messages are kept out of reports, and RudderData.DisplayRuleInfo controls
			// whether they show.
			propItem = new GALDALOR.Commons.GenericDataControl.ItemGroup
			{
				GroupHeader = Properties.Resources.GH_RuleInfo,
				Reportable = false,
				IsVisible = "RudderData.DisplayRuleInfo"
			};

			item = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager,
				"RudderData.RuleMessages")
			{
				PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Notice,
				IsReadOnly = "true"
			};
			propItem.ItemsCollection.Add(item);

			PropertyList.Add(propItem);
			// ActualItemList is set only after every group has been added, so it is built from the
			// complete list.
			RudderData.ActualItemList = CreateItemList();
			return true;
		}

		public SternPintleBearingViewModel()
		{
		}

		/// <summary>
		/// The parameterless constructor skips Init, leaving initialisation to a later selection
		/// change.
		/// </summary>
		public SternPintleBearingViewModel(Model.SternPintleBearingModel model)
		{
			Init(model);
		}

		/// <summary>
		/// Creates two materials, one for the pintle and one for the bearing. Each is bound to its
		/// own option, yield, K and REH properties and shares the ship's material selection list.
		/// Each is then registered through RudderDataAutoPropertyAdd.
		/// </summary>
		protected override void OnInitMaterial()
		{
			MaterialList = new System.Collections.ObjectModel.ObservableCollection<RudderMaterial>();

			var material = new RudderMaterial(this, Properties.Resources.RH_Pintle, "RudderData.PintSternOption",
				"RudderData.PintSternYield", "RudderData.PintSternK", "RudderData.PintSternREH",
				ShipData.Plugin.Model.Materials.MaterialSelectionList);

			MaterialList.Add(material);

			RudderDataAutoPropertyAdd(material);

			material = new RudderMaterial(this, Properties.Resources.RH_Bearing, "RudderData.BearingSternOption",
				"RudderData.BearingSternYield", "RudderData.BearingSternK", "RudderData.BearingSternREH",
				ShipData.Plugin.Model.Materials.MaterialSelectionList);
			MaterialList.Add(material);

			RudderDataAutoPropertyAdd(material);
		}
	}
}
