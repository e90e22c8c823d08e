namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     Interface for all bex dialog windows.
/// </summary>
public interface IDialogWindow
{
	/// <summary>
	///     Gets or sets the data context.
	/// </summary>
	/// <value>The data context.</value>
	object DataContext { get; set; }

	/// <summary>
	///     Closes this instance.
	/// /// </summary>
	void Close();

	/// <summary>
	///     Configures the content.
	/// </summary>
	/// <param name="view">The view.</param>
	void ConfigureContent(object view);

	/// <summary>
	///     Shows this instance as a dialog box.
	/// </summary>
	/// <returns>
	///     A value that signifies how a window was closed by the user.
	/// </returns>
	bool? ShowDialog();

	/// <summary>
	///     Shows this instance.
	/// /// </summary>
	void Show();
}
