/*
 * Builds and maintains the property sheet for a heel pintle bearing, binding each row by string
 * path to members of RudderData. Initialisation runs GeneratePropertyList before the base DoInit.
 * That produces groups for bearing inputs, materials, read-only requirements and rule notices,
 * then stores the flattened items in RudderData.ActualItemList. OnInitMaterial supplies the pintle
 * and bearing material rows. On each refresh the PintHeelPm caption is re-raised, while
 * PropertyList and error matching are updated only when RudderData.Refresh reports true.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
	public class HeelPintleBearingViewModel : RudderBaseViewModel<HeelPintleBearingModel>
	{

		protected override void DoRefresh(string propertyName)
		{
			base.DoRefresh(propertyName);
			// Raised on every refresh regardless of what RudderData.Refresh returns, so the
			// PintHeelPmCaption binding used by the first bearing row is re-read each time.
			RaisePropertyChanged(nameof(RudderData.PintHeelPmCaption));
			// PropertyList notification and ErrorMatching run only when Refresh(thisModel) returns
			// true; otherwise the refresh ends after the caption notification.
			if (RudderData.Refresh(thisModel))
			{
				RaisePropertyChanged(nameof(PropertyList));
				ErrorMatching(RudderData, propertyName);
			}
		}

		/// <summary>
		/// Selections of any other type are ignored and the current model stays in place; a
		/// matching selection re-runs Init with the newly selected model.
		/// </summary>
		protected override void DoSelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
		{
			if (selMessage.Selected is HeelPintleBearingModel)
			{
				Init(selMessage.Selected as HeelPintleBearingModel);
			}
		}

		protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}

		protected override void DoInit()
		{
			// The list is generated before base.DoInit, so RudderData.ActualItemList is already
			// set when the base initialisation continues.
			GeneratePropertyList();
			base.DoInit();
		}

		protected override bool GeneratePropertyList()
		{
			// When the base declines, ActualItemList is still reset from CreateItemList and false
			// is returned before any group of this view is added.
			if (base.GeneratePropertyList() == false)
			{
				RudderData.ActualItemList = this.CreateItemList();
				return false;
			}

			ItemGroup group = new ItemGroup() { GroupHeader = Resources.GH_Bearing };

			DataEntry dataEntry;

			// Besides the value path, this row binds a second path, PintHeelPmCaption, through
			// DataEntryBindingArgs; rows with AutoPropertyChangeRefresh are the editable inputs of
			// the group.
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelPm)}", "",
				new DataEntryBindingArgs($"{nameof(RudderData)}.{nameof(RudderData.PintHeelPmCaption)}", ""))
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelP)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true",
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.IsNot202107)}"
			};
			group.ItemsCollection.Add(dataEntry);

			// B_ is visible under IsNot202107 and BHeel under Is202107, so which of the two
			// appears is decided by those RudderData flags.
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.B_)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true",
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.IsNot202107)}"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.BHeel)}", "_B")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true",
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.Is202107)}"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelDb)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);

			#region Material group
			group = new ItemGroup() { GroupHeader = Resources.GH_Material };
			PropertyList.Add(AddMaterialTable(group));
			#endregion Material group

			#region Requirements
			group = new ItemGroup() { GroupHeader = Resources.GH_Requirements };

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelReqAb)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			// Unlike the other rows, this text entry uses a plain resource key rather than a
			// RudderData path.
			dataEntry = new DataEntry(Resources.ResourceManager, "TX_BearingNote")
			{
				PropertyType = DataEntry.EPropertyType.Text,
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelReqClearance)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelReqTv)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"

			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelReqTgr)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintHeelDp)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);
			#endregion Requirements

			// The rule info group is excluded from reports and shown only while DisplayRuleInfo is
			// true.
			group = new ItemGroup()
			{
				GroupHeader = Resources.GH_RuleInfo,
				Reportable = false,
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.DisplayRuleInfo)}"
			};

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.RuleMessages)}")
			{
				PropertyType = DataEntry.EPropertyType.Notice,
				IsReadOnly = "true",
			};
			group.ItemsCollection.Add(dataEntry);
			PropertyList.Add(group);

			// Set only after every group has been added, so ActualItemList holds the complete
			// list.
			RudderData.ActualItemList = this.CreateItemList();
			return true;
		}

		#region Constructors
		public HeelPintleBearingViewModel()
		{

		}

		/// <summary>
		/// Initialises immediately; the parameterless constructor leaves initialisation to a later
		/// Init call, such as the one in DoSelectionChanged.
		/// </summary>
		public HeelPintleBearingViewModel(HeelPintleBearingModel heelPintleBearingModel)
		{
			base.Init(heelPintleBearingModel);
		}
		#endregion Constructors

		protected override void OnInitMaterial()
		{
			// MaterialList is rebuilt from scratch, so any earlier rows are dropped. Two rows
			// follow, pintle then bearing, each bound to the option, yield, K and REH paths of
			// RudderData and offered the MaterialSelectionList choices.
			MaterialList = new System.Collections.ObjectModel.ObservableCollection<Helpers.RudderMaterial>();

			Helpers.RudderMaterial rudderMaterial = new Helpers.RudderMaterial(
				this,
				Resources.RH_Pintle,
				$"{nameof(RudderData)}.{nameof(RudderData.PintHeelOption)}",
				$"{nameof(RudderData)}.{nameof(RudderData.PintHeelYield)}",
				$"{nameof(RudderData)}.{nameof(RudderData.PintHeelK)}",
				$"{nameof(RudderData)}.{nameof(RudderData.PintHeelREH)}",
				Materials.MaterialSelectionList);
			MaterialList.Add(rudderMaterial);
			// Each row is registered with RudderDataAutoPropertyAdd right after it is added to
			// MaterialList.
			RudderDataAutoPropertyAdd(rudderMaterial);

			rudderMaterial = new Helpers.RudderMaterial(
				this,
				Resources.RH_Bearing,
				$"{nameof(RudderData)}.{nameof(RudderData.BearingHeelOption)}",
				$"{nameof(RudderData)}.{nameof(RudderData.BearingHeelYield)}",
				$"{nameof(RudderData)}.{nameof(RudderData.BearingHeelK)}",
				$"{nameof(RudderData)}.{nameof(RudderData.BearingHeelREH)}",
				Materials.MaterialSelectionList);
			MaterialList.Add(rudderMaterial);
			RudderDataAutoPropertyAdd(rudderMaterial);
		}
	}
}
