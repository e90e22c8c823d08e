using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// Base for tools with one context: keeps the context, state and desktop handed over at
	/// Initialise and runs state changes through the two-phase Before/After calls.
	/// </summary>
	public class SimpleToolBase : UserControl, ISimpleTool, IConfigure
	{
		private ContextPropertyCollection _toolContext;
		private ToolStateEnum _toolState = ToolStateEnum.ReadOnly;
		private IDesktopController _desktopController;
		private Guid _toolId;

		public virtual ContextPropertyCollection ToolContext
		{
			get { return _toolContext; }
			set { _toolContext = value; }
		}

		public virtual string[] UserPreferenceKeys { get { return new string[0]; } }

		public ToolStateEnum ToolState { get { return _toolState; } }

		public IDesktopController DesktopController { get { return _desktopController; } }

		public Guid ToolId { get { return _toolId; } }

		public virtual bool Initialise(Guid toolId, ToolStateEnum toolState, ContextPropertyCollection toolContext, IDesktopController desktopController)
		{
			_toolId = toolId;
			_toolState = toolState;
			_toolContext = toolContext;
			_desktopController = desktopController;
			return true;
		}

		/// <summary>
		/// The state changes only when BeforeStateChange agrees; AfterStateChange follows it.
		/// </summary>
		public virtual bool ChangeState(ToolStateEnum newState)
		{
			if (!BeforeStateChange(newState))
				return false;
			_toolState = newState;
			AfterStateChange();
			return true;
		}

		public virtual void EnterTool() { }

		public virtual bool BeforeLeave() { return true; }

		public virtual void AfterLeave() { }

		public virtual bool BeforeStateChange(ToolStateEnum newState) { return true; }

		public virtual void AfterStateChange() { }

		public virtual NavigationItem[] Shortcuts { get { return new NavigationItem[0]; } }

		public virtual ShortCutVisualisationEnum ShortcutsVisualisation { get { return ShortCutVisualisationEnum.FlatHorizontalToolBar; } }

		public virtual string SecurityServiceAlias { get { return string.Empty; } }

		public virtual string RightToolCLRType { get { return string.Empty; } }

		public virtual void AfterRightToolActivate() { }

		/// <summary>
		/// A tool with nothing to configure accepts the context as it is.
		/// </summary>
		public virtual bool Configure(ref ContextPropertyCollection toolContext) { return true; }

		/// <summary>
		/// Logs for this tool's desktop user.
		/// </summary>
		protected void LogException(string prefix, string message, Exception e, System.Diagnostics.TraceSwitch traceSwitch, bool logStackTrace)
		{
			PLACommon.LogException(prefix, message, e, _desktopController, traceSwitch, logStackTrace);
		}

		public virtual bool VerifyConfiguration(ref ContextPropertyCollection toolContext) { return true; }
	}
}
