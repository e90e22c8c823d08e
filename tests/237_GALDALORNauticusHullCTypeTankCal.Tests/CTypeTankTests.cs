using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Tests
{
    /// <summary>An open workspace of the program; closing one asks the WPF application, so the tests share it.</summary>
    public class OpenWorkspace : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "ctype-tank-" + Guid.NewGuid().ToString("N"));

        public OpenWorkspace()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            Service = container.Resolve<IWorkspaceService>();
            Service.Create("Hull", "V1");
        }

        public IWorkspaceService Service { get; }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// A C-type tank calculation added to the workspace as the ribbon's New command adds it (a part holding its tank data),
    /// and deleted again. The tank data's own calculation can't run here: every value set on it is validated over all its
    /// properties, one of which is a WPF Visibility that Mono can't load.
    /// </summary>
    public class CTypeTankTests : IClassFixture<OpenWorkspace>
    {
        private readonly OpenWorkspace workspace;

        public CTypeTankTests(OpenWorkspace workspace)
        {
            this.workspace = workspace;
        }

        private CTypeTankPart NewTank()
        {
            var part = workspace.Service.CreateConcept<CTypeTankPart>(workspace.Service.CurrentWorkspace as PluginWorkspace, "tbd");
            part.Name = "tbd";
            new CTypeTankData(part, part.Name);
            return part;
        }

        [Fact]
        public void NewTank_IsAnItemOfTheWorkspace_HoldingItsTankData()
        {
            var part = NewTank();

            Assert.Contains(part, workspace.Service.CurrentWorkspace.Items);
            Assert.Same(part.Children[0], part.CTypeTankData);
            Assert.Equal(("CTypeTank", "CTypeTank"), (part.Category, part.RelativePath));
            // a fresh tank has no set pressure and no calculated one: the check passes on equality
            Assert.Equal(0, part.CTypeTankData.P0);
            Assert.True(part.CTypeTankData.P0Check);
        }

        [Fact]
        public void DeletedTank_IsSelected_AndAnnouncedToTheWorkspaceAsRemoved()
        {
            var part = NewTank();
            var actions = new List<WorkspaceChangeAction>();
            ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<WorkspaceChanged>(m => actions.Add(m.Action));

            part.OnDeleted();

            Assert.Equal(WorkspaceChangeAction.Removed, Assert.Single(actions));
            Assert.Same(part, ((PluginWorkspace)workspace.Service.CurrentWorkspace).CurrentItem);
            Assert.True(part.CanDelete(null, part));
        }

        [Fact]
        public void DeletingAnotherTank_RemovesItFromTheWorkspace()
        {
            var tank = NewTank();
            var other = NewTank();

            tank.DeleteCTypeTankCalculations(other);

            Assert.DoesNotContain(other, workspace.Service.CurrentWorkspace.Items);
            Assert.Contains(tank, workspace.Service.CurrentWorkspace.Items);
        }
    }
}
