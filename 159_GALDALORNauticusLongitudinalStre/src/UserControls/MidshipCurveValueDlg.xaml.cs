/*
 * Code-behind for a dialog with two numeric text boxes, each with step buttons that scale its
 * value down or up by 10%. OK, Enter and Escape close the dialog by setting DialogResult. Focus
 * moves to the first value whenever a binding pushes data into the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls;

/// <summary>
/// Interaction logic for MidshipCurveValueDlg.xaml
/// </summary>
public partial class MidshipCurveValueDlg
{
    public MidshipCurveValueDlg()
    {
        InitializeComponent();
    }

    private void Window_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
        txtMidshipValue.Focus();
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }

    private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
    {
        DialogResult = false;
    }

    /// <summary>
    /// Multiplies by 0.9 and rounds to a whole number, and leaves text that does not parse
    /// unchanged. The steps do not undo each other: 200 becomes 180, and an increment then gives
    /// 198.
    /// </summary>
    private void ButtonDecr_Click(object sender, ExecuteRoutedEventArgs e)
    {
        if (double.TryParse(txtMidshipValue.Text, out double dValue))
        {
            txtMidshipValue.Text = (dValue*0.9).ToString("F0");
        }
    }

    private void ButtonIncr_Click(object sender, ExecuteRoutedEventArgs e)
    {
        if (double.TryParse(txtMidshipValue.Text, out double dValue))
        {
            txtMidshipValue.Text = (dValue*1.1).ToString("F0");
        }
    }

    private void ButtonDecr_Click2(object sender, ExecuteRoutedEventArgs e)
    {
        if (double.TryParse(txtMidshipValue2.Text, out double dValue))
        {
            txtMidshipValue2.Text = (dValue * 0.9).ToString("F0");
        }
    }

    private void ButtonIncr_Click2(object sender, ExecuteRoutedEventArgs e)
    {
        if (double.TryParse(txtMidshipValue2.Text, out double dValue))
        {
            txtMidshipValue2.Text = (dValue * 1.1).ToString("F0");
        }
    }

    /// <summary>
    /// Escape always cancels. Enter accepts only while OK is enabled; otherwise the key is left
    /// unhandled for the focused control.
    /// </summary>
    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            e.Handled = true;
            DialogResult = false;
            return;
        }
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
