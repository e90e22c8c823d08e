using System;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// Base for the controllers of ICtrlTool tools: keeps the context, state and desktop handed over
	/// at Initialise; a controller with data overrides DataSet.
	/// </summary>
	public class ControllerBase : IController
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

		public virtual void Initialise(Guid toolId, ToolStateEnum toolState, ContextPropertyCollection toolContext, IDesktopController desktopController)
		{
			_toolId = toolId;
			_toolState = toolState;
			_toolContext = toolContext;
			_desktopController = desktopController;
		}

		public virtual bool Leave() { return true; }

		public virtual bool BeforeEnter() { return true; }

		public virtual void AfterEnter() { }

		/// <summary>
		/// A controller accepts every state by default.
		/// </summary>
		public virtual bool ChangeState(ToolStateEnum newState)
		{
			_toolState = newState;
			return true;
		}

		/// <summary>
		/// A view manager over the controller's data set, or null when it has none.
		/// </summary>
		public virtual DataViewManager DataViewManager
		{
			get { return DataSet == null ? null : DataSet.DefaultViewManager; }
		}

		public virtual DataSet DataSet { get { return null; } }
	}
}
