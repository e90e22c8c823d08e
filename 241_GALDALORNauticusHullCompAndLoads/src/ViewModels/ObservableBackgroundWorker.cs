/*
 * Wraps a BackgroundWorker so an IBackgroundProcess runs off the calling thread while its progress
 * and outcome are published as observable properties for binding. StartProcess passes the process
 * as the worker's argument and worker_DoWork runs it. Progress reports update ProgressPercentage
 * and Output. Completion sets Output from the error, cancellation or result and raises
 * BackgroundTaskDoneOK or BackgroundTaskFailed. StartEnabled and CancelEnabled mirror whether the
 * worker is busy.
 */
namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels
{
    using System;
    using System.ComponentModel;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.Hull.CommonModels;

    public class ObservableBackgroundWorker : GALDALOR.Commons.Plugin.Model.Observable
    {
        int _iterations = 50;
        int _progressPercentage;
        string _output;
        bool _startEnabled = true;
        bool _cancelEnabled = false;

        IBackgroundProcess _model;
        BackgroundWorker _worker;

        public event EventHandler BackgroundTaskDoneOK;
        public event EventHandler BackgroundTaskFailed;

        public int Iterations
        {
            get { return _iterations; }
            set
            {
                // Notification fires only on a real change, so assigning the same value again
                // raises nothing.
                if (_iterations != value)
                {
                    _iterations = value;
                    RaisePropertyChanged("Iterations");
                }
            }
        }

        /// <summary>
        /// Gets or sets the progress percentage.
        /// This is a abstract variable. It can also be the a percentage of the BackgroundTask
        /// that is done.
        /// </summary>
        /// <value>The progress percentage.</value>
        public int ProgressPercentage
        {
            get { return _progressPercentage; }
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
            get { return _output; }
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
            get { return _startEnabled; }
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
            get { return _cancelEnabled; }
            set
            {
                if (_cancelEnabled != value)
                {
                    _cancelEnabled = value;
                    RaisePropertyChanged("CancelEnabled");
                }
            }
        }

        public ObservableBackgroundWorker()
        {
            _worker = new BackgroundWorker();
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        public bool CanStartProcess(IBackgroundProcess process)
        {
            return !_worker.IsBusy && process != null;
        }

        /// <summary>
        /// Start a new async IBackgroundProcess
        /// </summary>
        /// <param name="process">the process to run o</param>
        public void StartProcess(IBackgroundProcess process)
        {
            // Output is cleared even when the worker is busy and the new process is ignored.
            Output = "";
            // A call made while a process is running is dropped without notice; CanStartProcess
            // lets callers check first.
            if (!_worker.IsBusy)
            {
                _model = process;
                _worker.RunWorkerAsync(_model);
            }
            // Right after RunWorkerAsync the worker reports busy, so a successful start gives
            // StartEnabled false and CancelEnabled true.
            StartEnabled = !_worker.IsBusy;
            CancelEnabled = _worker.IsBusy;
        }

        public void CancelProcess()
        {
            // This only requests cancellation. The process must check CancellationPending and set
            // Cancel on its DoWorkEventArgs for completion to report Cancelled.
            _worker.CancelAsync();
        }

        protected void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            IBackgroundProcess model = (IBackgroundProcess)e.Argument;
            // The result stays null unless the process sets it. An exception thrown by the process
            // reaches RunWorkerCompleted as e.Error.
            e.Result = null;
            model.DoWork(worker, e);
        }

        protected void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error takes precedence over Cancelled, and both failure paths raise
            // BackgroundTaskFailed.
            if (e.Error != null) // the worker had an error
            {
                Output = e.Error.Message;
                Console.WriteLine(e.Error.Message);
                if (BackgroundTaskFailed != null) BackgroundTaskFailed(this, e);
            }
            else if (e.Cancelled) //the worker was cancled
            {
                Output = "Cancelled";
                if (BackgroundTaskFailed != null) BackgroundTaskFailed(this, e);
            }
            else
            {
                // A successful run with a null result leaves Output as the last progress report
                // set it. Progress is reset to 0 only on success.
                if (e.Result != null)
                {//the worker was successfull
                    Output = e.Result.ToString();
                }
                ProgressPercentage = 0;
                if (BackgroundTaskDoneOK != null) BackgroundTaskDoneOK(this, e);
            }
            StartEnabled = !_worker.IsBusy;
            CancelEnabled = _worker.IsBusy;
        }

        /// <summary>
        /// UserState must be a string or null, or the cast throws.
        /// </summary>
        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressPercentage = e.ProgressPercentage;
            Output = (string)e.UserState;
        }
    }
}
