namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// This interface represents an assistant that communicates with the desktop and directs the 
	/// tool in a standard way.
	/// </summary>
	public interface ITool
	{

		/// <summary>
		/// Leave and state changes are two-phase: the Before call can veto by returning false, the
		/// After call runs only once the change has happened.
		/// </summary>
		void EnterTool();

		bool BeforeLeave();

		void AfterLeave();

		bool BeforeStateChange(ToolStateEnum newState);

		void AfterStateChange();

		NavigationItem[] Shortcuts { get;}

		ShortCutVisualisationEnum ShortcutsVisualisation { get;}

		string SecurityServiceAlias { get;}

		string RightToolCLRType { get;}

		void AfterRightToolActivate();
	}
}
