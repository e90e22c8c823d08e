/*
 * Runs an HMX import on a BackgroundWorker and exposes its progress and state for binding. The
 * caller sets VesselFullName and NewVesselId and then calls StartProcess. The worker passes them
 * to ImportFromClassic.ImportHmx, progress reports update ProgressPercentage and Output, and
 * completion raises BackgroundTaskDoneOk or BackgroundTaskFailed. On success it also publishes a
 * WorkspaceChanged Open message for the current workspace, while failure and cancellation leave
 * the workspace service untouched here.
 */
using System;
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.CSA_Plugin.Commands;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Obrezo.Hull.ApplicationMenu.ViewModel
{
    public class ImportHmxViewModel : Observable
    {
        private readonly BackgroundWorker _worker;
        private string _output;
        private bool _cancelEnabled = false;
        private int _progressPercentage;

        public DelegateCommand CancelCommand { get; private set; }
        
        private bool _startEnabled = true;

        public ImportHmxViewModel()
        {
            CancelCommand = new DelegateCommand(CancelProcess, CanCancelProcess);

            // The work runs on a pool thread, while the progress and completion handlers run
            // through the synchronization context that is current when RunWorkerAsync is called.
            _worker = new BackgroundWorker();
            _worker.DoWork += Worker_DoWork;
            _worker.ProgressChanged += Worker_ProgressChanged;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
        }

        public event EventHandler BackgroundTaskDoneOk;
        public event EventHandler BackgroundTaskFailed;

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

        public bool CanStartProcess()
        {
            return !_worker.IsBusy;
        }

        /// <summary>
        /// Starts only when idle; a call during a run just clears Output and reapplies the flags.
        /// Once RunWorkerAsync has returned, IsBusy is true, so Start is disabled and Cancel
        /// enabled.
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

        public void CancelProcess()
        {
            _worker.CancelAsync();
        }

        /// <summary>
        /// False after CancelAsync until the run ends, so cancel is requested at most once per run.
        /// </summary>
        public bool CanCancelProcess()
        {
            return _worker != null && _worker.IsBusy && !_worker.CancellationPending;
        }

        /// <summary>
        /// UserState must be a string or null, or the cast throws.
        /// </summary>
        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressPercentage = e.ProgressPercentage;
            Output = (string)e.UserState;
        }

        /// <summary>
        /// Error is tested before Cancelled, and Result is read only in the last branch, because
        /// reading Result throws when either is set. The WorkspaceChanged message is sent after the
        /// BackgroundTaskDoneOk handlers have run, with whatever workspace is current at that
        /// point. Both services are resolved up front, even when no message is sent.
        /// </summary>
        protected void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var evAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            if (e.Error != null)
            {
                Output = e.Error.Message;
                Console.WriteLine("Import failed.");
                Console.WriteLine(e.Error.Message);

                BackgroundTaskFailed?.Invoke(this, e);
            }
            else if (e.Cancelled)
            {
                Output = "Cancelled";
                Console.WriteLine("Import was aborted.");

                BackgroundTaskFailed?.Invoke(this, e);
            }
            else
            {
                if (e.Result != null)
                {
                    Output = e.Result.ToString();
                }

                ProgressPercentage = 0;

                BackgroundTaskDoneOk?.Invoke(this, e);

                evAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Open, workspaceService.CurrentWorkspace));
            }
            // IsBusy is already false here, so Start is re-enabled and Cancel disabled.
            StartEnabled = !_worker.IsBusy;
            CancelEnabled = _worker.IsBusy;
        }

        /// <summary>
        /// Runs on a pool thread, calls the static ImportHmx and reads the two properties below
        /// there, so they must be set before StartProcess. Exceptions it throws surface as Error in
        /// the completion handler.
        /// </summary>
        protected void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var backgroundWorker = (BackgroundWorker)sender;
            e.Result = null;

            ImportFromClassic.ImportHmx(VesselFullName, NewVesselId, backgroundWorker, e);
        }
        
        /// <summary>
        /// Plain auto-properties with no change notification, so a bound view is not told when they
        /// change.
        /// </summary>
        public string VesselFullName { get; set; }
        public string NewVesselId { get; set; }
    }
}
