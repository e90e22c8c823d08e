/*
 * Relays the window's life cycle to the ShellViewModel held in its DataContext. When the data
 * context changes, the window hands the view model its dock site and itself as binding updater,
 * merges its command bindings and takes its size. Loaded, Closing and Closed are then forwarded to
 * the view model, which can veto closing through CanClose. Ctrl plus the mouse wheel scales the
 * view model's WindowScale. UpdateBindings pushes the focused element's current values to their
 * binding sources.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
	/// <summary>
    /// Interaction logic for ShellWindow
	/// </summary>
    public partial class ShellWindow : RibbonWindow, IBindingUpdater
	{
		#region Constructors
        public ShellWindow()
		{
            InitializeComponent();
            this.DataContextChanged += ShellWindowDataContextChanged;
            this.Loaded += ShellViewLoaded;
            this.Closing += ShellViewClosing;
            this.Closed += ShellViewClosed;
		}
		#endregion // Constructors

		#region Methods

		void IBindingUpdater.UpdateBindings()
		{
		    UpdateAllBindingsOfFocusedElement(this);
		}

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);
            // Without Control held, the wheel event is left unhandled, so normal scrolling goes
            // on.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
            {
                return;
            }

            var viewModel = (ShellViewModel)this.DataContext;
            if (viewModel != null)
            {
                // The factor multiplies the current scale, so notches compound; a delta of 120
                // gives 1.012 and -120 gives 0.988.
                var delta = 1.0 + e.Delta * 0.0001;
                viewModel.WindowScale *= delta;
            }
            // Marked handled even without a view model, so a Ctrl+wheel never reaches child
            // controls.
            e.Handled = true;
        }

	    private static void UpdateAllBindingsOfFocusedElement(DependencyObject element)
	    {
	        // Uses the logical focus within this window's focus scope, which need not be the
	        // element holding keyboard focus.
	        var focusedElement = FocusManager.GetFocusedElement(element);
	        var fe = focusedElement as FrameworkElement;
	        if (fe != null)
	        {
	            // FlattenHierarchy includes public static fields from base classes, so inherited
	            // dependency properties are checked too.
	            var fields = focusedElement.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
	            var dependencyProperties = fields.Where(f => f.FieldType == typeof(DependencyProperty));
	            foreach (var property in dependencyProperties)
	            {
	                var dependencyProperty = property.GetValue(null) as DependencyProperty;
	                if (dependencyProperty != null)
	                {
	                    var bindingExpression = fe.GetBindingExpression(dependencyProperty);
	                    if (bindingExpression != null)
	                    {
	                        // Writes the control's current value to the source now, for example a
	                        // TextBox text binding that would otherwise update only when focus
	                        // leaves.
	                        bindingExpression.UpdateSource();
	                    }
	                }
	            }
	        }
	    }
        
        private void ShellViewClosed(object sender, EventArgs e)
        {
            var viewModel = (ShellViewModel)this.DataContext;
            if (viewModel != null)
            {
                viewModel.OnClosed();
            }
        }
        
        private void ShellViewClosing(object sender, CancelEventArgs e)
        {
            var viewModel = (ShellViewModel)this.DataContext;
            // With no view model the window closes; otherwise CanClose decides.
            if (viewModel != null && !viewModel.CanClose())
            {
                e.Cancel = true;
            }
        }

        private void ShellViewLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = (ShellViewModel) this.DataContext;
            // Requires DataContext to hold a ShellViewModel by the time the window loads.
            viewModel.HandleViewLoaded();
        }

        private void ShellWindowDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = (ShellViewModel)e.NewValue;
            // Every new data context receives the dock site and this window as its binding
            // updater, and its command bindings go to this window, with the browser's (applied at
            // the application level). The window size is then taken from it.
            viewModel.Attach(this.DockSite);
            viewModel.AttachBindingUpdater(this);
            CommandBindings.AddRange(viewModel.CommandBindings);
            foreach (var browserViewModel in ((ViewManager)viewModel.ViewManager).GetTools().OfType<Views.BrowserViewModel>())
                CommandBindings.AddRange(browserViewModel.CommandBindings);

            this.Width = viewModel.Width;
            this.Height = viewModel.Height;
        }


        #endregion // Methods
    }
}
