/*
 * Lets the user browse for one or more XML or workspace files to import and writes them into the
 * source box as one semicolon-separated string. Failures while browsing are logged under the
 * ImportData logger.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using log4net;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls;

public partial class ImportDataView : UserControl
{
	public ImportDataView()
	{
		InitializeComponent();
	}

	private void Button_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Import data";
			openFileDialog.Multiselect = true;
			openFileDialog.ValidateNames = true;
			openFileDialog.Filter = "Known files (*.xml,*.nhx)|*.xml;*.nhx|Xml files (*.xml)|*.xml|Workspace files (*.nhx)|*.nhx|All Files (*.*)|*.*";
			OpenFileDialog openFileDialog2 = openFileDialog;
			if (openFileDialog2.ShowDialog(Application.Current.MainWindow) == true)
			{
				// Clears the list selection before the chosen paths are written; picking paths A
				// and B gives "A;B" once the trailing semicolon is trimmed.
				lstWS.SelectedIndex = -1;
				StringBuilder stringBuilder = new StringBuilder();
				string[] fileNames = openFileDialog2.FileNames;
				foreach (string newLine in fileNames)
				{
					stringBuilder.Append(newLine + ";");
				}
				txtSource.Text = stringBuilder.ToString().TrimEnd(';');
			}
		}
		catch (Exception ex)
		{
			LogManager.GetLogger("ImportData").Error("Fail to browse for file", ex);
		}
	}
}
