using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Concept whose data loads synchronously or on the background worker service. The states run
    /// Loading, then Loaded, LoadCanceled or LoadFailed. The completion event is reset when a load
    /// starts and set by each of the three outcome handlers.
    /// </summary>
    public abstract class LoadableConcept : Concept, ILoadableConcept
    {
        private enum LocalizationKeys
        {
            LoadingCanceled = 0,
            LoadingFaulted = 1,
        }

        /// <summary>
        /// The message representing the current state of the load procedure.
        /// </summary>
        private string loadingMessage;

        /// <summary>
        /// The load procedure completion percentage value.
        /// </summary>
        private double loadingProgress;

        /// <summary>
        /// The loading status. Concepts are either loading, not loaded or already loaded.
        /// </summary>
        private LoadingState loadingState;

        /// <summary>
        /// The loadingCompleteEvent is used to signal when the load procedure has completed or to wait for a load procedure to complete.
        /// </summary>
        private readonly ManualResetEvent loadingCompleteEvent = new ManualResetEvent(true);

        /// <summary>
        /// A cancellation token which can be used to abort load procedures between the load procedure call via LoadAsync and the registered load procedure in the background service.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// True only while Reload is queuing the load. It is cleared as soon as LoadAsync returns,
        /// not when the background load finishes.
        /// </summary>
        private bool isReloading;

        protected LoadableConcept()
        {
        }

        protected LoadableConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Gets or sets the loading message representing the current progress of the load procedure. Possibly null.
        /// </summary>
        [Browsable(false)]
        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                if (Equals(loadingMessage, value))
                {
                    return;
                }

                loadingMessage = value;
                RaisePropertyChanged(() => LoadingMessage);
            }
        }

        /// <summary>
        /// Gets or sets the loading progress of the load procedure.
        /// 
        /// This is a value between 0.0 and 100.0, unless the object is in the middle of a procedure, in which case the value can also be NaN.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double LoadingProgress
        {
            get { return loadingProgress; }
            set
            {
                if (Equals(loadingProgress, value))
                {
                    return;
                }

                loadingProgress = value;
                RaisePropertyChanged(() => LoadingProgress);
            }
        }

        /// <summary>
        /// Gets or sets the loading state.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public LoadingState LoadingState
        {
            get { return loadingState; }
            set
            {
                if (Equals(loadingState, value))
                {
                    return;
                }

                loadingState = value;
                RaisePropertyChanged(() => LoadingState);
            }
        }

        protected bool IsReloading
        {
            get { return isReloading; }
        }

        /// <summary>
        /// Cancels the load if a load procedure is being executed.
        /// </summary>
        public void CancelLoad()
        {
            // A non-null token source means a load has started and its outcome handler has not run
            // yet. This call blocks until that handler sets the completion event.
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                WaitForLoadingToComplete();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this data entry has been previously loaded.
        /// </summary>
        /// <returns><c>true</c> if previously loaded.</returns>
        public bool IsLoaded()
        {
            return LoadingState == LoadingState.Loaded;
        }

        /// <summary>
        /// Gets a value indicating whether this data entry is currently loading.
        /// </summary>
        /// <returns><c>true</c> if currently loading.</returns>
        public bool IsLoading()
        {
            return LoadingState == LoadingState.Loading;
        }

        /// <summary>
        /// Synchroneously loads data if the data is not already loading or loaded.
        /// </summary>
        public void Load()
        {
            // Any earlier load is cancelled and awaited before PrepareLoading, so two loads never
            // overlap on this concept.
            if (!AreServicesInitialized())
            {
                return;
            }

            CancelLoad();
            if (!PrepareLoading())
            {
                return;
            }

            try
            {
                // LoadCore runs on the calling thread. An exception from it, or from
                // LoadingCompleted, goes to LoadingFaulted. Nothing here routes to
                // LoadingCanceled; cancellation must surface as a return or an exception from
                // LoadCore.
                tokenSource = new CancellationTokenSource();

                LoadingProgress = 0.0;
                LoadingMessage = null;

                LoadingState = LoadingState.Loading;
                loadingCompleteEvent.Reset();

                var result = LoadCore(tokenSource.Token);
                LoadingCompleted(result);
            }
            catch (Exception e)
            {
                LoadingFaulted(e);
            }
        }

        /// <summary>
        /// Asynchronously loads data if the data is not already loading or loaded.
        /// </summary>
        public void LoadAsync()
        {
            if (!AreServicesInitialized())
            {
                return;
            }

            CancelLoad();
            if (!PrepareLoading())
            {
                return;
            }

            var backgroundWorkerService = BackgroundWorkerService;
            // PrepareLoading has already run at this point even if no worker service exists. In
            // that case no state changes and the completion event stays set.
            if (backgroundWorkerService == null)
            {
                return;
            }

            LoadingProgress = 0.0;
            LoadingMessage = null;

            LoadingState = LoadingState.Loading;
            // The event is reset before Enqueue so a waiter cannot pass before the worker reports
            // an outcome.
            loadingCompleteEvent.Reset();

            // The worker service supplies the token source. It is cleared again by whichever
            // outcome callback runs.
            tokenSource = backgroundWorkerService.Enqueue(LoadCore, LoadingCompleted, LoadingCanceled, LoadingFaulted);
        }

        /// <summary>
        /// Blocks the calling thread until all load procedures for this concept have completed.
        /// </summary>
        public void WaitForLoadingToComplete()
        {
            // Returns at once when no load is pending, because the event starts in the signalled
            // state.
            loadingCompleteEvent.WaitOne();
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        public virtual void ReloadAsync()
        {
            Reload();
        }

        public virtual void Reload()
        {
            isReloading = true;
            try
            {
                LoadAsync();
            }
            finally
            {
                isReloading = false;
            }
        }

        /// <summary>
        /// Loads still running are cancelled, and awaited, when the concept closes or is detached
        /// from its parent.
        /// </summary>
        public override void OnClosing()
        {
            base.OnClosing();
            if (LoadingState == LoadingState.Loading)
            {
                CancelLoad();
            }
        }

        protected override void OnDetached(IWorkspaceObject oldParent)
        {
            if (LoadingState == LoadingState.Loading)
            {
                CancelLoad();
            }

            base.OnDetached(oldParent);
        }

        public abstract bool CanReload();

        /// <summary>
        /// Prepares the concept for loating. Called just before loading is executed; false leaves the load undone (the
        /// preparation has reported why).
        /// </summary>
        protected abstract bool PrepareLoading();

        protected abstract object LoadCore(CancellationToken token);

        /// <summary>
        /// Every outcome handler resets progress and message, clears the token and sets the event.
        /// Overrides must call the base method, or WaitForLoadingToComplete and CancelLoad will
        /// block forever.
        /// </summary>
        protected virtual void LoadingCanceled()
        {
            this.TraceLocalizedLine(LocalizationKeys.LoadingCanceled, Name);
            LoadingState = LoadingState.LoadCanceled;

            LoadingProgress = 0.0;
            LoadingMessage = null;

            tokenSource = null;
            loadingCompleteEvent.Set();
        }

        /// <summary>
        /// A successful load also resets LoadingProgress to 0.0, not 100.0.
        /// </summary>
        protected virtual void LoadingCompleted(object result)
        {
            LoadingState = LoadingState.Loaded;

            LoadingProgress = 0.0;
            LoadingMessage = null;

            tokenSource = null;
            loadingCompleteEvent.Set();
        }

        protected virtual void LoadingFaulted(Exception e)
        {
            this.TraceLocalizedLine(LocalizationKeys.LoadingFaulted, Name, e.Message);
            LoadingState = LoadingState.LoadFailed;

            LoadingProgress = 0.0;
            LoadingMessage = null;

            tokenSource = null;
            loadingCompleteEvent.Set();
        }
    }
}
