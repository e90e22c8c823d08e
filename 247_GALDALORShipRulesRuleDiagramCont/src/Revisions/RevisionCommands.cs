using System.Windows.Input;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.Revisions
{
	/// <summary>
	/// Contains the commands for handling revisions.
	/// </summary>
	public class RevisionCommands
	{
		/// <summary>
		/// These are only identities; the windows that bind these commands supply what they do.
		/// </summary>
		public static RoutedCommand AddRevision = new RoutedCommand();
		public static RoutedCommand EditCurrent = new RoutedCommand();
		public static RoutedCommand RemoveCurrent = new RoutedCommand();

	}
}
