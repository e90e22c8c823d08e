/*
 * Collects a vessel ID and a workspace name in a dialog whose outcome is reported through
 * DialogResult, and can check them before accepting. The constructor binds the window to a new
 * view model and refreshes its vessel and workspace lists, so the vessel combo box has choices as
 * soon as it opens. Enter in a text field goes through the same OK handler as the button, so both
 * paths share one validation, while Escape and Cancel end the dialog with a false result. Callers
 * set VesselRoot and CheckExist before showing it and read SelectedVessel and WorkspaceName after
 * it returns true.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls;

public partial class DirectoryWindow : Window
{
	private ApplicationMenuViewModel appView = new ApplicationMenuViewModel();

	/// <summary>
	/// When false, or when VesselRoot is blank, OK skips the character and existence checks and
	/// accepts at once.
	/// </summary>
	public bool CheckExist { get; set; } = true;

	public string SelectedVessel
	{
		get
		{
			return cmbVesselID.Text;
		}
		set
		{
			cmbVesselID.Text = value;
		}
	}

	public string WorkspaceName
	{
		get
		{
			return txtWorkspaceName.Text;
		}
		set
		{
			txtWorkspaceName.Text = value;
		}
	}

	public string VesselRoot { get; set; }

	public DirectoryWindow()
	{
		InitializeComponent();
		base.DataContext = appView;
		appView.UpdateVesselsAndWorkspaceInfo();
	}

	private void CmbVesselID_OnTextChanged(object sender, TextChangedEventArgs e)
	{
		try
		{
			if (!string.IsNullOrEmpty(cmbVesselID.Text))
			{
				appView.VesselCollection.Contains(cmbVesselID.Text);
			}
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
		}
	}

	private void Text_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			// Enter submits only when both fields hold non-blank text; otherwise the key is left
			// unhandled.
			if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(cmbVesselID.Text) && !string.IsNullOrWhiteSpace(txtWorkspaceName.Text))
			{
				e.Handled = true;
				BtnOk_OnClick(this, null);
			}
			else if (e.Key == Key.Escape)
			{
				e.Handled = true;
				base.DialogResult = false;
			}
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
		}
	}

	private void BtnOk_OnClick(object sender, RoutedEventArgs e)
	{
		if (CheckExist && !string.IsNullOrWhiteSpace(VesselRoot))
		{
			if (PluginWorkspace.HasIllegalFileCharacters(SelectedVessel))
			{
				MessageBox.Show("Selected VesselID contain invalid characters. Please choose a different name.", "Illegal character", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			if (PluginWorkspace.HasIllegalFileCharacters(WorkspaceName))
			{
				MessageBox.Show("The workspace name contains invalid characters. Please choose a different name.", "Illegal character", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			// The three parts join into one path, e.g. root C:\Ships, vessel V1 and name WS give
			// C:\Ships\V1\WS; a folder already there blocks acceptance.
			if (Directory.Exists(Path.Combine(VesselRoot, SelectedVessel, WorkspaceName)))
			{
				MessageBox.Show("Please use another name, or delete existing workspace.", "Workspace already exists", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
		}
		base.DialogResult = true;
	}

	private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
	{
		base.DialogResult = false;
	}
}
