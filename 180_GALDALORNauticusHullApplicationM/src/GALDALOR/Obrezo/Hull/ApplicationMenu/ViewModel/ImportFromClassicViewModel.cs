/*
 * Scans a folder for vessels saved by the classic application, lists vessels already present in
 * the plugin's client storage, and imports one chosen classic vessel on a BackgroundWorker. The
 * constructor picks the start folder after a registry check and scans it, and setting VesselDir
 * rescans. The caller sets VesselFullName and NewVesselId and then calls StartProcess. The worker
 * hands both values to ImportFromClassic, progress reports update ProgressPercentage and Output,
 * and the completion handler closes the workspace on failure or cancellation before raising
 * BackgroundTaskDoneOK or BackgroundTaskFailed. StartEnabled and CancelEnabled mirror whether the
 * worker is busy.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using GALDALOR.Nauticus.Hull.CSA_Plugin.Commands;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Obrezo.Hull.ApplicationMenu.ViewModel
{
    public class ImportFromClassicViewModel : Observable
    {
        /// <summary>
        /// Fallback start folder, kept when the registry check finds no classic installation.
        /// </summary>
        private readonly string _defaultVesselDir = @"C:\Documents\MELVENIX\Obrezo\Vessels";

        private string _vesselDir;
        private string _vesselFullName;
        private ObservableCollection<string> _vesselCollection;
        private ObservableCollection<WorkspaceInfo> _classicVesselCollection;
        private BackgroundWorker _worker;
        private int _progressPercentage;
        private string _output;
        private bool _cancelEnabled = false;
        private string _newVesselId;

        public List<GetFilesHelper> getFilesInFolders = new List<GetFilesHelper>();

        public ImportFromClassicViewModel()
        {
            // Determine default vessel directory
            try
            {
                // An exception from the registry check or the folder lookup is logged and skips
                // the scan, leaving ClassicVesselCollection null; the worker setup below still
                // runs.
                if (IsClassicAvailable())
                {
                    _defaultVesselDir = ExportToClassic.ClassicVesselFolder();
                }

                GetClassicVesselsInDirectory(_defaultVesselDir);
            }
            catch (Exception ex)
            {
                LogService.Error(ex, true);
            }

            #region BackgroundWorker init

            CancelCommand = new DelegateCommand(CancelProcess, CanCancelProcess);

            // DoWork runs on a pool thread, while ProgressChanged and RunWorkerCompleted are
            // raised through the synchronization context that is current when RunWorkerAsync is
            // called, so the bound properties are updated there.
            _worker = new BackgroundWorker();
            _worker.DoWork += worker_DoWork;
            _worker.ProgressChanged += worker_ProgressChanged;
            _worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;

            #endregion
        }

        /// <summary>
        /// Rebuilds ClassicVesselCollection from the immediate subfolders of vesselDir. A subfolder
        /// is listed only if it holds a folder named CSIS and at least one file matching
        /// HullJob.*.xml. Its LastModified is the newest write time among those files, so files
        /// written at 10:00 and 11:00 give 11:00. A null, blank or missing folder yields an empty
        /// list, but _vesselDir is still set to the given value.
        /// </summary>
        public void GetClassicVesselsInDirectory(string vesselDir)
        {
            try
            {
                var vesselCollection = new ObservableCollection<WorkspaceInfo>();
                if (!string.IsNullOrWhiteSpace(vesselDir))
                {
                    var directory = new DirectoryInfo(vesselDir);
                    if (directory.Exists)
                    {
                        // A subfolder that cannot be read is skipped by the catch below, so one
                        // bad folder does not end the whole scan.
                        foreach (var vesselDirectory in directory.GetDirectories())
                        {
                            try
                            {
                                if (vesselDirectory.GetDirectories("CSIS").FirstOrDefault() != null)
                                {
                                    var lastModified = DateTime.MinValue;

                                    var fileInfos = vesselDirectory.GetFileSystemInfos("HullJob.*.xml");
                                    if (fileInfos.Length == 0)
                                    {
                                        continue;
                                    }

                                    foreach (var fileInfo in fileInfos)
                                    {
                                        if (fileInfo.LastWriteTime > lastModified)
                                            lastModified = fileInfo.LastWriteTime;
                                    }

                                    var wsInfo = new WorkspaceInfo
                                    {
                                        Vessel = vesselDirectory.Name,
                                        LastModified = lastModified,
                                        RelPath = vesselDirectory.FullName
                                    };

                                    vesselCollection.Add(wsInfo);
                                }
                            }
                            catch
                            {
                                continue;
                            }
                        }
                    }
                }

                // The field is written directly because the VesselDir setter would call this
                // method again; when the setter is the caller, the notification is raised twice.
                _vesselDir = vesselDir;
                RaisePropertyChanged("VesselDir");
                // Assigning a new collection instead of clearing the old one lets a single
                // property notification refresh bound views.
                ClassicVesselCollection = vesselCollection;
            }
            catch(Exception ex)
            {
                LogService.Error(ex, true);
            }
        }

        /// <summary>
        /// Determines if classic is available by looking through the windows registry.
        /// </summary>
        private bool IsClassicAvailable()
        {
            var regPath = @"SOFTWARE\Wow6432Node\GALDALOR\ObrezoHull";
            // OpenSubKey returns null when the key is absent, which is handled below.
            using (var key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (key == null)
                {
                    return false;
                }

                // Look through all installed versions of Obrezo Hull.                
                foreach (var name in key.GetSubKeyNames())
                {
                    using (var classicKey = key.OpenSubKey(name))
                    {
                        if (classicKey != null)
                        {
                            var path = classicKey.GetValue("ExeFilePath");
                            // The first subkey whose ExeFilePath contains the expected executable
                            // name ends the search with true; the file itself is not checked to
                            // exist.
                            if (path != null && path.ToString().Contains("GALDALOR.BRIX.Explorer.exe"))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fills VesselCollection with the names of the subfolders in the vessels directory under
        /// the storage client root, sorted by name. The prefix length adds one for the separator: a
        /// 12-character vessels path gives 13, so its subfolder path ending in Ship1 becomes Ship1.
        /// A failure is logged and keeps whatever names were gathered before it, possibly none.
        /// </summary>
        public void GetExistingVessels()
        {
            var vessels = new List<string>();
            try
            {
                var pluginSs = ServiceContainer.Current.Resolve<IPluginStorageService>();
                var vesselDir = Path.Combine(pluginSs.ClientRoot, WorkspaceService.VesselsDirectoryName);
                var vesselDirLen = vesselDir.Length + 1;

                if (Directory.Exists(vesselDir))
                {
                    foreach (var dir in Directory.GetDirectories(vesselDir))
                    {
                        vessels.Add(dir.Substring(vesselDirLen));
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Error("Fail to find vessel directories.", ex, false);
            }

            VesselCollection = new ObservableCollection<string>(vessels.OrderBy(i => i));
        }

        /// <summary>
        /// Setting a different value rescans the new folder and replaces ClassicVesselCollection.
        /// </summary>
        public string VesselDir
        {
            get => _vesselDir;
            set
            {
                if (value != _vesselDir)
                {
                    _vesselDir = value;
                    RaisePropertyChanged("VesselDir");
                    GetClassicVesselsInDirectory(_vesselDir);
                }
            }
        }

        /// <summary>
        /// The file name of a classic vessel
        /// </summary>
        public string VesselFullName
        {
            get => _vesselFullName;
            set
            {
                if (value != _vesselFullName)
                {
                    _vesselFullName = value;
                    RaisePropertyChanged("VesselFullName");
                }
            }
        }

        public ObservableCollection<string> VesselCollection
        {
            get => _vesselCollection;
            set
            {
                _vesselCollection = value;
                RaisePropertyChanged("VesselCollection");
            }
        }

        public ObservableCollection<WorkspaceInfo> ClassicVesselCollection
        {
            get => _classicVesselCollection;
            set
            {
                _classicVesselCollection = value;
                RaisePropertyChanged("ClassicVesselCollection");
            }
        }

        public DelegateCommand CancelCommand { get; private set; }

        private int _iterations = 50;

        public int Iterations
        {
            get => _iterations;
            set
            {
                if (_iterations != value)
                {
                    _iterations = value;
                    RaisePropertyChanged("Iterations");
                }
            }
        }

        public int ProgressPercentage
        {
            get => _progressPercentage;
            set
            {
                if (_progressPercentage != value)
                {
                    _progressPercentage = value;
                    RaisePropertyChanged("ProgressPercentage");
                }
            }
        }

        public string Output
        {
            get => _output;
            set
            {
                if (_output != value)
                {
                    _output = value;
                    RaisePropertyChanged("Output");
                }
            }
        }

        private bool _startEnabled = true;
        public bool StartEnabled
        {
            get => _startEnabled;
            set
            {
                if (_startEnabled != value)
                {
                    _startEnabled = value;
                    RaisePropertyChanged("StartEnabled");
                }
            }
        }

        public bool CancelEnabled
        {
            get => _cancelEnabled;
            set
            {
                if (_cancelEnabled != value)
                {
                    _cancelEnabled = value;
                    RaisePropertyChanged("CancelEnabled");
                }
            }
        }

        public string NewVesselId
        {
            get => _newVesselId;
            set
            {
                if (_newVesselId != value)
                {
                    _newVesselId = value;
                    RaisePropertyChanged("NewVesselId");
                }
            }

        }
        public bool CanStartProcess()
        {
            return !_worker.IsBusy;
        }

        /// <summary>
        /// Clears Output, then starts the worker only if it is idle, so a call during a run only
        /// reapplies the flags. IsBusy is already true when RunWorkerAsync returns, so after a
        /// start StartEnabled is false and CancelEnabled is true.
        /// </summary>
        public void StartProcess()
        {
            Output = "";
            if (!_worker.IsBusy)
            {
                _worker.RunWorkerAsync();
            }

            StartEnabled = !_worker.IsBusy;
            CancelEnabled = _worker.IsBusy;
        }

        /// <summary>
        /// Only requests cancellation. The import has to observe CancellationPending, and the
        /// outcome arrives in worker_RunWorkerCompleted.
        /// </summary>
        public void CancelProcess()
        {
            _worker.CancelAsync();
        }

        /// <summary>
        /// Returns false once a cancel has been requested, so further requests are refused until
        /// the run ends.
        /// </summary>
        public bool CanCancelProcess()
        {
            return _worker != null && _worker.IsBusy && !_worker.CancellationPending;
        }

        /// <summary>
        /// Runs on a pool thread and reads VesselFullName and NewVesselId there, so both must be
        /// set before StartProcess and left unchanged during the run. The worker and the args are
        /// passed on so the importer can report progress, see a cancel request and set Result or
        /// Cancel. An exception it throws surfaces as Error in the completion handler.
        /// </summary>
        protected void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var backgroundWorker = (BackgroundWorker)sender;
            e.Result = null;

            var importer = new ImportFromClassic(VesselFullName, NewVesselId);
            importer.Import(VesselFullName, NewVesselId, backgroundWorker, e);
        }

        /// <summary>
        /// Error is tested first and Cancelled second, because reading Result throws when either is
        /// set; Result is therefore only read on success. On failure or cancellation the current
        /// workspace's file name is cleared before Close, and Output shows the message or
        /// "Cancelled". On success, Output takes Result when present, progress resets to 0 and
        /// BackgroundTaskDoneOK is raised.
        /// </summary>
        protected void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (e.Error != null)
            {
                // Discard workspace
                workspaceService.CurrentWorkspace.FileName = null;
                workspaceService.Close();

                Output = e.Error.Message;
                if (BackgroundTaskFailed != null)
                {
                    BackgroundTaskFailed(this, e);
                }
                Console.WriteLine("Import failed.");
                Console.WriteLine(e.Error.Message);
            }
            else if (e.Cancelled)
            {
                // Discard workspace
                workspaceService.CurrentWorkspace.FileName = null;
                workspaceService.Close();
                Output = "Cancelled";
                Console.WriteLine("Import was aborted.");

                if (BackgroundTaskFailed != null)
                {
                    BackgroundTaskFailed(this, e);
                }
            }
            else
            {
                if (e.Result != null)
                {
                    Output = e.Result.ToString();
                }
                ProgressPercentage = 0;

                if (BackgroundTaskDoneOK != null)
                {
                    BackgroundTaskDoneOK(this, e);
                }
            }
            // IsBusy is already false inside this handler, so these lines re-enable Start and
            // disable Cancel.
            StartEnabled = !_worker.IsBusy;
            CancelEnabled = _worker.IsBusy;
        }

        public event EventHandler BackgroundTaskDoneOK;
        public event EventHandler BackgroundTaskFailed;

        /// <summary>
        /// UserState is cast to string, so the importer must report a string or null as the state.
        /// The text replaces Output and is not appended.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressPercentage = e.ProgressPercentage;
            Output = (string)e.UserState;
        }
    }
}
