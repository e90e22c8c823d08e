using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using Xunit;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Tests
{
    /// <summary>
    /// The application menu's Open and Recent pages list what its view model (the ribbon's DataContext) holds. WPF does not
    /// run here and the view model's constructor needs it: the shipped XAML is read as text, the view model's members by
    /// reflection.
    /// </summary>
    public class OpenAndRecentPagesTests
    {
        private static string FindRoot(string dir) =>
            File.Exists(Path.Combine(dir, "ScientificComputing.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));

        /// <summary>
        /// Open lists the vessels the Filter box leaves, and in multi-user mode the depot's (its code-behind reads them as strings); Recent lists the recent
        /// workspaces (its code-behind opens the selected WorkspaceInfo).
        /// </summary>
        [Fact]
        public void OpenAndRecentListsAreBoundToTheViewModelsFilteredVesselsAndRecentWorkspaces()
        {
            string controls = Path.Combine(FindRoot(AppDomain.CurrentDomain.BaseDirectory), "180_GALDALORNauticusHullApplicationM", "src", "UserControls");
            string ItemsSource(string xaml, string list) => (string)XDocument.Load(Path.Combine(controls, xaml)).Descendants()
                .Single(e => (string)e.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml")) == list).Attribute("ItemsSource");

            Assert.Equal("{Binding FilteredVesselCollection}", ItemsSource("OpenControl.xaml", "lstViewVessels"));
            Assert.Equal("{Binding VesselCollectionServer}", ItemsSource("OpenControl.xaml", "lstViewServerVessels"));
            Assert.Equal("{Binding RecentWorkspaces}", ItemsSource("ApplicationMenuRibbon.xaml", "lstViewFiles"));
            Assert.True(typeof(IEnumerable<string>).IsAssignableFrom(typeof(ApplicationMenuViewModel).GetProperty("FilteredVesselCollection").PropertyType));
            Assert.Equal(typeof(WorkspaceInfo).FullName, typeof(ApplicationMenuViewModel).GetProperty("RecentWorkspaces").PropertyType.GetGenericArguments().Single().FullName);
        }
    }
}
