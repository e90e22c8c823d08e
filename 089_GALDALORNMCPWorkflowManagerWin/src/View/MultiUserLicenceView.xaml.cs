/*
 * Modal window that records which of two options the user picked, so a caller shows it with
 * ShowDialog and reads SelectedOption only when that returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.WorkflowManager.Win.View;

/// <summary>
/// Lets the user choose between managing the licence
/// and connecting to the local database.
/// </summary>
public partial class MultiUserLicenceView : Window
{
    public MultiUserLicenceView()
    {
        InitializeComponent();
    }

    public enum UserOption
    {
        ManageLicence,
        ConnectToLocalDatabase
    }

    /// <summary>
    /// Until OK is clicked this keeps the enum default, ManageLicence, and Cancel leaves it
    /// unchanged, so check DialogResult first.
    /// </summary>
    public UserOption SelectedOption { get; private set; }

    private void OkClick(object sender, RoutedEventArgs e)
    {
        // Any state other than checked, including an indeterminate (null) button, falls through to
        // ConnectToLocalDatabase.
        SelectedOption = rbManageLicence.IsChecked == true
            ? UserOption.ManageLicence
            : UserOption.ConnectToLocalDatabase;
        DialogResult = true;
        Close();
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
