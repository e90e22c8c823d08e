using System;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using Xunit;

namespace GALDALORNMCPExplorer.Tests
{
    /// <summary>
    /// The projects-and-calculations screen's start-up configuration dialog (the screen's panels are WPF and can't load
    /// under Mono). In the collection of the tests whose workflow manager saves its own settings to the same user.config.
    /// </summary>
    [Collection("ServiceContainer")]
    public class ProjectsScreenTests : IDisposable
    {
        private readonly bool[] _saved = { Settings.Default.ShowProject, Settings.Default.ShowFunctionTree, Settings.Default.ShowDrawing, Settings.Default.ShowConfigDialog };

        public void Dispose()
        {
            Settings.Default.ShowProject = _saved[0];
            Settings.Default.ShowFunctionTree = _saved[1];
            Settings.Default.ShowDrawing = _saved[2];
            Settings.Default.ShowConfigDialog = _saved[3];
            Settings.Default.Save();
        }

        [Fact]
        public void ConfigurationDialogue_StoresThePanelsChosenForTheScreen_AndOpensOnceARun()
        {
            var dialogue = new ConfigurationDialogueViewModel { ShowProjectList = true, ShowFunctionTree = false, ShowDrawings = false, ShowAtStartUp = true };

            Settings.Default.Reload();
            Assert.True(Settings.Default.ShowProject);
            Assert.False(Settings.Default.ShowFunctionTree);
            Assert.False(Settings.Default.ShowDrawing);
            Assert.True(ConfigurationDialogueViewModel.ShowConfigDialogOnStartUp);
            Assert.False(ConfigurationDialogueViewModel.FirstTimeRun);
            Assert.False(dialogue.ShowDrawings);
        }
    }
}
