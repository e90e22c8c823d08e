using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     User preferences for presentation.
/// </summary>
public interface IPresentationPreferences
{
#region properties

	/// <summary> Gets the output view font family. </summary>
	/// <value>The output view font family.</value>
	string? OutputViewFontFamily { get; }

	/// <summary> Gets the output view font size. </summary>
	/// <value>The output view font size.</value>
	double OutputViewFontSize { get; }

	/// <summary>
	///     Gets or sets the scale of the <see cref="ShellWindow" />.
	/// </summary>
	/// <value>The scale.</value>
	double ShellWindowScale { get; set; }

	/// <summary> Gets the RSS feed. </summary>
	/// <value>The RSS feed.</value>
	string StatusListFeedUri { get; }

	/// <summary> Gets the status list URI. </summary>
	/// <value>The status list URI.</value>
	string StatusListUri { get; }
	#endregion properties
}
