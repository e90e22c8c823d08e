using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

using Interop.DSOFramer;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	///Help for Class AxFramerControl
	/// </summary>
	/// <remarks>
	///Detailed description for Class AxFramerControl 
	/// </remarks>
	[System.ComponentModel.DesignTimeVisible(true),
	System.ComponentModel.DefaultEvent("OnFileCommand"),
	System.Windows.Forms.AxHost.ClsidAttribute("{00460182-9e5e-11d5-b7c8-b8269041dd57}")]
	public class AxFramerControl: System.Windows.Forms.AxHost, ISimpleTool, ITool, IConfigure
    {
		// UserPreferences

        // Define key const
        /// <summary> 
        /// define key of FileName in UserPref
        /// </summary>
        public const string FileNameKey = "FileName";

		/// <summary>
		/// Null until AttachInterfaces succeeds; every wrapper member below checks it and throws
		/// InvalidActiveXStateException rather than calling through a null interface.
		/// </summary>
		private Interop.DSOFramer._FramerControl ocx;
		private AxFramerControlEventMulticaster eventMulticaster;
		/// <summary>
		/// Holds the connection point advise made in CreateSink; DetachSink disconnects through it,
		/// so it must stay set while events are wanted.
		/// </summary>
		private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
		/// <summary>
		/// Each of these backing delegates is combined and removed by the matching event accessors
		/// and invoked by the matching RaiseOn method; null means no subscriber.
		/// </summary>
		private System.EventHandler onOnPrintPreviewExitEvent;
		private _DFramerCtlEvents_BeforeDocumentSavedEventHandler onBeforeDocumentSavedEvent;
		private _DFramerCtlEvents_BeforeDocumentClosedEventHandler onBeforeDocumentClosedEvent;
		private _DFramerCtlEvents_OnActivationChangeEventHandler onOnActivationChangeEvent;
		private System.EventHandler onOnDocumentClosedEvent;
		private _DFramerCtlEvents_OnDocumentOpenedEventHandler onOnDocumentOpenedEvent;
		private _DFramerCtlEvents_OnFileCommandEventHandler onOnFileCommandEvent;

        // DSOFramer File Name

        /// <summary>
        /// The file name that DSOFramer has been switched to open.
        /// </summary>
        protected string _fileName = "";

        // Save autoconfiguration setting
        private bool _autoconfigure = true;

        /// <summary>
        /// Creates the host for the DSOFramer ActiveX control.
        /// </summary>
        public AxFramerControl() : base("00460182-9e5e-11d5-b7c8-b8269041dd57")
        {
        }

        /// <summary>
        /// Controls whether the tool should respond to AfterStateChange notifications
        /// by opening a preconfigured document.  By default this tool responds to the
        /// notification and determines if a different document needs to be switched to.
        /// To prevent firing the after state change notifcation set this to false
        /// before a document switch occurs.  You must set it to true when expected
        /// notifications are desired.
        /// </summary>
        public bool Autoconfigure
        {
            // Read by EnterToolInternal on every entry; when false, entering the tool neither
            // opens a document nor activates the control.
            get { return _autoconfigure; }
            set { _autoconfigure = value; }
        }

		// ToolContext

        /// <summary>
        /// This is the current tool context to use with this tool.  It is
        /// set before INIT/RUNNING and on each configure.
        /// </summary>
        private ContextPropertyCollection _toolContext = null;

        /// <summary>
        /// This is the current tool context to use with this tool.  It is
        /// set before INIT/RUNNING and on each configure.
        /// </summary>
        public ContextPropertyCollection ToolContext
        {
            // Must be non-null before EnterToolInternal runs with Autoconfigure set, because that
            // method calls ContainsKey on it without a null check.
            set { _toolContext = value; } 
            get { return _toolContext; }
        }
		// UserPreferenceKeys
		/// <summary> 
		/// Returns a list of UserPreferences Keys
		/// </summary>
		public string[] UserPreferenceKeys
		{
			// Returning null rather than an empty array tells callers there are no preference keys
			// to persist for this tool.
			get
			{
				// We decide not to save layout for this tool
				return null;
			}
		}

		// DesktopController
		private IDesktopController _desktopController = null;

        /// <summary>
        /// Reference to the desktop controller is held for clients
        /// that need it.
        /// </summary>
        public IDesktopController DesktopController
        {
            get { return _desktopController; }
        }
        
		// ToolId
		private Guid _toolId = Guid.Empty;
		/// <summary>
        /// This is the ToolId - it should be set prior to INIT state
        /// </summary>
        public Guid ToolId
        {
            get { return (_toolId); }
        }

		// State
		/// <summary>
		/// This is the current tool state.
		/// </summary>
		protected ToolStateEnum _toolState = ToolStateEnum.Disabled;

        /// <summary>
        /// This method initialises the tool and also acts as its constructor.
        /// </summary>
        /// <param name="toolState">This the INITIAL user interface state that the tool should not advertise
        /// until the process itself has been entered..</param>
        /// <param name="toolContext">This is the INITIAL state as specified by the process on entry to this tool.</param>
        /// <returns>Indication of success o failure: the tool should do whatever is necessary to ensure that it can return
        /// true from this call.</returns> 
		public virtual bool Initialise(Guid toolId, ToolStateEnum toolState, ContextPropertyCollection toolContext, 
			IDesktopController desktopController)
		{
			// Stores all four values and always reports success; nothing is validated here, so a
			// null context only fails later when the tool is entered.
			_toolId = toolId;
			_toolState = toolState;
			_toolContext = toolContext;
			_desktopController = desktopController;
			return (true);
		}

        /// <summary>
        /// This method returns the current tool state.  The tool will determine the tool state
        /// based upon the structure of the context that it has been passed.
        /// </summary>
        /// <returns>Returns the current tool state.</returns>
		public virtual ToolStateEnum ToolState
        {
            get { return (_toolState); }
        }

        /// <summary>
        /// This method is poked by the process to change the current tool state - in some
        /// cases this will give rise to changes in context.  This method is only called
        /// whilst the tool is actually running.
        /// </summary>
        /// <param name="newState">This is the new state that this tool is being asked to change to.</param>
        /// <returns>Return an indication of success or failure.</returns>
		public virtual bool ChangeState(ToolStateEnum newState)
		{
			// The new state is taken without checks and always accepted; it decides later whether
			// Open requests read-only mode.
			_toolState = newState;

			return (true);
		}

        /// <summary>
        /// This method is invoked by the controller when the tool, at any level in the UI stack,
        /// has completed its current undertaking - all tools are change through this method or
        /// the normal ChangeState one.  This method is used to indicate results (if any) for the
        /// current UI component. - DO NOT change state on the desktop controller.
        /// </summary>
		public virtual void AfterStateChange()
		{
		}

        /// <summary>
        /// This method is invoked by the desktop controller before the tool
        /// is hidden.  Allows the tool to make a last minute update of its
        /// context tool or state as it is running.
        /// </summary>
		public virtual bool BeforeLeave()
		{
			return true;
		}

        /// <summary>
        /// This method is invoked by the desktop controller after the tool
        /// has been hidden.  Allows the tool to make last minute cleanup
        /// before it exits.
        /// </summary>
		public virtual void AfterLeave()
		{
		}

		#region IManagedTool Members
		/// <summary>
		/// Never vetoes a state change.
		/// </summary>
		public virtual bool BeforeStateChange(ToolStateEnum newState)
		{
			return (true);
		}

		/// <summary>
		/// Entering again after each state change lets autoconfiguration open the configured
		/// document once a context is in place; the document is only opened if none is open yet.
		/// </summary>
		public virtual bool AfterStateChange(ToolStateEnum newState)
		{
			EnterToolInternal();
			return (true);
		}
		#endregion

		#region ITool Members
		/// <summary>
		/// Shares the entry logic with the state-change path so both routes open and activate the
		/// document the same way.
		/// </summary>
		public virtual void EnterTool()
		{
			EnterToolInternal();
		}
		#endregion

		#region ISimpleTool members changed
		/// <summary>
		/// No shortcuts are offered by this tool.
		/// </summary>
		public virtual NavigationItem[] Shortcuts
		{
			get
			{
				return (null);
			}
		}

		public virtual ShortCutVisualisationEnum ShortcutsVisualisation
		{
			get
			{
				return (ShortCutVisualisationEnum.FlatHorizontalToolBar);
			}
		}

		public virtual string SecurityServiceAlias
		{
			get
			{
				return (String.Empty);
			}
		}

		public virtual string RightToolCLRType
		{
			get
			{
				return (String.Empty);
			}
		}

		public virtual void AfterRightToolActivate()
		{
		}
		#endregion

		#region IConfigure members
        /// <summary>
        /// This method is invoked to configure the ManagedControl implementation of this
        /// class.  If it returns true then the configuration has been successfully applied
        /// otherwise it has been cancelled by the user.  The behavior is to show the
        /// configuration dialog and take over the edited tool context on OK.
        /// </summary>
        /// <param name="toolContext">This is the source and target tool context for the configuration.</param>
        /// <returns>Indicates whether the configuration was performed successfully.</returns>
		public virtual bool Configure(ref ContextPropertyCollection toolContext)
		{
            // Pass the ToolContext to the configuration form
            AxDSOFramerConfigureForm configForm = new AxDSOFramerConfigureForm();
            // The dialog edits the context it is given; the caller's reference is replaced only
            // when the user confirms with OK, so a cancel leaves it untouched.
            configForm.ToolContext = toolContext;
            if (DialogResult.OK == configForm.ShowDialog())
            {
                // Save new values from form
                toolContext = configForm.ToolContext;
                return true;
            }
			return false;
		}

        /// <summary>
        /// This method is invoked to verify the tool and that the tool context is valid.
        /// Typically, this is after a configuration.  Previously known as IsConfigurationValid()
        /// </summary>
        /// <param name="toolContext">This is the source and target tool context for the configuration.</param>
        /// <returns>Returns true if the current configuration of the tool is valid.</returns>
		public virtual bool VerifyConfiguration(ref ContextPropertyCollection toolContext)
		{
			// Always reports the configuration as invalid, whatever the context holds.
			return (false);
		}
		#endregion

        /// <summary>
        /// Handle entering the tool
        /// </summary>
		private void EnterToolInternal()
		{
			/* Check to see whether we have been told to autoconfigure or not.
			 * This would be used if the host wanted to pre-open a document or 
			 * if it were already open.  This behavior is typically triggered when the
			 * host wants to preload a document.
			 * 
			 */
			if (this._autoconfigure)
			{

				/* Check to see if an open file has been specified.  In this
				 * incarnation of the tool the tool configuration has no host context.
				 * If there is none, then no file is opened.  That is left to INIT
				 */
				if (_toolContext.ContainsKey(FileNameKey))
				{
					// An empty _fileName means nothing has been opened yet; once a file is open,
					// later entries do not reopen it even if the configured name has changed.
					if (_fileName.Length == 0)
					{
  						// Open reads ToolState to choose read-only mode, so the state must be set
  						// before the tool is entered.
  						OpenDocument(_toolContext[FileNameKey].ValueAsString);
					}

					// Make the ActiveXControl live to paint itself
					this.Activate();
				}
			}
		}

		/// <summary>
		/// Records the name before opening, so _fileName is already set even if Open throws, and
		/// later entries then skip opening.
		/// </summary>
		public virtual void OpenDocument(string fileName)
		{
			_fileName = fileName;
			// Goes through the single-argument Open, so the document opens read-only exactly when
			// the tool is in DISPLAY state.
			Open(_fileName);

			// Update Caption
			this.Caption = _fileName;
		}

        /// <summary>
        /// The DispId values on these members match the dispatch IDs of the wrapped control's
        /// properties and methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(65538)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object ActiveDocument 
		{
			get 
			{
                // Throws rather than returning null when the control has not been attached yet.
                if (ocx == null) 
				{
					throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ActiveDocument", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.ActiveDocument;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65546)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Caption 
		{
			set 
			{
		      if (ocx == null) 
			  {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.Caption = value;
			}

			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Caption", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.Caption;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65547)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Titlebar 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Titlebar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.Titlebar = value;
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Titlebar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.Titlebar;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65548)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Toolbars 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Toolbars", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.Toolbars = value;
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Toolbars", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.Toolbars;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65549)]
        [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ModalState 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ModalState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.ModalState = value;
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ModalState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.ModalState;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(-504)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Interop.DSOFramer.dsoBorderStyle BorderStyle 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.BorderStyle = value;
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.BorderStyle;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(-503)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color BorderColor 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               // OLE colours are unsigned integers, which is why the property carries the
               // System.UInt32 alias and converts both ways.
               ocx.BorderColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return System.Windows.Forms.AxHost.GetColorFromOleColor(ocx.BorderColor);
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(-501)]
        [System.ComponentModel.Browsable(true), System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public override System.Drawing.Color BackColor 
		{
			set 
			{
               // The value is always stored on the host first, so it is kept even before the
               // control exists; it is forwarded only once ocx is attached.
               base.BackColor = value;
               if (ocx != null) 
			   {
                   ocx.BackColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
               }
			}
			get 
			{
               // Falls back to the host's colour until the control is attached and its properties
               // are valid, so the getter never throws.
               if (ocx == null || !PropsValid()) 
			   {
                   return base.BackColor;
               }
               else 
			   {
                   return System.Windows.Forms.AxHost.GetColorFromOleColor(ocx.BackColor);
               }
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(-513)]
        [System.ComponentModel.Browsable(true), System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public override System.Drawing.Color ForeColor 
		{
			set 
			{
               // Same pattern as BackColor: the host keeps the value and forwards it only when ocx
               // is present.
               base.ForeColor = value;
               if (ocx != null) 
			   {
                   ocx.ForeColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
               }
			}
			get 
			{
               if (ocx == null || !PropsValid()) 
			   {
                   return base.ForeColor;
               }
               else 
			   {
                   return System.Windows.Forms.AxHost.GetColorFromOleColor(ocx.ForeColor);
               }
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65552)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color TitlebarColor 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TitlebarColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.TitlebarColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TitlebarColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return System.Windows.Forms.AxHost.GetColorFromOleColor(ocx.TitlebarColor);
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65553)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color TitlebarTextColor 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TitlebarTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.TitlebarTextColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TitlebarTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return System.Windows.Forms.AxHost.GetColorFromOleColor(ocx.TitlebarTextColor);
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65555)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Menubar 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Menubar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.Menubar = value;
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Menubar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.Menubar;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65556)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string HostName 
		{
			set 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HostName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
               }
               ocx.HostName = value;
			}
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HostName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.HostName;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65557)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string DocumentFullName 
		{
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DocumentFullName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.DocumentFullName;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65561)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsReadOnly 
		{
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsReadOnly", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.IsReadOnly;
			}
		}

        [System.Runtime.InteropServices.DispIdAttribute(65562)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsDirty 
		{
			get 
			{
               if (ocx == null) 
			   {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsDirty", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
               }
               return ocx.IsDirty;
			}
		}

		public event System.EventHandler OnPrintPreviewExit 
		{
			add 
			{
				onOnPrintPreviewExitEvent = (System.EventHandler) System.Delegate.Combine(onOnPrintPreviewExitEvent, value);
			}
			remove 
			{
				onOnPrintPreviewExitEvent = (System.EventHandler) System.Delegate.Remove(onOnPrintPreviewExitEvent, value);
			}
		}

		public event _DFramerCtlEvents_BeforeDocumentSavedEventHandler BeforeDocumentSaved 
		{
			add 
			{
				onBeforeDocumentSavedEvent = (_DFramerCtlEvents_BeforeDocumentSavedEventHandler) System.Delegate.Combine(onBeforeDocumentSavedEvent, value);
			}
			remove 
			{
				onBeforeDocumentSavedEvent = (_DFramerCtlEvents_BeforeDocumentSavedEventHandler) System.Delegate.Remove(onBeforeDocumentSavedEvent, value);
			}
		}

		public event _DFramerCtlEvents_BeforeDocumentClosedEventHandler BeforeDocumentClosed 
		{
			add 
			{
				onBeforeDocumentClosedEvent = (_DFramerCtlEvents_BeforeDocumentClosedEventHandler) System.Delegate.Combine(onBeforeDocumentClosedEvent, value);
			}
			remove 
			{
				onBeforeDocumentClosedEvent = (_DFramerCtlEvents_BeforeDocumentClosedEventHandler) System.Delegate.Remove(onBeforeDocumentClosedEvent, value);
			}
		}

		public event _DFramerCtlEvents_OnActivationChangeEventHandler OnActivationChange 
		{
			add 
			{
				onOnActivationChangeEvent = (_DFramerCtlEvents_OnActivationChangeEventHandler) System.Delegate.Combine(onOnActivationChangeEvent, value);
			}
			remove 
			{
				onOnActivationChangeEvent = (_DFramerCtlEvents_OnActivationChangeEventHandler) System.Delegate.Remove(onOnActivationChangeEvent, value);
			}
		}

		public event System.EventHandler OnDocumentClosed 
		{
			add 
			{
				onOnDocumentClosedEvent = (System.EventHandler) System.Delegate.Combine(onOnDocumentClosedEvent, value);
			}
			remove 
			{
				onOnDocumentClosedEvent = (System.EventHandler) System.Delegate.Remove(onOnDocumentClosedEvent, value);
			}
		}

		public event _DFramerCtlEvents_OnDocumentOpenedEventHandler OnDocumentOpened 
		{
			add 
			{
				onOnDocumentOpenedEvent = (_DFramerCtlEvents_OnDocumentOpenedEventHandler) System.Delegate.Combine(onOnDocumentOpenedEvent, value);
			}
			remove 
			{
				onOnDocumentOpenedEvent = (_DFramerCtlEvents_OnDocumentOpenedEventHandler) System.Delegate.Remove(onOnDocumentOpenedEvent, value);
			}
		}

		public event _DFramerCtlEvents_OnFileCommandEventHandler OnFileCommand 
		{
			add 
			{
				onOnFileCommandEvent = (_DFramerCtlEvents_OnFileCommandEventHandler) System.Delegate.Combine(onOnFileCommandEvent, value);
			}
			remove 
			{
				onOnFileCommandEvent = (_DFramerCtlEvents_OnFileCommandEventHandler) System.Delegate.Remove(onOnFileCommandEvent, value);
			}
		}

        public virtual void PrintPreviewExit() 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintPreviewExit", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.PrintPreviewExit();
		}

        public virtual void PrintPreview() 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintPreview", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.PrintPreview();
		}

        public virtual void PrintOut() 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintOut", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          // Every optional argument is passed as Missing.Value and the call is made through
          // reflection, so the control falls back to its own defaults for all six.
          object[] args = new object[6];
		args[0] = System.Reflection.Missing.Value;
		args[1] = System.Reflection.Missing.Value;
		args[2] = System.Reflection.Missing.Value;
		args[3] = System.Reflection.Missing.Value;
		args[4] = System.Reflection.Missing.Value;
		args[5] = System.Reflection.Missing.Value;
          System.Type t = typeof(Interop.DSOFramer._FramerControl);
          // GetMethod by name alone assumes the interop interface declares one PrintOut; a second
          // overload would make this lookup ambiguous.
          MethodInfo m = t.GetMethod("PrintOut");
          m.Invoke(ocx, args);
		}

        public virtual void PrintOut(object promptUser, object printerName, object copies, object fromPage, object toPage, object outputFile) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintOut", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.PrintOut(promptUser, printerName, copies, fromPage, toPage, outputFile);
		}

        public virtual void ExecOleCommand(int oLECMDID) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExecOleCommand", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          // Only the command ID is supplied; the three remaining arguments, including the by-ref
          // ones, are passed as Missing.Value through reflection.
          object[] args = new object[4];
          args[0] = oLECMDID;
		args[1] = System.Reflection.Missing.Value;
		args[2] = System.Reflection.Missing.Value;
		args[3] = System.Reflection.Missing.Value;
          System.Type t = typeof(Interop.DSOFramer._FramerControl);
          MethodInfo m = t.GetMethod("ExecOleCommand");
          m.Invoke(ocx, args);
		}

        public virtual void ExecOleCommand(int oLECMDID, object options, ref object vInParam, ref object vInOutParam) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExecOleCommand", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.ExecOleCommand(oLECMDID, options, ref vInParam, ref vInOutParam);
		}

        public virtual bool get_EnableFileCommand(Interop.DSOFramer.dsoFileCommandType item) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("get_EnableFileCommand", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          return ocx.get_EnableFileCommand(item);
		}

        public virtual void set_EnableFileCommand(Interop.DSOFramer.dsoFileCommandType item, bool pbool) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("set_EnableFileCommand", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.set_EnableFileCommand(item, pbool);
		}

        public virtual void ShowDialog(Interop.DSOFramer.dsoShowDialogType dlgType) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowDialog", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.ShowDialog(dlgType);
		}

        public virtual void Close() 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Close", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.Close();
		}

        public virtual void _PrintOutOld() 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("_PrintOutOld", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          // Same reflection pattern as PrintOut with its one optional argument left missing.
          object[] args = new object[1];
		args[0] = System.Reflection.Missing.Value;
          System.Type t = typeof(Interop.DSOFramer._FramerControl);
          MethodInfo m = t.GetMethod("_PrintOutOld");
          m.Invoke(ocx, args);
		}

        public virtual void _PrintOutOld(object promptToSelectPrinter) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("_PrintOutOld", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx._PrintOutOld(promptToSelectPrinter);
		}

        public virtual void Save() 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Save", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          // All four optional save arguments are left missing, so the control saves to its current
          // location with its own defaults.
          object[] args = new object[4];
		args[0] = System.Reflection.Missing.Value;
		args[1] = System.Reflection.Missing.Value;
		args[2] = System.Reflection.Missing.Value;
		args[3] = System.Reflection.Missing.Value;
          System.Type t = typeof(Interop.DSOFramer._FramerControl);
          MethodInfo m = t.GetMethod("Save");
          m.Invoke(ocx, args);
		}

        public virtual void Save(object saveAsDocument, object overwriteExisting, object webUsername, object webPassword) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Save", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.Save(saveAsDocument, overwriteExisting, webUsername, webPassword);
		}

        public virtual void Open(object document) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Open", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }

		// The only time we want to be opened readonly is when we are on the desktop in DISPLAY
		// state
		bool readOnly = (this.ToolState == ToolStateEnum.ReadOnly);

          // The remaining optional arguments (ProgID and web credentials) are left missing;
          // callers that need them must use the five-argument overload.
          object[] args = new object[5];
		args[0] = document;
		args[1] = readOnly;
		args[2] = System.Reflection.Missing.Value;
		args[3] = System.Reflection.Missing.Value;
		args[4] = System.Reflection.Missing.Value;
          System.Type t = typeof(Interop.DSOFramer._FramerControl);
          MethodInfo m = t.GetMethod("Open");
          // Exceptions raised by the control arrive wrapped in TargetInvocationException because
          // the call goes through reflection.
          m.Invoke(ocx, args);
		}

        public virtual void Open(object document, object readOnly, object progId, object webUsername, object webPassword) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Open", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.Open(document, readOnly, progId, webUsername, webPassword);
		}

        public virtual void CreateNew(string progIdOrTemplate) 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CreateNew", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.CreateNew(progIdOrTemplate);
		}

        public virtual void Activate() 
		{
          if (ocx == null) 
		  {
               throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Activate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
          }
          ocx.Activate();
		}

        protected override void CreateSink() 
		{
          try 
		  {
			// Add an event multicaster to pick up events from the
			// underlying activeX control.  This way we can redefine
			// events and not have to duplicate the code.  Effectively
			// we are subclassing this control at run-time.
              eventMulticaster = new AxFramerControlEventMulticaster(this);
              // Events from the control reach this class only through the multicaster; if this
              // advise throws, the exception is swallowed and no events are raised at all.
              cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_DFramerCtlEvents));
          }
          catch (Exception) 
		  {
          }
		}

        protected override void DetachSink() 
		{
          try 
		  {
              // Any failure here is swallowed, including a null cookie when CreateSink did not
              // complete.
              cookie.Disconnect();
          }
          catch (Exception) 
		  {
          }
		}

		/* We override the AttachInterfaces to attach to our activeX control
		 * (exposed as a runtime callable wrapper).  This allows us to receive
		 * calls from the activeX control.
		 */
        protected override void AttachInterfaces() 
		{
          try 
		  {
              // If the cast fails the exception is swallowed and ocx stays null, so every wrapper
              // member then throws InvalidActiveXStateException.
              ocx = (Interop.DSOFramer._FramerControl) this.GetOcx();
          }
          catch (Exception) 
		  {
          }
		}

        internal void RaiseOnOnPrintPreviewExit(object sender, EventArgs e) 
		{
			// Each RaiseOn method is a no-op when the event has no subscribers.
			if (onOnPrintPreviewExitEvent != null) 
			{ 
				onOnPrintPreviewExitEvent(sender, e);
			}
		}

        internal void RaiseOnBeforeDocumentSaved(object sender, _DFramerCtlEvents_BeforeDocumentSavedEvent e) 
		{
			if (onBeforeDocumentSavedEvent != null) 
			{ 
				onBeforeDocumentSavedEvent(sender, e);
			}
		}

        internal void RaiseOnBeforeDocumentClosed(object sender, _DFramerCtlEvents_BeforeDocumentClosedEvent e) 
		{
			if (onBeforeDocumentClosedEvent != null) 
			{ 
				onBeforeDocumentClosedEvent(sender, e);
			}
		}

        internal void RaiseOnOnActivationChange(object sender, _DFramerCtlEvents_OnActivationChangeEvent e) 
		{
			if (onOnActivationChangeEvent != null) 
			{ 
				onOnActivationChangeEvent(sender, e);
			}
		}

        internal void RaiseOnOnDocumentClosed(object sender, EventArgs e) 
		{
			if (onOnDocumentClosedEvent != null) 
			{ 
				onOnDocumentClosedEvent(sender, e);
			}
		}

        internal void RaiseOnOnDocumentOpened(object sender, _DFramerCtlEvents_OnDocumentOpenedEvent e) 
		{
			if (onOnDocumentOpenedEvent != null) 
			{ 
				onOnDocumentOpenedEvent(sender, e);
			}
		}

        internal void RaiseOnOnFileCommand(object sender, _DFramerCtlEvents_OnFileCommandEvent e) 
		{
			if (onOnFileCommandEvent != null) 
			{ 
				onOnFileCommandEvent(sender, e);
			}
		}
	}

	/// <summary>
	/// The cancel flag is a plain field; a handler can set it, but only the code that dispatched
	/// the event can read it back.
	/// </summary>
	public class _DFramerCtlEvents_BeforeDocumentSavedEvent 
	{
        public object document;
        public string location;
        public bool cancel;
          
		public _DFramerCtlEvents_BeforeDocumentSavedEvent(object document, string location, bool cancel) 
		{
            this.document = document;
            this.location = location;
            this.cancel = cancel;
		}
	}

	/// <summary>
	/// The cancel flag works the same way as in the save event: only the dispatching code can read
	/// a handler's change.
	/// </summary>
	public class _DFramerCtlEvents_BeforeDocumentClosedEvent 
	{
        public object document;
        public bool cancel;
          
		public _DFramerCtlEvents_BeforeDocumentClosedEvent(object document, bool cancel) 
		{
            this.document = document;
            this.cancel = cancel;
		}
	}

	public class _DFramerCtlEvents_OnActivationChangeEvent 
	{
        public bool fGoingActive;
          
		public _DFramerCtlEvents_OnActivationChangeEvent(bool fGoingActive) 
		{
            this.fGoingActive = fGoingActive;
		}
	}

	public class _DFramerCtlEvents_OnDocumentOpenedEvent 
	{
        public string file;
        public object document;
          
		public _DFramerCtlEvents_OnDocumentOpenedEvent(string file, object document) 
		{
            this.file = file;
            this.document = document;
		}
	}
}
