/*
 * Code-behind for an options panel. The constructor fills a theme combo box, copies a client
 * folder to the plugin storage service when one is set, and binds a view model that persists user
 * settings. Five list selection handlers switch which of five stacked panels is visible. Link
 * handlers hand fixed addresses to the shell, and each help button forwards to one method of a
 * shared HelpButtonCommands instance. Choosing a combo box entry makes it the current theme, and
 * the client directory button closes the hosting window before it opens a modal folder picker.
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Themes;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using System.Diagnostics;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for OptionsControl.xaml
    /// </summary>
    public partial class OptionsControl : UserControl
    {
        /// <summary>
        /// One shared instance serves every help button handler below, and each handler calls
        /// exactly one of its Show methods.
        /// </summary>
        private readonly HelpButtonCommands _helpCommands = new HelpButtonCommands();

        /// <summary>
        /// InitializeClientServer reads this field and copies it to the storage service's
        /// ClientRoot only when it is neither null nor empty.
        /// </summary>
        public string LocalClientFolder;

        public OptionsControl()
        {
            // InitializeComponent must run first because ColorSchemes adds items to
            // cmbColorScheme, which InitializeComponent creates.
            InitializeComponent();
            ColorSchemes();
            InitializeClientServer();

            // The view model reads and writes application settings directly, so binding it as
            // DataContext is all the panel needs to show and persist them.
            var viewModel = new OptionsControlViewModel();

            DataContext = viewModel;
        }

        public void InitializeClientServer()
        {
            // The as-cast yields null when the resolved service is not a PluginService, and in
            // that case the storage service is left untouched.
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            if (pluginService != null)
            {
                var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                // A null or empty folder keeps whatever ClientRoot the storage service already
                // has.
                if (!string.IsNullOrEmpty(LocalClientFolder))
                {
                    storageService.ClientRoot = LocalClientFolder;
                }
            }
        }


        /// <summary>
        /// Adds all color schemes to combo box
        /// </summary>
        public void ColorSchemes()
        {
            // The active theme name is added first, so the list opens with it. If it equals one of
            // the named entries below, that name appears twice.
            var themeList = ThemeManager.CurrentTheme;
            cmbColorScheme.Items.Add(themeList);
            cmbColorScheme.Items.Add(ThemeName.VistaAero);
            cmbColorScheme.Items.Add(ThemeName.SunkissedPink);
            cmbColorScheme.Items.Add(ThemeName.WhiteLotus);
            cmbColorScheme.Items.Add(ThemeName.EclipseBlueGlow);
            cmbColorScheme.Items.Add(ThemeName.EclipseGreenGlow);
            cmbColorScheme.Items.Add(ThemeName.EclipseOrangeGlow);
            cmbColorScheme.Items.Add(ThemeName.ForestInBloom);
            cmbColorScheme.Items.Add(ThemeName.Office2007Blue);
            cmbColorScheme.Items.Add(ThemeName.Office2007Silver);
            cmbColorScheme.Items.Add(ThemeName.Office2007Black);
            cmbColorScheme.Items.Add(ThemeName.Office2010Blue);
            cmbColorScheme.Items.Add(ThemeName.Office2010Silver);
            // Plain strings sit beside the ThemeName values. The selection handler turns any item
            // into a theme name with ToString, so both forms are handled the same way.
            cmbColorScheme.Items.Add("SteelBlue");
            cmbColorScheme.Items.Add("Lisa");
            cmbColorScheme.Items.Add("Super");
        }

        /// <summary>
        /// WPF control to show the info in the options control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstInfo_Selected(object sender, RoutedEventArgs e)
        {
            // Each of the five selection handlers shows exactly one stack panel and hides the
            // other four. Hidden, unlike Collapsed, keeps the space of the hidden panels in the
            // layout.
            stckInfo.Visibility = Visibility.Visible;
            stckSupport.Visibility = Visibility.Hidden;
            stckDocumentation.Visibility = Visibility.Hidden;
            stckSettings.Visibility = Visibility.Hidden;
            stckOptions.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// WPF control to show the support in the options control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSupport_Selected(object sender, RoutedEventArgs e)
        {
            stckInfo.Visibility = Visibility.Hidden;
            stckSupport.Visibility = Visibility.Visible;
            stckDocumentation.Visibility = Visibility.Hidden;
            stckSettings.Visibility = Visibility.Hidden;
            stckOptions.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// WPF control to show the documentation in the options control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstDoc_Selected(object sender, RoutedEventArgs e)
        {
            stckDocumentation.Visibility = Visibility.Visible;
            stckInfo.Visibility = Visibility.Hidden;
            stckSupport.Visibility = Visibility.Hidden;
            stckSettings.Visibility = Visibility.Hidden;
            stckOptions.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// WPF control to show the settings in the options control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSettings_Selected(object sender, RoutedEventArgs e)
        {
            stckInfo.Visibility = Visibility.Hidden;
            stckSupport.Visibility = Visibility.Hidden;
            stckDocumentation.Visibility = Visibility.Hidden;
            stckSettings.Visibility = Visibility.Visible;
            stckOptions.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// WPF control to show the adv settings in the options control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstCustomize_Selected(object sender, RoutedEventArgs e)
        {
            stckInfo.Visibility = Visibility.Hidden;
            stckSupport.Visibility = Visibility.Hidden;
            stckDocumentation.Visibility = Visibility.Hidden;
            stckSettings.Visibility = Visibility.Hidden;
            stckOptions.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Open relevant website
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dnvsoftwarelink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Process.Start hands the address to the shell, which opens it in the default browser,
            // and the call returns without waiting.
            System.Diagnostics.Process.Start("http://www.vendor.example/services/software/");
        }

        private void dnvsoftwaresupportlink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/services/software/support/");
        }

        private void dnvsoftwarecustomerportal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This handler opens the portal login page in the default browser in the same way.
            System.Diagnostics.Process.Start("https://emea.salesforce.com/secur/login_portal.jsp?orgId=YOUR_ORG_ID&portalId=YOUR_PORTAL_ID");
        }

        private void dnvsoftwaresupportmail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A mailto address opens the default mail client with the subject line already filled
            // in.
            System.Diagnostics.Process.Start(@"mailto:Software.Support@vendor.example?subject=Support%20Request%20Nauticus%20Hull");
        }

        /// <summary>
        /// Opens the relevant document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInstGuide_Click(object sender, RoutedEventArgs e)
        {
            // The help button handlers have no logic of their own. Each delegates to the matching
            // HelpButtonCommands method, so any change to what a button opens belongs in that
            // class.
            _helpCommands.ShowInstGuide();
        }
        private void btnRelDoc_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowRelDoc();
        }

        private void btnExplHull_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowExplHull();
        }

        private void btnConvJobs_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowConvJobs();
        }
        private void btnRudder_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowRudder();
        }

        private void btnContSec_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowContSec();
        }

        private void btnGlobULS_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowGlobULS();
        }

        private void btnSimpTor_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowSimpTor();
        }

        private void btnSimpFat_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowSimpFat();
        }

        private void btnSectSca_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowSectSca();
        }

        private void btn3DCom_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.Show3DCom();
        }

        private void btn3DHow_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.Show3DHow();
        }

        private void btn3DMan_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.Show3DMan();
        }

        private void btnPulsMan_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowPulsMan();
        }

        private void btnGenCross_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowGenCross();
        }

        private void btnProfEdit_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowProfEdit();
        }

        private void btnDXF_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowDXFImp();
        }

        private void btnCargoHold_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowCargoHold();
        }

        private void btnBuck1A1_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowBuck1A1();
        }

        private void btnBuckBulk_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowBuckBulk();
        }

        private void btnBuckTank_Click(object sender, RoutedEventArgs e)
        {
            _helpCommands.ShowBuckTank();
        }

        /// <summary>
        /// Changes the current theme to what is stated in the combo box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbColorScheme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // BeginUpdate and EndUpdate bracket the change so the theme manager applies it as one
            // batch. The finally block makes sure EndUpdate runs even if setting the theme throws.
            ThemeManager.BeginUpdate();
            try
            {
                // ToString gives the theme name for both ThemeName values and plain string
                // entries.
                ThemeManager.CurrentTheme = cmbColorScheme.SelectedItem.ToString();
            }
            finally
            {
                ThemeManager.EndUpdate();
            }
        }

        /// <summary>
        /// Browse client directory
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClientDir_Click(object sender, RoutedEventArgs e)
        {
            // The window hosting this control is closed before the picker opens, so the options
            // panel is gone while the user picks a folder.
            var win = Window.GetWindow(this);
            win.Close();

            // A fixed-size tool window, centred on screen, hosts a new FolderPickerControl.
            var window = new Window
            {
                Title = "Choose Directory",
                Content = new FolderPickerControl(),
                Height = 600,
                Width = 380,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowStyle = WindowStyle.ToolWindow,
                ResizeMode = ResizeMode.NoResize
            };
            // ShowDialog blocks until the picker window closes, and nothing is read back from it
            // here.
            window.ShowDialog();
        }
    }
}
