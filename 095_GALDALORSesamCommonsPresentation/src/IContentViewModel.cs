using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     Interface for all view models used for the presentation of <see cref="ModelObject" />s.
/// </summary>
public interface IContentViewModel
{
	ImageSource Icon { get; }

	/// <summary>
	///     Gets a value indicating whether this instance is active.
	/// </summary>
	bool IsActive { get; }

	/// <summary>
	///     Returns the titel of the content.
	/// </summary>
	string Title { get; }
}
