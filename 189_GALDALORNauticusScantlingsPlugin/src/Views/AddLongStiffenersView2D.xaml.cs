/*
 * Code-behind for a 2D view that adds longitudinal stiffeners. Its load, unload and insert events
 * are passed to the AddStiffeners2D commands, which it reaches through the
 * ScantlingsRibbonViewModel data context. The profile button opens a profile list dialog next to
 * the mouse pointer and writes the chosen profile back to those commands. Validation errors are
 * passed on to the data context when it implements InputDataValidation.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;

  using GALDALOR.Commons.Plugin.Model;
  using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
  using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
  using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

  using log4net;

  using ActiproSoftware.Windows.Controls.Ribbon.Controls;

  /// <summary>
  /// Interaction logic for AddLongStiffenersView2D.xaml
  /// </summary>
  public partial class AddLongStiffenersView2D
  {
    /// <summary>
    /// Re-reads DataContext on every access, so it is null when the context is not a
    /// ScantlingsRibbonViewModel or the commands chain is null; every caller therefore uses ?. on
    /// it.
    /// </summary>
    private AddStiffenersViewModel2D _standardViewModel => (this.DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands?.AddStiffeners2D;

    public AddLongStiffenersView2D(ScantlingsRibbonViewModel viewModel)
    {
      this.InitializeComponent();
      // Registered before DataContext is set, which works because the handler reads the context
      // only when an error is raised.
      Validation.AddErrorHandler(this, DataValidationWindow_Error);
      this.DataContext = viewModel;
    }

    private void AddLongStiffenersView_OnLoaded(object sender, RoutedEventArgs e)
    {
      // Handled is true only when the view model exists and OnViewLoaded reports true; a missing
      // view model leaves the event unhandled.
      e.Handled = _standardViewModel?.OnViewLoaded() ?? false;
    }

    private void AddLongStiffenersView_OnUnloaded(object sender, RoutedEventArgs e)
    {
      _standardViewModel?.OnViewUnloaded();
    }

    private void ButtonFilteredProfiles_Click(object sender, RoutedEventArgs e)
    {
      if (this.DataContext is not ScantlingsRibbonViewModel scantlingsRibbonViewModel)
        return;

      if (Application.Current?.MainWindow is not null)
      {
        var relativePosition = Mouse.GetPosition(Application.Current.MainWindow);
        // Top and Left of a manually placed window are screen positions, so the pointer position
        // is converted from main-window coordinates to the screen.
        var windowPosition = Application.Current.MainWindow.PointToScreen(relativePosition);

        // Shifts the dialog one assumed width to the left so it opens to the left of the pointer;
        // for example, a pointer at screen X 1000 gives Left 700.
        windowPosition.X -= 300;

        // Adjusts windowPosition in place for a 300×300 window before it is used as Top and Left.
        new WpfScreens().MovePositionInside(ref windowPosition, new Size(300, 300));

        var dialog = new FileredProfileListDialog
        {
          Owner = Application.Current.MainWindow,
          Background = Application.Current.MainWindow.Background,
          WindowStartupLocation = WindowStartupLocation.Manual,
          Top = windowPosition.Y,
          Left = windowPosition.X,
          List = scantlingsRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners2D.ProfileShortList,
          SelectedItem = scantlingsRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners2D.SelectedProfile
        };
       
        // Holding Ctrl overrides the pointer placement, so the computed Top and Left are ignored
        // and the dialog is centred on the main window.
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
        {
          dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        // ShowDialog returns a nullable bool, and GetValueOrDefault treats null as false, so the
        // selection is written back only when the dialog returns true.
        if (dialog.ShowDialog().GetValueOrDefault())
        {
          scantlingsRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners2D.SelectedProfile = dialog.SelectedItem;
        }
      }
    }

    private void DataValidationWindow_Error(object sender, ValidationErrorEventArgs e)
    {
      if (this.DataContext is InputDataValidation dataValidation)
        dataValidation.DataValidation_Error(sender, e);
    }

    /// <summary>
    /// Inserting a stiffener ends any active pick mode.
    /// </summary>
    private void InsertStiffener_OnClick(object sender, ExecuteRoutedEventArgs e)
    {
      DisableAllPickModes();
    }

    private void DisableAllPickModes()
    {
      _standardViewModel?.DisableAllPickModes();
    }
  }
}
