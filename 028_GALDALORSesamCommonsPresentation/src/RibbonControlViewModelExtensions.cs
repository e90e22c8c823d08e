/*
 * Turns ribbon view models into Actipro ribbon controls and undoes their registrations when they
 * are taken away. The two public extension methods test the view model's runtime type and forward
 * to a private overload for that type; null or any other type ends in InvalidOperationException.
 * Each CreateControl overload builds the control, usually binds its properties to the view model
 * by property name, and attaches any per-type behavior that holds the shared RibbonBehavior. It
 * then passes the id to ribbonBehavior.AddControlId, and several overloads also register an input
 * gesture through BehaviorHelper. The OnRemoving overloads mirror this with RemoveControlId and
 * RemoveInputBinding and walk the child collections of tabs, groups, popup buttons, contextual tab
 * groups and backstages, so removing a container also releases the ids beneath it.
 */
using System;

using ActiproSoftware.Windows.Controls.Ribbon.Input;


namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
  public static class RibbonControlViewModelExtensions
  {
    /// <summary>
    /// The type tests run from top to bottom and the first match wins, so their order matters if
    /// one of these view model types derives from another. A null view model fails every `is` test
    /// and reaches the exception, as does any type without an overload here.
    /// </summary>
    public static System.Windows.Controls.Control CreateControl(this ControlViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      if (viewModel is BackstageTabViewModel)
      {
        return CreateControl((BackstageTabViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is BackstageViewModel)
      {
        return CreateControl((BackstageViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is ButtonViewModel)
      {
        return CreateControl((ButtonViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is ComboBoxViewModel)
      {
        return CreateControl((ComboBoxViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is ContextualTabGroupViewModel)
      {
        return CreateControl((ContextualTabGroupViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is GroupViewModel)
      {
        return CreateControl((GroupViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is PopupButtonViewModel)
      {
        return CreateControl((PopupButtonViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is TabViewModel)
      {
        return CreateControl((TabViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is ToggleButtonViewModel)
      {
        return CreateControl((ToggleButtonViewModel) viewModel, ribbonBehavior);
      }
      if (viewModel is ToggleMinimizationButtonViewModel)
      {
        return CreateControl((ToggleMinimizationButtonViewModel) viewModel, ribbonBehavior);
      }

      throw new InvalidOperationException();
    }

    /// <summary>
    /// Removal counterpart of CreateControl, with the same type order and the same exception for
    /// null or unknown types. Container overloads below call back into this method for children
    /// typed as ControlViewModel, so it is also the entry point of the recursion.
    /// </summary>
    public static void OnRemoving(this ControlViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      if (viewModel is BackstageTabViewModel)
      {
        OnRemoving((BackstageTabViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is BackstageViewModel)
      {
        OnRemoving((BackstageViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is ButtonViewModel)
      {
        OnRemoving((ButtonViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is ComboBoxViewModel)
      {
        OnRemoving((ComboBoxViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is ContextualTabGroupViewModel)
      {
        OnRemoving((ContextualTabGroupViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is GroupViewModel)
      {
        OnRemoving((GroupViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is PopupButtonViewModel)
      {
        OnRemoving((PopupButtonViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is TabViewModel)
      {
        OnRemoving((TabViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is ToggleButtonViewModel)
      {
        OnRemoving((ToggleButtonViewModel) viewModel, ribbonBehavior);
      }
      else if (viewModel is ToggleMinimizationButtonViewModel)
      {
        OnRemoving((ToggleMinimizationButtonViewModel) viewModel, ribbonBehavior);
      }
      else
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Header, key tip text and content are bound rather than copied, so later changes on the view
    /// model reach the tab. No Id binding is set; the id only goes to AddControlId.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(BackstageTabViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab { DataContext = viewModel };
      // nameof yields the plain property name, for example "Header", which becomes the binding
      // path against the DataContext set just above; renaming the view model property keeps the
      // path in step.
      control.SetBinding(System.Windows.Controls.HeaderedContentControl.HeaderProperty, new System.Windows.Data.Binding(nameof(viewModel.Header)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab.KeyTipAccessTextProperty, new System.Windows.Data.Binding(nameof(viewModel.KeyTipAccessText)));
      control.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, new System.Windows.Data.Binding(nameof(viewModel.Content)));

      ribbonBehavior.AddControlId(viewModel.Id);
      return control;
    }

    /// <summary>
    /// The backstage gets no property bindings at all; its BackstageBehavior is handed the same
    /// RibbonBehavior the id is registered with, and the view model arrives only through
    /// DataContext.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(BackstageViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Backstage();
      System.Windows.Interactivity.Interaction.GetBehaviors(control).Add(new BackstageBehavior(ribbonBehavior));

      ribbonBehavior.AddControlId(viewModel.Id);
      control.DataContext = viewModel;
      return control;
    }

    /// <summary>
    /// Every display and command property is bound, so Command and CommandParameter follow the view
    /// model while the button exists.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(ButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button { DataContext = viewModel };
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.LabelProperty, new System.Windows.Data.Binding(nameof(viewModel.Label)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ImageSourceLargeProperty, new System.Windows.Data.Binding(nameof(viewModel.ImageSourceLarge)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ImageSourceSmallProperty, new System.Windows.Data.Binding(nameof(viewModel.ImageSourceSmall)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.KeyTipAccessTextProperty, new System.Windows.Data.Binding(nameof(viewModel.KeyTipAccessText)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipHeaderProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipHeader)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipDescriptionProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipDescription)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipFooterProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipFooter)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.CommandParameterProperty, new System.Windows.Data.Binding(nameof(viewModel.CommandParameter)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.CommandProperty, new System.Windows.Data.Binding(nameof(viewModel.Command)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase.InputGestureTextProperty, new System.Windows.Data.Binding(nameof(viewModel.InputGestureText)));

      ribbonBehavior.AddControlId(viewModel.Id);

      // The input binding receives the Command and CommandParameter values read once here, not
      // bindings. Removal later looks the binding up by the InputGesture read at that time.
      BehaviorHelper.AddInputBinding(ribbonBehavior, viewModel.InputGesture, viewModel.Command, viewModel.CommandParameter);
      return control;
    }

    /// <summary>
    /// Items, selection and conversion are not bound here; the paths and the converter are handed
    /// to ComboBoxBehavior attached properties together with the data context they apply to.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(ComboBoxViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      // DataContext is the view model's DataContext, not the view model itself, so the Id binding
      // names the view model as its source.
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ComboBox { DataContext = viewModel.DataContext, MinWidth = viewModel.MinWidth, ItemTemplate = viewModel.ItemTemplate };
      // Screen tip text is copied once, so later changes on the view model do not show on the
      // combo box, unlike the bound screen tips of buttons and groups.
      control.ScreenTipHeader = viewModel.ScreenTipHeader;
      control.ScreenTipDescription = viewModel.ScreenTipDescription;
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)) { Source = viewModel });

      ComboBoxBehavior.SetDataContextSource(control, viewModel.DataContext);
      ComboBoxBehavior.SetItemConverter(control, viewModel.ItemConverter);
      ComboBoxBehavior.SetItemsSourcePath(control, viewModel.ItemsSourcePath);
      ComboBoxBehavior.SetSelectedItemPath(control, viewModel.SelectedItemPath);

      ribbonBehavior.AddControlId(viewModel.Id);

      BehaviorHelper.AddInputBinding(ribbonBehavior, viewModel.InputGesture, viewModel.Command, viewModel.CommandParameter);
      return control;
    }

    /// <summary>
    /// The bindings are set while DataContext is still unset and take their values once the view
    /// model is assigned below; Color and IsActive are bound, so changes to them on the view model
    /// update the group.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(ContextualTabGroupViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextualTabGroup();
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.LabelProperty, new System.Windows.Data.Binding(nameof(viewModel.Label)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextualTabGroup.ColorProperty, new System.Windows.Data.Binding(nameof(viewModel.Color)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextualTabGroup.IsActiveProperty, new System.Windows.Data.Binding(nameof(viewModel.IsActive)));
      System.Windows.Interactivity.Interaction.GetBehaviors(control).Add(new ContextualTabGroupBehavior(ribbonBehavior));

      control.DataContext = viewModel;
      ribbonBehavior.AddControlId(viewModel.Id);
      return control;
    }

    /// <summary>
    /// Like the button, a group carries its own command and gets an input binding built from the
    /// values at creation time; its GroupBehavior shares the RibbonBehavior, and DataContext is
    /// assigned only after the bindings and behavior are in place.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(GroupViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Group();
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.LabelProperty, new System.Windows.Data.Binding(nameof(viewModel.Label)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.CommandParameterProperty, new System.Windows.Data.Binding(nameof(viewModel.CommandParameter)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.CommandProperty, new System.Windows.Data.Binding(nameof(viewModel.Command)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.ScreenTipHeaderProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipHeader)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.ScreenTipDescriptionProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipDescription)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ItemsControlBase.ScreenTipFooterProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipFooter)));
      System.Windows.Interactivity.Interaction.GetBehaviors(control).Add(new GroupBehavior(ribbonBehavior));

      control.DataContext = viewModel;
      ribbonBehavior.AddControlId(viewModel.Id);
      BehaviorHelper.AddInputBinding(ribbonBehavior, viewModel.InputGesture, viewModel.Command, viewModel.CommandParameter);
      return control;
    }

    /// <summary>
    /// Menu items are built once from Items at creation; each one goes through the Button overload,
    /// so each item's id and gesture are registered with the same RibbonBehavior. Items added to
    /// the collection later are not picked up by this loop.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(PopupButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton { DataContext = viewModel };
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.LabelProperty, new System.Windows.Data.Binding(nameof(viewModel.Label)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ImageSourceLargeProperty, new System.Windows.Data.Binding(nameof(viewModel.ImageSourceLarge)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ImageSourceSmallProperty, new System.Windows.Data.Binding(nameof(viewModel.ImageSourceSmall)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipHeaderProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipHeader)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipDescriptionProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipDescription)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipFooterProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipFooter)));

      var menu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu();
      // The foreach cast means every entry must be a ButtonViewModel; any other element throws
      // InvalidCastException. An empty Items list gives an empty menu.
      foreach (ButtonViewModel item in viewModel.Items)
      {
        menu.Items.Add(new ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.MenuItem { Content = CreateControl(item, ribbonBehavior) });
      }

      control.PopupContent = menu;
      // The popup's own id is registered after its children's: a popup "P" with buttons "A" and
      // "B" calls AddControlId with A, then B, then P.
      ribbonBehavior.AddControlId(viewModel.Id);
      return control;
    }

    /// <summary>
    /// Only id, label and key tip are bound; the tab's groups are not built by this method.
    /// TabBehavior is given the shared RibbonBehavior.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(TabViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab();
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.LabelProperty, new System.Windows.Data.Binding(nameof(viewModel.Label)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.KeyTipAccessTextProperty, new System.Windows.Data.Binding(nameof(viewModel.KeyTipAccessText)));
      System.Windows.Interactivity.Interaction.GetBehaviors(control).Add(new TabBehavior(ribbonBehavior));

      control.DataContext = viewModel;
      ribbonBehavior.AddControlId(viewModel.Id);
      return control;
    }

    /// <summary>
    /// Builds a plain ribbon Button whose Command is a new RibbonCommand wired up in
    /// CommandBindings instead of a bound view model command; the on/off state lives in the view
    /// model and is reached only through StateReader and StateWriter.
    /// </summary>
    private static System.Windows.Controls.Control CreateControl(ToggleButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button { DataContext = viewModel };
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.LabelProperty, new System.Windows.Data.Binding(nameof(viewModel.Label)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ImageSourceLargeProperty, new System.Windows.Data.Binding(nameof(viewModel.ImageSourceLarge)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ImageSourceSmallProperty, new System.Windows.Data.Binding(nameof(viewModel.ImageSourceSmall)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipHeaderProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipHeader)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipDescriptionProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipDescription)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.ScreenTipFooterProperty, new System.Windows.Data.Binding(nameof(viewModel.ScreenTipFooter)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.KeyTipAccessTextProperty, new System.Windows.Data.Binding(nameof(viewModel.KeyTipAccessText)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase.InputGestureTextProperty, new System.Windows.Data.Binding(nameof(viewModel.InputGestureText)));

      // A fresh command per control: the CommandBinding added below is matched to this command
      // instance, so two toggle buttons never share handlers.
      var ribbonCommand = new RibbonCommand();
      // Tag holds the Label value present at this moment; it is a copy, not a binding, so a later
      // label change leaves Tag as it was.
      var checkableCommandParameter = new CheckableCommandParameter { Tag = control.Label };
      control.Command = ribbonCommand;
      control.CommandParameter = checkableCommandParameter;

      // Execute inverts the current state: when StateReader returns false, StateWriter receives
      // true, and the next CanExecute query reports IsChecked true. CanExecute is always true and
      // marks the event handled; when the parameter is a CheckableCommandParameter, it also sets
      // that parameter's Handled and copies StateReader into its IsChecked.
      ribbonBehavior.CommandBindings.Items.Add(new System.Windows.Input.CommandBinding(ribbonCommand, (sender, e) => { viewModel.StateWriter(!viewModel.StateReader()); }, (sender, e) =>
                                        {
                                          e.CanExecute = true;
                                          e.Handled = true;
                                          if (e.Parameter is CheckableCommandParameter)
                                          {
                                            ((CheckableCommandParameter) e.Parameter).Handled = true;
                                            ((CheckableCommandParameter) e.Parameter).IsChecked = viewModel.StateReader();
                                          }
                                        }));

      ribbonBehavior.AddControlId(viewModel.Id);

      // The keyboard gesture fires the same command and parameter as a click, so both paths run
      // the same toggle handler.
      BehaviorHelper.AddInputBinding(ribbonBehavior, viewModel.InputGesture, ribbonCommand, checkableCommandParameter);
      return control;
    }

    private static System.Windows.Controls.Control CreateControl(ToggleMinimizationButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      // The literal Label is only a starting local value; the Label binding set just below
      // replaces it.
      var control = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ToggleMinimizationButton { DataContext = viewModel, Label = "ToggleMinimizationButton" };
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.IdProperty, new System.Windows.Data.Binding(nameof(viewModel.Id)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase.LabelProperty, new System.Windows.Data.Binding(nameof(viewModel.Label)));
      control.SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase.InputGestureTextProperty, new System.Windows.Data.Binding(nameof(viewModel.InputGestureText)));

      ribbonBehavior.AddControlId(viewModel.Id);
      return control;
    }

    /// <summary>
    /// Only the id is released, matching creation, which registered no input binding for this type.
    /// </summary>
    private static void OnRemoving(ToggleMinimizationButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);
    }

    /// <summary>
    /// Releases the id and the input binding found under the view model's current InputGesture.
    /// </summary>
    private static void OnRemoving(ToggleButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);

      BehaviorHelper.RemoveInputBinding(ribbonBehavior, viewModel.InputGesture);
    }

    /// <summary>
    /// Releases the tab's id, then each group's by calling the Group overload directly, since the
    /// loop variable is typed GroupViewModel; the foreach cast throws for any other element.
    /// </summary>
    private static void OnRemoving(TabViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);
      foreach (GroupViewModel item in viewModel.Groups)
      {
        OnRemoving(item, ribbonBehavior);
      }
    }

    /// <summary>
    /// Releases the popup's id and then each menu item's through the Button overload that matches
    /// their creation. The order is parent first, the reverse of registration: P, then A, then B.
    /// </summary>
    private static void OnRemoving(PopupButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);
      foreach (ButtonViewModel item in viewModel.Items)
      {
        OnRemoving(item, ribbonBehavior);
      }
    }

    /// <summary>
    /// A group's items are typed ControlViewModel, so each one goes back through the public
    /// dispatcher and can be any supported type, including further containers. A nested unsupported
    /// type throws InvalidOperationException partway through, after the ids released so far.
    /// </summary>
    private static void OnRemoving(GroupViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);

      BehaviorHelper.RemoveInputBinding(ribbonBehavior, viewModel.InputGesture);
      foreach (ControlViewModel item in viewModel.Items)
      {
        OnRemoving(item, ribbonBehavior);
      }
    }

    /// <summary>
    /// Walks the tabs, which in turn walk their groups and those groups' items, so removing one
    /// contextual group releases the ids of its whole subtree.
    /// </summary>
    private static void OnRemoving(ContextualTabGroupViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);
      foreach (TabViewModel item in viewModel.Tabs)
      {
        OnRemoving(item, ribbonBehavior);
      }
    }

    /// <summary>
    /// As for the button: only the id and the input gesture are released.
    /// </summary>
    private static void OnRemoving(ComboBoxViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);

      BehaviorHelper.RemoveInputBinding(ribbonBehavior, viewModel.InputGesture);
    }

    /// <summary>
    /// Also reached for every popup menu item, since the popup overload calls it once per item.
    /// </summary>
    private static void OnRemoving(ButtonViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);

      BehaviorHelper.RemoveInputBinding(ribbonBehavior, viewModel.InputGesture);
    }

    /// <summary>
    /// Backstage items are typed ControlViewModel and go through the dispatcher, so a
    /// BackstageTabViewModel item reaches the overload below.
    /// </summary>
    private static void OnRemoving(BackstageViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);
      foreach (ControlViewModel item in viewModel.Items)
      {
        OnRemoving(item, ribbonBehavior);
      }
    }

    /// <summary>
    /// Only the id is released; the tab's Content is not walked.
    /// </summary>
    private static void OnRemoving(BackstageTabViewModel viewModel, RibbonBehavior ribbonBehavior)
    {
      ribbonBehavior.RemoveControlId(viewModel.Id);
    }
  }
}
