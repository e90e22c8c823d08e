using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Model;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin
{
    /// <summary>
    /// Supplies only the ribbon and property editors; the main, edit and option views are
    /// deliberately absent.
    /// </summary>
    public class GeneralCrossSectionPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        #region IPluginComponent Implementation
        public string Name
        {
            get { return "GeneralCrossSectionPlugin"; }
        }

        public string FullTypeName
        {
            get { return GetType().FullName; }
        }

        public string AssemblyName
        {
            // This is the file path of the loaded assembly, not its display name.
            get { return GetType().Assembly.Location; }
        }

        #endregion

        #region ProviderUI Implementation

        private GeneralCrossSectionCommands _crossSectionCommands;

        public IUserControl RibbonControl
        {
            get
            {
                // The commands object is created once and reused, but each read of this property
                // builds a new ribbon around it.
                if (_crossSectionCommands == null)
                    _crossSectionCommands = new GeneralCrossSectionCommands();

                return new GeneralCrossSectionRibbon(_crossSectionCommands);
            }
        }

        /// <summary>
        /// return all control entries to be added to the property window
        /// </summary>
        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        /// <summary>
        /// return all property tabs to be added to the property window
        /// </summary>
        public IList<IUserControl> PropertyTabs { get; private set; }

        /// <summary>
        /// return the MainView, which will be placed into the MDI 
        /// </summary>
        public IUserControl MainView
        {
            // Null tells the host that no main view is placed into the MDI.
            get { return null; }
        }

        /// <summary>
        /// return the edit view
        /// </summary>
        public IUserControl EditView
        {
            get { return null; }
        }

        /// <summary>
        /// return all control entries to be added to the edit view
        /// </summary>
        public IList<IControlEntry> EditViewEntries
        {
            get { return null; }
        }

        /// <summary>
        /// return all control entries to be added to the option window
        /// </summary>
        public IList<IControlEntry> OptionsControlEntries
        {
            get { return null; }
        }

        /// <summary>
        /// return all the user controls to be added to the output pane
        /// </summary>
        public IList<IUserControl> OutputPaneTabs { get; private set; }

        /// <summary>
        /// this method is called by the sigma host directly after being loaded
        /// One should use this method to do initializations
        /// </summary>
        /// <param name="container"></param>
        public void Initialize(IContainerFacade container)
        {
            // This plugin adds nothing to the output pane.
            OutputPaneTabs = null;

            // In silent mode no property editors are built, so PropertyControlEntries and
            // PropertyTabs stay null; callers must allow for that.
            if (!PluginServiceConfig.RunSilent)
            {
                // One parent view is shared by all five entries below, so panels, 3D panels,
                // nodes, segments and plain panels are all edited through the same view and its
                // pairings.
                var parentView = new GenericParentViewControl();
                parentView.AddViewAndViewModelPairing(typeof(GeneralPanelProperties), new GeneralPanelPropertiesViewModel_GeneralCrossSection());
                PropertyControlEntries = new List<IControlEntry>
                {
                    new ControlEntry(typeof(GeneralPanel), parentView),
                    new ControlEntry(typeof(GeneralPanel3D), parentView),
                    new ControlEntry(typeof(UVNode), parentView),
                    new ControlEntry(typeof(UVSegment), parentView),
                    new ControlEntry(typeof(Panel), parentView)
                };
                PropertyTabs = new List<IUserControl>();
            }

            // Register the serializer for the general cross section part
            var conceptCategorySerializationService = container.TryResolve<IConceptCategorySerializationService>();
            // The serializer is registered even in silent mode, since saving the cross-section
            // data does not depend on the UI. If the service cannot be resolved, registration is
            // skipped without error.
            conceptCategorySerializationService?.RegisterSerializer(typeof(GeneralCrossSectionPart), new GeneralCrossSectionPartSerializer());
        }

        #endregion

        /// <summary>
        /// Nothing needs to be prepared per session; all setup happens in Initialize.
        /// </summary>
        public void InitializeSession()
        {
        }
    }
}
