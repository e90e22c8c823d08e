/*
 * The main window's view model builds the shell's command bindings and forwards dropped files to
 * the current workspace. It keeps the window title in step with the current workspace and its
 * modified flag. It also stores and restores the docking layout, the ribbon quick access toolbar,
 * window state and scale through the preferences service. The constructor subscribes to the event
 * aggregator's messages and sets up commands. HandleViewLoaded restores the saved layout. An exit
 * with code 0 closes all documents and then saves state. Layout work goes through the view
 * manager, which Attach supplies with its dock site.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Docking;
using GALDALOR.Commons.ModelCore;
using Microsoft.Win32;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;
using DialogResult = GALDALOR.Sesam.Commons.ApplicationCore.DialogResult;
using MessageBoxButtons = GALDALOR.Sesam.Commons.ApplicationCore.MessageBoxButtons;
using MessageBoxIcon = GALDALOR.Sesam.Commons.ApplicationCore.MessageBoxIcon;
using IViewManager = GALDALOR.Sesam.Commons.PresentationCore.IViewManager;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
	using System.Windows.Media;

	using ActiproSoftware.Windows.Controls.Docking;

	public class ShellViewModel : ViewModelBase
	{
		private const string ApplicationIconName = "Application.ico";

		private readonly IApplicationService applicationService;

		private readonly IMessageBoxService messageBoxService;

		private readonly IPreferencesService preferencesService;

		private readonly IPresentationPreferences presentationPreferences;

		private readonly IUndoRedoService undoRedoService;

		private readonly IWorkspaceService workspaceService;

		private IBindingUpdater bindingUpdater;

		private double windowScale;
		
		private readonly IViewManager viewManager;

		private readonly SynchronizationContext synchronizationContext;

		public ShellViewModel(
			ILocalizationService localizationService,
			IEventAggregator eventAggregator,
			IPresentationPreferences presentationPreferences,
			IPreferencesService preferencesService,
			IViewManager viewManager,
			IViewModelFactory viewModelFactory,
			IApplicationService applicationService,
			IWorkspaceService workspaceService,
			IUndoRedoService undoRedoService,
			IMessageBoxService messageBoxService)
			: base(localizationService)
		{
			this.presentationPreferences = presentationPreferences;
			this.viewManager = viewManager;
			this.applicationService = applicationService;
			this.workspaceService = workspaceService;
			this.preferencesService = preferencesService;
			this.messageBoxService = messageBoxService;
			this.undoRedoService = undoRedoService;
			// Captures the constructing thread's synchronization context so that
			// HandleOutputChanged can later post ShowTool back to it from whatever thread raised
			// the message.
			synchronizationContext = SynchronizationContext.Current;
			RibbonViewModel = viewModelFactory.CreateViewModel<RibbonViewModel>();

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
				// Goes through the WindowScale setter, so the stored value is clamped to 0.5–4.0
				// and, if it changed, written back to presentation preferences.
				WindowScale = presentationPreferences.ShellWindowScale;
			}

			// The initial size is 90% of the primary screen's width and 80% of its height, for
			// example 1728 x 864 on a 1920 x 1080 screen.
			Width = SystemParameters.PrimaryScreenWidth * 0.9;
			Height = SystemParameters.PrimaryScreenHeight * 0.8;
			Title = ApplicationUtilities.GetApplicationName();

			// With no workspace the title is just the application name until a
			// WorkspaceChangedMessage arrives.
			UpdateTitle(null);
			CommandBindings = new CommandBindingCollection();
			InitializeCommandBindings();
			DropCommand = new DelegateCommand<IDataObject>(Drop, CanDrop);
		}

		public CommandBindingCollection CommandBindings { get; private set; }
		
		public ICommand DropCommand { get; private set; }

		public ImageSource Icon
		{
			get { return IconProvider.GetIcon(Assembly.GetEntryAssembly(), ApplicationIconName); }
		}

		public double Height { get; private set; }

		public Transform LayoutTransform
		{
			get
			{
				// A scale within 0.001 of 1.0 yields null, so no transform is applied at normal
				// size; a scale of 1.5 gives ScaleTransform(1.5, 1.5).
				if (!(Math.Abs(WindowScale - 1.0) < 0.001))
				{
					return new ScaleTransform(WindowScale, WindowScale);
				}

				return null;
			}
		}

		public RibbonViewModel RibbonViewModel { get; private set; }

		public double Width { get; private set; }

		public double WindowScale
		{
			get { return windowScale; }
			set
			{
				// Out-of-range values are clamped rather than rejected: 0.2 becomes 0.5 and 5.0
				// becomes 4.0.
				if (value < 0.5)
				{
					value = 0.5;
				}
				
				if (value > 4.0)
				{
					value = 4.0;
				}
				
				// Only when SetValue reports a change is the preference updated and
				// LayoutTransform re-raised, because that getter is computed from WindowScale.
				if(SetValue(ref windowScale, value, () => WindowScale))
				{
					presentationPreferences.ShellWindowScale = windowScale;
					RaisePropertyChanged(() => LayoutTransform);
				}
			}
		}

		public void AttachBindingUpdater(IBindingUpdater updater)
		{
			bindingUpdater = updater;
		}

		public override bool CanClose()
		{
			return applicationService.CanExit();
		}

		public void CloseAllWindows()
		{
			// Iterates a copied list, so closing documents inside the loop cannot disturb the
			// enumeration.
			foreach (var item in viewManager.GetDocuments().ToList())
			{
				viewManager.CloseDocument(item);
			}
		}

		public void InitializeCommandBindings()
		{
			CommandBindings.Add(new DelegateCommandBinding(ApplicationCommands.Undo, Undo, CanUndo));
			CommandBindings.Add(new DelegateCommandBinding(ApplicationCommands.Redo, Redo, CanRedo));
			// These three commands are enabled only while the active document provides
			// ViewSettings; their actions rely on that, because GetActiveViewSettings returns null
			// otherwise.
			CommandBindings.Add(new DelegateCommandBinding(VisibilityCommands.ShowAll, () => GetActiveViewSettings().ShowAll(), HasActiveViewSettings));
			CommandBindings.Add(new DelegateCommandBinding(VisibilityCommands.HideAll, () => GetActiveViewSettings().HideAll(), HasActiveViewSettings));
			CommandBindings.Add(new DelegateCommandBinding(VisibilityCommands.ShowComplement, () => GetActiveViewSettings().ShowComplement(), HasActiveViewSettings));
			CommandBindings.Add(new DelegateCommandBinding(WindowCommands.CloseAll, CloseAllWindows));
			CommandBindings.Add(new DelegateCommandBinding(WindowCommands.ResetWindowLayout, ResetWindowLayout));
			CommandBindings.Add(new DelegateCommandBinding(WindowCommands.ResetWindowScale, ResetWindowScale));
		}

		public override void OnClosed()
		{
			// Exit code 0 is the value HandleApplicationExited treats as a normal exit that saves
			// layout and preferences.
			applicationService.Exit(0);
		}

		private bool CanDrop(IDataObject argument)
		{
			WorkspaceBase workspace = workspaceService.GetCurrentWorkspace() as WorkspaceBase;
			if (workspace == null)
			{
				return false;
			}

			// Only a concrete DataObject is accepted; any other IDataObject disables the drop.
			DataObject dataObject = argument as DataObject;
			if (dataObject == null)
			{
				return false;
			}

			// Every dropped file must be accepted by the workspace, so one rejected file blocks
			// the whole drop; an empty file list passes, since All is true for no elements.
			return dataObject.GetFileDropList().Cast<string>().All(workspace.CanDropFile);
		}

		private bool CanRedo()
		{
			return undoRedoService.CanRedo();
		}

		private bool CanUndo()
		{
			return undoRedoService.CanUndo();
		}

		private void Drop(IDataObject arg)
		{
			DataObject dataObject = arg as DataObject;
			WorkspaceBase workspace =
				workspaceService.GetCurrentWorkspace() as WorkspaceBase;

			// Drop repeats CanDrop's type checks but not the per-file check, and passes each file
			// to the workspace in list order.
			if (workspace != null && dataObject != null)
			{
				foreach (string filename in dataObject.GetFileDropList())
				{
					workspace.DropFile(filename);
				}
			}
		}

		private ViewSetting GetActiveViewSettings()
		{
			IViewSettingsProvider viewSettingsProvider = viewManager.ActiveDocument as IViewSettingsProvider;

			return viewSettingsProvider != null ? viewSettingsProvider.ViewSettings : null;
		}

		private void HandleApplicationExited(ApplicationExitedMessage msg)
		{
			// A nonzero exit code skips all saving, leaving the previously stored preferences in
			// place.
			if (msg.ExitCode == 0)
			{
				// Close all windows to invoke DocumentViewModel.TrySave since it is invoked if an IDocumentViewModel is closed.
				// Its the DocumentViewModel's job to ask for the necessary save/cancel permissions.
				// These windows are not re-opened during the next session
				CloseAllWindows();
				// Documents are closed first, so the layout and preferences are saved after the
				// documents' own save prompts have run. The QAT and layout helpers each save on
				// their own, and the final Save persists the three window settings.
				SaveRibbonQatState();
				SaveWindowLayout();
				preferencesService.Set(PreferenceKeys.ShellWindowState, RibbonViewModel.WindowState.ToString());
				preferencesService.Set(PreferenceKeys.ShellWindowScale, WindowScale); 
				preferencesService.Set(PreferenceKeys.ShellWindowIsAlwaysOnTop, RibbonViewModel.IsAlwaysOnTop);
				preferencesService.Save();
			}
		}

		private void HandleCurrentWorkspaceChanged(WorkspaceChangedMessage msg)
		{
			UpdateTitle(msg.Workspace);
		}

		private void HandlePreferencesChanged(PreferencesChangedMessage msg)
		{
			// Re-reads the scale with a default of 1.0 and the culture with a default of "en-GB",
			// then rebuilds the ribbon menu under the new culture.
			WindowScale = preferencesService.Get(PreferenceKeys.ShellWindowScale, 1.0);
			LocalizationService.CurrentCulture = preferencesService.Get(PreferenceKeys.LocalizationCulture, "en-GB");
			RibbonViewModel.InitializeRibbonMenu(); 
		}

		private void HandleUpdateModifiedState()
		{
			// Assumes AttachBindingUpdater has already supplied an updater; the field is never set
			// anywhere else.
			bindingUpdater.UpdateBindings();
		}

		private bool HasActiveViewSettings()
		{
			return GetActiveViewSettings() != null;
		}

		private void Redo()
		{
			undoRedoService.Redo();
		}

		private void Undo()
		{
			undoRedoService.Undo();
		}

		private void UpdateTitle(IWorkspace workspace)
		{
			string applicationName = ApplicationUtilities.GetApplicationName();
			
			if (workspace == null)
			{
				Title = applicationName;
				return;
			}

			// For example, a modified workspace whose file name is "model.xml" under an
			// application named "App" gives "model.xml* - App".
			Title = string.Format(
				"{0}{1} - {2}",
				workspace.GetFileName(),
				workspace.IsModified ? "*" : string.Empty,
				applicationName);
		}

		/// <summary>
		/// Keys resolved through GetLocalizedString and TraceLocalizedLine for the reset-layout
		/// prompt and the layout-saving trace message.
		/// </summary>
		private enum LocalizationKeys
		{
			SavingWindowLayout,
			ResetWindowLayoutConfirmation,
		}

		private void HandleOutputChanged(OutputChangedMessage message)
		{
			// Reacts only to error output that asks for the output view, and only when the
			// concrete ViewManager already hosts an OutputViewModel tool.
			if (message.OutputChangeType == OutputChangeType.Error && message.ActivateOutputView)
			{
				ViewManager viewManagerImp = ViewManager as ViewManager;
				if (viewManagerImp == null)
					return;
				if (viewManagerImp.GetTools().Any(x => x is OutputViewModel))
				{
					synchronizationContext.Post(
						x =>
						viewManagerImp.ShowTool<OutputViewModel>(), null);
				}
			}
		}

		public IViewManager ViewManager
		{
			get { return viewManager; }
		}

		public void Attach(DockSite dockingManager)
		{
			((ViewManager)ViewManager).DockSite = dockingManager;
		}

		public void HandleViewLoaded()
		{
			// Runs after the view has loaded, restoring the docking layout first and then the
			// ribbon quick access toolbar.
			RestoreWindowLayout();
			RestoreRibbonQatState();
		}

		private void ResetWindowLayout()
		{
			DialogResult result = messageBoxService.Show(
				this.GetLocalizedString(LocalizationKeys.ResetWindowLayoutConfirmation),
				ApplicationUtilities.GetApplicationName(),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question);

			// Any answer other than Yes leaves the current layout unchanged.
			if (result == DialogResult.Yes)
			{
				RestoreDefaultLayout();
			}
		}

		private void ResetWindowScale()
		{
			WindowScale = 1.0;
		}

		private void RestoreDefaultLayout()
		{
			Assembly assembly = GetType().Assembly;
			// The resource name is the assembly's simple name followed by
			// ".Layouts.DefaultLayout.Actipro.xml", matching an embedded resource of this
			// assembly.
			string defaultLayoutResourceName = assembly.GetName().Name + ".Layouts.DefaultLayout.Actipro.xml";

			using (Stream stream = assembly.GetManifestResourceStream(defaultLayoutResourceName))
			{
				if (stream == null)
				{
					// Writes every available resource name to debug output before throwing, so a
					// mismatched resource name can be spotted.
					foreach (string x in assembly.GetManifestResourceNames())
					{
						Debug.WriteLine(x);
					}

					// Should not happen if the application is distributed properly - throwing to guarantee visibility of this unlikely mistake. 
					throw new InvalidOperationException("The default layout resource was not found");
				}
				
				viewManager.RestoreLayout(stream);
			}
		}

		private bool RestoreLayoutFromString(string layout)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(layout)))
				{
					ViewManager.RestoreLayout(stream);
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		private void RestoreRibbonQatState()
		{
			string layout = preferencesService.Get(PreferenceKeys.RibbonQuickAccessToolbar, (string)null);
			// The stored value may be null when no toolbar has been saved yet; RibbonViewModel
			// receives it as is.
			RibbonViewModel.LoadQuickAccessToolBarFromString(layout);
		}

		private void SaveRibbonQatState()
		{
			string layout = RibbonViewModel.SaveQuickAccessBarToString();
			preferencesService.Set(PreferenceKeys.RibbonQuickAccessToolbar, layout);
			preferencesService.Save();
		}
		
		private void RestoreWindowLayout()
		{
			string layout = preferencesService.Get(PreferenceKeys.WindowLayout.ToString(), (string)null);
			// A missing, empty or unusable saved layout all lead to the embedded default layout.
			if (string.IsNullOrEmpty(layout) || !RestoreLayoutFromString(layout))
			{
				RestoreDefaultLayout();
			}
		}

		private void SaveWindowLayout()
		{
			this.TraceLocalizedLine(LocalizationKeys.SavingWindowLayout);

			using (MemoryStream stream = new MemoryStream())
			{
				ViewManager.SaveLayout(stream);
				// The layout is stored as UTF-8 text so it fits a string preference;
				// RestoreLayoutFromString encodes it back into bytes.
				string layout = Encoding.UTF8.GetString(stream.ToArray());
				preferencesService.Set(PreferenceKeys.WindowLayout, layout);
				preferencesService.Save();
			}
		}

		private void SaveLayoutToClipboard(string layout)
		{
			try
			{
				Clipboard.SetText(layout);
			}
			catch (Exception ex)
			{
				// Clipboard failures are traced and swallowed, so the caller never sees an
				// exception from this method.
				this.TraceException(ex);
			}
		}
	}

	/// <summary>
	/// Supplied to the shell through AttachBindingUpdater and invoked whenever an
	/// UpdateModifiedStateMessage is received.
	/// </summary>
	public interface IBindingUpdater
	{
		void UpdateBindings();
	}

	public class MenuChangedMessage
	{
		/// <summary>
		/// The only data the message carries is this sender reference.
		/// </summary>
		public object Sender { get; set; }
	}
}
