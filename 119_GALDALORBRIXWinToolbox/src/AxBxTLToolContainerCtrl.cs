/*
 * Hosts an ActiveX tool-container control in Windows Forms and adapts it to the desktop's
 * ISimpleTool and IConfigure contracts. The constructor sets up the COM service provider and
 * registry, then the PMA model manager. AttachInterfaces later supplies the control interface that
 * RootView and IsNavigator forward to. On EnterTool, autoconfiguration builds or reuses a package,
 * a root view and a per-tool element named after the tool id, copies the tool context into that
 * element, loads agents and fires navigator events to activate it; without autoconfiguration,
 * shortcuts are parsed from the context-menu string. AfterLeave copies the element's properties
 * back into the tool context, and the tool context, tool element and per-tool caches are shared
 * across all of these calls.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Interop.BxTLToolContainer;

using IPMBA;

using IBxServiceProviderLib;
using IBxRegistryLib;
using IBxXML;


using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	[DesignTimeVisible(true), AxHost.ClsidAttribute("{e89fd231-4600-11d1-aa5f-006097bc8979}")]
	public class AxBxTLToolContainerCtrl : System.Windows.Forms.AxHost, ISimpleTool, IConfigure
	{
		/// <summary>
		/// Base name of the PMA package; PMAPackageName adds the vessel id and the desktop contents
		/// id when the tool context has a VesselID.
		/// </summary>
		private const string _PMAPackage = "ExplorerCOMInterop";
		#region Tool Context Property Keys
		/// <summary>
		/// Keys looked up in the tool context by autoconfiguration, model-view setup and the
		/// advanced-deactivation logic.
		/// </summary>
		public const string ViewerProgIdKey = "_VPID";
        public const string ModelViewKey = "_MODELVIEW";
        public const string AgentsKey = "_AGENTS";
        /// <summary>
        /// Comma-separated agents for the model view; InitializeModelView reads them from
        /// DisplayValue, not ValueAsString.
        /// </summary>
        public const string AgentsMVKey = "_AGENTSMV";
        public const string AdvancedDeactivationKey = "_ADVANCEDDEACTIVATION";
		/// <summary>
		/// Names the context key whose Guid is tracked for advanced deactivation;
		/// AdvancedDeactivationToolContextValue uses "VesselOID" when this key is absent.
		/// </summary>
		public const string AdvancedDeactivationToolContextKey = "_ADVANCEDDEACTIVATIONKEY";
        public const string ClosePMAToolKey = "_CLOSEPMATOOL";
		#endregion //Tool Context Property Keys

		/// <summary>
		/// Serves both as the id of the root view inside the package and as the property name
		/// reported by RootView's exceptions.
		/// </summary>
		private const string RootViewId = "RootView";
		private bool _autoconfigure = true;
		/// <summary>
		/// Maps a tool element id string to the NavigationItem[] built from its _CTXM;
		/// CreateContextMenu adds an id at most once.
		/// </summary>
		private Hashtable _toolElementShortcuts;
		/// <summary>
		/// Filled only when autoconfiguration is off; when set, Shortcuts returns it ahead of the
		/// per-element cache.
		/// </summary>
		private NavigationItem[] _toolShortcuts;
		protected ToolStateEnum _toolState = ToolStateEnum.Disabled;
		private ContextPropertyCollection _toolContext = null;
		private IDesktopController _desktopController = null;
		private Guid _toolId = Guid.Empty;

		/// <summary>
		/// Keyed by ToolId, holds the Guid seen under the advanced-deactivation key at the last
		/// entry, so a later entry can detect a change.
		/// </summary>
		private Hashtable _advancedDeactivationValues;
		private string _ctxm;

		//BRIX data members
		private IPMModelManager m_ifModelManager = null;

		private IBxServiceProvider m_ifServiceProvider = null;
		private IBxRegistry m_ifRegistry = null;

		/// <summary>
		/// Element in the root view whose id is the tool Guid as a string; null until
		/// PerformAutoconfiguration runs.
		/// </summary>
		private IPMElement _toolElement = null;
		/// <summary>
		/// The "___emptyElement" made with the root view; activating it is how AfterLeave
		/// deactivates the tool.
		/// </summary>
		private IPMElement _emptyElement = null;

		/// <summary>
		/// Assigned in AttachInterfaces and cleared on finalisation; RootView and IsNavigator throw
		/// while it is null.
		/// </summary>
		private Interop.BxTLToolContainer.IBxTLToolContainerCtrl  ocx;
		private AxBxTLToolContainerCtrlEventMulticaster eventMulticaster;
		private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

		/// <summary>
		/// InitialiseBRIX runs before InitialisePMA; each catches and reports its own exceptions,
		/// and the outer catch shows a further message for anything else, so construction does not
		/// fail here.
		/// </summary>
		public AxBxTLToolContainerCtrl() : base("e89fd231-4600-11d1-aa5f-006097bc8979")
		{
			_toolElementShortcuts = new Hashtable();
			_advancedDeactivationValues = new Hashtable();
			try
			{
				// Initialise framework classes
				InitialiseBRIX();
				//Initialise the PMA
				InitialisePMA();
			}
			catch
			{
				MessageBox.Show("There was an error initializing COM. Ensure that you have stdole.dll in the Global Assembly Cache", "Error initializing COM");
			}
		}

		/// <summary>
		/// The finalizer path runs Dispose(false), which still drops the COM references through
		/// FinaliseCOMToolContainer.
		/// </summary>
		~AxBxTLToolContainerCtrl()
		{
			Dispose(false);
		}

		#region PMA IBxTLToolContainerCtrl Interface implemenation
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), DispId(1)]
		public virtual object RootView
		{
			get
			{
				// Using the property before the ActiveX control is attached raises
				// InvalidActiveXStateException instead of a null reference.
				if (ocx == null)
				{
					throw new InvalidActiveXStateException(RootViewId, ActiveXInvokeKind.PropertyGet);
				}
				return ocx.RootView;
			}
			set
			{
				if (ocx == null)
				{
					throw new InvalidActiveXStateException(RootViewId, ActiveXInvokeKind.PropertySet);
				}
				ocx.RootView = value;
			}
		}

		[DispId(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object IsNavigator
		{
			get
			{
				if (ocx == null)
				{
					throw new InvalidActiveXStateException("IsNavigator", ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.IsNavigator;
			}
			set
			{
				if (ocx == null)
				{
					throw new InvalidActiveXStateException("IsNavigator", ActiveXInvokeKind.PropertySet);
				}
				this.ocx.IsNavigator = value;
			}
		}

		#endregion // PMA IBxTLToolContainerCtrl Interface implemenation

		#region Control Events
		/// <summary>
		/// Connects the event multicaster to the control's _BxTLToolContainerCtrlEvents connection
		/// point; any failure is swallowed and the control is used without events.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxBxTLToolContainerCtrlEventMulticaster(this);
				cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, 
					eventMulticaster, typeof(Interop.BxTLToolContainer._BxTLToolContainerCtrlEvents));
			}
			catch (System.Exception)
			{
			}
		}

		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch (System.Exception)
			{
			}
		}


		protected override void AttachInterfaces()
		{
			try
			{
				// This is the only place ocx gets its value, so every forwarding property depends
				// on it.
				ocx = (Interop.BxTLToolContainer.IBxTLToolContainerCtrl) GetOcx();
			}
			catch (System.Exception)
			{
			}
		}
		#endregion // Control Events 

		#region IApplicationTool implemenation

		public bool Autoconfigure
		{
			get{return _autoconfigure;}
			set{_autoconfigure = value;}
		}

		public IPMModelManager PMAModelManager
		{
			get {return m_ifModelManager;}
		}

		/// <summary>
		/// Any exception from parsing or from the cast to IPMViewContainer is swallowed and yields
		/// null.
		/// </summary>
		public IPMViewContainer LoadXMLPackage(string filename)
		{
			IBxXMLTransform XMLPMAParser = new Interop.BxXML.BxXMLPMAParserClass();
			try
			{
				object oviewContainer = XMLPMAParser.LoadXMLFile(filename);
				IPMViewContainer viewContainer = (IPMViewContainer) oviewContainer;
				return viewContainer;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Used for removing the system views (the ones with names starting with '_")
		/// used in the layout generation functionality.
		/// </summary>
		/// <param name="vc"></param>
		public static void RemoveSystemViews(IPMViewContainer vc)
		{
			// Names are collected first and destroyed in a second loop so that vc.Views is not
			// changed while it is being enumerated.
			ArrayList vws = new ArrayList();
			foreach(IPMElementID el in vc.Views)
			{
				if (el.ElementID.ToString().StartsWith("_")) 
					vws.Add(el.ElementID.ToString());
			}
			foreach (string viewName in vws)
				vc.DestroyView(viewName);
		}

		public bool HasPackage(string packageName)
		{
			if (m_ifModelManager == null)
				return false;
			return HasMember(m_ifModelManager.Packages, packageName);
		}

		/// <summary>
		/// Returns false when there is no model manager or the package is missing; otherwise it
		/// checks the package's views by name.
		/// </summary>
		public bool HasView(string packageName, string viewName)
		{
			if (m_ifModelManager == null)
				return false;
			if (!HasPackage(packageName))
				return false;
			IPMViewContainer package = m_ifModelManager.get_Package(packageName);
			return HasView(package, viewName);
		}



		public string PMAContextMenu
		{
			get{return _ctxm;}
			set{_ctxm = value;}
		}

        public string PMAPackageName
        {
            get
            {
                // For example, a VesselID of "V1" gives "ExplorerCOMInteropV1" followed by the
                // contents id text; DesktopController must be set when VesselID is present.
                string packageName = _PMAPackage;
                if (_toolContext!=null && _toolContext.ContainsKey("VesselID"))
                    packageName += _toolContext["VesselID"].ValueAsString + DesktopController.ContentsId.ToString();
                return packageName;
            }
        }

		/// <summary>
		/// The check passes when either the tool element or RootView is non-null, but the event
		/// info passed on is always _toolElement.
		/// </summary>
		public void FireEvent(string eventCategory, int eventType)
		{
			object ptr = _toolElement;
			if (ptr == null)
				ptr = RootView;
			if (ptr!=null)
				FireEvent(eventCategory,  eventType, _toolElement);
		}

		public void FireEvent(string eventCategory, int eventType, object eventInfo)
		{
			// Events go out through the root view cast to IBxESEventSource; reading RootView
			// throws if the control is not attached.
			IPMView viewEdit = (IPMView)RootView;
			if (viewEdit == null)
				return;
			IBxESEventSource eventSource = (IBxESEventSource) viewEdit;
			eventSource.FireEvent(eventCategory, eventType, eventInfo);
		}

		/// <summary>
		/// Fires the four navigator codes in this fixed order with the element as event info;
		/// AfterLeave passes _emptyElement to deactivate.
		/// </summary>
		private void ActivateItem(IPMElement toolElement)
		{
			// Do not test this for a valid toolId as it is valid for it to be empty
			FireEvent("PM.NAVIGATOR", 84, toolElement);
			FireEvent("PM.NAVIGATOR", 112, toolElement);
			FireEvent("PM.NAVIGATOR", 94, toolElement);
			FireEvent("PM.NAVIGATOR", 98, toolElement);
		}

		private string AdvancedDeactivationToolContextValue
		{
			get
			{
				if (ToolContext != null && ToolContext.Contains(AdvancedDeactivationToolContextKey))
					return ToolContext[AdvancedDeactivationToolContextKey].ValueAsString;
				return "VesselOID";
			}
		}

		/// <summary>
		/// Only nulls the references to context, controller, elements, manager, registry and
		/// control; exceptions are suppressed.
		/// </summary>
		private void FinaliseCOMToolContainer()
		{
			try
			{
				_toolContext = null;
				_desktopController = null;
				_toolElement = null;
				_emptyElement = null;
				if (m_ifModelManager != null)
					m_ifModelManager = null;
				if (m_ifServiceProvider != null)
				{
					m_ifRegistry = null;
					m_ifServiceProvider = null;
				}
				ocx = null;
			}
			catch
			{
			}
		}

		public ContextPropertyCollection ToolContext
		{
			get{return _toolContext;}
			set{_toolContext = value;}
		}

		public string [] UserPreferenceKeys
		{
			get{ return null;}
		}

		public IDesktopController DesktopController
		{
			get{return _desktopController;}
		}

		public Guid ToolId
		{
			get{return _toolId;}
		}

		/// <summary>
		/// Only stores the arguments; the tool element is not touched until EnterTool, and the
		/// return value is always true.
		/// </summary>
		public bool Initialise(Guid toolId, ToolStateEnum toolState, ContextPropertyCollection toolContext, IDesktopController desktopController)
		{
			_toolId = toolId;
			_toolState = toolState;
			_toolContext = toolContext;
			_desktopController = desktopController;

			//Initialization of the COM framework is already done in the constructor

			return true;
		}

		public virtual ToolStateEnum ToolState
		{
			get{return _toolState;}
		}

		/// <summary>
		/// Accepts any state and always reports success; there is no transition check.
		/// </summary>
		public virtual bool ChangeState(ToolStateEnum newState)
		{
			_toolState = newState;
			return true;
		}

		public void AfterStateChange()
		{
		}

		public bool BeforeLeave()
		{
			FireEvent("PM.NAVIGATOR", 83, _toolElement); // EECE_SAVE_CONTEXT
			return true;
		}


		/// <summary>
		/// Needs _toolContext to be non-null whenever a tool element exists, because it reads keys
		/// from it directly.
		/// </summary>
		public void AfterLeave()
		{
			if (_toolElement!=null)
			{
				GetPMAPropertiesFromContext(_toolElement, _toolContext);
				// The key's presence alone triggers the dump, whatever its value; the file goes to
				// the TEMP directory as COMTC_Package.xml.
				if(_toolContext.ContainsKey("DUMPPACKAGE"))
				{
					string fileName = System.Environment.GetEnvironmentVariable("TEMP") + "\\COMTC_Package.xml";
					DumpPMAPAckage(fileName);
					MessageBox.Show("The contents of the PMA package has been written to " + fileName, "DUMPPACKAGE specified in the tool context");
				}

				//If we specified advanced deactivation, deactivate the PMA tool at this point (DEFECT 1693)
				if (_toolContext.ContainsKey(AdvancedDeactivationKey) && ((bool)_toolContext[AdvancedDeactivationKey].Value == true))
				{
					//We need to base the deactivation on a state only known to the outer tool, set to undefined to close it
					ActivateItem(_emptyElement);
				}
			}
		}

		public bool BeforeStateChange(ToolStateEnum newState)
		{
			return true;
		}

		public void EnterTool()
		{
			EnterToolInternal();
		}

		/// <summary>
		/// Order of lookup: explicit _toolShortcuts, then the cached menu for the current tool
		/// element (built on first use), otherwise null.
		/// </summary>
		public NavigationItem[] Shortcuts
		{
			get
			{
				if (_toolShortcuts!=null)
					return _toolShortcuts;
				if (_toolElement!=null)
				{
					IPMElementID elementId = (IPMElementID)_toolElement;
					string key = (string) elementId.ElementID;
					CreateContextMenu(key);
					if (_toolElementShortcuts.ContainsKey(key))
						return _toolElementShortcuts[key] as NavigationItem [];
				}
				return null;
			}
		}

		public virtual ShortCutVisualisationEnum ShortcutsVisualisation
		{
			get{return ShortCutVisualisationEnum.FlatHorizontalToolBar;}
		}

		public string SecurityServiceAlias
		{
			get{return string.Empty;}
		}

		public string RightToolCLRType
		{
			get{return string.Empty;}
		}

		public void AfterRightToolActivate()
		{
		}

		#endregion //IApplicationTool implemenation

		#region IConfigure implementation
		/// <summary>
		/// The caller's reference is replaced with the form's ToolContext only when the dialog
		/// returns OK.
		/// </summary>
		public bool Configure(ref ContextPropertyCollection toolContext)
		{
			AxBxTLToolContainerConfigureForm frm = new AxBxTLToolContainerConfigureForm();
			frm.ToolContext = toolContext;
			if (frm.ShowDialog() == DialogResult.OK)
			{
				toolContext = frm.ToolContext;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Always returns false.
		/// </summary>
		public virtual bool VerifyConfiguration(ref ContextPropertyCollection toolContext)
		{
			return false;
		}

		#endregion // IConfigure implementation

		/// <summary>
		/// Parses groups of the form {icon,title,eventName,eventValue}. For "{i1,Open,EC.X,5};{\-}"
		/// the first group yields an item titled "Open" tagged "EC.X,5", and the "\-" group adds
		/// nothing, so the result is the tool-name separator plus "Open". A group with other than
		/// four fields still adds a blank item, because nit is added before the field count is
		/// checked.
		/// </summary>
		private NavigationItem[] CreateShortCuts(string toolName, string ctxm)
		{
			if ((ctxm == null) || (ctxm.Length == 0))
				return null;

			IBxResource resource = (IBxResource)m_ifRegistry;
			ArrayList shortCuts = new ArrayList();
			try
			{
				NavigationItem parent = NavigationItem.CreateMenuItem(toolName, string.Empty);

				parent.IsSeparator = true;
				shortCuts.Add(parent);
				string thisCtxm = ctxm;
				int i = 0;
				int iStart, iEnd;
				iStart = thisCtxm.IndexOf("{");
				while (thisCtxm.Length > 0 && iStart > -1)
				{
					iEnd = thisCtxm.IndexOf("}");
					iStart++;
					string toParse = thisCtxm.Substring(iStart, iEnd-iStart);
					if (toParse.IndexOf("\\-") == -1) //No separator marker, add the item
					{
						NavigationItem nit = NavigationItem.CreateMenuItem(String.Empty, string.Empty);
						shortCuts.Add(nit);
						string[] ctxm_items = toParse.Split(',');
						if (ctxm_items.Length == 4)
						{
							string icon, title, eventName, eventValue;
							icon = ctxm_items[0];
							title = ctxm_items[1];
							eventName = ctxm_items[2];
							eventValue = ctxm_items[3];
							// A leading "<b>" in any case is removed, so "<B>Save" becomes "Save".
							if (title.Length > 3 && title.Substring(0, 3).ToLower() == "<b>")
							{
								title = title.Substring(3);
							}
							if (nit.IsSeparator)
								title = title.Substring(2);
							nit.Title = title;
							nit.Tag = eventName + "," + eventValue;
							nit.BeforeSelect += new CancelEventHandler(item_BeforeSelect);
							if (icon != null && icon.Length > 0)
							{
								// The icon is fetched by name from the registry's resource
								// service, wrapped from its handle and converted to a Bitmap.
								stdole.StdPicture ico = resource.GetPicture(icon, false);
								if (ico != null)
								{
									System.Drawing.Icon theIcon = System.Drawing.Icon.FromHandle(new System.IntPtr(ico.Handle));
									Image theImage = theIcon.ToBitmap();
									nit.Icon = theImage;
								}
							}
						}
					}

					// Skips the closing brace and the one character after it, which separates
					// groups.
					if (thisCtxm.Length >= (iEnd+2))
						thisCtxm = thisCtxm.Substring(iEnd+2);
					else
						thisCtxm = "";

					i++;
					iStart = thisCtxm.IndexOf("{");
				}
			}
			catch (Exception ex)
			{
				// After a parse error the items built so far are still returned.
				MessageBox.Show("Unable to parse the PMA context menu\n" + ctxm + "\nException: " + ex.Message, "Error parsing PMA Context Menu");
			}
			return (NavigationItem[])shortCuts.ToArray(typeof(NavigationItem));
		}

		/// <summary>
		/// Splits the "eventName,eventValue" tag back apart; a tag without exactly two parts, or a
		/// non-integer value, is ignored.
		/// </summary>
		private void item_BeforeSelect(object sender, CancelEventArgs e)
		{
			NavigationItem nit = (NavigationItem) sender;
			if (nit.Tag is string)
			{
				string toFire = (string) nit.Tag;
				string[] eventInfo = toFire.Split(',');
				if (eventInfo.Length == 2)
				{
					try
					{
						int eventValue = int.Parse(eventInfo[1]);
						FireEvent(eventInfo[0], eventValue);
					}
					catch
					{
						//do not want to squawk
					}
				}
			}
		}

		private void EnterToolInternal()
		{
			if (_autoconfigure)
			{
				PerformAutoconfiguration();
			}
			else
			{
				_toolShortcuts = CreateShortCuts(this.Name, _ctxm);
			}
		}
		
		/// <summary>
		/// Requires a non-null _toolContext. Steps: root view, find or create the tool element,
		/// possible close, record deactivation value, point CurrentTaskElement at the tool, copy
		/// the context, load agents, set IsNavigator then RootView, set up the model view for a new
		/// element, and activate.
		/// </summary>
		private void PerformAutoconfiguration()
		{
			string toolElementName = ToolId.ToString();

			bool newToolElement = false;
			IPMView rootView = GetRootView(true);
			if (rootView == null)
				throw new System.ApplicationException("Could not create the root view.");
			IPMElementContainer rootElementContainer = (IPMElementContainer)rootView;
			IPMViewEdit rootViewEdit = (IPMViewEdit)rootView;

			_toolElement = rootElementContainer.GetElementByID(toolElementName);
			if (_toolElement == null)
			{
				// The element id is the ToolId string, so the same tool finds its element again on
				// a later entry.
				_toolElement = rootViewEdit.CreateElement(null, "Na.PM.BaseElement.1", toolElementName, 0);
				CreateContextMenu(toolElementName);
				newToolElement = true;
			}
			else
			{
				// An existing element means a re-entry, which may close the active tool before the
				// new deactivation value is stored.
				CloseActiveToolConditionally();
			}
			// Recorded after CloseActiveToolConditionally so that its comparison sees the previous
			// entry's Guid.
			if (_toolContext.ContainsKey(AdvancedDeactivationToolContextValue))
				_advancedDeactivationValues[ToolId] = (System.Guid)_toolContext[AdvancedDeactivationToolContextValue].Value;
			
			// Set the root element to point the current task
			IPMElement rootElement = (IPMElement) rootView;
			rootElement.SetPropVal("CurrentTaskElement", toolElementName);
			
			//Set the PLAItemName
			if (_toolContext.ContainsKey("PLAItemName"))
			{
				IPMElementID elementId = (IPMElementID)_toolElement;
				elementId.Name = _toolContext["PLAItemName"].ValueAsString;
			}

			// If we have a new element we have to add all the properties
			SetPMAPropertiesFromContext(_toolElement, _toolContext);

			//Add the agents from the tool configuration
			if (_toolContext.ContainsKey(AgentsKey))
			{
				string agents = _toolContext[AgentsKey].ValueAsString;
				LoadAgents(rootView, agents);
			}

			//The following line is critical in allowing a BRIX tool container to drive an explorer geometry pane
			IsNavigator = true;
		    
			// Set up the root view to driven by the IBxDpcContext interface
			RootView = rootView;

			// For a new element we have to initiate the control
			if (newToolElement)
			{
				IPMView modelView = InitializeModelView(_toolElement);
				if (modelView!=null)
				{
					IBxESEventSource modelViewSource = (IBxESEventSource) modelView;
					modelViewSource.FireEvent("EC.WMJOBMODULE", 131, _toolElement); //EECE_WMJOBMODULE_DUMP

				}
			}
			ActivateItem(_toolElement);
		}

        /// <summary>
        /// Fires EC.PMEXPL code 409 with no event info.
        /// </summary>
        public void CloseActiveTool()
        {
            FireEvent("EC.PMEXPL", 409, null);
        }


		/// <summary>
		/// Also renames the tool element to the PLAItemName display value or "Context Menu";
		/// without _CTXM nothing is cached, so the rename repeats on the next call. Needs
		/// _toolElement to be set.
		/// </summary>
		private void CreateContextMenu(string toolId)
		{
			if (_toolElementShortcuts.Contains(toolId))
				return;
			string name = "Context Menu";
			if (ToolContext!=null && ToolContext.ContainsKey("PLAItemName"))
				name = ToolContext["PLAItemName"].DisplayValue;
			((IPMElementID)_toolElement).Name = name;
			if (ToolContext!=null && ToolContext.ContainsKey("_CTXM"))
			{
				string ctxm = (string) ToolContext["_CTXM"].Value;
				_toolElementShortcuts.Add(toolId, CreateShortCuts(name, ctxm));
			}
		}


		/// <summary>
		/// Acts only when advanced deactivation is on; it then closes when _CLOSEPMATOOL is true or
		/// the deactivation Guid differs from the last recorded one.
		/// </summary>
		private void CloseActiveToolConditionally()
		{
			//If we have advanced deactivation disabled, then there is nothing we should do
			if ((!_toolContext.ContainsKey(AdvancedDeactivationKey)) ||
				((!(bool)_toolContext[AdvancedDeactivationKey].Value)))
					return;

			//need two condition to perform a close
			//1 - the tool has to be explicitly configured to close the active tool
			//2 - there is advanced deactivation set and the advanced deactivation value has changed
			bool closeTool = false;
			if ((_toolContext.ContainsKey(ClosePMAToolKey)) && (bool)_toolContext[ClosePMAToolKey].Value)
				closeTool = true;
			if ((closeTool) || (HasAdvancedDeactivationValueChanged()))
				closeTool = true;
			if (closeTool)
			{
				//We need to activate the item that is going to be reactivated when the item is closed
				//otherwise the handler for PMEXPL.CLOSE_ACTIVETOOL will get fired, will close the tool
				//but then the tool will not be "re-entered" because it still has focus
				ActivateItem(_toolElement);
				CloseActiveTool();
			}
		}

		/// <summary>
		/// The previous value defaults to Guid.Empty, so with no stored entry any non-empty Guid in
		/// the context counts as a change.
		/// </summary>
		private bool HasAdvancedDeactivationValueChanged()
		{
			System.Guid lastAdvancedDeactivationValue = System.Guid.Empty;
			if (_advancedDeactivationValues.ContainsKey(ToolId))
				lastAdvancedDeactivationValue = (System.Guid) _advancedDeactivationValues[ToolId];
			if ((_toolContext.ContainsKey(AdvancedDeactivationToolContextValue)) &&
				((System.Guid)_toolContext[AdvancedDeactivationToolContextValue].Value != lastAdvancedDeactivationValue))
				return true;
			return false;
		}

		/// <summary>
		/// When the root view is missing, creates the package and view with the standard agents,
		/// the empty element, and the ConnectionType and UserName properties if a desktop
		/// controller is known.
		/// </summary>
		private IPMView GetRootView(bool createIfNotExists)
		{
			IPMView view = GetView(RootViewId, false, false);
			if (view==null)
			{
				view = GetView(RootViewId, true, true);
				IPMViewEdit viewEdit = (IPMViewEdit)view;
				_emptyElement = viewEdit.CreateElement(null, "Na.PM.BaseElement.1", "___emptyElement", 0);

				if (DesktopController != null)
				{
					IPMElement rootElement = (IPMElement) view;
					//Set the Datacentric context property in the Root View
					rootElement.SetPropVal("ConnectionType", DesktopController.ConnectionType.ToString());
					//Set the UserName in the Root View
					rootElement.SetPropVal("UserName", DesktopController.UserInfo.UserName);
				}
			}
			return view;
		}

		private bool HasView(IPMViewContainer package, string viewName)
		{
			if ((m_ifModelManager == null) || (package == null))
				return false;
			return HasMember(package.Views, viewName);
		}

		/// <summary>
		/// A linear scan with a case-sensitive string.Compare; a null or empty dictionary, or no
		/// model manager, gives false, and the loop stops after dict.Count items.
		/// </summary>
		private bool HasMember(IPMDictionary dict, string key)
		{
			if (m_ifModelManager == null)
				return false;
			if ((dict == null) || (dict.Count == 0))
				return false;
			System.String vidKey = null;
			IPMDictionaryIterator dictIt = dict.Enumerate();
			bool found = false;
			int i = 0;
			object vValue = dictIt.GetFirstItem(ref vidKey);
			while ((vValue != null) && !found && i<dict.Count)
			{
				if (string.Compare(vidKey, key) == 0)
					found = true;
				i++;
				dictIt.GetNextItem(ref vidKey);
			}
			return found;
		}

		/// <summary>
		/// Exceptions while looking up the package or view are swallowed and treated as absent. A
		/// newly created view gets _SWTOOLHEAD set to false and, when asked, the editor,
		/// configuration and dispatch agents in that order.
		/// </summary>
		private IPMView GetView(string viewName, bool createIfNotExists, bool addStandardAgents)
		{
			IPMViewContainer package = null;
			IPMView view = null;
			// Get the BRIXDB tool package
			try
			{
				if (HasPackage(PMAPackageName))
					package = m_ifModelManager.get_Package(PMAPackageName);
			}
			catch{}

			if ((package == null) && createIfNotExists)
			{
				package = m_ifModelManager.CreatePackage(PMAPackageName);
			}
			if (package==null)
				return null;

			// Now we have the package, get the database view
			try
			{
				if (HasView(package, viewName))
					view = package.get_View(viewName);
			}
			catch{}

			if ((view==null) && createIfNotExists)
			{
				view = package.CreateView(viewName, viewName);
				IPMElement viewEl = (IPMElement)view;
				viewEl.SetPropVal("_SWTOOLHEAD", false);
				
				if (addStandardAgents)
				{
					LoadAgent(view, "BxEX.EditorAgent.1");
					LoadAgent(view, "BxEX.ConfigurationAgent.1");
					LoadAgent(view, "BxPM.DispatchAgent.1");
				}
			}
			return view;
		}

		/// <summary>
		/// Each context property becomes an element property; "&lt;key&gt;DisplayValue" is written
		/// only when the display text differs, e.g. key "Deck" with value "3" and display "Main
		/// deck" also sets "DeckDisplayValue".
		/// </summary>
		private void SetPMAPropertiesFromContext(IPMElement el, ContextPropertyCollection tc)
		{
			foreach (System.Collections.DictionaryEntry de in tc)
			{
				ContextProperty p = (ContextProperty)de.Value;
				el.SetPropVal(p.Key, p.Value);
				if (p.DisplayValue != p.ValueAsString)
					el.SetPropVal(p.Key + "DisplayValue", p.DisplayValue);
			}
		}

		/// <summary>
		/// The reverse of SetPMAPropertiesFromContext: element properties not in the context are
		/// added, and existing ones are updated.
		/// </summary>
		private void GetPMAPropertiesFromContext(IPMElement el, ContextPropertyCollection tc)
		{
			//We need to update the conext collection with the current values of properties in the VCC
			string key = null;
			IPMDictionary vcProperties = el.Properties;
			IPMDictionaryIterator dictIter = vcProperties.Enumerate();
			for (int i = 0; i<dictIter.CountItems; i++)
			{
				IPMProperty vcProp;
				if (i == 0)
					vcProp = (IPMProperty) dictIter.GetFirstItem(ref key);
				else
					vcProp = (IPMProperty) dictIter.GetNextItem(ref key);

				// "…DisplayValue" properties are read together with their base key, so they are
				// skipped here.
				if (key.EndsWith("DisplayValue")) //Handled when we hit the base value (e.g. it is a system property)
					continue;
				IPMProperty vcPropDV = (IPMProperty) vcProperties.Item(key + "DisplayValue");
				string displayValue;
				if (vcPropDV!=null)
					displayValue = vcPropDV.varValue.ToString();
				else
					displayValue = null;

				//See if it is already in the context
				if (tc.Contains(key))
				{
					ContextProperty origVal = tc[key];
					ContextProperty chkVal = new ContextProperty("dummy", vcProp.varValue);
					// The value is replaced only when the types match and the strings differ
					// ignoring case; on a type mismatch or an equal value, only the display value
					// may change.
					if (!((origVal.Type != chkVal.Type) || (string.Compare(origVal.ValueAsString,chkVal.ValueAsString,true)==0)))
					{
						tc[key].Value = vcProp.varValue;
						if (displayValue!=null)
							tc[key].DisplayValue = displayValue;
					}
					else
					{
						//The value is the same as it was originally, but check the display values
						if (displayValue!=null)
						{
							if (string.Compare(origVal.DisplayValue,displayValue,true) != 0)
							{
								tc[key].DisplayValue = displayValue;
							}
						}
					}
				}
				else
				{
					ContextProperty cp = new ContextProperty(key, vcProp.varValue);
					if (displayValue!=null)
						cp.DisplayValue = displayValue;
					tc[key] = cp;
				}
			}
		}


		/// <summary>
		/// Splits on commas; LoadAgent trims each name and skips empty ones.
		/// </summary>
		private void LoadAgents(IPMView view, string agents)
		{
			//Put the agents in the view too
			if ((view == null) || (agents == null) || (agents.Length == 0))
				return;
			string[] loadAgents = agents.Split(',');
			foreach(string agent in loadAgents)
				LoadAgent(view, agent);
			
		}

		/// <summary>
		/// Adds and activates an agent only if the view lacks it; a failure is reported for that
		/// agent and the remaining agents still load.
		/// </summary>
		private void LoadAgent(IPMView view, string agent)
		{
			if ((view == null) || (agent == null) || (agent.Length == 0))
				return;
			agent = agent.Trim();
			try
			{
				IPMDictionary viewAgents = view.ViewAgents;
				IPMViewEdit viewEdit = (IPMViewEdit)view;
				if (viewAgents.Item(agent) == null)
				{
					viewEdit.AddViewAgent(agent);
					viewEdit.ActivateViewAgent(agent);
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Failed to activate the agent: " + agent + ". Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Runs only when _MODELVIEW is set. It gets or creates that view, adds a proxy element "!"
		/// plus the view name under the tool element, links it to the model view with BubbleEvents
		/// off, and loads _AGENTSMV agents into it.
		/// </summary>
		private IPMView InitializeModelView(IPMElement ifElement)
		{
			// Check if we have a specific model view defined in the Tool Context
			if (!_toolContext.ContainsKey(ModelViewKey))
				return null;

			string modelViewName = _toolContext[ModelViewKey].ValueAsString;
			IPMView ifView = GetView (modelViewName, true, false);

			// Create the proxy and link
			IPMView ifBaseView = ifElement.GetView();
			IPMViewEdit ifViewEdit = (IPMViewEdit)ifBaseView;

			// The proxy name needs to be well known
			string ifProxyName = "!" + modelViewName;
			
			// Create the proxy
			IPMElementProxy ifProxy = (IPMElementProxy) ifViewEdit.CreateElement(ifElement, "Bx.PM.ElementProxy", ifProxyName, 0);
			IPMElementID elId = (IPMElementID) ifProxy;
			elId.Name = ifProxyName;
			IPMVisual ifVisual = (IPMVisual) ifProxy;
			ifVisual.EditorClass = "BxPM.LinkElementEditorCtrl.1";
			// Link it to the view
			ifProxy.LinkedElement = (IPMElement) ifView;
			ifProxy.BubbleEvents = 0;

			// Check for agents too
			if (_toolContext.ContainsKey(AgentsMVKey))
			{
				string agents = _toolContext[AgentsMVKey].DisplayValue;
				LoadAgents(ifView, agents);
			}
			
			return ifView;
		}

		/// <summary>
		/// Any existing file is deleted first; if the package cannot be found, nothing is written.
		/// </summary>
		private void DumpPMAPAckage(string fileName)
		{
			if (File.Exists(fileName))
				File.Delete(fileName);
			IPMViewContainer package = null;
			try
			{
				package = m_ifModelManager.get_Package(PMAPackageName);
			}
			catch{}
			if (package==null)
				return;
			IBxXMLTransform XMLPMAParser = new Interop.BxXML.BxXMLPMAParserClass();
			XMLPMAParser.SaveXMLFile(fileName, package);
		}

		/// <summary>
		/// The guard stops a second manager from being created; the three event categories
		/// registered here are the ones this class fires.
		/// </summary>
		private void InitialisePMA()
		{
			if (m_ifModelManager != null)
				return;
			try
			{
				IPMModelManagerProxy ifManagerProxy = new Interop.NaPMManager.NaPMModelManagerProxyClass();
				m_ifModelManager = ifManagerProxy.GetModelManager(null);
				ifManagerProxy.AddEventCategory("EC.PMEXPL");
				ifManagerProxy.AddEventCategory("PM.NAVIGATOR");
				ifManagerProxy.AddEventCategory("EC.WMJOBMODULE");
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Unable to initialize the PMA in BRIX COM. Ensure that you have BRIX COM 01a or later installed\nException: " + ex.Message, "Fatal Error initializing BRIX COM");
			}
		}

		/// <summary>
		/// Reuses a "Registry" service that is already registered; otherwise it creates one, adds
		/// the application domains, registers it for other clients and sets the icon directory when
		/// configured.
		/// </summary>
		private void InitialiseBRIX()
		{
            // Create the BRIX framework object
			try
			{
				if (m_ifServiceProvider != null)
					return;
				m_ifServiceProvider = new Interop.BxServiceProvider.BxBAServiceProviderClass();

				IBxServiceRegister ifServiceRegister = (IBxServiceRegister)m_ifServiceProvider;

				if (ifServiceRegister.IsServiceRegistered("Registry"))
				{
					m_ifRegistry = (IBxRegistry) m_ifServiceProvider.get_Service("Registry");
				}
				else
				{
					// Create the registry service
					m_ifRegistry = new Interop.BxRegistry.BxRegistryServiceClass();
					// Initialize registry
					IBxRegistrySetup ifRegistrySetup = (IBxRegistrySetup)m_ifRegistry;
					// Register the application domains so we can look at the standard
					// databinding information
					NameValueCollection nvc = BxContext.GetBxRegistryDomains();
					foreach (string key in nvc)
					{
						ifRegistrySetup.AddApplicationDomain(key, nvc[key]);
					}
					// Register our registry service for other clients
					ifServiceRegister.RegisterServiceInstance("Registry", "Bx.RegistryService", m_ifRegistry);

					string valString = m_ifRegistry.GetString("Directories", "IconDir", "");
					if (valString.Length > 0)
					{
						IBxResourceSetup ifResourceSetup = (IBxResourceSetup)m_ifRegistry;
						ifResourceSetup.IconDir = valString;
					}
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Unable to initialize BRIX COM. Ensure that you have BRIX COM 01a or later installed\nException: " + ex.Message, "Fatal Error initializing BRIX COM");
			}
		}

		/// <summary>
		/// The IsDisposed guard means finalisation runs once, and base.Dispose runs even if
		/// FinaliseCOMToolContainer throws.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			if (!IsDisposed) 
			{
				try 
				{
					FinaliseCOMToolContainer();
				} 
				finally 
				{
					base.Dispose(disposing);
				}
            }
        }
	}
}
