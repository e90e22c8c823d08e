using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Preferences;
using GALDALOR.BRIX.Licensing;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Xml.Serialization;
using Window = System.Windows.Window;

namespace GALDALOR.BRIX.Explorer.Win
{
    /// <summary>
    /// Controls the explorer window, its profile and its tools.
    /// </summary>
    public class ExplorerControllerBase : System.ComponentModel.Component, IDesktopController
    {

        /// <summary>
        /// The key used to store the Explorer config name in the desktop context.
        /// </summary>
        public const string ExplorerConfigNameKey = "ExplorerConfigName";

        /// <summary>
        /// The context key for the profile name.
        /// </summary>
        public const string ProfileNameKey = "ProfileName";

        /// <summary>
        /// The context key for the profile name type.
        /// </summary>
        public const string ProfileNameTypeKey = "ProfileNameType";

        /// <summary>
        /// The value for the profile name type when the name refers to a profile name.
        /// </summary>
        public const string ProfileNameTypeProfileName = "ProfileName";

        /// <summary>
        /// The value for the profile name type when the name refers to a file name.
        /// </summary>
        public const string ProfileNameTypeFileName = "FileName";

        /// <summary>
        /// The value for the profile name/profile name type when using the default profile
        /// </summary>
        public const string ProfileNameTypeDefaultProfile = "DefaultProfile";

        /// <summary>
        /// The context key for the root activity's OID.
        /// </summary>
        public const string RootActivityOIDKey = "RootActivityOID";

        /// <summary>
        /// The context key for the profile tool's name/alias to activate.
        /// </summary>
        public const string ToolNameKey = "ToolName";

        /// <summary>
        /// The context key for the profile tool's OID to activate.
        /// </summary>
        public const string ToolOIDKey = "ToolOID";

        /// <summary>
        /// The context key for the activity's alias.
        /// </summary>
        public const string ActivityAliasKey = "ActivityAlias";

        /// <summary>
        /// The context key for the activity's OID.
        /// </summary>
        public const string ActivityOIDKey = "ActivityOID";

        /// <summary>
        /// The context key for the actions to be taken with the resource tool after it has been executed.
        /// </summary>
        public const string ResourceToolSaveActionKey = "ResourceToolSaveAction";

        private GALDALOR.BRIX.Win.Toolbox.ToolContainer _rightToolContainer;
        private string _configName;
        private FilePreferences _profilePreferences;
        private IUserInfo _userInfo;
        private IDesktopController _parentDesktopController;
        private StringCollection _userAccess;
        private System.ComponentModel.Container components = null;
        private IExplorerForm _explorerForm = null;
        private ToolContainer _toolContainer = null;
        private Guid _rightToolId = Guid.Empty;
        private string _rightToolCLRType = string.Empty;
        private bool _deactivateRightTool = true;
        private Hashtable _createdForms = new Hashtable();
        private Hashtable _resourceWindows = new Hashtable();
        private ExplorerDataSet _explorerDs = new ExplorerDataSet();
        private string _profileFileName = string.Empty;
        private long _licenceHandle = 0;
        private Guid _contentsId = Guid.Empty;
        private BFConnectionType _connectionType;
        private ISecurityAuth _security = null;
        private ExplorerCF _cf = null;
        private ContextPropertyCollection _desktopContext = null;
        private bool _basicsInitialised = false;
        private bool _allowDefaultProfile = true;
        private string[] _commandLineArguments = null;
        private string _user = string.Empty;

        /// <summary>
        /// A valid resource tool's actions after it has been executed.
        /// </summary>
        public enum ResourceToolSaveActionEnum
        {
            /// <summary>
            /// Will not save.
            /// </summary>
            NoSave,

            /// <summary>
            /// Will save.
            /// </summary>
            Save,

            /// <summary>
            /// Will save, deactivate and then reactivate the current tool.
            /// </summary>
            SaveAndReactivateCurrentTool,

            /// <summary>
            /// Will save and update the current tool instance with the changes, but not deactivate it.
            /// </summary>
            SaveAndUpdateCurrentTool
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="container">The component container..</param>
        public ExplorerControllerBase( System.ComponentModel.IContainer container )
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            /// Place this control in the container.
            ///
            container.Add(this);

            InitializeComponent();

            _userAccess = new StringCollection();
        }

        /// <summary>
        /// Class constructor (needed for desktop tool).
        /// </summary>
        public ExplorerControllerBase()
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            InitializeComponent();

            _userAccess = new StringCollection();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the profile has been changed.
        /// </summary>
        [
        Category( "Explorer controller" ),
        Description( "Occurs when the profile (and the set of profile preferences) has been changed." ),
        Browsable( true )
        ]
        public event EventHandler ProfileChanged;

        /// <summary>
        /// Occurs when a profile tool has been activated.
        /// </summary>
        [
        Category( "Explorer controller" ),
        Description( "Occurs when a profile tool has been activated." ),
        Browsable( true )
        ]
        public event ItemEventHandler ProfileToolActivated;

        /// <summary>
        /// Occurs when a resource tool has been activated (embedded).
        /// </summary>
        [
        Category( "Explorer controller" ),
        Description( "Occurs when an embedded resource tool has been activated." ),
        Browsable( true )
        ]
        public event ItemEventHandler EmbeddedResourceToolActivated;

        /// <summary>
        /// Occurs when the tool context has been saved.
        /// </summary>
        [
        Category( "Explorer controller" ),
        Description( "Occurs when the tool context has been saved." ),
        Browsable( true )
        ]
        public event EventHandler ToolContextSaved;

        #endregion

        #region IDesktopController Members

        /// <summary>
        /// Gets or sets the title of the parent desktop window when that window is available.
        /// </summary>
        /// <value>The title of the parent desktop window.</value>
        [
        Browsable( false )
        ]
        public string WindowTitle
        {
            get
            {
                return ( _explorerForm != null ) ? _explorerForm.WindowTitle : string.Empty;
            }
            set
            {
                if ( _explorerForm == null ) return;

                _explorerForm.WindowTitle = value;
            }
        }

        /// <summary>
        /// Gets the text of a status bar pane.
        /// </summary>
        /// <param name="panelIndex">The pane index.</param>
        /// <returns>The text of the pane.</returns>
        public string GetStatusBarText( int panelIndex )
        {
            return ( _explorerForm != null ) ? _explorerForm.StatusText : string.Empty;
        }

        /// <summary>
        /// Sets the text of a status bar pane.
        /// </summary>
        /// <param name="panelIndex">The pane index.</param>
        /// <param name="text">THe new text of the pane.</param>
        public void SetStatusBarText( int panelIndex, string text )
        {
            if ( _explorerForm == null ) return;

            _explorerForm.StatusText = text;
        }

        /// <summary>
        /// Creates a new  window with the specified properties.
        /// </summary>
        /// <param name="formCLRType">The form CLR type.</param>
        /// <param name="contentsId">The work item's identifier.</param>
        /// <param name="desktopContext">The desktop tool context.</param>
        /// <returns>True if the window was activated successfully; otherwise false.</returns>
        public bool CreateNewWindow( string formCLRType, Guid contentsId, ContextPropertyCollection desktopContext )
        {
            // Child controllers delegate window handling to their parent, so all windows are
            // cached in the root controller. An Empty id cannot be cached and is refused.
            if (_parentDesktopController != null)
                return _parentDesktopController.CreateNewWindow(formCLRType, contentsId, desktopContext);
            else if (contentsId == Guid.Empty) return false;

            // Activate form
            object form = ShowCachedForm(contentsId, string.Empty, ToolStateEnum.ReadWrite, desktopContext, _createdForms, true);
            if (form == null)
            {
                form = CreateForm(string.Empty, contentsId, formCLRType, string.Empty, ToolStateEnum.ReadWrite, desktopContext, _createdForms);
                Form f = form as Form;
                Window w = form as System.Windows.Window;
                if (f != null) f.Show();
                else if (w != null) w.Show();
                else throw new System.ArgumentException(string.Format("The type was neither a Form or a Window type, {0}.", formCLRType));
            }

            return true;
        }

        /// <summary>
        /// Re-initialises the Form when already opened.
        /// </summary>
        public void ReInitialiseWindow(System.Guid contentsId, ContextPropertyCollection desktopContext)
        {
            if (_parentDesktopController != null)
            {
                _parentDesktopController.ReInitialiseWindow(contentsId, desktopContext);
            }
            else
            {
                if (contentsId == Guid.Empty)
                    return;
                
                ShowCachedForm(contentsId, string.Empty, ToolStateEnum.ReadWrite, desktopContext, _createdForms, false);
            }
        }

