/*
 * Draws the line where a plate stiffener's span meets a plate as a 2D figure, and handles its
 * colour, hover and tooltip display. Its start and end points are read from the linked 3D
 * intersection and converted through the stiffener's own projection. The constructor stores the
 * model objects and records the default colour and stroke as the restore style before it builds
 * the shape. `AssignStyle` overwrites that restore style, and `AssignHoverStyle` then inverts or
 * restores it. The tooltip, element info and reference are all read through the linked model
 * elements.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public sealed class GrTrvPlateStiffenerSpanPlateIntersection : TrvPlateStiffenerElement, IModel2D, IResultDisplay, IColorCodeDisplay, IHoverDisplay, IReferencable<System.Guid>
    {
        /// <summary>
        /// Colour and stroke width that hover styling returns to after the mouse leaves.
        /// `AssignStyle` updates them.
        /// </summary>
        private Color _restoreHoverColor;
        private double _restoreHoverStrokeWidth;

        /// <summary>
        /// The linked original Model element, defines all model data informations
        /// </summary>
        public TrvPlateStiffenerSpanPlateIntersection2D TrvPlateStiffenerSpanPlateIntersection { get; private set; }

        /// <summary>
        /// Create a Hull 2D figure for Stiffeners
        /// </summary>
        /// <param name="trvPlateStiffener">Model Stiffener defining properties</param>
        /// <param name="projection2D">The 2D Projection (Ortho or TransverseWithNameAndGroup) to use for vertices </param>
        public GrTrvPlateStiffenerSpanPlateIntersection(Drawing draw, TrvPlateStiffener2DIntersect trvPlateStiffener,
            TrvPlateStiffenerSpanPlateIntersection2D trvPlateStiffenerSpanPlateIntersection, Projection2D projection2D)
        {
            TrvPlateStiffenerSpanPlateIntersection = trvPlateStiffenerSpanPlateIntersection;
            TrvPlateStiffener = trvPlateStiffener;
            _panelProperties = new PanelModelProperties(trvPlateStiffener.Stiffener.GetAncestor<Panel>(false));
            _stiffenerProperties = new StiffenerModelProperties(trvPlateStiffener.Stiffener);
            drawing = draw;
            ZIndex = 56;

            // Set up front so that a hover arriving before any `AssignStyle` call has a colour to
            // invert and restore.
            _restoreHoverColor = DefaultColor;
            _restoreHoverStrokeWidth = DefaultStrokeWidth;

            _projection2D = projection2D;
            // Runs last, after the model objects, drawing and projection have been assigned.
            PrepareShape();
        }

        public override Point StartPoint =>
            ((Point3DS) TrvPlateStiffenerSpanPlateIntersection.StiffenerSpanPlateIntersection.StartPoint)
            .ConvertTo2D(TrvPlateStiffener.Projection2D);

        public override Point EndPoint =>
            ((Point3DS) TrvPlateStiffenerSpanPlateIntersection.StiffenerSpanPlateIntersection.EndPoint).ConvertTo2D(
                TrvPlateStiffener.Projection2D);

        internal string GetTooltip()
        {
            // A null span id means no capacity analysis is linked, so the fixed message is shown
            // instead of the id.
            if (TrvPlateStiffenerSpanPlateIntersection.StiffenerSpanPlateIntersection.CapacityModelSpanId == null)
            {
                return "Analysis not available";
            }
            return TrvPlateStiffenerSpanPlateIntersection.StiffenerSpanPlateIntersection.CapacityModelSpanId;
        }

        public string ToolTipInfo { get; set; }

        public void AssignHoverStyle(bool isMouseOver)
        {
            // Hover only inverts the stored colour. The stroke width stays at the stored value, so
            // leaving hover restores the last assigned style exactly.
            Color elementColor = isMouseOver ? _restoreHoverColor.InvertColor() : _restoreHoverColor;
            double stroke = _restoreHoverStrokeWidth;
            LineStyle lineStyle = GetStyle(elementColor, stroke);
            ApplyStyle(lineStyle);
        }

        /// <summary>
        /// Stroke is `DefaultStrokeWidth` plus an optional increment. For example, a default of 1
        /// with an increment of 2 gives 3; a null increment leaves the default.
        /// </summary>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            double stroke = DefaultStrokeWidth;
            if (incrementStrokeWidth.HasValue)
            {
                stroke += incrementStrokeWidth.Value;
            }

            // Remembered so that a later hover inverts this colour and then returns to it, rather
            // than to the defaults.
            _restoreHoverColor = elementColor;
            _restoreHoverStrokeWidth = stroke;

            LineStyle lineStyle = GetStyle(elementColor, stroke);
            ApplyStyle(lineStyle);
        }

        public Color GetElementColor()
        {
            // With no child shapes there is nothing drawn, so transparent is reported. If the
            // first child's style is not a `LineStyle`, green is returned.
            if (Children == null || Children.Count == 0)
            {
                return Colors.Transparent;
            }

            return (Children.First().Style as LineStyle)?.Color ?? Colors.Green;
        }

        public string GetElementInfo()
        {
            // Yields the panel name followed by a newline, or an empty string when any link in the
            // chain is null or the name is null.
            string elementInfo = TrvPlateStiffener.Stiffener?.ParentGroup?.ParentPanel?.Name ?? string.Empty;
            if (elementInfo != string.Empty)
            {
                elementInfo += "\n";
            }

            return elementInfo;
        }

        public System.Guid GetReference()
        {
            return TrvPlateStiffenerSpanPlateIntersection.StiffenerSpanPlateIntersection.GetReference();
        }

        private void PrepareShape()
        {
            PrepareWeb();
        }
    }
}
