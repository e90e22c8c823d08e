/*
 * Code-behind for the main frame view, which drives the AddStiffeners2D commands of the
 * ScantlingsRibbonViewModel data context. When the view becomes visible, the current selection is
 * passed on as stiffener references. On load, the profile list is refreshed. Validation errors go
 * to the data context when it implements InputDataValidation.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
  using System.Windows;
  using System.Windows.Controls;

  using GALDALOR.Commons.Plugin.Model;
  using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
  using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

  /// <summary>
  /// Interaction logic for AddMainFrameView.xaml
  /// </summary>
  public partial class AddMainFrameView
  {
    public AddMainFrameView()
    {
      this.InitializeComponent();
      Validation.AddErrorHandler(this, DataValidationWindow_Error);
    }

    private void AddStiffenersView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // NewValue is boxed, and 'is true' matches only a boxed true, so hiding the view does
      // nothing.
      if (e.NewValue is true)
      {
        (this.DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands.SetSelectedObjectsToStiffenerReferences();
      }
    }
    private void AddMainFrameView_Loaded(object sender, RoutedEventArgs e)
    {
      var viewModel = this.DataContext as ScantlingsRibbonViewModel;
      if (viewModel?.ScantlingsRibbonCommands?.AddStiffeners2D is { } add2d)
      {
        add2d.UpdateProfileList(true);
        // Loaded is marked handled only when a profile short list exists and the workspace has no
        // active profile selection.
        if (add2d.ProfileShortList != null
        && !StiffenerLibrary.WorkspaceHasActiveProfileSelection())
        {
          e.Handled = true;
        }
      }
    }
    private void DataValidationWindow_Error(object sender, ValidationErrorEventArgs e)
    {
      if (this.DataContext is not null && this.DataContext is InputDataValidation dataValidation)
        dataValidation.DataValidation_Error(sender, e);
    }
  }
}
