using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    // The section model keeps its patch types in step with the patches of its patch folders: a patch added in the workspace
    // reaches it when the patch is attached (the workspace's attach message, then its debounced patch update).
    public class SectionModelPatchTests
    {
        [Fact]
        public void APatchAddedToASectionsFolderReachesTheSectionModel()
        {
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(Path.GetTempPath(), "sm188_" + Guid.NewGuid().ToString("N"), "WS.hyd"));
            var section = new SectionModel(new ModelsFolder(workspace, "Models"), "Barge");
            var patches = new PatchesFolder(section, "Patches");
            ((IWorkspace)workspace).InitializeWorkspace(new LoadingConditionTests.MessagesOnly());

            var patch = new SectionModelPatch(patches, "Side") { PatchType = PatchType.Dry };

            var clock = Stopwatch.StartNew();
            while (section.PatchTypes.Count == 0 && clock.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(20);
            var patchType = Assert.Single(section.PatchTypes);
            Assert.Same(patch, patchType.PatchReference.Value);
            Assert.Equal(PatchType.Dry, patchType.PatchType);
        }
    }
}
