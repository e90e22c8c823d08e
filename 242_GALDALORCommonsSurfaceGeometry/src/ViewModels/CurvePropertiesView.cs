/*
 * Shows read-only facts about the selected curve in a property grid. Take accepts either a curve
 * or a curve concept, from which it reads the curve. Every property copes with having no curve and
 * then shows empty text or zero.
 */
using System.ComponentModel;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The curve property panel: name, length and end points of the selected curve (a curve concept's curve, or a
    /// curve picked without a concept).
    /// </summary>
    public class CurvePropertiesView : SelectionPropertiesViewModel<Curve>
    {
        /// <summary>
        /// Gives null for anything that is neither a curve nor a curve concept, and for a concept
        /// whose curve is null.
        /// </summary>
        protected override Curve Take(object selected) => selected as Curve ?? (selected as ICurveConcept)?.Curve;

        [Category("General")]
        [ReadOnly(true)]
        [Description("Name of curve")]
        public string Name => Selected?.Name ?? string.Empty;

        [Category("Geometry")]
        [ReadOnly(true)]
        [Description("Arc length of curve")]
        public double Length => Selected?.CurvePoints.Count > 1 ? Selected.GetArcLength() : 0;

        [Category("Geometry")]
        [ReadOnly(true)]
        [DisplayName("Number of points")]
        [Description("Number of curve points")]
        public int PointCount => Selected?.CurvePoints.Count ?? 0;

        [Category("Geometry")]
        [ReadOnly(true)]
        [DisplayName("Start point")]
        [Description("First point of curve")]
        public string StartPoint => PointText(0);

        [Category("Geometry")]
        [ReadOnly(true)]
        [DisplayName("End point")]
        [Description("Last point of curve")]
        public string EndPoint => PointText(PointCount - 1);

        /// <summary>
        /// An index out of range gives empty text. So EndPoint on an empty curve, which asks for
        /// index -1, shows nothing.
        /// </summary>
        private string PointText(int index) =>
            index < 0 || index >= PointCount ? string.Empty : PointPropertiesViewModel.Text(Selected.CurvePoints[index].Point3D);
    }
}