        /// <summary>
        /// Destroys a window.
        /// </summary>
        /// <param name="contentsId">The work item's identifier.</param>
        /// <returns>True when the specified window was destroyed. False if no longer exists.</returns>
        public bool DestroyWindow( Guid contentsId )
        {
            if ( _parentDesktopController != null )
                return _parentDesktopController.DestroyWindow( contentsId );
            else if ( contentsId == Guid.Empty || !_createdForms.ContainsKey( contentsId ) ) return false;

            // The entry is removed before Close, so the close handler finds nothing to remove.
            object form = _createdForms[contentsId];
            _createdForms.Remove( contentsId );

            Form f = form as Form;
            Window w = form as System.Windows.Window;
            if (f != null) f.Close();
            else if (w != null) w.Close();
            else return false;

            return true;
        }

        /// <summary>
        /// Gets a window.
        /// </summary>
        /// <param name="contentsId">The work item's identifier.</param>
        /// <returns>A form that is assoicated with the specified OID.</returns>
        public Form GetWindow( Guid contentsId )
        {
            if ( _parentDesktopController != null )
                return _parentDesktopController.GetWindow( contentsId );
            else if ( contentsId == Guid.Empty ) return null;

            if ( _createdForms.ContainsKey( contentsId ) )
                return _createdForms[contentsId] as Form;
            else
                return null;
        }

        /// <summary>
        /// Gets the main menu.
        /// </summary>
        /// <value>The main menu.</value>
        [
        Browsable( false )
        ]
        public System.Windows.Forms.MainMenu MainMenu
        {
            get { return ( _explorerForm as ExplorerFormBase )?.Menu; }
        }
        
