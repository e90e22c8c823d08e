/*
 * Builds the input and result groups for a horn pintle cone coupling page, binding each entry to a
 * RudderData property by path string. The model constructor and any selection message carrying a
 * HornPintleCouplingModel both call Init. DoInit generates the group list before running the base
 * initialization. Changes to four cone-key properties are turned into a refresh of that property.
 * Each refresh recomputes PintleLa2Enabled from the oil-injection flag and asks RudderData to
 * recalculate for the current model. OnInitMaterial supplies a two-row material table, for the
 * stock/pintle and the hub.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    #pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.

    /// <summary>
    /// ViewModel of the Horn Pintle Coupling data
    /// </summary>
    class HornPintleCouplingViewModel : RudderBaseViewModel<HornPintleCouplingModel>
    {
        /// <summary>
        /// Created once for the type and returned by every instance through ConeCouplingImage,
        /// which the Geometry group shows in its right-hand column.
        /// </summary>
        private static readonly BitmapImage BitmapConeCoupling = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ConeCoupling.png"));


        /// <summary>
        /// This constructor calls no Init. In this class only DoSelectionChanged can initialize an
        /// instance created this way.
        /// </summary>
        public HornPintleCouplingViewModel()
        {
        }

        public HornPintleCouplingViewModel(HornPintleCouplingModel model)
        {
            Init(model);
        }

        /// <summary>
        /// Selections of any other type are ignored, and the page keeps its current model.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is HornPintleCouplingModel)
            {
                Init(selMessage.Selected as HornPintleCouplingModel);
            }
        }

        protected override void DoInit()
        {
            // Order matters here: the property list is generated before the base initialization
            // runs.
            GeneratePropertyList();
            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// ConeKeyK2, ConeKeyYield2, ConeKeyOption2 and ConeKeyed2 bypass the base handler when
        /// they arrive as PropertyChangedEventArgsEx. A refresh runs only if NewValue and OldValue
        /// differ. Plain PropertyChangedEventArgs for these names still fall through to the base.
        /// </summary>
        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e is PropertyChangedEventArgsEx ev)
            {
                string property = ev.PropertyName;
                if (property == nameof(RudderData.ConeKeyK2) ||
                    property == nameof(RudderData.ConeKeyYield2) ||
                    property == nameof(RudderData.ConeKeyOption2) ||
                    property == nameof(RudderData.ConeKeyed2))
                {
                    if (ev.NewValue != ev.OldValue)
                        Refresh(e.PropertyName);
                    // Returning here keeps these four names out of the base handler even when no
                    // refresh ran.
                    return;
                }
            }
            base.ModelDataPropertyChanged(sender, e);
        }

        /// <summary>
        /// Returns true only when the base accepts and the full set of groups is built.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // When the base declines, no groups are added. ActualItemList is still rebuilt from
            // whatever PropertyList already holds, and false is returned.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            // A group with no header that holds the oil-injection switch. It is added to
            // PropertyList through AddMaterialTable rather than directly.
            ItemGroup ApplicationArea = new ItemGroup { GroupHeader = null };
            {
                // DoRefresh also copies this value into PintleLa2Enabled.
                DataEntry ConeOilInjection2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeOilInjection2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Boolean,
                    AutoPropertyChangeRefresh = "true"
                };
                ApplicationArea.ItemsCollection.Add(ConeOilInjection2);
            }

            // Groups enter PropertyList in the order they are created: application area, geometry,
            // torque and moments, requirement basis, geometry requirements, push-up, slugging nut,
            // then rule info.
            PropertyList.Add(AddMaterialTable(ApplicationArea));

            ItemGroup Geometry = new ItemGroup { GroupHeader = Resources.GH_Geometry };
            // The right-hand column holds the coupling image, bound by name to the
            // ConeCouplingImage property.
            Geometry.ItemsCollectionRight.Add(new DataEntry { Image = nameof(ConeCouplingImage) });
            {
                DataEntry ConeDo2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDo2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                Geometry.ItemsCollection.Add(ConeDo2);
                DataEntry ConeDm2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDm2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                Geometry.ItemsCollection.Add(ConeDm2);
                DataEntry ConeDu2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDu2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                Geometry.ItemsCollection.Add(ConeDu2);
                DataEntry ConeL2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeL2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                Geometry.ItemsCollection.Add(ConeL2);
                DataEntry HubD2 = new DataEntry(Resources.ResourceManager, "RudderData.HubD2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                Geometry.ItemsCollection.Add(HubD2);
                // Editable only while PintleLa2Enabled is true, that is, while ConeOilInjection2
                // was true at the last refresh. Its visibility is bound to a RudderData flag.
                DataEntry PintleLa2 = new DataEntry(Resources.ResourceManager, "RudderData.PintleLa2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsEnabled = "PintleLa2Enabled",
                    IsVisible = "RudderData.Is202407",
                    AutoPropertyChangeRefresh = "true"
                };
                Geometry.ItemsCollection.Add(PintleLa2);
            }

            PropertyList.Add(Geometry);

            ItemGroup TorqueAndMoments = new ItemGroup { GroupHeader = Resources.GH_TorqueAndMoments };
            {
                // B and B1 share one RudderData visibility flag, and BHorn uses a different one.
                // All three are read-only.
                DataEntry B = new DataEntry(Resources.ResourceManager, "RudderData.B_", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                    IsVisible = "RudderData.IsNot202107"
                };
                TorqueAndMoments.ItemsCollection.Add(B);
                DataEntry B1 = new DataEntry(Resources.ResourceManager, "RudderData.B1_", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                    IsVisible = "RudderData.IsNot202107"
                };
                TorqueAndMoments.ItemsCollection.Add(B1);
                DataEntry BHorn = new DataEntry(Resources.ResourceManager, "RudderData.BHorn", "_B1")
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true",
                    IsVisible = "RudderData.Is202107"
                };
                TorqueAndMoments.ItemsCollection.Add(BHorn);
                // ConeMb2 is the only entry in this group not marked read-only.
                DataEntry ConeMb2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeMb2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    AutoPropertyChangeRefresh = "true"
                };
                TorqueAndMoments.ItemsCollection.Add(ConeMb2);
            }
            PropertyList.Add(TorqueAndMoments);

            ItemGroup RequirementBasis = new ItemGroup { GroupHeader = Resources.GH_RequirementBasis };
            {
                // From here to the end, every entry is read-only.
                DataEntry Mb2 = new DataEntry(Resources.ResourceManager, "RudderData.Mb2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                RequirementBasis.ItemsCollection.Add(Mb2);
            }
            PropertyList.Add(RequirementBasis);

            ItemGroup GeometryRequirements = new ItemGroup { GroupHeader = Resources.GH_GeometryRequirements };
            {
                DataEntry ConeDp2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDp2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                GeometryRequirements.ItemsCollection.Add(ConeDp2);
                // The two taper entries are typed Object, while the neighbouring entries are
                // Numeric.
                DataEntry ConeTaperReq2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeTaperReq2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Object,
                    IsReadOnly = "true"
                };
                GeometryRequirements.ItemsCollection.Add(ConeTaperReq2);
                DataEntry ConeTaper2 = new DataEntry(Resources.ResourceManager, "RudderData.ConeTaper2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Object,
                    IsReadOnly = "true"
                };
                GeometryRequirements.ItemsCollection.Add(ConeTaper2);
            }
            PropertyList.Add(GeometryRequirements);

            ItemGroup PushUpRequirements = new ItemGroup { GroupHeader = Resources.GH_PushUpRequirements };
            {
                DataEntry PushUpLengthReq2 = new DataEntry(Resources.ResourceManager, "RudderData.PushUpLengthReq2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                PushUpRequirements.ItemsCollection.Add(PushUpLengthReq2);
                DataEntry PushUpLengthAllowed2 = new DataEntry(Resources.ResourceManager, "RudderData.PushUpLengthAllowed2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                PushUpRequirements.ItemsCollection.Add(PushUpLengthAllowed2);
                DataEntry SurfPresReq2 = new DataEntry(Resources.ResourceManager, "RudderData.SurfPresReq2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                PushUpRequirements.ItemsCollection.Add(SurfPresReq2);
                DataEntry SurfPresAllowed2 = new DataEntry(Resources.ResourceManager, "RudderData.SurfPresAllowed2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                PushUpRequirements.ItemsCollection.Add(SurfPresAllowed2);
            }
            PropertyList.Add(PushUpRequirements);

            ItemGroup SluggingNut = new ItemGroup { GroupHeader = Resources.GH_SluggingNut };
            {
                DataEntry SlugdgReq2 = new DataEntry(Resources.ResourceManager, "RudderData.SlugdgReq2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                SluggingNut.ItemsCollection.Add(SlugdgReq2);
                DataEntry SlughnReq2 = new DataEntry(Resources.ResourceManager, "RudderData.SlughnReq2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                SluggingNut.ItemsCollection.Add(SlughnReq2);
                DataEntry SlugdnReq2 = new DataEntry(Resources.ResourceManager, "RudderData.SlugdnReq2", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                SluggingNut.ItemsCollection.Add(SlugdnReq2);
            }
            PropertyList.Add(SluggingNut);

            // Left out of reports. Its visibility is bound to RudderData.DisplayRuleInfo.
            ItemGroup RuleInfo = new ItemGroup { GroupHeader = Resources.GH_RuleInfo, Reportable = false, IsVisible = "RudderData.DisplayRuleInfo" };
            {
                DataEntry RuleMessages = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages", null)
                {
                    PropertyType = DataEntry.EPropertyType.Numeric,
                    IsReadOnly = "true"
                };
                RuleInfo.ItemsCollection.Add(RuleMessages);
            }
            PropertyList.Add(RuleInfo);

            // Rebuilt after all groups are added, so the item list covers every entry above.
            RudderData.ActualItemList = CreateItemList();
            return true;
        }

        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs first. Then the PintleLa2 enabled state is copied from the
            // oil-injection flag and announced explicitly, because it is a plain auto-property
            // that raises nothing itself.
            base.DoRefresh(propertyName);

            PintleLa2Enabled = RudderData.ConeOilInjection2;
            RaisePropertyChanged(nameof(PintleLa2Enabled));

            // Only when RudderData.Refresh returns true for this model is the whole PropertyList
            // re-announced and error matching run for the changed property.
            if (RudderData.Refresh(thisModel))
            {
                RaisePropertyChanged("PropertyList");
                ErrorMatching(RudderData, propertyName);
            }
        }

        /// <summary>
        /// The private setter has an empty body, so assignments have no effect. Every instance
        /// returns the shared static bitmap.
        /// </summary>
        public BitmapImage ConeCouplingImage
        {
            get { return BitmapConeCoupling; }
            private set { }
        }

        /// <summary>
        /// The PintleLa2 entry reads this through its IsEnabled path. It raises no change event, so
        /// DoRefresh raises one after each update.
        /// </summary>
        public bool PintleLa2Enabled { get; set; }

        protected override void OnInitMaterial()
        {
            // Replaces any earlier list, so a second call rebuilds the table rather than appending
            // duplicate rows.
            MaterialList = new System.Collections.ObjectModel.ObservableCollection<RudderMaterial>();

            // Each row binds option, yield, K and REH to four RudderData paths and offers the
            // shared material selection list. The stock/pintle row is added before the hub row.
            var stockPintleMaterial = new RudderMaterial(this,
                Resources.RH_StockPintle,
                "RudderData.StockPintleOpt2",
                "RudderData.StockPintleYield2",
                "RudderData.StockPintleK2",
                "RudderData.StockPintleREH2",
                Materials.MaterialSelectionList);
            MaterialList.Add(stockPintleMaterial);
            // Each row is both added to MaterialList and passed to RudderDataAutoPropertyAdd.
            // Doing only one of the two would leave the list and that registration out of step.
            RudderDataAutoPropertyAdd(stockPintleMaterial);
            
            var hubMaterial = new RudderMaterial(this,
                Resources.RH_Hub,
                "RudderData.HubOption2",
                "RudderData.HubYield2",
                "RudderData.HubK2",
                "RudderData.HubREH2",
                Materials.MaterialSelectionList);
            MaterialList.Add(hubMaterial);
            RudderDataAutoPropertyAdd(hubMaterial);
        }
    }
}
