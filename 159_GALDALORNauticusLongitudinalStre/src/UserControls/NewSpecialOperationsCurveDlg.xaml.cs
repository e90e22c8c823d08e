/*
 * Code-behind for a dialog that closes with true from OK or Enter and with false from Cancel or
 * Escape. Enter also needs the view model to report that it can create.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls;

/// <summary>
/// Interaction logic for NewSpecialOperationsCurveDlg.xaml
/// </summary>
public partial class NewSpecialOperationsCurveDlg
{
    public NewSpecialOperationsCurveDlg()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Focus is set after the content first renders. The curve-type combo box gets it only when
    /// enabled; otherwise the description box does.
    /// </summary>
    protected override void OnContentRendered(EventArgs e)
    {
        base.OnContentRendered(e);


        if (cmbCurveType.IsEnabled)
        {
            cmbCurveType.Focus();
        }
        else
        {
            txtDescription.Focus();
        }

    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }

    private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
    {
        DialogResult = false;
    }

    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            e.Handled = true;
            DialogResult = false;
        }
        if (e.Key == Key.Enter)
        {
            if (btnOK.IsEnabled)
            {
                // If the DataContext is not this view model, vm is null and Enter does nothing,
                // even with OK enabled.
                var vm = DataContext as NewSpecialOperationsCurveViewModel;
                if (vm?.CanCreate ?? false)
                {
                    e.Handled = true;
                    DialogResult = true;
                }
            }
        }
    }
}
