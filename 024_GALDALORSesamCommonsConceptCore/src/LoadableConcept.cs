using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using ApplicationCore;

    /// <summary>
    ///     A base class for concepts that are loadable. A loadable concept is capable of loading something useful without
    ///     explicit execution.
    /// </summary>
    /// <remarks>
    ///     This concept is a base for loadable concepts, however any inherited concept must be registered as a known type 
    ///     in the model. The known type must be registered in dotSesam.
    /// </remarks>
    public abstract class LoadableConcept : Concept, ILoadableConcept
    {
        /// <summary>
        /// Created signaled, so waiting before any load returns immediately; it is reset while a
        /// load runs.
        /// </summary>
        private readonly ManualResetEvent loadingCompleteEvent = new ManualResetEvent(true);

        private bool isReloading;

        private string loadingMessage;

        private double loadingProgress;

        private LoadingState loadingState;

        /// <summary>
        /// Non-null only while a load is in progress; every end-of-load handler clears it.
        /// </summary>
        private CancellationTokenSource tokenSource;

        #region Constructors

        protected LoadableConcept()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="LoadableConcept"/> class.
        /// </summary>
        /// <param name="parent">The parent that the created object is attached to.</param>
        /// <param name="name">The name of the concept.</param>
        protected LoadableConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets a value that represents the current status of the loading of this concept. 
        ///     The value is also used to inform to owners about any information the concept would like to tell them about
        ///     the loading.
        /// </summary>
        [Browsable(false)]
        public string LoadingMessage
        {
            get
            {
                return this.loadingMessage;
            }

            set
            {
                if (Equals(this.loadingMessage, value))
                {
                    return;
                }

                this.loadingMessage = value;
                this.RaisePropertyChanged("LoadingMessage");
            }
        }

        /// <summary>
        ///     Gets or sets a value that represents the loading progress of the current load. It ranges from 
        ///     0 % to 100 %.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double LoadingProgress
        {
            get
            {
                return this.loadingProgress;
            }

            set
            {
                if (Equals(this.loadingProgress, value))
                {
                    return;
                }

                this.loadingProgress = value;
                this.RaisePropertyChanged("LoadingProgress");
            }
        }

        /// <summary>
        ///     Gets or sets a value that represents the current loading state of this concept.
        /// </summary>
        /// <value>
        ///     A member of the <see cref="LoadingState"/> enumeration that represents the current 
        ///     loading state of this concept.
        /// </value>
        [Browsable(false)]
        [XmlIgnore]
        public LoadingState LoadingState
        {
            get
            {
                return this.loadingState;
            }

            set
            {
                if (Equals(this.loadingState, value))
                {
                    return;
                }

                this.loadingState = value;
                this.RaisePropertyChanged("LoadingState");
            }
        }

        protected bool IsReloading
        {
            get
            {
                return this.isReloading;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blocks the caller until the cancelled load signals that it has ended.
        /// </summary>
        public void CancelLoad()
        {
            if (this.tokenSource != null)
            {
                this.tokenSource.Cancel();
                this.WaitForLoadingToComplete();
            }
        }

        public bool IsLoaded()
        {
            return this.LoadingState == LoadingState.Loaded;
        }
        public bool IsLoading()
        {
            return this.LoadingState == LoadingState.Loading;
        }

        public void Load()
        {
            if (!this.AreServicesInitialized())
            {
                return;
            }

            // Any load already running is cancelled and waited for before a new one starts.
            this.CancelLoad();
            this.PrepareLoading();

            try
            {
                // Created here for synchronous loads; for async loads the worker service supplies
                // the source.
                this.tokenSource = new CancellationTokenSource();

                this.LoadingProgress = 0.0;
                this.LoadingMessage = null;
                this.LoadingState = LoadingState.Loading;

                // Reset just before the work starts, so waiters block until one of the end-of-load
                // handlers signals.
                this.loadingCompleteEvent.Reset();

                object result = this.LoadCore(this.tokenSource.Token);
                this.LoadingCompleted(result);
            }
            catch (Exception e)
            {
                // LoadCore runs on this thread, so a cancellation surfaces as an exception and is
                // treated as a fault.
                this.LoadingFaulted(e);
            }
        }

        public void LoadAsync()
        {
            if (!this.AreServicesInitialized())
            {
                return;
            }

            this.CancelLoad();
            this.PrepareLoading();

            var workerService = this.BackgroundWorkerService;
            // With no worker service nothing happens and the state stays as it was.
            if (workerService != null)
            {
                this.LoadingProgress = 0.0;
                this.LoadingMessage = null;
                this.LoadingState = LoadingState.Loading;

                this.loadingCompleteEvent.Reset();

                this.tokenSource = workerService.Enqueue(this.LoadCore, this.LoadingCompleted, this.LoadingCanceled, this.LoadingFaulted);
            }
        }

        public void WaitForLoadingToComplete()
        {
            this.loadingCompleteEvent.WaitOne();
        }

        /// <summary>
        /// Determines whether this instance can reset the concept time stamp.
        /// </summary>
        /// <returns><c>true</c> if this instance can reset time stamp; otherwise, <c>false</c>.</returns>
        public abstract bool CanReload();

        public virtual void Reload()
        {
            this.isReloading = true;

            try
            {
                this.Load();
            }
            finally
            {
                this.isReloading = false;
            }
        }

        public virtual void ReloadAsync()
        {
            // The flag is cleared as soon as the load is queued, so LoadCore running on the worker
            // will usually see it false.
            this.isReloading = true;
            try
            {
                this.LoadAsync();
            }
            finally
            {
                this.isReloading = false;
            }
        }

        public override void OnClosing()
        {
            base.OnClosing();

            if (this.LoadingState == LoadingState.Loading)
            {
                // A load in progress is cancelled so it does not keep running after close.
                this.CancelLoad();
            }
        }

        protected override void OnDetachedOverride(IWorkspaceObject oldParent)
        {
            if (this.LoadingState == LoadingState.Loading)
            {
                this.CancelLoad();
            }
        }

        protected virtual void LoadingCanceled()
        {
            this.TraceLocalizedLine<LoadableConcept>(LocalizationKeys.LoadingCanceled, this.Name);

            this.LoadingState = LoadingState.LoadCanceled;
            this.LoadingProgress = 0.0;
            this.LoadingMessage = null;
            this.tokenSource = null;
            // Every end-of-load path must signal the event, or WaitForLoadingToComplete would
            // block forever.
            this.loadingCompleteEvent.Set();
        }

        protected virtual void LoadingCompleted(object result)
        {
            this.LoadingState = LoadingState.Loaded;
            // Progress is reset even on success, so a value of 0 does not mean nothing has loaded.
            this.LoadingProgress = 0.0;
            this.LoadingMessage = null;
            this.tokenSource = null;
            
            this.loadingCompleteEvent.Set();
        }

        protected virtual void LoadingFaulted(Exception e)
        {
            this.TraceLocalizedLine<LoadableConcept>(LocalizationKeys.LoadingFaulted, this.Name, e.Message);

            this.LoadingState = LoadingState.LoadFailed;
            this.LoadingProgress = 0.0;
            this.LoadingMessage = null;
            this.tokenSource = null;

            this.loadingCompleteEvent.Set();
        }
        #endregion Methods

        #region LoadableConcept abstract members

        /// <summary>
        ///     Execute any tasks that needs to be performed before loading starts.
        /// </summary>
        protected abstract void PrepareLoading();
        
        /// <summary>
        ///     Performs the actual load.
        /// </summary>
        /// <returns>
        ///     An object that represents the loaded item.
        /// </returns>
        protected abstract object LoadCore(CancellationToken token);

        #endregion LoadableConcept abstract members

        private enum LocalizationKeys
        {
            // ReSharper disable once InconsistentNaming
            LoadingCanceled,
            LoadingFaulted
        }
    }
}
