/*
 * A draggable control point drawn as a 200 by 200 BitmapPointCtrl bound to the point itself.
 * Setting X or Y moves the point and recalculates its dependents, and the coordinates round-trip
 * through X and Y XML attributes. UpdateVisual shifts the control to the point's physical position
 * and refreshes the two-decimal ActualX and ActualY texts.
 */
namespace GALDALOR.Nauticus.HullGeometry
{
    using DynamicGeometry;
    using Drawing = DynamicGeometry.Drawing;
    using System;
    using System.Xml;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using GALDALOR.Nauticus.HullGeometry.UI;

    public class GrBitmapCtrlPoint : CoordinatesShapeBase<FrameworkElement>, IPoint
    {
        public GrBitmapCtrlPoint()
        {
            ScriptId = "bitCtrl1";
            Shape = this.CreateShape();
            this.ZIndex = 6;
        }
        private double actualX;
        private double actualY;

        [PropertyGridVisible]
        [PropertyGridName("ActualX")]
        public String ActualX { get { return actualX.ToString(); } set { double.TryParse(value, out actualX); } }

        [PropertyGridVisible]
        [PropertyGridName("ActualZ")]
        public String ActualY { get { return actualY.ToString(); } set { double.TryParse(value, out actualY); } }
        public override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            var x = element.ReadDouble("X");
            var y = element.ReadDouble("Y");
            Coordinates = new Point(x, y);
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            var cord = Coordinates;
            writer.WriteAttributeDouble("X",cord.X);
            writer.WriteAttributeDouble("Y", cord.Y);
        }

        public override void UpdateExistence()
        {
        }

        [PropertyGridVisible]
        public double X
        {
            get
            {
                return Coordinates.X;
            }
            set
            {
                // X keeps the current Y, and dependents are recalculated after each move so
                // figures built on this point follow it.
                MoveTo(new Point(value, Y));
                this.RecalculateAllDependents();
            }
        }

        [PropertyGridVisible]
        public double Y
        {
            get
            {
                return Coordinates.Y;
            }
            set
            {
                MoveTo(new Point(X, value));
                this.RecalculateAllDependents();
            }
        }

        protected override FrameworkElement CreateShape()
        {

            return new BitmapPointCtrl
               {
                   Height = 200,
                   Width = 200,
                   DataContext = this
               };

        }
        public override void OnAddingToDrawing(Drawing drawing)
        {
            base.OnAddingToDrawing(drawing);
            // The style is assigned after the base call, so the point has one once it belongs to a
            // drawing.
            EnsureStyleAssigned();
        }

        protected override int DefaultZOrder()
        {
            return 5;
        }

        public override IFigure HitTest(Point point)
        {
            // A hit is any point within 20 screen pixels of the coordinates, converted to logical
            // units so the radius stays the same on screen at any zoom.
            var distance = ToLogical(20);
            var height = ToLogical(shape.ActualHeight);
            var width = ToLogical(shape.ActualWidth);
            var c = ToPhysical(Coordinates);
            var rc = new Rect(X, Y - height, width, height);
            if (point.Distance(Coordinates) <= distance)
                return this;
            return null;
        }

        public override String ToString()
        {
            return base.ToString();
        }
        public override void UpdateVisual()
        {
            // Hidden, non-existent or detached points are left where they were.
            if (!Visible || !Exists || drawing == null)
                return;
            var ppnt = ToPhysical(Coordinates);
            // Places the control's top-left corner 20 physical pixels up and left of the point.
            ppnt.Offset(-20, -20);
            // Two-decimal strings, so 1.234 shows as 1.23 in the current culture's number format.
            ActualX = Coordinates.X.ToString("F2");
            ActualY = Coordinates.Y.ToString("F2");
            shape.MoveTo(ppnt);
        }
    }
}
