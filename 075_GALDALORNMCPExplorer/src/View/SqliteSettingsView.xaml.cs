using System.Windows.Controls;

namespace GALDALOR.NMCP.Explorer.View
{
	/// <summary>
	/// Interaction logic for SqliteSettingsView.xaml
	/// </summary>
	public partial class SqliteSettingsView : UserControl
	{
		/// <summary>
		/// File panel with no code-behind logic of its own.
		/// </summary>
		public SqliteSettingsView()
		{
			InitializeComponent();
		}
	}
}
