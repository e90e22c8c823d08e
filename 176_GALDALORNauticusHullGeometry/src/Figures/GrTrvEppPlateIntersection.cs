/*
 * Draws, in a 2D projection, the faces where an Epp meets a plate, with a label, a tooltip and
 * extra figures shown on hover. The constructor stores the intersection and projection, then
 * builds the face shapes and a label at the projected bounding-box centre; both steps are skipped
 * when Epp or Plate is missing. Mouse-over adds an outline of the Epp's equivalent rectangle and a
 * small triangle at the Lcp point as extra children, and mouse-leave removes them. The colour,
 * Selected and Visible overrides treat these two extras apart from the face shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DynamicGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrTrvEppPlateIntersection: TrvElement, IReferencable<Guid>
    {
        protected override string StyleName
        {
            get
            {
                return "TrvEppStyle";
            }
        }

        public EppPlateIntersection2D EppPlateIntersection2D { get; private set; }

        /// <summary>
        /// Epp and Plate read through EppPlateIntersection2D without checks; IsValid only tests
        /// their results.
        /// </summary>
        private Epp Epp => EppPlateIntersection2D.EppPlateIntersection.Epp;

        public Plate Plate => EppPlateIntersection2D.EppPlateIntersection.Plate;

        private readonly Color DefaultColor = Colors.LightBlue;
        
        /// <summary>
        /// These two fields are null whenever the hover extras are not shown; the Prepare and
        /// Remove methods and the overrides test them.
        /// </summary>
        private IFigure _equivalentRectangleFigure;
        private IFigure _lcpFigure;

        public GrTrvEppPlateIntersection(DynamicGeometry.Drawing draw,
            EppPlateIntersection2D eppPlateIntersection2D, 
            GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D projection2D)
        {
            EppPlateIntersection2D = eppPlateIntersection2D;
            Projection2D = projection2D;
            drawing = draw;
            // One above the 52 used by GrTrvPlate; the Lcp triangle is placed at ZIndex + 2.
            ZIndex = 53;
            _restoreHoverColor = DefaultColor;
            PrepareShape();
            PrepareLabel();
        }

        public override string ToString()
        {
            return "TrvEpp";
        }
        
        private bool IsValid => Epp != null && Plate != null;
        private void PrepareShape()
        {
            if (!IsValid) return;
            
            TrvShapeStyle style = GetStyle(DefaultColor);
            PrepareShapeForFaces(EppPlateIntersection2D.EppPlateIntersection.Faces, 
                Projection2D, style, drawing, Children);
        }
        private void PrepareLabel()
        {
            if (!IsValid) return;
            // Sets the shared _center field to the projected centre of the Epp's bounding box
            // before the label is built.
            _center = GetCentrePoint();
            PrepareLabelForText(Plate?.Name ?? string.Empty);
        }
        private Point GetCentrePoint()
        {
            return TrvBulkHelper.ConvertTo2D(Epp.GetBoundingBox().GetCentre(), Projection2D);
        }

        public override string GetDefaultTooltip()
        {
            // Each later part is preceded by a newline only when text already exists, so a missing
            // panel name leaves no leading blank line.
            string tooltip = Plate?.ParentGroup?.ParentPanel?.Name ?? string.Empty;
            if (Plate != null)
            {
                if (tooltip != string.Empty) tooltip += "\n";
                tooltip += Plate.GetCrossSectionNameIfApplicable() + " " +
                           EppPlateIntersection2D.EppPlateIntersection.IdForAnalysis;
                    
                double thickness = Plate.T.ValueInMillimeter;
                string material = ShipData.Plugin.Model.Materials.MaterialSelectionList.FirstOrDefault(
                    m => m.Key == Plate.MaterialId).Value;
                if (tooltip != string.Empty) tooltip += "\n";
                tooltip += $"Thickness: {thickness:0.0}"
                           + "\nMaterial: " + material;
                    
                // An empty string from the helper means the rectangle has fewer than four points,
                // and the part is left out.
                string tooltipForEquivalentRectangle = GetTooltipForEquivalentRectangle();
                if (tooltipForEquivalentRectangle != string.Empty)
                {
                    if (tooltip != string.Empty) tooltip += "\n";
                    tooltip += tooltipForEquivalentRectangle;
                }

                // Names are joined with ";", so ["A", "B"] gives "Compartments: A;B".
                if (Epp.CompartmentName != null && Epp.CompartmentName.Count > 0)
                {
                    if (tooltip != string.Empty) tooltip += "\n";
                    tooltip += "Compartments: " + string.Join(";", Epp.CompartmentName.ToArray());
                }
            }

            return tooltip;
        }
        public Guid GetReference()
        {
            return EppPlateIntersection2D.EppPlateIntersection.GetReference();
        }

        /// <summary>
        /// A new style object is built on each read.
        /// </summary>
        private ShapeStyle equivalentRectangleStyle => new ShapeStyle()
        {
            Name = "TrvEppRectangleStyle",
            StrokeWidth = 2,
            Color = System.Windows.Media.Colors.Black,
        };
        /// <summary>
        /// Only the first four points are used. An existing figure makes the call return at once,
        /// so repeated hover events add no second outline.
        /// </summary>
        private void PrepareEquivalentRectangle(List<Point2D> rectanglePoints)
        {
            if (_equivalentRectangleFigure != null)
                return;
            if (rectanglePoints.Count<4)
                return;
            List<IFigure> rectanglePositions = TrvBulkHelper.GetPointList(new PointCollection
            {
                new Point(rectanglePoints[0].X, rectanglePoints[0].Y),
                new Point(rectanglePoints[1].X, rectanglePoints[1].Y),
                new Point(rectanglePoints[2].X, rectanglePoints[2].Y),
                new Point(rectanglePoints[3].X, rectanglePoints[3].Y)
            }, true);
            // The figure is created only when the point list is not empty. It is added to both
            // Children and Drawing.Figures, and RemoveEquivalentRectangle undoes both.
            if (rectanglePositions.Count > 0)
            {
                _equivalentRectangleFigure = Factory.CreatePolyline(drawing, rectanglePositions);
                _equivalentRectangleFigure.Style = equivalentRectangleStyle;
                _equivalentRectangleFigure.Visible = true;
                Children.Add(_equivalentRectangleFigure);
                Drawing.Figures.Add(_equivalentRectangleFigure);
            }
        }
        /// <summary>
        /// Hides and detaches the outline from both collections, then clears the field so the next
        /// hover builds it again.
        /// </summary>
        private void RemoveEquivalentRectangle()
        {
            if (_equivalentRectangleFigure == null)
                return;
            _equivalentRectangleFigure.Visible = false;
            Children.Remove(_equivalentRectangleFigure);
            Drawing.Figures.Remove(_equivalentRectangleFigure);
            _equivalentRectangleFigure = null;
        }
        
        private ShapeStyle _lcpRectangleStyle => new ShapeStyle()
        {
            Name = "TrvEppLcpStyle",
            StrokeWidth = 1,
            Color = System.Windows.Media.Colors.Green,
            Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green)
        };
        private void PrepareLcp(Point2D lcp)
        {
            if (_lcpFigure != null)
                return;
            
            // Half the width of the triangle. Its tip is at the Lcp and its base lies 1.5 * d
            // lower in Y; an Lcp of (1, 2) gives (1, 2), (0.95, 1.925) and (1.05, 1.925).
            double d = 0.05;
            
            List<IFigure> lcpPositions = TrvBulkHelper.GetPointList(new PointCollection
            {
                new Point(lcp.X, lcp.Y),
                new Point(lcp.X - d, lcp.Y - 1.5*d),
                new Point(lcp.X + d, lcp.Y - 1.5*d)
            }, true);
            if (lcpPositions.Count > 0)
            {
                _lcpFigure = Factory.CreatePolyline(drawing, lcpPositions);
                _lcpFigure.Style = _lcpRectangleStyle;
                _lcpFigure.Visible = true;
                // 53 + 2 = 55, above the face shapes and the rectangle outline.
                _lcpFigure.ZIndex = ZIndex+2;
                Children.Add(_lcpFigure);
                Drawing.Figures.Add(_lcpFigure);
            }
        }
        /// <summary>
        /// Mirrors RemoveEquivalentRectangle for the triangle, so the next hover draws it again.
        /// </summary>
        private void RemoveLcp()
        {
            if (_lcpFigure == null)
                return;
            _lcpFigure.Visible = false;
            Children.Remove(_lcpFigure);
            Drawing.Figures.Remove(_lcpFigure);
            _lcpFigure = null;
        }
        /// <summary>
        /// Sides a and b are the distances from corner 0 to corners 1 and 3, times 1000 to give
        /// millimetres; 0.8 and 1.25 give "a=800 mm" and "b=1250 mm".
        /// </summary>
        private string GetTooltipForEquivalentRectangle()
        {
            if (Epp.EquivalentRectangle.Count < 4)
                return string.Empty;
            double ma = Epp.EquivalentRectangle[0].DistanceTo(Epp.EquivalentRectangle[1])*1000;
            double mb = Epp.EquivalentRectangle[0].DistanceTo(Epp.EquivalentRectangle[3])*1000;
            return $"a=" + DynamicGeometry.Math.Round(ma) + " mm" + "\nb=" + DynamicGeometry.Math.Round(mb) + " mm";
        }

        /// <summary>
        /// Recolours only the face shapes, so the black outline and green triangle keep their own
        /// styles.
        /// </summary>
        protected override void AssignStyleForColorTypeSpecific(Color elementColor, double? incrementStrokeWidth = null)
        {
            TrvShapeStyle style = GetStyle(elementColor);
            foreach (IFigure c in Children)
            {
                if (c != _equivalentRectangleFigure && c != _lcpFigure)
                {
                    c.Style = style;
                }
            }
        }
        /// <summary>
        /// Mouse enter builds the extras and mouse leave removes them; the Prepare methods return
        /// early when a figure already exists.
        /// </summary>
        protected override void AssignHoverStyleTypeSpecific(bool isMouseOver)
        {
            base.AssignHoverStyleTypeSpecific(isMouseOver);
            
            if (isMouseOver)
            {
                PrepareEquivalentRectangle(GetEquivalentRectangle());
                PrepareLcp(EppPlateIntersection2D.EppPlateIntersection.Lcp);
            }
            else
            {
                RemoveEquivalentRectangle();
                RemoveLcp();
            }
        }
        private List<Point2D> GetEquivalentRectangle()
        {
            return Epp.EquivalentRectangle;
        }

        /// <summary>
        /// The hover extras are always set unselected, whatever value the figure gets.
        /// </summary>
        public override bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;
                foreach (IFigure c in Children)
                {
                    if (c == _equivalentRectangleFigure || c == _lcpFigure) 
                        c.Selected = false;
                    else
                    {
                        c.Selected = value;
                    }
                }
            }
        }

        /// <summary>
        /// The hover extras are hidden even when the figure is made visible. While the mouse stays
        /// over the figure, their fields remain set, so they stay hidden until the next leave and
        /// enter.
        /// </summary>
        public override bool Visible
        {
            get => base.Visible;
            set
            {
                base.Visible = value;
                foreach (IFigure c in Children)
                {
                    if (c == _equivalentRectangleFigure || c == _lcpFigure) 
                        c.Visible = false;
                    else
                    {
                        c.Visible = value;
                    }
                }
            }
        }
    }
}
