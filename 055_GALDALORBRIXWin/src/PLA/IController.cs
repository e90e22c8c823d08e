using System;
using System.Data;
using GALDALOR.BRIX.Basis;


namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// This interface represents an assistant that communicates with the desktop and directs the 
	/// tool in a standard way.
	/// </summary>
	public interface IController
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
        /// All tools are initialised.
        /// </summary>
        /// <param name="toolState"></param>
        /// <param name="toolContext"></param>
        /// <param name="desktopController"></param>
        void Initialise(Guid toolId, ToolStateEnum toolState, ContextPropertyCollection toolContext, IDesktopController desktopController);

		/// <summary>
		/// Return value lets the tool refuse to be left.
		/// </summary>
		bool Leave();

		/// <summary>
		/// Return value lets the tool refuse activation; AfterEnter follows only on success.
		/// </summary>
		bool BeforeEnter();

		void AfterEnter();

		/// <summary>
		/// Returns whether the tool accepted the new state.
		/// </summary>
		bool ChangeState(ToolStateEnum newState);

		DataViewManager DataViewManager {get;}

		DataSet DataSet {get;}
	}
}
