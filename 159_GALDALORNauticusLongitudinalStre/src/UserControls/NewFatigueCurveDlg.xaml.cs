/*
 * Code-behind for a dialog that focuses the base-curve combo box on load. It closes with true from
 * OK or Enter, and with false from Cancel or Escape.
 */
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls;

/// <summary>
/// Interaction logic for NewFatigueCurveDlg.xaml
/// </summary>
public partial class NewFatigueCurveDlg
{
    public NewFatigueCurveDlg()
    {
        InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        cmbBaseCurve.Focus();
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
        // Enter is ignored while OK is disabled, so whatever disables OK also blocks accepting
        // from the keyboard.
        if (e.Key == Key.Enter)
        {
            if (btnOK.IsEnabled)
            {
                e.Handled = true;
                DialogResult = true;
            }
        }
    }
}
