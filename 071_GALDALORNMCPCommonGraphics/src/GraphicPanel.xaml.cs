using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.Controls;
using GALDALOR.NMCP.Common.Graphics.Events;
using GALDALOR.NMCP.Common.Graphics.Gestures;
using GALDALOR.NMCP.Common.Graphics.Materials;
using GALDALOR.NMCP.Common.Graphics.Models;
using GALDALOR.NMCP.Common.Graphics.Utilities;

namespace GALDALOR.NMCP.Common.Graphics
{
    /// <summary>
    /// Interaction logic for GraphicPanel.xaml
    /// </summary>
    public partial class GraphicPanel : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Measure start model guid.
        /// </summary>
        private Guid _measureStart = Guid.Empty;

        /// <summary>
        /// Gesture manager that already holds the recognizers of this panel.
        /// </summary>
        private object _gestureManagerWithRecognizers;

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicPanel"/> class.
        /// </summary>
        public GraphicPanel()
        {
            InitializeComponent();
            // Drops must be allowed here so that StartDragDrop can deliver the data to
            // DragDropAddModelGestureRecognizer.
            AllowDrop = true;

            // Both handlers run on the view's Loaded event, because the view model and its
            // GestureManager are expected to be in place only once the view is loaded.
            VisualizationView.Loaded += (sender, args) =>
            {
                BindRectangleSelection();
            };
            VisualizationView.Loaded += (sender, args) =>
            {
                // Gestures are registered once per gesture manager, so loading the view again does
                // not add the recognizers a second time.
                var gestureManager = (DataContext as GraphicPanelViewModel)?.GestureManager;
                if (gestureManager != null && !ReferenceEquals(gestureManager, _gestureManagerWithRecognizers))
                {
                    _gestureManagerWithRecognizers = gestureManager;
                    InitializeOneGraphicsComponents();
                }
            };
        }

