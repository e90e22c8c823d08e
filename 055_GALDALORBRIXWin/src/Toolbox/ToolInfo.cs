using System;
using System.Web;
using System.Web.SessionState;
using GALDALOR.BRIX.Basis;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	#region ToolInfo

	/// <summary>
	/// This is a helper class holding a tool in the ToolBox together with
	/// its control, controller and context.
	/// </summary>
	internal class ToolInfo
	{
		public Control					UserControl				= null;
		public ITool					Tool					= null;
		public ISimpleTool				SimpleTool				= null;
		public ICtrlTool				CtrlTool				= null;
		public Guid						ToolId					= Guid.Empty;
		public IController				Controller				= null;
		/// <summary>
		/// Defaults to true, so the controller is initialised unless set otherwise.
		/// </summary>
		public bool						InitialiseController	= true;
		public ContextPropertyCollection ToolContext			= null;

		public ToolInfo()
		{
		}
	}

	#endregion
}
