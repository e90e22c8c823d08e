/*
 * Builds the property sheet for a heel pintle cone coupling, binding rows by string path to
 * RudderData. The groups cover connection, material, geometry, torque and moments, requirement
 * basis, geometry and push-up requirements, slugging nut and rule info. Initialisation runs
 * GeneratePropertyList before base.DoInit and ends by storing the flattened list in
 * RudderData.ActualItemList. The view model keeps its own PintleLa3Enabled flag, copied from
 * ConeOilInjection3 on each refresh, which controls whether the PintleLa3 input is enabled. A cone
 * coupling image loaded once for the type sits beside the geometry inputs, and OnInitMaterial
 * provides the stock pintle and hub material rows.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
	internal class HeelPintleCouplingViewModel : RudderBaseViewModel<HeelPintleCouplingModel>
	{
		/// <summary>
		/// Static, so the image is created once for the type and every instance shares the same
		/// BitmapImage object.
		/// </summary>
		private static readonly BitmapImage BitmapConeCoupling = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ConeCoupling.png"));
		/// <summary>
		/// The geometry group refers to this property by the literal name "ConeCouplingImage", so
		/// renaming it breaks that binding.
		/// </summary>
		public BitmapImage ConeCouplingImage { get; private set; } = BitmapConeCoupling;

        /// <summary>
        /// A plain auto-property with no notification of its own; DoRefresh sets it and raises
        /// PropertyChanged explicitly.
        /// </summary>
        public bool PintleLa3Enabled { get; set; }

		protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}

		protected override void DoSelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
		{
			// Selections of any other type leave the current model in place; a matching selection
			// re-runs Init with it.
			if (selMessage.Selected is HeelPintleCouplingModel)
			{
				Init(selMessage.Selected as HeelPintleCouplingModel);
			}
		}

		protected override void DoInit()
		{
			// The list is generated before base.DoInit, so ActualItemList is already set when the
			// base initialisation continues.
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

			//connection

			ItemGroup group = new ItemGroup() { GroupHeader = Resources.GH_Connection };

			// This boolean input is what DoRefresh copies into PintleLa3Enabled.
			DataEntry dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeOilInjection3)}")
			{
				PropertyType = DataEntry.EPropertyType.Boolean,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);

			#region Material group
			group = new ItemGroup() { GroupHeader = Resources.GH_Material };
			PropertyList.Add(AddMaterialTable(group));
			#endregion Material group

			//geometry

			group = new ItemGroup() { GroupHeader = Resources.GH_Geometry };
			// Added to ItemsCollectionRight rather than ItemsCollection; its Image path resolves
			// on this view model, not on RudderData.
			group.ItemsCollectionRight.Add(new DataEntry { Image = "ConeCouplingImage" });

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeDo3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeDm3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeDu3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeL3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.HubD3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			// Slugdg3 is the only geometry input in this group without AutoPropertyChangeRefresh.
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.Slugdg3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
			};
			group.ItemsCollection.Add(dataEntry);

			// IsEnabled uses nameof(PintleLa3Enabled) with no RudderData prefix, so it binds to
			// this view model's flag. The row is visible only while Is202407 is true, and enabled
			// only while ConeOilInjection3 was true at the last refresh.
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PintleLa3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
                IsEnabled = nameof(PintleLa3Enabled),
                IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.Is202407)}",
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);

			//toqrue & moments

			group = new ItemGroup() { GroupHeader = Resources.GH_TorqueAndMoments };

			// B_ and B1_ are visible under IsNot202107 and BHeel under Is202107. BHeel is the same
			// property the bearing view shows with "_B", passed here with "_B1".
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.B_)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true",
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.IsNot202107)}"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.B1_)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true",
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.IsNot202107)}"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.BHeel)}", "_B1")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true",
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.Is202107)}"
			};

            group.ItemsCollection.Add(dataEntry);

            // The coefficient and moment inputs in this group trigger refresh through
            // AutoPropertyChangeRefresh, unlike the read-only rows above them.
            dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeMomCoeff3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeMb3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConePullCoeff3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				AutoPropertyChangeRefresh = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);

			//Requirement basis

			group = new ItemGroup() { GroupHeader = Resources.GH_RequirementBasis };

			// Mb3 is the only row of the requirement basis group and is read-only.
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.Mb3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);

			//geometry

			group = new ItemGroup() { GroupHeader = Resources.GH_GeometryRequirements };

			// This group and the push-up and slugging nut groups that follow contain only
			// read-only entries, so the user sees these values but cannot edit them.
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeTaperReq3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.ConeTaper3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);

			//pushUp

			group = new ItemGroup() { GroupHeader = Resources.GH_PushUpRequirements };

			// Required and allowed values are listed in pairs, push-up length then surface
			// pressure, followed by the estimated push force.
			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PushUpLengthReq3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.PushUpLengthAllowed3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};

			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.SurfPresReq3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};

			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.SurfPresAllowed3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};

			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.EstPushForce3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};

			group.ItemsCollection.Add(dataEntry);

			PropertyList.Add(group);

			#region sluggingnut
			group = new ItemGroup { GroupHeader = Resources.GH_SluggingNut };

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.SlugdgReq3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.SlughnReq3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.SlugdnReq3)}")
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);
			PropertyList.Add(group);
			#endregion SluggingNut

			#region Rule Info
			// Excluded from reports and shown only while DisplayRuleInfo is true.
			group = new ItemGroup()
			{
				GroupHeader = Resources.GH_RuleInfo,
				Reportable = false,
				IsVisible = $"{nameof(RudderData)}.{nameof(RudderData.DisplayRuleInfo)}"
			};

			dataEntry = new DataEntry(Resources.ResourceManager, $"{nameof(RudderData)}.{nameof(RudderData.RuleMessages)}")
			{
				PropertyType = DataEntry.EPropertyType.Notice,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);
			PropertyList.Add(group);
			#endregion Rule Info

			// Set only after every group has been added, so ActualItemList holds the complete
			// list.
			RudderData.ActualItemList = this.CreateItemList();
			return true;
		}

		protected override void DoRefresh(string propertyName)
		{
			base.DoRefresh(propertyName);
			// Copied and raised before the Refresh check, so the enabled state follows
			// ConeOilInjection3 even when Refresh returns false. For example, clearing oil
			// injection sets the flag to false on this refresh, and the PintleLa3 row becomes
			// disabled.
			PintleLa3Enabled = RudderData.ConeOilInjection3;
			RaisePropertyChanged(nameof(PintleLa3Enabled));
            // PropertyList notification and ErrorMatching run only when
            // RudderData.Refresh(thisModel) returns true.
            if (RudderData.Refresh(thisModel))
			{
				RaisePropertyChanged(nameof(PropertyList));
				ErrorMatching(RudderData, propertyName);
			}
		}

		#region Constructors
		public HeelPintleCouplingViewModel()
		{

		}

		/// <summary>
		/// Initialises immediately; the parameterless constructor leaves initialisation to a later
		/// Init call, such as the one in DoSelectionChanged.
		/// </summary>
		public HeelPintleCouplingViewModel(HeelPintleCouplingModel model)
		{
			base.Init(model);
		}
		#endregion Constructors

		protected override void OnInitMaterial()
		{
			// MaterialList is rebuilt from scratch with two rows, stock pintle then hub. Each row
			// is bound to option, yield, K and REH paths of RudderData and offered the
			// MaterialSelectionList choices.
			MaterialList = new System.Collections.ObjectModel.ObservableCollection<RudderMaterial>();

			RudderMaterial rudderMaterial = new RudderMaterial(
				this,
				Resources.RH_StockPintle,
				$"{nameof(RudderData)}.{nameof(RudderData.StockPintleOpt3)}",
				$"{nameof(RudderData)}.{nameof(RudderData.StockPintleYield3)}",
				$"{nameof(RudderData)}.{nameof(RudderData.StockPintleK3)}",
				$"{nameof(RudderData)}.{nameof(RudderData.StockPintleREH3)}",
				Materials.MaterialSelectionList);
			MaterialList.Add(rudderMaterial);
			// Each row is registered with RudderDataAutoPropertyAdd right after it is added to
			// MaterialList.
			RudderDataAutoPropertyAdd(rudderMaterial);

			rudderMaterial = new RudderMaterial(
				this,
				Resources.RH_Hub,
				$"{nameof(RudderData)}.{nameof(RudderData.HubOption3)}",
				$"{nameof(RudderData)}.{nameof(RudderData.HubYield3)}",
				$"{nameof(RudderData)}.{nameof(RudderData.HubK3)}",
				$"{nameof(RudderData)}.{nameof(RudderData.HubREH)}",
				Materials.MaterialSelectionList);
			MaterialList.Add(rudderMaterial);
			RudderDataAutoPropertyAdd(rudderMaterial);
		}
	}
}
