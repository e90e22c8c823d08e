/*
 * Backs an application menu view with bindable state. That state is a list of vessel folders found
 * under the ship directory, up to six recent .sthx workspaces from the plugin storage service, and
 * flags that enable creating a workspace or opening in Notepad++. Construction starts the
 * asynchronous workspace search and checks the registry for Notepad++, so WorkspaceCollection may
 * still be null right after the constructor returns. The WorkspaceDir and WorkspaceName setters
 * pass their values to AppCommands, which the constructor creates. GetVessels is not called here
 * and must be called separately to fill VesselCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using Sesam.Hullshape.Translator.ApplicationMenu.Commands;
using Sesam.Hullshape.Translator.ApplicationMenu.Helpers;
using log4net;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Nauticus.Hull.Basis;


namespace Sesam.Hullshape.Translator.ApplicationMenu.ViewModel
{
    public class ApplicationMenuViewModel : Observable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public ApplicationMenuCommands AppCommands { get; set; }
        private string _vesselID;
        private string _workspaceDir;
        private string _workspaceName;
        private bool _enableNewWorkspace;
        private bool _enableOpenIn;
        private ObservableCollection<string> _vesselCollection;
        private ObservableCollection<GetFilesHelper> _workspaceCollection;     
       
        /// <summary>
        /// Both lists live as long as the object and are never cleared, so each call to GetVessels
        /// or GetSthxFiles appends to what earlier calls collected.
        /// </summary>
        private readonly List<GetFilesHelper> getFilesInJobs = new List<GetFilesHelper>();
        private readonly List<GetFilesHelper> getFilesInFolders = new List<GetFilesHelper>();
      

        public ApplicationMenuViewModel()
        {
            _enableNewWorkspace = false;
            _enableOpenIn = false;
            _vesselID = "";
            _workspaceName = "";
            _workspaceDir = "";
            // GetSthxFiles is async void: it runs until its first await and then returns, so the
            // constructor carries on while the search is pending and the collection is assigned
            // later.
            GetSthxFiles();
            AppCommands = new ApplicationMenuCommands();
            // The first call checks the Uninstall key directly under SOFTWARE, and only a match
            // there turns EnableOpenIn on; the Wow6432Node check below leaves the flag false
            // either way.
            var npPP = IsProgramInstalled("Notepad++", true);
            if (npPP.Equals(true))
            {
                _enableOpenIn = true;
                return;
            }
            else if (IsProgramInstalled("Notepad++", false).Equals(true))
            {
                _enableOpenIn = false;
            }
        }
        public string VesselID
        {
            get { return _vesselID; }
            set
            {
                _vesselID = value;
                RaisePropertyChanged("VesselID");
            }
        }
        public string WorkspaceDir
        {
            get { return _workspaceDir; }
            set
            {
                _workspaceDir = value;
                RaisePropertyChanged("WorkspaceDir");
                // Both branches pass the value on, so AppCommands receives the directory even when
                // it is null or empty.
                if (!string.IsNullOrEmpty(_workspaceDir))
                {
                    AppCommands.WorkspaceDir = value;
                    return;
                }
                AppCommands.WorkspaceDir = value;
            }
        }
        public string WorkspaceName
        {
            get { return _workspaceName; }
            set
            {
                _workspaceName = value;
                RaisePropertyChanged("WorkspaceName");
                // A non-empty name enables creating a workspace and a null or empty one disables
                // it; either way the name is forwarded and EnableNewWorkspace is announced by
                // hand, since the field is set directly instead of through its setter.
                if (!string.IsNullOrEmpty(_workspaceName))
                {
                    _enableNewWorkspace = true;
                    AppCommands.WorkspaceName = value;
                    RaisePropertyChanged("EnableNewWorkspace");
                    return;
                }
                _enableNewWorkspace = false;
                AppCommands.WorkspaceName = value;
                RaisePropertyChanged("EnableNewWorkspace");
            }
        }
        public bool EnableNewWorkspace
        {
            get { return _enableNewWorkspace; }
            set
            {
                _enableNewWorkspace = value;
                RaisePropertyChanged("EnableNewWorkspace");
            }
        }
        public bool EnableOpenIn
        {
            get { return _enableOpenIn; }
            set
            {
                _enableOpenIn = value;
                RaisePropertyChanged("EnableOpenIn");
            }
        }
        public ObservableCollection<string> VesselCollection
        {
            get { return _vesselCollection; }
            set
            {
                _vesselCollection = value;
                RaisePropertyChanged("VesselCollection");
            }
        }
        public ObservableCollection<GetFilesHelper> WorkspaceCollection
        {
            get { return _workspaceCollection; }
            set
            {
                _workspaceCollection = value;
                RaisePropertyChanged("WorkspaceCollection");
            }
        }
        /// <summary>
        /// For each direct subfolder of the ship directory that holds at least one top-level .xml
        /// file, builds a GetFilesHelper from the first such file and republishes VesselCollection
        /// from every entry gathered so far; subfolders without XML files are skipped.
        /// </summary>
        public void GetVessels()
        {
            var workspace = HullPath.ShipDir();
            var dir = new DirectoryInfo(workspace);
            foreach (var sub in dir.GetDirectories())
            {
                var files = sub.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
                if (files.Length > 0)
                {
                    var path = files[0].FullName;
                    // Splitting the full path on the ship directory keeps the part after it: with
                    // ship directory C:\Ships and file C:\Ships\V1\V1.hull.xml, tmp2 is
                    // \V1\V1.hull.xml and its directory name \V1 becomes both name and address.
                    var tmp1 = path.Split(new[] { workspace }, StringSplitOptions.RemoveEmptyEntries);
                    var tmp2 = tmp1[0];
                    var templatePath = System.IO.Path.GetFileName(path);
                    if (templatePath != null)
                    {
                        // The file name is split on dots, so V1.hull.xml gives template V1 and
                        // description hull, while V1.xml gives description xml; index 1 exists
                        // because the search pattern requires an extension.
                        var templatePart = templatePath.Split(".".ToCharArray());
                        // get the folder owner
                        var getFolderSecurity = System.IO.Directory.GetAccessControl(path);
                        // The owner is read from the XML file's own security descriptor, since
                        // path is the file path, and translated to an NT account name.
                        var getOwner = getFolderSecurity.GetOwner(typeof(NTAccount));
                        var owner = getOwner.ToString();
                        var folderOwner = owner;
                        // Any owner containing system, ignoring case, such as NT AUTHORITY\SYSTEM,
                        // is shown simply as System.
                        if (owner.ToLower().Contains("system"))
                        {
                            folderOwner = "System";
                        }
                        var fh = new GetFilesHelper()
                        {
                            fileName = System.IO.Path.GetDirectoryName(tmp2),
                            fileAdress = System.IO.Path.GetDirectoryName(tmp2),
                            fileDescription = templatePart[1],
                            fileTemplate = templatePart[0],
                            fileDate = System.IO.Directory.GetCreationTime(path),
                            fileAccess = Directory.GetLastWriteTime(path),
                            fileOwner = folderOwner
                        };
                        // A new collection is built from all gathered entries after each match and
                        // assigned whole, so the view gets a replaced collection per vessel rather
                        // than per-item change events.
                        var vesselCollection = new ObservableCollection<string>();
                        getFilesInJobs.Add(fh);
                        foreach (var ticker in getFilesInJobs)
                        {
                            vesselCollection.Add(ticker.fileName);
                        }
                        VesselCollection = vesselCollection;
                        RaisePropertyChanged("VesselCollection");
                    }
                }
            }
        }
   

        /// <summary>
        /// Searches client storage for .sthx items and publishes up to six of them as
        /// WorkspaceCollection; failures inside the try block, including an item with an empty
        /// History, are printed to the console and logged, and the collection is then left as it
        /// was.
        /// </summary>
        public async void GetSthxFiles()
        {
            var storage = ServiceContainer.Current.Resolve<IPluginStorageService>();
            try
            {               
                // The resolved service is cast to the concrete PluginStorageService to reach
                // FindOnClient; any other implementation throws InvalidCastException, which the
                // catch below handles.
                IList<IStorageItem> findItems = await ((PluginStorageService)storage).FindOnClient(".sthx");
                var items = findItems;
                var workspaceCollection = new ObservableCollection<GetFilesHelper>();
                workspaceCollection.Clear();
                // The items are ordered newest first before Take(6), so the six entries are the six
                // most recent ones FindOnClient returns. The sort then orders the collected entries.
                foreach (var item in items.OrderByDescending(i => i.History[i.History.Count - 1].DateTime).Take(6))
                {
                    // Date and owner come from the last History entry, taken as the latest change;
                    // description and template stay unset for workspaces.
                    var fh = new GetFilesHelper()
                    {
                        fileName = item.FileName,
                        fileAdress = item.RelativePath,
                        fileDate = item.History[item.History.Count - 1].DateTime,
                        fileOwner = item.History[item.History.Count - 1].Signature
                    };
                    getFilesInFolders.Add(fh);                   
                }
                getFilesInFolders.Sort((x, y) => y.fileDate.CompareTo(x.fileDate));
                foreach (var sort in getFilesInFolders)
                {
                    // Entries are copied into new helper objects, so changes to items in the
                    // published collection do not reach the accumulated list.
                    workspaceCollection.Add(new GetFilesHelper()
                            {
                                fileName = sort.fileName,
                                fileAdress = sort.fileAdress,
                                fileDate = sort.fileDate,
                                fileDescription = sort.fileDescription,
                                fileOwner = sort.fileOwner,
                                fileTemplate = sort.fileTemplate
                            });
                  
                }
                workspaceCollection.Reverse();
                WorkspaceCollection = workspaceCollection;
            }
            catch (Exception exc)
            {
                Console.WriteLine("Could not find any Sesam Hull Translator jobs on this computer! " + exc.Message);

                Log.Error(exc);
            }
        }
        /// <summary>
        /// Scans every subkey of an HKLM Uninstall key and returns true at the first whose
        /// DisplayName equals displayName ignoring case; a missing key, subkeys without DisplayName
        /// or no match give false. x86Platform true selects the key directly under SOFTWARE, false
        /// the one under Wow6432Node.
        /// </summary>
        public bool IsProgramInstalled(string displayName, bool x86Platform)
        {
            string registryPackage;
            if (x86Platform)
                registryPackage = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            else
                registryPackage = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

            using (var parent = Registry.LocalMachine.OpenSubKey(registryPackage))
            {
                if (parent == null)
                    return false;

                // Select opens subkeys lazily one at a time, and the finally block disposes each
                // one, also when the loop returns true.
                foreach (var programSubKey in parent.GetSubKeyNames().Select(parent.OpenSubKey))
                {
                    try
                    {
                        // The comparison is on the whole string: Notepad++ matches NOTEPAD++ but
                        // not Notepad++ (64-bit).
                        if (programSubKey != null && programSubKey.GetValue("DisplayName") != null
                            && programSubKey.GetValue("DisplayName").ToString().ToUpper().Equals(displayName.ToUpper()))
                        {
                            return true;
                        }
                    }
                    finally
                    {
                        if (programSubKey != null)
                            programSubKey.Dispose();
                    }
                }
            }
            return false;
        }
    }
}