        /// <summary>
        /// Opens up the context menu.
        /// </summary>
        public void ShowContextMenu()
        {
            var context = DataContext as GraphicPanelViewModel;
            // The menu is taken from the view model each time, so changes to it show on the next
            // open.
            ContextMenu = context.ContextMenu;

            if (context.ShowContextMenu)
            {
                ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Make the graphic panel detects a drag drop event.
        /// It will activate the Drop event in DragDropAddModelGestureRecognizer.
        /// </summary>
        /// <param name="modelType">
        /// The model type being dragged. It can be used in a WPF event.
        /// e.Data.GetData(DataFormats.StringFormat);
        /// </param>
        public void StartDragDrop(string modelType)
        {
            // The string model type is the drag payload. Receivers read it with
            // DataFormats.StringFormat.
            _ = DragDrop.DoDragDrop(VisualizationView, modelType, DragDropEffects.Copy);
        }

        /// <summary>
        /// Gets the hit test returns.
        /// </summary>
        /// <param name="point">Point on the screen.</param>
        /// <returns>All models intersectioned with the point.</returns>
        public IEnumerable<HitTestResult> HitTest(OBBEBEX.One.Geometry.Point point)
        {
            return VisualizationView.HitTest(point);
        }

        /// <summary>
        /// Occurs when a key is released.
        /// </summary>
        public event EventHandler<CustomKeyEventArgs> VirtualKeyUp;

        /// <summary>
        ///  Sets the view with the specified direction, target and up direction.
        /// </summary>
        /// <param name="direction">Direction to view from.</param>
        /// <param name="target">Point to view into.</param>
        /// <param name="updirection">Which direction is up.</param>
        public void SetView(Vector3D direction, Point3D target, Vector3D updirection)
        {
            try
            {
                // SetView is only attempted once the view is loaded. Before that the call is
                // skipped without any notice.
                if (VisualizationView.IsLoaded)
                {
                    VisualizationView.SetView(target, direction, updirection, 0);
                }
            }
            catch
            {
                /*not handled but mute*/
            }
        }

        /// <summary>
        /// Enables rectangle selection in the view model.
        /// This allows the user to select multiple elements using a rectangular selection box.
        /// </summary>
        public void BindRectangleSelection()
        {
            try
            {
                (DataContext as GraphicPanelViewModel)?.EnableRectangleSelection();
            }
            catch
            {
                /*not handled but mute*/
            }
        }

        /// <summary>
        /// Initialize the one graphics components.
        /// Add all gestures.
        /// </summary>
        public void InitializeOneGraphicsComponents()
        {
            if (DataContext is GraphicPanelViewModel context)
            {
                context.GestureManager?.Recognizers.Add(new MeasureLineGestureRecognizer());
                context.GestureManager?.Recognizers.Add(new ToolTipGestureRecognizer());
                context.GestureManager?.Recognizers.Add(new MouseHoverColoredGestureRecognizer());
                context.GestureManager?.Recognizers.Add(new ContextMenuGestureRecognizer());
                context.GestureManager?.Recognizers.Add(new ModelSelectionGestureRecognizer());
                // A second selection recognizer with the Control modifier handles Ctrl-click,
                // which is separate from a plain click.
                context.GestureManager?.Recognizers.Add(new ModelSelectionGestureRecognizer() { ModifierKeys = OBBEBEX.One.Graphics.ModifierKeys.Control });
                context.GestureManager?.Recognizers.Add(new ModelMoveGestureRecognizer());
                context.GestureManager?.Recognizers.Add(new KeyPressGestureRecognizer());
                context.GestureManager?.Recognizers.Add(new DragDropAddModelGestureRecognizer());
            }
        }

        /// <summary>
        /// Called when [key up]. It activates the VirtualKeyUp event.
        /// Any class that subscribe to this event with ```ms.VirtualKeyUp += Ms_KeyUp;```
        /// will receive the event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments.</param>
        private void OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The WPF Key is converted to a Win32 virtual-key code, so subscribers get a
            // platform-neutral integer.
            var virtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
            VirtualKeyUp?.Invoke(
                sender,
                new CustomKeyEventArgs
                {
                    Key = virtualKey,
                });
        }

        /// <summary>
        /// Called when [key press].
        /// It activates the OnKeyPress method in the view model.
        /// </summary>
        /// <param name="key">KeyPress key.</param>
        public void OnKeyPress(System.Windows.Forms.Keys key)
        {
            if (DataContext is GraphicPanelViewModel context)
            {
                context.OnKeyPress(key);
            }
        }

        /// <summary>
        /// Gets or sets the measure start element guid.
        /// </summary>
        /// <value>The measure start guid.</value>
        public Guid MeasureStart
        {
            get => _measureStart;
            set
            {
                // The new value is stored before the lookup, so UpdateMeasureLine reads the
                // updated start when it matches the elements.
                _measureStart = value;
                var measureModel = (DataContext as GraphicPanelViewModel).Elements.FirstOrDefault(e => Equals(e.Tag, value));
                // If no element carries this tag, no line is drawn, but the start value is still
                // kept.
                if (measureModel is not null)
                {
                   UpdateMeasureLine(measureModel.Model);
                }
            }
        }

        /// <summary>
        /// Updates the measure line.
        /// </summary>
        /// <param name="hitModel">The model hovered with the mouse.</param>
        /// <param name="hoverX">The x coordinate of the mouse pointer in WCS.</param>
        public void UpdateMeasureLine(Model hitModel, double hoverX = double.NaN)
        {
            // Only cone-based parts such as shafts and flanges can be measured. Any other hit
            // leaves the measure line unchanged.
            if (hitModel is not ConeModel2 targetModel)
            {
                // not work for spacer ring etc.
                return;
            }

            var context = DataContext as GraphicPanelViewModel;
            double maxRadius = 0;

            // This holds the largest outer diameter of any cone model, despite its name.
            foreach (var elementModel in context.Elements)
            {
                if (elementModel.Model is ConeModel2 shaftOrFlangeConeModel && System.Math.Max(shaftOrFlangeConeModel.TopOuterDiameter, shaftOrFlangeConeModel.BottomOuterDiameter) > maxRadius)
                {
                    maxRadius = System.Math.Max(shaftOrFlangeConeModel.TopOuterDiameter, shaftOrFlangeConeModel.BottomOuterDiameter);
                }
            }

            // For example, a largest diameter of 0.8 gives an offset of 0.4 + 0.5 = 0.9. This
            // places the line outside the shaft surface, with room for the arrow.
            var xstart = maxRadius / 2 + 0.5; // 0.5 because of the arrow size;
            // With rotation the line sits at y = 0. Otherwise it sits below the propeller tip, at
            // -PropellerDiameter/2. When there is no propeller diameter (0), it falls back to
            // -xstart, for example -0.9.
            var ypos = context.IsRotationEnabled ? 0 : Math.Abs(context.PropellerDiameter - 0) < double.Epsilon ? -1 * xstart : -1 * context.PropellerDiameter / 2;

            // If no element matches MeasureStart, the line starts at x = 0.
            var targetPoint = new Point3D(0, ypos, xstart);

            // START
            foreach (var visualizationModel in context.Elements)
            {
                if (Equals(visualizationModel.Tag, MeasureStart))
                {
                    if (visualizationModel.Model is ConeModel2 targetModelStart)
                    {
                        // NaN is passed as the hover position, so the snap helper picks the start
                        // point from the model alone.
                        targetPoint = new Point3D(MeasureLineSnapHelper.GetMeasureXPosition(targetModelStart, visualizationModel.Type, context, double.NaN), ypos, xstart);
                    }
                }
            }

            var shaftObjectType = targetModel.ElementModel != null ? targetModel.ElementModel.Type : default(ShaftObjectType);

            // END
            var endPoint = new Point3D(MeasureLineSnapHelper.GetMeasureXPosition(targetModel, shaftObjectType, context, hoverX), ypos, xstart);

            var materials = context.GetMaterials(MaterialType.MeasureLine);
            var measurelineModel = context.AddMeasureLineModel(ShaftObjectType.MeasureLine, materials, targetPoint, endPoint);
            // The measure line must not be selectable. Otherwise clicks and rectangle selection
            // could pick it up as a shaft part.
            measurelineModel.IsSelectable = false;
        }

        /// <summary>
        /// Removes the measure line model from the graphic panel.
        /// </summary>
        public void RemoveMeasureLine()
        {
            (DataContext as GraphicPanelViewModel).RemoveMeasureLine();
        }

        /// <summary>
        /// Creates the tooltips for displaying mouse interactions on the shaft diagram.
        /// </summary>
        /// <param name="elementModel">The ElemenetModel of the object that the tooltip belongs to.</param>
        public void CreateToolTips(ElementModel elementModel)
        {
            (DataContext as GraphicPanelViewModel).CreateToolTips(elementModel);
        }

        /// <summary>
        /// Removes all tooltips.
        /// </summary>
        public void HideToolTips()
        {
            (DataContext as GraphicPanelViewModel).HideToolTips();
        }
    }
}
