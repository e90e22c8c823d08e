using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using NSubstitute;
using Sesam.Hullshape.Translator.ApplicationMenu.ViewModel;
using Xunit;

namespace SesamHullshapeTranslatorApplicat.Tests
{
    public class ApplicationMenuViewModelTests
    {
        private static IStorageItem Job(string name, int day) => new StorageItem
        {
            FileName = name,
            RelativePath = "Jobs",
            History = new List<IHistoryEntry>
            {
                new HistoryEntry { Signature = "old", DateTimeString = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks.ToString() },
                new HistoryEntry { Signature = "user" + day, DateTimeString = new DateTime(2024, 1, day, 0, 0, 0, DateTimeKind.Utc).Ticks.ToString() }
            }
        };

        private static ApplicationMenuViewModel NewViewModel(params IStorageItem[] clientItems)
        {
            var client = Substitute.For<IClientAdapter>();
            client.GetFolderItems(Arg.Any<string>()).Returns(clientItems.ToList());
            var storage = new PluginStorageService { ClientAdapter = client };
            var facade = Substitute.For<IContainerFacade>();
            facade.Resolve<IPluginStorageService>().Returns(storage);
            ServiceContainer.Current = facade;
            return new ApplicationMenuViewModel();
        }

        [Fact]
        public void JobListHoldsTheSixNewestTranslatorJobsNewestFirst()
        {
            var loaded = new ManualResetEventSlim();
            var items = new List<IStorageItem> { Job("a.nhx", 9) };
            for (int day = 1; day <= 7; day++)
                items.Add(Job("job" + day + ".sthx", day));
            ApplicationMenuViewModel vm = NewViewModel(items.ToArray());
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == "WorkspaceCollection") loaded.Set(); };
            if (vm.WorkspaceCollection == null)
                Assert.True(loaded.Wait(TimeSpan.FromSeconds(60)));

            Assert.Equal(new[] { "job7.sthx", "job6.sthx", "job5.sthx", "job4.sthx", "job3.sthx", "job2.sthx" },
                vm.WorkspaceCollection.Select(f => f.fileName));
            Assert.Equal("user7", vm.WorkspaceCollection[0].fileOwner);
            Assert.False(vm.EnableOpenIn);
        }

        [Fact]
        public void NewWorkspaceIsEnabledOnlyWithAName()
        {
            ApplicationMenuViewModel vm = NewViewModel();
            vm.WorkspaceName = "Hull A";
            Assert.True(vm.EnableNewWorkspace);
            Assert.Equal("Hull A", vm.AppCommands.WorkspaceName);
            vm.WorkspaceName = "";
            Assert.False(vm.EnableNewWorkspace);
        }
    }
}
