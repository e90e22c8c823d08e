using System;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     Status list item.
/// </summary>
public class StatusListItem
{
#region properties

	/// <summary> Gets or sets the description of item.  </summary>
	/// <value> The description property. </value>
	public string Description { get; set; }

	/// <summary> Gets or sets the link. </summary>
	/// <value>The link.</value>
	public string Link { get; set; }

	/// <summary> Gets or sets the time.</summary>
	/// <value>The time.</value>
	public DateTime Time { get; set; }

	/// <summary> Gets or sets the title of the item. </summary>
	/// <value>The title of the item.</value>
	public string Title { get; set; }
#endregion

#region methods

	/// <summary> Returns a <see cref="System.String" /> that represents this instance. </summary>
	/// <returns> A<see cref="System.String" /> that represents this instance. </returns>
	public override string ToString()
	{
		// Renders the title followed by the day, abbreviated month and year in parentheses; the
		// month name follows the current culture.
		return string.Format("{0} ({1:dd MMM yyyy})", this.Title, this.Time);
	}
	#endregion
}
