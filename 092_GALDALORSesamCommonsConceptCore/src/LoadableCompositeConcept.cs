using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A composite concept whose data loads like a <see cref="LoadableConcept"/> (the same states, events and hooks).
    /// </summary>
    public abstract class LoadableCompositeConcept : CompositeConcept, ILoadableConcept
    {
        private enum LocalizationKeys
        {
            LoadingCanceled = 0,
            LoadingFaulted = 1,
        }
        private string loadingMessage;
        private double loadingProgress;
        private LoadingState loadingState;
        private readonly ManualResetEvent loadingCompleteEvent = new ManualResetEvent(true);
        private CancellationTokenSource tokenSource;
        private bool isReloading;

        protected LoadableCompositeConcept()
        {
        }

        protected LoadableCompositeConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }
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
        public void CancelLoad()
        {
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                WaitForLoadingToComplete();
            }
        }
        public bool IsLoaded()
        {
            return LoadingState == LoadingState.Loaded;
        }
        public bool IsLoading()
        {
            return LoadingState == LoadingState.Loading;
        }
        public void Load()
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

            try
            {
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
            if (backgroundWorkerService == null)
            {
                return;
            }

            LoadingProgress = 0.0;
            LoadingMessage = null;

            LoadingState = LoadingState.Loading;
            loadingCompleteEvent.Reset();
            tokenSource = backgroundWorkerService.Enqueue(LoadCore, LoadingCompleted, LoadingCanceled, LoadingFaulted);
        }
        public void WaitForLoadingToComplete()
        {
            loadingCompleteEvent.WaitOne();
        }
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
        protected abstract bool PrepareLoading();

        protected abstract object LoadCore(CancellationToken token);
        protected virtual void LoadingCanceled()
        {
            this.TraceLocalizedLine(LocalizationKeys.LoadingCanceled, Name);
            LoadingState = LoadingState.LoadCanceled;

            LoadingProgress = 0.0;
            LoadingMessage = null;

            tokenSource = null;
            loadingCompleteEvent.Set();
        }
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
