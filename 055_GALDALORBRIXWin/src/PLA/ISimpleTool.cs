using System;
using GALDALOR.BRIX.Basis;


namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// This interface represents an assistant that communicates with the desktop and directs the 
	/// tool in a standard way. This is a simple use of the ITool interface, used where the tool only has
	/// one context, and thus can use internal means to apply states and unify between client types.
	/// </summary>
	public interface ISimpleTool : ITool
	{
		/// <summary>
		/// Tool context is a generic, serializable properties object that can be used to communicate state between the
		/// controller and the tool.
		/// </summary>
		ContextPropertyCollection ToolContext { get; set;}

		/// <summary>
		///Preference keys that can be the set of keys that the user can manipulate from the UserIface form.
		/// </summary>
		string[] UserPreferenceKeys { get;}

		/// <summary>
		/// Returns the current ToolState.
		/// </summary>
		ToolStateEnum ToolState { get;}

		/// <summary>
		/// Returns the IDesktopController for this tool.
		/// </summary>
		IDesktopController DesktopController {get;}

		/// <summary>
		/// Returns the tool id that the desktop uses to identify this tool in the case of multi-instancing
		/// of tools in a desktop (pane ids etc.).
		/// </summary>
		Guid ToolId {get;}

		/// <summary>
		/// Unlike IController this returns whether initialisation succeeded.
		/// </summary>
		bool Initialise(Guid toolId, ToolStateEnum toolState, ContextPropertyCollection toolContext, IDesktopController desktopController);

		bool ChangeState(ToolStateEnum newState);
	}
}
