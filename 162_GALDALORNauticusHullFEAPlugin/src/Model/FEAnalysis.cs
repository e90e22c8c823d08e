/*
 * Defines a finite-element analysis concept that owns five child settings objects (general
 * settings, export model, loading conditions, boundary conditions and hatch covers) and builds the
 * browser tree shown for it. Each child is held in a RelationalProperty that is created lazily on
 * first access of its navigational property, and the plain properties read and set through those.
 * GetBrowserNode always adds the general settings node. It adds the other nodes only when the
 * model type in GeneralSettings passes IsCargoHoldModel, and the hatch cover node also depends on
 * the first ShipData in the current plugin workspace. Only the View panel mode is offered.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;

// ReSharper disable once CheckNamespace
namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;
    /// <summary>
    /// XmlInclude registers these derived types with XmlSerializer, so instances of them reachable
    /// from this concept can be written and read back.
    /// </summary>
    [XmlInclude(typeof(GeneralSettings))]
    [XmlInclude(typeof(Extrude))]
    [XmlInclude(typeof(Bulkheads))]
    [XmlInclude(typeof(BoundaryConditions))]
    public class FEAnalysis : CompositeConcept, IBrowserNodeProvider
    {
        #region backing fields

        /// <summary>
        /// Each backing field stays null until its navigational property is first read, and from
        /// then on holds the relation for one child concept.
        /// </summary>
        private RelationalProperty<GeneralSettings> generalSettingsProperty;
        private RelationalProperty<Extrude> extrudeProperty;
        private RelationalProperty<LoadingConditions> loadingConditionsProperty;
        private RelationalProperty<BoundaryConditions> boundaryConditionsProperty;
        private RelationalProperty<HatchCovers> hatchCoversProperty;

        #endregion

        private const String _bulletUri = "pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bullet32.png";
        /// <summary>
        /// Resolved from the service container in the field initializer, so the container must
        /// already provide IWorkspaceService whenever an FEAnalysis is constructed, including
        /// through the parameterless constructor.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// Holds only View, so IsModeSupported returns true for View alone.
        /// </summary>
        private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>() { PanelViewModeEnum.View };


        #region Constructors

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs in order to create instances when
        /// reading.
        /// </summary>
        public FEAnalysis()
        {

        }

        public FEAnalysis(CompositeConcept parent, String name) : base(parent, name)
        {

        }

        #endregion

        #region properties

        public GeneralSettings GeneralSettings
        {
            get { return GeneralSettingsProperty; }
            set { GeneralSettingsProperty.SetInput(value); }
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        #endregion

        #region Navigational properties

        /// <summary>
        /// Creates the relation on first read, tied to this owner under the name of the public
        /// property, with a factory for a new default GeneralSettings. Later reads reuse the same
        /// relation and return its current Value. The other four navigational properties follow the
        /// same pattern.
        /// </summary>
        public GeneralSettings GeneralSettingsProperty
        {
            get
            {
                if (generalSettingsProperty == null)
                {
                    generalSettingsProperty = new RelationalProperty<GeneralSettings>(this, nameof(GeneralSettings), () => new GeneralSettings());
                }

                return generalSettingsProperty.Value;
            }
        }

        public Extrude Extrude
        {
            get { return ExtrudeProperty; }
            set { ExtrudeProperty.SetInput(value); }
        }

        public Extrude ExtrudeProperty
        {
            get
            {
                if (extrudeProperty == null)
                {
                    extrudeProperty = new RelationalProperty<Extrude>(this, nameof(Extrude), () => new Extrude());
                }

                return extrudeProperty.Value;
            }
        }

        public LoadingConditions LoadingConditions
        {
            get { return LoadingConditionsProperty; }
            set { LoadingConditionsProperty.SetInput(value); }
        }

        public LoadingConditions LoadingConditionsProperty
        {
            get
            {
                if (loadingConditionsProperty == null)
                {
                    loadingConditionsProperty = new RelationalProperty<LoadingConditions>(this, nameof(LoadingConditions), () => new LoadingConditions());
                }

                return loadingConditionsProperty.Value;
            }
        }

        public BoundaryConditions BoundaryConditions
        {
            get { return BoundaryConditionsProperty; }
            set { BoundaryConditionsProperty.SetInput(value); }
        }

        public BoundaryConditions BoundaryConditionsProperty
        {
            get
            {
                if (boundaryConditionsProperty == null)
                {
                    boundaryConditionsProperty = new RelationalProperty<BoundaryConditions>(this, nameof(BoundaryConditions), () => new BoundaryConditions());
                }

                return boundaryConditionsProperty.Value;
            }
        }

        public HatchCovers HatchCovers
        {
            get { return HatchCoversProperty; }
            set { HatchCoversProperty.SetInput(value); }
        }

        public HatchCovers HatchCoversProperty
        {
            get
            {
                if (hatchCoversProperty == null)
                {
                    hatchCoversProperty = new RelationalProperty<HatchCovers>(this, nameof(HatchCovers), () => new HatchCovers());
                }

                return hatchCoversProperty.Value;
            }
        }

        #endregion
        #region Plugin-Navigation
        public String Name { get; set; }
        public String FolderName { get; set; }

        public IEnumerable<PanelViewModeEnum> SupportedModes
        {
            get { return _supportedModes; }
        }

        public PanelViewModeEnum DefaultMode
        {
            get { return PanelViewModeEnum.View; }
        }

        public Boolean IsModeSupported(PanelViewModeEnum mode)
        {
            return SupportedModes.Contains(mode);
        }
        /// <summary>
        /// Builds a fresh node tree on each call. Every node points its WorkspaceItem at the
        /// nearest FEAnalyses ancestor, and each child node carries its settings object itself, so
        /// selecting the node reaches that object.
        /// </summary>
        public IBrowserNode GetBrowserNode()
        {
            // Null when the current workspace is not a PluginWorkspace, in which case the hatch
            // cover node is never created.
            var ws = _workspaceService.CurrentWorkspace as PluginWorkspace;
            var parent = this.GetAncestor<FEAnalyses>(false);

            var me = new BrowserNode()
            {
                Name = Name,
                HelpContext = "7_2_1",
                Object = this,
                WorkspaceItem = parent,
                ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_FEA32.png"
            };

            var nodeGeneral = new BrowserNode()
            {
                Name = "General settings",
                HelpContext = "7_2_2",
                Object = GeneralSettingsProperty,
                WorkspaceItem = parent,
                ImageUri = _bulletUri
            };

            var extrude = new BrowserNode()
            {
                Name = "Export model",
                HelpContext = "7_2_3",
                Object = ExtrudeProperty,
                WorkspaceItem = parent,
                ImageUri = _bulletUri,
            };


            var boundaryConditions = new BrowserNode()
            {
                Name = "Boundary conditions",
                HelpContext = "7_2_4",
                Object = BoundaryConditionsProperty,
                WorkspaceItem = parent,
                ImageUri = _bulletUri,
            };

            BrowserNode nodeCovers = null;
            if (ws != null)
            {
                // Takes the first ShipData in the workspace; when there is none, the null test
                // below leaves out the hatch cover node.
                var shipData = ws.Children.OfType<ShipData>().FirstOrDefault();

                // Hatch covers apply to container carriers, or to ESP dry cargo ships with a long
                // centre cargo hold. Any other combination leaves nodeCovers null.
                if (shipData != null &&
                    (shipData.ApplicableRules.IsContainerCarrier ||
                     (shipData.ApplicableRules.DryCargo == DryCargoNotation.ESP &&
                      shipData.ApplicableRules.IsLongCentreCargoHold)))
                {
                    nodeCovers = new BrowserNode()
                    {
                        Name = "Hatch covers",
                        HelpContext = "7_2_5",
                        Object = HatchCoversProperty,
                        WorkspaceItem = parent,
                        ImageUri = _bulletUri,
                    };
                }
            }
			
            var nodeConditions = new BrowserNode()
            {
                Name = "Loading conditions",
                HelpContext = "7_2_6",
                Object = LoadingConditionsProperty,
                WorkspaceItem = parent,
                ImageUri = _bulletUri,
            };
            // General settings is added unconditionally, so the model type can be chosen before
            // the other nodes appear.
            me.Children.Add(nodeGeneral);



            // The remaining nodes are added in a fixed order: boundary conditions, export model,
            // hatch covers when applicable, then loading conditions. If the model type fails the
            // test, the tree holds only the general settings node, even though the other nodes
            // were built.
            if (IsCargoHoldModel(me))
            {
                me.Children.Add(boundaryConditions);
                me.Children.Add(extrude);
                if (nodeCovers != null)
                {
                    me.Children.Add(nodeCovers);
                }
                me.Children.Add(nodeConditions);
            }

            return me;
        }

        /// <summary>
        /// Returns true only when the node's object is an FEAnalysis whose model type is set and
        /// differs, ignoring case, from the entries at index 1 and 2 of
        /// FeaConstants.ModelTypeOptions. For example, a null TypeOfModel gives false. A type equal
        /// to ModelTypeOptions[1] but written in lower case also gives false, because both sides
        /// are upper-cased before comparing.
        /// </summary>
        private Boolean IsCargoHoldModel(BrowserNode bn)
        {
            var fea = bn.Object as FEAnalysis;


            if (fea != null)
            {
                // The null-conditional reads make a missing GeneralSettings or TypeOfModel yield
                // null instead of throwing, and null then falls through to false.
                var first = fea.GeneralSettings?.TypeOfModel?.ToUpper();
                if (first != null && first != FeaConstants.ModelTypeOptions[1].ToUpper() &&
                    first != FeaConstants.ModelTypeOptions[2].ToUpper())
                {
                    return true;
                }
            }

            return false;

        }


        #endregion
    }
}
