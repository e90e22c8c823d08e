/*
 * Code-behind for the shell window that hands window lifecycle events to the ShellViewModel held
 * in DataContext. When the DataContext changes, the view model gets the dock site and this window
 * as binding updater, and the window takes its size. Loaded tells the view model the view exists
 * and restores the quick access toolbar, Closing lets the view model veto closing and saves the
 * toolbar, and Closed notifies it. Ctrl plus the mouse wheel zooms the window.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Reflection;
  using System.Windows;
  using System.Windows.Input;
  using ActiproSoftware.Windows.Controls.Ribbon;
  using GALDALOR.Sesam.Commons.PresentationCore.Actipro;

  /// <summary>
  /// The Actipro Shell view.
  /// </summary>
  public partial class ShellWindow : IBindingUpdater
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ShellWindow"/> class.
    /// </summary>
    public ShellWindow()
    {
      this.InitializeComponent();
      this.DataContextChanged += this.ShellWindowDataContextChanged;
      this.Loaded += this.ShellWindowLoaded;
      this.Closing += this.ShellWindowClosing;
      this.Closed += this.ShellWindowClosed;
    }

    void IBindingUpdater.UpdateBindings()
    {
      UpdateAllBindingsOfFocusedElement(this);
    }

    protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
    {
      base.OnPreviewMouseWheel(e);

      if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
      {
        return;
      }

      ShellViewModel vm = (ShellViewModel)this.DataContext;
      if (vm != null)
      {
        // Multiplicative zoom: one notch up (Delta 120) scales by 1.012 and one notch down (Delta
        // -120) by 0.988.
        vm.WindowScale *= 1 + (e.Delta * 0.0001);
      }

      // Marked handled only while Ctrl is held, so plain wheel scrolling still reaches child
      // controls.
      e.Handled = true;
    }

    private static void UpdateAllBindingsOfFocusedElement(DependencyObject element)
    {
      var focusedElement       = FocusManager.GetFocusedElement(element);
      var focusedFrameworkElem = focusedElement as FrameworkElement;
      if (focusedFrameworkElem != null)
      {
        // Reflection finds every public static DependencyProperty field, inherited ones included,
        // so any bound property of the focused element is covered.
        var fields = focusedElement.GetType()
                                   .GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                                   .Where(f => f.FieldType == typeof(DependencyProperty));
        foreach (var field in fields)
        {
          var dependencyProp = field.GetValue(null) as DependencyProperty;
          if (dependencyProp != null)
          {
            var bindingExpr = focusedFrameworkElem.GetBindingExpression(dependencyProp);
            if (bindingExpr != null)
            {
              // Pushes the element's current value into its bound source, ahead of the binding's
              // normal update trigger.
              bindingExpr.UpdateSource();
            }
          }
        }
      }
    }

    private void ShellWindowClosed(object sender, EventArgs e)
    {
      ShellViewModel vm = (ShellViewModel)this.DataContext;
      if (vm != null)
      {
        vm.OnClosed();
      }
    }

    private void ShellWindowClosing(object sender, CancelEventArgs e)
    {
      ShellViewModel vm = (ShellViewModel)this.DataContext;
      if (vm != null && !vm.CanClose())
      {
        e.Cancel = true;
      }

      if (vm != null)
      {
        // Toolbar state is saved even when the close was just cancelled.
        var state = this.RibbonBar.SaveQuickAccessBarToString();
        vm.SetQuickAccessToolbarState(state);
      }
    }

    private void ShellWindowLoaded(object sender, RoutedEventArgs e)
    {
      ShellViewModel vm = (ShellViewModel)this.DataContext;
      
      // Some model code may be called in order to create the root view model,
      // and so need to be told that the view is now loaded, if required.
      vm.HandleViewLoaded();

      var state = vm.GetQuickAccessToolbarState();
      // Restored only after HandleViewLoaded, so the state comes from the view model once it has
      // been told the view is loaded.
      this.RibbonBar.LoadQuickAccessToolBarFromString(state);
    }

    private void ShellWindowDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      ShellViewModel vm = (ShellViewModel)e.NewValue;
      vm.Attach(this.DockSite);
      vm.AttachBindingUpdater(this);
      this.Width  = vm.Width;
      this.Height = vm.Height;
    }
  }
}