        /// <summary>
        /// Gets the progress bar for the application
        /// </summary>
        /// <value>The progress bar.</value>
        [
        Browsable( false )
        ]
        public System.Windows.Forms.ProgressBar ProgressBar
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the contents identifier.
        /// </summary>
        /// <value>The contents identifier.</value>
        [
        Browsable( false )
        ]
        public System.Guid ContentsId
        {
            get
            {
                ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile( _explorerDs );
                return ( profile != null ) ? profile.C_OID : Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the desktop context.
        /// </summary>
        /// <value>The desktop context.</value>
        [
        Browsable( false )
        ]
        public ContextPropertyCollection DesktopContext
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the parent desktop controller
        /// </summary>
        /// <value>The parent desktop controller.</value>
        [
        Browsable( false )
        ]
        public IDesktopController ParentDesktopController
        {
            get { return ( _parentDesktopController != null ) ? _parentDesktopController : this; }
        }

        // Initialise method
        /// <summary>
        /// Initialises the specified contents id.
        /// </summary>
        /// <param name="contentsId">Contents Id.</param>
        /// <param name="desktopContext">Context of the desktop.</param>
        /// <param name="security">The security.</param>
        /// <param name="userInfo">User info.</param>
        /// <param name="parentDesktopController">The parent desktop controller.</param>
        /// <param name="commandLineArguments">The command line arguments.</param>
        public void Initialise( Guid contentsId, ContextPropertyCollection desktopContext, ISecurityAuth security,
            IUserInfo userInfo, IDesktopController parentDesktopController,
            string[] commandLineArguments )
        {
            _contentsId = contentsId;
            _desktopContext = desktopContext;
            _parentDesktopController = parentDesktopController;
            _commandLineArguments = commandLineArguments;

            // Security and user info passed in are ignored once InitialiseBasics has set them up,
            // so a child form cannot replace the root controller's identity.
            if ( !_basicsInitialised )
            {
                _security = security;
                _userInfo = userInfo;
            }
        }

        /// <summary>
        /// Gets the state of the tool from the specified properties.
        /// </summary>
        /// <param name="readOnly">Whether the profile/resource tool is read-only.</param>
        /// <param name="disabledWhenOffline">Whether the profile/resource tool is read-only when offline.</param>
        /// <returns>A <see cref="ToolStateEnum"/>.</returns>
        public ToolStateEnum GetToolState(bool readOnly, bool disabledWhenOffline)
        {
            ToolStateEnum toolState = ToolStateEnum.ReadWrite;
            // Offline disabling wins over read-only: a read-only tool that is disabled when
            // offline is Disabled, not ReadOnly, when offline.
            if ( disabledWhenOffline && this.ConnectionType == BFConnectionType.Offline )
                toolState = ToolStateEnum.Disabled;
            else if ( readOnly )
                toolState = ToolStateEnum.ReadOnly;

            return toolState;
        }

        private bool VerifyUserAccess(string serviceId)
        {
            // Test connection type
            if ( this.ConnectionType == BFConnectionType.Offline )
                return true;

            bool access = true;
            // An empty service id, missing security object or disabled security means the tool is
            // unrestricted.
            if ( serviceId == null || serviceId.Length == 0 || this.Security == null
                || !BasisCommon.UseBrixSecurityAuth )
                return access;

            // The cache belongs to one user name; a different login clears it before any lookup.
            if ( UserInfo.UserName != _user )
            {
                // Clear list if user has changed
                _user = UserInfo.UserName;
                _userAccess.Clear();
            }

            // If a service-id has been specified we must check the access rights
            if ( _userAccess.Contains( serviceId ) ) // Has already verified access
                access = true;
            else
            {
                // Verify user access
                try
                {
                    access = Security.HasAccessToService( UserInfo.UserName, serviceId );
                }
                catch ( Exception e )
                {
                    BxLog.LogException( "ExplorerControllerBase.VerifyUserAccess",
                        "Error verifying user access", e, UserInfo.UserName, ConnectionType );

                    // The original exception is logged above and replaced with a generic message.
                    // CreateForm catches this exception type to close a half-built form.
                    throw new ApplicationException( "Could not access the Security Database." );
                }

                if ( access ) _userAccess.Add( serviceId ); // Don't query server again in this session
            }

            return access;
        }

        private bool VerifyLicence(ExplorerDataSet.CProfile profile, out string message)
        {
            message = "";

            // Test licence method id and version
            string licenceMethodId = null;
            double licenceMethodVersion;
            string licenceContextSettings;
            bool hasLicence = GetLicenceSettings( profile, out licenceContextSettings, out licenceMethodId, out licenceMethodVersion );
            // A profile without a LicenceId entry in its root tool config needs no licence.
            if (!hasLicence)
                return true;

            LicenceHandler licenceHandlerInstance = LicenceHandler.LicenceHandlerInstance;

            _licenceHandle = licenceHandlerInstance.CheckOut(licenceContextSettings, licenceMethodId, 
                licenceMethodVersion, out message);

            // A handle of 0 means check-out failed; the message holds the reason. CanCloseWindow
            // uses the same 0 to mean nothing is checked in.
            if (_licenceHandle == 0)
            {
                return false;
            }

            string expiryDateMessage;
            // The 10 is passed to RemainingDays, which fills expiryDateMessage only when a warning
            // is due. An empty message shows nothing.
            long remainingDays = licenceHandlerInstance.RemainingDays( _licenceHandle, licenceMethodId, licenceMethodVersion, 10, out expiryDateMessage );
            if ( expiryDateMessage.Length > 0 )
            {
                MessageBox.Show(expiryDateMessage, "Licence Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return true;
        }

        /// <summary>
        /// Shows the cached form and returns it. Returns null when unable to show form.
        /// </summary>
        /// <param name="contentsId">The contents id.</param>
        /// <param name="name">The name.</param>
        /// <param name="toolState">Toolstate of the form</param>
        /// <param name="toolContext">The tool context.</param>
        /// <param name="cachedForms">The cached forms.</param>
        /// <param name="always">if set to <c>true</c> [always].</param>
        /// <returns>The form.</returns>
        private object ShowCachedForm( Guid contentsId, string name, ToolStateEnum toolState,
            ContextPropertyCollection toolContext, Hashtable cachedForms, bool always )
        {
            object form = null;
            if ( cachedForms.ContainsKey( contentsId ) )
                form = cachedForms[contentsId];

            Form formAsForm = form as System.Windows.Forms.Form;
            Window formAsWindow = form as System.Windows.Window;
            if ( formAsForm != null )
            {
                // A form that cannot take focus, for example a disabled or hidden one, is treated
                // as not cached. Null is returned so the caller creates a new instance; the stale
                // entry is replaced in CreateForm.
                if ( formAsForm.CanFocus ) // Avoid messase that a window did not have focus.
                {
                    IDesktopForm formAsDesktopForm = formAsForm as GALDALOR.BRIX.Win.PLA.IDesktopForm;
                    // With always false, only visible windows are reinitialised.
                    // ReInitialiseWindow uses this path to refresh open windows without reviving
                    // hidden ones.
                    if ( ( always || formAsForm.Visible ) && formAsDesktopForm != null )
                    {
                        // The connection type is copied before Initialise, so the child controller
                        // does not start with its default connection type.
                        formAsDesktopForm.DesktopController.ConnectionType = ConnectionType;
                        formAsDesktopForm.DesktopController.Initialise( contentsId, toolContext, _security, _userInfo,
                            this, _commandLineArguments );
                        formAsDesktopForm.Initialise();
                    }

                    if ( formAsForm.WindowState == System.Windows.Forms.FormWindowState.Minimized )
                        formAsForm.WindowState = System.Windows.Forms.FormWindowState.Normal;

                    formAsForm.Activate();
                }
                else
                {
                    formAsForm = null;
                    form = null;
                }
            }
            else if (formAsWindow != null)
            {
                IDesktopForm formAsDesktopForm = form as IDesktopForm;
                if ((always || formAsWindow.IsVisible) && formAsDesktopForm != null)
                {
                    formAsDesktopForm.DesktopController.ConnectionType = ConnectionType;
                    formAsDesktopForm.DesktopController.Initialise(contentsId, toolContext, _security, _userInfo, this, _commandLineArguments);
                    formAsDesktopForm.Initialise();
                }

                if (formAsWindow.WindowState == System.Windows.WindowState.Minimized)
                    formAsWindow.WindowState = System.Windows.WindowState.Normal;

                formAsWindow.Activate();
            }

            return form;
        }

        private object CreateForm( string serviceId, Guid contentsId, string clrType, string name,
            ToolStateEnum toolState, ContextPropertyCollection toolContext, Hashtable cachedForms )
        {
            // Test user access
            if ( !VerifyUserAccess( serviceId ) )
            {
                MessageBox.Show( UserInfo.FullName + " does not have sufficient access-rights." );
                return null; // null
            }

            object form = BasisCommon.CreateObjectFromType( clrType );
            Form formAsForm = form as System.Windows.Forms.Form;
            Window formAsWindow = form as System.Windows.Window;
            ToolForm formAsToolForm = form as ToolForm;
            IDesktopForm formAsDesktopForm = form as IDesktopForm;

            // The created object must be a WinForms Form or a WPF Window; anything else is
            // rejected before it is cached.
            if ( formAsForm == null && formAsWindow == null )
                throw new System.InvalidOperationException( "Invalid resource tool CLR type, must be a Form or Window (sub-) type." );

            // Initialise Form/Window/AMC form
            if (!string.IsNullOrEmpty(name))
            {
                if (formAsForm != null)
                {
                    formAsForm.Name = name;
                    formAsForm.Text = name;
                }
                else if (formAsWindow != null)
                {
                    formAsWindow.Title = name;
                }
            }
            
            if ( formAsToolForm != null )
            {
                formAsToolForm.ToolState = toolState;
                formAsToolForm.Initialise( this, toolContext, null );
            } 
            else if ( formAsDesktopForm != null )
            {
                try
                {
                    formAsDesktopForm.DesktopController.ConnectionType = ConnectionType;
                    formAsDesktopForm.DesktopController.Initialise( contentsId, toolContext, _security, _userInfo,
                        this, _commandLineArguments );
                    formAsDesktopForm.Initialise();
                }
                catch( ApplicationException ) // For this special case we want to close the form
                {
                    if ( formAsForm != null )
                        formAsForm.Dispose();
                    else
                    {
                        MethodInfo closeMethod = form.GetType().GetMethod("Close");
                        closeMethod.Invoke( form, null );
                    }
                    
                    throw;
                }
            }

            // Add to cached forms
            if ( cachedForms != null )
            {
                // Any older instance under the same id is replaced, so the cache holds at most one
                // window per contents id.
                if ( cachedForms.ContainsKey( contentsId ) )
                    cachedForms.Remove( contentsId );

                cachedForms.Add( contentsId, form );

                // Closing the window removes it from the caches through RemoveWindowFromCache.
                if ( formAsForm != null )
                    formAsForm.FormClosed += new FormClosedEventHandler( form_FormClosed );
                else if ( formAsWindow != null )
                    formAsWindow.Closed += new EventHandler( window_Closed );
            }

            return form;
        }

        private void form_FormClosed( object sender, FormClosedEventArgs e )
        {
            RemoveWindowFromCache( sender );
        }

        private void window_Closed( object sender, EventArgs e )
        {
            RemoveWindowFromCache( sender );
        }

        /// <summary>
        /// This searches by value because the handlers only know the window. Both caches are
        /// scanned because a window may be registered in either.
        /// </summary>
        private void RemoveWindowFromCache( object form )
        {
            Guid key = Guid.Empty;
            foreach ( object o in _createdForms.Keys )
            {
                Guid pKey = (Guid)o;
                if ( _createdForms[pKey] == form )
                    key = pKey;
            }

            // A window that is not found leaves key as Empty, and nothing is removed.
            if ( key != Guid.Empty )
                _createdForms.Remove( key );

            key = Guid.Empty;
            foreach ( object o in _resourceWindows.Keys )
            {
                Guid pKey = (Guid)o;
                if ( _resourceWindows[pKey] == form )
                    key = pKey;
            }

            if ( key != Guid.Empty )
                _resourceWindows.Remove( key );
        }

        /// <summary>
        /// Activatesthe specified resource.
        /// </summary>
        /// <param name="resourceToolId">The identifier.</param>
        /// <param name="embed">whether to embed the tool or open it as a window.</param>
        public void ActivateResourceTool(Guid resourceToolId, bool embed)
        {
            try
            {
                // Activate/Execute item
                Guid activeToolId = _toolContainer.ActiveToolId;
                string[] preferenceKeys;
                if ( activeToolId != Guid.Empty )
                {
                    preferenceKeys = _toolContainer.UserPreferenceKeys;
                    SaveToolContextChanges( activeToolId, _toolContainer.ToolContext, preferenceKeys );
                }

                ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile( _explorerDs );

                ExplorerDataSet.CResourceTool resourceTool = _explorerDs.CResourceToolTable.FindByC_OID(resourceToolId);
                if (resourceTool == null)
                    throw new System.ApplicationException("The specified resource tool does not exist in the profile.");

                string clrType = resourceTool.mCLRType;
                ContextPropertyCollection toolContext = PropertyDSF.CreateToolContext(
                    _profilePreferences, profile, ResourceToolDSF.GetQualifiedName( resourceTool ),
                    resourceTool.mConfig, UserInfo.UserName );

                ToolStateEnum toolState = this.GetToolState( resourceTool.mReadOnly, resourceTool.mDisabledWhenOffline );

                // We should not change the original context!
                if (resourceTool.mType == (int)ResourceToolTypeEnum.ModalForm || resourceTool.mType == (int)ResourceToolTypeEnum.ModelessForm)
                {
                    ContextPropertyCollection tempContext = new ContextPropertyCollection();
                    tempContext.AddCommaSeparatedContext(resourceTool.mConfig);

                    // Expand the fields in the command/script with the actual context
                    foreach (ContextProperty prop in tempContext.Values)
                    {
                        if (prop.Type != PropertyType.String)
                            continue;

                        string expandedValue = toolContext.Expand(prop.ValueAsString, false);
                        // Only changed values are assigned, so unchanged properties keep their
                        // original value object.
                        if (string.Compare(expandedValue, prop.ValueAsString, false) != 0)
                            prop.Value = expandedValue;
                    }

                    toolContext = tempContext;
                }

                switch ((ResourceToolTypeEnum)resourceTool.mType)
                {
                    case ResourceToolTypeEnum.ModalForm:
                        // Must be a form or window
                        object form = CreateForm( resourceTool.mServiceId, resourceTool.C_OID, clrType,
                            resourceTool.mName, toolState, toolContext, null );

                        Form formAsForm = form as System.Windows.Forms.Form;
                        Window formAsWindow = form as System.Windows.Window;

                        // Show form
                        if (formAsForm != null)
                        {
                            formAsForm.StartPosition = FormStartPosition.CenterScreen;
                            formAsForm.ShowDialog();
                            // ShowDialog returns after the dialog closes, but the form stays alive
                            // until it is disposed. The form was created with no cache, so nothing
                            // else releases it.
                            formAsForm.Dispose();
                        }
                        else if (formAsWindow != null)
                        {
                            formAsWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                            formAsWindow.ShowDialog();
                            formAsWindow.Close();
                        }
                        break;
                    case ResourceToolTypeEnum.ModalControl: // Open legacy type from Brix 10!
                        ToolForm toolForm = new ToolForm(this);

                        toolForm.Name = resourceTool.mName;
                        toolForm.Text = resourceTool.mName;
                        toolForm.ShowButtons = true;
                        toolForm.ToolState = toolState;
                        toolForm.StartPosition = FormStartPosition.CenterScreen;
                        toolForm.SetToolChild(toolState, clrType, toolContext, resourceTool.mServiceId, false, 
                            resourceTool.mUnavailableWhenOffline);
                        toolForm.ToolId = resourceTool.C_OID;
                        toolForm.ShowDialog();

                        // Update context
                        ResourceToolSaveActionEnum saveAction = (ResourceToolSaveActionEnum)BxContext.GetEnumValueFromContext(
                            ResourceToolSaveActionKey, typeof(ResourceToolSaveActionEnum), 
                            toolContext, ResourceToolSaveActionEnum.NoSave );
                        if (saveAction != ResourceToolSaveActionEnum.NoSave)
                        {
                            ContextPropertyCollection newContext = toolForm.ToolContext;
                            if (newContext != null)
                            {
                                // The current tool is deactivated before saving, so its own
                                // context save cannot overwrite the resource tool's changes. It is
                                // reactivated afterwards to reload them.
                                if (activeToolId != Guid.Empty)
                                {
                                    if ( saveAction == ResourceToolSaveActionEnum.SaveAndReactivateCurrentTool )
                                        DeactivateCurrentItem();
                                }

                                SaveToolContextChanges(resourceTool.C_OID, newContext, null);

                                if (activeToolId != Guid.Empty)
                                {
                                    if ( saveAction == ResourceToolSaveActionEnum.SaveAndReactivateCurrentTool )
                                        ActivateItem(activeToolId);
                                    else if ( saveAction == ResourceToolSaveActionEnum.SaveAndUpdateCurrentTool )
                                    {
                                        ContextPropertyCollection currentContext = _toolContainer.ToolContext;

                                        // Implicit save (necessary!)
                                        if ( currentContext != null )
                                            PropertyDSF.MergeToolContexts( profile, newContext, currentContext, false );
                                    }
                                }
                            }
                        }
                        
                        // Dispose form
                        toolForm.Dispose();
                        break;
                    case ResourceToolTypeEnum.EmbeddedControl:
                        // Activate/Deactivate embedded resource tool
                        if (_toolContainer.ActiveToolId == resourceToolId) return;
                        if (!DeactivateCurrentItem()) return;

                        _toolContainer.ActivateTool(resourceTool.C_OID, toolState, clrType, toolContext,
                            resourceTool.mServiceId, false, resourceTool.mUnavailableWhenOffline);

                        // Bubble event
                        OnEmbeddedResourceToolActivated(resourceTool);

                        // Focus the be created tool
                        if (_toolContainer.ActiveTool != null && !_toolContainer.ActiveTool.ContainsFocus)
                            _toolContainer.ActiveTool.Focus();
                        break;
                    case ResourceToolTypeEnum.ModelessControl:
                        object lessForm = ShowCachedForm(resourceTool.C_OID, resourceTool.mName, toolState, toolContext, _resourceWindows, true);

                        if (lessForm == null)
                        {
                            // We should always create a ToolForm which has the brix.desktop-look and controls 
                            // for activating resource tools and profile tools
                            ToolForm lessToolForm = new ToolForm(this);
                            lessToolForm.Name = resourceTool.mName;
                            lessToolForm.Text = resourceTool.mName;
                            lessToolForm.ToolState = toolState;
                            lessToolForm.StartPosition = FormStartPosition.CenterScreen;
                            lessToolForm.SetToolChild(toolState, clrType, toolContext, resourceTool.mServiceId, false, 
                                resourceTool.mUnavailableWhenOffline);
                            lessToolForm.ToolId = resourceTool.C_OID;

                            // The instance is registered here because SetToolChild is not routed
                            // through CreateForm. Closing it removes it from the cache through
                            // RemoveWindowFromCache.
                            _resourceWindows[resourceToolId] = lessToolForm;
                            lessToolForm.FormClosed += new FormClosedEventHandler( form_FormClosed );

                            lessToolForm.Show();
                        }
                        break;
                    case ResourceToolTypeEnum.ModelessForm:
                        lessForm = ShowCachedForm(resourceTool.C_OID, resourceTool.mName, toolState, toolContext, _resourceWindows, true);
                        if (lessForm == null)
                        {
                            lessForm = CreateForm(resourceTool.mServiceId, resourceTool.C_OID, clrType,
                                resourceTool.mName, toolState, toolContext, _resourceWindows);

                            // Show the form/window
                            Form lessFormAsForm = lessForm as System.Windows.Forms.Form;
                            Window lessFormAsWindow = lessForm as System.Windows.Window;
                            if (lessFormAsForm != null)
                            {
                                lessFormAsForm.StartPosition = FormStartPosition.CenterScreen;
                                lessFormAsForm.Show();
                            }
                            else if (lessFormAsWindow != null)
                            {
                                lessFormAsWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                                lessFormAsWindow.Show();
                            }
                        }
                        break;
                    case ResourceToolTypeEnum.ShellInvoke:
                        ProcessStartInfo psi = new ProcessStartInfo();
                        psi.UseShellExecute = true;
                        // For command-line tools, mCLRType holds the executable or document, with
                        // context fields expanded. Shell execute allows documents and URLs.
                        // Process.Start does not wait.
                        psi.FileName = toolContext.Expand(clrType, false);
                        if (!string.IsNullOrEmpty(resourceTool.mConfig))
                            psi.Arguments = toolContext.Expand(resourceTool.mConfig, false);
                        Process.Start(psi); // async
                        break;
                    default:
                        throw new InvalidOperationException( "Invalid resource tool type '" + resourceTool.mType.ToString() + "'." );
                }
            }
            catch ( Exception e )
            {
                PLACommon.LogException( "ExplorerControllerBase.ActivateResourceTool", string.Empty, e, this, null, true );
                ErrorDialog.Show( ExplorerForm,
                    "Cannot activate the resource tool due to an internal error.", "Resource Tool Activation" );
            }
        }

        /// <summary>
        /// Activates the specified item.
        /// </summary>
        /// <param name="toolId">The identifier.</param>
        /// <returns>True if the item was activated; otherwise false.</returns>
        public bool ActivateItem( Guid toolId )
        {
            // Did the form activate the tool? Don't do it now then
            if ( toolId == _toolContainer.ActiveToolId )
                return true;

            ExplorerDataSet.CProfileTool profileTool = _explorerDs.CProfileToolTable.FindByC_OID( toolId );
            if ( profileTool == null )
                throw new System.ApplicationException( "The specified profile tool does not exist in the profile." );

            // Deactivate current item			
            bool oldDrat = _deactivateRightTool;
            // ActivateItem applies its own right tool through SetRightToolCLRType after
            // activation. The flag stops DeactivateCurrentItem from tearing down the right tool
            // first, so a right tool shared by the old and new tool survives. The old value is
            // restored even when deactivation fails.
            _deactivateRightTool = false; // Do no deactivate right tool, will be set when activating the new tool
            Guid prevToolId = ToolContainer.ActiveToolId;
            bool deactivated = DeactivateCurrentItem();
            _deactivateRightTool = oldDrat;

            if ( !deactivated )
                return false;

            // Activate new item
            ContextPropertyCollection toolContext = PropertyDSF.CreateToolContext( _profilePreferences,
                ProfileDSF.GetProfile( _explorerDs ), ProfileToolDSF.GetQualifiedName( profileTool ),
                profileTool.mConfig, this.UserInfo.UserName );
            ToolStateEnum toolState = this.GetToolState( profileTool.mReadOnly, profileTool.mDisabledWhenOffline );

            bool activated = ToolContainer.ActivateTool( profileTool.C_OID, toolState, profileTool.mCLRType,
                toolContext, profileTool.mServiceId, false, profileTool.mUnavailableWhenOffline );
            if ( !activated )
            {
                // Activate the previously active tool (IMPORTANT).
                if ( prevToolId != Guid.Empty )
                    ActivateItem( prevToolId );
                return false;
            }

            // Create event data
            OnProfileToolActivated( profileTool );

            // Activate right tool (asych)
            ITool tool = ToolContainer.ActiveTool as ITool;
            string rightCLRType = ( tool != null ) ? tool.RightToolCLRType : string.Empty;
            this.SetRightToolCLRType( rightCLRType );
            if ( tool != null ) tool.AfterRightToolActivate();

            // Focus the be created tool
            if ( ToolContainer.ActiveTool != null && !ToolContainer.ActiveTool.ContainsFocus )
                ToolContainer.ActiveTool.Focus();

            return true;
        }

        private bool SetRightToolCLRType( string toolCLRType )
        {
            if ( _rightToolContainer == null ) return true;

            bool success;
            // The comparison ignores case. The right tool is replaced only when its type changes,
            // so tools sharing a right tool keep the same instance and state.
            if ( string.Compare( toolCLRType, _rightToolCLRType, true ) != 0 )
            {
                if ( _rightToolContainer.ActiveTool != null )
                {
                    ContextPropertyCollection context;
                    success = _rightToolContainer.DeactivateTool( out context );
                    if ( !success )
                        return false;
                }

                // An empty type keeps the old id and type string but hides the container. A later
                // request for the same type then reuses the id.
                if ( toolCLRType.Length > 0 )
                {
                    _rightToolCLRType = toolCLRType;
                    // A new id per type change gives the right tool a fresh identity in the
                    // container cache.
                    _rightToolId = Guid.NewGuid();
                }
            }
            
            _rightToolContainer.Visible = ( toolCLRType.Length > 0 );
            
            if ( toolCLRType.Length > 0 && _rightToolContainer.ActiveTool == null )
            {
                ContextPropertyCollection toolContext = PropertyDSF.CreateToolContext( _profilePreferences,
                    ProfileDSF.GetProfile( _explorerDs ), string.Empty, string.Empty, this.UserInfo.UserName );
                success = _rightToolContainer.ActivateTool( _rightToolId, ToolStateEnum.ReadWrite, _rightToolCLRType,
                    toolContext, null );

                if ( !success )
                    return false;
            }

            return true;
        }

        private void DeactivateRightTool()
        {
            if ( _rightToolContainer == null ) return;
            if ( !this._deactivateRightTool ) return;

            ContextPropertyCollection context;
            _rightToolContainer.DeactivateTool( out context );
            _rightToolContainer.Visible = false;
        }

        /// <summary>
        /// Deactivates the current tool in the container.
        /// </summary>
        /// <returns>true if the item was deactivated; otherwise false.</returns>
        public bool DeactivateCurrentItem()
        {
            Guid toolId = _toolContainer.ActiveToolId;
            if ( toolId == Guid.Empty ) return true;

            string[] preferenceKeys = _toolContainer.UserPreferenceKeys;
            ContextPropertyCollection toolContext;
            // If the tool vetoes deactivation, nothing is saved and the right tool stays.
            if ( !_toolContainer.DeactivateTool( out toolContext ) )
                return false;

            // Always deactivate
            DeactivateRightTool();

            // A null context from deactivation means there is nothing to persist.
            if ( toolContext != null )
                SaveToolContextChanges( toolId, toolContext, preferenceKeys );

            return true;
        }

        /// <summary>
        /// Changes the state of the specified item.
        /// </summary>
        /// <param name="toolId">The tool's identifier.</param>
        /// <param name="newState">The new state.</param>
        /// <returns>True when the state was changed; otherwise false.</returns>
        public bool ChangeState( Guid toolId, ToolStateEnum newState )
        {
            if ( toolId == _toolContainer.ActiveToolId )
            {
                ContextPropertyCollection toolContext;
                if ( !_toolContainer.ChangeState( newState, out toolContext ) )
                    return false;

                string[] preferenceKeys = _toolContainer.UserPreferenceKeys;
                SaveToolContextChanges( toolId, toolContext, preferenceKeys );
            }

            return true;
        }

        /// <summary>
        /// Saves changes made to the tool's context.
        /// </summary>
        /// <param name="toolId">The identifier.</param>
        /// <param name="toolContext">The tool context.</param>
        public void SaveToolContext( Guid toolId, ContextPropertyCollection toolContext )
        {
            string[] preferenceKeys = null;
            // User preference keys are known only for the active tool; for other tools null is
            // passed.
            if ( toolId == _toolContainer.ActiveToolId )
                preferenceKeys = _toolContainer.UserPreferenceKeys;

            SaveToolContextChanges( toolId, toolContext, preferenceKeys );
            // Event
            OnToolContextSaved();
        }

        /// <summary>
        /// Called to ask the current tool if it can close. The method also ask all forms that have been created if
        /// they can close.
        /// </summary>
        /// <returns>True if the tool and all forms can close; otherwise false.</returns>
        public bool CanCloseWindow()
        {
            // Ask the forms if they can close
            foreach ( object df in _createdForms )
            {
                DictionaryEntry entry = (DictionaryEntry)df;
                Form form = entry.Value as Form;
                Window window = entry.Value as Window;

                // Test if the desktop-controller can close (mainly to go down the correct path)
                IDesktopForm desktopForm = entry.Value as IDesktopForm;
                if ( desktopForm != null )
                {
                    IDesktopController desktopController = (IDesktopController)desktopForm.DesktopController;
                    if ( !desktopController.CanCloseWindow() )
                    {
                        if (form != null)
                        {
                            form.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            form.Activate();
                        }
                        else if (window != null)
                        {
                            window.WindowState = System.Windows.WindowState.Normal;
                            window.Activate();
                        }
                        return false;
                    }
                }
            }

            // Ask current item before destroying any forms
            bool deactivated = this.DeactivateCurrentItem();
            if ( !deactivated )
                return false;

            // Save preferences
            this.SaveProfilePreferences();

            // Close any forms (this is also a must!)
            Hashtable windowsClone = (Hashtable)_createdForms.Clone();
            foreach ( object de in windowsClone )
            {
                DictionaryEntry entry = (DictionaryEntry)de;
                Form form = entry.Value as Form;
                Window window = entry.Value as Window;
                
                if ( form != null ) form.Close(); else if (window != null ) window.Close();
            }
            _createdForms.Clear();

            // Same reason as above: closing a resource window removes it from _resourceWindows
            // through window_Closed.
            Hashtable resourceWindowsClone = (Hashtable)_resourceWindows.Clone();
            foreach( object de in resourceWindowsClone)
            {
                DictionaryEntry entry = (DictionaryEntry)de;
                Form form = entry.Value as Form;
                Window window = entry.Value as Window;

                if ( form != null ) form.Close(); else if (window != null ) window.Close();           
            }
            _resourceWindows.Clear();

            if (_licenceHandle != 0)
            {
                LicenceHandler licenceHandlerInstance = LicenceHandler.LicenceHandlerInstance;

                string message;

                licenceHandlerInstance.CheckIn(_licenceHandle, out message);
            }
            return true;
        }

        /// <summary>
        /// Gets or sets the connection type.
        /// </summary>
        /// <value>The connection type.</value>
        [
        Browsable( false )
        ]
        public BFConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { _connectionType = value; }
        }

        /// <summary>
        /// Gets the user info.
        /// </summary>
        /// <value>The user info.</value>
        [
        Browsable( false )
        ]
        public IUserInfo UserInfo
        {
            get { return _userInfo; }
        }

        /// <summary>
        /// Gets the security.
        /// </summary>
        /// <value>The security.</value>
        [
        Browsable( false )
        ]
        public ISecurityAuth Security
        {
            get { return _security; }
        }

        // Gets the right tool container control, or null if it has not been set
        /// <returns>Gets the right tool container control.</returns>
        public Control RightTool
        {
            get { return ( _rightToolContainer != null ) ? _rightToolContainer.ActiveTool : null; }
        }

        /// <summary>
        /// Gets the assigned Windows Form of the controller.
        /// </summary>
        [
        Browsable( false )
        ]
        public ExplorerFormBase ExplorerForm
        {
            get{ return _explorerForm as ExplorerFormBase; }
        }

        /// <summary>
        /// Gets the tool container.
        /// </summary>
        /// <value>The tool container.</value>
        [
        Browsable( false )
        ]
        public ToolContainer ToolContainer
        {
            get { return _toolContainer; }
        }


        /// <summary>
        /// Gets the explorer DS.
        /// </summary>
        /// <value>The explorer DS.</value>
        [
        Browsable( false )
        ]
        public ExplorerDataSet ExplorerDS
        {
            get { return _explorerDs; }
        }

        /// <summary>
        /// Gets the name of the profile file.
        /// </summary>
        /// <value>The name of the profile file.</value>
        [
        Browsable( false )
        ]
        public string ProfileFileName
        {
            get { return _profileFileName; }
        }

        /// <summary>
        /// Gets the profile preferences.
        /// </summary>
        /// <value>The profile preferences.</value>
        [
        Browsable( false )
        ]
        public IPreferences ProfilePreferences
        {
            get { return _profilePreferences; }
        }

        /// <summary>
        /// Gets or sets the debug tool CLR type.
        /// </summary>
        /// <value>The debug tool CLR type.</value>
        [
        Browsable( false )
        ]
        public string DebugToolCLRType
        {
            get { return ( _toolContainer != null ) ? _toolContainer.DebugToolCLRType : string.Empty; }
            set { if ( _toolContainer != null ) _toolContainer.DebugToolCLRType = value; }
        }

        /// <summary>
        /// Gets the command line arguments.
        /// </summary>
        /// <value>The command line arguments.</value>
        public string[] CommandLineArguments
        {
            get { return _commandLineArguments; }
        }

        #endregion

        #region Profile/profile preferences

        private static string GetPreferencesFileName( string profileName, string profileFileName )
        {
            string name = string.Empty;
            // A profile loaded from file takes its preferences file name from the file's base
            // name, for example C:\p\Eng.xml gives EngPreferences.xml. Database and default
            // profiles use the profile name.
            if ( profileFileName != string.Empty )
                name = Path.GetFileNameWithoutExtension( profileFileName );
            else
                name = profileName;

            return FileConfig.GetPreferencesFile( name + "Preferences.xml" );
        }

        private void LoadProfilePreferences()
        {
            ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile( _explorerDs );
            if ( profile == null ) return; // Should never happen

            string profileName = profile.mName;
            string fileName = GetPreferencesFileName( profileName, _profileFileName );
            _profilePreferences = new FilePreferences( profileName,
                UserInfo.UserName, fileName );
        }

        private void SaveProfilePreferences()
        {
            if ( _profilePreferences == null ) return;

            ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile( _explorerDs );
            if ( profile == null ) return; // Should never happen

            string profileName = profile.mName;
            // The file name is set again before saving because _profileFileName may have changed
            // since loading, for example through SaveProfileToFile.
            _profilePreferences.FileName = GetPreferencesFileName( profileName, _profileFileName );
            _profilePreferences.SaveToFile();
        }

        private bool SetProfile(ExplorerDataSet ds, string profileFileName, out string errorMsg)
        {
            errorMsg = string.Empty;
            BxAssert.ArgNotNull( profileFileName, "profileFileName" );
            ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile(ds);
            
            // Check for licence
            if (!VerifyLicence(profile, out errorMsg)) {
                // A licence failure stops the fallback to the default profile from here on, so a
                // denied licence cannot be bypassed by loading the built-in profile.
                _allowDefaultProfile = false;
                return false;
            }

            if ( !VerifyUserAccess( profile.mServiceId ) )
            {
                errorMsg = "User '" + _user + "' does not have access to profile '" + profile.mName + "'.";
                return false;
            }
            // Switching profiles closes all windows and checks in the current licence handle. This
            // happens after the new licence check-out and access check succeed, so a failed load
            // keeps the old profile running. _licenceHandle has already been overwritten by
            // VerifyLicence at this point, however.
            if ( !CanCloseWindow() )
                return false;
            _toolContainer.ClearCache();
            if ( _rightToolContainer != null )
                _rightToolContainer.ClearCache();
            _profileFileName = profileFileName;
            // The profile data set is cleared and refilled rather than replaced. Holders of
            // ExplorerDS then keep a valid reference to the live profile.
            _explorerDs.Clear();
            _explorerDs.Merge( ds );
            LoadProfilePreferences();
            UpdateWindowTitle();
            OnProfileChanged();
            return true;
        }

        /// <summary>
        /// Saves the profile to file.
        /// </summary>
        /// <param name="profileFileName">Name of the profile file.</param>
        public void SaveProfileToFile( string profileFileName )
        {
            // Get the full path
            profileFileName = Path.GetFullPath( profileFileName );

            _explorerDs.WriteXml( profileFileName );
            _profileFileName = profileFileName;

            SaveProfilePreferences();
        }

        /// <summary>
        /// This is the basic default profile loaded when nothing else is specified.
        /// </summary>
        public bool LoadDefaultProfile(out string errorMsg)
        {
            errorMsg = string.Empty;

            ExplorerDataSet explorerDs = new ExplorerDataSet();
            try
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Any failure to read the embedded resource is ignored here; the null-profile
                // check below reports it.
                Stream stream = assembly.GetManifestResourceStream("GALDALOR.BRIX.Components.Win.Explorer.DefaultProfile.xml");
                explorerDs.ReadXml(stream, XmlReadMode.InferSchema);
            }
            catch (Exception)
            {
            }
            if (ProfileDSF.GetProfile(explorerDs) == null)
            {

                errorMsg = "Could not load the default profile.";
                return false;
            }

            return SetProfile(explorerDs, string.Empty, out errorMsg);
        }

        /// <summary>
        /// Loads the profile from file.
        /// </summary>
        /// <param name="profileFileName">Name of the profile file.</param>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>A boolean result.</returns>
        public bool LoadProfileFromFile(string profileFileName, out string errorMsg)
        {
            errorMsg = string.Empty;
            // The installation folder is tried before the current directory, so a relative name
            // prefers the installed copy. An absolute name survives Path.Combine unchanged.
            string profilePath = Path.Combine( FileConfig.GetInstallationPath(), profileFileName );
            string fullPath = Path.GetFullPath( profileFileName );
            if ( File.Exists( profilePath ) )
                profileFileName = profilePath;
            else if ( File.Exists( fullPath ) )
                profileFileName = fullPath;
            else
            {
                errorMsg = "Profile file does not exist: '" + profileFileName + "'";
                return false;
            }
            
            ExplorerDataSet explorerDs = new ExplorerDataSet();         

            bool needsMigration = false;

            try
            {
                explorerDs.ReadXml(profileFileName, XmlReadMode.InferSchema);
                needsMigration = Migration.NeedsMigration(explorerDs);
            }
            catch
            {
                needsMigration = true;
            }

            if (needsMigration)
            {
                string message = "The profile needs to be upgraded to the current version. Do you want to autoconvert the XML file?  The file must be writable.";
                if (MessageBox.Show(message, "Conversion needed", MessageBoxButtons.YesNo) == DialogResult.No)
                    return false;                

                string msg;
                if (!Migration.Migrate(profileFileName, out msg))
                {
                    errorMsg = "The profile could not be autoconverted. Error: " + msg;
                    return false;
                }
                
                // The data set is rebuilt because a failed ReadXml may have left it partly filled.
                explorerDs = new ExplorerDataSet();
                explorerDs.ReadXml(profileFileName, XmlReadMode.InferSchema);
            }

            if ( ProfileDSF.GetProfile( explorerDs ) == null )
            {
                errorMsg = "No profile were found in profile file: '" + profileFileName + "'";
                return false;
            }

            return SetProfile(explorerDs, profileFileName, out errorMsg);
        }

        private string GetOfflineProfileFileName(string name)
        {
            string dir = Path.Combine( FileConfig.GetUserOfflineSessionFolder( UserInfo.UserName ), "Explorer" );
            // CreateDirectory does nothing if the folder exists, so the offline cache path is
            // always writable-ready.
            Directory.CreateDirectory( dir );
            return Path.Combine( dir, name + ".xml" );
        }

        private void SaveOfflineProfile(string name, ExplorerDataSet ds)
        {
            string fileName = GetOfflineProfileFileName( name );
            try
            {
                ds.WriteXml( fileName );
            }
            catch ( Exception e )
            {
                MessageBox.Show( "Could not save the profile '" + name + "' to the offline profile cache: " + e.Message,
                    "Could not save profile to offline cache", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private ExplorerDataSet LoadOfflineProfile( string name )
        {
            string fileName = GetOfflineProfileFileName( name );
            try
            {
                if ( !File.Exists( fileName ) )
                {
                    MessageBox.Show( "The database is not available: The profile file '" + fileName
                        + "' does not exist in the offline profile cache",
                        "Could not load profile from offline cache", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return null;
                }

                ExplorerDataSet explorerDs = null;
                explorerDs = new ExplorerDataSet();
                explorerDs.ReadXml( fileName, XmlReadMode.InferSchema );
                if ( ProfileDSF.GetProfile( explorerDs ) == null )
                {
                    MessageBox.Show( "The database is not available: The profile '" + name + "' could not be loaded from the file " + fileName + "",
                        "Could not load profile from offline cache", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return null;
                }
                return explorerDs;
            }
            catch ( Exception e )
            {
                MessageBox.Show( "The database is not available: The profile '" + name + "' could not be loaded from the offline profile cache: " + e.Message,
                    "Could not load profile from offline cache", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            return null;
        }

        /// <summary>
        /// Loads the profile from database, with the highest version. 
        /// <remarks> If the connection is in offline mode, it loads the profile from the offline cache.</remarks>
        /// </summary>
        /// <param name="name">The profile name.</param>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>A boolean result.</returns>
        public bool LoadProfileFromDB(string name, out string errorMsg)
        {
            errorMsg = string.Empty;
            ExplorerDataSet explorerDs = null;

            // Facade is null only when offline; then the cached copy from the last online load is
            // used.
            if ( Facade != null )
            {
                try
                {
                    ExplorerDataSet tempDS = Facade.SearchProfiles( name, MatchType.Exact, string.Empty, MatchType.NotUsed, 
                        string.Empty, MatchType.NotUsed, true, MatchType.Exact );
                    
                    Guid oid = Guid.Empty;
                    // Several versions may share a name; the one with the highest version wins,
                    // and the first row wins ties.
                    if (tempDS.CProfileTable.Rows.Count > 0)
                    {
                        ExplorerDataSet.CProfile biggestProfile = tempDS.CProfileTable[0];
                        foreach ( ExplorerDataSet.CProfile profile in tempDS.CProfileTable.Rows )
                        {
                            if ( BasisCommon.CompareVersions( profile.mVersion, biggestProfile.mVersion ) > 0 )
                                biggestProfile = profile;
                        }
                        oid = biggestProfile.C_OID;
                    }

                    if ( oid == Guid.Empty )
                    {
                        errorMsg = "The profile was not found in the database, name='" + name + "'";
                        return false;
                    }

                    explorerDs = Facade.GetProfile( oid );
                }
                catch ( Exception e )
                {
                    errorMsg = "Error reading from database: " + e.Message;
                    return false;
                }

                if ( ProfileDSF.GetProfile( explorerDs ) == null )
                {
                    errorMsg = "The profile was not found in the database, name='" + name + "'";
                    return false;
                }

                // Each successful online load refreshes the offline cache for later offline
                // sessions. A failed write only shows a message.
                SaveOfflineProfile( name, explorerDs );
            }
            else
            {
                explorerDs = LoadOfflineProfile( name );
                if ( explorerDs == null || ProfileDSF.GetProfile( explorerDs ) == null )
                {
                    // LoadOfflineProfile has already shown its error, so errorMsg stays empty
                    // here.
                    return false;
                }
            }

            return SetProfile( explorerDs, string.Empty, out errorMsg );
        }

        /// <summary>
        /// Loads the profile from database.
        /// <remarks> If the connection is in offline mode, it loads the profile from the offline cache.</remarks>
        /// </summary>
        /// <param name="profileOID">The profile O ID.</param>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>A boolean result.</returns>
        public bool LoadProfileFromDB( Guid profileOID, out string errorMsg )
        {
            errorMsg = string.Empty;
            if ( Facade == null )
            {
                errorMsg = "The database is not available, cannot load the profile, profileOID='" + profileOID.ToString() + "'";
                return false;
            }
            ExplorerDataSet explorerDs = null;

            try
            {
                explorerDs = Facade.GetProfile( profileOID );
            }
            catch ( Exception e )
            {
                errorMsg = "Error reading from database: " + e.Message;
                return false;
            }

            if ( ProfileDSF.GetProfile( explorerDs ) == null )
            {
                errorMsg = "The profile was not found in the database, profileOID='" + profileOID.ToString() + "'";
                return false;
            }

            return SetProfile( explorerDs, string.Empty, out errorMsg );
        }

        #endregion Profile/profile preferences

        /// <summary>
        /// Initialises basics that are not window related.
        /// </summary>
        public void InitialiseBasics( ISynchronizeInvoke synchronizeInvoke, string[] commandLineArguments )
        {
            CheckConnection();
            InitialiseObject();
            InitialiseSecurity( synchronizeInvoke, commandLineArguments );
            _basicsInitialised = true;
        }

        private void InitialiseObject()
        {
            string objectToInitialize = BxContext.GetStringValueFromAppSettings("ObjectToInitialize", string.Empty );
            if (String.IsNullOrEmpty(objectToInitialize))
                return;
            // The configured type is created on a pool thread so it does not delay start-up; its
            // exceptions are not observed here.
            ThreadPool.QueueUserWorkItem( new WaitCallback( DoInitialisationAsych ), objectToInitialize );
        }

        private void DoInitialisationAsych( object objectToInitialize )
        {
            BasisCommon.CreateObjectFromType( (string)objectToInitialize, false );
        }

        /// <summary>
        /// Initialises the specified explorer form.
        /// </summary>
        /// <param name="explorerForm">The explorer form.</param>
        /// <param name="toolContainer">The tool container.</param>
        /// <param name="rightToolContainer">The right tool container.</param>
        public void InitialiseWindowComponents( IExplorerForm explorerForm,
            ToolContainer toolContainer, ToolContainer rightToolContainer )
        {
            // Config name key is used in other attempts to initialise the explorer (dimensionally)
            // Modifying this code must be done with care
            _configName = BxContext.GetStringValueFromContext( ExplorerConfigNameKey, _desktopContext, string.Empty );
            
            _explorerForm = explorerForm;
            _toolContainer = toolContainer;
            _toolContainer.DesktopController = this;
            _rightToolContainer = rightToolContainer;
            if ( _rightToolContainer != null )
                _rightToolContainer.DesktopController = this;

            // Remember active tool
            Guid oldActiveToolId = Guid.Empty;
            // _toolContainer was just assigned, so this reads the new container's active tool.
            if ( _toolContainer != null )
                oldActiveToolId = _toolContainer.ActiveToolId;

            // Load profile + preferences
            string profileName = BxContext.GetStringValueFromContext( ProfileNameKey, _desktopContext,
                string.Empty );
            string profileNameType = BxContext.GetStringValueFromContext( ProfileNameTypeKey, _desktopContext,
                string.Empty );
            bool loadedProfile = false;
            string errorMsg = string.Empty;

            // What kind of name did we receive?
            if ( string.Compare( profileNameType, ProfileNameTypeProfileName, true ) == 0 )
                loadedProfile = LoadProfileFromDB( profileName, out errorMsg );
            else if ( string.Compare( profileNameType, ProfileNameTypeFileName, true ) == 0 )
                loadedProfile = LoadProfileFromFile( profileName, out errorMsg );
            else
            {
                // An unknown or missing name type falls through to the default profile, but only
                // when no licence failure happened and security is disabled.
                if ( !_allowDefaultProfile )
                    errorMsg = "The default profile cannot be used.";
                else if ( BasisCommon.UseBrixSecurityAuth )
                    errorMsg = "Cannot use the default profile when security is enabled.";
                else
                    loadedProfile = LoadDefaultProfile( out errorMsg );
            }

            // Couldn't load profile?
            if ( !loadedProfile )
            {
                // Don't try to load if it isn't a default profile request
                if ( _allowDefaultProfile && !BasisCommon.UseBrixSecurityAuth )
                {
                    // Clarify error
                    MessageBox.Show( String.Format( "Cannot load the profile: {0}\nAttempting to load the default profile instead.", errorMsg ),
                        "Error Loading Explorer Profile" );

                    // Load default profile
                    loadedProfile = LoadDefaultProfile( out errorMsg );
                }

                if ( !loadedProfile )
                    throw new ApplicationException( "Cannot load the profile: " + errorMsg );
            }

            // Implicitly changes PSSelector context			
            PropertyDSF.SaveToolContextChanges( _desktopContext, this._profilePreferences, null,
                ProfileDSF.GetProfile( _explorerDs ), true, string.Empty, string.Empty, this.UserInfo.UserName );

            // Activate tool or first item
            string toolName = BxContext.GetStringValueFromContext( ToolNameKey, _desktopContext, string.Empty );
            Guid toolOID = BxContext.GetGuidValueFromContext( ToolOIDKey, _desktopContext, Guid.Empty );

            // A tool name takes precedence over a tool OID; with neither, the first tool with a
            // CLR type is opened.
            if ( !string.IsNullOrEmpty( toolName ) || toolOID != Guid.Empty )
                ActivateTool( toolName, toolOID );
            else
                ActivateFirstItem();
        }
        #region Event methods

        /// <summary>
        /// Called when the profile changes.
        /// </summary>
        protected void OnProfileChanged()
        {
            if ( ProfileChanged != null )
                ProfileChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// Called when a profile tool has been activated.
        /// </summary>
        protected void OnProfileToolActivated( ExplorerDataSet.CProfileTool profileTool )
        {
            if ( ProfileToolActivated != null )
                this.ProfileToolActivated( this, new ItemEventArgs( profileTool ) );
        }

        /// <summary>
        /// Called when an embedded resource tool has been activated.
        /// </summary>
        protected void OnEmbeddedResourceToolActivated( ExplorerDataSet.CResourceTool resourceTool )
        {
            if ( EmbeddedResourceToolActivated != null )
                this.EmbeddedResourceToolActivated( this, new ItemEventArgs( resourceTool ) );
        }

        /// <summary>
        /// Called when the tool context has been saved.
        /// </summary>
        protected void OnToolContextSaved()
        {
            if ( ToolContextSaved != null )
                ToolContextSaved( this, EventArgs.Empty );
        }


        #endregion

        #region Licence methods

        /// <summary>
        /// Gets the licence settings.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="context">The context.</param>
        /// <param name="id">The id.</param>
        /// <param name="version">The version.</param>
        /// <returns>A bool </returns>
        public static bool GetLicenceSettings( ExplorerDataSet.CProfile profile, out string context, out string id, out double version )
        {
            id = string.Empty;
            version = 0.0;
            context = string.Empty;

            ExplorerDataSet.CProfileTool profileTool = ProfileToolDSF.GetRootProfileTool( profile );
            if ( profileTool == null || profileTool.mConfig.Length == 0 )
                return false;

            ContextPropertyCollection contextCollection = new ContextPropertyCollection();
            contextCollection.AddCommaSeparatedContext( profileTool.mConfig );
            if ( !contextCollection.ContainsKey( "LicenceId" ) )
                return false;

            // Version defaults to 0.0 and context to empty when missing; LicenceId alone decides
            // whether a licence is required.
            id = contextCollection["LicenceId"].ValueAsString;
            version = BxContext.GetDoubleValueFromContext( "LicenceVersion", contextCollection, 0.0 );
            context = BxContext.GetStringValueFromContext( "LicenceContext", contextCollection, "" );

            return true;
        }

        /// <summary>
        /// Sets the licence settings.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="context">The context.</param>
        /// <param name="id">The id.</param>
        /// <param name="version">The version.</param>
        public static void SetLicenceSettings( ExplorerDataSet.CProfile profile, string context, string id, double version )
        {
            ExplorerDataSet.CProfileTool profileTool = ProfileToolDSF.GetRootProfileTool( profile );
            if ( profileTool == null )
                return;

            ContextPropertyCollection contextCollection = new ContextPropertyCollection();
            if ( profileTool.mConfig.Length > 0 )
                contextCollection.AddCommaSeparatedContext( profileTool.mConfig );

            // An empty id removes all three licence keys, so the profile no longer needs a
            // licence. The config is rewritten only when it changes, which avoids marking the row
            // modified.
            if ( id.Length == 0 )
            {
                if ( contextCollection.ContainsKey( "LicenceContext" ) )
                    contextCollection.Remove( "LicenceContext" );
                
                if ( contextCollection.ContainsKey( "LicenceId" ) )
                    contextCollection.Remove( "LicenceId" );

                if ( contextCollection.ContainsKey( "LicenceVersion" ) )
                    contextCollection.Remove( "LicenceVersion" );
            }
            else
            {
                BxContext.UpdateValue( contextCollection, "LicenceContext", context );
                BxContext.UpdateValue( contextCollection, "LicenceId", id );
                BxContext.UpdateValue( contextCollection, "LicenceVersion", version );
            }

            string digest = contextCollection.GetCommaSeparatedContext();
            if ( profileTool.mConfig != digest )
                profileTool.mConfig = digest;
        }

        #endregion

        #region Non-public methods


        // Virtual methods

        /// <summary>
        /// Checks the which connection type to use.
        /// </summary>
        protected virtual void CheckConnection()
        {
            // Get connection type
            ConnectionType = BasisCommon.GetConnection();
        }

        /// <summary>
        /// Initialises the security.
        /// </summary>
        /// <param name="synchronizeInvoke">The synchronize invoke.</param>
        protected virtual void InitialiseSecurity( ISynchronizeInvoke synchronizeInvoke, string[] commandLineArguments )
        {
            // Create singleton for IUserInfoAuthentication interface
            ExplorerAuthentication explorerAuthentication = new ExplorerAuthentication( ConnectionType, synchronizeInvoke, commandLineArguments );
            UserInfoAuthentication.Instance = explorerAuthentication;

            _userInfo = UserInfoAuthentication.Instance.UserInfo;
            _security = UserInfoAuthentication.Instance.SecurityAuth;
        }

  
        /// <summary>
        /// Activates the first item.
        /// </summary>
        protected void ActivateFirstItem()
        {
            // First activation, we want to activate the first item
            ExplorerDataSet.CProfileTool item = null;
            ExplorerDataSet.CProfileTool[] items = new ExplorerDataSet.CProfileTool[]
                { ProfileToolDSF.GetRootProfileTool( ProfileDSF.GetProfile( _explorerDs ) ) };
            ExplorerDataSet.CProfileTool[] oldItems = null;
            // This walks down first children until it finds a profile tool with a CLR type. If the
            // walk reaches a leaf without one, the first node of the last non-empty level is
            // activated instead.
            while ( item == null && items.Length > 0 )
            {
                if ( items[0].mCLRType.Length != 0 )
                    item = items[0];
                else
                {
                    oldItems = items;
                    items = ProfileToolDSF.GetChildProfileToolsInOrder( items[0] );
                }
            }

            if ( item == null && oldItems != null && oldItems.Length > 0 )
                item = oldItems[0];

            if ( item != null )
                ActivateItem( item.C_OID );
        }

        // Implicit creation of new form (if needed)
        internal Form OpenWorkflowJobSpecifiedInContext()
        {
            Guid oid = BxContext.GetGuidValueFromContext( RootActivityOIDKey, _desktopContext, Guid.Empty );
            if ( oid != Guid.Empty )
            {
                string alias = BxContext.GetStringValueFromContext( ActivityAliasKey, _desktopContext, string.Empty );
                Guid activityOID = BxContext.GetGuidValueFromContext( ActivityOIDKey, _desktopContext, Guid.Empty );

                ContextPropertyCollection context = new ContextPropertyCollection();
                if ( !string.IsNullOrEmpty( alias ) )
                    context.Add( new ContextProperty( "PLAItemName", alias ) );
                else if ( activityOID != Guid.Empty )
                    context.Add( new ContextProperty( "PLAItemId", activityOID ) );

                GALDALOR.BRIX.Workflow.OfflineModeEnum om = GALDALOR.BRIX.Workflow.OfflineModeEnum.Inherit;
                // A job checked out to the offline cache is forced offline; otherwise the job
                // inherits the connection mode.
                if ( GALDALOR.BRIX.Workflow.OfflineCacheManager.Instance.IsCheckedOut( oid, true, UserInfo ) )
                    om = GALDALOR.BRIX.Workflow.OfflineModeEnum.ForceOffline;
                context.Add( new ContextProperty( "OfflineMode", om ) );

                string workflowWindow = "GALDALOR.BRIX.Workflow.Win.ExecutionForm,GALDALOR.BRIX.Components.Win";
                if ( !CreateNewWindow( workflowWindow, oid, context ) )
                    throw new ApplicationException( string.Format( "An error occured while opening Workflow job with OID {0}", oid.ToString() ) );

                // CreateNewWindow returned true, so the job window is cached under its OID, or the
                // parent controller created it, in which case this lookup gives null.
                Form form = ( _createdForms[oid] ) as Form;

                return form;
            }
            return null;
        }

        #endregion Non-public methods

        // Private methods
        private bool SaveToolContextChanges( Guid toolId, ContextPropertyCollection toolContext, string[] userPreferenceKeys )
        {
            if ( toolContext == null )
                return false;

            string qualifiedName = string.Empty;
            string config = string.Empty;

            ExplorerDataSet.CProfileTool profileTool = _explorerDs.CProfileToolTable.FindByC_OID( toolId );
            ExplorerDataSet.CResourceTool resourceTool = _explorerDs.CResourceToolTable.FindByC_OID( toolId );
            // Both tables are checked because ids of profile and resource tools share one save
            // path. An Empty id saves with no qualified name, as in InitialiseWindowComponents.
            if ( profileTool != null )
            {
                qualifiedName = ProfileToolDSF.GetQualifiedName( profileTool );
                config = profileTool.mConfig;
            }
            else if ( resourceTool != null )
            {
                qualifiedName = ResourceToolDSF.GetQualifiedName( resourceTool );
                config = resourceTool.mConfig;
            }
            else if ( toolId != Guid.Empty )
                throw new ApplicationException( "Invalid tool id, no matching profile or resource tool were found." );

            return PropertyDSF.SaveToolContextChanges( toolContext, _profilePreferences, userPreferenceKeys,
                ProfileDSF.GetProfile( _explorerDs ), true, qualifiedName, config, this.UserInfo.UserName );
        }

        private void UpdateWindowTitle()
        {
            // Determine title bar text
            string baseText = "Explorer";

            ExplorerDataSet.CProfile profile = null;
            if ( _explorerDs != null )
                profile = ProfileDSF.GetProfile( _explorerDs );
            if ( profile != null )
                baseText = profile.mName;

            // Test for offline connection
            if ( ConnectionType == BFConnectionType.Offline && BRIXExplorerConstants.ShowOfflineWindowTitle )
                baseText += " - Offline";

            // Brix title bar
            if ( BRIXExplorerConstants.ShowBrixWindowTitle )
                baseText += " - Brix Explorer by MELVENIX Software";

            this.WindowTitle = baseText;
        }

        /// <summary>
        /// Activates the tool.
        /// </summary>
        /// <param name="toolName">The name.</param>
        /// <param name="toolOID">The oid.</param>
        private void ActivateTool( string toolName, Guid toolOID )
        {
            ExplorerDataSet.CProfileTool profileTool;
            
            if ( !string.IsNullOrEmpty( toolName ) )
            {
                // Find the tool using the the specified name
                profileTool = ProfileToolDSF.FindProfileTool( ExplorerDS, toolName );
                if ( profileTool == null )
                    throw new ApplicationException( string.Format(
                        "Cannot activate tool with name '{0}': The tool was not found in the profile.", toolName ) );

                // Activate the tool found
                ActivateItem( profileTool.C_OID );
            }
            else if ( toolOID != Guid.Empty )
            {
                // Find the tool using the specified oid
                profileTool = _explorerDs.CProfileToolTable.FindByC_OID( toolOID );
                if ( profileTool == null )
                    throw new ApplicationException( string.Format(
                        "Cannot activate tool with OID '{0}': The tool was not found in the profile.", toolOID ) );

                // Activate the tool found
                ActivateItem( profileTool.C_OID );
            }
        }

        /// <summary>
        /// Gets the facade.
        /// </summary>
        /// <value>The facade.</value>
        private IExplorer Facade
        {
            get
            {
                BFConnectionType connType = this.ConnectionType;
                // The client is created lazily and only when online. Once created, it is kept even
                // if the connection type later becomes Offline.
                if ( _cf == null && connType != BFConnectionType.Offline )
                    _cf = new ExplorerCF( connType, this.UserInfo );

                return _cf;
            }
        }
    }
}
