/*
 * Code-behind for an add-plate view with a Pick tab and a Wizard tab. Each tab change is stored in
 * AddPlate.CurrentActiveTab and switches the 2D add mode, and LoadPreviousTab restores the stored
 * tab. While the global parameter editor has focus, the view publishes CoordinatePickerModeChanged
 * through the event aggregator and also subscribes to that message. A coordinate picked elsewhere
 * is written to AddPlate.Width.Expression. Unloading broadcasts Disabled and drops the
 * subscription.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  using OBBEBEX.Sigma.ApplicationCore;
  using GALDALOR.Commons.Plugin.Messages;
  using GALDALOR.Commons.Plugin.Model;
  using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
  using GALDALOR.Sesam.Commons.ApplicationCore;

  /// <summary>
  /// Interaction logic for AddPlateView.xaml
  /// </summary>
  public partial class AddPlateView
  {
    /// <summary>
    /// Both fields are set on each EnableCoordinatePicker call, so _gridToken holds the token of
    /// the latest subscription.
    /// </summary>
    private IEventAggregator _eventAggregator;
    private SubscriptionToken _gridToken; // mottaker for message

    /// <summary>
    /// Values equal the TabControl indices of the two tabs.
    /// </summary>
    enum EnumTab
    {
      Pick = 0,
      Wizard = 1
    }

    public AddPlateView()
    {
      this.InitializeComponent();
      Validation.AddErrorHandler(this, DataValidationWindow_Error);
    }

    public void LoadPreviousTab()
    {
      var viewModel = this.DataContext as ScantlingsRibbonViewModel;
      if (viewModel == null)
      {
        return;
      }
      // Changing SelectedIndex raises SelectionChanged, which sets the add mode, so this path
      // returns early. When the index already matches, no event fires and the Pick mode must be
      // set here directly.
      if (this.TabControl.SelectedIndex != viewModel.ScantlingsRibbonCommands.AddPlate.CurrentActiveTab)
      {
        this.TabControl.SelectedIndex = viewModel.ScantlingsRibbonCommands.AddPlate.CurrentActiveTab;
        return;
      }
      if (this.TabControl.SelectedIndex == (int)EnumTab.Pick) //pick
      {
        viewModel.ScantlingsRibbonCommands.SetAddPlateModeIn2D();
      }
    }

    private void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.Disabled)
    {
      this._eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
      // The view subscribes before it publishes, so it receives its own message too; the handler
      // filters that out by Sender.
      this._gridToken = this._eventAggregator.Subscribe<CoordinatePickerModeChanged>(CoordinatePickerModeChanged);
      this._eventAggregator.Publish(new CoordinatePickerModeChanged
      {
        Sender = this,
        Mode = mode,
        ObjectMode = objectMode
      });
      this.Unloaded += AddPlateView_Unloaded;
    }

    /// <summary>
    /// Broadcasts Disabled so other listeners stop grid picking, then unsubscribes and detaches
    /// itself so it runs once per EnableCoordinatePicker.
    /// </summary>
    private void AddPlateView_Unloaded(object sender, RoutedEventArgs e)
    {
      //disable from picking coordinates from grid..
      this._eventAggregator.Publish(new CoordinatePickerModeChanged
      {
        Sender = this,
        Mode = GridPickerMode.Disabled,
        ObjectMode = ObjectPickerMode.Disabled
      });

      this._eventAggregator.Unsubscribe(this._gridToken);

      this.Unloaded -= AddPlateView_Unloaded;
    }

    private void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
    {
      // Ignores the view's own broadcasts, which come back through the subscription made in
      // EnableCoordinatePicker.
      if (Equals(message.Sender, this))
      {
        return;
      }

      //if mode is changed, it is no longer interested in test grid mode..
      if (message.Mode == GridPickerMode.Disabled)
      {
        // Once any other sender disables picking, this view stops listening and drops its unload
        // cleanup.
        this._eventAggregator.Unsubscribe(this._gridToken);
        this.Unloaded -= AddPlateView_Unloaded;
      }

      if (message.Mode == GridPickerMode.CoordinatesOnly)
      {
        // The picked value in Selected becomes the width expression, and Disabled is then
        // broadcast to end picking.
        var viewModel = this.DataContext as ScantlingsRibbonViewModel;
        if (viewModel != null)
        {
          viewModel.ScantlingsRibbonCommands.AddPlate.Width.Expression = message.Selected;
          EnableCoordinatePicker(GridPickerMode.Disabled);
        }
      }
    }

    private void TabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      System.Windows.Controls.TabControl tabControl = sender as System.Windows.Controls.TabControl;
      if (tabControl == null)
        return; 
      
      object tabItem = (e.AddedItems != null && e.AddedItems.Count > 0)
        ? e.AddedItems[0]
        : null;
      if (tabItem == null)
        return;

      ScantlingsRibbonViewModel viewModel = this.DataContext as ScantlingsRibbonViewModel;
      if (viewModel == null)
        return;

      // SelectionChanged is a routed event that also bubbles up from selectors inside the tabs, so
      // only items of this TabControl are handled.
      if (tabControl.Items.Contains(tabItem))
      {
        int index = tabControl.Items.IndexOf(tabItem);

        if (index == (int)EnumTab.Pick) //pick
        {
          viewModel.ScantlingsRibbonCommands.SetAddPlateModeIn2D();
        }
        else if (index == (int)EnumTab.Wizard) //wizard
        {
          viewModel.ScantlingsRibbonCommands.ResetAddModeIn2D();
          // Focus is queued on the dispatcher so that it runs after the tab switch has been
          // processed.
          this.Dispatcher.BeginInvoke(new System.Action(() => this.NumberOfBox.Focus()));
        }
        else
        {
          viewModel.ScantlingsRibbonCommands.ResetAddModeIn2D();
        }

        // Stored so LoadPreviousTab can reselect this tab later.
        viewModel.ScantlingsRibbonCommands.AddPlate.CurrentActiveTab = index;
      }
      
    }

    private void AddPlateView_OnLoaded(object sender, RoutedEventArgs e)
    {
      // The handler is attached only while the view is loaded, so tab changes made while it is
      // unloaded do not touch the view model.
      this.TabControl.SelectionChanged += this.TabControl_SelectionChanged;
    }

    private void AddPlateView_OnUnloaded(object sender, RoutedEventArgs e)
    {
      this.TabControl.SelectionChanged -= this.TabControl_SelectionChanged;
    }

    private void DataValidationWindow_Error(object sender, ValidationErrorEventArgs e)
    {
      if (this.DataContext is InputDataValidation dataValidation)
        dataValidation.DataValidation_Error(sender, e);
    }

    private void GlobalParameterEditor_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // Focus in the editor turns on YZ grid picking; losing focus turns it off again.
      EnableCoordinatePicker(GridPickerMode.EnabledYZ);
    }

    private void GlobalParameterEditor_LostFocus(object sender, RoutedEventArgs e)
    {
      EnableCoordinatePicker(GridPickerMode.Disabled);
    }
  }
}
