/*
 * Plugs design parameters into the host application: it registers scripting types, a serializer
 * and the controls that show and edit a design-parameters object. The host is expected to call
 * Initialize once with its container, and then InitializeSession for each session. Initialize
 * creates the two control-entry lists that InitializeSession later clears and refills, so calling
 * InitializeSession first would fail on a null list. Each session gets new DesignParametersControl
 * instances, one for the edit view entry and one as MainView.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.DesignParameters.Plugin.Commands;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.Utils;
using GALDALOR.Nauticus.DesignParameters.Plugin.UserControls;
using IUserControl = GALDALOR.Commons.Plugin.Interfaces.IUserControl;

namespace GALDALOR.Nauticus.DesignParameters.Plugin
{
    public class DesignParametersPlugin : GALDALOR.Commons.Plugin.Interfaces.IPluginComponent,
                                       GALDALOR.Commons.Plugin.Interfaces.IWinMDIGuiProvider
    {
        [XmlIgnore]
        public string Name
        {
            get { return "DesignParametersPlugin"; }
        }

        [XmlIgnore]
        public string AssemblyName { get { return GetType().Assembly.CodeBase; } }

        [XmlIgnore]
        public string FullTypeName { get { return GetType().FullName; } }

        public void Initialize(IContainerFacade container)
        {
            EditViewEntries = new List<GALDALOR.Commons.Plugin.Interfaces.IControlEntry>();
            PropertyControlEntries = new List<GALDALOR.Commons.Plugin.Interfaces.IControlEntry>();

            // The script builder factories build groups from the script's DynamicName alone, and
            // parameters from both DynamicName and Expression.
            var scriptBuilder = container.Resolve<IScriptBuilder>();

            scriptBuilder.RegisterType<DesignParameterGroup>(x => new DesignParameterGroup(x.DynamicName));
            scriptBuilder.RegisterType<DesignParameter>(x => new DesignParameter(x.DynamicName, x.Expression));

            var scriptingService = container.Resolve<IScriptingService>();
            scriptingService.AddKnownType(typeof(DesignParameterGroup));
            scriptingService.AddKnownType(typeof(DesignParameter));

            // The serializer is keyed by the Model.DesignParameters type, so saving and loading a
            // category of that type goes through DesignParameterSerializer.
            var serializationService = container.Resolve<IConceptCategorySerializationService>();
            serializationService.RegisterSerializer(
                typeof(Model.DesignParameters), new DesignParameterSerializer());
        }

        public void InitializeSession()
        {
            // Clearing first keeps repeated sessions from piling up duplicate entries for the same
            // model type.
            EditViewEntries.Clear();
            EditViewEntries.Add(
                new ControlEntry(typeof(Model.DesignParameters),
                                 new UserControls.DesignParametersControl()));

            // This is a separate instance from the one in the edit view entry, so the two do not
            // share a view model or selection state.
            MainView = new DesignParametersControl();
        }

        [XmlIgnore]
        public IUserControl MainView { get; private set; }

        [XmlIgnore]
        public IUserControl EditView { get; private set; }

        [XmlIgnore]
        public IList<GALDALOR.Commons.Plugin.Interfaces.IControlEntry> PropertyControlEntries { get; private set; }

        [XmlIgnore]
        public IList<GALDALOR.Commons.Plugin.Interfaces.IControlEntry> EditViewEntries { get; private set; }

        [XmlIgnore]
        public IList<GALDALOR.Commons.Plugin.Interfaces.IUserControl> PropertyTabs { get { return null; } }

        /// <summary>
        /// A new ribbon instance is created on every read of this property, so callers that read it
        /// twice get two different controls.
        /// </summary>
        [XmlIgnore]
        public IUserControl RibbonControl
        {
            get { return new UserControls.DesignParametersRibbon(); }
        }
        
        [XmlIgnore]
        public IList<GALDALOR.Commons.Plugin.Interfaces.IControlEntry> OptionsControlEntries { get { return null; } }

        [XmlIgnore]
        public IList<GALDALOR.Commons.Plugin.Interfaces.IUserControl> OutputPaneTabs { get { return null; } }
    }
}
