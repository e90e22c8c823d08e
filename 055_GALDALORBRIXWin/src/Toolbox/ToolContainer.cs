using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Container to allow a tool to be activated, deactivated and switch between read/write and
	/// readonly states.   The container can activate 4 different types of tool:
	/// 1.	A COM BRIX Tool (or ToolContainer based on it)
	/// 2.	A Windows Forms User Control that does not implement ISimpleTool or ICtrlTool
	/// 3.	A Windows Forms User Control that implements ISimpleTool
	/// 4.	A Windows Forms User COntrol that implements ICtrlTool
	/// </summary>
	public class ToolContainer : UserControl
	{
		public const string ActivationDescriptionKey = "ActivationDescription";

		#region Private Declarations
		string							_user;
		Hashtable						_userAccess;
		IDesktopController			_desktopController;
		Guid							_activeToolId = Guid.Empty;
		Control							_activeControl = null;
		Hashtable						_activeControls;
		bool							_initialiseController = true;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label label1;
		Control							_previousControl = null;
		GuiStandardBase					_guiStandard;
		Control							_comTC;
		#endregion

		#region Constructor, Dispose, Component Designer Generated Code
		public ToolContainer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_activeControls = new Hashtable();
			_userAccess		= new Hashtable();
			_guiStandard	= GuiStandardBase.GetGuiStandard();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The shared COM container wrapper is owned here and is disposed with this
				// control.
				if (_comTC != null)	_comTC.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.BackColor = System.Drawing.SystemColors.Window;
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(384, 264);
			this.panel.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(152, 120);
			this.label1.Name = "label1";
			this.label1.TabIndex = 1;
			this.label1.Text = "label1";
			// 
			// ToolContainer
			// 
			this.Controls.Add(this.panel);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ToolContainer";
			this.Size = new System.Drawing.Size(384, 264);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Public Interface
		public Guid ActiveToolId
		{
			get { return _activeToolId; }
		}

		public Control ActiveTool
		{
			get
			{
				return _activeControl;
			}
			set
			{
				// Setting the active tool through this property works only in the designer; at run
				// time it is ignored and the ActivateTool methods must be used.
				if (!this.DesignMode) return;

				// Deactivate the current tool
				ContextPropertyCollection context;
				DeactivateTool(out context);

				if (value == null) return;

				// Activate New Tool
				ContextPropertyCollection toolContext = new ContextPropertyCollection();
				// A new id is generated each time, so designer activations never hit the cache.
				ActivateToolFromControl(Guid.NewGuid(), ToolStateEnum.ReadWrite, value, toolContext, null);
			}
		}

		public ToolStateEnum ToolState
		{
			get 
			{ 
				ISimpleTool simpleTool		= _activeControl as ISimpleTool;
				ICtrlTool   ctrlTool		= _activeControl as ICtrlTool;
				// A control that is neither tool type may be an ElementHost wrapping a WPF tool.
				if (simpleTool == null && ctrlTool == null) simpleTool = GetWPFTool(_activeControl);

				if (simpleTool != null)
					return simpleTool.ToolState; 
				else if (ctrlTool != null)
					return ctrlTool.Controller.ToolState; 
				else return ToolStateEnum.Disabled;
			}
		}

		public string[] UserPreferenceKeys
		{
			get
			{
				ISimpleTool simpleTool		= _activeControl as ISimpleTool;
				ICtrlTool   ctrlTool		= _activeControl as ICtrlTool;
				if (simpleTool == null && ctrlTool == null) simpleTool = GetWPFTool(_activeControl);

				if (simpleTool != null)
					return simpleTool.UserPreferenceKeys; 
				else if (ctrlTool != null)
					return ctrlTool.Controller.UserPreferenceKeys; 
				else return null;
			}
		}

        /// <summary>
        /// The Standard BRIX Innovation desktop controller for the working session.
        /// </summary>
        public IDesktopController DesktopController
        {
            get { return _desktopController; }
            set { _desktopController = value; }
        }

        string _debugToolCLRType = string.Empty;
        /// <summary>
        /// Allows the CLR type of the tool to activate to be forced.
        /// </summary>
        [Browsable(false)]
        public string DebugToolCLRType
        {
            get { return _debugToolCLRType; }
            set { _debugToolCLRType = value; }
        }

        /// <summary>
        /// Set the users access rights
        /// </summary>
        /// <param name="user"></param>
        /// <param name="userAccess"></param>
		public void SetUserAccess(string user, Hashtable userAccess)
		{
            if (userAccess == null) return;

            // Cached access results belong to one user; a change of user discards them before the
            // new entries are merged in.
            if (user != _user)
            {
                _user = user;
                _userAccess.Clear();
            }

            
                // Entries are merged, so keys not present in the new table keep their earlier
                // values for the same user.
                IDictionaryEnumerator enumerator = userAccess.GetEnumerator();
                while (enumerator.MoveNext())
                    _userAccess[enumerator.Key] = enumerator.Value;
            

		}


		/// <summary>
		/// Activate user access for the tool
		/// </summary>
		/// <param name="serviceId"></param>
		/// <param name="clrType"></param>
		/// <param name="toolContext"></param>
		/// <param name="toolState"></param>
		/// <param name="unavailableWhenNoAccess"></param>
		/// <returns></returns>
		public bool VerifyUserAccess(string				serviceId, 
									  ref string			clrType, 
									  ref bool				activateWithObject, 
									  ref ContextPropertyCollection	toolContext,
									  ref ToolStateEnum		toolState,
									  bool					unavailableWhenNoAccess)
		{
			// If in offline mode user access is always granted
			if (DesktopController.ConnectionType == BFConnectionType.Offline) return true;

			bool access = true;
			if (serviceId == null || serviceId.Length == 0)
				return access;
			else if (!BasisCommon.UseBrixSecurityAuth)
				return true;
			else
			{
				if (DesktopController == null)
					throw new InvalidOperationException("Cannot verify access with no desktop controller available.");

				IUserInfo userInfo = DesktopController.UserInfo;
				// The cache is keyed by service only, so it is cleared whenever the logged-in user
				// differs from the cached one.
				if (userInfo.UserName != _user)
				{
					_user = userInfo.UserName;
					_userAccess.Clear();
				}
				if (_userAccess.Contains(serviceId))
					access = (bool)_userAccess[serviceId];
				else
				{
					access = DesktopController.Security.HasAccessToService(userInfo.UserName, serviceId);
					// Each service is checked with the security service at most once per user;
					// later calls read the cached result.
					_userAccess.Add(serviceId, access);
				}

				// Without access the tool is either replaced by a message tool or downgraded to
				// read-only, depending on unavailableWhenNoAccess.
				if (!access)
				{
					if (unavailableWhenNoAccess)
					{
						activateWithObject = true;
						clrType			   = typeof(DescriptionTool).AssemblyQualifiedName;
						// DescriptionTool reads the key named by DescriptionKey to find the text
						// to show.
						toolContext.Add(new ContextProperty("DescriptionKey",	      ActivationDescriptionKey));
						toolContext.Add(new ContextProperty(ActivationDescriptionKey, userInfo.FullName + " does not have sufficient access-rights to access this tool"));
					}
					else
						toolState = ToolStateEnum.ReadOnly;
				}
				return access;
			}
		}

		public void AdjustToolCLRType(ref string				clrType, 
									   ref bool					activateWithObject, 
									   ref ContextPropertyCollection		toolContext,
									   ref ToolStateEnum			toolState,
									   bool						unavailableWhenOffline)
		{
			// A debug type overrides every other rule, including offline and access checks, and
			// always activates read-write.
			if (DebugToolCLRType != null && DebugToolCLRType != String.Empty)
			{
				activateWithObject = true;
				clrType			   = DebugToolCLRType;
				toolState		   = ToolStateEnum.ReadWrite;
				if (DebugToolCLRType == typeof(ToolContextTool).AssemblyQualifiedName)
					toolContext.Add(new ContextProperty("ShowButtons", true));
			}
			else if (unavailableWhenOffline && DesktopController != null && DesktopController.ConnectionType == BFConnectionType.Offline)
			{
				activateWithObject = true;
				clrType			   = typeof(DescriptionTool).AssemblyQualifiedName;
				toolState		   = ToolStateEnum.ReadOnly;
				toolContext.Add(new ContextProperty("DescriptionKey",		ActivationDescriptionKey));
				toolContext.Add(new ContextProperty(ActivationDescriptionKey, "The tool is not available when offline."));
			}
			else if (clrType == String.Empty)
			{
				activateWithObject = true;
				clrType			   = typeof(DescriptionTool).AssemblyQualifiedName;
				toolState		   = ToolStateEnum.ReadOnly;
				toolContext.Add(new ContextProperty("DescriptionKey",		ActivationDescriptionKey));
				toolContext.Add(new ContextProperty(ActivationDescriptionKey, "The tool CLR type has not been specified."));
			}
		}

		public Control CreateControlOrMessageTool(string clrType, ContextPropertyCollection toolContext)
		{
			// Failure to create the control becomes a message tool naming the type, so activation
			// still shows something.
			Control ctrl = PLACommon.CreateControlFromType(clrType, false);
			if (ctrl == null)
			{
				ctrl = new DescriptionTool();
				toolContext.Add(new ContextProperty("DescriptionKey",		ActivationDescriptionKey));
				toolContext.Add(new ContextProperty(ActivationDescriptionKey, "Error creating tool to activate: " + clrType));
			}

			return ctrl;
		}

		public void ClearCache()
		{
			// Clearing drops cached controls from the table only; they remain in the panel.
			_activeControls.Clear();
			if (_comTC != null)
			{
				_comTC.Dispose();
				_comTC = null;
			}
		}

        /// <summary>
        /// Activates the tool from a COM BRIX tool or other .NET IComly COM object) or Windows Control.  
        /// THIS CANNOT ACTIVATE .NET TOOLS, FOR THOSE USE THE OTHER METHODS ON THIS OBJECT OR GENERATE A CONTROLLER AND USE THE METHODS THAT TAKE A CONTROLLER.
        /// </summary>
        /// <param name="toolId">The unique identifier of the tool to activate, this may not be null</param>
        /// <param name="toolContext">The context for the tool, cannot be null</param>
        /// <param name="toolState">The state for the tool to be activated in</param>
        /// <param name="toolCLRType">The AssemblyQualifiedName of the activated CLR type, this may not be null or an empty string</param>
        /// <param name="serviceId">The unique identifier the service that is used to access the data for the tool.  This is used for role-based access control</param>
        /// <param name="unavailableWhenNoAccess">Occurs when the tool must not be ReadWrite</param>
        /// <param name="unavailableWhenOffline">Occurs if Brix is working offline and the tool must not be available offline</param>
        /// <returns></returns>
        public bool ActivateTool(Guid toolId,
                       ToolStateEnum toolState,
                       string toolCLRType,
                       ContextPropertyCollection toolContext,
                       string serviceId,
                       bool unavailableWhenNoAccess,
						bool unavailableWhenOffline)
		{
			bool activateWithObject = false;
			try
			{
				// Access is checked before the offline and empty-type rules, so those rules can
				// still replace a type chosen for missing access.
				VerifyUserAccess(serviceId, ref toolCLRType, ref activateWithObject, ref toolContext, ref toolState, unavailableWhenNoAccess);
				AdjustToolCLRType(ref toolCLRType, ref activateWithObject, ref toolContext, ref toolState, unavailableWhenOffline);
			}
			catch (Exception ex)
			{
				ToolBoxCommon.HandleExcption("ToolContainer.ActivateTool", "Tool Activation", "Error during activation of the tool.", ex, DesktopController, toolContext, this.ParentForm);
				return false;
			}

			// Access and offline substitutions set this flag so the replacement is built as a
			// plain control; otherwise the type goes through the controller-based path.
			if (activateWithObject)
			{
				// A COM Based Tool or Simple .NET Tool
				Control ctrl = CreateControlOrMessageTool(toolCLRType, toolContext);
				return ActivateTool(toolId, toolState, ctrl, toolContext, null);
			}
			else
				return ActivateTool(toolId, toolState, toolCLRType, toolContext, null);
        }

        /// <summary>
        /// Activates the tool from a .Net Controller, also supports COM controllers implemented in .NET
		/// YOU CANNOT ACTIVATE A SIMPLE .NET TOOL USING THIS METHOD USE THE OTHER ONES
        /// </summary>
        /// <param name="toolId">The unique identifier of the tool to activate, this may not be null</param>
        /// <param name="toolState">The state for the tool to be activated in</param>
        /// <param name="toolCLRType">The AssemblyQualifiedName of the activated CLR type, this may not be null or an empty string</param>
        /// <param name="toolContext">The context for the tool, cannot be null</param>
        /// <param name="controller">The controller to use to initialise the tool</param>
        /// <returns></returns>
        public bool ActivateTool(Guid toolId,
                       ToolStateEnum toolState,
                       string toolCLRType,
                       ContextPropertyCollection toolContext,
                       IController controller)
        {
            try
            {
                if (_activeControl != null)
                    throw new ApplicationException("Cannot activate a tool when another is active, call DeactivateTool first.");
                // Exactly one of the two must be supplied: the context initialises a controller
                // the tool creates itself, while a supplied controller already carries its own
                // context.
                if (!(controller == null ^ toolContext == null))
                    throw new ApplicationException("Exactly one of toolContext or controller can be non-null");

                // Is it a ControllerTool in a COM Tool Container?
                if (toolCLRType.ToLower().IndexOf("tltoolcontainer") >= 0)
				{
					// The COM tool container wrapper is created once and reused for every tool of
					// this kind until ClearCache or Dispose releases it.
					if (_comTC == null)
					{
						try 
						{
							_comTC = PLACommon.CreateControlFromType(toolCLRType, true);
						}
						catch(Exception comActivationException)
						{
							throw new ApplicationException("Could not create the BRIX COM Tool Container wrapper control", comActivationException);
						}
					}
					return ActivateToolFromControl(toolId, toolState, _comTC, toolContext, controller);
				}

                return ActivateToolFromType(toolId, toolState, toolCLRType, toolContext, controller);
            }
            
            catch (Exception ex)
            {
                HidePreviousTool();
                ToolBoxCommon.HandleExcption("ToolContainer.ActivateTool", "Tool Activation", "Error during activation of the tool.", ex, DesktopController, toolContext, this.ParentForm);
                return false;
            }
        }

		/// <summary>
        /// Activates the tool from a given control.
        /// </summary>
        /// <param name="toolId">The unique identifier of the tool to activate, this may not be null</param>
        /// <param name="toolState">The state for the tool to be activated in</param>
        /// <param name="control">The control to activate</param>
        /// <param name="toolContext">The tool context to initialise the controller with, if null then context in controller is used</param>
        /// <param name="controller">The controller to use, must be null if context is not null</param>
        /// <returns></returns>
		public bool ActivateTool(Guid toolId, ToolStateEnum toolState, Control control, ContextPropertyCollection toolContext, IController controller)
		{
			try
			{
				if (_activeControl != null)
					throw new ApplicationException("Cannot activate a tool when another is active, call DeactivateTool first.");
				if (!(controller == null ^ toolContext == null))
					throw new ApplicationException("Exactly one of toolContext or controller can be non-null");
				
				return ActivateToolFromControl(toolId, toolState, control, toolContext, controller);
			}
			catch (Exception ex)
			{
				HidePreviousTool();
				ToolBoxCommon.HandleExcption("ToolContainer.ActivateTool", "Tool Activation", "Error during activation of the tool.", ex, DesktopController, toolContext, this.ParentForm);
				return false;
			}
		}

        /// <summary>
        /// Unloads the currently active tool, if any.
        /// </summary>
        /// <param name="toolContext">The proposed tool context</param>
        /// <returns>True if the tool has been deactivated, false if the deactivation has been cancelled </returns>
		public bool DeactivateTool(out ContextPropertyCollection toolContext)
		{
            toolContext = null;

			try
			{
                if (_activeControl == null)
                    return true;
                
                ITool tool = _activeControl as ITool;
				if (tool == null) tool = GetWPFTool(_activeControl);
               
                // BeforeLeave can cancel deactivation; returning false keeps the tool active.
                if (!DesignMode && tool != null)
                {
				    if (!tool.BeforeLeave()) return false;

				    ISimpleTool simpleTool	= tool as ISimpleTool;
				    ICtrlTool   ctrlTool	= tool as ICtrlTool;
                    if (simpleTool != null)
                    {
						simpleTool.AfterLeave();
                        toolContext = simpleTool.ToolContext;
                    }
                    else if (ctrlTool != null)
                    {
                        IController controller = ctrlTool.Controller;

					    // Validate the tool
					    if (_initialiseController)
					    {
						    // Leave is called only when this container initialised the controller;
						    // a controller supplied by the caller is not validated here.
						    if (!controller.Leave()) return false;
					    }

						ctrlTool.AfterLeave();
						toolContext = controller.ToolContext;
					}
                }

				// Remove focus to other control
				label1.Focus();
				RemoveTool();
			}
            catch (Exception ex)
            {
                // After an error the tool is still removed, so the method reports success and the
                // container is ready for another activation.
                ToolBoxCommon.HandleExcption("ToolContainer.DeactivateTool", "Tool Deactivation", @"Error during deactivation of the tool. The tool is forcibly deactivated, this may cause loss of data.  Reactivating the tool may cause further errors.", ex, DesktopController, toolContext, this.ParentForm);
                // Remove focus to other control
                label1.Focus();
                RemoveTool();
            }

			return true;
		}

        /// <summary>
        /// Changes the state of the currently loaded tool, if any.
        /// </summary>
        /// <param name="toolContext"></param>
        /// <returns>True if the tool state was changed successfully</returns>
		public bool ChangeState(ToolStateEnum newState, out ContextPropertyCollection toolContext)
		{
			toolContext = null;
			try
			{
				if (_activeControl == null) return false;
				ITool tool = _activeControl as ITool;
				if (tool == null) tool = GetWPFTool(_activeControl);
            
				// Any step returning false cancels the change and leaves the tool in its current
				// state.
				if (!tool.BeforeStateChange(newState)) return false;

				ISimpleTool simpleTool	= tool as ISimpleTool;
				ICtrlTool   ctrlTool	= tool as ICtrlTool;
				if (simpleTool != null)
				{
					if (!simpleTool.ChangeState(newState)) return false;
					tool.AfterStateChange();
					toolContext = simpleTool.ToolContext;
				}
				else if (ctrlTool != null)
				{
					IController controller = ctrlTool.Controller;

					// Validate the tool
					if (!controller.ChangeState(newState)) return false;

					tool.AfterStateChange();
					toolContext = controller.ToolContext;
				}
			}
			catch (Exception ex)
			{
				ToolBoxCommon.HandleExcption("ToolContainer.ChangeState", "Tool State Change", "Error changing state of the tool.", ex, DesktopController, toolContext, this.ParentForm);
				return false;
			}

			return true;
		}

        /// <summary>
        /// Gets the current context of the tool
        /// </summary>
		public ContextPropertyCollection ToolContext
		{
			get
			{
                if (_activeControl == null)
                    return null;

				// A controller tool's context comes from its controller, which may be null before
				// it is initialised.
				ICtrlTool ctrlTool	= _activeControl as ICtrlTool;
                if (ctrlTool != null)
                {
                    // Validate the tool
                    if (ctrlTool.Controller != null)
                        return ctrlTool.Controller.ToolContext;
                    else
                        return null;
                }
                else
                {
					ISimpleTool simpleTool	= _activeControl as ISimpleTool;
					if (simpleTool == null) simpleTool = GetWPFTool(_activeControl);
					if (simpleTool != null)
					{
						return simpleTool.ToolContext;
					}
					else
						return null;
                }
			}
		}
		#endregion

		#region Private Methods

		// Load a tool from its type information (controller is ignored for a simple tool)
		private bool ActivateToolFromType(Guid toolId, 
										   ToolStateEnum toolState, 
										   string toolCLRType,
										   ContextPropertyCollection toolContext, 
										   IController controller)
		{
			Control ctrl			= null;
			bool initialiseController = false;

			// A cache entry can be left null when a previous creation reached the placeholder
			// stage but was never replaced by the control, so it is dropped here and the tool is
			// created again instead of being treated as a cached null.
			if (_activeControls.ContainsKey(toolId) && _activeControls[toolId] == null) 
			{
				_activeControls.Remove(toolId);
			}
			if (_activeControls.ContainsKey(toolId))
			{
				ctrl	 = (Control)_activeControls[toolId];
			}
			else
			{
				try
				{
					ctrl = PLACommon.CreateControlFromType(toolCLRType, true);
				}
				catch (Exception exActivation)
				{
					// Looks like we are trying to activate something that will be used in a UIElement Host
					object obj = BasisCommon.CreateObjectFromType(toolCLRType, true);
					if (obj == null) throw exActivation;

					// The type is resolved by name so that this assembly needs no compile-time
					// reference to the WPF assemblies.
					string strUIElementType = "System.Windows.UIElement, PresentationCore, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
					Type UIElementType		= Type.GetType(strUIElementType);
					if (UIElementType == null) throw exActivation;

					Type activationElement	= obj.GetType();
					if (!activationElement.IsSubclassOf(UIElementType)) throw exActivation;

					string strElementHostType = "System.Windows.Forms.Integration.ElementHost, WindowsFormsIntegration";
					ctrl = PLACommon.CreateControlFromType(strElementHostType, true);
					// Child is set through reflection for the same reason; GetWPFTool later reads
					// it back the same way.
					PropertyInfo propInfo = ctrl.GetType().GetProperty("Child");
					propInfo.SetValue(ctrl, obj, null);
				}
				// A null placeholder marks the id as in progress while the tool activates; it is
				// swapped for the real control only after activation succeeds, and removed if
				// activation fails.
				_activeControls.Add(toolId, null);
				initialiseController = true;
			}
			
			// On failure the id is removed from the cache so the next activation creates a fresh
			// control rather than reusing one that failed to initialise.
			if (ctrl != null && !ActivateToolFromControl(toolId, toolState, ctrl, toolContext, controller))
			{
				if (_activeControls.ContainsKey(toolId))
					_activeControls.Remove(toolId);

				return false;
			}

			// The control is cached only when it was newly created here; a control taken from the
			// cache keeps its existing entry.
			if (initialiseController && ctrl != null)
			{
				if (_activeControls.ContainsKey(toolId)) _activeControls.Remove(toolId);
				_activeControls.Add(toolId, ctrl);
			}

			return true;
		}	// ActivateToolFromType

		// Load a tool from a given controller
		private bool ActivateToolFromControl(Guid toolId, ToolStateEnum toolState, Control ctrl, 
			ContextPropertyCollection toolContext, IController controller)
		{
			// A null controller means the tool's own controller is initialised here, and this flag
			// later tells DeactivateTool to call Leave on it; a supplied controller is assumed to
			// be managed by the caller.
			bool initialiseController	=  (controller == null);
			ITool tool					= ctrl as ITool;
			if (tool == null) tool		= GetWPFTool(ctrl);

			ISimpleTool simpleTool		= null;
			ICtrlTool   ctrlTool		= null;
			// Tool interfaces are skipped in design mode so the designer can show a control
			// without running its initialisation.
			if (!DesignMode && tool != null)
			{
				simpleTool				= tool as ISimpleTool;
				ctrlTool				= tool as ICtrlTool;

				if (simpleTool != null && ctrlTool != null)
					throw new ApplicationException("A tool cannot implement both ISimpleTool and ICtrlTool");

				if (simpleTool != null)
				{
					if (controller != null)
						throw new ApplicationException("Simple tool cannot be initialised with a controller");
					if (!simpleTool.Initialise(toolId, toolState, toolContext, _desktopController)) return false;
				}
				else if (ctrlTool != null)
				{
					if (initialiseController)
					{
						controller = ctrlTool.Controller;
						controller.Initialise(toolId, toolState, toolContext, _desktopController);
						// BeforeEnter runs after Initialise so a tool can refuse activation with
						// its context already loaded; returning false leaves the control unadded.
						if (!ctrlTool.Controller.BeforeEnter()) return false;	
					}
					else
						ctrlTool.Controller = controller;

					if (!ctrlTool.Initialise()) return false;
				}
			}

            // The control is added to the panel and made current before formatting and EnterTool,
            // so the tool is visible and sized when it receives EnterTool.
            AddTool(toolId, ctrl, initialiseController);

			if (_guiStandard != null) _guiStandard.FormatSubControls(ctrl);

			// The wait cursor covers Refresh, EnterTool and AfterEnter; an exception there leaves
			// it set until the caller's handler runs.
			this.Cursor = Cursors.WaitCursor;
			ctrl.Refresh();
			if (tool != null) tool.EnterTool();
			if (ctrlTool != null && initialiseController) ctrlTool.Controller.AfterEnter();
			if (!ctrl.ContainsFocus) ctrl.Focus();
			this.Cursor = Cursors.Default;

			return true;
		}	// ActivateToolFromControl

		private void AddTool(Guid toolId, Control control, bool initialiseController)
		{
			// Adding is refused while another tool is active, keeping at most one active control
			// at a time.
			if (_activeControl != null) return;

			// Cached controls stay in the panel after deactivation and are only hidden, so a
			// reactivated control is not added twice.
			if (!panel.Controls.Contains(control))
			{
				control.Dock = DockStyle.Fill;
				panel.Controls.Add(control);
			}

			_activeToolId = toolId; 
			_activeControl = control;

			_initialiseController = initialiseController;

			// The previous control is hidden and disabled rather than removed, which keeps its
			// state for a later reactivation from the cache.
			if (_previousControl != null && _previousControl != _activeControl)
			{
				_previousControl.Visible = false;
				_previousControl.Enabled = false;
			}

			if (_previousControl != _activeControl)
			{
				_activeControl.Visible = true;
				_activeControl.Enabled = true;
				_previousControl = _activeControl;
			}
		}

		/// <summary>
		/// Only the active references are cleared; the control stays in the panel and visible until
		/// the next AddTool or HidePreviousTool hides it.
		/// </summary>
		private void RemoveTool()
		{
			if (_activeControl == null) return;

			_activeToolId = Guid.Empty; 
			_activeControl = null;
			// Reset to true so a deactivation with no recorded activation still calls Leave on the
			// controller.
			_initialiseController = true;
		}

		/// <summary>
		/// Used after a failed activation so the last shown tool is not left visible behind the
		/// error.
		/// </summary>
		private void HidePreviousTool()
		{
			if (_previousControl == null)
				return;

			_previousControl.Visible = false;
			_previousControl.Enabled = false;
			_previousControl = null;
		}

		/// <summary>
		/// Hosted WPF elements are reached only through an ElementHost child that implements
		/// ISimpleTool, so a hosted element never acts as an ICtrlTool.
		/// </summary>
		private ISimpleTool GetWPFTool(Control elementHost)
		{
			if (elementHost != null && elementHost.GetType().FullName == "System.Windows.Forms.Integration.ElementHost")
			{
				PropertyInfo child		= elementHost.GetType().GetProperty("Child");
				return child.GetValue(elementHost, null) as ISimpleTool;
			}
			return null;
		}

		#endregion
	}
}
