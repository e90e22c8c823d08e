/*
 * A drawing behavior that places CheckPoints. Each single click creates one at the mouse position
 * through Actions.Add, and a double click or right click returns to the default behavior. Reading
 * PropertyBag creates a Dialog once; it offers X and Y expressions that "Add point" or Return
 * compiles into a new point. The dialog's Style, a gray dot at first, is applied to points made
 * either way and repaints the tool icon. Clicked points get the dialog style and hidden name and
 * coordinates only after the dialog exists.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures.Points
{
    /// <summary>
    /// Allows to create check points
    /// </summary>
    public class CheckPointCreator : Behavior
    {

        /// <summary>
        /// Stays null until PropertyBag is first read. Until then, MouseDown leaves new points with
        /// their default style and labels.
        /// </summary>
        private Dialog dialog;

        [PropertyGridName("Point by coordinates")]
        public class Dialog
        {
            private readonly CheckPointCreator parent;
            private IFigureStyle style;

            public Dialog(CheckPointCreator parent)
            {
                this.parent = parent;
                // Starts with the gray dot style from the drawing's style manager, which finds an
                // existing one or adds it.
                this.style = parent.Drawing.StyleManager.FindExistingOrAddNew((IFigureStyle)PointStyles.GrayDotPointStyle);
            }


            [PropertyGridVisible]
            [PropertyGridFocus]
            [PropertyGridEvent("KeyDown", "X_KeyDown")]
            [PropertyGridName("X = ")]
            public string X { get; set; }

            [PropertyGridVisible]
            [PropertyGridEvent("KeyDown", "Y_KeyDown")]
            [PropertyGridName("Y = ")]
            public string Y { get; set; }

            public IFigureStyle Style
            {
                get
                {
                    return this.style;
                }

                set
                {
                    this.style = value;
                    // Relies on the icon from CreateIcon: a Canvas whose first child is the point
                    // shape, repainted with the new style.
                    var point = ((Canvas)parent.Icon as Canvas).Children[0] as Shape;
                    point.Apply(style.GetWpfStyle());
                }
            }

            internal void X_KeyDown(object sender, KeyEventArgs e)
            {
                Common_KeyDown(sender, e);
            }

            internal void Y_KeyDown(object sender, KeyEventArgs e)
            {
                Common_KeyDown(sender, e);
            }

            internal void Common_KeyDown(object sender, KeyEventArgs e)
            {
                // Escape is only marked handled; nothing else happens.
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                }
                else if (e.Key == Key.Return)
                {
                    AddPoint();
                    e.Handled = true;
                }
            }

            [PropertyGridVisible]
            [PropertyGridName("Add point")]
            public void AddPoint()
            {
                // X and Y are compiled as expressions in the drawing, so they may be formulas as
                // well as numbers.
                var resultX = parent.Drawing.CompileExpression(X);
                var resultY = parent.Drawing.CompileExpression(Y);
                // If either expression fails to compile, no point is added and no message is
                // shown.
                if (resultX.IsSuccess && resultY.IsSuccess)
                {
                    var point = new CheckPoint() { Drawing = parent.Drawing };
                    point.ShowName = false;
                    point.ShowCoordinates = false;
                    // Calls each compiled expression to get the coordinate values.
                    point.MoveTo(resultX.Expression(), resultY.Expression());
                    point.Style = this.Style;
                    Actions.Add(parent.Drawing, point);
                }
            }
        }

        public override object PropertyBag
        {
            get
            {
                if (dialog == null)
                {
                    dialog = new Dialog(this);
                }
                return dialog;
            }
        }
        
        
        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            // In a double click, the first press arrives with ClickCount 1 and has already created
            // a point. The second press only ends the tool.
            if (e.ClickCount > 1)
            {
                // double click
                Drawing.SetDefaultBehavior();
                return;
            }

            var point = Coordinates(e);

            var newCreatedPoint = CreatePointAtCurrentPosition(point);
            // Name and coordinate display are hidden here only when a dialog with a style exists.
            if (newCreatedPoint != null && dialog != null && dialog.Style != null)
            {
                newCreatedPoint.ShowName = false;
                newCreatedPoint.ShowCoordinates = false;
                newCreatedPoint.Style = dialog.Style;
            }
        }

        public override void MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            Drawing.SetDefaultBehavior();
        }

        protected override FreePoint CreatePointAtCurrentPosition(Point coordinates)
        {
            // Drawing is set before MoveTo and before the point is added.
            var pt = new CheckPoint() { Drawing = Drawing };
            pt.MoveTo(coordinates);
            Actions.Add(Drawing, pt);
            return pt;
        }

        public override FrameworkElement CreateIcon()
        {
            // Builds a single point at the centre of a canvas; Dialog.Style looks for this point
            // as the canvas's first child.
            return IconBuilder.BuildIcon().Point(0.5, 0.5).Canvas;
        }

        public override string Name
        {
            get
            {
                return "CheckPoint";
            }
        }

        public override string HintText
        {
            get
            {
                return "Click to create a check-point.";
            }
        }
        
    }
}
