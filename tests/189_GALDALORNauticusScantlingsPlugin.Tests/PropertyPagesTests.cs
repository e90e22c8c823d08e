using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    /// <summary>
    /// The cut-out and pillar property pages of the scantlings editor, as they follow the workspace selection.
    /// </summary>
    [Collection("Program workspace")]
    public class PropertyPagesTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "scantlings-" + Guid.NewGuid().ToString("N"));
        private readonly PluginWorkspace workspace;

        public PropertyPagesTests()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V" + Guid.NewGuid().ToString("N"));
            workspace = (PluginWorkspace)container.Resolve<IWorkspaceService>().CurrentWorkspace;
        }

        public void Dispose()
        {
            ProgramContainer.Get().Resolve<IWorkspaceService>().Close();
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private void Select(params object[] objects)
        {
            workspace.SelectionContext.SelectedObjects = new List<object>(objects);
        }

        /// <summary>
        /// Selecting cut-outs shows the page of their kind: a general cut-out's page with its name, a simplified
        /// cut-out's page, the general page for a mixed selection; a selection without cut-outs keeps the page shown.
        /// </summary>
        [Fact]
        public void CutOutPageShowsThePageOfTheSelectedKind()
        {
            var page = new CutOutPropertyViewModel();
            var general = new GeneralCutOut { ScriptableName = "Opening A" };

            Select(general);
            page.SelectionChanged(new SelectionChanged());
            Assert.Equal("Opening A", Assert.IsType<GeneralCutoutPropertyView>(page.VM).Name);

            Select(new SimplifiedCutout());
            page.SelectionChanged(new SelectionChanged());
            Assert.IsType<SimplifiedCutoutPropertyView>(page.VM);

            Select(new SimplifiedCutout(), general);
            page.SelectionChanged(new SelectionChanged());
            Assert.IsType<GeneralCutoutPropertyView>(page.VM);

            Select(new Pillar());
            page.SelectionChanged(new SelectionChanged());
            Assert.IsType<GeneralCutoutPropertyView>(page.VM);
        }

        /// <summary>
        /// The cut-out page reads its values again when the model was modified, and not on other workspace changes
        /// (such as its own edits, told with every change incident).
        /// </summary>
        [Fact]
        public void CutOutPageReadsAgainOnlyWhenTheModelWasModified()
        {
            var page = new CutOutPropertyViewModel();
            Select(new GeneralCutOut { ScriptableName = "Opening A" });
            page.SelectionChanged(new SelectionChanged());
            var told = new List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)page.VM).PropertyChanged += (s, e) => told.Add(e.PropertyName);

            page.WorkspaceChanged(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace) { ChangeInfo = ChangeIncidents.All });
            Assert.Empty(told);

            page.WorkspaceChanged(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace) { ChangeInfo = ChangeIncidents.GlobalModelModified });
            Assert.Contains("Name", told);
        }

        /// <summary>
        /// Selecting pillars of one profile shows that profile, with the profile library's entry last in the list;
        /// pillars of different profiles show none.
        /// </summary>
        [Fact]
        public void PillarPageShowsTheProfileOfTheSelectedPillars()
        {
            var page = new PillarPropertiesViewModel();
            var first = Pillar("HP 200x10", 1);

            Select(first, Pillar("HP 200x10", 1));
            page.SelectionChanged(new SelectionChanged());
            Assert.Equal("HP 200x10", page.SelectedProfile);
            Assert.Equal("Get more profiles...", page.ProfileShortList[page.ProfileShortList.Count - 1]);

            Select(first, Pillar("HP 220x10", 1));
            page.SelectionChanged(new SelectionChanged());
            Assert.Equal(string.Empty, page.SelectedProfile);
        }

        /// <summary>
        /// A web direction typed on the pillar page as the page shows it, with decimal points, is read as such also on a
        /// machine whose culture writes a decimal comma.
        /// </summary>
        [Fact]
        public void PillarWebDirectionWithDecimalPointsIsReadUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            double x, y, z;
            bool read;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                read = WebDirectionUtilities.GetPillarWebDirectionFromString("0.5, 1, 0.25", out x, out y, out z);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.True(read);
            Assert.Equal(0.5, x, 9);
            Assert.Equal(1.0, y, 9);
            Assert.Equal(0.25, z, 9);
        }

        private static Pillar Pillar(string profileName, int profileType)
        {
            var pillar = new Pillar();
            pillar.PillarProperties.Properties.ProfileName = profileName;
            pillar.PillarProperties.Properties.ProfileType = profileType;
            return pillar;
        }
    }
}
