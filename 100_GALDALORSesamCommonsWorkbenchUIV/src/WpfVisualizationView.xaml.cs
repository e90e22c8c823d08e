using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Graphics.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf {
    /// <summary>
    /// Interaction logic for WpfVisualizationView.xaml
    /// </summary>
    public partial class WpfVisualizationView {
        private InputBinding mouseLeftClickBinding;

        public WpfVisualizationView()
        {
            InitializeComponent();
            DataContextChanged += Visualization3DViewDataContextChanged;
            // Preview routing lets the view take focus even when the control handles the press.
            VisualizationControl1.PreviewMouseDown += Viewport3DMouseDown;
            // Loaded can fire more than once, so binding is deferred to it and the method guards
            // against adding the gesture twice.
            VisualizationControl1.Loaded += (sender, args) => BindRectangleSelection();
        }
        
        public void BindRectangleSelection()
        {
            // The binding is created once and reused, so the Contains check finds the same
            // instance on later calls.
            if (mouseLeftClickBinding == null)
            {
                mouseLeftClickBinding = new InputBinding(VisualizationControl1.RectangleSelectionCommand, new MouseGesture(MouseAction.LeftClick));
            }

            if (!VisualizationControl1.InputBindings.Contains(mouseLeftClickBinding))
            {
                VisualizationControl1.InputBindings.Add(mouseLeftClickBinding);
            }
        }

        private void Viewport3DMouseDown(object sender, MouseButtonEventArgs e) {
            Focus();
        }

        private void Visualization3DViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if DataContext is set to anything but this view model; a null
            // context is skipped. The view model's command bindings go to this view, so they run
            // while it has focus, before the window's.
            var model = (GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf.WpfVisualizationViewModel)DataContext;
            if (model != null)
            {
                model.VisualizationControl = VisualizationControl1;
                VisualizationControl1.DefaultCamera = model.DefaultCamera;
                CommandBindings.AddRange(model.CommandBindings);
            }
        }
    }
}
