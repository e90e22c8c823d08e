/*
 * Holds the main window's position, size and state for binding, and ties window closing to the
 * application service. The constructor loads saved geometry from the preferences service and
 * clamps it into the virtual screen. The values are written back only when an
 * ApplicationExitedMessage with exit code zero arrives. CanClose and OnClosed forward to the
 * application service.
 */
using System;
using System.Windows;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull
{
    public class MainWindowViewModel : Observable
    {
        #region Private member variables

        /// <summary>
        /// Each key is used both when loading and when saving the matching value.
        /// </summary>
        private const string WindowLeftPreferenceKey = "MainWindowLeft";
        private const string WindowTopPreferenceKey = "MainWindowTop";
        private const string WindowStatePreferenceKey = "MainWindowState";
        private const string WindowWidthPreferenceKey = "MainWindowWidth";
        private const string WindowHeightPreferenceKey = "MainWindowHeight";
        /// <summary>
        /// Setters ignore changes of 0.0001 or less. For example, setting Left to 100.00005 while
        /// it is 100 keeps 100 and raises no PropertyChanged.
        /// </summary>
        private const double WindowSizeEpsilon = 0.0001;
        private readonly IApplicationService applicationService;
        private readonly IPreferencesService preferencesService;
        private WindowState windowState;
        private double left;
        private double top;
        private double width;
        private double height;

        #endregion

        #region Public Methods

        /// <summary>
        /// With a null aggregator, no exit message is received, so geometry is never saved.
        /// LoadWindowSize writes the backing fields directly, so construction raises no
        /// PropertyChanged.
        /// </summary>
        public MainWindowViewModel(IApplicationService applicationService, IEventAggregator eventAggregator, IPreferencesService preferencesService)
        {
            this.applicationService = applicationService;
            this.preferencesService = preferencesService;
            
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<ApplicationExitedMessage>(HandleApplicationExited);
            }

            LoadWindowSize();
        }

        /// <summary>
        /// Gets or sets the current window state.
        /// </summary>
        public WindowState WindowState
        {
            get
            {
                return this.windowState;
            }
            set
            {
                // Raises PropertyChanged only on an actual change, which avoids redundant binding
                // updates.
                if (this.windowState != value)
                {
                    this.windowState = value;
                    this.RaisePropertyChanged("WindowState");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the left position of the window.
        /// </summary>
        public double Left
        {
            get
            {
                return this.left;
            }
            set
            {
                if (Math.Abs(this.left - value) > WindowSizeEpsilon)
                {
                    this.left = value;
                    this.RaisePropertyChanged("Left");
                }
            }
        }

        /// <summary>
        /// Gets or sets the top position of the window.
        /// </summary>
        public double Top
        {
            get
            {
                return this.top;
            }
            set
            {
                if (Math.Abs(this.top - value) > WindowSizeEpsilon)
                {
                    this.top = value;
                    this.RaisePropertyChanged("Top");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the window.
        /// </summary>
        public double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                if (Math.Abs(this.width - value) > WindowSizeEpsilon)
                {
                    this.width = value;
                    this.RaisePropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the window.
        /// </summary>
        public double Height
        {
            get
            {
                return this.height;
            }
            set
            {
                if (Math.Abs(this.height - value) > WindowSizeEpsilon)
                {
                    this.height = value;
                    this.RaisePropertyChanged("Height");
                }
            }
        }
        
        /// <summary>
        /// Determine if the window can be closed.
        /// </summary>
        public bool CanClose()
        {
            return this.applicationService.CanExit();
        }

        /// <summary>
        /// Callback for when the window has closed.
        /// Will close the application.
        /// </summary>
        public void OnClosed()
        {
            this.applicationService.Exit(0);
        }

        /// <summary>
        /// Loads the ribbon and layout etc once the view class has been loaded.
        /// </summary>
        public void HandleViewLoaded()
        {
            RestoreWindowLayout();
            RestoreRibbonQatState();
        }
        
        #endregion

        #region Event handlers

        private void HandleApplicationExited(ApplicationExitedMessage msg)
        {
            // A non-zero exit code skips every save, so geometry from a failed exit is not
            // persisted.
            if (msg.ExitCode == 0)
            {
                SaveWindowLayout();
                SaveRibbonQatState();
                SaveWindowSize();
            }
        }

        /// <summary>
        /// If the saved state does not parse, windowState keeps its default, Normal. Missing sizes
        /// default to 90% of the primary screen. Size is clamped before position, so position
        /// checks use the final size.
        /// </summary>
        private void LoadWindowSize()
        {
            // Load saved window state
            WindowState savedState;
            if (Enum.TryParse(this.preferencesService.Get(WindowStatePreferenceKey, WindowState.Normal.ToString()), out savedState))
            {
                this.windowState = savedState;
            }
            
            var l = this.preferencesService.Get(WindowLeftPreferenceKey, 0d);
            var t = this.preferencesService.Get(WindowTopPreferenceKey, 0d);
            var w = this.preferencesService.Get(WindowWidthPreferenceKey, SystemParameters.PrimaryScreenWidth * 0.9d);
            var h = this.preferencesService.Get(WindowHeightPreferenceKey, SystemParameters.PrimaryScreenHeight * 0.9d);

            if(h > SystemParameters.VirtualScreenHeight)
            {
                h = SystemParameters.VirtualScreenHeight;
            }
            if(w > SystemParameters.VirtualScreenWidth)
            {
                w = SystemParameters.VirtualScreenWidth;
            }

            // A window running past the bottom or right edge is shifted back inside. For example,
            // with a virtual screen at left 0 and width 1920, l = 1500 with w = 1000 becomes l =
            // 920.
            if(t < SystemParameters.VirtualScreenTop)
            {
                t = SystemParameters.VirtualScreenTop;
            }
            else if(t + h > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
            {
                t = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - h;
            }
            
            if (l < SystemParameters.VirtualScreenLeft)
            {
                l = SystemParameters.VirtualScreenLeft;
            }
            else if (l + w > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
            {
                l = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - w;
            }

            this.left = l;
            this.top = t;
            this.width = w;
            this.height = h;
        }

        /// <summary>
        /// Writes all five values, then calls Save to persist them.
        /// </summary>
        private void SaveWindowSize()
        {
            this.preferencesService.Set(WindowStatePreferenceKey, this.WindowState.ToString());
            this.preferencesService.Set(WindowLeftPreferenceKey, this.Left);
            this.preferencesService.Set(WindowTopPreferenceKey, this.Top);
            this.preferencesService.Set(WindowWidthPreferenceKey, this.Width);
            this.preferencesService.Set(WindowHeightPreferenceKey, this.Height);

            this.preferencesService.Save();
        }

        private void SaveWindowLayout()
        {
        }

        private void RestoreWindowLayout()
        {
        }

        private void RestoreRibbonQatState()
        {
        }

        private void SaveRibbonQatState()
        {
        }

        #endregion
    }
}
