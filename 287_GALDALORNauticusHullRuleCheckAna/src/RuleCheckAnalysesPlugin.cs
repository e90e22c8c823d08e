/*
 * Supplies the host with the rule-check analysis views, property panel, ribbon and main view.
 * Initialize creates the entry lists and one command object, and it must run before
 * InitializeSession, which calls Clear on those lists. Each session refills the lists with one
 * view registered for two model types and a properties panel, and swaps in a new main view. The
 * view and every ribbon share the same command object, so ribbon actions reach the state the view
 * uses.
 */
using System.Collections.Generic;
using System.Reflection;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Commands;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.UserControls;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin
{
    public class RuleCheckAnalysesPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        public string AssemblyName => GetType().Assembly.Location;
        public string FullTypeName => GetType().FullName;
        public string Name => "RuleCheckAnalysesPlugin";

        /// <summary>
        /// Created once in Initialize and never replaced, so every session's view and every ribbon
        /// read from this same instance.
        /// </summary>
        private RCA_Commands _commands = null;

        public void Initialize(IContainerFacade container)
        {
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();
            _commands = new RCA_Commands();
        }

        public void InitializeSession()
        {
            // Both lists are cleared, so each session holds one view entry and one
            // RCA_Properties in PropertyControlEntries.
            EditViewEntries.Clear();
            PropertyControlEntries.Clear();

            RCA_View view = new RCA_View {
                Commands = _commands,
            };
            EditViewEntries.Add(new ControlEntry(typeof(RuleCheckAnalyses), view));
            // The browser lists each analysis under the item; selecting one shows the same view.
            EditViewEntries.Add(new ControlEntry(typeof(SingleAnalysis), view));
            PropertyControlEntries.Add(new RCA_Properties());

            // A new host control each session; it fills itself with whichever edit control the
            // selection handler reports for RuleCheckAnalyses.
            MainView = new dummy();
        }

        public IUserControl EditView => null;

        public IList<IControlEntry> EditViewEntries { get; private set; }

        public IUserControl MainView { get; private set; }

        public IList<IControlEntry> OptionsControlEntries => null;

        public IList<IUserControl> OutputPaneTabs => null;

        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs => null;

        public IUserControl RibbonControl
        {
            get
            {
                // Each read of this property builds a new ribbon, and each one is bound to the
                // shared command object.
                RCA_Ribbon ribbon = new RCA_Ribbon {
                    DataContext=_commands,
                };
                return ribbon;
            }
        }
    }
}
