/*
 * Registers the finite-element analysis plugin with the host application. Initialize resolves the
 * scripting and serialization services from the container, registers the analysis model types as
 * known script types, installs a custom serializer for FEAnalyses and subscribes to multi-user
 * messages. InitializeSession then rebuilds the edit-view entries, which map each model type to
 * its editing control, and creates the main view. Initialize must run before InitializeSession,
 * because the entry lists are created only in Initialize and are just cleared and refilled per
 * session. Multi-user messages go to the loading-conditions control from the latest session and
 * are dropped before any session exists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.FEAPlugin
{
    public class FEAPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        /// <summary>
        /// Kept apart from the entry list so multi-user messages can reach the loading-conditions
        /// control; each InitializeSession replaces it with a new instance.
        /// </summary>
        private LoadingConditionsControl _loadingConditionsControl;

        public string AssemblyName => GetType().Assembly.Location;
        public string FullTypeName => GetType().FullName;

        public string Name
        {
            get { return "FEAPlugin"; }
        }

        public void Initialize( IContainerFacade container )
        {
            // The lists are created only here; InitializeSession clears and refills them, so it
            // would throw on a null list if called before Initialize.
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();

            var scriptBuilder = container.Resolve<IScriptBuilder>();
            var scriptingService = container.Resolve<IScriptingService>();
            scriptingService.AddKnownType( typeof ( FEAnalysis ) );
            scriptingService.AddKnownType( typeof ( FEAnalyses ) );
            scriptingService.AddKnownType( typeof( GeneralSettings ) );
            scriptingService.AddKnownType( typeof ( Bulkheads ) );
            // Besides being added as a known type, Bulkheads gets a factory so the script builder
            // can construct it through its parameterless constructor.
            scriptBuilder.RegisterType<Bulkheads>(x => new Bulkheads());
            var conceptCategorySerializationService =
                container.Resolve<IConceptCategorySerializationService>();
            conceptCategorySerializationService.RegisterSerializer( typeof ( FEAnalyses ),
                                                                    new FEAnalysesSerializer() );

            //Handle messages from the service for multi user requesting edit/delete
            ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<MultiUserMessage>(MultiUserMessage);
        }

        public void InitializeSession()
        {
            // Clearing first keeps repeated sessions from stacking duplicate entries, and each
            // session gets fresh control instances.
            EditViewEntries.Clear();
            EditViewEntries.Add( new ControlEntry( typeof ( GeneralSettings ), new GeneralSettingsControl() ) );
            EditViewEntries.Add( new ControlEntry( typeof ( Extrude ), new ExtrudeCrossSectionControl() ) );
            _loadingConditionsControl = new LoadingConditionsControl();
            EditViewEntries.Add( new ControlEntry( typeof ( LoadingConditions ),
                                                 _loadingConditionsControl ) );
            EditViewEntries.Add( new ControlEntry( typeof ( HatchCovers ), new HatchCoversControl() ) );
            EditViewEntries.Add( new ControlEntry( typeof ( BoundaryConditions ), new BoundaryConditionsControl() ) );

            MainView = new FEAUserControl();
            
            PropertyControlEntries.Clear(  );
        }

        private void MultiUserMessage(MultiUserMessage message)
        {
            // The null-conditional is needed because the subscription exists from Initialize on,
            // before the first session has created the control.
            _loadingConditionsControl?.MultiUserMessage(message);
        }

        public IUserControl RibbonControl
        {
            get
            {
                // Every read of this property builds a new ribbon control instead of returning a
                // cached one.
                return new FEARibbonControl();
            }
        }

        [XmlIgnore]
        public IUserControl MainView { get; private set; }
        [XmlIgnore]
        public IUserControl EditView { get; private set; }
        [XmlIgnore]
        public IList<IControlEntry> PropertyControlEntries { get; private set; }
        [XmlIgnore]
        public IList<IControlEntry> EditViewEntries { get; private set; }

        /// <summary>
        /// These three hooks always return null rather than an empty list.
        /// </summary>
        [XmlIgnore]
        public IList<IControlEntry> OptionsControlEntries => null;

        [XmlIgnore]
        public IList<IUserControl> OutputPaneTabs => null;

        [XmlIgnore]
        public IList<IUserControl> PropertyTabs => null;
    }
}
