/*
 * Dialog for a horizontally corrugated longitudinal bulkhead. The OK button, and the Enter key,
 * work only once the bound view model holds a usable first length and at least one usable
 * corrugation. This check runs again on load, when the grid selection changes, and when the
 * first-length field or the grid loses focus.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
  /// <summary>
  /// Interaction logic for CreateHorizontallyCorrugatedLongitudinalBulkheadDlg.xaml
  /// </summary>
  public partial class CreateHorizontallyCorrugatedLongitudinalBulkheadDlg : Window
  {       
    public CreateHorizontallyCorrugatedLongitudinalBulkheadDlg()
    {
      InitializeComponent();
    }
    
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      EnableDisableOK();
    }
    
    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }

    private void btnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
    {
      DialogResult = false;
    }

    /// <summary>
    /// Escape cancels and Enter accepts only while OK is enabled, so pressing Enter honours the
    /// checks in EnableDisableOK.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        DialogResult = false;
      }
      else if (e.Key == Key.Enter && btnOK.IsEnabled)
      {
        DialogResult = true;
      }

      base.OnKeyDown(e);
    }

    /// <summary>
    /// When DataContext is not a CreateHorizontallyCorrugatedBulkheadViewModel, the button keeps
    /// whatever state it already had.
    /// </summary>
    private void EnableDisableOK()
    {
      if (DataContext is CreateHorizontallyCorrugatedBulkheadViewModel vm)
      {
        var corrugations = vm.Corrugations;
        // OK is enabled only when FirstLength is above 0 mm and at least one corrugation row has
        // all four values positive. For example, a row with 2 straight parts, width 800, projected
        // width 700 and depth 0 does not count.
        btnOK.IsEnabled = corrugations is not null &&
                          vm.FirstLength.ValueInMillimeter > 0 &&
                          corrugations.Any(c => c.NoOfStraightParts > 0 && c.Width.ValueInMillimeter > 0 && c.ProjectedWidth.ValueInMillimeter > 0 && c.Depth.ValueInMillimeter > 0);
      }
    }

    private void Corrugations_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
    {
      EnableDisableOK();
    }

    private void FirstLength_LostFocus(object sender, RoutedEventArgs e)
    {
      EnableDisableOK();
    }

    private void corrugationDG_LostFocus(object sender, RoutedEventArgs e)
    {
      EnableDisableOK();
    }
  }
}
