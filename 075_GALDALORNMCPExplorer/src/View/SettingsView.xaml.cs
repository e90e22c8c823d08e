/*
 * Drives a settings screen hosted as a tool. On entry it hooks the SQL Server password callback
 * and loads view-model data from the configuration file, system settings and database, and on
 * leaving it saves. Tab pages are selected or disabled by header text, and hyperlinks open through
 * an external process.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace GALDALOR.NMCP.Explorer.View
{
	/// <summary>
	/// Interaction logic for SettingsView.xaml
	/// </summary>
	public partial class SettingsView : MVVMTool
	{
		#region constructor
		public SettingsView()
		{
			InitializeComponent();
		}
		#endregion

		private void HyperLinkNavigate(object sender, RequestNavigateEventArgs e)
		{
			// With no usable URI there is nothing to open, so the event is left unhandled.
			if (e == null || e.Uri == null || string.IsNullOrEmpty(e.Uri.AbsoluteUri))
			{
				return;
			}
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			// Marking it handled stops the hyperlink from also navigating on its own.
			e.Handled = true;
		}

		#region Override
		public override bool BeforeLeave()
		{
			// auto save before leave.
			(DataContext as SettingsViewModel)?.SaveChanges();
			return base.BeforeLeave();
		}

		public override void EnterTool()
		{
			var vm = DataContext as SettingsViewModel;
			if (vm != null)
			{
				// Subscribed before the loads run, so the handler is in place if any of them
				// raises it.
				vm.SqlServerSettings.PasswordInitiated += Context_PasswordInitiated;
				vm.LoadDataFromConfigurationFile();
				vm.LoadDataFromSystemSettings();
				vm.LoadDataFromDatabase();
			}
			base.EnterTool();
		}

		private void Context_PasswordInitiated()
		{
			if (SqlServerSettings_View.DataContext is SqlServerSettingsViewModel vm)
			{
				// WPF's PasswordBox.Password cannot be data-bound, so it is copied in directly.
				SqlServerSettings_View.PWBox.Password = vm.DatabasePassword;
			}
		}
		#endregion

		public override void SwitchToPage(string pageName)
		{
			if (string.IsNullOrEmpty(pageName))
			{
				return;
			}
			try
			{
				foreach (TabItem tabItem in TabPages.Items)
				{
					// Exact, case-sensitive match on the header text; the first match wins, and no
					// match leaves the selection as it was.
					if (tabItem.Header.ToString() == pageName)
					{
						TabPages.SelectedItem = tabItem;
						break;
					}
				}
			}
			catch (System.Exception ex)
			{
				new Logger().Error(typeof(SettingsView), "Error switching to page:" + pageName, ex);
			}
		}

		/// <summary>
		/// Disables the specified pages by name.
		/// </summary>
		/// <param name="pageNames">An array of page names to disable.</param>
		public override void DisablePages(params string[] pageNames)
		{
			try
			{
				foreach (var pageName in pageNames)
				{
					// Find the TabItem matching the page name.
					var tabItem = TabPages.Items.Cast<TabItem>()
						.Where(tab => tab.Header.ToString() == pageName)
						.FirstOrDefault();

					// Names with no matching tab are skipped without error.
					if (tabItem != null)
					{
						tabItem.IsEnabled = false;
					}
				}
			}
			catch (System.Exception ex)
			{
				new Logger().Error(typeof(SettingsView), "Error disabling pages.", ex);
			}
		}
	}
}
