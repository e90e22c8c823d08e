/*
 * Controller for one workflow process window. It caches the process as a DSWorkflow dataset keyed
 * by the root activity and fetches it through a facade chosen by connection type. It renders that
 * dataset into the navigator bar, the process tree, the task menu and the resource toolbar. When
 * an activity is selected, the previous tool's context is saved and the activity's tool is loaded
 * into the tool container. Workflow operations go to the facade, and the change sets it returns
 * are merged into the cache before views are redrawn. Initialise must run before
 * InitialiseWindowComponents, because rendering, the window title and the context menu need the
 * loaded dataset, the renderer and the behaviour it creates.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Workflow.Win.PM;
using GALDALOR.BRIX.Preferences;
using GALDALOR.BRIX.Licensing;

namespace GALDALOR.BRIX.Workflow.Win
{
	using CActivity = DSWorkflow.CActivity;
	using CProjectInfo = DSWorkflow.CProjectInfo;
	using CResourceTool = DSWorkflow.CResourceTool;

	/// <summary>
	/// Acts as desktop controller and workflow facade at once. Tools and nested controllers call it
	/// through IWorkflow, and it keeps the local cache in step with every change the facade
	/// reports.
	/// </summary>
	public class ExecutionDesktopController : Component, IWorkflowDesktopController, IDesktopController, IWorkflow, IWorkflowQueries, IWorkflowClient
	{
		/// <summary>
		/// Read from a modal-control resource tool's context after the dialog closes. NoSave drops
		/// the tool's changes. Save stores them against the resource tool's activity.
		/// SaveAndReactivateCurrentTool also deactivates the active tool before saving and
		/// reactivates it afterwards. SaveAndUpdateCurrentTool instead merges the changes into the
		/// active tool's live context.
		/// </summary>
		public enum ResourceToolSaveActionEnum {NoSave, Save, SaveAndReactivateCurrentTool, SaveAndUpdateCurrentTool}
		
		// configuration keys
		public const string ResourceToolSaveActionKey = "ResourceToolSaveAction";
		/// <summary>
		/// Boolean read from a modal-control resource tool's context; true closes the parent form
		/// once the tool's dialog is gone.
		/// </summary>
		public const string ResourceToolCloseJobKey = "ResourceToolCloseJob";
		/// <summary>
		/// App-settings key, default false, that turns on open-job marking in the offline cache
		/// while a job is offline.
		/// </summary>
		public const string DetectOpenOfflineJobsKey = "DetectOpenOfflineJobs";
		/// <summary>
		/// An activity whose config string contains this text anywhere gets false in the
		/// render-state table, and the renderers receive that table.
		/// </summary>
		public const string NoRenderActivityKey = "_NoRender_";
		/// <summary>
		/// App-settings key for the window-title composite format; {0} is the project name, {1} the
		/// project id and {2} the root activity name.
		/// </summary>
		public const string WorkflowExplorerTitleFormatKey = "WorkflowExplorerTitleFormatKey";

		// defaults
		private const string DefaultTitleFormat = "{0} ({1}) - {2}";

		#region Private variables

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Backend for all queries and operations; a WorkflowCF built from the connection type,
		/// user and session id, and rebuilt whenever check-out, check-in or discard switches the
		/// mode.
		/// </summary>
		private	IWorkflow		_facade;
		/// <summary>
		/// Set only by the ConnectionType setter: the root activity id as a string when offline,
		/// empty otherwise. It is handed to the facade and to every context created here.
		/// </summary>
		private string			_sessionId;

		/// <summary>
		/// Preferences file for the current process template; created in LoadProcessPreferences and
		/// written back by SaveProcessPreferences.
		/// </summary>
		private FilePreferences		_processPreferences;
		/// <summary>
		/// The process cache. After the first load, reloads clear and merge into this same
		/// instance, so references already handed out, such as the navigator's DataSource, keep
		/// seeing current data.
		/// </summary>
		private DSWorkflow			_processDataSet;
		/// <summary>
		/// Per-service access flags returned with the process; pushed into the tool container as a
		/// user-keyed table.
		/// </summary>
		private ServiceAccess[]		_userAccess;
		private ContextPropertyCollection	_desktopContext;
		/// <summary>
		/// Controller of the enclosing desktop; window creation, lookup and destruction are
		/// forwarded to it, and all of them fail softly when it is null.
		/// </summary>
		private IDesktopController _parentDesktopController;
		private Form			_parentForm;
		private ToolContainer	_toolContainer;
		private MainMenu		_mainMenu;
		private ExecutionContextMenu	_contextMenu;

		/// <summary>
		/// Second container that hosts the companion tool whose type the active tool names in
		/// RightToolCLRType.
		/// </summary>
		private ToolContainer	_rightToolContainer;

		private MenuItem		_menuResources;
		private MenuItem		_menuActions;
		private MenuItem		_menuTasks;
		/// <summary>
		/// Shortcuts published by the active tool. They are rendered into the resource toolbar and
		/// the actions menu, and menuActions_Click looks them up by id.
		/// </summary>
		private NavigationItem[]	_toolShortcuts;

		/// <summary>
		/// Merged below the controller's own items by ShowContextMenu when not null; cleared on
		/// every RenderResources call.
		/// </summary>
		private ContextMenu	_toolContextMenu;

		private StatusBar	_statusBar;
		private ToolBar 	_toolBar;

		private WorkflowNavigatorBar	_workflowNavigator;
		private ProcessTreeNavigator	_navigatorTree;
		private WorkflowResourcesToolBar	_resourceToolBar;

		private ToolHeader	_toolHeader;
		/// <summary>
		/// Open modeless resource windows keyed by resource tool id, reused by
		/// ShowCachedResourceForm and closed in CanCloseWindow.
		/// </summary>
		private Hashtable	_resourceWindows;

		private IUserInfo	_userInfo;

		/// <summary>
		/// Root activity id this instance has marked as opened in the offline cache; Guid.Empty
		/// when it holds no mark.
		/// </summary>
		private Guid		_markedJobAsOpen				=		Guid.Empty;
		private Guid		_rootActivityOID				=		Guid.Empty;
		/// <summary>
		/// Activity whose tool is active or about to be activated; DeactivateCurrentItem resets it
		/// to Guid.Empty.
		/// </summary>
		private Guid		_currentActivityOID				=		Guid.Empty;

		/// <summary>
		/// Re-entrancy guard. While it is true, ActivateItem and DeactivateCurrentItem return true
		/// at once, so activations triggered from inside a running activation or deactivation do
		/// nothing.
		/// </summary>
		private bool		_ignoreActivate					=		false;

		/// <summary>
		/// Container id of the companion tool; a new Guid is issued each time the companion type
		/// changes.
		/// </summary>
		private Guid		_rightToolId					=		Guid.Empty;
		private string		_rightToolCLRType				=		string.Empty;
		/// <summary>
		/// When false, DeactivateRightTool leaves the companion tool alone. ActivateItem clears it
		/// while switching tools, so a companion of the same type survives the switch.
		/// </summary>
		private bool		_deactivateRightTool			=		true;

		private BFConnectionType _connectionType            =       BFConnectionType.Direct;
        /// <summary>
        /// Connection type as it stood before Initialise applied any offline override; check-in and
        /// discard return to it.
        /// </summary>
        private BFConnectionType _inheritedConnectionType    =       BFConnectionType.Direct;

		private DataSetRenderer	_dataSetRenderer			=		null;

		private IBehaviourClient _clientBehaviour			=		null;
		private IBehaviourServer _serverBehaviour			=		null;

		private ISecurityAuth _security						=		null;

		/// <summary>
		/// Licence handle from VerifyLicence; zero means nothing was checked out, so Close has
		/// nothing to check in.
		/// </summary>
		private long	_licenceHandle						=		0;

		private string[]	_commandLineArguments			=		null;

		/// <summary>
		/// Starts from the app setting and is cleared by MarkOfflineJobAsOpen whenever the
		/// controller is online.
		/// </summary>
		private bool		_detectOpenOfflineJobs			=		false;


		#endregion
		public ExecutionDesktopController()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after InitializeComponent so the resource-window table exists before any caller
			// can use the component.
			InitializeVariables();
		}

		/// <summary>
		/// Chains to the default constructor and then registers with the designer container, so the
		/// container can dispose this component.
		/// </summary>
		public ExecutionDesktopController(System.ComponentModel.IContainer container) : this()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
		}

		private void InitializeVariables()
		{
			_rootActivityOID				=		Guid.Empty;
			_currentActivityOID				=		Guid.Empty;

			_resourceWindows				=		new Hashtable();

			// Missing or unparsable settings fall back to false, which leaves offline open-job
			// marking off.
			_detectOpenOfflineJobs			=		BxContext.GetBoolValueFromAppSettings(DetectOpenOfflineJobsKey, false);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}	
		#region Public properties

		/// <summary>
		/// Also exposed as ContentsId. Setting it does not reload the cache; LoadProcess and the
		/// ConnectionType setter read it later.
		/// </summary>
		public Guid RootActivityOID
		{
			get
			{
				return _rootActivityOID;
			}
			set
			{
				_rootActivityOID				=		value;
			}
		}

		/// <summary>
		/// Throws when no root id is set or nothing is cached. Otherwise it returns the row found
		/// by id, which can be null if the id is not in the cache.
		/// </summary>
		public CActivity RootActivity
		{
			get
			{
				if (RootActivityOID == Guid.Empty || ProcessDataSet == null)  throw new InvalidOperationException("Cache is empty, or no root activity id is set.");

				return (CActivity)ProcessDataSet.CActivityTable.FindByC_OID(RootActivityOID);
			}
		}

		public Guid CurrentActivityOID
		{
			get
			{
				return _currentActivityOID;
			}
			set
			{
				_currentActivityOID				=		value;
			}
		}

		/// <summary>
		/// Same guard as RootActivity, applied to the current activity id; callers such as
		/// CurrentActivity-based menus throw rather than get null when nothing is active.
		/// </summary>
		public CActivity CurrentActivity
		{
			get
			{
				if (CurrentActivityOID == Guid.Empty || ProcessDataSet == null) throw new InvalidOperationException("Cache is empty, or no root activity id is set."); 

				return (CActivity)ProcessDataSet.CActivityTable.FindByC_OID(CurrentActivityOID);
			}
		}

		public ToolContainer ToolContainer
		{
			get
			{
				return _toolContainer;
			}
		}

		/// <summary>
		/// Null when no container is wired or nothing is active; also null when the active control
		/// does not implement ITool.
		/// </summary>
		public ITool ActiveTool
		{
			get
			{
				if (_toolContainer == null || _toolContainer.ActiveTool == null) return null;
				return _toolContainer.ActiveTool as ITool;
			}
		}

		/// <summary>
		/// Lookup in the cached process only. An unknown id yields null, and an empty cache throws.
		/// </summary>
		public CActivity GetActivity(Guid activityId)
		{
			if (ProcessDataSet == null) throw new InvalidOperationException("Cache is empty.");

			return (CActivity)ProcessDataSet.CActivityTable.FindByC_OID(activityId);
		}

		/// <summary>
		/// With a cache present and forceRefresh false, returns the cached dataset without
		/// contacting the facade.
		/// </summary>
		public DSWorkflow LoadProcess(bool forceRefresh)
		{
			if (_processDataSet == null || forceRefresh)
			{
				// (Re)load
				SaveProcessPreferences();
				// Checked after the preferences save, so pending preferences are written even when
				// the reload then fails.
				if (RootActivityOID == Guid.Empty) throw new InvalidOperationException("No root activity id is set.");
				ServiceAccess[] userAccess;
  			    // The root id is fetched together with the user's service access flags and its
  			    // work items.
  			    DSWorkflow ds = _facade.GetProcessWithAccess(RootActivityOID, true, out userAccess);
				if (_processDataSet != null)
				{
					// Clear then Merge refills the existing instance in place instead of replacing
					// it. On the first load the fetched dataset becomes the cache directly.
					_processDataSet.Clear();
					_processDataSet.Merge(ds);
				}
				else
					_processDataSet = ds;
				_userAccess = userAccess;
				// Access flags and preferences are refreshed after the data, since the preferences
				// file name comes from the reloaded project's template name.
				SetUserAccessOnToolContainer();
				LoadProcessPreferences();
			}
			return _processDataSet;
		}

		/// <summary>
		/// Called both after loading and when the container is wired, so whichever happens last
		/// applies the flags. A ServiceId listed twice makes Hashtable.Add throw.
		/// </summary>
		private void SetUserAccessOnToolContainer()
		{
			if (_toolContainer != null && _userAccess != null) 
			{
				Hashtable userAccess = new Hashtable(_userAccess.Length);
				foreach (ServiceAccess sa in _userAccess) userAccess.Add(sa.ServiceId, sa.HasAccess);
				_toolContainer.SetUserAccess(UserInfo.UserName, userAccess);
			}
		}

		public DSWorkflow ProcessDataSet
		{
			get
			{
				return _processDataSet;
			}
		}
		#endregion

		// Lifetime methods

		public void Close()
		{
			// check in client resources
			if (_licenceHandle != 0) 
			{
				// Returns the licence that VerifyLicence checked out; the message explaining any
				// check-in failure is not shown.
				LicenceHandler handler = LicenceHandler.LicenceHandlerInstance;
				string message;
				if (!handler.CheckIn(_licenceHandle, out message)) 
				{
				}
			}

			// Releases this instance's open mark in the offline cache, if one is held.
			UnmarkOfflineJobAsOpen();
		}		

		#region IWorkflowDesktopController implementations

		//
		// IWorkflowDesktopController implementations
		//

		public string WindowTitle
		{
			get
			{
				// Title reads and writes go to the parent form and are ignored until
				// InitialiseWindowComponents has supplied it.
				if (_parentForm == null) return "";
				return _parentForm.Text;
			}
			set
			{
				if (_parentForm == null) return;
				_parentForm.Text = value;
			}
		}

		/// <summary>
		/// The panel index is not used; the whole status bar text is read or written.
		/// </summary>
		public string GetStatusBarText(int panelIndex)
		{
			if (_parentForm == null) return "";
			return _statusBar.Text;
		}

		public void SetStatusBarText(int panelIndex, string text)
		{
			if (_parentForm == null) return;
			_statusBar.Text = text;
		}

		/// <summary>
		/// New windows are created by the parent desktop; a top-level controller reports false.
		/// </summary>
		public bool CreateNewWindow(string formCLRType, Guid contentsId, ContextPropertyCollection desktopContext)
		{
			if (_parentDesktopController != null) return _parentDesktopController.CreateNewWindow(formCLRType, contentsId, desktopContext);
			return false;
		}

		public void ReInitialiseWindow(Guid contentsId, ContextPropertyCollection desktopContext)
		{
			if (_parentDesktopController != null)
			{
				_parentDesktopController.ReInitialiseWindow(contentsId, desktopContext);
			}
		}

		public bool DestroyWindow(Guid contentsId)
		{
			if (_parentDesktopController != null) return _parentDesktopController.DestroyWindow(contentsId);
			return false;
		}

		public Form GetWindow(Guid contentsId)
		{
			if (_parentDesktopController != null) return _parentDesktopController.GetWindow(contentsId);
			return null;
		}

		public MainMenu MainMenu
		{
			get
			{
				if (_parentForm == null) return null;
				return _mainMenu;
			}
		}

		public ProgressBar ProgressBar
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The window's contents are identified by the process root, so the desktop keys this
		/// window by RootActivityOID.
		/// </summary>
		public Guid ContentsId
		{
			get
			{
				return RootActivityOID;
			}
		}

		public ContextPropertyCollection DesktopContext
		{
			get
			{
				return _desktopContext;
			}
		}

		/// <summary>
		/// Never returns null: a controller without a parent reports itself.
		/// </summary>
		[Browsable(false)]
		public IDesktopController ParentDesktopController
		{
			get
			{
				if (_parentDesktopController != null) return _parentDesktopController;
				return this;
			}
		}

		/// <summary>
		/// Sets the root and current activity from the context and applies any forced offline mode.
		/// It then builds the renderer and facade, loads the process, resolves a named start
		/// activity and checks the licence. Finally it marks the offline job and runs the
		/// application behaviour's open hook; any failure throws out of Initialise.
		/// </summary>
		public void Initialise(Guid contentsId,  
			ContextPropertyCollection desktopContext, ISecurityAuth security, IUserInfo userInfo, 
			IDesktopController parentDesktopController, string[] commandLineArguments)
		{
			// Captures the type set before this call, for example one copied from a parent
			// controller in CreateResourceToolForm, before the offline override below can change
			// it.
			_inheritedConnectionType = this.ConnectionType;
			// Re-initialising an existing window first closes its active tool so the tool's
			// context is saved against the old process.
			if (_toolContainer != null && _toolContainer.ActiveToolId != Guid.Empty) DeactivateCurrentItem();
        
			_desktopContext             	=   	desktopContext;
			_parentDesktopController		=		parentDesktopController;
			_security						=		security;
			_userInfo						=		userInfo;
			_commandLineArguments			=		commandLineArguments;

			// Initialise members
			RootActivityOID					=		contentsId;

			// An explicit activity id in the context wins. Otherwise a PLAItemName is kept and
			// resolved after loading, first as an alias and then as a plain activity name.
			Guid planItemId					=		BxContext.GetGuidValueFromContext("PLAItemId", desktopContext, Guid.Empty);
			string planItemName				=		null;
			if (planItemId != Guid.Empty)
				_currentActivityOID			=		planItemId;
			else
			{
				planItemName				=		BxContext.GetStringValueFromContext("PLAItemName", desktopContext, (string)null);
				if (!string.IsNullOrEmpty(planItemName)) _currentActivityOID	=		Guid.Empty;
			}

			// Check for explicit offline command
			OfflineModeEnum enfOfflineMode	=		
				(OfflineModeEnum)BxContext.GetEnumValueFromContext("OfflineMode", 
				typeof(OfflineModeEnum), desktopContext, OfflineModeEnum.ForceOnline);
			// Only ForceOffline changes the connection type. Inherit and ForceOnline, which is
			// also the default when the context has no entry, keep the type already set; any other
			// value aborts initialisation.
			if (enfOfflineMode == OfflineModeEnum.ForceOffline)
			{
				ConnectionType									=		BFConnectionType.Offline;
			}
			else if (enfOfflineMode != OfflineModeEnum.Inherit && enfOfflineMode != OfflineModeEnum.ForceOnline)
				throw new ApplicationException("Workflow Explorer: Illegal offline mode: " + enfOfflineMode.ToString());

			// The renderer's menu callbacks point back at this controller's handlers, so clicks on
			// rendered resource, action and task items arrive here.
			_dataSetRenderer					=		new DataSetRenderer(ConnectionType, UserInfo);
			_dataSetRenderer._resourceMenuDelegate = new EventHandler(menuResources_Click);
			_dataSetRenderer._actionMenuDelegate = new EventHandler(menuActions_Click);
			_dataSetRenderer._actionMenuEnabledDelegate = new EventHandler(menuActions_EnableChanged);
			_dataSetRenderer._actionMenuVisibleDelegate = new EventHandler(menuAction_VisibleChanged);
			_dataSetRenderer._taskMenuDelegate	= new EventHandler(menuTasks_Click);

			// Built after the connection type is final, so the facade receives the session id that
			// the setter produced for that type.
			_facade								=		new WorkflowCF(
				ConnectionType, UserInfo, _sessionId);

			// do an initial load to get the job name
			// This also loads the process preferences in the file system
			LoadProcess(true);

			// Runs only when no id was given and a name was. If neither the alias nor the name
			// matches, no current activity is set.
			if (_currentActivityOID == Guid.Empty && !string.IsNullOrEmpty(planItemName)) 
			{
				CActivity act				=		ActivityDSF.FindActivityByAlias(ProcessDataSet, planItemName);
				if (act == null) act		=		ActivityDSF.FindNamedActivity(ProcessDataSet, planItemName);
				if (act != null) _currentActivityOID = act.C_OID;
			}

			string message;
			// A failed check-out aborts initialisation with the licence handler's message.
			if (!VerifyLicence(_processDataSet, out message)) 
				throw new ApplicationException(message);

			// set the offline flag if detect offline jobs is set
			MarkOfflineJobAsOpen();

			// Client and server behaviours come from the root activity and may be null; every
			// behaviour hook below is skipped when null.
			CActivity rootActivity				=		ProcessDataSet.CActivityTable.FindByC_OID(RootActivityOID);
			_clientBehaviour					=		BehaviourDSF.GetApplicationClientBehaviour(rootActivity);
			_serverBehaviour					=		BehaviourDSF.GetApplicationServerBehaviour(rootActivity);

			// initialize before open job
			if (_clientBehaviour != null)
			{
				_clientBehaviour.InitialiseContext(this, rootActivity, null, null);
				// A behaviour that refuses to open the job aborts Initialise with a message-less
				// ApplicationException.
				if (!_clientBehaviour.BeforeOpenJob()) throw new ApplicationException();
			}
		}

		#endregion

		/// <summary>
		/// Processes whose licence settings need no licence pass at once. Otherwise a licence is
		/// checked out and its handle kept for Close, and a zero handle fails with the handler's
		/// message. A non-empty remaining-days warning is shown in a message box but does not fail
		/// the check.
		/// </summary>
		private bool VerifyLicence(DSWorkflow ds, out string message)
		{
			message								=		"";

			string client, clientKey;
			double requiredLevel;
			bool requireLicence					=		WorkflowToolsUtil.GetLicenceSettings(ds, out clientKey, out client, out requiredLevel);
			if (!requireLicence) return true;

            // check licence
			LicenceHandler handler				=		LicenceHandler.LicenceHandlerInstance;
			_licenceHandle						=		handler.CheckOut(clientKey, client, requiredLevel, out message);
			if (_licenceHandle == 0) return false;

			string warningMessage;
			long remainingDays					=		handler.RemainingDays(_licenceHandle, client, requiredLevel, 
				10, out warningMessage);
			if (warningMessage.Length > 0) 
			{
				MessageBox.Show(warningMessage, "Licence Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return true;
		}


		#region Activation

		/// <summary>
		/// Used for resource tools: the tool's own read-only flag alone decides, and service access
		/// is left to the container.
		/// </summary>
		private ToolStateEnum GetToolState(bool readOnly)
		{
			// Returns editable if readonly = false, readonly otherwise.
			// Service accesses are not checked here
			ToolStateEnum toolState				=		ToolStateEnum.ReadOnly;
			if (!readOnly) toolState			=		ToolStateEnum.ReadWrite;
			return toolState;
		}

		/// <summary>
		/// Online, the flags are tested in order, so a value containing Started gives ReadWrite
		/// even when other flags are set. That holds only if CanUserChange agrees. NotStarted,
		/// Terminated, Suspended and Completed give ReadOnly, and a value with none of these gives
		/// the enum's default. Offline, only an exact Completed state that the user may change is
		/// editable.
		/// </summary>
		private ToolStateEnum GetToolState(ExecutionStateEnum executionState, CActivity activity)
		{
			ToolStateEnum toolState;
			if (ConnectionType != BFConnectionType.Offline)
			{
				if ((executionState & ExecutionStateEnum.Started) > 0) 
				{
					toolState								=		ToolStateEnum.ReadWrite;
					if (!CanUserChange(activity)) toolState	=		ToolStateEnum.ReadOnly;
				} 
				else if ((executionState & ExecutionStateEnum.NotStarted) > 0)
				{
					toolState								=		ToolStateEnum.ReadOnly;
				}
				else if ((executionState & ExecutionStateEnum.Terminated) > 0) 
				{
					toolState					=		ToolStateEnum.ReadOnly;
				}
				else if ((executionState & ExecutionStateEnum.Suspended) > 0)
				{
					toolState					=		ToolStateEnum.ReadOnly;
				}
				else if ((executionState & ExecutionStateEnum.Completed) > 0)
				{
					toolState					=		ToolStateEnum.ReadOnly;
				}
				else if ((executionState & ExecutionStateEnum.Completed) > 0)
				{
					toolState					=		ToolStateEnum.ReadOnly;
				}
				else // all other states
				{
					toolState					=		default(ToolStateEnum);
				}
			}
			else
			{
				// offline
				if (executionState == ExecutionStateEnum.Completed && CanUserChange(activity)) 
					toolState			=		ToolStateEnum.ReadWrite;
				else
					toolState			=		ToolStateEnum.ReadOnly;
			}
			return toolState;
		}

		/// <summary>
		/// Offline always enforces exclusive execution. Under that rule the user name must equal
		/// the responsible id, ignoring case: user "user1" against responsible "USER1" may change,
		/// anyone else may not. Without the rule everyone may.
		/// </summary>
		public bool CanUserChange(CActivity activity)
		{
			// First check exclusive execution flag
			bool enfExclExec			=		activity.mEnforceExclExec;
			if (ConnectionType == BFConnectionType.Offline) enfExclExec =			true; // must enforce offline
			if (enfExclExec) return string.Compare(UserInfo.UserName, activity.mResponsibleId, true) == 0;
			return true;
		}
		#endregion

		private bool VerifyUserAccess(string serviceId)
		{
			// An empty service id, no security object or security switched off all grant access;
			// only otherwise is the security service asked.
			if (serviceId == null || serviceId.Length == 0 || Security == null) return true;
			if (!BasisCommon.UseBrixSecurityAuth) return true;
			return Security.HasAccessToService(UserInfo.UserName, serviceId);
		}

		#region Operations

		/// <summary>
		/// First saves the active tool's context, then builds a resource-tool context from the
		/// current activity. It then opens the resource tool according to its type. Any exception,
		/// including the one CurrentActivity throws when no activity is active, is logged and
		/// reported in a generic error dialog instead of propagating.
		/// </summary>
		public void ActivateResourceTool(Guid resourceToolId, bool embed)
		{
			try
			{
				// Store current active tool preferences
				Guid currentActive				=		_toolContainer.ActiveToolId;

				// Save old state
				string[] userKeys;
				if (currentActive != Guid.Empty)
				{
					userKeys					=		_toolContainer.UserPreferenceKeys;
					// Saved now because every tool type below may replace or reload the active
					// tool, which would otherwise lose unsaved context.
					SaveToolContextChanges(currentActive, _toolContainer.ToolContext, userKeys);
				}

				// Find resource tool
				DSWorkflow.CResourceTool resTool			= 		ProcessDataSet.CResourceToolTable.FindByC_OID(resourceToolId);
				if (resTool == null) throw new ApplicationException("The specified resource tool does not exist in the process.");

                // The context combines the current activity and the resource tool, and it reads
                // process preferences and the session id, so the resource tool sees the same
                // settings as activity tools.
                ContextPropertyCollection toolContext		= 		ContextClientDSF.CreateContext(ContextTypeEnum.ResourceToolContext, 
					CurrentActivity, resTool, _processPreferences, _sessionId);

				// Activate resource tool
				ToolStateEnum toolState						=		GetToolState(resTool.mReadOnly);

				Form window;
				ToolForm toolWindow;

				string resTypeCLRType						=		resTool.mCLRType;

				switch(resTool.mType)
				{
					// Modal form: shown centred over the parent and disposed as soon as the dialog
					// returns.
					case (int)ResourceToolTypeEnum.ModalForm:
						window							=		CreateResourceToolForm(resTool, resTypeCLRType,toolState, toolContext);
                        if (window == null) return;
                        window.StartPosition				=		FormStartPosition.CenterParent;
						window.ShowDialog();
						window.Dispose();
						break;
					// Modal control: the tool's CLR type is hosted in a ToolForm and shown as a
					// dialog, and its context may carry a save action and a close-job flag
					// afterwards.
					case (int)ResourceToolTypeEnum.ModalControl:
						toolWindow						=		new ToolForm(this);
						toolWindow.Name					=		resTool.mName;
						toolWindow.Text					=		resTool.mName;
						
						bool showButtons				=		BxContext.GetBoolValueFromContext("ToolFormShowButtons", toolContext, true);
						toolWindow.ShowButtons			=		showButtons;
						toolWindow.ToolState			=		toolState;
                        toolWindow.SetToolChild(toolState, resTypeCLRType, toolContext, string.Empty, false, false);
						toolWindow.ToolId				=		resTool.C_OID;
						toolWindow.StartPosition		=		FormStartPosition.CenterParent;
						toolWindow.ShowDialog();
						// Read after the dialog returns, from the tool context given to the tool,
						// so the tool can set the action while it runs; absent means NoSave.
						ResourceToolSaveActionEnum saveAction 
														=		(ResourceToolSaveActionEnum)BxContext.GetEnumValueFromContext(
							ExecutionDesktopController.ResourceToolSaveActionKey, typeof(ResourceToolSaveActionEnum), toolContext, 
							Workflow.Win.ExecutionDesktopController.ResourceToolSaveActionEnum.NoSave);
						// Note the modified context changes from the tool to the "container" context (see note below)
						if (saveAction != ResourceToolSaveActionEnum.NoSave)
						{
							ContextPropertyCollection toolChanges			
															=		toolWindow.ToolContext;
							if (toolChanges != null)
							{
								if (currentActive != Guid.Empty) 
								{
									// With SaveAndReactivateCurrentTool the active tool is
									// deactivated before the save, so its own context save cannot
									// overwrite the values merged below.
									if (saveAction  == ResourceToolSaveActionEnum.SaveAndReactivateCurrentTool)
										DeactivateCurrentItem();
								}
									
								CActivity act					=		resTool.rCActivity;
								// Saved against the resource tool's owning activity, not
								// necessarily the current activity.
								SaveToolContextChanges(act.C_OID, toolChanges, null);
			
								if (currentActive != Guid.Empty) 
								{
									// After the save, the earlier tool is reactivated so it
									// reloads from the updated data; SaveAndUpdateCurrentTool
									// instead merges into the live context without reloading.
									if (saveAction  == ResourceToolSaveActionEnum.SaveAndReactivateCurrentTool)
											ActivateItem(currentActive);
									else	if (saveAction  == ResourceToolSaveActionEnum.SaveAndUpdateCurrentTool)
									{
										ContextPropertyCollection currentToolContext	
											=		_toolContainer.ToolContext;
										if (act != null && currentToolContext != null) 
											ContextDSF.MergeToolContexts(act, toolChanges, currentToolContext, false);
									}
								}
							}
						}
						toolWindow.Dispose();

						// closes jobs after resourcetool
						if (BxContext.GetBoolValueFromContext(ResourceToolCloseJobKey, toolContext, false))
						{
							_parentForm.Close();
						}
						break;
					// Embedded control: replaces the active activity tool inside the main
					// container; selecting the tool already shown does nothing.
					case (int)ResourceToolTypeEnum.EmbeddedControl:
						if (_toolContainer.ActiveToolId == resourceToolId) return;
						Guid currentActivity			=		_currentActivityOID;
						if (!DeactivateCurrentItem()) return;
						// DeactivateCurrentItem clears the current activity, so it is restored:
						// the embedded resource tool still belongs to that activity for headers
						// and later resource menus.
						_currentActivityOID				=		currentActivity;
						_toolContainer.ActivateTool(resTool.C_OID, toolState, resTypeCLRType, toolContext, string.Empty, false, false);
						if (_toolContainer.ActiveTool != null && !_toolContainer.ActiveTool.ContainsFocus)
							_toolContainer.ActiveTool.Focus();
						break;
					// Modeless control: an existing window for this resource tool is brought
					// forward; otherwise a new ToolForm is cached and shown.
					case (int)ResourceToolTypeEnum.ModelessControl:
						if (!ShowCachedResourceForm(resourceToolId))
						{
							toolWindow						=		new ToolForm(this);
							toolWindow.Name					=		resTool.mName;
							toolWindow.Text					=		resTool.mName;
							toolWindow.ToolState			=		toolState;
							toolWindow.SetToolChild(toolState, resTypeCLRType, toolContext, string.Empty, false, false);
							_resourceWindows.Add(resourceToolId, toolWindow);
							toolWindow.Show();
						}
						break;
					case (int)ResourceToolTypeEnum.ModelessForm:
						if (!ShowCachedResourceForm(resourceToolId))
						{
							window							=		CreateResourceToolForm(resTool, resTypeCLRType, toolState, toolContext);
                            if (window == null) return;
							window.Show();
							_resourceWindows.Add(resTool.C_OID, window);
						}
						break;
					// Shell invoke: the CLR-type field holds the file or command to start and the
					// config holds its arguments, both expanded against the tool context.
					case (int)ResourceToolTypeEnum.ShellInvoke:
						ProcessStartInfo psi			=		new ProcessStartInfo();
						psi.UseShellExecute				=		true;
						psi.FileName					=		toolContext.Expand(resTypeCLRType, false);
						if (!string.IsNullOrEmpty(resTool.mConfig))
							psi.Arguments				=		toolContext.Expand(resTool.mConfig, false);
						Process.Start(psi);
						break;
					default:
						throw new InvalidOperationException("Invalid resource tool type '" + resTool.mType.ToString() + "'.");

				}
			}
			catch (Exception ex)
			{
				// The log entry records the exception, and the dialog tells the user only that an
				// internal error occurred.
				PLACommon.LogException("ExecutionDesktopController.ActivateResourceTool", string.Empty, ex, this, null, true);
				ErrorDialog.Show(_parentForm, "Cannot activate the resource tool due to an internal error.",
					"Resource Tool Activation");
			}
		}

		/// <summary>
		/// Returns true when a cached window for the id could be restored and activated. A cached
		/// window that cannot take focus, as when it was closed, hidden or disabled, is dropped so
		/// the caller creates a new one.
		/// </summary>
		private bool ShowCachedResourceForm(Guid resourceToolOID)
		{
			bool showCached					=		false;
			Form window						=		null;
			if (_resourceWindows.ContainsKey(resourceToolOID)) window = (Form)_resourceWindows[resourceToolOID];
			if (window != null) 
			{
				if (window.CanFocus) 
				{
					window.WindowState			=		FormWindowState.Normal;
					window.Activate();
					showCached					=		true;
				}
				else 
					_resourceWindows.Remove(resourceToolOID);
			}
			return showCached;
		}

		/// <summary>
		/// Instantiates the CLR type and requires a Form. A ToolForm gets the tool state and
		/// context. Otherwise an IDesktopForm gets a nested controller initialised with the
		/// resource tool id as contents and this controller as parent. A type that is both takes
		/// the ToolForm path.
		/// </summary>
		private Form CreateResourceToolForm(DSWorkflow.CResourceTool resourceTool, string clrType,
			ToolStateEnum toolState, ContextPropertyCollection toolContext)
		{
			object obj						=		BasisCommon.CreateObjectFromType(clrType);
			Form window						=		obj as Form;
			ToolForm toolWindow				=		obj as ToolForm;
			IDesktopForm desktopForm		=		obj as IDesktopForm;

			if (window == null) throw new InvalidOperationException("Invalid resource tool CLR type, must be a Form (sub-) type when resource tool type is '" + ((ResourceToolTypeEnum)resourceTool.mType).ToString() + "'.");

			window.Name						=		resourceTool.mName;
			window.Text						=		resourceTool.mName;

			if (toolWindow != null)
			{
				toolWindow.ToolState		=		toolState;
                toolWindow.Initialise(this, toolContext, null);
			}
			else if (desktopForm != null)
			{
				// Set before Initialise so the nested controller records this controller's type as
				// its inherited connection type.
				desktopForm.DesktopController.ConnectionType = this.ConnectionType;
				desktopForm.DesktopController.Initialise(resourceTool.C_OID, toolContext, _security, _userInfo, 
					this, _commandLineArguments);
				desktopForm.Initialise();
			}
			return window;
		}

		/// <summary>
		/// Activates a new item in the current container
		/// </summary>
		/// <param name="toolId"></param>
		public bool ActivateItem(Guid toolId)
		{
			if (_ignoreActivate) return true;
			if (toolId == _toolContainer.ActiveToolId) return true;

			CActivity activity			=		ProcessDataSet.CActivityTable.FindByC_OID(toolId);
			if (activity == null) throw new ApplicationException("The specified activity does not exist in the process.");

			// Deactivate current active tool, keep in mind that this can also lead to an attempt at
			// activating another tool via an error dialog (...). In that case we simple return.
			bool deactivateRight				=		_deactivateRightTool;
			_deactivateRightTool				=		false;
			Guid currentActive					=		ToolContainer.ActiveToolId;
			bool retval							=		DeactivateCurrentItem();
			_deactivateRightTool				=		deactivateRight;
			if (!retval) return false;

			// must refetch the record since a save to middletier might have taken place!!!
			activity							=		ProcessDataSet.CActivityTable.FindByC_OID(toolId);
			if (activity == null) throw new ApplicationException("The specified activity does not exist in the process.");
			ContextPropertyCollection toolContext =		ContextClientDSF.CreateContext(ContextTypeEnum.ActivityToolContext, 
				activity, null, _processPreferences, _sessionId);
			
			bool wasIgnoreActivate				=		_ignoreActivate;
			// Suppressed from here on, so navigator, tree and tool callbacks that try to activate
			// or deactivate during the switch return at once.
			_ignoreActivate						=		true;
			if (_clientBehaviour != null)
			{
				_clientBehaviour.InitialiseContext(this, activity, toolContext, null);
				if (!_clientBehaviour.BeforeToolActivation()) 
				{
					// The guard is restored before the recursive call, otherwise reactivating the
					// previous tool would be ignored.
					_ignoreActivate				=		wasIgnoreActivate;
					if (currentActive != Guid.Empty) ActivateItem(currentActive);
					return false;
				}
			}

			// must refetch the record since a save to middletier might have taken place!!!
			activity							=		ProcessDataSet.CActivityTable.FindByC_OID(toolId);
			if (activity == null) throw new ApplicationException("The specified activity does not exist in the process.");

			// Read only after the behaviour hook, because the hook may itself change the
			// activity's execution state.
			ToolStateEnum toolState				=		GetToolState((ExecutionStateEnum)activity.mExecutionState, activity);
			// Set before ActivateTool so the tool and its context consumers see the new activity;
			// cleared again if activation fails.
			_currentActivityOID					=		activity.C_OID;
			if (!_toolContainer.ActivateTool(activity.C_OID, toolState, 
				activity.mCLRType, toolContext, activity.mExecuteAccessServiceId, activity.mUnavNoAccess, activity.mUnavOffline))
			{
				_currentActivityOID				=		Guid.Empty;
				_ignoreActivate					=		wasIgnoreActivate;
				if (currentActive != Guid.Empty) ActivateItem(currentActive);
				return false;
			}

			// Navigator selection, tree, resources and header are updated only after the container
			// accepted the tool.
			_workflowNavigator.SetItemSelected(CurrentActivityOID);
			_navigatorTree.AfterActivityChanged();
			RenderResources(toolState);
			UpdateToolHeader();

			ITool tool							=		_toolContainer.ActiveTool as ITool;
			string rightToolCLRType				=		tool != null ? tool.RightToolCLRType : string.Empty;
			// An active control that is not an ITool, or that names no companion type, hides the
			// right container.
			SetRightToolCLRType(rightToolCLRType, activity);
			if (tool != null) tool.AfterRightToolActivate();

			if (_toolContainer.ActiveTool != null && !_toolContainer.ActiveTool.ContainsFocus)
				_toolContainer.ActiveTool.Focus();

			_ignoreActivate						=		wasIgnoreActivate;
			return true;
		}

		/// <summary>
		/// Compares the type names ignoring case. On a change, the active companion is deactivated;
		/// if it refuses, the method returns false. A non-empty new type is recorded with a fresh
		/// container id. The right container is visible exactly when a type is requested, and a
		/// companion is created whenever one is requested but none is active. An empty type hides
		/// the container and keeps the last recorded type.
		/// </summary>
		private bool SetRightToolCLRType(string toolCLRType, CActivity activity)
		{
			bool retval;
			bool changed						=		string.Compare(toolCLRType, _rightToolCLRType, true) != 0;
			if (changed && _rightToolContainer.ActiveTool != null)
			{
				ContextPropertyCollection context;
				retval							=		_rightToolContainer.DeactivateTool(out context);
				if (!retval) return false;
			}

			if (changed && toolCLRType.Length > 0)
			{
				_rightToolCLRType				=		toolCLRType;
				_rightToolId					=		Guid.NewGuid();
			}
			_rightToolContainer.Visible			=		toolCLRType.Length > 0;

			if (toolCLRType.Length > 0 && _rightToolContainer.ActiveTool == null)
			{
				// Activate resource tool
				ContextPropertyCollection toolContext		= 		ContextClientDSF.CreateContext(
					ContextTypeEnum.ActivityToolContext, activity, null, _processPreferences, _sessionId);
				// Companions always open read-write on the current activity's context, whatever
				// state the main tool has.
				retval							=		_rightToolContainer.ActivateTool(_rightToolId, ToolStateEnum.ReadWrite, _rightToolCLRType, toolContext, null);
				if (!retval) return false;
			}

			return true;
		}

		/// <summary>
		/// Skipped while ActivateItem is switching tools; otherwise the companion is dropped and
		/// its container hidden.
		/// </summary>
		private void DeactivateRightTool()
		{
			if (!_deactivateRightTool) return;
			ContextPropertyCollection context;
			_rightToolContainer.DeactivateTool(out context);
			_rightToolContainer.Visible			=		false;
		}

		/// <summary>
		/// Returns false only when the active tool refuses to close. Otherwise it drops the
		/// companion and hotkeys and runs the behaviour's post-deactivation hook. It then saves the
		/// tool's returned context, clears the current activity and returns true. Nothing active
		/// counts as success.
		/// </summary>
		public bool DeactivateCurrentItem()
		{
			if (_ignoreActivate) return true;

			Guid currentActive					=		_toolContainer.ActiveToolId;
			if (currentActive == Guid.Empty) return true;

			// Read while the tool is still active, since the keys belong to the tool being closed.
			string[] userKeys					=		_toolContainer.UserPreferenceKeys;

		
			bool wasIgnoreActivate				=		_ignoreActivate;
			_ignoreActivate						=		true;
			ContextPropertyCollection context;
			if (!_toolContainer.DeactivateTool(out context)) 
			{
				_ignoreActivate					=		wasIgnoreActivate;
				return false;
			}
			
			// deactivate right menu
			DeactivateRightTool();
			
			// delete hotkeys
			if (this._resourceToolBar.Visible)
				_resourceToolBar.DeleteHotKeys();

			if (_clientBehaviour != null)
			{
				// The behaviour sees the closed tool's activity and final context before that
				// context is saved.
				CActivity act					=		ProcessDataSet.CActivityTable.FindByC_OID(currentActive);
				_clientBehaviour.InitialiseContext(this, act, context, null);
				_clientBehaviour.AfterToolDeactivation();
			}

			// Saved with the preference keys captured earlier; a tool that returns no context
			// saves nothing.
			if (context != null) SaveToolContextChanges(currentActive, context, userKeys);

			_currentActivityOID					=		Guid.Empty;

			_ignoreActivate						=		wasIgnoreActivate;
			return true;
		}

		//
		// Returns true if tool's state was changed
		//
		public bool ChangeState(Guid toolId, ToolStateEnum newState)
		{
			return false;
		}

		/// <summary>
		/// Preference keys are only known for the active tool; saving another tool's context stores
		/// no user preferences.
		/// </summary>
		public void SaveToolContext(Guid toolId, ContextPropertyCollection toolContext)
		{
			string[] userKeys					=		null;
			if (toolId == _toolContainer.ActiveToolId) userKeys	=		_toolContainer.UserPreferenceKeys;
			SaveToolContextChanges(toolId, toolContext, userKeys);
		}

		/// <summary>
		/// The behaviour may veto the close, and the active tool may refuse to deactivate; either
		/// returns false and leaves everything open. After that, every cached modeless resource
		/// window is closed and the preferences file is written.
		/// </summary>
		public bool CanCloseWindow()
		{
			DSWorkflow.CActivity activity;
			// Behaviour support
			if (_clientBehaviour != null)
			{
				activity				=		ProcessDataSet.CActivityTable.FindByC_OID(RootActivityOID);
				_clientBehaviour.InitialiseContext(this, activity, null, null);
				if (!_clientBehaviour.BeforeCloseJob()) return false;
			}

			// Deactivate the current item
			bool retval							=		DeactivateCurrentItem();
			if (!retval) return false;

			foreach (DictionaryEntry entry in _resourceWindows)
			{
				Form window						=		(Form)entry.Value;
				window.Close();
			}
			_resourceWindows.Clear();

			// Save process preferences, make sure to write changes 
			SaveProcessPreferences();
	        
			return true;
		}
		#endregion

		public BFConnectionType ConnectionType
		{
			get
			{
				return _connectionType;
			}
			set
			{
				// Changing the type also resets the session id from the current root id: offline
				// root X gives session "X" as text, online gives "". Tool caches in both
				// containers are cleared when the type really changed and the containers are
				// wired.
				BFConnectionType _old           =       _connectionType;
				_connectionType                 =       value;
				if (value == BFConnectionType.Offline)
					_sessionId					=		RootActivityOID.ToString();
				else 
					_sessionId					=		"";

				if (_connectionType != _old && _toolContainer != null)
				{
					_toolContainer.ClearCache();
					// Assumes the right container is wired whenever the main one is, as
					// InitialiseWindowComponents does.
					_rightToolContainer.ClearCache();
				}
			}
		}

		[Browsable(false)]
		public IUserInfo UserInfo
		{
			get
			{
				return _userInfo;
			}
		}

		public ISecurityAuth Security
		{
			get
			{
				return _security;
			}
		}

		public Control RightTool
		{
			get
			{
				return _rightToolContainer.ActiveTool;
			}
		}

		public BFConnectionType InheritedConnectionType
		{
			get
			{
				return _inheritedConnectionType;
			}
		}


		public string[] CommandLineArguments
		{
			get
			{
				return _commandLineArguments;
			}
		}

		// Interface methods

		#region IWorkflowQueries Members

		public DSWorkflow GetAllTemplates()
		{
			return _facade.GetAllTemplates();
		}

		public DSWorkflow GetAllProcesses()
		{
			return _facade.GetAllProcesses();
		}

		/// <summary>
		/// A request for any activity of the cached process returns the whole cached dataset, and
		/// includeWorkItems is not applied; other ids go to the facade.
		/// </summary>
		public DSWorkflow GetProcess(Guid activityId, bool includeWorkItems)
		{
			// special case
			if (_processDataSet != null &&
				_processDataSet.CActivityTable.FindByC_OID(activityId) != null) return _processDataSet;

			DSWorkflow ds						=		_facade.GetProcess(activityId, includeWorkItems);
			if (ds == null) return null;
			return ds;
		}

		/// <summary>
		/// Same cache short-cut as GetProcess, returning the access flags stored by the last load.
		/// </summary>
		public DSWorkflow GetProcessWithAccess(Guid activityId, bool includeWorkItems, out ServiceAccess[] userAccess)
		{
			// special case
			if (_processDataSet != null &&
				_processDataSet.CActivityTable.FindByC_OID(activityId) != null) 
			{
				userAccess							=	_userAccess;
				return _processDataSet;
			}

			DSWorkflow ds						=		_facade.GetProcessWithAccess(activityId, includeWorkItems, out userAccess);
			if (ds == null) return null;
			return ds;
		}

		public DSWorkflow GetAuditLogEntries(Guid activityId, bool includeHierarchy)
		{
			return _facade.GetAuditLogEntries(activityId, includeHierarchy);
		}

		public Guid[] GetRelatedChildProcessIds(Guid activityId)
		{
			return _facade.GetRelatedChildProcessIds(activityId);
		}

		public Guid GetRelatedParentProcessId(Guid activityId)
		{
			return _facade.GetRelatedParentProcessId(activityId);
		}

		public DSWorkflow GetRelatedProcesses(Guid activityId)
		{
			return _facade.GetRelatedProcesses(activityId);
		}

		public DSWorkflow GetActivitiesByIds(Guid[] activityOIDs)
		{
			return _facade.GetActivitiesByIds(activityOIDs);
		}

		public DSWorkflow GetProjectInfo(Guid projectInfoId)
		{
			// A project info already in the cache returns the whole cached dataset instead of a
			// facade result.
			if (IsProjectInfoInCache(projectInfoId)) return _processDataSet;
			return _facade.GetProjectInfo(projectInfoId);
		}

		public DSWorkflow GetAllWorklists()
		{
			return _facade.GetAllWorklists();
		}

		public DSWorkflow GetAllWorklistsAccessibleForResponsible(string responsibleName, string responsibleId, bool includeWorkItems)
		{
			return _facade.GetAllWorklistsAccessibleForResponsible(responsibleName, responsibleId, includeWorkItems);
		}

		public DSWorkflow GetWorklist(Guid worklistId, bool includeWorkItems)
		{
			return _facade.GetWorklist(worklistId, includeWorkItems);
		}

		public DSWorkflow GetWorklistForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems)
		{
			return _facade.GetWorklistForResponsible(responsibleName, responsibleId, create, includeWorkItems);
		}
		#endregion

		#region IWorkflow Members

		public Guid CopyProcessTemplate(Guid templateId)
		{
			return _facade.CopyProcessTemplate(templateId);
		}

		public Guid CreateProcessTemplate(DSWorkflow ds)
		{
			return _facade.CreateProcessTemplate(ds);
		}

		public Guid ImportProcessInstance(DSWorkflow dsSource, string responsibleName, string responsibleId)
		{
			return _facade.ImportProcessInstance(dsSource, responsibleName, responsibleId);
		}

		public Guid InstantiateProcessFromTemplate(Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow ds, Guid projectInfoId)
		{
			return _facade.InstantiateProcessFromTemplate(templateId, responsibleName, responsibleId, dueDate, ds, projectInfoId);
		}

		/// <summary>
		/// Sub-process creation changes the hierarchy, so the whole process is reloaded and
		/// re-rendered.
		/// </summary>
		public Guid InstantiateSubProcessFromTemplate(Guid parentActivityId, string activityName, string activityLongName, Guid templateId, string responsibleName, string responsibleId, DateTime dueDate)
		{
			Guid result							=		_facade.InstantiateSubProcessFromTemplate(parentActivityId, activityName, activityLongName, templateId, responsibleName,
				responsibleId, dueDate);
			Refresh();
			return result;
		}

		public Guid InstantiateSubProcessFromAdHocTemplate(Guid parentActivityId, string activityName, string activityLongName, 
			DSWorkflow dsTemplate, Guid templateActivityId, string responsibleName, string responsibleId, DateTime dueDate)
		{
			Guid result							=		_facade.InstantiateSubProcessFromAdHocTemplate(parentActivityId, activityName, activityLongName, dsTemplate, templateActivityId,
				responsibleName, responsibleId, dueDate);
			Refresh();
			return result;
		}

		public Guid InstantiateRelatedProcessFromTemplate(Guid templateId, Guid parentProcessId,
			string responsibleName, string responsibleId, DateTime
			dueDate,   DSWorkflow ds, Guid projectInfoId,  bool copyProjectInfoFromParent, string type)
		{
			return _facade.InstantiateRelatedProcessFromTemplate(templateId,parentProcessId,responsibleName,
				responsibleId,dueDate,ds,projectInfoId,copyProjectInfoFromParent , type);
		}
		
		public int CreateRelatedProcessRelationship(Guid parentProcessId, Guid childProcessId, string type)
		{
			return _facade.CreateRelatedProcessRelationship(parentProcessId, childProcessId, type);
		}

		/// <summary>
		/// One value per facade transition call; Transition maps each to the matching method.
		/// </summary>
		private enum TransitionTypeEnum {Activate, Complete, Unstart, Suspend, Resume, Terminate}

		/// <summary>
		/// Each transition pairs the facade call with its target execution state, which Transition
		/// uses to pre-set the tool state; Resume targets Started as well.
		/// </summary>
		public int Start(Guid activityId, out DSWorkflow changes)
		{
			return Transition(TransitionTypeEnum.Activate, ExecutionStateEnum.Started, activityId, out changes);
		}

		public int Complete(Guid activityId, out DSWorkflow changes)
		{
			return Transition(TransitionTypeEnum.Complete, ExecutionStateEnum.Completed, activityId, out changes);
		}

		public int Unstart(Guid activityId, out DSWorkflow changes)
		{
			return Transition(TransitionTypeEnum.Unstart, ExecutionStateEnum.NotStarted, activityId, out changes);
		}

		public int Suspend(Guid activityId, out DSWorkflow changes)
		{
			return Transition(TransitionTypeEnum.Suspend, ExecutionStateEnum.Suspended, activityId, out changes);
		}

		public int Resume(Guid activityId, out DSWorkflow changes)
		{
			return Transition(TransitionTypeEnum.Resume, ExecutionStateEnum.Started, activityId, out changes);
		}

		public int Terminate(Guid activityId, out DSWorkflow changes)
		{
			return Transition(TransitionTypeEnum.Terminate, ExecutionStateEnum.Terminated, activityId, out changes);
		}

		public bool StartHierarchy(Guid activityOID, bool startNotStarted, bool startCompleted, bool startTerminated, out string errorMsg)
		{
			// Hierarchy operations reload and re-render only when the facade reports success.
			bool retval							=		_facade.StartHierarchy(activityOID, startNotStarted, startCompleted, startTerminated, out errorMsg);
			if (retval)
			{
				Refresh();
			}
			return retval;
		}

		public bool CompleteHierarchy2(Guid parentActivityId, out string errorMsg)
		{
			bool retval							=		_facade.CompleteHierarchy2(parentActivityId, out errorMsg);
			if (retval)
			{
				Refresh();
			}
			return retval;
		}

		public bool CompleteHierarchy(Guid parentActivityId, out string message)
		{
			bool retval							=		_facade.CompleteHierarchy(parentActivityId, out message);
			if (retval)
			{
				Refresh();
			}

			return retval;
		}

		/// <summary>
		/// Facade changes are merged only when the activity belongs to the cached process.
		/// </summary>
		public int UpdateDataItems(Guid activityId, DSWorkflow ds, Guid[] dataItemIds, out DSWorkflow changes)
		{
			int retval							=		_facade.UpdateDataItems(activityId, ds, dataItemIds, out changes);
			CacheActivityChanges(activityId, changes);
			return retval;
		}

		public bool NotifySuccessor(Guid predecessorId, Guid successorId)
		{
			return _facade.NotifySuccessor(predecessorId, successorId);
		}

		/// <summary>
		/// The old name and long name are noted before the facade call, because merging the changes
		/// updates the same cached row. If either changed, the process is re-rendered and the
		/// activity reactivated; if its tool is already active, ActivateItem returns at once.
		/// </summary>
		public int UpdateActivity(Guid activityId, string name, string longName, string comment, 
			string status, out DSWorkflow changes)
		{
			int retval							=		0;
			// Activities outside the cached process skip the comparison and go straight to the
			// facade.
			CActivity act						=		ProcessDataSet.CActivityTable.FindByC_OID(activityId);
			if (act != null)
			{
				string currentName				=	act.mName;
				string currentLongName			=	act.mLongName;
				retval							=		_facade.UpdateActivity(activityId, name, longName, comment, status, out changes);
				CacheActivityChanges(activityId, changes);
				// Check if name or long name has changed
				if (string.Compare(act.mName, currentName) != 0 || string.Compare(act.mLongName, currentLongName) != 0)
				{
					RenderProcess();
					ActivateItem(activityId);
				}
			}
			else
				retval							=		_facade.UpdateActivity(activityId, name, longName, comment, status, out changes);

			return retval;
		}

		/// <summary>
		/// Same pattern as UpdateActivity, also re-rendering when icon, CLR type or config changed.
		/// </summary>
		public int UpdateActivity2(Guid activityId, string name, string longName, string comment, 
			string status, string icon, string clrType, string config, out DSWorkflow changes)
		{
			int retval							=		0;
			CActivity act						=		ProcessDataSet.CActivityTable.FindByC_OID(activityId);
			if (act != null)
			{
				string currentName				=	act.mName;
				string currentLongName			=	act.mLongName;
				string currentIcon				=	act.mIcon;
				string currentCLRType			=	act.mCLRType;
				string currentConfig			=	act.mConfig;
				retval							=		_facade.UpdateActivity2(activityId, name, longName, comment, status, 
					icon, clrType, config, out changes);
				CacheActivityChanges(activityId, changes);
				// Check if name or long name has changed
				if (string.Compare(act.mName, currentName) != 0 || string.Compare(act.mLongName, currentLongName) != 0 ||
					string.Compare(act.mIcon, currentIcon) != 0 || string.Compare(act.mCLRType, currentCLRType) != 0 ||
					string.Compare(act.mConfig, currentConfig) != 0)
				{
					RenderProcess();
					ActivateItem(activityId);
				}
			}
			else
				retval							=		_facade.UpdateActivity2(activityId, name, longName, 
					comment, status, icon, clrType, config, out changes);

			return retval;
		}

		public bool MoveActivity(Guid activityOID, int delta, out DSWorkflow changes)
		{
			bool retval							=		_facade.MoveActivity(activityOID, delta, out changes);
			// A refused move leaves changes unmerged and the view untouched.
			if (!retval) return false;

			CacheActivityChanges(activityOID, changes);
			RenderProcess();
			return true;
		}

		public int UpdateProjectInfo(Guid projectInfoId, string id, string name, 
			string targetName, string targetId, Guid targetOID, Guid externalOID, string orderId,
			string customerName, string customerId, string location, string description, 
			string status, string icon, string offlineIcon, out DSWorkflow changes)
		{
			// Project info changes also refresh the window title and tool header, since both show
			// project fields.
			int retval							=		_facade.UpdateProjectInfo(projectInfoId, id, name,
				targetName, targetId, targetOID, externalOID, orderId,
				customerName, customerId, location, description, 
				status, icon, offlineIcon, out changes);
			CacheProjectInfoChanges(projectInfoId, changes);
			return retval;
		}

		public void UpdateProjectInfoCreatedDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			_facade.UpdateProjectInfoCreatedDate(projectInfoId, date, out changes);
			CacheProjectInfoChanges(projectInfoId, changes);
		}

		public void UpdateProjectInfoStartDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			_facade.UpdateProjectInfoStartDate(projectInfoId, date, out changes);
			CacheProjectInfoChanges(projectInfoId, changes);
		}

		public void UpdateProjectInfoCompletionDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			_facade.UpdateProjectInfoCompletionDate(projectInfoId, date, out changes);
			CacheProjectInfoChanges(projectInfoId, changes);
		}

		public void UpdateProjectInfoVerificationDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			_facade.UpdateProjectInfoVerificationDate(projectInfoId, date, out changes);
			CacheProjectInfoChanges(projectInfoId, changes);
		}

		public void UpdateProjectInfoOnHold(Guid projectInfoId, bool onHold, string onHoldNote, out DSWorkflow changes)
		{
			_facade.UpdateProjectInfoOnHold(projectInfoId, onHold, onHoldNote, out changes);
			CacheProjectInfoChanges(projectInfoId, changes);
		}

		public void UpdateTemplateAdministrationInfo(Guid activityId, string category, string version, bool isActive)
		{
			_facade.UpdateTemplateAdministrationInfo(activityId, category, version, isActive);
		}

		public int UpdateWorkItemComment(DSWorkflow ds, Guid workItemId, out DSWorkflow changes)
		{
			int retval							=		_facade.UpdateWorkItemComment(ds, workItemId, out changes);
			CacheWorkItemChanges(workItemId, changes);
			return retval;
		}

		public bool ReassignActivities(Guid[] activityIds, string responsibleName, string responsibleId, string comment, out string result)
		{
			// The process is reloaded whatever the result, since some activities may have been
			// reassigned before a failure.
			bool retval							=		_facade.ReassignActivities(activityIds, responsibleName, responsibleId, comment, out result);
			Refresh(); 
			return retval;
		}

		public void AssignResponsibleToRole(Guid rootProcessId, string roleName, string responsibleName, 
			string responsibleId, bool updateReassignedAvctivities, string comment)
		{
			_facade.AssignResponsibleToRole(rootProcessId, roleName, responsibleName, responsibleId, updateReassignedAvctivities, comment);
			// Reloads only when the role belongs to the process this window shows.
			CActivity rootActivity = ProcessDataSet.CActivityTable.FindByC_OID(rootProcessId);
			if (rootActivity != null) Refresh();
		}

		public bool ChangeDueDate(Guid[] activityIds, DateTime dueDate, string comment, out string result)
		{
			return _facade.ChangeDueDate(activityIds, dueDate, comment, out result);
		}

		public int AddActivity(DSWorkflow ds, Guid activityId, out DSWorkflow changes)
		{
			changes							=		null;
			// An empty id returns 1 with no facade call and no changes.
			if (activityId == Guid.Empty) return 1;

			int retval						=		_facade.AddActivity(ds, activityId, out changes);

			// Cache
			CActivity newActivity			=		ds.CActivityTable.FindByC_OID(activityId);
			if (newActivity != null)
			{
				CActivity parent			=		ActivityDSF.GetParent(newActivity);
				CacheActivityChanges(parent.C_OID, changes);
			}

			// Render
			RenderProcess();
			// The new activity is rendered and then activated so the user lands on it.
			ActivateItem(activityId);
			return retval;
		}

		public int DeleteActivity(Guid activityId, out DSWorkflow changes)
		{
			changes							=		null;
			Guid oldRootActivityOId			=		this.RootActivityOID;
			// Deleting the current activity first closes its tool; if the tool refuses, 1 is
			// returned and nothing is deleted.
			if (CurrentActivity.C_OID == activityId)
				if (!DeactivateCurrentItem()) return 1;
			int retval						=		_facade.DeleteActivity(activityId, out changes);
			try 
			{
				CacheActivityChanges(activityId, changes);
			}
			catch (ConstraintException)
			{
				LoadProcess(true);
			}
			RenderProcess();
			// After deletion the root activity, as it was before the call, is activated.
			ActivateItem(oldRootActivityOId);
			return retval;
		}

		public Guid AddDataItem(Guid activityOID, string name, string description, UsageTypeEnum usageType, 
			bool visibleToChildren, bool requiredIn, bool requiredOut, object dataItemvalue, 
			string displayValue, Guid rProducing, out DSWorkflow changes)
		{
			changes							=		null;
			// An empty activity id returns Guid.Empty with no facade call.
			if (activityOID == Guid.Empty) return Guid.Empty;

			Guid retval						    =	    _facade.AddDataItem(activityOID, name, description,
				usageType, visibleToChildren, requiredIn, requiredOut, dataItemvalue, displayValue, rProducing, out changes);

			CacheActivityChanges(activityOID, changes);
			return retval;
		}

		public void DeleteDataItem(Guid activityOID, Guid dataItemOID, out DSWorkflow changes)
		{
			changes							=		null;
			// An empty activity id returns without calling the facade.
			if (activityOID == Guid.Empty) return;

			_facade.DeleteDataItem(activityOID, dataItemOID, out changes);

			CacheActivityChanges(activityOID, changes);
		}

		public bool DeleteProcess(Guid rootActivityId, out string message)
		{
			return _facade.DeleteProcess(rootActivityId, out message);
		}

		public bool MigrateJobData(Guid activityOID, out string message)
		{
			bool res						=	_facade.MigrateJobData(activityOID, out message);
			// A successful migration reloads the process so the new data is shown.
			if (res) Refresh();

			return res;
		}

		#endregion

		#region IWorkflowClient Members

		//
		// Intentionally left out for refactoring
		//

		public DSWorkflow CheckOutActivities(Guid rootActivityOID, Guid[] activityOIDs, bool useOfflineId, Guid offlineId)
		{
			return null;
		}

		public DSWorkflow CheckInActivities(Guid rootActivityOID, DSWorkflow offlineCache)
		{
			return null;
		}

		public DSWorkflow DiscardCheckedOutActivities(Guid rootActivityOID, DSWorkflow offlineCache)
		{
			return null;
		}

		public DSWorkflow DiscardCheckedOutActivitiesForced(Guid rootActivityOID, Guid offlineId)
		{
			return null;
		}

		public DSWorkflow GetActivities(string searchCriteria, bool andCondition, bool template)
		{
			// Facade is always an instance of WorkflowCF
			IWorkflowQueries query			=		this._facade as IWorkflowQueries;
			return query.GetActivities(searchCriteria, andCondition, template);
		}

		public DSWorkflow GetWorklists(string responsibleName, string responsibleId)
		{
			// Facade is always an instance of WorkflowCF
			IWorkflowQueries query			=		this._facade as IWorkflowQueries;
			return query.GetWorklists(responsibleName, responsibleId);
		}

		/// <summary>
		/// Passed straight through to the tool container; reads give an empty string and writes are
		/// ignored until it is wired.
		/// </summary>
		[Browsable(false)]
		public string DebugToolCLRType
		{
			get
			{
				if (_toolContainer == null) return string.Empty;
				return _toolContainer.DebugToolCLRType;
			}
			set
			{
				if (_toolContainer != null)
					_toolContainer.DebugToolCLRType = value;
			}
		}

		#endregion

		#region Support and Private

		/// <summary>
		/// Template "Build" becomes "BuildProcessPreferences.xml", located by FileConfig and turned
		/// into an absolute path.
		/// </summary>
		private static string GetPreferencesFileName(string templateName)
		{
			string prefFileName				=	FileConfig.GetPreferencesFile(
				templateName + "ProcessPreferences.xml");
			return Path.GetFullPath(prefFileName);
		}

		/// <summary>
		/// A process without project info keeps the previous preferences object.
		/// </summary>
		private void LoadProcessPreferences()
		{
			DSWorkflow.CProjectInfo info		= ProjectInfoDSF.GetProjectInfo(ProcessDataSet);
			if (info == null) return;
			string prefFileName					=		GetPreferencesFileName(info.mTemplateName);
			_processPreferences					=		new FilePreferences(info.mTemplateName,
				UserInfo.UserName, prefFileName);
		}

		/// <summary>
		/// The file name is reset from the current project's template before writing, because the
		/// cache may hold a different process than when the preferences were created.
		/// </summary>
		private void SaveProcessPreferences()
		{
			if (_processPreferences == null) return;

			// set current template name here, since it can vary from process to process
			DSWorkflow.CProjectInfo info		=		ProjectInfoDSF.GetProjectInfo(ProcessDataSet);
			if (info == null) return;
			_processPreferences.FileName		=		GetPreferencesFileName(info.mTemplateName);
			_processPreferences.SaveToFile();
		}

		//
		// Updates the current tool (toolId must be equal to active tool)
		// Returns true if changes to tool were allowed
		//
		private bool ChangeToolState(Guid toolId, ToolStateEnum newState)
		{
			if (toolId == _toolContainer.ActiveToolId) 
			{
				ContextPropertyCollection currContext;
				if (!_toolContainer.ChangeState(newState, out currContext)) return false;
				string[] userKeys				=		_toolContainer.UserPreferenceKeys;
				SaveToolContextChanges(toolId, currContext, userKeys);
			}
			
			// enable menus and reource toolbar
			EnableDisableResourceBarsMenus(newState);
			
			return true;
		}

		private bool IsActivityInCache(Guid activityId)
		{
			// The cache test for activities: false when nothing is loaded or the id is not a
			// cached activity.
			if (_processDataSet != null && _processDataSet.CActivityTable.FindByC_OID(activityId) != null) return true;
			return false;
		}

		private bool IsProjectInfoInCache(Guid projectInfoid)
		{
			if (_processDataSet != null && _processDataSet.CProjectInfoTable.FindByC_OID(projectInfoid) != null) return true;
			return false;
		}

		/// <summary>
		/// Changes for activities outside the cached process are dropped rather than merged.
		/// </summary>
		private void CacheActivityChanges(Guid activityId, DSWorkflow changes)
		{
			if (changes == null) return;

			// no need to cache if activity not in cache
			if (!IsActivityInCache(activityId)) return;
			
			CacheProcessChanges(changes);
		}

		private void CacheProcessChanges(DSWorkflow changes)
		{
			if (changes == null) return;
			// Incoming rows overwrite local values, and a schema mismatch throws. AcceptChanges
			// then marks every row unchanged, so a later GetChanges in SaveToolContextChanges sees
			// only edits made after this merge.
			_processDataSet.Merge(changes, false, MissingSchemaAction.Error);
			_processDataSet.AcceptChanges();
		}

		private void CacheProjectInfoChanges(Guid projectInfoId, DSWorkflow changes)
		{
			if (changes == null) return;

			// Skipped when the project info is not part of the cached process.
			if (_processDataSet == null || 
				_processDataSet.CProjectInfoTable.FindByC_OID(projectInfoId) == null) return;
				
			_processDataSet.Merge(changes, false, MissingSchemaAction.Error);
			_processDataSet.AcceptChanges();
			UpdateWindowTitle();
			UpdateToolHeader();
		}

		private void CacheWorkItemChanges(Guid workItemId, DSWorkflow changes)
		{
			if (changes == null) return;

			if (_processDataSet == null || 
				_processDataSet.AWorkItemTable.FindByC_OID(workItemId) == null) return;
				
			_processDataSet.Merge(changes, false, MissingSchemaAction.Error);
			_processDataSet.AcceptChanges();
		}

		/// <summary>
		/// Empty project name, project id or root name are replaced by placeholders before the
		/// configured format is applied. Offline adds an offline suffix when the explorer constants
		/// allow it. The offline icon replaces the normal one while offline. Throws through
		/// RootActivity when nothing is loaded.
		/// </summary>
		private void UpdateWindowTitle()
		{
			CProjectInfo info				=		RootActivity.rCProjectInfo;
			string name						=		info.mName;
			if (name.Length == 0) name		=		"<no name>";
			string id						=		info.mId;
			if (id.Length == 0) id			=		"<no id>";
			string proc						=		RootActivity.mName;
			if (proc.Length == 0) proc		=		"<no name>";
			
			bool isOffline					=		false;
			if (ConnectionType == BFConnectionType.Offline) isOffline	=	true;

			string format					=		BxContext.GetStringValueFromAppSettings(WorkflowExplorerTitleFormatKey, DefaultTitleFormat);
			string title					=		string.Format(
				format, name, id, proc );
			if (isOffline && BRIXExplorerConstants.ShowOfflineWindowTitle) title += " - " + "Offline";

			if (BRIXExplorerConstants.ShowBrixWindowTitle)
				title						 +=		" - Brix Explorer by MELVENIX Software";
			WindowTitle						=		title;
			
			// update icon
			string icon						=		info.mIcon;
			if (isOffline) icon				=		info.mOfflineIcon;
			// An empty icon name leaves the form's current icon unchanged.
			if (_parentForm != null && icon.Length > 0) _parentForm.Icon = ResourceUtility.GetIcon(icon);
		}

		private void UpdateToolHeader()
		{
			// Does nothing until InitialiseWindowComponents has supplied the header and the
			// container.
			if (_toolHeader == null || _toolContainer == null) return;

			if (CurrentActivityOID == Guid.Empty)
			{
				_toolHeader.Title			=		string.Empty;
				_toolHeader.Image			=		null;
			}
			else
			{
				CActivity act				=		CurrentActivity;
				// The label is built from the activity's long name, the user's full name and the
				// active tool's context.
				_toolHeader.Title			=		ToolHeader.CreateToolHeaderLabel(act.mLongName, _userInfo.FullName, _toolContainer.ToolContext);
				_toolHeader.Image			=		ResourceUtility.GetImage(act.mIcon);
			}
		}

		/// <summary>
		/// Resolves the tool id as an activity or a resource tool and passes its qualified name and
		/// config to ContextDSF. ContextDSF writes the context into the preferences and the cached
		/// rows. An empty id saves with blank names, and an unknown non-empty id throws. A null
		/// context returns false at once.
		/// </summary>
		private bool SaveToolContextChanges(Guid toolId, ContextPropertyCollection toolContext, 
			string[] userPreferenceKeys)
		{
			if (toolContext == null) return false;

			string toolQualName				=		string.Empty;
			string config					=		string.Empty;
			CActivity activity				=		_processDataSet.CActivityTable.FindByC_OID(toolId);
			CResourceTool resource			=		_processDataSet.CResourceToolTable.FindByC_OID(toolId);
			if (activity != null) 
			{
				toolQualName				=		ActivityDSF.GetQualifiedName(activity);
				config						=		activity.mConfig;
			}
			else
			if (resource != null) 
			{
				toolQualName				=		ResourceToolDSF.GetQualifiedName(resource);
				config						=		resource.mConfig;
			}
			else
				if (toolId != Guid.Empty) throw new ApplicationException("Invalid tool id, no matching activity or resource tool were found.");

			bool changesSaved;
			Guid[] updatedActivityOIDs;
			bool retval						=		ContextDSF.SaveToolContextChanges(toolContext, _processPreferences, userPreferenceKeys,
				activity, toolQualName, config, UserInfo.UserName, out changesSaved, out updatedActivityOIDs);

			// Only activity tools push data: for each activity ContextDSF reports as updated, the
			// changed data items in the dataset's pending changes go through UpdateDataItems,
			// which calls the facade and merges the result.
			if (changesSaved && activity != null && updatedActivityOIDs.Length > 0)
			{
				DSWorkflow ds;
				DSWorkflow changes			=		_processDataSet.GetChanges() as DSWorkflow;
				if (changes != null) 
				{
					foreach (Guid oid in updatedActivityOIDs)
					{
						CActivity act		=		changes.CActivityTable.FindByC_OID(oid);
						Guid[] changedDataItemOIDs	=	DataItemDSF.GetChangedDataItemIds(act.rCDataItemSet());
						UpdateDataItems(act.C_OID, changes, changedDataItemOIDs, out ds);
					}
				}
			}
			// Marks everything unchanged so the edits just pushed, or any left pending, are not
			// picked up again by the next GetChanges.
			_processDataSet.AcceptChanges();
			return retval;
		}

		public DSWorkflow.CResourceTool[] GetResourceTools(Guid activityId)
		{
			if (_processDataSet == null) throw new InvalidOperationException("Cache is empty.");

			// An id not in the cache passes a null activity to ResourceToolDSF.
			CActivity activity				=		_processDataSet.CActivityTable.FindByC_OID(activityId);
			return ResourceToolDSF.GetResourceTools(activity);
		}

		/// <summary>
		/// Wires the window's controls, then renders the title and the process, expands the tree
		/// and activates the chosen start activity. Event handlers are attached only on the first
		/// call, while no parent form was set yet; later calls rebind the fields without
		/// subscribing the new controls.
		/// </summary>
		public void InitialiseWindowComponents(Form parentForm, ToolContainer toolContainer, 
			MainMenu mainMenu, ExecutionContextMenu contextMenu,
			MenuItem menuActions, MenuItem menuResources, MenuItem menuTasks, StatusBar statusBar,
			ToolBar toolBar, WorkflowNavigatorBar workflowNavigator, ProcessTreeNavigator navigatorTree, 
			WorkflowResourcesToolBar toolbarResources, ToolHeader toolHeader, ToolContainer rightToolContainer)
		{
			bool firstTime						=	this._parentForm == null;

			_parentForm							=	parentForm;
			_toolContainer						=	toolContainer;
			// Applies the access flags from the earlier load now that a container exists.
			SetUserAccessOnToolContainer();
			_mainMenu							=	mainMenu;
			_contextMenu						=	contextMenu;

			_rightToolContainer					=	rightToolContainer;

			// Takes the behaviour created by Initialise; called before Initialise, the menu would
			// get null.
			_contextMenu.ClientBehaviour		=	_clientBehaviour;
			_menuResources						=	menuResources;
			_menuTasks							=   menuTasks;
			_menuActions						=	menuActions;
			_statusBar							=	statusBar;
			_toolBar							=	toolBar;
	
			// work flow navigator
			_workflowNavigator					=	workflowNavigator;
			if (firstTime) 
			{
				_workflowNavigator.BeforeSelect			+=	new System.ComponentModel.CancelEventHandler(this.NavigationItemBeforeSelect);
				_workflowNavigator.RightClicked			+=	new MouseEventHandler(this.NavigationItemRightClicked);
				_workflowNavigator.PanelRightClicked	+=  new MouseEventHandler(_workflowNavigator_PanelRightClicked);
				_workflowNavigator.PanelBeforeSelect	+=  new System.ComponentModel.CancelEventHandler(this._workflowNavigator_PanelBeforeSelect);
			}
			_workflowNavigator.Initialise(ConnectionType, UserInfo);

			// init tree
			_navigatorTree						=	navigatorTree;
			if (firstTime) _navigatorTree.ItemRightClicked += new NavigatorTreeEventHandler(TreeView_ContextMenu);

			// init local toolbar
			_resourceToolBar					=	toolbarResources;
			if (firstTime) 
			{
				_resourceToolBar.BeforeSelect		+=	new System.ComponentModel.CancelEventHandler(ResourceItemBeforeSelect);
				_resourceToolBar.RightClicked		+=	new MouseEventHandler(ResourceItemRightClicked);
			}

			// init tool header
			_toolHeader							=	toolHeader;

			// initial render of window title and process
			UpdateWindowTitle();
			RenderProcess();

			// expand nodes in the render-specific tree
			this._dataSetRenderer.ExpandTreeNodes(_navigatorTree.tvProcess, 3);

			// activate first item
			if (_parentForm.Visible && CurrentActivityOID != Guid.Empty) ActivateFirstItem(CurrentActivityOID);
		}

		/// <summary>
		/// Offline with detection on, a mark held for a different root is released first. Other
		/// users recorded as having the job open are listed in a warning. This user is then
		/// recorded unless already listed. Offline with detection off holds no mark. Online
		/// switches detection off for the rest of this instance's life, so a later CheckOut does
		/// not mark.
		/// </summary>
		internal void MarkOfflineJobAsOpen()
		{
			if (ConnectionType == BFConnectionType.Offline)
			{
				if (_detectOpenOfflineJobs) 
				{
					if (_markedJobAsOpen != Guid.Empty)
					{
						if (_markedJobAsOpen != RootActivityOID) UnmarkOfflineJobAsOpen();
					}
						
					AccessRecord[] records;
					bool isOpened				=		OfflineCacheManager.Instance.IsMarkedOpened(RootActivityOID, true, 
						UserInfo, out records);
					bool isOpenedByOwner		=	false;
					if (isOpened)
					{
						bool isOpened2			=	false;
						StringBuilder sb		=		new StringBuilder();
						sb.AppendLine("The job is alread opened by the following user(s):");
						// Example: records for two other users and this user warn about the two
						// others and add no new mark, since this user is already recorded.
						foreach (AccessRecord record in records) 
						{
							if (string.Compare(record.UserInfo.UserName, UserInfo.UserName, true) != 0)
							{
 								sb.AppendFormat("   {0} - {1}", record.UserInfo.FullName, record.Time);
								sb.AppendLine();
								isOpened2			=	true;
							}
							else
								isOpenedByOwner		=	true;
						}
						sb.AppendLine("If you make any changes you may overwrite their changes.");
						if (isOpened2) MessageBox.Show(_parentForm, sb.ToString(), "Job is already open", MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
					}
					if (!isOpenedByOwner) OfflineCacheManager.Instance.MarkOpened(RootActivityOID, true, UserInfo);
					_markedJobAsOpen			=	RootActivityOID;
				}
				else
					_markedJobAsOpen			=	Guid.Empty;
			}
			else
			{
				_detectOpenOfflineJobs		=		false;
				_markedJobAsOpen			=		Guid.Empty;
			}
		}

		/// <summary>
		/// Releases the mark only when detection is on and a mark is held, then forgets it so a
		/// second call does nothing.
		/// </summary>
		internal void UnmarkOfflineJobAsOpen()
		{
			if (_detectOpenOfflineJobs && _markedJobAsOpen != Guid.Empty) 
			{
				OfflineCacheManager.Instance.UnmarkOpenedBy(_markedJobAsOpen, true, UserInfo);
				_markedJobAsOpen				=	Guid.Empty;
			}
		}

		#region Offline stuff

		/// <summary>
		/// Hosts the offline tool in a dialog for this root process only, with OK hidden and Cancel
		/// relabelled Close. The operation starts automatically when autoStart is set. Returns
		/// whether the offline controller reports that the process changed.
		/// </summary>
		private bool ShowOfflineManager(PMOfflineController.OperationEnum operation, bool autoStart)
		{
			OfflineTool offlineTool				=		new OfflineTool();
			offlineTool.Operation				=		operation;
			offlineTool.AutoStart				=		autoStart;
			PMOfflineController controller		=		(PMOfflineController)offlineTool.Controller;
			controller.ProcessOIDs				=		new Guid[]{RootActivityOID};

			ToolForm toolForm					=		new ToolForm(this);
			toolForm.SetToolChild(offlineTool, new ContextPropertyCollection(), null);
			toolForm.ShowButtons				=		true;
			toolForm.ButtonOK.Visible			=		false;
			toolForm.ButtonCancel.Text			=		"&Close";
			toolForm.StartPosition				=		FormStartPosition.CenterParent;
			toolForm.Text						=		"Offline Manager";
			offlineTool.ButtonOK				=		toolForm.ButtonOK;
			offlineTool.ButtonCancel			=		toolForm.ButtonCancel;
			toolForm.ShowDialog(_parentForm);
			toolForm.Dispose();

			return controller.ProcessesChanged;
		}

		/// <summary>
		/// Refused when the explorer itself is offline, or when this process is already offline
		/// here or checked out for this user.
		/// </summary>
		public bool CanCheckOut(out string message)
		{
			if (InheritedConnectionType == BFConnectionType.Offline) 
			{
				message							=		"Cannot take offline since the Explorer is offline.";
				return false;
			}

			if (ConnectionType == BFConnectionType.Offline || OfflineCacheManager.Instance.IsCheckedOut(RootActivityOID, true, UserInfo))
			{
				message							=		"The process is already taken offline.";
				return false;
			}

			message								=		string.Empty;
			return true;
		}

		/// <summary>
		/// Deactivates the current tool, runs the check-out dialog and, if the process changed,
		/// switches to offline. The setter's new session id is used to build an offline facade
		/// before the process is reloaded, redrawn and marked as open. The previous activity is
		/// reactivated either way.
		/// </summary>
		public void CheckOut()
		{
			// deactivate current item
			Guid currOID						=		CurrentActivityOID;
			if (currOID != Guid.Empty) DeactivateCurrentItem();

			// show offline manager
			bool changes						=		ShowOfflineManager(PMOfflineController.OperationEnum.CheckOut, true);
			if (changes) 
			{
				// set connection type
				ConnectionType					=		BFConnectionType.Offline;

				// get an offline instance
				_facade							=		new WorkflowCF(ConnectionType, UserInfo, _sessionId);

				// get the offline process
				LoadProcess(true);
				UpdateWindowTitle();
				UpdateViews();
				MarkOfflineJobAsOpen();
			}

			// activate current item
			if (currOID != Guid.Empty) ActivateItem(currOID);
		}

		/// <summary>
		/// Allowed only when this process is offline here, checked out for this user, and the
		/// explorer itself is online.
		/// </summary>
		public bool CanCheckIn(out string message)
		{
			if (InheritedConnectionType == BFConnectionType.Offline) 
			{
				message							=		"Cannot bring online since the Explorer is offline.";
				return false;
			}

			if (ConnectionType != BFConnectionType.Offline || !OfflineCacheManager.Instance.IsCheckedOut(RootActivityOID, true, UserInfo))
			{
				message							=		"The process is not offline.";
				return false;
			}

			message								=		string.Empty;
			return true;
		}

		/// <summary>
		/// Like CheckOut in reverse: on change, the open mark is released. The inherited connection
		/// type and a matching facade come back before reloading. The previous activity is
		/// reactivated either way.
		/// </summary>
		public void CheckIn()
		{
			// deactivate current item
			Guid currOID						=		CurrentActivityOID;
			if (currOID != Guid.Empty) DeactivateCurrentItem();

			// show offline manager
			bool changes						=		ShowOfflineManager(PMOfflineController.OperationEnum.CheckIn, true);
			if (changes) 
			{
				// remove offlice flags
				UnmarkOfflineJobAsOpen();

				// set connection type
				ConnectionType					=		this.InheritedConnectionType;

				// get an online instance
				_facade							=		new WorkflowCF(ConnectionType, UserInfo, _sessionId);

				// get the online process
				LoadProcess(true);
				UpdateWindowTitle();
				UpdateViews();
			}

			// activate current item
			if (currOID != Guid.Empty) ActivateItem(currOID);
		}

		/// <summary>
		/// Same as CheckIn, but the open mark is not released here.
		/// </summary>
		public void DiscardOfflineWork()
		{
			// deactivate current item
			Guid currOID						=		CurrentActivityOID;
			if (currOID != Guid.Empty) DeactivateCurrentItem();

			// show offline manager
			bool changes						=		ShowOfflineManager(PMOfflineController.OperationEnum.Discard, true);
			if (changes) 
			{
				// set connection type
				ConnectionType					=		this.InheritedConnectionType;

				// get an online instance
				_facade							=		new WorkflowCF(ConnectionType, UserInfo, _sessionId);

				// get the online process
				LoadProcess(true);
				UpdateWindowTitle();
				UpdateViews();
			}

			// activate current item
			if (currOID != Guid.Empty) ActivateItem(currOID);
		}
		#endregion


		/// <summary>
		/// Deleting is refused while the explorer is offline or while this process is offline or
		/// checked out.
		/// </summary>
		public bool CanDeleteProcess(out string message)
		{
			if (InheritedConnectionType == BFConnectionType.Offline) 
			{
				message							=		"Cannot delete the process since the Explorer is offline.";
				return false;
			}
			if (ConnectionType == BFConnectionType.Offline || 
				OfflineCacheManager.Instance.IsCheckedOut(RootActivityOID, true, UserInfo))
			{
				message							=		"The process is taken offline and cannot be deleted.";
				return false;
			}
			message								=	string.Empty;
			return true;
		}

		/// <summary>
		/// Returns a message instead of showing one. The current tool is closed first, and the
		/// behaviour may veto the deletion, in which case the previous activity is reactivated.
		/// After a deletion nothing is reactivated.
		/// </summary>
		public bool DeleteProcess(out string message)
		{
			// no message box may be shown here, so the message is returned instead
			message								=	"";

			// deactivate current item
			Guid currOID						=		CurrentActivityOID;
			if (currOID != Guid.Empty) DeactivateCurrentItem();

			if (_clientBehaviour != null)
			{
				ContextPropertyCollection toolContext	=		ContextClientDSF.CreateContext
					(ContextTypeEnum.ActivityToolContext, RootActivity, null, _processPreferences, _sessionId);
				_clientBehaviour.InitialiseContext(this, RootActivity, toolContext, null);
				if (!_clientBehaviour.BeforeDeleteProcess()) 
				{
					// activate current item
					if (currOID != Guid.Empty) ActivateItem(currOID);

					return false;
				}
			}
			return DeleteProcess(RootActivityOID, out message);
		}

		/// <summary>
		/// Forced reload followed by a full re-render; the active tool is not reactivated.
		/// </summary>
		public void Refresh()
		{
			// Just refetch all data and render again
			LoadProcess(true);
			RenderProcess();
		}

		/// <summary>
		/// Maps each cached activity id to whether it should be drawn: config "a;_NoRender_;b"
		/// gives false, any config without the marker gives true.
		/// </summary>
		private Hashtable GetActivitiesRenderStates(DSWorkflow ds)
		{
			Hashtable result					=	new Hashtable();
			foreach (DSWorkflow.CActivity act in ds.CActivityTable)
			{
				result.Add(act.C_OID, act.mConfig.IndexOf(NoRenderActivityKey) < 0);
			}
			return result;
		}

		/// <summary>
		/// Missing tables, unknown ids and non-boolean entries all mean the activity is drawn.
		/// </summary>
		internal static bool RenderActivity(Guid oid, Hashtable renderState)
		{
			if (renderState == null) return true;
			object o							=		renderState[oid];
			if (o == null || !(o is bool)) return true;
			return (bool)o;
		}

		public void RenderProcess()
		{
			// Computed before the navigator check, so it needs a loaded cache even when no window
			// is wired.
			Hashtable renderState				=		GetActivitiesRenderStates(ProcessDataSet);

			// Render work flow navigator
			if (_workflowNavigator == null) return;
			_workflowNavigator.DataSource		=		ProcessDataSet;
			_workflowNavigator.RenderState		=		renderState;
			_workflowNavigator.ShowAllSubNodesBelow				=		true;
			_workflowNavigator.DrawBar();
			// Navigator bar, process tree and task menu all get the same render-state table, so
			// hidden activities are hidden everywhere.
			_dataSetRenderer.RenderTree(_navigatorTree.tvProcess, _navigatorTree.imageMap, ProcessDataSet, 
				RootActivityOID, true, renderState);
			
			// Render task menu
			this._dataSetRenderer.RenderTaskMenu(_menuTasks, ProcessDataSet, RootActivityOID, renderState);
		}

		/// <summary>
		/// Rebuilds the resource toolbar, the resources menu and the actions menu for the current
		/// activity, using the active tool's shortcuts and visualisation or a flat horizontal bar
		/// when the tool is not an ITool. Then applies the enable state for the given tool state.
		/// </summary>
		private void RenderResources(ToolStateEnum toolstate)
		{
			ShortCutVisualisationEnum visualisation	=	ShortCutVisualisationEnum.FlatHorizontalToolBar;

			// tool shortcuts
			_toolShortcuts						=		null;
			_toolContextMenu					=		null;
			ITool activeTool					=		_toolContainer.ActiveTool as ITool;
			if (activeTool != null)
			{
				_toolShortcuts					=		activeTool.Shortcuts;
				visualisation					=		activeTool.ShortcutsVisualisation;
			}

			// local resource toolbar
			_resourceToolBar.Activity			=		CurrentActivity;
			_resourceToolBar.ShortcutsVisualisation=	visualisation;
			_resourceToolBar.Shortcuts			=		this._toolShortcuts;
			_resourceToolBar.DrawBar();

			// menu resources
			_dataSetRenderer.RenderResourceMenu(_menuResources, CurrentActivity);

			//  menu actions
			_dataSetRenderer.RenderToolShortcutsMenu(_menuActions, _toolShortcuts);

			// Enable or disable menus and resource toolbar
			EnableDisableResourceBarsMenus(toolstate);
		}

		private void EnableDisableResourceBarsMenus(ToolStateEnum toolState)
		{
			// Only ReadWrite enables the resource toolbar and the actions menu; every other state
			// disables both.
			bool setEnabled						=		toolState == ToolStateEnum.ReadWrite ? true : false;

			_resourceToolBar.EnableToolBar		=		setEnabled;
			_menuActions.Enabled				=		setEnabled;
		}

		/// <summary>
		/// Refreshes activity status in the navigator and tree without rebuilding them, which is
		/// enough after execution-state changes.
		/// </summary>
		private void UpdateViews()
		{
			_workflowNavigator.UpdateActivityStatus();
			_dataSetRenderer.UpdateTree(_navigatorTree.tvProcess, _navigatorTree.imageMap, _processDataSet, 
				RootActivityOID);
		}

		/// <summary>
		/// Unknown ids do nothing. An activity without a tool descends through the first sorted
		/// child at each level until one with a CLR type is found. Example: a root without a type,
		/// whose first child also has none, activates that child's first child when it has a type.
		/// A leaf without a type keeps the original activity.
		/// </summary>
		internal void ActivateFirstItem(Guid activityOID)
		{
			// If nonexistant activity do nothing
			CActivity current					=		_processDataSet.CActivityTable.FindByC_OID(activityOID);
			if (current == null) return;

			// If empty cltr and activity does not reference a tool find first decending leaf node with a tool
			CActivity firstItem					=		current;
			while(firstItem.mCLRType.Length == 0)
			{
				SortedList childActivities		=		ActivityDSF.GetSortedChilds(firstItem);
				if (childActivities.GetValueList().Count == 0) 
				{
					// No childs break out of loop
					break;
				}
				else
				{
					// Proceed one level down, always pick the first child
					firstItem					=		(CActivity)childActivities.GetValueList()[0];
				}
			}
			if (firstItem != current && firstItem.mCLRType.Length > 0) current = firstItem;

			// Finally activate item
			ActivateItem(current.C_OID);
		}


		/// <summary>
		/// First moves the active tool to the state the target execution state implies; if the tool
		/// refuses, 1 is returned before the facade is called. It then calls the facade and merges
		/// the changes. On any exception it restores the earlier tool state and shows the exception
		/// chain. Views are refreshed for cached activities, and 0 is returned whether or not the
		/// facade succeeded.
		/// </summary>
		private int Transition(TransitionTypeEnum transitionType, ExecutionStateEnum state, Guid activityId, out DSWorkflow changes)
		{
			changes								=		null;
			// First change state of tool if this action affects the tool we're currently executing
			ToolStateEnum savedActiveToolState	=		_toolContainer.ToolState;
			CActivity activity					=		_processDataSet.CActivityTable.FindByC_OID(activityId);
			if (activity != null) 
			{
				if (!ChangeToolState(activityId, GetToolState(state, activity))) return 1;
			}

			try
			{
				switch(transitionType)
				{
					case TransitionTypeEnum.Activate:
						_facade.Start(activityId, out changes);
						break;
					case TransitionTypeEnum.Complete:
						_facade.Complete(activityId, out changes);
						break;
					case TransitionTypeEnum.Unstart:
						_facade.Unstart(activityId, out changes);
						break;
					case TransitionTypeEnum.Suspend:
						_facade.Suspend(activityId, out changes);
						break;
					case TransitionTypeEnum.Resume:
						_facade.Resume(activityId, out changes);
						break;
					case TransitionTypeEnum.Terminate:
						_facade.Terminate(activityId, out changes);
						break;
				}

				if (activity != null) CacheActivityChanges(activityId, changes);
			}
			catch (Exception ex)
			{
				if (activity != null) ChangeToolState(activityId, savedActiveToolState);

				string message					=		string.Empty;
				// Each message in the exception chain gets its own line: an outer "A" wrapping an
				// inner "B" shows "A\nB\n".
				for (Exception cause = ex; cause != null; cause = cause.InnerException)
				{
					message						+=		cause.Message;
					message						+=	"\n";
				}
				MessageBox.Show(message, "Invalid Execution Operation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			
			// Only cached activities refresh the views, since only they can have changed the
			// displayed data.
			if (activity != null) UpdateViews();

			return 0;
		}


		#endregion

		#region Event handlers

		private void TreeView_ContextMenu(System.Windows.Forms.TreeView sender, NavigatorTreeViewEventArgs e)
		{
			// The tree's context menu always acts on the current activity, not on the node under
			// the cursor.
			_contextMenu.Activity		=		CurrentActivity;
 			ShowContextMenu(sender, e.X, e.Y, true); 
		}

		/// <summary>
		/// The controller's menu is merged into a fresh menu, with the tool's menu added below a
		/// separator when both have items. Nothing is shown when the result is empty.
		/// </summary>
		private void ShowContextMenu(Control sender, int x, int y, bool showToolContextMenu)
		{
			ContextMenu menu = new ContextMenu();
			menu.MergeMenu(_contextMenu);
			_contextMenu.OnPopup();

			if(showToolContextMenu && _toolContextMenu != null)
			{
				// add separator
				if(menu.MenuItems.Count >0) menu.MenuItems.Add("-");

				menu.MergeMenu(_toolContextMenu);
			}
			if(menu.MenuItems.Count > 0)
				menu.Show(sender, new Point(x, y));
		}
        
		private void NavigationItemBeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NavigationItem item					=		(NavigationItem)sender;

			// Cancels the navigator's selection when the activity could not be activated, so the
			// highlight stays on the tool still shown.
			bool retval							=		ActivateItem(item.ItemId);
			e.Cancel							=		!retval;
		}

		private void NavigationItemRightClicked(object sender, MouseEventArgs e)
		{
			_contextMenu.Activity		=		CurrentActivity;
			ShowContextMenu((Control)sender, e.X, e.Y, true);
		}

		private void _workflowNavigator_PanelRightClicked(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Control panel						=		(Control)sender;
			// A panel whose Tag is an activity id targets that activity. Other tags use the
			// current activity, and a panel without a tag shows no menu.
			if (panel.Tag == null) return;
			if (panel.Tag.GetType() == typeof(Guid))
				_contextMenu.Activity			=		_processDataSet.CActivityTable.FindByC_OID((Guid)panel.Tag);
			else 
				_contextMenu.Activity			=		CurrentActivity;
			ShowContextMenu(panel, e.X, e.Y, false);
		}

		private void _workflowNavigator_PanelBeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CollapsiblePanel panel				=		(CollapsiblePanel)sender;
			bool retval							=		false;
			Guid itemOID						=		(Guid)panel.Tag;
			CActivity activity					=		ProcessDataSet.CActivityTable.FindByC_OID(itemOID);
			// Panels for activities without a tool type, or unknown ids, leave Cancel untouched
			// and activate nothing.
			if (activity == null || activity.mCLRType == null || activity.mCLRType == string.Empty || 
				activity.mCLRType.Length == 0) return;
			retval								=		ActivateItem(itemOID);
			e.Cancel							=		!retval;
		}

		private void ResourceItemRightClicked(object sender, MouseEventArgs e)
		{
			// Nothing at the moment
		}

		private void ResourceItemBeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NavigationItem item					=		(NavigationItem)sender;
			// Toolbar resource items open the resource tool; the selection itself is never
			// cancelled.
			ActivateResourceTool(item.ItemId, false);
		}		

		#region Menu event handlers
		
		private void menuResources_Click(object sender, EventArgs e)
		{
			IconMenuItem menuItem				=		(IconMenuItem)sender;
			// The menu item's id is the resource tool id to open.
			ActivateResourceTool(menuItem.ItemId, false);
		}

		private void menuActions_EnableChanged(object sender, EventArgs e)
		{
			NavigationItem navItm				=		(NavigationItem)sender;
			// Keeps the actions menu item in step with the toolbar shortcut it mirrors, matched by
			// item id.
			MenuItem menuItm					=		IconMenuItem.FindMenuItem(_menuActions, navItm.ItemId);
			if (menuItm != null) menuItm.Enabled	=		 navItm.Enabled;
		}

		private void menuAction_VisibleChanged(object sender, EventArgs e)
		{
			NavigationItem navItm				=		(NavigationItem)sender;
			MenuItem menuItm					=		IconMenuItem.FindMenuItem(_menuActions, navItm.ItemId);
			if (menuItm != null) menuItm.Visible	=		 navItm.Visible;
		}

		private void menuActions_Click(object sender, EventArgs e)
		{
			IconMenuItem menuItem				=		(IconMenuItem)sender;
			// Save reading through the menu item's enabled flag which could be incorrectly set. Instead we
			// lookup the toolbar item and check whether this is enabed.
			NavigationItem item					=		NavigationItem.FindNavigationItem(menuItem.ItemId, _toolShortcuts);
			// Ids with no matching shortcut do nothing.
			if (item != null) item.PerformClick();
		}

		private void menuTasks_Click(object sender, EventArgs e)
		{
			IconMenuItem menuItem				=		(IconMenuItem)sender;

			// Task menu ids are activity ids; a refused activation is silently ignored.
			ActivateItem(menuItem.ItemId);
		}


		#endregion

		#region Behaviour support code
		/// <summary>
		/// Finds activity with alias
		/// </summary>
		/// <param name="alias">Activity alias</param>
		/// <returns>Returns first activity with specified alias or null if non found</returns>
		public CActivity GetActivityByAlias(string alias)
		{
			// The alias is searched in a fresh copy of the cache, so the returned row does not
			// belong to the live cache.
			return ActivityDSF.FindActivityByAlias(this.GetWorkflowProcess(), alias);
		}

		/// <summary>
		/// Starts first activity with specified alias
		/// </summary>
		/// <param name="alias">Activity alias</param>
		public void StartActivityByAlias(string alias)
		{
			// Found in a copy but started by id, so the live cache is updated through Start as
			// usual.
			CActivity activity					=		ActivityDSF.FindActivityByAlias(this.GetWorkflowProcess(), alias);
			if (activity != null) 
			{
				DSWorkflow changes;
				this.Start(activity.C_OID, out changes);
			}
		}

		/// <summary>
		/// Gets current activity
		/// Note: no changes allowed since we might be in another context
		/// </summary>
		/// <returns>Current activity or null</returns>
		public CActivity GetCurrentActivity()
		{
			// CurrentActivity throws when nothing is active, so the null check only catches an id
			// missing from the cache; the row returned is from the copy.
			DSWorkflow ds						=		GetWorkflowProcess();
			if (this.CurrentActivity == null) return null;
			return ds.CActivityTable.FindByC_OID(this.CurrentActivity.C_OID);
		}

		/// <summary>
		/// Completes first activity with specified alias
		/// </summary>
		/// <param name="alias">Activity alias</param>
		public void CompleteActivityByAlias(string alias)
		{
			// Unlike StartActivityByAlias, this searches the live cache directly.
			CActivity activity					=		ActivityDSF.FindActivityByAlias(this.ProcessDataSet, alias);
			if (activity != null) 
			{
				DSWorkflow changes;
				this.Complete(activity.C_OID, out changes);
			}
		}

		public DSWorkflow GetWorkflowProcess()
		{
			// Copy duplicates schema and all rows on each call, giving behaviours a dataset they
			// can read without touching the cache.
			DSWorkflow result			=	this.ProcessDataSet.Copy() as DSWorkflow;
			return result;
		}
		
		//
		// Called before a context menu is shown for a navigation item
		//
		public void OnBehaviourContextMenu(NavigationItem navItm)
		{
			if (navItm == null || _clientBehaviour == null) return;

			// save tool state in order for application to read latest state, taking precent
			// on the application side not to store unneccessary memory
			Guid toolGUID						=		_toolContainer.ActiveToolId;
			if(toolGUID != Guid.Empty) 
			{
				string[] keys				=		_toolContainer.UserPreferenceKeys;
				SaveToolContextChanges(toolGUID, _toolContainer.ToolContext, keys);
			}

			// Context
			CActivity activity					=		ProcessDataSet.CActivityTable.FindByC_OID(this._currentActivityOID);
			ContextPropertyCollection toolContext	=		ContextClientDSF.CreateContext
				(ContextTypeEnum.ActivityToolContext, activity, null, _processPreferences, _sessionId);

			// tool server callback
			ITool tool							=		_toolContainer.ActiveTool as ITool;
			_clientBehaviour.InitialiseContext(this, activity, toolContext, tool);
			navItm.PerformClick();
		}

		internal bool SupportsOperation(string operation)
		{
			// Without a client behaviour no operation is supported, and PerformOperation does
			// nothing.
			if (_clientBehaviour != null) return _clientBehaviour.SupportsOperation(operation);
			return false;
		}

		internal void PerformOperation(string operation)
		{
			if (_clientBehaviour != null)
				_clientBehaviour.PerformOperation(operation);
		}
		#endregion

		#endregion
	}
}
