/*
 * Registers the rudder calculation plugin with its host and supplies its views. Initialize, given
 * the container, creates the two control-entry lists, registers a serializer for RudderPart, and
 * makes RudderPart and RudderData known to the scripting service. InitializeSession then refills
 * those lists: each of 20 rudder model types is paired with a freshly built edit view and view
 * model, and the same 20 types are paired with one shared rules-info view. It also builds a new
 * main view. Initialize must run before InitializeSession, because the lists that
 * InitializeSession clears are created there. The ribbon getter creates a single RudderCommands
 * object the first time it is read and publishes it as the static current instance.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Commands;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin
{
    /// <summary>
    /// One instance serves both the plugin lifecycle and the GUI provider contract. State set up in
    /// Initialize and InitializeSession is read back by the host through the GUI properties below.
    /// </summary>
    public class RudderCalculationsPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        #region IPluginComponent Members

        public string Name
        {
            // A fixed string that does not change if the class is renamed or subclassed, unlike
            // FullTypeName.
            get { return "RudderCalculationsPlugin"; }
        }

        public string FullTypeName
        {
            // GetType() returns the runtime type, so a subclass reports its own full name here,
            // not this class's name.
            get { return GetType().FullName; }
        }

        public string AssemblyName
        {
            // The file path of the loaded assembly, taken from Assembly.Location.
            get { return GetType().Assembly.Location; }
        }

        /// <summary>
        /// Called once with the container before any session starts. It creates the lists that
        /// InitializeSession later clears and fills, and does the registrations that do not depend
        /// on a session.
        /// </summary>
        public void Initialize(IContainerFacade container)
        {
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();
            // Left null rather than an empty list, so the host receives no output pane tabs from
            // this plugin.
            OutputPaneTabs = null;

            //Serializer
            var serializationService = container.Resolve<IConceptCategorySerializationService>();
            // Registers the serializer under the RudderPart type, so the serialization service can
            // find it by that type.
            serializationService.RegisterSerializer(typeof(RudderPart), new RudderPartSerializer());

            var scriptingService = container.Resolve<IScriptingService>();
            // Both RudderPart and RudderData are added to the scripting service as known types.
            scriptingService.AddKnownType(typeof(RudderPart));
            scriptingService.AddKnownType(typeof(RudderData));
        }

        /// <summary>
        /// Builds a new view and view model for every entry each time it is called, so nothing on
        /// screen carries over from the previous session.
        /// </summary>
        public void InitializeSession()
        {
            #region General

            // Clearing first means a repeated session does not append a second set of 20 entries.
            // If Initialize was not called, the list is null and this call throws.
            EditViewEntries.Clear();

            //Rudder Design
            EditViewEntries.Add(new ControlEntry(typeof(RudderDesignModel), new DesignView
            {
                DataContext = new DesignViewModel()
            }));

            //Summary Input Design Loads
            EditViewEntries.Add(new ControlEntry(typeof(SummaryInputDesignLoadsModelGDC), new SummaryInputDesignLoadsViewGDC
            {
                DataContext = new SummaryInputDesignLoadsViewModelGDC()
            }));

            #endregion General

            #region Rudder Blade

            //Rudder Bending
            EditViewEntries.Add(new ControlEntry(typeof(RudderBendingModel), new RudderBendingView
            {
                DataContext = new RudderBendingViewModel()
            }));

            #endregion Rudder Blade

            #region Stock

            #region Stock Input

            //Rudder Stock
            EditViewEntries.Add(new ControlEntry(typeof(RudderStockModel), new RudderStockView
            {
                DataContext = new RudderStockViewModel()
            }));

            #endregion Stock Input

            //Rudder Shaft
            EditViewEntries.Add(new ControlEntry(typeof(RudderShaftModel), new RudderShaftView
            {
                DataContext = new RudderShaftViewModel()
            }));

            //Stockflange Design
            EditViewEntries.Add(new ControlEntry(typeof(RudderStockToRudderCouplingModel), new RudderStockToRudderCouplingView
            {
                DataContext = new RudderStockToRudderCouplingViewModel()
            }));

            #endregion Stock

            #region Coupling

            //Horn Pintle Design
            EditViewEntries.Add(new ControlEntry(typeof(HornPintleCouplingModel), new HornPintleCouplingView
            {
                DataContext = new HornPintleCouplingViewModel()
            }));

            //Stern Pintle Design
            EditViewEntries.Add(new ControlEntry(typeof(SternPintleCouplingModel), new SternPintleCouplingView
            {
                DataContext = new SternPintleCouplingViewModel()
            }));

            //Heel Pintle Design
            EditViewEntries.Add(new ControlEntry(typeof(HeelPintleCouplingModel), new HeelPintleCouplingView
            {
                DataContext = new HeelPintleCouplingViewModel()
            }));

            //Horizontal Flange Design
            EditViewEntries.Add(new ControlEntry(typeof(HorizontalFlangeCouplingModel), new HorizontalFlangeCouplingView
            {
                DataContext = new HorizontalFlangeCouplingViewModel()
            }));

            #endregion Coupling

            #region Bearings

            #region Bearings Input

            //Neck Bearing
            EditViewEntries.Add(new ControlEntry(typeof(NeckBearingModel), new NeckBearingView
            {
                DataContext = new NeckBearingViewModel()
            }));

            //Upper Bearing
            EditViewEntries.Add(new ControlEntry(typeof(UpperBearingModel), new UpperBearingView
            {
                DataContext = new UpperBearingViewModel()
            }));

            //Stern Pintle Bearing
            EditViewEntries.Add(new ControlEntry(typeof(SternPintleBearingModel), new SternPintleBearingView
            {
                DataContext = new SternPintleBearingViewModel()
            }));

            //Horn Pintle Bearing
            EditViewEntries.Add(new ControlEntry(typeof(HornPintleBearingModel), new HornPintleBearingView
            {
                DataContext = new HornPintleBearingViewModel()
            }));

            //Heel Pintle Bearing
            EditViewEntries.Add(new ControlEntry(typeof(HeelPintleBearingModel), new HeelPintleBearingView
            {
                DataContext = new HeelPintleBearingViewModel()
            }));

            //Sole Piece
            EditViewEntries.Add(new ControlEntry(typeof(SolePieceModel), new SolePieceView1
            {
                DataContext = new SolePieceViewModel1()
            }));

            #endregion Bearings Input

            //Rudder Horn
            EditViewEntries.Add(new ControlEntry(typeof(RudderHornModel), new RudderHornView
            {
                DataContext = new RudderHornViewModel()
            }));

            #endregion Bearings

            #region Rudder Blade

            //Rudder Blade Plating
            EditViewEntries.Add(new ControlEntry(typeof(RudderBladePlatingModel), new RudderBladePlatingView
            {
                DataContext = new RudderBladePlatingViewModel()
            }));

            //Rudder Blade Connections
            EditViewEntries.Add(new ControlEntry(typeof(RudderBladeConnectionsModel), new RudderBladeConnectionsView
            {
                DataContext = new RudderBladeConnectionsViewModel()
            }));

            //Rudder Trunk
            EditViewEntries.Add(new ControlEntry(typeof(RudderTrunkModel), new RudderTrunkView
            {
                DataContext = new RudderTrunkViewModel()
            }));

            #endregion Rudder Blade

            // Cleared for the same reason as EditViewEntries, so repeated sessions do not pile up
            // duplicate entries.
            PropertyControlEntries.Clear();

            // One view and one view model are built here and shared by all 20 property entries
            // below, instead of one copy per model type.
            var rulesInfoView = new RulesInfoView { DataContext = new RulesInfoViewModel() };

            #region General
            // The property entries cover the same 20 model types as the edit entries above, each
            // mapped to the shared rules-info view.
            PropertyControlEntries.Add(new ControlEntry(typeof(RudderDesignModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(SummaryInputDesignLoadsModelGDC), rulesInfoView));
            #endregion General

            #region Rudder Blade
            PropertyControlEntries.Add(new ControlEntry(typeof(RudderBendingModel), rulesInfoView));
            #endregion Rudder Blade

            #region Stock

            #region Stock Input
            PropertyControlEntries.Add(new ControlEntry(typeof(RudderStockModel), rulesInfoView));
            #endregion Stock Input

            PropertyControlEntries.Add(new ControlEntry(typeof(RudderShaftModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RudderStockToRudderCouplingModel), rulesInfoView));

            #endregion Stock

            #region Coupling
            PropertyControlEntries.Add(new ControlEntry(typeof(HornPintleCouplingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(SternPintleCouplingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(HeelPintleCouplingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(HorizontalFlangeCouplingModel), rulesInfoView));
            #endregion Coupling

            #region Bearings

            #region Bearings Input
            PropertyControlEntries.Add(new ControlEntry(typeof(NeckBearingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(UpperBearingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(SternPintleBearingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(HornPintleBearingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(HeelPintleBearingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(SolePieceModel), rulesInfoView));
            #endregion Bearings Input

            PropertyControlEntries.Add(new ControlEntry(typeof(RudderHornModel), rulesInfoView));

            #endregion Bearings

            #region Rudder Blade
            PropertyControlEntries.Add(new ControlEntry(typeof(RudderBladePlatingModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RudderBladeConnectionsModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RudderTrunkModel), rulesInfoView));
            #endregion Rudder Blade

            //Main view
            MainView = new RudderControl();
        }
        #endregion

        #region IWinMDIGuiProvider Members

        /// <summary>
        /// Stays null until RibbonControl is first read.
        /// </summary>
        private RudderCommands _rudderCommands;

        /// <summary>
        /// Returns null if read before RibbonControl, since the commands object is only created in
        /// that getter.
        /// </summary>
        public RudderCommands RudderCommands
        {
            get { return _rudderCommands; }
        }

        public IUserControl RibbonControl
        {
            get
            {
                // Lazy creation: the first read creates the commands object, and every later read
                // reuses it.
                if (_rudderCommands == null)
                {
                    _rudderCommands = new RudderCommands();
                    // The static Current is set once, at creation, so it always points at this
                    // plugin's single commands object.
                    RudderCommands.Current = _rudderCommands;
                }
                // A new ribbon control is built on every read, but every ribbon gets the same
                // commands object as its DataContext.
                return new RudderRibbon() { DataContext = _rudderCommands };
            }
        }

        /// <summary>
        /// Created empty in Initialize and filled in InitializeSession; the host cannot replace it
        /// because the setter is private.
        /// </summary>
        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs { get; private set; }

        /// <summary>
        /// Main user control for rudder calculation when user select a node in project
        /// explorer
        /// </summary>
        public IUserControl MainView { get; private set; }

        /// <summary>
        /// Has a private setter that this class never calls in the code shown, so it stays at its
        /// default value.
        /// </summary>
        public IUserControl EditView { get; private set; }

        /// <summary>
        /// Holds the 20 model-type to edit-view pairs in the order they were added during
        /// InitializeSession.
        /// </summary>
        public IList<IControlEntry> EditViewEntries { get; private set; }

        public IList<IControlEntry> OptionsControlEntries
        {
            // Returns null on every read, so this plugin supplies no options controls.
            get { return null; }
        }

        public IList<IUserControl> OutputPaneTabs { get; private set; }

        #endregion IWinMDIGuiProvider Members

    }
}
