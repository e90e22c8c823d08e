#region using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls;

#endregion

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin
{
    /// <summary>
    /// Plug-in entry point. It registers the position model types, supplies the editors, main view
    /// and ribbon, and opens or creates the position model for the current workspace.
    /// </summary>
    public class GirdersAndBulkheadsPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        #region Constants

        #region Public Fields

        /// <summary>
        /// Contains the shortcut name to use when creating names for the concepts used by this plug-in.
        /// </summary>
        public const string NAMEPREFIX = "Trv";
        #endregion

        #region Properties

        #region IPluginComponent Members

        /// <summary>
        /// Unique identifier of the plugin.
        /// This will not be serialized. Instead, the field values are used to create the object when the plugin is loaded by <see cref="PluginLoader"/>
        /// </summary>
        [XmlIgnore]
        public String Name => "MainStructuralPos";

        /// <summary>
        /// Full file path of the library where this plugin is declared.
        /// </summary>
        [XmlIgnore]
        public String AssemblyName => GetType().Assembly.Location;

        /// <summary>
        /// Fully qualified name of the type implementing this interface.
        /// </summary>
        [XmlIgnore]
        public String FullTypeName => GetType().FullName;

        #endregion

        /// <summary>
        /// Main View of the plugin.
        /// </summary>
        [XmlIgnore]
        public IUserControl MainView { get; private set; }

        /// <summary>
        /// Edit View of the plugin.
        /// </summary>
        [XmlIgnore]
        public IUserControl EditView { get; private set; }

        /// <summary>
        /// Control entries for all the property tabs offered by this plugin.
        /// </summary>
        [XmlIgnore]
        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        /// <summary>
        /// Control entries for all the edit views offered by this plugin.
        /// </summary>
        [XmlIgnore]
        public IList<IControlEntry> EditViewEntries { get; private set; }
        
        /// <summary>
        /// Control entries for the property control which needs to display within the Options subtab of the Property tab.
        /// </summary>
        [XmlIgnore]
        public IList<IUserControl> PropertyTabs => null;

        /// <summary>
        /// Control entries for the tabs of the ribbon menu that the plugin will have.
        /// </summary>
        [XmlIgnore]
        public IUserControl RibbonControl => new GirdersAndBulkheadsRibbon();


        /// <summary>
        /// Control entries for all the options pages offered by this plugin.
        /// </summary>
        /// <remarks>No options are defined for this plugin.</remarks>
        [XmlIgnore]
        public IList<IControlEntry> OptionsControlEntries => null;

        /// <summary>        
        /// View Entries of the plugin for OutputPane.
        /// </summary>
        [XmlIgnore]
        public IList<IUserControl> OutputPaneTabs => null;

        #endregion

        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Method to initialize the plugin.
        /// </summary>
        /// <remarks>This method is called when the plugin is first loaded (i.e., before loading the concept tree)</remarks>
        public void Initialize(IContainerFacade container)
        {
            // The lists are created here because InitializeSession clears and fills
            // EditViewEntries, so Initialize must run first.
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();

            // Register concept types in the scripting service
            var scriptingService = container.Resolve<IScriptingService>();

            // Makes the model types known to scripting so scripts can refer to them.
            scriptingService.AddKnownType(typeof(Model.GirdersAndBulkheads));
            scriptingService.AddKnownType(typeof(Model.GirderPositions));
            scriptingService.AddKnownType(typeof(Model.GirderPosition));

            var conceptCategorySerializationService = container.Resolve<IConceptCategorySerializationService>();

            // Only the top-level GirdersAndBulkheads type gets a category serializer; the position
            // types are saved as part of it.
            conceptCategorySerializationService.RegisterSerializer(typeof(Model.GirdersAndBulkheads),
                new DefaultConceptCategorySerializer<Model.GirdersAndBulkheads>());

            // Register the scripting types with the script builder
            var builder = container.Resolve<IScriptBuilder>();

            // Tells the script builder how to rebuild a GirderPosition from an existing one
            // through its constructor, using its name, X position and flags.
            builder.RegisterType<GirderPosition>(x => new GirderPosition(
                x.DynamicName,
                x.XPosition,
                x.HasWebframe,
                x.HasBulkhead,
                x.InsertedByUser));
            // The same registration for StringerPosition, rebuilt from its Z position, connection
            // length and load breadth.
            builder.RegisterType<StringerPosition>(x => new StringerPosition(
                x.DynamicName,
                x.ZPosition,
                x.IsAftOfBulkhead,
                x.ConnectionLength,
                x.LoadBreadth));
        }

        /// <summary>
        /// Method to initialize the session.
        /// </summary>
        /// <remarks>This method is called after the concept tree is loaded but before populating the tree-control</remarks>
        public void InitializeSession()
        {
            #region Edit view

            // Clears earlier entries so that starting a new session does not add duplicate editors
            // to the list created in Initialize.
            EditViewEntries.Clear();

            EditViewEntries.Add(
                new ControlEntry(typeof(YZGrid),
                    new YZGridControl()));

            EditViewEntries.Add(
                new ControlEntry(typeof(GirderPositions),
                    new GirderPositionsControl()));

            #endregion

            // A new main view is created for each session.
            MainView = new GirdersAndBulkheadsControl();

            var sp = ServiceContainer.Current.Resolve<IWorkspaceService>();

            var workspace = sp?.CurrentWorkspace as PluginWorkspace;
            // Takes the first matching child; any further instances are ignored.
            var concept = workspace != null
                ? workspace.Children.OfType<Model.GirdersAndBulkheads>().FirstOrDefault()
                : null;

            // Runs only when a workspace exists and holds no GirdersAndBulkheads child, so
            // reopening a project reuses the stored model instead of adding a second one; with no
            // workspace nothing is created and concept stays null.
            if (concept == null && workspace != null)
            {
                concept = sp.CreateConcept<Model.GirdersAndBulkheads>(workspace, "MainStructuralPos");
                // The file name is set before the storage branch because the shared-storage
                // registration below passes it.
                concept.FileName = FileHelper.CreatePluginStorageFileName("MainStructuralPos", "xml");
                // Projects that share ship data keep this model in shared storage under the
                // "ShipData" group; otherwise it is saved with the workspace.
                if (workspace.UseSharedShipDataAndLibraries)
                {
                    concept.StorageLevel = StorageLevel.Shared;
                    workspace.AddToSharedStorageGroup("ShipData", concept.FileName, concept, false);
                }
                else
                {
                    concept.StorageLevel = StorageLevel.Workspace;
                }
            }

            // Called for both a found and a newly created model; skipped only when there is no
            // workspace.
            concept?.InitializeSession();
        }

        #endregion

        #endregion 
    }
}
