namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// A tool that is directed by an IController.
	/// </summary>
	public interface ICtrlTool : ITool
	{
		IController Controller { get; set;}

		/// <summary>
		/// Result reports whether the tool could start with its controller.
		/// </summary>
		bool Initialise();
	}
}
