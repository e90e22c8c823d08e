/*
 * Backs a settings screen: it loads values from the configuration file, the stored application
 * settings and, when online, the business layer through Utility, and exposes them as bindable
 * properties and commands. Many setters write through at once, either to the application settings
 * via SetProperty or to Utility, and raise change notifications, so an edit is persisted without
 * waiting for SaveChanges. Paired flags such as deny/warn, server/SQLite and license
 * success/failure are kept opposite by their setters. SaveChanges repeats the writes in one pass,
 * gated by online state and the logged-on user's admin flags, and then starts a background save.
 * Commands open dialogs for folders, the logo file, the icon library and the license manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    public class SettingsViewModel : SimpleNotifyPropertyChangeBase
    {
        /// <summary>
        /// Kept opposite to _isWarn by both setters; the offline branch of LoadDataFromDatabase
        /// writes these fields directly so the setters' write-through is skipped.
        /// </summary>
        private bool _isDeny;
        private bool _isWarn;
        private string _defaultProjectTitle;
        /// <summary>
        /// Zero means unset; the getter replaces it with 10000 on first read, and the drawing limit
        /// below follows the same rule.
        /// </summary>
        private int _maximumAllowedAttachmentSize;
        private int _maximumAllowedDrawingSize;
        private bool _isShowConfigurationAtStartup;
        private string _tempPath;
        private bool _isServerDatabase;
        private bool _isSqliteDatabase;
        private SqlServerSettingsViewModel _sqlServerSettings;
        private SqliteSettingsViewModel _sqliteSettings;
        private string _toolCheckoutPath;
        private string _companyName;
        private string _logoIconFile;
        private bool _isAutoRecoveryEnabled;
        private int _autoRecoveryInterval;
        private string _autoRecoveryPath;
        /// <summary>
        /// A copy of AutoRecovery.Current.RecoveryFiles for the view, rebuilt from the shared list
        /// after an entry is cleared.
        /// </summary>
        private ObservableCollection<AutoRecoveryFile> _autoRecoveryFiles;
        private AutoRecoveryFile _selectedAutoRecoveryFile;
        private bool _licenseFailed;
        /// <summary>
        /// Starts true while _licenseFailed starts false, matching the opposite pairing that the
        /// LicenseSuccessful setter keeps.
        /// </summary>
        private bool _licenseSuccessful = true;
        /// <summary>
        /// Blocks a second license-manager launch; ActivateLicenseManager clears it and it is set
        /// back when the user declines or when the license manager calls back.
        /// </summary>
        private bool _isActivateLicensesAccessible = true;
        private ICommand _showIconLibraryDialogCommand;
        private ICommand _changeTempPathCommand;
        private ICommand _changeToolCheckoutPathCommand;
        private ICommand _changeLogoIconFileCommand;
        private ICommand _resetLogoIconFileCommand;
        private ICommand _changeAutoRecoveryPathCommand;
        private ICommand _exploreAutoRecoverModelsCommand;
        private ICommand _clearAutoRecoverModelsCommand;
        private ICommand _activateLicenseManagerCommand;

        /// <summary>
        /// Chooses the database mode from the configured data source type, compared
        /// case-insensitively with "EntityFramework"; any other value, null included, selects
        /// SQLite. Going through the property setters rather than the fields is what builds or
        /// refreshes the matching settings sub-view-model.
        /// </summary>
        public void LoadDataFromConfigurationFile()
        {
            if (string.Compare(ConfigurationHelper.GetDataSourceType(), "EntityFramework", true) == 0)
            {
                IsServerDatabase = true;
            }
            else
            {
                IsSqliteDatabase = true;
            }
        }

        /// <summary>
        /// Fills the local-only settings from the application settings, with fallbacks when a
        /// stored string is null. Each assignment runs its setter, so most of these values are
        /// written straight back to the settings store; the ToolCheckoutPath setter shows a warning
        /// box and stores an empty path if the saved folder no longer exists.
        /// </summary>
        public void LoadDataFromSystemSettings()
        {
            DefaultProjectTitle = Settings.Default.ProjectTitleDefaultText ?? "New Project";
            ToolCheckoutPath = Settings.Default.ToolCheckOutPath ?? @"C:\MELVENIX";
            IsAutoRecoveryEnabled = Settings.Default.AutoRecovery;
            // AutoRecoveryTime is stored as a decimal and the cast truncates, e.g. 2.9 becomes 2;
            // a result of 0 or less is shown but not written back by the setter.
            AutoRecoveryInterval = (int)Settings.Default.AutoRecoveryTime;
            IsShowConfigurationAtStartup = Settings.Default.ShowConfigDialog;

            // A null, empty or whitespace-only folder falls back to AutoRecovery.DefaultFolder;
            // the setter then saves the chosen folder and hands it to AutoRecovery.Current.
            AutoRecoveryPath = string.IsNullOrEmpty(Settings.Default.AutoRecoveryFolder?.Trim())
                                ? AutoRecovery.DefaultFolder
                                : Settings.Default.AutoRecoveryFolder;
            // Copy the file collection to new observable collection in case the bottom method overwrite it.
            if (AutoRecovery.Current.RecoveryFiles != null && AutoRecovery.Current.RecoveryFiles.Count > 0)
            {
                // Only a non-empty list replaces the view collection, and the setter then selects
                // its first entry; otherwise the current collection is kept.
                AutoRecoveryFiles = new ObservableCollection<AutoRecoveryFile>(AutoRecovery.Current.RecoveryFiles);
            }

            // Shows this process's effective temp folder, which does not reflect a user-level TEMP
            // change made by ChangeTempPath until the application is started again.
            TempPath = Path.GetTempPath();
            string logoFle = Settings.Default.LogoFile;
            // A missing logo file is shown as empty, and because the LogoIconFile setter saves its
            // value, the stale path is cleared from the settings too.
            if (logoFle != null && File.Exists(logoFle))
            {
                LogoIconFile = logoFle;
            }
            else
            {
                LogoIconFile = string.Empty;
            }
        }

        /// <summary>
        /// Reads the business-layer limits, the deny/warn choice and the company name. When online
        /// the values go through the setters, so each one is also sent straight back to Utility; a
        /// stored size of 0 becomes 10000, e.g. an attachment limit of 0 is shown and written back
        /// as 10000.
        /// </summary>
        public void LoadDataFromDatabase()
        {
            if (!IsOnline)
            {
                // These assignments set the fields directly, so nothing is written back through
                // Utility while offline. Deny is shown, and the zero sizes are shown as 10000 by the getters.
                _isDeny = true;
                _isWarn = false;
                _maximumAllowedAttachmentSize = 0;
                _maximumAllowedDrawingSize = 0;
                _companyName = string.Empty;
                OnPropertyChanged("IsDeny");
                OnPropertyChanged("IsWarn");
                OnPropertyChanged("MaximumAllowedAttachmentSize");
                OnPropertyChanged("MaximumAllowedDrawingSize");
                OnPropertyChanged("CompanyName");
                return;
            }
            // A deny/warn code of 0 means deny and any other code means warn, matching the 0 and 1
            // that the setters write.
            IsDeny = Utility.GetDenyWarn() == 0;
            var ms = (int)Utility.GetMaximumAttachmentSize();
            MaximumAllowedAttachmentSize = ms == 0 ? 10000 : ms;
            ms = (int)Utility.GetMaximumDrawingSize();
            MaximumAllowedDrawingSize = ms == 0 ? 10000 : ms;
            CompanyName = Utility.GetCompanyName();
        }

        /// <summary>
        /// Does nothing offline. Otherwise it saves the local settings in one batch, then the
        /// business-layer values the current user may change, and finally starts a background save.
        /// With no logged-on user the local settings are still saved, but Utility is not touched
        /// and no background save runs.
        /// </summary>
        public void SaveChanges()
        {
            if (!IsOnline) return;
            Settings config = Settings.Default;
            config.ToolCheckOutPath = ToolCheckoutPath;
            config.ProjectTitleDefaultText = DefaultProjectTitle;
            config.ShowConfigDialog = IsShowConfigurationAtStartup;
            config.AutoRecovery = IsAutoRecoveryEnabled;
            config.LogoFile = LogoIconFile;
            config.Save();
            IEmployee user = Utility.LogonUser;
            if (user == null)
            {
                return;
            }

            // In SQLite mode any user may set the size limits and deny/warn; on a server database
            // only a tool admin may.
            if (user.IsToolAdmin|| ObjectContainer.CurrentMode == ConnectionMode.Sqlite)
            {
                Utility.SetMaximumAttachmentSize(MaximumAllowedAttachmentSize);
                Utility.SetMaximumDrawingSize(MaximumAllowedDrawingSize);
                // Warn is stored as 1 and deny as 0.
                Utility.SetDenyWarn(!IsDeny ? 1 : 0);
            }

            // The company name has its own gate: an organisation admin, or SQLite mode.
            if (user.IsOrgAdmin || ObjectContainer.CurrentMode == ConnectionMode.Sqlite)
            {
                Utility.SetCompanyName(CompanyName);
            }
            Utility.BackgroundSaving.Save("SettingsViewModel.SaveChanges");
            return;
        }

        /// <summary>
        /// Checked in order: SQLite mode grants admin to everyone, being offline denies it, and
        /// otherwise the logged-on user's tool-admin flag decides; a missing user counts as not
        /// admin. SqlServerSettings raises this name again after its IsSetAdminCompleted event.
        /// </summary>
        public bool IsAdminUser
        {
            get
            {
                if (ObjectContainer.CurrentMode == ConnectionMode.Sqlite)
                {
                   return true; 
                }

                if (!IsOnline)
                {
                    return false;
                }

                IEmployee user = Utility.LogonUser;
                if (user != null && user.IsToolAdmin)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Setting either flag forces the other to the opposite value and sends the choice to
        /// Utility at once, even when it is unchanged; both property names are raised so both
        /// bindings refresh.
        /// </summary>
        public bool IsDeny
        {
            get { return _isDeny; }
            set
            {
                _isDeny = value;
                _isWarn = !value;
                // Save value to BL:
                Utility.SetDenyWarn(!_isDeny ? 1 : 0);
                OnPropertyChanged("IsDeny");
                OnPropertyChanged("IsWarn");
            }
        }

        /// <summary>
        /// Mirror of IsDeny: setting warn to true writes code 1, setting it to false writes 0.
        /// </summary>
        public bool IsWarn
        {
            get { return _isWarn; }
            set
            {
                _isWarn = value;
                _isDeny = !value;
                // Save value to BL:
                Utility.SetDenyWarn(!_isDeny ? 1 : 0);
                OnPropertyChanged("IsWarn");
                OnPropertyChanged("IsDeny");
            }
        }

        /// <summary>
        /// The getter falls back to "New Project" and caches it. The setter ignores null, empty and
        /// unchanged values (case-sensitive comparison), so those cause no settings write and no
        /// notification; any other value is saved under the ProjectTitleDefaultText key.
        /// </summary>
        public string DefaultProjectTitle
        {
            get { return _defaultProjectTitle ?? (_defaultProjectTitle = "New Project"); }
            set
            {
                if (string.IsNullOrEmpty(value) || string.Compare(_defaultProjectTitle, value, false) == 0)
                {
                    return;
                }
                _defaultProjectTitle = value;
                SetProperty("ProjectTitleDefaultText", value);
                OnPropertyChanged("DefaultProjectTitle");
            }
        }

        /// <summary>
        /// Depends on IsServerDatabase, which is why that setter raises this name as well.
        /// </summary>
        public string DatabaseSettingsLabel
        {
            get
            {
                if (IsServerDatabase)
                {
                    return "Database Settings: (Only Admin users can modify)";
                }
                return "Database Settings:";
            }
        }
        /// <summary>
        /// The getter turns a zero limit into 10000 and keeps it. The setter stores any value as
        /// given and passes it to Utility immediately.
        /// </summary>
        public int MaximumAllowedAttachmentSize
        {
            get
            {
                if (_maximumAllowedAttachmentSize == 0)
                {
                    _maximumAllowedAttachmentSize = 10000;
                }
                return _maximumAllowedAttachmentSize;
            }
            set
            {
                _maximumAllowedAttachmentSize = value;
                Utility.SetMaximumAttachmentSize(value);
                OnPropertyChanged("MaximumAllowedAttachmentSize");
            }
        }

        /// <summary>
        /// Same rules as the attachment limit: 0 reads as 10000, and every set is forwarded to
        /// Utility.
        /// </summary>
        public int MaximumAllowedDrawingSize
        {
            get
            {
                if (_maximumAllowedDrawingSize == 0)
                {
                    _maximumAllowedDrawingSize = 10000;
                }
                return _maximumAllowedDrawingSize;
            }
            set
            {
                _maximumAllowedDrawingSize = value;
                Utility.SetMaximumDrawingSize(value);
                OnPropertyChanged("MaximumAllowedDrawingSize");
            }
        }

        /// <summary>
        /// Every set is saved to the ShowConfigDialog setting at once.
        /// </summary>
        public bool IsShowConfigurationAtStartup
        {
            get { return _isShowConfigurationAtStartup; }
            set
            {
                _isShowConfigurationAtStartup = value;
                SetProperty("ShowConfigDialog", value);
                OnPropertyChanged("IsShowConfigurationAtStartup");
            }
        }

        /// <summary>
        /// For display only; the setter neither saves the value nor changes the environment, which
        /// is done in ChangeTempPath.
        /// </summary>
        public string TempPath
        {
            get { return _tempPath ?? (_tempPath = string.Empty); }
            set {
                _tempPath = value;
                OnPropertyChanged("TempPath");
            }
        }

        /// <summary>
        /// Setting this flips the SQLite flag without running its setter, refreshes the label, and
        /// loads the server connection string into SqlServerSettings, whose getter creates that
        /// view-model on first use. The connection string is applied on every set, including a set
        /// to false.
        /// </summary>
        public bool IsServerDatabase
        {
            get { return _isServerDatabase; }
            set
            {

                _isServerDatabase = value;
                _isSqliteDatabase = !value;
                OnPropertyChanged("IsServerDatabase");
                OnPropertyChanged("IsSqliteDatabase");
                OnPropertyChanged("DatabaseSettingsLabel");
                SqlServerSettings.SetConnectionString(ConfigurationHelper.GetEFConnectionString(false));
            }
        }

        /// <summary>
        /// Setting this flips the server flag without running its setter. The first set builds the
        /// SQLite view-model from the SqliteConnectionString app setting, with an empty fallback
        /// and apply enabled; later sets call InitializeVacuumHandler on the existing one instead.
        /// Both happen even when the value is false.
        /// </summary>
        public bool IsSqliteDatabase
        {
            get { return _isSqliteDatabase; }
            set
            {
                _isSqliteDatabase = value;
                _isServerDatabase = !value;
                OnPropertyChanged("IsSqliteDatabase");
                OnPropertyChanged("IsServerDatabase");
                if (SqliteSettings == null)
                {
                    SqliteSettings = new SqliteSettingsViewModel(ConfigurationHelper.GetAppSettingFromMachineryConfig("SqliteConnectionString", string.Empty)) { IsApplyEnabled = true };
                }
                else
                {
                    SqliteSettings.InitializeVacuumHandler();
                }

            }
        }

        /// <summary>
        /// Created on first access; the handler attached here raises IsAdminUser after an admin has
        /// been set, so bindings on it refresh. An instance assigned through the setter gets no
        /// such handler.
        /// </summary>
        public SqlServerSettingsViewModel SqlServerSettings
        {
            get
            {
                if (_sqlServerSettings == null)
                {
                    _sqlServerSettings = new SqlServerSettingsViewModel();
                    _sqlServerSettings.IsSetAdminCompleted += () =>
                    {
                        OnPropertyChanged("IsAdminUser");
                    };
                }
                return _sqlServerSettings;
            }
            set
            {
                _sqlServerSettings = value;
                OnPropertyChanged("SqlServerSettings");
            }
        }

        public SqliteSettingsViewModel SqliteSettings
        {
            get { return _sqliteSettings; }
            set
            {
                _sqliteSettings = value;
                OnPropertyChanged("SqliteSettings");
            }
        }

        /// <summary>
        /// Read from OfflineService on every access, so it reflects the current state rather than a
        /// value captured at load time.
        /// </summary>
        public bool IsOnline => !OfflineService.IsOffline;

        private ConnectionMode ConnectionMode => IsServerDatabase ? ConnectionMode.EntityFramework : ConnectionMode.Sqlite;

        public string CheckoutPathDescription
        {
            get
            {
                return "The Tool Library can be filled with in-house calculation tools (typically spreadsheets). You have to check out (open for edit) a tool before it is subject to changes. The check out path can be entered in the field below.";
            }
        }

        /// <summary>
        /// The getter falls back to the stored setting, then to empty. In the setter &amp;&amp;
        /// binds before ||, so the first branch runs for a blank value, or for a missing folder
        /// after its OK-only warning box; that branch saves an empty path yet keeps the typed value
        /// on screen. An existing folder is saved as given, and an ArgumentException from
        /// DirectoryInfo, such as for invalid path characters, is reported and leaves the value
        /// unchanged.
        /// </summary>
        public string ToolCheckoutPath
        {
            get { return _toolCheckoutPath ?? (_toolCheckoutPath = Settings.Default.ToolCheckOutPath ?? string.Empty); }
            set
            {
                try
                {
                    // Check if the path exist:  
                    if (string.IsNullOrWhiteSpace(value) || !new DirectoryInfo(value).Exists && MessageBoxResult.OK == System.Windows.MessageBox.Show("The following folder does not exist:\n" + value, "Set path", MessageBoxButton.OK, MessageBoxImage.Warning))
                    {
                        SetProperty("ToolCheckOutPath", string.Empty);
                        _toolCheckoutPath = value;
                        OnPropertyChanged("ToolCheckoutPath");
                    }
                    else
                    {
                        // Save new value to viewmodel
                        _toolCheckoutPath = value;
                        // Save new value to backend:
                        SetProperty("ToolCheckOutPath", value);
                        OnPropertyChanged("ToolCheckoutPath");
                    }
                }
                catch (ArgumentException e)
                {
                    System.Windows.MessageBox.Show(e.Message, "Set path", MessageBoxButton.OK, MessageBoxImage.Warning);

                }
            }
        }

        /// <summary>
        /// Every set is sent to Utility at once; SaveChanges sends it again only for organisation
        /// admins or in SQLite mode.
        /// </summary>
        public string CompanyName
        {
            get { return _companyName ?? (_companyName = string.Empty); }
            set
            {
                _companyName = value;
                Utility.SetCompanyName(value);
                OnPropertyChanged("CompanyName");
            }
        }

        /// <summary>
        /// Empty means no custom logo; every set, empty included, is saved to the LogoFile setting.
        /// </summary>
        public string LogoIconFile
        {
            get { return _logoIconFile ?? (_logoIconFile = string.Empty); }
            set
            {
                _logoIconFile = value;
                SetProperty("LogoFile", value);
                OnPropertyChanged("LogoIconFile");
            }
        }

        /// <summary>
        /// Held in memory only; it reaches the AutoRecovery setting when SaveChanges runs online.
        /// </summary>
        public bool IsAutoRecoveryEnabled
        {
            get { return _isAutoRecoveryEnabled; }
            set
            {
                _isAutoRecoveryEnabled = value;
                OnPropertyChanged("IsAutoRecoveryEnabled");
            }
        }
        /// <summary>
        /// The view is always notified, but only a positive interval is saved and applied to
        /// AutoRecovery.Current, so e.g. 0 or -5 appear on screen yet leave both the setting and
        /// the running interval unchanged. Failures in that step are swallowed.
        /// </summary>
        public int AutoRecoveryInterval
        {
            get { return _autoRecoveryInterval; }
            set
            {
                _autoRecoveryInterval = value;
                OnPropertyChanged("AutoRecoveryInterval");
                
                if (value > 0)
                {
                    try
                    {
                        SetProperty("AutoRecoveryTime", (decimal)value);
                        AutoRecovery.Current.Interval = value;
                    }
                    catch
                    {
                    }
                }
            }
        }
        
        /// <summary>
        /// An empty value is shown but not saved. A non-empty one is saved and then handed to
        /// AutoRecovery.Current.Folder; SetProperty reports its own errors, so the empty catch only
        /// hides failures from the AutoRecovery assignment.
        /// </summary>
        public string AutoRecoveryPath
        {
            get { return _autoRecoveryPath ?? (_autoRecoveryPath = string.Empty); }
            set
            {
                _autoRecoveryPath = value;
                OnPropertyChanged("AutoRecoveryPath");

                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        SetProperty("AutoRecoveryFolder", value);
                        AutoRecovery.Current.Folder = AutoRecoveryPath;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The getter never returns null, since it creates an empty collection on demand. Setting a
        /// non-empty collection selects its first item, while an empty or null one leaves the
        /// selection as it was.
        /// </summary>
        public ObservableCollection<AutoRecoveryFile> AutoRecoveryFiles
        {
            get { return _autoRecoveryFiles ?? (_autoRecoveryFiles = new ObservableCollection<AutoRecoveryFile>()); }
            set
            {
                _autoRecoveryFiles = value;
                OnPropertyChanged("AutoRecoveryFiles");
                if (_autoRecoveryFiles != null && _autoRecoveryFiles.Count > 0)
                {
                    SelectedAutoRecoveryFile = _autoRecoveryFiles.First();
                }
            }
        }

        public AutoRecoveryFile SelectedAutoRecoveryFile
        {
            get { return _selectedAutoRecoveryFile; }
            set
            {
                _selectedAutoRecoveryFile = value;
                OnPropertyChanged("SelectedAutoRecoveryFile");
            }
        }

        /// <summary>
        /// Also sets LicenseFailed to the opposite value, so the pair stays consistent when changed
        /// through here.
        /// </summary>
        public bool LicenseSuccessful
        {
            get { return _licenseSuccessful; }
            set
            {
                _licenseSuccessful = value;
                OnPropertyChanged("LicenseSuccessful");
                LicenseFailed = !value;
            }
        }

        public bool LicenseFailed
        {
            get { return _licenseFailed; }
            set
            {
                _licenseFailed = value;
                OnPropertyChanged("LicenseFailed");
            }
        }

        public string LicenseMessage
        {
            get { return "Activate or manage your Nauticus Machinery licences by clicking above button.\r\nBefore activation, please make sure you have prepared appropriate licence access key or server address."; }
        }

        public string LicenseWarningMessage
        {
            get
            {
                return "Note! Nauticus Machinery should be restarted to apply the Licences. \r\nPlease ensure that all active calculations are saved and closed before continuing.";
            }
        }

        public string KnowledgeCenterUri
        {
            get { return "https://downloads.example/knowledge-centre/nauticus-machinery/softwaredownloads/"; }
        }

        /// <summary>
        /// Each command is created once on first access and cached in its field; the CanExecute
        /// lambdas read the matching Can property each time they are evaluated.
        /// </summary>
        public ICommand ShowIconLibraryDialogCommand => _showIconLibraryDialogCommand ?? (_showIconLibraryDialogCommand = new DelegateCommand(ShowIconLibraryDialog, () => CanShowIconLibraryDialog));

        public ICommand ChangeTempPathCommand => _changeTempPathCommand ?? (_changeTempPathCommand = new DelegateCommand(ChangeTempPath, () => CanChangeTempPath));

        public ICommand ChangeToolCheckoutPathCommand => _changeToolCheckoutPathCommand ?? (_changeToolCheckoutPathCommand = new DelegateCommand(ChangeToolCheckoutPath, () => CanChangeToolCheckoutPath));

        public ICommand ChangeLogoIconFileCommand => _changeLogoIconFileCommand ?? (_changeLogoIconFileCommand = new DelegateCommand(ChangeLogoIconFile, () => CanChangeLogoIconFile));

        public ICommand ResetLogoIconFileCommand => _resetLogoIconFileCommand ?? (_resetLogoIconFileCommand = new DelegateCommand(ResetLogoIconFile, () => CanResetLogoIconFile));

        public ICommand ChangeAutoRecoveryPathCommand => _changeAutoRecoveryPathCommand ?? (_changeAutoRecoveryPathCommand = new DelegateCommand(ChangeAutoRecoveryPath, () => CanChangeAutoRecoveryPath));

        public ICommand ExploreAutoRecoverModelsCommand => _exploreAutoRecoverModelsCommand ?? (_exploreAutoRecoverModelsCommand = new DelegateCommand(ExploreAutoRecoverModels, () => CanExploreAutoRecoverModels));

        public ICommand ClearAutoRecoverModelsCommand => _clearAutoRecoverModelsCommand ?? (_clearAutoRecoverModelsCommand = new DelegateCommand(ClearAutoRecoverModels, () => CanClearAutoRecoverModels));

        /// <summary>
        /// Has no CanExecute delegate; repeated launches are blocked inside ActivateLicenseManager
        /// instead.
        /// </summary>
        public ICommand ActivateLicenseManagerCommand => _activateLicenseManagerCommand ?? (_activateLicenseManagerCommand = new DelegateCommand(ActivateLicenseManager));
        /// <summary>
        /// Opens the icon administration window modally; the command allows this only when
        /// IsAdminUser is true.
        /// </summary>
        private void ShowIconLibraryDialog()
        {
            var view = new GALDALOR.NMCP.WorkflowManager.Win.AdminIcons();
            view.ShowDialog();
        }

        /// <summary>
        /// After a folder is chosen and the warning is confirmed, TEMP and TMP are set at user
        /// scope, which affects processes started later, not this one. TempPath is updated so the
        /// view shows the new folder before a restart, and cancelling either dialog changes
        /// nothing.
        /// </summary>
        private void ChangeTempPath()
        {
            var folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            if (folderBrowser.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var messageResult = MessageBox.Show( "Changing the environment viarible %TEMP% can impact on other applications. \r\n\r\nCurrent path: \r\n" + 
                                                         Path.GetTempPath() + "\r\n\r\nNew path:\r\n" + folderBrowser.SelectedPath +
                                                         "\r\n\r\nDo you still want to proceed?", "Change Environment Variable", MessageBoxButton.YesNo,
                                                         MessageBoxImage.Question);
            if (messageResult == MessageBoxResult.Yes)
            {
                Environment.SetEnvironmentVariable("TEMP", folderBrowser.SelectedPath, EnvironmentVariableTarget.User);
                Environment.SetEnvironmentVariable("TMP", folderBrowser.SelectedPath, EnvironmentVariableTarget.User);
                TempPath = folderBrowser.SelectedPath;
                MessageBox.Show("You must restart Nauticus Machinery for the environment variables changes to take effect.\r\n" +
                                "Please save all changes and restart Nauticus Machinery.", "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Starts browsing at the drive root; an accepted folder goes through the ToolCheckoutPath
        /// setter, which checks and saves it.
        /// </summary>
        private void ChangeToolCheckoutPath()
        {
            var folderBrowser = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = "Select folder",
                SelectedPath = @"C:\"
            };
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ToolCheckoutPath = folderBrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Accepts only a .jpg file, in any letter case, of at most 100000 bytes; the extension is
        /// checked again in code rather than relying on the dialog filter alone.
        /// </summary>
        private void ChangeLogoIconFile()
        {
            var openFileDialog = new OpenFileDialog()
            {
                Title = "Select logo file",
                DefaultExt = "jpg",
                Filter = "JPEG files (*.jpg)|*.jpg",
                RestoreDirectory = true,
            };
            var result = openFileDialog.ShowDialog();
            if (result == true)
            {
                Util.UnlockOpenFileDialog(openFileDialog);
                if (Path.GetExtension(openFileDialog.FileName).ToLower() != ".jpg")
                {
                    MessageBox.Show("Only accept jpg file as logo file.\r\n", "Select logo file", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Check if the file is acceptable for BL to use
                var selectedFile = new FileInfo(openFileDialog.FileName);
                // The limit is in bytes, e.g. a file of 100001 bytes is refused while one of
                // 100000 bytes is accepted.
                if (selectedFile.Length > 100000)
                {
                    MessageBox.Show("The maximum size of the logo file is 100 KB. \r\nPlease choose smaller picture file as the logo.", "Select logo file", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Save the setting immediately when a jpg file is selected:
                Settings.Default.LogoFile = selectedFile.FullName;
                Settings.Default.Save();
                // Update logo icon on UI.
                LogoIconFile = selectedFile.FullName;
                // Reads the path back from the settings and applies it to the calculation-tool
                // logo, clearing it again if that fails.
                PreviewLogo();
            }
        }

        /// <summary>
        /// After confirmation, clears the custom logo and saves the path of the bundled default
        /// logo under the install folder. Because LogoIconFile is set to empty first, its setter
        /// briefly saves an empty LogoFile before the default path replaces it.
        /// </summary>
        private void ResetLogoIconFile()
        {
            if (MessageBox.Show("Do you want to reset the logo file?", "Reset logo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                LogoIconFile = string.Empty;
                var progFiles = SystemHelper.GetProgramFilesFolder();
                // If the InstallPath-based string is already a rooted path, Path.Combine returns
                // it as is and the program-files folder is not used.
                var defaultDsrLogo = Path.Combine(progFiles, VersionService.InstallPath +  @"\config\Nauticus_M_48.jpg");
                Settings.Default.LogoFile = defaultDsrLogo;
                Settings.Default.Save();
                PreviewLogo();
            }

        }

        /// <summary>
        /// Clears the shared logo path first, then sets it only when the saved file exists, so a
        /// missing file leaves no logo and LogoIconFile unchanged. If assigning LogoPath throws,
        /// the error is shown and LogoIconFile is cleared, which through its setter also clears the
        /// LogoFile setting.
        /// </summary>
        private void PreviewLogo()
        {
            GALDALOR.NMCP.Common.Win.NMCPCalculationToolBase.LogoPath = string.Empty;
            var logoFile = Settings.Default.LogoFile;
            if (File.Exists(logoFile))
            {
                LogoIconFile = logoFile;
                try
                {
                    GALDALOR.NMCP.Common.Win.NMCPCalculationToolBase.LogoPath = logoFile;
                }
                catch (Exception)
                {
                    MessageBox.Show("The jpeg file you select is corrupt. \r\nPlease select a correct one.", "Select logo", MessageBoxButton.OK, MessageBoxImage.Error);
                    LogoIconFile = string.Empty;
                }

            }
        }
        /// <summary>
        /// Only an existing folder is accepted; the AutoRecoveryPath setter already passes it to
        /// AutoRecovery.Current, and the next line assigns it there once more.
        /// </summary>
        private void ChangeAutoRecoveryPath()
        {
            var folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK && Directory.Exists(folderBrowser.SelectedPath))
            {
                AutoRecoveryPath = folderBrowser.SelectedPath;
                AutoRecovery.Current.Folder = AutoRecoveryPath;
            }
        }

        /// <summary>
        /// Opens the folder through Process.Start with the shell; the path comes from
        /// AutoRecovery.Current rather than from AutoRecoveryPath, so an empty path shown in the
        /// view has no effect here.
        /// </summary>
        private void ExploreAutoRecoverModels()
        {
            var folderPath = AutoRecovery.Current.Folder;
            if (Directory.Exists(folderPath))
            {
                Process.Start(folderPath);
            }
            else
            {
                MessageBox.Show("The folder: " + folderPath + " does not exist.", "Auto-recovery", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Removes the selected entry from the shared recovery list first, then deletes its file
        /// with errors ignored, so the entry is gone even if the file remains. The view collection
        /// is rebuilt from the shared list and the list is saved; setting the rebuilt collection
        /// selects its first remaining item, if any.
        /// </summary>
        private void ClearAutoRecoverModels()
        {
            if (SelectedAutoRecoveryFile == null)
            {
                return;
            }

            // The file path is still read after removal because the selected item itself is held
            // in SelectedAutoRecoveryFile until it is cleared below.
            AutoRecovery.Current.RecoveryFiles.Remove(SelectedAutoRecoveryFile);
            try
            {
                if (File.Exists(SelectedAutoRecoveryFile.FilePath))
                {
                    File.Delete(SelectedAutoRecoveryFile.FilePath);
                }
            }
            catch
            {
            }

            SelectedAutoRecoveryFile = null;
            AutoRecoveryFiles = new ObservableCollection<AutoRecoveryFile>(AutoRecovery.Current.RecoveryFiles);
            AutoRecovery.Current.Save();
        }

        /// <summary>
        /// Allows one launch at a time: the flag is cleared before the warning box and restored if
        /// the user answers No, or when the license manager invokes the callback passed to it.
        /// </summary>
        private void ActivateLicenseManager()
        {            
            if (!_isActivateLicensesAccessible)
            {
                return;
            }

            _isActivateLicensesAccessible = false;
            
            // show warning that NM should be closed and restarted before continuing
            var warningResult = MessageBox.Show("Note! Nauticus Machinery should be restarted to apply the Licences. \r\nPlease ensure that all active calculations are saved and closed before continuing.\r\n\r\nDo you want to proceed?", "Activate Licences", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (warningResult == MessageBoxResult.No)
            {
                _isActivateLicensesAccessible = true;
                return;
            }

            // Start the licence manager
            GALDALOR.NMCP.Common.Win.NorvevoLMDaemon.StartLicenceManager(false, () => { _isActivateLicensesAccessible = true; });
        }

        #region CanExecute

        /// <summary>
        /// Icon library access follows IsAdminUser, so it can change with the connection mode,
        /// online state and logged-on user.
        /// </summary>
        private bool CanShowIconLibraryDialog => IsAdminUser;

        private bool CanChangeTempPath => true;

        private bool CanChangeToolCheckoutPath => true;

        private bool CanChangeLogoIconFile => true;

        private bool CanResetLogoIconFile => true;

        private bool CanSetSaveAutoRecoverModelCycle => true;

        private bool CanChangeAutoRecoveryPath => true;

        private bool CanExploreAutoRecoverModels => true;

        /// <summary>
        /// Enabled only while the view list holds at least one recovery file.
        /// </summary>
        private bool CanClearAutoRecoverModels => AutoRecoveryFiles != null && AutoRecoveryFiles.Count != 0;
        #endregion

        #region helper methods

        /// <summary>
        /// Writes one value into the application settings by key and saves at once. Any exception,
        /// for example from an unknown key or a value of the wrong type, is shown in an error box
        /// instead of being thrown, so callers carry on as if the write had succeeded.
        /// </summary>
        private void SetProperty(string name, object value)
        {
            try
            {
                Settings.Default[name] = value;
                Settings.Default.Save();
            }
            catch (System.Exception exception)
            {
                System.Windows.MessageBox.Show(exception.Message, "Set property failed", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        #endregion
    }
}
