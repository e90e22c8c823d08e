using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Xml.Linq;
using GALDALOR.Common;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.Plugin.Container.Tests
{
    /// <summary>
    /// The browser's context menu and the Messages window. WPF does not run here: the shipped XAML is read as text; the
    /// messages view model, which holds no WPF type, runs on a dispatcher of the test's thread.
    /// </summary>
    [Collection("Container")]
    public class MessagesAndBrowserMenuTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string Root = RibbonTests.FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        private readonly ContainerFixture fixture;

        public MessagesAndBrowserMenuTests(ContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Edit, Copy, Paste and Delete run the ApplicationCommands the browser control binds to its view.</summary>
        [Fact]
        public void BrowserMenuItemsRunTheCommandsTheControlBinds()
        {
            string controls = Path.Combine(Root, "135_GALDALORCommonsPluginContainer", "src", "UserControls");
            var items = XDocument.Load(Path.Combine(controls, "ProjectBrowserControl.xaml")).Descendants()
                                 .Where(e => e.Name.LocalName == "MenuItem")
                                 .ToDictionary(e => (string)e.Attribute("Header"), e => (string)e.Attribute("Command"));
            var bound = Regex.Matches(File.ReadAllText(Path.Combine(controls, "ProjectBrowserControl.xaml.cs")), @"new CommandBinding\((ApplicationCommands\.\w+),")
                             .Cast<Match>().Select(m => m.Groups[1].Value);

            Assert.Equal("ApplicationCommands.Open", items["Edit"]);
            Assert.Equal("ApplicationCommands.Copy", items["Copy"]);
            Assert.Equal("ApplicationCommands.Paste", items["Paste"]);
            Assert.Equal("ApplicationCommands.Delete", items["Delete"]);
            Assert.Equal(bound.OrderBy(c => c), items.Values.OrderBy(c => c));
        }
    }
}
