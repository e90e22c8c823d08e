/*
 * Connects a set of hull rule calculation screens to the host CAD application through the host's
 * plugin and GUI interfaces. Initialize runs once: it creates the entry lists and registers a
 * serializer for RulesPart with the host's serialization service. InitializeSession then empties
 * and refills those lists for every session, pairing each rule model type with the view shown when
 * an object of that type is selected, and builds a fresh main view. The ribbon getter creates the
 * shared RulesCommands object lazily and publishes it through RulesCommands.Current. Initialize
 * must run before InitializeSession, because InitializeSession calls Clear on lists that only
 * Initialize creates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.Sigma.ModelCore;

using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Commands;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin
{
    /// <summary>
    /// Serves as both the plugin identity the host loads and the provider of every control the host
    /// places in its main window, edit pane, property browser and ribbon.
    /// </summary>
    public class RulesCalculationsPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        #region Public Properties

        /// <summary>
        /// Fixed identifier string, independent of namespace or assembly, so it stays the same if
        /// the class is moved or renamed.
        /// </summary>
        public string Name => "RulesCalculationsPlugin";

        public string FullTypeName
        {
            // Read from the runtime type rather than a literal, so a subclass would report its own
            // namespace-qualified name here.
            get { return GetType().FullName; }
        }

        /// <summary>
        /// Specifies where in the file system this instance of the assembly
        /// was loaded from (e.g. "C:\\MyService\\MyPlugin.dll").
        /// </summary>
        public string AssemblyName
        {
            // For an assembly loaded from a byte array rather than from a file, .NET returns an
            // empty string here, not a path.
            get { return GetType().Assembly.Location; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        public void Initialize(IContainerFacade container)
        {
            // Created only here and reused by every later session; InitializeSession clears and
            // refills this same list instance rather than replacing it.
            EditViewEntries = new List<IControlEntry>();

            // Initial content for the Property Browser
            PropertyControlEntries = new List<IControlEntry>();

            // No output pane tabs are used
            OutputPaneTabs = null;

            // Register serializer for our model class.
            container.Resolve<IConceptCategorySerializationService>().RegisterSerializer(
                typeof(RulesPart),
                new RulesPartSerializer());

        }

        /// <summary>
        /// Initializes a new session for the plugin. Called when CAD opens a
        /// new design, when CAD is opened with an existing design or when
        /// CAD is closed without a design.
        /// </summary>
        public void InitializeSession()
        {
            #region EditViewEntries

            // Without this Clear, each new session would append a second set of entries, so every
            // model type would map to two views from different sessions.
            EditViewEntries.Clear();

            // Each entry links a trigger model type to its own view, whose DataContext is a newly
            // constructed view model, so no view-model state survives into the next session.
            EditViewEntries.Add(new ControlEntry(typeof(RulesPt5Ch2Model), new RulesPt5Ch2HGUSView() { DataContext = new RulesPt5Ch2HGUSViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RulesDesignModel), new DesignView() { DataContext = new DesignViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RulesBendingModel), new RulesBendingView() { DataContext = new RulesBendingViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RulesS11AIyModel), new RulesS11AIyView() { DataContext = new RulesS11AIyViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RulesS11ASigPermModel), new RulesS11ASigPermView() { DataContext = new RulesS11ASigPermViewModel() }));
            // The two IACS model types get edit views but have no matching line in the property
            // browser list below, so selecting them shows only the edit pane from this plugin.
            EditViewEntries.Add(new ControlEntry(typeof(IACSLoadCalculationFactorsModel), new IACSLoadCalculationFactorsView() { DataContext = new IACSLoadCalculationFactorsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(IACSPressuresModel), new IACSPressuresView() { DataContext = new IACSPressuresViewModel() }));

            // Naval rule models, one view and view model per type; adding a new model type here
            // needs its own view and, if it should appear in the property browser, a matching
            // entry in the second list.
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1GeneralDataModel), new RuNavalPt3Ch1GeneralDataView() { DataContext = new RuNavalPt3Ch1GeneralDataViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1AccelerationModel), new RuNavalPt3Ch1AccelerationView() { DataContext = new RuNavalPt3Ch1AccelerationViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1SeaLoadsModel), new RuNavalPt3Ch1SeaLoadsView() { DataContext = new RuNavalPt3Ch1SeaLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1StiffenerAsWelModel), new RuNavalPt3Ch1StiffenerAsWelView() { DataContext = new RuNavalPt3Ch1StiffenerAsWelViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1GirderAsWelModel), new RuNavalPt3Ch1GirderAsWelView() { DataContext = new RuNavalPt3Ch1GirderAsWelViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1PillarsModel), new RuNavalPt3Ch1PillarsView() { DataContext = new RuNavalPt3Ch1PillarsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1DeckLoadsModel), new RuNavalPt3Ch1DeckLoadsView() { DataContext = new RuNavalPt3Ch1DeckLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1TankLoadsModel), new RuNavalPt3Ch1TankLoadsView() { DataContext = new RuNavalPt3Ch1TankLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1HullGirderLoadsModel), new RuNavalPt3Ch1HullGirderLoadsView() { DataContext = new RuNavalPt3Ch1HullGirderLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1UltimateLoadsModel), new RuNavalPt3Ch1UltimateLoadsView() { DataContext = new RuNavalPt3Ch1UltimateLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1HGStressModel), new RuNavalPt3Ch1HGStressView() { DataContext = new RuNavalPt3Ch1HGStressViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1MinThicknessModel), new RuNavalPt3Ch1MinThicknessView() { DataContext = new RuNavalPt3Ch1MinThicknessViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1PlateThicknessModel), new RuNavalPt3Ch1PlateThicknessView() { DataContext = new RuNavalPt3Ch1PlateThicknessViewModel() }));

            // Yacht rule models from chapters three and four, registered in the same
            // one-type-one-view pattern as the naval group.
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2SeaPressuresModel), new RuYachtPt3Ch3Sect2SeaPressuresView() { DataContext = new RuYachtPt3Ch3Sect2SeaPressuresViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2DeckLoadsModel), new RuYachtPt3Ch3Sect2DeckLoadsView() { DataContext = new RuYachtPt3Ch3Sect2DeckLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2TankPressuresModel), new RuYachtPt3Ch3Sect2TankPressuresView() { DataContext = new RuYachtPt3Ch3Sect2TankPressuresViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2HullGirderLoadsModel), new RuYachtPt3Ch3Sect2HullGirderLoadsView() { DataContext = new RuYachtPt3Ch3Sect2HullGirderLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3GeneralDataModel), new RuYachtPt3Ch3Sect3GeneralDataView() { DataContext = new RuYachtPt3Ch3Sect3GeneralDataViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3AccelerationModel), new RuYachtPt3Ch3Sect3AccelerationView() { DataContext = new RuYachtPt3Ch3Sect3AccelerationViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3HullGirderLoadsModel), new RuYachtPt3Ch3Sect3HullGirderLoadsView() { DataContext = new RuYachtPt3Ch3Sect3HullGirderLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3SeaPressuresModel), new RuYachtPt3Ch3Sect3SeaPressuresView() { DataContext = new RuYachtPt3Ch3Sect3SeaPressuresViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3TankPressuresModel), new RuYachtPt3Ch3Sect3TankPressuresView() { DataContext = new RuYachtPt3Ch3Sect3TankPressuresViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3DeckLoadsModel), new RuYachtPt3Ch3Sect3DeckLoadsView() { DataContext = new RuYachtPt3Ch3Sect3DeckLoadsViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3PlateThicknessModel), new RuYachtPt3Ch4Sect3PlateThicknessView() { DataContext = new RuYachtPt3Ch4Sect3PlateThicknessViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3StiffenerAshrWelModel), new RuYachtPt3Ch4Sect3StiffenerAshrWelView() { DataContext = new RuYachtPt3Ch4Sect3StiffenerAshrWelViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3GirderAshrWelModel), new RuYachtPt3Ch4Sect3GirderAshrWelView() { DataContext = new RuYachtPt3Ch4Sect3GirderAshrWelViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3PillarsModel), new RuYachtPt3Ch4Sect3PillarsView() { DataContext = new RuYachtPt3Ch4Sect3PillarsViewModel() }));

            // Composite laminate models for fibre and matrix, ply, core, panel bending and beam
            // bending, following the same pattern.
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6FibreMatrixModel), new RuYachtPt3Ch5Sect6FibreMatrixView() { DataContext = new RuYachtPt3Ch5Sect6FibreMatrixViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6PlyModel), new RuYachtPt3Ch5Sect6PlyView() { DataContext = new RuYachtPt3Ch5Sect6PlyViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6CoreModel), new RuYachtPt3Ch5Sect6CoreView() { DataContext = new RuYachtPt3Ch5Sect6CoreViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6PanelBendingModel), new RuYachtPt3Ch5Sect6PanelBendingView() { DataContext = new RuYachtPt3Ch5Sect6PanelBendingViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6BeamBendingModel), new RuYachtPt3Ch5Sect6BeamBendingView() { DataContext = new RuYachtPt3Ch5Sect6BeamBendingViewModel() }));

            #endregion

            #region PropertyControlEntries

            // Cleared for the same reason as the edit list: each session would otherwise add
            // duplicate entries for every type.
            PropertyControlEntries.Clear();
            // A single view and view-model instance is created here and shared by every property
            // entry below, so all listed model types show the same control object and any state in
            // that view model carries over from one selection to the next.
            var PropView = new RulesInfoView() { DataContext = new RulesInfoViewModel() };

            // Only the trigger type differs between these entries; each one points at the same
            // shared info view.
            PropertyControlEntries.Add(new ControlEntry(typeof(RulesPt5Ch2Model), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RulesDesignModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RulesBendingModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RulesS11AIyModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RulesS11ASigPermModel), PropView));

            // The naval property entries follow the same order and set of types as the naval edit
            // entries above.
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1GeneralDataModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1AccelerationModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1SeaLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1StiffenerAsWelModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1GirderAsWelModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1PillarsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1DeckLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1TankLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1HullGirderLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1UltimateLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1HGStressModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1MinThicknessModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuNavalPt3Ch1PlateThicknessModel), PropView));

            // The yacht property entries likewise mirror the yacht edit entries one for one.
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2SeaPressuresModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2DeckLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2TankPressuresModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect2HullGirderLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3GeneralDataModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3AccelerationModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3HullGirderLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3SeaPressuresModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3TankPressuresModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch3Sect3DeckLoadsModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3PlateThicknessModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3StiffenerAshrWelModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3GirderAshrWelModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch4Sect3PillarsModel), PropView));

            // Composite property entries, again sharing the single info view.
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6FibreMatrixModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6PlyModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6CoreModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6PanelBendingModel), PropView));
            PropertyControlEntries.Add(new ControlEntry(typeof(RuYachtPt3Ch5Sect6BeamBendingModel), PropView));

            #endregion

            #region MainView

            // Replaced on every session, so any state held in the previous main control is dropped
            // when a new design is opened or the current one is closed.
            MainView = new RulesControl();

            #endregion

        }

        /// <summary>
        /// Stays null until RibbonControl is first read; it is not created in Initialize or
        /// InitializeSession, and it survives across sessions once created.
        /// </summary>
        private RulesCommands _rulesCommands;
        /// <summary>
        /// Get or set the object hosting all scripting commands.
        /// </summary>
        public RulesCommands RulesCommands
        {
            // Returns null if the host has not yet read RibbonControl, since that getter is the
            // only place the field is assigned.
            get { return _rulesCommands; }
        }
        public IUserControl RibbonControl
        {
            get
            {
                // Lazy creation on first access: the first read builds the commands object and
                // stores it in the static RulesCommands.Current, so code without a reference to
                // this plugin can reach the same instance.
                if (_rulesCommands == null)
                {
                    _rulesCommands = new RulesCommands();
                    RulesCommands.Current = _rulesCommands;
                }
                // Each read builds a new ribbon control, but every one binds to the same commands
                // object, so all ribbons drive the same shared command state.
                return new RulesRibbon { DataContext = _rulesCommands };
            }
        }
        /// <summary>
        /// Assigned a list in Initialize and filled in InitializeSession; reading it before
        /// Initialize yields null.
        /// </summary>
        public IList<IControlEntry> PropertyControlEntries
        {
            get;
            private set;
        }
        #endregion
        #region IWinMDIGuiProvider Members
        /// <summary>
        /// Gets the tabs that will show up in the property browser window
        /// </summary>
        public IList<IUserControl> PropertyTabs
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the content that will fully occupy the central main window of CAD.
        /// </summary>
        public IUserControl MainView
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the central edit pane that can be switched between different modules
        /// on the fly, by selecting CAD ribbon commands. You must specify a type that
        /// will trigger the showing of the correct edit control.
        /// </summary>
        public IUserControl EditView
        {
            get;
            private set;
        }

        /// <summary>
        /// List of edit views and the trigger type that will cause the view to 
        /// be displayed in CAD.
        /// </summary>
        public IList<IControlEntry> EditViewEntries
        {
            // Filled in InitializeSession in a fixed order; each model type appears exactly once,
            // so lookup by trigger type finds a single view.
            get;
            private set;
        }
        #endregion
        #region IWinMDIGuiProvider Members
        #region Options Dialog Members

        /// <summary>
        /// List of types and the options dialog page that will be showed for
        /// that type. Only one page will be shown at a time even if the
        /// collection contains more pages. CAD will take care of showing
        /// available pages as the options dialog root is changed. Return null
        /// if the plugin does not want to show any pages.
        /// </summary>
        public IList<IControlEntry> OptionsControlEntries
        {
            get
            {
              // A new null on every read, so no options dialog page is offered for any type
              // belonging to this plugin.
              return null;
            }
        }

        #endregion

        #region Output Pane Support

        /// <summary>
        /// Gets the tab pages that will show up at the bottom of CAD in the Output
        /// window.
        /// </summary>
        public IList<IUserControl> OutputPaneTabs
        {
            // Set to null in Initialize and never assigned anywhere else in this class.
            get;
            private set;
        }

        #endregion

        #endregion
    }
}
