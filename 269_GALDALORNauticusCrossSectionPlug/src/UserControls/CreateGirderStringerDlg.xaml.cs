/*
 * Modal dialog for creating a girder or stringer. Its view model is held in a static field, so
 * every instance of the dialog shares one view model and entered values carry over between
 * openings. OK and Cancel only set DialogResult.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
  /// <summary>
  /// Interaction logic for CreateGirderStringerDlg.xaml
  /// </summary>
  public partial class CreateGirderStringerDlg : DataValidationWindow
  {
    private static CreateGirderStringerDlgViewModel _staticViewModel;

    public CreateGirderStringerDlgViewModel ViewModel => _staticViewModel;

    public CreateGirderStringerDlg()
    {
      InitializeComponent();
      if (_staticViewModel is null)
      {
        _staticViewModel = new CreateGirderStringerDlgViewModel();
      }
      else
      {
        // Reopening the dialog keeps the existing view model and only refreshes its material
        // through UpdateMaterial(false).
        _staticViewModel.UpdateMaterial(false);
      }
      DataContext = ViewModel;
    }

    /// <summary>
    /// Gets the OK DialogButton.
    /// </summary>
    protected override Button OkButton => okBtn;

    private void BtnOK_OnClick(object sender, ExecuteRoutedEventArgs e)
    {
      DialogResult = true;
    }

    private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
    {
      DialogResult = false;
    }
  }
}
