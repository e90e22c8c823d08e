#region Using directives

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.PresentationCore.Actipro;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

#endregion

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
	/// <summary>
	/// View model for the main application window.
	/// </summary>
	public class ShellViewModel : ViewModelBase
	{
		#region Fields

		private readonly IApplicationService applicationService;
		private readonly IMessageBoxService messageBoxService;
		private readonly IPreferencesService preferencesService;
		private readonly IPresentationPreferences presentationPreferences;
		private readonly IUndoRedoService undoRedoService;
		private readonly IWorkspaceService workspaceService;
		private readonly IExceptionService exceptionService;
		private readonly IViewManager viewManager;

		private IBindingUpdater bindingUpdater;
		private double windowScale;
		private bool isAlwaysOnTop;
		private ResizeMode resizeMode;
		private WindowState windowState;
		private WindowStyle windowStyle;
		private readonly SynchronizationContext synchronizationContext;

		#endregion

		#region Constants

		// Use an icon with the name "Application.ico" to customize
		private const string ApplicationIconName = "Application.ico";

		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="ShellViewModel"/> class.
		/// </summary>
		/// <param name="localizationService">Provides access to the localization functionality.</param>
		/// <param name="presentationPreferences">Provides access to application preferences.</param>
		public ShellViewModel(ILocalizationService localizationService, IEventAggregator eventAggregator,
		    IPresentationPreferences presentationPreferences, IPreferencesService preferencesService,
		    IViewManager viewManager, IApplicationService applicationService, IWorkspaceService workspaceService,
		    IUndoRedoService undoRedoService, IMessageBoxService messageBoxService, IRibbonManager ribbonManager,
            IExceptionService exceptionService)
			: base(localizationService)
		{
			this.presentationPreferences = presentationPreferences;
			this.viewManager = viewManager;
			this.applicationService = applicationService;
			this.workspaceService = workspaceService;
			this.preferencesService = preferencesService;
			this.messageBoxService = messageBoxService;
			this.undoRedoService = undoRedoService;

			// Captured so that output messages can be posted back to the thread that built this
			// view model. When it is constructed on the UI thread, this is the dispatcher's
			// context.
			this.synchronizationContext = SynchronizationContext.Current;
			RibbonViewModel = ribbonManager;

			this.exceptionService = exceptionService;

			if (eventAggregator != null)
			{
				eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleCurrentWorkspaceChanged);
				eventAggregator.Subscribe<PreferencesChangedMessage>(HandlePreferencesChanged);
				eventAggregator.Subscribe<ApplicationExitedMessage>(HandleApplicationExited);
				eventAggregator.Subscribe<UpdateModifiedStateMessage>(msg => HandleUpdateModifiedState());
				eventAggregator.Subscribe<OutputChangedMessage>(HandleOutputChanged);
			}

			if (preferencesService != null)
			{
				WindowScale = presentationPreferences.ShellWindowScale;
			}

			ResizeMode = ResizeMode.CanResize;
			WindowStyle = WindowStyle.SingleBorderWindow;
			WindowState = WindowState.Normal;
			// The initial size is 90% of the primary screen's width by 80% of its height, so
			// 1920x1080 gives 1728x864.
			Width = SystemParameters.PrimaryScreenWidth * 0.9;
			Height = SystemParameters.PrimaryScreenHeight * 0.8;
			
			Title = ApplicationUtilities.GetApplicationName();
			// A null workspace leaves the title as just the application name.
			UpdateTitle(null);

			CommandBindings = new CommandBindingCollection();
			InitializeCommandBindings();

			DropCommand = new DelegateCommand<IDataObject>(Drop, CanDrop);
		}

		/// <summary>
		/// Gets the command bindings.
		/// </summary>
		public CommandBindingCollection CommandBindings { get; private set; }

		/// <summary>
		/// Gets the drop command.
		/// </summary>
		public ICommand DropCommand { get; private set; }

		/// <summary>
		/// Gets the icon.
		/// </summary>
		public ImageSource Icon
		{
			get
			{
				return IconProvider.GetIcon(Assembly.GetEntryAssembly(), ApplicationIconName);
			}
		}

        /// <summary>
        /// Gets the Height of the main window.
        /// </summary>
        public double Height { get; private set; }

		/// <summary>
		/// Gets the layout transform for the shell.
		/// </summary>
		public Transform LayoutTransform
		{
			get
			{
				// A scale within 0.001 of 1 yields no transform, so the normal layout is not
				// wrapped in a ScaleTransform. For example, 1.0004 gives null and 1.25 gives a
				// 1.25 scale on both axes.
				if (Math.Abs(WindowScale - 1.0) < 0.001)
					return null;
				return new ScaleTransform(WindowScale, WindowScale);
			}
		}

		/// <summary>
		/// Gets the ribbon module.
		/// </summary>
		public IRibbonManager RibbonViewModel { get; private set; }

        /// <summary>
        /// Gets the Width of the main window.
        /// </summary>
        public double Width { get; private set; }

		/// <summary>
		/// Gets the window scale property.
		/// </summary>
		public double WindowScale
		{
			get { return windowScale; }
			set
			{
				// The scale is clamped to 0.5..4 before it is stored, so 5 becomes 4 and 0.2
				// becomes 0.5. The preference is written and LayoutTransform is raised only when
				// the clamped value actually changes.
				if (value < 0.5)
				{
					value = 0.5;
				}
				if (value > 4)
				{
					value = 4;
				}
				if (SetValue(ref windowScale, value, () => WindowScale))
				{
					presentationPreferences.ShellWindowScale = windowScale;
					RaisePropertyChanged(() => LayoutTransform);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the window is always on top.
		/// </summary>
		public bool IsAlwaysOnTop
		{
			get { return isAlwaysOnTop; }
			set { SetValue(ref isAlwaysOnTop, value, () => IsAlwaysOnTop); }
		}

		/// <summary>
		/// Gets or sets whether the window is resizable.
		/// </summary>
		public ResizeMode ResizeMode
		{
			get { return resizeMode; }
			set { SetValue(ref resizeMode, value, () => ResizeMode); }
		}
		
		/// <summary>
		/// Gets or sets the window state.
		/// </summary>
		public WindowState WindowState
		{
			get { return windowState; }
			set { SetValue(ref windowState, value, () => WindowState); }
		}

		/// <summary>
		/// Gets or sets the window style.
		/// </summary>
		public WindowStyle WindowStyle
		{
			get { return windowStyle; }
			set { SetValue(ref windowStyle, value, () => WindowStyle); }
		}

		/// <summary>
		/// Attaches an object capable of updating bindings on the view to the view model.
		/// </summary>
		/// <param name="updater">The binding updater</param>
		public void AttachBindingUpdater(IBindingUpdater updater)
		{
			bindingUpdater = updater;
		}

		/// <summary>
		/// Determines whether it is possible to close the window.
		/// </summary>
		/// <returns>True if the window can close; otherwise false.</returns>
		public override bool CanClose()
		{
			return applicationService.CanExit();
		}

		/// <summary>
		/// Closes all windows.
		/// </summary>
		public void CloseAllWindows()
		{
			// ToList takes a snapshot first, because closing each document changes the collection
			// being enumerated.
			foreach (IDocumentViewModel document in viewManager.GetDocuments().ToList())
			{
				viewManager.CloseDocument(document);
			}
		}

		/// <summary>
		/// Initializes all command bindings.
		/// </summary>
		public void InitializeCommandBindings()
		{
			// Undo and redo availability is queried from the service each time WPF re-evaluates
			// the command.
			CommandBindings.Add(new DelegateCommandBinding(ApplicationCommands.Undo, Undo, CanUndo));
			CommandBindings.Add(new DelegateCommandBinding(ApplicationCommands.Redo, Redo, CanRedo));

			// These commands are enabled only when the active document supplies view settings, so
			// the execute lambdas act on a non-null value.
			CommandBindings.Add(new DelegateCommandBinding(VisibilityCommands.ShowAll, () => GetActiveViewSettings().ShowAll(), HasActiveViewSettings));
			CommandBindings.Add(new DelegateCommandBinding(VisibilityCommands.HideAll, () => GetActiveViewSettings().HideAll(), HasActiveViewSettings));
			CommandBindings.Add(new DelegateCommandBinding(VisibilityCommands.ShowComplement, () => GetActiveViewSettings().ShowComplement(), HasActiveViewSettings));
			CommandBindings.Add(new DelegateCommandBinding(WindowCommands.CloseAll, this.CloseAllWindows, null));
            CommandBindings.Add(new DelegateCommandBinding(WindowCommands.ResetWindowLayout, this.ResetWindowLayout, null));
            CommandBindings.Add(new DelegateCommandBinding(WindowCommands.ResetWindowScale, this.ResetWindowScale, null));
		}

		/// <summary>
		/// Called when the view is closed.
		/// </summary>
		public override void OnClosed()
		{
			applicationService.Exit(0);
		}

		/// <summary>
		/// Determines whether it is possible to handle the drop.
		/// </summary>
		/// <param name="argument">The data object.</param>
		/// <returns><c>True</c> if the drop can be handled; otherwise <c>false</c>.</returns>
		private bool CanDrop(IDataObject argument)
		{
			var workspaceBase = workspaceService.GetCurrentWorkspace() as WorkspaceBase;
			if (workspaceBase == null)
				return false;

			var dataObject = argument as DataObject;
			// The whole drop is refused if the workspace rejects any one file. An empty file list
			// satisfies All, so it is accepted.
			return dataObject != null && dataObject.GetFileDropList().Cast<string>().All(workspaceBase.CanDropFile);
		}

		/// <summary>
		/// Determines whether it is possible to redo an operation.
		/// </summary>
		/// <returns><c>true</c> if it is possible to redo an operation; otherwise <c>false</c>.</returns>
		private bool CanRedo()
		{
			 return undoRedoService.CanRedo();
		}

		/// <summary>
		/// Determines whether it is possible to undo an operation.
		/// </summary>
		/// <returns><c>true</c> if it is possible to undo an operation; otherwise <c>false</c>.</returns>
		private bool CanUndo()
		{
			return undoRedoService.CanUndo();
		}

		/// <summary>
		/// Handles a drop operation.
		/// </summary>
		/// <param name="arg">The data object.</param>
		private void Drop(IDataObject arg)
		{
			var dataObject = arg as DataObject;

			var workspaceBase = workspaceService.GetCurrentWorkspace() as WorkspaceBase;
			// Only DataObject exposes a file drop list. Anything else, or having no WorkspaceBase,
			// makes the drop do nothing.
			if (workspaceBase == null || dataObject == null)
				return;

			foreach (string file in dataObject.GetFileDropList())
			{
				workspaceBase.DropFile(file);
			}
		}

		private ViewSetting GetActiveViewSettings()
		{
			var viewSettingsProvider = viewManager.ActiveDocument as IViewSettingsProvider;
			if (viewSettingsProvider != null)
			{
				return viewSettingsProvider.ViewSettings;
			}
			return null;
		}

	    private void HandleApplicationExited(ApplicationExitedMessage msg)
	    {
	        // Layout and preferences are written only for exit code 0. Documents are closed before
	        // the layout is captured and the preferences are saved.
	        if (msg.ExitCode == 0)
	        {
	            CloseAllWindows();
	            SaveWindowLayout();
	            preferencesService.Set(PreferenceKeys.ShellWindowState, this.WindowState.ToString());
	            preferencesService.Set(PreferenceKeys.ShellWindowScale, this.WindowScale);
	            preferencesService.Set(PreferenceKeys.AlwaysDrawOnTop, this.IsAlwaysOnTop);
	            preferencesService.Save();
	        }
	    }

	    private void HandleCurrentWorkspaceChanged(WorkspaceChangedMessage msg)
	    {
	        this.UpdateTitle(msg.Workspace);
	    }

	    private void HandlePreferencesChanged(PreferencesChangedMessage msg)
	    {
	        // A missing scale falls back to 1.0. The WindowScale setter still clamps whatever
	        // value is stored.
	        WindowScale = preferencesService.Get(PreferenceKeys.ShellWindowScale, 1.0);
	        IsAlwaysOnTop = preferencesService.Get(PreferenceKeys.AlwaysDrawOnTop, false);
	        WindowState windowState;
	        // The state is stored as text. A value that does not parse leaves the current
	        // WindowState unchanged, and a missing value falls back to Normal.
	        if (Enum.TryParse(preferencesService.Get(PreferenceKeys.ShellWindowState, WindowState.Normal.ToString()), out windowState))
	        {
	            WindowState = windowState;
	        }

	        // The culture falls back to "en-GB" when none is stored.
	        this.LocalizationService.CurrentCulture = preferencesService.Get(PreferenceKeys.Culture, "en-GB");
	    }

        private void HandleUpdateModifiedState()
	    {
	        this.bindingUpdater.UpdateBindings();
	    }

        /// <summary>
        /// Determines whether the active document has view settings.
        /// </summary>
        /// <returns><c>true</c> if the active document has view settings; otherwise <c>false</c>.</returns>
        private bool HasActiveViewSettings()
        {
            return this.GetActiveViewSettings() != null;
        }

		/// <summary>
		/// Redoes the last undone operation.
		/// </summary>
		private void Redo()
		{
			undoRedoService.Redo();
		}

		/// <summary>
		/// Undoes the last operation.
		/// </summary>
		private void Undo()
		{
			undoRedoService.Undo();
		}

		/// <summary>
		/// Updates the title.
		/// </summary>
		private void UpdateTitle(IWorkspace workspace)
		{
			string applicationName = ApplicationUtilities.GetApplicationName();
			if (workspace == null)
			{
				Title = applicationName;
				return;
			}
			
			// A modified workspace gets an asterisk after the file name, for example "model.xml* -
			// AppName".
			Title = string.Format("{0}{1} - {2}", workspace.GetFileName(), workspace.IsModified ? "*" : string.Empty, applicationName);
		}

        private void HandleOutputChanged(OutputChangedMessage message)
        {
            if (preferencesService.Get(PreferenceKeys.ShowOutputViewWhenUpdated, PreferenceDefaults.ShowOutputViewWhenUpdated))
            {
                // The output view is shown only for Update changes that request activation, and
                // only while the preference is on.
                if (message.OutputChangeType != OutputChangeType.Update || !message.ActivateOutputView)
                {
                    return;
                }

                // GetTools and ShowTool exist only on the concrete ViewManager. Any other
                // IViewManager implementation skips the activation.
                var viewManagerImpl = this.ViewManager as ViewManager;
                if (viewManagerImpl == null)
                {
                    return;
                }

                // Check that we have the output view - if we have, then show it
                if (viewManagerImpl.GetTools().Any(x => x is OutputViewModel))
                {
                    // The tool is posted to the context captured in the constructor rather than
                    // shown inline, because this message can be raised off the UI thread. The
                    // output view opens after the handler returns.
                    synchronizationContext.Post(delegate(object x)
                                                    {
                                                        viewManagerImpl.ShowTool<OutputViewModel>();
                                                    }, null);
                }
            }
        }

	    #region Method for handling binding scenarios that were not feasable with pure MVVM

	    public IViewManager ViewManager
	    {
	        get { return viewManager; }
	    }

	    public void Attach(ActiproSoftware.Windows.Controls.Docking.DockSite dockingManager)
	    {
	        ((PresentationCore.Actipro.ViewManager) this.ViewManager).DockSite = dockingManager;
	    }

	    public void HandleViewLoaded()
	    {
	        this.RestoreWindowLayout();
	    }

        public string GetQuickAccessToolbarState()
        {
            return preferencesService.Get<string>(PreferenceKeys.ShellQuickAccessToolbarState);
        }

        public void SetQuickAccessToolbarState(string state)
        {
            preferencesService.Set(PreferenceKeys.ShellQuickAccessToolbarState, state);
            // The state is saved immediately, so it does not depend on the exit path that persists
            // the other preferences.
            preferencesService.Save();
        }

        #endregion
        private enum LocalizationKeys
        {
            SavingWindowLayout,
            ResetWindowLayoutConfirmation
        }
        
	    /// <summary>
	    /// Reset the window layout to default.
	    /// </summary>
	    private void ResetWindowLayout()
	    {
	        // The layout is reset only after the user confirms with OK. Cancel leaves the current
	        // layout as it is.
	        var result = this.messageBoxService.Show(this.GetLocalizedString(ShellViewModel.LocalizationKeys.ResetWindowLayoutConfirmation),
	                                                     ApplicationUtilities.GetApplicationName(),
	                                                     MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
	        if (result == DialogResult.OK)
	        {
	            this.RestoreDefaultLayout();
	        }
	    }

        /// <summary>
        /// Reset the window scale to default.
        /// </summary>
        private void ResetWindowScale()
        {
            // This goes through the WindowScale setter, so the preference and LayoutTransform are
            // updated as well.
            this.WindowScale = 1.0;
        }

        /// <summary>
        /// Restores the default window layout.
        /// </summary>
        private void RestoreDefaultLayout()
	    {
            var assembly = this.GetType().Assembly;
            // The manifest resource name is the assembly name plus the folder path. A missing
            // resource throws rather than leaving the docking layout empty.
            string id = assembly.GetName().Name + ".Layouts.DefaultLayout.Actipro.xml";
            using (Stream stream = assembly.GetManifestResourceStream(id))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException("The default layout resource was not found");
                }
                viewManager.RestoreLayout(stream);
            }  
	    }

        private bool RestoreLayoutFromString(string layout)
        {
            try
            {
                using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(layout)))
                {
                    this.ViewManager.RestoreLayout(memoryStream);
                }
                return true;
            }
            catch
            {
                return false;
            }    
        }

        /// <summary>
        /// Restores the window layout from preferences, and if not possible, restores the default layout.
        /// </summary>
        private void RestoreWindowLayout()
        {
            var storedLayout = this.preferencesService.Get<string>(PreferenceKeys.ShellWindowLayout.ToString());
            // An empty stored layout, or one that fails to restore, falls back to the embedded
            // default. RestoreLayoutFromString turns any exception into false.
            if (string.IsNullOrEmpty(storedLayout) || !this.RestoreLayoutFromString(storedLayout))
            {

                    this.RestoreDefaultLayout();

            }
        }

        /// <summary>
        /// Saves the window layout.
        /// </summary>
        private void SaveWindowLayout()
        {
            this.TraceLocalizedLine(ShellViewModel.LocalizationKeys.SavingWindowLayout);
            using (var memoryStream = new MemoryStream())
            {
                this.ViewManager.SaveLayout(memoryStream);
                // The layout is stored as UTF-8 text, which matches the decoding in
                // RestoreLayoutFromString.
                string layout = Encoding.UTF8.GetString(memoryStream.ToArray());
                this.preferencesService.Set(PreferenceKeys.ShellWindowLayout, layout);
                this.preferencesService.Save();
            }
        }

        /// <summary>
        /// Saves the window layout to the clipboard.
        /// </summary>
        private void SaveLayoutToClipboard(string layout)
        {
            try
            {
                Clipboard.SetText(layout);
            }
            catch (Exception ex)
            {
                this.exceptionService.Trace(ex);
            }
        }
	}
}
