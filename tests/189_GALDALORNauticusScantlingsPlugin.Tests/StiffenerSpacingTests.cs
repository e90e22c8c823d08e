using System;
using System.IO;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    /// <summary>
    /// The spacing of a longitudinal stiffener that its spans and end connections are worked out with: the gaps to the
    /// neighbouring stiffeners along the panel.
    /// </summary>
    [Collection("Program workspace")]
    public sealed class StiffenerSpacingTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "spacing-" + Guid.NewGuid().ToString("N"));

        public StiffenerSpacingTests()
        {
            // The positions' distances are evaluated by the scripting service of the open workspace.
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            ProgramContainer.Get().Resolve<IWorkspaceService>().Close();
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private static StiffenerGroup NewPanel(string name)
        {
            return new StructuralObject(new StructuralPart(null, "Part"), "Structure").CreatePanel(name).CreateStiffenerGroup();
        }

        private static Stiffener StiffenerAt(StiffenerGroup group, string name, double distanceInMillimeter)
        {
            var stiffener = group.CreateStiffener(name);
            stiffener.Type = StiffenerType.Longitudinal;
            var path = new PathPositions();
            path.CreatePosition("Start").DistanceFromPanelStartInMillimeter = distanceInMillimeter;
            path.CreatePosition("End").DistanceFromPanelStartInMillimeter = distanceInMillimeter;
            stiffener.Path = path;
            return stiffener;
        }

        /// <summary>
        /// The first stiffener of a panel gets the gap to the next one, also on a panel of only two stiffeners.
        /// </summary>
        [Fact]
        public void FirstStiffenerOfAPanelGetsTheGapToTheNext()
        {
            var deck = NewPanel("Deck");
            var first = StiffenerAt(deck, "L1", 600);
            StiffenerAt(deck, "L2", 1300);
            StiffenerAt(deck, "L3", 2000);
            Assert.Equal(700, StiffenerSpacingCache.Instance.GetSpacingInMillimeter(first), 6);

            var side = NewPanel("Side");
            var lower = StiffenerAt(side, "L1", 500);
            StiffenerAt(side, "L2", 1250);
            Assert.Equal(750, StiffenerSpacingCache.Instance.GetSpacingInMillimeter(lower), 6);
        }
    }
}
