/*
 * Lets the user choose where a 3docx export will be saved and passes tree selections on to the
 * bound view model. The save dialog only writes the chosen path into the source box, and failures
 * while browsing are logged rather than shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using log4net;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls;

public partial class ExportOcxView : UserControl
{
	public ExportOcxView()
	{
		InitializeComponent();
	}

	private void Button_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = "Export To OCX File";
			saveFileDialog.ValidateNames = true;
			saveFileDialog.Filter = "OCX files (*.3docx)|*.3docx;";
			SaveFileDialog saveFileDialog2 = saveFileDialog;
			if (saveFileDialog2.ShowDialog(Application.Current.MainWindow) == true && !string.IsNullOrEmpty(saveFileDialog2.FileName))
			{
				txtSource.Text = saveFileDialog2.FileName;
			}
		}
		catch (Exception ex)
		{
			LogManager.GetLogger("ImportData").Error("Fail to browse for file", ex);
		}
	}

	/// <summary>
	/// Nodes that are not ImportDataTreeNodeViewModel are set as null, clearing the selection; any
	/// other DataContext is ignored.
	/// </summary>
	private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
	{
		if (base.DataContext is ExportOcxViewModel exportOcxViewModel)
		{
			exportOcxViewModel.SelectedItem = e.NewValue as ImportDataTreeNodeViewModel;
		}
	}
}
