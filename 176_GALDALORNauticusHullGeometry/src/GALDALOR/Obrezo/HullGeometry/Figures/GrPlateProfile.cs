/*
 * Draws a plate's 2D section profile as a composite figure. Each actual segment of a
 * Plate2DIntersect becomes a straight or Bezier child segment; when there are none, a red error
 * symbol is placed at the plate mid position instead. Seam symbols mark the plate start (only for
 * the first plate) and the end, offset across the thickness by material side. The label is kept in
 * the drawing rather than in Children. It starts as a default thickness label and becomes a
 * leader-line label once custom text is set. Update rebuilds children, label and symbols from a
 * new intersection, and stored property snapshots let IsGraphicsModelOutOfDate and
 * AreSimilarPlateIntersections tell whether such a rebuild is needed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.HullGeometry.Styles;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using DynamicGeometry;
using Actions = DynamicGeometry.Actions;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.ModelCore;
using RelationalObjectExtensions = GALDALOR.Commons.ModelCore.RelationalObjectExtensions;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using Polygon = System.Windows.Shapes.Polygon;

namespace GALDALOR.Obrezo.HullGeometry.Figures
{
    /// <summary>
    /// Grid-visible properties write straight into the model plate and then recalculate; the
    /// implemented interfaces supply labels, colour coding, hover styling and references by Id.
    /// </summary>
    public sealed class GrPlateProfile : CompositeFigure, IModel2D, ILabelDisplay, IResultDisplay, IColorCodeDisplay, IHoverDisplay, IReferencable<Guid>
    {
        [PropertyGridVisible]
        public double Thickness
        {
            // Thickness is shown in millimetres, while the model plate stores it in metres.
            get => ThicknessInMillimeter;
            set
            {
                // Changes smaller than 0.000001 mm are ignored, so assigning the current value
                // again triggers no recalculation.
                if (Math.Abs(ThicknessInMillimeter - value) < 0.000001)
                    return;
                // Converts millimetres to metres before storing, e.g. 12 becomes 0.012.
                Plate.Plate.T.ValueInMeter = value / 1000.0;
                Recalculate();
            }
        }

        [PropertyGridVisible]
        public EnumMaterialSides2D MaterialSide
        {
            // The grid shows the model side passed through Flip, and the setter applies Flip to
            // the incoming value before storing it.
            get => Plate.MaterialSide.Flip();
            set
            {
                Plate.MaterialSide = value.Flip();
                Recalculate();
            }
        }

        /// <summary>
        /// The constructor shown sets this to false.
        /// </summary>
        public bool RepresentsResult { get; }
        /// <summary>
        /// Property snapshots taken at construction or the last Update; IsGraphicsModelOutOfDate
        /// compares them with snapshots built from the current model.
        /// </summary>
        private PlateModelProperties _plateProperties;
        private PanelModelProperties _panelProperties;
        private PlateModelProperties _connectedPlateAtStartProperties;
        private PlateModelProperties _connectedPlateAtEndProperties;
        private static readonly LineStyle SymbolStyle = StyleCache.GetLineStyle(0.7, Colors.Black);
        private static readonly LineStyle ErrorSymbolStyle = StyleCache.GetLineStyle(1, Colors.Red);
        /// <summary>
        /// Cleared when Update gets no usable plate; the Visible setter then keeps the figure
        /// hidden whatever value is assigned.
        /// </summary>
        private bool _canBeVisible = true;
        /// <summary>
        /// The label is not a child, so it has to be added to and removed from the drawing
        /// separately.
        /// </summary>
        private LabelBase _label = null;
        /// <summary>
        /// True while _label is the default PlateLabel, false while it is a leader-line label
        /// carrying custom text.
        /// </summary>
        private bool _isDefaultLabel = false;
        /// <summary>
        /// Stored so that SwitchLabel can reapply the last requested mode to a newly created label.
        /// </summary>
        private LabelVisisbilityMode _labelVisisbilityMode = LabelVisisbilityMode.All;

        /// <summary>
        /// Snapshots are taken first, then segments, label and seam symbols are built; here the
        /// seam symbols get the fixed black SymbolStyle, whereas Update reuses the style of the
        /// existing seam symbol.
        /// </summary>
        public GrPlateProfile(Drawing drawing, Plate2DIntersect plate, bool isFirstPlate)
        {
            _plateProperties = new PlateModelProperties(plate.Plate);
            _connectedPlateAtStartProperties = new PlateModelProperties(GetConnectedPlate(plate.ConnectedPlateAtStart));
            _connectedPlateAtEndProperties = new PlateModelProperties(GetConnectedPlate(plate.ConnectedPlateAtEnd));
            _panelProperties = new PanelModelProperties(plate.Plate.GetAncestor<GALDALOR.Commons.StructuralModel.Model.Panel>());
            Drawing = drawing;
            Plate = plate;
            ZIndex = 56;
            // The initial fill state comes from the shared ChangeIsFilledCommand setting and is
            // handed to each segment created next.
            _isFilled = ChangeIsFilledCommand.IsFilled;

            CreateSegments();
            PrepareLabel();

            RepresentsResult = false;

            CreatePlateSeamSymbols(isFirstPlate, SymbolStyle);
        }

        /// <summary>
        /// A missing connection yields null, and the snapshot is then built from a null plate.
        /// </summary>
        private static Plate GetConnectedPlate(IPlate2DIntersect connectedPlate) =>
            ((Plate2DIntersect) connectedPlate)?.Plate;

        private void CreateSegments()
        {
            // With no actual segments there is nothing to draw, so a warning is logged and one
            // error symbol, sized from half the thickness in millimetres, is placed at the plate
            // mid position.
            if (Plate.ActualSegments.Count == 0)
            {
                LogService.WarningMessage(Constants.LogServiceModellingCategory,
                    $"Fail to create plate {Plate.Plate?.GetCrossSectionNameIfApplicable()} on panel {Plate.Plate?.ParentGroup?.ParentPanel?.Name}.");

                var pE = new PlateErrorSymbol(ThicknessInMillimeter / 2)
                {
                    Drawing = drawing,
                    Dependencies = new List<IFigure>
                    {
                        Factory.CreateFreePoint(drawing, new Point(Plate.MidPosition.X, Plate.MidPosition.Y))
                    },
                    Style = ErrorSymbolStyle
                };
                Children.Add(pE);

                return;
            }

            foreach (var actualSegment in Plate.ActualSegments)
            {
                // A straight child is added only when there are no Bezier parts and exactly two
                // curve points; a segment with no Bezier parts and any other point count adds
                // nothing.
                if (actualSegment.BezierSegments.Count == 0 && actualSegment.CurvePoints.Count == 2)
                    Children.Add(new GrPlateProfileSegment(drawing, Plate.Plate.T.ValueInMeter, actualSegment.CurvePoints[0], actualSegment.CurvePoints[1], IsFilled, ZIndex));

                // Each Bezier part becomes its own child segment, carrying the plate thickness in
                // metres.
                foreach (var curvePoint in actualSegment.BezierSegments)
                    Children.Add(new GrPlateProfileSegment(drawing, Plate.Plate.T.ValueInMeter, curvePoint, IsFilled, ZIndex));
            }
        }

        /// <summary>
        /// A null plate or an unavailable model plate hides the figure and returns, leaving the old
        /// children in place; otherwise the figure is removed, cleared and rebuilt, keeping its
        /// seam symbol style and selection.
        /// </summary>
        public void Update(Plate2DIntersect plate, bool isFirstPlate)
        {
            // Snapshots are refreshed even when plate is null.
            _plateProperties = new PlateModelProperties(plate?.Plate);
            _panelProperties =
                new PanelModelProperties((plate != null) ? plate.Plate.GetAncestor<GALDALOR.Commons.StructuralModel.Model.Panel>() : null);
            if (plate != null)
            {
                // Plate and the connection snapshots change only when a plate is given; with null
                // the previous Plate is kept.
                Plate = plate;
                _connectedPlateAtStartProperties = new PlateModelProperties(GetConnectedPlate(plate.ConnectedPlateAtStart));
                _connectedPlateAtEndProperties = new PlateModelProperties(GetConnectedPlate(plate.ConnectedPlateAtEnd));
            }

            if (plate == null || Plate.Plate.Validity == EnumValidation.Unavailable)
            {
                _canBeVisible = false;

                if (Visible)
                {
                    Visible = false;
                }

                return;
            }

            _canBeVisible = true;

            // Style and selection are read before the children are cleared so the rebuilt figure
            // keeps them; with no seam symbol present the style is null.
            var symbolStyle = Children.OfType<PlateSeamSymbol>().FirstOrDefault()?.Style;
            var isSelected = Selected || Children.Any(c => c.Selected);
            // The figure leaves the drawing here and is added back in OnUpdated.
            Actions.RemoveMany(Drawing, new List<IFigure> {this});
            Children.Clear();
            // The label must be dropped first because PrepareLabel does nothing while _label is
            // set; a custom label is therefore replaced by a default one.
            DeleteLabel();

            CreateSegments();
            PrepareLabel();

            CreatePlateSeamSymbols(isFirstPlate, symbolStyle);

            OnUpdated(isSelected);
        }

        /// <summary>
        /// Angles are the segment direction in degrees from Atan2, negated unless the coordinate
        /// system flips X; e.g. a segment from (0,0) to (0,1) gives 90, or -90 without the flip.
        /// </summary>
        private void CreatePlateSeamSymbols(bool isFirstPlate, IFigureStyle symbolStyle)
        {
            var firstSegment = Plate.Segments.FirstOrDefault();
            var lastSegment = Plate.Segments.LastOrDefault();
            // No segments means no seam symbols.
            if (firstSegment == null || lastSegment == null)
            {
                return;
            }

            if (isFirstPlate)
            {
                var angle = 180 / Math.PI * Math.Atan2(firstSegment.CurvePoints[1].Y - firstSegment.CurvePoints[0].Y,
                                firstSegment.CurvePoints[1].X - firstSegment.CurvePoints[0].X);

                if (!Drawing.CoordinateSystem.IsFlipX)
                    angle *= -1;

                // An actual start point, when present, wins over the first curve point and also
                // makes MakePlateSeamSymbol skip the material-side offset.
                var pt = Plate.ActualPointStart ?? firstSegment.CurvePoints[0];
                // True when the midpoint X of the first segment lies below -Tolerance.Snap; e.g.
                // points at X = -2 and X = -1 give -1.5, which is true.
                var portSide =  (firstSegment.CurvePoints[1].X + firstSegment.CurvePoints[0].X)/2.0 <
                                -Tolerance.Snap;
                MakePlateSeamSymbol(this, drawing, pt, angle, ThicknessInMeter, MaterialSide,
                    symbolStyle, Plate.ActualPointStart != null, portSide);
            }

            // Straight last segment: direction runs between its two curve points and the end point
            // defaults to the second one.
            if (lastSegment.BezierSegments.Count == 0 && lastSegment.CurvePoints.Count == 2)
            {
                var angle = 180 / Math.PI * Math.Atan2(lastSegment.CurvePoints[1].Y - lastSegment.CurvePoints[0].Y,
                                lastSegment.CurvePoints[1].X - lastSegment.CurvePoints[0].X);

                if (!Drawing.CoordinateSystem.IsFlipX)
                    angle *= -1;

                var pt = Plate.ActualPointEnd ?? lastSegment.CurvePoints[1];
                var portSide = ((lastSegment.CurvePoints[1].X + lastSegment.CurvePoints[0].X) / 2.0) <
                               -Tolerance.Snap;
                MakePlateSeamSymbol(this, drawing, pt, angle, ThicknessInMeter, MaterialSide, symbolStyle,
                    Plate.ActualPointEnd != null, portSide);
            }
            else
            {
                // Otherwise the direction runs from P2 to P3 of the last Bezier part, which is the
                // curve's tangent at its end, and P3 is the default end point.
                var angle = 180 / Math.PI * Math.Atan2(lastSegment.BezierSegments.Last().P3.Y - lastSegment.BezierSegments.Last().P2.Y,
                                lastSegment.BezierSegments.Last().P3.X - lastSegment.BezierSegments.Last().P2.X);

                if (!Drawing.CoordinateSystem.IsFlipX)
                    angle *= -1;

                var pt = Plate.ActualPointEnd ?? lastSegment.BezierSegments.Last().P3;
                var portSide =  (lastSegment.BezierSegments.Last().P3.X + lastSegment.BezierSegments.Last().P2.X)/2.0 <
                                -Tolerance.Snap;
                MakePlateSeamSymbol(this, drawing, pt, angle, ThicknessInMeter, MaterialSide,
                    symbolStyle, Plate.ActualPointEnd != null, portSide);
            }
        }

        /// <summary>
        /// Re-adds the figure to the drawing, then pushes the current visibility and the captured
        /// selection to every child.
        /// </summary>
        private void OnUpdated(bool isSelected)
        {
            Actions.Add(drawing, this);

            foreach (var c in Children)
            {
                c.Visible = Visible;
                c.Selected = isSelected;
            }
        }

        /// <summary>
        /// True only if the snapshots are current and the given intersection has matching segment,
        /// curve point and Bezier part counts, with every coordinate within Tolerance.Snap1D; a
        /// null argument gives false through the count check.
        /// </summary>
        public bool AreSimilarPlateIntersections(Plate2DIntersect plateIntersect)
        {
            if (IsGraphicsModelOutOfDate())
                return false;

            if (plateIntersect?.Segments.Count != Plate.Segments.Count)
                return false;

            // Segments and points are compared index by index, so the same points in a different
            // order count as different.
            for (var i = 0; i < Plate.Segments.Count; i++)
            {
                if (Plate.Segments[i].CurvePoints.Count != plateIntersect.Segments[i].CurvePoints.Count)
                {
                    return false;
                }

                if (Plate.Segments[i].BezierSegments.Count != plateIntersect.Segments[i].BezierSegments.Count)
                {
                    return false;
                }

                for (var ii = 0; ii < Plate.Segments[i].CurvePoints.Count; ii++)
                {
                    if (Math.Abs(Plate.Segments[i].CurvePoints[ii].X -
                                 plateIntersect.Segments[i].CurvePoints[ii].X) > Tolerance.Snap1D)
                        return false;

                    if (Math.Abs(Plate.Segments[i].CurvePoints[ii].Y -
                                 plateIntersect.Segments[i].CurvePoints[ii].Y) > Tolerance.Snap1D)
                        return false;
                }

                // All four control points of each Bezier part are compared on both X and Y.
                for (var ii = 0; ii < Plate.Segments[i].BezierSegments.Count; ii++)
                {
                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P0.X -
                                 plateIntersect.Segments[i].BezierSegments[ii].P0.X) > Tolerance.Snap1D)
                        return false;

                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P0.Y -
                                 plateIntersect.Segments[i].BezierSegments[ii].P0.Y) > Tolerance.Snap1D)
                        return false;

                    // p1
                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P1.X -
                                 plateIntersect.Segments[i].BezierSegments[ii].P1.X) > Tolerance.Snap1D)
                        return false;

                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P1.Y -
                                 plateIntersect.Segments[i].BezierSegments[ii].P1.Y) > Tolerance.Snap1D)
                        return false;

                    // p2
                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P2.X -
                                 plateIntersect.Segments[i].BezierSegments[ii].P2.X) > Tolerance.Snap1D)
                        return false;

                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P2.Y -
                                 plateIntersect.Segments[i].BezierSegments[ii].P2.Y) > Tolerance.Snap1D)
                        return false;

                    // p3
                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P3.X -
                                 plateIntersect.Segments[i].BezierSegments[ii].P3.X) > Tolerance.Snap1D)
                        return false;

                    if (Math.Abs(Plate.Segments[i].BezierSegments[ii].P3.Y -
                                 plateIntersect.Segments[i].BezierSegments[ii].P3.Y) > Tolerance.Snap1D)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each snapshot is rebuilt from the current model and compared with Equals; any difference
        /// in the plate, either connected plate or the ancestor panel marks the graphics stale.
        /// </summary>
        public bool IsGraphicsModelOutOfDate() =>
            !_plateProperties.Equals(new PlateModelProperties(Plate.Plate)) ||
            !_connectedPlateAtStartProperties.Equals(new PlateModelProperties(GetConnectedPlate(Plate.ConnectedPlateAtStart))) ||
            !_connectedPlateAtEndProperties.Equals(new PlateModelProperties(GetConnectedPlate(Plate.ConnectedPlateAtEnd))) ||
            !_panelProperties.Equals(new PanelModelProperties(Plate.Plate.GetAncestor<GALDALOR.Commons.StructuralModel.Model.Panel>()));

        /// <summary>
        /// True when the panel is the plate's own panel, or the panel of a referring plate whose
        /// GlobalModelReference points back to this plate; null inputs give false.
        /// </summary>
        public bool BelongsToPanel(GALDALOR.Commons.StructuralModel.Model.Panel panel)
        {
            if (panel == null || Plate?.Plate == null)
                return false;

            if (Plate.Plate.Panel == panel)
                return true;

            return Plate.Plate.GetReferrers().OfType<Plate>().Any(s => s.GlobalModelReference.Value == Plate.Plate && s.Panel == panel);
        }

        /// <summary>
        /// True for the same model plate, or for a referring plate whose GlobalModelReference
        /// points back to this plate; null inputs give false.
        /// </summary>
        public bool ModelPlateEquals(Plate plate)
        {
            if (plate == null || Plate?.Plate == null)
                return false;

            if (Plate.Plate == plate)
                return true;

            return Plate.Plate.GetReferrers().OfType<Plate>().Any(s => s.GlobalModelReference.Value == Plate.Plate && s == plate);
        }

        public Plate2DIntersect Plate { get; set; }

        private bool _isFilled;

        private double ThicknessInMillimeter => Plate.Plate.T.ValueInMillimeter;

        private double ThicknessInMeter => Plate.Plate.T.ValueInMeter;

        /// <summary>
        /// Default magnitude is minus half the thickness; e.g. a 0.01 m Port plate gives -0.01 when
        /// isOnStarboard is false and 0 when true. Direction is the segment angle turned -90
        /// degrees when isOnStarboard is true, +90 otherwise.
        /// </summary>
        public static void MakePlateSeamSymbol(CompositeFigure figure, Drawing drawingInput,
            IPoint2D point, double angleDeg, double thicknessInMeter,
            EnumMaterialSides2D materialSide, IFigureStyle style, bool isActualPoint, bool isOnStarboard)
        {
            var magnitude = -0.5 * thicknessInMeter;

            // The material-side offset applies only at non-actual points; Centre and any other
            // value keep the half-thickness default.
            if(!isActualPoint)
                switch (materialSide)
                {
                    case EnumMaterialSides2D.Port:
                        magnitude = isOnStarboard ? 0 : -thicknessInMeter;
                        break;
                    case EnumMaterialSides2D.Centre:
                        magnitude = -0.5 * thicknessInMeter;
                        break;
                    case EnumMaterialSides2D.Starboard:
                        magnitude = isOnStarboard ? -thicknessInMeter : 0;
                        break;
                }

            var pS = new PlateSeamSymbol()
            {
                Drawing = drawingInput,
                Dependencies = new List<IFigure>
                {
                    Factory.CreateFreePoint(drawingInput, new Point(point.X, point.Y))
                },
                Magnitude = magnitude,
                Direction = isOnStarboard ? angleDeg - 90 : angleDeg + 90,
                Style = style
            };

            figure.Children.Add(pS);
        }

        /// <summary>
        /// Recalculating first makes the base visual update work from current geometry.
        /// </summary>
        public override void UpdateVisual()
        {
            Recalculate();
            base.UpdateVisual();
        }

        public override bool Visible
        {
            get => mVisible;
            set
            {
                // _canBeVisible can veto showing the figure, and the visual is refreshed on every
                // assignment.
                base.Visible = _canBeVisible && value;
                base.UpdateVisual();
            }
        }

        public override string ToString()
        {
            // Falls back to "Plate" when no panel name is reachable.
            return Plate?.Plate?.ParentGroup?.ParentPanel?.Name != null ? Plate.Plate.GetCrossSectionNameIfApplicable() + " - " + Plate.Plate.ParentGroup.ParentPanel.Name : "Plate";
        }

        /// <summary>
        /// Children passing the filter are hit tested, and a hit on any of them returns this
        /// composite rather than the child, so the whole profile is picked; null when nothing is
        /// hit.
        /// </summary>
        public override IFigure HitTest(Point point, Predicate<IFigure> filter)
        {
            IFigure result = null;
            var children = Children.Where(f => filter(f)).ToList();
            foreach (var c in children)
            {
                var hitTestFigure = c.HitTest(point);
                if (hitTestFigure != null && (result == null || result.ZIndex <= hitTestFigure.ZIndex))
                    result = this;
            }

            return result;
        }

        /// <summary>
        /// Yield value looked up by material id; GetLabelDefaultText uses it to choose the
        /// thickness format.
        /// </summary>
        private static double GetSigmaF(int materialId)
        {
            return GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.GetYieldFromId(materialId);
        }

        /// <summary>
        /// Only profile segments take the hover style; labels and symbols keep theirs.
        /// </summary>
        public void AssignHoverStyle(bool isMouseOver)
        {
            foreach (var child in Children)
            {
                (child as GrPlateProfileSegment)?.AssignHoverStyle(isMouseOver);
            }
        }

        /// <summary>
        /// Segments recolour themselves; label, seam and error symbols keep their styles; any other
        /// child gets a cached line style with the symbol stroke width, assigned only when it
        /// differs.
        /// </summary>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            foreach (var child in Children)
            {
                switch (child)
                {
                    case LabelBase _:
                    case PlateSeamSymbol _:
                    case PlateErrorSymbol _:
                        break;
                    case GrPlateProfileSegment _:
                        (child as GrPlateProfileSegment).AssignStyle(elementColor, incrementStrokeWidth);
                        break;
                    default:
                        var lineStyle = StyleCache.GetLineStyle(SymbolStyle.StrokeWidth, elementColor);
                        if (child.Style != lineStyle)
                            child.Style = lineStyle;
                        break;
                }
            }
        }

        /// <summary>
        /// Transparent when there are no children; blue when the first child's style is not a
        /// LineStyle.
        /// </summary>
        public Color GetElementColor()
        {
            if (Children == null || !Children.Any())
            {
                return Colors.Transparent;
            }

            return (Children.First().Style as LineStyle)?.Color ?? Colors.Blue;
        }

        public string ToolTipInfo { get; set; }

        /// <summary>
        /// Panel name and cross-section name, each followed by a newline and left out when
        /// unavailable.
        /// </summary>
        public string GetElementInfo()
        {
            var result = Plate.Plate?.ParentGroup?.ParentPanel?.Name ?? string.Empty;
            if (result != string.Empty)
                result += "\n";

            if (Plate?.Plate != null)
                result += Plate.Plate.GetCrossSectionNameIfApplicable() + "\n";

            return result;
        }

        /// <summary>
        /// The reference is the intersection's Id, not the model plate's.
        /// </summary>
        public Guid GetReference() => Plate.Id;

        // side well position has to be calculated because label position is (0,0) by default
        public override Point Center => GetLabelPosition();

        #region label functions

        /// <summary>
        /// Assigning the current value does nothing; a change is pushed to each profile segment
        /// child.
        /// </summary>
        public bool IsFilled
        {
            get => _isFilled;
            set
            {
                if (value == _isFilled)
                    return;

                _isFilled = value;

                foreach (var child in Children)
                {
                    if (child is GrPlateProfileSegment)
                        (child as GrPlateProfileSegment).IsFilled = _isFilled;
                }
            }
        }

        /// <summary>
        /// Thickness uses one decimal in invariant culture: plain when GetSigmaF gives at most
        /// 245.0, bracketed otherwise, e.g. 12 mm gives 12.0 or [12.0]. Effectiveness below 100
        /// appends " (bending/shear)", e.g. " (80/100)", even when there is no label.
        /// </summary>
        private string GetLabelDefaultText()
        {
            var content = string.Empty;
            if (_label != null && Plate?.Plate != null && GetSigmaF(Plate.Plate.MaterialId) <= 245.0)
                content = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", ThicknessInMillimeter);
            else if (_label != null && Plate?.Plate != null) content = string.Format(CultureInfo.InvariantCulture, "[{0:0.0}]", ThicknessInMillimeter);

            if (Plate?.Plate != null && (Plate.Plate.BendingEffectiveness < 100.0 ||
                                         Plate.Plate.ShearEffectiveness < 100.0))
            {
                content += " (" + Plate.Plate.BendingEffectiveness.ToString() + "/" +
                           Plate.Plate.ShearEffectiveness.ToString() + ")";
            }

            return content;
        }

        /// <summary>
        /// The leader line is created only for non-empty text, and only for leader-line labels.
        /// </summary>
        private void SetLabelText(string content)
        {
            if (_label == null)
                return;

            _label.Text = content;

            // empty leader line causes exceptions
            if (content == string.Empty)
                return;

            (_label as GrLabelWithLeaderLine)?.CreateLabelLeaderLine();
        }

        /// <summary>
        /// Direction from the first point to the second, in degrees.
        /// </summary>
        private static double GetLabelAngle(IPoint2D point0, IPoint2D point1)
        {
            return 180 / Math.PI * Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);
        }

        /// <summary>
        /// Perpendicular direction: +90 when both points have X above -Tolerance.Snap, -90
        /// otherwise; e.g. (1,0) to (1,1) gives 90 + 90 = 180.
        /// </summary>
        private static double GetLabelLeaderAngle(IPoint2D point0, IPoint2D point1)
        {
            var angle = 180 / Math.PI * Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            return Math.Min(point0.X, point1.X) > -Tolerance.Snap ? angle + 90.0 : angle - 90.0;
        }

        /// <summary>
        /// Center uses this point too.
        /// </summary>
        private Point GetLabelPosition() =>
            new((Plate.MidPosition.X), (Plate.MidPosition.Y));

        /// <summary>
        /// Creates a default label only when there is none and a drawing is set.
        /// </summary>
        private void PrepareLabel()
        {
            if (_label != null || drawing == null)
                return;

            CreateDefaultLabel();
        }

        /// <summary>
        /// The default flag is set even when there are no segments, in which case no label is
        /// created; otherwise the angle follows the first-to-last curve point line and the label
        /// goes straight into the drawing.
        /// </summary>
        private void CreateDefaultLabel()
        {
            _isDefaultLabel = true;

            var firstSegment = Plate.Segments.FirstOrDefault();
            var lastSegment = Plate.Segments.LastOrDefault();
            if (firstSegment == null || lastSegment == null)
            {
                return;
            }

            _label = new PlateLabel()
            {
                Drawing = drawing,
                Angle = GetLabelAngle(firstSegment.CurvePoints.FirstOrDefault(), lastSegment.CurvePoints.LastOrDefault())
            };
            _label.Dependencies.Add(this);
            SetLabelText(GetLabelDefaultText());
            AddLabelToDrawing();
        }

        private void DeleteLabel()
        {
            RemoveLabelFromDrawing();

            _label = null;
        }

        /// <summary>
        /// Leader-line labels remove their own figures; other labels go through Actions.RemoveMany.
        /// </summary>
        private void RemoveLabelFromDrawing()
        {
            if (_label is GrLabelWithLeaderLine)
                (_label as GrLabelWithLeaderLine).RemoveFromDrawing();
            else if (_label != null)
                Actions.RemoveMany(Drawing, new List<IFigure> { _label });
        }

        /// <summary>
        /// Leader-line labels add their own figures; other labels go directly into Drawing.Figures.
        /// </summary>
        private void AddLabelToDrawing()
        {
            if (_label is GrLabelWithLeaderLine)
                (_label as GrLabelWithLeaderLine).AddToDrawing();
            else if (_label != null)
                Drawing.Figures.Add(_label);
        }

        /// <summary>
        /// Nothing happens when the label kind already matches. The custom branch builds a
        /// markerless leader-line label at the perpendicular angle but does not add it to the
        /// drawing; SetLabelContent decides that. Both branches reapply the stored visibility mode.
        /// </summary>
        private void SwitchLabel(bool setDefaultLabel)
        {
            if (_isDefaultLabel == setDefaultLabel)
                return;

            DeleteLabel();

            if (setDefaultLabel)
            {
                CreateDefaultLabel();
            }
            else
            {
                _isDefaultLabel = false;

                var firstSegment = Plate.Segments.FirstOrDefault();
                var lastSegment = Plate.Segments.LastOrDefault();
                if (firstSegment == null || lastSegment == null)
                {
                    return;
                }

                _label = new GrLabelWithLeaderLine
                {
                    Drawing = drawing,
                    Angle = GetLabelLeaderAngle(firstSegment.CurvePoints.FirstOrDefault(), lastSegment.CurvePoints.LastOrDefault()),
                    HasMarker = false
                };
                _label.Dependencies.Add(this);
            }

            UpdateLabelVisibility(_labelVisisbilityMode);
        }

        /// <summary>
        /// Leader-line labels contribute their own figures; other labels are added as one figure.
        /// </summary>
        public void AddToFigureList(List<IFigure> figures)
        {
            figures.Add(this);

            if (_label is GrLabelWithLeaderLine)
                (_label as GrLabelWithLeaderLine).AddToFigureList(figures);
            else if (_label != null)
                figures.Add(_label);
        }

        /// <summary>
        /// The mode is stored even without a label, so a later SwitchLabel can reapply it.
        /// </summary>
        public void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode)
        {
            _labelVisisbilityMode = labelVisisbilityMode;

            if (_label == null)
                return;

            _label.Visible = LabelVisisbilityHelper.IsVisible(labelVisisbilityMode);

            // Update visual is only triggered when visible is set to false, but updated triggered when set to true
            if (_label.Visible)
                _label.RecalculateAndUpdateVisual();
        }

        /// <summary>
        /// SwitchLabel does nothing if the label is already the default one.
        /// </summary>
        public void RestoreDefaultLabelContent()
        {
            if (_label == null)
                return;

            SwitchLabel(true);
        }

        /// <summary>
        /// After switching to a leader-line label, the label is taken out of the drawing when the
        /// text goes from non-empty to empty and added when it goes from empty to non-empty, before
        /// the new text is set.
        /// </summary>
        public void SetLabelContent(string content)
        {
            if (_label == null)
                return;

            SwitchLabel(false);

            if (content == string.Empty && _label.Text != string.Empty)
                RemoveLabelFromDrawing();
            else if (content != string.Empty && _label.Text == string.Empty)
                AddLabelToDrawing();

            SetLabelText(content);
        }

        #endregion

        /// <summary>
        /// Error marker: a square polygon following its source point, rotated 45 degrees in
        /// Recalculate.
        /// </summary>
        private sealed class PlateErrorSymbol : TranslatedPoint
        {
            public PlateErrorSymbol(double size)
            {
                Shape = CreateErrorShape(size);
            }

            private Shape CreateErrorShape(double size)
            {
                var polygon = new Polygon { Width = 2 * size, Height = 2 * size };
                // Corners lie at plus or minus size around the origin; e.g. a 10 mm plate gives
                // size 5 and a 10 by 10 square.
                polygon.Points.Add(new Point(size, size), new Point(size, -size), new Point(-size, -size), new Point(-size, size));
                return polygon;
            }

            public override void Recalculate()
            {
                if (Source != null)
                    Coordinates = Source.Coordinates;
                // UpdateVisual skips moving the shape when the marker is hidden or its coordinates
                // do not exist.
                Exists = Coordinates.Exists();
                if (Shape is Polygon polygon)
                    polygon.RenderTransform = new RotateTransform(45);
            }

            public override void UpdateVisual()
            {
                if (Visible == false || Exists == false)
                    return;

                shape.MoveTo(ToPhysical(Coordinates));
            }
        }
    }
}
