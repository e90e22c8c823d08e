namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// Status bar update interface.
	/// </summary>
	public interface IExplorerForm
	{
		/// <summary>
		/// Title of the window that hosts the explorer.
		/// </summary>
		string WindowTitle { get; set; }
		/// <summary>
		/// Text shown in that window's status bar.
		/// </summary>
		string StatusText { get; set; }
	}
}
