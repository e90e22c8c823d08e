/*
 * Serves as the "General" options page: each property reads or writes an application setting in
 * Properties.Settings.Default and saves it as soon as it is set, and the folder properties also
 * push the chosen paths into the plugin storage service's client and server roots. The constructor
 * seeds the local and server folders, the message visibilities and the recent vessel folder list,
 * using whether a workspace is currently open. Setting VesselFolder goes through
 * UpdateVesselAndLocalFolder, which validates the path and probes write access before it assigns
 * LocalFolder. In single-user mode LocalFolder in turn derives the server root beneath the vessel
 * folder. Folder setters ignore paths that are not existing directories, and LocalFolder and
 * ServerFolder also ignore changes while a workspace is open.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.ObjectModel;
using System.IO;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu
{
    /// <summary>
    /// OptionsViewModel recognises this page by its Name "General" and lists it first.
    /// </summary>
    public class GeneralSettingsViewModel :
      GALDALOR.Commons.Plugin.Model.Observable, IOptionsEntryViewModel
  {
    private readonly IPreferencesService preferencesService;
    /// <summary>
    /// These services are resolved from ServiceContainer.Current when the instance is created,
    /// before the constructor body runs, so they must already be registered by then.
    /// </summary>
    private readonly IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
    private readonly IPluginStorageService pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
    private readonly IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
    /// <summary>
    /// Fallback value for LocalFolder, used only when the stored setting is null.
    /// </summary>
    private string _localFolder;
    private string _serverFolder;
    private bool _showDepotInTree;

    /// <summary>
    /// The constructor replaces this initial empty collection, so bindings see the instance built
    /// from the recent-files list.
    /// </summary>
    public ObservableCollection<string> RecentVesselFolders { get; } = new ObservableCollection<string>();

    public GeneralSettingsViewModel(IPreferencesService preferencesService)
    {
      this.preferencesService = preferencesService;
      Name = "General";

      if (!string.IsNullOrEmpty(GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.LocalFolder))
      {
        if (GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.LocalFolder != pluginStorageService.ClientRoot)
        {
          preferencesService.Get<string>(_localFolder, GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.LocalFolder);
        }
        else
        {
          // Assigning through the LocalFolder setter means the value is dropped if it is not an
          // existing directory or a workspace is open; otherwise ClientRoot (and ServerRoot in
          // single-user mode) are updated too.
          LocalFolder = preferencesService.Get<string>(_localFolder, pluginStorageService.ClientRoot);
        }
      }
      else
      {
        LocalFolder = preferencesService.Get<string>(_localFolder, pluginStorageService.ClientRoot);
      }

      // Only multi-user mode keeps a separate server folder; in single-user mode the ServerFolder
      // getter derives the path instead.
      if (PluginStorageService.IsMultiUserEnabled)
        _serverFolder = GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ServerFolder;

      // These three values are computed once here from whether a workspace is open, and they raise
      // no change notification.
      CanShowDepotInTree = workspaceService.CurrentWorkspace != null;
      CloseMessageVisibility = workspaceService.CurrentWorkspace != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
      October2018MessageVisibility = workspaceService.CurrentWorkspace == null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
      // Snapshot of the valid vessel folders at construction; later additions come only from the
      // VesselFolder setter.
      RecentVesselFolders = new ObservableCollection<string>(RecentFilesList.CurrentInstance.ValidVesselFolders);

    }

    public bool AutoLaunch
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.AutoLaunchLastProject;
      }
      set
      {
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.AutoLaunchLastProject = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
      }
    }

    public string HullJobDirectory
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.HullJobDirectory;
      }
      set
      {
        // A path that is not an existing directory is ignored without any message; an accepted one
        // also becomes the storage client root.
        if (!FileHelper.DirectoryExists(value))
          return;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.HullJobDirectory = value;
        pluginStorageService.ClientRoot = GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.HullJobDirectory;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
      }
    }

    public System.Windows.Visibility CloseMessageVisibility { get; set; }
    public System.Windows.Visibility October2018MessageVisibility { get; set; }

        public bool IsEnabled
    {
      // True only when no workspace is open, the same condition the LocalFolder and ServerFolder
      // setters use to accept changes.
      get { return workspaceService.CurrentWorkspace == null; }
    }

    public string LocalFolder
    {
      get
      {
        // The stored setting wins; _localFolder is used only when the setting is null.
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.LocalFolder ?? _localFolder;
      }
      set
      {
        if (!FileHelper.DirectoryExists(value) || workspaceService.CurrentWorkspace != null)
          return;
        // Both the preference store and the settings are saved before the notification fires, so
        // listeners read the persisted value.
        _localFolder = value;
        preferencesService.Set(_localFolder, value);
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.LocalFolder = _localFolder;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
        preferencesService.Save();
        RaisePropertyChanged(() => LocalFolder);
        pluginStorageService.ClientRoot = _localFolder;

        // In single-user mode the server root is derived, e.g. LocalFolder D:\Ships with
        // VesselFolderName Vessels gives D:\Ships\Vessels\_NHServer.
        if (!PluginStorageService.IsMultiUserEnabled)
        {
          pluginStorageService.ServerRoot = Path.Combine(GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.LocalFolder, GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.VesselFolderName, "_NHServer");
          RaisePropertyChanged(() => ServerFolder);
        }
      }
    }

    public string VesselFolder
    {
      get
      {
        // Computed from LocalFolder and the stored folder name; there is no backing field.
        return Path.Combine(LocalFolder, GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.VesselFolderName);
      }
      set
      {
        if (value != VesselFolder)
        {
          UpdateVesselAndLocalFolder(value);

          // Reading VesselFolder again shows whether the update took effect, so a rejected path is
          // not added to the recent list; the notification is raised either way.
          if (value == VesselFolder && !RecentVesselFolders.Contains(value))
          {
            RecentVesselFolders.Add(value);
          }

          RaisePropertyChanged("VesselFolder");
        }
      }
    }

    /// <summary>
    /// Sets vessel folder and local folder
    /// </summary>
    /// <param name="pathVesselsFolder">vessels folder path</param>
    public void UpdateVesselAndLocalFolder(string pathVesselsFolder)
    {
      // Null or blank input is ignored without logging or a message.
      if (string.IsNullOrWhiteSpace(pathVesselsFolder)) return;
      try
      {
        // The DirectoryInfo constructor can throw on an invalid path; the catch below reports
        // that.
        var vesselsDi = new DirectoryInfo(pathVesselsFolder);
        if (!Path.IsPathRooted(pathVesselsFolder))
        {
          LogService.Error($"Relative path can not be used as vessel folder. '{pathVesselsFolder}'", doWriteConsole: true, suppressMessages: false);
          System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, $"Relative path can not be used as vessel folder. '{pathVesselsFolder}'", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }
        else if (vesselsDi.Parent == null)
        {
          // A drive root such as C:\ has no parent, and the parent is what becomes LocalFolder, so
          // roots are rejected.
          LogService.Error($"Path '{pathVesselsFolder}' can not be used as vessel folder.", doWriteConsole: true, suppressMessages: false);
          System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, $"Path '{pathVesselsFolder}' can not be used as vessel folder.", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }
        else if (!vesselsDi.Parent.Exists)
        {
          // Only the parent must already exist; the vessel folder itself is created by the access
          // check if missing.
          LogService.Error("Can't set vessel folder. " + vesselsDi.Parent.FullName + " does not exist.", doWriteConsole: true, suppressMessages: false);
          System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, "Can't set vessel folder. " + vesselsDi.Parent.FullName + " does not exist.", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }
        
        else
        {
          // Throws ApplicationException on failure, which skips every assignment below and lands
          // in the catch.
          CheckAccessToVesselFolder(vesselsDi);
          pluginStorageService.ClientRoot = vesselsDi.Parent.FullName;
          // The folder name is stored before LocalFolder is assigned so that the single-user
          // ServerRoot derived in the LocalFolder setter uses the new name, e.g. D:\Ships\Vessels
          // gives D:\Ships\Vessels\_NHServer.
          GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.VesselFolderName = vesselsDi.Name;
          LocalFolder = vesselsDi.Parent.FullName;
          // The static name on WorkspaceService is kept in step with the stored setting.
          WorkspaceService.VesselsDirectoryName = vesselsDi.Name;

          GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
        }
      }
      catch (Exception ex)
      {
        // Every failure, including the access check, is logged and shown to the user; nothing is
        // rethrown.
        LogService.Error("Can't set vessel folder. '" + pathVesselsFolder + "'." + ex.Message, ex, doWriteConsole: true, suppressMessages: false);
        System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, $"Can't use vessel folder '{pathVesselsFolder}'.\n{ex.Message}", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
      }
    }

    /// <summary>
    /// Check access to vessel folder
    /// </summary>
    /// <param name="di">vessels <see cref="DirectoryInfo"/></param>
    private void CheckAccessToVesselFolder(DirectoryInfo di)
    {
      if (!di.Exists)
      {
        di.Create();
      }

      try
      {
        // Write access is proven by creating and immediately deleting a throwaway subfolder.
        di.CreateSubdirectory("aVesselFolderJustForAccessTest").Delete();
      }
      catch (UnauthorizedAccessException)
      {
        // A permission failure gets its own message; any other failure becomes the generic one
        // below, and the caller shows either message.
        throw new ApplicationException("You are not authorized to create subfolders.");
      }
      catch (Exception)
      {
        throw new ApplicationException("Unable to create subfolder.");
      }
    }

    public string ServerFolder
    {
      get
      {
        // In single-user mode the stored ServerFolder is ignored and the path is always derived
        // from LocalFolder and VesselFolderName.
        if (!PluginStorageService.IsMultiUserEnabled)
          return Path.Combine(GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.LocalFolder, GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.VesselFolderName, "_NHServer");

        // Multi-user mode: the stored setting, falling back to _serverFolder only when it is null.
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ServerFolder ?? _serverFolder;
      }
      set
      {
        if (!FileHelper.DirectoryExists(value) || workspaceService.CurrentWorkspace != null)
          return;
        _serverFolder = value;
        preferencesService.Set(_serverFolder, value);
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ServerFolder = _serverFolder;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
        preferencesService.Save();
        RaisePropertyChanged(() => ServerFolder);
        // In single-user mode the value is still stored, but ServerRoot is left to the LocalFolder
        // setter's derivation.
        if (!PluginStorageService.IsMultiUserEnabled)
          return;
        pluginStorageService.ServerRoot = _serverFolder;
      }
    }

    public bool IsMultiUserEnabled
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.IsMultiUserEnabled;
      }
      set
      {
        // The static flag is updated first because the ServerFolder getter and LocalFolder setter
        // read it to choose the mode.
        PluginStorageService.IsMultiUserEnabled = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.IsMultiUserEnabled = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
        RaisePropertyChanged(() => IsMultiUserEnabled);
      }
    }

    public bool ShowOutputWindow
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ShowOutputWindow;
      }
      set
      {
        // The live plugin configuration is updated as well as the persisted setting.
        PluginServiceConfig.ShowOutputWindow = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ShowOutputWindow = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
        RaisePropertyChanged(() => ShowOutputWindow);
      }
    }

    public bool ShowScriptingWindow
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ShowScriptingWindow;
      }
      set
      {
        PluginServiceConfig.ShowScriptingWindow = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ShowScriptingWindow = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
        RaisePropertyChanged(() => ShowScriptingWindow);
      }
    }

    public bool CanShowDepotInTree { get; set; }

    public bool ShowDepotInTree
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ShowDepotInTree;
      }
      set
      {
        _showDepotInTree = value;
        // One assignment chain writes both the runtime display option and the stored setting.
        DisplayOptions.ShowDepotInTree = GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ShowDepotInTree = _showDepotInTree;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
        // A WorkspaceChanged with All items asks listeners to refresh; CurrentWorkspace may be
        // null here.
        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Unknown, workspaceService.CurrentWorkspace, EnumWorkspaceChangedItem.All));
      }
    }

    public string PrivateRuleBaseLocation
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.PrivateRuleBaseLocation;
      }
      set
      {
        // Ignored unless the path is an existing directory.
        if (!FileHelper.DirectoryExists(value))
          return;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.PrivateRuleBaseLocation = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
      }
    }

    public bool UseEditableCopyOfProfileTable
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.UseEditableCopyOfProfileTable;
      }
      set
      {
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.UseEditableCopyOfProfileTable = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
      }
    }

    public string ProfileTableDirectory
    {
      get
      {
        return GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ProfileTableDirectory;
      }
      set
      {
        // Ignored unless the path is an existing directory.
        if (!FileHelper.DirectoryExists(value))
          return;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.ProfileTableDirectory = value;
        GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings.Default.Save();
      }
    }

    public string Name { get; private set; }

    public bool CanSave()
    {
      // Always true, so this page never blocks the dialog's submit.
      return true;
    }

    public void Save()
    {
      // Only the preference store is saved here, because every setter above already saves its own
      // settings.
      preferencesService.Save();
    }
    
  }
}
