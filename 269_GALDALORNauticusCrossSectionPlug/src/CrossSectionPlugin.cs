/*
 * Connects the cross-section features to a host GUI and its services. Initialize takes a
 * container. Unless the plugin runs silent, it builds property panels: one shared generic view
 * host serves many structural model types, and a dedicated panel serves CrossSectionPart. It then,
 * in every case, registers script commands, enum types and a CrossSectionPart serializer, and sets
 * the shared static CrossSectionCommands.Current. The ribbon getter and the paste check also rely
 * on static members of CrossSectionCommands and CrossSectionPart.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;

using GALDALOR.Commons.Plugin.Model;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;


using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.ModelCore;

using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

using GALDALOR.Commons.SurfaceConcepts;

using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Hull.CsisModel;


using GALDALOR.Commons.StructuralModel;

using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;


using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    /// <summary>
    /// The GUI slots MainView, EditView, EditViewEntries and OptionsControlEntries always return
    /// null. Only the property panels and ribbon are supplied.
    /// </summary>
    public class CrossSectionPlugin : IPluginComponent,IWinMDIGuiProvider, ICanPaste
    {

        #region IPluginComponent Members

        public string Name
        {
            get
            {
                return "CrossSectionPlugin";
            }
        }

        public string FullTypeName
        {
            get
            {
                return GetType().FullName;
            }
        }

        /// <summary>
        /// Returns the file path of the loaded assembly, not its display name.
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return GetType().Assembly.Location;
            }
        }

        /// <summary>
        /// Every read builds a new ribbon control, so callers that need one instance should cache
        /// the result.
        /// </summary>
        public IUserControl RibbonControl
        {
            get
            {
                // Ensures the static command object exists before the ribbon is built. This covers
                // a read made before Initialize has run.
                if (CrossSectionCommands.Current == null)
                    CrossSectionCommands.Current = new CrossSectionCommands();
                return new UserControls.CrossSectionRibbon();
            }
        }
        #endregion


        #region IWinMDIGuiProvider Members

        /// <summary>
        /// Stays null when PluginServiceConfig.RunSilent is true, because only the non-silent
        /// branch of Initialize assigns it.
        /// </summary>
        public IList<IControlEntry> PropertyControlEntries
        {
            get;
            private set;
        }

        /// <summary>
        /// Same as PropertyControlEntries: only a non-silent Initialize sets it, and then to an
        /// empty list.
        /// </summary>
        public IList<IUserControl> PropertyTabs
        {
            get;
            private set;
        }

        public IUserControl MainView
        {
            get
            {
                return null;
            }
        }

        public IUserControl EditView
        {
            get
            {
                return null;
            }
        }

        public IList<IControlEntry> EditViewEntries
        {
            get
            {
                return null;
            }
        }

        public IList<IControlEntry> OptionsControlEntries
        {
            get
            {
                return null;
            }
        }

        public IList<IUserControl> OutputPaneTabs
        {
            get;
            private set;
        }
        #endregion

        #region IWinMDIGuiProvider Members
        public void Initialize(IContainerFacade container)
        {
            // Output pane tabs are cleared on every Initialize call, so the plugin offers none.
            OutputPaneTabs = null;
                        
            // In silent mode all view construction is skipped. The scripting and serializer
            // registration below still runs.
            if (!PluginServiceConfig.RunSilent)
            {
                // This single host instance is reused by every generic ControlEntry below. It
                // shows whichever view was paired with the type of the selected object's
                // properties.
                GenericParentViewControl genericViewHost = new GenericParentViewControl();

                // Pairings map a properties type to the view or view model that displays it.
                genericViewHost.AddViewAndViewModelPairing(
                    typeof(GeneralPanelProperties), new GeneralPanelPropertiesView());

                genericViewHost.AddViewAndViewModelPairing(typeof(PanelProperties)
                    , new GirderStringerPropertiesViewModel());

                genericViewHost.AddViewAndViewModelPairing(
                    typeof(GeneralPanelProperties), new GeneralPanelMirroredPropertiesViewModel());

                genericViewHost.AddViewAndViewModelPairing(typeof(PanelProperties)
                    , new ReferenceSurfacePropertiesViewModel());

                // Maps each selectable model type to the control shown for it. CrossSectionPart
                // gets its own panel with a new view model, and every other listed type shares
                // genericViewHost.
                PropertyControlEntries = new List<IControlEntry>
                {
                    new ControlEntry(typeof (CrossSectionPart), new PartPanelProperties(new CrossSectionPropertiesViewModel())),

                    new ControlEntry(typeof(InnerBottomSide3D), genericViewHost),
                    new ControlEntry(typeof(InnerBottomHopper3D), genericViewHost),
                    new ControlEntry(typeof(OuterShell3D), genericViewHost),
                    new ControlEntry(typeof(TopDeck3D), genericViewHost),
                    new ControlEntry(typeof(TopWingTank3D), genericViewHost),
                    new ControlEntry(typeof(LongGirder3D), genericViewHost ),
                    new ControlEntry(typeof(Stringer3D), genericViewHost),
                    new ControlEntry(typeof(VerticallyCorrugatedLongitudinalBulkhead3D), genericViewHost),
                    new ControlEntry(typeof(VerticallyCorrugatedTransverseBulkhead3D), genericViewHost),
                    new ControlEntry(typeof(PlaneTransverseBulkhead3D), genericViewHost),
                    new ControlEntry(typeof(PlaneLongitudinalBulkhead3D), genericViewHost),
                    new ControlEntry(typeof(Deck3D), genericViewHost),
                    new ControlEntry(typeof(GeneralPanel), genericViewHost),
                    new ControlEntry(typeof(GeneralPanelTransformed), genericViewHost),
                    new ControlEntry(typeof(GeneralPanel3D), genericViewHost),
                    new ControlEntry(typeof(UVNode), genericViewHost),
                    new ControlEntry(typeof(UVSegment), genericViewHost),
                    new ControlEntry(typeof(GeneralLimitPanel3D), genericViewHost),
                    new ControlEntry(typeof(GALDALOR.Commons.SurfaceConcepts.GeneralLimitPanel3D), genericViewHost),
                    new ControlEntry(typeof(GALDALOR.Commons.StructuralModel.Model.Panel), genericViewHost ),
                    new ControlEntry(typeof(GeneralPanel3DTransformed), genericViewHost),
                    new ControlEntry(typeof(GeneralLimitPanel3DTransformed), genericViewHost),
                    new ControlEntry(typeof(GirderStringer3D), genericViewHost),
                    new ControlEntry(typeof(GirderStringerWebPanel ), genericViewHost),
                    new ControlEntry(typeof(GirderStringerFlangePanel), genericViewHost),


                };

                // Starts empty; no extra property tabs are added here.
                PropertyTabs = new List<IUserControl>();
            }

                          

            // Resolving the scripting service from the container happens even in silent mode, so
            // scripts can reach CrossSectionScriptCommands without any GUI.
            IScriptingService scripting = container.Resolve<IScriptingService>();
            scripting.AddGlobalObject(new CrossSectionScriptCommands());
            // Registering these enum types lets scripts refer to their values by name.
            scripting.AddKnownType(typeof(WebOrientations));
            scripting.AddKnownType(typeof(FlangeOrientations));
            scripting.AddKnownType(typeof(PanelSides));
            scripting.AddKnownType(typeof(EnumDoubleBottomStressesCategory));

            // Register concept category serializers
            container.Resolve<IConceptCategorySerializationService>().RegisterSerializer(typeof(CrossSectionPart), new CrossSectionPartSerializer());


            // Initialize CrossSectionCommands
            CrossSectionCommands.Current = new CrossSectionCommands();

        }
        #endregion



        #region IWinMDIGuiProvider Members


        /// <summary>
        /// No per-session setup is needed, so the method is left empty.
        /// </summary>
        public void InitializeSession()
        {
        }

        #endregion

        #region ICanPaste Members

        /// <summary>
        /// Delegates to the static CrossSectionPart.CanPaste, which decides from the clipboard text
        /// alone whether it can be pasted.
        /// </summary>
        public bool CanPaste(string cliptext)
        {
            return CrossSectionPart.CanPaste(cliptext);
        }

        #endregion
    }
}
