/*
 * Keeps the main window's placement (state, left, top, width, height) as bindable properties. The
 * constructor reads it from the preferences service and clamps it to the virtual screen. When an
 * ApplicationExitedMessage with exit code 0 arrives through the event aggregator, it writes the
 * placement back. MainWindow calls CanClose while closing and OnClosed once closed, and both pass
 * straight to the application service.
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Windows;

namespace MELVENIX.GeneralCrossSectionApp
{
    /// <summary>
    /// Represents a view model for the MainWindow.
    /// </summary>
    public class MainWindowViewModel : Observable
    {
        #region Constants

        /// <summary>
        /// Preference keys shared by LoadWindowSize and SaveWindowSize, so a value written under
        /// one key is read back under the same key on the next start.
        /// </summary>
        private const string WindowLeftPreferenceKey = "MainWindowLeft";
        private const string WindowTopPreferenceKey = "MainWindowTop";
        private const string WindowStatePreferenceKey = "MainWindowState";
        private const string WindowWidthPreferenceKey = "MainWindowWidth";
        private const string WindowHeightPreferenceKey = "MainWindowHeight";

        #endregion Constants


        #region Fields

        /// <summary>
        /// Both services are resolved once in the constructor, and the later methods use them
        /// without null checks.
        /// </summary>
        private readonly IApplicationService applicationService;
        private readonly IPreferencesService preferencesService;

        /// <summary>
        /// Backing fields that LoadWindowSize fills directly, before MainWindow assigns this object
        /// as its DataContext, so no change notifications are needed at that point.
        /// </summary>
        private WindowState windowState;
        private double left;
        private double top;
        private double width;
        private double height;

        /// <summary>
        /// Tolerance for the position and size setters: a left of 100.0 set to 100.00005 differs by
        /// 0.00005, which is below 0.0001, so nothing changes and no PropertyChanged is raised.
        /// </summary>
        private const double WindowSizeEpsilon = 0.0001;

        #endregion Fields


        #region Properties

        public string ApplicationName => "Section Properties";

        #endregion Properties


        #region Constructors

        /// <summary>
        /// Creates a new instance of the MainWindowViewModel class.
        /// </summary>
        public MainWindowViewModel()
        {
            this.applicationService = ServiceContainer.Current.Resolve<IApplicationService>();
            this.preferencesService = ServiceContainer.Current.Resolve<IPreferencesService>();

            // Because of the null-conditional call, if no event aggregator is resolved, no exit
            // handler is subscribed and the placement is never saved.
            ServiceContainer.Current.Resolve<IEventAggregator>()?
                .Subscribe<ApplicationExitedMessage>(HandleApplicationExited);

            // Runs after the services are resolved, because it reads from preferencesService.
            LoadWindowSize();
        }

        #endregion Constructors


        #region Public Methods

        public WindowState WindowState
        {
            get => windowState;
            set
            {
                // WindowState is an enum, so an exact comparison is enough here, unlike the double
                // properties below.
                if(windowState != value)
                {
                    windowState = value;
                    RaisePropertyChanged(nameof(WindowState));
                }
            }
        }

        /// <summary>
        /// Gets or sets the main window left.
        /// </summary>
        public double Left
        {
            get => left;
            set
            {
                // Ignores changes within WindowSizeEpsilon, so tiny floating-point jitter from the
                // binding does not raise change notifications.
                if(Math.Abs(left - value) > WindowSizeEpsilon)
                {
                    left = value;
                    RaisePropertyChanged(nameof(Left));
                }
            }
        }

        /// <summary>
        /// Gets or sets the main window top.
        /// </summary>
        public double Top
        {
            get => top;
            set
            {
                if(Math.Abs(top - value) > WindowSizeEpsilon)
                {
                    top = value;
                    RaisePropertyChanged(nameof(Top));
                }
            }
        }

        /// <summary>
        /// Gets or sets the main window width.
        /// </summary>
        public double Width
        {
            get => width;
            set
            {
                if(Math.Abs(width - value) > WindowSizeEpsilon)
                {
                    width = value;
                    RaisePropertyChanged(nameof(Width));
                }
            }
        }

        /// <summary>
        /// Gets or sets the main window height.
        /// </summary>
        public double Height
        {
            get => height;
            set
            {
                if(Math.Abs(height - value) > WindowSizeEpsilon)
                {
                    height = value;
                    RaisePropertyChanged(nameof(Height));
                }
            }
        }

        /// <summary>
        /// Check if main window can close.
        /// </summary>
        /// <returns>Returns true if window can be closed.</returns>
        public bool CanClose() => applicationService.CanExit();

        /// <summary>
        /// Perform actions necessary when window has been closed.
        /// </summary>
        public void OnClosed() => applicationService.Exit(0);

        /// <summary>
        /// Performs actions necessary when the window view has been loaded.
        /// </summary>
        public void HandleViewLoaded()
        {
            RestoreWindowLayout();
            RestoreRibbonQatState();
        }

        #endregion Public Methods


        #region Private Methods

        /// <summary>
        /// Handles the ApplicationExitedMessage message.
        /// Stores window size and position.
        /// </summary>
        /// <param name="msg">The message that was handled.</param>
        private void HandleApplicationExited(ApplicationExitedMessage msg)
        {
            // The placement is saved only for exit code 0; any other exit code leaves the stored
            // preferences as they were.
            if(msg.ExitCode == 0)
            {
                SaveWindowLayout();
                SaveRibbonQatState();
                SaveWindowSize();
            }
        }

        /// <summary>
        /// Loads the window size.
        /// </summary>
        private void LoadWindowSize()
        {
            // The state is stored as the enum name. If the stored text does not parse, windowState
            // keeps the enum's default value, Normal.
            if (Enum.TryParse(
                    preferencesService.Get(WindowStatePreferenceKey, WindowState.Normal.ToString()),
                    out WindowState parsedState))
            {
                windowState = parsedState;
            }

            var calculatedLeft = preferencesService.Get(WindowLeftPreferenceKey, 0.0);
            var calculatedTop = preferencesService.Get(WindowTopPreferenceKey, 0.0);
            // With nothing stored, the size defaults to 90% of the primary screen, for example
            // 1728 x 972 on a 1920 x 1080 screen; the position defaults to 0, 0.
            var calculatedWidth = preferencesService.Get(WindowWidthPreferenceKey, SystemParameters.PrimaryScreenWidth * 0.9);
            var calculatedHeight = preferencesService.Get(WindowHeightPreferenceKey, SystemParameters.PrimaryScreenHeight * 0.9);

            // Prevent size to be higher than the physical screens.
            if (calculatedHeight > SystemParameters.VirtualScreenHeight) calculatedHeight = SystemParameters.VirtualScreenHeight;
            // Size is clamped before position, because the top and left limits below subtract the
            // final height and width.
            if (calculatedWidth > SystemParameters.VirtualScreenWidth) calculatedWidth = SystemParameters.VirtualScreenWidth;

            // Set minimum top position.
            if (calculatedTop < SystemParameters.VirtualScreenTop)
            {
                calculatedTop = SystemParameters.VirtualScreenTop;
            }
            // Set maximum top position.
            else if (calculatedTop + calculatedHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
            {
                // Moves the window up until its bottom edge fits. With a virtual screen top of 0
                // and height 1080, a stored top of 900 and height 400 give 1300 > 1080, so top
                // becomes 680.
                calculatedTop = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - calculatedHeight;
            }

            // Set minimum left position.
            if (calculatedLeft < SystemParameters.VirtualScreenLeft)
            {
                calculatedLeft = SystemParameters.VirtualScreenLeft;
            }
            // Set maximum left position.
            else if (calculatedLeft + calculatedWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
            {
                // Same as the top rule, but horizontal: with left 0, width 1920, a stored left of
                // 1700 and width 500 give 2200 > 1920, so left becomes 1420.
                calculatedLeft = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - calculatedWidth;
            }

            // Assigns the fields directly, so the epsilon setters and their notifications are
            // bypassed during construction.
            this.left = calculatedLeft;
            this.top = calculatedTop;
            this.width = calculatedWidth;
            this.height = calculatedHeight;
        }

        /// <summary>
        /// Stores the window size.
        /// </summary>
        private void SaveWindowSize()
        {
            // Reads through the public properties, so the stored values reflect whatever the
            // binding last pushed from the window. The state is stored as text that LoadWindowSize
            // parses back.
            preferencesService.Set(WindowStatePreferenceKey, WindowState.ToString());
            preferencesService.Set(WindowLeftPreferenceKey, Left);
            preferencesService.Set(WindowTopPreferenceKey, Top);
            preferencesService.Set(WindowWidthPreferenceKey, Width);
            preferencesService.Set(WindowHeightPreferenceKey, Height);

            // All five values are set first and then committed with a single Save call.
            preferencesService.Save();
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

        #endregion Private Methods
    }
}
