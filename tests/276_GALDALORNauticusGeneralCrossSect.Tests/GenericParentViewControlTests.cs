using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Tests
{
    public class GenericParentViewControlTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "generalcs-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            GeneralCrossSectionCommands.KeepOnlyOneGeneralCrossSectionInWorkspace = false;
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// Create General Panel in the General Cross Section program selects the new panel: the view model the plugin pairs
        /// with the panel's properties view in its properties parent control (GenericParentViewControl, WPF, which Mono
        /// can't load) matches that selection, so the control takes it as its DataContext, and the control's XAML presents
        /// its DataContext, so that the pairing's data template shows the panel's properties.
        /// </summary>
        [Fact]
        public void CreatedGeneralPanelIsPresentedByThePropertiesParentControl()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            var workspaceService = container.Resolve<IWorkspaceService>();
            if (workspaceService.CurrentWorkspace == null) workspaceService.Create("TempWorkspace", "TempVessel");
            var workspace = (PluginWorkspace)workspaceService.CurrentWorkspace;
            GeneralCrossSectionCommands.KeepOnlyOneGeneralCrossSectionInWorkspace = true;
            var section = GeneralCrossSectionCommands.NewGeneralCrossSection("G0001");
            // frames #10 and #12 where the program's frame table (1 m spacing from AP) puts them: its frame rows need WPF
            section.XStart.Expression = "10 m";
            section.XEnd.Expression = "12 m";

            // what the ribbon's Create General Panel runs (its commands object holds WPF view models, which Mono can't load)
            workspace.PublishSelectionChanged(CreateGeneralPanel.InitializeCustomGeneralPanel(section, "General Panel 0", false, false), new object());

            // the view model subscribes to the program's messages, and its handlers load WPF: it leaves them again after the check
            var events = container.Resolve<IEventAggregator>();
            var before = Subscriptions(events).Select(t => t.Id).ToList();
            try
            {
                Assert.True(new GeneralPanelPropertiesViewModel_GeneralCrossSection().IsMatchingSelection(workspace.SelectionContext));
            }
            finally
            {
                foreach (var token in Subscriptions(events).Where(t => !before.Contains(t.Id))) events.Unsubscribe(token);
            }
            var xaml = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(GenericParentViewControlTests).Assembly.Location), "GenericParentViewControl.xaml"));
            var content = xaml.Root.Elements().Single();
            Assert.Equal(("ContentControl", "{Binding}"), (content.Name.LocalName, (string)content.Attribute("Content")));
        }

        private static SubscriptionToken[] Subscriptions(IEventAggregator events) =>
            events.GetSubscriptions<SelectionChanged>().Concat(events.GetSubscriptions<WorkspaceChanged>())
                .Concat(events.GetSubscriptions<CrossSectionChanged>()).Concat(events.GetSubscriptions<AddNodeModeChanged>()).ToArray();
    }
}
