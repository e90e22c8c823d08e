/*
 * Builds its layout in code and maps panel items to screens through the Screens table. The clicked
 * button's Name is the key. The entry tells ExplorerContent which assembly file and class to load
 * and whether the screen is WPF. A loaded WPF view with no DataContext gets a new view model from
 * the entry, then the content is initialized and entered. Settings pages are reached by activating
 * the settings item and then switching the content page. Closing lets the content leave its
 * current tool.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Explorer.ViewModel;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// The explorer's window: the profile panel on the left, the explorer content beside it and the status bar below. A click
    /// on a panel item shows that item's screen in the content; the controller shows a calculation's tool screen there.
    /// </summary>
    public class MainWindow : Window, IMainWindow
    {
        /// <summary>
        /// The file name of this assembly, so screens defined here are named the same way as those
        /// in other assemblies.
        /// </summary>
        private static readonly string Own = Path.GetFileName(typeof(MainWindow).Assembly.Location);
        /// <summary>
        /// Screens from this assembly are named by file and class string and loaded as WinForms
        /// screens.
        /// </summary>
        private const string Workflow = "089_GALDALORNMCPWorkflowManagerWin.dll";

        /// <summary>
        /// The screen of each panel item: assembly file, class, whether it is WPF, and the view model a WPF screen binds to.
        /// </summary>
        private static readonly Dictionary<string, (string Assembly, string Class, bool IsWpf, System.Func<object> ViewModel)> Screens =
            new Dictionary<string, (string, string, bool, System.Func<object>)>
            {
                // Keys must match the Name of the panel's buttons; a name not in the table shows
                // nothing.
                ["gettingStarted"] = (Own, typeof(GettingStartedBrowser).FullName, true, null),
                ["dataConvert"] = (Workflow, "GALDALOR.NMCP.WorkflowManager.Win.DataFileConverter", false, null),
                ["projectsAndCalculationsWPF"] = (Own, typeof(ProjectsAndCalculationsView).FullName, true, () => new ProjectsAndCalculationsViewModel()),
                ["materialDatabase"] = (Own, typeof(MaterialDatabase).FullName, true, null),
                ["ToolLibraryWPF"] = (Own, typeof(ToolLibraryView).FullName, true, () => new ToolLibraryViewModel()),
                ["EngineLibraryWPF"] = (Workflow, "GALDALOR.NMCP.WorkflowManager.Win.AdminEngineExcitation", false, null),
                ["settingWPF"] = (Own, typeof(SettingsView).FullName, true, () => new SettingsViewModel()),
                ["help"] = (Own, typeof(SupportInformation).FullName, true, null),
            };

        private readonly ExplorerContent _content = new ExplorerContent();
        private readonly LightProfilePanel _panel = new LightProfilePanel();
        private readonly TextBlock _status = new TextBlock();
        /// <summary>
        /// Both text blocks share one grid cell, with the warning aligned right against the status
        /// text on the left.
        /// </summary>
        private readonly TextBlock _warning = new TextBlock { HorizontalAlignment = HorizontalAlignment.Right };

        public MainWindow()
        {
            Title = "Nauticus Machinery";
            Controller = new ExplorerController(_content, _panel);
            var statusBar = new Grid();
            statusBar.Children.Add(_status);
            statusBar.Children.Add(_warning);
            var dock = new DockPanel();
            // A DockPanel lets its last child fill, so the content, added last, takes the space
            // left by the status bar and the panel.
            DockPanel.SetDock(statusBar, Dock.Bottom);
            DockPanel.SetDock(_panel, Dock.Left);
            dock.Children.Add(statusBar);
            dock.Children.Add(_panel);
            dock.Children.Add(_content);
            Content = dock;
            // A clicked item becomes the active button; the panel's refresh then names it.
            _panel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => _panel.Refresh()));
            // The button's Name, not its text, picks the screen.
            _panel.ActiveItemChanged += (button, text) => Show(((FrameworkElement)button).Name);
            Closing += (s, e) => _content.BeforeLeave();
        }

        public IExplorerController Controller { get; }

        private void Show(string item)
        {
            if (!Screens.TryGetValue(item, out var screen))
                return;
            _content.ChangeContent(screen.Assembly, screen.Class, screen.IsWpf);
            // A view model is only set when the view is found in DicUI under its class name and
            // has none yet, so a view that already has one keeps it.
            if (screen.ViewModel != null && _content.DicUI.TryGetValue(screen.Class, out var ui) && ui is FrameworkElement view && view.DataContext == null)
                view.DataContext = screen.ViewModel();
            // Runs after the view model is set, so the tool starts with its bindings in place.
            _content.InitializeToolContext();
            _content.EnterTool();
        }

        public void SetStatusBarText(string text) => _status.Text = text;

        public void SetWarningText(string text) => _warning.Text = text;

        public void SwitchToSettings_LicenseSetting()
        {
            // The content page is switched after the settings item is activated.
            _panel.Activate("settingWPF");
            _content.SwitchToPage("License");
        }

        public void SwitchToSettings_DatabaseConnection(bool disableCommonWork = false)
        {
            _panel.Activate("settingWPF");
            _content.SwitchToPage("Database Connection");
            // Common work is only disabled when asked; the default leaves it enabled.
            if (disableCommonWork)
                Controller.DisableCommonWork();
        }
    }
}
