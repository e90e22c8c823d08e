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

        /// <summary>
        /// Both programs' Messages window holds the messages view, whose list shows its view model's messages: a message
        /// logged in the open workspace is listed once the window's dispatcher has run.
        /// </summary>
        [Fact]
        public void MessageLoggedInTheWorkspaceIsListedInTheMessagesWindow()
        {
            foreach (string window in new[] { Path.Combine("135_GALDALORCommonsPluginContainer", "src", "UserControls"), Path.Combine("014_MELVENIXGeneralCrossSectionApp", "src") })
            {
                var tool = XDocument.Load(Path.Combine(Root, window, "MainDockingViewControl.xaml")).Descendants()
                                    .Single(e => (string)e.Attribute(Xaml + "Name") == "MessagesToolWindow");
                var view = Assert.Single(tool.Elements());
                Assert.Equal("MessagesViewControl", view.Name.LocalName);
                Assert.Matches(@"^clr-namespace:GALDALOR\.Commons\.Plugin\.Container(;assembly=GALDALOR\.Commons\.PluginContainer)?$", view.Name.NamespaceName);
            }
            var list = XDocument.Load(Path.Combine(Root, "135_GALDALORCommonsPluginContainer", "src", "MessagesViewControl.xaml")).Root.Elements().Single();
            Assert.Equal("{Binding MessageCollection}", (string)list.Attribute("ItemsSource"));
            Assert.Equal("{Binding SelectedMessage}", (string)list.Attribute("SelectedItem"));

            var events = fixture.Container.Resolve<IEventAggregator>();
            var storage = (PluginStorageService)fixture.Container.Resolve<IPluginStorageService>();
            var workspaces = fixture.Container.Resolve<IWorkspaceService>();
            string clientRoot = storage.ClientRoot;
            string root = Path.Combine(Path.GetTempPath(), "messages-" + Guid.NewGuid().ToString("N"));
            var viewModel = new MessagesViewModel(Dispatcher.CurrentDispatcher);
            // Mono's dispatcher lacks the BeginInvoke(Delegate) the view model queues its update with: it leaves the shared
            // event aggregator, and its queued update is run here as the window's dispatcher would run it
            events.Unsubscribe(events.GetSubscriptions<MessagesListChanged>().Last());
            events.Unsubscribe(events.GetSubscriptions<SelectionChanged>().Last());
            try
            {
                storage.ClientRoot = root;
                workspaces.Create("Hull", "V1");
                LogService.WarningMessage("Frame table", "Frame spacing is missing", false);
                typeof(MessagesViewModel).GetMethod("MessagesListChangedDispatched", BindingFlags.NonPublic | BindingFlags.Instance)
                                         .Invoke(viewModel, new object[] { new MessagesListChanged() });

                var message = Assert.Single(viewModel.MessageCollection);
                Assert.Equal("Frame spacing is missing", message.Text);
                Assert.Equal(MessageType.Warning, message.Type);
            }
            finally
            {
                workspaces.Close();
                storage.ClientRoot = clientRoot;
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }
    }
}
